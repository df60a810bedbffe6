/*
 * Opens connected storage devices lazily. Each device from MediaDevice.GetDevices is connected,
 * and it is kept and wrapped in MediaDevice2 only if it has storage and passes the predicate; all
 * others are disconnected and disposed. The identifier overload picks the first device whose
 * friendly name or serial number equals DeviceName, ignoring case.
 */
using System.Runtime.Versioning;
using MediaDevices;

namespace PhotoCopy.Sources;

public class MediaDevice2Factory
{
   [SupportedOSPlatform("windows")]
   public static MediaDevice2? Open(MediaDeviceIdentifier mediaDeviceId)
   {
      var identifyingDeviceName = mediaDeviceId.DeviceName;
      // A null DeviceName, as parsed from a bare "mdev:", matches the first storage device.
      return Open(device => identifyingDeviceName == null

                            || string.Equals(identifyingDeviceName, device.FriendlyName,
                               StringComparison
                                  .OrdinalIgnoreCase) ||

                            string.Equals(identifyingDeviceName, device.SerialNumber,
                               StringComparison.OrdinalIgnoreCase))
         .FirstOrDefault();
   }

   [SupportedOSPlatform("windows")]
   public static IEnumerable<MediaDevice2> Open(Func<MediaDevice, bool> deviceMatches)
   {
      foreach (MediaDevice device in MediaDevice.GetDevices())
      {
         device.Connect();
         MediaDevice2? mediaDevice = null;
         try
         {
            // Non-matching devices are disconnected and disposed; matching ones stay connected and
            // are owned by the caller.
            if (IsStorageDevice(device) && deviceMatches(device))
            {
               mediaDevice = new MediaDevice2(device);
            }
            else
            {
               device.Disconnect();
               device.Dispose();
            }
         }
         catch
         {
            device.Disconnect();
            device.Dispose();
         }

         // The yield sits outside the try because C# forbids yield return in a try block with a
         // catch clause.
         if (mediaDevice != null)
         {
            yield return mediaDevice;
         }
      }
   }

   internal static bool IsStorageDevice(MediaDevice device)
   {
      IEnumerable<string>? storageIds = device.FunctionalObjects(FunctionalCategory.Storage);
      if (storageIds == null) return false;
      return device.GetStorageInfo(storageIds.First()) != null;
   }
}
