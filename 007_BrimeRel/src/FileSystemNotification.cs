/*
 * Watches every fixed, ready drive with the Win32 ReadDirectoryChangesW call and appends each
 * reported path to Global.listbackup. StartWatcher splits the drive list returned by
 * GetLogicalDriveStrings and starts one thread per drive running WatchDrive. WatchDrive opens the
 * drive root as a directory handle, allocates the notification buffer and releases both in a
 * finally block when HandleNotifications returns. HandleNotifications builds an OVERLAPPED block
 * that matches the process bitness, then loops: it parses each buffer's records into
 * CDPNotificationInfo items in a per-drive queue and drains that queue into Global.listbackup
 * under Global.syncLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using IDComponent.Utility;
using System.IO;

namespace BrimeRel
{
    /// <summary>
    /// class hold notification info
    /// </summary>
    public class FIleSystemNotification
    {
        /// <summary>
        /// These are the Win32 change-filter bits; the read uses NAME (0x1 | 0x2 = 0x3) |
        /// LAST_WRITE 0x10 | CREATION 0x40 | SECURITY 0x100, which is 0x153.
        /// </summary>
        private const int FILE_NOTIFY_CHANGE_FILE_NAME = 0x1;
        private const int FILE_NOTIFY_CHANGE_DIR_NAME = 0x2;
        private const int FILE_NOTIFY_CHANGE_NAME = 0x3;
        private const int FILE_NOTIFY_CHANGE_ATTRIBUTES = 0x4;
        private const int FILE_NOTIFY_CHANGE_SIZE = 0x8;
        private const int FILE_NOTIFY_CHANGE_LAST_WRITE = 0x10;
        private const int FILE_NOTIFY_CHANGE_LAST_ACCESS = 0x20;
        private const int FILE_NOTIFY_CHANGE_CREATION = 0x40;
        private const int FILE_NOTIFY_CHANGE_SECURITY = 0x100;
        /// <summary>
        /// 64 * 1024 * 40 = 2,621,440 bytes, allocated once for each drive thread.
        /// </summary>
        private const UInt32 BUFSIZE = 64 * 1024 * 40;
        /// <summary>
        /// These are the CreateFile arguments: list-directory access, full sharing so other
        /// programs can still open, rename or delete files on the drive, and backup semantics,
        /// which CreateFile needs to open a directory handle.
        /// </summary>
        private const UInt32 FILE_LIST_DIRECTORY = 0x00000001;
        private const UInt32 FILE_SHARE_READ = 0x00000001;
        private const UInt32 FILE_SHARE_WRITE = 0x00000002;
        private const UInt32 FILE_SHARE_DELETE = 0x00000004;
        private const UInt32 OPEN_EXISTING = 3;
        private const UInt32 FILE_FLAG_BACKUP_SEMANTICS = 0x02000000;


        /// <summary>
        /// 4 * 1024 * 1024 * 125 = 524,288,000 bytes.
        /// </summary>
        private const long MAX_FILE_SIZE_WATCH = (4 * 1024 * 1024 * (long)125);
        private ServiceUtil objSerUtil;
        private Util objUtil;
        /// <summary>
        /// Guards Enqueue and Dequeue on the queues; this one object per instance is shared by all
        /// of the instance's drive threads, although each thread has its own queue.
        /// </summary>
        private object lockObj;         //Added to use Object lock parmanently           

        #region Private Variables
        /// <summary>
        /// These fields are static, so a later instance overwrites the paths that every instance's
        /// HandleNotifications uses to build its Util.
        /// </summary>
        private static string IBCOMMON = "", APPPATH = "";
        #endregion

        public string SelectedPath = String.Empty;

        /// <summary>
        /// Initilaizes class instance
        /// </summary>
        /// <param name="sIBCommon">local Folder</param>
        public FIleSystemNotification(string sIBCommon, string sAppPath)
        {
            IBCOMMON = sIBCommon;
            APPPATH = sAppPath;
            objSerUtil = new ServiceUtil();
            objUtil = new Util(IBCOMMON, APPPATH);
            lockObj = new object();
        }

        /// <summary>
        /// Starts the watcher service
        /// </summary>
        public void StartWatcher()
        {
            try
            {
                //To get all drives under the system.
                char[] allDrives = new char[512];
                // Fills allDrives with null-terminated root strings back to back and returns the
                // character count without the final null, or 0 on failure; for C:\ and D:\ the
                // buffer holds C:\, a null, D:\, a null, and 8 is returned.
                uint ntStatus = UtilDeclare.GetLogicalDriveStrings(512, allDrives);

                if (ntStatus == 0)
                    return;

                List<string> allSysDrives = new List<string>();

                int nStart = 0;
                DriveInfo driveinfo;
                DriveType drivetype;
                // Each null ends one root; in the example, i = 3 gives C:\ (start 0, length 3),
                // and i = 7 gives D:\ (start 4, length 3).
                for (int i = 0; i < ntStatus; i++)
                {
                    if (allDrives[i] == '\0')
                    {
                        // This string is a drive
                        //we are only interested in fixed disks, not removabale, cdroms etc.
                        string drive = new string(allDrives, nStart, i - nStart);

                        drivetype = UtilDeclare.GetDriveType(drive);

                        // This compares the enum name, so only DriveType.Fixed passes; removable,
                        // network and CD drives are skipped.
                        if (drivetype.ToString() == "Fixed")
                        {
                            //To check drives are ready state
                            driveinfo = new DriveInfo(drive);
                            if (driveinfo.IsReady)
                            {
                                //We only need to watch the file system types
                                allSysDrives.Add(drive);
                            }
                        }
                        // Move on to the next string
                        nStart = i + 1;
                    }
                }

                // Distinct removes repeated roots. Each drive gets its own thread, started one
                // second apart; the foreach variable is fresh on each pass, so each lambda
                // captures its own drive, and the threads are foreground threads because
                // IsBackground is left false.
                foreach (var item in allSysDrives.Distinct().ToList())
                {
                    Thread thread = new Thread(() => WatchDrive(item));
                    thread.Start();
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("StartWatcher: " + ex.Message);
            }
        }

        private void WatchDrive(string watcherPath)
        {
            // This queue belongs to one drive's thread and is passed only to HandleNotifications.
            Queue<CDPNotificationInfo> _filePath = new Queue<CDPNotificationInfo>();

            IntPtr hDir = UtilDeclare.CreateFile(
                  watcherPath,
                  FILE_LIST_DIRECTORY,
                  FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE,
                  IntPtr.Zero,
                  OPEN_EXISTING,
                  FILE_FLAG_BACKUP_SEMANTICS,
                  IntPtr.Zero);

            // Returns before anything is allocated, so there is nothing to release.
            if (hDir == IntPtr.Zero)
                return;
            IntPtr pBuf = IntPtr.Zero;

            try
            {
                // A failing AllocHGlobal is what the catch below can see and rethrow, because
                // HandleNotifications swallows its own exceptions.
                pBuf = Marshal.AllocHGlobal((int)BUFSIZE);
                HandleNotifications(watcherPath, _filePath, hDir, pBuf);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The finally block runs whether HandleNotifications returns or the allocation
                // throws, so the buffer is freed and the handle is closed in both cases.
                if (pBuf != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pBuf);
                }
                UtilDeclare.CloseHandle(hDir);
            }
        }

        private void HandleNotifications(string watcherPath, Queue<CDPNotificationInfo> _filePath, IntPtr hDir, IntPtr pBuf)
        {
            uint dwBytesReturned = 0;
            IntPtr ptr2 = new IntPtr();
            try
            {
                // IntPtr.Size picks the layout: 4 means a 32-bit process and the 20-byte
                // OVERLAPPED_32; otherwise the 32-byte OVERLAPPED_64 is used.
                if (IntPtr.Size == 4)
                {
                    OVERLAPPED_32 overlapped32 = new OVERLAPPED_32();
                    overlapped32.OffsetHigh = 0;
                    // Creates a manual-reset event, initially unsignalled, and stores it in
                    // hEvent.
                    overlapped32.hEvent = UtilDeclare.CreateEvent(IntPtr.Zero, true, false, null);
                    ptr2 = Marshal.AllocHGlobal(Marshal.SizeOf(overlapped32));
                    // The struct is copied into unmanaged memory so that ReadDirectoryChangesW
                    // gets a fixed pointer; fDeleteOld is false because the block is newly
                    // allocated.
                    Marshal.StructureToPtr(overlapped32, ptr2, false);
                }
                else
                {
                    OVERLAPPED_64 overlapped64 = new OVERLAPPED_64();
                    overlapped64.OffsetHigh = 0;
                    overlapped64.hEvent = UtilDeclare.CreateEvent(IntPtr.Zero, true, false, null);
                    ptr2 = Marshal.AllocHGlobal(Marshal.SizeOf(overlapped64));
                    Marshal.StructureToPtr(overlapped64, ptr2, false);
                }
                // The byte count of each read is taken from the OVERLAPPED block; a read that
                // returns no bytes leaves nothing in the buffer to parse.
                while (UtilDeclare.ReadDirectoryChangesW(hDir, pBuf, BUFSIZE, true, FILE_NOTIFY_CHANGE_NAME | FILE_NOTIFY_CHANGE_LAST_WRITE | FILE_NOTIFY_CHANGE_CREATION | FILE_NOTIFY_CHANGE_SECURITY, ref dwBytesReturned, ptr2, IntPtr.Zero))
                {
                    // InternalHigh lies at offset IntPtr.Size, which is 4 in OVERLAPPED_32 and 8
                    // in OVERLAPPED_64; its value replaces the count that the call itself wrote.
                    dwBytesReturned = (uint)Marshal.ReadIntPtr(ptr2, IntPtr.Size).ToInt64();
                    if (dwBytesReturned == 0)
                        continue;
                    IntPtr ptr1 = pBuf;
                    // Each FILE_NOTIFY_INFORMATION record holds NextEntryOffset at byte 0, Action
                    // at 4, FileNameLength in bytes at 8 and the UTF-16 name from byte 12.
                    while (ptr1 != IntPtr.Zero)
                    {
                        // To get the file name
                        int len = Marshal.ReadInt32(ptr1, 8);
                        // The length is in bytes, so a 10-byte name such as a.txt becomes 5
                        // characters; the name is relative to the watched root.
                        string fileName = Marshal.PtrToStringUni(ptr1 + 12, len / 2);
                        // To get the file action - add/del/modify
                        int nAction = Marshal.ReadInt32(ptr1, 4);
                        // Action numbers below 1, or not less than the number of CDPChangeType
                        // names, become 0; any other number is cast to CDPChangeType unchanged.
                        if (nAction < 1 || nAction >= Enum.GetNames(typeof(CDPChangeType)).Length)
                            nAction = 0;

                        // With watcherPath C:\ and the name docs\a.txt, the result is
                        // C:\docs\a.txt.
                        string completeFilePath = watcherPath + fileName;
                        {
                            lock (lockObj)
                            {
                                _filePath.Enqueue(new CDPNotificationInfo() { Action = (CDPChangeType)nAction, FileName = completeFilePath }); 
                            }
                        }
                        int offSet = Marshal.ReadInt32(ptr1);
                        // A zero NextEntryOffset marks the last record and ends the inner loop;
                        // otherwise the next record starts that many bytes further on.
                        ptr1 = (offSet == 0) ? IntPtr.Zero : ptr1 + offSet;
                    }

                    Util objUtil = new Util(IBCOMMON,APPPATH);
                    // The queue is drained completely after each buffer, so no item waits for the
                    // next read.
                    while (_filePath.Count > 0)
                    {
                        CDPNotificationInfo objCDPInfo = null;
                        lock (lockObj)
                        {
                            objCDPInfo = _filePath.Dequeue();
                        }
                        // Entries with empty names are dropped; the rest go to Global.listbackup
                        // through CDPNotificationInfo.ToString, under Global.syncLock.
                        if (!String.IsNullOrEmpty(objCDPInfo.FileName))
                        {
                            lock (Global.syncLock)
                            {
                                Global.listbackup.Add(objCDPInfo.ToString());
                            }
                        }
                    }
                }
                // Reached once ReadDirectoryChangesW returns false; the method then returns, and
                // WatchDrive releases the buffer and handle, which ends that drive's watch.
                Thread.Sleep(100);
            }
            catch
            {
            }
        }

        #region Private Calss
        /// <summary>
        /// some type for notification
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 20)]
        public struct OVERLAPPED_32
        {
            /// <summary>
            /// Matches the Win32 OVERLAPPED layout in a 32-bit process: 4-byte fields at 0, 4, 8
            /// and 12, and hEvent at 16, for 20 bytes in all.
            /// </summary>
            [FieldOffset(0)]
            public uint Internal;
            [FieldOffset(4)]
            public uint InternalHigh;
            [FieldOffset(8)]
            public uint Offset;
            [FieldOffset(12)]
            public uint OffsetHigh;
            /// <summary>
            /// Pointer overlays Offset at byte 8, as in the Win32 union; with a 4-byte IntPtr it
            /// covers Offset only.
            /// </summary>
            [FieldOffset(8)]
            public IntPtr Pointer;
            [FieldOffset(16)]
            public IntPtr hEvent;
        }

        /// <summary>
        /// some type for notification
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 32)]
        public struct OVERLAPPED_64
        {
            [FieldOffset(0)]
            public uint Internal;
            /// <summary>
            /// InternalHigh at byte 8 is where HandleNotifications reads the byte count after each
            /// call, since IntPtr.Size is 8 in a 64-bit process.
            /// </summary>
            [FieldOffset(8)]
            public uint InternalHigh;
            [FieldOffset(16)]
            public uint Offset;
            [FieldOffset(20)]
            public uint OffsetHigh;
            /// <summary>
            /// On 64-bit Internal and InternalHigh take 8 bytes each and Pointer shares bytes 16-23
            /// with Offset and OffsetHigh, so hEvent sits at 24 and the total is 32.
            /// </summary>
            [FieldOffset(16)]
            public IntPtr Pointer;
            [FieldOffset(24)]
            public IntPtr hEvent;
        }
        #endregion
    }
}
