namespace PhotoCopy.Copy;

/// <summary>
/// The directories in a target directory, for -e: a date directory may carry more text, as in
/// 2022_05_02_Arosa.
/// </summary>
internal class SubDirectories
{
   private readonly DirectoryInfo? directory;
   private string[]? names;

   public SubDirectories(DirectoryInfo? directory)
   {
      this.directory = directory;
   }

   /// <summary>
   /// Gives the first existing directory name, in name order, that starts with name, else name.
   /// The directory is read once, on first use.
   /// </summary>
   public string GetMatchingDirectoryName(string name)
   {
      names ??= directory?.Exists == true
         ? directory.GetDirectories().Select(subDirectory => subDirectory.Name).Order(StringComparer.Ordinal).ToArray()
         : [];
      return names.FirstOrDefault(subDirectoryName => subDirectoryName.StartsWith(name, StringComparison.Ordinal)) ?? name;
   }
}
