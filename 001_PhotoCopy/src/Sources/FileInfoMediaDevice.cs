/*
 * Represents a file on a media device, whose FullName is the raw device path. Copying and Exif
 * reading download through the MediaDevice2 given at construction, and drive information comes
 * from the device's first storage object. Device files have no archive attribute, so
 * HasArchiveFlag always reports false and SetArchiveFlag does nothing.
 */
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using PhotoCopy.Copy;

namespace PhotoCopy.Sources;

public class FileInfoMediaDevice : FileInfoExternal
{
   public override string FullName => OriginalPath;

   public MediaDevice2 Device { get; }

   public FileInfoMediaDevice(string path) : base(path)
   {
   }

   public FileInfoMediaDevice(string path, MediaDevice2 device) : base(path)
   {
      Device = device;
   }

   public override bool HasArchiveFlag() => false;

   public override void SetArchiveFlag()
   {
   }

   public override DateTime GetExifCreationTime()
   {
      DateTime? GetExifDateTimeOrNull(ExifSubIfdDirectory? subIfdDirectory)
      {
         try
         {
            return subIfdDirectory?.GetDateTime(ExifDirectoryBase.TagDateTimeOriginal);
         }
         catch (MetadataException)
         {
            // This exception can legitimately be thrown if the date is invalid.
            // Use the default date instead.
            return null;
         }
      }

      // CreationTime is nullable here; .Value throws when the device reports none.
      DateTime FileCreationTime()
         => Device.GetFileInfo(FullName).CreationTime!.Value;
      

      try
      {
         // Exif is read from a full in-memory download of the file.
         MemoryStream stream = new();
         Device.DownloadFile(FullName, stream);
         // The download leaves the stream at its end; without rewinding, the metadata reader would
         // see no data.
         stream.Position = 0;

         return GetExifDateTimeOrNull(
               ImageMetadataReader.ReadMetadata(stream).OfType<ExifSubIfdDirectory>().FirstOrDefault())
            ?? FileCreationTime();
      }
      catch (ImageProcessingException)
      {
         return FileCreationTime();
      }
   }

   public override void CopyTo(string destFileName, bool overwrite)
   {
      // Unlike FileInfo.CopyTo, an existing target with overwrite false is skipped without an
      // exception.
      if (overwrite || !System.IO.File.Exists(destFileName))
      {
         Device.DownloadFile(FullName, destFileName);
      }
   }

   public override DriveInfo2 GetSourceDriveInfo()
   {
      IEnumerable<string> storageIds = Device.FunctionalObjects(
         MediaDevices.FunctionalCategory.Storage);
      MediaDevices.MediaStorageInfo storageInfo = Device.GetStorageInfo(storageIds.First());
      // Used size is capacity minus free space, e.g. 64 GB capacity with 10 GB free gives 54 GB
      // used.
      return new DriveInfo2(
         driveLetter: Device.FriendlyName,
         totalSize: (long)storageInfo.Capacity,
         usedSize: (long)(storageInfo.Capacity - storageInfo.FreeSpaceInBytes),
         serialNo: Device.SerialNumber
      );
   }
}
