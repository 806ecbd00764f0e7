/*
 * Backs the tray's Preferences form and its context menu with handlers for the status popup,
 * account web links, tooltips, numeric-key filtering, default profile keys, resize layout and the
 * scheduler window. Most methods share the objUtil helper and two profile files: IBWINIDRIVEINI in
 * the common folder under LOCALPATH + IBCOMMON, and IBWINSERVERINI in a per-user subfolder named
 * after the user. The account menu and the change-password label first call CheckforAppLogin. When
 * it passes, they call CallBriveDorWebLinks, which reads the stored credentials, POSTs them and
 * opens a browser at the link the server returns. On any failure it falls back to the HomeLink
 * resource.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using UserControls;
using IDComponent.Utility;
using IDComponent.AppResource;
using IDComponent.Localization;
using IDComponent.Connect;
using System.Web;
using UserControls.Utility;
using IDComponent.Database;
using System.Runtime.InteropServices;
using System.Diagnostics;



namespace BackupTray
{
	public partial class Preferences : Form
	{
		#region Form Events

        /// <summary>
        /// Event triggerred on click of mnustatus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuStatus_Click(object sender, EventArgs e)
        {
            try
            {
                // The four totals are filled by BackupNotificaiton but are not used afterwards;
                // the popup gets zeros for its counters, and only sLastUpdate and the user name
                // reach it.
                long TotalLocalBackedUp = 0;
                long TotalLocalStorageSize = 0;
                long TotalOnlineBackedUp = 0;
                long TotalOnlineStorageSize = 0;                
                string username = string.Empty;
                string sLastUpdate = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref username);
                BackupNotificaiton(true, out TotalLocalBackedUp, out TotalLocalStorageSize, out TotalOnlineBackedUp, out TotalOnlineStorageSize, out sLastUpdate);

                // The popup form is created once and then reused, so later clicks show the same
                // instance; it is re-localized on every click so a language change is picked up.
                if (frmStatusNotify == null)
                {
                    frmStatusNotify = new DesktopNotify();
                }
                LocalizationUtility.RenderControls(frmStatusNotify);
                frmStatusNotify.SetUserName(username);
                // IsShowUpgrade also shows or hides the upgrade button and menus on this form as a
                // side effect, and its return value tells the popup whether to offer an upgrade.
                frmStatusNotify.InitialPanelSettings("status", 0, 0, 0, 0, sLastUpdate, IsShowUpgrade(), CheckforQuotaExceed(username));
                string ssSyncPath = string.Empty;
                // SyncEnabled is read from the per-user server profile; only the exact string "1"
                // selects the Sync progress type, and anything else, including an empty value,
                // means Backup.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref ssSyncPath);
                frmStatusNotify.ProgressType =  ssSyncPath.Equals("1") ? ProgressType.Sync : ProgressType.Backup;
                // The cached sync tooltip text is pushed into the popup only in sync mode, so the
                // popup opens with the latest sync progress instead of a blank one.
                if (ssSyncPath == "1" && !string.IsNullOrEmpty(syncToolTipMessage))
                {
                    frmStatusNotify.UpdateSyncProgress(syncToolTipMessage);
                }
                frmStatusNotify.Show();
            }
            catch (Exception)
            {

            }
        }
         
        /// <summary>
        /// Sets the minimize tooltip on mouse move, so the text is always in the current language
        /// when it appears.
        /// </summary>
        private void pic_Minimize_MouseMove(object sender, MouseEventArgs e)
        {
            
            toolTips.SetToolTip(pic_Minimize, ToolTips.GetLocalizationString("TT_MINIMIZE"));
        }

        #region Proxy Status

        /// <summary>
        /// Function to get the proxy status.
        /// </summary>
        /// <returns>True on successful checking of proxy credentials else false.</returns>
        public bool GetProxyStatus()
        {
            // Builds its own Util instance instead of using the objUtil field, so the method only
            // needs LOCALPATH and FILEPATHNAME to be set.
            IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(LOCALPATH, FILEPATHNAME);            
            string strProxyName = string.Empty;
            string phost = string.Empty;
            try
            {                
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyName", ref strProxyName);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyPort", ref phost);
                // The proxy is reported as configured only when both ProxyName and the ProxyPort
                // value read into phost are non-empty; a name without a port returns false.
                if (strProxyName != "" && phost != "")
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        #endregion 

        #region Changepassword Call
        /// <summary>
        /// Picks the op_type value sent to the server: "pwd_change" for bIsRSyncUser accounts and
        /// "pwd_chng" otherwise. CallBriveDorWebLinks appends it to the request as the op_type
        /// parameter.
        /// </summary>
        private void Click_ChangePassword()
        {
            //change password
            try
            {
                if (bIsRSyncUser)
                {
                    CallBriveDorWebLinks("pwd_change", sUserName);
                }
                else
                {
                    CallBriveDorWebLinks("pwd_chng", sUserName);
                }
            }
            catch (Exception e)
            {
                objUtil.Write_Trace("Error in Preferences.Click_ChangePassword: " + e.ToString());
            }
        }
        #endregion Changepassword Call

        #region MyAccount Call
        /// <summary>
        /// sType becomes the op_type parameter of the request, for example "home" from the account
        /// menu or a password-change value from Click_ChangePassword. If strUserName is null or
        /// empty, the name stored in the common profile is used instead.
        /// </summary>
        public void CallBriveDorWebLinks(string sType,string strUserName
            )
        {
            string sPwd = "", strResp = "",strAccType="";
            bool bProxySetting = false;
            try
            {
                if (string.IsNullOrEmpty(strUserName))
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                if (strUserName != "")
                {

                    // The password is read from a text file named after the user in that user's
                    // folder and passed through Util.DecryptPwd before use.
                    objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + strUserName.Trim() + "\\",
                             strUserName.Trim() + ".txt", ref sPwd);
                    sPwd = Util.DecryptPwd(sPwd);
                   

                }

                // With no user or no password, the browser opens HomeLink formatted with the
                // current language code; if HomeLink is empty, the method goes on with the empty
                // values.
                if (strUserName == "" || sPwd == "")
                {
                    if (ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                    {
                        Process.Start(string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                        return;
                    }
                }

                // ACCTYPE from the per-user server profile decides both the server host and which
                // parameter and success-link resources are used further down.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref strAccType);
               
                string strURLParam = string.Empty;
                string strServerName = string.Empty;
                string sWebAccLink = string.Empty;


                // For the BriveDor and ElmeRa application types, the host comes from the
                // TomcatServerName resource; for other application types outside the two
                // SmartBackup ones, strServerName stays empty.
                if (IDRIVEAPPLICATION == (int)BriveDor_GUI_Preferences.BriveDor || IDRIVEAPPLICATION == (int)BriveDor_GUI_Preferences.ElmeRa)
                {
                    if(ResourceDictionary.Resources.GetResource("TomcatServerName").Length>0)
                    strServerName = ResourceDictionary.Resources.GetResource("TomcatServerName");
                }
                else if (IDRIVEAPPLICATION == (int)BriveDor_GUI_Preferences.SmartBackup || IDRIVEAPPLICATION == (int)BriveDor_GUI_Preferences.SmartBackupExchange)
                {
                    // For the SmartBackup types, SERVERNAME in the user's server profile sets the
                    // host: IBSYNC accounts use it as read, except that one fixed host name is
                    // swapped for another, and IBWIN accounts always use a fixed host. Any other
                    // account type leaves the host empty.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", 
                        IBWINSERVERINI, ELMERAIDRIVE, "SERVERNAME", ref sWebAccLink);
                    if (!string.IsNullOrEmpty(sWebAccLink))
                    {
                        if (!string.IsNullOrEmpty(strAccType) && strAccType == "IBSYNC")
                        {
                            if(sWebAccLink.ToLower ()=="www.elmera.com")
                            strServerName = "www2.elmera.com";
                            else
                            strServerName = sWebAccLink;
                        }
                        else if (!string.IsNullOrEmpty(strAccType) && strAccType == "IBWIN")
                            strServerName = "www.elmera.com"; 
                    }
                    else
                    {
                        // No stored SERVERNAME means there is no account host to call, so the
                        // generic home page is opened instead.
                        if (ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                        {
                            Process.Start(string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                            return;
                        }
                    }                    
                }

                // The query string is built only when the ServerParameters resource is non-empty,
                // even for IBWIN accounts, which use ServerParametersrsync; otherwise strURLParam
                // stays empty and the POST goes out with an empty path and body.
                if (ResourceDictionary.Resources.GetResource("ServerParameters").Length > 0)
                {
                    if (!string.IsNullOrEmpty(strAccType) && strAccType == "IBWIN")
                    {
                        // The password is URL-encoded so characters like '&' or '=' cannot split
                        // it into extra parameters; the user name is appended without encoding.
                        strURLParam = ResourceDictionary.Resources.GetResource("ServerParametersrsync") + strUserName + "&pwd=" + HttpUtility.UrlEncode(sPwd) + "&op_type=" + sType;

                    }
                    else
                    {
                        strURLParam = ResourceDictionary.Resources.GetResource("ServerParameters") + strUserName + "&pwd=" + HttpUtility.UrlEncode(sPwd) + "&op_type=" + sType;
                    }
                }
                    // The POST goes through the proxy only when GetProxyStatus finds both a proxy
                    // name and a port.
                    bProxySetting = GetProxyStatus();
                    // << To call web service
                    IDComponent.Connect.HttpConnect objHttpHandler = new IDComponent.Connect.HttpConnect(LOCALPATH, FILEPATHNAME);

                    // The account and password go in the POST body, never in the address.
                    string[] urlParts = strURLParam.Split(new char[] { '?' }, 2);
                    // The split is limited to two parts, so only the first '?' separates path from
                    // body. For example, "/a/b?user=x&pwd=y" gives path "/a/b" and body
                    // "user=x&pwd=y"; with no '?' the whole string is the path and the body is "".
                    if (objHttpHandler.ExecutePost(strServerName, urlParts[0], urlParts.Length > 1 ? urlParts[1] : "", bProxySetting, "POST",out strResp))
                    {

                            // Trailing CR/LF is removed so the token appended to the success link
                            // has no line breaks in it.
                            strResp = strResp.Trim(new char[] { '\n', '\r' });
                            // Any response containing "SUCCESS:" counts as success, and every
                            // occurrence of the marker is removed; the rest is used as a token in
                            // the link that is opened.
                            if(strResp.Contains("SUCCESS:"))
                            {
                                strResp = strResp.Replace ("SUCCESS:","");
                                if (!string.IsNullOrEmpty(strAccType) && strAccType.ToUpper() == "IBSYNC")
                                {
                                    if (ResourceDictionary.Resources.GetResource("SuccessLink").Length > 0)
                                    {
                                        if (IDRIVEAPPLICATION == (int)BriveDor_GUI_Preferences.SmartBackup || IDRIVEAPPLICATION == (int)BriveDor_GUI_Preferences.SmartBackupExchange)
                                        Process.Start("https://" + strServerName + ResourceDictionary.Resources.GetResource("SuccessLink") + strResp);
                                        else if (IDRIVEAPPLICATION == (int)BriveDor_GUI_Preferences.BriveDor || IDRIVEAPPLICATION == (int)BriveDor_GUI_Preferences.ElmeRa)
                                            Process.Start(string.Format(ResourceDictionary.Resources.GetResource("SuccessLink"), strResp, LocalizationResourceManager.Instance.UserChosenLanguage.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries)[0]));
                                    }
                                }
                                else if (!string.IsNullOrEmpty(strAccType) && strAccType.ToUpper () == "IBWIN")
                                {
                                    // IBWIN accounts open SuccessLinkrsync with the token
                                    // appended. Other account types get no browser window even on
                                    // success.
                                    if (ResourceDictionary.Resources.GetResource("SuccessLinkrsync").Length > 0)
                                        Process.Start(ResourceDictionary.Resources.GetResource("SuccessLinkrsync") + strResp);
                                }

                            }
                            else
                            {
                                // A response without the success marker, like a failed POST below,
                                // falls back to the HomeLink page in the current language.
                                if(ResourceDictionary.Resources.GetResource("HomeLink").Length>0)
                                Process.Start(string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                            }

                    }
                    else
                    {
                        if (ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                            Process.Start(string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                    }
               
            }
            catch (Exception e)
            {
                objUtil.Write_Trace("Error in Preferences.CallBriveDorWebLinks: " + e.ToString());
            }
        }
        #endregion MyAccount Call

        #region Lable Click event

        /// <summary>
        /// Change password is offered only to a logged-in app; otherwise the public home page
        /// opens, so no credential request is made.
        /// </summary>
        private void lblChangePswd_Click(object sender, EventArgs e)
        {
            try
            {
                bool bresult = CheckforAppLogin();
                if (bresult)
                {
                    Click_ChangePassword();
                }
                else
                {
                    if (ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                        Process.Start(string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                }
            }
            catch (Exception)
            {
             
            }

        }
        #endregion

        #region ToolTip Mouse Hover Event
        #region Map New Drive Dialog Box
        /// <summary>
        /// The tooltip is attached on click, so the help text appears the next time the pointer
        /// rests on the icon.
        /// </summary>
        private void pictMapDriveHelp_Click(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(pictMapDriveHelp, TextMessages.ToolTipMessage("Preferences.pictMapDriveHelp"));
         }
        #endregion Map New Drive Dialog Box

        #region Proxy
        private void pictProxy_Click(object sender, EventArgs e)
        {
          toolTip1.SetToolTip(pictProxy, TextMessages.ToolTipMessage("Preferences.pictProxy")); 
        }
        #endregion Proxy

        #region Throttle
        private void pictBW_Click(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(pictBW, TextMessages.ToolTipMessage("Preferences.pictBW")); 
        }
        #endregion Throttle

        #endregion ToolTip Mouse Hover Event

        /// <summary>
        /// Back, Delete, Home and End always pass. Any other key is suppressed once the text
        /// already holds two characters, so typing into "12" adds nothing, and key value 109 is
        /// blocked at any length.
        /// </summary>
        private void UpDnNotify_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData != Keys.Back && e.KeyData != Keys.Delete && e.KeyCode != Keys.Home && e.KeyCode != Keys.End)
            {

                if (UpDnNotify.Text.Length >= 2 || e.KeyValue == 109)
                {
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                }
            }
        }

        private void UpDnAutoSyncDays_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void UpDnAutoSyncPerc_KeyDown(object sender, KeyEventArgs e)
        {

        }



        /// <summary>
        /// This function is used for removing the display of bubble tooltip on closing the popup window
        /// </summary>
        public void NullifyBallon()
        {
            // Emptying strBalloonTipText stops the pending balloon text from being shown after the
            // popup closes.
            try
            {
                this.strBalloonTipText = "";
            }
            catch (Exception e)
            {
                objUtil.Write_Trace("Error in NullifyBallon, Reason: " + e.ToString());
            }
        }
        #region SetDefaultINIKeys
        /// <summary>
        /// Most keys here are written only when the read returns an empty string, so values the
        /// user already set are kept. TempFolder, ENCON, FILEVER and DECRYPT are overwritten on
        /// every call.
        /// </summary>
        private void SetDefaultINIKeys()
        {
            string strComp = "";

            try
            {
                // strComp is cleared before each read so the empty test below depends only on this
                // key, whatever ReadUserProfile leaves in the ref argument.
                strComp = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "COMP", ref strComp);

                if (strComp == "")
                {
                    // Defaults when missing: COMP, INC, UNCOMP and SHUTDOWN get "0"; AUTOCON and
                    // desktopnotify get "1".
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "COMP", "0");

                }
                strComp = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "INC", ref strComp);

                if (strComp == "")
                {

                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "INC", "0");

                }

                strComp = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UNCOMP", ref strComp);

                if (strComp == "")
                {

                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UNCOMP", "0");

                }

                strComp = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOCON", ref strComp);

                if (strComp == "")
                {

                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOCON", "1");

                }
                // TempFolder is always reset to the IBWINTEMP folder under FILEPATHNAME.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "TempFolder", FILEPATHNAME + "\\IBWINTEMP");

                // ENCON is written to the per-user server profile under sUserName, so sUserName
                // must be set before this runs or the path has an empty user folder.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ENCON", "0");

                strComp = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SHUTDOWN", ref strComp);
                if (strComp == "")
                {
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SHUTDOWN", "0");

                }

                strComp = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref strComp);
                if (strComp == "")
                {
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", "1");

                }
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "FILEVER", "0");

                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DECRYPT", "0");

                strComp = "";
                // MIRROR also lives in the per-user server profile and defaults to "1" only when
                // it is missing.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MIRROR", ref strComp);
                if (strComp == "")
                {
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MIRROR", "1");

                }
            }
            catch (Exception e)
            {
                objUtil.Write_Trace("Error in SetDefaultINIKeys, Reason: " + e.ToString());
            }
        }
        #endregion SetDefaultINIKeys

        /// <summary>
        /// Same as the minimize icon: the tooltip text is set as the pointer arrives, so it follows
        /// the current language.
        /// </summary>
        private void pic_Close_MouseHover(object sender, EventArgs e)
        {
            
            toolTips.SetToolTip(pic_Close, ToolTips.GetLocalizationString("TT_CLOSE")); 
        }

        
        #region Resizing of the bottom dialog.

        /// <summary>
        /// Event triggered on resizing the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Preferences_Resize(object sender, EventArgs e)
        {
            // Layout is skipped when m_Options is min, mini or mininstall (any case, after
            // trimming) or contains "senderr" anywhere.
            if (m_Options.Trim().ToLower() != "min" 
                && m_Options.Trim().ToLower() != "mini"
                && m_Options.Trim().ToLower() != "mininstall"
                && m_Options.Trim().IndexOf("senderr", StringComparison.InvariantCultureIgnoreCase) < 0)
            {
                // On any tab other than index 1 the form is snapped back to 793x545, which undoes
                // a user resize and raises Resize once more with the fixed size.
                if (tab_PrefTabCntrl.SelectedIndex != 1)
                {
                    this.Size = new Size(793, 545);
                }
                else
                {
                    // On tab 1 the controls are anchored to the right edge. At the default width
                    // 793: pnl_TopRight 712, btnUpgrade 663, pictHelp 751, lblAppUsername 432, tab
                    // width 760 and lbl_BlueStrip 618; at height 545 the tab height is 430.
                    pnl_TopRight.Left = this.Width - 81;
                    btnUpgrade.Left = this.Width - 130;
                    pictHelp.Left = this.Width - 42;
                    // for both My acc and upgrade
                    if (btnUpgrade.Visible)
                        lblChangePswd.Left = btnUpgrade.Left - lblChangePswd.Width - 10;
                    else
                        lblChangePswd.Left = pictHelp.Left - lblChangePswd.Width - 10;

                    lblAppUsername.Left = this.Width - 361; // adjust label for 785 width(in width(793)) scenario
                    this.tab_PrefTabCntrl.Width = this.Width - 33;
                
                    tab_PrefTabCntrl.Height = this.Height - 115;
                    lbl_BlueStrip.Width = this.Width - 175;
                    pic_TopSeparator.Left = this.Width - 393;
                }
            }
        }
        #endregion Resizing of the bottom dialog.        
   
        #region Manage Scheduler

        /// <summary>
        /// Event triggerred on click of Manage Scheduler Job from Context menu.
        /// </summary>
        /// <param name="sender">Object Sender</param>
        /// <param name="e">Event arguments</param>
        private void mnuManageAllSchJob_Click(object sender, EventArgs e)
        {
            // Nothing is shown when frm_ManageSch has not been created. When it exists, the list
            // is cleared before ReadSchData reloads it, so entries are not duplicated.
            try
            {
                if (frm_ManageSch != null)
                {
                    LocalizationUtility.RenderControls(frm_ManageSch);
                    frm_ManageSch.ManageSch.Sch_list_lv.Items.Clear();                    
                    frm_ManageSch.ManageSch.ReadSchData(false, true);                    
                    // bFromMainUI picks the mode: a tray click shows the form on its own, while a
                    // request from the main UI tries to place it over that window.
                    if (!bFromMainUI)
                    {
                        frm_ManageSch.Show();
                    }
                    else
                    {
                        // The main window is found by its title, Util.ProductName; a return of 0
                        // means no such window was found.
                        int ManagSchHandle = FindWindow(null, IDComponent.Utility.Util.ProductName);
                        if (ManagSchHandle != 0)
                        {
                            HandleRef hwnd = new HandleRef(this, (IntPtr)ManagSchHandle);
                            frm_ManageSch.StartPosition = FormStartPosition.CenterParent;
                            try
                            {
                                UtilDeclare.RECT Rect;
                                if (UtilDeclare.GetWindowRect(hwnd, out Rect))
                                {
                                    // Centres the form over the found window. For example, a rect
                                    // from 100 to 900 (width 800) and a form 400 wide give Left =
                                    // 100 + (400 - 200) = 300.
                                    int win_width = Rect.Right - Rect.Left;
                                    int win_height = Rect.Bottom - Rect.Top;
                                    frm_ManageSch.Location = new Point(Rect.Left + (win_width / 2 - frm_ManageSch.Width / 2),
                                        Rect.Top + (win_height / 2 - frm_ManageSch.Height / 2));
                                }
                                // Showing with a WindowWrapper owner keeps the form above the main
                                // window while leaving both usable.
                                frm_ManageSch.Show(new WindowWrapper((IntPtr)ManagSchHandle));
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // Without a main window the form is shown modally, so the three calls
                            // after this block run only once it is closed.
                            frm_ManageSch.ShowDialog();
                        }      
                    }
                    frm_ManageSch.BringToFront();
                    frm_ManageSch.IntializeSelectedRecord();
                    SetForegroundWindow((int)frm_ManageSch.Handle);
                }               
                // reset the boolean value
                bFromMainUI = false;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("mnuScheduler_Click: " + ex.Message);
            }

        }
        #endregion

        #region Launch BriveDor.

        /// <summary>
        /// Event triggered on click of Launch BriveDor from context menu.
        /// </summary>
        /// <param name="sender">The event sender object.</param>
        /// <param name="e">The event argument.</param>
        private void mnuLaunchBriveDor_Click(object sender, EventArgs e)
        {
            LaunchBriveDor();
        }
        #endregion Launch BriveDor

        #region My Account

        /// <summary>
        /// Event triggered on click of BriveDor My Account from context menu.
        /// </summary>
        /// <param name="sender">The event sender object.</param>
        /// <param name="e">The event argument.</param>
        private void mnuBriveDorWebsite_Click(object sender, EventArgs e)
        {
            try
            {
                bool bresult = CheckforAppLogin();
                if (bresult)
                {
                    // "home" is sent as op_type, so a successful request opens the account page
                    // through the success link.
                    CallBriveDorWebLinks("home", sUserName);
                }
                else
                {
                    if (ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                        Process.Start(string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("mnuBriveDorWebsite_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Function to check for the validity of the app login.
        /// </summary>
        /// <returns>True if app is logged in, false if not logged in.</returns>
        public bool CheckforAppLogin()
        {
            string stsKey = "";
            string loginflg = "";
            // This local sUserName hides the field of the same name, so the check never changes
            // the form's stored user.
            string sUserName = "";
            string sPswd = "";
            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);

                objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + sUserName.Trim() + "\\",
                        sUserName.Trim() + ".txt", ref sPswd);
                sPswd = Util.DecryptPwd(sPswd);
                // A missing user name, or an empty decrypted password, always means not logged in,
                // whatever the status flags say.
                if (sUserName == "" || sPswd == "")
                {
                    return false;
                }
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "StatusKey", ref stsKey);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Loggedin", ref loginflg);
                //if gui was not closed properly
                if (stsKey == "1")//on proper gui close the status key will be 1
                {
                    return true;
                }
                else if (stsKey != "1" && loginflg != "1")
                {
                    return false;
                }
                else if (stsKey != "1" && loginflg == "1" && !Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME,false))
                {
                    return false;
                }
                return true;

            }
            catch (Exception e1)
            {
                objUtil.Write_Trace("CheckforAppLogin: " + e1.Message);
                return false;
            }
        }
        #endregion My Account

        /// <summary>
        /// Function to check the upgrade availability.
        /// </summary>
        /// <returns>
        /// True on successfully checking the upgrade availability.
        /// </returns>
        private bool IsShowUpgrade()
        {
            string sUser = "";
            string sAcType = "";
            string sQuoata = "";
            string sSubAcc = "";
            string sAdtvQuota = "";
            string strAccType = string.Empty;

            double dAdtvQuota;
            double dQuota;
            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUser);
                // Without a stored user name the upgrade offer defaults to true and no control is
                // touched.
                if (string.IsNullOrEmpty(sUser))
                    return true;
                sUser = sUser.Trim();

                //read SubAccount flag
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUser + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref sSubAcc);
                //Read acc type
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUser + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref strAccType);
                // Sub-accounts ("true", any case) and IBWIN accounts hide upgrade and referral
                // items, and the change-password label moves to where the hidden button ended.
                if (sSubAcc.Trim().ToLower() == "true" || strAccType.Trim().ToLower() == "ibwin")
                {
                    // if sub account visible is true hide the mnu
                    mnuQuotaUpgrade.Visible = false;
                    
                    mnuReferral.Visible = false;
                    toolStripMenuItem5.Visible = false;
                    btnUpgrade.Hide();
                    lblChangePswd.Left = btnUpgrade.Right - lblChangePswd.Width;
                    return false;
                }
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUser + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PLAN", ref sAcType);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUser + "\\", IBWINSERVERINI, ELMERAIDRIVE, "USPACEBYTES", ref sQuoata);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUser + "\\", IBWINSERVERINI, ELMERAIDRIVE, "TQUOTA", ref sAdtvQuota);

                // Missing quota values count as 0. A non-numeric value makes Convert.ToInt64
                // throw, and the catch then returns true.
                if (sQuoata == "")
                    sQuoata = "0";
                if (sAdtvQuota == "")
                    sAdtvQuota = "0";
                dQuota = Convert.ToInt64(sQuoata);
                dAdtvQuota = Convert.ToInt64(sAdtvQuota);
                // BUSINESS shows the upgrade button but returns false. Personal or Paid with
                // TQUOTA above USPACEBYTES (for example 100 vs 50) also returns false.
                if (sAcType.Trim().ToLower() == "BUSINESS".ToLower())
                {
                    lblChangePswd.Left = btnUpgrade.Left - lblChangePswd.Width - 10;
                    mnuQuotaUpgrade.Visible = true;
                    mnuQuotaUpgrade.Enabled = true;
                    btnUpgrade.Enabled = true;
                    btnUpgrade.Visible = true;
                    return false;
                }
                else if (sAcType.Trim().ToLower() == "Personal".ToLower() 
                    || sAcType.Trim().ToLower() == "Paid".ToLower())
                {
                    if (dAdtvQuota > dQuota)
                    {
                        lblChangePswd.Left = btnUpgrade.Left - lblChangePswd.Width - 10;
                        mnuQuotaUpgrade.Enabled = true;
                        mnuQuotaUpgrade.Visible = true;
                        btnUpgrade.Enabled = true;
                        btnUpgrade.Visible = true;
                        return false;
                    }
                }
                // Reached by Paid with TQUOTA at or below USPACEBYTES (for example 50 vs 100),
                // which shows the controls and returns true. Personal in that case matches neither
                // branch and returns true at the end without touching the controls.
                if (string.Compare(sAcType.Trim(), "Paid", true) == 0 && (dAdtvQuota <= dQuota))
                {
                    lblChangePswd.Left = btnUpgrade.Left - lblChangePswd.Width - 10;
                    mnuQuotaUpgrade.Enabled = true;
                    mnuQuotaUpgrade.Visible = true;
                    btnUpgrade.Enabled = true;
                    btnUpgrade.Visible = true;
                    return true;
                }
                else if (sAcType.Trim().ToLower() == "Unpaid".ToLower())
                {
                    lblChangePswd.Left = btnUpgrade.Left - lblChangePswd.Width - 10;
                    mnuQuotaUpgrade.Enabled = true;
                    mnuQuotaUpgrade.Visible = true;
                    btnUpgrade.Enabled = true;
                    btnUpgrade.Visible = true;
                    return true;
                }
                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Function to get the schedulejob status.
        /// </summary>
        /// <returns>Status based on the available schedule jobs.</returns>
        private string GetSchedulejobStatus()
        {
            try
            {
                // ContainsKey is checked first so a missing entry gives an empty status instead of
                // a lookup exception; only the exact value "1" returns the localized disabled-jobs
                // message.
                if (IniParams.ContainsKey("DisableAllSchdulers") && IniParams["DisableAllSchdulers"] == "1")
                    return LocalizationUtility.GetLocalizedMessage("MSG_DISABLEDALLSCHJOBS");
                else
                    return "";
            }
            catch (Exception e)
            {
                objUtil.Write_Trace("Error in GetSchedulejobStatus, Reason: " + e.ToString());
                return "";
            }
        }
        #endregion Form Events
    }
}
