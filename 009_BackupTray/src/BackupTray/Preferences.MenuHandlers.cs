/*
 * Handles the Preferences form's user and remote events for a backup tray program. The
 * mapped-drive handlers keep arrMapDetails, indexed by the drive combo's selection, in step with
 * the share, user name, password and authentication controls, and call SaveMapDriveDetails after
 * each edit. The exclusion handlers edit two list views, where image index 0 marks a file and 1 a
 * folder, and persist them through SaveExcludes. The tray menu and window handlers open the form
 * on a chosen tab through OpenSelectedTab, hide it to the tray or end the process.
 * RemoteLoadMethod turns TCP commands into UI actions and IniParams entries on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.BackupCalls;
using IDComponent.BackupSetFile;
using IDComponent.Utility;
using IDComponent.Utility.UNC;
using IDComponent.TCP;
using Microsoft.Win32;
using UserControls;
using UserControls.Utility;

namespace BackupTray
{
    public partial class Preferences : Form
    {
 
        /// <summary>
        /// Loads the selected mapped drive into the share, authentication, user and password
        /// controls. Before that, it refreshes the stored share path when the drive's current UNC
        /// path no longer matches it. With no selection the index is -1, so the list lookup throws
        /// and the error is only traced.
        /// </summary>
        private void cmbMapDriveList_SelectedIndexChanged(object sender, EventArgs e)
        {            
            string remotePath;
            string erroneous;
            UncUtil objUNC = new UncUtil(LOCALPATH, FILEPATHNAME);
            try
            {
                MapDetails objNetworkBackupLocation = arrMapDetails[cmbMapDriveList.SelectedIndex];
                remotePath = arrMapDetails[cmbMapDriveList.SelectedIndex].sharepath;
                // The drive letter is resolved to its current UNC path. The result is compared
                // with the stored share below, and a result that contains a colon is never taken
                // as a new share.
                erroneous = objUNC.GetUNCPath(arrMapDetails[cmbMapDriveList.SelectedIndex].driveletter);
                // The stored share path holds XML-escaped ampersands and apostrophes, and they are
                // unescaped so the comparison sees the same characters as the resolved path.
                // Example: "\\srv\A&amp;B" becomes "\\srv\A&B".
                remotePath = remotePath.Replace("&amp;", "&");
                remotePath = remotePath.Replace("&apos;", "'");
                // Only a resolved path that differs and has no colon counts as a changed network
                // share. The entry is then marked as needing authentication.
                if (remotePath != erroneous && !erroneous.Contains(":"))
                {         
                    objNetworkBackupLocation.authenticate = 1;
                    string remotePath1 = objUNC.GetUNCPath(arrMapDetails[cmbMapDriveList.SelectedIndex].driveletter);
                    // The second lookup is trimmed and compared, ignoring case, with the stored
                    // share as saved rather than with the unescaped copy. On a real difference,
                    // the entry takes the new share, the current Windows user name and a cleared
                    // password.
                    if (!string.IsNullOrEmpty(remotePath1) && !remotePath1.Trim().Equals(objNetworkBackupLocation.sharepath.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        objNetworkBackupLocation.sharepath = remotePath1;
                        objNetworkBackupLocation.username = Environment.UserName;
                        objNetworkBackupLocation.Password = "";
                    }
                    // The edited copy is written back into arrMapDetails so the list holds the
                    // change. The controls below are filled from the list, not from the local
                    // copy.
                    arrMapDetails[cmbMapDriveList.SelectedIndex] = objNetworkBackupLocation;
                }
                // Filling these controls can raise the change handlers below, which write the same
                // values back and call SaveMapDriveDetails.
                txtShareName.Text = arrMapDetails[cmbMapDriveList.SelectedIndex].sharepath;
                
                if (arrMapDetails[cmbMapDriveList.SelectedIndex].authenticate == 1)
                {
                    chkAuthentication.Checked = true;
                }
                else
                {
                    chkAuthentication.Checked = false;
                }
                txtMapUsername.Text = arrMapDetails[cmbMapDriveList.SelectedIndex].username;
                txtMapPassword.Text = arrMapDetails[cmbMapDriveList.SelectedIndex].Password;
               
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.cmbMapDriveList_SelectedIndexChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the typed user name into the selected drive's entry and saves all drive details
        /// on every keystroke. With no drive selected it returns at once.
        /// </summary>
        private void txtMapUsername_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbMapDriveList.SelectedIndex < 0)
                { return; }
                MapDetails objNetworkBackupLocation = arrMapDetails[cmbMapDriveList.SelectedIndex];
                objNetworkBackupLocation.username = txtMapUsername.Text;
                arrMapDetails[cmbMapDriveList.SelectedIndex] = objNetworkBackupLocation;
                SaveMapDriveDetails();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.txtMapUsername_TextChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Works like the user name handler, for the password field: each change is stored in the
        /// selected entry and saved at once.
        /// </summary>
        private void txtMapPassword_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbMapDriveList.SelectedIndex < 0)
                { return; }
                MapDetails objNetworkBackupLocation = arrMapDetails[cmbMapDriveList.SelectedIndex];
                objNetworkBackupLocation.Password = txtMapPassword.Text;
                arrMapDetails[cmbMapDriveList.SelectedIndex] = objNetworkBackupLocation;
                SaveMapDriveDetails();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.txtMapPassword_TextChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Turns authentication on or off for the selected drive. Turning it off also disables and
        /// clears the user and password boxes, which can raise their change handlers before this
        /// entry is saved with authenticate set to 0.
        /// </summary>
        private void chkAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbMapDriveList.Text == null)
                { chkAuthentication.Checked = false; }
                // A selection of -1 returns here, before the list lookup.
                if (cmbMapDriveList.SelectedIndex < 0 || cmbMapDriveList.SelectedIndex > arrMapDetails.Count) return;
                MapDetails objNetworkBackupLocation = arrMapDetails[cmbMapDriveList.SelectedIndex];
                if (chkAuthentication.Checked)
                {
                    txtMapUsername.Enabled = true;
                    txtMapPassword.Enabled = true;
                    objNetworkBackupLocation.authenticate = 1;
                }
                else
                {
                    txtMapUsername.Enabled = false;
                    txtMapPassword.Enabled = false;
                    txtMapPassword.Text = "";
                    txtMapUsername.Text = "";
                    objNetworkBackupLocation.authenticate = 0;
                }
                arrMapDetails[cmbMapDriveList.SelectedIndex] = objNetworkBackupLocation;
                SaveMapDriveDetails();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.chkAuthentication_CheckedChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// A right-click assigns this label's help text, looked up under the key
        /// "Preferences.lblBWThrottle", to the shared toolTip1, so the text appears on later
        /// hovers. Other buttons do nothing. The next handlers follow the same pattern for their
        /// own controls.
        /// </summary>
        private void lblBWThrottle_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    toolTip1.SetToolTip((Label) lblBWThrottle,TextMessages.ToolTipMessage("Preferences.lblBWThrottle"));
                }            
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.lblBWThrottle_MouseUp: " + ex.Message);
            }
        }

        /// <summary>
        /// Right-click help for the manual radio button, with a message key built from the form and
        /// control name.
        /// </summary>
        private void rbManual_MouseUp(object sender, MouseEventArgs e)
        {
            try {
                if (e.Button == MouseButtons.Right) {
                    toolTip1.SetToolTip((RadioButton)rbManual,TextMessages.ToolTipMessage("Preferences.rbManual"));
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.rbManual_MouseUp: " + ex.Message);
            }
        }

        /// <summary>
        /// Right-click help for the automatic radio button, keyed the same way.
        /// </summary>
        private void rbAuto_MouseUp(object sender, MouseEventArgs e)
        {
            try {
                if (e.Button == MouseButtons.Right) {
                    toolTip1.SetToolTip((RadioButton)rbAuto,TextMessages.ToolTipMessage("Preferences.rbAuto"));
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.rbAuto_MouseUp: " + ex.Message);
            }
        }

        /// <summary>
        /// Right-click help for the proxy authentication check box.
        /// </summary>
        private void chkProxyAuthenticate_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    toolTip1.SetToolTip((CheckBox)chkProxyAuthenticate,
                        TextMessages.ToolTipMessage("Preferences.chkProxyAuthenticate"));
                }            
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.chkProxyAuthenticate_MouseUp: " + ex.Message);
            }
        }

        /// <summary>
        /// Right-click help for the shutdown check box.
        /// </summary>
        private void chkshutdown_MouseUp(object sender, MouseEventArgs e)
        {
            try {
                if (e.Button == MouseButtons.Right) {
                    toolTip1.SetToolTip((CheckBox)chkshutdown,
                        TextMessages.ToolTipMessage("Preferences.chkshutdown"));
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.chkshutdown_MouseUp: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the upgrade page. A logged-in user goes through CallBriveDorWebLinks with the
        /// current user name. Otherwise the UpgradeLink resource is passed to Process.Start, which
        /// hands it to the shell, and an empty resource means nothing happens.
        /// </summary>
        private void mnuUpgradeAccount_Click(object sender, EventArgs e)
        {
            try {
                bool ApplogIn = CheckforAppLogin();
                if (ApplogIn) {
                    CallBriveDorWebLinks("upgrade", sUserName);
                }
                else if (ResourceDictionary.Resources.GetResource("UpgradeLink").Length > 0) {
                    Process.Start(ResourceDictionary.Resources.GetResource("UpgradeLink"));
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuUpgradeAccount_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the form on tab 0 when the profile's "Loggedin" value is exactly "1", and on tab 3
        /// otherwise, which is the tab the PROXY remote command also opens. sLoggedIn starts empty,
        /// so tab 3 is chosen if the read leaves it untouched.
        /// </summary>
        private void mnuPreferences_Click(object sender, EventArgs e)
        {
            try {
                string sLoggedIn = String.Empty;
                ///check if any user logged in
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Loggedin", ref sLoggedIn);
                if (sLoggedIn == "1") {
                    OpenSelectedTab(0);
                }
                else {
                    OpenSelectedTab(3);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuPreferences_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Restores the form to a fixed 793 by 545 size and re-applies localized text. It then
        /// selects the given tab and reloads the preferences, mapped-drive and proxy data before
        /// showing the window and raising it. Any exception is swallowed without a trace entry, so
        /// a failing load leaves the window partly prepared.
        /// </summary>
        private void OpenSelectedTab(int index) {
            try
            {
                // MinimumSize equals the size set next, so the form can't be shrunk below its
                // opening size.
                this.MinimumSize = new System.Drawing.Size(793, 545);

                this.Size = new Size(793, 545);
                LocalizationUtility.RenderControls((Control)this);                
                this.WindowState = FormWindowState.Normal;
                tab_PrefTabCntrl.SelectedIndex = index;
                LoadPreferences();
                LoadMapDriveDetails();
                LoadProxyDetails();
                // ShowWindow with 1, the Win32 show-normal command, displays and restores the
                // window through its handle. SetForegroundWindow, Focus and BringToFront then
                // raise it above other windows, and DoEvents lets pending messages such as paints
                // run.
                ShowWindow((int)this.Handle, 1);
                AlignAutoUpdateControl();
                SetForegroundWindow((int)this.Handle);
                this.Focus();
                this.BringToFront();
                Application.DoEvents();
            }
            catch
            {
            }
        }

       
        /// <summary>
        /// Tray menu shutdown. Any failure inside ApplicationClose is traced.
        /// </summary>
        private void mnuShutdownIndicator_Click(object sender, EventArgs e)
        {
            try
            {
                ApplicationClose();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuShutdownIndicator_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Shuts the program down: it stops the TCP listener, calls pUnHook and releases the
        /// application mutex before asking Windows Forms to exit. The final Kill ends the process
        /// at once, so threads still running after Application.Exit can't keep it alive.
        /// </summary>
        private void ApplicationClose() {
            if (TCPClientWrapper.Instance != null)
                TCPClientWrapper.Instance.StopListening();
            pUnHook();
            if (m_AppMutex != null)
            {
                m_AppMutex.ReleaseMutex();
            }
            Application.Exit();
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Lets the user pick files or folders to exclude by full path and adds them, checked, to
        /// lvwExclFullPath. Entries of three characters or fewer, such as a drive root "C:\", are
        /// skipped, and so is the "My Computer" node.
        /// </summary>
        private void mnuExclInsertFullPathFile_Click(object sender, EventArgs e)
        {
            try
            {
                UserControls.LocalFileBrowseDialog objLocalDialog = new UserControls.LocalFileBrowseDialog();
                objLocalDialog.Caption = LocalizationUtility.GetLocalizedMessage("MSG_SELECT_EXCLUDE_FILES");
                objLocalDialog.IsMultiSelect = true;
                if (objLocalDialog.ShowDialog() == DialogResult.OK)
                {
                    List<string> sSelectedFiles = objLocalDialog.FileNames;
                    foreach (string source in sSelectedFiles)
                    {
                        if (source.Length > 3)
                        {
                            // Both sides are lower-cased, so "MY COMPUTER" also matches. A name
                            // that holds ":\" is kept as a real path.
                            if (source.ToLower().Trim() == "My Computer".ToLower() &&
                                !source.Contains(":\\")) continue;
                            // An existing entry is only checked. Otherwise the source is added
                            // once, after the loop, and the new item is checked.
                            bool bExists = false;
                            foreach (ListViewItem tmpitem in lvwExclFullPath.Items)
                            {
                                if (source == tmpitem.Text)
                                {
                                    tmpitem.Checked = true;
                                    bExists = true;
                                    break;
                                }
                            }
                            if (bExists) continue;
                            // The files/folders image list is assigned before adding, so the image
                            // index given below resolves to an icon.
                            lvwExclFullPath.SmallImageList = imageListFilesDir;
                            if (!lvwExclFullPath.Items.ContainsKey(source))
                            {
                                // The path is both the item key and its text. The image is 0 when
                                // File.Exists finds a file and 1 otherwise, which is the same
                                // file/folder convention the column-click sort reads.
                                lvwExclFullPath.Items.Add(source, source, File.Exists(source) ? 0 : 1);
                                lvwExclFullPath.Items[lvwExclFullPath.Items.Count - 1].Checked = true;
                            }
                        }
                    }
                    // The last item is scrolled into view only when the list has items.
                    if (lvwExclFullPath.Items.Count > 0)
                        lvwExclFullPath.EnsureVisible(lvwExclFullPath.Items.Count - 1);
                }
                // SaveExcludes sits outside the dialog check, so the list is also saved when the
                // dialog is cancelled.
                SaveExcludes();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuExclInsertFullPathFile_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes the selected full-path exclusions, except that the first nDefaultCount items
        /// can't be removed this way, and then saves.
        /// </summary>
        private void mnuExclDeleteFullPath_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem tmpitem in lvwExclFullPath.SelectedItems)
                {
                    // Example: with nDefaultCount 3, selected items at indexes 0 to 2 stay, and
                    // any at index 3 or higher is removed.
                    if (tmpitem.Index > nDefaultCount - 1)
                    {
                        lvwExclFullPath.Items.Remove(tmpitem);
                    }
                }
                SaveExcludes();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuExclDeleteFullPath_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Adds a checked placeholder partial-path exclusion with the file image (0) and starts
        /// label editing, so the user types the pattern in place. The list's MouseUp handler
        /// removes a blank or duplicated last item.
        /// </summary>
        private void mnuExclInserPartPathFile_Click(object sender, EventArgs e)
        {
            try
            {
                lvwExclPartPath.Items.Add(LocalizationUtility.GetLocalizedMessage("MSG_NEW_ITEM"), 0);
                lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].Checked = true;
                lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].BeginEdit();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuExclInserPartPathFile_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Works like the file variant, but uses the folder image (1).
        /// </summary>
        private void mnuExclInsertPartPathDir_Click(object sender, EventArgs e)
        {
            try
            {
                lvwExclPartPath.Items.Add(LocalizationUtility.GetLocalizedMessage("MSG_NEW_ITEM"), 1);
                lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].Checked = true;
                lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].BeginEdit();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuExclInsertPartPathDir_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes the selected partial-path exclusions, then saves. Because &amp;&amp; binds
        /// tighter than ||, AppID "1" or "4" deletes any item. AppID "2" or "3" deletes every item
        /// except one equal to strPortable with its spaces removed, and any other AppID deletes
        /// nothing. Example: with AppID "2" and strPortable "Ab C", an item "AbC" is kept.
        /// </summary>
        private void mnuExclDeletePartPath_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem itm in lvwExclPartPath.SelectedItems)
                {
                    if ((AppID == "2" || AppID == "3") && itm.Text != strPortable.Replace(" ", String.Empty) || (AppID == "1" || AppID == "4"))
                    { lvwExclPartPath.Items.Remove(itm); }
                }
                SaveExcludes();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuExclDeletePartPath_Click: " + ex.Message);
            }
        }

        private void chk7DaysAlert_CheckedChanged(object sender, EventArgs e)
        {
            try {
                UpDnNotify.Enabled = chk7DaysAlert.Checked;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.chk7DaysAlert_CheckedChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Regroups the full-path exclusions on any column click: all folder items (image 1) come
        /// first, then all file items (image 0). Each group keeps its existing order, and every
        /// item keeps its checked state. Example: [fileA, dirB, fileC, dirD] becomes [dirB, dirD,
        /// fileA, fileC].
        /// </summary>
        private void lvwExclFullPath_ColumnClick(object sender, ColumnClickEventArgs e)
        {
          List<ExclItems> tempItems = new List<ExclItems>();
          try
            {
                ExclItems sbuffItem = default(ExclItems);
                // Text, checked state and kind are copied into tempItems first, because the list
                // is cleared before it is rebuilt.
                foreach (ListViewItem tmpitem in lvwExclFullPath.Items)
                {
                    sbuffItem.strItemName = tmpitem.Text;
                    sbuffItem.bIsChecked = tmpitem.Checked;
                    if (tmpitem.ImageIndex == 0)
                    {
                        sbuffItem.bIsFile = true;
                    }
                    else if (tmpitem.ImageIndex == 1)
                    {
                        sbuffItem.bIsFile = false;
                    }
                    tempItems.Add(sbuffItem);
                }
                lvwExclFullPath.Items.Clear();
                lvwExclFullPath.SmallImageList = imageListFilesDir;
                foreach (ExclItems tmpExcl in tempItems)
                {
                    if (!tmpExcl.bIsFile)
                    {
                        lvwExclFullPath.Items.Add(tmpExcl.strItemName, 1);
                        lvwExclFullPath.Items[lvwExclFullPath.Items.Count - 1].Checked = tmpExcl.bIsChecked;
                    }
                }
                foreach (ExclItems tmpExcl in tempItems)
                {
                    if (tmpExcl.bIsFile)
                    {
                        lvwExclFullPath.Items.Add(tmpExcl.strItemName, 0);
                        lvwExclFullPath.Items[lvwExclFullPath.Items.Count - 1].Checked = tmpExcl.bIsChecked;
                    }
                }
                tempItems.Clear();
                tempItems = null;
            }
            catch (Exception ex)
            {
                tempItems.Clear();
                tempItems = null;
                objUtil.Write_Trace("Error in Preferences.lvwExclFullPath_ColumnClick: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies the same folders-first regrouping to the partial-path list, keeping checked
        /// states.
        /// </summary>
        private void lvwExclPartPath_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            List<ExclItems> tempItems = new List<ExclItems>();
            try
            {
                ExclItems sbuffItem = default(ExclItems);
                foreach (ListViewItem tmpitem in lvwExclPartPath.Items)
                {
                    sbuffItem.strItemName = tmpitem.Text;
                    sbuffItem.bIsChecked = tmpitem.Checked;
                    if (tmpitem.ImageIndex == 0)
                    {
                        sbuffItem.bIsFile = true;
                    }
                    else if (tmpitem.ImageIndex == 1)
                    {
                        sbuffItem.bIsFile = false;
                    }
                    tempItems.Add(sbuffItem);
                }
                lvwExclPartPath.Items.Clear();
                lvwExclPartPath.SmallImageList = imageListFilesDir;
                foreach (ExclItems tmpExcl in tempItems)
                {
                    if (!tmpExcl.bIsFile)
                    {
                        lvwExclPartPath.Items.Add(tmpExcl.strItemName, 1);
                        lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].Checked = tmpExcl.bIsChecked;
                    }
                }
                foreach (ExclItems tmpExcl in tempItems)
                {
                    if (tmpExcl.bIsFile)
                    {
                        lvwExclPartPath.Items.Add(tmpExcl.strItemName, 0);
                        lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].Checked = tmpExcl.bIsChecked;
                    }
                }
                tempItems.Clear();
                tempItems = null;
            }
            catch (Exception ex)
            {
                tempItems.Clear();
                tempItems = null;
                objUtil.Write_Trace("Error in Preferences.lvwExclPartPath_ColumnClick: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs after a mouse release on the partial-path list. It enables the delete menu item
        /// only when the list has items, then removes the last item if it matches an earlier one in
        /// both text and image, or if its text is blank, and saves. Example: two ".tmp" file
        /// entries lose the second one, while ".tmp" as a file and ".tmp" as a folder both stay.
        /// </summary>
        private void lvwExclPartPath_MouseUp(object sender, MouseEventArgs e)
        {
            try {
                if (lvwExclPartPath.Items.Count > 0) {
                    mnuExclDeletePartPath.Enabled = true;
                    // Count is read again on every pass, so after a removal the loop compares the
                    // earlier items with the new last item over a range one shorter.
                    for (int index = 0; index < lvwExclPartPath.Items.Count - 1; ++index) {
                        if (lvwExclPartPath.Items[index].Text ==
                            lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].Text &&
                            lvwExclPartPath.Items[index].ImageIndex ==
                            lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].ImageIndex)
                            lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].Remove();
                    }
                    // At least one item remains here, because the loop only removes an item while
                    // an earlier one exists. A blank last item, such as an emptied placeholder, is
                    // removed.
                    if (lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].Text.Trim() == "") {
                        lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].Remove();
                    }
                    SaveExcludes();
                }
                else {
                    mnuExclDeletePartPath.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.lvwExclPartPath_MouseUp: " + ex.Message);
            }
        }

        /// <summary>
        /// A right-click only sets the close button's tooltip. Any other button hides the form
        /// instead of closing it, so the program keeps running in the tray. The tray icon is made
        /// visible first, so the hidden program stays reachable.
        /// </summary>
        private void pic_Close_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    toolTip1.SetToolTip((PictureBox)pic_Close,
                                        IDComponent.AppResource.ToolTips.GetLocalizationString("TT_MINTOTRAY"));
                }
                else
                {
                    notifyIconTray.Visible = true;
                    this.Hide();
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.pic_Close_MouseUp: " + ex.Message);
            }
        }

        /// <summary>
        /// Only a left click minimizes; right or middle clicks are ignored.
        /// </summary>
        private void pic_Minimize_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    this.WindowState = FormWindowState.Minimized;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.pic_Minimize_MouseUp: " + ex.Message);
            }
        }

        /// <summary>
        /// The hand cursor is set on the form itself while the pointer moves over the label.
        /// </summary>
        private void lblMPCSettings_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Hand;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.lblMPCSettings_MouseMove: " + ex.Message);
            }
        }



        /// <summary>
        /// Shows the form again from the tray without changing the tab or reloading data, unlike
        /// OpenSelectedTab.
        /// </summary>
        private void mnuTray_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                this.Show();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuTray_DoubleClick: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Suppresses every key except digits, control keys such as Backspace, and '.'. For
        /// example, '8' and Backspace pass, while 'a' and ':' are dropped.
        /// </summary>
        private void txtProxyPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar) || (e.KeyChar == '.'));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.txtProxyPort_KeyPress: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the help picture's tooltip on any mouse button and reuses the chkAuthentication
        /// message key.
        /// </summary>
        private void pictMapSetupHelp_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                toolTip1.SetToolTip((PictureBox)pictMapSetupHelp,TextMessages.ToolTipMessage("Preferences.chkAuthentication"));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.pictMapSetupHelp_MouseUp: " + ex.Message);
            }
        }

        #region "Remoting Methods"

        /// <summary>
        /// Handles one TCPCommand from the TCP layer. When called off the UI thread, it calls
        /// itself through Invoke, which waits until the UI thread has run it, so the form work
        /// below happens on the UI thread. Most cases have their own empty catch and the outer
        /// catch swallows the rest, so a failing command leaves no trace entry.
        /// </summary>
        private void RemoteLoadMethod(TCPCommand command)
        {
            int hwndForeApp;
            try
            {
                // These two steps run on the calling thread and run again inside the marshalled
                // call.
                waittimer.Stop();
                serveractivecalls.Clear();
                if (tab_PrefTabCntrl.InvokeRequired)
                    this.Invoke(new RemoteLoadDelegate(RemoteLoadMethod), command);
                else
                {
                    switch (command.Command)
                    {
                        // PREFERENCES, PROXY and EXCLUSION log a marker line to the TCP log and
                        // then open the form on tabs 0, 3 and 1.
                        case Commands.PREFERENCES:
                            try
                            {
                                TCPServer.WriteLog("WM_PREF" + Environment.NewLine);
                                OpenSelectedTab(0);
                            }
                            catch
                            {
                            }
                            break;
                        case Commands.PROXY:
                            try
                            {
                                TCPServer.WriteLog("WM_PREF_PROXY" + Environment.NewLine);
                                OpenSelectedTab(3);
                            }
                            catch
                            {
                            }
                            break;
                        case Commands.EXCLUSION:
                            try
                            {
                                TCPServer.WriteLog("WM_PREF_EXCL" + Environment.NewLine);
                                OpenSelectedTab(1);
                            }
                            catch
                            {
                            }
                            break;
                        // Shows scheduled-job progress from the tray with the first tab selected.
                        case Commands.SCHDULE_PROGRESS:
                            try
                            {
                                if (tab_PrefTabCntrl.InvokeRequired)
                                    this.Invoke(new RemoteLoadDelegate(RemoteLoadMethod), command);
                                 tab_PrefTabCntrl.SelectedIndex = 0;
                                TCPServer.WriteLog("WM_SCH_PROG" + Environment.NewLine);
                                notifyIconTray_Progress(true);
                            }
                            catch
                            {
                            }
                            break;
                        // Shows the tray icon, and hides the form and the progress window only
                        // when the form is visible in the normal state. A minimized or hidden form
                        // is left alone.
                        case Commands.MAINAPPMIN:
                           
                            if (this.InvokeRequired)
                            {
                                MethodInvoker objDel = delegate()
                                    {
                                        notifyIconTray.Visible = true;
                                        if (this.Visible && this.WindowState == FormWindowState.Normal)
                                        {
                                            this.Hide();
                                            frmProgress.Hide();
                                        }
                                    };
                                this.Invoke(objDel, command);
                                TCPServer.WriteLog("MainAppMin" + Environment.NewLine);
                            }
                            else
                            {
                                notifyIconTray.Visible = true;
                                if (this.Visible && this.WindowState == FormWindowState.Normal)
                                {
                                    this.Hide();
                                    frmProgress.Hide();
                                }
                                TCPServer.WriteLog("MainAppMin" + Environment.NewLine);
                            }
                            break;
                        // Replaces any existing error-report form with a new one created with
                        // "FromMain", opens it, and brings the window titled "SendErrorReport"
                        // forward. FindWindow returns 0 when no such window exists, and that case
                        // is skipped.
                        case Commands.SENDERR:
                            try
                            {
                                tab_PrefTabCntrl.SelectedIndex = 0;
                                frmSendReport.Dispose();
                                frmSendReport = new SendErrorReport("FromMain");
                                OpenSendErrReport();
                                hwndForeApp = FindWindow(null, "SendErrorReport");
                                if (hwndForeApp != 0)
                                {
                                    SetForegroundWindow(hwndForeApp);
                                }
                                TCPServer.WriteLog("WM_ERR_REP" + Environment.NewLine);
                                    }
                            catch
                            {
                            }
                            break;
                        // The contents carry the new user name. A different name, compared
                        // ignoring case, resets InteractiveRunning to "0". Then sUserName is
                        // replaced before the ini details and preferences are reloaded, the quota
                        // timer stops, a message goes to pipeSyncSender and the sync configuration
                        // is flagged to reset its status.
                        case Commands.LOGIN_CHANGE:
                            try
                            {
                                if (string.Compare(sUserName, ((TCPMessage)command).Contents, true) != 0)
                                {
                                    AddToIniParams("InteractiveRunning", "0");
                                }
                                sUserName = ((TCPMessage)command).Contents;
                                LoadIniDetails();
                                LoadPreferences();
                                quotatimer.Stop();
                                quotatimer.Enabled = false;
                                TCPServer.WriteLog("WM_LOGIN_CHANGE" + Environment.NewLine);
                                pipeSyncSender.SendMessage("TBIPC104");
                                Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.ResetSyncStatus, "True");
                            }
                            catch
                            {
                            }
                            break;
                        // bFromMainUI is set before the menu handler is called directly with a
                        // null sender and null arguments.
                        case Commands.MANAGE_ALL_SCH_JOBS:
                            try
                            {
                                bFromMainUI = true;
                                mnuManageAllSchJob_Click(null, null);
                                TCPServer.WriteLog("WM_MNGALLSCH" + Environment.NewLine);
                            }
                            catch
                            {
                            }
                            break;
                        case Commands.BACKUP_NOTIFY:
                            try
                            {
                                ShowBackupNotification();
                            }
                            catch
                            {
                            }
                            break;
                        // The contents are a flag and a user name joined by the U+0003 character,
                        // for example "1", U+0003, "user1". The notice is shown only for the
                        // current user. Contents without the separator throw on contents[1], and
                        // the exception is swallowed.
                        case Commands.QUOTA_LIMIT:
                            try
                            {
                                string[] contents = ((TCPMessage)command).Contents.Split('\u0003');
                                if (contents[1] == sUserName)
                                {
                                    ShowQuotaLimitNotification(contents[0]);
                                }
                            }
                            catch
                            {
                            }
                            break;
                        case Commands.SCH_JOB_STARTED:
                            try
                            {
                                AddToIniParams("SCHJOBSTARTED", ((TCPMessage)command).Contents);
                            }
                            catch
                            {
                            }
                            break;
                        // The value is stored as sent. bNoSchEvent is true only for "1", so any
                        // other value, not just "0", clears it.
                        case Commands.DISABLEALLSCHEDULES:
                            try
                            {
                                AddToIniParams("DisableAllSchdulers", ((TCPMessage)command).Contents);
                                if (((TCPMessage)command).Contents == "1")
                                {
                                    bNoSchEvent = true;
                                }
                                else
                                {
                                    bNoSchEvent = false;
                                }
                            }
                            catch
                            {
                            }
                            break;
                        // "1" and "0" set the progress window's pause state. Any other value is
                        // only stored.
                        case Commands.PAUSE:
                            try
                            {
                                AddToIniParams("PauseStatus", ((TCPMessage)command).Contents);
                                if (((TCPMessage)command).Contents == "1")
                                {
                                    frmProgress.SetRestPauseStatus(true);
                                }
                                else if (((TCPMessage)command).Contents == "0")
                                {
                                    frmProgress.SetRestPauseStatus(false);
                                }
                            }
                            catch
                            {
                            }
                            break;
                        // This case has no inner try, so a failure ends in the outer catch.
                        case Commands.ENABLE_SYNC:
                            {
                                AddToIniParams("SyncEnabled", ((TCPMessage)command).Contents);
                                SetResetSyncStatus(((TCPMessage)command).Contents);
                            }
                            break;
                        // Acts only when IniParams already has a ScheduleEmpty entry and the new
                        // value differs. If the entry is absent nothing is stored, and a repeated
                        // value changes nothing. The value "1" also raises the backup
                        // notification.
                        case Commands.SCHDULE_EMPTY:
                            if (IniParams.ContainsKey("ScheduleEmpty") && IniParams["ScheduleEmpty"] != ((TCPMessage)command).Contents)
                            {
                                AddToIniParams("ScheduleEmpty", ((TCPMessage)command).Contents);
                                if (((TCPMessage)command).Contents == "1")
                                {
                                    bEmptySch = true;
                                    ShowBackupNotification();
                                }
                                else
                                {
                                    bEmptySch = false;
                                }
                            }
                            break;
                        // Removes the contents from serveractivecalls if present and stops
                        // waittimer.
                        case Commands.MAINAPPACTIVE:
                            if (serveractivecalls.Contains(((TCPMessage)command).Contents))
                            {
                                serveractivecalls.Remove(((TCPMessage)command).Contents);
                            }
                            waittimer.Stop();
                            break;
                        // These three commands only record their contents in IniParams under their
                        // own keys.
                        case Commands.RESTART_SYNC:
                            AddToIniParams("RestartSync", ((TCPMessage)command).Contents);
                            break;
                        case Commands.SYNC_FOLDER_CHANGED:
                            AddToIniParams("SyncFolderChanged", ((TCPMessage)command).Contents);
                            break;
                        case Commands.SYNC_PWD_RESET:
                            AddToIniParams("SyncPasswordReset", ((TCPMessage)command).Contents);
                            break;
                        case Commands.DESKTOPNOTIFY:
                            ShowDesktopNotification();
                            break;
                        // Hides the progress window only when its user name equals the current
                        // user's.
                        case Commands.CLOSE_MAIN:
                            {
                                if (frmProgress.UserName == sUserName)
                                {
                                    frmProgress.Hide();
                                }
                            }
                            break;
                        // The contents are a localization key, optionally followed by ':' and one
                        // argument. For example, "MSG_X:5" shows the localized MSG_X with {0}
                        // filled by "5". The split drops empty parts, and parts after the second
                        // are ignored. The balloon is requested for 20000 ms.
                        case Commands.SHOW_MESSAGE:
                            {
                                notifyIconTray.BalloonTipTitle = IDComponent.Utility.Util.ProductName;
                                String[] ArrMessage = ((TCPMessage)command).Contents.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                                if (ArrMessage.Length > 1)
                                {
                                    notifyIconTray.BalloonTipText = String.Format(LocalizationUtility.GetLocalizedMessage(ArrMessage[0]), ArrMessage[1]);
                                }
                                else
                                {
                                    notifyIconTray.BalloonTipText = LocalizationUtility.GetLocalizedMessage(ArrMessage[0]);
                                }
                                notifyIconTray.BalloonTipIcon = ToolTipIcon.None;
                                notifyIconTray.BalloonTipIcon = toolTip1.ToolTipIcon;
                                notifyIconTray.ShowBalloonTip(20000);
                            }
                            break;
                        case Commands.INTERACTIVERUNNING:
                            AddToIniParams("InteractiveRunning", ((TCPMessage)command).Contents);
                            break;
                        // The trimmed contents go to ChangeApplicationLanguage with true as its
                        // second argument.
                        case Commands.CHANGELANGUAGE:
                            try
                            {
                                ChangeApplicationLanguage(((TCPMessage)command).Contents.Trim(), true);
                            }
                            catch
                            {
                            }
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Re-applies localized text to each tray form that exists and is visible, then to this
        /// form if it is visible. Null or hidden forms are skipped.
        /// </summary>
        private void RefreshTrayForms()
        {
            if (frm_ManageSch != null && frm_ManageSch.Visible)
                LocalizationUtility.RenderControls((Control)frm_ManageSch);
            if (frmViewLogs != null && frmViewLogs.Visible)
                LocalizationUtility.RenderControls((Control)frmViewLogs);
            if (frmSendReport != null && frmSendReport.Visible)
                LocalizationUtility.RenderControls((Control)frmSendReport);
            if (frmStatusNotify != null && frmStatusNotify.Visible)
                LocalizationUtility.RenderControls((Control)frmStatusNotify);
            if (frmNotifyBackupStatus != null && frmNotifyBackupStatus.Visible)
                LocalizationUtility.RenderControls((Control)frmNotifyBackupStatus);
            if (frmProgress != null && frmProgress.Visible)
                LocalizationUtility.RenderControls((Control)frmProgress);
            if (frmNotifyArea != null && frmNotifyArea.Visible)
                LocalizationUtility.RenderControls((Control)frmNotifyArea);
            if (this.Visible)
                LocalizationUtility.RenderControls((Control)this);
             
        }

        /// <summary>
        /// The value "1" starts quotatimer and sets the tooltip text to the localized
        /// quota-exceeded message. Any other value stops the timer and leaves the text unchanged.
        /// The value is written to IniParams only when a QUOTALIMIT entry already exists.
        /// </summary>
        private void ShowQuotaLimitNotification(string quotalimit)
        {
            try
            {
                if (quotalimit == "1")
                {
                    quotatimer.Enabled = true;
                    quotatimer.Start();
                    lorsaRelToolTipText =  LocalizationUtility.GetLocalizedMessage("MSG_QUOTA_EXCEEDED");
                }
                else
                {
                    quotatimer.Stop();
                    quotatimer.Enabled = false;
                }
                if (IniParams.ContainsKey("QUOTALIMIT")) { AddToIniParams("QUOTALIMIT", quotalimit); }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in ShowQuotaLimitNotification: " + ex.Message);
            }
        }
        #endregion
    }
}
