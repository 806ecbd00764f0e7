/*
 * Backs the proxy preferences window. On construction it resolves profile paths from resources and
 * finds the sync configuration file for the stored account. It then loads the proxy type, server,
 * port, user and password from the user profile. Setters and relay commands bound by the view save
 * changes as they happen: to the user profile, to an encrypted password file, to the AutoComp.ini
 * history used for server-name suggestions, and to the sync configuration through
 * SaveProxyDetailsForSync. The OK command checks server and port unless no proxy is chosen,
 * records the values and raises both close events. Several setters write files, so assigning a
 * property is not a plain field change.
 */
using IDComponent;
using IDComponent.Utility;
using IDUserControlLib.ViewModels.BaseViewModels;
using IDUserControlLib.ViewModels.Commands;
using IDUserControlLib.ViewModels.MessageBoxServices;
using LorsaRel.ViewModels.Utility;
using Sync;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;

namespace LorsaRel.ViewModels
{
    public class PreferencesViewModel : BaseViewModel
    {
        #region variables

        private string installType;
        private Mutex mutex;
        private Dictionary<string, string> IniParams = new Dictionary<string, string>();
        private List<string> UserList = new List<string>();
        private RelayCommand handleSettings;
        private RelayCommand saveCheckFolders;
        private RelayCommand serverNameChanged;
        private RelayCommand portNumberChanged;
        private RelayCommand autoListChanged;
        private RelayCommand closePopUp;
        private bool serverNameSuggestionVisible;
        private ObservableCollection<string> serverNameAutoList = new ObservableCollection<string>();
        private bool noProxy;
        private bool autoDetect;
        private bool manual;
        private bool serverSettings;
        private string serverName;
        private string errorMessage;
        private bool errorMessageDisplay;
        private string portName;
        private string proxyUserName;
        /// <summary>
        /// Starts as an empty string, so the ProxyPassWord change check and the comparison with ""
        /// in PasswordChangedCommand behave the same before anything is loaded.
        /// </summary>
        private string password = string.Empty;
        private bool proxyCredentialsRequired;
        private bool isOpen;
        /// <summary>
        /// Filled in by the constructor; SaveProxyDetails writes every proxy value into this file.
        /// </summary>
        private string strSyncConfigFile = string.Empty;
        #endregion

        #region Delegate Declarations
        public delegate void PreferenceseWindowOpenHandler(bool status);
        public event PreferenceseWindowOpenHandler PreferencesWindowCloseRecieved;
        public delegate void PasswordChangedEventHandler(string password);
        /// <summary>
        /// Raised with the password text when it is loaded or cleared. Because the event is static,
        /// a handler receives it from every instance, not only the one it was subscribed through.
        /// </summary>
        public static event PasswordChangedEventHandler PasswordChangedEvent;
        
		#endregion

        #region properties

        public string IBCOMMON { get; private set; }
        public string IBWINIDRIVEINI { get; private set; }
        public string IBACKUPIDRIVE { get; private set; }
        public string SCHDATAFILE { get; private set; }
        public static string IBWINSERVERINI { get; private set; }
        TrayViewModel trayViewModel;

        #endregion
        public PreferencesViewModel()
        {
            // These resource lookups must run first, because every profile and INI path below is
            // built from AppPath + IBCOMMON and these names.
            IBCOMMON = AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            SCHDATAFILE = AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
            IBWINIDRIVEINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBACKUPIDRIVE = AppResource.ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
            IBWINSERVERINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            string strAccName = string.Empty;
            // Reads UserName from the IBACKUPIDRIVE section of the profile. If the entry is
            // absent, strAccName stays empty and is used as is.
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strAccName);
            // Must be set before LoadProxyDetails. Loading assigns ProxyUserName and
            // ProxyPassWord, and their setters already save to this file through
            // SaveProxyDetailsForSync.
            strSyncConfigFile = Sync.PathEngine.GetSyncConfigFullFilePath(strAccName);
            // The can-execute predicate always returns true; all validation happens inside
            // OKCommandExecute.
            OKCommand = new RelayCommand((o) => OKCommandExecute(o), (o) => true);
            IsOpen = false;
            // Loading goes through the public setters, so it also writes the just-read username,
            // password file and sync values back out.
            LoadProxyDetails();
        }

        #region Commmad Functions
        /// <summary>
        /// Like the other command properties, this is created on first get. The setter replaces it,
        /// and assigning null makes the next get create a fresh one.
        /// </summary>
        public RelayCommand HandleSettings
        {
            get
            {
                if (handleSettings == null)
                {
                    handleSettings = new RelayCommand(HandleSettingsCommand);
                }
                return handleSettings;
            }
            set { handleSettings = value; }
        }
        public RelayCommand SaveCheckFolders
        {
            get
            {
                if (saveCheckFolders == null)
                {
                    saveCheckFolders = new RelayCommand(SaveCheckFoldersCommand);
                }
                return saveCheckFolders;
            }
            set { saveCheckFolders = value; }
        }
        public RelayCommand ServerNameChanged
        {
            get
            {
                if (serverNameChanged == null)
                {
                    serverNameChanged = new RelayCommand(ServerNameChangedCommand);
                }
                return serverNameChanged;
            }
            set { serverNameChanged = value; }
        }
        public RelayCommand PortNumberChanged
        {
            get
            {
                if (portNumberChanged == null)
                {
                    portNumberChanged = new RelayCommand(PortNumberChangedCommandExecute);
                }
                return portNumberChanged;
            }
            set { portNumberChanged = value; }
        }
        /// <summary>
        /// A null parameter throws on ToString; the catch logs it and the sync save is skipped.
        /// Non-empty text hides the error banner, while empty text leaves the banner as it was.
        /// </summary>
        private void PortNumberChangedCommandExecute(Object obj)
        {
            try
            {
                if (!string.IsNullOrEmpty(obj.ToString()))
                {
                    ErrorMessageDisplay = false;
                }
                // Saves the PortName property rather than obj, and SaveProxyDetails skips an empty
                // port.
                SaveProxyDetailsForSync();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferencesViewModel.PortNumberChangedCommandExecute" + ex.Message.ToString());
            }
        }
        public RelayCommand AutoListChanged
        {
            get
            {
                if (autoListChanged == null)
                {
                    autoListChanged = new RelayCommand(AutoListChangedCommand);
                }
                return autoListChanged;
            }
            set { autoListChanged = value; }
        }
        public RelayCommand CancelCommand
        {
            get
            {
                if (closePopUp == null)
                {
                    closePopUp = new RelayCommand(ClosePopUpCommand);
                }
                return closePopUp;
            }
            set { closePopUp = value; }
        }
        /// <summary>
        /// Cancel only raises CloseAppEvent. Values already saved by setters while the window was
        /// open are not rolled back.
        /// </summary>
        private void ClosePopUpCommand(Object obj)
        {
            try
            {
                if (CloseAppEvent != null)
                {
                    CloseAppEvent();
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferencesViewModel.ClosePopUpCommand: " + ex.Message);
            }
        }

        private void OKCommandExecute(object obj)
        {
            try
            {
                // Server is checked before port, so when both are blank only the server message
                // shows. With NoProxy set, blank fields pass.
                if (string.IsNullOrEmpty(ServerName) && !NoProxy)
                {
                    ErrorMessage = "Server field cannot be blank";
                    ErrorMessageDisplay = true;
                }
                else if (string.IsNullOrEmpty(PortName) && !NoProxy)
                {
                    ErrorMessage = "Port field cannot be blank";
                    ErrorMessageDisplay = true;
                }
                else
                {
                    ErrorMessageDisplay = false;
                    // SaveCheckFoldersCommand records history and profile values and raises
                    // CloseAppEvent itself, before PreferencesWindowCloseRecieved(false) is raised
                    // below.
                    SaveCheckFoldersCommand(true);
                    if (PreferencesWindowCloseRecieved != null)
                    {
                        PreferencesWindowCloseRecieved(false);
                    }
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferencesViewModel.OKCommandExecute" + ex.Message.ToString());
            }
        }
        public bool ServerNameSuggestionVisible
        {
            get { return serverNameSuggestionVisible; }
            set
            {
                if (serverNameSuggestionVisible != value)
                {

                    serverNameSuggestionVisible = value;
                    RaisePropertyChanged("ServerNameSuggestionVisible");
                }
            }
        }
        /// <summary>
        /// Handles a pick from the suggestion list. A null pick is ignored. Assigning ServerName
        /// also runs UpdateServerNameVisibility, and then the popup is closed.
        /// </summary>
        private void AutoListChangedCommand(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            ServerName = obj.ToString();
            IsOpen = false;
        }
        public ObservableCollection<string> ServerNameAutoList
        {
            get
            {
                return serverNameAutoList;
            }

            set
            {
                serverNameAutoList = value;
            }
        }
        /// <summary>
        /// Rebuilds the suggestion list from the server history in AutoComp.ini, keeping entries
        /// that begin with the typed text (obj).
        /// </summary>
        private void ServerNameChangedCommand(Object obj)
        {
            try
            {
                serverNameAutoList.Clear();
                string strStartName = obj.ToString();
                string curServerName = string.Empty;
                ObjUtil.ReadFromIni(AppPath + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Server", ref curServerName);
                // For example, a stored value of "proxy1,,proxy2" gives two entries; empty pieces
                // between commas are dropped.
                List<string> curServerList = new List<string>(curServerName.Split(new string[] { ",", }, StringSplitOptions.RemoveEmptyEntries));
                if (!string.IsNullOrEmpty(obj.ToString()))
                {
                    ErrorMessageDisplay = false;
                }
                foreach (string sn in curServerList)
                {
                    // If the typed text is empty, no suggestions are added and IsOpen is left
                    // unchanged.
                    if (!string.IsNullOrEmpty(strStartName))
                    {
                        // StartsWith(string) is case- and culture-sensitive, so "pro" matches
                        // "proxy1" but not "Proxy3".
                        if (sn.StartsWith(strStartName))
                        {
                            ServerNameAutoList.Add(sn);
                        }
                    }

                }
                // IsOpen is only raised here; AutoListChangedCommand closes it.
                if (ServerNameAutoList.Count > 0)
                {
                    IsOpen = true;
                }
                // Saves the current properties, not obj.
                SaveProxyDetailsForSync();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferencesViewModel.ServerNameChangedCommand: " + ex.Message);
            }
        }
        /// <summary>
        /// Adds the server, port and user to their comma-separated histories in AutoComp.ini,
        /// writes the three values to the Proxy section of the profile, then raises CloseAppEvent.
        /// </summary>
        private void SaveCheckFoldersCommand(Object obj)
        {
            try
            {
                string curServerName = string.Empty;
                ObjUtil.ReadFromIni(AppPath + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Server", ref curServerName);
                List<string> curServerList = new List<string>(curServerName.Split(new string[] { ",", }, StringSplitOptions.RemoveEmptyEntries));
                // Example: stored "a,b" with ServerName "c" becomes "a,b,c"; a value already
                // present is not written again.
                if (!curServerList.Contains(ServerName))
                {
                    // With an empty history this gives ",c", which the Trim turns into "c". A null
                    // ServerName adds only a trailing comma, which the Trim removes.
                    curServerName = curServerName + "," + ServerName;
                    ObjUtil.WriteIntoIni(AppPath + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Server", curServerName.Trim(new char[] { ',' }));
                }
                // Unlike the history, the profile values are written on every call.
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyName", ServerName);
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyUser", ProxyUserName);
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyPort", PortName);

                curServerList.Clear();
                curServerName = string.Empty;
                ObjUtil.ReadFromIni(AppPath + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Port", ref curServerName);
                curServerList = new List<string>(curServerName.Split(new string[] { ",", }, StringSplitOptions.RemoveEmptyEntries));
                // The port and username histories follow the same append-if-absent steps as the
                // server history.
                if (!curServerList.Contains(PortName))
                {
                    curServerName = curServerName + "," + PortName;
                    ObjUtil.WriteIntoIni(AppPath + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Port", curServerName.Trim(new char[] { ',' }));
                }
                curServerList.Clear();
                curServerName = string.Empty;
                ObjUtil.ReadFromIni(AppPath + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Username", ref curServerName);
                curServerList = new List<string>(curServerName.Split(new string[] { ",", }, StringSplitOptions.RemoveEmptyEntries));
                if (!curServerList.Contains(ProxyUserName))
                {
                    curServerName = curServerName + "," + ProxyUserName;
                    ObjUtil.WriteIntoIni(AppPath + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Username", curServerName.Trim(new char[] { ',' }));
                }
                curServerList.Clear();
                // Raised after all writes, so closing never happens before the values are stored.
                CloseAppEvent.Invoke();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferencesViewModel.SaveCheckFoldersCommand: " + ex.Message);
            }
        }
        public string ProxyPassWord
        {
            get
            {
                return password;
            }
            set
            {
                if (password != value)
                {
                    password = value;
                    RaisePropertyChanged("ProxyPassWord");
                    // Runs only when the value really changes, so assigning the same password does
                    // not touch the file.
                    PasswordChangedCommand();
                }
            }
        }
        /// <summary>
        /// Stores a non-empty password encrypted in the ibpwtemptxt file under the IBCOMMON folder.
        /// An empty password deletes that file instead.
        /// </summary>
        private void PasswordChangedCommand()
        {
            try
            {
                if (this.ProxyPassWord != "")
                {
                    string pwdKey = ProxyPassWord;

                    pwdKey = Util.EncryptPwd(pwdKey);
                    // The old file is deleted before writing, so the file holds only the new
                    // encrypted text, in UTF-16 (Encoding.Unicode). SetUsernamePassword reads it
                    // back.
                    Util.Delete(false, AppPath + IBCOMMON + "\\" + "ibpwtemptxt");
                    ObjUtil.WriteFile(AppPath + IBCOMMON + "\\", "ibpwtemptxt", pwdKey, Encoding.Unicode);
                }
                else
                {
                    Util.Delete(false, AppPath + IBCOMMON + "\\" + "ibpwtemptxt");
                }
                SaveProxyDetailsForSync();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferencesViewModel.PasswordChangedCommand: " + ex.Message);
            }

        }
        private void LoadProxyDetails()
        {
            string proxyType = string.Empty;
            try
            {
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", ref proxyType);
                // "auto" (any case) selects AutoDetect and "manual" selects Manual. Any other
                // value, or none, selects NoProxy. Flags are only set true here, which relies on
                // their initial false.
                if (proxyType != "")
                {
                    if (proxyType.ToLowerInvariant() == "auto")
                    {
                        AutoDetect = true;
                    }
                    else if (proxyType.ToLowerInvariant() == "manual")
                    {
                        Manual = true;
                    }
                    else
                    {
                        NoProxy = true;
                    }
                }
                else
                {
                    NoProxy = true;
                }
                proxyType = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyName", ref proxyType);
                // Goes through the ServerName setter, so the AutoComp.ini history is read as a
                // side effect.
                ServerName = proxyType;
                string portNo = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyPort", ref portNo);
                PortName = portNo;
                if (ServerName != "")
                {
                    ServerSettings = true;
                }
                proxyType = string.Empty;
                if (AutoDetect)
                {
                    AutoDetect = true;
                    // The backing field is still false here, so this assignment does nothing;
                    // SetUsernamePassword below may turn credentials on.
                    ProxyCredentialsRequired = false;
                    ServerSettings = true;
                }
                else if (Manual)
                {
                    Manual = true;
                    ServerSettings = true;
                }
                else
                {
                    // For no proxy the loaded server and port are cleared in this object only; the
                    // profile keeps them.
                    ServerName = string.Empty;
                    PortName = string.Empty;
                }
                // Credentials are loaded for every proxy type, including NoProxy.
                SetUsernamePassword();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferencesViewModel.LoadProxyDetails: " + ex.Message);
            }

        }
        public void SetUsernamePassword()
        {
            try
            {
                string uName = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyUser", ref uName);
                ProxyUserName = uName;
                string pwd = string.Empty;
                if (!string.IsNullOrEmpty(ProxyUserName))
                {
                    // Either a stored username or a stored password turns ProxyCredentialsRequired
                    // on.
                    ProxyCredentialsRequired = true;
                }
                ObjUtil.Read_File(AppPath + IBCOMMON + "\\", "ibpwtemptxt", ref pwd);
                if (pwd != "")
                {
                    ProxyCredentialsRequired = true;
                    // The setter re-encrypts and rewrites the same file and saves to the sync
                    // config. The event then passes the plain text to listeners.
                    this.ProxyPassWord = Util.DecryptPwd(pwd);
                    if (PasswordChangedEvent != null)
                    {
                        PasswordChangedEvent(ProxyPassWord);
                    }
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferencesViewModel.SetUsernamePassword: " + ex.Message);
            }
        }
        /// <summary>
        /// The parameter is lowercased, so "No Proxy" matches "no proxy". Each branch acts only if
        /// its flag is already true, so the bound flag must be updated before the command runs.
        /// Text that matches no case does nothing, and a null parameter is caught and logged.
        /// </summary>
        private void HandleSettingsCommand(Object obj)
        {
            try
            {

                string prefencesType = obj.ToString().ToLower();
                switch (prefencesType)
                {
                    case "no proxy":
                        if (NoProxy)
                        {
                            ErrorMessageDisplay = false;
                            // This setter writes an empty user to the profile. Clearing
                            // ProxyPassWord below deletes the password file.
                            ProxyUserName = string.Empty;
                            ServerName = string.Empty;
                            PortName = string.Empty;
                            ProxyCredentialsRequired = false;
                            ServerSettings = false;
                            ProxyPassWord = string.Empty;
                            if (PasswordChangedEvent != null)
                            {
                                PasswordChangedEvent("");
                            }
                            ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "No Proxy");
                            // SaveProxyDetails skips empty values, so here the sync config keeps
                            // its previous server, port, user and password and only its ProxyType
                            // changes to NoProxy.
                            SaveProxyDetailsForSync();
                            NoProxy = true;
                        }

                        break;
                    case "auto detect":
                        if (autoDetect)
                        {
                            string proxySever = "";
                            string portId = "";
                            // Fills server and port through the ref arguments. On false, a message
                            // is shown and the type falls back to Manual, with Manual also written
                            // to the profile.
                            bool result = ClsCommon.GetProxyFromIE(ref proxySever, ref portId);
                            if (result)
                            {
                                ServerName = proxySever;
                                PortName = portId;
                                ProxyCredentialsRequired = false;
                                ServerSettings = true;
                                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "Auto");
                            }
                            else
                            {
                                BriveDorMessageBoxForm.Show(TextMessages.ShowMessage(5), PopupType.BriveDorMessageBox, WindowType.SimpleWindow);
                                // AutoDetect stays true alongside Manual; SaveProxyDetails gives
                                // Manual precedence.
                                Manual = true;
                                ServerSettings = true;
                                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "Manual");
                            }
                            ErrorMessageDisplay = false;
                            SaveProxyDetailsForSync();
                        }


                        break;
                    case "manual":
                        // Writes the sync config before the profile's ProxyType. Server and port
                        // are left for the user to fill in.
                        if (Manual)
                        {
                            ErrorMessageDisplay = false;
                            Manual = true;
                            ServerSettings = true;
                            SaveProxyDetailsForSync();
                            ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "Manual");
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferencesViewModel.HandleSettingsCommand: " + ex.Message);
            }
        }
        private void SaveProxyDetailsForSync()
        {
            try
            {
                SaveProxyDetails();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferenceViewModel.SaveProxyDetailsForSync : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Writes proxy values into the sync configuration file. Empty server, user, port or
        /// password are skipped, so earlier non-empty values stay there.
        /// </summary>
        private void SaveProxyDetails()
        {
            try
            {
                if (!string.IsNullOrEmpty(ServerName))
                {
                    UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.ProxyServer, ServerName);
                }
                if (!string.IsNullOrEmpty(ProxyUserName))
                {
                    UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.ProxyUserName, ProxyUserName);
                }
                if (!string.IsNullOrEmpty(PortName))
                {
                    UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.ProxyPortNumber, PortName);
                }
                // Precedence is Manual, then AutoDetect, then NoProxy. The flags are independent,
                // so when Manual and AutoDetect are both true the result is Manual.
                ConfigurationValue configUserProxyType = (Manual == true) ? ConfigurationValue.Manual :
                    (AutoDetect == true) ? ConfigurationValue.AutoDetect : ConfigurationValue.NoProxy;
                 // ProxyType is written on every call, as the enum member's name.
                 UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.ProxyType, configUserProxyType.ToString());

                if (!string.IsNullOrEmpty(ProxyPassWord))
                {
                    // Writes the password as held in the property, the decrypted text, unlike the
                    // encrypted ibpwtemptxt file.
                    UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.ProxyPassword, ProxyPassWord);
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferencesViewModel.SaveProxyDetails : " + ex.Message.ToString());
            }

        }
        /// <summary>
        /// The three proxy-type flags are independent: setting one never clears the others in this
        /// class, and each setter raises a notification even when the value is unchanged.
        /// </summary>
        public bool NoProxy
        {
            get
            {
                return noProxy;
            }
            set
            {
                noProxy = value;
                RaisePropertyChanged("NoProxy");
            }
        }
        public bool AutoDetect
        {
            get
            {
                return autoDetect;
            }
            set
            {
                autoDetect = value;
                RaisePropertyChanged("AutoDetect");
            }
        }
        public bool Manual
        {
            get
            {
                return manual;
            }
            set
            {
                manual = value;
                RaisePropertyChanged("Manual");
            }
        }
        public bool ServerSettings
        {
            get
            {
                return serverSettings;
            }
            set
            {
                serverSettings = value;
                RaisePropertyChanged("ServerSettings");
            }
        }
        /// <summary>
        /// Every assignment, including those from loading and from suggestion picks, runs
        /// UpdateServerNameVisibility, which reads AutoComp.ini.
        /// </summary>
        public string ServerName
        {
            get
            {
                return serverName;
            }
            set
            {
                serverName = value;
                RaisePropertyChanged("ServerName");
                UpdateServerNameVisibility();
            }
        }
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    RaisePropertyChanged("ErrorMessage");
                }
            }
        }
        public bool ErrorMessageDisplay
        {
            get
            {
                return errorMessageDisplay;
            }
            set
            {
                if (errorMessageDisplay != value)
                {
                    errorMessageDisplay = value;
                    RaisePropertyChanged("ErrorMessageDisplay");
                }
            }
        }
        /// <summary>
        /// Only clears ServerNameSuggestionVisible: when NoProxy is set, or when the server history
        /// holds at most one entry (for example "a" or nothing). Nothing in this method sets it
        /// true.
        /// </summary>
        private void UpdateServerNameVisibility()
        {
            try
            {
                string curServerName = string.Empty;
                if (NoProxy)
                {
                    ServerNameSuggestionVisible = false;
                }
                ObjUtil.ReadFromIni(AppPath + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Server", ref curServerName);
                List<string> curServerList = new List<string>(curServerName.Split(new string[] { ",", }, StringSplitOptions.RemoveEmptyEntries));
                if (curServerList.Count <= 1)
                {
                    ServerNameSuggestionVisible = false;
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferencesViewModel.SaveProxyDetails : " + ex.Message.ToString());
            }
        }


        public string PortName
        {
            get
            {
                return portName;
            }
            set
            {
                portName = value;
                RaisePropertyChanged("PortName");
            }
        }
        public string ProxyUserName
        {
            get
            {
                return proxyUserName;
            }
            set
            {
                proxyUserName = value;
                RaisePropertyChanged("ProxyUserName");
                // Every assignment writes the Proxy section of the profile and the sync config,
                // including the clears done by ProxyCredentialsRequired and HandleSettingsCommand.
                UpdateUserNameToFile();
            }
        }
        private void UpdateUserNameToFile()
        {
            try
            {
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyUser", ProxyUserName);
                SaveProxyDetailsForSync();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in PreferencesViewModel.UpdateUserNameToFile : " + ex.Message.ToString());
            }
        }
        public bool ProxyCredentialsRequired
        {
            get
            {
                return proxyCredentialsRequired;
            }
            set
            {
                if (proxyCredentialsRequired != value)
                {
                    proxyCredentialsRequired = value;
                    // Turning credentials off clears the username, which writes the profile, and
                    // tells listeners the password is empty. ProxyPassWord and the password file
                    // are left as they are.
                    if (!proxyCredentialsRequired)
                    {
                        ProxyUserName = string.Empty;
                        if (PasswordChangedEvent != null)
                        {
                            PasswordChangedEvent(string.Empty);
                        }
                    }
                    RaisePropertyChanged("ProxyCredentialsRequired");
                }
            }
        }
        public bool IsOpen
        {
            get
            {
                return isOpen;
            }
            set
            {

                // Unlike ServerNameSuggestionVisible, this raises a notification even when the
                // value is unchanged.
                isOpen = value;
                RaisePropertyChanged("IsOpen");
            }
        }
       
        #endregion

        /// <summary>
        /// Created in the constructor and bound to the OK button path in OKCommandExecute.
        /// </summary>
        public RelayCommand OKCommand { get; private set; }

        #region Events

        public delegate void CloseApp();
        /// <summary>
        /// Raised by Cancel and at the end of SaveCheckFoldersCommand.
        /// </summary>
        public event CloseApp CloseAppEvent;

        #endregion
    }
}
