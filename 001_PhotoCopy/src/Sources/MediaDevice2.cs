/*
 * Owns a MediaDevices MediaDevice, connecting it on construction and forwarding the calls the
 * sources need. Each forwarded call first checks disposal and throws ObjectDisposedException once
 * the device is closed. Close and Dispose disconnect and dispose the inner device exactly once.
 * IsDisposed lets MediaDeviceIdentifier.GetDevice notice a closed device and reopen it.
 */
using MediaDevices;

namespace PhotoCopy.Sources;

public class MediaDevice2 : IDisposable
{
   private MediaDevice device;

   public MediaDevice2(MediaDevice device)
   {
      this.device = device;
      device.Connect();
   }

   public string FriendlyName => device.FriendlyName;

   public string SerialNumber => device.SerialNumber;

   public bool IsDisposed { get; private set; }

   public static bool IsMediaDevicePath(string path)
   {
      try
      {
         // Only whether parsing succeeds matters; the identifier's patterns are unanchored, so any
         // path containing "mdev:" counts.
         new MediaDeviceIdentifier(path);
         return true;
      }
      catch (ArgumentException)
      {
         return false;
      }
   }

   ~MediaDevice2()
   {
      // Passing false skips the managed cleanup, so the finalizer only marks the object disposed
      // and never touches the inner device.
      Dispose(false);
   }

   public void Dispose()
   {
      Dispose(true);
      GC.SuppressFinalize(this);
   }

   protected virtual void Dispose(bool disposing)
   {
      if (IsDisposed)
         return;

      // Set before cleanup so a repeated call returns early even if Disconnect throws.
      IsDisposed = true;

      if (disposing)
      {
         if (device is not null)
         {
            device.Disconnect();
            device.Dispose();
            device = null!;
         }
      }
   }

   private void AssertNotDisposed() => ObjectDisposedException.ThrowIf(IsDisposed, this);

   /// <summary>
   /// Same as Dispose; DigiCamImages calls it when moving past a device.
   /// </summary>
   public void Close() => Dispose();

   public MediaFileInfo GetFileInfo(string path)
   {
      AssertNotDisposed();
      return device.GetFileInfo(path);
   }

   public void DownloadFile(string path, Stream stream)
   {
      AssertNotDisposed();
      device.DownloadFile(path, stream);
   }

   public void DownloadFile(string path, string destination)
   {
      AssertNotDisposed();
      device.DownloadFile(path, destination);
   }

   public IEnumerable<string> FunctionalObjects(FunctionalCategory functionalCategory)
   {
      AssertNotDisposed();
      return device.FunctionalObjects(functionalCategory);
   }

   public MediaStorageInfo GetStorageInfo(string storageObjectId)
   {
      AssertNotDisposed();
      return device.GetStorageInfo(storageObjectId);
   }

   public bool DirectoryExists(string path)
   {
      AssertNotDisposed();
      return device.DirectoryExists(path);
   }

   public IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption)
   {
      AssertNotDisposed();
      return device.EnumerateFiles(path, searchPattern, searchOption);
   }

   public IEnumerable<string> EnumerateDirectories(string path)
   {
      AssertNotDisposed();
      return device.EnumerateDirectories(path);
   }
}
