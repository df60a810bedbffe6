/*
 * Finds camera image folders on Windows in two places. It checks removable drives D to Z for a
 * DCIM folder at their root first, then connected media devices with a DCIM directory at the root
 * or one level down. GetImagesDirectory takes the first hit, and GetImagesDirectories concatenates
 * both lazily. Each opened media device is closed as enumeration moves past it, so the yielded
 * directory keeps only an identifier that reopens the device by name.
 */
using System.Management;
using System.Runtime.Versioning;
using PhotoCopy.Util;

namespace PhotoCopy.Sources;

public class DigiCamImages
{
   public static DirectoryInfoExternal GetImagesDirectory()
   {
      // Checked eagerly, so the exception comes at call time, not on first enumeration.
      if (!OperatingSystem.IsWindows())
         throw new NotSupportedException("Method supports Windows only");

      // Media devices are searched only when no removable drive yields a DCIM folder; the result
      // is null if neither does.
      return GetFileSystemImageDirectories().FirstOrDefault()
             ?? GetMediaDeviceImageDirectories().FirstOrDefault();
   }

   public static IEnumerable<DirectoryInfoExternal> GetImagesDirectories()
   {
      if (!OperatingSystem.IsWindows())
         throw new NotSupportedException("Method supports Windows only");

      return GetFileSystemImageDirectories().Concat(GetMediaDeviceImageDirectories());
   }

   #region File system

   [SupportedOSPlatform("windows")]
   private static IEnumerable<DirectoryInfoExternal> GetFileSystemImageDirectories()
   {
      var disks = LogicalDisk.GetDisks().ToArray();
      for (char driveLetter = 'D'; driveLetter <= 'Z'; driveLetter++)
      {
         bool isUsbDrive = disks.Any(logicalDisk => logicalDisk.DeviceId[0] == driveLetter
                                                    && logicalDisk.DriveType == LogicalDisk.DriveTypeEnum.Removable);
         if (!isUsbDrive)
         {
            continue;
         }

         var dcim = new DirectoryInfoExternal($"{driveLetter}:\\DCIM");
         if (dcim.Exists)
         {
            yield return dcim;
         }
      }
   }

   #endregion

   #region MediaDevice

   [SupportedOSPlatform("windows")]
   private static IEnumerable<DirectoryInfoMediaDevice> GetMediaDeviceImageDirectories()
   {
      string? dcimDirectory = null;

      bool IsDcimDirectoryContained(MediaDevices.MediaDevice device)
      {
         IEnumerable<string> parentDirectories = EnumerationExtensions.OneItemEnum("\\")
            .Concat(device.EnumerateDirectories("\\"));

         // The first match is stored in the captured variable, which the loop below reads right
         // after the factory yields this same device.
         dcimDirectory = parentDirectories
            .SelectMany(parentDirectory => device.EnumerateDirectories(parentDirectory))
            .Where(IsDcimDirectory)
            .FirstOrDefault();

         return dcimDirectory != null;
      }

      foreach (var device in MediaDevice2Factory.Open(IsDcimDirectoryContained))
      {
         try
         {
            yield return new DirectoryInfoMediaDevice(new MediaDeviceIdentifier(
               device.FriendlyName, device.SerialNumber, dcimDirectory!));
         }
         finally
         {
            // Also runs when the caller stops enumerating early.
            device.Close();
         }
      }
   }

   #endregion

   /// <summary>
   /// Matches the last path segment ignoring case: "\Card\dcim" matches, "\DCIM\100" does not.
   /// </summary>
   internal static bool IsDcimDirectory(string directory)
   {
      return string.Equals("DCIM", Path.GetFileName(directory), StringComparison.OrdinalIgnoreCase);
   }
}
