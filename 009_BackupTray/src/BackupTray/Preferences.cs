/*
 * Handles the tray's sync features: the recent-files menu, the sync menu commands, and the status
 * messages that arrive from the sync process through a pipe listener. Each incoming message is
 * split on "||" or "\0". ParseSyncMessage switches on the first part, the code, and the other
 * parts carry arguments. It updates shared fields such as syncToolTipMessage, bPauseUpdateFlag,
 * bIsSyncQuotaExceed, strLastCode and strFileName. It also writes sync flags to the per-user INI
 * file, starts or stops the tray animation, shows balloon tips and pushes text to any open
 * progress forms. The GetLocalizedStringFor helpers turn a split message into localized text. Some
 * codes call ParseSyncMessage again: 5003 replays 1014, 1061 replays the last stored code, and the
 * unlink command feeds in 1062. Any change to a control goes through Invoke when the caller is off
 * the UI thread.
 */
#region NameSpaces

using System;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Reflection.Emit;
using System.Drawing;
using System.Drawing.Printing;
using IBUpdater;
using IBSUtilities;
using System.Diagnostics;
using IDComponent.Utility;
using IDComponent.Localization;
using Microsoft.Win32;
using Sync;
using System.Configuration.Install;
using System.ServiceProcess;
using UserControls;
using Utility = UserControls.Utility;

#endregion

namespace BackupTray
{
    public partial class Preferences : Form
    {
        /// <summary>
        /// Rebuilds the recent-files submenu each time the mouse hovers over it, so the list always
        /// reflects the current configuration value. Any exception is written to the trace and
        /// leaves the submenu as far as it got.
        /// </summary>
        private void mnuSyncRecentFiles_MouseHover(object sender, EventArgs e)
        {
            try
            {
                // The setting is a "/"-separated list of "path|flag" entries, for example
                // "Docs\a.txt|1/Pics\b.png|0", which yields two items with only the first enabled.
                string sConfig = UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SyncRecentFiles);
                string[] sFiles = sConfig.Split(new[] { "/" }, StringSplitOptions.RemoveEmptyEntries);

                // Cleared before refilling so repeated hovers do not pile up duplicate items.
                mnuSyncRecentFiles.DropDownItems.Clear();
                string basePath = UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, ConfigurationKey.SyncFolderPath);

                foreach (string file in sFiles)
                {
                    // An entry is skipped unless it splits into at least two parts and the path
                    // part is non-empty. RemoveEmptyEntries means "|1" alone yields one part and
                    // is dropped.
                    string[] temp = file.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    if (temp.Length > 1 && !string.IsNullOrEmpty(temp[0]))
                    {
                        // The caption is the last path segment after trailing backslashes are
                        // removed: "Docs\Sub\" gives "Sub". A path with no backslash makes
                        // LastIndexOf return -1, so Substring(0) keeps the whole string.
                        ToolStripMenuItem item = new ToolStripMenuItem(temp[0].TrimEnd('\\').Substring(temp[0].TrimEnd('\\').LastIndexOf("\\") + 1), null, ModifiedFileMenu_Click);
                        // The Tag keeps the full relative path; ModifiedFileMenu_Click joins it to
                        // the sync folder to locate the file.
                        item.Tag = temp[0];
                        // Only a flag of exactly "1" enables the item; any other value shows it
                        // greyed out with the default file image.
                        item.Enabled = temp[1].Equals("1");
                        item.Image = BackupTray.Properties.Resources.ids_default_file;
                        if (item.Enabled)
                        {
                            try
                            {
                                // basePath and the relative path are joined with no separator
                                // added, so the result depends on how the two stored values end.
                                // If extracting the icon fails, the item keeps the default image
                                // set just above.
                                Icon icon = Icon.ExtractAssociatedIcon(basePath + temp[0]);
                                item.Image = icon.ToBitmap();
                            }
                            catch { }
                        }
                        mnuSyncRecentFiles.DropDownItems.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in mnuSyncRecentFiles_MouseHover : " + ex.ToString());
            }
        }

        /// <summary>
        /// Opens Explorer with the chosen recent file selected. The file path is the configured
        /// sync folder plus the item's Tag.
        /// </summary>
        private void ModifiedFileMenu_Click(object sender, EventArgs e)
        {
            try
            {
                string syncPath = UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SyncFolderPath);
                if (sender is ToolStripItem)
                {
                    ToolStripMenuItem item = sender as ToolStripMenuItem;

                    if (!string.IsNullOrEmpty(syncPath) && item.Tag != null)
                    {
                        // Forces exactly one backslash between the folder and the Tag. Trim('\\')
                        // strips backslashes from both ends of the Tag, so "C:\Sync" and
                        // "\Docs\a.txt" give "C:\Sync\Docs\a.txt".
                        if (!syncPath.EndsWith("\\"))
                            syncPath += "\\";
                        string targetPath = syncPath + item.Tag.ToString().Trim('\\');

                        // The "/select," switch makes Explorer open the containing folder with the
                        // file highlighted, rather than opening the file itself. The path is
                        // quoted so that spaces survive.
                        string sArguments = "/select, \"" + targetPath + "\"";
                        Process.Start("explorer.exe", sArguments);
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in ModifiedFileMenu_Click : " + ex.ToString());
            }
        }

        /// <summary>
        /// Marks the sync configuration for reinitialization, then notifies the sync process if a
        /// sender pipe exists. The flag is written even when there is no pipe, so it stays in the
        /// file for later.
        /// </summary>
        private void mnuSyncReinitialize_Click(object sender, EventArgs e)
        {
            try
            {
                Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SyncReinitialize, "True");
                if (pipeSyncSender != null)
                    pipeSyncSender.SendMessage("TBIPC104");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in mnuSyncReinitialize_Click : " + ex.ToString());
            }
        }

        /// <summary>
        /// The quota menu item simply reuses the upgrade-account handler.
        /// </summary>
        private void mnuSyncQuota_Click(object sender, EventArgs e)
        {
            mnuUpgradeAccount_Click(sender, e);
        }

        /// <summary>
        /// After the user confirms, disables sync. The reinitialize message and flag are sent only
        /// when a pipe exists, but the disable step below runs either way.
        /// </summary>
        private void mnuSyncUnlinkLogout_Click(object sender, EventArgs e)
        {
            try
            {
                // Answering No leaves everything unchanged.
                if (MessageBoxForm.Show(Utility.LocalizationUtility.GetLocalizedMessage("MSG_ID_SYNC_DISABLE_MSG"), MessageBoxFormButtons.YesNo) == DialogResult.No)
                    return;

                if (pipeSyncSender != null)
                {
                    pipeSyncSender.SendMessage("TBIPC104");
                    Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SyncReinitialize, "True");
                }

                // The per-user INI path is LOCALPATH + IBCOMMON + user name + "\". The same
                // SyncEnabled value is then mirrored into bSyncEnabled and IniParams so the
                // in-memory state matches the file.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                bSyncEnabled = false;
                IniParams["SyncEnabled"] = "0";
                // Routes through the 1062 case so the tooltip is cleared and the tray icon reset
                // the same way as when the sync process itself sends that code.
                ParseSyncMessage("1062");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in mnuSyncUnlinkLogout_Click : " + ex.ToString());
            }
        }

        /// <summary>
        /// Callback for each pipe message. It sets the current thread's UI culture to the user's
        /// chosen language first, so that the localized lookups inside ParseSyncMessage use that
        /// language.
        /// </summary>
        private void pipeSyncListner_DataReceived(string message)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
            ParseSyncMessage(message);
        }

        /// <summary>
        /// Raised by the progress form; it toggles pause or resume. Only the exception message, not
        /// the stack, is traced.
        /// </summary>
        private void frmProgress_SyncPauseUpdated()
        {
            try
            {
                PauseResumeSync();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("frmProgress_SyncPauseUpdated: " + ex.Message);
            }
        }

        /// <summary>
        /// Central dispatcher for sync status codes. Codes that return early (666, 1008, 888, 5001,
        /// 5003, 1061, 7777) skip the common tail below, so they neither change the tooltip there
        /// nor update strLastCode. Every exception inside is swallowed without a trace.
        /// </summary>
        private void ParseSyncMessage(string syncmessage)
        {

            // Reset on every message; only the 1014 path sets it back to true.
            bIsSyncUptoDate = false;
            // StringSplitOptions.None keeps empty parts, so positions stay fixed:
            // "1010||3||Docs||a.txt\0" gives ["1010","3","Docs","a.txt",""]. Split always returns
            // at least one element, so messages[0] exists.
            string[] messages = syncmessage.Split(new string[] { "||", "\0" }, StringSplitOptions.None);
            bool bIsTriggerNotification = false;
            if (messages.Length > 0)
            {
                try
                {
                    // A non-empty syncMsgForNotification triggers a balloon after the switch. The
                    // header stays "Sync" except for 7000 and 7003, which use the product name.
                    string syncMsgForNotification = string.Empty;
                    string syncNotificationHeader = "Sync";
                    switch (messages[0])
                    {
                        // These codes are ignored completely, with no state change and no
                        // bookkeeping.
                        case "666":
                        case "1008":
                            return;
                        case "888":
                            return;
                        case "5001":
                            // The quota flag makes 1014 and the 1002 group return immediately
                            // until 5003 clears it.
                            bIsSyncQuotaExceed = true;
                            syncToolTipMessage = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_QUOTA_EXCEEDED");
                            UpdateForms(syncToolTipMessage, false);
                            // The same icon rule repeats in several cases: the normal icon is used
                            // unless both bNoSchEvent and bEmptySch are true. The animation is
                            // always stopped.
                            if (this.InvokeRequired)
                            {
                                this.Invoke((MethodInvoker)delegate
                                {
                                    iconAnimator.Enabled = false;
                                    if (!bNoSchEvent || !bEmptySch)
                                        notifyIconTray.Icon = Properties.Resources.tray_icon;
                                    else
                                        notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
                                });
                            }
                            else
                            {
                                iconAnimator.Enabled = false;
                                if (!bNoSchEvent || !bEmptySch)
                                    notifyIconTray.Icon = Properties.Resources.tray_icon;
                                else
                                    notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
                            }
                            return;
                        case "5003":
                            // Acts only if a quota-exceeded state is active. It clears that state
                            // and replays 1014, so the up-to-date text and icon replace the quota
                            // message.
                            if (bIsSyncQuotaExceed)
                            {
                                bIsSyncQuotaExceed = false;
                                ParseSyncMessage("1014");
                            }
                            return;
                        case "1014":
                            // Hides the menu flag before the quota check, so this happens even
                            // while quota is exceeded.
                            this.isMenuVisible = false;
                            if (bIsSyncQuotaExceed)
                                return;
                            // While bPauseUpdateFlag is set (after 1063), the up-to-date text does
                            // not overwrite the tooltip or the forms.
                            if (bPauseUpdateFlag == false)
                            {
                                syncToolTipMessage = string.Empty;
                                syncMsgForNotification = string.Empty;
                                bPauseUpdateFlag = false;
                                syncToolTipMessage = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_ARE_UPTODATE");
                                UpdateForms(syncToolTipMessage);
                                bIsSyncUptoDate = true;
                            }

                            // bIsSyncOperationComplete guards the INI write, so
                            // SyncOperationCompleted=1 is written once, not on every 1014.
                            if (!bIsSyncOperationComplete)
                            {
                                bIsSyncOperationComplete = true;
                                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncOperationCompleted", "1");
                            }

                            // A paused sync keeps its current icon; otherwise the animation stops
                            // and the static icon is restored.
                            if (!bIsSyncPaused)
                            {
                                if (this.InvokeRequired)
                                {
                                    this.Invoke((MethodInvoker)delegate
                                    {
                                        iconAnimator.Enabled = false;
                                        if (!bNoSchEvent || !bEmptySch)
                                            notifyIconTray.Icon = Properties.Resources.tray_icon;
                                        else
                                            notifyIconTray.Icon = Properties.Resources.tray_icon_dis; ;
                                    });
                                }
                                else
                                {
                                    iconAnimator.Enabled = false;
                                    if (!bNoSchEvent || !bEmptySch)
                                        notifyIconTray.Icon = Properties.Resources.tray_icon;
                                    else
                                        notifyIconTray.Icon = Properties.Resources.tray_icon_dis; ;
                                }
                            }

                            break;
                        case "3000":
                            // The second part is treated as a JSON-like payload. The id is cut
                            // from the text between "\"id\":" and the next comma:
                            // {"id":1201,"x":2} gives "1201". A payload without that key or with
                            // no comma after it makes IndexOf or Substring throw, and the outer
                            // catch drops the message.
                            if (messages.Length > 1 && !string.IsNullOrEmpty(messages[1]))
                            {
                                string sPayload = messages[1].Trim();
                                int iIdStart = sPayload.IndexOf("\"id\":");
                                string strID = sPayload.Substring(iIdStart, sPayload.IndexOf(",", iIdStart) - iIdStart).Replace("\"id\":", string.Empty);
                                switch (strID)
                                {
                                    // Ids 1201 and 1203 set SyncTokenFlag to False in the sync
                                    // configuration; every other id is a no-op.
                                    case "1201":
                                    case "1203":
                                        Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SyncTokenFlag, "False");
                                        break;
                                    case "1204":
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case "1051":
                        case "1052":
                        case "1053":
                        case "1055":
                        case "1060":
                            // The tooltip becomes the localized activity text only when an
                            // argument part exists and updates are not held by 1063.
                            if (messages.Length > 1 && !bPauseUpdateFlag)
                            {
                                syncToolTipMessage = GetLocalizedStringFor1051(messages);
                            }
                            // strFileName is emptied first, so a message without a third part
                            // cannot leave an older file name behind.
                            strFileName = string.Empty;
                            if (messages.Length > 2)
                            {
                                strFileName = messages[2];
                            }
                            break;
                        case "1063":
                            // Same once-only SyncOperationCompleted write as in 1014.
                            if (!bIsSyncOperationComplete)
                            {
                                bIsSyncOperationComplete = true;
                                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncOperationCompleted", "1");
                            }

                            if (messages.Length > 1)
                            {
                                // Unlike most codes, the raw second part is shown as the tooltip
                                // without localization. It is passed to UpdateForms with true.
                                syncToolTipMessage = messages[1];
                                UpdateForms(syncToolTipMessage, true);
                            }
                            // Holds later progress codes (1000, 1014, the 1051 group and the 1002
                            // group) from overwriting the tooltip until 1061 clears the flag.
                            bPauseUpdateFlag = true;

                            if (messages.Length > 2)
                            {
                                strFileName = messages[2];
                            }

                            if (this.InvokeRequired)
                            {
                                this.Invoke((MethodInvoker)delegate
                                {
                                    iconAnimator.Enabled = false;
                                    if (!bNoSchEvent || !bEmptySch)
                                        notifyIconTray.Icon = Properties.Resources.tray_icon;
                                    else
                                        notifyIconTray.Icon = Properties.Resources.tray_icon_dis; ;
                                });
                            }
                            else
                            {
                                iconAnimator.Enabled = false;
                                if (!bNoSchEvent || !bEmptySch)
                                    notifyIconTray.Icon = Properties.Resources.tray_icon;
                                else
                                    notifyIconTray.Icon = Properties.Resources.tray_icon_dis; ;
                            }
                            break;
                        case "1061":
                            // Releases the hold set by 1063, then replays the code stored before
                            // the hold with the new text. For example, with strLastCode "1003",
                            // "1061||Resuming" becomes ParseSyncMessage("1003||Resuming"). Because
                            // this branch returns before the bookkeeping, 1061 is never stored as
                            // strLastCode, so the replay cannot come back here.
                            bPauseUpdateFlag = false;
                            if (messages.Length > 1)
                            {
                                syncToolTipMessage = messages[1];
                                ParseSyncMessage(strLastCode + "||" + messages[1]);
                            }
                            else
                                ParseSyncMessage(strLastCode);

                            return;
                        case "1062":
                            // Clears the tooltip and stops the animation through ResetTrayIcon.
                            ResetTrayIcon();
                            break;
                        case "1002":
                        case "1004":
                        case "1005":
                        case "1006":
                        case "1013":
                        case "1003":
                        case "7002":
                            // While quota is exceeded these status codes change nothing and skip
                            // the tail.
                            if (bIsSyncQuotaExceed)
                                return;
                            // The tooltip changes only when the second part is non-empty and no
                            // 1063 hold is active; otherwise the previous text stays.
                            if (messages.Length > 1 && !string.IsNullOrEmpty(messages[1]) && !bPauseUpdateFlag)
                            {
                                syncToolTipMessage = GetLocalizedStringFor1002(messages);
                            }
                            // Checks the field rather than the new value, so a tooltip left over
                            // from an earlier message also makes the menu visible.
                            if (string.IsNullOrEmpty(syncToolTipMessage) == false)
                                this.isMenuVisible = true;
                            break;
                        case "7000":
                        case "7003":
                            // Records in the INI file that the password was reset, disables sync
                            // there and in memory, and also stores SyncPasswordReset in IniParams.
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncPasswordReset", "1");
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                            bSyncEnabled = false;
                            IniParams["SyncEnabled"] = "0";
                            AddToIniParams("SyncPasswordReset", "1");
                            // The balloon, with the product name as title, is raised only if an
                            // argument part exists. The icon is reset either way.
                            if (messages.Length > 1)
                            {
                                syncMsgForNotification = GetLocalizedStringFor7000(messages);
                                bIsTriggerNotification = true;
                                syncNotificationHeader = Util.ProductName;
                            }
                            ResetTrayIcon();
                            break;
                        case "9000":
                            // Disables sync and records WebUnlink=1. The notice is a fixed
                            // localized text that does not depend on message parts, which is why
                            // the balloon check below special-cases 9000.
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                            bSyncEnabled = false;
                            IniParams["SyncEnabled"] = "0";
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "WebUnlink", "1");
                            syncMsgForNotification = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_PC_NOT_LINKED");
                            bIsTriggerNotification = true;
                            ResetTrayIcon();
                            break;
                        case "7777":
                            // Resumes only when sync is currently paused. Returns without touching
                            // the tooltip or strLastCode.
                            if (bIsSyncPaused)
                            {
                                PauseResumeSync();
                            }
                            return;
                        case "7005":
                            // Records SyncBrowseEnable=1 and disables sync. The balloon text is
                            // the raw second part, not a localized string.
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncBrowseEnable", "1");
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                            bSyncEnabled = false;
                            IniParams["SyncEnabled"] = "0";
                            if (messages.Length > 1)
                            {
                                syncMsgForNotification = messages[1];
                                bIsTriggerNotification = true;
                            }
                            ResetTrayIcon();
                            break;

                        case "7008":
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                            bSyncEnabled = false;
                            IniParams["SyncEnabled"] = "0";
                            // Only the presence of a second part is checked; its content is not
                            // used, and the notice is a fixed localized text.
                            if (messages.Length > 1)
                            {
                                syncMsgForNotification = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_CANNOT_LOCATE_FOLDER");
                                bIsTriggerNotification = true;
                            }
                            ResetTrayIcon();
                            break;
                        case "7001":
                            // Cleared before the helper runs; for 7001 the helper does not assign
                            // the file name, so it stays empty.
                            strFileName = string.Empty;
                            if (messages.Length > 1)
                            {
                                syncMsgForNotification = GetLocalizedStringFor1010(messages, ref strFileName);
                                bIsTriggerNotification = true;
                            }
                            break;
                        case "1000":
                            // A 1063 hold keeps the "initializing" text from replacing the current
                            // tooltip.
                            if (bPauseUpdateFlag)
                                break;
                            syncToolTipMessage = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_INITIALIZING");
                            break;
                        case "8000":
                        case "1010":
                        case "1011":
                        case "1020":
                        case "1021":
                        case "1030":
                        case "1031":
                            // strFileName is passed by ref; the helper sets it for 1010 (fourth
                            // part) and 1020 (third part) and leaves it empty for the others.
                            strFileName = string.Empty;
                            if (messages.Length > 1)
                            {
                                syncMsgForNotification = GetLocalizedStringFor1010(messages, ref strFileName);
                                bIsTriggerNotification = true;
                            }
                            break;

                        default:
                            break;
                    }

                    // The balloon text is only replaced when the message carries a second part, or
                    // for 9000, whose notice is not taken from the message. Otherwise the previous
                    // BalloonTipText is shown again with the new title. The balloon timeout is
                    // 3000 ms.
                    if (!string.IsNullOrEmpty(syncMsgForNotification))
                    {
                        notifyIconTray.Visible = true;
                        notifyIconTray.BalloonTipTitle = syncNotificationHeader;
                        if (messages[0] == "9000" || (messages.Length > 1 && !string.IsNullOrEmpty(messages[1])))
                            notifyIconTray.BalloonTipText = syncMsgForNotification;
                        notifyIconTray.ShowBalloonTip(3000);
                    }
                    // Notification codes skip the whole tail, so they do not change the tooltip
                    // text, the animation, the forms or strLastCode.
                    if (!bIsTriggerNotification)
                    {
                        // Based on the persistent field, so codes that did not set a tooltip (such
                        // as 3000) keep showing the previous text.
                        bShowSyncToolTip = !string.IsNullOrEmpty(syncToolTipMessage);
                        // The animation starts whenever there is tooltip text and sync is not
                        // paused. Only 1014 is excluded, so it stays on the static icon it has
                        // just set.
                        if (bShowSyncToolTip && !bIsSyncPaused && messages[0] != "1014")
                        {
                            if (this.InvokeRequired)
                            {
                                this.Invoke((MethodInvoker)delegate
                                {
                                    iconAnimator.Enabled = true;
                                });
                            }
                            else
                            {
                                iconAnimator.Enabled = true;
                            }
                        }
                        if (!string.IsNullOrEmpty(syncToolTipMessage))
                        {
                            string sSyncHeader = Utility.LocalizationUtility.GetLocalizationString("LBLSYNCSTATUS_DNFRM");
                            // Falls back to the fixed header when the localization lookup returns
                            // nothing.
                            if (string.IsNullOrEmpty(sSyncHeader))
                            {
                                sSyncHeader = "Sync status";
                            }

                            // When lorsaRelToolTipText is not blank, it forms the first line: "X"
                            // gives "X" + newline + "<header> : <message>". Otherwise only the
                            // second form is used.
                            if (!string.IsNullOrEmpty(lorsaRelToolTipText.Trim()))
                            {
                                SetNotifyIconText(string.Format("{0}" + Environment.NewLine + "{1} : {2}", lorsaRelToolTipText, sSyncHeader, syncToolTipMessage));
                            }
                            else
                            {
                                SetNotifyIconText(string.Format("{0} : {1}", sSyncHeader, syncToolTipMessage));
                            }
                        }

                        // A paused sync leaves all open forms untouched.
                        if (!bIsSyncPaused)
                        {
                            // frmNotifyBackupStatus and frmProgress are updated only when the
                            // message had an argument part, so a bare code never pushes leftover
                            // text to them.
                            if (frmNotifyBackupStatus != null && frmNotifyBackupStatus.Visible && bShowSyncToolTip && messages.Length > 1)
                            {
                                if (frmNotifyBackupStatus.InvokeRequired)
                                {
                                    frmNotifyBackupStatus.Invoke((MethodInvoker)delegate
                                        {
                                            frmNotifyBackupStatus.UpdateSyncProgress(syncToolTipMessage);
                                        });
                                }
                                else
                                {
                                    frmNotifyBackupStatus.UpdateSyncProgress(syncToolTipMessage);
                                }
                            }
                            // frmStatusNotify is switched to the sync progress type even for a
                            // bare code; only the text update needs an argument part.
                            if (frmStatusNotify != null && frmStatusNotify.Visible && bShowSyncToolTip )
                            {
                                if (frmStatusNotify.InvokeRequired)
                                {
                                    frmStatusNotify.Invoke((MethodInvoker)delegate
                                    {
                                        if(messages.Length > 1)
                                        {
                                            frmStatusNotify.UpdateSyncProgress(syncToolTipMessage);
                                        }
                                        if(frmStatusNotify.ProgressType != ProgressType.BriveDorSync)
                                        { 
                                            frmStatusNotify.ProgressType = ProgressType.BriveDorSync;
                                        }
                                    });
                                }
                                else
                                {
                                    if (messages.Length > 1)
                                    {
                                        frmStatusNotify.UpdateSyncProgress(syncToolTipMessage);
                                    }
                                    if (frmStatusNotify.ProgressType != ProgressType.BriveDorSync)
                                    {
                                        frmStatusNotify.ProgressType = ProgressType.BriveDorSync;
                                    }
                                }
                            }
                            if (frmProgress != null && frmProgress.Visible && bShowSyncToolTip && messages.Length > 1)
                            {
                                if (frmProgress.InvokeRequired)
                                {
                                    frmProgress.Invoke((MethodInvoker)delegate
                                    {
                                        frmProgress.UpdateSyncProgress(syncToolTipMessage);
                                    });
                                }
                                else
                                {
                                    frmProgress.UpdateSyncProgress(syncToolTipMessage);
                                }
                            }
                        }
                        // 1063 is not recorded, so a later 1061 replays the code that was active
                        // before the hold. strLastMessage changes only when the second part is
                        // non-empty.
                        if (messages[0] != "1063")
                        {
                            if (messages.Length > 1 && !string.IsNullOrEmpty(messages[1]))
                            {
                                strLastMessage = syncToolTipMessage;
                            }
                            strLastCode = messages[0];
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Builds the tooltip for the 1002 group. 1002 and 1013 share the same schedule formatting
        /// and differ only in the final localized key. Both need at least three parts; with fewer,
        /// indexing throws and ParseSyncMessage's catch drops the message.
        /// </summary>
        private string GetLocalizedStringFor1002(string[] messages)
        {
            string syncStatus = string.Empty;

            string strScheduleStatus = string.Empty;

            switch (messages[0])
            {
                case "1002":
                    // With four or more parts, the schedule is "[2],[3] <remaining>". For example,
                    // "1002||5||A||B" gives "A,B " (sRemainedTime is empty), and then
                    // MSG_SYNC_SYNCUP is formatted with "5" and that text.
                    if (messages.Length > 3)
                    {
                        string sRemainedTime = string.Empty;
                        string days = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAYS_LEFT");

                        if (messages.Length > 4)
                        {
                            int temp = 0;
                            // TryParse leaves temp at 0 for a non-numeric part. A remaining-time
                            // key is chosen only when temp is positive and the same part also
                            // matches D, H, M or S ignoring case; otherwise sRemainedTime stays
                            // empty.
                            Int32.TryParse(messages[4].Trim(), out temp);

                            if (temp > 0)
                            {
                                if (string.Compare(messages[4], "D", true) == 0)
                                {
                                    if (temp > 1)
                                        days = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAYS_LEFT");
                                    else
                                        days = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAY_LEFT");

                                    sRemainedTime = days;
                                }
                                else if (string.Compare(messages[4], "H", true) == 0)
                                {
                                    if (temp > 1)
                                        sRemainedTime = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_HOURS_LEFT");
                                    else
                                        sRemainedTime = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_HOUR_LEFT");
                                }
                                else if (string.Compare(messages[4], "M", true) == 0)
                                {
                                    if (temp > 1)
                                        sRemainedTime = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MINS_LEFT");
                                    else
                                        sRemainedTime = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MIN_LEFT");
                                }
                                else if (string.Compare(messages[4], "S", true) == 0)
                                {
                                    if (temp > 1)
                                        sRemainedTime = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SECS_LEFT");
                                    else
                                        sRemainedTime = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SEC_LEFT");
                                }

                            }
                        }
                        strScheduleStatus = string.Format("{0},{1} {2}", messages[2], messages[3], sRemainedTime);
                    }
                    else
                        strScheduleStatus = messages[2];

                    // messages[1] is the first format argument and the schedule text is the
                    // second.
                    syncStatus = string.Format(Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SYNCUP"), messages[1], strScheduleStatus);
                    break;
                case "1013":
                    // Same layout as 1002: parts 2 and 3 are joined with a comma, followed by any
                    // remaining-time text.
                    if (messages.Length > 3)
                    {
                        string sRemainedTime = string.Empty;
                        string days = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAYS_LEFT");

                        if (messages.Length > 4)
                        {
                            int temp = 0;
                            Int32.TryParse(messages[4].Trim(), out temp);

                            if (temp > 0)
                            {
                                if (string.Compare(messages[4], "D", true) == 0)
                                {
                                    if (temp > 1)
                                        days = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAYS_LEFT");
                                    else
                                        days = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAY_LEFT");

                                    sRemainedTime = days;
                                }
                                else if (string.Compare(messages[4], "H", true) == 0)
                                {
                                    if (temp > 1)
                                        sRemainedTime = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_HOURS_LEFT");
                                    else
                                        sRemainedTime = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_HOUR_LEFT");
                                }
                                else if (string.Compare(messages[4], "M", true) == 0)
                                {
                                    if (temp > 1)
                                        sRemainedTime = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MINS_LEFT");
                                    else
                                        sRemainedTime = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MIN_LEFT");
                                }
                                else if (string.Compare(messages[4], "S", true) == 0)
                                {
                                    if (temp > 1)
                                        sRemainedTime = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SECS_LEFT");
                                    else
                                        sRemainedTime = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SEC_LEFT");
                                }

                            }
                        }
                        strScheduleStatus = string.Format("{0},{1} {2}", messages[2], messages[3], sRemainedTime);
                    }
                    else
                        strScheduleStatus = messages[2];

                    // Same arguments as 1002, but using the sync-down message.
                    syncStatus = string.Format(Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SYNCDOWN"), messages[1], strScheduleStatus);
                    break;
                // These codes map to fixed localized texts and read no argument parts.
                case "1003":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_PROCESSING");
                    break;
                case "1004":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SYNCUP_INITIALIZING");
                    break;
                case "1005":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_RETRYING");
                    break;
                case "1006":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SYNCDOWN_FAIL");
                    break;
                case "7002":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_ACCT_UNDER_MAINTENANCE");
                    break;
                default:
                    break;
            }
            return syncStatus;
        }

        /// <summary>
        /// Maps each file-activity code to a fixed localized text; the argument parts are not used
        /// here. An unknown code returns an empty string.
        /// </summary>
        private string GetLocalizedStringFor1051(string[] messages)
        {
            string syncStatus = string.Empty;

            switch (messages[0])
            {
                case "1051":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DELETING_FILES");
                    break;
                case "1052":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_RENAMING_FILES");
                    break;
                case "1053":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_CREATING_FOLDER");
                    break;
                case "1055":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MOVING_FILES");
                    break;
                case "1060":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_APPLYING_SEL_SYNC");
                    break;
                default:
                    break;

            }
            return syncStatus;
        }

        /// <summary>
        /// Builds balloon text for file-change codes. It sets filename by ref only for 1010, 1012
        /// and 1020, leaving the caller's value otherwise.
        /// </summary>
        private string GetLocalizedStringFor1010(string[] messages, ref string filename)
        {
            string syncStatus = string.Empty;
            string inputFilename = string.Empty;
            switch (messages[0])
            {
                case "1010":
                    // 1010 needs at least four parts; with fewer it breaks out and returns an
                    // empty string, so ParseSyncMessage shows no balloon.
                    if (messages.Length > 3)
                    {
                        // An empty folder part is shown as "Sync". For example, "1010||3||||a.txt"
                        // formats the message with "3" and "Sync", and sets filename to "a.txt".
                        if (string.IsNullOrEmpty(messages[2]))
                            inputFilename = "Sync";
                        else
                            inputFilename = messages[2];
                    }
                    else
                        break;
                    syncStatus = string.Format(Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_ADDED"), messages[1], inputFilename);
                    filename = messages[3];
                    break;
                case "1011":
                    // Codes 1011, 1021 and 1031 use only the count or name in the second part.
                    syncStatus = string.Format(Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_ADDED"), messages[1]);
                    break;
                case "1012":
                    // 1012, 1020, 1030 and 1032 read the third part and need at least three parts.
                    syncStatus = string.Format(Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_UPDATE_TO_LATEST"), messages[1]);
                    filename = messages[2];
                    break;
                case "1020":
                    syncStatus = string.Format(Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_REMOVED"), messages[1]);
                    filename = messages[2];
                    break;
                case "1021":
                    syncStatus = string.Format(Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_REMOVED"), messages[1]);
                    break;
                case "1030":
                    syncStatus = string.Format(Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_RENAMED"), messages[1], messages[2]);
                    break;
                case "1031":
                    syncStatus = string.Format(Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_UPDATED"), messages[1]);
                    break;
                case "1032":
                    syncStatus = string.Format(Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_MOVED"), messages[1], messages[2]);
                    break;
                case "7001":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_LOW_DISK_SPACE");
                    break;
                case "8000":
                    // 8000 passes the sender's text through unlocalized.
                    syncStatus = messages[1];
                    break;
                default:
                    break;
            }
            return syncStatus;
        }

        /// <summary>
        /// Only 7000 and 7003 produce text; any other code returns an empty string.
        /// </summary>
        private string GetLocalizedStringFor7000(string[] messages)
        {
            string syncStatus = string.Empty;
            switch (messages[0])
            {
                case "7000":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_PWD_CHANGED");
                    break;
                case "7003":
                    syncStatus = Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_ACCOUNT_CANCELLED");
                    break;
            }
            return syncStatus;
        }

        /// <summary>
        /// Clears the tooltip state first, even when no animator exists, then stops the animation.
        /// Unlike the icon rule in ParseSyncMessage, the disabled icon here depends on bNoSchEvent
        /// alone.
        /// </summary>
        void ResetTrayIcon()
        {
            syncToolTipMessage = string.Empty;
            this.bShowSyncToolTip = false;
            if (iconAnimator == null)
                return;

            // Icon and timer changes are marshalled to the form's thread, because pipe callbacks
            // may call this from elsewhere.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    iconAnimator.Enabled = false;
                    if (!bNoSchEvent)
                        notifyIconTray.Icon = Properties.Resources.tray_icon;
                    else
                        notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
                });
            }
            else
            {
                iconAnimator.Enabled = false;
                if (!bNoSchEvent)
                    notifyIconTray.Icon = Properties.Resources.tray_icon;
                else
                    notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
            }
        }
    }
}
