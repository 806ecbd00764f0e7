/*
 * Backs up Microsoft 365 mailboxes into per-mailbox folders under a local or mapped network path,
 * and separately queries WMI for operating system details and the internal disks of the machine.
 * StartOffice365Backup parses its packed arguments, reconnects a network destination, checks the
 * tenant value, optionally replaces the mailbox list with every mailbox of the tenant, and then
 * backs up one mailbox at a time on a worker thread while it polls a cancel file. During each poll
 * CalculateOffice365BackupProgress turns a progress file into a percentage with
 * CalculateBackupProgress and sends it over TCP and to a UI file. GetDiskInformation keeps fixed
 * disks that physicaldiskinclude accepts, asks isbootFromdisk about each one and records them in
 * InternalDiskInfo, while GetOsVersion adds an OsInfo element for each operating system object.
 * The methods share class state such as objUtil, strLocalPath, IBCOMMON, strSessionFile and
 * totalMailBox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IDComponent.Utility;
using IDComponent.TCP;
using IDComponent;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Management;
using IDComponent.Archive;
using ExchDBBackup;
using System.Reflection;
using BriveDorAppUpdater;
using System.Xml;
using IDComponent.SOAP;
using Sync;
using IDComponent.Connect;
using BrimeRel.VssBackup;
using BriveDorOffice365;
using System.Security;

namespace BrimeRel
{
    partial class AdvMonitor
    {
        /// <summary>
        /// Returns true only when the cancel file reads "3" after a mailbox finishes; a run that
        /// completes, even with failed mailboxes, returns false, as does every early stop and any
        /// exception that reaches the outer catch. sCmdArgs holds two "||"-separated tokens: the
        /// first carries seven settings and the second the mailbox addresses, each split on
        /// character code 8. termfile is polled for the cancel value, and strAdmStatus receives the
        /// final status.
        /// </summary>
        public bool StartOffice365Backup(string sCmdArgs, string termfile, string strAdmStatus, string sSessionFile)
        {
            try
            {
                string strLocal = string.Empty;
                string appUserName = string.Empty;
                string username = string.Empty;
                string password = string.Empty;
                string backuppath = string.Empty;
                string sDomainName = string.Empty;
                string sSelectAll = string.Empty;
                string sFileName = string.Empty;
                string sMailboxDir = string.Empty;
                string sOperationStatus = string.Empty;
                string sStatus = string.Empty;
                bool bsuccess = false;
                bool isCanceled = false;
                string tenant = string.Empty;
                ulong drvSize = 0;
                bool actRetry = false;
                string sChkSetExist = string.Empty;
                string sUploadtype = string.Empty;
                Stopwatch sw = null;
                string sMapDestinationPath = string.Empty;
                string sConnectionPath = string.Empty;

                office365lib.office365bkp objOffice365 = new office365lib.office365bkp();
                // RemoveEmptyEntries drops empty tokens, so input without a mailbox token makes
                // sCmdTokens[1] throw, and the outer catch logs that and returns false.
                string[] sCmdTokens = sCmdArgs.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                // Settings keep empty entries so every field stays at its fixed position;
                // mailboxes drop them, so doubled separators do not produce blank mailbox names.
                string[] arrCmdParams = sCmdTokens[0].Split(new char[] { Convert.ToChar(8) }, StringSplitOptions.None);
                List<string> arrMailbox = sCmdTokens[1].Split(new char[] { Convert.ToChar(8) }, StringSplitOptions.RemoveEmptyEntries).ToList();

                try
                {
                    // Fields are read in the order local flag, user, password, backup path,
                    // select-all flag, upload type and map destination; if fewer than seven
                    // arrive, the catch stops at the first missing one and the rest stay empty.
                    // Example: five fields leave sUploadtype and sMapDestinationPath empty.
                    strLocal = arrCmdParams[0].ToString();
                    username = arrCmdParams[1].ToString();
                    password = arrCmdParams[2].ToString();
                    backuppath = arrCmdParams[3].ToString();
                    sSelectAll = arrCmdParams[4].ToString();
                    sUploadtype = arrCmdParams[5].ToString();
                    sMapDestinationPath = arrCmdParams[6].ToString();
                }
                catch (Exception ex)
                {
                    objUtil.Write_Trace("Error in AdvMonitor.StartOffice365Backup: Taking arrCmdParams: " + ex.ToString());
                }


                if (objOffice365 == null)
                {
                    objUtil.Write_Trace("Error in AdvMonitor.StartOffice365Backup: Cannot initialize object.");
                    return false;
                }

                string sLogFile = string.Empty;
                // Added session file code. For new sessions creating new session file
                if (string.IsNullOrEmpty(sSessionFile))
                {
                    Util.CreateTimeStampFile(ref sLogFile);
                }
                else
                {
                    sLogFile = sSessionFile;
                }

                strSessionFile = sLogFile;

                objUtil.Write_Log(sLogFile, "[HEADER:]", (int)IDComponent.TCP.LogType.Normal);

                // Only a UNC destination, one starting with two backslashes, goes through
                // reconnection and the folder and write checks; a local path goes straight to the
                // tenant check, and its mailbox folders are created later in the loop.
                if (backuppath.StartsWith(@"\\"))
                {
                    bool blnIsBackUpPathMapped = false;
                    bool blnIsBackUpPathReMapped = false;
                    // First source of credentials: ReadMapInformation is looked up with the
                    // destination minus its trailing backslash, then retried with the IP address
                    // and host name swapped when no UNC path comes back.
                    string sDestLocation = sMapDestinationPath.TrimEnd('\\');
                    IDComponent.Utility.MapDriveUNCInfo mapUNCInfo = objUtil.ReadMapInformation(string.Empty, sDestLocation, false, false);
                    if (string.IsNullOrEmpty(mapUNCInfo.UNCPath))
                    {
                        // if not found, try with by flipping the ip to hostname
                        string strConnectionPath = objUtil.ToggleIPAddressHostName(sDestLocation);
                        mapUNCInfo = objUtil.ReadMapInformation(string.Empty, strConnectionPath, false, false);
                    }

                    // A drive letter in the map data marks the path as mapped, and the user name
                    // and password stored with it are used for the net use check.
                    if (mapUNCInfo != null && !string.IsNullOrEmpty(mapUNCInfo.DriveLetter))
                    {
                        blnIsBackUpPathMapped = true;
                        string uncPath = string.Empty;
                        string lastError = string.Empty;
                        List<string> netUseError = new List<string>();
                        // A failed net use check writes "3" to map_perm.txt and stops the backup;
                        // on success the returned connection path is added to Util.nUncPaths once,
                        // with duplicates skipped.
                        if (!objUtil.CheckNetUseCommand_upload(sDestLocation, mapUNCInfo.UserName, mapUNCInfo.Password, ref netUseError, ref sConnectionPath, ""))
                        {
                            string netUseErrorCode = objUtil.GetErrorByPriority(netUseError);
                            string stopMsg = "Unable to continue Microsoft 365 backup. Reason: Unable to connect to network drive : " + sConnectionPath + " Error: " + netUseErrorCode;
                            objUtil.Write_Trace(stopMsg + " Because of Net Use error.");
                            objUtil.Write_Log(sLogFile, stopMsg, (int)IDComponent.TCP.LogType.Err);
                            File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\map_perm.txt", "3");
                            return false;
                        }
                        else
                        {
                            if (!Util.nUncPaths.Contains(sConnectionPath))
                            {
                                objUtil.Write_Trace("(2)Adding new connection to list 'Util.nUncPath'. Connection:" + sConnectionPath);
                                Util.nUncPaths.Add(sConnectionPath);
                            }
                        }
                        // Rewrites the mapped destination prefix of backuppath to the connection
                        // path and forces exactly one trailing backslash. Example: backuppath
                        // \\srv\share\Bkp with destination \\srv\share becomes the connection path
                        // followed by \Bkp\.
                        backuppath = backuppath.Replace(sMapDestinationPath, sConnectionPath);
                        backuppath = backuppath.TrimEnd('\\') + "\\";
                    }

                    if (!blnIsBackUpPathMapped)
                    {
                        // Fallback search: GetMapDriveDetails entries are compared with the
                        // destination case-insensitively, first as written and then with IP and
                        // host name swapped. The loop has no break, so each matching entry runs
                        // the connect and the path rewrite again.
                        objUtil.Write_Trace("[StartOffice365Backup] : Did not find map data in First file. Trying in second file.");
                        List<IDComponent.Utility.MapDetails> mapDetailList = objUtil.GetMapDriveDetails();
                        string sServerPath = sMapDestinationPath.TrimEnd('\\');
                        foreach (IDComponent.Utility.MapDetails map in mapDetailList)
                        {
                            string mapedPath = map.RemotePath;
                            mapedPath = mapedPath.TrimEnd('\\');
                            string sCompPath = sServerPath;
                            if (sCompPath.ToLowerInvariant() != mapedPath.ToLowerInvariant())
                            {
                                sCompPath = objUtil.ToggleIPAddressHostName(sServerPath);
                            }
                            if (sCompPath.ToLowerInvariant() == mapedPath.ToLowerInvariant())
                            {
                                blnIsBackUpPathReMapped = true;
                                string uncPath = string.Empty;
                                string lastError = string.Empty;

                                List<string> netUseError = new List<string>();
                                // This fallback uses CheckNetUseCommand with the server path and
                                // an extra false argument instead of CheckNetUseCommand_upload; a
                                // failure likewise writes "3" to map_perm.txt and stops.
                                if (!objUtil.CheckNetUseCommand(sServerPath, map.UserName, map.Password, ref netUseError, ref sConnectionPath, "", false))
                                {
                                    string netUseErrorCode = objUtil.GetErrorByPriority(netUseError);
                                    string stopMsg = "Unable to continue Microsoft 365 backup. Reason: Unable to connect to network drive : " + sConnectionPath + " Error: " + netUseErrorCode;
                                    objUtil.Write_Trace(stopMsg + " Because of Net Use error.");
                                    objUtil.Write_Log(sLogFile, stopMsg, (int)IDComponent.TCP.LogType.Err);
                                    File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\map_perm.txt", "3");
                                    return false;
                                }
                                backuppath = backuppath.Replace(sMapDestinationPath, sConnectionPath);
                                backuppath = backuppath.TrimEnd('\\') + "\\";
                            }
                        }
                    }

                    // When neither the map information nor the map drive details matched, "2" is
                    // written to map_perm.txt and the backup stops.
                    if (!blnIsBackUpPathMapped && !blnIsBackUpPathReMapped)
                    {
                        string stopMsg = "Unable to continue Microsoft 365 backup. Reason: Unable to connect to network drive : " + sMapDestinationPath;
                        objUtil.Write_Trace(stopMsg + " Because Mapped drive details file not found.");
                        objUtil.Write_Log(sLogFile, stopMsg, (int)IDComponent.TCP.LogType.Err);
                        File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\map_perm.txt", "2");
                        return false;
                    }

                    // A creation error, or a folder still missing afterward, ends the backup with
                    // false; no map_perm.txt value is written for these two cases.
                    if (!Directory.Exists(backuppath))
                    {
                        try
                        {
                            Directory.CreateDirectory(backuppath);
                        }
                        catch (Exception readErr)
                        {
                            objUtil.Write_Log(sLogFile, "Microsoft 365 Backup: Error while creating the directory: " + backuppath + "\\ Reason: " + readErr.Message.ToString(), (int)IDComponent.TCP.LogType.Err);
                            objUtil.Write_Trace("AdvMonitor.StartOffice365Backup - Error in CreateDirectory:  " + backuppath + " Reason: " + readErr.ToString());
                            return false;
                        }
                    }

                    if (!Directory.Exists(backuppath))
                    {
                        objUtil.Write_Log(sLogFile, "Microsoft 365 Backup: Unable to create the directory: " + backuppath, (int)IDComponent.TCP.LogType.Err);
                        objUtil.Write_Trace("AdvMonitor.StartOffice365Backup: Microsoft 365 Backup: Unable to create the directory: " + backuppath);
                        return false;
                    }

                    // check whether user has write access to the path before proceeding 
                    if (!objUtil.ChkforWriteAccess_Folder(backuppath).Result)
                    {
                        // A failed write check writes "1" to map_perm.txt, so the values written
                        // there are "3" for a net use failure, "2" for no map data and "1" for a
                        // path without write access.
                        objUtil.Write_Log(sLogFile, "Microsoft 365 Backup: Unable to continue backup. Reason: Permission denied to the path: " + backuppath, (int)IDComponent.TCP.LogType.Err);
                        objUtil.Write_Trace("AdvMonitor.StartOffice365Backup: Microsoft 365 Backup: Unable to continue backup. Reason: Permission denied to the path: " + backuppath);
                        File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\map_perm.txt", "1");
                        return false;
                    }
                }

                // The password field must carry the prefix "tenant="; what remains after removing
                // it is kept as tenant and later passed as the password of every mailbox backup.
                // Without the prefix the run logs a request to sign in again and returns false.
                // Replace removes every occurrence of the prefix, not only a leading one.
                if (password.StartsWith("tenant="))
                {
                    password = password.Replace("tenant=", string.Empty);
                }
                else
                {
                    objUtil.Write_Log(sLogFile, "Unable to continue Microsoft 365 Backup. Login to Microsoft 365 from BriveDor application and schedule again.", (int)IDComponent.TCP.LogType.Err);
                    return false;
                }

                tenant = password;

                try
                {
                    // A false result from CheckIdentityClientDLLExist stops the backup, but an
                    // exception thrown by it is only traced and the backup goes on.
                    if (!objUtil.CheckIdentityClientDLLExist())
                    {
                        objUtil.Write_Trace("AdvMonitor.StartOffice365Backup: Error in CheckIdentityClientDLLExist()");
                        return false;
                    }
                }
                catch (Exception subEx)
                {
                    objUtil.Write_Trace("Error in AdvMonitor.StartOffice365Backup Check for IdentityClient: " + subEx.ToString());
                }

                // With select-all, a client-credentials token for the Outlook scope is requested
                // from the tenant's OAuth 2.0 v2 token endpoint and its access_token is placed in
                // password; officecred2.txt beside the running assembly is passed to
                // ListMailboxSMTP along with it.
                if (sSelectAll.Trim().ToLower().Equals(Constants.SELECTALLTRUE))
                {
                    objUtil.Write_Trace("Office365Backup: Select all check box is checked. Getting mailbox list and do the backup of all mail boxes.");
                    List<string> arrMailboxSelectAll;
                    arrMailboxSelectAll = new List<string>();
                    string admincredentialpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\officecred2.txt";
                    string token_exchangeOnpremise = string.Empty;
                    try
                    {
                        HttpConnect httpconnect = new HttpConnect(objUtil.APPDATA_PATH, objUtil.EXEPATH);
                        if (!httpconnect.HttpPost("login.microsoftonline.com", "/" + tenant.ToString() + "/oauth2/v2.0/token?",
                        "grant_type=client_credentials&client_id=" + Constants.office365AppID + "&client_secret=" + Constants.office365ClientSecret + "&scope=https://outlook.office.com/.default",
                        false, "https://", "POST", out token_exchangeOnpremise, "application/x-www-form-urlencoded", true))
                        {
                            objUtil.Write_Trace("");
                        }
                        // The response text is parsed even when HttpPost returns false; failures
                        // only add trace lines, and ListMailboxSMTP is still called with whatever
                        // password then holds.
                        password = Util.GetJsonAttribValue("access_token", token_exchangeOnpremise);
                    }
                    catch (Exception ex)
                    {
                        objUtil.Write_Trace("StartOffice365Backup:selectAll exception in token generation:" + ex.Message.ToString());
                    }

                    if (string.IsNullOrEmpty(password))
                    {
                        objUtil.Write_Trace("StartOffice365Backup:selectAll token generation failed");
                    }

                    arrMailboxSelectAll = objOffice365.ListMailboxSMTP(username, username, password, ref sStatus, admincredentialpath);

                    // A non-empty list replaces the mailboxes from the arguments and is saved to
                    // ALLMAILBOXFILE after the old copy is deleted; an empty list keeps the
                    // mailboxes given in sCmdArgs.
                    if (arrMailboxSelectAll.Count > 0)
                    {
                        arrMailbox.Clear();
                        arrMailbox = arrMailboxSelectAll;
                        Util.DeleteFileEx(strLocalPath + IBCOMMON + "\\" + Constants.ALLMAILBOXFILE);
                        File.WriteAllLines(strLocalPath + IBCOMMON + "\\" + Constants.ALLMAILBOXFILE, arrMailboxSelectAll);
                    }
                    else
                    {
                        objUtil.Write_Trace("Office365Backup: Select all checked and cannot get mail box list. Error: " + sStatus);
                    }
                }

                try
                {
                    // Both progress files are deleted before timing starts, so progress left from
                    // an earlier run is not reported; CalculateOffice365BackupProgress sends
                    // nothing until Office365Progress.txt exists again. Exceptions in this block
                    // are ignored.
                    objUtil.ReadUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref appUserName);
                    Util.DeleteFileEx(strLocalPath + IBCOMMON + "\\Office365Progress_ui.txt");
                    Util.DeleteFileEx(strLocalPath + IBCOMMON + "\\Office365Progress.txt");
                    sw = new Stopwatch();
                    sw.Reset();
                    sw.Start();
                }
                catch
                {
                    // do nothing
                }

                #region Mailbox Backup

                // iTotalFilesCount counts mailboxes still to do and iBackedupFilesCount those
                // done; each mailbox moves one from the first to the second. Example: with three
                // mailboxes the progress calls see 0 done and 3 left, then 1 and 2, then 2 and 1.
                int iTotalFilesCount = arrMailbox.Count;
                int iBackedupFilesCount = 0;

                ProgressType progressType;
                // Chosen from the case-insensitive suffix of sUploadtype: one ending in "[Local]"
                // gives ManualLocalBackUp, one ending in "[Express]" gives EXpressBackUp, and
                // anything else gives Office365; the value prefixes every progress message.
                if (sUploadtype.ToLowerInvariant().EndsWith("[Local]".ToLowerInvariant()))
                    progressType = ProgressType.ManualLocalBackUp;
                else if (sUploadtype.ToLowerInvariant().EndsWith("[Express]".ToLowerInvariant()))
                    progressType = ProgressType.EXpressBackUp;
                else
                   progressType = ProgressType.Office365;



                // Stores the final mailbox count, after any select-all replacement, in the class
                // field totalMailBox.
                totalMailBox = arrMailbox.Count;
                foreach (string sMailBox in arrMailbox)
                {
                    if (sMailBox.Contains("@"))
                    {
                        sMailboxDir = sMailBox.Substring(0, sMailBox.IndexOf("@"));
                        sDomainName = sMailBox.Substring(sMailBox.IndexOf('@') + 1);
                        sFileName = sMailboxDir + ".ofl";
                    }
                    else
                    {
                        sMailboxDir = sMailBox;
                        sFileName = sMailboxDir + ".ofl";
                        sDomainName = sMailBox;
                    }
                    try
                    {
                        // Decides whether an earlier backup set for this mailbox is reused or
                        // deleted. It is kept only when backup.ini has a Count from 1 to 14, a
                        // Success of "true" ignoring case, and the .ofl file exists; otherwise the
                        // folder is deleted, so a Count of 15 deletes it. A non-numeric Count
                        // throws into the empty catch before any deletion, leaving the folder
                        // untouched.
                        sChkSetExist = string.Empty;
                        objUtil.ReadUserProfile(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\", "backup.ini", "Backup", "Count", ref sChkSetExist);
                        if (string.IsNullOrEmpty(sChkSetExist))
                        {
                            actRetry = true;
                        }
                        else
                        {
                            actRetry = false;
                            int retryCnt = Convert.ToInt32(sChkSetExist);
                            if (retryCnt <= 0 || retryCnt >= 15)
                            {
                                actRetry = true;
                            }
                        }
                        sChkSetExist = string.Empty;
                        objUtil.ReadUserProfile(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\", "backup.ini", "Backup", "Success", ref sChkSetExist);
                        if (sChkSetExist.Trim().ToLowerInvariant() != "true")
                        {
                            actRetry = true;
                        }
                        if (!File.Exists(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\" + sFileName))
                        {
                            actRetry = true;
                        }
                        if (actRetry)
                        {
                            Util.DeleteBackupsetfolder(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\");
                        }
                    }
                    catch
                    {
                        // do nothing
                    }

                    // A folder that cannot be created marks Success false and breaks the loop, so
                    // the remaining mailboxes are skipped instead of attempted.
                    if (!Directory.Exists(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\"))
                    {
                        try
                        {
                            Directory.CreateDirectory(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\");
                        }
                        catch (Exception readErr)
                        {
                            objUtil.WriteUserProfile(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\", "backup.ini", "Backup", "Success", "false");
                            objUtil.Write_Trace("Error in Office 365 backup - CreateDirectory: " + backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\ Reason: " + readErr.Message.ToString());
                            objUtil.Write_Log(sLogFile, "Unable to create the directory: " + backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\ Reason: " + readErr.Message.ToString(), (int)IDComponent.TCP.LogType.Err);
                            break;
                        }
                    }
                    if (!Directory.Exists(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\"))
                    {
                        objUtil.Write_Trace("Unable to create the directory - " + backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\ Hence skip the backup.");
                        objUtil.WriteUserProfile(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\", "backup.ini", "Backup", "Success", "false");
                        break;
                    }
                    // Free space as returned by GetDriveFreeSpace that is at or below 262144000
                    // marks this mailbox failed and ends the whole loop.
                    drvSize = Util.GetDriveFreeSpace(backuppath);
                    objUtil.Write_Trace("Office 365 Backup. Free Space: " + drvSize.ToString() + " Path: " + backuppath);
                    if (drvSize <= 262144000)
                    {
                        objUtil.WriteUserProfile(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\", "backup.ini", "Backup", "Success", "false");
                        objUtil.Write_Trace("Office 365 Backup: There is no enough space in the drive " + backuppath + " Free Space: " + drvSize.ToString());
                        break;
                    }

                    objUtil.Write_Log(sLogFile, "Started Microsoft 365 backup of Mailbox: '" + sMailBox + "' to '" + backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\" + sFileName + "' ", (int)IDComponent.TCP.LogType.Info);
                    objUtil.Write_Trace("Started Office 365 backup of Mailbox: '" + sMailBox + "' to '" + backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\" + sFileName + "' ");
                    objUtil.Write_Trace("Parameters - Username: " + username + " Password: ***** MailBox: " + sMailBox + " Filename: " + backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\" + sFileName);
                    // Clears Success before the run, so a run cut off before its result is written
                    // leaves a value that the reuse check above treats as not "true", deleting
                    // that set next time.
                    objUtil.WriteUserProfile(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\", "backup.ini", "Backup", "Success", string.Empty);

                    // Restores the tenant value, because the select-all branch left an access
                    // token in password; DobackupEWS receives the tenant as its password.
                    password = tenant;
                    // bsuccess is reset so the result read below comes only from this mailbox's
                    // worker, whose lambda writes it when DobackupEWS returns.
                    bsuccess = false;
                    Thread o365BkpThread = new Thread(() => bsuccess = objOffice365.DobackupEWS(username, password, sMailBox, backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\" + sFileName));

                    o365BkpThread.Name = "Office365BackupThread";
                    o365BkpThread.Start();

                    // Polls every 2000 ms: reports progress, then reads termfile, and "3" leaves
                    // the wait loop. Nothing here stops the worker thread, so it keeps running
                    // while the code moves on. Example: a mailbox that takes 10 seconds gets about
                    // five progress reports.
                    do
                    {
                        Thread.Sleep(2000);
                        CalculateOffice365BackupProgress(appUserName, sw, iBackedupFilesCount, iTotalFilesCount, progressType);
                        sOperationStatus = string.Empty;
                        objUtil.ReadUTF8file(strLocalPath, termfile, ref sOperationStatus, -1);
                        if (sOperationStatus.Trim() == "3")
                        {
                            objUtil.Write_Trace("Office365 backup cancelled by user.");
                            break;
                        }
                    } while (o365BkpThread.IsAlive);

                    // The counters move after every mailbox, whether it succeeded, failed or was
                    // cancelled.
                    Thread.Sleep(500);
                    iTotalFilesCount--;
                    iBackedupFilesCount++;

                    // Success needs both a true result from the worker and the .ofl file on disk;
                    // if either is missing, the failure is logged and Success is set to false.
                    if (bsuccess && File.Exists(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\" + sFileName))
                    {
                        objUtil.Write_Trace("Completed Office 365 backup of Mailbox: " + sMailBox + " File Name: " + backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\" + sFileName);
                        objUtil.Write_Log(sLogFile, "Completed Microsoft 365 backup of Mailbox: " + sMailBox + " File Name: " + backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\" + sFileName + "\n", (int)IDComponent.TCP.LogType.Success);
                        objUtil.WriteUserProfile(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\", "backup.ini", "Backup", "Success", "true");
                    }
                    else
                    {
                        // Reads failure text from office365Error.txt in the common folder; text
                        // containing (401), (403) or (404) is replaced with a fixed message, any
                        // other text gets a "Reason:" prefix, and an absent or empty file adds
                        // nothing.
                        string err = string.Empty;
                        if (File.Exists(strLocalPath + IBCOMMON + "\\office365Error.txt"))
                        {
                            err = File.ReadAllText(strLocalPath + IBCOMMON + "\\office365Error.txt");
                        }

                        if (!string.IsNullOrEmpty(err))
                        {
                            if (err.Contains("(401)"))
                            {
                                err = "\nReason: The remote server returned an error: (401) Unauthorized.";
                            }
                            else if (err.Contains("(403)"))
                            {
                                err = "\nReason: The remote server returned an error: (403) Forbidden.";
                            }
                            else if (err.Contains("(404)"))
                            {
                                err = "\nReason: The remote server returned an error: (404) Not Found.";
                            }
                            else
                            {
                                err = "\nReason: " + err;
                            }
                        }

                        objUtil.Write_Trace("Office 365 Backup failed for - Mailbox: " + sMailBox + " File Name: " + backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\" + sFileName);
                        objUtil.Write_Log(sLogFile, "Microsoft 365 Backup failed for - Mailbox: " + sMailBox + " sBackupPath: " + backuppath + " " + err + "\n", (int)IDComponent.TCP.LogType.Err);
                        objUtil.WriteUserProfile(backuppath + "\\" + sDomainName + "\\" + sMailboxDir + "\\", "backup.ini", "Backup", "Success", "false");
                    }

                    // Checked again after each mailbox so a cancel takes effect before the next
                    // one starts; only here is isCanceled set, and it decides both the status
                    // written and the return value.
                    objUtil.ReadUTF8file(strLocalPath, termfile, ref sOperationStatus, -1);
                    if (sOperationStatus.Trim() == "3")
                    {
                        isCanceled = true;
                        break;
                    }
                }

    #endregion

                Thread.Sleep(500);
                // Formats only the Hours, Minutes and Seconds parts, so whole days are dropped: 1
                // day, 2 h, 3 min and 4 s is written as "02:03:04".
                string scanDuration = string.Format("{0:00}:{1:00}:{2:00}", sw.Elapsed.Hours, sw.Elapsed.Minutes, sw.Elapsed.Seconds);
                objUtil.WriteUserServerProfile("DISKIMAGETIMEELAPSED", scanDuration, appUserName);

                // strAdmStatus in the common folder gets "3" after a cancel and "1" otherwise,
                // written in UTF-16.
                if (isCanceled)
                {
                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "3", System.Text.Encoding.Unicode);
                }
                else
                {
                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "1", System.Text.Encoding.Unicode);
                }

                return isCanceled;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in StartOffice365Backup: " + ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Called every poll with the mailboxes done and the mailboxes still left. Reads
        /// Office365Progress.txt as two comma-separated integers; a missing or empty file, or
        /// values that do not parse, return without sending. Otherwise it builds one item element
        /// with percent, elapsed and estimated time and the counts, sends it over TCP and writes it
        /// to Office365Progress_ui.txt. Every exception is traced and swallowed.
        /// </summary>
        private void CalculateOffice365BackupProgress(string appUserName, Stopwatch swStopWatch, int backedupMailBoxes, int totalMailBoxes, ProgressType progressType)
        {
            try
            {

                string backedUpInfo = string.Empty;
                TimeSpan swElapsTimeSpan = TimeSpan.Zero;
                TimeSpan swEstimTimeSpan = TimeSpan.Zero;
                string strFileBasedData = string.Empty;

                OpType ot = OpType.Office365Backup;
                try
                {
                    string currentFilesCountFile = strLocalPath + IBCOMMON + "\\Office365Progress.txt";
                    if (File.Exists(currentFilesCountFile))
                    {
                        using (StreamReader srDBBackupFilesCount = new StreamReader(currentFilesCountFile))
                        {
                            backedUpInfo = srDBBackupFilesCount.ReadToEnd().Trim();
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
                }

                if (string.IsNullOrEmpty(backedUpInfo))
                {
                    objUtil.Write_Trace("AdvMonitor.CalculateOffice365BackupProgress backedUpInfo is empty.");
                    return;
                }

                try
                {

                    // A file with only one field makes infoparts[1] throw; the inner catch traces
                    // it and nothing is sent.
                    string[] infoparts = backedUpInfo.Split(',');


                    int localPercent = 0;

                    int port;
                    int completedbackedupMailBoxes;
                    bool does_Port_Contain_Int = int.TryParse(infoparts[0], out port);
                    bool does_completedMailBoxcount_Contain_Int = int.TryParse(infoparts[1], out completedbackedupMailBoxes);

                    // The first field, named port, and the second go to CalculateBackupProgress
                    // together with the count of mailboxes still left, not the original total.
                    if (does_Port_Contain_Int && does_completedMailBoxcount_Contain_Int)
                        localPercent = CalculateBackupProgress(port, completedbackedupMailBoxes, totalMailBoxes);
                    else
                    {
                        objUtil.Write_Trace("Error in parsing the data from progress file - CalculateOffice365BackupProgress:");
                        return;

                    }
                    

                    swElapsTimeSpan = swStopWatch.Elapsed;
                    string elapsedTime = string.Format("{0:00}:{1:00}:{2:00}", swElapsTimeSpan.Hours, swElapsTimeSpan.Minutes, swElapsTimeSpan.Seconds);
                    // The estimate comes from CalculateEstimatedTimeVMwareBkp using the percent
                    // and the elapsed time, and its result is read as seconds; like the elapsed
                    // time, only hours, minutes and seconds are shown.
                    swEstimTimeSpan = TimeSpan.FromSeconds(Convert.ToDouble(CalculateEstimatedTimeVMwareBkp(localPercent, swElapsTimeSpan)));
                    string estimTime = string.Format("{0:00}:{1:00}:{2:00}", swEstimTimeSpan.Hours, swEstimTimeSpan.Minutes, swEstimTimeSpan.Seconds);

                    // The remainingfiles attribute carries the totalMailBoxes argument, which at
                    // the call site is the count still to do.
                    strFileBasedData = "<item " +
                                       "desc=\"" + "Office365 backup" + "\" " +
                                       "fname=\"" + "NoName" + "\" " +
                                       "totpers=\"" + localPercent + "\" " +
                                       "telapse=\"" + elapsedTime + "\" " +
                                       "tleft=\"" + estimTime + "\"" +
                                       "completedfiles=\"" + Convert.ToString(backedupMailBoxes) + "\" " +
                                       "remainingfiles=\"" + Convert.ToString(totalMailBoxes) + "\"" +
                                       "/>";

                    // The message body is the integer value of progressType, then "::", then the
                    // element text; the same element text is also written to the UI file.
                    TCPIP.Instance.SendMessage(new ProgressResponse("", ((int)progressType) + "::" + strFileBasedData, ot, appUserName, ""));
                    File.WriteAllText(strLocalPath + IBCOMMON + "\\Office365Progress_ui.txt", strFileBasedData);

                }
                catch (Exception ex)
                {
                    objUtil.Write_Trace("Error in AdvMonitor.StartOffice365Backup - CalculateOffice365BackupProgress: " + ex.ToString());
                }

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in AdvMonitor.StartOffice365Backup - CalculateOffice365BackupProgress: " + ex.ToString());
            }
        }
        /// <summary>
        /// Returns remFileCount / (totalFileCount × totalMailBoxes) × 100, rounded by
        /// Convert.ToInt32 half to even. Example: 30, 20 and 3 give 30 / 60 × 100 = 50; 5, 4 and 2
        /// give 62.5, which becomes 62. A zero product makes the float result infinite or NaN,
        /// Convert.ToInt32 throws OverflowException, and 0 is returned.
        /// </summary>
        private int CalculateBackupProgress(int remFileCount, int totalFileCount, int totalMailBoxes)
        {
            try
            {
                int percentComplete = Convert.ToInt32(((float)(remFileCount) / (float)(totalFileCount * totalMailBoxes)) * 100);
                return percentComplete;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in AdvMonitor.CalculateBackupProgress: " + ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Lists the WMI Index of every Win32_DiskDrive whose MediaType equals "Fixed hard disk
        /// media" ignoring case, without the logical-disk check or the InternalDiskInfo update done
        /// by GetDiskInformation; on an exception the indexes found so far are returned.
        /// </summary>
        public List<string> GetDiskInformation_old()
        {
            List<string> internalDiskList = new List<string>();
            try
            {
                objUtil.Write_Trace("Entered into AdvMonitor.GetDiskInformation(): ");

                var disk = new ManagementObjectSearcher("SELECT Name, DeviceId, Size, Index, Model, MediaType FROM Win32_DiskDrive");

                foreach (ManagementBaseObject o in disk.Get())
                {
                    string index = Convert.ToString(o["Index"]);
                    string mediatype = Convert.ToString(o["MediaType"]);
                    string fixedhardDisk = "Fixed hard disk media";
                    if (mediatype.ToLower() == fixedhardDisk.ToLower())
                    {
                        internalDiskList.Add(index);
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in AdvMonitor.GetDiskInformation(): " + ex.ToString());
            }
            return internalDiskList;
        }


        /// <summary>
        /// Returns the major.minor OS version as a double and appends one OsInfo element per
        /// Win32_OperatingSystem object to diskXmlelement; the elements are created from report but
        /// only added to the list. Parsing uses the invariant culture, so the dot is the decimal
        /// separator in any locale. A null numeric or boolean property makes its cast throw, which
        /// is traced, and the version already parsed is returned.
        /// </summary>
        public double GetOsVersion(List<XmlElement> diskXmlelement,XmlDocument report)
        {
            double currOsVersion = 0.0;
            try
            {
             
                objUtil.Write_Trace(" enetered GetOsVersion" );
                ManagementObjectSearcher managementObjSearcher = new ManagementObjectSearcher("select * from Win32_OperatingSystem");

                foreach (ManagementObject managementObj in managementObjSearcher.Get())
                {
                    var version = managementObj.Properties["Version"].Value;
                    if (version != null)
                    {
                        string osVersion = version.ToString();
                        objUtil.Write_Trace("AdvMonitor.GetOsVersion: os version is " + osVersion);
                        // get major OS version
                        string adjustedVersion = osVersion.Substring(0, osVersion.LastIndexOf('.'));
                        // Example: "10.0.19045" loses its last part and parses as 10.0; if the
                        // trimmed text does not parse, as with "6.1.7601.1" trimmed to "6.1.7601",
                        // the text is cut at the second dot instead, giving 6.1.
                        try
                        {
                            currOsVersion = Convert.ToDouble(adjustedVersion, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch (Exception conv)
                        {
                            objUtil.Write_Trace("error in converting the os version to double\n " + conv.ToString());
                            int secondTempIndex = osVersion.IndexOf('.', osVersion.IndexOf('.') + 1);
                            adjustedVersion = osVersion.Substring(0, secondTempIndex);
                            currOsVersion = Convert.ToDouble(adjustedVersion, System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                   string buildNumber = (string)managementObj.Properties["BuildNumber"].Value;
                   string bootDevice =(string) managementObj.Properties["BootDevice"].Value;
                   string caption=(string)managementObj.Properties["Caption"].Value;
                   string name=(string)managementObj.Properties["Name"].Value ;
                   string osArchitecture = (string)managementObj.Properties["OSArchitecture"].Value;
                   UInt32 osLanguage = (UInt32)managementObj.Properties["OSLanguage"].Value;
                   UInt32 osProductSuite=(UInt32) managementObj.Properties["OSProductSuite"].Value;
                   UInt16 osType = (UInt16)managementObj.Properties["OSType"].Value;
                   bool portableOperatingSystem = (bool)managementObj.Properties["PortableOperatingSystem"].Value;
                   bool primary = (bool)managementObj.Properties["Primary"].Value;
                   UInt32 productType = (UInt32)managementObj.Properties["ProductType"].Value;
                   string status = (string)managementObj.Properties["Status"].Value;
                   XmlElement xmlOsInfoElement = report.CreateElement("OsInfo");
                   xmlOsInfoElement.SetAttribute("Caption", caption);
                   xmlOsInfoElement.SetAttribute("Version", version.ToString());
                   xmlOsInfoElement.SetAttribute("BuildNumber", buildNumber);
                   xmlOsInfoElement.SetAttribute("OSArchitecture", osArchitecture);
                   xmlOsInfoElement.SetAttribute("OSLanguage", osLanguage.ToString());
                   xmlOsInfoElement.SetAttribute("OSType", osType.ToString());
                   xmlOsInfoElement.SetAttribute("OSProductSuite", osProductSuite.ToString());
                   xmlOsInfoElement.SetAttribute("ProductType", productType.ToString());
                   xmlOsInfoElement.SetAttribute("Primary",primary.ToString());
                   xmlOsInfoElement.SetAttribute("PortableOperatingSystem", portableOperatingSystem.ToString());
                   xmlOsInfoElement.SetAttribute("Status", status);
                   xmlOsInfoElement.SetAttribute("BootDevice", bootDevice);
                   diskXmlelement.Add(xmlOsInfoElement);                   
                }
                objUtil.Write_Trace("  GetOsVersion successfully completed");
            }
            catch (Exception oex)
            {
                objUtil.Write_Trace("error in GetOsVersion" + oex.ToString());
            }

            return currOsVersion;
        }

        /// <summary>
        /// Returns "true" when MSFT_Disk in the Storage namespace reports BootFromDisk for this
        /// disk number, "false" when no row matches, and an empty string for a non-numeric index or
        /// any WMI error. Parsing the index as uint before building the query means the WQL text
        /// only ever gets a number. Get() runs the query a second time to count the results.
        /// </summary>
        public string isbootFromdisk(string diskIndex)
        {
            string temp = string.Empty;
            try
            {
                objUtil.Write_Trace("entered isbootFromdisk ");
                uint diskNumberValue;
                if (!uint.TryParse(diskIndex, out diskNumberValue))
                {
                    objUtil.Write_Trace("error in isbootFromdisk: invalid disk index " + diskIndex);
                    return temp;
                }
                var diskBootTrue = new ManagementObjectSearcher("Root\\Microsoft\\Windows\\Storage", "SELECT * FROM MSFT_Disk WHERE BootFromDisk = TRUE and Number = " + diskNumberValue.ToString());
                
                foreach (ManagementObject g in diskBootTrue.Get())
                {
                    string bootFromDisk = Convert.ToString(g["BootFromDisk"]);
                    string diskNumber = Convert.ToString(g["Number"]);
                    temp = "true";
                }

                if (diskBootTrue.Get().Count == 0)
                {
                    temp = "false";
                }

                objUtil.Write_Trace("isbootFromdisk completed successfully");
            }
            catch (Exception mexp)
            {
                objUtil.Write_Trace("error in isbootFromdisk" + mexp.ToString());
            }
            return temp;
        }

        /// <summary>
        /// Returns true once the disk whose Index equals tempdiskindex has any partition linked to
        /// a Win32_LogicalDisk, following Win32_DiskDriveToDiskPartition and then
        /// Win32_LogicalDiskToPartition. A disk without such partitions, an index that matches no
        /// disk, or a WMI error returns false. The comparison is on strings, so "01" never matches
        /// index 1.
        /// </summary>
        public bool physicaldiskinclude(string tempdiskindex)
        {
            bool included = false;
            try
            {

                ManagementObjectSearcher managementObjSearcher = new ManagementObjectSearcher("select * from Win32_DiskDrive");
                foreach (ManagementObject managementObj in managementObjSearcher.Get())
                {
                    UInt32 index = (UInt32)managementObj.Properties["Index"].Value;

                    if (tempdiskindex == index.ToString())
                    {
                        ManagementObjectSearcher partitionQuery = new ManagementObjectSearcher(
           string.Format("associators of {{{0}}} where AssocClass = Win32_DiskDriveToDiskPartition", managementObj.Path.RelativePath));
                        foreach (ManagementObject partition in partitionQuery.Get())
                        {
                            ManagementObjectSearcher driveQuery = new ManagementObjectSearcher(
                   string.Format("associators of {{{0}}} where AssocClass = Win32_LogicalDiskToPartition", partition.Path.RelativePath));
                            int diskLength = driveQuery.Get().Count;
                            foreach (ManagementBaseObject drive in driveQuery.Get())
                            {
                                ManagementObject o = (ManagementObject)drive;
                                included = true;
                                return included;
                            }
                        }
                    }
                }
            }
            catch (Exception pexp)
            {
                objUtil.Write_Trace("error in  physicaldiskinclude " + pexp.ToString());
            }

            return included;
        }

        /// <summary>
        /// Builds the list of fixed disks that have at least one logical disk. For each one it
        /// stores in InternalDiskInfo, keyed by the index, a DiskInfo holding the index, the boot
        /// flag from isbootFromdisk ("true", "false" or empty), the size and the BytesPerSector
        /// text. On an exception the indexes added so far are returned.
        /// </summary>
        public List<string> GetDiskInformation()
        {
            List<string> internalDiskList = new List<string>();
            try
            {
                objUtil.Write_Trace("entered GetDiskInformation to get the internal disks list ");

                var disk = new ManagementObjectSearcher("Select * FROM Win32_DiskDrive");

                foreach (ManagementBaseObject o in disk.Get())
                {
                       string index = Convert.ToString(o["Index"]);
                       string mediatype = Convert.ToString(o["MediaType"]);
                       string size = Convert.ToString(o["Size"]);
                       string bytesPerSector = Convert.ToString(o["BytesPerSector"]);
                       string fixedhardDisk = "Fixed hard disk media";
                    
                        // The && short-circuits, so the extra WMI association queries in
                        // physicaldiskinclude run only for disks whose media type is already
                        // fixed.
                        if (mediatype.ToLower() == fixedhardDisk.ToLower() && physicaldiskinclude(index))
                       {
                           string  bootFromDisk = string.Empty;
                           bootFromDisk = isbootFromdisk(index);

                           DiskInfo entry = new DiskInfo();
                           entry.index = index;
                           entry.bootFromdisk = bootFromDisk;
                           entry.size = size;
                           entry.physicalSectorSize = bytesPerSector;
                           internalDiskList.Add(index);
                           InternalDiskInfo.Add(index, entry);
                      }
                  }

                objUtil.Write_Trace("GetDiskInformation completed successfully ");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("error in GetDiskInformation" + ex.ToString());
            }
            return internalDiskList;
        }
    }
}
