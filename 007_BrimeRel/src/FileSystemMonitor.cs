using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using IDComponent.Utility;

using Microsoft.Win32.SafeHandles;

namespace BrimeRel
{
    /// <summary>
    /// Monitor, the files and folder.
    /// </summary>
    public class FileSystemMonitor
    {
        /// <summary>
        /// Delegate ReadDirectoryChangesDelegate
        /// </summary>
        public delegate void ReadDirectoryChangesDelegate();
        /// <summary>
        /// Buffer for each ReadDirectoryChangesW call; changes beyond 32 KB per call are dropped by
        /// the system.
        /// </summary>
        private const int MAX_BUFFER_SIZE = 32 * 1024; // 32 KB
        /// <summary>
        /// Union of all NotifyFilters bits; any other bit passed to the NotifyFilter setter
        /// throws.
        /// </summary>
        private static int notifyFiltersValidMask = (int)(NotifyFilters.Attributes | NotifyFilters.CreationTime | NotifyFilters.DirectoryName | NotifyFilters.FileName | NotifyFilters.LastAccess | NotifyFilters.LastWrite | NotifyFilters.Security | NotifyFilters.Size);
        /// <summary>
        /// 4 MB * 125 = 500 MB; the long cast prevents int overflow.
        /// </summary>
        private const long MAX_FILE_SIZE_WATCH = (4 * 1024 * 1024 * (long)125);
        private IDComponent.Utility.Util objUtil;
        private const NotifyFilters defaultNotifyFilters = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Size | NotifyFilters.LastWrite | NotifyFilters.CreationTime | NotifyFilters.Security;
        public enum ECreationDisposition : uint
        {
            New = 1,
            CreateAlways = 2,
            OpenExisting = 3,
            OpenAlways = 4,
            TruncateExisting = 5
        }

        [Flags]
        public enum EFileAccess : uint
        {
            //
            // Standart Section
            //

            AccessSystemSecurity = 0x1000000,   // AccessSystemAcl access type
            /// <summary>
            /// These values match the Windows access mask bits passed to CreateFile.
            /// </summary>
            MaximumAllowed = 0x2000000,     // MaximumAllowed access type

            Delete = 0x10000,
            ReadControl = 0x20000,
            WriteDAC = 0x40000,
            WriteOwner = 0x80000,
            Synchronize = 0x100000,

            StandardRightsRequired = 0xF0000,
            StandardRightsRead = ReadControl,
            StandardRightsWrite = ReadControl,
            StandardRightsExecute = ReadControl,
            StandardRightsAll = 0x1F0000,
            SpecificRightsAll = 0xFFFF,

            //
            // AccessSystemAcl and MaximumAllowed access types are not included in the All and Valid masks, since 
            // they are not used for file access checks
            //

            //
            // Generic Section
            //

            GenericRead = 0x80000000,
            /// <summary>
            /// Generic rights sit in the top four bits; GenericRead needs the uint base type.
            /// </summary>
            GenericWrite = 0x40000000,
            GenericExecute = 0x20000000,
            GenericAll = 0x10000000,

            //
            // Rest mask

            SPECIFIC_RIGHTS_ALL = 0x0000FFFF,

            //
            // AvrfsDirectoryFile Specific Access Rights.
            //

            FILE_READ_DATA = 0x00000001,    // file & pipe
            /// <summary>
            /// File and directory names share a bit value; the meaning depends on the object
            /// opened.
            /// </summary>
            FILE_LIST_DIRECTORY = 0x00000001,   // directory

            FILE_WRITE_DATA = 0x00000002,   // file & pipe
            FILE_ADD_FILE = 0x00000002,     // directory

            FILE_APPEND_DATA = 0x00000004,  // file
            FILE_ADD_SUBDIRECTORY = 0x00000004,     // directory
            FILE_CREATE_PIPE_INSTANCE = 0x00000004, // named pipe

            FILE_READ_EA = 0x00000008,      // file & directory

            FILE_WRITE_EA = 0x00000010,     // file & directory

            FILE_EXECUTE = 0x00000020,      // file
            FILE_TRAVERSE = 0x00000020,     // directory

            FILE_DELETE_CHILD = 0x00000040, // directory

            FILE_READ_ATTRIBUTES = 0x00000080,  // all

            FILE_WRITE_ATTRIBUTES = 0x00000100, // all

            //
            // Others
            //
            FILE_ALL_ACCESS = (StandardRightsRequired | Synchronize | 0x1FF),
            /// <summary>
            /// Composite rights built from the bits above; the values must stay in step with them.
            /// </summary>
            FILE_GENERIC_READ = (StandardRightsRead | FILE_READ_DATA | FILE_READ_ATTRIBUTES | FILE_READ_EA | Synchronize),
            FILE_GENERIC_WRITE = (StandardRightsWrite | FILE_WRITE_DATA | FILE_WRITE_ATTRIBUTES | FILE_WRITE_EA | FILE_APPEND_DATA | Synchronize),
            FILE_GENERIC_EXECUTE = (StandardRightsExecute | FILE_READ_ATTRIBUTES | FILE_EXECUTE | Synchronize)
        }

        [Flags]
        public enum EFileShare : uint
        {
            None = 0x00000000,
            /// <summary>
            /// Enables subsequent open operations on an object to request read access. 
            /// Otherwise, other processes cannot open the object if they request read access. 
            /// If this flag is not specified, but the object has been opened for read access, the function fails.
            /// </summary>
            Read = 0x00000001,
            /// <summary>
            /// Enables subsequent open operations on an object to request write access. 
            /// Otherwise, other processes cannot open the object if they request write access. 
            /// If this flag is not specified, but the object has been opened for write access or has a file mapping with write access, the function fails.
            /// </summary>
            Write = 0x00000002,
            /// <summary>
            /// Enables subsequent open operations on an object to request delete access. 
            /// Otherwise, other processes cannot open the object if they request delete access.
            /// If this flag is not specified, but the object has been opened for delete access, the function fails.
            /// </summary>
            Delete = 0x00000004
        }

        [Flags]
        public enum EFileAttributes : uint
        {
            Readonly = 0x00000001,
            Hidden = 0x00000002,
            System = 0x00000004,
            Directory = 0x00000010,
            Archive = 0x00000020,
            Device = 0x00000040,
            Normal = 0x00000080,
            Temporary = 0x00000100,
            SparseFile = 0x00000200,
            ReparsePoint = 0x00000400,
            Compressed = 0x00000800,
            Offline = 0x00001000,
            NotContentIndexed = 0x00002000,
            Encrypted = 0x00004000,
            /// <summary>
            /// The high bits are CreateFile flags rather than attributes; they share the parameter
            /// with the attributes.
            /// </summary>
            Write_Through = 0x80000000,
            Overlapped = 0x40000000,
            NoBuffering = 0x20000000,
            RandomAccess = 0x10000000,
            SequentialScan = 0x08000000,
            DeleteOnClose = 0x04000000,
            /// <summary>
            /// BackupSemantics is required to open a directory or drive root as a handle.
            /// </summary>
            BackupSemantics = 0x02000000,
            PosixSemantics = 0x01000000,
            OpenReparsePoint = 0x00200000,
            OpenNoRecall = 0x00100000,
            FirstPipeInstance = 0x00080000
        }


        /// <summary>
        /// CreateFile function
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern SafeFileHandle CreateFile(
            string lpFileName,
            EFileAccess dwDesiredAccess,
            EFileShare dwShareMode,
            IntPtr lpSecurityAttributes,
            ECreationDisposition dwCreationDisposition,
            EFileAttributes dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        /// <summary>
        /// ReadDirectoryChangesW function
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern bool ReadDirectoryChangesW(IntPtr hDirectory, IntPtr lpBuffer, uint nBufferLength, bool bWatchSubtree, uint dwNotifyFilter, out uint lpBytesReturned, IntPtr lpOverlapped, ReadDirectoryChangesDelegate lpCompletionRoutine);

        /// <summary>
        /// These filters are cast to uint and passed to ReadDirectoryChangesW, so each bit must
        /// match the native FILE_NOTIFY_CHANGE_* value.
        /// </summary>
        private NotifyFilters notifyFilters = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Size | NotifyFilters.LastWrite | NotifyFilters.CreationTime | NotifyFilters.Security;

        #region Private variables
        string IBCOMMON = string.Empty, APPPATH = string.Empty;
        #endregion

        /// <summary>
        /// FileSystemMonitor class constructor
        /// </summary>
        public FileSystemMonitor(string sIBCommon, string sAppPath)
        {
            IBCOMMON = sIBCommon;
            APPPATH = sAppPath;
            // Util gets IBCOMMON for both arguments; APPPATH is stored but not passed.
            objUtil = new Util(IBCOMMON, IBCOMMON);
        }
        private void Restart()
        {
        }
        /// <summary>
        /// Gets or sets NotifyFilter
        /// </summary>
        [DefaultValue(NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Size | NotifyFilters.LastWrite | NotifyFilters.CreationTime | NotifyFilters.Security)]
        public NotifyFilters NotifyFilter
        {
            get
            {
                return this.notifyFilters;
            }
            set
            {
                // Only bits within the valid mask pass this check.
                if (((int)value & ~FileSystemMonitor.notifyFiltersValidMask) != 0)
                    throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, typeof(NotifyFilters));
                if (this.notifyFilters != value)
                {
                    this.notifyFilters = value;
                }
            }
        }

        /// <summary>
        /// MonitorSystemDrive function
        /// </summary>
        public void MonitorSystemDrive(string DriveToWatch)
        {
            SafeFileHandle directoryHandle = null;
            // -1 here means no handle and no overlapped buffer yet.
            IntPtr pDirectoryHandle = new IntPtr(-1);
            IntPtr OverlappedBuffer = new IntPtr(-1);
            IntPtr pBuffer = new IntPtr(0);
            IntPtr pEntry = new IntPtr(0);
            objUtil.Write_Trace("DriveToWatch = " + DriveToWatch);


            try
            {
                // Opening a directory for change reads needs list rights and BackupSemantics; all
                // share modes let other processes keep using the files.
                directoryHandle = CreateFile(DriveToWatch,
                    EFileAccess.FILE_READ_DATA,
                    FileSystemMonitor.EFileShare.Read | EFileShare.Write | EFileShare.Delete,
                    IntPtr.Zero, ECreationDisposition.OpenExisting,
                    EFileAttributes.BackupSemantics, IntPtr.Zero);

                if (directoryHandle.IsInvalid)
                {
                    objUtil.Write_Trace("Error in MonitorSystemDrive directoryHandle is invalid for " + DriveToWatch);
                    // Throws for the last Win32 error, so the return after it is not reached when
                    // an error is set.
                    System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(System.Runtime.InteropServices.Marshal.GetHRForLastWin32Error());
                    return;
                }

                uint bytesReturned;
                Overlapped PollingOverlap = new Overlapped();

                pDirectoryHandle = directoryHandle.DangerousGetHandle();

                if (pBuffer == IntPtr.Zero)
                {
                    try
                    {
                        pBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(MAX_BUFFER_SIZE);
                    }
                    catch (OutOfMemoryException)
                    {
                        objUtil.Write_Trace("Error in MonitorSystemDrive in OutOfMemoryException for " + DriveToWatch);
                        return;
                    }
                }

                // Splits the buffer address into two 32-bit halves in the Overlapped offsets;
                // PollingOverlap is never passed to the native call.
                ulong __pBuffer = (ulong)pBuffer;
                PollingOverlap.OffsetHigh = (int)(__pBuffer >> 32);
                PollingOverlap.OffsetLow = (int)__pBuffer;

                for (; ; )
                {
                    //Change notification:  ReadDirectoryChangesW 
                    try
                    {
                        // A null overlapped pointer makes the call block until changes arrive; on
                        // failure it waits 5 s and tries again without end.
                        if (!ReadDirectoryChangesW(pDirectoryHandle,
                            pBuffer,
                            MAX_BUFFER_SIZE,
                            true, (uint)notifyFilters,
                            out bytesReturned,
                            IntPtr.Zero,
                            null))
                        {
                            System.Threading.Thread.Sleep(5000);
                            continue;
                        }
                    }
                    catch
                    {
                        break;
                    }

                    if (bytesReturned == 0)
                        continue;

                    // Each FILE_NOTIFY_INFORMATION record is NextEntryOffset (0), Action (4),
                    // FileNameLength in bytes (8), then UTF-16 name (12).
                    int nOffset = 0;
                    int offSet = 0, currLength = 0;
                    string FileName;

                    do
                    {
                        pEntry = pBuffer;

                        if (pEntry == IntPtr.Zero)
                            break;

                        try
                        {
                            offSet = System.Runtime.InteropServices.Marshal.ReadInt32((IntPtr)(pEntry + nOffset));
                            int nAction = System.Runtime.InteropServices.Marshal.ReadInt32((IntPtr)(pEntry + nOffset + 4));

                            // The length is in bytes, so halving gives chars: 24 bytes is 12
                            // characters.
                            currLength = System.Runtime.InteropServices.Marshal.ReadInt32((IntPtr)(pEntry + nOffset + 8));

                            //Get File name
                            FileName = System.Runtime.InteropServices.Marshal.PtrToStringUni((IntPtr)(pEntry + nOffset + 12), currLength / 2);
                            if (!string.IsNullOrEmpty(FileName))
                            {
                                ProcessForCDPBackup(DriveToWatch + FileName);
                            }
                            //Read next file            
                            nOffset += offSet;
                        }
                        catch
                        {
                            break;
                        }
                    } while (offSet != 0);

                    //If the encoding is not set to unicode, then the returned filename will not be in proper format

                    if (pBuffer != IntPtr.Zero)
                    {
                        try
                        {
                            // The buffer is freed and reallocated after every batch; if
                            // AllocHGlobal fails here pBuffer points at freed memory.
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(pBuffer);
                            pBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(MAX_BUFFER_SIZE);
                        }
                        catch
                        {
                        }
                    }
                } //End of main loop
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in MonitorSystemDrive + " + ex.Message);
            }
        }

        /// <summary>
        /// ProcessForCDPBackup function to process data for CDP data uploads
        /// </summary>
        public void ProcessForCDPBackup(string bksetdata)
        {

            try
            {
                try
                {
                    long dirSize = 0;
                    //To Avoid additional logging
                    if (String.IsNullOrEmpty(bksetdata))
                        return;

                    // The \\?\ prefix lets paths longer than MAX_PATH be checked; directories are
                    // skipped.
                    if (objUtil.IsDirectory("\\\\?\\" + bksetdata, true, ref dirSize))
                        return;

                    // Files over 500 MB are left unnormalised; nothing here adds the path to any
                    // list.
                    if (dirSize <= MAX_FILE_SIZE_WATCH)//To avoid large file changes
                    {
                        bksetdata = bksetdata.Replace("\\\\", "\\");
                        bksetdata = bksetdata.Replace("\\\\\\", "\\");
                        bksetdata = bksetdata.Replace("\\\\\\\\", "\\");
                    }
                }
                catch
                {

                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in ProcessForCDPBackup + " + ex.Message);
            }
        }

        /// <summary>
        /// FileFolderExists function to check whether file or folder exists
        /// </summary>
        public bool FileFolderExists(string FilePath)
        {
            SafeFileHandle directoryHandle = null;

            try
            {
                directoryHandle = CreateFile(FilePath,
                    EFileAccess.FILE_READ_DATA,
                    FileSystemMonitor.EFileShare.Read | EFileShare.Write | EFileShare.Delete,
                    IntPtr.Zero, ECreationDisposition.OpenExisting,
                    EFileAttributes.BackupSemantics, IntPtr.Zero);

                if (directoryHandle.IsInvalid)
                {
                    return false;
                }
                directoryHandle.Close();
                return true;
            }
            catch (Exception ex)
            {
                // directoryHandle is null if CreateFile itself threw, which would throw again
                // here.
                if (!directoryHandle.IsInvalid)
                    directoryHandle.Close();
                objUtil.Write_Trace("Error in FileFolderExists + " + ex.Message);
                // Any exception is reported as the path existing.
                return true;
            }
        }
    }
}
