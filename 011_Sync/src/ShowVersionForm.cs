/*
 * Opens the file version list dialog for one file and returns the status string the dialog leaves
 * behind. The constructor only stores the file path, user name and config path. Show checks that
 * all three are non-empty and throws FilePathorUserNameorConfigPathEmptyException if one is not.
 * It then builds FormFileVersionList and shows it modally unless the form reports
 * CheckPathNotFound.
 */
using System;
using System.Windows.Forms;

namespace Sync
{
    public class ShowVersionForm
    {
        string selectedFilePath = "";
        string briveDorUserName = "";
        string syncConfigFullFilePath = "";

        public ShowVersionForm(string SelectedFilePath, string BriveDorUserName, string SyncConfigFullFilePath)
        {
            selectedFilePath = SelectedFilePath;
            briveDorUserName = BriveDorUserName;
            syncConfigFullFilePath = SyncConfigFullFilePath;
        }

        /// <summary>
        /// Returns null without showing anything when the form flags the path as not found.
        /// Otherwise it blocks in ShowDialog and reads MakeCurrentStatus only after the dialog
        /// closes. An empty status gives null.
        /// </summary>
        public string Show()
        {
            if (!String.IsNullOrEmpty(selectedFilePath) && !String.IsNullOrEmpty(briveDorUserName) && !string.IsNullOrEmpty(syncConfigFullFilePath))
            {
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "ShowVersionForm called for Path: " + selectedFilePath);
                FormFileVersionList ObjFileVersionList = new FormFileVersionList(briveDorUserName, selectedFilePath, syncConfigFullFilePath);

                if (ObjFileVersionList.CheckPathNotFound) { return null; }

                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Displaying FormFileVersionList");
                ObjFileVersionList.ShowDialog();

                if (!String.IsNullOrEmpty(ObjFileVersionList.MakeCurrentStatus))
                {
                    if (ObjFileVersionList.MakeCurrentStatus.Length > 0)
                    {
                        TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "MakeCurrentStatus: " + ObjFileVersionList.MakeCurrentStatus);
                        
                        return ObjFileVersionList.MakeCurrentStatus;
                    }
                    else
                        return null;
                }
                else
                    return null;

            }
            else
            {
                throw new FilePathorUserNameorConfigPathEmptyException("File path or BriveDor user name or SyncConfigFullFilePath is empty");
            }
        }
    }

    /// <summary>
    /// Thrown by Show when any of the three stored values is null or empty; the message given is
    /// passed to Exception unchanged.
    /// </summary>
    public class FilePathorUserNameorConfigPathEmptyException : Exception
    {
        public FilePathorUserNameorConfigPathEmptyException(string Message)
            : base(Message)
        {
        }
    }
}
