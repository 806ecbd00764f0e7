/*
 * Keeps per-user sync settings on disk and runs the link script. An idle tracker rewrites a backup
 * bandwidth file as the machine goes idle or back in use. A link helper runs the link, unlink and
 * status scripts and reads their XML reply. A settings reader-writer encrypts or decrypts
 * credential keys around a shared config store. A nested selective-sync class keeps two
 * appSettings files per user, one server list and one per-Windows-account unselected list, and
 * reads, replaces or prunes them through System.Configuration; its file operations reopen the file
 * on each attempt, seed a sentinel "©" entry, and retry with short pauses, deleting files whose
 * XML has no root element.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Configuration;
using System.Threading;
using IWshRuntimeLibrary;
using System.Xml;
using System.Web;
using System.Runtime.InteropServices;
using System.Management;

namespace Sync
{    
    /// <summary>
    /// Bridges a SystemIdleTimer to the bandwidth backup file: each change between idle and in use
    /// rewrites that file with the bandwidth configured for the new state, so the file holds the
    /// value of the latest transition.
    /// </summary>
    public class IdleTimeTracker
    {
        #region Declaration
        /// <summary>
        /// Owned by this tracker; Stop disposes it and sets the field to null, so an instance is
        /// meant to be started once and stopped once.
        /// </summary>
        private SystemIdleTimer idleTimeTracking = new SystemIdleTimer();
        private string BriveDorUserId = "";
        /// <summary>
        /// Set by Start and read by both event handlers, so the handlers depend on Start having run
        /// first.
        /// </summary>
        private string configFilePath = "";
        #endregion
     
        #region Essential Methods
        /// <summary>
        /// Resolves the user's sync config path first, then sets the threshold and attaches both
        /// handlers before starting the timer, so the first transition already finds a path and a
        /// handler.
        /// </summary>
        public void Start(string BriveDorUserId)
        {
            // The config path is the only per-user input the handlers use; the backup file
            // location is derived from it on every event.
            configFilePath = PathEngine.GetSyncConfigFullFilePath(BriveDorUserId);
            this.BriveDorUserId = BriveDorUserId;
            idleTimeTracking.MaxIdleTime = 120;
            idleTimeTracking.OnEnterIdleState += IdleTimeTracking_OnEnterIdleState;
            idleTimeTracking.OnExitIdleState += IdleTimeTracking_OnExitIdleState;
            idleTimeTracking.Start();
        }

        /// <summary>
        /// Detaches both handlers before stopping, so no transition reaches this object during
        /// teardown, then disposes the timer; after this the field is null and neither Start nor
        /// Stop can be called again on the same instance.
        /// </summary>
        public void Stop()
        {
            idleTimeTracking.OnEnterIdleState -= IdleTimeTracking_OnEnterIdleState;
            idleTimeTracking.OnExitIdleState -= IdleTimeTracking_OnExitIdleState;
            idleTimeTracking.Stop();            
            idleTimeTracking.Dispose();
            idleTimeTracking = null;
        }

         /// <summary>
         /// Reads the configured idle bandwidth fresh on every transition, so a changed setting
         /// applies from the next idle entry, and stores it in the backup file.
         /// </summary>
         void IdleTimeTracking_OnEnterIdleState(object sender, IdleEventArgs e)
         {
             string BwValue = UserSettingsReaderWriter.GetConfigurationValue(configFilePath, ConfigurationKey.BandWidthForSystemIdle);
             string BackupBandWidthFilePath = PathEngine.GetBackupBandWidthFilePath(configFilePath);
             // WriteAllText creates the file or replaces its whole content, so the file holds
             // exactly one bandwidth value, never a history.
             System.IO.File.WriteAllText(BackupBandWidthFilePath,BwValue);
         }

         /// <summary>
         /// Mirror of the idle handler using the in-use bandwidth; together the two keep the backup
         /// file equal to the value for the state the machine is currently in.
         /// </summary>
         void IdleTimeTracking_OnExitIdleState(object sender, IdleEventArgs e)
         {
             string BwValue = UserSettingsReaderWriter.GetConfigurationValue(configFilePath, ConfigurationKey.BandWidthForSystemInUse);
             string BackupBandWidthFilePath = PathEngine.GetBackupBandWidthFilePath(configFilePath);
             System.IO.File.WriteAllText(BackupBandWidthFilePath, BwValue);
         }
        #endregion       
    }

     /// <summary>
     /// Carries the moment of an idle transition; the time is fixed at construction and exposed
     /// read-only.
     /// </summary>
     internal class IdleEventArgs : EventArgs
    {
        // EventArgs for idle time events
        private DateTime m_EventTime;
        public DateTime EventTime
        {
            get { return m_EventTime; }
        }
        public IdleEventArgs(DateTime timeOfEvent)
        {
            m_EventTime = timeOfEvent;
        }
    }

     /// <summary>
     /// Wraps the User32 GetLastInputInfo call to measure how long the session has had no keyboard
     /// or mouse input.
     /// </summary>
     internal class Win32Wrapper
     {
         [DllImport("User32.dll")]
         static extern bool GetLastInputInfo(ref LASTINPUTINFO lii);

         /// <summary>
         /// Sequential layout makes this struct match the native two-field structure, two 32-bit
         /// values, 8 bytes in all.
         /// </summary>
         [StructLayout(LayoutKind.Sequential)]
         public struct LASTINPUTINFO
         {
             public uint cbSize;
             /// <summary>
             /// Tick count, in milliseconds, at the time of the last input event.
             /// </summary>
             public uint dwTime;
         }

         /// <summary>
         /// Number of milliseconds the system has been idle
         /// </summary>
         public static uint GetIdle()
         {
             LASTINPUTINFO lii = new LASTINPUTINFO();
             // The API requires cbSize to hold the structure size before the call; Marshal.SizeOf
             // gives the unmanaged size, 8 here.
             lii.cbSize = System.Convert.ToUInt32(Marshal.SizeOf(lii));
             GetLastInputInfo(ref lii);
             // Both values come from the same 32-bit millisecond counter; unchecked casting and
             // subtraction keep the difference right across wraparound, e.g. a counter of 5 just
             // after wrap minus a dwTime of 4294967290 gives 11 ms.
             return unchecked((uint)Environment.TickCount - lii.dwTime);
         }
     }

     /// <summary>
     /// Runs link, unlink and status scripts for a user through ScriptHandler, fetching the user's
     /// password from EVSAPI each time, and turns the script output into booleans.
     /// </summary>
     public class SystemLink
     {
         #region Link unlink
         /// <summary>
         /// This method called to link computer with a specific user
         /// </summary>
         /// <param name="BriveDorUserId">Eamil id of user</param>
         /// <param name="ConfigPath">user config file path</param>
         public bool LinkComputer(string BriveDorUserId, string ConfigPath)
         {
             //Get password for the BriveDorUserId from EVS
             string Password = EVSAPI.GetBriveDorPassword(BriveDorUserId);

             //link computer            
             TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Calling Link computer");
             // Success is a substring test: any output containing SUCCESS counts. Exceptions from
             // the password lookup or the script are not caught here and reach the caller.
             ScriptHandler ScriptHandler = new ScriptHandler();
             string ReturnValue = ScriptHandler.CallScriptForLink(BriveDorUserId, Password, ConfigPath);
             if (ReturnValue.Contains("SUCCESS"))
             {
                 TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Calling Link computer success");
                 return true;
             }
             else
             {
                 TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Calling Link computer failed");
                 return false;
             }
         }

         /// <summary>
         /// This method called to unlink computer with a specific user
         /// </summary>
         /// <param name="BriveDorUserId">Eamil id of user</param>
         /// <param name="ConfigPath">user config file path</param>
         public bool UnLinkComputer(string BriveDorUserId, string ConfigPath)
         {
             //Get password for the BriveDorUserId from EVS
             string Password = EVSAPI.GetBriveDorPassword(BriveDorUserId);

             //unlink computer
             TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Calling UnLink computer");
             // Same contract as linking: a substring test on the script output, with exceptions
             // left to the caller.
             ScriptHandler ScriptHandler = new ScriptHandler();
             string ReturnValue = ScriptHandler.CallScriptForUnLink(BriveDorUserId, Password, ConfigPath);
             if (ReturnValue.Contains("SUCCESS"))
             {
                 TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Calling UnLink computer success");
                 return true;
             }
             else
             {
                 TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Calling UnLink computer failed");
                 return false;
             }
         }


         /// <summary>
         /// This method is called to check whether the computer is linked or not. 
         /// Returns true for linked computer.        
         /// </summary>
         public bool GetLinkStatus(string IDriveuserId, out bool RetryRequired, string ConfigPath)
         {
             // Unlike link and unlink, every failure here is caught and reported through
             // RetryRequired, so a caller can tell a definite answer (false, no retry) from an
             // unknown one (false, retry).
             try
             {
             //Get password for the BriveDorUserId from EVS
             string Password = EVSAPI.GetBriveDorPassword(IDriveuserId);

             //get computer link status
             TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Calling GetLinkStatus computer");
             ScriptHandler ScriptHandler = new ScriptHandler();
             // Trimmed so whitespace around the XML reply does not reach LoadXml in the parser.
             string ReturnValue = ScriptHandler.CallScriptForGetComputerStatus(IDriveuserId, Password,ConfigPath).Trim();
             if (ReturnValue.Contains("SUCCESS"))
             {
                 TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Suceess output in GetLinkStatus: " + ReturnValue);
                 // Finding SUCCESS in the raw output only selects parsing; the final answer comes
                 // from the tree element's own attributes.
                 return ParseXMLOutputForLinkStatus(ReturnValue,out RetryRequired);
             }
             else
             {
                 RetryRequired = true;
                 return false;
             }            
             }
             catch (Exception Exp)
             {
                 // Any exception, from the password lookup, the script or the parse call, ends as
                 // "not linked, retry".
                 TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception while GetLinkStatus: " + Exp.Message +Environment.NewLine+Exp.StackTrace);
                 RetryRequired = true;
                 return false;
             }
         }


         /// <summary>
         /// Reads the first tree element of the reply. Message SUCCESS with device_status Y gives
         /// true; SUCCESS with any other device_status gives a firm false. A missing tree or
         /// message, a message other than SUCCESS, unparsable XML or a missing device_status
         /// attribute all give false with RetryRequired true.
         /// </summary>
         private bool ParseXMLOutputForLinkStatus(string Output,out bool RetryRequired)
         {
             XmlDocument XMLDoc = new XmlDocument();
             try
             {
                 XMLDoc.LoadXml(Output);
                 // The //tree path matches tree elements at any depth; only the first one in
                 // document order is examined.
                 if (XMLDoc.SelectNodes("//tree").Count > 0)
                 {
                     if (XMLDoc.SelectNodes("//tree")[0].Attributes["message"] != null)
                     {
                         if (XMLDoc.SelectNodes("//tree")[0].Attributes["message"].Value=="SUCCESS")
                         {
                             // For <tree message="SUCCESS" device_status="N"/> the result is false
                             // with no retry; if device_status is absent, the Value access throws
                             // and the catch below asks for a retry.
                             if (XMLDoc.SelectNodes("//tree")[0].Attributes["device_status"].Value == "Y")
                             {
                                 RetryRequired = false;
                                 return true;
                             }
                             else
                             {
                                 RetryRequired = false;
                                 return false;
                             }
                         }
                     }
                     else
                     {
                         TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Error: message missing in tree");
                         RetryRequired = true;
                         return false;
                     }
                 }
                 else
                 {
                     TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Error: TreeMissing");
                     RetryRequired = true;
                     return false;
                 }
             }
             catch (Exception Exp)
             {
                 TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception caught in ParseXMLOutputForLinkStatus: " + Exp.Message + Environment.NewLine + Exp.StackTrace);
                 RetryRequired = true;
                 return false;
             }
             // Reached when message exists but is not SUCCESS; the out parameter must be assigned
             // on every path, which these lines do for that case.
             RetryRequired = true;
             return false;
         }


        #endregion
     }

    /// <summary>
    /// Stores settings under the enum name of each ConfigurationKey, encrypting seven
    /// credential-related keys on write and decrypting the same seven on read.
    /// </summary>
    public class UserSettingsReaderWriter
    {
        #region Config file Read and Write

        public static void SetConfigurationValue(string Configurationfilepath, ConfigurationKey KeyOfConfig, string ValueofKey)
        {
            // This key list must match the one in GetConfigurationValue; a key encrypted here but
            // not listed there would come back still encrypted, and the reverse would feed plain
            // text to Decrypt.
            if (KeyOfConfig == ConfigurationKey.Password || KeyOfConfig == ConfigurationKey.SPassword || KeyOfConfig == ConfigurationKey.EncodedPassword || KeyOfConfig == ConfigurationKey.EncryptionKey || KeyOfConfig == ConfigurationKey.EncodedEncryptionKey
                || KeyOfConfig == ConfigurationKey.UserIdforProxy || KeyOfConfig == ConfigurationKey.PasswordforProxy)
            {
                ValueofKey = EncryptionDecryption.Encrypt(ValueofKey);
            }
            // Keys are stored by the enum member's name, so renaming a ConfigurationKey member
            // leaves values written under the old name unreachable.
            MainReaderWriterofConfigurationFiles.Write(Configurationfilepath, KeyOfConfig.ToString(), ValueofKey);

        }

        public static string GetConfigurationValue(string Configurationfilepath, ConfigurationKey KeyOfConfig)
        {
            string temp = MainReaderWriterofConfigurationFiles.Read(Configurationfilepath, KeyOfConfig.ToString());
            if (KeyOfConfig == ConfigurationKey.Password || KeyOfConfig == ConfigurationKey.SPassword || KeyOfConfig == ConfigurationKey.EncodedPassword || KeyOfConfig == ConfigurationKey.EncryptionKey || KeyOfConfig == ConfigurationKey.EncodedEncryptionKey
                || KeyOfConfig == ConfigurationKey.UserIdforProxy || KeyOfConfig == ConfigurationKey.PasswordforProxy)
            {
                // Decryption runs on whatever Read returned, so the sensitive keys rely on the
                // store holding a value produced by Encrypt.
                temp = EncryptionDecryption.Decrypt(temp);
            }
            return temp;
        }

        #endregion

        #region FilesUncheckedInBackup

        /// <summary>
        /// Manages the two selective-sync lists of one user, each an appSettings file whose keys
        /// are paths and whose values are statuses; the sentinel key © marks a properly formed file
        /// and is never returned as an entry.
        /// </summary>
        public class SelectiveSyncReaderWriter
        {
            /// <summary>
            /// Internal, so code in the same assembly can repoint them; every method here opens
            /// whatever path they hold at the time of the call.
            /// </summary>
            internal string XmlPathServerList;
            internal string XmlPathUnSelectedList;

            public SelectiveSyncReaderWriter(string BriveDorUserName)
            {
                string UserFolderpath = PathEngine.GetUserIDFolderPath(BriveDorUserName);
                // One server list per user folder, shared by all Windows accounts that use that
                // folder.
                XmlPathServerList = UserFolderpath + "\\SelSyncServer.config";
                // The unselected list is per Windows account: for account name X it is
                // UnSel_X.config in the same user folder.
                XmlPathUnSelectedList = UserFolderpath + "\\UnSel_" + Environment.UserName + ".config";
            }

            /// <summary>
            /// For selectively unchecking the files
            /// </summary>
            /// <param name="keyFilePath">filepath as a string which is the key here</param>
            /// <param name="statusOfFile">status of file</param>
            public bool SingleStatusWriteToUncheckedXMLList(string keyFilePath, string statusOfFile)
            {
                // Writes one key into the unselected list and reports failure as false after
                // logging, instead of throwing.
                return SingleStatusWriteToUncheckedXMLListWhereAndWhat(XmlPathUnSelectedList, keyFilePath, statusOfFile);
            }

            /// <summary>
            /// To get the status of the single file whether if it has been unchecked or not
            /// </summary>
            public string SingleStatusReadFromUncheckedXMLList(string keyFilePath)
            {
                // Returns whatever the shared store yields for the key; no retry or default is
                // added here.
                return SingleStatusReadFromUncheckedXMLListWhereAndWhat(XmlPathUnSelectedList, keyFilePath);
            }

            private string SingleStatusReadFromUncheckedXMLListWhereAndWhat(string xmlPath, string keyFilePath)
            {
                string statusValue = MainReaderWriterofConfigurationFiles.Read(xmlPath, keyFilePath);

                return statusValue;
            }

            private bool SingleStatusWriteToUncheckedXMLListWhereAndWhat(string xmlPath, string keyFilePath, string statusOfFile)
            {
                try
                {
                    string TargetFilePath = xmlPath;
                    // Goes through the shared store rather than the retrying open-and-save loop
                    // used by the remove methods.
                    MainReaderWriterofConfigurationFiles.Write(TargetFilePath, keyFilePath, statusOfFile);
                    return true;
                }
                catch (Exception e)
                {
                    TraceWriter.Write(TraceWriter.TraceType.FAILURE, "### Exception in SingleStatusWriteToUncheckedXMLListWhereAndWhat: " + e.Message + Environment.NewLine + e.StackTrace);
                    return false;
                }
            }

            /// <summary>
            /// To remove a single file entry from Server list xml
            /// </summary>
            public void RemoveSingleEntryFromServerXML(string pathAsKey)
            {
                string fileName = XmlPathServerList;
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                // The mapped file need not exist; opening it yields an empty configuration, and
                // the first Save writes it to disk.
                fileMap.ExeConfigFilename = fileName;
                // Repeats until the open, remove and save all succeed, at most 500 times, and
                // every failure path waits 10 ms before the next attempt.
                int Retrycnt = 0;
                while (true)
                {
                    Retrycnt++;
                    // With a 10 ms sleep per failed attempt, giving up takes at least 5 seconds;
                    // it only logs, so the entry may remain in the file.
                    if (Retrycnt > 500)
                    {
                        TraceWriter.Write(TraceWriter.TraceType.CRITICAL, "Config file max retries reached... ");
                        return;
                    }
                    // Declared inside the loop so each attempt works on a freshly opened
                    // configuration, not one left from a failed try.
                    Configuration config = null;
                    try
                    {
                        //If configuration does not exist create a new one
                        config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

                        // When the sentinel key is absent, the indexer yields null and the
                        // property access throws, so the catch below is the usual path that seeds
                        // the sentinel. Either branch saves, which creates the file if it did not
                        // exist.
                        try
                        {
                            //Dummy to check whether there exists properly drafted config file
                            if (!config.AppSettings.Settings["©"].ElementInformation.IsPresent)
                            {
                                config.AppSettings.Settings.Add("©", "©");
                                config.Save(ConfigurationSaveMode.Modified);
                                ConfigurationManager.RefreshSection("AppSettings");
                            }
                        }
                        catch (Exception)
                        {
                            config.AppSettings.Settings.Add("©", "©");
                            config.Save(ConfigurationSaveMode.Modified);
                            ConfigurationManager.RefreshSection("AppSettings");
                        }


                        //Code to remove the single file (!>removeAll have no better solution

                        config.AppSettings.Settings.Remove(pathAsKey);

                        // Only modified settings are written back; if the save throws, the generic
                        // catch runs and the whole open, seed, remove and save sequence repeats.
                        config.Save(ConfigurationSaveMode.Modified);
                        ConfigurationManager.RefreshSection("AppSettings");


                        // Clearing the map here does not affect the loop, because the break below
                        // ends it right after a successful save.
                        fileMap = null;
                        config = null;
                    }
                    catch (ConfigurationErrorsException ConfigErrExp)
                    {
                        // An empty or truncated file fails to load with this message. Deleting it
                        // lets the next attempt start from an empty file seeded with the sentinel,
                        // at the cost of every entry it held.
                        if (ConfigErrExp.Message.Contains("Root element is missing"))
                        {
                            try
                            {
                                // The constructor builds a path ending in \SelSyncServer.config,
                                // so unless XmlPathServerList was reassigned this test passes and
                                // the file is deleted.
                                if (fileName.Contains(@"\SelSyncServer.config"))
                                {
                                    System.IO.File.Delete(fileName);
                                    TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "### Root element is missing exception in RemoveSingleEntryFromServerXML.Path is : " + fileName);
                                }
                            }
                            catch (Exception)
                            {
                                config = null;
                                Thread.Sleep(10);
                                Application.DoEvents();
                                continue;
                            }
                        }
                        // Both a successful and a failed delete end here: wait 10 ms, pump Windows
                        // messages so a UI thread stays responsive, and try again.
                        config = null;
                        Thread.Sleep(10);
                        Application.DoEvents();
                        continue;
                    }
                    catch (Exception)
                    {
                        config = null;
                        Thread.Sleep(10);
                        Application.DoEvents();
                        continue;
                    }
                    // Reached only after the removal has been saved.
                    break;
                }
            }


            /// <summary>
            /// Same retrying open, seed, remove and save sequence as the server-list version,
            /// applied to this account's unselected list.
            /// </summary>
            public void RemoveSingleEntryFromUncheckedXML(string pathAsKey)
            {
                string fileName = XmlPathUnSelectedList;
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename = fileName;
                int Retrycnt = 0;
                while (true)
                {
                    Retrycnt++;
                    if (Retrycnt > 500)
                    {
                        TraceWriter.Write(TraceWriter.TraceType.CRITICAL, "Config file max retries reached... ");
                        return;
                    }
                    Configuration config;
                    try
                    {
                        //If configuration does not exist create a new one
                        config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

                        try
                        {
                            //Dummy to check whether there exists properly drafted config file
                            if (!config.AppSettings.Settings["©"].ElementInformation.IsPresent)
                            {
                                config.AppSettings.Settings.Add("©", "©");
                                config.Save(ConfigurationSaveMode.Modified);
                                ConfigurationManager.RefreshSection("AppSettings");
                            }
                        }
                        catch (Exception)
                        {
                            config.AppSettings.Settings.Add("©", "©");
                            config.Save(ConfigurationSaveMode.Modified);
                            ConfigurationManager.RefreshSection("AppSettings");
                        }

                        //Code to remove the single file (!>removeAll have no better solution

                        config.AppSettings.Settings.Remove(pathAsKey);

                        config.Save(ConfigurationSaveMode.Modified);
                        ConfigurationManager.RefreshSection("AppSettings");


                        fileMap = null;
                        config = null;
                    }
                    catch (ConfigurationErrorsException ConfigErrExp)
                    {
                        if (ConfigErrExp.Message.Contains("Root element is missing"))
                        {
                            try
                            {
                                // The constructor names the file UnSel_ plus the account name,
                                // which does not contain UnSel+, so for that path the negated test
                                // is true and the unreadable file is deleted.
                                if (!fileName.Contains(@"\UnSel+" + Environment.UserName + ".config"))
                                {
                                    System.IO.File.Delete(fileName);
                                    TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "### Root element is missing exception in RemoveSingleEntryFromUncheckedXML.Path is : " + fileName);
                                }
                            }
                            catch (Exception)
                            {
                                config = null;
                                Thread.Sleep(10);
                                Application.DoEvents();
                                continue;
                            }
                        }
                        config = null;
                        Thread.Sleep(10);
                        Application.DoEvents();
                        continue;
                    }
                    catch (Exception)
                    {
                        config = null;
                        Thread.Sleep(10);
                        Application.DoEvents();
                        continue;
                    }
                    break;
                }
            }

            /// <summary>
            /// Returns null when the file could not be read within the retry limit or no file
            /// exists on disk; callers must check for null before using the result.
            /// </summary>
            public SortedDictionary<string, string> GetUncheckedFullList()
            {
                return FullListWhereAndWhat(XmlPathUnSelectedList);
            }

            /// <summary>
            /// Same contract as the unchecked list: null on failure, otherwise every stored entry
            /// except the sentinel.
            /// </summary>
            public SortedDictionary<string, string> GetServerFullList()
            {
                return FullListWhereAndWhat(XmlPathServerList);
            }

            /// <summary>
            /// Replaces the whole unselected list with the given entries rather than merging them
            /// into the file.
            /// </summary>
            public void UnSelectedWrite(SortedDictionary<string, string> unSelected)
            {
                UnCheckedWriteWhereAndWhat(unSelected);
            }

            /// <summary>
            /// Replaces the whole server list with the given entries.
            /// </summary>
            public void SelectiveSyncServerWrite(SortedDictionary<string, string> ServerDict)
            {
                SelectiveSyncServerWriteWhereAndWhat(ServerDict);
            }

            /// <summary>
            /// Deleting first leaves only the given dictionary in the file. File.Delete does not
            /// fail on a missing file, but if it throws, for example on a locked file, nothing is
            /// written and the previous list stays.
            /// </summary>
            private void UnCheckedWriteWhereAndWhat(SortedDictionary<string, string> unSelected)
            {
                string TargetFilePath = XmlPathUnSelectedList;
                
                try
                {
                    System.IO.File.Delete(TargetFilePath);
                }
                catch(Exception Exp)
                {
                    TraceWriter.Write(TraceWriter.TraceType.FAILURE, "UnselectedList Xml file failed to delete: " + Exp.Message +Environment.NewLine+Exp.StackTrace);
                
                return;
                }
                MainReaderWriterofConfigurationFiles NewObj = new MainReaderWriterofConfigurationFiles();
                NewObj.WriteDictionary(TargetFilePath, unSelected);
                NewObj = null;
            }

            /// <summary>
            /// Same delete-then-write replacement for the server list; a failed delete logs,
            /// returns and leaves the old server list untouched.
            /// </summary>
            private void SelectiveSyncServerWriteWhereAndWhat(SortedDictionary<string, string> ServerDict)
            {
                string TargetFilePath = XmlPathServerList;

                try
                {
                    System.IO.File.Delete(TargetFilePath);
                }
                catch (Exception Exp)
                {
                    TraceWriter.Write(TraceWriter.TraceType.FAILURE, "UnselectedList Xml file failed to delete: " + Exp.Message + Environment.NewLine + Exp.StackTrace);
                    return;
                }

                MainReaderWriterofConfigurationFiles NewObj = new MainReaderWriterofConfigurationFiles();
                NewObj.WriteDictionary(TargetFilePath, ServerDict);
                NewObj = null;
            }

            /// <summary>
            /// Opens the file as an appSettings configuration and copies every key except the
            /// sentinel into a dictionary ordered by the default string comparer. Static, so it
            /// works only from the path it is given.
            /// </summary>
            private static SortedDictionary<string, string> FullListWhereAndWhat(string Configurationfilepath)
            {
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename = Configurationfilepath;

                // Returns from inside the try, or null after 500 attempts. Any failure waits
                // 10 ms and tries again.
                int Retrycnt = 0;
                while (true)
                {
                    Retrycnt++;
                    if (Retrycnt > 500)
                    {
                        TraceWriter.Write(TraceWriter.TraceType.CRITICAL, "Config file max retries reached... ");
                        // The null return after the retry limit is what callers see as failure; it
                        // differs from the empty dictionary returned for a readable file with no
                        // entries.
                        return null;
                    }
                    Configuration config;
                    try
                    {
                        //If configuration does not exist create a new one
                        config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

                        try
                        {
                            //Dummy to check whether there exists properly drafted config file
                            if (!config.AppSettings.Settings["©"].ElementInformation.IsPresent)
                            {
                                config.AppSettings.Settings.Add("©", "©");
                                config.Save(ConfigurationSaveMode.Modified);
                                ConfigurationManager.RefreshSection("AppSettings");
                            }
                        }
                        catch (Exception)
                        {
                            config.AppSettings.Settings.Add("©", "©");
                            config.Save(ConfigurationSaveMode.Modified);
                            ConfigurationManager.RefreshSection("AppSettings");
                        }
                        // HasFile is false when nothing exists on disk at this path even after the
                        // seeding step; that case returns null rather than an empty list.
                        if (!config.HasFile)
                        {
                            return null;
                        }
                        else
                        {
                            SortedDictionary<string, string> ListedItems = new SortedDictionary<string, string>();
                            // With only the sentinel present the loop adds nothing and the result
                            // is an empty dictionary, not null.
                            for (long i = 0; i <= config.AppSettings.Settings.AllKeys.LongLength - 1; i++)
                            {
                                if (config.AppSettings.Settings.AllKeys[i] != "©")
                                {

                                    string tempTarget = config.AppSettings.Settings.AllKeys[i];
                                    ListedItems.Add(tempTarget, config.AppSettings.Settings[tempTarget].Value);
                                }
                            }
                            return ListedItems;
                        }
                    }
                    catch (ConfigurationErrorsException ConfigErrExp)
                    {
                        // After a corrupt file is deleted, the retry seeds a fresh one, so the
                        // call returns an empty dictionary rather than null once the file is
                        // unreadable.
                        if (ConfigErrExp.Message.Contains("Root element is missing"))
                        {
                            try
                            {
                                System.IO.File.Delete(Configurationfilepath);
                            }
                            catch (Exception)
                            {
                                config = null;
                                Thread.Sleep(10);
                                Application.DoEvents();
                                continue;
                            }
                        }
                        config = null;
                        Thread.Sleep(10);
                        Application.DoEvents();
                        continue;
                    }
                    catch (Exception)
                    {
                        config = null;
                        Thread.Sleep(10);
                        Application.DoEvents();
                        continue;
                    }
                }
            }
        }

        #endregion
    }
}
