/*
 * Wraps a file-system FileInfo with virtual operations for copying, archive-flag access, dating by
 * Exif DateTimeOriginal and drive lookup, which FileInfoMediaDevice overrides for device files.
 */
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using PhotoCopy.Copy;
using PhotoCopy.Util;

namespace PhotoCopy.Sources;

public class FileInfoExternal
{
   private readonly FileInfo file;

   public FileInfoExternal(string path)
   {
      file = new FileInfo(path);
      OriginalPath = path;
   }

   public virtual string FullName => file.FullName;

   public string Name => file.Name;

   public DateTime CreationTime => file.CreationTime;

   /// <summary>
   /// Builds a new file-system wrapper on each access.
   /// </summary>
   public DirectoryInfoExternal Directory
      => new(file.Directory!.FullName);

   public string OriginalPath { get; }

   public virtual void CopyTo(string destFileName,
      bool overwrite)
   {
      file.CopyTo(destFileName, overwrite);
   }

   public virtual bool HasArchiveFlag()
   {
      return file.HasArchiveFlag();
   }

   public virtual void SetArchiveFlag()
   {
      file.SetArchiveFlag();
   }

   public virtual DateTime GetExifCreationTime()
   {
      try
      {
         var subIfdDirectory = ImageMetadataReader.ReadMetadata(file.FullName)
            .OfType<ExifSubIfdDirectory>()
            .FirstOrDefault();

         // The null-conditional yields null only when the file has no Exif SubIFD directory, which
         // also falls back to creation time.
         return subIfdDirectory?.GetDateTime(ExifDirectoryBase.TagDateTimeOriginal)
                ?? file.CreationTime;
      }
      catch (Exception e) when (e is ImageProcessingException or MetadataException)
      {
         // Non-image files and images without a valid DateTimeOriginal land here and are dated by
         // creation time.
         return file.CreationTime;
      }
   }

   /// <summary>
   /// Drive information is looked up from the file's parent directory.
   /// </summary>
   public virtual DriveInfo2 GetSourceDriveInfo()
   {
      return DriveInfo2.FromDirectory(file.Directory!);
   }
}
