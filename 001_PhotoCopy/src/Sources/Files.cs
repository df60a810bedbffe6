/*
 * Enumerates source files recursively and pairs each with a lazily built target path: the target
 * directory, then a folder named from the file's Exif or creation date in DatePattern, then the
 * file name. With UseExistingTargetDirectories, the folder name comes instead from an existing
 * target subdirectory chosen for that date string. Set these properties before the targets are
 * evaluated, since the lambdas read them only then.
 */
using PhotoCopy.Copy;

namespace PhotoCopy.Sources;

internal class Files
{
   /// <summary>
   /// Four-digit year, month and day joined by underscores.
   /// </summary>
   public const string DefaultDatePattern = "yyyy_MM_dd";

   public Files(DirectoryInfoExternal sourceDirectory,
      DirectoryInfo targetDirectory)
   {
      SourceDirectory = sourceDirectory;
      TargetDirectory = targetDirectory;
      DatePattern = DefaultDatePattern;
   }

   public DirectoryInfoExternal SourceDirectory { get; }

   public DirectoryInfo TargetDirectory { get; }

   public string DatePattern { get; set; }

   public bool UseExistingTargetDirectories { get; set; }

   public IEnumerable<TransferFile> GetFiles()
   {
      if (SourceDirectory == null)
      {
         yield break;
      }

      SubDirectories targetSubDirectories = new(TargetDirectory);
      foreach (FileInfoExternal sourceFile in SourceDirectory.GetFiles("*.*",
                  SearchOption.AllDirectories))
      {
         // Lazy defers the date lookup until the target is needed, which matters for device
         // sources because the lookup downloads the whole file. Each lambda captures its own
         // sourceFile.
         var target = new Lazy<FileInfo>(() =>
         {
            if (TargetDirectory == null)
            {
               return null;
            }

            DateTime dateTime = sourceFile.GetExifCreationTime();
            string targetName = UseExistingTargetDirectories
               ? targetSubDirectories.GetMatchingDirectoryName(dateTime.ToString(DatePattern))
               : dateTime.ToString(DatePattern);
            return TargetDirectory.SubDirectory(targetName).File(sourceFile.Name);
         });

         yield return new TransferFile(sourceFile, target);
      }
   }

   public static void Copy(FileInfoExternal source, FileInfo target, bool overwrite)
   {
      source.CopyTo(target.FullName, overwrite);
   }

   public static bool DirectoryExists(DirectoryInfoExternal directory)
   {
      return directory.Exists;
   }

   public DriveInfo2? GetSourceDriveInfo()
   {
      // Null when the source has no files, since drive info is taken from the first file.
      return GetFiles().FirstOrDefault()?.Source.GetSourceDriveInfo();
   }
}
