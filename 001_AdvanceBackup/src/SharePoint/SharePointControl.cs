/*
 * A WinForms control with two modes: choosing SharePoint web applications, sites and folders for a
 * backup set, and restoring a backed-up site collection into a local web application. Launch sets
 * the mode and starts bgLoadSharePt, which fetches web applications on a worker thread. Its
 * completion handler fills the visible tree and, in backup mode, re-checks the selections stored
 * in the backup-set INI. Saving walks the checked tree, writes INI sections through
 * WritePrivateProfileString, registers the set in XML and records the location in a "_bkpdata.txt"
 * file. Restore copies the chosen source and destination into fields, then runs RestoreSPData on
 * bgSharepointRestore. Launch must run before the other handlers, because only it creates
 * objSharePoint and util.
 */
namespace AdvanceBackup.SharePoint
{
    using static AdvanceBackup.AdvancedBackup;
    using IDComponent;
    using IDComponent.TCP;
    using IDComponent.Utility;
    using Microsoft.Win32;
    using SharepointLib;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using UserControls;
    using UserControls.Utility;

    public class SharePointControl : UserControl
    {
        /// <summary>
        /// Set by Launch. It decides which tree and panel the load-completion handler shows, and
        /// whether stored selections are re-applied.
        /// </summary>
        private bool IsBackupOp;
        /// <summary>
        /// Same name as the restore log file whose path Launch builds into strLogFilePath.
        /// </summary>
        public const string SHAREPTRESTORE = "IBShareptrestore.txt";
        /// <summary>
        /// Runs RestoreSPData off the UI thread. Its completion handler re-enables the Restore
        /// button.
        /// </summary>
        private BackgroundWorker bgSharepointRestore;
        /// <summary>
        /// Loads the web application list off the UI thread. RunWorkerCompleted then builds the
        /// tree nodes on the UI thread.
        /// </summary>
        private BackgroundWorker bgLoadSharePt;
        /// <summary>
        /// Written by the radio-button handlers to record the backup type the user picked.
        /// </summary>
        private BackupType BackupTypeValue;
        /// <summary>
        /// Same file name that btnBrowseRestore_Click appends to the chosen backup folder before
        /// parsing it.
        /// </summary>
        public const string SPBKPINI = "spbackup.ini";
        /// <summary>
        /// Same file name that btnLocalBkpLoc_Click writes the chosen backup location into.
        /// </summary>
        public const string SPBKPSETINI = "TempShBkupSet.ini";
        /// <summary>
        /// Null until Launch assigns it. rbLocalBackup_CheckedChanged reads the portable drive
        /// through it.
        /// </summary>
        private IDComponent.Utility.Util util;
        /// <summary>
        /// Created by Launch on each call. Every tree expansion and the restore go through it;
        /// DoWork skips the fetch while it is null.
        /// </summary>
        private SharepointLib.Sharepoint objSharePoint;
        /// <summary>
        /// Re-entrancy guard for trvSPBackup_AfterCheck. Setting Checked inside that handler raises
        /// AfterCheck again, and without the flag every change would cascade repeatedly.
        /// </summary>
        private bool bLoading;
        /// <summary>
        /// Restore source captured on the UI thread in btnRestore_Click, so the restore worker gets
        /// a fixed value.
        /// </summary>
        private SPNode restoreSourceNode;
        /// <summary>
        /// Full path of the restore log. btnRestore_Click deletes it before a restore, so if it
        /// exists afterwards it belongs to that run.
        /// </summary>
        private string strLogFilePath = string.Empty;
        public string IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
        /// <summary>
        /// Copied into the location box when Online Backup is chosen, but only if it is non-empty.
        /// </summary>
        private string strTempBackupLocation = string.Empty;
        /// <summary>
        /// Text of the restore source, or of its nearest web/web-app ancestor when the source is an
        /// XML node.
        /// </summary>
        private string strRestSourceParent = string.Empty;
        /// <summary>
        /// Slash path of an XML restore source relative to its web. It is only set for SPXML nodes.
        /// </summary>
        private string strXMLData = string.Empty;
        private string strRestDestination = string.Empty;
        /// <summary>
        /// Full paths of partly selected SPWeb nodes, filled by VisitChildNodes and written as the
        /// SPSites value. Savebackupset clears it before each traversal.
        /// </summary>
        private List<string> list = new List<string>();
        /// <summary>
        /// Maps a parent node's text to "FullPath#name#name…" for the checked SPSite children of an
        /// unchecked parent. Each entry becomes its own INI section.
        /// </summary>
        private Hashtable hshTable = new Hashtable();
        private IContainer components;
        private Panel pnlSharePoint;
        private Label lblCaption2;
        private Label lblCaption1;
        private TextBox txtRestoreTmpLoc;
        private UserControls.CustomButton btnScheduleNow;
        private UserControls.CustomButton btnRestore;
        private Label lblRestoreStatus;
        private Label LBLSELWEBBACKUP;
        private TableLayoutPanel tbl_Treeviews;
        private TreeView treeView1;
        private TreeView treeView2;
        private UserControls.CustomButton btnViewLog;
        private Panel pnlSharepointBackup;
        private Label LBLWEBAPP;
        private TreeView trvSPBackup;
        private Label lblLocalBkpPath;
        private TextBox txtLocalBackupLoc;
        private ToolTip toolTip1;
        private PictureBox pictShpRstHelp;
        private UserControls.CustomButton btnSaveBkpset;
        private UserControls.CustomButton btnDeleteBkpset;
        private UserControls.BufferedPanel pnlBackupOptions;
        private RadioButton rbBothBackup;
        private RadioButton rbLocalBackup;
        private RadioButton rbOnlineBackup;
        private PictureBox pictOnlineBkpHelp;
        private PictureBox pictLocalBkpHelp;
        private UserControls.CustomButton btnBrowseRestore;
        private UserControls.CustomButton btnLocalBkpLoc;
        /// <summary>
        /// File name of the SharePoint backup-set INI in the user's folder. SaveBackupSet recreates
        /// it, SetStoredValues reads it back, and the delete handler removes it.
        /// </summary>
        public static string IBSPBKPSETINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDSHAREPOINTBKUPSETINI");
        /// <summary>
        /// Folder name a restore source must end with. It also appears in captions and in the
        /// stored backup path.
        /// </summary>
        public static string IBIDSHAREPOINTBKSET = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDSHAREPOINTBKSET");
        /// <summary>
        /// Profile file and section used with the "PortableDrive" key to find a portable drive
        /// letter for local backup.
        /// </summary>
        private static string IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
        /// <summary>
        /// Profile file read with the "ACCTYPE" key in Launch. The value "IBWIN" hides the
        /// online/local options.
        /// </summary>
        private static string IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
        private static string ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");

        /// <summary>
        /// Wires both workers before any Launch. The designer gives lblCaption1 a fixed folder
        /// name, so the constructor overrides it with the resource value.
        /// </summary>
        public SharePointControl()
        {
            this.InitializeComponent();
            this.bgLoadSharePt = new BackgroundWorker();
            this.bgLoadSharePt.DoWork += new DoWorkEventHandler(this.bgLoadSharePt_DoWork);
            this.bgLoadSharePt.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bgLoadSharePt_RunWorkerCompleted);
            this.bgSharepointRestore = new BackgroundWorker();
            this.bgSharepointRestore.DoWork += new DoWorkEventHandler(this.bgSharepointRestore_DoWork);
            this.bgSharepointRestore.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bgSharepointRestore_RunWorkerCompleted);
            this.lblCaption1.Text = "Site collections in backup folder ('" + IBIDSHAREPOINTBKSET + "')";
        }

        /// <summary>
        /// Runs on the UI thread after bgLoadSharePt finishes. Backup mode uses trvSPBackup in its
        /// own panel. Restore mode shows the two side-by-side trees and fills treeView1 with web
        /// applications.
        /// </summary>
        private void bgLoadSharePt_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            TreeView treeView = null;
            if (IsBackupOp)
            {
                treeView = this.trvSPBackup;
                this.tbl_Treeviews.Hide();
                this.tbl_Treeviews.SendToBack();
                this.pnlSharepointBackup.Show();
                this.pnlSharepointBackup.BringToFront();
                this.LBLSELWEBBACKUP.Text = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_SHP_BKP_TITLE"), IDComponent.Utility.Util.ProductName);
            }
            else
            {
                treeView = this.treeView1;
                this.tbl_Treeviews.Show();
                this.tbl_Treeviews.BringToFront();
                this.pnlSharepointBackup.SendToBack();
                this.pnlSharepointBackup.Hide();
                this.treeView2.Show();
                // In restore mode the destination is picked by selection, not by check boxes, so
                // the boxes are turned off.
                this.treeView1.CheckBoxes = false;
                this.LBLSELWEBBACKUP.Text = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_SHP_RST_TITLE"), IBIDSHAREPOINTBKSET);
            }
            // e.Result is null when objSharePoint was null or the fetch threw. In that case the
            // tree keeps whatever Launch left (it was cleared there).
            if (e.Result is List<SPNode>)
            {
                treeView.Nodes.Clear();
                List<SPNode> list = e.Result as List<SPNode>;
                list.ForEach(delegate(SPNode node) {
                    TreeNode node1 = new TreeNode {
                        Text = node.Text,
                        ImageIndex = node.ImageIndex,
                        Tag = node
                    };
                    // An empty placeholder child makes the expand glyph appear. The BeforeExpand
                    // handlers clear it and load the real children on first expansion.
                    if (node.HasChildren)
                    {
                        node1.Nodes.Add(string.Empty);
                    }
                    treeView.Nodes.Add(node1);
                });
            }
            // Must follow node creation, because SetStoredValues matches stored paths against node
            // text starting at the roots just added.
            if (IsBackupOp)
            {
                this.SetStoredValues();
            }
            if (treeView.Nodes.Count > 0)
            {
                // Expanding the first root raises BeforeExpand, so its children load immediately.
                treeView.Nodes[0].Expand();
            }
            Visible = true;
            BringToFront();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Runs on the worker thread. Exceptions are traced and not rethrown, so the completion
        /// handler sees a null result instead of e.Error.
        /// </summary>
        private void bgLoadSharePt_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (objSharePoint != null)
                {
                    e.Result = objSharePoint.GetWebApplications();
                }
            }
            catch (Exception exception)
            {
                IDComponent.Utility.Util util = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("Error in SharePoint Control bgLoadSharePt_DoWork" + exception.Message.ToString());
            }
        }

        public event LaunchScheduleHandler LaunchSchedulerScreen;

        public event RefreshScheduleHandler RefreshSchedulerScreen;

        /// <summary>
        /// Returns the control to an empty state between uses. It detaches the ServerStopped
        /// handler that each Launch attaches, so the two calls should stay paired. Any exception is
        /// swallowed.
        /// </summary>
        public void Reset()
        {
            try
            {
                this.treeView1.Nodes.Clear();
                this.treeView2.Nodes.Clear();
                this.trvSPBackup.Nodes.Clear();
                this.txtRestoreTmpLoc.Text = string.Empty;
                this.txtLocalBackupLoc.Text = string.Empty;
                this.IsRestoreInProgress = false;
                this.btnViewLog.Hide();
                TCPClientWrapper.Instance.ServerStopped -= new EventHandler<EventArgs>(this.Instance_ServerStopped);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Prepares the control for backup (IsBackup true) or restore, and starts the asynchronous
        /// web-application load, so the method returns before any tree nodes exist. It returns
        /// false only when no SharePoint version is found. Every other failure is swallowed and
        /// still returns true.
        /// </summary>
        public bool Launch(bool IsBackup, bool IsFromLocalBackup)
        {
            try
            {
                this.IsBackupOp = IsBackup;
                this.btnSaveBkpset.Visible = false;
                this.btnDeleteBkpset.Visible = false;
                this.objSharePoint = new SharepointLib.Sharepoint();
                int version = 0;
                this.IsRestoreInProgress = false;
                this.util = new IDComponent.Utility.Util(this.ApplicationDetails.AppDataPath, this.ApplicationDetails.ExePath);
                // Attached on every call. Reset removes one copy, so a Launch without a matching
                // Reset leaves the handler attached twice.
                TCPClientWrapper.Instance.ServerStopped += new EventHandler<EventArgs>(this.Instance_ServerStopped);
                if (!SharepointLib.Sharepoint.GetSharePointVersion(ref version))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SHP_INSTLD"));
                    return false;
                }
                base.Parent.Cursor = Cursors.WaitCursor;
                // Cleared now so stale nodes are gone while the worker runs. The completion
                // handler picks the same tree again from IsBackupOp.
                TreeView arg = IsBackup ? this.trvSPBackup : this.treeView1;
                arg.Nodes.Clear();
                this.bgLoadSharePt.RunWorkerAsync(arg);
                // For example, with ExePath "C:\App" and an IBCOMMON value of "Common", this gives
                // "C:\App\Common\IBShareptrestore.txt".
                this.strLogFilePath = $"{this.ApplicationDetails.ExePath}\\{this.IBCOMMON}\\{"IBShareptrestore.txt"}";
                if (IsBackup)
                {
                    IDComponent.Utility.Util util2 = new IDComponent.Utility.Util(this.ApplicationDetails.AppDataPath, this.ApplicationDetails.ExePath);
                    string source = string.Empty;
                    // Reads ACCTYPE from the user's profile. "IBWIN" accounts get no online/local
                    // choice, and the Schedule button moves up into the space the hidden panel
                    // leaves.
                    util2.ReadUserProfile(this.ApplicationDetails.AppDataPath + this.IBCOMMON + @"\" + this.ApplicationDetails.UserName.Trim() + @"\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref source);
                    if (source == "IBWIN")
                    {
                        this.pnlBackupOptions.Hide();
                        this.btnScheduleNow.Top = this.pnlBackupOptions.Top + 20;
                    }
                    else
                    {
                        this.pnlBackupOptions.Show();
                        this.btnScheduleNow.Top = this.pnlBackupOptions.Bottom + 10;
                    }
                    // Lays out the location row under the tree. The later assignments overwrite
                    // some earlier ones, and the last value for each property is the one that
                    // counts.
                    this.lblLocalBkpPath.Top = this.trvSPBackup.Bottom + 15;
                    this.txtLocalBackupLoc.Top = this.trvSPBackup.Bottom + 12;
                    this.txtLocalBackupLoc.Left = this.lblLocalBkpPath.Right + 5;
                    this.btnLocalBkpLoc.Top = this.txtLocalBackupLoc.Top - 2;
                    this.btnLocalBkpLoc.Left = this.txtLocalBackupLoc.Right + 5;
                    this.btnDeleteBkpset.Left = this.btnSaveBkpset.Right + 5;
                    this.btnSaveBkpset.Top = this.btnDeleteBkpset.Top = this.btnScheduleNow.Top;
                    this.pictOnlineBkpHelp.Left = this.rbOnlineBackup.Right + 4;
                    this.rbLocalBackup.Left = this.pictOnlineBkpHelp.Right + 120;
                    this.pictLocalBkpHelp.Left = this.rbLocalBackup.Right + 4;
                    this.txtLocalBackupLoc.Left = this.lblLocalBkpPath.Right + 5;
                    this.btnLocalBkpLoc.Top = this.txtLocalBackupLoc.Top - 1;
                    // Right-aligns the browse button with the options panel. With designer sizes:
                    // panel Right 18+668=686 and button width 32 give Left 654. If the label ends
                    // at 252, the text box starts at 257 and is 654−257−5=392 wide.
                    this.btnLocalBkpLoc.Left = this.pnlBackupOptions.Right - this.btnLocalBkpLoc.Width;
                    this.txtLocalBackupLoc.Width = (this.btnLocalBkpLoc.Left - this.txtLocalBackupLoc.Left) - 5;
                    this.btnSaveBkpset.Left = this.pnlBackupOptions.Left;
                    this.btnDeleteBkpset.Left = this.btnSaveBkpset.Right + 5;
                    string str3 = string.Empty;
                    string str8 = string.Empty;
                    // Reads the radio state as it stands before this call sets it below. The local
                    // set's name gets a "[Local]" suffix.
                    if (this.rbLocalBackup.Checked)
                    {
                        str8 = IDComponent.Utility.Constants.SHP_BKPSET + "[Local]";
                    }
                    else
                    {
                        str8 = IDComponent.Utility.Constants.SHP_BKPSET;
                    }
                    string str5 = util2.GetBackupsetFilename(str8, this.ApplicationDetails.UserName, false);
                    string content = string.Empty;
                    string filepath = $"{this.ApplicationDetails.AppDataPath}\\{"IBCOMMON"}\\{this.ApplicationDetails.UserName}\\";
                    util2.Read_File(filepath, str5 + "_bkpdata.txt", ref content);
                    // The first line of _bkpdata.txt holds the backup location, as SaveBackupSet
                    // writes it. Empty content yields [""], so the text box is left unchanged.
                    string[] strArray2 = content.Trim().Split(new char[] { '\r', '\n' });
                    if (strArray2.Length > 0)
                    {
                        str3 = strArray2[0].Trim();
                    }
                    if (!string.IsNullOrEmpty(str3))
                    {
                        this.txtLocalBackupLoc.Text = str3;
                    }
                    List<string> lstBkpsetName = new List<string>();
                    int backupsettype = Convert.ToInt32(IDComponent.Utility.BackupSetType.SharePoint);
                    util2.ReadXMLBackupset(this.ApplicationDetails.UserName, ref lstBkpsetName, backupsettype);
                    // Save and Delete are offered only when a SharePoint backup set with this
                    // exact name is already registered.
                    if ((lstBkpsetName.Count > 0) && lstBkpsetName.Contains(str8))
                    {
                        this.btnSaveBkpset.Visible = true;
                        this.btnDeleteBkpset.Visible = true;
                    }
                    // For a local backup launch, a configured portable drive fixes the location to
                    // that drive's root. For example, a value starting with "E" becomes "E:\", and
                    // browsing is disabled.
                    if (IsFromLocalBackup)
                    {
                        this.rbLocalBackup.Checked = true;
                        string portableDrive = string.Empty;
                        this.util.ReadUserProfile(this.ApplicationDetails.AppDataPath + "IBCOMMON" + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref portableDrive);
                        if (portableDrive.Length > 0)
                        {
                            portableDrive = portableDrive[0].ToString();
                            this.txtLocalBackupLoc.Text = portableDrive + @":\";
                            this.btnLocalBkpLoc.Enabled = false;
                        }
                    }
                    else
                    {
                        this.rbOnlineBackup.Checked = true;
                    }
                    // Applies the online-mode label and re-enables browsing first. The local
                    // handler below runs afterwards when local is checked, so its label and drive
                    // path win.
                    this.rbOnlineBackup_CheckedChanged(null, null);
                }
                else
                {
                    // With designer sizes, Restore at Left 610 and View Log width 90 place View
                    // Log at 512, 8 pixels to the left.
                    this.btnViewLog.Left = (this.btnRestore.Left - this.btnViewLog.Width) - 8;
                }
                if (IsBackup && this.rbLocalBackup.Checked)
                {
                    this.rbLocalBackup_CheckedChanged(this.rbLocalBackup, EventArgs.Empty);
                }
                else
                {
                    this.rbOnlineBackup_CheckedChanged(null, null);
                    this.rbLocalBackup_CheckedChanged(null, null);
                }
            }
            catch
            {
            }
            finally
            {
                // Runs on every exit path, including the early return false, so the wait cursor
                // set above never sticks.
                base.Parent.Cursor = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Called when the TCP server stops. It clears the in-progress state so Restore can be
        /// clicked again.
        /// </summary>
        private void Instance_ServerStopped(object sender, EventArgs e)
        {
            this.lblRestoreStatus.Hide();
            this.btnRestore.Enabled = true;
            this.IsRestoreInProgress = false;
        }

        private void treeView2_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// Lazily loads children of the backup-folder tree from the folder in txtRestoreTmpLoc.
        /// SPNode.IsExpanded makes the load happen once per node. Web apps and webs pass an empty
        /// relative path; deeper nodes pass their slash path from GetRecursivePath. On an exception
        /// the node keeps its placeholder.
        /// </summary>
        private void treeView2_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                if (!(e.Node.Tag is SPNode))
                {
                    return;
                }
                SPNode tag = e.Node.Tag as SPNode;
                if (tag.IsExpanded)
                {
                    return;
                }
                string relativeurl = string.Empty;
                if ((tag.Type != SPNodeType.SPWebApp) && (tag.Type != SPNodeType.SPWeb))
                {
                    relativeurl = this.GetRecursivePath(e.Node);
                }
                List<SPNode> nodeData = this.objSharePoint.GetNodeData(tag, relativeurl, this.txtRestoreTmpLoc.Text);
                // Removes the placeholder so it is not shown next to the real children.
                e.Node.Nodes.Clear();
                nodeData.ForEach(delegate (SPNode spnode) {
                    TreeNode node = new TreeNode(spnode.Text) {
                        Tag = spnode,
                        ImageIndex = spnode.ImageIndex
                    };
                    if (spnode.HasChildren)
                    {
                        node.Nodes.Add(string.Empty);
                    }
                    e.Node.Nodes.Add(node);
                });
                tag.IsExpanded = true;
            }
            catch
            {
            }
        }

        private void trvSPBackup_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                if (!(e.Node.Tag is SPNode))
                {
                    return;
                }
                SPNode tag = e.Node.Tag as SPNode;
                if ((tag == null) || tag.IsExpanded)
                {
                    return;
                }
                e.Node.Nodes.Clear();
                List<SPNode> webSites = null;
                if (tag.Type == SPNodeType.SPWebApp)
                {
                    webSites = this.objSharePoint.GetWebSites(tag.Tag);
                }
                else if (tag.Type == SPNodeType.SPWeb)
                {
                    webSites = this.objSharePoint.GetSPSites(tag.Tag);
                }
                if (tag.Text.Contains("http://"))
                {
                    if (webSites == null)
                    {
                        webSites = new List<SPNode>();
                    }
                    List<SPNode> collection = this.objSharePoint.GetFolderList(tag.Text);
                    webSites.AddRange(collection);
                }
                webSites.ForEach(delegate (SPNode node) {
                    TreeNode node1 = new TreeNode {
                        Tag = node,
                        Text = node.Text,
                        ToolTipText = node.Text
                    };
                    if (node.HasChildren)
                    {
                        node1.Nodes.Add(string.Empty, string.Empty);
                    }
                    e.Node.Nodes.Add(node1);
                });
                // Children loaded under a checked node start checked, so the subtree matches its
                // parent.
                if (e.Node.Checked)
                {
                    foreach (TreeNode node in e.Node.Nodes)
                    {
                        node.Checked = true;
                    }
                }
                tag.IsExpanded = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Propagates a check change up to ancestors and down through the subtree. bLoading stops
        /// the handler from reacting to the Checked changes it makes itself.
        /// </summary>
        private void trvSPBackup_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!this.bLoading)
            {
                TreeNode node = e.Node;
                this.bLoading = true;
                this.RecurseParentCheck(node);
                this.RecurseChildCheck(node.Nodes);
                this.bLoading = false;
            }
        }

        /// <summary>
        /// A parent ends up checked only when every one of its children is checked, and this
        /// repeats up to the root. For example, with 3 children of which 2 are checked, the parent
        /// becomes unchecked.
        /// </summary>
        private void RecurseParentCheck(TreeNode node)
        {
            try
            {
                if (node.Parent != null)
                {
                    List<TreeNode> list = (from trNode in node.Parent.Nodes.Cast<TreeNode>()
                        where !trNode.Checked
                        select trNode).ToList<TreeNode>();
                    node.Parent.Checked = list.Count <= 0;
                    this.RecurseParentCheck(node.Parent);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies each node's parent state down through the whole subtree, including unexpanded
        /// placeholder nodes.
        /// </summary>
        private void RecurseChildCheck(TreeNodeCollection nodes)
        {
            try
            {
                if (nodes.Count > 0)
                {
                    foreach (TreeNode node in nodes)
                    {
                        node.Checked = node.Parent.Checked;
                        this.RecurseChildCheck(node.Nodes);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Validates in order: a backup folder chosen, a node selected in each tree, and both
        /// selections' text containing "http". It then captures the restore arguments into fields
        /// on the UI thread before starting the worker. Deleting the old log first means any log
        /// found afterwards came from this restore.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(this.txtRestoreTmpLoc.Text.Trim()))
                {
                    MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SHP_SEL_BKP_DIR4RST"), IBIDSHAREPOINTBKSET));
                }
                else if ((this.treeView1.SelectedNode == null) || (this.treeView2.SelectedNode == null))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SHP_SEL_WEBSITE"));
                }
                else
                {
                    if (!this.treeView1.SelectedNode.Text.Contains("http") || !this.treeView2.SelectedNode.Text.Contains("http"))
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SHP_SEL_WEBSITE"));
                    }
                    else
                    {
                        this.lblRestoreStatus.Show();
                        this.btnRestore.Enabled = false;
                        IDComponent.Utility.Util.Delete(false, this.strLogFilePath);
                        this.IsRestoreInProgress = true;
                        if (((this.treeView2.SelectedNode != null) && (this.treeView2.SelectedNode.Tag != null)) && (this.treeView2.SelectedNode.Tag is SPNode))
                        {
                            this.restoreSourceNode = this.treeView2.SelectedNode.Tag as SPNode;
                            this.strRestSourceParent = this.restoreSourceNode.Text;
                            // XML sources restore into the context of their nearest web or web-app
                            // ancestor, together with their own relative path.
                            if (this.restoreSourceNode.Type == SPNodeType.SPXML)
                            {
                                this.strRestSourceParent = this.GetRecursiveParent(this.treeView2.SelectedNode);
                                this.strXMLData = this.GetRecursivePath(this.treeView2.SelectedNode);
                            }
                        }
                        if (this.treeView1.SelectedNode != null)
                        {
                            this.strRestDestination = this.treeView1.SelectedNode.Text;
                        }
                        this.bgSharepointRestore.RunWorkerAsync();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the scheduler only after the set has been saved successfully. It passes the same
        /// name, with or without "[Local]", that SaveBackupSet registered.
        /// </summary>
        private void btnScheduleNow_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.SaveBackupSet())
                {
                    string backupSet = string.Empty;
                    if (this.rbLocalBackup.Checked)
                    {
                        backupSet = IDComponent.Utility.Constants.SHP_BKPSET + "[Local]";
                    }
                    else
                    {
                        backupSet = IDComponent.Utility.Constants.SHP_BKPSET;
                    }
                    if (this.LaunchSchedulerScreen != null)
                    {
                        this.LaunchSchedulerScreen(new ScheduleEventArgs { BackupSet = backupSet });
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Persists the current tree selection as the SharePoint backup set and returns false on
        /// any failure. The steps are: validate, rewrite the INI from scratch, register the set in
        /// XML, then write "_bkpdata.txt". Exceptions are traced and give false.
        /// </summary>
        private bool SaveBackupSet()
        {
            IDComponent.Utility.Util util = new IDComponent.Utility.Util(this.ApplicationDetails.AppDataPath, this.ApplicationDetails.ExePath);
            string strBkpSetName = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(this.txtLocalBackupLoc.Text.Trim()))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SHP_SEL_TMP_LOC"));
                    return false;
                }
                if (!this.IsAnyNodeChecked(this.trvSPBackup.Nodes))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SHP_SEL_WEBSITE_RST"));
                    return false;
                }
                string file = $@"{this.ApplicationDetails.AppDataPath}\{IBCOMMON}\{this.ApplicationDetails.UserName}\{IBSPBKPSETINI}";
                // The INI is deleted first, so sections from an earlier selection do not survive;
                // INI writes only add or replace keys.
                if (File.Exists(file))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                }
                this.Savebackupset(file, this.txtLocalBackupLoc.Text);
                if (this.rbLocalBackup.Checked)
                {
                    strBkpSetName = IDComponent.Utility.Constants.SHP_BKPSET + "[Local]";
                }
                else
                {
                    strBkpSetName = IDComponent.Utility.Constants.SHP_BKPSET;
                }
                if (!util.WriteBackupSetXML(strBkpSetName, this.ApplicationDetails.UserName, BackupSetType.SharePoint))
                {
                    return false;
                }
                string backupsetFilename = util.GetBackupsetFilename(strBkpSetName, this.ApplicationDetails.UserName, false);
                // Writes two Unicode lines: the backup location, then the INI path. Launch reads
                // only the first line back into the location box.
                if (!util.WriteFile($@"{this.ApplicationDetails.AppDataPath}\{IBCOMMON}\{this.ApplicationDetails.UserName}\", backupsetFilename + "_bkpdata.txt", $"{this.txtLocalBackupLoc.Text}\r\n{file}", Encoding.Unicode))
                {
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                util.Write_Trace("Error in SaveBackupSet. Reason : " + exception.ToString());
                return false;
            }
        }

        /// <summary>
        /// Depth-first search that stops at the first checked node. Placeholder children count too,
        /// and an exception gives false.
        /// </summary>
        private bool IsAnyNodeChecked(TreeNodeCollection tnc)
        {
            bool flag = false;
            try
            {
                foreach (TreeNode node in tnc)
                {
                    if (node.Checked)
                    {
                        flag = true;
                        break;
                    }
                    flag = this.IsAnyNodeChecked(node.Nodes);
                    if (flag)
                    {
                        break;
                    }
                }
                return flag;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on the UI thread. e.Error carries any exception rethrown by the restore worker. A
        /// log file on disk means the restore produced messages, so View Log is offered.
        /// </summary>
        private void bgSharepointRestore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.lblRestoreStatus.Hide();
            this.btnRestore.Enabled = true;
            this.IsRestoreInProgress = false;
            if (e.Error != null)
            {
                MessageBoxForm.Show(e.Error.Message);
            }
            if (File.Exists(this.strLogFilePath))
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SHP_VIEW_LOG"));
                this.btnViewLog.Show();
            }
        }

        /// <summary>
        /// Rethrows so BackgroundWorker places the exception in e.Error for the completion handler.
        /// </summary>
        private void bgSharepointRestore_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.objSharePoint.RestoreSPData(this.txtRestoreTmpLoc.Text, this.strRestDestination, this.strRestSourceParent, this.restoreSourceNode, this.strXMLData);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Opens the log with the program the shell associates with .txt files.
        /// </summary>
        private void btnViewLog_Click(object sender, EventArgs e)
        {
            try
            {
                if (File.Exists(this.strLogFilePath))
                {
                    Process.Start(this.strLogFilePath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps the second caption over the right-hand tree column; the table's columns are
        /// 49%/2%/49%. For width 692: 692 − (692×47)/100 = 692 − 325 = 367.
        /// </summary>
        private void tbl_Treeviews_Resize(object sender, EventArgs e)
        {
            this.lblCaption2.Left = this.tbl_Treeviews.Width - ((this.tbl_Treeviews.Width * 47) / 100);
        }

        /// <summary>
        /// The tooltip text is assigned on click, so it appears on the next hover over the icon.
        /// </summary>
        private void pictShpRstHelp_Click(object sender, EventArgs e)
        {
            string toolTipTitle = string.Format(IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_HELP_BROWSE_LOCAL"), IDComponent.Utility.Constants.SHP_BACKUP_FOLDER, IDComponent.AppResource.ToolTips.GetLocalizationString("TT_SHAREPOINTSERVER"), IDComponent.Utility.Util.ProductName);
            this.toolTip1.ToolTipTitle = string.Format(IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_HELP_TOOLTIP_TITLE"), IDComponent.Utility.Constants.SHP_BACKUP_FOLDER);
            this.toolTip1.SetToolTip(this.pictShpRstHelp, toolTipTitle);
        }

        /// <summary>
        /// Hovering the panel removes all tooltips, so a help balloon set by a click does not keep
        /// reappearing.
        /// </summary>
        private void pnlSharePoint_MouseHover(object sender, EventArgs e)
        {
            this.toolTip1.RemoveAll();
        }

        private void btnSaveBkpset_Click(object sender, EventArgs e)
        {
            if (this.SaveBackupSet())
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_SAVE_SUCCESS"));
            }
        }

        /// <summary>
        /// After the user confirms, removes the current set (local or online by radio state) from
        /// the XML registry. Only if that succeeds does it delete the INI and hide Save/Delete.
        /// Unchecking each root raises AfterCheck, which clears every subtree. Failures are traced.
        /// </summary>
        private void btnDeleteBkpset_Click(object sender, EventArgs e)
        {
            IDComponent.Utility.Util util = new IDComponent.Utility.Util(this.ApplicationDetails.AppDataPath, this.ApplicationDetails.ExePath);
            string lpsBkpName = string.Empty;
            try
            {
                if (this.rbLocalBackup.Checked)
                {
                    lpsBkpName = IDComponent.Utility.Constants.SHP_BKPSET + "[Local]";
                }
                else
                {
                    lpsBkpName = IDComponent.Utility.Constants.SHP_BKPSET;
                }
                if (MessageBoxForm.Show(IDComponent.Utility.Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_DELETE"), lpsBkpName), string.Empty, MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                {
                    string file = $@"{this.ApplicationDetails.AppDataPath}\{IBCOMMON}\{this.ApplicationDetails.UserName}\{IBSPBKPSETINI}";
                    if (util.RemoveBackupSet(lpsBkpName, BackupSetType.SharePoint, this.ApplicationDetails.UserName))
                    {
                        IDComponent.Utility.Util.DeleteFileEx(file);
                        this.btnDeleteBkpset.Visible = false;
                        this.btnSaveBkpset.Visible = false;
                        foreach (TreeNode node in this.trvSPBackup.Nodes)
                        {
                            node.Checked = false;
                        }
                        this.txtLocalBackupLoc.Text = string.Empty;
                        if (this.RefreshSchedulerScreen != null)
                        {
                            this.RefreshSchedulerScreen();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                util.Write_Trace("Error in btnDeleteBkpset_Click. Reason : " + exception.ToString());
            }
        }

        /// <summary>
        /// Re-checks stored selections in trvSPBackup. It reads '#'-separated web-application and
        /// site lists from the INI, then parses every "folders=" line from the raw file text.
        /// Entries of two characters or fewer are skipped, which also drops stray separators.
        /// </summary>
        private void SetStoredValues()
        {
            string result = string.Empty;
            IDComponent.Utility.Util util = new IDComponent.Utility.Util(this.ApplicationDetails.AppDataPath, this.ApplicationDetails.ExePath);
            string filepath = $@"{this.ApplicationDetails.AppDataPath}\{IBCOMMON}\{this.ApplicationDetails.UserName}\";
            string webApplications = string.Empty;
            util.ReadUserProfile(filepath, IBSPBKPSETINI, "SPWebapplication", "Backup", ref webApplications);
            string[] strArray = webApplications.Trim().Split("#".ToArray<char>(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string str2 in strArray)
            {
                if (str2.Length > 2)
                {
                    this.CheckUncheckTree(this.trvSPBackup.Nodes, str2);
                }
            }
            string path = string.Empty;
            util.ReadUserProfile(filepath, IBSPBKPSETINI, "SPSites", "Backup", ref path);
            strArray = path.Trim().Split("#".ToArray<char>(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string str3 in strArray)
            {
                if (str3.Length > 2)
                {
                    this.CheckUncheckTree(this.trvSPBackup.Nodes, str3);
                }
            }
            util.Read_File_ASCII(filepath, IBSPBKPSETINI, ref result);
            string[] strArray2 = null;
            // A folders line such as "App\Web\Docs#Docs#Pics" has the prefix "App\Web\" up to its
            // last backslash. The names after the first '#' are then checked as "App\Web\Docs" and
            // "App\Web\Pics".
            strArray2 = result.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            (from item in strArray2.Cast<string>()
                where item.StartsWith("folders=")
                select item).Select<string, string>(item => item.Replace("folders=", string.Empty)).ToList<string>().ForEach(delegate (string appConfig) {
                    string str = appConfig.Substring(0, appConfig.LastIndexOf('\\') + 1);
                    strArray = appConfig.Substring(appConfig.IndexOf('#')).Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string str2 in strArray)
                    {
                        this.CheckUncheckTree(this.trvSPBackup.Nodes, str + str2);
                    }
                });
        }

        /// <summary>
        /// Follows a backslash-separated path from the given level, matching trimmed node text and
        /// using only the first match per level. Expanding a node triggers its lazy load before the
        /// recursion. An already checked node ends the walk, because its subtree is checked
        /// already. For example, "A\B\C" checks C under A\B.
        /// </summary>
        private void CheckUncheckTree(TreeNodeCollection nodes, string text)
        {
            string[] strArray = text.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
            if (strArray.Length > 0)
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.Text.Trim().Equals(strArray[0].Trim()))
                    {
                        if ((strArray.Length > 1) && !node.Checked)
                        {
                            node.Expand();
                            this.CheckUncheckTree(node.Nodes, text.Substring(text.IndexOf('\\') + 1));
                        }
                        else
                        {
                            node.Checked = true;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the tree selection into the INI. Fully checked root web apps go into
        /// SPWebapplication/Backup as "a#b#". Unchecked roots are searched through VisitChildNodes,
        /// whose results become SPSites/Backup ("#x#y"), one section per hashtable key with a
        /// "folders" value, and SPFolder/keys listing those keys.
        /// </summary>
        private void TraverseTreeView(string Bksetsave)
        {
            try
            {
                string str = string.Empty;
                foreach (TreeNode node in this.trvSPBackup.Nodes)
                {
                    if (node.Tag is SPNode)
                    {
                        SPNode tag = node.Tag as SPNode;
                        if (node.Checked && (!this.CheckTriState(node) && (tag.Type == SPNodeType.SPWebApp)))
                        {
                            str = str + tag.Text + "#";
                        }
                        if (!node.Checked)
                        {
                            foreach (TreeNode node2 in node.Nodes)
                            {
                                this.VisitChildNodes(node2);
                            }
                        }
                    }
                }
                WritePrivateProfileString("SPWebapplication", "Backup", str, Bksetsave);
                string val = string.Empty;
                for (int i = 0; i < this.list.Count; i++)
                {
                    val = val + "#" + this.list[i].ToString();
                }
                WritePrivateProfileString("SPSites", "Backup", val, Bksetsave);
                if (this.hshTable.Count > 0)
                {
                    string str3 = "";
                    IDictionaryEnumerator enumerator = this.hshTable.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        string str4 = enumerator.Value.ToString();
                        string str5 = enumerator.Key.ToString();
                        WritePrivateProfileString(enumerator.Key.ToString(), "folders", str4, Bksetsave);
                        str3 = str3 + "#" + str5;
                    }
                    WritePrivateProfileString("SPFolder", "keys", str3, Bksetsave);
                    this.hshTable.Clear();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Win32 INI writer: sets section/key to val in filePath, creating the file if it is
        /// missing.
        /// </summary>
        [DllImport("kernel32", EntryPoint="WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", EntryPoint="GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Returns true when at least one child is unchecked. A node with no children gives false
        /// (0 equals 0). For example, 3 of 3 checked gives false and 2 of 3 gives true.
        /// </summary>
        private bool CheckTriState(TreeNode node)
        {
            bool flag = false;
            try
            {
                List<TreeNode> list = (from trNode in node.Nodes.Cast<TreeNode>()
                    where trNode.Checked
                    select trNode).ToList<TreeNode>();
                if ((list != null) && (list.Count != node.Nodes.Count))
                {
                    flag = true;
                }
            }
            catch
            {
            }
            return flag;
        }

        /// <summary>
        /// Collects partial selections below an unchecked root. A node with exactly one child first
        /// takes that child's state. A fully checked, non-empty node under a partly checked parent
        /// is recorded: SPWeb nodes by FullPath, SPSite nodes grouped under their unchecked
        /// parent's text. Only unchecked nodes are descended, because a checked node's whole
        /// subtree is already covered.
        /// </summary>
        private void VisitChildNodes(TreeNode node)
        {
            if (node.Tag is SPNode)
            {
                SPNode tag = node.Tag as SPNode;
                if (node.Nodes.Count == 1)
                {
                    node.Checked = node.Nodes[0].Checked;
                }
                if ((node.Checked && !this.CheckTriState(node)) && (!string.IsNullOrEmpty(node.Text) && this.CheckTriState(node.Parent)))
                {
                    if (tag.Type == SPNodeType.SPWeb)
                    {
                        this.list.Add(node.FullPath);
                    }
                    if ((tag.Type == SPNodeType.SPSite) && !node.Parent.Checked)
                    {
                        // The first site under a parent is stored as "FullPath#Text", for example
                        // "App\Web\Docs#Docs". Later siblings append "#Text", giving
                        // "App\Web\Docs#Docs#Pics", which is the format SetStoredValues splits
                        // back apart.
                        if (this.hshTable.Contains(node.Parent.Text.ToString()))
                        {
                            string str = this.hshTable[node.Parent.Text].ToString();
                            this.hshTable.Remove(node.Parent.Text);
                            str = str + "#" + node.Text;
                            this.hshTable.Add(node.Parent.Text, str);
                        }
                        else
                        {
                            this.hshTable.Add(node.Parent.Text, node.FullPath + "#" + node.Text);
                        }
                    }
                }
                if (!node.Checked)
                {
                    foreach (TreeNode node2 in node.Nodes)
                    {
                        this.VisitChildNodes(node2);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a slash path from the node up through ancestors whose SPNode.Tag text starts with
        /// "SP_XML". It stops at an SPWeb ancestor or a "SPWebapplication" one, then forces a
        /// leading "/". Example: "File" under "Lib" (SP_XML) under a web gives "File/", then
        /// "Lib/File/", then "/Lib/File/". On an exception the partial string is returned.
        /// </summary>
        private string GetRecursivePath(TreeNode treeNode)
        {
            string str = string.Empty;
            SPNode tag = null;
            try
            {
                do
                {
                    if (treeNode.Text.ToString() != "/")
                    {
                        if (!string.IsNullOrEmpty(str))
                        {
                            if (str.EndsWith("/"))
                            {
                                str = treeNode.Text + "/" + str;
                            }
                            else
                            {
                                str = treeNode.Text + "/" + str + "/";
                            }
                        }
                        else
                        {
                            str = treeNode.Text + "/";
                        }
                    }
                    else
                    {
                        str = "/" + str + "/";
                    }
                    treeNode = treeNode.Parent;
                    if (treeNode.Tag is SPNode)
                    {
                        tag = treeNode.Tag as SPNode;
                    }
                    if ((tag.Tag != null) && (tag.Tag.ToString() == "SPWeb"))
                    {
                        break;
                    }
                }
                while ((tag.Tag.ToString() != "SPWebapplication") && (tag.Tag.ToString().Substring(0, 6) == "SP_XML"));
                if (str.Substring(0, 1) != "/")
                {
                    str = "/" + str;
                }
            }
            catch
            {
            }
            return str;
        }

        /// <summary>
        /// Non-XML nodes return their own text. An XML node climbs to its first SPWeb or SPWebApp
        /// ancestor and returns that ancestor's text. An exception gives an empty string.
        /// </summary>
        private string GetRecursiveParent(TreeNode treeNode)
        {
            SPNode tag = null;
            try
            {
                if (treeNode.Tag is SPNode)
                {
                    tag = treeNode.Tag as SPNode;
                }
                if ((tag == null) || (tag.Type != SPNodeType.SPXML))
                {
                    return treeNode.Text.ToString();
                }
                do
                {
                    treeNode = treeNode.Parent;
                    if (treeNode.Tag is SPNode)
                    {
                        tag = treeNode.Tag as SPNode;
                    }
                    if ((tag != null) && (tag.Type == SPNodeType.SPWeb))
                    {
                        break;
                    }
                }
                while (tag.Type != SPNodeType.SPWebApp);
                return treeNode.Text.ToString();
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Unless the first line of IBShpstatus.txt under the startup IBCOMMON folder is "1", the
        /// INI is deleted again. A missing file throws inside the try, so nothing is deleted. It
        /// then resets the collections, writes the tree selection, writes "1" to a status file, and
        /// records the backup location.
        /// </summary>
        private void Savebackupset(string backupsetpath, string backuplocation)
        {
            try
            {
                string str = "";
                try
                {
                    using (StreamReader reader = new StreamReader(Application.StartupPath + @"\IBCOMMON\IBShpstatus.txt"))
                    {
                        str = reader.ReadLine();
                        reader.Close();
                    }
                    if (str != "1")
                    {
                        File.Delete(backupsetpath);
                    }
                }
                catch
                {
                }
                this.list.Clear();
                this.hshTable.Clear();
                this.TraverseTreeView(backupsetpath);
                try
                {
                    using (StreamWriter writer = File.CreateText(Application.StartupPath + @"\IBSharepointstatus.txt"))
                    {
                        writer.Write("1");
                        writer.Close();
                    }
                }
                catch
                {
                }
                if (backupsetpath != "")
                {
                    WritePrivateProfileString("BackupPath", "Backup Location", backuplocation, backupsetpath);
                }
            }
            catch
            {
            }
        }

        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;

        /// <summary>
        /// Raised whenever the online radio changes, whether it becomes checked or unchecked. It
        /// sets the online label, re-enables browsing, restores strTempBackupLocation if set, and
        /// tells listeners to hide version info.
        /// </summary>
        private void rbOnlineBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.BackupTypeValue = BackupType.OnlineBackup;
                this.lblLocalBkpPath.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBL_SHPT_ONLINE_BKP_PATH");
                this.txtLocalBackupLoc.Left = this.lblLocalBkpPath.Right + 5;
                this.txtLocalBackupLoc.Width = (this.btnLocalBkpLoc.Left - this.txtLocalBackupLoc.Left) - 5;
                this.btnLocalBkpLoc.Enabled = true;
                if (!string.IsNullOrEmpty(this.strTempBackupLocation))
                {
                    this.txtLocalBackupLoc.Text = this.strTempBackupLocation;
                }
                if (this.VersionInfoVisibleChanged != null)
                {
                    this.VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shared by the Local and the hidden Both radio. The sender's Name selects the backup
        /// type. A configured portable drive sets the location to its root, for example "E:\", and
        /// disables browsing. Listeners are told to show version info.
        /// </summary>
        private void rbLocalBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if ((sender as RadioButton).Name == "rbLocalBackup")
                {
                    this.BackupTypeValue = BackupType.LocalBackup;
                }
                else if ((sender as RadioButton).Name == "rbBothBackup")
                {
                    this.BackupTypeValue = BackupType.Both;
                }
                this.lblLocalBkpPath.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBL_SHPT_LOCAL_BKP_PATH");
                this.txtLocalBackupLoc.Left = this.lblLocalBkpPath.Right + 5;
                this.txtLocalBackupLoc.Width = (this.btnLocalBkpLoc.Left - this.txtLocalBackupLoc.Left) - 5;
                string source = string.Empty;
                this.util.ReadUserProfile(this.ApplicationDetails.AppDataPath + @"IBCOMMON\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref source);
                if (source.Length > 0)
                {
                    source = source[0].ToString();
                    this.txtLocalBackupLoc.Text = source + @":\";
                    this.btnLocalBkpLoc.Enabled = false;
                }
                if (this.VersionInfoVisibleChanged != null)
                {
                    this.VersionInfoVisibleChanged(this, new VersionInfoArgs(true));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps reopening the folder dialog until the user cancels or picks a folder ending with
        /// the required set name. spbackup.ini inside that folder is parsed into root nodes of
        /// treeView2 with lazy-load placeholders.
        /// </summary>
        private void btnBrowseRestore_Click(object sender, EventArgs e)
        {
            try
            {
                LocalFolderBrowseDialog dialog2 = new LocalFolderBrowseDialog();
                dialog2.Caption = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_SHP_SEL_BKP_DIR"), IBIDSHAREPOINTBKSET);
                DialogResult result = DialogResult.Cancel;
                do
                {
                    result = dialog2.ShowDialog();
                    if ((result == DialogResult.OK) && !dialog2.SelectedFolder.EndsWith(IBIDSHAREPOINTBKSET))
                    {
                        MessageBoxForm.Show(string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SHP_SEL_BKP_DIR"), IBIDSHAREPOINTBKSET));
                    }
                }
                while ((result == DialogResult.OK) && !dialog2.SelectedFolder.EndsWith(IBIDSHAREPOINTBKSET));
                if (result == DialogResult.OK)
                {
                    this.txtRestoreTmpLoc.Text = dialog2.SelectedFolder;
                    List<SPNode> list = this.objSharePoint.ParseBackupData(dialog2.SelectedFolder + @"\spbackup.ini");
                    this.treeView2.Nodes.Clear();
                    list.ForEach(delegate (SPNode spnode) {
                        TreeNode node = new TreeNode(spnode.Text) {
                            Tag = spnode,
                            ImageIndex = spnode.ImageIndex
                        };
                        if (spnode.HasChildren)
                        {
                            node.Nodes.Add(string.Empty);
                        }
                        this.treeView2.Nodes.Add(node);
                    });
                }
            }
            catch
            {
            }
        }

        private void pictOnlineBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(this.pictOnlineBkpHelp, IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_ADV_ONLINE_BKP"));
            }
            catch
            {
            }
        }

        private void pictLocalBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(this.pictLocalBkpHelp, IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_ADV_LOCAL_BKP"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the picked folder in the text box. It also writes that folder plus "\" and the
        /// set folder name as BackupPath/Backup Location in TempShBkupSet.ini.
        /// </summary>
        private void btnLocalBkpLoc_Click(object sender, EventArgs e)
        {
            try
            {
                LocalFolderBrowseDialog dialog = new LocalFolderBrowseDialog();
                dialog.Caption = LocalizationUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.txtLocalBackupLoc.Text = dialog.SelectedFolder;
                    IDComponent.Utility.Util util = new IDComponent.Utility.Util(this.ApplicationDetails.AppDataPath, this.ApplicationDetails.ExePath);
                    util.WriteUserProfile(string.Format(@"{0}\{1}\{2}\", this.ApplicationDetails.AppDataPath, this.IBCOMMON, this.ApplicationDetails.UserName), "TempShBkupSet.ini", "BackupPath", "Backup Location", dialog.SelectedFolder + @"\" + IBIDSHAREPOINTBKSET);
                }
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The backup panel and the two-tree restore table overlap inside
        /// pnlSharePoint, and the load-completion handler toggles which one shows. treeView1 shares
        /// trvSPBackup_BeforeExpand. rbBothBackup starts hidden but shares the local radio's
        /// handler. rbOnlineBackup starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvanceBackup.SharePoint.SharePointControl));
            this.pnlSharePoint = new System.Windows.Forms.Panel();
            this.btnBrowseRestore = new UserControls.CustomButton();
            this.pictShpRstHelp = new System.Windows.Forms.PictureBox();
            this.lblCaption2 = new System.Windows.Forms.Label();
            this.LBLSELWEBBACKUP = new System.Windows.Forms.Label();
            this.lblRestoreStatus = new System.Windows.Forms.Label();
            this.lblCaption1 = new System.Windows.Forms.Label();
            this.txtRestoreTmpLoc = new System.Windows.Forms.TextBox();
            this.btnViewLog = new UserControls.CustomButton();
            this.btnRestore = new UserControls.CustomButton();
            this.tbl_Treeviews = new System.Windows.Forms.TableLayoutPanel();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.treeView2 = new System.Windows.Forms.TreeView();
            this.pnlSharepointBackup = new System.Windows.Forms.Panel();
            this.btnLocalBkpLoc = new UserControls.CustomButton();
            this.pnlBackupOptions = new UserControls.BufferedPanel();
            this.pictOnlineBkpHelp = new System.Windows.Forms.PictureBox();
            this.pictLocalBkpHelp = new System.Windows.Forms.PictureBox();
            this.rbBothBackup = new System.Windows.Forms.RadioButton();
            this.rbLocalBackup = new System.Windows.Forms.RadioButton();
            this.rbOnlineBackup = new System.Windows.Forms.RadioButton();
            this.btnSaveBkpset = new UserControls.CustomButton();
            this.btnDeleteBkpset = new UserControls.CustomButton();
            this.trvSPBackup = new System.Windows.Forms.TreeView();
            this.lblLocalBkpPath = new System.Windows.Forms.Label();
            this.txtLocalBackupLoc = new System.Windows.Forms.TextBox();
            this.LBLWEBAPP = new System.Windows.Forms.Label();
            this.btnScheduleNow = new UserControls.CustomButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlSharePoint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictShpRstHelp)).BeginInit();
            this.tbl_Treeviews.SuspendLayout();
            this.pnlSharepointBackup.SuspendLayout();
            this.pnlBackupOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlSharePoint
            // 
            this.pnlSharePoint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSharePoint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlSharePoint.Controls.Add(this.btnBrowseRestore);
            this.pnlSharePoint.Controls.Add(this.pictShpRstHelp);
            this.pnlSharePoint.Controls.Add(this.lblCaption2);
            this.pnlSharePoint.Controls.Add(this.LBLSELWEBBACKUP);
            this.pnlSharePoint.Controls.Add(this.lblRestoreStatus);
            this.pnlSharePoint.Controls.Add(this.lblCaption1);
            this.pnlSharePoint.Controls.Add(this.txtRestoreTmpLoc);
            this.pnlSharePoint.Controls.Add(this.btnViewLog);
            this.pnlSharePoint.Controls.Add(this.btnRestore);
            this.pnlSharePoint.Controls.Add(this.tbl_Treeviews);
            this.pnlSharePoint.Controls.Add(this.pnlSharepointBackup);
            this.pnlSharePoint.Location = new System.Drawing.Point(14, 3);
            this.pnlSharePoint.Name = "pnlSharePoint";
            this.pnlSharePoint.Size = new System.Drawing.Size(707, 462);
            this.pnlSharePoint.TabIndex = 66;
            this.pnlSharePoint.MouseHover += new System.EventHandler(this.pnlSharePoint_MouseHover);
            // 
            // btnBrowseRestore
            // 
            this.btnBrowseRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseRestore.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowseRestore.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnBrowseRestore.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnBrowseRestore.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnBrowseRestore.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnBrowseRestore.FlatAppearance.BorderSize = 0;
            this.btnBrowseRestore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowseRestore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowseRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowseRestore.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowseRestore.ForeColor = System.Drawing.Color.White;
            this.btnBrowseRestore.Location = new System.Drawing.Point(650, 23);
            this.btnBrowseRestore.Name = "btnBrowseRestore";
            this.btnBrowseRestore.Size = new System.Drawing.Size(32, 22);
            this.btnBrowseRestore.TabIndex = 114;
            this.btnBrowseRestore.Text = ". . .";
            this.btnBrowseRestore.UseVisualStyleBackColor = false;
            this.btnBrowseRestore.Click += new System.EventHandler(this.btnBrowseRestore_Click);
            // 
            // pictShpRstHelp
            // 
            this.pictShpRstHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictShpRstHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictShpRstHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictShpRstHelp.Image")));
            this.pictShpRstHelp.Location = new System.Drawing.Point(685, 28);
            this.pictShpRstHelp.Name = "pictShpRstHelp";
            this.pictShpRstHelp.Size = new System.Drawing.Size(13, 13);
            this.pictShpRstHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictShpRstHelp.TabIndex = 78;
            this.pictShpRstHelp.TabStop = false;
            this.pictShpRstHelp.Click += new System.EventHandler(this.pictShpRstHelp_Click);
            // 
            // lblCaption2
            // 
            this.lblCaption2.AutoSize = true;
            this.lblCaption2.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption2.Location = new System.Drawing.Point(324, 59);
            this.lblCaption2.Name = "lblCaption2";
            this.lblCaption2.Size = new System.Drawing.Size(282, 15);
            this.lblCaption2.TabIndex = 68;
            this.lblCaption2.Text = "Web applications in local farm (SharePoint Server)";
            // 
            // LBLSELWEBBACKUP
            // 
            this.LBLSELWEBBACKUP.AutoSize = true;
            this.LBLSELWEBBACKUP.BackColor = System.Drawing.Color.Transparent;
            this.LBLSELWEBBACKUP.Location = new System.Drawing.Point(78, 7);
            this.LBLSELWEBBACKUP.Name = "LBLSELWEBBACKUP";
            this.LBLSELWEBBACKUP.Size = new System.Drawing.Size(337, 15);
            this.LBLSELWEBBACKUP.TabIndex = 74;
            this.LBLSELWEBBACKUP.Text = "Select the website(s) that you want to backup to your account";
            // 
            // lblRestoreStatus
            // 
            this.lblRestoreStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRestoreStatus.AutoSize = true;
            this.lblRestoreStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblRestoreStatus.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblRestoreStatus.ForeColor = System.Drawing.Color.Red;
            this.lblRestoreStatus.Location = new System.Drawing.Point(5, 433);
            this.lblRestoreStatus.Name = "lblRestoreStatus";
            this.lblRestoreStatus.Size = new System.Drawing.Size(266, 15);
            this.lblRestoreStatus.TabIndex = 71;
            this.lblRestoreStatus.Text = "Restore operation is in progress, please wait ...";
            this.lblRestoreStatus.Visible = false;
            // 
            // lblCaption1
            // 
            this.lblCaption1.AutoSize = true;
            this.lblCaption1.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption1.Location = new System.Drawing.Point(5, 59);
            this.lblCaption1.Name = "lblCaption1";
            this.lblCaption1.Size = new System.Drawing.Size(298, 15);
            this.lblCaption1.TabIndex = 67;
            this.lblCaption1.Text = "Site collections in backup folder (\'IBSharePointBkset\')";
            // 
            // txtRestoreTmpLoc
            // 
            this.txtRestoreTmpLoc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRestoreTmpLoc.BackColor = System.Drawing.Color.White;
            this.txtRestoreTmpLoc.Location = new System.Drawing.Point(11, 25);
            this.txtRestoreTmpLoc.Name = "txtRestoreTmpLoc";
            this.txtRestoreTmpLoc.ReadOnly = true;
            this.txtRestoreTmpLoc.Size = new System.Drawing.Size(636, 21);
            this.txtRestoreTmpLoc.TabIndex = 40;
            this.txtRestoreTmpLoc.TabStop = false;
            // 
            // btnViewLog
            // 
            this.btnViewLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewLog.AutoSize = true;
            this.btnViewLog.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnViewLog.BackColor = System.Drawing.Color.Transparent;
            this.btnViewLog.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnViewLog.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnViewLog.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnViewLog.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnViewLog.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnViewLog.FlatAppearance.BorderSize = 0;
            this.btnViewLog.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnViewLog.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnViewLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnViewLog.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnViewLog.ForeColor = System.Drawing.SystemColors.Window;
            this.btnViewLog.Location = new System.Drawing.Point(515, 425);
            this.btnViewLog.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnViewLog.MinimumSize = new System.Drawing.Size(90, 27);
            this.btnViewLog.Name = "btnViewLog";
            this.btnViewLog.Size = new System.Drawing.Size(90, 27);
            this.btnViewLog.TabIndex = 72;
            this.btnViewLog.Text = "View Log";
            this.btnViewLog.UseVisualStyleBackColor = false;
            this.btnViewLog.Visible = false;
            this.btnViewLog.Click += new System.EventHandler(this.btnViewLog_Click);
            // 
            // btnRestore
            // 
            this.btnRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestore.AutoSize = true;
            this.btnRestore.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnRestore.BackColor = System.Drawing.Color.Transparent;
            this.btnRestore.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnRestore.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnRestore.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnRestore.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnRestore.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnRestore.FlatAppearance.BorderSize = 0;
            this.btnRestore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRestore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnRestore.ForeColor = System.Drawing.SystemColors.Window;
            this.btnRestore.Location = new System.Drawing.Point(610, 425);
            this.btnRestore.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnRestore.MinimumSize = new System.Drawing.Size(90, 27);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(90, 27);
            this.btnRestore.TabIndex = 72;
            this.btnRestore.Text = "Restore";
            this.btnRestore.UseVisualStyleBackColor = false;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // tbl_Treeviews
            // 
            this.tbl_Treeviews.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbl_Treeviews.ColumnCount = 3;
            this.tbl_Treeviews.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 49F));
            this.tbl_Treeviews.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 2F));
            this.tbl_Treeviews.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 49F));
            this.tbl_Treeviews.Controls.Add(this.treeView1, 2, 0);
            this.tbl_Treeviews.Controls.Add(this.treeView2, 0, 0);
            this.tbl_Treeviews.Location = new System.Drawing.Point(8, 84);
            this.tbl_Treeviews.Name = "tbl_Treeviews";
            this.tbl_Treeviews.RowCount = 1;
            this.tbl_Treeviews.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tbl_Treeviews.Size = new System.Drawing.Size(692, 331);
            this.tbl_Treeviews.TabIndex = 75;
            this.tbl_Treeviews.Resize += new System.EventHandler(this.tbl_Treeviews_Resize);
            // 
            // treeView1
            // 
            this.treeView1.CheckBoxes = true;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(355, 3);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(334, 325);
            this.treeView1.TabIndex = 71;
            this.treeView1.TabStop = false;
            this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvSPBackup_BeforeExpand);
            // 
            // treeView2
            // 
            this.treeView2.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
            this.treeView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView2.HideSelection = false;
            this.treeView2.Location = new System.Drawing.Point(3, 3);
            this.treeView2.Name = "treeView2";
            this.treeView2.Size = new System.Drawing.Size(333, 325);
            this.treeView2.TabIndex = 70;
            this.treeView2.TabStop = false;
            this.treeView2.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView2_BeforeExpand);
            this.treeView2.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView2_AfterSelect);
            // 
            // pnlSharepointBackup
            // 
            this.pnlSharepointBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSharepointBackup.Controls.Add(this.btnLocalBkpLoc);
            this.pnlSharepointBackup.Controls.Add(this.pnlBackupOptions);
            this.pnlSharepointBackup.Controls.Add(this.btnSaveBkpset);
            this.pnlSharepointBackup.Controls.Add(this.btnDeleteBkpset);
            this.pnlSharepointBackup.Controls.Add(this.trvSPBackup);
            this.pnlSharepointBackup.Controls.Add(this.lblLocalBkpPath);
            this.pnlSharepointBackup.Controls.Add(this.txtLocalBackupLoc);
            this.pnlSharepointBackup.Controls.Add(this.LBLWEBAPP);
            this.pnlSharepointBackup.Controls.Add(this.btnScheduleNow);
            this.pnlSharepointBackup.Location = new System.Drawing.Point(1, 0);
            this.pnlSharepointBackup.Name = "pnlSharepointBackup";
            this.pnlSharepointBackup.Size = new System.Drawing.Size(703, 462);
            this.pnlSharepointBackup.TabIndex = 76;
            this.pnlSharepointBackup.MouseHover += new System.EventHandler(this.pnlSharePoint_MouseHover);
            // 
            // btnLocalBkpLoc
            // 
            this.btnLocalBkpLoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLocalBkpLoc.BackColor = System.Drawing.Color.Transparent;
            this.btnLocalBkpLoc.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnLocalBkpLoc.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnLocalBkpLoc.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnLocalBkpLoc.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnLocalBkpLoc.FlatAppearance.BorderSize = 0;
            this.btnLocalBkpLoc.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnLocalBkpLoc.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnLocalBkpLoc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLocalBkpLoc.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnLocalBkpLoc.ForeColor = System.Drawing.Color.White;
            this.btnLocalBkpLoc.Location = new System.Drawing.Point(635, 360);
            this.btnLocalBkpLoc.Name = "btnLocalBkpLoc";
            this.btnLocalBkpLoc.Size = new System.Drawing.Size(32, 22);
            this.btnLocalBkpLoc.TabIndex = 116;
            this.btnLocalBkpLoc.Text = ". . .";
            this.btnLocalBkpLoc.UseVisualStyleBackColor = false;
            this.btnLocalBkpLoc.Click += new System.EventHandler(this.btnLocalBkpLoc_Click);
            // 
            // pnlBackupOptions
            // 
            this.pnlBackupOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBackupOptions.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(214)))), ((int)(((byte)(228)))));
            this.pnlBackupOptions.Controls.Add(this.pictOnlineBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.pictLocalBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.rbBothBackup);
            this.pnlBackupOptions.Controls.Add(this.rbLocalBackup);
            this.pnlBackupOptions.Controls.Add(this.rbOnlineBackup);
            this.pnlBackupOptions.Location = new System.Drawing.Point(18, 390);
            this.pnlBackupOptions.Name = "pnlBackupOptions";
            this.pnlBackupOptions.Size = new System.Drawing.Size(668, 29);
            this.pnlBackupOptions.TabIndex = 115;
            // 
            // pictOnlineBkpHelp
            // 
            this.pictOnlineBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictOnlineBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictOnlineBkpHelp.Image")));
            this.pictOnlineBkpHelp.Location = new System.Drawing.Point(110, 9);
            this.pictOnlineBkpHelp.Name = "pictOnlineBkpHelp";
            this.pictOnlineBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictOnlineBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictOnlineBkpHelp.TabIndex = 59;
            this.pictOnlineBkpHelp.TabStop = false;
            this.pictOnlineBkpHelp.Click += new System.EventHandler(this.pictOnlineBkpHelp_Click);
            // 
            // pictLocalBkpHelp
            // 
            this.pictLocalBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictLocalBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictLocalBkpHelp.Image")));
            this.pictLocalBkpHelp.Location = new System.Drawing.Point(280, 9);
            this.pictLocalBkpHelp.Name = "pictLocalBkpHelp";
            this.pictLocalBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictLocalBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictLocalBkpHelp.TabIndex = 58;
            this.pictLocalBkpHelp.TabStop = false;
            this.pictLocalBkpHelp.Click += new System.EventHandler(this.pictLocalBkpHelp_Click);
            // 
            // rbBothBackup
            // 
            this.rbBothBackup.AutoSize = true;
            this.rbBothBackup.Location = new System.Drawing.Point(357, 6);
            this.rbBothBackup.Name = "rbBothBackup";
            this.rbBothBackup.Size = new System.Drawing.Size(50, 19);
            this.rbBothBackup.TabIndex = 4;
            this.rbBothBackup.Text = "Both";
            this.rbBothBackup.UseVisualStyleBackColor = true;
            this.rbBothBackup.Visible = false;
            this.rbBothBackup.CheckedChanged += new System.EventHandler(this.rbLocalBackup_CheckedChanged);
            // 
            // rbLocalBackup
            // 
            this.rbLocalBackup.AutoSize = true;
            this.rbLocalBackup.Location = new System.Drawing.Point(187, 6);
            this.rbLocalBackup.Name = "rbLocalBackup";
            this.rbLocalBackup.Size = new System.Drawing.Size(99, 19);
            this.rbLocalBackup.TabIndex = 3;
            this.rbLocalBackup.Text = "Local Backup";
            this.rbLocalBackup.UseVisualStyleBackColor = true;
            this.rbLocalBackup.CheckedChanged += new System.EventHandler(this.rbLocalBackup_CheckedChanged);
            // 
            // rbOnlineBackup
            // 
            this.rbOnlineBackup.AutoSize = true;
            this.rbOnlineBackup.Checked = true;
            this.rbOnlineBackup.Location = new System.Drawing.Point(11, 6);
            this.rbOnlineBackup.Name = "rbOnlineBackup";
            this.rbOnlineBackup.Size = new System.Drawing.Size(105, 19);
            this.rbOnlineBackup.TabIndex = 2;
            this.rbOnlineBackup.TabStop = true;
            this.rbOnlineBackup.Text = "Online Backup";
            this.rbOnlineBackup.UseVisualStyleBackColor = true;
            this.rbOnlineBackup.CheckedChanged += new System.EventHandler(this.rbOnlineBackup_CheckedChanged);
            // 
            // btnSaveBkpset
            // 
            this.btnSaveBkpset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSaveBkpset.AutoSize = true;
            this.btnSaveBkpset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSaveBkpset.BackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSaveBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnSaveBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnSaveBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSaveBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSaveBkpset.FlatAppearance.BorderSize = 0;
            this.btnSaveBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSaveBkpset.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSaveBkpset.Location = new System.Drawing.Point(6, 425);
            this.btnSaveBkpset.MinimumSize = new System.Drawing.Size(65, 27);
            this.btnSaveBkpset.Name = "btnSaveBkpset";
            this.btnSaveBkpset.Size = new System.Drawing.Size(65, 27);
            this.btnSaveBkpset.TabIndex = 106;
            this.btnSaveBkpset.Text = "Save";
            this.btnSaveBkpset.UseVisualStyleBackColor = false;
            this.btnSaveBkpset.Visible = false;
            this.btnSaveBkpset.Click += new System.EventHandler(this.btnSaveBkpset_Click);
            // 
            // btnDeleteBkpset
            // 
            this.btnDeleteBkpset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteBkpset.AutoSize = true;
            this.btnDeleteBkpset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDeleteBkpset.BackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnDeleteBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnDeleteBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnDeleteBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnDeleteBkpset.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnDeleteBkpset.FlatAppearance.BorderSize = 0;
            this.btnDeleteBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDeleteBkpset.ForeColor = System.Drawing.SystemColors.Window;
            this.btnDeleteBkpset.Location = new System.Drawing.Point(103, 423);
            this.btnDeleteBkpset.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnDeleteBkpset.MinimumSize = new System.Drawing.Size(120, 27);
            this.btnDeleteBkpset.Name = "btnDeleteBkpset";
            this.btnDeleteBkpset.Size = new System.Drawing.Size(120, 27);
            this.btnDeleteBkpset.TabIndex = 105;
            this.btnDeleteBkpset.Text = "Delete Backupset";
            this.btnDeleteBkpset.UseVisualStyleBackColor = false;
            this.btnDeleteBkpset.Visible = false;
            this.btnDeleteBkpset.Click += new System.EventHandler(this.btnDeleteBkpset_Click);
            // 
            // trvSPBackup
            // 
            this.trvSPBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trvSPBackup.CheckBoxes = true;
            this.trvSPBackup.HideSelection = false;
            this.trvSPBackup.Location = new System.Drawing.Point(18, 32);
            this.trvSPBackup.Name = "trvSPBackup";
            this.trvSPBackup.Size = new System.Drawing.Size(668, 319);
            this.trvSPBackup.TabIndex = 74;
            this.trvSPBackup.TabStop = false;
            this.trvSPBackup.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.trvSPBackup_AfterCheck);
            this.trvSPBackup.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvSPBackup_BeforeExpand);
            // 
            // lblLocalBkpPath
            // 
            this.lblLocalBkpPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLocalBkpPath.AutoSize = true;
            this.lblLocalBkpPath.BackColor = System.Drawing.Color.Transparent;
            this.lblLocalBkpPath.Location = new System.Drawing.Point(18, 365);
            this.lblLocalBkpPath.Name = "lblLocalBkpPath";
            this.lblLocalBkpPath.Size = new System.Drawing.Size(234, 15);
            this.lblLocalBkpPath.TabIndex = 78;
            this.lblLocalBkpPath.Text = "SharePoint Server temporary backup path";
            // 
            // txtLocalBackupLoc
            // 
            this.txtLocalBackupLoc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLocalBackupLoc.BackColor = System.Drawing.Color.White;
            this.txtLocalBackupLoc.Location = new System.Drawing.Point(210, 362);
            this.txtLocalBackupLoc.Name = "txtLocalBackupLoc";
            this.txtLocalBackupLoc.ReadOnly = true;
            this.txtLocalBackupLoc.Size = new System.Drawing.Size(428, 21);
            this.txtLocalBackupLoc.TabIndex = 76;
            this.txtLocalBackupLoc.TabStop = false;
            // 
            // LBLWEBAPP
            // 
            this.LBLWEBAPP.AutoSize = true;
            this.LBLWEBAPP.BackColor = System.Drawing.Color.Transparent;
            this.LBLWEBAPP.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLWEBAPP.Location = new System.Drawing.Point(18, 9);
            this.LBLWEBAPP.Name = "LBLWEBAPP";
            this.LBLWEBAPP.Size = new System.Drawing.Size(293, 15);
            this.LBLWEBAPP.TabIndex = 75;
            this.LBLWEBAPP.Text = "Web applications in local farm (SharePoint Server)";
            // 
            // btnScheduleNow
            // 
            this.btnScheduleNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScheduleNow.AutoSize = true;
            this.btnScheduleNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnScheduleNow.BackColor = System.Drawing.Color.Transparent;
            this.btnScheduleNow.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnScheduleNow.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnScheduleNow.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnScheduleNow.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnScheduleNow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnScheduleNow.FlatAppearance.BorderSize = 0;
            this.btnScheduleNow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnScheduleNow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnScheduleNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScheduleNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnScheduleNow.ForeColor = System.Drawing.SystemColors.Window;
            this.btnScheduleNow.Location = new System.Drawing.Point(578, 428);
            this.btnScheduleNow.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnScheduleNow.MinimumSize = new System.Drawing.Size(110, 27);
            this.btnScheduleNow.Name = "btnScheduleNow";
            this.btnScheduleNow.Size = new System.Drawing.Size(110, 27);
            this.btnScheduleNow.TabIndex = 73;
            this.btnScheduleNow.Text = "Schedule Now";
            this.btnScheduleNow.UseVisualStyleBackColor = false;
            this.btnScheduleNow.Click += new System.EventHandler(this.btnScheduleNow_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 3000;
            this.toolTip1.AutoPopDelay = 30000;
            this.toolTip1.InitialDelay = 200;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 200;
            this.toolTip1.ShowAlways = true;
            // 
            // SharePointControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlSharePoint);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "SharePointControl";
            this.Size = new System.Drawing.Size(737, 485);
            this.pnlSharePoint.ResumeLayout(false);
            this.pnlSharePoint.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictShpRstHelp)).EndInit();
            this.tbl_Treeviews.ResumeLayout(false);
            this.pnlSharepointBackup.ResumeLayout(false);
            this.pnlSharepointBackup.PerformLayout();
            this.pnlBackupOptions.ResumeLayout(false);
            this.pnlBackupOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Must be set before Launch. Every profile, INI and log path is built from its
        /// AppDataPath, ExePath and UserName.
        /// </summary>
        public AppDetails ApplicationDetails { get; set; }

        /// <summary>
        /// True from the start of a restore until its completion, a server stop, Reset or Launch.
        /// </summary>
        public bool IsRestoreInProgress { get; set; }

        /// <summary>
        /// Chosen by the radio handlers. Both is reachable only through the hidden rbBothBackup.
        /// </summary>
        private enum BackupType
        {
            OnlineBackup,
            LocalBackup,
            Both
        }
    }
}
