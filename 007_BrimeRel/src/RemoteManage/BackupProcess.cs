/*
 * Turns a remote backup request into a backup command string and passes it to the running
 * application over TCP. The constructor reads resource values: ini file names, the drive key, the
 * common folder and file names. Every path built later depends on them. StartBackup checks the
 * username and takes the backup set name from the request. It then resolves the destination,
 * credentials, term files and temp paths into a StructParams. It renders that with CommandBuilder
 * and sends it on a new thread. GetPortablePath supplies the drive root for express and local
 * sets, through the profile-specific objUtil that StartBackup puts in place before calling it.
 */
using IDComponent;
using IDComponent.AppResource;
using IDComponent.Utility;
using RemoteManagement.RemoteManageUtil;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace BrimeRel.RemoteManage
{
    class BackupProcess
    {
        /// <summary>
        /// Created in the constructor without a profile, then replaced in StartBackup with one
        /// built from the request's ProfileName.
        /// </summary>
        private Util objUtil = null;
        string APPPATH = string.Empty;
        string EXEPATH = string.Empty;
        string IBWINSERVERINI = string.Empty;
        string IBWINIDRIVEINI = string.Empty;
        string ELMERAIDRIVE = string.Empty;
        string IBCOMMON = string.Empty;
        string OPENFILEPATH = string.Empty;
        string APPID = string.Empty;
        string BACKUP_LOCATION = string.Empty;

        public BackupProcess(string apppath, string exepath)
        {
            APPPATH = apppath;
            EXEPATH = exepath;
            objUtil = new Util(apppath, exepath);
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            OPENFILEPATH = ResourceDictionary.Resources.GetResource("openfilepath");
            APPID = ResourceDictionary.Resources.GetResource("Id");
            BACKUP_LOCATION = ResourceDictionary.Resources.GetResource("BackupLocation");
        }

        /// <summary>
        /// Any exception up to the dispatch is caught and only logged, and then no command is sent.
        /// With isWebSock the whole Data string is the set name; otherwise the name is taken from
        /// the first line of Data.
        /// </summary>
        public void StartBackup(RemoteManageUtil.WebManageDataDetails requestdetails, bool isWebSock = false)
        {
            GlobalType.StructParams structParam = new GlobalType.StructParams();
            string strEncryptescapeValue = string.Empty, strEncryptionKey = string.Empty, sBksetName_tmp = string.Empty, enginecount = string.Empty, strJbLst = string.Empty;

            try
            {
                // The username is joined straight into paths such as APPPATH + IBCOMMON + "\\" +
                // Username, so a name that cannot be a folder name ends the call silently.
                if (!IsPlainFolderName(requestdetails.Username))
                    return;

                string strFilterData = requestdetails.Data;
                // Splitting on both CR and LF isolates the first line whatever the line ending. A
                // null Data throws here and is caught below.
                string firstLine = strFilterData.Split(new[] { '\r', '\n' }).FirstOrDefault();

                if (isWebSock)
                    sBksetName_tmp = requestdetails.Data;
                else
                    sBksetName_tmp = Util.GetAttributeValue("backupsetname=\"", firstLine);

                structParam.sUsername = requestdetails.Username;

                // For dedup users, express sets use the device's ServerRoot and all other sets its
                // DeviceID. The value is appended to the destination only in the express/local
                // branch.
                structParam.IsDedupServer = UtilDedup.Instance.IsDedupServerUser(requestdetails.Username);
                if (structParam.IsDedupServer)
                {
                    if (sBksetName_tmp.ToLowerInvariant().StartsWith("expressbackupset_"))
                        structParam.deviceId = objUtil.GetDeviceInfo(requestdetails.Username).ServerRoot;
                    else
                        structParam.deviceId = objUtil.GetDeviceInfo(requestdetails.Username).DeviceID;
                }

                // From here on every objUtil call, including those inside GetPortablePath, uses
                // this profile-bound instance.
                objUtil = new Util(APPPATH, EXEPATH, requestdetails.ProfileName);

                // If a backup for this user is already running as CDP_UNDERWAY, "3" is written to
                // the schedule term file and abort reason "36" is recorded. Execution then
                // continues and still starts this backup.
                if (Util.IsBackupRunning(requestdetails.Username))
                {
                    string strbackupType = string.Empty;
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "backuptype", ref strbackupType);
                    if (strbackupType == "CDP_UNDERWAY")
                    {
                        string sScheduleTermFile = ResourceDictionary.Resources.GetResource("scheduletermfile");
                        objUtil.WriteintoUTF8file(APPPATH, sScheduleTermFile, "3", true);
                        objUtil.WriteAbortReason("schbackup", "36");
                    }
                }
                // GET THE CMPID
                string dest_cmp_id = objUtil.GetCompName(structParam.sUsername);

                // BUILD THE DESTINATION PATH
                string bkpDestination = objUtil.BuildBackupDestination(structParam.sUsername, false, ref enginecount, dest_cmp_id, "");
                
                // Default cloud destination. The express/local branch and the no-mirror case below
                // overwrite it.
                structParam.sDestination = bkpDestination;
                
                // These credentials serve cloud sets; express and local sets replace both with
                // values decrypted from per-user files.
                objUtil.ReadEvsEncPswdPvtKey(requestdetails.Username, false, ref strEncryptescapeValue, ref strEncryptionKey);
                
                structParam.sBksetName = sBksetName_tmp;
                structParam.sPassword = strEncryptescapeValue;
                structParam.sPvtKey = strEncryptionKey;
                structParam.sProfileUser = requestdetails.ProfileName;

                structParam.sOpType = "Backup";
                structParam.OpName = "backup";
                structParam.sArgsFile = "BackupArgs.txt";
                structParam.sOutputFile = "OutputFile_Backup.txt";
                structParam.sErrorFile = "ErrorFile_Backup.txt";
                structParam.sPortNum = "443";
                structParam.bProxy = objUtil.GetProxyStatus();
                structParam.bRsync = false;

                // Written to the shared ini under IBCOMMON, not the per-user folder.
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "BKPSUMMARYMSG", "1");

                // With an empty set name this whole block is skipped, so bMultiEngine, the term
                // and bandwidth file names, nRetryCnt and the temp path keep their defaults.
                if (!string.IsNullOrEmpty(sBksetName_tmp))
                {
                    string isMultiEngine = string.Empty;
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MULTIENGINE", ref isMultiEngine);
                    // A missing MULTIENGINE value counts as enabled; only a non-empty value other
                    // than "1" turns it off.
                    structParam.bMultiEngine = string.IsNullOrEmpty(isMultiEngine) || isMultiEngine == "1";
                    if (sBksetName_tmp.ToLowerInvariant().StartsWith("expressbackupset_") || sBksetName_tmp.ToLowerInvariant().StartsWith("localbackupset_"))
                    {
                        // Password comes from "<username>.txt" and the private key from the
                        // PvtKeyFile resource file, both decrypted before use.
                        objUtil.Read_File(APPPATH + IBCOMMON + "\\" + requestdetails.Username.Trim() + "\\", requestdetails.Username.Trim() + ".txt", ref structParam.sPassword);
                        structParam.sPassword = Util.DecryptPwd(structParam.sPassword);
                        string sPvtKeyFile = ResourceDictionary.Resources.GetResource("PvtKeyFile");
                        objUtil.Read_File(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", sPvtKeyFile, ref structParam.sPvtKey);
                        structParam.sPvtKey = Util.DecryptPwd(structParam.sPvtKey);
                        // The prefixes are exclusive, so exactly one of these two flags is true in
                        // this branch.
                        structParam.bIsLocalBackup = sBksetName_tmp.ToLowerInvariant().StartsWith("expressbackupset_");
                        structParam.bIsWimlibBackup = sBksetName_tmp.ToLowerInvariant().StartsWith("localbackupset_");
                        structParam.sCLUCloseFile = "Localbackup_term_" + structParam.sUsername + ".txt";
                        structParam.sBWFile = "LocalBackup_BW_" + structParam.sUsername + ".txt";
                        structParam.nRetryCnt = 26;
                        structParam.sCLUTempPath = requestdetails.ProfileName + "\\LocalBackupTemp";
                        structParam.sPortablePath = GetPortablePath(sBksetName_tmp) + requestdetails.Username + "\\";
                        // Example: drive path "\E\" gives "E:\ElmeRaLocal\". For set
                        // "localbackupset_1", user "bob" and a bkpDestination of "/d1/", the
                        // result is "E:\ElmeRaLocal\Local\bob/d1/", then
                        // "E:\ElmeRaLocal\Local\bob\d1\" after the slash replace. If
                        // GetPortablePath fails it returns "", and the path starts at the
                        // username.
                        structParam.sDestination = GetPortablePath(sBksetName_tmp) + (sBksetName_tmp.ToLowerInvariant().StartsWith("localbackupset_") ? "Local\\" : "") + requestdetails.Username + bkpDestination;
                        structParam.sDestination = structParam.sDestination.Replace("/", "\\");
                        if(structParam.IsDedupServer)
                            structParam.sDestination = structParam.sDestination+ structParam.deviceId + "\\"; 
                    }
                    else
                    {
                        structParam.bIsLocalBackup = false;
                        structParam.sCLUCloseFile = "backup_term_" + requestdetails.Username + ".txt";
                        structParam.sBWFile = "Backup_BW_" + requestdetails.Username + ".txt";
                        structParam.nRetryCnt = 20;
                        structParam.sCLUTempPath = requestdetails.ProfileName + "\\BackupTemp";
                        // Only when the resource Id is "4" is the per-user MIRROR setting read. A
                        // value of "0" switches the destination to the path stored in the
                        // BACKUP_LOCATION file. Any other value, including empty, keeps the cloud
                        // destination.
                        if (APPID == "4")
                        {
                            string mirror_bkp = string.Empty;
                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MIRROR", ref mirror_bkp);

                            if (mirror_bkp.Trim() == "0")
                            {
                                structParam.bNoMirrorTrf = true;
                                string sNoMirrorPath = string.Empty;
                                objUtil.Read_File(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", BACKUP_LOCATION, ref sNoMirrorPath);
                                structParam.sNoMirrorPath = sNoMirrorPath;
                                structParam.sDestination = sNoMirrorPath;
                            }
                            else
                            {
                                structParam.bNoMirrorTrf = false;
                            }
                        }
                        else
                            structParam.bNoMirrorTrf = false;
                    }
                }

                // Both term files are set to "0" whichever kind of set was chosen.
                objUtil.WriteintoUTF8file(APPPATH, "Localbackup_term_" + requestdetails.Username + ".txt", "0", true);
                objUtil.WriteintoUTF8file(APPPATH, "backup_term_" + requestdetails.Username + ".txt", "0", true);

                string VSS_TEMP_PATH = string.Empty;
                // The first line of the openfilepath file gives the VSS temp folder; when it is
                // empty, APPPATH is used instead.
                objUtil.Read_File_Line(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", OPENFILEPATH, ref VSS_TEMP_PATH);
                if (!string.IsNullOrEmpty(VSS_TEMP_PATH))
                {
                    structParam.sVSSTemp = VSS_TEMP_PATH;
                }
                else
                {
                    structParam.sVSSTemp = APPPATH;
                }

                // Creates the timestamp file and returns its name through strJbLst; that name
                // becomes the session file.
                Util.CreateTimeStampFile(ref strJbLst);

                structParam.sSessionFile = strJbLst;             
                structParam.sSourcePath = "/";
                structParam.sAppDataPath = APPPATH;
                structParam.sExePath = EXEPATH;
                // short.Parse throws if the Id resource cannot be read as a 16-bit number; the
                // catch then logs it and nothing is sent.
                structParam.nAppID = short.Parse(Util.ConvertToType("int16", ResourceDictionary.Resources.GetResource("Id")));
                // The backup set file sits in the user's folder under IBCOMMON, named by
                // GetBackupsetFilename plus ".txt".
                structParam.sBksetFile = APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\" + objUtil.GetBackupsetFilename(sBksetName_tmp, requestdetails.Username, false) + ".txt";
                structParam.sCuttoffTime = "";
                structParam.sRestoreVersion = "0";
                structParam.org_loc_restore = false;
                var BackupCmd = new CommandBuilder(structParam);
                string input = BackupCmd.ToString();
                // Sending on a separate thread lets StartBackup return without waiting. An
                // exception thrown inside the thread is not caught by the surrounding try.
                new Thread(() =>
                {
                    TCPIP.Instance.ProcessApplicationCommands(requestdetails.ProfileName, new TCP.ApplicationCommand("MAINUI", TCP.ApplicationCommands.StartBackup, input, Process.GetCurrentProcess().Id, structParam.sBksetName));
                }).Start();
            }
            catch (System.Exception ex)
            {
                RemoteLog.Write_Trace("Error in BackupProcess.StartBackup: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns false for null or empty names, any character invalid in a file name, or a name
        /// made only of dots and spaces. For example, ".." trims to "" and fails, while "bob."
        /// trims to "bob" and passes.
        /// </summary>
        private static bool IsPlainFolderName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return false;
            return name.Trim().TrimEnd('.', ' ').Length > 0;
        }

        /// <summary>
        /// Reads the drive root and name/type from the shared ini. It uses the Local* keys when the
        /// name contains "localbackupset_" in any case, and the Portable* keys otherwise. Returns
        /// "" on any exception.
        /// </summary>
        private string GetPortablePath(string backupsetName)
        {
            string portableNameAndType = string.Empty;
            string strrootvalue = string.Empty;
            string VaultPath = string.Empty;

            try
            {
                if (backupsetName.ToLowerInvariant().Contains("localbackupset_"))
                {
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LocalPortableDrive", ref strrootvalue);
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LocalPortableNameAndType", ref portableNameAndType);
                }
                else
                {
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref strrootvalue);
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableNameAndType", ref portableNameAndType);
                }
                
                // Combines the stored root and name/type into a DriveDetails whose Path and
                // DriveConnectionType decide the vault path below.
                DriveDetails portablecurrentDrive = DriveDetails.ParseDriveString(strrootvalue, portableNameAndType);
                // Logic used to create the portable drive path for the local backup
                string strWinDriveSPPath = string.Empty;

                // The folder name depends on ELMERAIDRIVE, compared without regard to case.
                if (ELMERAIDRIVE.ToLowerInvariant() == "brivedor")
                    strWinDriveSPPath = "BriveDorLocal";
                else
                    strWinDriveSPPath = "ElmeRaLocal";

                // Surrounding backslashes are trimmed off the drive path before ":" is added. For
                // example, a path of "\E\" becomes "E:\ElmeRaLocal\".
                if (portablecurrentDrive.DriveConnectionType == DriveConnectionType.Network)
                    VaultPath = $@"{portablecurrentDrive.Path.Trim('\\')}:\{strWinDriveSPPath}\";
                else
                    VaultPath = $"{portablecurrentDrive.Path.Trim('\\')}:\\{strWinDriveSPPath}\\";
                return VaultPath;
            }
            catch (System.Exception ex)
            {
                // Callers then build destinations with no drive prefix, since "" is concatenated
                // as is.
                return "";
            }
        }
    }
}
