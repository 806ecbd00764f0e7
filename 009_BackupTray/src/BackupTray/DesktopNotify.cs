/*
 * Shows a borderless popup anchored 10 pixels inside the bottom-right corner of the primary
 * screen's working area, with the account name, storage quota and one of three content panels: an
 * error message, backup or restore counts, or the next-schedule status. Most values come from
 * Util.ReadUserProfile, called with a folder built from LOCALPATH and IBCOMMON, a per-user
 * subfolder named by strUserName, a profile-name resource and a section name. Callers set the name
 * with SetUserName, optionally set an error text with SetErrorMessage, then call
 * InitialPanelSettings, which picks the panel, stacks the visible panels vertically and sizes the
 * form to fit. The ProgressType setter then adds or removes the sync-progress panel under
 * whichever panel is visible and re-anchors the form. The same sync check runs again each time the
 * form becomes visible.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

using BackupTray.Properties;
using Cursors = System.Windows.Forms.Cursors;
using DialogResult = System.Windows.Forms.DialogResult;

using IDComponent;
using IDComponent.AppResource;
using IDComponent.Utility;

using UserControls;
using UserControls.Utility;
using IDComponent.Windows;

#endregion

namespace BackupTray
{
	public class DesktopNotify : Form
	{
		#region Variables and Declarations

		/// <summary>
		/// Sent together with ReleaseCapture by the mouse-down handlers, so a press on the form or
		/// the name label acts like a press on a title bar and the borderless form can be dragged.
		/// </summary>
		public const int WM_NCLBUTTONDOWN = 0xA1;
		public const int HT_CAPTION = 0x2;
		public const int WM_SCH = 23228;

		/// <summary>
		/// Filled by FileReadWrite.GetLocalandAppDataPath. Several methods replace an empty result
		/// with the executable's folder plus a trailing backslash, so LOCALPATH + IBCOMMON + "\\"
		/// forms a folder path.
		/// </summary>
		private string LOCALPATH = "";
		private string FILEPATHNAME = "";
		/// <summary>
		/// These four resource strings are loaded in the constructor and passed to every
		/// ReadUserProfile call. The IBWINSERVERINI reads go to the per-user subfolder, and the
		/// IBWINIDRIVEINI reads go to the shared folder.
		/// </summary>
		private string IBCOMMON = "";
		private string IBWINSERVERINI = "";
		private string IBWINIDRIVEINI = "";
		private string ELMERAIDRIVE = "";
        /// <summary>
        /// File name of the GUI executable. The schedule link looks for it in LOCALPATH and checks
        /// whether it is running.
        /// </summary>
        private string BRIVEDOR_GUI_EXE_NAME = String.Empty;
		/// <summary>
		/// Set only by SetUserName. It builds the per-user profile folder and is compared with the
		/// stored "Username" to decide whether the sync panel is shown.
		/// </summary>
		private string strUserName = "";
		
		// Mobile only license for accounts
		private bool bIsMobileOnlyAcc;

		/// <summary>
		/// Created in Load, ChangeDisplayTextToRestore, GetQuotaValue and lblMore_Click, and also
		/// in InitialPanelSettings when it is still null. Each creation replaces the previous
		/// instance, which the trace calls in the catch blocks then use.
		/// </summary>
		private Util objUtil;
		/// <summary>
		/// Set by InitialPanelSettings. OnPaintBackground draws the separator under the logo only
		/// while both this flag and g_bShowUpgrade are false.
		/// </summary>
		private bool g_bQuotaExceed;
		private bool g_bShowUpgrade;
		public string g_strWinType = "";
		private ResourceManager resourceManager = Properties.Resources.ResourceManager;

		/// <summary>
		/// Backing field of ProgressType; the setter writes it before laying out the sync panel.
		/// </summary>
		private ProgressType m_progressType;

		#endregion

		/// <summary>
		/// Used with WM_NCLBUTTONDOWN/HT_CAPTION to start a window drag.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		/// <summary>
		/// Returns the window handle as an int, or 0 when no top-level window has the given title;
		/// lnklbl_Sch_LinkClicked tests that 0.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern int FindWindow(string lpClassName, string lpWindowName);

		/// <summary>
		/// Brings an existing window to the front when the schedule link finds it already open.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool SetForegroundWindow(int hWnd);

		[DllImport("user32")]
		public static extern bool ReleaseCapture();


		#region Constructor

		/// <summary>
		/// objUtil is always null while the constructor runs, so the null check in the catch is
		/// what keeps a construction error from throwing a second exception. Such errors are
		/// swallowed without a trace.
		/// </summary>
		public DesktopNotify()
		{
			try
			{
				InitializeComponent();
				this.Icon = Properties.Resources.form_icon;
				
				// Resource lookups by key. These must precede any profile read, because every path
				// and file argument is built from them.
				IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
				IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
				ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
				IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
                BRIVEDOR_GUI_EXE_NAME = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME");

				// With no border or caption, the form draws its own outline in OnPaintBackground
				// and is moved through the mouse-down handlers.
				FormBorderStyle = FormBorderStyle.None;
				this.DoubleBuffered = true;
				this.SetStyle(ControlStyles.ResizeRedraw, true);
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true); //Reduces flicker during painting.
				// UserPaint with AllPaintingInWmPaint routes background and foreground painting
				// through WM_PAINT, so the gradient in OnPaintBackground is drawn in the same pass
				// as the controls.
				this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint, true);

				// Runs after InitializeComponent so the controls it localizes already exist. Later
				// code still overwrites many label texts with GetLocalizedMessage.
				LocalizationUtility.RenderControls(this);
			}
			catch (Exception e)
			{
				if (objUtil != null)
					objUtil.Write_Trace("Tray - Error in DesktopNotify, Reason: " + e.ToString());
			}
		}
		#endregion

        /// <summary>
        /// Outlines the sync panel. The rectangle starts at -1 and is one pixel larger than the
        /// panel; DrawRoundedRectangle then insets it by the pen width of 1. For a 418x61 panel
        /// this gives a path from (0,0) to (417,60), which lies on the panel's outermost pixels.
        /// </summary>
        private void pnlSyncProgress_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;
                Rectangle rec = new Rectangle(-1, -1, this.pnlSyncProgress.Width + 1, this.pnlSyncProgress.Height + 1);
                Pen p = new Pen(Color.FromArgb(148, 196, 191));

                Graphics graph = this.CreateGraphics();
                DrawRoundedRectangle(g, rec, 1, p, Color.Transparent);

                p.Dispose();
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("Error in DesktopNotify.pnlSyncProgress_Paint: " + ex.Message);
            }
        }

		/// <summary>
		/// Stores the user name for the per-user paths and shows it as the title.
		/// InitialPanelSettings reads the title text for the mobile-only and backup-set checks, so
		/// this method must run first.
		/// </summary>
		public void SetUserName(string strUsrName)
		{
			try
			{
				this.strUserName = strUsrName;
				this.lblUnameTitle.Text = strUsrName;
				lnklbl_Reactivate_DNFrm.Visible = false;
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.SetUserName: " + ex.Message);
			}
		}

		/// <summary>
		/// Rebuilds the paths and objUtil, then sets the count captions and heading for restore or
		/// backup according to the stored schedule job type.
		/// </summary>
		public void ChangeDisplayTextToRestore()
		{
			try
			{
				string strScheduleType = String.Empty;

                FileReadWrite objFileReadWrite = new FileReadWrite();
                objFileReadWrite.GetLocalandAppDataPath(ref LOCALPATH, ref FILEPATHNAME);

                // An empty path from GetLocalandAppDataPath falls back to the executable's folder,
                // so profile reads still resolve.
                if (LOCALPATH == "")
                {
                    LOCALPATH = Path.GetDirectoryName(Application.ExecutablePath) + "\\";
                }

			    objUtil = new Util(LOCALPATH, FILEPATHNAME);
			    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SCH_JOBTYPE",
			                                   ref strScheduleType);

				// Only the exact value "2" selects the restore wording. Any other value, including
				// an empty one when the key is missing, uses the backup wording.
				if (strScheduleType.Equals("2"))
				{
					lblConsidered_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_FILES_CONS_RESTORE");
					lblInError_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_FILES_FAIL_RESTORE");
					lblBackedUp_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_FILES_NOW_RESTORE");
					lblInSync_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_LOC") ;
					this.lblBackupStatus_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_RESTORE_STATUS");
				}
				else
				{
					lblConsidered_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_FILES_CONS_BACKUP");
					lblInError_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_FILES_FAIL_BACKUP");
					lblBackedUp_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_FILES_NOW_BACKUP");
					lblInSync_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_ACC") ;
					this.lblBackupStatus_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_BACKUP_STATUS");

					// Backup branch only. When both the last scheduled set and the current account
					// are stored, a device-based set or a set name ending in "[local]" (compared
					// in lower case) switches the in-sync caption and heading to the device
					// wording.
					string strLastBackupSetUsed = string.Empty;
					objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE,
					                               "LastSchBkpset", ref strLastBackupSetUsed);
				    if (!string.IsNullOrEmpty(strLastBackupSetUsed))
				    {
				    	string strCurrAccount = string.Empty;
				    	objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CURRBACC",
				    	                               ref strCurrAccount);
				    	if(!string.IsNullOrEmpty(strCurrAccount))
				    	{
				    		// Bug #6748: It should show "files in my devices" for device based (deleted) backupsets
				    		if ((objUtil.GetBackupsetType(strLastBackupSetUsed, strCurrAccount))
				    		     == BackupSetType.DeviceBased || strLastBackupSetUsed.ToLower().EndsWith("[local]"))
				    		{
				    			this.lblInSync_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_DEVC");
				    			this.lblBackupStatus_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_LOCAL_BKP_STATUS");
				    		}
				    	}
				    }
				}
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.ChangeDisplayTextToRestore: " + ex.Message);
			}
		}

		/// <summary>
		/// Lays out the form for one window type. After Trim and ToLower, "errornotification",
		/// "desktopnotification" and "status" each choose a panel. Any other value matches no case,
		/// but the sync-panel update and re-anchoring after the switch still run. bShowUpgrade
		/// places pnl_Upgrade above the chosen panel, and bShowUpgrade1 (desktop case only)
		/// replaces the counts with a quota-full message.
		/// </summary>
		public void InitialPanelSettings(string strWinType, long nTotCnt, long nTotSyncCnt, long nTotErrCnt,
			                                 long nTotBkdCnt, string strNextTransferTime, 
                                             bool bShowUpgrade, bool bShowUpgrade1)
		{
			string strAbortByUser = string.Empty;
			string strCutOff = string.Empty;
			bool bShowCuttime = false;
			bool bBackupsetIsDevBased = false;
			string strCurrBackupSet = string.Empty;
			// Creates objUtil only when no earlier call has done so; the paths use the same
			// fallback as ChangeDisplayTextToRestore.
			if(objUtil == null)
			{
				FileReadWrite objFileReadWrite = new FileReadWrite();
				objFileReadWrite.GetLocalandAppDataPath(ref LOCALPATH, ref FILEPATHNAME);

                if (LOCALPATH == "")
                {
                    LOCALPATH = Path.GetDirectoryName(Application.ExecutablePath) + "\\";
                }

				objUtil = new Util(LOCALPATH, FILEPATHNAME);
			}
			
			// The account check uses the title text set by SetUserName, trimmed.
			bIsMobileOnlyAcc = objUtil.CheckforMobileOnlyAcc(this.lblUnameTitle.Text.Trim());
			// This test uses the raw argument, case-sensitive and untrimmed, unlike the switch
			// below. For an exact "status", strCurrBackupSet stays empty.
			if(strWinType != "status")
			{
				objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LastSchBkpset", ref strCurrBackupSet);
			}
			// Device-based when Util reports DeviceBased or the name ends in "[local]". With an
			// empty set name the suffix test is false, so the result rests on GetBackupsetType
			// alone.
			if ((objUtil.GetBackupsetType(strCurrBackupSet, this.lblUnameTitle.Text.Trim())) == BackupSetType.DeviceBased ||strCurrBackupSet.ToLower().EndsWith("[local]"))
			    bBackupsetIsDevBased = true;
			
			// Mobile-only account without a device-based set: only the upgrade panel with the
			// mobile-only notice is shown. The switch, the sync update and the code after it are
			// skipped.
			if(bIsMobileOnlyAcc && !bBackupsetIsDevBased)
			{
				pnl_DesktopNotify.Hide();
				pnl_Error.Hide();
				pnl_Status.Hide();
				pnlSyncProgress.Hide();
				lblMoreSpace_DNFrm.Hide();
				lblQuota_DNFrm.Hide();
				prgs_Quota.Hide();
				pnl_Upgrade.Top = pict_Logo.Bottom + 10;
				pnl_Upgrade.Show();
				lblUpto5GB_DNFrm.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
				lblUpto5GB_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_ACCT_MOBILE_ONLY");							
				// With the designer values, pict_Logo.Bottom is 11+36=47, so pnl_Upgrade.Top is 57
				// and its Bottom is 57+182=239. The form becomes 453x249.
				Size = new Size(453, pnl_Upgrade.Bottom + 10);
				// Bottom-right anchor with a 10-pixel margin. For example, a working area whose
				// right edge is 1920 gives Left = 1920-453-10 = 1457.
				Left = Screen.PrimaryScreen.WorkingArea.Right - Width - 10;
				Top = Screen.PrimaryScreen.WorkingArea.Bottom - Height - 10;
			}
			else
			{
				pnl_DesktopNotify.Show();
				pnl_Error.Show();
				pnl_Status.Show();
				pnlSyncProgress.Show();
				lblMoreSpace_DNFrm.Show();
				lblQuota_DNFrm.Show();
				prgs_Quota.Show();
                lblUpto5GB_DNFrm.Font = new System.Drawing.Font("Arial", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
                		
				try
			{
				// Runs first so the captions exist before the rows are measured and stacked. It
				// also recreates objUtil with fresh paths.
				ChangeDisplayTextToRestore();

				strWinType = strWinType.Trim().ToLower();
				// Fills the quota label, progress bar and upgrade text. The quota-full branch of
				// the desktop case runs later and can overwrite that text.
				GetQuotaValue();
				switch (strWinType)
				{
					// Error view. The panel height follows the message label, so the text from
					// SetErrorMessage must already be set. When no upgrade panel is shown, the
					// reactivation link is placed under the message inside the panel.
					case "errornotification":
						pnl_DesktopNotify.Visible = false;
						pnl_Status.Visible = false;
						pnl_Error.Visible = true;
						pnl_Error.Height = lblErrorMessage_DNFrm.Bottom + 5;
						pnl_Upgrade.Top = pict_Logo.Bottom + 20;
                        if (bShowUpgrade)
                        {
							pnl_Upgrade.Visible = true;
							pnl_Error.Top = pnl_Upgrade.Bottom + 10;
							g_bShowUpgrade = true;
                        }
                        else
                        {
							pnl_Upgrade.Visible = false;
							pnl_Error.Top = pict_Logo.Bottom + 20;
							// Controls.Add moves the link from the form into pnl_Error, so the
							// Location set next is in panel coordinates.
							pnl_Error.Controls.Add(lnklbl_Reactivate_DNFrm);
							lnklbl_Reactivate_DNFrm.Location = new Point(lblErrorMessage_DNFrm.Left,
							                                             lblErrorMessage_DNFrm.Bottom + 5);
							lnklbl_Reactivate_DNFrm.BringToFront();
							pnl_Error.Height = lnklbl_Reactivate_DNFrm.Bottom + 5;
                        }
						Size = new Size(453, pnl_Error.Bottom + 10);
						break;
					
					case "desktopnotification":
						// Device-based set on a mobile-only account: quota widgets are hidden and
						// bShowUpgrade is forced on, so the upgrade panel shows the mobile-only
						// notice above the counts.
						if(bIsMobileOnlyAcc && bBackupsetIsDevBased)
						{
							lblQuota_DNFrm.Hide();
							prgs_Quota.Hide();
							lblMoreSpace_DNFrm.Hide();
							bShowUpgrade = true;
							lblUpto5GB_DNFrm.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel,((byte)(0)));
							lblUpto5GB_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_ACCT_MOBILE_ONLY_NOTIFIC");	
						}
						else
						{
							lblQuota_DNFrm.Show();
							prgs_Quota.Show();
							lblMoreSpace_DNFrm.Show();
                            lblUpto5GB_DNFrm.Font = new System.Drawing.Font("Arial", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel,((byte)(0)));
						}

                        lnklbl_Reactivate_DNFrm.Visible = false;
                        this.pnl_Status.Visible = false;
						pnl_DesktopNotify.Visible = true;
						pnl_Error.Visible = false;
						pnl_Upgrade.Top = pict_Logo.Bottom + 20;
						// The considered row is shown only for a positive total. Zero or a
						// negative value hides both the label and its count.
						if (nTotCnt > 0)
						{
							lblConsideredCount_DNFrm.Visible = true;
							lblConsideredCount_DNFrm.Text = Convert.ToString(nTotCnt);
							lblConsidered_DNFrm.Visible = true;
						}
						else
						{
							lblConsideredCount_DNFrm.Visible = false;
							lblConsidered_DNFrm.Visible = false;
						}
						lblInSyncCount_DNFrm.Text = Convert.ToString(nTotSyncCnt);
						lblInErrorCount_DNFrm.Text = Convert.ToString(nTotErrCnt);
						lblBackedUpCount_DNFrm.Text = Convert.ToString(nTotBkdCnt);

                        // An abort reason of "1" prefixes the next-schedule text with the
                        // localized cutoff message and the stored cutoff time plus a newline. It
                        // also sets bShowCuttime, which enlarges the panel further down.
                        this.objUtil.ReadUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "ABORT_REASON_sch", ref strAbortByUser);
                        if (!string.IsNullOrEmpty(strAbortByUser))
                        {
                            if (strAbortByUser == "1")
                            {
                                this.objUtil.ReadUserProfile(this.LOCALPATH + this.IBCOMMON + "\\" + this.strUserName + "\\", this.IBWINSERVERINI, this.ELMERAIDRIVE, "CUTOFFTIME_ABORT", ref strCutOff);
                                strCutOff = LocalizationUtility.GetLocalizedMessage("MSG_CUTOFFTIME_LOG") + strCutOff + Environment.NewLine;
                                bShowCuttime = true;
                            }
						}

                        // strCutOff is still empty unless the abort reason was "1", so normally
                        // only the next-transfer text shows.
                        this.lblNextSchedule_DNFrm.Text = strCutOff + strNextTransferTime;
                    
						// Rows are stacked 10 pixels apart below the considered row. The error row
						// is included only when errors exist. With designer sizes (considered row
						// at 23, height 15), in-sync goes to 48, in-error to 73 and backed-up to
						// 98.
						if (nTotErrCnt > 0)
						{
							lblInError_DNFrm.Visible = true;
							lblInErrorCount_DNFrm.Visible = true;							
							lblInSync_DNFrm.Top = lblConsidered_DNFrm.Bottom + 10;
							lblInSyncCount_DNFrm.Top = lblInSync_DNFrm.Top;
							lblInError_DNFrm.Top = lblInSync_DNFrm.Bottom + 10;
							lblInErrorCount_DNFrm.Top = lblInError_DNFrm.Top;
							lblBackedUp_DNFrm.Top = lblInError_DNFrm.Bottom + 10;
							lblBackedUpCount_DNFrm.Top = bufferedPanel1.Top;
							bufferedPanel1.Top = lblBackedUp_DNFrm.Top + 10;

						}
						else
						{
							lblInError_DNFrm.Visible = false;
							lblInErrorCount_DNFrm.Visible = false;
							lblInSync_DNFrm.Top = lblConsidered_DNFrm.Bottom + 10;
							lblInSyncCount_DNFrm.Top = lblInSync_DNFrm.Top;
							lblBackedUp_DNFrm.Top = lblInSync_DNFrm.Bottom + 10;
							bufferedPanel1.Top = lblBackedUp_DNFrm.Top;
						}
						// The [more] link follows the backed-up row, and the schedule text sits 20
						// pixels below it.
						lblMore_DNFrm.Top = lblBackedUp_DNFrm.Top;
						lblNextSchedule_DNFrm.Top = lblBackedUp_DNFrm.Bottom + 20;
						// The upgrade panel keeps the Top set above (logo bottom + 20), and the
						// counts panel goes 5 pixels below it.
						if (bShowUpgrade)
						{
							pnl_Upgrade.Visible = true;
							pnl_DesktopNotify.Top = pnl_Upgrade.Bottom + 5;
							g_bShowUpgrade = true;
							// Quota full: every count row and [more] are hidden, and the schedule
							// text moves up to the considered row's position so the panel shrinks.
							if(bShowUpgrade1)
							{
								lblConsidered_DNFrm.Hide();
                                lblInSync_DNFrm.Hide();
                                lblInError_DNFrm.Hide();
							lblBackedUp_DNFrm.Hide();
																
                                lblConsideredCount_DNFrm.Hide();
                                lblInSyncCount_DNFrm.Hide();
                                lblInErrorCount_DNFrm.Hide();
							lblBackedUpCount_DNFrm.Hide();
								lblMore_DNFrm.Hide();
								g_bQuotaExceed = true;
                               
								lblUpto5GB_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_USED_ALLOWED_SPACE");
								lblMoreSpace_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_FUTHER_BACKUP_UPGRADE");
								lblMoreSpace_DNFrm.Font = new Font(Program.strFontName, (float)9.5, FontStyle.Bold);
                               
                                lblNextSchedule_DNFrm.Top = lblConsidered_DNFrm.Top;
							}
						}
						else
						{
							pnl_DesktopNotify.Top = pict_Logo.Bottom + 20;
							pnl_Upgrade.Visible = false;
							Size = new Size(453, pnl_DesktopNotify.Bottom + 10);
							g_bShowUpgrade = false;
						}
                		
                        // The panel height follows the schedule label's bottom plus 10, and the
                        // form height is set from the panel.
                        pnl_DesktopNotify.Size = new Size(418, this.lblNextSchedule_DNFrm.Bottom + 10);
                		
						Size = new Size(453, pnl_DesktopNotify.Bottom + 10);
                        // The extra cutoff line needs room, so the panel gets a fixed height of
                        // 170, the label grows by 15 and the form is resized again.
                        if(bShowCuttime)
                        {
                            pnl_DesktopNotify.Size = new Size(418, 170);
                            lblNextSchedule_DNFrm.Size = new Size(lblNextSchedule_DNFrm.Width, lblNextSchedule_DNFrm.Height + 15);
                            Size = new Size(453, pnl_DesktopNotify.Bottom + 10);
                        }
                		
						break;
					
					// Status view: the next-schedule text or a cancelled-account notice, with the
					// upgrade panel above it when requested.
					case "status":
						pnl_DesktopNotify.Visible = false;
						pnl_Status.Visible = true;
						pnl_Error.Visible = false;
						this.lblNextSchStatus_DNFrm.Text = strNextTransferTime;
						// Resets the bar text before GetQuotaValue recomputes the percentage.
						prgs_Quota.ProgressText = "0%";
                        GetQuotaValue();
						pnl_Upgrade.Top = pict_Logo.Bottom + 20;

						string strReturnValue = "";
						this.lblNextSchStatus_DNFrm.Font = new Font(Program.strFontName, (float)9.5,
						                                                   FontStyle.Regular);
						lnklbl_Reactivate_DNFrm.Visible = false;
						// A true result with "C" or "E" shows the cancelled notice with the
						// reactivation link and hides the upgrade panel. A true result with any
						// other value skips all the sizing in this case.
						if (this.objUtil.CheckForCancelAccount(this.strUserName,"", ref strReturnValue))
				        {
						    if (!string.IsNullOrEmpty(strReturnValue) && (strReturnValue == "C" || strReturnValue == "E"))
						    {
                                bShowUpgrade = false;
						        this.lblNextSchStatus_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_ACCOUNT_CANC") ;
						        this.lblNextSchStatus_DNFrm.Font = new Font(Program.strFontName, (float) 10.5,
						                                                    FontStyle.Bold);
						        pnl_Status.Controls.Add(lnklbl_Reactivate_DNFrm);
						        lnklbl_Reactivate_DNFrm.Visible = true;
						        lnklbl_Reactivate_DNFrm.BringToFront();
						        lnklbl_Reactivate_DNFrm.Location = new Point(lblNextSchStatus_DNFrm.Left,
						                                                     lblNextSchStatus_DNFrm.Bottom + 5);
						        pnl_Status.Top = pict_Logo.Bottom + 20;
						        pnl_Status.Height = lnklbl_Reactivate_DNFrm.Bottom + 5;
						        pnl_Upgrade.Visible = false;
						        Size = new Size(453, pnl_Status.Bottom + 10);
						        g_bShowUpgrade = false;
						    }
						}
						else
                        {
					        // Matches two fixed English phrases in the caller's text. On a match,
					        // the text is replaced by the localized no-jobs message and the
					        // schedule link is placed under it.
					        if ( strNextTransferTime.Contains("No scheduled backup job") || 
                                 strNextTransferTime.Contains("no scheduled jobs"))
					        {
					            this.lblNextSchStatus_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_NOT_SCH_ANY_JOBS");
					            // The label auto-sizes but wraps at its 400-pixel maximum width,
					            // so the height is measured to place the link and size the panel.
					            lblNextSchStatus_DNFrm.Height = CalcLabelHeight(this.lblNextSchStatus_DNFrm);
					            lnklbl_Sch_DNFrm.Left = this.lblNextSchStatus_DNFrm.Left;
					            lnklbl_Sch_DNFrm.Top = this.lblNextSchStatus_DNFrm.Bottom + 5;
					            pnl_Status.Height = lnklbl_Sch_DNFrm.Bottom + 5;
					        }
					        else
					        {
					            lblNextSchStatus_DNFrm.Height = CalcLabelHeight(this.lblNextSchStatus_DNFrm);
					            this.pnl_Status.Height = this.lblNextSchStatus_DNFrm.Bottom + 5;
					            lnklbl_Sch_DNFrm.Visible = false;
					        }

					        if (bShowUpgrade)
					        {
					            pnl_Upgrade.Visible = true;
					            pnl_Status.Top = pnl_Upgrade.Bottom + 5;
					            Size = new Size(453, pnl_Status.Bottom + 10);
					            g_bShowUpgrade = true;
					            g_bQuotaExceed = true;
					        }
					        else
					        {
					            pnl_Status.Top = pict_Logo.Bottom + 20;
					            pnl_Upgrade.Visible = false;
					            Size = new Size(453, pnl_Status.Bottom + 10);
					            g_bShowUpgrade = false;
					        }
					    }
						break;
				}

				// Sync panel decision. The per-user "Sync" section must hold SyncEnabled "1", and
				// the stored last user name must equal strUserName exactly; otherwise the sync
				// panel is hidden.
				string nEnable = string.Empty; 
				string strLastUserName = string.Empty;
				objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref nEnable);
				objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Username", ref strLastUserName);

				if (strLastUserName == strUserName)
				{
					this.ProgressType = nEnable.Equals("1") ? ProgressType.BriveDorSync : ProgressType.BriveDor;
				}
				else
				{
					this.ProgressType = ProgressType.BriveDor;
				}
				
				// Re-anchors the form after the height changes above.
				Left = Screen.PrimaryScreen.WorkingArea.Right - Width - 10;
				Top = Screen.PrimaryScreen.WorkingArea.Bottom - Height - 10;
			}
			catch (Exception er)
			{
				objUtil.Write_Trace("Error in DesktopNotify.InitialPanelSettings: " + er.Message);
			}
				
			}
		}

        /// <summary>
        /// Setting BriveDorSync shows the sync panel 5 pixels under the first visible panel,
        /// checked in the order status, desktop, error, then upgrade, and sizes the form to its
        /// bottom + 5. Any other value hides it and fits the form to the visible panel. Each UI
        /// change is marshalled with Invoke when the caller is off the UI thread.
        /// </summary>
        public ProgressType ProgressType
        {
            set
            {
                try
                {
                    this.m_progressType = value;
                    int formHeight = this.Height;

                    switch (m_progressType)
                    {
                        case ProgressType.BriveDorSync:
                            if (this.pnlSyncProgress.InvokeRequired)
                            {
                                this.pnlSyncProgress.Invoke((MethodInvoker)delegate { this.pnlSyncProgress.Show(); });
                            }
                            else
                            {
                                this.pnlSyncProgress.Show();
                            }

                            int syncPnlTop;
                            if (this.pnl_Status.Visible)
                            {
                                syncPnlTop = this.pnl_Status.Bottom + 5;
                            }
                            else if (this.pnl_DesktopNotify.Visible)
                            {
                                syncPnlTop = this.pnl_DesktopNotify.Bottom + 5;
                            }
                            else if (this.pnl_Error.Visible)
                            {
                                syncPnlTop = this.pnl_Error.Bottom + 5;
                            }
                            else
                            {
                                syncPnlTop = this.pnl_Upgrade.Bottom + 5;
                            }

                            if (this.pnlSyncProgress.InvokeRequired)
                            {
                                this.pnlSyncProgress.Invoke((MethodInvoker)delegate { this.pnlSyncProgress.Top = syncPnlTop; });
                            }
                            else
                            {
                                this.pnlSyncProgress.Top = syncPnlTop;
                            }

                            if(this.InvokeRequired)
                            {
                                this.Invoke((MethodInvoker)delegate{this.Size = new System.Drawing.Size(453,this.pnlSyncProgress.Bottom + 5);});
                            }
                            else
                            {
                                this.Size = new System.Drawing.Size(453, this.pnlSyncProgress.Bottom + 5);
                            }
                            break;

                        case ProgressType.BriveDor:
                        case ProgressType.Sync:
                        default:
                            if (pnlSyncProgress.InvokeRequired)
                            {
                                this.pnlSyncProgress.Invoke((MethodInvoker)delegate { this.pnlSyncProgress.Hide(); });
                            }
                            else
                            {
                                this.pnlSyncProgress.Hide();
                            }

                            // When none of the three panels is visible, formHeight keeps the
                            // current Height and the form is not resized.
                            if (this.pnl_Status.Visible)
                            {
                                formHeight = this.pnl_Status.Bottom + 5;
                            }
                            else if (this.pnl_DesktopNotify.Visible)
                            {
                                formHeight = this.pnl_DesktopNotify.Bottom + 5;
                            }
                            else if (this.pnl_Error.Visible)
                            {
                                formHeight = this.pnl_Error.Bottom + 5;
                            }

                            if (this.InvokeRequired)
                            {
                                this.Invoke((MethodInvoker)delegate { this.Height = formHeight; });
                            }
                            else
                            {
                                this.Height = formHeight;
                            }
                            break;
                    }

                    // Re-anchors the form after the height change, on the UI thread if needed.
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)delegate
                        {
                            this.Left = Screen.PrimaryScreen.WorkingArea.Right - this.Width - 10;
                            this.Top = Screen.PrimaryScreen.WorkingArea.Bottom - this.Height - 10;
                        });
                    }
                    else
                    {
                        this.Left = Screen.PrimaryScreen.WorkingArea.Right - this.Width - 10;
                        this.Top = Screen.PrimaryScreen.WorkingArea.Bottom - this.Height - 10;
                    }
                }
                catch (Exception ex)
                {
                    this.objUtil.Write_Trace("Error in ProgressType.Setter :" + ex.ToString());
                    return;
                }
            }
            get { return this.m_progressType; }
        }

        /// <summary>
        /// Measures the word-wrapped text within the label's client width, with unlimited height.
        /// The result is at least one font line, plus the label's vertical padding. For example, a
        /// measured 28 with font height 14 and no padding gives 28, and a measured 10 gives 14. Any
        /// failure returns 0.
        /// </summary>
        public int CalcLabelHeight(Label lbl)
        {
            try
            {
                Size constraintSize = new Size(lbl.ClientSize.Width, Int32.MaxValue);
                constraintSize = TextRenderer.MeasureText(lbl.Text, lbl.Font, constraintSize,
                                                          TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak);
                int labelSingleLineHeight = constraintSize.Height;
                if (labelSingleLineHeight < lbl.Font.Height)
                {
                    labelSingleLineHeight = lbl.Font.Height;
                }
                return labelSingleLineHeight + lbl.Padding.Vertical;
            }
            catch
            {
                return 0;
            }
        }

		/// <summary>
		/// Builds a closed path from four corner arcs of diameter CornerRadius, inset by the pen
		/// width so the stroke stays inside Bounds, then fills it and strokes it. With the radius
		/// of 1 used throughout, the corners are practically square.
		/// </summary>
		private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
		{
			try{
				// The inset is rounded up to whole pixels: a 1.0 pen insets by 1 and a 1.5 pen by
				// 2.
				int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
				Bounds = Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);
				DrawPen.EndCap = DrawPen.StartCap = LineCap.Round;
				GraphicsPath gfxPath = new GraphicsPath();
				// Arcs start at 180, 270, 0 and 90 degrees and each sweeps 90 degrees, tracing the
				// top-left, top-right, bottom-right and bottom-left corners in order.
				// CloseAllFigures adds the final edge.
				gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
				gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
				gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
				gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
				gfxPath.CloseAllFigures();
				gfx.FillPath(new SolidBrush(FillColor), gfxPath);
				gfx.DrawPath(DrawPen, gfxPath);
			}
			catch(Exception ex){
				objUtil.Write_Trace("Error in DesktopNotify.DrawRoundedRectangle: " + ex.Message);	
			}
		}

		/// <summary>
		/// Draws a separator 2 pixels under bufferedPanel1 through a separate Graphics on the
		/// panel, then the panel border through the event's Graphics.
		/// </summary>
		private void pnl_DesktopNotify_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				Graphics g = e.Graphics;
				Pen p = new Pen(Color.FromArgb(197, 212, 221));
				Graphics graph = pnl_DesktopNotify.CreateGraphics();
				graph.DrawLine(p, pnl_DesktopNotify.Left, bufferedPanel1.Bottom + 2, pnl_DesktopNotify.Width - 15, bufferedPanel1.Bottom + 2);
				p.Dispose();

				Rectangle rec1 = new Rectangle(-1, -1, pnl_DesktopNotify.Width + 1, pnl_DesktopNotify.Height + 1);
				p = new Pen(Color.FromArgb(132, 190, 231));
				graph = CreateGraphics();
				DrawRoundedRectangle(g, rec1, 1, p, Color.Transparent);
				
				p.Dispose();
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.pnl_DesktopNotify_Paint: " + ex.Message);
			}
		}

		/// <summary>
		/// Paints a vertical gradient over the client area, a 1-pixel outline, and a separator
		/// under the logo only when no upgrade or quota notice is flagged.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
        {
			try
			{
				Rectangle r = new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

				Rectangle bottomBorder = new Rectangle(0, this.Height - 1, this.Width, 1);
				Rectangle leftBorder = new Rectangle(0, 0, 1, this.Height);
				Rectangle topBorder = new Rectangle(0, 0, this.Width, 1);
				Rectangle rightBorder = new Rectangle(this.Width - 1, 0, 1, this.Height);
				
				// LinearGradientBrush rejects a rectangle with zero width or height, so the fill
				// is skipped for an empty client area.
				if (r.Width > 0 && r.Height > 0)
				{
					LinearGradientBrush brush = new LinearGradientBrush(r,
					                                                    Color.FromArgb((255), 251, 253, 254),
					                                                    Color.FromArgb((255), 210, 226, 238),
					                                                    LinearGradientMode.Vertical);
					e.Graphics.FillRectangle(brush, r);
				}

				Graphics g = e.Graphics;
				Rectangle rec = new Rectangle(-1, -1, this.Width + 1, this.Height + 1);
				Pen p = new Pen(Color.FromArgb(120, 150, 166));
				Graphics graph = CreateGraphics();
				DrawRoundedRectangle(g, rec, 1, p, Color.Transparent);

				p.Dispose();

				// With designer values the separator runs at y = 47+10 = 57, from x 26 to 426.
				if (!g_bQuotaExceed && !g_bShowUpgrade)
				{
				p = new Pen(Color.FromArgb(197, 212, 221));
				int y = this.pict_Logo.Bottom + 10;
				graph.DrawLine(p, 26, y, 426, y);
				}
				p.Dispose();
				graph.Dispose();
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.OnPaintBackground: " + ex.Message);
			}
		}

		/// <summary>
		/// Releases the mouse capture and sends a caption press, so dragging anywhere on the
		/// background moves the window.
		/// </summary>
		private void DesktopNotify_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				DesktopNotify.ReleaseCapture();
				DesktopNotify.SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.DesktopNotify_MouseDown: " + ex.Message);
			}
		}

		/// <summary>
		/// Hides rather than closes, so the form and its fields remain for the next
		/// InitialPanelSettings call.
		/// </summary>
		private void pic_Close_Click(object sender, EventArgs e)
		{
			try
			{
				this.Hide();
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.pic_Close_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Sets the error text and styles it. InitialPanelSettings later sizes the error panel from
		/// this label, so this must run before it for the error view.
		/// </summary>
		public void SetErrorMessage(string strMessage)
		{
			try
			{
				lblErrorMessage_DNFrm.Text = "";
				lblErrorMessage_DNFrm.Text = strMessage;
				lblErrorMessage_DNFrm.Font = new Font(Program.strFontName, (float) 9.5, FontStyle.Regular);
				lnklbl_Reactivate_DNFrm.Visible = false;
				if (lblErrorMessage_DNFrm.Text.Contains("error report"))
				{
					int intLinkArea = 0;
					intLinkArea = lblErrorMessage_DNFrm.Text.IndexOf("error report");

					// IndexOf must be greater than 0, so the phrase is linked only when it does
					// not start the text. The length 12 is the length of "error report".
					if (intLinkArea > 0)
					{
						lblErrorMessage_DNFrm.LinkArea = new LinkArea(intLinkArea, 12);
					}
				}

				if (lblErrorMessage_DNFrm.Text.Contains("account") &&
				    lblErrorMessage_DNFrm.Text.Contains("cancelled"))
				{
					lblErrorMessage_DNFrm.Font = new Font(Program.strFontName, (float) 10.5, FontStyle.Bold);
					int count = 0;
					count = lblErrorMessage_DNFrm.Text.IndexOf("\n");
					lnklbl_Reactivate_DNFrm.Location = new Point(lblErrorMessage_DNFrm.Left,
					                                             lblErrorMessage_DNFrm.Bottom + 10);
					lnklbl_Reactivate_DNFrm.Visible = true;
					// Processes pending window messages, such as repaints from the changes above,
					// before the link area is set.
					Application.DoEvents();
					// The link starts just after the first newline. Text with no newline, or with
					// one at index 0, gets no new link area.
					if (count > 0)
					{
						lblErrorMessage_DNFrm.LinkArea = new LinkArea(count + 1,
						                                              lblErrorMessage_DNFrm.Text.Length - count + 1);
					}
				}
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.SetErrorMessage: " + ex.Message);
			}

		}

		/// <summary>
		/// Returns true only when PLAN equals "unpaid" ignoring case and surrounding spaces, and
		/// the per-user QUOTALIMIT trims to "1". The local Util here hides the field, so the catch
		/// still traces through the field.
		/// </summary>
		private bool CheckforQuotaExceed(string strUserName)
		{
			string strQuotaLimit = "";
			string strCurrentPlan = "";
			try
			{
                FileReadWrite objFileReadWrite = new FileReadWrite();
                objFileReadWrite.GetLocalandAppDataPath(ref LOCALPATH, ref FILEPATHNAME);

                if (LOCALPATH == "")
                {
                    LOCALPATH = Path.GetDirectoryName(Application.ExecutablePath) + "\\";
                }

                Util objUtil = new Util(LOCALPATH, FILEPATHNAME);
				
				objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PLAN", ref strCurrentPlan);
                if (strCurrentPlan.Trim().ToLower() == "Unpaid".ToLower())
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "QUOTALIMIT", ref strQuotaLimit);
					if (strQuotaLimit.Trim() == "1")
						return true;
					else
						return false;
				}
				else
					return false;
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.CheckforQuotaExceed: " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Rebuilds the paths and objUtil, sets the logo, loads quota figures unless the account is
		/// mobile-only, and anchors the form.
		/// </summary>
		private void DesktopNotify_Load(object sender, EventArgs e)
		{
			try
			{
				FileReadWrite objFileReadWrite = new FileReadWrite();
				objFileReadWrite.GetLocalandAppDataPath(ref LOCALPATH, ref FILEPATHNAME);
				objUtil = new Util(LOCALPATH, FILEPATHNAME);
				
				string strAppName = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("Id");
				pict_Logo.Image = Properties.Resources.preference_logo;
				if(!bIsMobileOnlyAcc)
				GetQuotaValue();
				Left = Screen.PrimaryScreen.WorkingArea.Right - Width - 10;
				Top = Screen.PrimaryScreen.WorkingArea.Bottom - Height - 10;
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.DesktopNotify_Load: " + ex.Message);
			}
		}

		/// <summary>
		/// Reads the total quota and used bytes, treating blanks as "0". The percentage is
		/// used*100/total, truncated and clamped to 0..100; for example, 450 used of 1000 gives
		/// 45000/1000 = 45. The upgrade text then depends on CheckforQuotaExceed.
		/// </summary>
		private void GetQuotaValue()
		{
			string strTotalQuota;
			string strQuotaUsed;
			int nPercentageUsed = 0;
			double dblPercentageValue = 0;

            FileReadWrite objFileReadWrite = new FileReadWrite();

			try
			{
                objFileReadWrite.GetLocalandAppDataPath(ref LOCALPATH, ref FILEPATHNAME);

                objUtil = new Util(LOCALPATH, FILEPATHNAME);
				
				strTotalQuota = "";
				objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "TQUOTA", ref strTotalQuota);
				if (strTotalQuota.Trim() == "")
					strTotalQuota = "0";

				strQuotaUsed = "";
				objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "USPACEBYTES", ref strQuotaUsed);
				if (strQuotaUsed.Trim() == "")
					strQuotaUsed = "0";

				dblPercentageValue = (Convert.ToDouble(strQuotaUsed)) * 100;
				double dTemp = dblPercentageValue / Convert.ToDouble(strTotalQuota);
				nPercentageUsed = (int)dTemp;

				string strUsedValue = string.Empty;
				// Formats the "used of total" text from the localized pattern, with both byte
				// counts passed through Util.FormatSize.
				lblQuota_DNFrm.Text = string.Format( LocalizationUtility.GetLocalizationString("MSG_OF_USED"), 
				                                     Util.FormatSize(Convert.ToInt64(strQuotaUsed)), 
				                                     Util.FormatSize(Convert.ToInt64(strTotalQuota)));

				if (nPercentageUsed > 100)
				{
					nPercentageUsed = 100;
				}
				else if (nPercentageUsed < 0)
				{
					nPercentageUsed = 0;
				}

				prgs_Quota.Value = nPercentageUsed;
				prgs_Quota.ProgressText = nPercentageUsed.ToString() + "%";
				if (CheckforQuotaExceed(strUserName.Trim()))
				{
					lblUpto5GB_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_USED_ALLOWED_SPACE");
					lblMoreSpace_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_FUTHER_BACKUP_UPGRADE");
					lblMoreSpace_DNFrm.Font = new Font(Program.strFontName, (float)9.5, FontStyle.Bold);
				}
				else
				{
					lblUpto5GB_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_DATA_PROTECTED_UPTO") + Util.FormatSize(Convert.ToInt64(strTotalQuota));
					lblMoreSpace_DNFrm.Text = LocalizationUtility.GetLocalizedMessage("MSG_MORE_SPACE");
                    lblMoreSpace_DNFrm.Font = new Font(Program.strFontName, (float)13.5, FontStyle.Bold);
				}
				// The label auto-sizes with a 280-pixel maximum width, so its height is recomputed
				// after the text and font change.
				this.lblUpto5GB_DNFrm.Height = this.CalcLabelHeight(lblUpto5GB_DNFrm);
    
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.GetQuotaValue: " + ex.Message);
			}
		}

		/// <summary>
		/// Opens the error-report window only while the message still contains the linked phrase.
		/// </summary>
		private void lblErrorMessage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				if (lblErrorMessage_DNFrm.Text.Contains("error report"))
				{
					SendErrorReport obj = new SendErrorReport("");
					obj.Show();
				}
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.lblErrorMessage_LinkClicked: " + ex.Message);
			}
		}

		private void lblUnameTitle_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				DesktopNotify.ReleaseCapture();
				DesktopNotify.SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.lblUnameTitle_MouseDown: " + ex.Message);
			}
		}

		/// <summary>
		/// Opens the stored session file in Notepad; a blank or missing SessionFile value does
		/// nothing.
		/// </summary>
		private void lblMore_Click(object sender, EventArgs e)
		{
			string strSessionFile = "";
			try
			{
				objUtil = new Util(LOCALPATH, FILEPATHNAME);
				objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SessionFile", ref strSessionFile);
				if (strSessionFile.Trim() != "")
					Process.Start("notepad.exe", strSessionFile.Trim());
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.lblMore_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// When no window has the given title (handle 0) or the GUI executable is not running,
		/// starts it from LOCALPATH with "schtab" if the file exists. Otherwise it brings the found
		/// window to the front.
		/// </summary>
		private void lnklbl_Sch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				int num = FindWindow(null, "BriveDor");
                if (num == 0 || !Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, false))
				{
                    if (System.IO.File.Exists(LOCALPATH + BRIVEDOR_GUI_EXE_NAME))
					{
                        Process.Start(LOCALPATH + BRIVEDOR_GUI_EXE_NAME, "schtab");
					}
				}
				else
				{
					DesktopNotify.SetForegroundWindow(num);
					Application.DoEvents();
				}
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.lnklbl_Sch_LinkClicked: " + ex.Message);
			}
		}

		/// <summary>
		/// The tooltip text is assigned on each hover from the localized strings.
		/// </summary>
		private void pic_Close_MouseHover(object sender, EventArgs e)
		{
			try
			{
				toolTips.SetToolTip(pic_Close, ToolTips.GetLocalizationString("TT_CLOSE"));
			}
			catch (Exception ex)
			{
                objUtil.Write_Trace("Error in DesktopNotify.pic_Close_MouseHover: " + ex.Message);
			}
		}
		
		private void prgs_Quota_MouseHover(object sender, EventArgs e)
		{
			try
			{
				toolTips.SetToolTip(prgs_Quota, ToolTips.GetLocalizationString("TT_TOTSTORAGESPACEUSED"));
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.prgs_Quota_MouseHover: " + ex.Message);
			}
		}

		private void lblQuota_MouseHover(object sender, EventArgs e)
		{
			try
			{
				toolTips.SetToolTip(lblQuota_DNFrm, ToolTips.GetLocalizationString("TT_TOTSTORAGESPACEUSED"));
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.lblQuota_MouseHover: " + ex.Message);
			}
		}

		private void pnl_Upgrade_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				Graphics g = e.Graphics;
				Rectangle rec = new Rectangle(-1, -1, pnl_Upgrade.Width + 1, pnl_Upgrade.Height + 1);
				Pen p = new Pen(Color.FromArgb(223, 183, 183));
				Graphics graph = CreateGraphics();
				DrawRoundedRectangle(g, rec, 1, p, Color.Transparent);
				
				p.Dispose();
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.pnl_DesktopNotify_Paint: " + ex.Message);
			}
		}

		/// <summary>
		/// Opens the reactivation resource string with the user name appended, through the shell.
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ReActivateLink") + strUserName);					
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.linkLabel1_LinkClicked: " + ex.Message);
			}
		}

        /// <summary>
        /// Locks on the label object so concurrent callers update it one at a time. lockTaken
        /// ensures Monitor.Exit runs only after a successful Enter, and off-thread calls marshal
        /// the text change with Invoke.
        /// </summary>
        public void UpdateSyncProgress(string progress)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this.lblSyncProgress_DNFrm, ref lockTaken);
                if (this.lblSyncProgress_DNFrm.InvokeRequired)
                {
                    this.lblSyncProgress_DNFrm.Invoke((MethodInvoker)delegate { this.lblSyncProgress_DNFrm.Text = progress; });
                }
                else
                {
                    this.lblSyncProgress_DNFrm.Text = progress;
                }
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("Error in UpdateSyncProgress : " + ex.ToString());
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this.lblSyncProgress_DNFrm);
                }
            }
        }

        /// <summary>
        /// Shared border painter for pnl_Status and pnl_Error; it uses the sender's size, and any
        /// exception is ignored.
        /// </summary>
        private void Panels_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Rectangle rec = new Rectangle(-1, -1, (sender as Panel).Width + 1, (sender as Panel).Height + 1);
                Pen p = new Pen(Color.FromArgb(132, 190, 231));
                
                Graphics graph = CreateGraphics();
                DrawRoundedRectangle(e.Graphics, rec, 1, p, Color.Transparent);
                
                p.Dispose();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Overrides the in-sync caption. ChangeDisplayTextToRestore overwrites it on the next
        /// InitialPanelSettings call.
        /// </summary>
        internal void SetSyncCaption(string sSyncCaption)
        {
            try
            {
                this.lblInSync_DNFrm.Text = sSyncCaption;
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("Error in SetSyncCaption: " + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Each time the form becomes visible, repeats the sync check from the end of
        /// InitialPanelSettings. Hiding changes nothing.
        /// </summary>
        private void DesktopNotify_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.Visible)
                {
                    string nEnable = string.Empty;
                    string strLastUserName = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref nEnable);
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Username", ref strLastUserName);

                    if (strLastUserName == strUserName)
                    {
                        this.ProgressType = nEnable.Equals("1") ? ProgressType.BriveDorSync : ProgressType.BriveDor;
                    }
                    else
                    {
                        this.ProgressType = ProgressType.BriveDor;
                    }
                }
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace(" Error in DesktopNotify_VisibleChanged : " + ex.ToString());
            }
        }

		/// <summary>
		/// Takes the user name from the title, or from the stored "UserName" when the title is
		/// empty. The local strUserName hides the field.
		/// </summary>
		private void btnUpgradeNow_Click(object sender, EventArgs e)
		{
			string strUserName = "";
			try
			{
				if (!string.IsNullOrEmpty(lblUnameTitle.Text))
					strUserName = lblUnameTitle.Text.Trim();
				else
					objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);

                // When no open form has that name, the indexer returns null and the next call
                // throws into the catch.
                Preferences objPref =(Preferences)Application.OpenForms["Preferences"];
				objPref.CallBriveDorWebLinks("upgrade",strUserName);
				
			}
			catch (Exception ex)
			{
				objUtil.Write_Trace("Error in DesktopNotify.btnUpgradeNow_Click: " + ex.Message);
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Owns the tooltip component, which Dispose releases with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblUnameTitle;
		private System.Windows.Forms.Label lblQuota_DNFrm;
		private System.Windows.Forms.Panel pnl_DesktopNotify;
		private System.Windows.Forms.Label lblConsidered_DNFrm;
		private System.Windows.Forms.Label lblBackedUp_DNFrm;
		private System.Windows.Forms.Label lblInSync_DNFrm;
		private System.Windows.Forms.Label lblConsideredCount_DNFrm;
		private System.Windows.Forms.Label lblBackedUpCount_DNFrm;
		private System.Windows.Forms.Label lblMore_DNFrm;
		public UserControls.ProgressBar prgs_Quota;
		private System.Windows.Forms.PictureBox pic_Close;
		private System.Windows.Forms.PictureBox pict_Logo;
		private System.Windows.Forms.Label lblInSyncCount_DNFrm;
		private System.Windows.Forms.Panel pnl_Upgrade;
		private System.Windows.Forms.PictureBox pictUpgradeIcon;
		private System.Windows.Forms.Label lblInError_DNFrm;
		private System.Windows.Forms.Label lblInErrorCount_DNFrm;
		private System.Windows.Forms.Label lblNextSchedule_DNFrm;
		private System.Windows.Forms.Panel pnl_Status;
		private System.Windows.Forms.LinkLabel lnklbl_Sch_DNFrm;
		private System.Windows.Forms.Label lblNextSchStatus_DNFrm;
		private System.Windows.Forms.ToolTip toolTips;
		private System.Windows.Forms.Label lblMoreSpace_DNFrm;
		private System.Windows.Forms.Label lblUpto5GB_DNFrm;
		private System.Windows.Forms.LinkLabel lnklbl_Reactivate_DNFrm;
		private System.Windows.Forms.Label lblBackupStatus_DNFrm;
		private System.Windows.Forms.Panel pnlSyncProgress;
		private System.Windows.Forms.Label lblSyncPerc_DNFrm;
		private System.Windows.Forms.Label lblSyncProgress_DNFrm;
		private System.Windows.Forms.Label lblSyncStatus_DNFrm;
		private System.Windows.Forms.Panel pnl_Error;
		private System.Windows.Forms.LinkLabel lblErrorMessage_DNFrm;
		private UserControls.CustomButton btnUpgradeNow_DNFrm;
		private UserControls.BufferedFlowLayoutPanel bufferedPanel1;

		/// <summary>
		/// Disposes the component container only on explicit disposal, then lets the base form
		/// release its handle and controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and wires the controls. Panel positions here are only starting points, since
		/// InitialPanelSettings and ProgressType move them, and Load, VisibleChanged, MouseDown and
		/// the Paint handlers are attached here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesktopNotify));
			this.lblUnameTitle = new System.Windows.Forms.Label();
			this.lblQuota_DNFrm = new System.Windows.Forms.Label();
			this.pnl_DesktopNotify = new System.Windows.Forms.Panel();
			this.lblBackupStatus_DNFrm = new System.Windows.Forms.Label();
			this.lblNextSchedule_DNFrm = new System.Windows.Forms.Label();
			this.lblInError_DNFrm = new System.Windows.Forms.Label();
			this.lblInErrorCount_DNFrm = new System.Windows.Forms.Label();
			this.lblInSyncCount_DNFrm = new System.Windows.Forms.Label();
			this.lblConsideredCount_DNFrm = new System.Windows.Forms.Label();
			this.lblBackedUp_DNFrm = new System.Windows.Forms.Label();
			this.lblInSync_DNFrm = new System.Windows.Forms.Label();
			this.lblConsidered_DNFrm = new System.Windows.Forms.Label();
			this.pic_Close = new System.Windows.Forms.PictureBox();
			this.pict_Logo = new System.Windows.Forms.PictureBox();
			this.pnl_Upgrade = new System.Windows.Forms.Panel();
			this.lblMoreSpace_DNFrm = new System.Windows.Forms.Label();
			this.lblUpto5GB_DNFrm = new System.Windows.Forms.Label();
			this.pictUpgradeIcon = new System.Windows.Forms.PictureBox();
			this.pnl_Status = new System.Windows.Forms.Panel();
			this.lnklbl_Sch_DNFrm = new System.Windows.Forms.LinkLabel();
			this.lblNextSchStatus_DNFrm = new System.Windows.Forms.Label();
			this.toolTips = new System.Windows.Forms.ToolTip(this.components);
			this.lnklbl_Reactivate_DNFrm = new System.Windows.Forms.LinkLabel();
			this.pnlSyncProgress = new System.Windows.Forms.Panel();
			this.lblSyncPerc_DNFrm = new System.Windows.Forms.Label();
			this.lblSyncProgress_DNFrm = new System.Windows.Forms.Label();
			this.lblSyncStatus_DNFrm = new System.Windows.Forms.Label();
			this.pnl_Error = new System.Windows.Forms.Panel();
			this.lblErrorMessage_DNFrm = new System.Windows.Forms.LinkLabel();
			this.bufferedPanel1 = new UserControls.BufferedFlowLayoutPanel();
			this.lblBackedUpCount_DNFrm = new System.Windows.Forms.Label();
			this.lblMore_DNFrm = new System.Windows.Forms.Label();
			this.btnUpgradeNow_DNFrm = new UserControls.CustomButton();
			this.prgs_Quota = new UserControls.ProgressBar();
			this.pnl_DesktopNotify.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pic_Close)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pict_Logo)).BeginInit();
			this.pnl_Upgrade.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictUpgradeIcon)).BeginInit();
			this.pnl_Status.SuspendLayout();
			this.pnlSyncProgress.SuspendLayout();
			this.pnl_Error.SuspendLayout();
			this.bufferedPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblUnameTitle
			// 
			this.lblUnameTitle.BackColor = System.Drawing.Color.Transparent;
			this.lblUnameTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblUnameTitle.Location = new System.Drawing.Point(153, 6);
			this.lblUnameTitle.Name = "lblUnameTitle";
			this.lblUnameTitle.Size = new System.Drawing.Size(268, 18);
			this.lblUnameTitle.TabIndex = 29;
			this.lblUnameTitle.Text = "jdoe@mail.example";
			this.lblUnameTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblUnameTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblUnameTitle_MouseDown);
			// 
			// lblQuota_DNFrm
			// 
			this.lblQuota_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblQuota_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblQuota_DNFrm.Location = new System.Drawing.Point(166, 35);
			this.lblQuota_DNFrm.Name = "lblQuota_DNFrm";
			this.lblQuota_DNFrm.Size = new System.Drawing.Size(198, 15);
			this.lblQuota_DNFrm.TabIndex = 30;
			this.lblQuota_DNFrm.Text = "450.25 MB of 5 GB";
			this.lblQuota_DNFrm.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblQuota_DNFrm.MouseHover += new System.EventHandler(this.lblQuota_MouseHover);
			// 
			// pnl_DesktopNotify
			// 
			this.pnl_DesktopNotify.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(224)))), ((int)(((byte)(239)))));
			this.pnl_DesktopNotify.Controls.Add(this.bufferedPanel1);
			this.pnl_DesktopNotify.Controls.Add(this.lblBackupStatus_DNFrm);
			this.pnl_DesktopNotify.Controls.Add(this.lblNextSchedule_DNFrm);
			this.pnl_DesktopNotify.Controls.Add(this.lblInError_DNFrm);
			this.pnl_DesktopNotify.Controls.Add(this.lblInErrorCount_DNFrm);
			this.pnl_DesktopNotify.Controls.Add(this.lblInSyncCount_DNFrm);
			this.pnl_DesktopNotify.Controls.Add(this.lblConsideredCount_DNFrm);
			this.pnl_DesktopNotify.Controls.Add(this.lblBackedUp_DNFrm);
			this.pnl_DesktopNotify.Controls.Add(this.lblInSync_DNFrm);
			this.pnl_DesktopNotify.Controls.Add(this.lblConsidered_DNFrm);
			this.pnl_DesktopNotify.Location = new System.Drawing.Point(20, 100);
			this.pnl_DesktopNotify.Name = "pnl_DesktopNotify";
			this.pnl_DesktopNotify.Size = new System.Drawing.Size(418, 152);
			this.pnl_DesktopNotify.TabIndex = 35;
			this.pnl_DesktopNotify.Paint += new System.Windows.Forms.PaintEventHandler(this.pnl_DesktopNotify_Paint);
			// 
			// lblBackupStatus_DNFrm
			// 
			this.lblBackupStatus_DNFrm.AutoSize = true;
			this.lblBackupStatus_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblBackupStatus_DNFrm.Location = new System.Drawing.Point(12, 3);
			this.lblBackupStatus_DNFrm.Name = "lblBackupStatus_DNFrm";
			this.lblBackupStatus_DNFrm.Size = new System.Drawing.Size(89, 15);
			this.lblBackupStatus_DNFrm.TabIndex = 43;
			this.lblBackupStatus_DNFrm.Text = "Backup status";
			// 
			// lblNextSchedule_DNFrm
			// 
			this.lblNextSchedule_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblNextSchedule_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblNextSchedule_DNFrm.Location = new System.Drawing.Point(12, 118);
			this.lblNextSchedule_DNFrm.Name = "lblNextSchedule_DNFrm";
			this.lblNextSchedule_DNFrm.Size = new System.Drawing.Size(403, 34);
			this.lblNextSchedule_DNFrm.TabIndex = 42;
			this.lblNextSchedule_DNFrm.Text = "Your next scheduled event will start on";
			// 
			// lblInError_DNFrm
			// 
			this.lblInError_DNFrm.AutoSize = true;
			this.lblInError_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblInError_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblInError_DNFrm.Location = new System.Drawing.Point(11, 65);
			this.lblInError_DNFrm.Name = "lblInError_DNFrm";
			this.lblInError_DNFrm.Size = new System.Drawing.Size(126, 15);
			this.lblInError_DNFrm.TabIndex = 41;
			this.lblInError_DNFrm.Text = "Files failed to backup:";
			// 
			// lblInErrorCount_DNFrm
			// 
			this.lblInErrorCount_DNFrm.AutoSize = true;
			this.lblInErrorCount_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblInErrorCount_DNFrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblInErrorCount_DNFrm.Location = new System.Drawing.Point(298, 64);
			this.lblInErrorCount_DNFrm.Name = "lblInErrorCount_DNFrm";
			this.lblInErrorCount_DNFrm.Size = new System.Drawing.Size(22, 16);
			this.lblInErrorCount_DNFrm.TabIndex = 40;
			this.lblInErrorCount_DNFrm.Text = "10";
			// 
			// lblInSyncCount_DNFrm
			// 
			this.lblInSyncCount_DNFrm.AutoSize = true;
			this.lblInSyncCount_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblInSyncCount_DNFrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblInSyncCount_DNFrm.Location = new System.Drawing.Point(298, 43);
			this.lblInSyncCount_DNFrm.Name = "lblInSyncCount_DNFrm";
			this.lblInSyncCount_DNFrm.Size = new System.Drawing.Size(22, 16);
			this.lblInSyncCount_DNFrm.TabIndex = 40;
			this.lblInSyncCount_DNFrm.Text = "25";
			// 
			// lblConsideredCount_DNFrm
			// 
			this.lblConsideredCount_DNFrm.AutoSize = true;
			this.lblConsideredCount_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblConsideredCount_DNFrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblConsideredCount_DNFrm.Location = new System.Drawing.Point(298, 22);
			this.lblConsideredCount_DNFrm.Name = "lblConsideredCount_DNFrm";
			this.lblConsideredCount_DNFrm.Size = new System.Drawing.Size(29, 16);
			this.lblConsideredCount_DNFrm.TabIndex = 38;
			this.lblConsideredCount_DNFrm.Text = "375";
			// 
			// lblBackedUp_DNFrm
			// 
			this.lblBackedUp_DNFrm.AutoSize = true;
			this.lblBackedUp_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblBackedUp_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblBackedUp_DNFrm.Location = new System.Drawing.Point(11, 86);
			this.lblBackedUp_DNFrm.Name = "lblBackedUp_DNFrm";
			this.lblBackedUp_DNFrm.Size = new System.Drawing.Size(126, 15);
			this.lblBackedUp_DNFrm.TabIndex = 36;
			this.lblBackedUp_DNFrm.Text = "Files backed up now :";
			// 
			// lblInSync_DNFrm
			// 
			this.lblInSync_DNFrm.AutoSize = true;
			this.lblInSync_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblInSync_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblInSync_DNFrm.Location = new System.Drawing.Point(11, 44);
			this.lblInSync_DNFrm.Name = "lblInSync_DNFrm";
			this.lblInSync_DNFrm.Size = new System.Drawing.Size(213, 15);
			this.lblInSync_DNFrm.TabIndex = 35;
			this.lblInSync_DNFrm.Text = "Files already present in your account :";
			// 
			// lblConsidered_DNFrm
			// 
			this.lblConsidered_DNFrm.AutoSize = true;
			this.lblConsidered_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblConsidered_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblConsidered_DNFrm.Location = new System.Drawing.Point(11, 23);
			this.lblConsidered_DNFrm.Name = "lblConsidered_DNFrm";
			this.lblConsidered_DNFrm.Size = new System.Drawing.Size(165, 15);
			this.lblConsidered_DNFrm.TabIndex = 32;
			this.lblConsidered_DNFrm.Text = "Files considered for backup: ";
			// 
			// pic_Close
			// 
			this.pic_Close.BackColor = System.Drawing.Color.Transparent;
			this.pic_Close.Image = global::BackupTray.Properties.Resources.ide_pic_Close;
			this.pic_Close.Location = new System.Drawing.Point(432, 10);
			this.pic_Close.Name = "pic_Close";
			this.pic_Close.Size = new System.Drawing.Size(9, 10);
			this.pic_Close.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pic_Close.TabIndex = 37;
			this.pic_Close.TabStop = false;
			this.pic_Close.Click += new System.EventHandler(this.pic_Close_Click);
			this.pic_Close.MouseHover += new System.EventHandler(this.pic_Close_MouseHover);
			// 
			// pict_Logo
			// 
			this.pict_Logo.BackColor = System.Drawing.Color.Transparent;
			this.pict_Logo.Image = global::BackupTray.Properties.Resources.ide_pref_logo;
			this.pict_Logo.Location = new System.Drawing.Point(20, 11);
			this.pict_Logo.Name = "pict_Logo";
			this.pict_Logo.Size = new System.Drawing.Size(91, 36);
			this.pict_Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pict_Logo.TabIndex = 38;
			this.pict_Logo.TabStop = false;
			// 
			// pnl_Upgrade
			// 
			this.pnl_Upgrade.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(236)))), ((int)(((byte)(236)))));
			this.pnl_Upgrade.Controls.Add(this.btnUpgradeNow_DNFrm);
			this.pnl_Upgrade.Controls.Add(this.lblMoreSpace_DNFrm);
			this.pnl_Upgrade.Controls.Add(this.lblUpto5GB_DNFrm);
			this.pnl_Upgrade.Controls.Add(this.pictUpgradeIcon);
			this.pnl_Upgrade.Location = new System.Drawing.Point(20, 270);
			this.pnl_Upgrade.Name = "pnl_Upgrade";
			this.pnl_Upgrade.Size = new System.Drawing.Size(418, 182);
			this.pnl_Upgrade.TabIndex = 42;
			this.pnl_Upgrade.Paint += new System.Windows.Forms.PaintEventHandler(this.pnl_Upgrade_Paint);
			// 
			// lblMoreSpace_DNFrm
			// 
			this.lblMoreSpace_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblMoreSpace_DNFrm.Font = new System.Drawing.Font("Arial", 13.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblMoreSpace_DNFrm.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(80)))), ((int)(((byte)(104)))));
			this.lblMoreSpace_DNFrm.Location = new System.Drawing.Point(125, 90);
			this.lblMoreSpace_DNFrm.Name = "lblMoreSpace_DNFrm";
			this.lblMoreSpace_DNFrm.Size = new System.Drawing.Size(272, 32);
			this.lblMoreSpace_DNFrm.TabIndex = 46;
			this.lblMoreSpace_DNFrm.Text = "For more storage space";
			// 
			// lblUpto5GB_DNFrm
			// 
			this.lblUpto5GB_DNFrm.AutoSize = true;
			this.lblUpto5GB_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblUpto5GB_DNFrm.Font = new System.Drawing.Font("Arial", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblUpto5GB_DNFrm.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(80)))), ((int)(((byte)(104)))));
			this.lblUpto5GB_DNFrm.Location = new System.Drawing.Point(125, 21);
			this.lblUpto5GB_DNFrm.MaximumSize = new System.Drawing.Size(280, 0);
			this.lblUpto5GB_DNFrm.Name = "lblUpto5GB_DNFrm";
			this.lblUpto5GB_DNFrm.Size = new System.Drawing.Size(206, 48);
			this.lblUpto5GB_DNFrm.TabIndex = 45;
			this.lblUpto5GB_DNFrm.Text = "Your PC data is only protected up to ";
			// 
			// pictUpgradeIcon
			// 
			this.pictUpgradeIcon.Image = global::BackupTray.Properties.Resources.ide_notification_alerticon;
			this.pictUpgradeIcon.Location = new System.Drawing.Point(16, 21);
			this.pictUpgradeIcon.Name = "pictUpgradeIcon";
			this.pictUpgradeIcon.Size = new System.Drawing.Size(84, 74);
			this.pictUpgradeIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictUpgradeIcon.TabIndex = 44;
			this.pictUpgradeIcon.TabStop = false;
			// 
			// pnl_Status
			// 
			this.pnl_Status.BackColor = System.Drawing.Color.Transparent;
			this.pnl_Status.Controls.Add(this.lnklbl_Sch_DNFrm);
			this.pnl_Status.Controls.Add(this.lblNextSchStatus_DNFrm);
			this.pnl_Status.Location = new System.Drawing.Point(20, 460);
			this.pnl_Status.Name = "pnl_Status";
			this.pnl_Status.Size = new System.Drawing.Size(418, 36);
			this.pnl_Status.TabIndex = 48;
			this.pnl_Status.Paint += new System.Windows.Forms.PaintEventHandler(this.Panels_Paint);
			// 
			// lnklbl_Sch_DNFrm
			// 
			this.lnklbl_Sch_DNFrm.AutoSize = true;
			this.lnklbl_Sch_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lnklbl_Sch_DNFrm.Location = new System.Drawing.Point(224, 8);
			this.lnklbl_Sch_DNFrm.Name = "lnklbl_Sch_DNFrm";
			this.lnklbl_Sch_DNFrm.Size = new System.Drawing.Size(195, 15);
			this.lnklbl_Sch_DNFrm.TabIndex = 43;
			this.lnklbl_Sch_DNFrm.TabStop = true;
			this.lnklbl_Sch_DNFrm.Text = "Click here to schedule the backup.";
			this.lnklbl_Sch_DNFrm.Visible = false;
			this.lnklbl_Sch_DNFrm.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnklbl_Sch_LinkClicked);
			// 
			// lblNextSchStatus_DNFrm
			// 
			this.lblNextSchStatus_DNFrm.AutoSize = true;
			this.lblNextSchStatus_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblNextSchStatus_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblNextSchStatus_DNFrm.Location = new System.Drawing.Point(9, 8);
			this.lblNextSchStatus_DNFrm.MaximumSize = new System.Drawing.Size(400, 0);
			this.lblNextSchStatus_DNFrm.Name = "lblNextSchStatus_DNFrm";
			this.lblNextSchStatus_DNFrm.Size = new System.Drawing.Size(214, 15);
			this.lblNextSchStatus_DNFrm.TabIndex = 42;
			this.lblNextSchStatus_DNFrm.Text = "Your next scheduled event will start on";
			// 
			// toolTips
			// 
			this.toolTips.ShowAlways = true;
			// 
			// lnklbl_Reactivate_DNFrm
			// 
			this.lnklbl_Reactivate_DNFrm.AutoSize = true;
			this.lnklbl_Reactivate_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lnklbl_Reactivate_DNFrm.Location = new System.Drawing.Point(12, 255);
			this.lnklbl_Reactivate_DNFrm.Name = "lnklbl_Reactivate_DNFrm";
			this.lnklbl_Reactivate_DNFrm.Size = new System.Drawing.Size(241, 15);
			this.lnklbl_Reactivate_DNFrm.TabIndex = 49;
			this.lnklbl_Reactivate_DNFrm.TabStop = true;
			this.lnklbl_Reactivate_DNFrm.Text = "Contact support to re-activate your account.";
			this.lnklbl_Reactivate_DNFrm.Visible = false;
			this.lnklbl_Reactivate_DNFrm.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// pnlSyncProgress
			// 
			this.pnlSyncProgress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(232)))), ((int)(((byte)(223)))));
			this.pnlSyncProgress.Controls.Add(this.lblSyncPerc_DNFrm);
			this.pnlSyncProgress.Controls.Add(this.lblSyncProgress_DNFrm);
			this.pnlSyncProgress.Controls.Add(this.lblSyncStatus_DNFrm);
			this.pnlSyncProgress.Location = new System.Drawing.Point(20, 500);
			this.pnlSyncProgress.Name = "pnlSyncProgress";
			this.pnlSyncProgress.Size = new System.Drawing.Size(418, 61);
			this.pnlSyncProgress.TabIndex = 50;
			this.pnlSyncProgress.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSyncProgress_Paint);
			// 
			// lblSyncPerc_DNFrm
			// 
			this.lblSyncPerc_DNFrm.AutoSize = true;
			this.lblSyncPerc_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblSyncPerc_DNFrm.Location = new System.Drawing.Point(164, 35);
			this.lblSyncPerc_DNFrm.Name = "lblSyncPerc_DNFrm";
			this.lblSyncPerc_DNFrm.Size = new System.Drawing.Size(142, 15);
			this.lblSyncPerc_DNFrm.TabIndex = 5;
			this.lblSyncPerc_DNFrm.Text = "10 files   38% completed";
			this.lblSyncPerc_DNFrm.Visible = false;
			// 
			// lblSyncProgress_DNFrm
			// 
			this.lblSyncProgress_DNFrm.AutoSize = true;
			this.lblSyncProgress_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblSyncProgress_DNFrm.Location = new System.Drawing.Point(13, 35);
			this.lblSyncProgress_DNFrm.Name = "lblSyncProgress_DNFrm";
			this.lblSyncProgress_DNFrm.Size = new System.Drawing.Size(124, 15);
			this.lblSyncProgress_DNFrm.TabIndex = 4;
			this.lblSyncProgress_DNFrm.Text = "All files are up to date";
			// 
			// lblSyncStatus_DNFrm
			// 
			this.lblSyncStatus_DNFrm.AutoSize = true;
			this.lblSyncStatus_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblSyncStatus_DNFrm.Location = new System.Drawing.Point(13, 10);
			this.lblSyncStatus_DNFrm.Name = "lblSyncStatus_DNFrm";
			this.lblSyncStatus_DNFrm.Size = new System.Drawing.Size(74, 15);
			this.lblSyncStatus_DNFrm.TabIndex = 1;
			this.lblSyncStatus_DNFrm.Text = "Sync status";
			// 
			// pnl_Error
			// 
			this.pnl_Error.BackColor = System.Drawing.Color.Transparent;
			this.pnl_Error.Controls.Add(this.lblErrorMessage_DNFrm);
			this.pnl_Error.Location = new System.Drawing.Point(20, 60);
			this.pnl_Error.Name = "pnl_Error";
			this.pnl_Error.Size = new System.Drawing.Size(418, 35);
			this.pnl_Error.TabIndex = 51;
			this.pnl_Error.Paint += new System.Windows.Forms.PaintEventHandler(this.Panels_Paint);
			// 
			// lblErrorMessage_DNFrm
			// 
			this.lblErrorMessage_DNFrm.AutoSize = true;
			this.lblErrorMessage_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblErrorMessage_DNFrm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblErrorMessage_DNFrm.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
			this.lblErrorMessage_DNFrm.Location = new System.Drawing.Point(9, 10);
			this.lblErrorMessage_DNFrm.MaximumSize = new System.Drawing.Size(410, 0);
			this.lblErrorMessage_DNFrm.Name = "lblErrorMessage_DNFrm";
			this.lblErrorMessage_DNFrm.Size = new System.Drawing.Size(88, 15);
			this.lblErrorMessage_DNFrm.TabIndex = 47;
			this.lblErrorMessage_DNFrm.Text = "Error Message";
			this.lblErrorMessage_DNFrm.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblErrorMessage_LinkClicked);
			// 
			// bufferedPanel1
			// 
			this.bufferedPanel1.BackColor = System.Drawing.Color.Transparent;
			this.bufferedPanel1.Controls.Add(this.lblBackedUpCount_DNFrm);
			this.bufferedPanel1.Controls.Add(this.lblMore_DNFrm);
			this.bufferedPanel1.Location = new System.Drawing.Point(298, 81);
			this.bufferedPanel1.Name = "bufferedPanel1";
			this.bufferedPanel1.Size = new System.Drawing.Size(117, 20);
			this.bufferedPanel1.TabIndex = 44;
			// 
			// lblBackedUpCount_DNFrm
			// 
			this.lblBackedUpCount_DNFrm.AutoSize = true;
			this.lblBackedUpCount_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblBackedUpCount_DNFrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblBackedUpCount_DNFrm.Location = new System.Drawing.Point(0, 0);
			this.lblBackedUpCount_DNFrm.Margin = new System.Windows.Forms.Padding(0);
			this.lblBackedUpCount_DNFrm.Name = "lblBackedUpCount_DNFrm";
			this.lblBackedUpCount_DNFrm.Size = new System.Drawing.Size(29, 16);
			this.lblBackedUpCount_DNFrm.TabIndex = 39;
			this.lblBackedUpCount_DNFrm.Text = "450";
			// 
			// lblMore_DNFrm
			// 
			this.lblMore_DNFrm.AutoSize = true;
			this.lblMore_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.lblMore_DNFrm.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblMore_DNFrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.lblMore_DNFrm.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
			this.lblMore_DNFrm.Location = new System.Drawing.Point(29, 0);
			this.lblMore_DNFrm.Margin = new System.Windows.Forms.Padding(0);
			this.lblMore_DNFrm.Name = "lblMore_DNFrm";
			this.lblMore_DNFrm.Size = new System.Drawing.Size(45, 16);
			this.lblMore_DNFrm.TabIndex = 39;
			this.lblMore_DNFrm.Text = "[more]";
			this.lblMore_DNFrm.Click += new System.EventHandler(this.lblMore_Click);
			// 
			// btnUpgradeNow_DNFrm
			// 
			this.btnUpgradeNow_DNFrm.BackColor = System.Drawing.Color.Transparent;
			this.btnUpgradeNow_DNFrm.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnUpgradeNow_DNFrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
			this.btnUpgradeNow_DNFrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
			this.btnUpgradeNow_DNFrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
			this.btnUpgradeNow_DNFrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
			this.btnUpgradeNow_DNFrm.FlatAppearance.BorderSize = 0;
			this.btnUpgradeNow_DNFrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnUpgradeNow_DNFrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnUpgradeNow_DNFrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnUpgradeNow_DNFrm.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.btnUpgradeNow_DNFrm.ForeColor = System.Drawing.Color.White;
			this.btnUpgradeNow_DNFrm.Location = new System.Drawing.Point(125, 125);
			this.btnUpgradeNow_DNFrm.Name = "btnUpgradeNow_DNFrm";
			this.btnUpgradeNow_DNFrm.Size = new System.Drawing.Size(170, 47);
			this.btnUpgradeNow_DNFrm.TabIndex = 73;
			this.btnUpgradeNow_DNFrm.Text = "&Upgrade Now";
			this.btnUpgradeNow_DNFrm.UseVisualStyleBackColor = false;
			this.btnUpgradeNow_DNFrm.Click += new System.EventHandler(this.btnUpgradeNow_Click);
			// 
			// prgs_Quota
			// 
			this.prgs_Quota.BackColor = System.Drawing.Color.Transparent;
			this.prgs_Quota.Cursor = System.Windows.Forms.Cursors.Default;
			this.prgs_Quota.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.prgs_Quota.Location = new System.Drawing.Point(370, 32);
			this.prgs_Quota.Name = "prgs_Quota";
			this.prgs_Quota.ProgressText = "0%";
			this.prgs_Quota.ProgressTextLocation = new System.Drawing.Point(21, 2);
			this.prgs_Quota.RedEnd = true;
			this.prgs_Quota.Size = new System.Drawing.Size(70, 18);
			this.prgs_Quota.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(211)))), ((int)(((byte)(40)))));
			this.prgs_Quota.TabIndex = 36;
			this.prgs_Quota.MouseHover += new System.EventHandler(this.prgs_Quota_MouseHover);
			// 
			// DesktopNotify
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(447, 570);
			this.ControlBox = false;
			this.Controls.Add(this.pnl_Error);
			this.Controls.Add(this.pnlSyncProgress);
			this.Controls.Add(this.lnklbl_Reactivate_DNFrm);
			this.Controls.Add(this.pnl_Status);
			this.Controls.Add(this.pnl_DesktopNotify);
			this.Controls.Add(this.pnl_Upgrade);
			this.Controls.Add(this.pict_Logo);
			this.Controls.Add(this.pic_Close);
			this.Controls.Add(this.prgs_Quota);
			this.Controls.Add(this.lblQuota_DNFrm);
			this.Controls.Add(this.lblUnameTitle);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DesktopNotify";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Desktop Notification";
			this.Load += new System.EventHandler(this.DesktopNotify_Load);
			this.VisibleChanged += new System.EventHandler(this.DesktopNotify_VisibleChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DesktopNotify_MouseDown);
			this.pnl_DesktopNotify.ResumeLayout(false);
			this.pnl_DesktopNotify.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pic_Close)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pict_Logo)).EndInit();
			this.pnl_Upgrade.ResumeLayout(false);
			this.pnl_Upgrade.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictUpgradeIcon)).EndInit();
			this.pnl_Status.ResumeLayout(false);
			this.pnl_Status.PerformLayout();
			this.pnlSyncProgress.ResumeLayout(false);
			this.pnlSyncProgress.PerformLayout();
			this.pnl_Error.ResumeLayout(false);
			this.pnl_Error.PerformLayout();
			this.bufferedPanel1.ResumeLayout(false);
			this.bufferedPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
