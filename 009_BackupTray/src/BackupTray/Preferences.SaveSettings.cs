/*
 * Keeps the Preferences form's exclude lists, bandwidth sliders, proxy options and mapped-drive
 * details in step with files and INI profile sections under LOCALPATH + IBCOMMON. The exclude
 * lists are compared with the dictExcludeItems, dictPartialExcludeFileItems and
 * dictPartialExcludeFolderItems dictionaries. The four exclude text files are rewritten and an
 * UPDATE_EXCLUDE_LIST message is sent only when a list differs from them. Slider and proxy
 * handlers write each change to the profile at once rather than waiting for a save step. Mapped
 * drives are gathered from a text file, connected network drives and the registry into
 * arrMapDetails, which SaveMapDriveDetails later writes back. Each method catches its own
 * exceptions and writes them to the trace instead of raising them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using UserControls;
using UserControls.Localization;
using UserControls.Utility;

using IDComponent.TCP;
using IDComponent.Backup;
using IDComponent.Utility;
using IDComponent.Utility.UNC;

namespace BackupTray
{
    public partial class Preferences : Form
    {
        /// <summary>
        /// Returns true when any exclude list differs from its stored dictionary, in either an
        /// entry's text or its checked state.
        /// </summary>
        private bool IsExcludeListChanged()
        {
            // The full-path list is taken whole, whatever each row's image index. ToDictionary
            // throws ArgumentException if two rows share the same text. That exception is not
            // caught here or in SaveExcludes, so it reaches the calling key handler's catch.
            Dictionary<string, bool> selectedExcludeFullPath = lvwExclFullPath.Items.Cast<ListViewItem>().ToDictionary(item => item.Text, item => item.Checked);
            // The partial-path list is split by image index into two dictionaries. Rows with an
            // index other than 0 or 1 take part in neither comparison.
            Dictionary<string, bool> selectedExcludeFileItems = lvwExclPartPath.Items.Cast<ListViewItem>().Where(item => item.ImageIndex == 0).ToDictionary(item => item.Text, item => item.Checked);
            Dictionary<string, bool> selectedExcludeFolderItems = lvwExclPartPath.Items.Cast<ListViewItem>().Where(item => item.ImageIndex == 1).ToDictionary(item => item.Text, item => item.Checked);

            // Except compares whole KeyValuePair entries, key and checked flag together. If the
            // list holds ("C:\Temp", true) and the stored dictionary holds ("C:\Temp", false),
            // that pair counts once as added and once as removed, so the method returns true.
            int addedExcludeFullPath = selectedExcludeFullPath.Except(dictExcludeItems).Count();
            int removedExcludeFullPath = dictExcludeItems.Except(selectedExcludeFullPath).Count();

            int addedExcludeFileItems = selectedExcludeFileItems.Except(dictPartialExcludeFileItems).Count();
            int removedExcludeFileItems = dictPartialExcludeFileItems.Except(selectedExcludeFileItems).Count();
            // Each list is tested in both directions because Except only finds entries missing
            // from its argument. An entry that was removed shows up only in the
            // stored-minus-current count.
            int addedExcludeeExcludeFolderItems = selectedExcludeFolderItems.Except(dictPartialExcludeFolderItems).Count();
            int removedExcludeeExcludeFolderItems = dictPartialExcludeFolderItems.Except(selectedExcludeFolderItems).Count();

            if (addedExcludeFullPath > 0 || removedExcludeFullPath > 0 || addedExcludeFileItems > 0 ||
                removedExcludeFileItems > 0 || addedExcludeeExcludeFolderItems > 0 || removedExcludeeExcludeFolderItems > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Rewrites the exclude files only when IsExcludeListChanged reports a difference, so the
        /// key handlers can call this on every key release. The change test sits outside the try
        /// block, so an exception from it goes to the caller.
        /// </summary>
        private void SaveExcludes()
        {
            if (IsExcludeListChanged())
            {
                try
                {
                    // WriteFile_Append only adds to a file, so both full-path files are deleted
                    // first. Without this step, each save would append another copy of every
                    // entry.
                    Util.Delete(false, LOCALPATH + this.IBCOMMON + "\\ExcludeFileFullpath.txt");
                    Util.Delete(false, LOCALPATH + this.IBCOMMON + "\\ExcludeOption.txt");

                    // Each row becomes one line of its text followed by "1" when checked or "0"
                    // when not, ended by "\r". For example, a checked row "D:\Cache" is written as
                    // "D:\Cache1\r".
                    foreach (ListViewItem lvwItemFullPath in lvwExclFullPath.Items)
                    {
                        // Rows with image index 0 go to ExcludeFileFullpath.txt. Rows with index 1
                        // go to ExcludeOption.txt, and so does every other row when
                        // IDRIVEAPPLICATION is 4. With any other IDRIVEAPPLICATION value, rows
                        // with any other index are not written at all.
                        if (lvwItemFullPath.ImageIndex == 0)
                        {
                            if (lvwItemFullPath.Checked)
                                objUtil.WriteFile_Append(LOCALPATH + this.IBCOMMON + "\\", "ExcludeFileFullpath.txt", lvwItemFullPath.Text + "1\r", Encoding.Unicode);
                            else
                                objUtil.WriteFile_Append(LOCALPATH + this.IBCOMMON + "\\", "ExcludeFileFullpath.txt", lvwItemFullPath.Text + "0\r", Encoding.Unicode);
                        }
                        else if (lvwItemFullPath.ImageIndex == 1 || this.IDRIVEAPPLICATION == 4)
                        {
                            if (lvwItemFullPath.Checked)
                                objUtil.WriteFile_Append(LOCALPATH + this.IBCOMMON + "\\", "ExcludeOption.txt", lvwItemFullPath.Text + "1\r", Encoding.Unicode);
                            else
                                objUtil.WriteFile_Append(LOCALPATH + this.IBCOMMON + "\\", "ExcludeOption.txt", lvwItemFullPath.Text + "0\r", Encoding.Unicode);
                        }
                    }

                    // The partial-path files are cleared just before their own loop, for the same
                    // append-only reason. If a write above has already thrown, these files are
                    // left as they were and the message below is not sent.
                    Util.Delete(false, LOCALPATH + this.IBCOMMON + "\\ExcludeWldFile.txt");
                    Util.Delete(false, LOCALPATH + IBCOMMON + "\\ExcludeWldFld.txt");

                    // Uses the same line format and the same image-index rules as the full-path
                    // loop. The output goes to ExcludeWldFile.txt for index 0 and
                    // ExcludeWldFld.txt for the other rows.
                    foreach (ListViewItem lvwItemPartialPath in lvwExclPartPath.Items)
                    {
                        if (lvwItemPartialPath.ImageIndex == 0)
                        {
                            if (lvwItemPartialPath.Checked)
                                objUtil.WriteFile_Append(LOCALPATH + this.IBCOMMON + "\\", "ExcludeWldFile.txt", lvwItemPartialPath.Text + "1\r", Encoding.Unicode);
                            else
                                objUtil.WriteFile_Append(LOCALPATH + this.IBCOMMON + "\\", "ExcludeWldFile.txt", lvwItemPartialPath.Text + "0\r", Encoding.Unicode);
                        }
                        else if (lvwItemPartialPath.ImageIndex == 1 || this.IDRIVEAPPLICATION == 4)
                        {
                            if (lvwItemPartialPath.Checked)
                                objUtil.WriteFile_Append(LOCALPATH + this.IBCOMMON + "\\", "ExcludeWldFld.txt", lvwItemPartialPath.Text + "1\r", Encoding.Unicode);
                            else
                                objUtil.WriteFile_Append(LOCALPATH + this.IBCOMMON + "\\", "ExcludeWldFld.txt", lvwItemPartialPath.Text + "0\r", Encoding.Unicode);
                        }
                    }

                    // Sent only after all four files are complete, with an empty payload, so
                    // whatever receives UPDATE_EXCLUDE_LIST reads finished files.
                    // ReloadExcludeItems follows the send.
                    TCPClientWrapper.Instance.SendMessage(new IDComponent.TCP.TCPCommand(IDComponent.TCP.Commands.UPDATE_EXCLUDE_LIST, string.Empty));
                    ReloadExcludeItems();
                }
                catch (Exception Ex)
                {
                    objUtil.Write_Trace("Error in Preferences.SaveExcludes: " + Ex.Message);
                }
            }
        }

        /// <summary>
        /// With auto-pause on, both slider values come from the AUTOPAUSE section. With it off, the
        /// bandwidth value comes from the ELMERAIDRIVE section instead. The two limits are
        /// therefore kept apart, and switching the box swaps which one is shown.
        /// </summary>
        private void chkbandwidth_CheckedChanged(object sender, EventArgs e)
        {
            string sBandWidth = string.Empty;
            try
            {
                // Checked shows the pause slider and its labels and reads both values from the
                // AUTOPAUSE section. Unchecked hides them and takes the bandwidth value from
                // ELMERAIDRIVE.
                if (chkbandwidth.Checked)
                {
                    Sliderpause.Visible = true;
                    lblPause.Visible = true;
                    lblBW2.Visible = true;
                    lblBW1.Text = LocalizationUtility.GetLocalizedMessage("PC_IN_USE");

                    // If the stored value is not a number, or is over 65535, Convert.ToUInt16
                    // throws. If the slider rejects the value, setting it throws. In either case
                    // the catch traces the error and the profile writes below are skipped.
                    objUtil.ReadUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTH", ref sBandWidth);

                    // An empty AUTOPAUSE BANDWIDTH makes the slider fall back to cCaption rather
                    // than 100.
                    if (sBandWidth != "")
                        sliderBandwidth.Value = (int)(Convert.ToUInt16(sBandWidth));
                    else
                        sliderBandwidth.Value = cCaption;

                    // Cleared before each read so the empty check below cannot see the previous
                    // key's value if nothing is read.
                    sBandWidth = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTHPAUSE", ref sBandWidth);

                    if (sBandWidth == "")
                        Sliderpause.Value = 100;
                    else
                        Sliderpause.Value = (int)(Convert.ToUInt16(sBandWidth));

                    // The shown values are written back straight away, defaults included. This way
                    // the profile matches the sliders even when a key was missing, and
                    // AUTOPAUSECHECK records which section is in force.
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOPAUSECHECK", "1");
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTH", string.Format("{0}", sliderBandwidth.Value));
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTHPAUSE", string.Format("{0}", Sliderpause.Value));
                }
                else
                {

                    Sliderpause.Visible = false;
                    lblPause.Visible = false;
                    lblBW2.Visible = false;
                    lblBW1.Text = LocalizationUtility.GetLocalizedMessage("THROTTLEVALUE");

                    sBandWidth = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "BANDWIDTH", ref sBandWidth);

                    // With no stored ELMERAIDRIVE bandwidth, both sliders reset to 100. The pause
                    // value read next then overrides the 100 on the pause slider when AUTOPAUSE
                    // BANDWIDTHPAUSE holds a value.
                    if (sBandWidth != "")
                        sliderBandwidth.Value = (int)(Convert.ToUInt16(sBandWidth));
                    else
                    {
                        sliderBandwidth.Value = 100;
                        Sliderpause.Value = 100;
                    }

                    sBandWidth = string.Empty;
                    // The pause slider is still loaded while it is hidden, so it shows the stored
                    // AUTOPAUSE value if the box is checked again.
                    objUtil.ReadUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTHPAUSE", ref sBandWidth);

                    if (sBandWidth == "")
                        Sliderpause.Value = 100;
                    else
                        Sliderpause.Value = (int)(Convert.ToUInt16(sBandWidth));

                    // Only the check flag and the bandwidth value are written in this branch.
                    // AUTOPAUSE BANDWIDTHPAUSE is left untouched.
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOPAUSECHECK", "0");
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "BANDWIDTH", string.Format("{0}", sliderBandwidth.Value));
                }

                // Both labels are refreshed after either branch so they show the values just
                // loaded.
                lablBandWidth.Text = sliderBandwidth.Value + "%";
                lblPause.Text = Sliderpause.Value + "%";
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.chkbandwidth_CheckedChanged: " + Ex.Message);
            }
        }

        /// <summary>
        /// Saves the pause slider on each scroll. The keys written depend on the auto-pause box, in
        /// the same way as in chkbandwidth_CheckedChanged.
        /// </summary>
        private void Sliderpause_Scroll(object sender, EventArgs e)
        {
            try
            {
                lblPause.Text = string.Format("{0}", Sliderpause.Value) + "%";

                // Only the checked branch stores the pause value. When unchecked, only the flag
                // and the ELMERAIDRIVE bandwidth are written.
                if (chkbandwidth.Checked)
                {
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOPAUSECHECK", "1");
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTH", string.Format("{0}", sliderBandwidth.Value));
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTHPAUSE", string.Format("{0}", Sliderpause.Value));
                }
                else
                {
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOPAUSECHECK", "0");
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "BANDWIDTH", string.Format("{0}", sliderBandwidth.Value));
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.Sliderpause_Scroll: " + Ex.Message);
            }
        }

        /// <summary>
        /// Saves the bandwidth slider on each scroll. With auto-pause off, it also copies the value
        /// onto the pause slider.
        /// </summary>
        private void sliderBandwidth_Scroll(object sender, EventArgs e)
        {
            try
            {
                lablBandWidth.Text = string.Format("{0}", sliderBandwidth.Value) + "%";

                // With auto-pause off, the pause slider simply mirrors the bandwidth slider.
                // Dragging bandwidth to 40 sets the pause slider and its label to 40 as well.
                if (chkbandwidth.Checked == false)
                {
                    Sliderpause.Value = sliderBandwidth.Value;
                    lblPause.Text = string.Format("{0}", Sliderpause.Value) + "%";
                }

                if (chkbandwidth.Checked)
                {
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOPAUSECHECK", "1");
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTH", string.Format("{0}", sliderBandwidth.Value));
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTHPAUSE", string.Format("{0}", Sliderpause.Value));
                }
                else
                {
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOPAUSECHECK", "0");
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "BANDWIDTH", string.Format("{0}", sliderBandwidth.Value));
                }

                // The sync bandwidth is written only when IDRIVEAPPLICATION is 1. bLockSyncWrite
                // is set around the call so that a nested call arriving during WriteSyncBandwidth
                // skips the write instead of repeating it.
                if (IDRIVEAPPLICATION == 1 && bLockSyncWrite == false)
                {
                    bLockSyncWrite = true;
                    WriteSyncBandwidth();
                    bLockSyncWrite = false;
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.sliderBandwidth_Scroll: " + Ex.Message);
            }
        }

        /// <summary>
        /// Delete removes selected rows, F2 opens the list's context menu, and every key release
        /// then goes through SaveExcludes.
        /// </summary>
        private void lvwExclFullPath_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    foreach (ListViewItem itemRow in lvwExclFullPath.SelectedItems)
                    {
                        // The first nDefaultCount rows cannot be removed this way. With
                        // nDefaultCount 3, rows 0 to 2 stay and only selected rows from index 3 on
                        // are removed.
                        if (itemRow.Index > nDefaultCount - 1)
                        {
                            itemRow.Remove();
                        }
                    }
                }
                else if (e.KeyCode == Keys.F2)
                {
                    // The menu position is computed from the form's Left and Top plus fixed
                    // offsets, not from the selected row.
                    mnu_lvwExclFullPath.Show(this.Left + 198, this.Top + this.splitContainer1.Top + 110);
                }

                // Runs on every key, not just Delete. IsExcludeListChanged keeps unchanged lists
                // from being rewritten.
                SaveExcludes();
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.lvwExclFullPath_KeyUp: " + Ex.Message);
            }
        }

        /// <summary>
        /// Delete removes every selected row, and no rows are protected here. F2 opens the menu
        /// when nothing is selected, starts a label edit when exactly one row is selected, and does
        /// nothing for more.
        /// </summary>
        private void lvwExclPartPath_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    foreach (ListViewItem itemRow in this.lvwExclPartPath.SelectedItems)
                    {
                        itemRow.Remove();
                    }
                }
                else if (e.KeyCode == Keys.F2)
                {
                    if (lvwExclPartPath.SelectedItems.Count == 0)
                        mnu_lvwExclPartPath.Show(this.Left + 198, this.Top + this.splitContainer1.Top + this.splitContainer1.Panel1.Height + 125);
                    else if (lvwExclPartPath.SelectedItems.Count == 1)
                        lvwExclPartPath.SelectedItems[0].BeginEdit();
                }

                // A last row whose text is blank after trimming is dropped, so an empty new entry
                // is never saved.
                if (lvwExclPartPath.Items.Count > 0 && lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].Text.Trim() == "")
                    lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].Remove();

                // On Return, the last row is removed if an earlier row has the same text and image
                // index. A repeat within one image index would otherwise make ToDictionary in
                // IsExcludeListChanged throw.
                if (e.KeyCode == Keys.Return)
                {
                    for (int i = 0; i < lvwExclPartPath.Items.Count - 1; i++)
                    {
                        if (lvwExclPartPath.Items[i].Text == lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].Text &&
                            lvwExclPartPath.Items[i].ImageIndex == lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].ImageIndex)
                        {
                            lvwExclPartPath.Items[lvwExclPartPath.Items.Count - 1].Remove();
                        }
                    }
                }

                // Runs after the cleanup steps so that removed blank or repeated rows are not
                // written to the files.
                SaveExcludes();             
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.lvwExclPartPath_KeyUp: " + Ex.Message);
            }
        }

        /// <summary>
        /// Builds arrMapDetails and the drive combo from three sources in turn: the saved
        /// IDMappedDrives.txt text, connected network drives and the Network registry key. Only
        /// drives that are connected now are kept. When any are found, the file is rewritten with
        /// their details.
        /// </summary>
        private void LoadMapDriveDetails()
        {
            string sMapDrivepath = string.Empty;
            string sMapdrives = string.Empty;
            string sPassword = string.Empty;
            FileReadWrite FileReadWrite = new FileReadWrite();
            MapDetails drMapDetail = new MapDetails();

            UncUtil objUncUtil = new UncUtil(LOCALPATH, this.FILEPATHNAME);

            try
            {
                cmbMapDriveList.Items.Clear();
                Util objIDUtil = new Util(LOCALPATH, this.FILEPATHNAME);

                sMapDrivepath = LOCALPATH + this.IBCOMMON + "\\" + "IDMappedDrives.txt";
                if (File.Exists(sMapDrivepath))
                {
                    // Read only if the file exists. Otherwise sMapdrives starts empty, and every
                    // line comes from the drive and registry scans below.
                    objUtil.Read_File(LOCALPATH + this.IBCOMMON + "\\", "IDMappedDrives.txt", ref sMapdrives);
                }

                DriveInfo[] dI = DriveInfo.GetDrives();
                string sdriveList = string.Empty;
                List<string> lMapDriveDetails = new List<string>();

                foreach (DriveInfo objdrvIfo in dI)
                {
                    // Only network drives are collected. Their Name, such as "Z:\", goes into
                    // lMapDriveDetails and is used later to decide which saved entries stay.
                    if (objdrvIfo.DriveType == DriveType.Network)
                    {
                        sdriveList += objdrvIfo.ToString() + '\n';
                        lMapDriveDetails.Add(objdrvIfo.Name);

                        // Substring(0, 2) turns "Z:\" into "Z:". A line is added only when that
                        // text occurs nowhere in the collected text, tested as a plain substring.
                        // The added line has authunticate 1, the current Windows user name and an
                        // empty password.
                        if (sMapdrives == null || (!sMapdrives.Contains(objdrvIfo.Name.Substring(0, 2))))
                        {
                            sMapdrives += '\n' + "<item drive=\"" + objdrvIfo.Name.Substring(0, 2) + "\" unc=\"" + objUncUtil.GetUNCPath(objdrvIfo.Name.Substring(0, 2)) + "\" authunticate=\"1\" machine=\"\" username=\"" + Environment.UserName + "\" password=\"\"/>";
                        }
                    }
                }

                List<string> keys = new List<string>();
                // Subkeys are read from HKEY_CURRENT_USER\Network first. HKEY_LOCAL_MACHINE is
                // tried only when that returns none.
                Util.ReadSubKeysFromRegistry("HKEY_CURRENT_USER", "Network", ref keys);
                if (keys.Count <= 0)
                    Util.ReadSubKeysFromRegistry("HKEY_LOCAL_MACHINE", "Network", ref keys);

                string sRegDrvRemotePath = "";
                foreach (string k in keys)
                {
                    // The first character of each subkey is used as the drive letter. The key is
                    // skipped when that single character appears anywhere in the text collected so
                    // far.
                    if (sMapdrives != null && sMapdrives.Contains(k[0].ToString()))
                        continue;

                    //Checking registry in HK_Current_User for Mapped drives. if not found in HK_Current_User, check in HK_Local_Machine
                    object wb = Util.ReadFromRegistry("HKEY_CURRENT_USER", "Network\\" + k[0], "RemotePath");
                    if (wb != null)
                        sRegDrvRemotePath = wb.ToString();
                    else
                    {
                        wb = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", "Network\\" + k[0], "RemotePath");
                        if (wb != null)
                            sRegDrvRemotePath = wb.ToString();
                    }


                    // A registry drive is added only when a RemotePath value was read for it,
                    // using the same line format as for connected drives.
                    if (!string.IsNullOrEmpty(sRegDrvRemotePath))
                    {
                        sMapdrives += '\n' + "<item drive=\"" + k[0] + ":\" unc=\"" + sRegDrvRemotePath + "\" authunticate=\"1\" machine=\"\" username=\"" + Environment.UserName + "\" password=\"\"/>";
                    }
                }

                // "&" and "'" are escaped so that each line parses as XML. The file itself holds
                // these characters unescaped; SaveMapDriveDetails and the rewrite below both store
                // them raw.
                sMapdrives = sMapdrives.Replace("&", "&amp;");
                sMapdrives = sMapdrives.Replace("'", "&apos;");
                char[] sMapdrivesSplitter = { '\r', '\n' };

                // Splitting on both '\r' and '\n' with empty entries removed handles lines ended
                // by Environment.NewLine as well as lines joined by a bare '\n'.
                string[] sMapdrivesRow = sMapdrives.Split(sMapdrivesSplitter, StringSplitOptions.RemoveEmptyEntries);

                arrMapDetails.Clear();
                foreach (string sRow in sMapdrivesRow)
                {
                    if(sRow.Contains("drive"))
                    {
                        // Each line is parsed on its own as a single element. Read moves onto that
                        // element so that GetAttribute can read its attributes.
                        XmlReader rd = XmlReader.Create(new StringReader(sRow));
                        rd.Read();

                        drMapDetail.driveletter = rd.GetAttribute("drive");

                        // The parsed drive, e.g. "Z:", gets "\" added and is checked against the
                        // connected network drive names. Saved entries for drives not mapped now
                        // are dropped.
                        if (lMapDriveDetails.Contains(drMapDetail.driveletter + "\\"))
                        {
                            drMapDetail.sharepath = rd.GetAttribute("unc");
                            drMapDetail.authenticate = Convert.ToUInt16(rd.GetAttribute("authunticate"));
                            drMapDetail.username = rd.GetAttribute("username");
                            sPassword = rd.GetAttribute("password");
                            // Passwords are stored encrypted and are decrypted here, so
                            // arrMapDetails and the form hold plain text.
                            sPassword = Util.DecryptPwd(sPassword);
                            drMapDetail.Password = sPassword;
                            arrMapDetails.Add(drMapDetail);
                            cmbMapDriveList.Items.Add(drMapDetail.driveletter);
                            
                            rd.Close();
                            rd = null;
                        }
                    }
                }

                // When nothing is kept, the controls keep their current enabled state and the file
                // is not rewritten.
                if (arrMapDetails.Count > 0)
                {
                    this.cmbMapDriveList.Enabled = true;
                    this.txtShareName.Enabled = true;
                    this.chkAuthentication.Enabled = true;
                    this.txtMapUsername.Enabled = true;
                    this.txtMapPassword.Enabled = true;

                    this.cmbMapDriveList.Text = arrMapDetails[0].driveletter;

                    sMapdrives = string.Empty;

                    foreach (MapDetails drMapDetails in arrMapDetails)
                    {
                        // GetAttribute already returns unescaped values, so "&" and "'" are
                        // written raw, as in SaveMapDriveDetails. The machine attribute is written
                        // empty here, and the drive is rebuilt from its first character plus ":".
                        sMapdrives = sMapdrives + '\n' + "<item drive=\"" + drMapDetails.driveletter[0] + ":\" unc=\"" + drMapDetails.sharepath + "\" authunticate=\"" + drMapDetails.authenticate + "" + "\" machine=\"" + "" + "\" username=\"" + drMapDetails.username + "" + "\" password=\"" + Util.EncryptPwd(drMapDetails.Password) + "\"/>";
                    }

                    if (string.IsNullOrEmpty(sMapdrives) == false)
                    {
                        sMapDrivepath = LOCALPATH + this.IBCOMMON + "\\" + "IDMappedDrives.txt";
                        Util.Delete(false, sMapDrivepath);
                        // The old file is deleted because the write only appends. TrimStart
                        // removes the '\n' that the concatenation above places before the first
                        // line.
                        objUtil.WriteFile_Append(LOCALPATH + this.IBCOMMON + "\\", "IDMappedDrives.txt", sMapdrives.TrimStart('\n'), Encoding.Unicode);
                    }

                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.LoadMapDriveDetails: " + Ex.Message);
            }
        }

        private void chkProxyAuthenticate_Click(object sender, EventArgs e)
        {
            try
            {
                // Unchecking also clears the stored username and password text, so no credentials
                // remain in the fields.
                if (this.chkProxyAuthenticate.Checked == true)
                {
                    this.lblProxyUsername.Enabled = true;
                    this.lblProxyPassword.Enabled = true;
                    this.txtProxyUsername.Enabled = true;
                    this.txtProxyPassword.Enabled = true;

                }
                else
                {
                    this.lblProxyUsername.Enabled = false;
                    this.lblProxyPassword.Enabled = false;
                    this.txtProxyUsername.Enabled = false;
                    this.txtProxyPassword.Enabled = false;
                    this.txtProxyUsername.Text = "";
                    this.txtProxyPassword.Text = "";
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.chkProxyAuthenticate_Click: " + Ex.Message);
            }

        }

        private void rbNoProxy_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Only acts when the button becomes checked. Being unchecked when another option
                // is chosen changes nothing here.
                if (this.rbNoProxy.Checked == true)
                {
                    this.lblServer.Enabled = false;
                    this.lblPort.Enabled = false;
                    this.lblProxyUsername.Enabled = false;
                    this.lblProxyPassword.Enabled = false;
                    this.chkProxyAuthenticate.Enabled = false;
                    this.txtProxyServer.Enabled = false;
                    this.txtProxyPort.Enabled = false;
                    this.txtProxyUsername.Enabled = false;
                    this.txtProxyPassword.Enabled = false;
                    this.chkProxyAuthenticate.Checked = false;
                    this.txtProxyServer.Text = "";
                    this.txtProxyPort.Text = "";
                    this.txtProxyUsername.Text = "";
                    this.txtProxyPassword.Text = "";
                    // ProxyType "No Proxy" falls into the else branch of LoadProxyDetails, like
                    // any value other than auto or manual.
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "No Proxy");
                    SaveProxyDetailsForSync();
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.rbNoProxy_CheckedChanged: " + Ex.Message);
            }
        }

        private void rbAuto_Click(object sender, EventArgs e)
        {
            string sProxyServer = "";
            string sProxyPort = "";
            try
            {
                if (this.rbAuto.Checked == true)
                {
                    // On success the system proxy is shown read-only, and authentication is
                    // unchecked with its fields cleared.
                    if (ClsCommon.GetProxyFromIE(ref sProxyServer, ref sProxyPort) == true)
                    {
                        txtProxyServer.Text = sProxyServer;
                        txtProxyPort.Text = sProxyPort;
                        this.lblServer.Enabled = true;
                        this.lblPort.Enabled = true;
                        this.txtProxyServer.Enabled = true;
                        this.txtProxyPort.Enabled = true;
                        this.chkProxyAuthenticate.Enabled = true;
                        this.chkProxyAuthenticate.Checked = false;
                        this.lblProxyUsername.Enabled = false;
                        this.lblProxyPassword.Enabled = false;
                        this.txtProxyUsername.Enabled = false;
                        this.txtProxyPassword.Enabled = false;
                        this.txtProxyUsername.Text = "";
                        this.txtProxyPassword.Text = "";
                        this.txtProxyServer.ReadOnly = true;
                        this.txtProxyPort.ReadOnly = true;
                        objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "Auto");

                    }
                    else
                    {
                        // If no system proxy is found, a message is shown and the selection moves
                        // to manual. ProxyType is saved as "Manual" in place of "Auto".
                        MessageBoxForm.Show(TextMessages.ShowMessage(5), "", MessageBoxFormButtons.OK);
                        this.rbManual.Checked = true;
                        objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "Manual");

                    }
                    // Runs after both outcomes, once the ProxyType for the chosen path has been
                    // written.
                    SaveProxyDetailsForSync();
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.rbAuto_Click: " + Ex.Message);
            }
        }

        private void rbManual_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Makes the server and port fields editable. It leaves the authentication box and
                // the credential fields as they are.
                if (this.rbManual.Checked == true)
                {
                    this.lblServer.Enabled = true;
                    this.lblPort.Enabled = true;
                    this.txtProxyServer.Enabled = true;
                    this.txtProxyPort.Enabled = true;
                    this.chkProxyAuthenticate.Enabled = true;
                    this.txtProxyServer.ReadOnly = false;
                    this.txtProxyPort.ReadOnly = false;

                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "Manual");
                    SaveProxyDetailsForSync();
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.rbManual_CheckedChanged: " + Ex.Message);
            }
        }

        private void LoadProxyDetails()
        {
            string sProxy = string.Empty;
            try
            {

                // ProxyType is matched without regard to case. "auto" and "manual" select their
                // buttons, and an empty or any other value selects no proxy.
                objUtil.ReadUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", ref sProxy);
                if (sProxy != "")
                {
                    if (sProxy.ToLower() == "auto")
                    {
                        rbAuto.Checked = true;
                    }
                    else if (sProxy.ToLower() == "manual")
                    {
                        rbManual.Checked = true;
                    }
                    else
                    {
                        rbNoProxy.Checked = true;
                    }
                }
                else
                {
                    rbNoProxy.Checked = true;
                }
                sProxy = string.Empty;
                // Server and port are loaded whatever type was selected. The last step of this
                // method blanks them again for the no-proxy case.
                objUtil.ReadUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyName", ref sProxy);
                txtProxyServer.Text = sProxy;

                sProxy = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyPort", ref sProxy);
                txtProxyPort.Text = sProxy;

                // A stored server name enables the server, port and authentication controls, even
                // before the proxy type is taken into account.
                if (txtProxyServer.Text != "")
                {
                    txtProxyServer.Enabled = true;
                    txtProxyPort.Enabled = true;
                    lblServer.Enabled = true;
                    lblPort.Enabled = true;
                    chkProxyAuthenticate.Enabled = true;
                }

                sProxy = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyUser", ref sProxy);
                txtProxyUsername.Text = sProxy;
                // A stored username turns authentication on. The password is read from the
                // separate ibpwtemptxt file and decrypted; it is not read from the INI profile.
                if (txtProxyUsername.Text != "")
                {
                    chkProxyAuthenticate.Checked = true;
                    sProxy = string.Empty;
                    objUtil.Read_File(LOCALPATH + this.IBCOMMON + "\\", "ibpwtemptxt", ref sProxy);
                    txtProxyPassword.Text = Util.DecryptPwd(sProxy);
                    txtProxyUsername.Enabled = true;
                    txtProxyPassword.Enabled = true;
                    lblProxyUsername.Enabled = true;
                    lblProxyPassword.Enabled = true;
                }

                sProxy = string.Empty;
                // With auto, the fields are made read-only as in rbAuto_Click. With neither auto
                // nor manual selected, server and port are cleared so nothing stale shows for no
                // proxy.
                if (rbAuto.Checked == true)
                {
                    rbAuto.Checked = true;
                    txtProxyServer.ReadOnly = true;
                    txtProxyPort.ReadOnly = true;
                }
                else if (rbManual.Checked == true)
                {
                    if (txtProxyServer.Text != "")
                    {
                        rbManual.Checked = true;
                    }
                }
                else
                {
                    txtProxyServer.Text = string.Empty;
                    txtProxyPort.Text = string.Empty;
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.LoadProxyDetails: " + Ex.Message);
            }
        }

        /// <summary>
        /// Rewrites IDMappedDrives.txt from arrMapDetails, one line per entry with an encrypted
        /// password. The old file is deleted first because the writes only append.
        /// </summary>
        private void SaveMapDriveDetails()
        {
            string sdetails;
            string smappath, drivepath;
            string sencrptpw = "";

            try
            {
                smappath = LOCALPATH + this.IBCOMMON + "\\" + "IDMappedDrives.txt";
                Util.Delete(false, smappath);

                int indexSplit;
                foreach (MapDetails MapDetailsItem in arrMapDetails)
                {
                    drivepath = MapDetailsItem.sharepath;
                    if (!string.IsNullOrEmpty(drivepath))
                    {
                        // The machine value is cut from sharepath starting after the two leading
                        // characters. For "\\server\share", IndexOf('\\', 2) gives 8, and
                        // Substring(2, 7) yields "server\".
                        if (drivepath.Length >= 2)
                        {
                            indexSplit = drivepath.IndexOf('\\', 2);
                            // If no backslash follows position 2, IndexOf returns -1 and machine
                            // becomes the whole sharepath. An empty or null sharepath gives an
                            // empty machine value.
                            if (indexSplit > 1)
                            {
                                drivepath = drivepath.Substring(2, indexSplit - 1);
                            }
                        }
                    }
                    else
                    {
                        drivepath = "";
                    }

                    sencrptpw = MapDetailsItem.Password;
                    sencrptpw = Util.EncryptPwd(sencrptpw);
                    sdetails = "<item drive=\"" + MapDetailsItem.driveletter + "\" unc=\"" + MapDetailsItem.sharepath + "\" authunticate=\"" + string.Format("{0}", MapDetailsItem.authenticate) + "" + "\" machine=\"" + drivepath + "" + "\" username=\"" + MapDetailsItem.username + "" + "\" password=\"" + sencrptpw + "\"/>" + System.Environment.NewLine;
                    // Any escaped "&" or "'" is turned back into the raw character. This keeps the
                    // file in the unescaped form that LoadMapDriveDetails escapes again before
                    // parsing.
                    sdetails = sdetails.Replace("&amp;", "&");
                    sdetails = sdetails.Replace("&apos;", "'");
                    // Each line ends with Environment.NewLine. The loader splits on '\r' and '\n',
                    // so these lines read back one entry each.
                    objUtil.WriteFile_Append(LOCALPATH + this.IBCOMMON + "\\", "IDMappedDrives.txt", sdetails, Encoding.Unicode);

                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.SaveMapDriveDetails: " + Ex.Message);
            }
        }
    }
}
