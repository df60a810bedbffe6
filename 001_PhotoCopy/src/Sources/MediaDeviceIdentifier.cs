/*
 * Names a media-device location, parsed from an "mdev:" string or built from a device's name,
 * serial and directory. It opens the matching MediaDevice2 on demand and caches it until it is
 * disposed.
 */
using System.Runtime.Versioning;
using System.Text.RegularExpressions;

namespace PhotoCopy.Sources;

public class MediaDeviceIdentifier
{
   private MediaDevice2? device;

   public string? DeviceName { get; }

   public string? SerialNo { get; }

   public string? Path { get; }

   public MediaDeviceIdentifier(string path)
   {
      string? EmptyToNull(string value)
      {
         return string.IsNullOrEmpty(value) ? null : value;
      }

      // The lazy first group ends at the first backslash, so "mdev:Cam\DCIM\100" gives the name
      // "Cam" and the path "\DCIM\100", which keeps its leading backslash as ToString needs.
      Match match = Regex.Match(path, @"mdev:(.*?)(\\.*)");
      if (match.Success)
      {
         DeviceName = EmptyToNull(match.Groups[1].Value);
         Path = match.Groups[2].Value;
         return;
      }

      // Without a backslash, "mdev:Cam" gives the name "Cam" and no path; anything lacking "mdev:"
      // throws.
      match = Regex.Match(path, "mdev:(.*)");
      if (match.Success)
      {
         DeviceName = EmptyToNull(match.Groups[1].Value);
         Path = null;
         return;
      }

      throw new ArgumentException($"No valid media device identifier found in '{path}'.");
   }

   public MediaDeviceIdentifier(string deviceName, string serialNo, string path)
   {
      // For "\Card\DCIM" the trimmed "Card\DCIM" has no root, so Path is "\Card\DCIM"; "C:\DCIM"
      // drops its three-character root to give "\DCIM".
      string trimmedPath = path.TrimStart('\\');
      int rootLength = System.IO.Path.GetPathRoot(trimmedPath)!.Length;
      Path = "\\" + trimmedPath.Substring(rootLength);
      DeviceName = deviceName;
      SerialNo = serialNo;
   }

   [SupportedOSPlatform("windows")]
   public MediaDevice2? GetDevice()
   {
      if (device is null || device.IsDisposed)
      {
         device = MediaDevice2Factory.Open(this);
      }

      return device;
   }

   public override string ToString()
   {
      if (SerialNo != null)
      {
         // E.g. serial "123", path "\DCIM" and name "Cam" give "mdev:123\DCIM (Cam)".
         return $"mdev:{SerialNo}{Path} ({DeviceName})";
      }

      return "mdev:" + DeviceName + Path;
   }
}
