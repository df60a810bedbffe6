/*
 * Remembers target directories of transferred files by priority and opens the first existing one
 * in the system shell, at most once per instance. SetTargetDirectory stores a Lazy, so each file's
 * Target.Directory is read only when OpenDirectory runs. The list is sorted by ascending key, so
 * LastUsedTargetDirectory (0) is tried before LastTargetDirectory (1). With newestDirectoryFirst
 * set, the first file stored for a priority is kept; otherwise each later call replaces it.
 */
using PhotoCopy.Util;
using System;
using System.IO;
using System.Linq;

namespace PhotoCopy.Copy;

internal class FileExplorer
{
   private bool newestDirectoryFirst;

   public const int LastTargetDirectory = 1;
   public const int LastUsedTargetDirectory = 0;
   private readonly SortedList2<int, Lazy<DirectoryInfo>> directories;
   private bool directoryOpened;

   public FileExplorer(bool newestDirectoryFirst)
   {
      this.newestDirectoryFirst = newestDirectoryFirst;
      directories = new ();
   }

   public void OpenDirectory()
   {
      // Once a directory has been opened, later calls do nothing.
      if(directoryOpened)
      {
         return;
      }

      var directory = directories.Values
                                  .Select(directory => directory.Value)
                                  .FirstOrDefault(directory => directory != null && directory.Exists);
      if(directory != null)
      {
         Process2.Start(directory.FullName);
         directoryOpened = true;
      }
   }

   public void SetTargetDirectory(int priority, TransferFile file)
   {
      if(newestDirectoryFirst)
      {
         if(!directories.ContainsKey(priority))
         {
            directories[priority] = new (() => file.Target.Directory);
         }
      }
      else
      {
         directories[priority] = new (() => file.Target.Directory);
      }
   }
}
