/*
 * Turns the command line into copy settings and a source/target pair. Each option's callback does
 * one of three things: it sets a flag, it captures a local (the directories, the date pattern or
 * reuse of existing directories), or it prints information and throws OptionsExitException to end
 * the run. After parsing, the collected directory arguments become a Files object. The captured
 * date pattern and reuse choice are then applied to that object.
 */
using PhotoCopy.Copy;
using PhotoCopy.Sources;
using Sofa.CliArguments;
using Sofa.CliArguments.Util;

namespace PhotoCopy;

internal class CopierOptions
{
	public Files Files { get; }
	public bool Simulate { get; private set; }
	public bool AddFileList { get; private set; }
	public bool Initialize { get; private set; }
	public bool InitializeExistingDirectories { get; private set; }
	public bool OverwriteExistingFiles { get; private set; }
	public bool OpenTargetDirectory { get; private set; }
	public bool UseArchiveFlag { get; private set; }

	public CopierOptions(string[] args)
	{
		// Starts with no directories. If no keyless argument arrives, GetToCopy hits its default
		// branch and returns null, and the check below then shows help.
		var filesFactory = new FilesFactory([]);
		var datePattern = Files.DefaultDatePattern;
		// Files does not exist while options are parsed, so this choice is held in a local and
		// copied onto Files at the end.
		var useExistingTargetDirectories = false;
		// Cleared by -al, -i and -ied, which only maintain the file list, so those runs are
		// accepted with a source directory alone.
		var targetDirectoryNeeded = true;

		Options options = new()
		{
			new()
			{
				OptionKeys = OptionKeys.Empty,
				OnOption = optionArgs => Help.ShowExit(optionArgs.OptionHelp)
			},
			new()
			{
				OptionKeys = new("-h", "-help"),
				OnOption = optionArgs => Help.ShowExit(optionArgs.OptionHelp)
			},
			new()
			{
				OptionKeys = OptionKeys.Keyless,
				OnOption = optionArgs => filesFactory = new(optionArgs.Value.SplitConsiderDoubleQuotes()),
			},
			new()
			{
				OptionKeys = new("-sim"),
				OnOption = _ => Simulate = true,
				OptionHelp = "(sim)ulates copying files. Does not touch any file."
			},
			new()
			{
				OptionKeys = new("-c"),
				OnOption = _ =>
				{
					// Creates the configuration folder if needed, opens it through the shell and
					// ends the run without copying anything.
					Configuration.OpenDirectory();
					throw new OptionsExitException();
				},
				OptionHelp = "opens the (c)onfiguration directory"
			},
			new()
			{
				OptionKeys = new("-st"),
				OnOption = _ => Status.ShowExit(filesFactory.GetForStatus()),
				OptionHelp = "shows the (st)atus of the files to be copied (source/target directory, file list name, number of files). Does not touch any file."
			},
			new()
			{
				OptionKeys = new("-sources"),
				OnOption = _ => ImageSources.ShowExit(),
				OptionHelp = "shows the source drives that contain images. Does not touch any file."
			},
			new()
			{
				OptionKeys = new("-al"),
				OnOption = _ =>
				{
					AddFileList = true;
					targetDirectoryNeeded = false;
				},
				OptionHelp = "(a)dd file (l)ist. Add an empty file list if it does not yet exist and then copy all files as usual. Without this option a warning is shown if the file list is missing so that files are not copied unintentionally."
			},
			new()
			{
				OptionKeys = new("-i"),
				OnOption = _ =>
				{
					Initialize = true;
					targetDirectoryNeeded = false;
				},
				OptionHelp = "(i)nitialize. Fill the file list of already copied files with all files to be copied but do not copy any file. " +
				"This option should be used to mark the current files in source directory as already processed and to copy only files that are added in the future."
			},
			new()
			{
				OptionKeys = new("-ied"),
				OnOption = _ =>
				{
					InitializeExistingDirectories = true;
					targetDirectoryNeeded = false;
				},
				OptionHelp = "(i)nitialize (e)xisting (d)irectories. Fill the file list of already copied files with all files to be copied but only for directories, where the target directory already exists. Does not copy any file. This option can be combined with -p. It may be used before copying files to a target, that already contains some of the directories from another data source.",
			},
			new()
			{
				OptionKeys = new("-p"),
				OnOption = optionArgs => datePattern = optionArgs.Value,
				ParametersHelp = "<date pattern>",
				OptionHelp = "sets the date (p)attern"
			},
			new()
			{
				OptionKeys = new("-o"),
				OnOption = _ => OverwriteExistingFiles = true,
				OptionHelp = "(o)verwrite existing files"
			},
			new()
			{
				OptionKeys = new("-d"),
				OnOption = _ => OpenTargetDirectory = true,
				OptionHelp = "open last used target (d)irectory after copying files"
			},
			new()
			{
				OptionKeys = new("-e"),
				OnOption = _ => useExistingTargetDirectories = true,
				OptionHelp = "use (e)xisting target directories. If a target directory exists whose name starts with the required date pattern, it is used as target directory."
			},
			new()
			{
				OptionKeys = new("-archive"),
				OnOption = _ => UseArchiveFlag = true,
				OptionHelp = "copy files only where the archive flag is not set and set the archive flag afterwards. This is the alternative to the file list usually used to store which files have already been copied in the past."
			},
		};

		// All callbacks run inside this call, so the locals above hold their final values once it
		// returns. Unknown options make the parser throw instead of being ignored.
		new ArgumentParser() {ExceptionOnUnknownOption = true }.Parse(new() { AsArray = args }, options);

		// One directory argument is the target, with the source found automatically. Two are
		// source then target. Any other count yields null.
		Files = filesFactory.GetToCopy();

		// Help is shown when no Files was built, when it lacks a source, or when a copying run
		// lacks a target.
		if (Files?.SourceDirectory == null || (Files?.TargetDirectory == null && targetDirectoryNeeded))
		{
			// ShowExit always throws, so the lines below only run with a non-null Files, which is
			// why the null-forgiving operator is used.
			Help.ShowExit(options.GetHelp());
		}
		// Without -p this keeps Files.DefaultDatePattern.
		Files!.DatePattern = datePattern;
		Files.UseExistingTargetDirectories = useExistingTargetDirectories;
	}
}
