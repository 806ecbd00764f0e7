/*
 * Shows a borderless feedback form that collects the account name, e-mail, contact number,
 * optional ticket number and a message, then posts a diagnostic report from a background worker.
 * SendErrorReport_Load reads the account name into strUserName, and the per-user profile and log
 * paths used later are built from it, so sending must follow Load. On Send, ValidateLogMail checks
 * the fields, btnSend_Click packs four strings for bgSendErrorReport, and DoWork prefixes a system
 * summary from GetSystemSettings, appends any log and trace files it finds plus regional details
 * from GetSystemRegionalInfo, and hands the text to SendReport. RunWorkerCompleted then re-enables
 * Send and either shows a failure message or hides the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Web;
using IDComponent;
using IDComponent.Connect;
using IDComponent.AppResource;
using IDComponent.Utility;
using System.IO;
using UserControls.Utility;
using System.Diagnostics;

namespace BackupTray
{
    /// <summary>
    /// The form has no border or title bar, so dragging is handled in SendErrorReport_MouseDown,
    /// closing in pic_Close_Click, and the frame is painted in OnPaintBackground.
    /// </summary>
    public class SendErrorReport : System.Windows.Forms.Form
    {
        #region Declarations

        #region Dll imports

        /// <summary>
        /// Used with ReleaseCapture in SendErrorReport_MouseDown to send this window a caption
        /// click, which lets Windows move the borderless form.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Drops the mouse capture taken on mouse down, so the synthetic caption message can start
        /// a system move.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Queried in GetSystemRegionalInfo for the CodePage section of the report.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetSystemDefaultLangID")]
        private static extern System.UInt16 GetSystemDefaultLangID();

        /// <summary>
        /// Queried in GetSystemRegionalInfo for the Regional section of the report.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetUserDefaultLCID")]
        private static extern System.UInt16 GetUserDefaultLCID();

        /// <summary>
        /// Writes the requested locale string into lpLCData and returns the number of characters
        /// written including the terminating null, or 0 on failure; GetSystemRegionalInfo relies on
        /// both.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetLocaleInfo")]
        private static extern int GetLocaleInfo(uint Locale, uint LCType, [Out] StringBuilder lpLCData, int cchData);

        #endregion

        #region Constants

        /// <summary>
        /// Of these locale constants, GetSystemRegionalInfo uses LOCALE_SDECIMAL, LOCALE_STHOUSAND,
        /// LOCALE_SCOUNTRY, LOCALE_SABBREVCTRYNAME, LOCALE_SLANGUAGE, LOCALE_STIMEFORMAT and
        /// LOCALE_SSHORTDATE, plus the literal 1, whose value equals LOCALE_ILANGUAGE.
        /// </summary>
        private const uint LOCALE_SYSTEM_DEFAULT = 0x0400;
        private const uint LOCALE_SDECIMAL = 14;
        public const int LOCALE_ILANGUAGE = 0x00000001;

        public const int LOCALE_SLANGUAGE = 0x00000002;
        public const int LOCALE_SENGLANGUAGE = 0x00001001;
        public const int LOCALE_SABBREVLANGNAME = 0x00000003;
        public const int LOCALE_SNATIVELANGNAME = 0x00000004;
        public const int LOCALE_STHOUSAND = 0x0000000F;
        public const int LOCALE_SDATE = 0x0000001D;
        public const int LOCALE_STIME = 0x0000001E;
        public const int LOCALE_SSHORTDATE = 0x0000001F;
        public const int LOCALE_SLONGDATE = 0x00000020;
        public const int LOCALE_STIMEFORMAT = 0x00001003;

        public const int LOCALE_ICOUNTRY = 0x00000005;
        public const int LOCALE_SCOUNTRY = 0x00000006;
        public const int LOCALE_SENGCOUNTRY = 0x00001002;
        public const int LOCALE_SABBREVCTRYNAME = 0x00000007;
        public const int LOCALE_SNATIVECTRYNAME = 0x00000008;
        public const int LOCALE_IGEOID = 0x0000005b;

        /// <summary>
        /// Message and hit-test code sent together so a click on the form's surface acts like a
        /// click on a title bar.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        #endregion

        #region Variables
        /// <summary>
        /// Application id parsed from the Id resource; DoWork includes the schedule data file only
        /// when it is 1 or 4.
        /// </summary>
        private int IDRIVEAPPLICATION;
        /// <summary>
        /// Local data root for most profile and log paths; the constructor falls back to the
        /// executable's folder with a trailing backslash when the lookup gives nothing.
        /// </summary>
        private string LOCALPATH = string.Empty;
        /// <summary>
        /// Second root from the same lookup with the same fallback; among the log reads in DoWork,
        /// only the last two trace files come from it.
        /// </summary>
        private string FILEPATHNAME = string.Empty;
        /// <summary>
        /// Product label that prefixes the report subject in btnSend_Click.
        /// </summary>
        private string strPortable = string.Empty;
        private string strPortablePath = string.Empty;
        private string IBCOMMON = string.Empty;
        private string IBWINSERVERINI = string.Empty;
        private string IBWINIDRIVEINI = string.Empty;
        private string ELMERAIDRIVE = string.Empty;
        private string SCHDATAFILE = string.Empty;
        /// <summary>
        /// Account name read from the shared profile in SendErrorReport_Load; it stays empty until
        /// then, and the per-user folder paths join it between IBCOMMON and the file name.
        /// </summary>
        private string strUserName = string.Empty;
        private BackgroundWorker bgSendErrorReport;
        private Util objUtil;
        /// <summary>
        /// Caller tag from the constructor; SendErrorReport_Load centres the form when it equals
        /// FromMain, ignoring case and surrounding spaces, otherwise places it near the
        /// bottom-right corner.
        /// </summary>
        private string g_strFrmTrayOrMain = null;
        private System.Resources.ResourceManager resourceManager = BackupTray.Properties.Resources.ResourceManager;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblErrorMessage;
        private System.Windows.Forms.Label lblMessage_ser;
        private System.Windows.Forms.Label lblTicketNo;
        private System.Windows.Forms.Label lblContactNo;
        private System.Windows.Forms.TextBox textBox_EmailId;
        private System.Windows.Forms.Label lblEmailId;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.PictureBox pic_Close;
        private System.Windows.Forms.TextBox textBox_Message;
        private System.Windows.Forms.TextBox textBox_TicketNo;
        private System.Windows.Forms.TextBox textBox_ContactNo;
        private System.Windows.Forms.TextBox textBox_UserName;
        private System.Windows.Forms.Label lblMessageTitle;
        private System.Windows.Forms.ToolTip toolTips;
        private System.Windows.Forms.ContextMenuStrip Menu_Empty;
        private System.Windows.Forms.PictureBox pictHelp;
        private UserControls.CustomButton btnSend;
        #endregion
        #endregion

        /// <summary>
        /// Loads resource strings and paths, makes sure the data folder exists, wires the
        /// background worker, then applies localisation. Any exception is swallowed by the empty
        /// catch, so a failure partway, such as a non-numeric Id resource making short.Parse throw,
        /// leaves the fields after that point at their defaults.
        /// </summary>
        public SendErrorReport(string strFrmTrayOrMain)
        {
            try
            {
                InitializeComponent();

                Icon = BackupTray.Properties.Resources.form_icon;
                this.DoubleBuffered = true;

                IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
                IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
                IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
                IDRIVEAPPLICATION = short.Parse(ResourceDictionary.Resources.GetResource("Id"));
                SCHDATAFILE = ResourceDictionary.Resources.GetResource("schDataFile");

                // Spaces are stripped and case folded before comparing, so names differing from
                // the fixed one only in spacing or case use the product name itself as the subject
                // label; any other product uses the StrPortable resource.
                if (Util.ProductName.Trim().Replace(" ", "").ToLower().Equals("evnoniabackup"))
                {
                    strPortable = Util.ProductName;
                }
                else
                {
                    strPortable = ResourceDictionary.Resources.GetResource("StrPortable");
                }

                strPortablePath = ResourceDictionary.Resources.GetResource("StrPortablePath");

                // Both paths are reset to empty and then filled by reference, so the checks below
                // can detect a value the lookup did not supply.
                LOCALPATH = FILEPATHNAME = string.Empty;
                FileReadWrite objFileReadWrite = new FileReadWrite();
                objFileReadWrite.GetLocalandAppDataPath(ref LOCALPATH, ref FILEPATHNAME);

                if (string.IsNullOrEmpty(LOCALPATH))
                {
                    LOCALPATH = Path.GetDirectoryName(Application.ExecutablePath) + "\\";
                }
                if (string.IsNullOrEmpty(FILEPATHNAME))
                {
                    FILEPATHNAME = Path.GetDirectoryName(Application.ExecutablePath) + "\\";
                }

                objUtil = new Util(LOCALPATH, FILEPATHNAME);
                g_strFrmTrayOrMain = strFrmTrayOrMain;

                // Creates the common data folder before any profile read or write targets it.
                if (!Directory.Exists(LOCALPATH + IBCOMMON + "\\"))
                {
                    Directory.CreateDirectory(LOCALPATH + IBCOMMON + "\\");
                }

                // Report building and posting run off the UI thread in bgSendErrorReport_DoWork;
                // the completion handler runs back on the UI thread.
                bgSendErrorReport = new BackgroundWorker();
                bgSendErrorReport.DoWork +=
                    new DoWorkEventHandler(bgSendErrorReport_DoWork);
                bgSendErrorReport.RunWorkerCompleted +=
                    new RunWorkerCompletedEventHandler(
                    bgSendErrorReport_RunWorkerCompleted);

                RerenderWindow();
            }
            catch (Exception)
            {
            }
        }
        #region additional methods

        /// <summary>
        /// Re renders the Window as per the current localization.
        /// </summary>
        public void RerenderWindow()
        {
            toolTips.SetToolTip(pictHelp, ToolTips.GetLocalizationString("MSG_ONLINE_HELP"));
            // Hiding the status label clears any validation or sending message left from an
            // earlier use of the form.
            lblErrorMessage.Hide();
            LocalizationUtility.RenderControls(this);
        }

        /// <summary>
        /// Builds a closed path from four corner arcs, fills it with FillColor, then strokes it
        /// with DrawPen so the border sits on top. Bounds first shrink by the pen width, rounded
        /// up, on every side: with a 1-pixel pen (-1, -1, W+1, H+1) becomes (0, 0, W-1, H-1).
        /// CornerRadius is passed as each arc's width and height, so it acts as a diameter; 1 gives
        /// near-square corners. The caller's pen gets round caps as a side effect.
        /// </summary>
        private void DrawRoundedRectangle(System.Drawing.Graphics gfx, Rectangle Bounds,
                                        int CornerRadius, Pen DrawPen, Color FillColor)
        {
            try
            {
                int Width = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = Rectangle.Inflate(Bounds, -Width, -Width);
                DrawPen.EndCap = DrawPen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
                System.Drawing.Drawing2D.GraphicsPath gfxPath = new System.Drawing.Drawing2D.GraphicsPath();
                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius,
                               Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius,
                               Bounds.Y + Bounds.Height - CornerRadius,
                               CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius,
                               CornerRadius, CornerRadius, 90, 90);
                gfxPath.CloseAllFigures();
                gfx.FillPath(new SolidBrush(FillColor), gfxPath);
                gfx.DrawPath(DrawPen, gfxPath);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.DrawRoundedRectangle: " +
                                            ex.Message);
            }
        }

        /// <summary>
        /// Paints a vertical light-to-blue gradient over the client area, then an outline one pixel
        /// beyond the form edges and a filled band under the title. The size check skips the
        /// gradient for an empty client area, since LinearGradientBrush throws on a zero-size
        /// rectangle.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            try
            {
                Rectangle rect = new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height);

                if (rect.Width > 0 && rect.Height > 0)
                {
                    System.Drawing.Drawing2D.LinearGradientBrush brush =
                        new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.FromArgb(255, 251, 253, 254),
                                                                                 Color.FromArgb(255, 210, 226, 238),
                                                                                 System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    e.Graphics.FillRectangle(brush, rect);
                }

                //Panel Rectangle
                Graphics gfx = e.Graphics;
                Rectangle Bounds = new Rectangle(-1, -1, this.Width + 1, this.Height + 1);
                Pen DrawPen = new Pen(Color.FromArgb(120, 150, 166));
                Graphics GRAPH = this.CreateGraphics();
                DrawRoundedRectangle(gfx, Bounds, 1, DrawPen, Color.Transparent);

                //Title Label Rectangle
                Bounds = new Rectangle(-1, 60, this.Width + 1, 6);
                DrawPen = new Pen(Color.FromArgb(146, 192, 222));
                // The band bounds (-1, 60, W+1, 6) shrink to (0, 61, W-1, 4) inside
                // DrawRoundedRectangle, and fill and pen share one colour so it shows as a solid
                // strip.
                DrawRoundedRectangle(gfx, Bounds, 1, DrawPen, Color.FromArgb(146, 192, 222));

                DrawPen.Dispose();
                GRAPH.Dispose();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.OnPaintBackground: " +
                                            ex.Message);
            }

        }
        /// <summary>
        /// Lets the user drag the form from any point not covered by a child control: releasing
        /// capture and sending a non-client left-button-down on the caption hands the move to
        /// Windows.
        /// </summary>
        private void SendErrorReport_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.SendErrorReport_MouseDown: " +
                                           ex.Message);
            }
        }

        private void textBox_ContactNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {          //only digits, control keys and phone number symbols are allowed
                // Setting Handled to true drops the character. Control characters still pass so
                // Backspace keeps working; for example '5', '+' and Backspace go through while 'a'
                // is dropped.
                e.Handled = !Char.IsDigit(e.KeyChar)
                            && !Char.IsControl(e.KeyChar)
                            && e.KeyChar != '('
                            && e.KeyChar != ')'
                            && e.KeyChar != '-'
                            && e.KeyChar != '+'
                            && e.KeyChar != '/'
                            && e.KeyChar != '\\';
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.textBox_ContactNo_KeyPress: " +
                                           ex.Message);
            }
        }

        private bool ValidateMailId(string strMailId)
        {
            int mChr = 0;
            string temtStr = string.Empty;

            try
            {
                mChr = strMailId.IndexOf('@');

                if (mChr <= 0)
                {
                    return false;
                }
                if ((mChr + 1) == strMailId.Length)
                {
                    return false;
                }
                temtStr = strMailId.Substring((mChr + 1), 1);
                if (temtStr == ".")
                {
                    return false;
                }
                temtStr = strMailId.Substring(mChr + 1);
                if (!temtStr.Contains("."))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.ValidateMailId: " +
                                            ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Checks in order that the e-mail is present, that it has a valid shape, and that the
        /// message is present, stopping at the first failure to show its localised text in
        /// lblErrorMessage and focus that box. Contact and ticket numbers are optional.
        /// </summary>
        private bool ValidateLogMail()
        {
            try
            {
                if (string.IsNullOrEmpty(textBox_EmailId.Text.Trim()))
                {
                    lblErrorMessage.Text = LocalizationUtility.GetLocalizationString("MSG_ENTER_EMAIL");
                    lblErrorMessage.Visible = true;
                    this.textBox_EmailId.Focus();
                    return false;
                }
                else if (!ValidateMailId(this.textBox_EmailId.Text.Trim()))
                {
                    lblErrorMessage.Text = LocalizationUtility.GetLocalizationString("MSG_VALID_EMAIL");
                    lblErrorMessage.Visible = true;
                    this.textBox_EmailId.Focus();
                    return false;
                }
                else if (string.IsNullOrEmpty(textBox_Message.Text.Trim()))
                {
                    lblErrorMessage.Text = LocalizationUtility.GetLocalizationString("MSG_ENTER_FEED_BACK");
                    lblErrorMessage.Visible = true;
                    this.textBox_Message.Focus();
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.ValidateLogMail: " +
                                            ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sends recipient, subject, content and sender as URL-encoded form fields EMAIL, SUBJECT,
        /// CONTENT and user_email through HttpConnect.ExecutePost to the endpoint below. The result
        /// is ExecutePost's own bool, and any exception is logged and returned as false.
        /// </summary>
        private bool SendReport(
            string strToEmailId, string strFromEmailId,
            string strSubject, string strContent
            )
        {
            string strPostData = string.Empty;
            string strRecvData = string.Empty;

            try
            {

                // Semicolon-separated recipient lists become comma-separated before encoding, so
                // a;b is sent as a,b.
                strToEmailId = strToEmailId.Replace(";", ",");
                strPostData =
                    "EMAIL=" +
                    HttpUtility.UrlEncode(strToEmailId);

                strPostData = strPostData + "&SUBJECT=" + HttpUtility.UrlEncode(strSubject);
                strPostData = strPostData + "&CONTENT=" + HttpUtility.UrlEncode(strContent);
                strPostData = strPostData +
                    "&user_email=" +
                    HttpUtility.UrlEncode(strFromEmailId);

                HttpConnect objHttpConnect = new HttpConnect(LOCALPATH, LOCALPATH);
                if (objHttpConnect.ExecutePost("webdav.backupservice.example",
                                                "/cgi-bin/Notify_unicode?",
                                                strPostData,
                                                false,
                                                "POST",
                                                out strRecvData)
                    )
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.SendEmail: " +
                                            ex.Message);
                return false;
            }
        }

        private void bgSendErrorReport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {

                // This runs on the UI thread whether or not the post succeeded. After a successful
                // post the form is hidden rather than closed, so the instance and its field values remain.
                this.Cursor = Cursors.Default;
                btnSend.Enabled = true;

                // A missing or non-bool result covers DoWork's catch path, which logs the
                // exception without setting e.Result, so any failure while building or posting the
                // report lands here.
                if (e.Error != null || !(e.Result is bool) || !(bool)e.Result)
                {
                    lblErrorMessage.Text = "Unable to send the report. Please try again.";
                    lblErrorMessage.Visible = true;
                    return;
                }

                this.Hide();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.bgSendErrorReport_RunWorkerCompleted: " +
                                             ex.Message.ToString());
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs on the worker thread and expects e.Argument to be the four-element array from
        /// btnSend_Click. The report is one string: the GetSystemSettings template with e-mail and
        /// contact number filled in, then the message, then a dashed header and the contents of
        /// each log file that exists, the sync flag, regional details and the release date. The
        /// outcome of SendReport becomes e.Result.
        /// </summary>
        private void bgSendErrorReport_DoWork(object sender, DoWorkEventArgs e)
        {
            string strLogMail = string.Empty;
            string strSyetemRegionalInfo = string.Empty;
            string strToEmailID = string.Empty;
            string strUsrFeedBackSubject = string.Empty;
            string strUsrFeedBackEmailId = string.Empty;
            string strUsrFeedBackContactNo = string.Empty;
            string strSessionFile = string.Empty;

            try
            {
                string[] strValues = (string[])e.Argument;
                // objUtil is recreated if absent, so the reads below have a helper even when the
                // constructor stopped before creating it.
                if (objUtil == null)
                {
                    objUtil = new Util(LOCALPATH, FILEPATHNAME);
                }

                strUsrFeedBackEmailId = strValues[0];
                strUsrFeedBackContactNo = strValues[1];
                strUsrFeedBackSubject = strValues[2];
                strLogMail = strValues[3];

                // The template's {0} takes the e-mail and {1} the contact number; if
                // GetSystemSettings fails it returns empty, and the report then starts with just a
                // newline and the message.
                strLogMail = string.Format(GetSystemSettings(), strUsrFeedBackEmailId, strUsrFeedBackContactNo) + '\n' + strLogMail;

                // The session file path comes from the shared profile rather than the per-user
                // one, and that log is included only if the file exists.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI,
                                        ELMERAIDRIVE, "SessionFile", ref strSessionFile);
                if (File.Exists(strSessionFile))
                {
                    strLogMail += string.Format("\n\n----------{0}LogFile----------------", Util.ProductName);
                    strLogMail += '\n' + objUtil.ReadLogFile(strSessionFile, '\n', 20480L, 2);
                }

                // Each log below is appended only when File.Exists finds it, so missing files are
                // skipped; most are read through objUtil.ReadLogFile with the same separator and
                // 20480 argument.
                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\TraceFile.txt"))
                {
                    strLogMail += string.Format("\n\n----------{0}TraceFile1--------------", Util.ProductName);
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\TraceFile.txt", '\n', 20480L, 2);
                }

                // This trace is looked up under the Windows account from Environment.UserName, not
                // under strUserName.
                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + Environment.UserName.Trim() + "\\TraceFile.txt"))
                {
                    strLogMail += string.Format("\n\n----------{0}TraceFile2--------------", Util.ProductName);
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\" + Environment.UserName.Trim() + "\\TraceFile.txt", '\n', 20480L, 2);
                }

                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + SCHDATAFILE))
                {
                    // The schedule data file is read whole with File.ReadAllText rather than
                    // through ReadLogFile, and only for application ids 1 and 4.
                    if (IDRIVEAPPLICATION == 1 || IDRIVEAPPLICATION == 4)
                    {
                        strLogMail += "\n\n----------ScheduleDataFile--------------";
                        strLogMail += '\n' + File.ReadAllText(LOCALPATH + "\\" + IBCOMMON + "\\" + SCHDATAFILE);
                    }
                }

                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\VSSTraceFile.txt"))
                {
                    strLogMail += "\n\n----------Open file Backup Trace--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\VSSTraceFile.txt", '\n', 20480L, 1);
                }
                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\TraceLdb.txt"))
                {
                    strLogMail += "\n\n----------Listing Trace--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\TraceLdb.txt", '\n', 20480L, 1);
                }

                // This path has no extra backslash between LOCALPATH and IBCOMMON, and the file
                // name comes from the ServiceTraceFileName resource.
                if (File.Exists(LOCALPATH + IBCOMMON + "\\" + ResourceDictionary.Resources.GetResource("ServiceTraceFileName")))
                {
                    strLogMail += "\n\n----------Service Trace--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + IBCOMMON + "\\" + ResourceDictionary.Resources.GetResource("ServiceTraceFileName"), '\n', 20480L, 1);
                }

                // These sync logs sit in the per-user Log folder, so they depend on strUserName
                // having been read in SendErrorReport_Load.
                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + strUserName + "\\Log\\log.txt"))
                {
                    strLogMail += "\n\n----------Sync - Log--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\" + strUserName + "\\Log\\log.txt", '\n', 20480L, 2);
                }

                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + strUserName + "\\Log\\AutoSync_Log.txt"))
                {
                    strLogMail += "\n\n----------Sync - AutoSync Log--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\" + strUserName + "\\Log\\AutoSync_Log.txt", '\n', 20480L, 2);
                }

                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + strUserName + "\\Log\\TrayTrace.txt"))
                {
                    strLogMail += "\n\n----------Sync - Tray Trace--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\" + strUserName + "\\Log\\TrayTrace.txt", '\n', 20480L, 1);
                }

                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + strUserName + "\\Log\\WinEvtSeqLog.txt"))
                {
                    strLogMail += "\n\n----------Sync - WinEvtSeqLog--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\" + strUserName + "\\Log\\WinEvtSeqLog.txt", '\n', 20480L, 2);
                }

                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + strUserName + "\\Log\\EventsSequenceLog.txt"))
                {
                    strLogMail += "\n\n----------Sync - EventsSequenceLog--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\" + strUserName + "\\Log\\EventsSequenceLog.txt", '\n', 20480L, 2);
                }

                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + strUserName + "\\Log\\HttpConnection_Log.txt"))
                {
                    strLogMail += "\n\n----------Sync - HttpConnection_Log--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\" + strUserName + "\\Log\\HttpConnection_Log.txt", '\n', 20480L, 2);
                }

                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\clusterMailTrace.txt"))
                {
                    strLogMail += "\n\n----------Cluster Mail Trace--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\clusterMailTrace.txt", '\n', 20480L, 2);
                }

                string propVal1 = string.Empty;
                string strSyncInfo = string.Empty;
                // The sync flag comes from the per-user profile; only the exact string 1 reports
                // Enabled, and anything else, including a missing value, reports Disabled. The
                // line follows the previous section with no newline before it.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI,
                                            "Sync", "SyncEnabled", ref propVal1);
                if (propVal1 == "1")
                {
                    strSyncInfo = "Sync Status: Enabled\n";
                }
                else
                {
                    strSyncInfo = "Sync Status: Disabled\n";
                }
                strLogMail += strSyncInfo;

                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\ExchangeVSS_Trace.txt"))
                {
                    strLogMail += "\n\n----------ExchangeVSSTrace--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\ExchangeVSS_Trace.txt", '\n', 20480L, 1);
                }
                // Two different Exchange trace files are added under the same section header.
                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\ExchBackupTrace.txt"))
                {
                    strLogMail += "\n\n----------ExchangeVSSTrace--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\ExchBackupTrace.txt", '\n', 20480L, 1);
                }

                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\SQLBackupTraceFile.txt"))
                {
                    strLogMail += "\n\n----------SQLBackupTraceFile--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\SQLBackupTraceFile.txt", '\n', 20480L, 1);
                }
                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\IBOracle\\LOGS\\backup_log.txt"))
                {
                    strLogMail += "\n\n----------OracleBackupLog--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\IBOracle\\LOGS\\backup_log.txt", '\n', 20480L, 1);
                }

                if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\sysbkptracefile.txt"))
                {
                    strLogMail += "\n\n----------SystemStateBackupTrace--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\sysbkptracefile.txt", '\n', 20480L, 1);
                }

                // These two traces are read from FILEPATHNAME rather than LOCALPATH, and the first
                // reuses the system-state header.
                if (File.Exists(FILEPATHNAME + "\\" + IBCOMMON + "\\IBShpTrace.txt"))
                {
                    strLogMail += "\n\n----------SystemStateBackupTrace--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(FILEPATHNAME + "\\" + IBCOMMON + "\\IBShpTrace.txt", '\n', 20480L, 1);
                }

                if (File.Exists(FILEPATHNAME + "\\" + IBCOMMON + "\\DiskImageTrace.txt"))
                {
                    strLogMail += "\n\n----------DiskImageTrace--------------";
                    strLogMail += '\n' + objUtil.ReadLogFile(FILEPATHNAME + "\\" + IBCOMMON + "\\DiskImageTrace.txt", '\n', 20480L, 1);
                }

                // The Regional block describes the user default locale and the CodePage block the
                // system default language; each is appended only when it is not blank.
                strLogMail += "\nStandards and format details:";
                strSyetemRegionalInfo = GetSystemRegionalInfo("Regional");
                if (!string.IsNullOrEmpty(strSyetemRegionalInfo.Trim()))
                {
                    strLogMail += '\n' + strSyetemRegionalInfo;
                }

                strLogMail += "\n\nLanguage for non-Unicode programs:";
                strSyetemRegionalInfo = GetSystemRegionalInfo("CodePage");
                if (!string.IsNullOrEmpty(strSyetemRegionalInfo.Trim()))
                {
                    strLogMail += '\n' + strSyetemRegionalInfo;
                }

                strLogMail = strLogMail + "\n\n\nRelease Date : " + Util.GetReleaseDate();

                strToEmailID = "support@backupservice.example";
                // The sender is the trimmed e-mail box text; the bool from SendReport reaches
                // RunWorkerCompleted as e.Result.
                e.Result = SendReport(strToEmailID, this.textBox_EmailId.Text.Trim(), strUsrFeedBackSubject, strLogMail);
            }

            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.bgSendErrorReport_DoWork: " +
                                           ex.Message.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Clears the status line, validates, builds the subject, then shows the localised sending
        /// message, disables Send and starts the worker. The button stays disabled while the worker
        /// runs because RunWorkerAsync throws on a busy worker; RunWorkerCompleted turns it back
        /// on.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            try
            {
                string strSubject = string.Empty;
                lblErrorMessage.Visible = false;

                if (!ValidateLogMail())
                {
                    return;
                }

                // With a blank ticket box the subject is the label plus user feedback; with ticket
                // 123 it becomes the label followed by Ticket :123.
                if (string.IsNullOrEmpty(textBox_TicketNo.Text.Trim()))
                {
                    strSubject = strPortable + " user feedback";
                }
                else
                {
                    strSubject = strPortable + " Ticket :" + textBox_TicketNo.Text.Trim();
                }

                // Order matters: bgSendErrorReport_DoWork reads index 0 as e-mail, 1 as contact
                // number, 2 as subject and 3 as message.
                string[] strValuesToThread =
                {
                    textBox_EmailId.Text.Trim(),
                    textBox_ContactNo.Text.Trim(),
                    strSubject,
                    textBox_Message.Text.Trim()
                };

                this.Cursor = Cursors.WaitCursor;

                lblErrorMessage.Text = LocalizationUtility.GetLocalizationString("MSG_SEND_FEDBK_RPT");
                lblErrorMessage.Visible = true;
                btnSend.Enabled = false;
                // E-mail and contact number are saved to the per-user profile before sending, so
                // SendErrorReport_Load can prefill them next time even if the post fails.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI,
                                                ELMERAIDRIVE, "EmailSendErrRep", textBox_EmailId.Text.Trim());
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI,
                                                ELMERAIDRIVE, "ContactNoSendErrRep", textBox_ContactNo.Text.Trim());
                bgSendErrorReport.RunWorkerAsync(strValuesToThread);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.btnSend_Click: " +
                                            ex.Message.ToString());
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Asks Windows for locale fields one by one and joins the ones that succeed into labelled
        /// lines, with country and its abbreviation on one line. sInfoType CodePage, compared
        /// without case, uses the system default language id; any other value uses the user default
        /// locale. Each result counts the terminating null, so retval - 1 characters are kept: a
        /// decimal separator '.' returns 2 and yields '.'. A failed field is left out, and on
        /// exception the method returns an empty string.
        /// </summary>
        private string GetSystemRegionalInfo(string sInfoType)
        {
            try
            {
                System.UInt16 LangID = 0;
                string strSystemLocale = string.Empty;
                if (sInfoType.ToLower() == "CodePage".ToLower())
                {
                    LangID = GetSystemDefaultLangID();
                }
                else
                {
                    LangID = GetUserDefaultLCID();
                }
                // One 256-character buffer serves every query, and each result is cut to its own
                // retval - 1 characters.
                StringBuilder strb = new StringBuilder(256);
                int retval = GetLocaleInfo(LangID, 0x00000001, strb, strb.Capacity);
                if (retval > 0)
                {
                    strSystemLocale = strSystemLocale + "Locale ID: " + strb.ToString().Substring(0, (retval - 1)) + '\n';
                }
                retval = GetLocaleInfo(LangID, LOCALE_SCOUNTRY, strb, strb.Capacity);
                if (retval > 0)
                {
                    strSystemLocale = strSystemLocale + "Country: " + strb.ToString().Substring(0, (retval - 1)) + "  ";
                }
                retval = GetLocaleInfo(LangID, LOCALE_SABBREVCTRYNAME, strb, strb.Capacity);
                if (retval > 0)
                {
                    strSystemLocale = strSystemLocale + "(" + strb.ToString().Substring(0, (retval - 1)) + ")" + '\n';
                }

                retval = GetLocaleInfo(LangID, LOCALE_SLANGUAGE, strb, strb.Capacity);
                if (retval > 0)
                {
                    strSystemLocale = strSystemLocale + "Language: " + strb.ToString().Substring(0, (retval - 1)) + '\n';
                }

                retval = GetLocaleInfo(LangID, LOCALE_SDECIMAL, strb, strb.Capacity);
                if (retval > 0)
                {
                    strSystemLocale = strSystemLocale + "Decimal: " + strb.ToString().Substring(0, (retval - 1)) + '\n';
                }
                retval = GetLocaleInfo(LangID, LOCALE_STHOUSAND, strb, strb.Capacity);
                if (retval > 0)
                {
                    strSystemLocale = strSystemLocale + "Thousands: " + strb.ToString().Substring(0, (retval - 1)) + '\n';
                }

                retval = GetLocaleInfo(LangID, LOCALE_STIMEFORMAT, strb, strb.Capacity);
                if (retval > 0)
                {
                    strSystemLocale = strSystemLocale + "Time Format: " + strb.ToString().Substring(0, (retval - 1)) + '\n';
                }

                retval = GetLocaleInfo(LangID, LOCALE_SSHORTDATE, strb, strb.Capacity);
                if (retval > 0)
                {
                    strSystemLocale = strSystemLocale + "Short Date: " + strb.ToString().Substring(0, (retval - 1));
                }

                return strSystemLocale;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.GetSystemRegionalInfo: " +
                                           ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the report header: app version, OS name, bitness and version, browser version
        /// from the registry (machine key first, then current user), computer and profile names,
        /// the account name as shown in the form, and quota figures from the per-user profile. The
        /// returned text still holds {0} and {1}, which DoWork fills with e-mail and contact
        /// number. Any exception returns an empty string.
        /// </summary>
        private string GetSystemSettings()
        {
            string iePath = string.Empty;
            string osName = string.Empty;
            string strOsType = string.Empty;
            string strOsVersion = string.Empty;
            string strSettings = string.Empty;
            string proxySettings = string.Empty;
            string totalQuota = string.Empty;
            string usedSpaceBytes = string.Empty;
            string version = string.Empty;
            object obj = null;

            try
            {
                version = Util.GetAppVersion();

                obj = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", @"SOFTWARE\Microsoft\Internet Explorer", "Version");
                if (obj != null)
                {
                    iePath = obj.ToString();
                }
                else
                {
                    obj = Util.ReadFromRegistry("HKEY_CURRENT_USER", @"SOFTWARE\Microsoft\Internet Explorer", "Version");
                    if (obj != null)
                    {
                        iePath = obj.ToString();
                    }
                }

                osName = Util.GetOSName();
                strOsType = Convert.ToString(Util.getOSArchitecture()).Trim() + " Bit";
                strOsVersion = Environment.OSVersion.Version.ToString().Trim();

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI,
                                            ELMERAIDRIVE, "TQUOTA", ref totalQuota);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI,
                                            ELMERAIDRIVE, "USPACEBYTES", ref usedSpaceBytes);
                // A missing quota or used-space value counts as 0 before FormatSize; a non-numeric
                // value makes Convert.ToInt64 throw and the whole header comes back empty.
                if (string.IsNullOrEmpty(totalQuota))
                {
                    totalQuota = "0";
                }
                totalQuota = IDComponent.Utility.Util.FormatSize(Convert.ToInt64(totalQuota));

                if (string.IsNullOrEmpty(usedSpaceBytes))
                {
                    usedSpaceBytes = "0";
                }
                usedSpaceBytes = Util.FormatSize(Convert.ToInt64(usedSpaceBytes));

                strSettings = "<<< Feedback from " + Util.ProductName + " - version: " + version + ">>>\n";
                strSettings = strSettings + "Operating system:  "
                                         + osName + " " + strOsType + " - version: "
                                         + strOsVersion + '\n';

                strSettings = strSettings + "Browser: Internet Explorer version  " + iePath + '\n';
                strSettings = strSettings + "Computer Name: " + objUtil.GetCompName(strUserName) + '\n';
                strSettings = strSettings + "Profile Name: " + Util.CurrentUser(LOCALPATH) + '\n';
                strSettings = strSettings + "Proxy server? " + proxySettings + '\n';

                // Uses the text box value, which Load fills from strUserName or the user types
                // when none is stored.
                strSettings = strSettings + string.Format("{0} Username", Util.ProductName) + ": " + textBox_UserName.Text.Trim() + '\n';
                strSettings = strSettings + "Total Quota: " + totalQuota + '\n';
                strSettings = strSettings + "Used space: " + usedSpaceBytes + '\n';
                strSettings = strSettings + "E-mail address: {0}" + '\n';
                strSettings = strSettings + "Contact phone number: {1}" + '\n';
                strSettings = strSettings + "Technical issues/comments/suggestions:" + '\n' + '\n';

                return strSettings;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.GetSystemSettings: " +
                                            ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// The form has no control box, so this picture provides its close action.
        /// </summary>
        private void pic_Close_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.pic_Close_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the localised user-name label, places the form, then fills the boxes from saved
        /// profile values. FromMain centres it in the primary working area; any other tag puts it
        /// 10 pixels in from the bottom-right, e.g. a 597x486 form on a 1920x1040 area lands at
        /// (1313, 544). A null tag throws at Trim, so placement and every profile read are skipped
        /// and the exception is logged.
        /// </summary>
        private void SendErrorReport_Load(object sender, EventArgs e)
        {
            string propVal = string.Empty;
            try
            {
                lblUserName.Text = string.Format(LocalizationUtility.GetLocalizationString("MSG_IB_USRNAME"), Util.ProductName);
                if (g_strFrmTrayOrMain.Trim().ToLower() == "FromMain".ToLower())
                {
                    this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;
                    this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
                    Application.DoEvents();
                }
                else
                {
                    this.Left = Screen.PrimaryScreen.WorkingArea.Right - this.Width - 10;
                    this.Top = Screen.PrimaryScreen.WorkingArea.Bottom - this.Height - 10;
                }

                // strUserName must be set here before the per-user paths below and in the send
                // path are built.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI,
                                              ELMERAIDRIVE, "UserName", ref strUserName);
                textBox_UserName.Text = strUserName;

                propVal = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + "\\" + IBCOMMON + "\\",
                                            IBWINIDRIVEINI, ELMERAIDRIVE, "EmailUserName", ref propVal);
                // A stored EmailUserName containing '@' wins, and then the saved contact number is
                // not loaded; otherwise the last e-mail and contact number saved by btnSend_Click
                // are restored.
                if (!string.IsNullOrEmpty(propVal) && propVal.Contains("@"))
                {
                    textBox_EmailId.Text = propVal;
                }
                else
                {
                    //email id
                    propVal = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI,
                                                ELMERAIDRIVE, "EmailSendErrRep", ref propVal);
                    if (!string.IsNullOrEmpty(propVal))
                    {
                        textBox_EmailId.Text = propVal;
                    }

                    //contact no
                    propVal = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\",
                                                IBWINSERVERINI, ELMERAIDRIVE, "ContactNoSendErrRep", ref propVal);
                    if (!string.IsNullOrEmpty(propVal))
                    {
                        textBox_ContactNo.Text = propVal;
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.SendErrorReport_Load: " + ex.Message);
            }
        }

        private void textBox_UserName_KeyDown(object sender, KeyEventArgs e)
        {
            //do not allow to change the username
            try
            {
                // Keys are suppressed only once an account name is known; with none stored the
                // user can type one, and that text is what GetSystemSettings reports.
                if (!string.IsNullOrEmpty(strUserName))
                {
                    e.SuppressKeyPress = true;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.textBox_UserName_KeyDown: " +
                                            ex.Message);
            }
        }

        private void pic_Close_MouseHover(object sender, EventArgs e)
        {
            try
            {
                // The close tooltip text is set on each hover from the localised strings.
                toolTips.SetToolTip(pic_Close, ToolTips.GetLocalizationString("TT_CLOSE"));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.pic_Close_MouseHover: " +
                                            ex.Message);
            }
        }

        private void SendErrorReport_Move(object sender, EventArgs e)
        {
            try
            {
                // Pumps pending window messages on every move of the form.
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.SendErrorReport_Move: " +
                                            ex.Message);
            }
        }

        /// <summary>
        /// Opens the address formed by appending the SendErrorReportHelpLink resource to
        /// Util.HelpURL, doing nothing when either part is empty; Process.Start hands it to the
        /// system's default handler.
        /// </summary>
        private void pictHelp_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(ResourceDictionary.Resources.GetResource("SendErrorReportHelpLink"))
                    && !string.IsNullOrEmpty(Util.HelpURL)
                    )
                {
                    Process.Start(Util.HelpURL + ResourceDictionary.Resources.GetResource("SendErrorReportHelpLink"));
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.pictHelp_Click: " +
                                           ex.Message);
            }
        }
        /// <summary>
        /// These four handlers swap the help icon between pressed, hover and normal images; mouse
        /// up and mouse leave both restore the normal image.
        /// </summary>
        private void pictHelp_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                pictHelp.Image = BackupTray.Properties.Resources.ide_ico_helpsm_clk;
            }
            catch { }
        }

        private void pictHelp_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                pictHelp.Image = BackupTray.Properties.Resources.ide_ico_helpsm_nor;
            }
            catch { }
        }

        private void pictHelp_MouseHover(object sender, EventArgs e)
        {
            try
            {
                pictHelp.Image = BackupTray.Properties.Resources.ide_ico_helpsm_ovr;
            }
            catch { }
        }

        private void pictHelp_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                pictHelp.Image = BackupTray.Properties.Resources.ide_ico_helpsm_nor;
            }
            catch { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-generated layout. FormBorderStyle None and ControlBox false remove the title
        /// bar, which is why the form paints its own frame and handles dragging and closing;
        /// StartPosition Manual keeps the coordinates set in SendErrorReport_Load. lblErrorMessage
        /// starts hidden and serves as both validation message and sending status, and the text
        /// boxes share the empty Menu_Empty context menu.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendErrorReport));
            this.lblErrorMessage = new System.Windows.Forms.Label();
            this.lblMessage_ser = new System.Windows.Forms.Label();
            this.lblTicketNo = new System.Windows.Forms.Label();
            this.lblContactNo = new System.Windows.Forms.Label();
            this.textBox_EmailId = new System.Windows.Forms.TextBox();
            this.Menu_Empty = new System.Windows.Forms.ContextMenuStrip();
            this.lblEmailId = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.pic_Close = new System.Windows.Forms.PictureBox();
            this.btnSend = new UserControls.CustomButton();
            this.textBox_Message = new System.Windows.Forms.TextBox();
            this.textBox_TicketNo = new System.Windows.Forms.TextBox();
            this.textBox_ContactNo = new System.Windows.Forms.TextBox();
            this.textBox_UserName = new System.Windows.Forms.TextBox();
            this.lblMessageTitle = new System.Windows.Forms.Label();
            this.toolTips = new System.Windows.Forms.ToolTip();
            this.pictHelp = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Close)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // lblErrorMessage
            // 
            this.lblErrorMessage.AutoSize = true;
            this.lblErrorMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblErrorMessage.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.lblErrorMessage.Location = new System.Drawing.Point(30, 453);
            this.lblErrorMessage.Name = "lblErrorMessage";
            this.lblErrorMessage.Size = new System.Drawing.Size(62, 15);
            this.lblErrorMessage.TabIndex = 72;
            this.lblErrorMessage.Text = "Sending...";
            this.lblErrorMessage.Visible = false;
            // 
            // lblMessage_ser
            // 
            this.lblMessage_ser.AutoSize = true;
            this.lblMessage_ser.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage_ser.Location = new System.Drawing.Point(31, 300);
            this.lblMessage_ser.Name = "lblMessage_ser";
            this.lblMessage_ser.Size = new System.Drawing.Size(58, 15);
            this.lblMessage_ser.TabIndex = 71;
            this.lblMessage_ser.Text = "Message";
            // 
            // lblTicketNo
            // 
            this.lblTicketNo.AutoSize = true;
            this.lblTicketNo.BackColor = System.Drawing.Color.Transparent;
            this.lblTicketNo.Location = new System.Drawing.Point(31, 247);
            this.lblTicketNo.Name = "lblTicketNo";
            this.lblTicketNo.Size = new System.Drawing.Size(230, 15);
            this.lblTicketNo.TabIndex = 70;
            this.lblTicketNo.Text = "Trouble ticket number (if created already)";
            // 
            // lblContactNo
            // 
            this.lblContactNo.AutoSize = true;
            this.lblContactNo.BackColor = System.Drawing.Color.Transparent;
            this.lblContactNo.Location = new System.Drawing.Point(31, 194);
            this.lblContactNo.Name = "lblContactNo";
            this.lblContactNo.Size = new System.Drawing.Size(68, 15);
            this.lblContactNo.TabIndex = 69;
            this.lblContactNo.Text = "Contact No";
            // 
            // textBox_EmailId
            // 
            this.textBox_EmailId.ContextMenuStrip = this.Menu_Empty;
            this.textBox_EmailId.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_EmailId.Location = new System.Drawing.Point(33, 160);
            this.textBox_EmailId.MaxLength = 64;
            this.textBox_EmailId.Name = "textBox_EmailId";
            this.textBox_EmailId.Size = new System.Drawing.Size(534, 21);
            this.textBox_EmailId.TabIndex = 60;
            // 
            // Menu_Empty
            // 
            this.Menu_Empty.Name = "Menu_Empty";
            this.Menu_Empty.Size = new System.Drawing.Size(61, 4);
            // 
            // lblEmailId
            // 
            this.lblEmailId.AutoSize = true;
            this.lblEmailId.BackColor = System.Drawing.Color.Transparent;
            this.lblEmailId.Location = new System.Drawing.Point(31, 141);
            this.lblEmailId.Name = "lblEmailId";
            this.lblEmailId.Size = new System.Drawing.Size(88, 15);
            this.lblEmailId.TabIndex = 68;
            this.lblEmailId.Text = "Email address";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.BackColor = System.Drawing.Color.Transparent;
            this.lblUserName.Location = new System.Drawing.Point(31, 88);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(111, 15);
            this.lblUserName.TabIndex = 67;
            this.lblUserName.Text = "Account username";
            // 
            // pic_Close
            // 
            this.pic_Close.BackColor = System.Drawing.Color.Transparent;
            this.pic_Close.Image = BackupTray.Properties.Resources.ide_ico_miniclose;
            this.pic_Close.Location = new System.Drawing.Point(568, 15);
            this.pic_Close.Name = "pic_Close";
            this.pic_Close.Size = new System.Drawing.Size(16, 16);
            this.pic_Close.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Close.TabIndex = 66;
            this.pic_Close.TabStop = false;
            this.pic_Close.Click += new System.EventHandler(this.pic_Close_Click);
            this.pic_Close.MouseHover += new System.EventHandler(this.pic_Close_MouseHover);
            // 
            // btnSend
            // 
            this.btnSend.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSend.BackColor = System.Drawing.Color.Transparent;
            this.btnSend.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSend.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnSend.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnSend.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnSend.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnSend.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(213, 228, 239);
            this.btnSend.FlatAppearance.BorderSize = 0;
            this.btnSend.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSend.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSend.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSend.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSend.Location = new System.Drawing.Point(485, 441);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(80, 26);
            this.btnSend.TabIndex = 64;
            this.btnSend.Text = "&Send";
            this.btnSend.UseVisualStyleBackColor = false;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // textBox_Message
            // 
            this.textBox_Message.ContextMenuStrip = this.Menu_Empty;
            this.textBox_Message.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_Message.Location = new System.Drawing.Point(33, 319);
            this.textBox_Message.Multiline = true;
            this.textBox_Message.Name = "textBox_Message";
            this.textBox_Message.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox_Message.Size = new System.Drawing.Size(534, 116);
            this.textBox_Message.TabIndex = 63;
            // 
            // textBox_TicketNo
            // 
            this.textBox_TicketNo.ContextMenuStrip = this.Menu_Empty;
            this.textBox_TicketNo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_TicketNo.Location = new System.Drawing.Point(33, 266);
            this.textBox_TicketNo.MaxLength = 64;
            this.textBox_TicketNo.Name = "textBox_TicketNo";
            this.textBox_TicketNo.Size = new System.Drawing.Size(534, 21);
            this.textBox_TicketNo.TabIndex = 62;
            // 
            // textBox_ContactNo
            // 
            this.textBox_ContactNo.ContextMenuStrip = this.Menu_Empty;
            this.textBox_ContactNo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_ContactNo.Location = new System.Drawing.Point(33, 213);
            this.textBox_ContactNo.MaxLength = 64;
            this.textBox_ContactNo.Name = "textBox_ContactNo";
            this.textBox_ContactNo.Size = new System.Drawing.Size(534, 21);
            this.textBox_ContactNo.TabIndex = 61;
            this.textBox_ContactNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_ContactNo_KeyPress);
            // 
            // textBox_UserName
            // 
            this.textBox_UserName.ContextMenuStrip = this.Menu_Empty;
            this.textBox_UserName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_UserName.Location = new System.Drawing.Point(33, 107);
            this.textBox_UserName.MaxLength = 255;
            this.textBox_UserName.Name = "textBox_UserName";
            this.textBox_UserName.Size = new System.Drawing.Size(534, 21);
            this.textBox_UserName.TabIndex = 59;
            this.textBox_UserName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_UserName_KeyDown);
            // 
            // lblMessageTitle
            // 
            this.lblMessageTitle.AutoSize = true;
            this.lblMessageTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblMessageTitle.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMessageTitle.ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.lblMessageTitle.Location = new System.Drawing.Point(30, 27);
            this.lblMessageTitle.Name = "lblMessageTitle";
            this.lblMessageTitle.Size = new System.Drawing.Size(140, 19);
            this.lblMessageTitle.TabIndex = 65;
            this.lblMessageTitle.Text = "Send error report";
            // 
            // toolTips
            // 
            this.toolTips.ShowAlways = true;
            // 
            // pictHelp
            // 
            this.pictHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.pictHelp.Image = BackupTray.Properties.Resources.ide_ico_helpsm_nor;
            this.pictHelp.Location = new System.Drawing.Point(548, 15);
            this.pictHelp.Name = "pictHelp";
            this.pictHelp.Size = new System.Drawing.Size(16, 16);
            this.pictHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictHelp.TabIndex = 74;
            this.pictHelp.TabStop = false;
            this.pictHelp.Click += new System.EventHandler(this.pictHelp_Click);
            this.pictHelp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseDown);
            this.pictHelp.MouseLeave += new System.EventHandler(this.pictHelp_MouseLeave);
            this.pictHelp.MouseHover += new System.EventHandler(this.pictHelp_MouseHover);
            this.pictHelp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseUp);
            // 
            // SendErrorReport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(597, 486);
            this.ControlBox = false;
            this.Controls.Add(this.pictHelp);
            this.Controls.Add(this.lblErrorMessage);
            this.Controls.Add(this.lblMessage_ser);
            this.Controls.Add(this.lblTicketNo);
            this.Controls.Add(this.lblContactNo);
            this.Controls.Add(this.lblEmailId);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.pic_Close);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.textBox_Message);
            this.Controls.Add(this.textBox_TicketNo);
            this.Controls.Add(this.textBox_ContactNo);
            this.Controls.Add(this.textBox_UserName);
            this.Controls.Add(this.lblMessageTitle);
            this.Controls.Add(this.textBox_EmailId);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendErrorReport";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SendErrorReport";
            this.Load += new System.EventHandler(this.SendErrorReport_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SendErrorReport_MouseDown);
            this.Move += new System.EventHandler(this.SendErrorReport_Move);
            ((System.ComponentModel.ISupportInitialize)(this.pic_Close)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
