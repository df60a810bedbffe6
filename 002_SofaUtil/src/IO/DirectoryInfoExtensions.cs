/*
 * DirectoryInfo helpers that return the directory they act on, so calls can be chained, plus path
 * builders and a name comparison.
 */
namespace Sofa.Util.IO;

public static class DirectoryInfoExtensions
{
    public static DirectoryInfo CreateIfNotExists(this DirectoryInfo directory)
    {
        if (!directory.Exists)
        {
            directory.Create();
        }

        return directory;
    }

    public static DirectoryInfo DeleteIfExists(this DirectoryInfo directory)
    {
        if (directory.Exists) { directory.Delete(true); }
        return directory;
    }

    /// <summary>
    /// Deletes the directory recursively, then recreates it, leaving an empty directory.
    /// </summary>
    public static DirectoryInfo Clear(this DirectoryInfo directory) => CreateIfNotExists(DeleteIfExists(directory));

    public static DirectoryInfo SubDirectory(this DirectoryInfo directory, string subDirectoryName)
    {
        return new DirectoryInfo(Path.Combine(directory.FullName, subDirectoryName));
    }

    public static FileInfo File(this DirectoryInfo directory, string fileName)
    {
        return new FileInfo(Path.Combine(directory.FullName, fileName));
    }

    /// <summary>
    /// Compares full paths ignoring case and trailing backslashes: C:\Temp\ equals c:\temp, and two
    /// nulls are equal.
    /// </summary>
    public static bool EqualByName(this DirectoryInfo? directory, DirectoryInfo? otherDirectory) 
        => string.Equals(directory?.FullName?.TrimEnd('\\'), otherDirectory?.FullName?.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase);
}
