/*
 * Returns a device-backed directory when the path parses as an mdev identifier, otherwise a
 * file-system one.
 */
namespace PhotoCopy.Sources;

internal class DirectoryInfoFactory
{
   public static DirectoryInfoExternal CreateDirectoryInfo(string path)
   {
      return MediaDevice2.IsMediaDevicePath(path)
         ? new DirectoryInfoMediaDevice(path)
         : new DirectoryInfoExternal(path);
   }
}
