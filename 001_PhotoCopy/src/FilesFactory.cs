/*
 * Turns the positional directory arguments into a Files source/target pair. There is one rule set
 * for copying and one for the status display. When no source is given, DigiCamImages looks for a
 * camera folder, and if none is found an OptionsException carries the message to Program.
 */
using PhotoCopy.Sources;
using Sofa.CliArguments;
using System.IO;

namespace PhotoCopy;

internal class FilesFactory
{
	private readonly string[] directories;

	public FilesFactory(string[] directories)
	{
		this.directories = directories;
	}

	public Files GetToCopy()
	{
		// One argument is the target with an auto-detected source; two are source then target. Any
		// other count returns null, which CopierOptions answers with help.
		switch (directories.Length)
		{
			case 1:
				var sourceDirectory = DigiCamImages.GetImagesDirectory();
				if (sourceDirectory == null)
				{
					throw new OptionsException("No source directory D:\\DCIM etc. found.");
				}
				var targetDirectory = new DirectoryInfo(directories[0]);
				return new Files(sourceDirectory, targetDirectory);
			case 2:
				var source = DirectoryInfoFactory.CreateDirectoryInfo(directories[0]);
				var target = new DirectoryInfo(directories[1]);
				return new Files(source, target);
			default:
				return null;
		}
	}

	public Files GetForStatus()
	{
		// The target is optional here. Zero arguments auto-detect the source, and a single
		// argument is taken as the source.
		switch (directories.Length)
		{
			case 0:
				var sourceDirectory = DigiCamImages.GetImagesDirectory();
				if (sourceDirectory == null)
				{
					throw new OptionsException("No source directory D:\\DCIM etc. found.");
				}
				return new Files(sourceDirectory, null);
			case 1:
				var source = DirectoryInfoFactory.CreateDirectoryInfo(directories[0]);
				return new Files(source, null);
			case 2:
				var source2 = DirectoryInfoFactory.CreateDirectoryInfo(directories[0]);
				var target2 = new DirectoryInfo(directories[1]);
				return new Files(source2, target2);
			default:
				return null;
		}
	}
}
