/*
 * Fills the Preferences form from saved settings and builds its exclude lists. LoadPreferences
 * runs on the UI thread. It reads values through objUtil from the shared INI file and the per-user
 * files under LOCALPATH + IBCOMMON, sets the checkboxes, sliders and text boxes, and writes back a
 * few defaults when a key is empty. Its exclude step clears both list views, adds fixed system
 * folders through LoadDefaultExcludes, then layers saved entries from text files through
 * LoadNonDefaultExcludes, and finally ReloadExcludeItems copies both lists into lookup
 * dictionaries. The order matters because nDefaultCount counts only the fixed folders, and saved
 * entries can override their checked state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using IDComponent.Utility;
using System.Data;
using System.Linq;
using System.IO;
using Sync;
using UserControls;
namespace BackupTray
{
    public partial class Preferences : Form
    {
        #region Load Preferences

        /// <summary>
        /// Loads every preference control in one pass. Any exception, such as a non-numeric number
        /// setting, is traced and ends the pass, so controls after the failing step keep their
        /// previous values.
        /// </summary>
        void LoadPreferences()
        {
            // Marshals to the UI thread with Invoke, which blocks the calling thread until the
            // load finishes there.
            if (this.InvokeRequired)
            {
                this.Invoke(new delegateLoadPref(LoadPreferences));
            }
            else
            {
                string sOutstring = string.Empty;
                string strUname = string.Empty;
                int nOut = 0;
                try
                {
                    timer_ReadSchData.Enabled = true;
                    timer_ReadSchData.Start();
                    // The user name read here is used below to build the per-user folder paths
                    // under LOCALPATH + IBCOMMON.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "UserName", ref strUname);
                    sUserName = strUname;
                    lblAppUsername.Text = strUname;

                    string strInstall = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "Install", ref strInstall);
                    if (!String.IsNullOrEmpty(strInstall))
                    {
                        string sMPstatus = strInstall;
                        // The multi-profile option is shown only when the stored Install value
                        // equals the current Windows user name with special characters stripped,
                        // compared without case; an empty Install value hides it.
                        if (sMPstatus.ToLower() == Util.StripSpecialChars(Environment.UserName).ToLower())
                        {
                            chkMultiProfile.Show();
                            pictMultiProfileHelp.Show();
                        }
                        else
                        {
                            chkMultiProfile.Hide();
                            pictMultiProfileHelp.Hide();
                        }
                    }
                    else
                    {
                        chkMultiProfile.Hide();
                        pictMultiProfileHelp.Hide();
                    }
                    AlignAutoUpdateControl();
                    ShowNotificMsg();
                    mnuReferral.Visible = true;
                    // Sub accounts lose the upgrade button and the upgrade, referral and related
                    // menu items. The change-password label is then aligned to the right edge of
                    // the hidden button.
                    if (CheckforSubAccount(strUname)) //If sub account
                    {
                        btnUpgrade.Visible = false;
                        lblChangePswd.Left = btnUpgrade.Right - lblChangePswd.Width;
                        mnuQuotaUpgrade.Visible = false;
                        mnuReferral.Visible = false;
                        toolStripMenuItem5.Visible = false;

                    }
                    else if (getQuotaExceedMessageStatus(strUname.Trim(), CheckforQuotaExceed(strUname.Trim())))
                    {

                        // In the quota-exceeded branch, AppID "2" and "3" leave btnUpgrade's
                        // visibility as it was, while the quota menu item is still shown and
                        // enabled.
                        if (AppID != "2" && AppID != "3")
                        {
                            btnUpgrade.Visible = true;
                        }
                        lblChangePswd.Left = btnUpgrade.Left - lblChangePswd.Width - 10;

                        mnuQuotaUpgrade.Visible = true;
                        mnuQuotaUpgrade.Enabled = true;
                    }
                    else
                    {
                        btnUpgrade.Visible = true;
                        lblChangePswd.Left = btnUpgrade.Right - lblChangePswd.Width - 10;
                        mnuQuotaUpgrade.Visible = true;
                        mnuQuotaUpgrade.Enabled = true;

                    }

                    // Cleared before RSyscUserSettings runs; the CDPCHECKED test below reads the
                    // flag after that call, so CDP can be checked only when the flag is still
                    // false.
                    bIsRSyncUser = false;
                    RSyscUserSettings();
                    // Processes pending window messages before continuing with the rest of the
                    // load.
                    Application.DoEvents();

                    EnableDisableCDP(true, strUname);
                    LoadCDPFrequencyComboItems();
                    sOutstring = string.Empty;
                    // The VSS temp path comes from the OPENFILEPATH file in the user's folder,
                    // with null characters stripped.
                    objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + strUname + "\\", OPENFILEPATH, ref sOutstring);
                    txtVSStemppath.Text = Util.StripNull(sOutstring, false);
                    // Falls back to LOCALPATH when the stored path is empty or equals
                    // LocalApplicationData plus strPortable without spaces. For example, with
                    // strPortable "My App" the path compared is "<LocalAppData>\MyApp", matched
                    // without case or a trailing backslash.
                    if (txtVSStemppath.Text.Trim() == "")
                    {
                        txtVSStemppath.Text = LOCALPATH;
                    }
                    else if ((txtVSStemppath.Text.Trim().TrimEnd('\\').ToLower() == (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\" + strPortable.Replace(" ", string.Empty).Trim()).ToLower()))
                    {
                        txtVSStemppath.Text = LOCALPATH;
                    }

                    chkMultiPC.Checked = true;
                    sOutstring = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "CDPCHECKED", ref sOutstring);
                    if (sOutstring.Trim() == "1" && !bIsRSyncUser)
                    {
                        chkCDP.Checked = true;
                        string strOutString = string.Empty;
                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "CDPFREQ", ref strOutString);
                        // The saved CDPFREQ value is matched against the dictionary values to find
                        // the display text. If nothing matches, FirstOrDefault returns the default
                        // pair, whose Key is null.
                        KeyValuePair<string, string> itemFrequency = dictCDPFrequencyItems.Where(item => item.Value == strOutString).FirstOrDefault();
                        string sdefaultText = itemFrequency.Key;
                        // The handler is detached while Text is set and reattached afterwards, so
                        // loading the saved frequency does not run
                        // cmbCDPFreq_SelectedIndexChanged.
                        cmbCDPFreq.SelectedIndexChanged -= new System.EventHandler(cmbCDPFreq_SelectedIndexChanged);
                        cmbCDPFreq.Text = sdefaultText;
                        cmbCDPFreq.SelectedIndexChanged += new System.EventHandler(cmbCDPFreq_SelectedIndexChanged);
                        cmbCDPFreq.Enabled = true;
                        lblCDPFreq.Enabled = true;
                    }
                    else
                    {
                        chkCDP.Checked = false;
                        cmbCDPFreq.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("CMB_FREQ_ITEM_REALTIME");
                    }

                    sOutstring = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "USEVSS", ref sOutstring);
                    // VSS defaults to on: an empty USEVSS value counts the same as "1" and enables
                    // the temp path controls.
                    if (String.IsNullOrEmpty(sOutstring) || sOutstring == "1")
                    {
                        chkVSSforOPenfiles.Checked = true;
                        txtVSStemppath.Enabled = true;
                        btnVSStemppath.Enabled = true;
                    }
                    else
                    {
                        chkVSSforOPenfiles.Checked = false;
                        txtVSStemppath.Enabled = false;
                        btnVSStemppath.Enabled = false;
                    }
                    sOutstring = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "AUTOPAUSECHECK", ref sOutstring);
                    // With auto-pause on, both sliders come from the AUTOPAUSE section. With it
                    // off, only the bandwidth slider is loaded, from the user's section, and the
                    // pause slider and its labels are hidden.
                    if (sOutstring == "1")
                    {
                        chkbandwidth.Checked = true;
                        //AUTOPAUSE BANDWIDTH
                        sOutstring = string.Empty;
                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, @"AUTOPAUSE", @"BANDWIDTH", ref sOutstring);
                        if (sOutstring == "")
                        {
                            // An empty AUTOPAUSE BANDWIDTH uses cCaption, unlike the other
                            // bandwidth reads, which default to 100.
                            nOut = cCaption;
                        }
                        else
                        {
                            // Convert.ToUInt16 throws on text that is not a whole number from 0 to
                            // 65535, which sends control to the outer catch.
                            nOut = Convert.ToUInt16(sOutstring);
                        }
                        sliderBandwidth.Value = nOut;
                        //AUTOPAUSE BANDWIDTHPAUSE
                        sOutstring = string.Empty;
                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, @"AUTOPAUSE", @"BANDWIDTHPAUSE", ref sOutstring);
                        if (sOutstring == "")
                        {
                            nOut = 100;
                        }
                        else
                        {
                            nOut = Convert.ToUInt16(sOutstring);
                        }
                        Sliderpause.Value = (int)Convert.ToUInt16(nOut);

                    }
                    else
                    {

                        chkbandwidth.Checked = false;
                        Sliderpause.Visible = false;
                        lblPause.Visible = false;
                        lblBW2.Visible = false;
                        lblBW1.Text = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("THROTTLEVALUE");

                        //BANDWIDTH IN BACKUP
                        sOutstring = string.Empty;
                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "BANDWIDTH", ref sOutstring);
                        if (sOutstring == "")
                        {
                            nOut = 100;
                        }
                        else
                        {
                            nOut = Convert.ToUInt16(sOutstring);
                        }
                        sliderBandwidth.Value = nOut;
                    }
                    // The percentage labels are set from the slider values after either branch, so
                    // each label shows whatever value its slider ended up with.
                    lablBandWidth.Text = sliderBandwidth.Value + "%";
                    lblPause.Text = Sliderpause.Value + "%";
                    sOutstring = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUname.Trim() + "\\", IBWINSERVERINI, this.ELMERAIDRIVE, "SchAlert", ref sOutstring);
                    // An empty SchAlert counts as on and is written back as "1", so the default is
                    // saved on the first load.
                    if (string.IsNullOrEmpty(sOutstring) || sOutstring.Trim() == "1")
                    {
                        if (string.IsNullOrEmpty(sOutstring))
                        {
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + strUname.Trim() + "\\", IBWINSERVERINI, this.ELMERAIDRIVE, "SchAlert", "1");
                        }
                        chk7DaysAlert.Checked = true;
                    }
                    else
                    {
                        chk7DaysAlert.Checked = false;
                    }
                    sOutstring = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUname.Trim() + "\\", IBWINSERVERINI, this.ELMERAIDRIVE, "NoofDays", ref sOutstring);
                    if (sOutstring == "")
                    {
                        nOut = 0;
                    }
                    else
                    {
                        nOut = Convert.ToUInt16(sOutstring);
                    }
                    // Clamps the reminder day count to 2..30, though a stored 1 is kept. For
                    // example, empty gives 0, which becomes 2; 1 stays 1; 15 stays 15; 45 becomes
                    // 30.
                    if ((nOut > 0) && (nOut <= 30))
                    {
                        UpDnNotify.Value = nOut;
                    }
                    else if (nOut > 30)
                    {
                        UpDnNotify.Value = 30;
                    }
                    else if (nOut < 2)
                    {
                        UpDnNotify.Value = 2;
                    }

                    // The day count can be edited only while the reminder alert is checked.
                    if (chk7DaysAlert.Checked)
                    {
                        UpDnNotify.Enabled = true;
                    }
                    else
                    {
                        UpDnNotify.Enabled = false;
                    }

                    sOutstring = string.Empty;
                    sOutstring = string.Empty;
                    // sUserName holds the same name as strUname, set near the start. An empty
                    // MIRROR value counts as mirror mode.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, this.ELMERAIDRIVE, "MIRROR", ref sOutstring);
                    if (string.IsNullOrEmpty(sOutstring) || sOutstring == "1")
                    {
                        sOutstring = string.Empty;
                        //changes to restrict changing storage 
                        if (IsInteractiveBackupCompleted()) textBox_MPC.Enabled = true; else textBox_MPC.Enabled = false;
                        sOutstring = objUtil.GetCompName(sUserName).Trim();
                        textBox_MPC.Text = sOutstring.Trim().ToUpper();
                        cmbMirrRel.SelectedIndex = 0;
                        _NoMirrorPath = false;
                        EnableDisableCDP(false, sUserName);
                    }
                    else
                    {
                        // In the other mode the storage text is read-only and comes from the first
                        // line of the BACKUP_LOCATION file. If that line is empty, the computer
                        // name is used.
                        textBox_MPC.Enabled = false;
                        sOutstring = string.Empty;
                        objUtil.Read_File_Line(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", BACKUP_LOCATION, ref sOutstring);
                        if (!String.IsNullOrEmpty(sOutstring))
                        {
                            textBox_MPC.Text = sOutstring.Trim();
                        }
                        else
                        {
                            textBox_MPC.Text = objUtil.GetCompName(sUserName);
                        }
                        cmbMirrRel.SelectedIndex = 1;
                        _NoMirrorPath = true;
                        // CDP controls are passed true here and false in mirror mode, after the
                        // earlier call with true for the same user.
                        EnableDisableCDP(true, sUserName);
                    }
                    // Set before the shutdown, exclude, restore, version and auto-update settings
                    // are loaded.
                    IsLoadComplete = true;

                    sOutstring = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "SHUTDOWN", ref sOutstring);
                    if (sOutstring.Trim() == "1")
                    {
                        chkshutdown.Checked = true;
                    }
                    else
                    {
                        chkshutdown.Checked = false;
                    }

                    //Exclude List
                    #region Exclude File Items

                    lvwExclFullPath.Items.Clear();
                    // Both lists are cleared first so that LoadDefaultExcludes starts from an
                    // empty list and its nDefaultCount covers only the fixed folders.
                    lvwExclPartPath.Items.Clear();
                    LoadDefaultExcludes();
                    LoadNonDefaultExcludes();

                    // Runs last, so the dictionaries copy the lists only after defaults and saved
                    // entries are merged.
                    ReloadExcludeItems();
                    #endregion

                    sOutstring = string.Empty;
                    if (strUname != "")
                    {
                        objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + strUname.Trim() + "\\", strUname.Trim() + ".txt", ref sOutstring);
                        sOutstring = Util.DecryptPwd(sOutstring);
                    }


                    IsShowUpgrade();


                    sOutstring = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "RESTORELOC", ref sOutstring);
                    if (sOutstring.Trim() == "1")
                    {
                        chkRestoreDest.Checked = true;
                    }
                    else
                    {
                        chkRestoreDest.Checked = false;
                    }
                    sOutstring = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "SLEEPMODE", ref sOutstring);
                    if (sOutstring.Trim() == "1")
                    {
                        chkSleepMode.Checked = true;
                    }
                    else
                    {
                        chkSleepMode.Checked = false;
                    }
                    sOutstring = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "SingleProfile", ref sOutstring);
                    if (!string.IsNullOrEmpty(sOutstring))
                    {
                        // SingleProfile holds user names separated by "<<". A match with the
                        // current stripped user name checks the option; no match leaves the
                        // checkbox unchanged.
                        string[] arrProfiles = sOutstring.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                        if (arrProfiles.Count() > 0)
                        {
                            if (arrProfiles.Any(k => k.ToLower() == Util.StripSpecialChars(Environment.UserName).ToLower()))
                            {
                                chkMultiProfile.Checked = true;

                            }
                        }
                    }
                    sOutstring = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "VERSIONS", ref sOutstring);
                    // For AppID "1" and "4" an empty VERSIONS value is saved as "1" and checks the
                    // box. For other AppIDs an empty value leaves it unchecked.
                    if (AppID == "1" || AppID == "4")
                    {
                        if (String.IsNullOrEmpty(sOutstring))
                        {
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "VERSIONS", "1");
                            sOutstring = "1";
                        }
                    }
                    if (sOutstring.Trim() == "1")
                    {
                        chkVer.Checked = true;
                    }
                    else
                    {
                        chkVer.Checked = false;
                    }
                    string UpdateStatus = string.Empty;
                    string AutoUpdateDate = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "AutoUpdateDate", ref AutoUpdateDate);
                    // An AutoUpdateDate of "-1" turns auto update off, clears the date and saves
                    // status "0". Otherwise an empty status means on, and any status other than
                    // "1" means off.
                    if (!String.IsNullOrEmpty(AutoUpdateDate) && AutoUpdateDate == "-1")
                    {
                        chkEnableAutoUpdate.Checked = false;
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "AutoUpdateDate", string.Empty);
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "AutoUpdateStatus", "0");

                    }
                    else
                    {
                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, "AutoUpdateStatus", ref UpdateStatus);
                        if (String.IsNullOrEmpty(UpdateStatus))
                        {
                            chkEnableAutoUpdate.Checked = true;
                        }
                        else
                        {
                            chkEnableAutoUpdate.Checked = ((UpdateStatus == "1") ? true : false);
                        }
                    }

                }//try
                catch (Exception ex)
                {
                    objUtil.Write_Trace("Error in Preferences.LoadPreferences: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Rebuilds three lookups from the lists: full paths, and partial paths split by ImageIndex
        /// (0 for files, 1 for folders). Each maps item text to its checked state. ToDictionary
        /// throws on duplicate texts; the empty catch then leaves that dictionary cleared and the
        /// ones after it unrebuilt.
        /// </summary>
        private void ReloadExcludeItems()
        {
            try
            {
                #region FullpathExcludeItems
                dictExcludeItems.Clear();
                dictExcludeItems = lvwExclFullPath.Items.Cast<ListViewItem>().ToDictionary(item => item.Text, item => item.Checked);
                #endregion

                #region PartialpathExcludeFiles
                dictPartialExcludeFileItems.Clear();
                dictPartialExcludeFileItems = lvwExclPartPath.Items.Cast<ListViewItem>().Where(item => item.ImageIndex == 0).ToDictionary(item => item.Text, item => item.Checked);
                #endregion

                #region PartialpathExcludeFolders
                dictPartialExcludeFolderItems.Clear();
                dictPartialExcludeFolderItems = lvwExclPartPath.Items.Cast<ListViewItem>().Where(item => item.ImageIndex == 1).ToDictionary(item => item.Text, item => item.Checked);
                #endregion
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Merges a saved exclude file into a list. Each line is a path followed by one flag
        /// character, where "1" means checked. For example, "C:\Data1" gives the text "C:\Data",
        /// checked. Nothing is loaded when Read_File returns false.
        /// </summary>
        private void ReadAndLoadNonDefExData(string sFileName, ref ListView lstExclude, bool bFolder)
        {
            ListViewItem newItem;
            string[] arrOptions = null;
            char[] delimiters = new char[] { '\r', '\n' };
            try
            {
                string strTempString = string.Empty;

                string sExcludeData = String.Empty;
                if (objUtil.Read_File(LOCALPATH + IBCOMMON + "\\", sFileName, ref sExcludeData))
                {
                    // Splitting on both CR and LF with RemoveEmptyEntries handles either line
                    // ending and skips blank lines.
                    arrOptions = sExcludeData.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string Current in arrOptions)
                    {
                        #region ExcludeData
                        if ((!string.IsNullOrEmpty(Current)) && (Current.Length > 0))
                        {
                            strTempString = Current.Substring(0, Current.Length - 1);
                            // A new item is added when no item has this text, or when the item
                            // found by that key is of the other kind (folder vs file). Otherwise
                            // the existing item keeps its place and only its checked state is
                            // updated from the flag.
                            if(!lstExclude.Items.Cast<ListViewItem>().Any(item => item.Text == strTempString) ||
                                (lstExclude.Items[strTempString].ImageIndex == 1 && !bFolder) || 
                                (lstExclude.Items[strTempString].ImageIndex == 0 && bFolder))
                            {
                                // The item's key and text are both the path, so later lookups by
                                // key such as Items[path] find it; the image index records whether
                                // it is a folder (1) or a file (0).
                                newItem = lstExclude.Items.Add(strTempString, strTempString, bFolder?1:0);
                                newItem.Checked = (Current.Substring(Current.Length - 1, 0x1) == "1") ? true : false;
                            }
                            else
                            {
                                ListViewItem lstViewitem = lstExclude.Items[strTempString];
                                lstViewitem.Checked = (Current.Substring(Current.Length - 1, 0x1) == "1") ? true : false;
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception exc)
            {
                objUtil.Write_Trace("Error in Preferences.ReadAndLoadNonDefExData: " + exc.Message);

            }
        }
        /// <summary>
        /// Layers the saved exclude files over the default folders. Full-path folders and files go
        /// into lvwExclFullPath, and wildcard folders and files go into lvwExclPartPath.
        /// </summary>
        private void LoadNonDefaultExcludes()
        {
            try
            {
                lvwExclFullPath.SmallImageList = imageListFilesDir;
                lvwExclPartPath.SmallImageList = imageListFilesDir;
                // When ExcludeOption.txt exists, it can uncheck default folders or add more.
                // Without it, every item in the list, which at this point holds only the defaults,
                // is checked.
                if (File.Exists(LOCALPATH + IBCOMMON + "\\ExcludeOption.txt"))
                {
                    ReadAndLoadNonDefExData("ExcludeOption.txt", ref lvwExclFullPath, true);
                }
                else
                {
                    for (int x = 0; x < lvwExclFullPath.Items.Count; x++)
                    {
                        lvwExclFullPath.Items[x].Checked = true;
                    }
                }
                ReadAndLoadNonDefExData("ExcludeFileFullpath.txt", ref lvwExclFullPath, false);
                ReadAndLoadNonDefExData("ExcludeWldFld.txt", ref lvwExclPartPath, true);
                ReadAndLoadNonDefExData("ExcludeWldFile.txt", ref lvwExclPartPath, false);
                // Makes sure the portable path, with spaces removed, is in the partial list. If it
                // is missing, it is appended to the partial-folder exclude file and added as a
                // checked folder item.
                if (!lvwExclPartPath.Items.ContainsKey(strPortablePath.Replace(" ", string.Empty)))
                {
                    string sWriteContent = string.Empty;

                    // A newline is written before the entry only when the list already holds
                    // items, so an empty list gives a file that starts with the entry.
                    if (lvwExclPartPath.Items.Count > 0)
                    {
                        sWriteContent = Environment.NewLine + strPortablePath.Replace(" ", string.Empty) + "1";
                    }
                    else
                    {
                        sWriteContent = strPortablePath.Replace(" ", string.Empty) + "1";
                    }
                    objUtil.File_WriteAppend(LOCALPATH + IBCOMMON + "\\", EXLUDE_PARTIALFOLDERPATH, sWriteContent, true, true, 0, Encoding.Unicode);
                    ListViewItem lstItem = lvwExclPartPath.Items.Add(strPortablePath.Replace(" ", string.Empty), 1);
                    lstItem.Checked = true;
                }
            }
            catch (Exception exc)
            {
                objUtil.Write_Trace("Error in Preferences.LoadNonDefaultExcludes: " + exc.Message);
            }
        }

        /// <summary>
        /// Resolves one system folder from sIniKey and adds it to lvwExclFullPath as a checked
        /// folder item when no item has that text yet. An unrecognised key leaves the path empty
        /// and adds nothing.
        /// </summary>
        private void ReadAndLoadDefExData(string sFileName, ref ListView lstExclude, string sIniKey, bool bFolder)
        {
            ListViewItem newItem;
            string strTempString = "";
            string dir = "";
            object temp = null;
            try
            {
                switch (sIniKey)
                {
                    case "WinDir":
                        // Reads the lower-case "windir" environment variable.
                        strTempString = System.Environment.GetEnvironmentVariable(sIniKey.ToLower()).ToString();
                        break;

                    case "Temp":
                        // GetTempPath returns a path ending in a backslash, which is trimmed
                        // before the item is added.
                        strTempString = System.IO.Path.GetTempPath().ToString();
                        break;

                    case "IBFLD":
                        strTempString = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath).ToString();
                        break;

                    case "TempIntDir":
                        strTempString = System.Environment.GetFolderPath(System.Environment.SpecialFolder.InternetCache).ToString();
                        break;

                    case "Cookies":
                        strTempString = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Cookies).ToString();
                        break;
                    case "IBFLD_APP":
                        strTempString = LOCALPATH;
                        break;
                    case "VistaMusic":
                        // The music, video and picture folders are built from the Personal shell
                        // folder value: HKEY_CURRENT_USER first, then HKEY_LOCAL_MACHINE. Any
                        // trailing backslash is trimmed and a fixed subfolder name is appended. If
                        // neither value exists, dir stays empty and the result is just the
                        // subfolder part, such as "\My Music".
                        temp = Util.ReadFromRegistry("HKEY_CURRENT_USER", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Personal");
                        if (temp != null)
                        {
                            dir = temp.ToString();
                        }
                        else
                        {
                            temp = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Personal");
                            if (temp != null)
                            {
                                dir = temp.ToString();
                            }
                        }
                        if (!String.IsNullOrEmpty(dir) && dir.EndsWith("\\"))
                        {
                            dir = dir.TrimEnd(new char[] { '\\' });
                        }
                        strTempString = dir + "\\My Music";
                        break;
                    case "VistaVideos":
                        temp = Util.ReadFromRegistry("HKEY_CURRENT_USER", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Personal");
                        if (temp != null)
                        {
                            dir = temp.ToString();
                        }
                        else
                        {
                            temp = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Personal");
                            if (temp != null)
                            {
                                dir = temp.ToString();
                            }
                        }
                        if (!String.IsNullOrEmpty(dir) && dir.EndsWith("\\"))
                        {
                            dir = dir.TrimEnd(new char[] { '\\' });
                        }
                        strTempString = dir + "\\My Videos";
                        break;
                    case "VistaPictures":
                        temp = Util.ReadFromRegistry("HKEY_CURRENT_USER", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Personal");
                        if (temp != null)
                        {
                            dir = temp.ToString();
                        }
                        else
                        {
                            temp = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Personal");
                            if (temp != null)
                            {
                                dir = temp.ToString();
                            }
                        }
                        if (!String.IsNullOrEmpty(dir) && dir.EndsWith("\\"))
                        {
                            dir = dir.TrimEnd(new char[] { '\\' });
                        }
                        strTempString = dir + "\\My Pictures";
                        break;
                    case "VistaApplicationData":
                        // The same lookup, but it uses the Local AppData shell folder value and
                        // appends "\Application Data".
                        temp = Util.ReadFromRegistry("HKEY_CURRENT_USER", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Local AppData");
                        if (temp != null)
                        {
                            dir = temp.ToString();
                        }
                        else
                        {
                            temp = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Local AppData");
                            if (temp != null)
                            {
                                dir = temp.ToString();
                            }
                        }
                        if (!String.IsNullOrEmpty(dir) && dir.EndsWith("\\"))
                        {
                            dir = dir.TrimEnd(new char[] { '\\' });
                        }
                        strTempString = dir + "\\Application Data";
                        break;
                }
                if (!string.IsNullOrEmpty(strTempString))
                {
                    // The duplicate check compares the text before any trailing backslash is
                    // trimmed.
                    if (!lvwExclFullPath.Items.Cast<ListViewItem>().Any(item => item.Text == strTempString))
                    {
                        if (strTempString.EndsWith("\\"))
                        {
                            strTempString = strTempString.TrimEnd(new char[] { '\\' });
                        }
                        newItem = lvwExclFullPath.Items.Add(strTempString, strTempString, 1);
                        newItem.Checked = true;

                    }
                }
            }
            catch (Exception exc)
            {
                objUtil.Write_Trace("Error in Preferences.ReadAndLoadDefExData: " + exc.Message);

            }
        }
        /// <summary>
        /// Adds the fixed system folders. The application-data folder and the music, video, picture
        /// and application-data folders are added only when the OS major version is above 5.
        /// nDefaultCount then records how many items the list holds.
        /// </summary>
        private void LoadDefaultExcludes()
        {

            try
            {
                ReadAndLoadDefExData("ExcludeOption.txt", ref lvwExclFullPath, "WinDir", true);
                ReadAndLoadDefExData("ExcludeOption.txt", ref lvwExclFullPath, "Temp", true);
                ReadAndLoadDefExData("ExcludeOption.txt", ref lvwExclFullPath, "IBFLD", true);
                ReadAndLoadDefExData("ExcludeOption.txt", ref lvwExclFullPath, "TempIntDir", true);
                ReadAndLoadDefExData("ExcludeOption.txt", ref lvwExclFullPath, "Cookies", true);
                if (System.Environment.OSVersion.Version.Major > 5)
                {
                    ReadAndLoadDefExData("ExcludeOption.txt", ref lvwExclFullPath, "IBFLD_APP", true);
                    ReadAndLoadDefExData("ExcludeOption.txt", ref lvwExclFullPath, "VistaMusic", true);
                    ReadAndLoadDefExData("ExcludeOption.txt", ref lvwExclFullPath, "VistaVideos", true);
                    ReadAndLoadDefExData("ExcludeOption.txt", ref lvwExclFullPath, "VistaPictures", true);
                    ReadAndLoadDefExData("ExcludeOption.txt", ref lvwExclFullPath, "VistaApplicationData", true);
                }
                nDefaultCount = lvwExclFullPath.Items.Count;
            }
            catch (Exception exc)
            {
                objUtil.Write_Trace("Error in Preferences.LoadDefaultExcludes: " + exc.Message);
            }

        }

        /// <summary>
        /// Saves one item's checked state as "True" or "False" under sIniKey in the shared INI
        /// file. The item is looked up by the key sIniKey, so a missing key gives null, and the
        /// resulting exception is traced.
        /// </summary>
        private void SaveDefaultExcludes(ref ListView lstExclude, string sIniKey, bool bFolder)
        {
            try
            {

                ListViewItem lstView = lstExclude.Items[sIniKey];
                if (lstView.Checked.Equals(true))
                {
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, sIniKey, "True");
                }
                else
                {
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, this.ELMERAIDRIVE, sIniKey, "False");
                }

            }
            catch (Exception exc)
            {

                objUtil.Write_Trace("Error in Preferences.SaveDefaultExcludes: " + exc.Message);


            }
        }
        #endregion
    }
}
