/*
 * Reports, without copying, the source and target and whether a file list exists for the source
 * drive. It also counts the media files in the source, how many of them the list already holds and
 * how many carry the archive flag. Files go through FilesEnum, so COM errors are reported and
 * skipped, and progress dots are throttled by SometimesWriter. A key press prints the running
 * totals, and the method always ends with OptionsExitException.
 */
using PhotoCopy.Sources;
using PhotoCopy.Util;
using Sofa.CliArguments;

namespace PhotoCopy;

internal class Status
{
	internal static void ShowExit(Files files)
	{
		var noOfFiles = 0;
		var noOfFilesInFileList = 0;
		var noOfArchivedFiles = 0;
		var console = new SometimesWriter(Console.Out, Configuration.ConsoleMaxTimeBetweenMessages);

		var sourceDirectory = files.SourceDirectory;
		var targetDirectory = files.TargetDirectory;
		console.WriteLine("Source directory: " + (sourceDirectory?.FullName ?? "not specified"));
		console.WriteLine("Target directory: " + (targetDirectory?.FullName ?? "not specified"));

		// The counters are read when the function runs, so a key press shows the totals reached so
		// far.
		void processKeys() => showStatus(files, noOfFiles, noOfFilesInFileList, noOfArchivedFiles, console);
		void ifConsoleKeyAvailable() => new ConsoleKeys(processKeys).Process();

		var fileListFile = FileListFile.GetFile(files.GetSourceDriveInfo()?.SerialNo);
		FileList fileList = null;
		if (fileListFile.Exists)
		{
			fileList = new FileList(fileListFile);
			console.WriteLine("File list: " + fileListFile.Name);
		}
		else
		{
			console.WriteLine("File list: does not yet");
		}

		Console.Write("Counting files ");
		// Reading console.Out here also restarts the throttle interval, so the first dot waits a
		// full interval.
		foreach (var file in new FilesEnum(files.GetFiles(), console.Out))
		{
			if (!Configuration.IsImageFile(file.Source.Name))
			{
				continue;
			}

			noOfFiles++;

			if (fileList != null && fileList.Contains(file.Source))
			{
				noOfFilesInFileList++;
			}
			else
			{
				// Prints the target path if one is known, otherwise the source path. Each line
				// restarts the dot timer.
				console.WriteLine("not in file list: " + (file.Target?.FullName ?? file.Source.FullName));
			}

			if (file.Source.HasArchiveFlag())
			{
				noOfArchivedFiles++;
			}

			console.WriteSometimes(".");
			ifConsoleKeyAvailable();
		}
		Console.WriteLine(" - done.");

		showStatus(files, noOfFiles, noOfFilesInFileList, noOfArchivedFiles, console);
		throw new OptionsExitException();
	}

	private static void showStatus(
		Files files,
		int noOfFiles,
		int noOfFilesInFileList,
		int noOfArchivedFiles,
		SometimesWriter outputter)
	{
		Console.WriteLine($"Number of files in source directory: {noOfFiles} files, {noOfFilesInFileList} in file " +
			$"list, {noOfArchivedFiles} with archive flag");

		outputter.WriteLine(files.GetSourceDriveInfo()?.Formatted());
	}
}
