/*
 * Places a Sync.lnk shortcut in the Links folder next to the user's Desktop folder, pointing at
 * the sync folder path read from that user's config and using the Sync.ico beside the executable.
 * The shortcut is built through the WSH COM shortcut object, and any existing file is deleted
 * first. Failures are written to the trace log instead of being thrown.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;

using IWshRuntimeLibrary;

namespace Sync
{
    public class CreateFavouriteShortcut
    {
        public void Create(string BriveDorUserId)
        {
            try
            {
                WshShell wsh = new WshShell();

                string FolderPath = Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)) + "\\Links";

                if (!Directory.Exists(FolderPath))
                {
                    try
                    {
                        Directory.CreateDirectory(FolderPath);
                    }
                    catch (Exception exDir)
                    {
                        TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Caught while creating Directory for shortcut icon: \n" + exDir.Message + "\n" + exDir.StackTrace);
                        return;
                    }
                }

                // When the Desktop's parent is a drive root such as "C:\", the concatenation gives
                // "C:\\Links", and this collapses the doubled separator.
                if (FolderPath.Contains("\\\\"))
                    FolderPath = FolderPath.Replace("\\\\", "\\");

                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Destination folder is " + FolderPath);

                if (Directory.Exists(FolderPath))
                {
                    TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Directory exists");

                    string ShortcutFilePath = FolderPath + "\\Sync.lnk";

                    // The old file is removed so that the shortcut is written anew rather than
                    // reused.
                    if (System.IO.File.Exists(ShortcutFilePath))
                    {
                        System.IO.File.Delete(ShortcutFilePath);
                        TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Deleted the Shortcut file");
                    }

                    IWshRuntimeLibrary.IWshShortcut shortcut = wsh.CreateShortcut(ShortcutFilePath) as IWshShortcut;

                    shortcut.Description = "Shortcut for Sync";

                    // The target is set only when the config yields a real path. On an empty value
                    // or the missing-file-or-key sentinel, the shortcut is saved without a target.
                    string myWindowsDirectory = string.Format(PathEngine.GetBriveDorSyncExplorerPath(PathEngine.GetSyncConfigFullFilePath(BriveDorUserId), BriveDorUserId));
                    if (!string.IsNullOrEmpty(myWindowsDirectory) && myWindowsDirectory != ((ConfigurationValue)ConfigurationValue.NoFileorKey).ToString())
                        shortcut.TargetPath = myWindowsDirectory;

                    TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Icon location is: " + Application.StartupPath + "\\Sync.ico");
                    // The icon is expected next to the running executable; the path is logged
                    // first to help when it is missing.
                    shortcut.IconLocation = Application.StartupPath + "\\Sync.ico";

                    shortcut.Save();
                }
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Caught while creating shortcut icon: \n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString());
            }
        }
    }
}
