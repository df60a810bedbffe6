/*
 * Extension helpers on DirectoryInfo that build child directory and file objects from FullName
 * without touching the disk, and create a directory only when it is missing.
 */
namespace PhotoCopy.Sources;

public static class DirectoryInfoExtensions
{
   public static void CreateIfNotExists(this DirectoryInfo directory)
   {
      if (!directory.Exists)
      {
         directory.Create();
      }
   }

   public static DirectoryInfo SubDirectory(this DirectoryInfo directory,
      string subDirectoryName)
   {
      return new DirectoryInfo(Path.Combine(directory.FullName, subDirectoryName));
   }

   public static FileInfo File(this DirectoryInfo directory,
      string fileName)
   {
      return new FileInfo(Path.Combine(directory.FullName, fileName));
   }
}
