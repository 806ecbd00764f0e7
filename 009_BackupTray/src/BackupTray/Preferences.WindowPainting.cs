/*
 * Takes progress reports from the backup service and from a pipe, and turns them into
 * progress-window updates and tray balloon text. It also makes the borderless Preferences form
 * behave like a normal window: edge hit-testing for resizing, dragging by mouse press, custom
 * background and strip painting, and fixed default layout. Both progress handlers share form
 * fields such as strData, strBalloonTipText, bShowBallon and frmProgress. So the last message
 * handled decides what the tray and progress window show. WndProc runs a one-time setup on the
 * first message it receives, before any custom handling.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UserControls;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using IDComponent.Utility;
using IDComponent.ConstVariables;
using IDComponent.TCP;
using System.Threading;
using System.Security.Principal;
using System.Web;
using File = System.IO.File;
using System.Globalization;
using BackupTray.Properties;
using UserControls.Utility;
using System.Security;
namespace BackupTray
{
    public partial class Preferences : Form
    {

        #region Declarations
        #region Public Member.
        #endregion Public Member.
        #endregion Constructor

        #region Public member funtions

        /// <summary>
        /// Handles a progress response from the service. It splits Contents at "::" into an
        /// operation code and an XML payload, records the reporting user, and drives the progress
        /// window and tray balloon text. While bCallfromThread is set, only the split and the
        /// Backup/LocalBackup check run; nothing else changes.
        /// </summary>
        private void ProgressRecieved(ProgressResponse response)
        {
            // When the service is stopped, the window is hidden only through the Invoke path. A
            // call already on the UI thread reaches the return without hiding anything.
            if (ServiceStopped)
            {
                if (this.InvokeRequired)
                {
                    MethodInvoker method = delegate
                    {
                        frmProgress.Visible = false;
                        frmProgress.Hide();
                        frmProgress.EnableDisableTimer(false);
                    };
                    this.Invoke(method);
                }
                return;
            }
            
            // Re-posts itself on the UI thread with the same response, because everything below
            // touches controls; the background call then returns.
            if (this.InvokeRequired)
            {
                this.Invoke(new DataReceiveHandler(ProgressRecieved), new object[] { response });
                return;
            }

            // Contents is expected as "code::payload", e.g. "1::<xml...>" gives optype 1 and the
            // XML in strData. The split, the index and short.Parse sit outside the try, so a value
            // without "::" or with a non-numeric code throws to the caller instead of being
            // traced.
            string TotalResponse = response.Contents;
            string[] responsesplit = TotalResponse.Split(new string[] { "::" }, StringSplitOptions.None);
            optype = short.Parse(responsesplit[0]);
            strData = responsesplit[1];
            Parser objParse = new Parser();
            AttributeDetails objAttDetails = new AttributeDetails();
            string sOpType = string.Empty;
            // Backup and LocalBackup response types only set InteractiveRunning in the ini
            // parameters. They return before any parsing or UI update.
            if (response.Type == OpType.Backup || response.Type == OpType.LocalBackup)
            {
                AddToIniParams("InteractiveRunning", "1");
                return;
            }

            try
            {
                if (!bCallfromThread)
                {
                    objParse.XMLParser(strData, ref objAttDetails);
                    // A user name is added once, and only when it is non-empty. With a ClientID it
                    // must also match sUserName, and the GUI executable must not be running.
                    // Without a ClientID it is added unconditionally.
                    if (!UserList.Contains(objAttDetails.fUserName) && !string.IsNullOrEmpty(objAttDetails.fUserName))
                    {
                        if (!string.IsNullOrEmpty(response.ClientID) && objAttDetails.fUserName == sUserName && !Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, false))
                        {
                            UserList.Add(objAttDetails.fUserName);
                        }
                        else if (string.IsNullOrEmpty(response.ClientID))
                        {
                            UserList.Add(objAttDetails.fUserName);
                        }
                    }
                    // displayusername is set only while exactly one user has been seen; with two
                    // or more users it keeps its last value.
                    if (UserList.Count == 1) displayusername = UserList[0];

                    if (optype == (int)TransferOperations.Backup ||
                        optype == (int)TransferOperations.Restore ||
                        optype == (int)TransferOperations.Local_Backup)
                    {
                        if (optype == (int)TransferOperations.Backup) sOpType = "Backup";
                        if (optype == (int)TransferOperations.Restore) sOpType = "Restore";
                        if (optype == (int)TransferOperations.Local_Backup) sOpType = "Local Backup";
                        frmProgress.SetTitle(sOpType);

                        // A "stop" payload, in any letter case, ends the job. Balloon state is
                        // cleared, SCHJOBSTARTED becomes "0", and the progress window is hidden
                        // and reset to zero before returning.
                        if (strData.ToLower().Equals("stop"))
                        {
                            bShowBallon = true;
                            bBallonVisible = false;
                            notifyIconTray.Text = string.Empty;
                            strBalloonTipText = string.Empty;
                            notifyIconTray.BalloonTipText = string.Empty;
                            IniParams["SCHJOBSTARTED"] = "0";
                            frmProgress.Hide();
                            frmProgress.SetProgressBarValue(0);
                            frmProgress.SetRestPauseStatus(false);
                            objAttDetails.fBkupstart = string.Empty;
                            return;
                        }
                        if (!string.IsNullOrEmpty(objAttDetails.fUserName))
                        {
                            frmProgress.UserName = objAttDetails.fUserName;
                        }

                        // Every non-stop message for these three operations marks a scheduled job
                        // as started.
                        IniParams["SCHJOBSTARTED"] = "1";

                        // fBkupstart "0" with a file name means a transfer is running. With a
                        // percentage, e.g. "42" during a backup, the balloon reads "Backup" +
                        // MSG_STAT + "42%" + MSG_COMPL + MSG_CLICK_DETAILS. With no percentage, or
                        // "0", only MSG_CLICK_DETAILS is used.
                        if (objAttDetails.fBkupstart == "0" && objAttDetails.fName != null && objAttDetails.fName != "")
                        {
                            if (!string.IsNullOrEmpty(objAttDetails.fTotpercentage) && objAttDetails.fTotpercentage != "0")
                            {
                                strBalloonTipText = sOpType
                                    + UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_STAT")
                                    + objAttDetails.fTotpercentage + "%"
                                    + UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_COMPL")
                                    + UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                            }
                            else
                            {
                                strBalloonTipText = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                            }
                            bShowBallon = false;
                            frmProgress.SetResetBkpProgressctl(true);
                            frmProgress.UpdateProgressBar(objAttDetails, optype);
                        }
                        else if (!String.IsNullOrEmpty(objAttDetails.fDesc))
                        {
                            // A description is shown through its localized string when one exists;
                            // an empty lookup falls back to the raw fDesc text.
                            string localizedString = LocalizationUtility.GetLocalizationString(objAttDetails.fDesc);

                            if (string.IsNullOrEmpty(localizedString))
                            {
                                localizedString = objAttDetails.fDesc;
                            }
                            frmProgress.SetLablebox(localizedString);
                            frmProgress.SetResetBkpProgressctl(false);
                        }
                        else if (objAttDetails.fBkupstart == "1")
                        {
                            // fBkupstart "1" puts the name in the status label and the balloon
                            // text, then hides the progress window.
                            frmProgress.SetLablebox(objAttDetails.fName);
                            frmProgress.SetResetBkpProgressctl(false);
                            strBalloonTipText = objAttDetails.fName;
                            frmProgress.Hide();
                        }
                        else
                        {
                            // Any other message clears both the status label and the balloon text.
                            frmProgress.SetLablebox("");
                            frmProgress.SetResetBkpProgressctl(false);
                            strBalloonTipText = "";
                        }
                    }
                    else if (optype == (int)TransferOperations.Backup_Summary)
                    {
                        // Backup_Summary payloads are passed whole to SetBWValue; an empty payload
                        // is ignored.
                        if (strData != "") frmProgress.SetBWValue(strData);
                    }
                    System.Threading.Thread.Sleep(1);
                }
            }
            catch (Exception ex)
            {
                // Errors inside the try are traced and swallowed, so one bad message does not stop
                // later ones from being handled.
                objUtil.Write_Trace("Error in pipeServer_DataReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// To show pipe messages on UI (eg.Progress Window)
        /// </summary>
        /// <param name="message"></param>
        private void pipeServer_DataReceived(string message)
        {
            // Pipe messages put the payload first and the operation code second, e.g.
            // "<xml...>::2" is a restore. Codes "1" and "2" drive the progress window, "15"
            // carries a summary value, and other codes are ignored. There is no thread marshalling
            // here, and a message without "::" fails at the index inside the try and is traced.
            string[] responsesplit = message.Split(new string[] { "::" }, StringSplitOptions.None);
            strData = responsesplit[0];
            Parser objParse = new Parser();
            AttributeDetails objAttDetails = new AttributeDetails();
            string sOpType = string.Empty;
            try
            {
                if (!bCallfromThread)
                {
                    if (responsesplit[1] == "1" || responsesplit[1] == "2")
                    {
                        if (responsesplit[1] == "1") sOpType = "Backup";
                        else if (responsesplit[1] == "2") sOpType = "Restore";
                        frmProgress.SetTitle(sOpType);

                        // Stop is detected as a "?stop" substring anywhere in the lowercased
                        // payload, before any parsing. It resets the same balloon and progress
                        // state as ProgressRecieved, but leaves SCHJOBSTARTED untouched.
                        if (strData.ToLower().IndexOf("?stop") >= 0)
                        {
                            bShowBallon = true;
                            bBallonVisible = false;
                            notifyIconTray.Text = string.Empty;
                            strBalloonTipText = string.Empty;
                            notifyIconTray.BalloonTipText = string.Empty;
                            frmProgress.Hide();
                            frmProgress.SetProgressBarValue(0);
                            frmProgress.SetRestPauseStatus(false);
                            objAttDetails.fBkupstart = string.Empty;
                            return;
                        }

                        objParse.XMLParser(strData, ref objAttDetails);
                        if (objAttDetails.fBkupstart == "0" && objAttDetails.fName != null && objAttDetails.fName != "")
                        {
                            if (!string.IsNullOrEmpty(objAttDetails.fTotpercentage) && objAttDetails.fTotpercentage != "0")
                            {
                                strBalloonTipText = sOpType
                                    + UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_STAT")
                                    + objAttDetails.fTotpercentage + "%"
                                    + UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_COMPL")
                                    + UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                            }
                            else
                            {
                                strBalloonTipText = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                            }
                            // bShowBallon is passed before it is cleared. So after a stop sets it
                            // to true, only the first running-transfer message passes true; later
                            // ones pass false.
                            notifyIconTray_Progress(bShowBallon);
                            bShowBallon = false;
                            frmProgress.SetResetBkpProgressctl(true);
                            // The numeric code, 1 or 2, is handed on as the operation type for the
                            // progress bar.
                            frmProgress.UpdateProgressBar(objAttDetails, Convert.ToInt32(responsesplit[1]));
                        }
                        else if (objAttDetails.fBkupstart == "1")
                        {
                            frmProgress.SetLablebox(objAttDetails.fName);
                            frmProgress.SetResetBkpProgressctl(false);
                            frmProgress.Hide();
                            strBalloonTipText = objAttDetails.fName;
                        }
                        else
                        {
                            // The fallback shows fDesc directly, without localization, even when
                            // it is empty.
                            frmProgress.SetLablebox(objAttDetails.fDesc);
                            frmProgress.SetResetBkpProgressctl(false);
                            strBalloonTipText = string.Empty;
                        }
                    }
                    else if (responsesplit[1] == "15")
                    {
                        // Code "15" hands a non-empty payload to SetBWValue.
                        if (strData != "") frmProgress.SetBWValue(strData);
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in pipeServer_DataReceived: " + ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        protected override void WndProc(ref Message m)
        {
            try
            {
                // The first message of any kind runs one-time setup, guarded by bLoadCalled. For
                // IDRIVEAPPLICATION 1 or 4, a new thread runs ThreadNotifyMethod with its UI
                // culture set to the user's chosen language; otherwise the tray tooltip becomes
                // strPortable. fWindowProc is then stored in newWndProc before pHook is called.
                if (!bLoadCalled)
                {
                    bLoadCalled = true;
                    if (IDRIVEAPPLICATION == 1 || IDRIVEAPPLICATION == 4)
                    {
                        Thread t = new Thread(ThreadNotifyMethod);
                        t.CurrentUICulture = new System.Globalization.CultureInfo(IDComponent.Localization.LocalizationResourceManager.Instance.UserChosenLanguage);
                        t.Start();
                    }
                    else
                        notifyIconTray.Text = strPortable;

                    newWndProc = fWindowProc;
                    pHook();
                }

                // A maximized window gets default handling for every message, so the custom resize
                // bands apply only in the normal state.
                if (m_WindowMaximized)
                {
                    base.WndProc(ref m);
                    return;
                }

                // 0x84 is WM_NCHITTEST. The results returned below are the Win32 hit-test codes,
                // which let the borderless form be resized from an 8-pixel band inside its client
                // edges.
                if (m.Msg == 0x84)
                {
                    // WM_NCHITTEST packs screen coordinates in LParam: low 16 bits are X, high 16
                    // bits are Y. Each part is read as a signed 16-bit value, so monitors left of
                    // or above the primary screen give negative coordinates.
                    Point pos = new Point((short)((int)m.LParam & 0xFFFF), (short)((int)m.LParam >> 16));
                    pos = PointToClient(pos);
                    // Corners are tested before edges, so a point inside two bands resizes
                    // diagonally. Example: with a 793x545 client area, (790, 540) meets X >= 785
                    // and Y >= 537 and returns 0x11 (HTBOTTOMRIGHT). A matched band returns
                    // without calling base.WndProc.
                    if (pos.X >= ClientSize.Width - 8 && pos.Y >= ClientSize.Height - 8)
                    {
                        m.Result = (IntPtr)0x11;
                        return;
                    }
                    if (pos.X >= ClientSize.Width - 8 && pos.Y <= 8)
                    {
                        m.Result = (IntPtr)0xe;
                        return;
                    }
                    if (pos.X <= 8 && pos.Y <= 8)
                    {
                        m.Result = (IntPtr)0xd;
                        return;
                    }
                    if (pos.X <= 8 && pos.Y >= ClientSize.Height - 8)
                    {
                        m.Result = (IntPtr)0x10;
                        return;
                    }
                    // The edge codes are 0xb right, 0xa left, 0xc top and 0xf bottom, checked only
                    // after all four corners.
                    if (pos.X >= ClientSize.Width - 8)
                    {
                        m.Result = (IntPtr)0xb;
                        return;
                    }
                    if (pos.X <= 8)
                    {
                        m.Result = (IntPtr)0xa;
                        return;
                    }
                    if (pos.Y <= 8)
                    {
                        m.Result = (IntPtr)0xc;
                        return;
                    }
                    if (pos.Y >= ClientSize.Height - 8)
                    {
                        m.Result = (IntPtr)0xf;
                        return;
                    }
                }
                // Points outside the bands, and every other message, go to the default handler.
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                // Exceptions are traced, not rethrown. If one occurs before base.WndProc, that
                // message gets no default handling.
                objUtil.Write_Trace("Error in Preferences.: " + ex.Message);
            }

        }
        /// <summary>
        /// Restores the layout for the normal 793x545 window using fixed coordinates. The password
        /// link sits 10 pixels left of the upgrade button when that button is visible; e.g. Left
        /// 662 and a link width of 100 give 552. Otherwise the link's right edge lines up with the
        /// button's right edge. AlignAutoUpdateControl runs before the form size is set.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        private void AlignCtrlDefault()
        {
            pnl_TopRight.Left = 712;
            btnUpgrade.Left = 662;
            pictHelp.Left = 751;
            if (btnUpgrade.Visible)
            {
                lblChangePswd.Left = (btnUpgrade.Left - lblChangePswd.Width) - 10;
            }
            else
            {
                lblChangePswd.Left = (btnUpgrade.Right) - lblChangePswd.Width;
            }
            lblAppUsername.Left = 432;

            tab_PrefTabCntrl.Width = 760;
            tab_PrefTabCntrl.Height = 430;
            lbl_BlueStrip.Width = 618;
            pic_TopSeparator.Left = 400;
            pictResize.Visible = false;
            AlignAutoUpdateControl();
            this.Size = new System.Drawing.Size(793, 545);

        }
        /// <summary>
        /// Pressing the mouse where this handler is attached moves the window. Mouse capture is
        /// released and WM_NCLBUTTONDOWN is sent with hit-test 2 (HTCAPTION), so Windows treats the
        /// press as a title-bar drag. This is skipped while maximized.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (!m_WindowMaximized)
                {
                    Preferences.ReleaseCapture();
                    Preferences.SendMessage(this.Handle, Preferences.WM_NCLBUTTONDOWN, 2, 0);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.Form1_MouseDown: " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps the top-right panel 6 pixels from the form's right edge at y 5, with the separator
        /// flush right and 6 pixels below the panel. Example: form width 793 and panel width 70
        /// place the panel at x 717.
        /// </summary>
        private void MoveTopRightPanel()
        {
            try
            {
                pnl_TopRight.Location = new Point(this.Width - (pnl_TopRight.Width + 6), 5);
                pic_TopSeparator.Location = new Point(this.Width - pic_TopSeparator.Width, pnl_TopRight.Bottom + 6);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.MoveTopRightPanel: " + ex.Message);
            }
        }
        /// <summary>
        /// Paints the whole background without calling the base method. It fills the client area
        /// near-white, then draws a 1-pixel gray line along each outer edge, sized from Width and
        /// Height. The fill is skipped when the client area has no width or height.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Will not fix Code Review changes.")]
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            try
            {
                Rectangle ClientRectangle = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
                Rectangle BottomLineRectangle = new Rectangle(0, this.Height - 1, this.Width, 1);
                Rectangle LeftLineRectangle = new Rectangle(0, 0, 1, this.Height);
                Rectangle TopLineRectangle = new Rectangle(0, 0, this.Width, 1);
                Rectangle RightLineRectangle = new Rectangle(this.Width - 1, 0, 1, this.Height);
                if (ClientRectangle.Width > 0 && ClientRectangle.Height > 0)
                {
                    SolidBrush customform = new SolidBrush(System.Drawing.Color.FromArgb(251, 253, 254));
                    e.Graphics.FillRectangle(customform, ClientRectangle);
                }

                e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(255, 144, 144, 144)), BottomLineRectangle);
                e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(255, 144, 144, 144)), LeftLineRectangle);
                e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(255, 144, 144, 144)), TopLineRectangle);
                e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(255, 144, 144, 144)), RightLineRectangle);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.OnPaintBackground: " + ex.Message);
            }
        }

        /// <summary>
        /// Repaints the tab control after the form moves, so its custom drawing is redrawn at the
        /// new position.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        private void Preferences_Move(object sender, EventArgs e)
        {
            try
            {
                tab_PrefTabCntrl.Invalidate();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.Preferences_Move: " + ex.Message);
            }
        }
        /// <summary>
        /// Draws the logo at (50, 10) at its natural size. It draws the min/max/close image at y 5,
        /// with x taken from the form's Location.X plus its width, minus the image width and 50.
        /// </summary>
        private void DrawImages(Graphics g)
        {
            try
            {
                g.DrawImage(this.m_BriveDorLogo, 50, 10, m_BriveDorLogo.Width, m_BriveDorLogo.Height);
                g.DrawImage(Resources.ide_MinMaxClose, new Point(this.Location.X + this.Width - (Resources.ide_MinMaxClose.Width + 50), 5));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.DrawImages: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds the blue strip from three images. The center image is tiled starting at the left
        /// cap's width plus 5, across the strip width minus the right cap width and 17. Then the
        /// left cap is drawn at x 5 and the right cap flush with the strip's right edge; each cap
        /// is disposed right after drawing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        private void lbl_BlueStrip_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Graphics h = e.Graphics;
                Image itemticked = Resources.pref_strip_topcenter;
                TextureBrush tbrush = new TextureBrush(itemticked, WrapMode.Tile);
                Rectangle rect = new Rectangle(Resources.pref_strip_topleft.Width + 5, 0, lbl_BlueStrip.Width - Resources.pref_strip_topright.Width - 17, itemticked.Height);
                h.FillRectangle(tbrush, rect);

                MyBitmap = Resources.pref_strip_topleft;
                if (MyBitmap != null)
                {
                    h.DrawImage(MyBitmap, 5, 0, MyBitmap.Width, MyBitmap.Height);
                    MyBitmap.Dispose();
                }

                MyBitmap = Resources.pref_strip_topright;
                if (MyBitmap != null)
                {
                    h.DrawImage(MyBitmap, lbl_BlueStrip.Width - MyBitmap.Width, 0, MyBitmap.Width, MyBitmap.Height);
                    MyBitmap.Dispose();
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.lbl_BlueStrip_Paint: " + ex.Message);
            }
        }

        /// <summary>
        /// Forces the tab control to repaint when a tab is selected. A sender that is not a
        /// TabControlEx becomes null, and the resulting exception is traced.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        private void tab_MainTabCntrl_Selected(object sender, TabControlEventArgs e)
        {
            try
            {
                (sender as TabControlEx).Invalidate();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.tab_MainTabCntrl_Selected: " + ex.Message);
            }
        }

        /// <summary>
        /// On every paint, the patch is resized to a 5-pixel-high bar 13 pixels narrower than the
        /// blue strip. It is placed 9 pixels right of the strip's left edge, directly under its
        /// bottom, so it follows the strip after resizes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        private void lbl_TabControlPatch_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                lbl_TabControlPatch.Size = new Size(lbl_BlueStrip.Width - 13, 5);
                lbl_TabControlPatch.Location = new Point(lbl_BlueStrip.Left + 9, (lbl_BlueStrip.Bottom));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.lbl_TabControlPatch_Paint: " + ex.Message);
            }
        }
        /// <summary>
        /// Shows a hand cursor over the change-password link; Preferences_MouseMove and
        /// Panel_MouseMove set it back to default.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        private void lblChangePswd_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.Hand;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.lblChangePswd_MouseMove: " + ex.Message);
            }
        }

        /// <summary>
        /// Moving over the form itself resets the cursor to default and removes all tooltips.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        private void Preferences_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                toolTip1.RemoveAll();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.Preferences_MouseMove: " + ex.Message);
            }
        }

        /// <summary>
        /// Paints three light 15-pixel bands across the panel, each starting 10 pixels below one of
        /// three controls, so the bands move with those controls.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        private void panelGeneral_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                SolidBrush brushobj = new SolidBrush(System.Drawing.Color.FromArgb(251, 251, 251));
                Rectangle l1rect = new Rectangle(0, cmbCDPFreq.Bottom + 10, panelGeneral.Width, 15);
                e.Graphics.FillRectangle(brushobj, l1rect);

                l1rect = new Rectangle(0, txtVSStemppath.Bottom + 10, panelGeneral.Width, 15);
                e.Graphics.FillRectangle(brushobj, l1rect);

                l1rect = new Rectangle(0, textBox_MPC.Bottom + 10, panelGeneral.Width, 15);
                e.Graphics.FillRectangle(brushobj, l1rect);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.panelGeneral_Paint: " + ex.Message);
            }
        }

        private void panelAdvanced_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Uses fixed coordinates: a light 20-pixel band at y 218 as wide as panelGeneral, and a
        /// blue-gray block at (167, 38) sized 393x160.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        private void panelNetwork_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                SolidBrush brushobj = new SolidBrush(System.Drawing.Color.FromArgb(251, 251, 251));
                Rectangle l1rect = new Rectangle(0, 218, panelGeneral.Width, 20);
                e.Graphics.FillRectangle(brushobj, l1rect);
                brushobj = new SolidBrush(System.Drawing.Color.FromArgb(223, 231, 245));
                l1rect = new Rectangle(167, 38, 393, 160);
                e.Graphics.FillRectangle(brushobj, l1rect);
            }

            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.panelNetwork_Paint: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies the same cursor and tooltip reset as Preferences_MouseMove to the panels this
        /// handler is attached to.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Will not fix Code Review changes.")]
        private void Panel_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                toolTip1.RemoveAll();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.Panel_MouseMove: " + ex.Message);
            }
        }
        #endregion Private member function

        /// <summary>
        /// Moves an encrypted file's content to a new name. It reads the old file, writes the text
        /// as UTF-16 (Encoding.Unicode) under the new name, and deletes the old file only when that
        /// write reports success. It returns true even when there is nothing to copy or the write
        /// fails, and false only when an exception is thrown. The delete path is built by plain
        /// concatenation, so sFolderPath must end with a path separator.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "Will not fix Code Review changes.")]
        private bool ReadEncFromOldFileAndWriteToNewFile(string sFolderPath, string sOldEncFileName, string sNewEncFileName)
        {
            string sEncData = string.Empty;
            try
            {
                objUtil.Read_File(sFolderPath, sOldEncFileName, ref sEncData);

                if (!string.IsNullOrEmpty(sEncData))
                {
                    if (objUtil.WriteFile(sFolderPath, sNewEncFileName, sEncData, Encoding.Unicode))
                    {
                        Util.Delete(false, sFolderPath + sOldEncFileName);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
