/*
 * Copies each image file of a source directory to the target path its TransferFile gives and then
 * marks it, in a per-volume file list or by its archive flag, so already marked files are skipped.
 * Copy reads the file list before the loop, adds marks through the local Mark function and writes
 * the list with Save only at the end and never in simulation. The initialize options mark files
 * without copying them. Progress goes through a SometimesWriter, and target directories are handed
 * to a FileExplorer that can open one when the run ends.
 */
using PhotoCopy.Sources;
using PhotoCopy.Util;

namespace PhotoCopy.Copy;

/// <summary>
/// Copies the image files of a source directory into date-named directories of the target and
/// marks each copied file, in the file list of the source volume or by its archive flag, so that
/// later runs skip it.
/// </summary>
internal class Copier
{
   public bool Simulate { get; init; }
   public bool AddFileList { get; init; }
   public bool Initialize { get; init; }
   public bool InitializeExistingDirectories { get; init; }
   public bool UseArchiveFlag { get; init; }
   public bool OverwriteExistingFiles { get; init; }
   public bool OpenTargetDirectory { get; init; }

   public void Copy(Files files)
   {
      if (!Files.DirectoryExists(files.SourceDirectory))
      {
         throw new IOException($"Source directory {files.SourceDirectory} does not exist.");
      }

      var console = new SometimesWriter(Console.Out, Configuration.ConsoleMaxTimeBetweenMessages);
      // Either initialize option turns the run into marking only: files are counted as marked but
      // nothing is copied.
      var initializing = Initialize || InitializeExistingDirectories;
      FileList? fileList = null;
      if (!UseArchiveFlag)
      {
         var fileListFile = FileListFile.GetFile(files.GetSourceDriveInfo()?.SerialNo);
         // Without a list every file would count as not yet copied, so a missing list stops the
         // run unless -al adds one or an initialize option is about to fill one.
         if (!fileListFile.Exists && !AddFileList && !initializing)
         {
            console.WriteLine($"File list {fileListFile.FullName} does not exist, so no file is copied. " +
               "Use -al to add an empty file list and copy all files.");
            return;
         }
         // In simulation the empty list isn't written, so no list directory appears and every file
         // counts as not yet copied.
         if (!fileListFile.Exists && AddFileList && !Simulate)
         {
            fileListFile.Directory!.CreateIfNotExists();
            File.WriteAllText(fileListFile.FullName, "");
         }
         fileList = new FileList(fileListFile);
      }

      void Mark(TransferFile file)
      {
         if (UseArchiveFlag)
         {
            file.Source.SetArchiveFlag();
         }
         else
         {
            fileList!.Add(file.Source);
         }
      }

      var explorer = new FileExplorer(false);
      var noOfFiles = 0;
      var noOfSkippedFiles = 0;
      foreach (var file in new FilesEnum(files.GetFiles(), console.Out))
      {
         // Other files are neither copied nor counted as skipped.
         if (!Configuration.IsImageFile(file.Source.Name))
         {
            continue;
         }

         explorer.SetTargetDirectory(FileExplorer.LastTargetDirectory, file);
         var alreadyCopied = UseArchiveFlag ? file.Source.HasArchiveFlag() : fileList!.Contains(file.Source);
         // With -ied alone, a file whose date directory is missing stays unmarked: a.jpg for
         // 2022_05_02 when only 2022_05_03 exists, so a later plain run copies it.
         if (alreadyCopied || (InitializeExistingDirectories && !Initialize && !file.Target.Directory!.Exists))
         {
            noOfSkippedFiles++;
            continue;
         }

         if (initializing)
         {
            if (!Simulate)
            {
               Mark(file);
            }
            noOfFiles++;
            continue;
         }

         // The source stays unmarked here, so a later run with -o copies it.
         if (file.Target.Exists && !OverwriteExistingFiles)
         {
            console.WriteLine($"exists, not overwritten: {file.Target.FullName}");
            noOfSkippedFiles++;
            continue;
         }

         console.WriteLine($"{(Simulate ? "would copy" : "copy")} {file.Source.FullName} -> {file.Target.FullName}");
         if (!Simulate)
         {
            file.Target.Directory!.CreateIfNotExists();
            Files.Copy(file.Source, file.Target, OverwriteExistingFiles);
            Mark(file);
         }
         explorer.SetTargetDirectory(FileExplorer.LastUsedTargetDirectory, file);
         noOfFiles++;
      }

      console.WriteLine($"{noOfFiles.NoOfFilesFormatted()} {(initializing ? "marked as copied" : "copied")}" +
         $"{(Simulate ? " (simulated)" : "")}, {noOfSkippedFiles.NoOfFilesFormatted()} skipped.");
      if (!Simulate)
      {
         // fileList is null with the archive flag, which marks each file directly.
         fileList?.Save();
      }
      if (OpenTargetDirectory)
      {
         explorer.OpenDirectory();
      }
   }
}
