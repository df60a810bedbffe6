/*
 * Reads and sets a file's archive attribute by path. Setting it ORs the flag into the current
 * attributes, so all other attributes are kept.
 */
namespace PhotoCopy.Util;

public static class FileInfoExtensions
{
	public static bool HasArchiveFlag(this FileInfo file)
	{
		return (File.GetAttributes(file.FullName) & FileAttributes.Archive) != 0;
	}

	public static void SetArchiveFlag(this FileInfo file)
	{
		File.SetAttributes(file.FullName, File.GetAttributes(file.FullName) | FileAttributes.Archive);
	}
}
