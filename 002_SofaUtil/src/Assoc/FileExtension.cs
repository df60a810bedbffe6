namespace Sofa.Util.Assoc;

public class FileExtension(string extension)
{
    /// <summary>
    /// Adds the leading dot when it is missing: "txt" becomes ".txt", and ".txt" and "" stay as they
    /// are.
    /// </summary>
    public string Extension { get; } = extension == "" || extension.StartsWith('.') ? extension : $".{extension}";
    public override string ToString() => Extension;
    public static readonly FileExtension Empty = new FileExtensionEmpty();
}

public class FileExtensionEmpty() : FileExtension("");
