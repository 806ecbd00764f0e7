/*
 * Wraps one recent-file entry for display: its full path, its shown name, and a text label and
 * deleted flag derived from an integer operation code. Its open command passes a path on to the
 * shared tray service's sync helper.
 */
using LorsaRel.View_Models;
using IDUserControlLib.ViewModels.BaseViewModels;
using IDUserControlLib.ViewModels.Commands;

namespace LorsaRel.ViewModels
{
    public class RecentFileViewModel : BaseViewModel
    {
        private string _fullPath;
        private string _displayName;
        private string _opeartionName;
        private bool _isDeleted;
        private RelayCommand openFileCommand;
        
        public RecentFileViewModel(string fullPath, string fileName, int op)
        {
            _fullPath = fullPath;
            _displayName = fileName;
            _opeartionName = GetOperationName(op);
            // Codes 0 ("Deleted") and 5 ("Auto Deleted") mark the entry as deleted. For example,
            // op 5 gives OperationName "Auto Deleted" and IsDeleted true.
            _isDeleted = (op == 0 || op == 5);
        }
        public string FileName
        {
            get
            {
                return _displayName;
            }
        }
        public string OperationName
        {
            get
            {
                return _opeartionName;
            }
        }
        public string FullPath
        {
            get
            {
                return _fullPath;
            }
        }

        public bool IsDeleted
        {
            get
            {
                return _isDeleted;
            }
        }


        public RelayCommand OpenFileCommand
        {
            get
            {
                if (openFileCommand == null)
                {
                    openFileCommand = new RelayCommand(OpenFileCommandExecute);
                }
                return openFileCommand;
            }
            set
            {
                openFileCommand = value;
            }
        }
        /// <summary>
        /// Maps codes 0 through 5 to labels. Any other code, such as 9, gives an empty label, and
        /// that entry is not marked deleted.
        /// </summary>
        private string GetOperationName(int op)
        {
            switch (op)
            {
                case 0:
                    return "Deleted";
                case 1:
                    return "Synced up";
                case 2:
                    return "Synced down";
                case 3:
                    return "Renamed";
                case 4:
                    return "Auto Renamed";
                case 5:
                    return "Auto Deleted";
                default:
                    return string.Empty;
            }
        }
        private void OpenFileCommandExecute(object obj)
        {
            // The command parameter is cast to string, so a non-string parameter throws
            // InvalidCastException, while null passes through as null.
            TrayViewModelService.Instance.SyncHelper.FileOpenCommand((string)obj);
        }
    }
}
