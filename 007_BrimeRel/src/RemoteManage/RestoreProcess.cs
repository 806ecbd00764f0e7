/*
 * Handles remote-management restore requests that arrive in one of two forms: as attribute-style
 * text that carries a cmd value, or as JSON channel requests. Both entry points dispatch on the
 * command. They read or update the stored restore destination, prepare a restore set and launch
 * it, write stop marker files chosen by a stop type, or return the saved online and local restore
 * sets. ParseRestoresetData does the heavy work: it writes the set file and destination, fills a
 * GlobalType.StructParams, resets the user's restore term file, and hands the built command to
 * TCPIP on a new thread. All files live under APPPATH + IBCOMMON, with one subfolder per user.
 */
using IDComponent;
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BrimeRel.RemoteManage
{
    class RestoreProcess
    {
        #region "DataMembers"
        /// <summary>
        /// Built in the constructor from the same application and executable paths; every file read
        /// and write in this class goes through it.
        /// </summary>
        private IDComponent.Utility.Util objUtil;
        private string APPPATH = string.Empty;
        private string EXEPATH = string.Empty;
        /// <summary>
        /// Resource value appended to APPPATH to form the common folder, e.g. APPPATH + IBCOMMON +
        /// "\\" + username + "\\" for per-user restore set files.
        /// </summary>
        private string IBCOMMON = string.Empty;
        /// <summary>
        /// Resource name of the private key file; only the local-restore branch of
        /// ParseRestoresetData reads it.
        /// </summary>
        private string PVT_KEY = string.Empty;
        #endregion

        #region "Constructor"
        /// <summary>
        /// Resource lookups happen once here and are stored in fields, so an instance keeps the
        /// values it saw at construction.
        /// </summary>
        public RestoreProcess(string apppath, string exepath)
        {
            this.APPPATH = apppath;
            this.EXEPATH = exepath;
            this.IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            this.PVT_KEY = ResourceDictionary.Resources.GetResource("PvtKeyFile");
            objUtil = new IDComponent.Utility.Util(apppath, exepath);
        }
        #endregion

        #region "Process Restore Request"
        /// <summary>
        /// Text-protocol entry point: reads the cmd attribute from requestdetails.request, performs
        /// the action and returns the reply markup. It returns an empty string when there is no
        /// cmd, the cmd is unknown, or any step throws. IsWebsock is only passed through to
        /// ParseRestoresetData.
        /// </summary>
        public string ProcessRestoreRequest(RemoteManagement.RemoteManageUtil.WebsockRequest requestdetails, bool IsWebsock)
        {
            string sChannelContent = string.Empty;
            string action = string.Empty;

            #region "Extract attribute cmd from request command"
            try
            {
                action = IDComponent.Utility.Util.GetAttributeValue("cmd=\"", requestdetails.request);

                // No cmd attribute means nothing is done and the empty reply is returned.
                if (!string.IsNullOrEmpty(action))
                {
                    string path = string.Empty;

                    // Lower-cased with the invariant culture, so "GetPath" and "getpath" take the
                    // same branch.
                    switch (action.ToLowerInvariant())
                    {
                        #region "getPath: Get restore destination profile"
                        case "getpath":
                            // The destination is kept in RestoreDestination.txt in the common
                            // folder; if nothing is read, path stays empty and the reply carries
                            // path="".
                            objUtil.Read_File(APPPATH + IBCOMMON + "\\", "RestoreDestination.txt", ref path);
                            sChannelContent = "<item cmd=\"setpath\" path=\"" + path + "\"/>";
                            break;
                        #endregion

                        #region "setPath: Set and update restore destination profile and start the restore engine"
                        case "setpath":
                            path = IDComponent.Utility.Util.GetAttributeValue("path=\"", requestdetails.request);

                            // An empty path leaves the stored destination unchanged, but the ok
                            // reply and the TCPIP command are still sent.
                            if (!string.IsNullOrEmpty(path))
                            {
                                objUtil.WriteFile(APPPATH + IBCOMMON + "\\", "RestoreDestination.txt", path, Encoding.Unicode);
                            }

                            sChannelContent = "<item cmd=\"ok\"/>";

                            // setpath sends this command with false as the third argument, while
                            // the restore branches send true.
                            TCPIP.Instance.SendMessage(new RemoteManageRestoreCommand(requestdetails.username, requestdetails.profilename, false, "restorecmd") { ProfileName = requestdetails.profilename, IsProfileSpecific = true });
                            break;
                        #endregion

                        #region "Restore and LRestore: Prepare the restore set given by the client and notifies IDPWR with those details for Restore Start"
                        case "restore":
                        case "lrestore":
                            var requestCopy = requestdetails;

                            // ParseRestoresetData logs and rethrows on failure, so the catch below
                            // takes the exception before the ok reply and the TCPIP command; the
                            // caller then gets an empty string.
                            ParseRestoresetData(requestCopy, (action.ToLowerInvariant()=="lrestore"), IsWebsock);
                            sChannelContent = "<item cmd=\"ok\"/>";

                            // notifies IDPWR engine for restore start
                            TCPIP.Instance.SendMessage(new RemoteManageRestoreCommand(requestdetails.username, requestdetails.profilename, true, "restorecmd") { ProfileName = requestdetails.profilename, IsProfileSpecific = true });
                            break;
                       #endregion

                        #region "Stop: Prepare the term file for Restore Termination"
                        case "stop":
                            // Resource lookups for the file names used by the two schedule stop
                            // types; they are fetched even when the stop type does not need them.
                            string scheduleterm = ResourceDictionary.Resources.GetResource("scheduletermfile");
                            string schedulerestoreterm = ResourceDictionary.Resources.GetResource("schedulerestoretermfile");
                            // prgtype picks which term files get "3": 1 writes the two per-user
                            // backup term files, 2 the schedule term file, 3 the per-user restore
                            // term file, 4 the schedule restore term file.
                            string stoptype = IDComponent.Utility.Util.GetAttributeValue("prgtype=\"", requestdetails.request);
                            var username = requestdetails.username;

                            // Any other prgtype, including a missing one, writes nothing, yet the
                            // reply is still ok.
                            switch (stoptype)
                            {
                                //Local Restore
                                case "1":
                                    objUtil.WriteintoUTF8file(APPPATH, "Localbackup_term_" + username + ".txt", "3", true);
                                    objUtil.WriteintoUTF8file(APPPATH, "backup_term_" + username + ".txt", "3", true);
                                    break;

                                //Schedule Restore
                                case "2": 
                                    objUtil.WriteintoUTF8file(APPPATH, scheduleterm, "3", true); 
                                    break;
                                
                                //Restore
                                case "3": 
                                    // This is the same file that ParseRestoresetData names as
                                    // sCLUCloseFile and sets to "0" before each launch.
                                    objUtil.WriteintoUTF8file(APPPATH, "restore_term_" + username + ".txt", "3", true);
                                     break;
                                
                                //Schedule Local Restore
                                case "4": 
                                    objUtil.WriteintoUTF8file(APPPATH, schedulerestoreterm, "3", true); 
                                    break;

                                default: break;

                            }

                            sChannelContent = "<item cmd=\"ok\"/>";
                            break;
                        #endregion

                        #region "getrestoreset: Gets contents of restoreset files from user directory and return as strings"
                        // Returns two item elements, online then local, each holding that restore
                        // set's paths without their trailing size field.
                        case "getrestoreset": sChannelContent = GetRestoreSetContent(requestdetails.username);
                            break;
                        #endregion

                        default: break;

                    }

                }
            }
            catch (Exception ex)
            { }
            #endregion

            // Reached with an empty string after any caught exception or an unmatched command.
            return sChannelContent;
        }
        #endregion

        #region "ProcessJsonRestoreRequest: Handle JSON based Request Process"
        /// <summary>
        /// JSON entry point: it dispatches on requestdetails.channeltype instead of a cmd
        /// attribute, and parameters come from JObjectContent. It returns a JObject for getpath,
        /// the string "success" for setpath, restore, lrestore and stop, and a JToken array for
        /// getrestoreset. It returns null when the channel is unmatched or something throws.
        /// </summary>
        public object ProcessJsonRestoreRequest(RemoteManagement.RemoteManageUtil.WebsockRequest requestdetails)
        {
            object retObject = null;
            IDictionary<string, string> inputParams = new Dictionary<string, string>();
            try
            {
                switch (requestdetails.channeltype)
                {
                    case RemoteManagement.RemoteManageUtil.ChannelType.getpath:
                        #region "GETPATH: Get restore destination profile"
                        string path = string.Empty;
                        objUtil.Read_File(APPPATH + IBCOMMON + "\\", "RestoreDestination.txt", ref path);
                        // The one-entry dictionary becomes a JSON object such as {"path":
                        // "D:\\Restore"}.
                        inputParams.Add("path", path);
                        retObject = JObject.FromObject(inputParams);
                        #endregion
                        break;
                        
                    case RemoteManagement.RemoteManageUtil.ChannelType.setpath:
                        #region "SETPATH: Set and update restore destination profile and start the restore engine"
                        inputParams = RemoteManagement.RemoteManageUtil.RemoteUtil.ConvertFromJObject(requestdetails.JObjectContent);
                        path = inputParams["path"];

                        // As in the text form, an empty path keeps the stored destination, but
                        // "success" and the TCPIP command still go out.
                        if (!string.IsNullOrEmpty(path))
                        {
                            objUtil.WriteFile(APPPATH + IBCOMMON + "\\", "RestoreDestination.txt", path, Encoding.Unicode);
                        }

                        retObject = "success";

                        TCPIP.Instance.SendMessage(new RemoteManageRestoreCommand(requestdetails.username, requestdetails.profilename, false, "restorecmd") { ProfileName = requestdetails.profilename, IsProfileSpecific = true });
                        #endregion
                        break;

                    case RemoteManagement.RemoteManageUtil.ChannelType.restore:
                    case RemoteManagement.RemoteManageUtil.ChannelType.lrestore:
                        #region "RESTORE/LRESTORE: Prepare the restore set given by the client and notifies IDPWR with those details for Restore Start"
                        // Always passes true for IsWebSock, so ParseRestoresetData reads content,
                        // path and flags from JObjectContent rather than from attributes.
                        ParseRestoresetData(requestdetails, (requestdetails.channeltype == RemoteManagement.RemoteManageUtil.ChannelType.lrestore), true);
                        retObject = "success";

                        // notifies IDPWR engine for restore start
                        TCPIP.Instance.SendMessage(new RemoteManageRestoreCommand(requestdetails.username, requestdetails.profilename, true, "restorecmd") { ProfileName = requestdetails.profilename, IsProfileSpecific = true });
                        #endregion
                        break;

                    case RemoteManagement.RemoteManageUtil.ChannelType.stop:
                        #region "STOP: Prepare the term file for Restore Termination"
                        string scheduleterm = ResourceDictionary.Resources.GetResource("scheduletermfile");
                        string schedulerestoreterm = ResourceDictionary.Resources.GetResource("schedulerestoretermfile");
                        inputParams = RemoteManagement.RemoteManageUtil.RemoteUtil.ConvertFromJObject(requestdetails.JObjectContent);
                        // Uses the same stop codes 1 to 4 as the text form, read from the JSON
                        // "prgtype" field.
                        string stoptype = inputParams["prgtype"];
                        var username = requestdetails.username;

                        switch (stoptype)
                        {
                            //Local Restore
                            case "1":
                                objUtil.WriteintoUTF8file(APPPATH, "Localbackup_term_" + username + ".txt", "3", true);
                                objUtil.WriteintoUTF8file(APPPATH, "backup_term_" + username + ".txt", "3", true);
                                break;

                            //Schedule Restore
                            case "2":
                                objUtil.WriteintoUTF8file(APPPATH, scheduleterm, "3", true);
                                break;

                            //Restore
                            case "3":
                                objUtil.WriteintoUTF8file(APPPATH, "restore_term_" + username + ".txt", "3", true);
                                break;

                            //Schedule Local Restore
                            case "4":
                                objUtil.WriteintoUTF8file(APPPATH, schedulerestoreterm, "3", true);
                                break;

                            default: break;

                        }

                        retObject = "success";
                        #endregion
                        break;

                    case RemoteManagement.RemoteManageUtil.ChannelType.getrestoreset:
                        #region "GETRESTORESET: Gets contents of restoreset files from user directory and return as strings"
                        // Yields a JSON array of two objects, online first, then local.
                        retObject = GetJsonRestoreSetContent(requestdetails.username);
                        #endregion
                        break;
                    
                    default: break;
                }
            }
            catch (Exception ex)
            { }
            return retObject;
        }
        #endregion

        #region "GetRestoreSetContent: Get the restoreset file content as string"
        /// <summary>
        /// Builds two lines, online (RestoresetData.txt) then local (LocalRestoreSet.txt), from the
        /// user's folder. The content attribute holds newline-separated entries. If anything
        /// throws, the text built so far is returned.
        /// </summary>
        private string GetRestoreSetContent(string username)
        {
            string retstring = string.Empty;
            try
            {
                retstring += string.Format("<item type=\"{0}\" content=\"{1}\"/>", "online", GetRestoreitemswithoutFilesize(APPPATH + IBCOMMON + "\\" + username + "\\", "RestoresetData.txt")) + Environment.NewLine;
                retstring += string.Format("<item type=\"{0}\" content=\"{1}\"/>", "local", GetRestoreitemswithoutFilesize(APPPATH + IBCOMMON + "\\" + username + "\\", "LocalRestoreSet.txt"));
            }
            catch { }
            return retstring;
        }

        /// <summary>
        /// JSON counterpart of GetRestoreSetContent, producing
        /// [{"type":"online","content":...},{"type":"local","content":...}]; null is returned if
        /// building it throws.
        /// </summary>
        private JToken GetJsonRestoreSetContent(string username)
        {
            JToken retValue = null;
            try
            {
                List<IDictionary<string, string>> retstring = new List<IDictionary<string, string>>();
                IDictionary<string, string> temp = new Dictionary<string, string>();

                temp.Add("type", "online");
                temp.Add("content", GetRestoreitemswithoutFilesize(APPPATH + IBCOMMON + "\\" + username + "\\", "RestoresetData.txt"));
                retstring.Add(temp);

                IDictionary<string, string> temp1 = new Dictionary<string, string>();
                temp1.Add("type", "local");
                temp1.Add("content", GetRestoreitemswithoutFilesize(APPPATH + IBCOMMON + "\\" + username + "\\", "LocalRestoreSet.txt"));
                retstring.Add(temp1);

                retValue = JArray.FromObject(retstring);
            }
            catch { }
            return retValue;
        }

        /// <summary>
        /// this function will get the restore set items with out file size from the restore set file
        /// </summary>
        /// <param name="path"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private string GetRestoreitemswithoutFilesize(string path, string filename)
        {
            // Each kept entry is appended with a trailing newline, so non-empty output always ends
            // with one.
            string content = string.Empty;
            string sTempContent = string.Empty;
            try
            {
                objUtil.File_ReadLineAll(path, "\\" + filename, false, System.Text.Encoding.Unicode, 0, ref content);

                // Splits on both CR and LF characters and drops empties, so CRLF line ends produce
                // no blank entries.
                List<string> items = content.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

                foreach (string item in items)
                {
                    // Everything from the last colon on is dropped, e.g. "D:\\docs\\a.txt:2048"
                    // becomes "D:\\docs\\a.txt"; lines without a colon are kept whole.
                    if (item.Contains(":"))
                        sTempContent += item.Substring(0, item.LastIndexOf(":")) + Environment.NewLine;
                    else
                        sTempContent += item + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {

            }
            // Empty if the read throws before any lines are processed.
            return sTempContent;
        }
        #endregion

        #region "ParseRestoresetData: Getting restoreset details")
        /// <summary>
        /// Turns a restore request into a running restore. It reads content, destination and
        /// snapshot flag from JSON (IsWebSock) or from attributes, and writes the restore set file.
        /// It fills StructParams with credentials and settings, sets the user's restore term file
        /// to "0", and launches the built command on a new thread. Errors are logged and rethrown
        /// to the caller.
        /// </summary>
        public void ParseRestoresetData(RemoteManagement.RemoteManageUtil.WebsockRequest requestdetails, bool islocalrestore, bool IsWebSock)
        {
            GlobalType.StructParams objStruct = new GlobalType.StructParams();
            string output = string.Empty;
            IDictionary<string, string> inputParams = new Dictionary<string, string>();
            try
            {
                string request = requestdetails.request;

                string strcontent = string.Empty, strpath = string.Empty, sDeviceId = string.Empty;
                bool IsSnapShotRestore = false;

                // JSON input reads the fields with the dictionary indexer; the device id is left
                // empty here and set later only for dedup users.
                if (IsWebSock)
                {
                    inputParams = RemoteManagement.RemoteManageUtil.RemoteUtil.ConvertFromJObject(requestdetails.JObjectContent);
                    strcontent = inputParams["content"];
                    strpath = inputParams["path"];
                    sDeviceId = string.Empty;
                    // Only the exact value "1" turns on snapshot restore, in both input forms.
                    IsSnapShotRestore = inputParams["IsSnapShotRestore"] == "1";
                }
                else
                {
                    strcontent = IDComponent.Utility.Util.GetAttributeValue("content=\"", request);

                    // Only the attribute form decompresses content, and only when
                    // Util.IsThinClient is set.
                    if (Util.IsThinClient)
                        strcontent = Util.DecompressString(strcontent);

                    strpath = IDComponent.Utility.Util.GetAttributeValue("path=\"", request);
                    IsSnapShotRestore = IDComponent.Utility.Util.GetAttributeValue("IsSnapShotRestore=\"", request) == "1";
                }

                objStruct.sUsername = requestdetails.username;

                objStruct.IsDedupServer = IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(requestdetails.username);

                // Dedup-server users must send a device id; an empty value or the literal "null"
                // aborts the restore with an exception.
                if (objStruct.IsDedupServer)
                {
                    sDeviceId = IsWebSock ? inputParams["device_id"] : IDComponent.Utility.Util.GetAttributeValue("device_id=\"", request);
                    if (string.IsNullOrEmpty(sDeviceId) || sDeviceId == "null")
                    {
                        throw new Exception("Device id error for RM restore");
                    }
                    // The id is wrapped in a fixed prefix and suffix before it is stored in
                    // objStruct.deviceId.
                    sDeviceId = "5c0b" + sDeviceId + "4b5z";
                }

                string restoresetfile = string.Empty;
                // Snapshot wins over local: an lrestore with IsSnapShotRestore="1" writes
                // ListViewRestoreSet.txt, not LocalRestoreSet.txt.
                if (IsSnapShotRestore)
                {
                    restoresetfile = "ListViewRestoreSet.txt";
                }
                else if (islocalrestore)
                {
                    restoresetfile = "LocalRestoreSet.txt";
                }
                else
                {
                    restoresetfile = "RestoresetData.txt";
                }

                // The stored destination is replaced only when the request carries a non-empty
                // path.
                if (!string.IsNullOrEmpty(strpath))
                {
                    objUtil.WriteFile(APPPATH + IBCOMMON + "\\", "RestoreDestination.txt", strpath, Encoding.Unicode);
                }
                // Each snapshot line with a colon is rebuilt as first field + "_IBVER" + padding +
                // last field + ":" + second field. The padding is "00" when the second field is
                // one character and "0" otherwise. For example, "file:3" becomes
                // "file_IBVER003:3". Lines without a colon pass through unchanged.
                if (IsSnapShotRestore)
                {
                    List<string> lines = new List<string>();
                    foreach (var line in strcontent.Split(new string[] { Environment.NewLine }, StringSplitOptions.None))
                    {
                        if (line.Contains(":"))
                        {
                            string[] items = line.Split(':');
                            string zeroes = items[1].Length == 1 ? "00" : "0";
                            lines.Add(items.FirstOrDefault() + "_IBVER" + zeroes + items.LastOrDefault() + "" + ":" + items[1]);
                        }
                        else
                            lines.Add(line);
                    }
                    strcontent = string.Join(Environment.NewLine, lines);
                }
                // Written into the per-user folder; sBksetFile below points at this same path, so
                // both must use the same restoresetfile name.
                objUtil.WriteFile(APPPATH + IBCOMMON + "\\" + objStruct.sUsername + "\\", restoresetfile, strcontent, Encoding.Unicode);

                objStruct.sUsername = requestdetails.username;
                objStruct.sDestination = strpath;
                objStruct.nRetryCnt = 26;
                objStruct.sOpType = "Restore";
                objStruct.OpName = "restore";

                objStruct.bProxy = objUtil.GetProxyStatus();
                objStruct.deviceId = sDeviceId;

                // Online restore: MULTIENGINE from the user profile enables multi-engine when it
                // is empty or "1", e.g. "0" turns it off. The password and private key are filled
                // straight into the struct by ref.
                if (!islocalrestore)
                {
                    string strMultiEngine = string.Empty;
                    string sIBWinBriveDorIni = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                    string sIBAPPIDrive = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");

                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", sIBWinBriveDorIni, sIBAPPIDrive, "MULTIENGINE", ref strMultiEngine);

                    objStruct.bMultiEngine = string.IsNullOrEmpty(strMultiEngine) || strMultiEngine == "1";
                    objStruct.bIsLocalBackup = false;
                    objUtil.ReadEvsEncPswdPvtKey(requestdetails.username, false, ref objStruct.sPassword, ref objStruct.sPvtKey);
                }
                else
                {
                    // Local restore reads the password from <username>.txt and the key from the
                    // PVT_KEY file in the user's folder, and decrypts both with DecryptPwd.
                    string pwd = string.Empty, pvtKey = string.Empty;

                    objStruct.bIsLocalBackup = true;

                    // Portable path for user backup sets, followed by the username and a trailing
                    // backslash.
                    objStruct.sPortablePath = objUtil.GetPortablePath(APPPATH, BackupSetType.User) + requestdetails.username + "\\";

                    objUtil.Read_File(APPPATH + IBCOMMON + "\\" + requestdetails.username.Trim() + "\\",
                                        requestdetails.username.Trim() + ".txt", ref pwd);

                    objStruct.sPassword = IDComponent.Utility.Util.DecryptPwd(pwd);

                    objUtil.Read_File(APPPATH + IBCOMMON + "\\" + requestdetails.username + "\\",
                                        PVT_KEY, ref pvtKey);

                    pvtKey = IDComponent.Utility.Util.DecryptPwd(pvtKey);

                    objStruct.sPvtKey = pvtKey;
                }

                // Matches the file that stop type 3 writes "3" into and that is reset to "0" just
                // before launch.
                objStruct.sCLUCloseFile = "restore_term_" + requestdetails.username + ".txt";
                objStruct.sCLUTempPath = requestdetails.profilename + "\\RestoreTemp";
                objStruct.bNoMirrorTrf = true;
                objStruct.sNoMirrorPath = string.Empty;
                objStruct.sAppDataPath = APPPATH;
                objStruct.sExePath = EXEPATH;
                objStruct.sBWFile = string.Empty;
                // The Id resource is converted to Int16; a value that does not parse throws, and
                // the catch below logs and rethrows it.
                objStruct.nAppID = Int16.Parse(Util.ConvertToType("int16", ResourceDictionary.Resources.GetResource("Id")));
                objStruct.bRsync = false;
                objStruct.sPortNum = "443";
                // Full path of the file written above, so the launched command reads exactly the
                // set just saved.
                objStruct.sBksetFile = APPPATH + IBCOMMON + "\\" + requestdetails.username + "\\" + restoresetfile;
                objStruct.sCuttoffTime = "";
                objStruct.sRestoreVersion = "0";
                objStruct.sProfileUser = requestdetails.profilename;
                objStruct.org_loc_restore = false;
                objStruct.bRsyncEncStorage = false;
                if (IsSnapShotRestore)
                {
                    objStruct.IsSnapshotRestore = IsSnapShotRestore;
                    // Snapshot restore starts at a fixed 1980-01-01 converted by DatetimeToLong;
                    // the end date is taken as sent in SnapShotEndDate.
                    objStruct.StartDate = Util.DatetimeToLong(new DateTime(1980, 1, 1)).ToString();
                    string endDate = IsWebSock ? inputParams["SnapShotEndDate"] : IDComponent.Utility.Util.GetAttributeValue("SnapShotEndDate=\"", request);
                    objStruct.EndDate = endDate;
                }

                // The term file is set to "0" before the command is built and launched.
                objUtil.WriteintoUTF8file(APPPATH, "restore_term_" + requestdetails.username + ".txt", "0", true);

                CommandBuilder objCommand = new CommandBuilder(objStruct);
                // The launch runs on a new thread, so this method returns without waiting;
                // exceptions thrown on that thread are not caught by this method's catch.
                string input = objCommand.ToString();
                (new System.Threading.Thread(() => { TCPIP.Instance.ProcessApplicationCommands(requestdetails.profilename, new ApplicationCommand("MAINUI", ApplicationCommands.LAUNCHBACKUP, input, System.Diagnostics.Process.GetCurrentProcess().Id, objStruct.sBksetName)); })).Start();
            }
            catch (Exception ex)
            {
                // Logged with the message only, then rethrown so the callers' catch blocks decide
                // the reply.
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Restore set error for RM restore: " + ex.Message);
                throw;
            }
        }
        #endregion
    }

    #region "HashsetStringComparer: Case Insensitive Comparer for items in HashSet & Dictionary"
    /// <summary>
    /// Case-insensitive string equality for sets and dictionaries, using invariant lower-casing.
    /// Both arguments must be non-null, because ToLowerInvariant is called on each.
    /// </summary>
    public class HashsetStringComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return x.ToLowerInvariant() == y.ToLowerInvariant();
        }

        public int GetHashCode(string str)
        {
            // The hash is the length, so strings equal ignoring case hash alike. Different strings
            // of the same length, like "abc" and "XYZ", share a bucket and Equals decides.
            return str.Length;
        }
    }
    #endregion

    #region "MasterPropInfo: Entry point of Pagination from Master Profiles"
    /// <summary>
    /// Holds five string properties; the constructor sets each to empty, so a new instance has no
    /// null values until a property is set.
    /// </summary>
    public class MasterPropInfo
    {
        public MasterPropInfo()
        {
            AttributeName = string.Empty;
            ID = string.Empty;
            Type = string.Empty;
            Value = string.Empty;
            BkpsetName = string.Empty;
        }

        public string AttributeName { get; set; }
        public string ID { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
        public string BkpsetName { get; set; }
    }
    #endregion
}
