/*
 * Wraps a file-system DirectoryInfo behind virtual members so DirectoryInfoMediaDevice can
 * substitute device paths. The given path is kept unresolved in OriginalPath, and GetFiles wraps
 * each match as FileInfoExternal.
 */
namespace PhotoCopy.Sources;

public class DirectoryInfoExternal
{
   private readonly DirectoryInfo directory;

   public DirectoryInfoExternal(string path)
   {
      directory = new DirectoryInfo(path);
      OriginalPath = path;
   }

   public string Name => directory.Name;

   public virtual string FullName => directory.FullName;

   public virtual bool Exists => directory.Exists;

   public string OriginalPath { get; }

   public virtual IEnumerable<FileInfoExternal> GetFiles(string searchPattern,
      SearchOption searchOption)
   {
      return directory.GetFiles(searchPattern, searchOption)
         .Select(file => new FileInfoExternal(file.FullName));
   }

   public override string ToString() => FullName;
}
