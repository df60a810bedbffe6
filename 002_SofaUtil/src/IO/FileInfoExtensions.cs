/*
 * Compares files by full path ignoring case, and builds sibling files in the same directory under
 * a new name.
 */
namespace Sofa.Util.IO;

public static class FileInfoExtensions
{
    public static bool EqualByName(this FileInfo? file, FileInfo? otherFile) 
        => string.Equals(file?.FullName, otherFile?.FullName, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// getName sees only the base name and the extension is kept: report.txt with n =&gt; n + "_1"
    /// gives report_1.txt.
    /// </summary>
    public static FileInfo NewName(this FileInfo file, Func<string, string> getName)
    {
        var name = Path.GetFileNameWithoutExtension(file.Name);
        var ext = Path.GetExtension(file.Name);
        // Strips the leading dot, if any, which is put back only when there is an extension.
        ext = ext.TrimStart('.');
        return file.Directory.File(ext == "" ? getName(name) : $"{getName(name)}.{ext}");
    }

    /// <summary>
    /// getName gets the base name and the extension without its dot, and must return the whole new
    /// file name.
    /// </summary>
    public static FileInfo NewNameExt(this FileInfo file, Func<string, string, string> getName)
    {
        var name = Path.GetFileNameWithoutExtension(file.Name);
        var ext = Path.GetExtension(file.Name);
        ext = ext.TrimStart('.');
        return file.Directory.File(getName(name, ext));
    }
}
