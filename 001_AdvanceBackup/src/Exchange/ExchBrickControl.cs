/*
 * Drives a user control with two modes, chosen by Launch: picking mailboxes and folders for a
 * brick-level mail backup set, or restoring one mailbox from a chosen PST file. Launch reads the
 * server version and lays out the controls for the mode. It then fills the tree on a worker
 * thread, which hands its result back through Invoke while the UI thread keeps pumping messages;
 * in backup mode SetStoredValues then re-checks the paths saved in the last backup record. Tree
 * nodes carry their kind in Name (ROOT, SG_, MB_, US_), and nodes two levels below the root get an
 * empty child that AfterExpand swaps for folders loaded on demand. btnNext_Click and
 * btnSaveBkpset_Click flatten the options and checked paths into one record whose fields are
 * separated by two backspace characters; restore appends three import flags and runs an external
 * executable on a BackgroundWorker. ApplicationDetails must be set and Launch called before the
 * other handlers, since they read its paths and the util it creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using IDComponent.AppResource;
using IDComponent.Utility;
using IDComponent.Localization;
using System.Threading;
using System.DirectoryServices;
using UserControls;
using Microsoft.Win32;
using UserControls.Utility;

namespace AdvanceBackup.Exchange
{
    public partial class ExchBrickControl : UserControl
    {
        #region Enum
        /// <summary>
        /// Specifies the backup type.
        /// </summary>
        private enum BackupType { OnlineBackup, LocalBackup, Both };
        #endregion

        #region Brick_Value
        /// <summary>
        /// Values written to the brick level backup and restore set files.
        /// </summary>
        public struct Brick_Value
        {
            /// <summary>
            /// Holds one record's fields as strings before btnNext_Click or btnSaveBkpset_Click
            /// joins them with two-backspace separators in a fixed order.
            /// </summary>
            public string sBackupSetName;
            public string sServerName;
            public string sDomainName;
            public string sUsersname;
            public string sFoldersname;
            public string sSelectAll;
            public string sSearchingOption;
            public string sDatawise;
            public string sFromDate;
            public string sToDate;
            public string sMessageWise;
            public string sSubject;
            public string sAttachment;
            /// <summary>
            /// Version number written as the last field of the backup record.
            /// </summary>
            public int lexchversion;
            public string cpydata;
            public string merdata;
            public string rlcdata;
        }
        #endregion

        #region Instance variables
        /// <summary>
        /// Server version number from ExchangeServer.GetExchangeVersionInfo. Launch treats 0 as no
        /// server and branches on 2003, 2007, 2010 and 2013.
        /// </summary>
        private long ExchVersion;
        /// <summary>
        /// True in backup mode and false in restore mode. Launch sets it, and the paint, browse,
        /// next and save handlers read it to choose their behaviour.
        /// </summary>
        private bool IsBackupOp;
        /// <summary>
        /// Runs the restore executable off the UI thread. The Restore button is disabled while it
        /// runs, because RunWorkerAsync throws if the worker is already busy.
        /// </summary>
        private BackgroundWorker bgRestore;
        private BackgroundWorker bgLoadExchBrick;
        /// <summary>
        /// Created by Launch and read by the 2003 loader on its worker thread to fetch the tree
        /// data.
        /// </summary>
        private ExchangeServer objExchangeServer = null;
        private BackupType BackupTypeValue;
        /// <summary>
        /// Created in Launch. Launch must therefore run before rbLocalOrBothBackup_CheckedChanged,
        /// which reads the portable drive setting through it.
        /// </summary>
        private Util util;
        /// <summary>
        /// Launch sets this true just before starting the 2003 or 2007 loader thread. The loader
        /// clears it when the server returns no data, and Launch reads it after the thread ends to
        /// decide whether to show the not-running message.
        /// </summary>
        private bool isEISRunning = false; //Booleans to Check EIS and Exchange is installed reespectively
        /// <summary>
        /// Same handshake as isEISRunning, but for the 2010 and 2013 loader, whose failure leads to
        /// the not-installed message instead.
        /// </summary>
        private bool isExchInstalled = false;
        /// <summary>
        /// Re-entrancy flag for tvExchBrick_AfterCheck. While it is false, check changes made by
        /// the handler itself do not cascade again.
        /// </summary>
        private bool bCall = true;

        #endregion

        #region publicvariables
        /// <summary>
        /// Folder name looked up from the resource dictionary. It is joined with AppDataPath or
        /// ExePath and the user name to form the per-user directory that holds every profile and
        /// record file this control reads or writes.
        /// </summary>
        public string IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
        public string IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
        private string IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
        //To Get the BackupTemppath entered by the user
        private string strTempBackupLocation = string.Empty;
        #endregion

        #region publicvariables
        /// <summary>
        /// File names used under the IBCOMMON folder: the restore status file, the restore marker,
        /// and below them the backup and restore records.
        /// </summary>
        public const string BRICKRSTSTATUS = "IBExchBrickRestoreStatus.txt";
        public const string BRICKRESTORE = "IBExchBrickRestore.txt";
        public static string BRICKSTATUS = ResourceDictionary.Resources.GetResource("IBIDEXCHBRICKSTATUSTXT");
        /// <summary>
        /// Receives the backup record. SetStoredValues reads it back on the next backup-mode Launch
        /// to re-check tree nodes.
        /// </summary>
        public const string EXCHBRICKBKSET = "ExchBrickBKSet.txt";
        public const string EXCHBRICKRSTSET = "ExchBrickRstSet.txt";
        public static string EXCHBRICKINI = ResourceDictionary.Resources.GetResource("IBIDEXCHBRICKINI");
        public static string IBREGEXE = ResourceDictionary.Resources.GetResource("ELMERA_BRIVEDOR_REGEXE");
        private static string ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for ExchBrickControl.
        /// </summary>
        public ExchBrickControl()
        {
            // Must run first, because RenderControls below walks the controls it creates.
            InitializeComponent();

            // Restore worker. DoWork runs the executable, and RunWorkerCompleted resets the UI;
            // that event arrives on the UI thread because RunWorkerAsync is called from a button
            // handler.
            this.bgRestore = new BackgroundWorker();
            this.bgRestore.DoWork += new DoWorkEventHandler(bgRestore_DoWork);
            this.bgRestore.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgRestore_RunWorkerCompleted);

            this.bgLoadExchBrick = new BackgroundWorker();
            this.bgLoadExchBrick.DoWork += new DoWorkEventHandler(bgLoadExchBrick_DoWork);
            this.bgLoadExchBrick.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgLoadExchBrick_RunWorkerCompleted);
            // Only languages other than en-US need the controls re-labelled; en-US keeps the
            // designer text.
            if (LocalizationResourceManager.Instance.UserChosenLanguage != "en-US")
            {
                UserControls.Utility.LocalizationUtility.RenderControls(this);
            }
        }
        #endregion

        #region bgLoadExchBrick_RunWorkerCompleted
        private void bgLoadExchBrick_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion

        #region bgLoadExchBrick_DoWork
        private void bgLoadExchBrick_DoWork(object sender, DoWorkEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Supplies AppDataPath, ExePath and UserName for every profile path. It must be assigned
        /// before Launch or any click handler runs, since each of them dereferences it.
        /// </summary>
        public AppDetails ApplicationDetails { get; set; }

        #region DrawRoundedRectangle
        /// <summary>
        /// Draws a Rectangle
        /// </summary>
        /// <param name="gfx">Drawing Surface.</param>
        /// <param name="Bounds">Bounds of Control.</param>
        /// <param name="CornerRadius">Corner Radius.</param>
        /// <param name="DrawPen">Used for Drawing.</param>
        /// <param name="FillColor">Used for Filling the Rect Box.</param>
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
        {
            try
            {
                // Insets the bounds by the pen width, rounded up, so the stroke stays inside the
                // control. From panelsPaint, a 1-pixel pen gives Fix 1, which turns
                // (-1,-1,w+1,h+1) into (0,0,w-1,h-1).
                int Fix = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = Rectangle.Inflate(Bounds, -Fix, -Fix);
                DrawPen.StartCap = DrawPen.EndCap = System.Drawing.Drawing2D.LineCap.Round;

                System.Drawing.Drawing2D.GraphicsPath gfxPath = new System.Drawing.Drawing2D.GraphicsPath();
                // Each corner arc sits in a CornerRadius-square box and sweeps 90 degrees. They
                // start at 180 (top-left), 270 (top-right), 0 (bottom-right) and 90 (bottom-left),
                // so the arcs join clockwise.
                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                // Closing the figure adds the straight edges between the arcs.
                gfxPath.CloseAllFigures();
                // The fill comes before the outline so the stroke is drawn on top of it.
                gfx.FillPath(new SolidBrush(FillColor), gfxPath);
                gfx.DrawPath(DrawPen, gfxPath);
            }
            catch (Exception) { ; }
        }
        #endregion DrawRoundedRectangle

        #region panelsPaint
        /// <summary>
        /// To draw border for panels.
        /// </summary>
        /// <param name="sender">Panel.</param>
        /// <param name="e">PaintEventArgs.</param>
        private void panelsPaint(object sender, PaintEventArgs e)
        {
            try
            {
                // Borders are drawn only in restore mode; in backup mode the panels get no
                // outline.
                if (IsBackupOp) return;
                Graphics GFX = e.Graphics;
                // Starts one pixel outside the panel so that, after DrawRoundedRectangle's
                // one-pixel inset, the outline lands on the panel's own edge.
                Rectangle RCT = new Rectangle(-1, -1,
                                                (sender as Panel).Width + 1,
                                                (sender as Panel).Height + 1);
                Pen pen1 = new Pen(Color.FromArgb(120, 150, 166));
                Graphics Pge = CreateGraphics();

                // A corner radius of 1 keeps the corners practically square.
                DrawRoundedRectangle(GFX, RCT, 1, pen1, Color.Transparent);
                pen1.Dispose();
                Pge.Dispose();
            }
            catch (Exception) { ; }
        }
        #endregion panelsPaint

        #region MethodInvokerDelegate
        /// <summary>
        /// Matches both tree-fill methods, so the loader threads can pass either one to Invoke
        /// together with the server name and hashtable.
        /// </summary>
        public delegate void MethodInvokerDelegate(string serverName, System.Collections.Hashtable arrData);
        #endregion

        #region FillExchBrickTreeView
        /// <summary>
        /// FillExchBrickTreeView
        /// </summary>
        /// <param name="sServerName"></param>
        /// <param name="exchangeDataTable"></param>
        private void FillExchBrickTreeView(string sServerName, System.Collections.Hashtable exchangeDataTable)
        {
            try
            {
                // Builds the 2010/2013 tree: a ROOT node named after the server, MB_ nodes from
                // the server's entry, and US_ nodes from each MB_ entry.
                this.tvExchBrick.Nodes.Clear();

                this.tvExchBrick.Nodes.Add("ROOT", sServerName);
                // The hashtable maps a name to a backspace-separated list of its children. For
                // example, table["S"] = "A\bB" and table["A"] = "u1\bu2" give S > A > u1, u2 and S
                // > B. A missing server key throws here, and the catch leaves only the root node.
                string[] data = exchangeDataTable[sServerName].ToString().Split('\b');
                object value;
                string[] folderValue;
                foreach (string ldata in data)
                {
                    if (ldata != string.Empty)
                    {
                        this.tvExchBrick.Nodes[0].Nodes.Add("MB_", ldata);
                        // An MB_ name with no entry in the table gets no children and so cannot be
                        // expanded.
                        value = exchangeDataTable[ldata];
                        if (value != null)
                        {
                            folderValue = exchangeDataTable[ldata].ToString().Split('\b');
                            foreach (string data2 in folderValue)
                            {
                                if (data2 != "")
                                {
                                    // Attaches to the MB_ node just added, which is the root's
                                    // last child. The empty child makes the US_ node expandable,
                                    // and tvExchBrick_AfterExpand replaces it with mailbox folders
                                    // on first expand.
                                    tvExchBrick.Nodes[0].Nodes[tvExchBrick.Nodes[0].Nodes.Count - 1].Nodes.Add("US_", data2).Nodes.Add(string.Empty);
                                }
                            }
                        }
                    }
                }
                // Expands only the root, so the empty children stay unloaded until a user opens a
                // node.
                if (this.tvExchBrick.Nodes[0].Nodes.Count > 0)
                    this.tvExchBrick.Nodes[0].Expand();
            }
            catch (Exception) { ; }
        }
        #endregion FillExchBrickTreeView

        #region FillExchangeTreeView

        /// <summary>
        /// FillExchangeTreeView
        /// </summary>
        /// <param name="sServerName"></param>
        /// <param name="exchangeDataTable"></param>
        private void FillExchangeTreeView(string sServerName, System.Collections.Hashtable exchangeDataTable)
        {
            try
            {
                // Same layout for 2003/2007, but with '#' separators and SG_ then MB_ levels. Here
                // a child name with no table entry throws, and the catch keeps only the nodes
                // added so far.
                this.tvExchBrick.Nodes.Clear();

                TreeNode tn = this.tvExchBrick.Nodes.Add("ROOT", sServerName);
                string[] data = exchangeDataTable[sServerName].ToString().Split('#');
                string[] mbdata;
                foreach (string ldata in data)
                {
                    if (ldata != string.Empty)
                    {
                        tn.Nodes.Add("SG_", ldata);
                        mbdata = exchangeDataTable[ldata].ToString().Split('#');

                        foreach (string mdata in mbdata)
                        {
                            if (mdata != string.Empty)
                            {
                                // Empty child as in FillExchBrickTreeView, so AfterExpand loads
                                // the folders of MB_ nodes in this layout.
                                tn.Nodes[tn.Nodes.Count - 1].Nodes.Add("MB_", mdata).Nodes.Add(string.Empty);
                            }
                        }
                    }
                }

                if (this.tvExchBrick.Nodes[0].Nodes.Count > 0)
                    this.tvExchBrick.Nodes[0].Expand();
            }
            catch (Exception) { ; }

        }
        #endregion FillExchangeTreeView

        #region GetCheckedNodes
        /// <summary>
        /// To get the checked nodes.
        /// </summary>
        /// <param name="tnc">Tree Node Collection.</param>
        /// <returns>Checked Tree Nodes.</returns>
        protected string GetCheckedNodes(TreeNodeCollection tnc)
        {
            StringBuilder sb = new StringBuilder();
            string str;
            string childLoc;
            try
            {
                foreach (TreeNode lNode in tnc)
                {
                    if (lNode.Checked)
                    {
                        //Store only the node and its fullpath
                        str = lNode.Name + lNode.FullPath.Substring(lNode.FullPath.IndexOf("\\") + 1);
                        if (str.Length > 0)
                            sb.AppendLine(str);
                    }
                    childLoc = "";
                    // No name equals both SG_ and MB_, so every unchecked node is searched.
                    // Checked nodes are not searched, because their line already stands for the
                    // whole subtree.
                    if ((!lNode.Checked && lNode.Name != "SG_") || (!lNode.Checked && lNode.Name != "MB_"))
                    {
                        childLoc = GetCheckedNodes(lNode.Nodes);
                    }
                    // Nested results already end in a newline, so AppendLine adds blank lines;
                    // callers split with RemoveEmptyEntries, which drops them.
                    if (childLoc.Length > 0)
                    {
                        sb.AppendLine(childLoc);
                    }
                }
                str = sb.ToString();
            }
            catch (Exception) { str = ""; }
            return str;
        }
        #endregion GetCheckedNodes

        #region IsAllChildChecked
        /// <summary>
        /// To Check whether the child is selected or not.
        /// </summary>
        /// <param name="currentNode">Child Node.</param>
        /// <returns>True | False.</returns>
        private bool IsAllChildChecked(TreeNode currentNode)
        {
            try
            {
                // A node with no children counts as all checked.
                foreach (TreeNode lNodes in currentNode.Nodes)
                {
                    if (!lNodes.Checked)
                        return false;
                }
                return true;
            }
            catch (Exception) { return false; }
        }
        #endregion IsAllChildChecked

        #region CheckChildren_ParentSelected
        /// <summary>
        /// To Check the child nodes when the parent is selected.
        /// </summary>
        /// <param name="node">Node.</param>
        /// <param name="isChecked">Check State.</param>
        private void CheckChildren_ParentSelected(TreeNode node, Boolean isChecked)
        {
            try
            {
                foreach (TreeNode tn in node.Nodes)
                {
                    // Skips the empty-text child added by the fill methods, so only real nodes
                    // receive the check state.
                    if (tn.Text.Trim() == "")
                    {
                        continue;
                    }
                    // Assigning Checked raises AfterCheck. bCall is still true at this point, so
                    // that handler cascades from this node as well.
                    tn.Checked = isChecked;
                    if (tn.Nodes.Count > 0)
                    {
                        this.CheckChildren_ParentSelected(tn, isChecked);
                    }
                }
            }
            catch (Exception) { ; }
        }
        #endregion CheckChildren_ParentSelected

        #region btnBrowse_Click
        /// <summary>
        /// To select the destination path.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Backup mode picks a folder for the temporary path; restore mode picks a PST file
                // to restore from.
                if (IsBackupOp)
                {
                    LocalFolderBrowseDialog lFBrowDlg = new LocalFolderBrowseDialog();
                    lFBrowDlg.Caption = LocalizationUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");
                    if (lFBrowDlg.ShowDialog() == DialogResult.OK)
                    {
                        txtExBrickTmpPath.Text = lFBrowDlg.SelectedFolder;
                    }
                }
                else
                {
                    string psttype = "";
                    LocalFileBrowseDialog lFile = new LocalFileBrowseDialog();
                    lFile.Filter = "*.pst";
                    lFile.Caption = LocalizationUtility.GetLocalizedMessage("MSG_BRICK_SELECTPSTFILE");
                    //We wont Allow any other file type apart of PST while doing a restore
                    do
                    {
                        // Cancel ends the loop and keeps the previous path.
                        if (lFile.ShowDialog() != DialogResult.OK)
                        {
                            break;
                        }
                        psttype = lFile.FileName.Trim();
                        // Takes four characters starting at the last dot and lowercases them, so
                        // "Box.PST" gives ".pst". A name with no dot, or with fewer than three
                        // characters after it, makes Substring throw, and the catch ends the
                        // browse.
                        psttype = psttype.Substring(psttype.LastIndexOf("."), 4).ToLower();
                        // Any other extension shows a message, and the loop opens the dialog
                        // again.
                        if (psttype != ".pst")
                        {
                            MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BRICK_INAVLIDFILE"));
                        }
                        else
                        {
                            txtExBrickTmpPath.Text = lFile.FileName.Trim();
                        }
                    } while (psttype != ".pst");
                }
            }
            catch (Exception) { ; }
        }
        #endregion btnBrowse_Click

        #region WriteExchangeStatus
        /// <summary>
        /// Replaces the file's content with Content, creating the file if needed. Any I/O error is
        /// swallowed, so callers get no indication of a failed write.
        /// </summary>
        public static void WriteExchangeStatus(string Path, string Content)
        {
            try
            {
                using (StreamWriter streamWriter = new StreamWriter(Path))
                {
                    streamWriter.Write(Content);
                    streamWriter.Close();
                }
            }
            catch (Exception) { }
        }
        #endregion WriteExchangeStatus

        #region ExecuteShellforSQlExchange
        public void ExecuteShellforSQlExchange(string Executepath, string sCmdLine)
        {
            try
            {
                // Strips the surrounding quotes that callers add, and maps backslashes to the
                // platform separator.
                ProcessStartInfo psi = new ProcessStartInfo(Executepath.Trim('"').Replace('\\', Path.DirectorySeparatorChar), sCmdLine);
                // UseShellExecute must be false for output redirection to be allowed.
                psi.UseShellExecute = false;
                psi.ErrorDialog = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardOutput = true;
                Process process = Process.Start(psi);
                StreamReader streamReader = process.StandardOutput;
                // Reading standard output to the end returns only once the child closes it, which
                // keeps the child from stalling on a full pipe; the loop then waits for the
                // process to exit. The whole call blocks its thread, which is why restore runs it
                // on bgRestore.
                streamReader.ReadToEnd();
                do
                {
                    Thread.Sleep(1);
                } while (!process.HasExited);
            }
            catch (Exception) { throw; }
        }
        #endregion ExecuteShellforSQlExchange

        #region DoBricklevelRestore
        private void DoBricklevelRestore(string applicationpath, string Destinationpath, string username, string sessionfilename)
        {
            Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                DateTime dt = System.DateTime.Now;
                // Month-day-year, two spaces, then hour-minute-second, all with hyphens instead of
                // slashes and colons, so the stamp can sit in a file name. It is appended to the
                // backup-set constant to name this session's log.
                string SessionDate = String.Format("{0:MM-dd-yyyy" + "  " + "HH-mm-ss}", dt);
                objUtil.Write_Trace("Started Exchange Server brick level Restore");
                // Records the PST path, this session's log path and the main session log path as
                // keys in the user's EXCHBRICKINI profile before the executable starts.
                objUtil.WriteUserProfile(applicationpath + "\\" + IBCOMMON + "\\" + username, ExchBrickControl.EXCHBRICKINI, ELMERAIDRIVE, "EXCHRESTORE", Destinationpath);

                //Write SessionLog value in Exhg_Brick.ibl
                objUtil.WriteUserProfile(applicationpath + "\\" + IBCOMMON + "\\" + username, ExchBrickControl.EXCHBRICKINI, ELMERAIDRIVE, "SessionLog", applicationpath + "\\IBCOMMON\\Session\\" + Constants.EXCH_BRICK_BKPSET + SessionDate);

                //Write MainSessionLog value in Exhg_Brick.ibl                 
                objUtil.WriteUserProfile(applicationpath + "\\" + IBCOMMON + "\\" + username, ExchBrickControl.EXCHBRICKINI, ELMERAIDRIVE, "MainSessionLog", applicationpath + "\\IBCOMMON\\Session\\" + sessionfilename);

                #region Exhg_Brick Execute Path
                // Quoted so a path with spaces stays one argument; ExecuteShellforSQlExchange
                // strips the quotes again.
                string Exec_1 = '"' + applicationpath + Constants.EXCH_BRICK_EXE + '"';


                #endregion


                #region Execute Path for IBRegExe for Exh_Brick

                //Exh_Brick
                string Execute_1 = string.Empty;

                // Runs the IBREGEXE helper with RegisterRedemption and waits for it to finish. A
                // failure there is ignored, so the restore still starts.
                try { ExecuteShellforSQlExchange('"' + applicationpath + IBREGEXE + '"', " RegisterRedemption"); }
                catch (Exception) { }

                // Removes the previous status and marker files, then creates a fresh marker in the
                // Session folder before the run.
                Util.Delete(false, applicationpath + IBCOMMON + @"\IBExchBrickRestoreStatus.txt");
                Util.Delete(false, applicationpath + "\\" + IBCOMMON + "\\Session\\restore\\" + ExchBrickControl.BRICKRESTORE);

                try
                {
                    File.CreateText(applicationpath + "\\" + IBCOMMON + "\\Session\\" + ExchBrickControl.BRICKRESTORE);
                }
                catch (Exception)
                { }

                #region WriteExchangeStatus
                // Writes "1" to the restore status file while the run is under way.
                WriteExchangeStatus(applicationpath + IBCOMMON + "\\" + BRICKRSTSTATUS, "1");
                #endregion WriteExchangeStatus

                //Command line Parameters for Exh_Brick
                Execute_1 = " 1" + username + "3";

                // Shows the progress note 25 pixels below the tree panel and disables Restore, so
                // a second click cannot call RunWorkerAsync on a busy worker.
                lblRestoreProgress.Location = new Point(pnlTreeView.Left, pnlTreeView.Bottom + 25);
                lblRestoreProgress.Show();
                btnRestore.Enabled = false;
                IsRestoreInProgress = true;
                // The executable path and its argument string, for example " 1U3" for user U,
                // reach bgRestore_DoWork as a two-element array.
                bgRestore.RunWorkerAsync(new string[] { Exec_1, Execute_1 });
                #endregion
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in DoBricklevelRestore. Reason : " + ex.ToString());
            }
        }
        #endregion DoBricklevelRestore

        #region bgRestore_RunWorkerCompleted
        private void bgRestore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread, so it can touch the controls directly.
            Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                lblRestoreProgress.Hide();
                btnRestore.Enabled = true;
                IsRestoreInProgress = false;
                #region WriteExchangeStatus
                // Writes "0" to the BRICKSTATUS file whether or not the run failed.
                WriteExchangeStatus(ApplicationDetails.AppDataPath + IBCOMMON + "\\" + BRICKSTATUS, "0");
                #endregion WriteExchangeStatus
                // An exception from launching or waiting on the executable arrives here as
                // e.Error. It is traced, and no completion message is shown.
                if (e.Error != null)
                {
                    objUtil.Write_Trace("Error in Exchange Server brick level restore. Reason :" + e.Error.ToString());
                    return;
                }
                objUtil.Write_Trace("Completed Exchange Server brick level restore for mailbox");
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BRICK_RESTORECOMPLETE"));
            }
            catch (Exception ex) { objUtil.Write_Trace("Error in bgRestore_RunWorkerCompleted. Reason :" + ex.ToString()); }

        }
        #endregion bgRestore_RunWorkerCompleted

        #region bgRestore_DoWork
        private void bgRestore_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // An argument other than a string array with at least two items leaves the worker
                // with nothing to do, and completion then reports success.
                if (e.Argument is string[])
                {
                    string[] restoreConstants = e.Argument as string[];
                    if (restoreConstants != null &&
                        restoreConstants.Length >= 2)
                    {
                        ExecuteShellforSQlExchange(restoreConstants[0], restoreConstants[1]);
                    }
                }
            }
            catch (Exception) { throw; }
        }
        #endregion bgRestore_DoWork

        #region IsRestoreInProgress
        /// <summary>
        /// True from the start of a restore run until its completion handler runs. Reset and
        /// restore-mode Launch also clear it.
        /// </summary>
        public bool IsRestoreInProgress
        {
            get;
            set;
        }
        #endregion IsRestoreInProgress

        #region btnNext_Click
        private void btnNext_Click(object sender, EventArgs e)
        {
            // Handles both Schedule Now in backup mode and Restore in restore mode; IsBackupOp
            // chooses the path.
            Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                #region Validations
                if (!IsBackupOp) // restore
                {
                    // Restore needs a selected tree node and a chosen PST file; backup needs only
                    // the temporary path.
                    if (tvExchBrick.SelectedNode == null || string.IsNullOrEmpty(tvExchBrick.SelectedNode.FullPath))
                    {
                        #region Condition 0
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BRICK_SELMAILBOX"));
                        return;
                        #endregion
                    }
                    else if (string.IsNullOrEmpty(txtExBrickTmpPath.Text))
                    {
                        #region Condition 3
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BRICK_SELECTPSTFILE_RESTORE"));
                        return;
                        #endregion
                    }
                }
                else // backup
                {
                    if (string.IsNullOrEmpty(txtExBrickTmpPath.Text))
                    {
                        #region Condition 3
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BRICK_SELECTTEMPLOC_BKP"));
                        return;
                        #endregion
                    }
                }

                #endregion
                #region Iniatialize The Values and Write to .ini file

                // Queries the directory's RootDSE for the default naming context. If this binding
                // fails, the exception ends the click, and the catch only traces it.
                DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE");
                string value = (string)rootDSE.Properties["defaultNamingContext"][0];
                string exchDomainName = string.Empty;
                if (!string.IsNullOrEmpty(value))
                {
                    string[] parts = value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    // Drops the first three characters of each part and joins the rest with dots,
                    // so "DC=aa,DC=bb" becomes "aa.bb".
                    exchDomainName = string.Join(".", parts.Cast<string>().Select(str => str.Substring(3)).ToArray());
                }

                Brick_Value objBrick = new Brick_Value();
                #region BackupSetName
                // Backup uses EXCH_BRICK_BKPSET and restore uses EXCH_BRICK_NOW_BKPSET, each with
                // "[Local]" appended when Local Backup is chosen. With neither radio checked, the
                // name stays null and is written as empty.
                if (IsBackupOp)
                {
                    if (rbOnlineBackup.Checked)
                    {
                        objBrick.sBackupSetName = Constants.EXCH_BRICK_BKPSET;
                    }
                    else if (rbLocalBackup.Checked)
                    {
                        objBrick.sBackupSetName = Constants.EXCH_BRICK_BKPSET + "[Local]";
                    }
                }
                else
                {
                    if (rbOnlineBackup.Checked)
                    {
                        objBrick.sBackupSetName = Constants.EXCH_BRICK_NOW_BKPSET;
                    }
                    else if (rbLocalBackup.Checked)
                    {
                        objBrick.sBackupSetName = Constants.EXCH_BRICK_NOW_BKPSET + "[Local]";
                    }
                }
                #endregion
                objBrick.sServerName = System.Environment.MachineName;
                objBrick.sDomainName = exchDomainName;
                objBrick.sFromDate = dtpFromDate.Value.ToString("MM/dd/yyyy HH:mm:ss");
                objBrick.sToDate = dtpToDate.Value.ToString("MM/dd/yyyy HH:mm:ss");
                objBrick.sSubject = txtMessageSub.Text.Trim();
                objBrick.sAttachment = txtAttachName.Text.Trim();
                // SelectedIndex of the search mode: 0 for full match, 1 for substring match, -1
                // when nothing is selected.
                objBrick.sSearchingOption = cmbSearchCriteria.SelectedIndex.ToString();
                // Each flag is stored as "1" or "0".
                objBrick.sMessageWise = chkMsgDetails.Checked ? "1" : "0";
                objBrick.sDatawise = chkDatewise.Checked ? "1" : "0";
                objBrick.sSelectAll = chkBackupAllMsg.Checked ? "1" : "0";

                // Joins the checked folder names with a trailing ';': Inbox and Drafts give
                // "Inbox;Drafts;", and no checked folder gives ";".
                string[] strarray = lvwFolders.CheckedItems.Cast<ListViewItem>().Select(lstItem => lstItem.Text).ToArray();
                objBrick.sFoldersname = string.Format("{0};", string.Join(";", strarray));
                #endregion

                #region Folder

                // arr[0] supplies the US prefix used for the restore selection below.
                string[] arr = new string[1];

                arr[0] = "US";
                string sOpt = "";
                if (IsBackupOp)
                {
                    var tempStr = GetCheckedNodes(tvExchBrick.Nodes);
                    string[] sArray = tempStr.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                    for (int iCount = 0; iCount < sArray.Length; iCount += 1)
                    {
                        // IndexOfAny returns -1 when there is no backslash, and 0 only when the
                        // entry starts with one.
                        if (sArray[iCount].IndexOfAny(new char[] { '\\' }) <= 0)
                        {
                            sOpt = sOpt + sArray[iCount] + "\\" + ";";
                        }
                        else
                        {
                            sOpt = sOpt + sArray[iCount] + ";";
                        }
                    }
                }
                else
                {
                    TreeNode selNode = tvExchBrick.SelectedNode;
                    sOpt = arr[0] + "_";
                    sOpt = sOpt + selNode.FullPath.Substring(selNode.FullPath.IndexOf('\\') + 1) + ";";
                }
                objBrick.sUsersname = sOpt;
                #endregion
                if (ExchVersion == 2013) //Issue - For exchange 2013 version showing incomplete domain versions displaying - 2013 instead of 2010
                {
                    objBrick.lexchversion = 2010;
                }
                else
                {
                    objBrick.lexchversion = (int)ExchVersion;
                }

                // Each pair of fields is separated by two backspace characters, giving fourteen
                // fields at indexes 0 to 13. In order: set name, server, domain, select-all,
                // date-wise, message-wise, search mode, from, to, subject, attachment, users
                // (index 11), folders, version. SetStoredValues splits on the same pair and reads
                // index 11, so this order must stay as it is.
                string sBackupExchBrick =
                       objBrick.sBackupSetName + "\b" +
                       "\b" + objBrick.sServerName + "\b" +
                       "\b" + objBrick.sDomainName + "\b" +
                       "\b" + objBrick.sSelectAll + "\b" +
                       "\b" + objBrick.sDatawise + "\b" +
                       "\b" + objBrick.sMessageWise + "\b" +
                       "\b" + objBrick.sSearchingOption + "\b" +
                       "\b" + objBrick.sFromDate + "\b" +
                       "\b" + objBrick.sToDate + "\b" +
                       "\b" + objBrick.sSubject + "\b" +
                       "\b" + objBrick.sAttachment + "\b" +
                       "\b" + objBrick.sUsersname + "\b" +
                       "\b" + objBrick.sFoldersname + "\b" +
                       "\b" + objBrick.lexchversion.ToString();

                // Backup writes the record and stores the temporary path under the online or local
                // key. It then registers the backup set and stores the path again in that set's
                // _bkpdata.txt; the scheduler event fires only if both of those last steps
                // succeed.
                if (IsBackupOp)
                {
                    string sBkpset = string.Empty;
                    if (rbOnlineBackup.Checked)
                    {
                        sBkpset = Constants.EXCH_BRICK_BKPSET;
                    }
                    else if (rbLocalBackup.Checked)
                    {
                        sBkpset = Constants.EXCH_BRICK_BKPSET + "[Local]";
                    }

                    objUtil.WriteFile(string.Format(@"{0}\{1}\{2}", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), EXCHBRICKBKSET, sBackupExchBrick, Encoding.Default);
                    
                    if(rbOnlineBackup.Checked)
                    {
                        objUtil.WriteUserProfile(string.Format(@"{0}\{1}\{2}", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), EXCHBRICKINI, ELMERAIDRIVE, "EXCHBRICK_ONLINE", txtExBrickTmpPath.Text.Trim());
                    }
                    else if (rbLocalBackup.Checked)
                    {
                        objUtil.WriteUserProfile(string.Format(@"{0}\{1}\{2}", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), EXCHBRICKINI, ELMERAIDRIVE, "EXCHBRICK_LOCAL", txtExBrickTmpPath.Text.Trim());
                    }
                    if (objUtil.WriteBackupSetXML(sBkpset, ApplicationDetails.UserName, BackupSetType.ExchDatabaseMail))
                    {
                        string filename = objUtil.GetBackupsetFilename(sBkpset, ApplicationDetails.UserName, false);
                        if (objUtil.WriteFile(string.Format(@"{0}\{1}\{2}\", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), filename + "_bkpdata.txt", txtExBrickTmpPath.Text.Trim(), Encoding.Unicode))
                        {
                            if (LaunchSchedulerScreen != null)
                                LaunchSchedulerScreen(new ScheduleEventArgs() { BackupSet = sBkpset });
                        }
                    }
                }
                else
                {
                    string sSessionFileName = string.Empty;

                    string strRstSet = string.Empty;
                    // Restore appends the copy, merge and replace flags as fields 14 to 16, each
                    // preceded by the same two-backspace separator. The radio group keeps one of
                    // them at "1".
                    strRstSet = "\b" + "\b" +
                                (rbCopyData.Checked ? "1" : "0");
                    strRstSet = strRstSet + "\b" + "\b" + (rbMergeData.Checked ? "1" : "0");
                    strRstSet = strRstSet + "\b" + "\b" + (rbReplaceData.Checked ? "1" : "0");
                    sBackupExchBrick = sBackupExchBrick + strRstSet;

                    // The restore record and the PST path key are written before the name check
                    // below, so they are updated even when that check stops the restore.
                    objUtil.WriteFile(string.Format(@"{0}\{1}\{2}", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), EXCHBRICKRSTSET, sBackupExchBrick, Encoding.Default);
                    // To Write the Location of Restore path in the Exchbrick.ibl file.
                    objUtil.WriteUserProfile(string.Format(@"{0}\{1}\{2}", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), EXCHBRICKINI, ELMERAIDRIVE, "EXCHRESTORE", txtExBrickTmpPath.Text.Trim());

                    // Check whether the Pst chosen is same as the Mailbox
                    int iindex = txtExBrickTmpPath.Text.LastIndexOf(Path.DirectorySeparatorChar); //To get the position of the Backslash so that we can get the file name after it
                    // Compares the file name after the last separator with the selected node's
                    // last path segment plus ".pst". The comparison is case-sensitive, so node u1
                    // accepts "u1.pst" but not "U1.pst".
                    string fileName = txtExBrickTmpPath.Text.Substring(iindex + 1);
                    var fullpath = tvExchBrick.SelectedNode.FullPath;
                    int index = fullpath.LastIndexOf('\\');
                    string mbxname = fullpath.Substring(index + 1); //To compare with the Filename
                    if (!fileName.Equals(mbxname + ".pst"))  //When the Pst that we are chosing and the Mailbox are not the same
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BRICK_PSTMAILBOXSAME"));
                        return;
                    }
                    // The session file name passed here is empty, so MainSessionLog points at the
                    // Session folder itself.
                    DoBricklevelRestore(ApplicationDetails.ExePath, txtExBrickTmpPath.Text, ApplicationDetails.UserName, sSessionFileName);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the directory query, is only traced; the user sees no
                // message.
                objUtil.Write_Trace("Error in btnNext_Click. Reason:" + ex.ToString());
            }
        }
        #endregion btnNext_Click

        #region btnOk_Click
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Only hides the folder list. The checks stay in lvwFolders and are read when a
                // record is built.
                pnlFolders.Hide();
            }
            catch (Exception) { ; }
        }
        #endregion btnOk_Click

        #region btnSelDirBackup_Click
        private void btnSelDirBackup_Click(object sender, EventArgs e)
        {
            try
            {
                // Places the folder list inside panel1's bottom-right corner, 5 pixels from the
                // right and 10 from the bottom. Both panels share pnlExchangeBrick as parent, so
                // their coordinates agree.
                pnlFolders.Location = new Point((panel1.Right) - pnlFolders.Width - 5, (panel1.Bottom) - pnlFolders.Height - 10);
                // Keeps the list above the sibling panels it overlaps.
                pnlFolders.BringToFront();
                pnlFolders.Show();
            }
            catch (Exception) { ; }
        }
        #endregion btnSelDirBackup_Click

        #region chkBackupAllMsg_Click
        private void chkBackupAllMsg_Click(object sender, EventArgs e)
        {
            try
            {
                // This handler reacts to Click, and setting Checked in code does not raise Click.
                // That is why it disables the date pickers and text fields itself instead of
                // relying on the other checkboxes' handlers.
                if (chkBackupAllMsg.Checked)
                {
                    chkDatewise.Checked = false;
                    chkDatewise.Enabled = false;
                    chkMsgDetails.Checked = false;
                    chkMsgDetails.Enabled = false;
                    dtpToDate.Enabled = false;
                    dtpFromDate.Enabled = false;
                    txtAttachName.Enabled = false;
                    txtMessageSub.Enabled = false;
                    cmbSearchCriteria.Enabled = false;
                }
                else
                {
                    // Unchecking only re-enables the two filter checkboxes; the pickers and text
                    // fields stay disabled until their own checkbox is checked.
                    chkDatewise.Enabled = true;
                    chkMsgDetails.Enabled = true;
                }
            }
            catch (Exception) { ; }
        }
        #endregion chkBackupAllMsg_Click

        #region chkDatewise_Click
        private void chkDatewise_Click(object sender, EventArgs e)
        {
            try
            {
                if (chkDatewise.Checked)
                {
                    dtpFromDate.Enabled = true;
                    dtpToDate.Enabled = true;
                }
                else
                {
                    dtpFromDate.Enabled = false;
                    dtpToDate.Enabled = false;
                }
            }
            catch (Exception) { ; }
        }
        #endregion chkDatewise_Click

        #region chkMsgDetails_Click
        private void chkMsgDetails_Click(object sender, EventArgs e)
        {
            try
            {
                if (chkMsgDetails.Checked)
                {
                    txtAttachName.Enabled = true;
                    txtMessageSub.Enabled = true;
                    cmbSearchCriteria.Enabled = true;
                }
                else
                {
                    txtAttachName.Enabled = false;
                    txtMessageSub.Enabled = false;
                    cmbSearchCriteria.Enabled = false;
                }
            }
            catch (Exception) { ; }
        }
        #endregion chkMsgDetails_Click

        #region chkSelectAll_CheckedChanged
        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Applies the Select All state to every folder. Checking or unchecking a single
                // item by hand does not update this checkbox.
                if (chkSelectAll.Checked)
                {
                    for (int i = 0; i < lvwFolders.Items.Count; i++)
                    {
                        lvwFolders.Items[i].Checked = true;
                    }
                }
                else
                {
                    for (int i = 0; i < lvwFolders.Items.Count; i++)
                    {
                        lvwFolders.Items[i].Checked = false;
                    }
                }
            }
            catch (Exception) { ; }
        }
        #endregion chkSelectAll_CheckedChanged

        #region Reset
        public void Reset()
        {
            // Clears the tree, the path and the restore flag; it does not cancel a restore worker
            // that is running.
            tvExchBrick.Nodes.Clear();
            txtExBrickTmpPath.Text = string.Empty;
            IsRestoreInProgress = false;
        }
        #endregion Reset

        #region ExchangeMapicdocheck
        private Boolean ExchangeMapicdocheck() //To Check whether ExchangeMapi Cdo Dll is available or not
        {
            try
            {
                // Looks for CDO.DLL in an ExchangeMapi folder under the 32-bit Program Files
                // folder. Where that variable is undefined, the value is null, and the test
                // becomes the path \ExchangeMapi\CDO.DLL on the current drive.
                string environmentVariable = System.Environment.GetEnvironmentVariable("PROGRAMFILES(X86)");
                environmentVariable = environmentVariable + "\\ExchangeMapi\\CDO.DLL";
                if (System.IO.File.Exists(environmentVariable))
                    return true;
                else
                    return false;
            }
            catch
            {

                return false;
            }


        }
        #endregion ExchangeMapicdocheck

        #region GetExchBrick2003Data
        private void GetExchBrick2003Data()
        {
            string strServerName = "";
            System.Collections.Hashtable arrExchBrick = new System.Collections.Hashtable();
            // Runs on the worker thread started by Launch. It fills the server name and a
            // hashtable of '#'-separated child lists through the shared objExchangeServer.
            objExchangeServer.FillExchangeview(ref strServerName, ref arrExchBrick);

            if (arrExchBrick.Count > 0)
            {
                // InvokeRequired is true on the worker thread, so the fill is marshalled to the UI
                // thread, and Invoke waits for it to finish before this thread ends.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvokerDelegate(FillExchangeTreeView), new object[] { strServerName, arrExchBrick });
                }
                else
                {
                    FillExchangeTreeView(strServerName, arrExchBrick);
                }
            }
            else
            {
                // An empty result clears the flag that Launch checks once this thread has ended.
                isEISRunning = false;
            }
        }
        #endregion GetExchBrick2003Data

        #region GetExchBrick2007Data
        private void GetExchBrick2007Data()
        {
            string strServerName = "";
            System.Collections.Hashtable arrExchBrick = new System.Collections.Hashtable();
            // A local ExchangeServer2007 shadows the objExchangeServer field for this version.
            ExchangeServer2007 objExchangeServer = new ExchangeServer2007();
            objExchangeServer.FillExchangeTreefor2007(ref strServerName, ref arrExchBrick);

            if (arrExchBrick.Count > 0)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvokerDelegate(FillExchangeTreeView), new object[] { strServerName, arrExchBrick });
                }
                else
                {
                    FillExchangeTreeView(strServerName, arrExchBrick);
                }
            }
            else
            {
                isEISRunning = false;
            }
        }
        #endregion GetExchBrick2007Data

        #region GetExchBrick2010Data
        private void GetExchBrick2010Data()
        {
            string strServerName = "";
            System.Collections.Hashtable arrExchBrick = new System.Collections.Hashtable();
            ExchangeServer2010 objExchangeServer = new ExchangeServer2010();
            // The 2010/2013 data uses backspace separators with MB_ then US_ levels, so it goes to
            // FillExchBrickTreeView.
            objExchangeServer.FillMailboxfortree(ref strServerName, ref arrExchBrick);

            if (arrExchBrick.Count > 0)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvokerDelegate(FillExchBrickTreeView), new object[] { strServerName, arrExchBrick });
                }
                else
                {
                    FillExchBrickTreeView(strServerName, arrExchBrick);
                }
            }
            else
            {
                // Cleared so Launch shows the not-installed message after the thread ends.
                isExchInstalled = false;
            }
        }
        #endregion GetExchBrick2010Data

        #region Launch
        /// <summary>
        /// Returns false when no server is found, a required component is missing, the loader gets
        /// no data or anything throws. Otherwise it returns true, including for version numbers not
        /// handled below, which leave the tree unfilled.
        /// </summary>
        public bool Launch(bool IsBackup, bool IsFromLocalBackup)
        {
            string strbackupset = string.Empty;
            try
            {
                #region Validations
                // Save and Delete start hidden; the backup branch shows them again only when the
                // matching backup set already exists.
                btnSaveBkpset.Visible = false;
                btnDeleteBkpset.Visible = false;
                this.IsBackupOp = IsBackup;
                objExchangeServer = new ExchangeServer();
                objExchangeServer.GetExchangeVersionInfo();
                // A version of 0 means no server was found, which ends Launch before the
                // mode-specific setup.
                ExchVersion = objExchangeServer.sExchangeVersion;
                util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                this.pnlTreeView.Top = lblTitle.Bottom + 10;
                if (ExchVersion == 0)
                {
                    #region Condition 2
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                    return false;
                    #endregion
                }

                if (IsBackup)
                {
                    #region Backup
                    string sAccType = string.Empty;
                    // The account type read from the server profile decides whether the
                    // online/local options appear. For "IBWIN" they are hidden, and the schedule
                    // button moves up into their place.
                    util.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + @"\" + ApplicationDetails.UserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref sAccType);
                    if (sAccType == "IBWIN")
                    {
                        pnlBackupOptions.Hide();
                        BTNNEXTBRICK.Top = pnlBackupOptions.Top + 15;
                    }
                    else
                    {
                        pnlBackupOptions.Show();
                        BTNNEXTBRICK.Top = pnlBackupOptions.Bottom + 25;
                    }
                    tvExchBrick.CheckBoxes = true;
                    lblTempPath.Text = LocalizationUtility.GetLocalizationString("EXCHBRICK_BKP_LOC");
                    lblTitle.Text = LocalizationUtility.GetLocalizationString("EXCHBRICK_SEL_MAILBOX_BKP");//"Select the mailbox(es) for brick level backup";
                    btnBackupNow.Show();
                    BTNNEXTBRICK.Show();
                    btnRestore.Hide();
                    pnlImportProc.Hide();

                    #region UI Render for BackupSelection
                    // Backup layout: the tree takes the full width and ends 50 pixels above the
                    // options row. Each help icon and the Local radio are placed relative to the
                    // control on their left, and Save/Delete line up with the schedule button.
                    pnlTreeView.Width = pnlExchangeBrick.Width - 30;
                    this.pnlTreeView.Height = this.pnlBackupOptions.Top - 50;

                    this.pictOnlineBkpHelp.Left = this.rbOnlineBackup.Right + 4;
                    this.rbLocalBackup.Left = this.pictOnlineBkpHelp.Right + 120;
                    this.pictLocalBkpHelp.Left = this.rbLocalBackup.Right + 4;
                    this.BTNNEXTBRICK.Left = this.pnlBackupOptions.Right - BTNNEXTBRICK.Width;

                    this.btnSaveBkpset.Left = this.pnlBackupOptions.Left;
                    this.btnDeleteBkpset.Left = this.btnSaveBkpset.Right + 5;
                    this.btnSaveBkpset.Top = this.btnDeleteBkpset.Top = this.BTNNEXTBRICK.Top;
                    #endregion

                    // Coming from a local backup, the Local radio is selected. If a portable drive
                    // is configured, its first character becomes the path root (a value starting
                    // with E gives "E:\"), and browsing is disabled.
                    if (IsFromLocalBackup)
                    {
                        rbLocalBackup.Checked = true;

                        string sPortableBkp = string.Empty;
                        util.ReadUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref sPortableBkp);
                        if (sPortableBkp.Length > 0)
                        {
                            sPortableBkp = sPortableBkp[0].ToString();
                            txtExBrickTmpPath.Text = sPortableBkp + @":\";

                            //Disabling the browse button. Portable local path shouldn't be modified.
                            btnBrowse.Enabled = false;
                        }
                    }
                    else
                    {
                        rbOnlineBackup.Checked = true;
                    }

                    string strLocation = string.Empty;
                    util.ReadUserProfile(string.Format(@"{0}\{1}\{2}", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), EXCHBRICKINI, ELMERAIDRIVE, "EXCHBRICK_ONLINE", ref strLocation);
                    // Without a stored online path, the app data folder becomes the default. In
                    // both cases the field is left alone when a portable path was fixed above,
                    // which the !IsFromLocalBackup || btnBrowse.Enabled test detects.
                    if (string.IsNullOrEmpty(strLocation))
                    {
                        if (!IsFromLocalBackup || btnBrowse.Enabled)
                            txtExBrickTmpPath.Text = ApplicationDetails.AppDataPath;
                    }
                    else
                    {
                        if (!IsFromLocalBackup || btnBrowse.Enabled)
                            txtExBrickTmpPath.Text = strLocation;
                        // Kept for rbOnlineBackup_CheckedChanged, which puts this path back
                        // whenever Online is selected.
                        strTempBackupLocation = strLocation;
                    }

                    var bkpsetlist = new List<string>();
                    int bkpsettype = Convert.ToInt32(BackupSetType.ExchDatabaseMail);
                    // Reads the names of existing backup sets of this type. Save and Delete appear
                    // only if the set for the chosen radio is among them.
                    util.ReadXMLBackupset(ApplicationDetails.UserName, ref bkpsetlist, bkpsettype);
                    if (rbLocalBackup.Checked)
                    {
                        strbackupset = Constants.EXCH_BRICK_BKPSET + "[Local]";
                    }
                    else if (rbOnlineBackup.Checked)
                    {
                        strbackupset = Constants.EXCH_BRICK_BKPSET;
                    }
                    if (bkpsetlist.Count > 0 && bkpsetlist.Contains(strbackupset))
                    {
                        btnSaveBkpset.Visible = true;
                        btnDeleteBkpset.Visible = true;
                    }
                    #endregion Backup
                }
                else
                {
                    #region Restore
                    // Restore layout: no backup options, no tree checkboxes and an empty PST path.
                    // The import-procedure panel sits to the right of the tree at the same height.
                    pnlBackupOptions.Hide();

                    tvExchBrick.CheckBoxes = false;
                    lblTempPath.Text = LocalizationUtility.GetLocalizationString("MSG_BRICK_SELECTPSTFILE_RESTORE");
                    lblTitle.Text = LocalizationUtility.GetLocalizationString("EXCHBRICK_SEL_MAILBOX_RST");
                    txtExBrickTmpPath.Text = string.Empty;
                    btnBackupNow.Hide();
                    BTNNEXTBRICK.Hide();
                    btnRestore.Show();

                    #region UI Render for BackupSelection
                    pnlTreeView.Width = pnlExchangeBrick.Width - pnlImportProc.Width - 35;
                    pnlTreeView.Height = pnlImportProc.Height;
                    pnlImportProc.Top = pnlTreeView.Top;
                    pnlImportProc.Left = pnlTreeView.Right + 5;
                    pnlImportProc.Show();
                    btnBrowse.Enabled = true;
                    IsRestoreInProgress = false;
                    
                    // Stacks each option and its description from the Copy radio down. The labels
                    // wrap within their maximum width, so their heights depend on the localized
                    // text.
                    lblCopyData.Top = rbCopyData.Bottom + 10;
                    rbMergeData.Top = lblCopyData.Bottom + 22;
                    lblMergeData.Top = rbMergeData.Bottom + 10;
                    rbReplaceData.Top = lblMergeData.Bottom + 37;
                    lblReplaceData.Top = rbReplaceData.Bottom + 10;
                    #endregion
                    #endregion
                }
                // Re-applies the online path and label now that strTempBackupLocation is known.
                // The event raised when the radio was checked above ran before it was read, and no
                // event fires at all if the radio was already checked.
                rbOnlineBackup_CheckedChanged(null, null);
                rbLocalOrBothBackup_CheckedChanged(null, null);

                // Parent must be set by now. The wait cursor covers the tree load, and finally
                // restores the default cursor.
                this.Parent.Cursor = Cursors.WaitCursor;

                #endregion Validations
                // Each version branch starts its loader on a separate thread and pumps messages
                // every 100 ms until it ends. This keeps the UI thread free to run the tree fill
                // that the loader sends through Invoke.
                if (ExchVersion == 2003)
                {
                    // An IsExchange result of 0 counts as no server. Otherwise the loader's result
                    // decides between success and the not-running message.
                    if (objExchangeServer.IsExchange() != 0)
                    {
                        isEISRunning = true;
                        System.Threading.Thread T1 = new System.Threading.Thread(GetExchBrick2003Data);
                        T1.Start();
                        while (T1.IsAlive)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(100);
                        }

                        if (!isEISRunning)
                        {
                            this.Cursor = Cursors.Default;
                            MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BRICK_EIS_NOTRUNNING"));
                            return false;
                        }
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                        return false;
                    }
                }
                else if (ExchVersion == 2007)
                {
                    ExchangeServer2007 objExchangeServer2007 = new ExchangeServer2007();
                    if (objExchangeServer2007.IsExchange() != 0)
                    {
                        // 2007 also needs CDO.DLL; without it, a message with a link is shown and
                        // Launch fails.
                        bool statusValue = ExchangeMapicdocheck();
                        if (statusValue == false)
                        {
                            this.Cursor = Cursors.Default;
                            MessageBoxWithLink.Show(LocalizationUtility.GetLocalizationString("MSG_BRICK_INSTALL_EXCHMPI"), LocalizationUtility.GetLocalizationString("MSG_BRICK_EXCHMPILINK"));
                            return false;
                        }

                        isEISRunning = true;
                        System.Threading.Thread T1 = new System.Threading.Thread(GetExchBrick2007Data);
                        T1.Start();
                        while (T1.IsAlive)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(100);
                        }

                        if (!isEISRunning)
                        {
                            this.Cursor = Cursors.Default;
                            MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BRICK_EIS_NOTRUNNING"));
                            return false;
                        }
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                        return false;
                    }

                }
                else if (ExchVersion == 2010 || ExchVersion == 2013)//EXCHANGE 2013 too following same architecture of Exchange 2010
                {

                    // 2010 and 2013 share one loader and skip the IsExchange test, requiring only
                    // CDO.DLL.
                    bool statusValue = ExchangeMapicdocheck();
                    if (statusValue == false)
                    {
                        this.Cursor = Cursors.Default;
                        MessageBoxWithLink.Show(LocalizationUtility.GetLocalizationString("MSG_BRICK_INSTALL_EXCHMPI"), LocalizationUtility.GetLocalizationString("MSG_BRICK_EXCHMPILINK"));
                        return false;
                    }
                    isExchInstalled = true;
                    System.Threading.Thread T1 = new System.Threading.Thread(GetExchBrick2010Data);
                    T1.Start();
                    while (T1.IsAlive)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }
                    if (!isExchInstalled)
                    {
                        this.Cursor = Cursors.Default;
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                        return false;
                    }
                }

                if (IsBackup)
                {
                    // Re-checks the previously saved selection. It needs the filled tree, so it
                    // runs only after the loader has finished.
                    SetStoredValues();
                }

                this.Cursor = Cursors.Default;
            }
            catch (Exception) { return false; }
            finally
            {
                // Runs on every exit, including the early returns above.
                this.Parent.Cursor = Cursors.Default;
            }


            return true;
        }
        #endregion Launch

        #region Tree Events

        #region tvExchBrick_AfterCheck
        private void tvExchBrick_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                // The root cannot be checked: a mouse check shows a message, and any check is
                // undone. Unchecking the root returns here too, so it never cascades.
                if (e.Node.Name != null && string.Compare(e.Node.Name.ToString(), "ROOT", true) == 0)
                {
                    if (e.Node.Checked)
                    {
                        //Show message if its selected by mouse
                        if (e.Action == TreeViewAction.ByMouse)
                            MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_INVALIDFOLDER_BKP"));

                        e.Node.Checked = false;
                    }
                    return;
                }

                // Cascades the new state to the whole subtree, then marks the parent checked only
                // when all of its children are. bCall is false while the parent is updated, so the
                // parent's own AfterCheck does not push its state back down onto the siblings; the
                // upward update therefore reaches one level only.
                if (bCall == true)
                {
                    CheckChildren_ParentSelected(e.Node, e.Node.Checked);
                    bCall = false;

                    if (e.Node.Parent != null)
                    {
                        if (IsAllChildChecked(e.Node.Parent))
                        {
                            e.Node.Parent.Checked = true;
                        }
                        else
                        {
                            e.Node.Parent.Checked = false;
                        }
                    }

                    bCall = true;
                }

            }
            catch (Exception) { ; }
        }

        #endregion tvExchBrick_AfterCheck

        #region tvExchBrick_AfterExpand
        private void tvExchBrick_AfterExpand(object sender, TreeViewEventArgs e)
        {
            try
            {
                //Mail boxes
                int dnCount = e.Node.FullPath.Split('\\').Length;
                // Three path segments mean a node two levels below the root. That is where the
                // fill methods put the empty child: under MB_ nodes for 2003/2007 and under US_
                // nodes for 2010/2013.
                if (dnCount.Equals(3))
                {
                    //while expanding the MB nodes
                    string[] arrTest = e.Node.FullPath.Split('\\');
                    BrickLevel objBrick = new BrickLevel();
                    List<string> strResult = new List<string>();
                    // A lone empty child marks a node that was never loaded. It is removed, and
                    // BrickLevel.DB_Mailboxes fills strResult from the three path segments. A node
                    // loaded before has no empty child, so strResult stays empty and nothing is
                    // added twice.
                    if (e.Node.Nodes.Count.Equals(1) && e.Node.Nodes[0].Text.Equals(string.Empty))
                    {
                        e.Node.Nodes[0].Remove();
                        Cursor.Current = Cursors.WaitCursor;
                        objBrick.DB_Mailboxes(arrTest[0], arrTest[1], arrTest[2], ref strResult);
                    }

                    // New folder nodes copy the expanded node's check state, so a checked mailbox
                    // stays fully checked after loading. Backslashes are stripped from the names
                    // because they would split FullPath into extra segments.
                    foreach (string strFolder in strResult)
                    {
                        if (e.Node.Checked)
                        {
                            e.Node.Nodes.Add("US_", strFolder.Replace("\\", "")).Checked = true;
                        }
                        else
                        {
                            e.Node.Nodes.Add("US_", strFolder.Replace("\\", "")).Checked = false;
                        }
                    }
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception) { ; }
        }

        #endregion tvExchBrick_AfterExpand

        #endregion

        #region btnSmallMouseDown
        /// <summary>
        /// To update the button image(MouseDown).
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">MouseEventArgs.</param>
        private void btnSmallMouseDown(object sender, MouseEventArgs e)
        {
            // Shared by the OK and Restore buttons; the sender decides which one shows the pressed
            // image.
            try
            {
                (sender as System.Windows.Forms.Button).Image = Properties.Resources.ide_btn_small_clk;
            }
            catch (Exception) { ; }
        }
        #endregion

        #region btnSmallMouseHover
        /// <summary>
        /// To update the button image(MouseHover).
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">MouseEventArgs.</param>
        private void btnSmallMouseHover(object sender, EventArgs e)
        {
            try
            {
                (sender as System.Windows.Forms.Button).Image = Properties.Resources.ide_btn_small_ovr;
            }
            catch (Exception) { ; }

        }
        #endregion

        #region btnSmallMouseLeave
        /// <summary>
        ///  To update the button image(MouseLeave).
        /// </summary>
        /// <param name="sender">Object. </param>
        /// <param name="e">EventArgs.</param>
        private void btnSmallMouseLeave(object sender, EventArgs e)
        {
            try
            {
                (sender as System.Windows.Forms.Button).Image = Properties.Resources.ide_btn_small_nor;
            }
            catch (Exception) { ; }

        }
        #endregion

        #region bntImportProc_Click
        private void bntImportProc_Click(object sender, EventArgs e)
        {
            try
            {
                // Aligns the import-procedure panel with panel1's bottom-right corner and raises
                // it above its siblings.
                pnlImportProc.Location = new Point(panel1.Right - pnlImportProc.Width, panel1.Bottom - pnlImportProc.Height);
                pnlImportProc.BringToFront();
                pnlImportProc.Show();
            }
            catch (Exception) { ; }
        }
        #endregion bntImportProc_Click

        #region btnBackupNow_MouseDown
        /// <summary>
        /// To update the button image(MouseDown).
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">MouseEventArgs.</param>
        private void btnBackupNow_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Backup Now has its own medium-size images for its pressed, hover and normal
                // states.
                btnBackupNow.Image = Properties.Resources.ide_btn_medium_clk;
            }
            catch (Exception) { ; }
        }
        #endregion btnBackupNow_MouseDown

        #region btnBackupNow_MouseHover
        /// <summary>
        /// To update the button image(MouseHover).
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void btnBackupNow_MouseHover(object sender, EventArgs e)
        {
            try
            {
                btnBackupNow.Image = Properties.Resources.ide_btn_medium_ovr;
            }
            catch (Exception) { ; }
        }
        #endregion btnBackupNow_MouseHover

        #region btnBackupNow_MouseLeave
        /// <summary>
        /// To update the button image(MouseLeave).
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void btnBackupNow_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                btnBackupNow.Image = Properties.Resources.ide_btn_medium_nor;
            }
            catch (Exception) { ; }
        }
        #endregion btnBackupNow_MouseLeave
        #region EventHandlers
        ///<summary>
        ///To show the schedule screen.
        ///</summary>
        public event AdvancedBackup.LaunchScheduleHandler LaunchSchedulerScreen;

        ///<summary>
        ///To refresh the backupset grid.
        ///</summary>
        public event AdvancedBackup.RefreshScheduleHandler RefreshSchedulerScreen;
        #endregion EventHandlers

        #region btnSaveBkpset_Click
        ///<summary>
        ///To save the backupset without schedule Configuration
        ///</summary>

        private void btnSaveBkpset_Click(object sender, EventArgs e)
        {
            // Saves the backup set without opening the scheduler. It builds the same record as
            // btnNext_Click's backup path, but writes ExchVersion unchanged and shows a success
            // message instead of raising LaunchSchedulerScreen.
            Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                #region Iniatialize The Values and Write to .ini file

                // Same domain lookup and record layout as btnNext_Click; SetStoredValues depends
                // on the users field staying at index 11.
                DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE");
                string value = (string)rootDSE.Properties["defaultNamingContext"][0];
                string exchDomainName = string.Empty;
                if (!string.IsNullOrEmpty(value))
                {
                    string[] parts = value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    exchDomainName = string.Join(".", parts.Cast<string>().Select(str => str.Substring(3)).ToArray());
                }

                Brick_Value objBrick = new Brick_Value();
                if (rbOnlineBackup.Checked)
                {
                    objBrick.sBackupSetName = Constants.EXCH_BRICK_BKPSET;
                }
                else if (rbLocalBackup.Checked)
                {
                    objBrick.sBackupSetName = Constants.EXCH_BRICK_BKPSET + "[Local]";
                }

                objBrick.sServerName = System.Environment.MachineName;
                objBrick.sDomainName = exchDomainName;
                objBrick.sFromDate = dtpFromDate.Value.ToString("MM/dd/yyyy HH:mm:ss");
                objBrick.sToDate = dtpToDate.Value.ToString("MM/dd/yyyy HH:mm:ss");
                objBrick.sSubject = txtMessageSub.Text.Trim();
                objBrick.sAttachment = txtAttachName.Text.Trim();
                objBrick.sSearchingOption = cmbSearchCriteria.SelectedIndex.ToString();
                objBrick.sMessageWise = chkMsgDetails.Checked ? "1" : "0";
                objBrick.sDatawise = chkDatewise.Checked ? "1" : "0";
                objBrick.sSelectAll = chkBackupAllMsg.Checked ? "1" : "0";

                string[] strarray = lvwFolders.CheckedItems.Cast<ListViewItem>().Select(lstItem => lstItem.Text).ToArray();
                objBrick.sFoldersname = string.Format("{0};", string.Join(";", strarray));

                string sOpt = "";
                // Only backup mode fills the users field. This button is shown only from the
                // backup branch of Launch.
                if (IsBackupOp)
                {
                    var tempStr = GetCheckedNodes(tvExchBrick.Nodes);
                    string[] sArray = tempStr.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                    for (int iCount = 0; iCount < sArray.Length; iCount += 1)
                    {
                        if (sArray[iCount].IndexOfAny(new char[] { '\\' }) <= 0)
                        {
                            sOpt = sOpt + sArray[iCount] + "\\" + ";";
                        }
                        else
                        {
                            sOpt = sOpt + sArray[iCount] + ";";
                        }
                    }
                }
                objBrick.sUsersname = sOpt;
                objBrick.lexchversion = (int)ExchVersion;

                string sBackupExchBrick =
                       objBrick.sBackupSetName + "\b" +
                       "\b" + objBrick.sServerName + "\b" +
                       "\b" + objBrick.sDomainName + "\b" +
                       "\b" + objBrick.sSelectAll + "\b" +
                       "\b" + objBrick.sDatawise + "\b" +
                       "\b" + objBrick.sMessageWise + "\b" +
                       "\b" + objBrick.sSearchingOption + "\b" +
                       "\b" + objBrick.sFromDate + "\b" +
                       "\b" + objBrick.sToDate + "\b" +
                       "\b" + objBrick.sSubject + "\b" +
                       "\b" + objBrick.sAttachment + "\b" +
                       "\b" + objBrick.sUsersname + "\b" +
                       "\b" + objBrick.sFoldersname + "\b" +
                       "\b" + objBrick.lexchversion.ToString();

                if (IsBackupOp)
                {
                    string sBkpset = string.Empty;
                    if (rbOnlineBackup.Checked)
                    {
                        sBkpset = Constants.EXCH_BRICK_BKPSET;
                        objUtil.WriteUserProfile(string.Format(@"{0}\{1}\{2}", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), EXCHBRICKINI, ELMERAIDRIVE, "EXCHBRICK_ONLINE", txtExBrickTmpPath.Text.Trim());
                    }
                    else if (rbLocalBackup.Checked)
                    {
                        sBkpset = Constants.EXCH_BRICK_BKPSET + "[Local]";
                        objUtil.WriteUserProfile(string.Format(@"{0}\{1}\{2}", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), EXCHBRICKINI, ELMERAIDRIVE, "EXCHBRICK_LOCAL", txtExBrickTmpPath.Text.Trim());
                    }

                    objUtil.WriteFile(string.Format(@"{0}\{1}\{2}", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), EXCHBRICKBKSET, sBackupExchBrick, Encoding.Default);
                    // The path file is written only if the set registration succeeds, and the
                    // success message appears only if both writes succeed.
                    if (objUtil.WriteBackupSetXML(sBkpset, ApplicationDetails.UserName, BackupSetType.ExchDatabaseMail))
                    {
                        string filename = objUtil.GetBackupsetFilename(sBkpset, ApplicationDetails.UserName, false);
                        if (objUtil.WriteFile(string.Format(@"{0}\{1}\{2}\", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), filename + "_bkpdata.txt", txtExBrickTmpPath.Text.Trim(), Encoding.Unicode))
                        {
                            MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_SAVE_SUCCESS"));
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in btnSaveBkpset_Click. Reason:" + ex.ToString());
            }

        }
        #endregion btnSaveBkpset_Click

        #region btnDeleteBkpset_Click
        ///<summary>
        ///To Delete the backupset without schedule Configuration
        ///</summary>

        private void btnDeleteBkpset_Click(object sender, EventArgs e)
        {
            Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            string strBkpset = string.Empty;
            try
            {
                // The set to delete follows the Local/Online choice.
                if (rbLocalBackup.Checked)
                {
                    strBkpset = Constants.EXCH_BRICK_BKPSET + "[Local]";
                }
                else if (rbOnlineBackup.Checked)
                {
                    strBkpset = Constants.EXCH_BRICK_BKPSET;
                }

                // Asks for confirmation with the set name filled into the message; any answer
                // other than Yes stops here.
                if (MessageBoxForm.Show(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_DELETE"), strBkpset
                            ), string.Empty, MessageBoxFormButtons.YesNo) != DialogResult.Yes)
                    return;

                // After a successful removal, the buttons hide, each top-level node is unchecked,
                // the path is cleared and listeners are told to refresh the schedule list.
                if (objUtil.RemoveBackupSet(strBkpset, BackupSetType.ExchDatabaseMail, ApplicationDetails.UserName))
                {
                    btnDeleteBkpset.Visible = false;
                    btnSaveBkpset.Visible = false;

                    foreach (TreeNode tn in tvExchBrick.Nodes)
                    {
                        tn.Checked = false;
                    }
                    txtExBrickTmpPath.Text = string.Empty;

                    if (RefreshSchedulerScreen != null)
                        RefreshSchedulerScreen();
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in btnDeleteBkpset_Click. Reason : " + ex.ToString());
            }
        }
        #endregion btnDeleteBkpset_Click
        #region SetStoredValues
        private void SetStoredValues()
        {
            Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                string strFileData = string.Empty;

                // Reads the backup record written by btnNext_Click or btnSaveBkpset_Click.
                objUtil.Read_File_ASCII(string.Format(@"{0}\{1}\{2}\", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), EXCHBRICKBKSET, ref strFileData);

                string[] strArray = strFileData.Split(new string[] { "\b\b" }, StringSplitOptions.None);
                if (strArray != null && strArray.Length > 11 && !string.IsNullOrEmpty(strArray[11]))
                {
                    string[] strCheckedNodes = strArray[11].Trim().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var strCheckedPath in strCheckedNodes)
                    {
                        // Nodes[0] throws when the tree is empty, and the catch only traces it.
                        CheckUncheckTree(tvExchBrick.Nodes[0].Nodes, strCheckedPath.Substring(3));
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SetStoredValues. Reason : " + ex.ToString());
            }
        }
        #endregion SetStoredValues

        #region CheckUncheckTree
        private void CheckUncheckTree(TreeNodeCollection nodes, string text)
        {
            try
            {
                // Splits on backslashes and drops empty parts, so a trailing backslash adds no
                // level.
                string[] strValue = text.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (TreeNode node in nodes)
                {
                    // Matches by exact text at this level; when nothing matches, the tree is left
                    // unchanged.
                    if (node.Text.Equals(strValue[0]))
                    {
                        if (strValue.Length > 1)
                        {
                            // Expanding raises AfterExpand, which loads the real children in place
                            // of the empty child before the recursion looks for the next segment.
                            node.Expand();
                            CheckUncheckTree(node.Nodes, text.Substring(text.IndexOf('\\') + 1));
                            break;
                        }
                        // Setting Checked raises AfterCheck, which checks the whole subtree and
                        // updates the parent.
                        node.Checked = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Rethrown so SetStoredValues traces it. A failing entry also stops the entries
                // after it.
                throw;
            }

        }
        #endregion CheckUncheckTree

        #region EventHandlers
        ///<summary>
        ///To show the version info label.
        ///</summary>
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;
        #endregion EventHandlers

        #region Online , Local Backup
        ///<summary>
        ///To change ui label for backup.
        ///</summary>
        private void rbOnlineBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the radio that became checked acts on this event; the event for it becoming
                // unchecked is ignored.
                if (rbOnlineBackup.Checked)
                {
                    BackupTypeValue = BackupType.OnlineBackup;
                    lblTempPath.Text = LocalizationUtility.GetLocalizationString("LBL_BRICK_ONLINE_BKP_PATH");

                    btnBrowse.Enabled = true;
                    // Puts back the stored online path, or clears the field when none is stored.
                    // It also re-enables browsing, which a portable drive may have disabled.
                    if (string.IsNullOrEmpty(strTempBackupLocation))
                    {
                        txtExBrickTmpPath.Text = string.Empty;
                    }
                    else
                    {
                        txtExBrickTmpPath.Text = strTempBackupLocation;
                    }
                    // Tells listeners to hide the version info for online backup; the local
                    // handler tells them to show it.
                    if (VersionInfoVisibleChanged != null)
                        VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch
            {
                //Do nothing
            }
        }

        private void rbLocalOrBothBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RadioButton rbChoice = null;
                // With a null sender, rbChoice stays null and nothing happens.
                if (sender is RadioButton)
                {
                    rbChoice = sender as RadioButton;
                }

                if (rbChoice != null && rbChoice.Checked)
                {
                    // Picks the backup type from the control's Name, since the Local and Both
                    // radios share this handler.
                    if (rbChoice.Name == "rbLocalBackup")
                    {
                        BackupTypeValue = BackupType.LocalBackup;
                    }
                    else if (rbChoice.Name == "rbBothBackup")
                    {
                        BackupTypeValue = BackupType.Both;
                    }

                    this.lblTempPath.Text = LocalizationUtility.GetLocalizationString("LBL_BRICK_LOCAL_BKP_PATH");

                    string portableBKPPath = string.Empty;
                    // A configured portable drive fixes the path to that drive's root and disables
                    // browsing; without one, the current path is kept.
                    util.ReadUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref portableBKPPath);
                    if (portableBKPPath.Length > 0)
                    {
                        portableBKPPath = portableBKPPath[0].ToString();
                        txtExBrickTmpPath.Text = portableBKPPath + @":\";

                        //Disabling the browse button. Portable local path shouldn't be modified.
                        btnBrowse.Enabled = false;
                    }

                    if (VersionInfoVisibleChanged != null)
                        VersionInfoVisibleChanged(this, new VersionInfoArgs(true));
                }
            }
            catch
            {
                //Do nothing
            }
        }
        #endregion Online , Local Backup

        #region pictOnlineBkpHelp_Click
        private void pictOnlineBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // The tooltip is attached on the first click, so hovering shows it only after the
                // icon has been clicked once.
                toolTip1.SetToolTip(this.pictOnlineBkpHelp, ToolTips.GetLocalizationString("MSG_ADV_ONLINE_BKP"));
            }
            catch
            {
                //Do nothing
            }
        }
        #endregion pictOnlineBkpHelp_Click

        #region pictLocalBkpHelp_Click
        private void pictLocalBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                toolTip1.SetToolTip(this.pictLocalBkpHelp, ToolTips.GetLocalizationString("MSG_ADV_LOCAL_BKP"));
            }
            catch
            {
                //Do nothing
            }
        }
        #endregion pictLocalBkpHelp_Click

        #region pnlImportProc_Scroll
        private void pnlImportProc_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                // Repaints the whole panel after a scroll so panelsPaint redraws the border,
                // because scrolling moves the pixels already drawn, border included.
                this.pnlImportProc.Invalidate();
            }
            catch
            {
                //Do nothing
            }
        }
        #endregion pnlImportProc_Scroll
    }
}
