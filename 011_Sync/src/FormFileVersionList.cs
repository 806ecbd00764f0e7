/*
 * Lists the stored versions of one local file in a borderless, draggable dialog and lets the user
 * make a version current or download it. The constructor reads account settings from the sync
 * config file, runs the EVS tool with --version-info, parses its XML output into grid rows and
 * sorts them highest version first through CustomSortCompare. A click in column 3 runs EVS with
 * --make-current, posts a notification and closes the form. A click in column 4 asks for a folder
 * on an STA thread, writes a one-line list file next to the config file and starts a
 * BackgroundWorker that downloads through EVS with a progress form. The config-derived fields set
 * in the constructor are shared by all of these calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Sync.Classes;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Web;
using System.Threading;
using Sync.Properties;

namespace Sync
{
    /// <summary>
    /// Class That contants the implementaions for listing the File versions.
    /// </summary>
    internal partial class FormFileVersionList : Form
    {
        /// <summary>
        /// Win32 message for a mouse press in the non-client area; sent with HT_CAPTION, it makes a
        /// press anywhere act as a press on a title bar, which this borderless form lacks.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        #region declaration
        private string syncUserId;//SyncUserID
        private string encodedPassword;//Encoded password
        private string syncExplorerPath;//SyncExplorer src path from config file
        private string encodedEncryptionKey;//encoded encryption key
        private string evsPort;
        /// <summary>
        /// Full path as passed to the constructor, kept unchanged so each click handler can strip
        /// syncExplorerPath from it on its own.
        /// </summary>
        string strSelectedFilePath = "";
        string strBriveDorUserName = "";
        string syncServer;
        string hostIDForNotification;
        string configPath;
        /// <summary>
        /// Random name, fixed for the form's lifetime, of the list file that tells EVS which
        /// version to download; the file lives in the config file's folder.
        /// </summary>
        string VersionDownloadFileName;
        /// <summary>
        /// Remote path for the version query, e.g. "\Docs\a.txt" becomes "\"//Docs/a.txt", with an
        /// opening quote that the argument string closes.
        /// </summary>
        private string selectedFilePath;
        private string BriveDorUserId;
        /// <summary>
        /// Set only after a successful make-current, for the code that opened the form to read.
        /// </summary>
        public string MakeCurrentStatus { get; set; }
        /// <summary>
        /// True when EVS reported no versions or a missing path; the constructor then returns with
        /// an empty grid.
        /// </summary>
        public bool CheckPathNotFound { get; set; }

        #endregion
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, // handle to destination window

  int Msg, // message

  int wParam, // first message parameter

  int lParam); // second message parameter

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        #region Constructor
        public FormFileVersionList(string BriveDorUserName, string SelectedFilePath, string SyncConfigFullFilePath)
        {
            // Must run first, because the localization below writes into the columns and labels it
            // creates.
            InitializeComponent();

            // localising strings
            try
            {
                // The culture is read per Windows user from the ini file; any failure in this
                // block is only logged, leaving the designer's English texts.
                LocalizationResourceManager.Instance.CurrentCulture = ReadWriteINI.IniReadValue(Environment.UserName + ReadWriteINI.INISection.BriveDor, ReadWriteINI.INIKey.CurrentLanguage, PathEngine.GetBriveDorIniPath());
                lblVersionListHeader.Text = (LocalizationResourceManager.Instance.GetLocalizedString("LBLVERSIONLISTHEADER"));
                Version.HeaderText = (LocalizationResourceManager.Instance.GetLocalizedString("COL_VERSION"));
                FileSize.HeaderText = (LocalizationResourceManager.Instance.GetLocalizedString("COL_SIZE"));
                LastModifiedDate.HeaderText = (LocalizationResourceManager.Instance.GetLocalizedString("COL_DATE_MOD"));
                ColumnRestore.HeaderText = (LocalizationResourceManager.Instance.GetLocalizedString("COL_MAKE_CUR"));
                Download.HeaderText = (LocalizationResourceManager.Instance.GetLocalizedString("COL_DOWNLOAD"));
                ColumnRestore.ToolTipText = (LocalizationResourceManager.Instance.GetLocalizedString("TT_COL_MAKE_CUR"));
                Download.ToolTipText = (Download.HeaderText);
            }
            catch (Exception) { TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Error while localizing strings"); }

            strSelectedFilePath = SelectedFilePath;
            strBriveDorUserName = BriveDorUserName;
            // Gives each config-derived field an empty, non-null start value before the reads
            // below.
            syncUserId = encodedPassword = syncExplorerPath = encodedEncryptionKey = evsPort = syncServer = hostIDForNotification = "";
            VersionDownloadFileName = Path.GetRandomFileName();
            configPath = SyncConfigFullFilePath;
            // ResizeRedraw repaints the whole form on resize, so the painted band and border
            // follow the new size.
            SetStyle(ControlStyles.ResizeRedraw, true);
            Controls.Add(new TransparentPanel());
            BriveDorUserId = BriveDorUserName;
            syncUserId = UserSettingsReaderWriter.GetConfigurationValue(configPath, ConfigurationKey.SUserId).Trim();
            encodedPassword = UserSettingsReaderWriter.GetConfigurationValue(configPath, ConfigurationKey.EncodedPassword).Trim();
            encodedEncryptionKey = UserSettingsReaderWriter.GetConfigurationValue(configPath, ConfigurationKey.EncodedEncryptionKey);
            // A missing key or file falls back to the DEFAULT key value, which is then passed as
            // --pvt-key.
            if (encodedEncryptionKey == ConfigurationValue.NoFileorKey.ToString())
            {
                encodedEncryptionKey = ConfigurationValue.DEFAULT.ToString();
            }
            syncExplorerPath = UserSettingsReaderWriter.GetConfigurationValue(configPath, ConfigurationKey.SyncExplorerPath).Trim();
            syncServer = UserSettingsReaderWriter.GetConfigurationValue(configPath, ConfigurationKey.SyncServerDNS).Trim();

            evsPort = UserSettingsReaderWriter.GetConfigurationValue(configPath, ConfigurationKey.EVSPort);
            // With no port configured, EVS is told to use 443.
            if (string.IsNullOrEmpty(evsPort) || evsPort == ConfigurationKey.NoFileorKey.ToString())
            {
                evsPort = "443";
            }
            if (SelectedFilePath.Contains(syncExplorerPath))
            {
                // A string's index in itself is 0, so this cuts the first syncExplorerPath.Length
                // characters, e.g. "D:\Sync\Docs\a.txt" with root "D:\Sync" becomes "\Docs\a.txt".
                SelectedFilePath = SelectedFilePath.Substring((SelectedFilePath.IndexOf(SelectedFilePath) + syncExplorerPath.Length)).Trim();
            }
            #region customsort
            // Every sort of this grid, whether by code or by header click, goes through
            // CustomSortCompare.
            DataGridView_FileVersion.SortCompare += new DataGridViewSortCompareEventHandler(this.CustomSortCompare);
            #endregion
            // Drops drive colons and turns backslashes into slashes; a path outside the root, e.g.
            // "C:\x\a.txt", becomes "\"/C/x/a.txt".
            selectedFilePath = "\"/" + SelectedFilePath.Replace(":", "").Replace(@"\", "/");
            // The remote target is user@server::ibackup/ followed by the quoted path; the reply is
            // parsed below as XML items.
            string versionargs = "" +
               " --xml-output" +
               " --encode" +
               " --password-file=" + encodedPassword +
               " --port=" + evsPort + " --proxy=" + EVSAPI.MakeProxyString(configPath) +
               " --pvt-key=" + encodedEncryptionKey +
               " --version-info" +
               " " + syncUserId + "@" + syncServer + "::ibackup/" + selectedFilePath + "\"";

            TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Calling evs for version");
            var outputResult = EVSAPI.ExecuteEvsExe(versionargs);
            // Either resource message in the output means there is nothing to list; the warning
            // appears before the form itself is shown.
            if ((outputResult.Contains(Resources.EN_US_NOVERSIONFOUND)) || (outputResult.Contains(Resources.EN_US_PATHNOTFOUND)))
            {
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "EVS dont contain version: " + outputResult);
                FrmMessagebox.Show(LocalizationResourceManager.Instance.GetLocalizedString("NOVERSIONSAVAILABLE"), "BriveDor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                CheckPathNotFound = true;
                return;
            }
            else
            {
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "EVS returns with version");
                // The output can carry a connection notice and several item elements. Removing the
                // notice and wrapping the rest in one root element lets LoadXml, which needs a
                // single root, parse it.
                outputResult = outputResult.Replace(Resources.ConnectionEstablished, "");
                outputResult = "<TempParentNode>\r\n" + outputResult + "\r\n</TempParentNode>";
                XmlDocument Xmldoc = new XmlDocument();
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Loading to xmldoc");
                Xmldoc.LoadXml(outputResult);
                // Each item element, at any depth, becomes one row; an item without ver, size or
                // mod_time makes .Value throw, and the constructor does not catch that.
                XmlNodeList items = Xmldoc.SelectNodes("//item");
                // The path is shown without leading backslashes, e.g. "\Docs\a.txt" shows as
                // "Docs\a.txt".
                lbllVersionDesc.Text = string.Format(LocalizationResourceManager.Instance.GetLocalizedString("LBLVERSIONDESC"), (SelectedFilePath.TrimStart(new char[] { '\\' })));                
                lbllVersionDesc.Visible = true;
                foreach (XmlNode item in items)
                {
                    // Cell order must match the designer's columns: version, formatted size,
                    // modified time as given, the make-current link text and the download arrow
                    // image. Column 3's text is what CellClick checks for emptiness.
                    DataGridView_FileVersion.Rows.Add(item.Attributes["ver"].Value.ToString(), QuotaCalculation.CalculateProperSize(Convert.ToDouble(item.Attributes["size"].Value), 1), item.Attributes["mod_time"].Value.ToString(), LocalizationResourceManager.Instance.GetLocalizedString("MAKECURRENT"), Resources.arrow_large_down);
                }
                Xmldoc = null;
                // With no rows the grid is disabled, so no click reaches CellClick.
                if (DataGridView_FileVersion.RowCount == 0)
                {
                    DataGridView_FileVersion.Enabled = false;
                }
                // Version is switched to Programmatic only around the Sort call and restored to
                // Automatic afterwards, so users can still sort by its header.
                DataGridView_FileVersion.Columns[0].SortMode = DataGridViewColumnSortMode.Programmatic;
                // Descending through CustomSortCompare puts the highest number first, e.g. 10, 9,
                // 2 rather than the text order 9, 2, 10.
                DataGridView_FileVersion.Sort(DataGridView_FileVersion.Columns["Version"], System.ComponentModel.ListSortDirection.Descending);
                DataGridView_FileVersion.Columns[0].SortMode = DataGridViewColumnSortMode.Automatic;
            }
        }
        #endregion Constructor
        #region selectioncolor
        /// <summary>
        /// When both cells parse as int they compare as numbers, e.g. "9" before "10" ascending.
        /// Anything else, such as size text, dates or a pair like "10" and "n/a", compares as
        /// current-culture strings.
        /// </summary>
        private void CustomSortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            int cell1int;
            int cell2int;
            if (int.TryParse(Convert.ToString(e.CellValue1), out cell1int) && int.TryParse(Convert.ToString(e.CellValue2), out cell2int))
            {
                e.SortResult = cell1int.CompareTo(cell2int);
            }
            else
            {
                e.SortResult = string.Compare(Convert.ToString(e.CellValue1), Convert.ToString(e.CellValue2), StringComparison.CurrentCulture);
            }
            // Without Handled the grid ignores SortResult and uses its own comparison.
            e.Handled = true;
        }
        #endregion selectioncolor

        private void DataGridView_FileVersion_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index is a header click, which only sorts.
            if (e.RowIndex < 0)
            {
                return;
            }
            // Mono raises CellClick before the clicked row is selected, so the row is taken from the event.
            DataGridViewRow clickedRow = DataGridView_FileVersion.Rows[e.RowIndex];
            //if makeversion is clicked call evs.exe with make version
            if (e.ColumnIndex == 3)
            {
                // An empty link text in column 3 makes the click do nothing.
                if (clickedRow.Cells[3].Value.ToString() != "")
                //if not empty
                {
                    // The wait cursor covers the blocking EVS call and is reset after it.
                    Cursor = Cursors.WaitCursor;
                    UseWaitCursor = true;
                    string strFilePath = null;
                    // Load hides column 3 for paths outside syncExplorerPath. Otherwise
                    // strFilePath stays null and the remote path becomes an empty quoted string.
                    // Replace removes every occurrence of the root, e.g. "D:\Sync\Docs\a.txt"
                    // becomes "/Docs/a.txt".
                    if (strSelectedFilePath.Contains(syncExplorerPath))
                    {
                        strFilePath = strSelectedFilePath.Replace(syncExplorerPath, "");
                        strFilePath = strFilePath.Replace(@"\", "/");
                    }
                    // Takes the version number from column 0 of the clicked row; unlike the
                    // version query, it passes no --proxy.
                    string strEvsArguments = "" +
                    " --xml-output" +
                    " --encode" +
                    " --make-current=" + clickedRow.Cells[0].Value.ToString() +
                    " --password-file=" + encodedPassword +
                    " --pvt-key=" + encodedEncryptionKey +
                    " --port=" + evsPort +
                    " " + syncUserId + "@" + syncServer + "::ibackup/\"" + strFilePath + "\"";

                    TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Calling EVS for making version");
                    string outputResult = EVSAPI.ExecuteEvsExe(strEvsArguments);
                    TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "DataGridView_FileVersion_CellClick,strOutputResult: \n" + outputResult);
                    // Success is judged only by the connection notice appearing in the output,
                    // compared in upper case.
                    if (outputResult.ToUpper().Contains("CONNECTION ESTABLISHED"))
                    {
                        Cursor = Cursors.Default;
                        UseWaitCursor = false;
                        Hide();
                        MakeCurrentStatus = "Made version " + clickedRow.Cells[0].Value.ToString() + " as current version for the file " + strFilePath;
                        // JSON built by concatenation; PATH joins the full local path and the
                        // version with a colon, e.g. "D:\Sync\Docs\a.txt:3".
                        string msgContent = "{\"UID\":\"" + hostIDForNotification + "fvc\",\"TOPIC\":\"" + syncUserId + "\",\"ID\":\"1013\",\"PATH\":\"" + strSelectedFilePath + ":" + clickedRow.Cells[0].Value.ToString() + "\"}";
                        ScriptHandler notification = new ScriptHandler();
                        notification.ScriptPostForSetVersionPNS(msgContent, configPath);
                    }
                    Cursor = Cursors.Default;
                    UseWaitCursor = false;
                    // The form closes after the call, whether or not it succeeded.
                    this.Close();
                }
            }
            else if (e.ColumnIndex == 4)
            {
                // TopMost is dropped so the folder dialog opened from another thread can appear
                // over this form; it is restored afterwards.
                TopMost = false;
                // True means the download was started, not finished; the form closes while the
                // worker carries on.
                if (FileVersionDownload(strSelectedFilePath, clickedRow.Cells[0].Value.ToString()))
                {
                    this.Close();
                }
                TopMost = true;
            }
        }

        #region filedownload
        /// <summary>
        /// Shows a folder chooser on a new STA thread, which Windows Forms dialogs need, and blocks
        /// the caller until that thread ends. Returns true only when a folder was chosen and the
        /// background download was started.
        /// </summary>
        public bool FileVersionDownload(string strFilePath, string Version)
        {
            // Written by the thread's lambda and read only after the wait loop sees the thread
            // end.
            bool flag = false;
            Thread folderBrowserThread = new Thread(new ParameterizedThreadStart((Object obj) =>
            {
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Calling FolderBrowser for version download");
                UserControls.LocalFolderBrowseDialog objFolderBrowser = new UserControls.LocalFolderBrowseDialog();
                if ((objFolderBrowser.ShowDialog() != DialogResult.Cancel))
                {
                    string selectedFolderPath = objFolderBrowser.SelectedFolder;
                    if (objFolderBrowser.SelectedFolder.Length > 0)
                    {
                        // Ensures a trailing separator, e.g. "E:\Out" becomes "E:/Out/" after the
                        // slash swap below.
                        if (!(selectedFolderPath.EndsWith(@"\")))
                        {
                            selectedFolderPath += @"\";
                        }
                        selectedFolderPath = selectedFolderPath.Replace(@"\", "/");      //forward slash for EVS command
                        // When syncExplorerPath equals NoFileorKey, nothing is downloaded and flag
                        // stays false.
                        if (syncExplorerPath != ConfigurationKey.NoFileorKey.ToString())
                        {
                            // Same path that DownloadFileToLocalSystem passes as --files-from: the
                            // config folder plus the random name, e.g. "D:\cfg\" plus
                            // "k3x9q2ab.p1z".
                            string textFileLocation = configPath.Replace(PathEngine.PathEngineValues.SyncConfigFileName, "") + VersionDownloadFileName;
                            // A leftover list file from an earlier download is removed before a
                            // fresh one is written.
                            if (File.Exists(textFileLocation))
                            {
                                File.Delete(textFileLocation);
                            }
                            if (strFilePath.Contains(syncExplorerPath))
                            {
                                strFilePath = strFilePath.Replace(syncExplorerPath, "").Replace(@"\", "/").Trim();
                            }
                            //writing the file for download
                            using (FileStream FS = new FileStream(textFileLocation, FileMode.Create))
                            {
                                // One line: path, then "_IBVER00", then the version, e.g.
                                // "/Docs/a.txt_IBVER003". GetBytes writes no byte-order mark, even
                                // though UTF8Encoding(true) is used.
                                byte[] txtContentForFile = new UTF8Encoding(true).GetBytes(strFilePath + "_IBVER00" + Version);
                                FS.Write(txtContentForFile, 0, txtContentForFile.Length);
                                FS.Close();
                            }
                            var newWorker = new BackgroundWorker();
                            newWorker.DoWork += new DoWorkEventHandler(newThreadForDownloadingfile);
                            // The order must match DownloadFileToLocalSystem's parameters; the
                            // last one is only a label, e.g. "/Docs/a.txt" shows as "Docsa.txt".
                            string[] arguments = new string[] {syncUserId,encodedPassword ,selectedFolderPath , strFilePath.Replace(@"/", "")};
                            newWorker.RunWorkerAsync(arguments);
                            flag = true;
                            // Returning ends the thread, which stops the wait loop below.
                            return;
                        }
                        else
                        {
                            flag = false;                            
                        }
                    }
                }
                
            }));
            folderBrowserThread.SetApartmentState(ApartmentState.STA);
            folderBrowserThread.Start();
            // Polls every 100 ms, so the calling thread, here the UI thread, stays blocked while
            // the dialog is open.
            while (folderBrowserThread.IsAlive)
            {
                Thread.Sleep(100);
            }
            return flag;
        }

        /// <summary>
        /// Unpacks the four-string array built in FileVersionDownload.
        /// </summary>
        private void newThreadForDownloadingfile(object sender, DoWorkEventArgs e)
        {
            var arguments = e.Argument as string[];
            DownloadFileToLocalSystem(arguments[0],arguments[1],arguments[2],arguments[3]);
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread: it shows a progress form, runs the EVS download,
        /// closes the progress form and deletes the list file. Any exception is only logged, and
        /// the list file is then left in place.
        /// </summary>
        private void DownloadFileToLocalSystem(string SyncUserId, string SyncPassword, string strRestoreDestination, string FileName)
        {
            try
            {
                // --files-from points at the list file; the destination is the chosen folder with
                // colons removed, e.g. "E:/Out/" becomes "/E/Out/".
                string strEvsArguments = "" +
                " --xml-output" +
                " --no-relative" +
                " --encode" +
                " --password-file=" + SyncPassword.Trim() +
                " --proxy=" + EVSAPI.MakeProxyString(configPath) +
                " --port=" + evsPort +
                " --pvt-key=" + encodedEncryptionKey +
                " --files-from=\"" + configPath.Replace(PathEngine.PathEngineValues.SyncConfigFileName, VersionDownloadFileName) + "\" " +
                SyncUserId.Trim() + "@" + syncServer + "::ibackup/" +
                " \"/" + strRestoreDestination.Replace(":", "").Replace(@"\", "/") + "\"";
                FormProgressforVersion formProgress = new FormProgressforVersion();
                formProgress.LabelDestinationPath = strRestoreDestination.Replace(":", "").Replace(@"\", "/");
                formProgress.LabelFileName = FileName;
                EVSAPI evsCommands = new EVSAPI(formProgress);
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Version download started in DownloadFileToLocalSystem");
                formProgress.Show();
                formProgress.WindowState = FormWindowState.Normal;
                formProgress.Activate();                
                // Blocks this worker thread until EVS returns; the progress form handed to EVSAPI
                // is closed only afterwards.
                evsCommands.ExecuteEvsExeForVersion(SyncUserId,SyncPassword,strEvsArguments);
                formProgress.Close();
                if (File.Exists(configPath.Replace(PathEngine.PathEngineValues.SyncConfigFileName, VersionDownloadFileName)))
                {
                    File.Delete(configPath.Replace(PathEngine.PathEngineValues.SyncConfigFileName, VersionDownloadFileName));
                }
            }
            catch (Exception Ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception in DownloadFileToLocalSystem: " + Ex.Message + Environment.NewLine + Ex.StackTrace);
            }
        }
        #endregion filedownload

        #region Paintbg
        /// <summary>
        /// Paints the near-white background over the whole client and a 4-pixel light blue band at
        /// y 70, between the description label and the grid at y 87. Drawing errors are ignored.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            try
            {
                Rectangle topRect = new Rectangle(0, 0, ClientSize.Width, this.Height);
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(251, 253, 254)), topRect);
                topRect = new Rectangle(0, 70, ClientSize.Width, 4);
                e.Graphics.FillRectangle(new SolidBrush(Color.LightBlue), topRect);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Draws a one-pixel gray frame because the form has no system border.
        /// </summary>
        private void FrmFileVersionList_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Rectangle rect = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
                Color grayBorder = System.Drawing.ColorTranslator.FromHtml("#909090");
                ControlPaint.DrawBorder(e.Graphics, rect, grayBorder, ButtonBorderStyle.Solid);
            }
            catch (System.Exception) { }
        }
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn(
        int nLeftRect,     // x-coordinate of upper-left corner
        int nTopRect,      // y-coordinate of upper-left corner
        int nRightRect,    // x-coordinate of lower-right corner
        int nBottomRect,   // y-coordinate of lower-right corner
        int nWidthEllipse, // height of ellipse
        int nHeightEllipse // width of ellipse
      );

        [DllImport("gdi32.dll", EntryPoint = "CreateRectRgn")]
        public static extern IntPtr CreateRectRgn
        (
         int nLeftRect,     // x-coord of upper-left corner
         int nTopRect,      // y-coord of upper-left corner
         int nRightRect,    // x-coord of lower-right corner
         int nBottomRect    // y-coord of lower-right corner
        );

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "CombineRgn")]
        private static extern int CombineRgn(IntPtr hrgnDest, IntPtr hrgnSrc1, IntPtr hrgnSrc2, int fnCombineMode);

        [DllImport("user32.dll", EntryPoint = "SetWindowRgn")]
        private static extern ushort SetWindowRgn(IntPtr hWnd, IntPtr hRgn, bool bRedraw);
        #endregion paintbg

        #region formopenactions
        /// <summary>
        /// Releasing capture and sending a caption hit lets Windows move the borderless form while
        /// the user drags. The handler is wired to the form and both labels.
        /// </summary>
        private void frmFileVersionList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        private void frmFileVersionList_Resize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Any mouse move over the form's own surface shows the close box's second image;
        /// MouseLeave on the box restores the first.
        /// </summary>
        private void frmFileVersionList_MouseMove(object sender, MouseEventArgs e)
        {
            this.pbClose.Image = Resources.ide_ico_close2;
        }

        private void pbClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// The make-current command builds its remote path only from paths under the root, so that
        /// column is hidden for other files.
        /// </summary>
        private void FormFileVersionList_Load(object sender, EventArgs e)
        {
            if ((!strSelectedFilePath.Contains(syncExplorerPath)))
            {
                DataGridView_FileVersion.Columns[3].Visible = false;
            }

            // A DpiX above 96, that is above 100 percent scaling, triggers the font replacement.
            int dpiVal = 0;
            using (Graphics graphics = this.CreateGraphics())
            { dpiVal = (int)graphics.DpiX; }
            if (dpiVal > 96)
            {
                List<Control> list = new List<Control>();
                ChangeFontForAllControls(this, list);
            }
        }

        /// <summary>
        /// Recursively sets every child control to Arial 12 points, falling back to Times New Roman
        /// 7 if creating the font throws. The header's bold font is set again at each level of
        /// recursion, so it ends up with that font.
        /// </summary>
        private void ChangeFontForAllControls(Control c, List<Control> list)
        {
            foreach (Control ctrl in c.Controls)
            {
                try
                {
                    ctrl.Font = new Font("Arial", 12, FontStyle.Regular);
                }
                catch
                {
                    ctrl.Font = new Font("Times New Roman", 7, FontStyle.Regular);
                }
                if (ctrl.Controls.Count > 0)
                {
                    ChangeFontForAllControls(ctrl, list);
                }
            }

            try
            {
                lblVersionListHeader.Font = new Font("Arial", 10, FontStyle.Bold);
            }
            catch
            {
                lblVersionListHeader.Font = new Font("Times New Roman", 10, FontStyle.Bold);
            }
        }

        private void pbClose_MouseDown(object sender, MouseEventArgs e)
        {
            this.pbClose.Image = Resources.ide_ico_close3;
        }

        private void pbClose_MouseLeave(object sender, EventArgs e)
        {
            this.pbClose.Image = Resources.ide_ico_close1;
        }

        private void pbClose_MouseHover(object sender, EventArgs e)
        {
            this.pbClose.Image = Resources.ide_ico_close2;
        }

        /// <summary>
        /// Switching TopMost on and then off raises the window above others once without keeping it
        /// on top.
        /// </summary>
        private void FormFileVersionList_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            TopMost = false;
        }
        #endregion
    }
}
