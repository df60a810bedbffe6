namespace PhotoCopy.Sources;

public partial class DirectoryInfoMediaDevice : DirectoryInfoExternal
{
   private MediaDeviceIdentifier id;
   public MediaDevice2 Device => id.GetDevice();

   /// <summary>
   /// Device paths are not file-system paths, so the path on the device is returned unresolved.
   /// </summary>
   public override string FullName => OriginalPath;

   /// <summary>
   /// Opens or reopens the device on each access through the identifier.
   /// </summary>
   public override bool Exists => Device.DirectoryExists(FullName);

   public DirectoryInfoMediaDevice(string path) : this(new MediaDeviceIdentifier(path))
   {
   }

   /// <summary>
   /// The base gets the path on the device; a whole device is its root "\".
   /// </summary>
   public DirectoryInfoMediaDevice(MediaDeviceIdentifier id) : base(id.Path ?? "\\")
   {
      this.id = id;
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
