/*
 * Supplies the nodes of a file-system tree. An empty path yields one root item. The root's
 * children are the default backup-set locations, then the logical drives, then any registry-listed
 * network drives that are not already logical drives. Any other node's children are its subfolders
 * followed by its files. A folder's listing runs on a worker thread while the calling thread
 * sleeps and pumps window messages. The externally set CancelThreads flag ends the listing early.
 * Exclusions are read from a text file beside the executable when the model is constructed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using TreeViewControl.Tree;
using IDComponent.Utility;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using BriveDor.IBwin.CommonCode;

namespace UserControls.Custom
{

    public class Model : ITreeModel
    {
        /// <summary>
        /// These constants set the buffer lengths used when cFileName and cAlternate are marshalled
        /// in WIN32_FIND_DATA.
        /// </summary>
        public const int MAX_PATH = 3072;
        public const int MAX_ALTERNATE = 14;
        #region Fields
        /// <summary>
        /// This list is replaced on every GetChildren call, so it holds only the most recent folder
        /// listing.
        /// </summary>
        private List<BaseItem> _itemsToRead;
        private List<SpecialItem> _spclitems;
        private BackgroundWorker _worker;
        private bool _cancelthreads;
        public string RootStr;
        #endregion

        /// <summary>
        /// Entries are compared whole, so an exclusion entry must match the drive string exactly,
        /// for example "C:\".
        /// </summary>
        ExtendedList<string> excluded_paths = new ExtendedList<string>();
        /// <summary>
        /// The constructor reads this file after field initializers run, so setting
        /// ExcludedFileName afterwards does not reload the list.
        /// </summary>
        string ExFilePath = Application.StartupPath + "\\excluded_list.txt";

        #region Constructor
        /// <summary>
        /// Each line of the exclusion file becomes one entry, blank lines included. The string
        /// passed in becomes the root node's label.
        /// </summary>
        public Model(String str)
        {
            if (File.Exists(ExFilePath))
            {
                StreamReader readfile = new StreamReader(ExFilePath);
                string line = null;
                while ((line = readfile.ReadLine()) != null)
                {
                    excluded_paths.Add(line);
                }
                readfile.Close();
            }
            _spclitems = new List<SpecialItem>();
            this.RootStr = str;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the collection of special items such as the default backup set locations.
        /// </summary>
        public List<SpecialItem> SpclItems
        {
            get { return this._spclitems; }
            set { this._spclitems = value; }
        }
        public ExtendedList<string> ExcludedItems
        {
            get { return excluded_paths; }
            set { excluded_paths = value; }
        }
        public string ExcludedFileName
        {
            get { return ExFilePath; }
            set { ExFilePath = value; }
        }
        public bool CancelThreads
        {
            get { return this._cancelthreads; }
            set { this._cancelthreads = value; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// A null exclusion list counts as nothing excluded.
        /// </summary>
        private bool CheckIfExcluded(string str)
        {
            if (excluded_paths != null && excluded_paths.Contains(str))
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }
        /// <summary>
        /// The Unicode charset is needed for the "\\?\" long-path prefix that SetFileSizeDate adds
        /// to long paths.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindFirstFile(string lpFileName,
             out WIN32_FIND_DATA lpFindFileData);

        [DllImport("kernel32")]
        private static extern bool FindClose(IntPtr hFindFile);

        /// <summary>
        /// The wildcard "*.*" is appended to the path, so the size and date come from the first
        /// entry that the search matches inside that directory.
        /// </summary>
        private void SetFileSizeDate(string path, out string size, out string date)
        {

            WIN32_FIND_DATA data = new WIN32_FIND_DATA();
            string filepath = @"\\?\", hdlStr;
            // The handle from FindFirstFile is closed once it is read, and if the call fails, data
            // stays zeroed, so size and date describe a zero-length file at the FILETIME epoch.
            IntPtr hdl = new IntPtr(-1);
            // Search strings longer than 240 characters get the "\\?\" prefix.
            hdlStr = path + "*.*" + '\0';
            if (hdlStr.Length > 240)
                hdl = FindFirstFile(filepath + hdlStr, out data);
            else
                hdl = FindFirstFile(hdlStr, out data);

            // The two 32-bit halves are joined into one size. For example, high 1 and low 16 give
            // 4294967296 + 16 = 4294967312 bytes.
            size = Util.FormatSize(((long)data.nFileSizeHigh << 32) + data.nFileSizeLow);
            // The FILETIME halves are joined the same way. FromFileTime converts the value to
            // local time, and ToString formats it with the current culture.
            date = DateTime.FromFileTime(((long)data.ftLastWriteTime.dwHighDateTime << 32) +
                data.ftLastWriteTime.dwLowDateTime).ToString();
            if (hdl != new IntPtr(-1))
                FindClose(hdl);
        }

        /// <summary>
        /// This method is an iterator. Its body runs only as the caller enumerates, and each branch
        /// yields its items one at a time.
        /// </summary>
        public IEnumerable GetChildren(TreePath treePath)
        {
            this._itemsToRead = new List<BaseItem>();
            DirectoryItem diritem;
            bool isdirexcluded = false;
            if (treePath.IsEmpty())
            {
                RootItem firstnode = new RootItem(RootStr);
                firstnode.IsRoot = true;
                yield return firstnode;
            }
            else if (treePath.LastNode is RootItem)
            {
                BaseItem lastnode = treePath.LastNode as BaseItem;
                List<SpecialItem> lstbckset = new List<SpecialItem>();
                List<DirectoryItem> lstlocaldrives = new List<DirectoryItem>();
                // A trailing backslash is trimmed from each backup-set path, so "D:\Backup\"
                // becomes "D:\Backup". A path made only of backslashes trims to "" and is skipped.
                List<string> backsetpaths = Util.GetDefaultBackupset();
                foreach (string bckstpath in backsetpaths)
                {
                    string strpath = bckstpath.TrimEnd('\\');
                    if (strpath != "")
                        lstbckset.Add(new SpecialItem(strpath, null, strpath));
                }
                // The items are appended on every root expansion, and this list is never cleared
                // here.
                this.SpclItems.AddRange(lstbckset);
                foreach (SpecialItem sitm in lstbckset)
                {

                    yield return sitm;
                }
                #region Find Local Drives
                foreach (string driveletter in Environment.GetLogicalDrives())
                {
                    isdirexcluded = CheckIfExcluded(driveletter);
                    diritem = new DirectoryItem(driveletter, lastnode)
                    {
                        IsExcluded = isdirexcluded,
                    };
                    lstlocaldrives.Add(diritem);
                    yield return diritem;
                }
                #endregion
                #region Find Network Drives
                List<String> networkdrivelst = new List<string>();
                networkdrivelst = Util.GetNetworkDrivesFromRegistry();
                // Each registry name gets ":\" appended, so "Z" becomes "Z:\", the same form that
                // GetLogicalDrives returns.
                List<string> lstntwkdrives = networkdrivelst.Cast<string>().Select(ntwkdrive => ntwkdrive + ":\\").ToList();
                List<BaseItem> networkLocalDriveItems = new List<BaseItem>();
                // A mapped drive that also appears among the logical drives is removed from the
                // network list, so it is not yielded twice. It is remembered here so its icon can
                // be changed below.
                foreach (BaseItem item in lstlocaldrives)
                {
                    if (lstntwkdrives.Contains(item.ItemPath))
                    {
                        networkLocalDriveItems.Add(item);
                        lstntwkdrives.Remove(item.ItemPath);
                    }
                }
                // Only network paths that are not logical drives reach this loop. Each one gets
                // image index 4 through the constructor.
                for (int index = 0; index < lstntwkdrives.Count; index++)
                {
                    diritem = new DirectoryItem(lstntwkdrives[index], lastnode, 4);
                    // Each network path gets its own exclusion check.
                    diritem.IsExcluded = CheckIfExcluded(lstntwkdrives[index]);
                    lstlocaldrives.Add(diritem);
                    yield return diritem;
                }


                // These items were already yielded. They are changed in place only once the
                // enumeration gets this far.
                foreach (BaseItem item in networkLocalDriveItems)
                {
                    item.ImageIndex = 4;
                }
                #endregion
            }
            else
            {
                List<BaseItem> dirslist = new List<BaseItem>();
                List<BaseItem> filelist = new List<BaseItem>();
                BaseItem folder = treePath.LastNode as BaseItem;
                if (folder != null)
                {
                    try
                    {
                        // The order dirs, folder, files must match the indexes that
                        // GetFilesFolders reads.
                        ArrayList parameters = new ArrayList();
                        parameters.Add(dirslist);
                        parameters.Add(folder);
                        parameters.Add(filelist);

                        Thread _getfileThread = new Thread(GetFilesFolders);

                        _getfileThread.Start(parameters);
                        // Sleeping for 10 ms and calling DoEvents keeps the UI responsive. Other
                        // UI events, including another expansion, can run while this waits.
                        while(_getfileThread.IsAlive)
                        {
                            System.Threading.Thread.Sleep(10);
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                    catch (Exception)
                    {

                    }


                    // Folders come first, then files, each in the order the enumerator returned
                    // them.
                    dirslist.AddRange(filelist);
                    _itemsToRead.AddRange(dirslist);

                    foreach (var item in dirslist)
                    {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Results are added to the caller's lists in place. When cancelled, whatever was collected
        /// so far is kept.
        /// </summary>
        private void GetFilesFolders(object parameter)
        {
            ArrayList pars = parameter as ArrayList;
            
            List<BaseItem> dirslist = pars[0] as List<BaseItem>;
            BaseItem folder = pars[1] as BaseItem;
            List<BaseItem> filelist =pars[2] as List<BaseItem>;
            foreach (FileData fileData in FastDirectoryEnumerator.EnumerateFiles(folder.ItemPath))
            {
                if (this.CancelThreads)
                    break;
                if (!fileData.Name.Equals(".") && !fileData.Name.Equals(".."))
                {
                    // Only entries whose attributes equal exactly Hidden, System and Directory are
                    // skipped. A folder that also has the Archive flag is still listed.
                    if (fileData.Attributes != (FileAttributes.Hidden | FileAttributes.System | FileAttributes.Directory))
                    {
                        // The Directory bit alone decides whether an entry becomes a folder or a
                        // file, regardless of any other flags.
                        if ((fileData.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                        {
                            dirslist.Add(new FolderItem(fileData.Path, folder));
                        }
                        else
                        {
                            filelist.Add(new FileItem(fileData.Path, folder));
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Declaration of native structure for enumerating Windows File/Folder
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WIN32_FIND_DATA
        {
            /// <summary>
            /// The field order must follow the native structure, because marshalling fills the
            /// fields in sequence.
            /// </summary>
            public FileAttributes dwFileAttributes;
            public System.Runtime.InteropServices.FILETIME ftCreationTime;
            public System.Runtime.InteropServices.FILETIME ftLastAccessTime;
            public System.Runtime.InteropServices.FILETIME ftLastWriteTime;
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
            public uint dwReserved0;
            public uint dwReserved1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string cFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ALTERNATE)]
            public string cAlternate;
        }
        /// <summary>
        /// Only file nodes are leaves. Root, special, drive and folder nodes all stay expandable,
        /// even when they are empty.
        /// </summary>
        public bool IsLeaf(TreePath treePath)
        {
            //There's a condition to ask whether the node is Leaf/Branch.
            //So In Leaf Nodes, Folders will not be there. Otherwise folders will be visible also.

            FileItem lastnode = treePath.LastNode as FileItem;
            if (lastnode != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Only a RootItem counts as the root. The IsRoot flag set on the item is not consulted
        /// here.
        /// </summary>
        public bool IsRoot(TreePath treePath)
        {
            if (treePath.LastNode is RootItem)
                return true;
            else
                return false;
        }
        #endregion

        #region ITreeModel Members

        public event EventHandler<TreeModelEventArgs> NodesChanged;
        public event EventHandler<TreeModelEventArgs> NodesInserted;
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;


        #endregion
    }
}
