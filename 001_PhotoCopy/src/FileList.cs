/*
 * Keeps, for one volume, the paths of files already copied, stored as a text file with one path
 * per line. The drive root is stripped from every path, so an entry matches the same file under
 * any drive letter. The file is rewritten, sorted, only when Save is called after at least one
 * Add.
 */
using System.Text;
using PhotoCopy.Sources;

namespace PhotoCopy;

internal class FileList
{
    private readonly List<string> files;
    private bool modified;
    public FileInfo FileListFile { get; }

    public FileList(FileInfo fileListFile)
    {
        FileListFile = fileListFile;
        if (fileListFile.Exists)
        {
            files = [.. File.ReadAllLines(fileListFile.FullName)];
        }
        else
        {
            files = [];
        }
    }

    public void Add(FileInfoExternal file)
    {
        files.Add(RemoveDriveLetter(file.FullName));
        modified = true;
    }

    public bool Contains(FileInfoExternal file)
    {
        return files.Contains(RemoveDriveLetter(file.FullName));
    }

    public static string RemoveDriveLetter(string fullName)
    {
        // Example: "F:\DCIM\a.jpg" has the root "F:\" of length 3, which leaves "DCIM\a.jpg".
        var rootLength = Path.GetPathRoot(fullName).Length;
        return fullName[rootLength..];
    }

    public void Save()
    {
        if (!modified)
        {
            return;
        }

        files.Sort();

        FileListFile.Directory.CreateIfNotExists();
        File.WriteAllLines(FileListFile.FullName, files, Encoding.UTF8);
    }

    public static string FileNameFor(string volumeSerialNo)
    {
        return "VolSerNo_" + volumeSerialNo + ".txt";
    }
}
