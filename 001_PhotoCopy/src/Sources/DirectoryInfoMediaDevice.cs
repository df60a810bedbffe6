namespace PhotoCopy.Sources;

public partial class DirectoryInfoMediaDevice : DirectoryInfoExternal
{
   private MediaDeviceIdentifier id;
   public MediaDevice2 Device => id.GetDevice();

   /// <summary>
   /// Device paths are not file-system paths, so the unresolved "mdev:" form is returned.
   /// </summary>
   public override string FullName => OriginalPath;

   /// <summary>
   /// Opens or reopens the device on each access through the identifier.
   /// </summary>
   public override bool Exists => Device.DirectoryExists(FullName);

   public DirectoryInfoMediaDevice(string path) : this(new MediaDeviceIdentifier(path))
   {
   }

   public override IEnumerable<FileInfoExternal> GetFiles(string searchPattern, SearchOption searchOption)
   {
      return Device.EnumerateFiles(FullName, searchPattern, searchOption)
         .Select(path => new FileInfoMediaDevice(path, Device));
   }

   public override string ToString()
   {
      return id.ToString();
   }
}
