/*
 * Entry point. It builds the options from the arguments, passes every flag to a Copier and copies
 * the resulting Files.
 */
using Sofa.CliArguments;
using System;
using System.IO;
using PhotoCopy.Copy;

namespace PhotoCopy;

internal class Program
{
	private static void Main(string[] args)
	{
		try
		{
			var options = new CopierOptions(args);
			new Copier
			{
				Simulate = options.Simulate,
				AddFileList = options.AddFileList,
				Initialize = options.Initialize,
				InitializeExistingDirectories = options.InitializeExistingDirectories,
				UseArchiveFlag = options.UseArchiveFlag,
				OverwriteExistingFiles = options.OverwriteExistingFiles,
				OpenTargetDirectory = options.OpenTargetDirectory
			}.Copy(options.Files);
		}
		catch (Exception e) when (e is OptionsException || e is IOException)
		{
			// OptionsExitException marks a deliberate stop after help, status or source output, so
			// nothing more is printed. Other option and IO errors show only their message.
			if (e is OptionsExitException)
			{
				return;
			}
			Console.WriteLine(e.Message);
		}
	}
}
