/*
 * Prints the caption, a usage summary, the option help handed in by the caller and worked
 * examples. It then ends the run by throwing OptionsExitException, which Program treats as a quiet
 * exit. Callers therefore never continue past ShowExit, and CopierOptions relies on that when it
 * dereferences Files after its help check.
 */
using PhotoCopy.Util;
using Sofa.CliArguments;

namespace PhotoCopy;

internal class Help
{
	/// <summary>
	/// Receives either the help text of a single option or the parser's full listing, depending on
	/// which CopierOptions path calls it.
	/// </summary>
	internal static void ShowExit(string fullOptionsHelp)
	{
		// A verbatim interpolated string: backslashes in the example paths print as written, and
		// only the braces are substituted.
		Console.WriteLine(
@$"{Info.Caption}

Copies Photos from a source to a target directory. The source directory usually resides on a memory chip (SD card, 
CF card etc.) filled by a digital camera. Does not touch the files in the source directory, except with the option
-a where the archive flag is set.

Usage: PhotoCopy <source directory> <target directory> <options>

{fullOptionsHelp}

Examples: 

PhotoCopy F:\DCIM D:\Data\Photos
- Copies all files of F:\DCIM and its subdirectories to D:\Data\Photos\2022_05_02, 2022_05_03 etc. according to
  the creation date of the file (EXIF information if available)

PhotoCopy mdev:\Internal Storage\DCIM D:\Data\Photos
- Copies all files of mdev:\DCIM and its subdirectories to D:\Data\Photos\2022_05_02, 2022_05_03 etc. according to
  the creation date of the file (EXIF information if available). mdev: accesses the media device by means of the
  media transfer protocol (MTP).

PhotoCopy mdev:Apple iPhone\Internal Storage\DCIM D:\Data\Photos
- Copies all files of mdev:\DCIM and its subdirectories to D:\Data\Photos\2022_05_02, 2022_05_03 etc. according to
  the creation date of the file (EXIF information if available). mdev:<media device name>\<path>

PhotoCopy mdev:FAMYC0Q73C2D\Internal Storage\DCIM D:\Data\Photos
- Copies all files of mdev:\DCIM and its subdirectories to D:\Data\Photos\2022_05_02, 2022_05_03 etc. according to
  the creation date of the file (EXIF information if available). mdev:<media device serial no>\<path>

PhotoCopy D:\Data\Photos
- Searches for the first removable drive (D: - Z:) containing a top-level directory called DCIM and copies it to 
  D:\Data\Photos\...

PhotoCopy D:\Data\Photos -o -e
-o: (o)verwrite images. Usually already existing images in the target directory are not overwritten.
-e: adapt the target directory to already (e)xisting target directories like D:\Data\Photos\2022_05_02_Arosa.
    Usually images are copied to target directories like D:\Data\Photos\2022_05_02.

PhotoCopy D:\Data\Photos -p yyyy-MM-dd
-p: change target directory pattern, e.g. to D:\Data\Photos\2022-05-02.
    Usually targets directories get a name like D:\Data\Photos\2022_05_02. 

PhotoCopy D:\Data\Photos -p yyyy\\MM-dd
- With -p you may define patterns that contain more than one subdirectories, e.g. D:\Data\Photos\2022\05-02.
");
		// Throwing instead of returning lets an option callback stop parsing at once. Program
		// catches the exception and returns without printing a message.
		throw new OptionsExitException();
	}
}
