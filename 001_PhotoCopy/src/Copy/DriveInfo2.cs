using PhotoCopy.Util;

namespace PhotoCopy.Copy;

/// <summary>
/// Name, sizes and serial number of the drive or device a source lies on; the serial number names
/// the file list.
/// </summary>
public class DriveInfo2
{
   public DriveInfo2(string driveLetter, long totalSize, long usedSize, string? serialNo)
   {
      DriveLetter = driveLetter;
      TotalSize = totalSize;
      UsedSize = usedSize;
      SerialNo = serialNo;
   }

   public string DriveLetter { get; }

   public long TotalSize { get; }

   public long UsedSize { get; }

   public string? SerialNo { get; }

   public string Formatted()
   {
      return $"Drive {DriveLetter}: {UsedSize.ToSizeText()} of {TotalSize.ToSizeText()} used, serial number {SerialNo}";
   }

   /// <summary>
   /// The serial number comes from WMI, so it is null where there is no Windows.
   /// </summary>
   public static DriveInfo2 FromDirectory(DirectoryInfo directory)
   {
      var drive = new DriveInfo(directory.Root.FullName);
      var serialNo = OperatingSystem.IsWindows()
         ? LogicalDisk.GetDisks().FirstOrDefault(disk => drive.Name.TrimEnd('\\') == disk.DeviceId)?.VolumeSerialNumber
         : null;
      return new(drive.Name, drive.TotalSize, drive.TotalSize - drive.TotalFreeSpace, serialNo);
   }
}
