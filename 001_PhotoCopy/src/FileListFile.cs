/*
 * Maps a drive serial number to its file-list file inside the configuration folder, using the name
 * from FileList.FileNameFor.
 */
using PhotoCopy.Sources;

namespace PhotoCopy;

internal class FileListFile
{
	public static FileInfo GetFile(string driveSerialNo)
	{
		var fileName = FileList.FileNameFor(driveSerialNo);
		if (fileName == null)
		{
			return null;
		}

		return Configuration.Directory.File(fileName);
	}
}
