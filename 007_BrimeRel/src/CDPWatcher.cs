/*
 * Wraps a FileSystemWatcher that turns file events under one directory into text entries appended
 * to the shared Global.listbackup list. WatcherFileFolder builds the watcher and hooks OnChanged
 * to the events chosen by FileWatcherOptions, plus OnError. DeleteWatcher stops and releases the
 * watcher. OnChanged runs under Global.syncLock: it skips directories except on rename or delete,
 * collapses doubled backslashes, maps the event to a CDPChangeType and appends "path>>number",
 * with a rename adding two entries. The path fields are static, so every instance uses the values
 * the last constructor stored.
 */
using System;
using IDComponent.Utility;
using System.IO;
using System.Linq;
using IDComponent.AppResource;

namespace BrimeRel
{
    /// <summary>
    /// Windows watcher service to watch on file/folder changes.
    /// </summary>
    public class CDPWatcher
    {
        /// <summary>
        /// IBCOMMON and APPPATH are static, as are _localPath, IBWINIDRIVEINI and IBACKUPIDRIVE, so
        /// constructing a second CDPWatcher overwrites them for the first one too, and OnChanged
        /// reads them on every event.
        /// </summary>
        private static string IBCOMMON = "",
                              APPPATH = "";

        /// <summary>
        /// 512 * 1024 * 1024 is 536,870,912, which still fits in int; the long cast on 10 makes the
        /// last multiplication long, giving 5,368,709,120 without int overflow.
        /// </summary>
        private const long MAX_FILE_SIZE_WATCH = (512 * 1024 * 1024 * (long)10);
        private IDComponent.Utility.Util objUtil;

        /// <summary>
        /// 65,536 bytes; the watcher's InternalBufferSize below uses its own literal, 40 times this
        /// value.
        /// </summary>
        private const int MAX_BUFFER_SIZE = 64 * 1024;

        private static string _localPath;
        private string _exePath = null;


        /// <summary>
        /// What all need to watch
        /// </summary>
        public enum FileWatcherOptions
        {
            /// <summary>
            /// All hooks Changed, Created, Deleted and Renamed to OnChanged; ExceptRenameWatchAll
            /// hooks the first three; OnlyRename hooks Renamed alone.
            /// </summary>
            All = 0, //Watches Rename
            ExceptRenameWatchAll = 1,
            OnlyRename = 2,
        }

        /// <summary>
        /// One watcher per instance: WatcherFileFolder assigns it, and DeleteWatcher disposes it
        /// and sets it back to null.
        /// </summary>
        private FileSystemWatcher watcher;
        /// <summary>
        /// _localPath has to be set before the Util is built from it; the two INI resource names
        /// read here are used later by OnChanged to look up the user name.
        /// </summary>
        public CDPWatcher(string sIBCommon, string sAppPath)
        {
            _localPath = sIBCommon;
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");//Local folder name            
            APPPATH = sAppPath;// AppPath
            objUtil = new Util(_localPath, APPPATH);            
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBACKUPIDRIVE = ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
        }
        #region UserVariables

        private static string IBWINIDRIVEINI = string.Empty, IBACKUPIDRIVE = string.Empty;
        #endregion

        public void DeleteWatcher()
        {
            try
            {
                // Turning off EnableRaisingEvents before Dispose stops callbacks first, and
                // nulling the field makes a second call do nothing; any exception is only traced.
                if (watcher != null)
                {
                    watcher.EnableRaisingEvents = false;
                    watcher.Dispose();
                    watcher = null;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("DeleteWatcher: " + ex.Message);
                //Exceptions will arise when disk is removed
            }
        }

        /// <summary>
        /// To watch on file or folder.
        /// </summary>
        /// <param name="watch_dir">Directory to watch</param>
        /// <param name="filter">file filter</param>
        public void WatcherFileFolder(string watch_dir, string filter, FileWatcherOptions watchtype)
        {
            try
            {
                // Each call builds a fresh watcher and stores it in the single field, so a later
                // DeleteWatcher releases only the most recent one.
                watcher = new FileSystemWatcher();
                watcher.IncludeSubdirectories = true;
                // Only name, last-write, creation-time and security changes raise events; a change
                // to attributes or size alone is outside this filter.
                watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.CreationTime | NotifyFilters.Security;
                // On Windows the separator is already a backslash, so this replace leaves the path
                // as it is.
                watcher.Path = watch_dir.Replace('\\', Path.DirectorySeparatorChar);
                // 65,536 × 40 = 2,621,440 bytes of buffer; if it fills, OnError receives an
                // InternalBufferOverflowException and stops the watcher.
                watcher.InternalBufferSize = (64 * 1024) * 40;
                watcher.Filter = filter;
                watcher.EnableRaisingEvents = true;

                // The three branches are exclusive; any other watchtype value attaches no change
                // handler, only OnError.
                if (watchtype == FileWatcherOptions.All)
                {

                    watcher.Changed += new FileSystemEventHandler(OnChanged);
                    watcher.Created += new FileSystemEventHandler(OnChanged);
                    watcher.Deleted += new FileSystemEventHandler(OnChanged);
                    watcher.Renamed += new RenamedEventHandler(OnChanged);
                }
                else if (watchtype == FileWatcherOptions.OnlyRename)
                {
                    watcher.Renamed += new RenamedEventHandler(OnChanged);
                }
                else if (watchtype == FileWatcherOptions.ExceptRenameWatchAll)
                {
                    watcher.Changed += new FileSystemEventHandler(OnChanged);
                    watcher.Created += new FileSystemEventHandler(OnChanged);
                    watcher.Deleted += new FileSystemEventHandler(OnChanged);
                }

                // OnError is attached whatever watchtype was passed.
                watcher.Error += new ErrorEventHandler(OnError);
            }
            catch (Exception ex)
            {
                // A missing or invalid watch_dir makes the Path setter throw; the exception is
                // traced and not rethrown to the caller.
                objUtil.Write_Trace("ERROR WatcherFileFolder:" + ex.ToString());
            }
        }

        /// <summary>
        /// internal function used to hooked to a watcher
        /// </summary>
        /// <param name="source">FileObject</param>
        /// <param name="e">FileEvents</param>
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            // Runs on a thread-pool thread for each event; the outer catch handles failures
            // outside the inner lock block by switching the raising watcher off and then back on.
            try
            {
                // This local Util hides the field and is built from the static paths on every
                // event.
                Util objUtil = new Util(_localPath, APPPATH);

                string strModifiedFullFileName = Util.ConvertToWinPath(e.FullPath);// Modified File Name
                // Global.syncLock also guards the adds that FIleSystemNotification makes to
                // Global.listbackup, so the two sources never call Add on the list at the same
                // time.
                lock (Global.syncLock)
                {
                    try
                    {
                        long dirSize = 0;
                        //To Avoid additional logging
                        if (String.IsNullOrEmpty(strModifiedFullFileName))
                            return;
                        // A directory that is changed or created is dropped here; a rename or
                        // delete of a directory still goes on. dirSize is only an out value of
                        // IsDirectory in this method.
                        if (objUtil.IsDirectory(strModifiedFullFileName, true, ref dirSize) && e.ChangeType != WatcherChangeTypes.Renamed && e.ChangeType != WatcherChangeTypes.Deleted)
                            return;

                        string strUserName = string.Empty;
                        objUtil.ReadUserProfile(_localPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);//UserName
                        // The UNC test must come first, because the next replace turns a leading
                        // double backslash into one; for example \\server\share\f.txt becomes
                        // \server\share\f.txt and the prefix step below restores
                        // \\server\share\f.txt.
                        bool blnUncPath = strModifiedFullFileName.StartsWith("\\\\");
                        strModifiedFullFileName = strModifiedFullFileName.Replace("\\\\", "\\");
                        strModifiedFullFileName = strModifiedFullFileName.Replace("\\\\\\", "\\");
                        strModifiedFullFileName = strModifiedFullFileName.Replace("\\\\\\\\", "\\");
                        // A network share path keeps its leading double backslash.
                        if (blnUncPath && !strModifiedFullFileName.StartsWith("\\\\"))
                            strModifiedFullFileName = "\\" + strModifiedFullFileName;

                        // Unknown remains when no case sets a type, as with a rename that has a
                        // missing name or the combined Created|Deleted value.
                        CDPChangeType changeType = CDPChangeType.Unknown;

                        switch (e.ChangeType)
                        {
                            case WatcherChangeTypes.Changed:

                                changeType = CDPChangeType.Modified;
                                break;

                            case WatcherChangeTypes.Created:

                                changeType = CDPChangeType.Added;
                                break;

                            case WatcherChangeTypes.Deleted:

                                changeType = CDPChangeType.Removed;
                                break;
                            case WatcherChangeTypes.Renamed:

                                // Renamed notifications arrive through the Renamed event, which
                                // passes RenamedEventArgs, so re carries both the old and the new
                                // path.
                                RenamedEventArgs re = e as RenamedEventArgs;
                                string strOldFullPath = Util.ConvertToWinPath(re.OldFullPath);// Old File Name
                                string strNewFullPath = Util.ConvertToWinPath(re.FullPath);
                                #region New Condition to check exceptions
                                //To check null exception
                                if (String.IsNullOrEmpty(re.Name) || String.IsNullOrEmpty(re.OldName))
                                {
                                    IDLogger.WriteTrace("Found null in the rename notification");
                                    IDLogger.WriteTrace("new name : [" + strNewFullPath + "]    oldname : " + strOldFullPath);
                                    // This break leaves strModifiedFullFileName as the event's
                                    // full path and changeType as Unknown, so the add after the
                                    // switch still records that path with Unknown.
                                    break;
                                }
                                else
                                {
                                    //else we will do operation on path
                                    FileAttributes attr = File.GetAttributes(strNewFullPath);
                                    //detect whether its a directory or file
                                    if (attr.HasFlag(FileAttributes.Directory))
                                    {
                                        // A directory gets a trailing backslash on both paths;
                                        // C:\docs renamed to C:\papers is recorded as C:\docs\ and
                                        // C:\papers\.
                                        strOldFullPath += "\\";
                                        strNewFullPath += "\\";
                                    }
                                    //Add Old Path and rename with old name
                                    changeType = CDPChangeType.OldName;
                                    // This entry is added only after File.GetAttributes succeeds
                                    // on the new path; if that path is already gone, the call
                                    // throws, the inner catch swallows it, and neither rename
                                    // entry is recorded.
                                    Global.listbackup.Add(strOldFullPath + ">>" + ((int)changeType));

                                    //Change Path to New path
                                    strModifiedFullFileName = strNewFullPath;
                                    // A rename therefore yields two entries in order: the old path
                                    // with OldName here, then the new path with NewName after the
                                    // switch.
                                    changeType = CDPChangeType.NewName;
                                }
                                #endregion
                                break;
                            case WatcherChangeTypes.Created | WatcherChangeTypes.Deleted:
                                break;
                        }

                        // Each event that reaches this line adds one entry: the path, two '>'
                        // characters and the integer value of changeType.
                        Global.listbackup.Add(strModifiedFullFileName + ">>" + ((int)changeType));
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                ((FileSystemWatcher)source).EnableRaisingEvents = false;
                try
                {
                    ((FileSystemWatcher)source).EnableRaisingEvents = true;
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Update the watcher status, if required
        /// </summary>
        /// <param name="source">FileObject</param>
        /// <param name="e">FileEvents</param>
        private void OnError(object source, ErrorEventArgs e)
        {
            try
            {
                // Only an exception of exactly the type InternalBufferOverflowException stops the
                // watcher, and nothing here turns it back on; other errors, including subclasses
                // of that type, are ignored.
                if (e.GetException().GetType() == typeof(InternalBufferOverflowException))
                {
                    //Stop the watcher...
                    ((FileSystemWatcher)source).EnableRaisingEvents = false;
                }
            }
            catch
            {

            }
        }
    }
}
