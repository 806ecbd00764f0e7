/*
 * Edits and stores job schedules for each user and backup set: start time, days, immediate or
 * hourly runs, cut-off time, and mail and desktop notices. It can also list every schedule record
 * in a grid. SetUserDetails must run first, because it builds m_GlobalOp and nearly every method
 * makes a Util from it for file and profile access. FillSchList reads records from the SCHDATAFILE
 * into m_schlist, m_schstruct holds the record being edited, and Sch_ShowSelectedRecord copies it
 * onto the controls. Control events go back through Sch_Filldata, which rebuilds m_schstruct and
 * writes it through SchBackup; m_bIsShowMode blocks that write-back while the controls are being
 * filled.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IDComponent;
using IDComponent.Scheduler;
using IDComponent.Utility;
using IDComponent.AppResource;
using IDComponent.TCP;
using UserControls.Utility;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;

namespace UserControls
{
    public partial class SchControl : UserControl
    {
        /// <summary>
        /// Handler shape for SchUpgradeClick. It is raised with no arguments when the user picks
        /// Upgrade in the mobile-only account dialog shown by
        /// cmbbox_Backupsetname_SelectedIndexChanged.
        /// </summary>
        public delegate void SchUpgradeAcc();
        public event SchUpgradeAcc SchUpgradeClick;
        /// <summary>
        /// Raised by lbl_ManageAllSch_MouseUp when the schedule data holds jobs but the executable
        /// named by the SERVICEEXE resource is not running, so the host can react. Nothing is
        /// raised when no handler is attached.
        /// </summary>
        public event EventHandler HandleServiceStopped;
        /// <summary>
        /// Static, so every SchControl shares it. The constructor overwrites it with
        /// Util.GetSysFont(), and ChkBoxWeeks_CheckedChanged builds the day check box fonts from
        /// it.
        /// </summary>
        public static string strFontName = "Arial";
        /// <summary>
        /// Height in pixels that SchControl_Load and SchPanelResize force on flowLayoutPanel1 in
        /// grid mode, leaving the upper part of the control to the grid panel.
        /// </summary>
        private const int schHeight = 264;

        /// <summary>
        /// Index of the grid row last clicked. UpdateSchListView reselects this row afterwards and
        /// mnu_Stop_Click reads the row's set name, so the index must stay within
        /// Sch_list_lv.Items.
        /// </summary>
        private int m_SelectedIndex = 0;
        /// <summary>
        /// "Backup" or "Restore", set by ChangeScheduleType. SchHelpIcons_Click lowercases it into
        /// the tooltip text, and fills it from the selected row's Tag when it is still empty.
        /// </summary>
        private string OperationName;
        /// <summary>
        /// Scratch holder for localized strings. Methods overwrite it before each use, so it
        /// carries no meaning between calls.
        /// </summary>
        private string strResourceValue = "";
        /// <summary>
        /// Resource-derived file and section names, read once in the constructor. They are joined
        /// with m_GlobalOp.sAppPath and IBCOMMON to reach the profiles, the schedule data file and
        /// the term files.
        /// </summary>
        private string IBWINSERVERINI = "";
        private string IBWINIDRIVEINI = "";
        private string ELMERAIDRIVE = "";
        private string IBCOMMON = "";
        private string SCHDATAFILE = "";
        private string BACKUP_LOCATION = "";
        private string PRV_SCH_DATA_FILE = string.Empty;

        /// <summary>
        /// Files that EditScheduledJob and mnu_Stop_Click write "3" into. The restore file is used
        /// only when the set name equals RESTORE_SET, ignoring case.
        /// </summary>
        private string SCH_TERM_FILE = "";
        private string SCH_RESTORE_TERM_FILE = string.Empty;
        /// <summary>
        /// Prefix for sets left out of the set combo box. When AppID is "1", such sets are also
        /// treated as read-only in the grid. Assigned in the constructor.
        /// </summary>
        private string sBackupnowsetName = string.Empty;
        /// <summary>
        /// Static instance shared by all controls, so that the static LoadToSchedulerStruct can
        /// call GetAttributeValue. Each new SchControl replaces it with a new Scheduler("").
        /// </summary>
        private static Scheduler m_objSch = null;
        /// <summary>
        /// Built in SetUserDetails from the application path. It supplies date building
        /// (pSch_Build_Date), new record numbers, the recommended default time, mail validation and
        /// the raw record strings.
        /// </summary>
        private SchUtil m_SchPresenter = null;
        /// <summary>
        /// Grid row that UpdateSchListView replaces. Sch_list_lv_Click sets it together with
        /// m_SelectedIndex; it is 0 until a row is clicked.
        /// </summary>
        private int SelListIndex = 0;
        /// <summary>
        /// Becomes "Default BackupSet_" plus the stripped Windows user name in the constructor.
        /// Record set names are compared with it ignoring case.
        /// </summary>
        private string DEFAULT_BKPSET = "Default BackupSet";
        private string LOCAL_BKPSET = "LocalBackupSet";
        /// <summary>
        /// Name of the restore record. Comparisons with it switch the term file, the message
        /// wording, the captions and the destination that Sch_Filldata writes.
        /// </summary>
        private string RESTORE_SET = "Restore ItemSet";

        /// <summary>
        /// The record being shown and edited. Sch_Filldata rebuilds it from the controls and writes
        /// it. ReadSchData, DisplaySelectedItem, WriteMultipleBkpSet and DisplayRestoreSchData
        /// replace it with an entry from m_schlist or a blank record.
        /// </summary>
        private Scheduledval m_schstruct = new Scheduledval();
        /// <summary>
        /// All records parsed from the schedule data. FillSchList clears and refills it,
        /// Sch_Filldata appends new records, and objWriteSch_ScheduleListUpdated replaces it with
        /// the list that SchBackup reports.
        /// </summary>
        private List<Scheduledval> m_schlist = new List<Scheduledval>();
        /// <summary>
        /// Set by CreateTempData when the current user had no record. Sch_Filldata then forces a
        /// new record number, except for the restore set, and clears the flag.
        /// </summary>
        private bool m_NoUserNameFlag = false;
        /// <summary>
        /// True while the current record stands for "no schedule". While it is set, Sch_Filldata
        /// skips rebuilding the fields, Sch_ShowSelectedRecord disables the controls outside grid
        /// mode, and SavePreference writes NoSchedule as "1".
        /// </summary>
        private bool m_NoSchFlag = false;
        private bool m_LoadFlag = false;
        /// <summary>
        /// Next-run text kept by UpdateSchListView, WriteMultipleBkpSet and DisplayRestoreSchData.
        /// When it is not empty, Sch_Filldata stores it as Nexttransfer instead of building the
        /// date again from the pickers.
        /// </summary>
        private string m_NextSch = "";
        /// <summary>
        /// Next-time text for display: "Immediate", "No Event" or a date string. The list and
        /// display methods set it.
        /// </summary>
        private string m_NxtSchTime = "";
        /// <summary>
        /// Last DTPicker value seen by DTPicker_MouseUp and DTPicker_KeyUp, stored as text. An
        /// update runs only when the current value's text differs from it.
        /// </summary>
        private string sPrvDtpicVal = "";

        /// <summary>
        /// Holds the user name, application path and executable path. It is null until
        /// SetUserDetails runs; Write_Trace and SetCurrentBkpsetinCmbBox check for that.
        /// </summary>
        private SchGlobalOperation m_GlobalOp;

        /// <summary>
        /// True while Sch_ShowSelectedRecord sets the controls from a record. Change handlers that
        /// would call Sch_Filldata check it, so loading a record does not write it back. A finally
        /// block resets it.
        /// </summary>
        private bool m_bIsShowMode = false;
        private bool bNeedUpdate = true;
        /// <summary>
        /// Restore destination passed to DisplayRestoreSchData. Sch_Filldata uses it for the
        /// restore set and falls back to the Personal folder when it is empty.
        /// </summary>
        private string CurRestoreLocation = string.Empty;
        /// <summary>
        /// Set when the combo box drop-down closes, so the mobile-only check in
        /// cmbbox_Backupsetname_SelectedIndexChanged runs for a pick the user made. That check
        /// clears it again when it fires.
        /// </summary>
        private bool IsDropDown = false;

        /// <summary>
        /// Writer made by the latest WriteSchData call. Its ScheduleListUpdated event feeds the
        /// refreshed list back into m_schlist.
        /// </summary>
        SchBackup objWriteSch = null;

        #region Properties

        /// <summary>
        /// Read only in SchControl_Load, which shows the backup set panel on load when this and
        /// ShowBackupsetCmbBox are both true.
        /// </summary>
        public bool ShowMultiBkpset { get; set; }

        /// <summary>
        /// The "Id" resource, read in the constructor. Branches compare it with "1" and "4" to
        /// choose captions, files and checks.
        /// </summary>
        string AppID = string.Empty;

        bool _showlistview = false;
        /// <summary>
        /// Grid mode switch. Setting it true also hides the backup set panel. SchControl_Load,
        /// ArrangeComponents and SchPanelResize read it to choose between the grid layout and the
        /// single-schedule layout.
        /// </summary>
        [Description("Show or Hide Listview Control")]
        public bool ShowSchListview
        {
            get
            {
                return _showlistview;
            }
            set
            {
                // Only a true value hides the panel; setting false leaves the panel's visibility
                // as it was.
                _showlistview = value;
                if (value) { pnl_BackupsetName.Visible = false; }
            }
        }

        bool _blockkupdate = false;
        /// <summary>
        /// True when the shown record is the one numbered in cur_rec. UpdateSchListView then asks
        /// for confirmation before changing it, and Sch_Filldata also writes the cut-off time to
        /// the server profile. DisplaySelectedItem sets it and EditScheduledJob clears it.
        /// </summary>
        public bool BlockUpdateSch
        {
            get
            {
                return _blockkupdate;
            }
            set { _blockkupdate = value; }
        }

        /// <summary>
        /// Passes straight through to the start time picker. Setting it starts no save, because
        /// saves hang off the picker's mouse-up and key-up events.
        /// </summary>
        public DateTime SchDateTime
        {
            get
            {
                return DTPicker.Value;
            }
            set
            {
                DTPicker.Value = value;
            }
        }

        /// <summary>
        /// Passes through to the cut-off picker. Setting it raises DTPCutoffTime_ValueChanged,
        /// which writes the record unless m_bIsShowMode is set.
        /// </summary>
        public DateTime CutoffTime
        {
            get
            {
                return DTPCutoffTime.Value;
            }
            set
            {
                DTPCutoffTime.Value = value;
            }
        }

        /// <summary>
        /// The setter changes CheckState, which raises the box's change event. The Click handler
        /// that saves preferences fires only for user clicks.
        /// </summary>
        public bool DesktopNotify
        {
            get
            {
                return chkdesktop_schctrl.Checked;
            }
            set
            {
                chkdesktop_schctrl.CheckState = (value ? CheckState.Checked : CheckState.Unchecked);
            }
        }

        /// <summary>
        /// SavePreference stores it as MISSEDBACKUP "1" or "0". LoadPreference turns it on when the
        /// key is empty.
        /// </summary>
        public bool MissedBackup
        {
            get
            {
                return chkMissedBackup_schctrl.Checked;
            }
            set
            {
                chkMissedBackup_schctrl.CheckState = (value ? CheckState.Checked : CheckState.Unchecked);
            }
        }

        /// <summary>
        /// Raw text of the address box, which may still hold the grey example placeholder instead
        /// of addresses.
        /// </summary>
        public string EmailNotification
        {
            get
            {
                return txtEmailNotification.Text;
            }
            set
            {
                txtEmailNotification.Text = value;
            }
        }

        /// <summary>
        /// Name of the set whose schedule is shown. ReadSchData and IsSchForCurrentUser match
        /// records against it ignoring case. Its first value is built the same way as
        /// DEFAULT_BKPSET.
        /// </summary>
        string _currentBkpSet = "Default Backupset_" + Util.StripSpecialChars(Environment.UserName);
        public string CurrentBackupsetName
        {
            get
            {
                return _currentBkpSet;
            }
            set
            {
                _currentBkpSet = value;
                // Has no effect on the combo box until SetUserDetails has run, because
                // SetCurrentBkpsetinCmbBox returns while m_GlobalOp is null.
                SetCurrentBkpsetinCmbBox();
            }
        }

        bool _restoremode = false;
        /// <summary>
        /// Switches between backup-only and backup/restore captions and decides whether the set
        /// combo box shows. When AppID is "4", the value is stored; false loads restore mode and
        /// true loads the chosen set's schedule through WriteMultipleBkpSet. With any other AppID,
        /// only the panel and captions change, and the stored field keeps its earlier value.
        /// </summary>
        public bool ShowBackupsetCmbBox
        {
            get { return _restoremode; }
            set
            {
                if (AppID == "4")
                {
                    // Only this branch stores the value, so the getter reports true only after a
                    // true assignment made when AppID was "4".
                    _restoremode = value;
                    pnl_BackupsetName.Visible = value;
                    strResourceValue = LocalizationUtility.GetLocalizationString("LBL_SCH_MISSED_JOB_CAPTION");
                    if (!string.IsNullOrEmpty(strResourceValue))
                    {
                        // Fills the {0} placeholder of the localized caption. The built-in English
                        // text is used only when the resource is missing.
                        chkMissedBackup_schctrl.Text = Util.GetMsg(strResourceValue, "backup / restore");
                    }
                    else
                    {
                        chkMissedBackup_schctrl.Text = Util.GetMsg("Start the missed scheduled {0} when the computer is turned on", "backup / restore");
                    }
                    // Inside this branch AppID is already "4", so only value picks the path: false
                    // shows restore captions and hides the cut-off controls, true loads the
                    // selected set's schedule.
                    if (AppID == "4" && !value)
                    {
                        ChangeScheduleType(true);
                        chkImmediate_schctrl.Text = LocalizationUtility.GetLocalizedMessage("MSG_START_REST_IMDLY");
                    }
                    else
                    {
                        strResourceValue = LocalizationUtility.GetLocalizationString("MSG_START_BKP_IMDLY");                 
                        ChangeScheduleType(false);
                        WriteMultipleBkpSet(true);
                    }
                    return;
                }

                // Statements below can change this: with value true, the panel is hidden again
                // when the only item is DEFAULT_BKPSET.
                pnl_BackupsetName.Visible = value;
                strResourceValue = string.Empty;
                strResourceValue = LocalizationUtility.GetLocalizationString("LBL_SCH_MISSED_JOB_CAPTION");
                if (!string.IsNullOrEmpty(strResourceValue))
                {
                    chkMissedBackup_schctrl.Text = Util.GetMsg(strResourceValue, "backup" );
                }
                else
                {
                    chkMissedBackup_schctrl.Text = Util.GetMsg("Start the missed scheduled {0} when the computer is turned on", "backup");
                }
                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_START_BKP_IMDLY");
                ChangeScheduleType(false);

                // if items are not present then only set text else don't modify it
                if (cmbbox_Backupsetname.Items.Count == 0)
                {
                    // Seeds the combo box so there is at least one item to compare; items already
                    // present are kept.
                    cmbbox_Backupsetname.Items.Add(DEFAULT_BKPSET);
                }
                if (value)
                {
                    // Example: with only DEFAULT_BKPSET in the list, the panel stays hidden; with
                    // DEFAULT_BKPSET and one more set, it shows.
                    if ((cmbbox_Backupsetname.Items.Count == 1) && (cmbbox_Backupsetname.Items[0].ToString() == DEFAULT_BKPSET))
                    {
                        pnl_BackupsetName.Visible = false;
                    }
                    else
                    {
                        pnl_BackupsetName.Visible = true;
                    }
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SchControl()
        {
            // Read before the day check boxes change state, because their bold and regular fonts
            // are built from this name.
            strFontName = Util.GetSysFont();
            InitializeComponent();
            // Wires the inner ListView. It must follow InitializeComponent, because it reads
            // listview_SchControl, which InitializeComponent creates.
            this.IntializeListview();
            // Only names are read here. The paths they join with become known in SetUserDetails.
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            SCHDATAFILE = ResourceDictionary.Resources.GetResource("schDataFile");
            AppID = ResourceDictionary.Resources.GetResource("Id");
            SCH_TERM_FILE = ResourceDictionary.Resources.GetResource("scheduletermfile");
            SCH_RESTORE_TERM_FILE = ResourceDictionary.Resources.GetResource("schedulerestoretermfile");
            BACKUP_LOCATION = ResourceDictionary.Resources.GetResource("BackupLocation");
            PRV_SCH_DATA_FILE = ResourceDictionary.Resources.GetResource("PrvSchData");
            // Replaces the shared static parser that LoadToSchedulerStruct uses; every other
            // SchControl instance sees the new one too.
            m_objSch = new Scheduler("");

            m_LoadFlag = true;
            m_LoadFlag = false;
            // Appends "_" and the stripped user name, so the default set name is specific to each
            // Windows user.
            DEFAULT_BKPSET = DEFAULT_BKPSET + "_" + Util.StripSpecialChars(Environment.UserName);
            sBackupnowsetName = "BackupNowSet_";
            // Keeps the selected row highlighted when the grid loses focus, so the record being
            // edited stays marked.
            Sch_list_lv.HideSelection = false;
            if (_showlistview)
            {
                this.flowLayoutPanel1.Controls.Remove(panelSch5_schctrl);
                this.flowLayoutPanel1.Controls.Remove(flowLayoutPanel4);
            }
        }

        private void IntializeListview()
        {
            // The wrapper exposes its inner ListView, and all grid code in this class works on it
            // through Sch_list_lv.
            this.Sch_list_lv = this.listview_SchControl.m_ListViewControl;
            Sch_list_lv.Click += new EventHandler(Sch_list_lv_Click);
            Sch_list_lv.SelectedIndexChanged += new EventHandler(Sch_list_lv_SelectedIndexChanged);
            Sch_list_lv.CheckBoxes = false;
            Sch_list_lv.GridLines = true;
            Sch_list_lv.FullRowSelect = true;
            Sch_list_lv.MultiSelect = false;
            // Set before RerenderControl, which writes the headers of columns 0 to 3; the widths
            // below cover the first three.
            listview_SchControl.VersionColumn = true;
            RerenderControl();
            Sch_list_lv.Columns[0].Width = 60;
            Sch_list_lv.Columns[1].Width = 60;
            Sch_list_lv.Columns[2].Width = 100;
        }

        /// <summary>
        /// Rerender localised text
        /// </summary>
        public void RerenderControl()
        {
            // Column order used everywhere: 0 next run, 1 status, 2 user name, 3 set name or day
            // text. Code that reads SubItems[2] and SubItems[3] depends on this order.
            Sch_list_lv.Columns[0].Text = LocalizationUtility.GetLocalizedMessage("SCH_COLUMN_HEADER_NEXTTRANSFER");
            Sch_list_lv.Columns[1].Text = LocalizationUtility.GetLocalizedMessage("SCH_COLUMN_HEADER_STATUS");
            Sch_list_lv.Columns[2].Text = LocalizationUtility.GetLocalizedMessage("SCH_COLUMN_HEADER_USRNAME");
            string restorecolumnvalue = LocalizationUtility.GetLocalizationString("SCH_COLUMN_HEADER_BKPRESTORESET");
            // The header naming both backup and restore sets is used only when AppID is "4".
            if (AppID == "4")
            {
                Sch_list_lv.Columns[3].Text = LocalizationUtility.GetLocalizedMessage("SCH_COLUMN_HEADER_BKPRESTORESET");
            }
            else
            {
                Sch_list_lv.Columns[3].Text = LocalizationUtility.GetLocalizedMessage("SCH_COLUMN_HEADER_BKPSET");
            }
        }

        /// <summary>
        /// Listview selected index changed event
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void Sch_list_lv_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The Delete link needs a selected row; this keeps it in step with selection
                // changes made by keyboard or code.
                if (Sch_list_lv.SelectedItems.Count == 0)
                {
                    lbl_SchDelete_schctrl.Visible = false;
                }
                else
                {
                    lbl_SchDelete_schctrl.Visible = true;
                }
            }
            catch
            {

            }
        }
        #endregion

        #region Control Functions

        /// <summary>
        /// Function to switch the captions and controls between backup and restore schedules
        /// </summary>
        /// <param name="IsRestoreSch">bool</param>
        private void ChangeScheduleType(bool IsRestoreSch)
        {
            // Restore schedules hide every cut-off control, so no cut-off time can be set for
            // them; the backup branch shows the controls again. OperationName follows the same
            // switch.
            if (IsRestoreSch)
            {
                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_START_REST_IMDLY");
                strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Start the restore immediately";
                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_REST_STARTTIME");
                strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Restore start time:";
                label11_schctrl.Text = strResourceValue;
                chkCutoffTime_schctrl.Hide();
                DTPCutoffTime.Hide();
                pictureBox2_ToHide.Hide();
                pictCutOffTimeHelp.Hide();
                OperationName = "Restore";
            }
            else
            {
                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_START_BKP_IMDLY");
                strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Start the backup immediately";
                strResourceValue = LocalizationUtility.GetLocalizationString("LBL_BKP_STARTTIME");
                strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Backup start time:";
                label11_schctrl.Text = strResourceValue;
                chkCutoffTime_schctrl.Show();
                DTPCutoffTime.Show();
                pictureBox2_ToHide.Show();
                pictCutOffTimeHelp.Show();
                OperationName = "Backup";
            }
        }

        /// <summary>
        /// Function to set user name and path
        /// </summary>
        /// <param name=" username">string</param>
        ///  <param name="apppath">string</param>
        public void SetUserDetails(string username, string apppath, string exepath)
        {
            // Must run before any member that touches files or profiles, because they build Util
            // from m_GlobalOp. It then loads the stored preferences and resets the monthly picker
            // to today.
            m_GlobalOp = new SchGlobalOperation(apppath, exepath, username);
            m_SchPresenter = new SchUtil(m_GlobalOp.sAppPath);
            LoadPreference();
            SetDefaults();
        }

        /// <summary>
        /// Brings the Daily box and its caption in line with the day boxes after a click. Daily
        /// follows "any day checked". The later loops use the index at which they break: i equal to
        /// Controls.Count means no break happened. Example with Mon and Wed checked: the
        /// all-checked loop breaks at Tue and the any-checked loop breaks at Mon, so the caption
        /// becomes the week-day text and the day help icon hides.
        /// </summary>
        private void Days_ChkBox_Clicked(bool IsChecked)
        {
            int i = 0;
            bool bAnyChecked = false;
            try
            {
                // The panel also holds pictSelDayHelp, so each loop filters on CheckBox.
                for (i = 0; i < Panel_DaysCheckBox.Controls.Count; i++)
                {
                    if (Panel_DaysCheckBox.Controls[i] is CheckBox)
                    {
                        if (((CheckBox)Panel_DaysCheckBox.Controls[i]).Checked == true)
                        {
                            bAnyChecked = true;
                        }
                    }
                }
                // Daily is checked whenever at least one day is checked, and unchecked when none
                // is.
                if (bAnyChecked)
                {
                    chkDaily_schctrl.CheckState = CheckState.Checked;
                }
                else
                {
                    chkDaily_schctrl.CheckState = CheckState.Unchecked;
                }
                // A checked click forces Daily on and the other schedule kinds off, since one kind
                // is active at a time.
                if (IsChecked)
                {
                    chkDaily_schctrl.CheckState = CheckState.Checked;
                    chkImmediate_schctrl.CheckState = CheckState.Unchecked;
                    optHourly_schctrl.CheckState = CheckState.Unchecked;
                    optMonthly.CheckState = CheckState.Unchecked;
                }
                for (i = 0; i < Panel_DaysCheckBox.Controls.Count; i++)
                {
                    if (Panel_DaysCheckBox.Controls[i] is CheckBox)
                    {
                        if (((CheckBox)Panel_DaysCheckBox.Controls[i]).Checked == false)
                        {
                            break;
                        }
                    }
                }
                // All days checked: the loop went past the last control, the help icon, without a
                // break, so i equals the 8 controls and the plain daily caption is used.
                if (i == Panel_DaysCheckBox.Controls.Count)
                {
                    strResourceValue = LocalizationUtility.GetLocalizationString("MSG_DLYSCH");
                    strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Daily Schedule";
                    chkDaily_schctrl.Text = " " + strResourceValue;
                    pictSelDayHelp.Show();
                }
                else
                {
                    for (i = 0; i < Panel_DaysCheckBox.Controls.Count; i++)
                    {
                        if (Panel_DaysCheckBox.Controls[i] is CheckBox)
                        {
                            if (((CheckBox)Panel_DaysCheckBox.Controls[i]).Checked == true)
                            {
                                break;
                            }
                        }
                    }
                    // No day checked also gets the plain daily caption and shows the help icon.
                    if (i == Panel_DaysCheckBox.Controls.Count)
                    {
                        strResourceValue = LocalizationUtility.GetLocalizationString("MSG_DLYSCH");
                        strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Daily Schedule";
                        chkDaily_schctrl.Text = " " + strResourceValue;
                        pictSelDayHelp.Show();
                    }
                    else
                    {
                        strResourceValue = LocalizationUtility.GetLocalizationString("MSG_WEEKDAYS");
                        strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : " Week-Day(s)";
                        chkDaily_schctrl.Text = strResourceValue;
                        pictSelDayHelp.Hide();
                    }
                }
                // Builds the next run again and writes the record through UpdateSchListView.
                UpdateSchListView();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Function to set all daily schedule checkboxes to checked
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void chkDaily_Click(object sender, EventArgs e)
        {
            try
            {
                // Click fires after the box toggles, so Checked is already the new state, and
                // every day box follows it.
                if ((sender as CheckBox).Checked == true)
                {
                    foreach (Control ctrl in Panel_DaysCheckBox.Controls)
                    {
                        if (ctrl is CheckBox)
                        {
                            ((CheckBox)ctrl).CheckState = CheckState.Checked;
                        }
                    }
                }
                else
                {
                    foreach (Control ctrl in Panel_DaysCheckBox.Controls)
                    {
                        if (ctrl is CheckBox)
                        {
                            ((CheckBox)ctrl).CheckState = CheckState.Unchecked;
                        }
                    }
                }
                Days_ChkBox_Clicked((sender as CheckBox).Checked);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Also raised by code (Sch_ShowSelectedRecord, DisplayNoSchData, Days_ChkBox_Clicked), so
        /// it only passes the unchecking down to the days or re-enables the start time picker.
        /// Saving is left to the Click handlers.
        /// </summary>
        private void chkDaily_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if ((sender as CheckBox).Checked == false)
                {
                    foreach (Control ctrl in Panel_DaysCheckBox.Controls)
                    {
                        if (ctrl is CheckBox)
                        {
                            ((CheckBox)ctrl).CheckState = CheckState.Unchecked;
                        }
                    }
                }
                else
                {
                    DTPicker.Enabled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shared by all seven day boxes. It passes the new state, so checking a day switches the
        /// schedule kind to daily.
        /// </summary>
        private void ChkBox_Weeks_Click(object sender, EventArgs e)
        {
            Days_ChkBox_Clicked((sender as CheckBox).Checked);
        }

        /// <summary>
        /// An immediate run has no start time to choose, so the picker stays disabled while the box
        /// is checked, and hourly is turned off.
        /// </summary>
        private void chkImmediate_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chkImmediate_schctrl.Checked == true)
                {
                    DTPicker.Enabled = false;
                    optHourly_schctrl.CheckState = CheckState.Unchecked;
                }
                else
                {
                    DTPicker.Enabled = true;
                }
            }
            catch
            {
            }
        }

        private void chkImmediate_Click(object sender, EventArgs e)
        {
            try
            {
                // Only checking changes the other kinds. Unchecking just reaches
                // UpdateSchListView, which records "no schedule" when no other kind is on.
                if ((sender as CheckBox).Checked == true)
                {
                    chkImmediate_schctrl.CheckState = CheckState.Checked;
                    chkDaily_schctrl.CheckState = CheckState.Unchecked;
                    optHourly_schctrl.CheckState = CheckState.Unchecked;
                    optMonthly.CheckState = CheckState.Unchecked;
                    bNeedUpdate = true;
                    // The picker shows the click time, so an immediate job shows when it was
                    // requested.
                    DTPicker.Value = System.DateTime.Now;
                    DTPicker.Enabled = false;
                }
                UpdateSchListView();
            }
            catch
            {
            }
        }

        private void chkCutoffTime_Click(object sender, EventArgs e)
        {
            try
            {
                // Turning cut-off on asks for confirmation and shows the current cut-off value;
                // answering No unchecks the box again. Either way preferences are saved, with
                // CUTOFFTIME set to the long time string or "0".
                if ((sender as CheckBox).Checked == true)
                {
                    string sMsg = LocalizationUtility.GetLocalizedMessage("MSG_UHAV_SET") + DTPCutoffTime.Value.ToLongTimeString() + LocalizationUtility.GetLocalizedMessage("MSG_CUT_OFF_SCHBKPOP");
                    DialogResult dlgRes = MessageBoxForm.Show(sMsg, "", MessageBoxFormButtons.YesNo);
                    if (dlgRes == DialogResult.Yes)
                    {
                        DTPCutoffTime.Enabled = true;
                    }
                    else
                    {
                        (sender as CheckBox).CheckState = CheckState.Unchecked;
                    }
                }
                SavePreference();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Wired to CheckStateChanged in the designer, so it also runs when code changes the box.
        /// m_bIsShowMode keeps record loading from writing back.
        /// </summary>
        private void chkCutoffTime_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bIsShowMode == false)
            {
                Sch_Filldata(ref m_schstruct);
            }
        }

        /// <summary>
        /// Checking enables the radio buttons and the address box and selects notify-always; the
        /// text turns black unless it still equals the localized example. Both paths save
        /// preferences and write the record again, and Sch_Filldata derives mailnoti from these
        /// controls.
        /// </summary>
        private void ChkEmailNotification_Click(object sender, EventArgs e)
        {
            try
            {
                if ((sender as CheckBox).Checked == true)
                {
                    rbnNotifyFailure_schctrl.Enabled = true;
                    rbnNotifyAlways_schctrl.Enabled = true;
                    rbnNotifyAlways_schctrl.Checked = true;
                    txtEmailNotification.Enabled = true;
                    if (txtEmailNotification.Text != LocalizationUtility.GetLocalizedMessage("MSG_EXAMPLE_EMAIL"))
                    {
                        txtEmailNotification.ForeColor = Color.Black;
                    }
                }
                else
                {
                    rbnNotifyFailure_schctrl.Enabled = false;
                    rbnNotifyAlways_schctrl.Enabled = false;
                    txtEmailNotification.Enabled = false;
                }
                SavePreference();
                Sch_Filldata(ref m_schstruct);
            }
            catch
            {
            }
        }

        private void chkCutoffTime_EnabledChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns display text for the next run, from the scheduler's immediate data when it has
        /// any, else from the current record. Results are "Immediate", a localized "No Event", or a
        /// stored "MM-dd-yyyy H:mm:ss" value formatted again in the current culture. If parsing
        /// throws, the raw Nexttransfer text comes back. With IsLogin false and the no-schedule
        /// flag set, the controls are also disabled.
        /// </summary>
        public string GetNextScheduleTime(bool IsLogin)
        {
            string sNextScheduleTime = "";
            bool bIsImmediate = false;
            try
            {
                // Refreshes m_schlist and m_schstruct without touching the grid, so the checks
                // below see the current file contents.
                ReadSchData(false, false);
                string ipfilepath = string.Empty, configpath = string.Empty, schedule = string.Empty;
                Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                Scheduler obj = new Scheduler(m_GlobalOp.sAppPath);
                obj.GetImmediateSchedulerData(m_GlobalOp.sUsername, objUtil, IBCOMMON, ref sNextScheduleTime, ref ipfilepath, ref configpath, ref schedule, ref bIsImmediate);
                if (sNextScheduleTime != "")
                {
                    if (bIsImmediate == true)
                    {
                        strResourceValue = LocalizationUtility.GetLocalizationString("LBL_MAINUI_SCH_BKP_STAT_IMDTE");
                        strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Immediate" : strResourceValue;
                        return strResourceValue;
                        
                    }
                    // The stored text is read in the fixed invariant format and shown with
                    // ToString(), which uses the current culture's format.
                    DateTime dt = DateTime.ParseExact(sNextScheduleTime, "MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture);
                    sNextScheduleTime = dt.ToString();
                    return sNextScheduleTime;
                }
                // No immediate data and an empty Nexttransfer mean ReadSchData found no matching
                // record, which is reported as "No Event".
                if (m_schstruct.Nexttransfer == "")
                {
                    if (IsLogin == false)
                    {
                        if (m_NoSchFlag == true)
                        {
                            DisplayNoSchData(true);
                        }
                    }
                    strResourceValue = LocalizationUtility.GetLocalizationString("LBL_MAINUI_SCH_BKP_STAT_NO_EVENT");
                    strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "No Event" : strResourceValue;
                    return strResourceValue;
                }
                // An immediate record has no fixed time, so a word is returned instead of a date.
                if (m_schstruct.ScheduledForDay == "Immediate")
                {
                    strResourceValue = LocalizationUtility.GetLocalizationString("LBL_MAINUI_SCH_BKP_STAT_IMDTE");
                    strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Immediate" : strResourceValue;
                    return strResourceValue;
                }
                else
                {
                    sNextScheduleTime = DateTime.ParseExact(m_schstruct.Nexttransfer, "MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture).ToString();
                    return sNextScheduleTime;
                }
            }

            catch
            {
                return m_schstruct.Nexttransfer;
            }
        }

        /// <summary>
        /// Central refresh after any schedule edit. It builds the next run date from the controls,
        /// replaces the grid row at SelListIndex, enters or leaves the no-schedule state, saves
        /// preferences, then writes m_schstruct through Sch_Filldata. When BlockUpdateSch is on,
        /// the user is first asked whether to edit the job in cur_rec; answering No reloads the
        /// stored record and returns without writing.
        /// </summary>
        public void UpdateSchListView()
        {
            string sCurrDaysSelected = string.Empty, sDate = "", sTime = "", sCurrBksetName = string.Empty;
            ListViewItem lvItem = null;
            Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            try
            {
                // Applies while the shown record is the one in cur_rec (see DisplaySelectedItem).
                // When AppID is "1" and the current set is a BackupNowSet_ set, the method returns
                // without any change.
                if (_blockkupdate == true)
                {
                    sCurrBksetName = CurrentSchBkpsetName();
                    if (AppID == "1" && sCurrBksetName.ToLower().Contains(sBackupnowsetName.ToLower()))
                    {
                        return;
                    }
                    // The prompt appears in grid mode, or when m_schstruct has the same set and
                    // user as the record in cur_rec.
                    if (Sch_list_lv.Visible || ((m_schstruct.BackupsetName.ToLower() == sCurrBksetName.ToLower()) && string.Equals(CurrentSchUsername(), m_schstruct.username, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        sCurrDaysSelected = weekdayDescrcode(GetDayChkBoxCaption());
                        if (chkImmediate_schctrl.Checked == true)
                        {
                            sDate = "";
                        }
                        else if (optMonthly.Checked || optHourly_schctrl.Checked || chkDaily_schctrl.Checked)
                        {
                            sDate = m_SchPresenter.pSch_Build_Date(GetDayChkBoxCaption(), DTPMonthly.Value, DTPicker.Value);
                        }
                        // One of three prompts, chosen by the resulting kind: a dated schedule, an
                        // immediate run, or no schedule. Yes calls EditScheduledJob, which clears
                        // the block, and the update goes on below.
                        if (sDate.CompareTo("") != 0)
                        {
                            DialogResult res = MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SCH_IN_PROG_EDIT"), "", MessageBoxFormButtons.YesNo);
                            if (res == DialogResult.Yes)
                            {
                                EditScheduledJob(sCurrBksetName);
                            }
                            else if (res == DialogResult.No)
                            {
                                Sch_ShowSelectedRecord(m_schstruct);
                                return;
                            }
                        }
                        else if (chkImmediate_schctrl.Checked == true)
                        {
                            DialogResult res = DialogResult.No;
                            if (sCurrBksetName.ToLower() == RESTORE_SET.ToLower())
                            {
                                res = MessageBoxForm.Show(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_SCH_IN_PROG_IMEDIATE"), "restore"), "", MessageBoxFormButtons.YesNo);
                            }
                            else
                            {
                                res = MessageBoxForm.Show(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_SCH_IN_PROG_IMEDIATE"), "backup"), "", MessageBoxFormButtons.YesNo);
                            }
                            if (res == DialogResult.Yes)
                            {
                                EditScheduledJob(sCurrBksetName);
                            }
                            else if (res == DialogResult.No)
                            {
                                Sch_ShowSelectedRecord(m_schstruct);
                                return;
                            }
                        }
                        else
                        {
                            DialogResult res = MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SCH_IN_PROG_NO_SCH_JOB"), "", MessageBoxFormButtons.YesNo);
                            if (res == DialogResult.Yes)
                            {
                                EditScheduledJob(sCurrBksetName);
                            }
                            else if (res == DialogResult.No)
                            {
                                Sch_ShowSelectedRecord(m_schstruct);
                                return;
                            }
                        }
                    }
                }
                // Immediate jobs get a date built from the current time; the other kinds get one
                // from the chosen days, the monthly date and the start time. With no kind chosen,
                // sDate stays "" and the record is treated as having no schedule.
                sCurrDaysSelected = weekdayDescrcode(GetDayChkBoxCaption());
                if (chkImmediate_schctrl.Checked == true)
                {
                    sDate = m_SchPresenter.pSch_Build_Date(GetDayChkBoxCaption(), System.DateTime.Now, System.DateTime.Now);
                }
                else if (optMonthly.Checked || optHourly_schctrl.Checked || chkDaily_schctrl.Checked)
                {
                    sDate = m_SchPresenter.pSch_Build_Date(GetDayChkBoxCaption(), DTPMonthly.Value, DTPicker.Value);
                }
                if (sDate.CompareTo("") != 0)
                {
                    try
                    {
                        // A round trip through the fixed format puts sDate into one form. If the
                        // value does not convert, the fallback row shows the raw date and the day
                        // text.
                        const string DATETIME_COLUMN1_FORMAT = "MM-dd-yyyy H:mm:ss";
                        DateTime dtValue = Convert.ToDateTime(sDate);
                        string dateString = dtValue.ToString(DATETIME_COLUMN1_FORMAT);
                        DateTime dt = DateTime.ParseExact(dateString, DATETIME_COLUMN1_FORMAT, CultureInfo.InvariantCulture);
                        lvItem = new ListViewItem(new string[]{dt.ToString(), "", m_schstruct.username,m_schstruct.BackupsetName });
                    }
                    catch
                    {
                        lvItem = new ListViewItem(new string[] { sDate, "", m_schstruct.username, sCurrDaysSelected });
                    }
                    lvItem.Tag = m_schstruct.BackupsetName;
                    if (chkImmediate_schctrl.Checked == true)
                    {
                        m_NxtSchTime = "Immediate";
                    }
                    else
                    {
                        m_NxtSchTime = sDate;
                    }
                    try
                    {
                        // Replaces the row in place so the grid order stays the same; any
                        // exception from the index is swallowed.
                        if (Sch_list_lv.Items.Count > 0)
                        {
                            Sch_list_lv.Items.RemoveAt(SelListIndex);
                        }
                        Sch_list_lv.Items.Insert(SelListIndex, lvItem);
                    }
                    catch
                    { }
                    // A schedule now exists, so the no-schedule state ends. recordno is cleared so
                    // Sch_Filldata assigns a new record number, and SavePreference writes
                    // NoSchedule "0".
                    if (m_NoSchFlag == true)
                    {
                        DisplayNoSchData(false);
                        m_schstruct.recordno = "";
                        m_NoSchFlag = false;
                        SavePreference();
                    }
                    else
                    {
                        DisplayNoSchData(false);
                    }
                    m_NextSch = sDate;
                }
                else
                {
                    // In grid mode the row is removed. When AppID is "1" and the row belongs to
                    // the user's BackupNowSet_ set, that set is also removed through
                    // Util.RemoveBackupSet.
                    if (_showlistview == true)
                    {
                        if (Sch_list_lv.Items.Count > 0)
                        {
                            Sch_list_lv.Items.RemoveAt(SelListIndex);
                            if (AppID == "1" && m_schstruct.BackupsetName.ToLower() == (sBackupnowsetName + Util.CurrentUser(m_GlobalOp.sAppPath)).ToLower())
                            {
                                ObjUtil.RemoveBackupSet(sBackupnowsetName + Util.CurrentUser(m_GlobalOp.sAppPath), BackupSetType.RestoreSet, m_schstruct.username);
                            }
                        }
                    }
                    // No kind is selected, so the controls are disabled and NoSchedule "1" is
                    // saved.
                    DisplayNoSchData(true);
                    m_NoSchFlag = true;
                    SavePreference();
                }
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("UpdateSchListView  " + sMsg);
            }
            // Runs after the try block even when it threw, so the record is written in every case
            // except the early returns above.
            Sch_Filldata(ref m_schstruct);
            if (_showlistview == true)
            {
                // Reselects the row that was last clicked and gives the grid focus.
                if (Sch_list_lv.Items[m_SelectedIndex] != null)
                {
                    Sch_list_lv.Focus();
                    Sch_list_lv.Items[m_SelectedIndex].Selected = true;
                }
            }
        }

        /// <summary>
        /// Gets a job that is in cur_rec ready for editing. It writes "3" into the backup or
        /// restore term file (chosen by RESTORE_SET), resets the schedule file data through
        /// ChangeSchFileData, clears BlockUpdateSch so later updates need no prompt, and stores
        /// "&lt;set&gt;_Edited" = "1" in the server profile.
        /// </summary>
        private void EditScheduledJob(string sCurrBksetName)
        {
            Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            try
            {
                if (sCurrBksetName.ToLower() != RESTORE_SET.ToLower())
                {
                    ObjUtil.WriteintoUTF8file(m_GlobalOp.sAppPath, SCH_TERM_FILE, "3", true);
                }
                else
                {
                    ObjUtil.WriteintoUTF8file(m_GlobalOp.sAppPath, SCH_RESTORE_TERM_FILE, "3", true);
                }
                ObjUtil.ChangeSchFileData("0", "");
                _blockkupdate = false;
                ObjUtil.WriteUserServerProfile(sCurrBksetName + "_Edited", "1", m_GlobalOp.sUsername);
            }
            catch (Exception e1)
            {
                Write_Trace("Error in SchedulerEdit" + e1.Message);
            }
        }

        /// <summary>
        /// Encodes the chosen kind for pSch_Build_Date and for storage. "Monthly", "Hourly" and
        /// "Immediate" take priority in that order. Otherwise the checked days become DayOfWeek
        /// numbers plus 1, Sunday first. Example: Sun, Mon and Wed checked give "1,2,4"; no day
        /// gives "".
        /// </summary>
        private string GetDayChkBoxCaption()
        {
            string sCaptionTxt = "";
            try
            {
                if (optMonthly.Checked == true)
                {
                    return "Monthly";
                }
                else if (optHourly_schctrl.Checked == true)
                {
                    return "Hourly";
                }
                else if (chkImmediate_schctrl.Checked == true)
                {
                    return "Immediate";
                }
                if (ChkBox_Sunday_schctrl.Checked == true)
                {
                    // DayOfWeek.Sunday is 0, so adding 1 gives codes 1 to 7 for Sunday to
                    // Saturday, the same codes Sch_ShowSelectedRecord decodes.
                    sCaptionTxt += (int)DayOfWeek.Sunday + 1;
                    sCaptionTxt += ",";
                }
                if (ChkBox_Monday_schctrl.Checked == true)
                {
                    sCaptionTxt += (int)DayOfWeek.Monday + 1;
                    sCaptionTxt += ",";
                }
                if (ChkBox_Tuesday_schctrl.Checked == true)
                {
                    sCaptionTxt += (int)DayOfWeek.Tuesday + 1;
                    sCaptionTxt += ",";
                }
                if (ChkBox_Wednesday_schctrl.Checked == true)
                {
                    sCaptionTxt += (int)DayOfWeek.Wednesday + 1;
                    sCaptionTxt += ",";
                }
                if (ChkBox_Thursday_schctrl.Checked == true)
                {
                    sCaptionTxt += (int)DayOfWeek.Thursday + 1;
                    sCaptionTxt += ",";
                }
                if (ChkBox_Friday_schctrl.Checked == true)
                {
                    sCaptionTxt += (int)DayOfWeek.Friday + 1;
                    sCaptionTxt += ",";
                }
                if (ChkBox_Saturday_schctrl.Checked == true)
                {
                    sCaptionTxt += (int)DayOfWeek.Saturday + 1;
                    sCaptionTxt += ",";
                }
                return sCaptionTxt.TrimEnd(new char[] { ',' });
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Day description to code in number format function
        /// </summary>
        /// <param name="sdays">string</param>
        private string weekdayDescrcode(string sdays)
        {
            // Turns a day code list back into names for the grid; the special kinds pass through
            // unchanged. Each character is checked alone and commas match no case, so "1,2,4" and
            // "124" both give "Sunday,Monday,Wednesday".
            string strWeekdays = "";
            try
            {
                if (sdays == "Hourly")
                {
                    return "Hourly";
                }
                else if (sdays == "Monthly")
                {
                    return "Monthly";
                }
                else if (sdays == "Immediate")
                {
                    return "Immediate";
                }
                for (int i = 0; i < sdays.Length; i++)
                {
                    switch (sdays.Substring(i, 1))
                    {
                        case "1":
                            strWeekdays += "Sunday";
                            strWeekdays += ",";
                            break;
                        case "2":
                            strWeekdays += "Monday";
                            strWeekdays += ",";
                            break;
                        case "3":
                            strWeekdays += "Tuesday";
                            strWeekdays += ",";
                            break;
                        case "4":
                            strWeekdays += "Wednesday";
                            strWeekdays += ",";
                            break;
                        case "5":
                            strWeekdays += "Thursday";
                            strWeekdays += ",";
                            break;
                        case "6":
                            strWeekdays += "Friday";
                            strWeekdays += ",";
                            break;
                        case "7":
                            strWeekdays += "Saturday";
                            strWeekdays += ",";
                            break;
                    }
                }
                return strWeekdays.TrimEnd(new char[] { ',' });
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Function to save datas
        /// </summary>
        private void SavePreference()
        {
            // Writes the options for all users to the IBWINIDRIVEINI profile: CUTOFFTIME as a long
            // time string or "0", and MISSEDBACKUP and desktopnotify as "1" or "0". When AppID is
            // not "4", NoSchedule is also written to the user's IBWINSERVERINI profile. Failures
            // are only traced.
            try
            {
                Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                ObjUtil.WriteUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CUTOFFTIME", (((chkCutoffTime_schctrl.Checked == true) ? CutoffTime.ToLongTimeString() : "0")));
                ObjUtil.WriteUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", ((MissedBackup == true) ? "1" : "0"));
                ObjUtil.WriteUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ((DesktopNotify == true) ? "1" : "0"));
                if (AppID != "4")
                {
                    ObjUtil.WriteUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\" + m_GlobalOp.sUsername + "\\", IBWINSERVERINI, ELMERAIDRIVE, "NoSchedule", ((m_NoSchFlag == true) ? "1" : "0"));
                }
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("SavePreference  " + sMsg);
            }

        }

        /// <summary>
        /// Restores the two notify boxes, with missing keys counting as on, and the mail options
        /// from m_schstruct. mailnoti "3" means notify always and "2" notify on failure. Any other
        /// non-empty value disables the mail controls, and in grid mode also clears the address
        /// text. A null or empty mailnoti leaves the mail controls as they are.
        /// </summary>
        public void LoadPreference()
        {
            string loadTagValue = "";
            try
            {
                Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                loadTagValue = "";
                ObjUtil.ReadUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", ref loadTagValue);
                if (!string.IsNullOrEmpty(loadTagValue))
                {
                    // Any stored value other than "0" counts as on.
                    MissedBackup = ((loadTagValue == "0") ? false : true);
                }
                else
                {
                    MissedBackup = true;
                }
                ObjUtil.ReadUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref loadTagValue);
                if (!string.IsNullOrEmpty(loadTagValue))
                {
                    DesktopNotify = ((loadTagValue == "0") ? false : true);
                }
                else
                {
                    DesktopNotify = true;
                }
                if (m_schstruct.mailnoti != null && m_schstruct.mailnoti.CompareTo("") != 0)
                {
                    if (m_schstruct.mailnoti.CompareTo("3") == 0)
                    {
                        ChkEmailNotification_schctrl.CheckState = CheckState.Checked;
                        rbnNotifyFailure_schctrl.Enabled = true;
                        rbnNotifyAlways_schctrl.Enabled = true;
                        rbnNotifyAlways_schctrl.Checked = true;
                        if (m_schstruct.Mailto != "")
                        {
                            txtEmailNotification.Text = m_schstruct.Mailto;
                        }
                        txtEmailNotification.Enabled = true;
                        txtEmailNotification.ForeColor = Color.Black;
                    }
                    else if (m_schstruct.mailnoti.CompareTo("2") == 0)
                    {
                        ChkEmailNotification_schctrl.CheckState = CheckState.Checked;
                        rbnNotifyFailure_schctrl.Enabled = true;
                        rbnNotifyAlways_schctrl.Enabled = true;
                        rbnNotifyFailure_schctrl.Checked = true;
                        if (m_schstruct.Mailto != "")
                        {
                            txtEmailNotification.Text = m_schstruct.Mailto;
                        }
                        txtEmailNotification.Enabled = true;
                    }
                    else
                    {
                        rbnNotifyFailure_schctrl.Checked = false;
                        rbnNotifyAlways_schctrl.Checked = false;
                        rbnNotifyFailure_schctrl.Enabled = false;
                        rbnNotifyAlways_schctrl.Enabled = false;
                        txtEmailNotification.Enabled = false;
                        ChkEmailNotification_schctrl.CheckState = CheckState.Unchecked;
                        if (_showlistview)
                        {
                            txtEmailNotification.Text = "";
                            txtEmailNotification.Enabled = false;
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("LoadPreference  " + sMsg);
            }
        }

        /// <summary>
        /// Each call makes a new SchBackup over m_schlist and subscribes to its list-updated event,
        /// so m_schlist takes whatever list the writer reports. The no-schedule flag is passed
        /// along with the record.
        /// </summary>
        private void WriteSchData(Scheduledval wizsch)
        {
            objWriteSch = new SchBackup(m_GlobalOp.sAppPath,m_GlobalOp.sEXEPath, ref m_schlist);
            objWriteSch.ScheduleListUpdated += new SchBackup.SchListUpdateNotify(objWriteSch_ScheduleListUpdated);
            try
            {
                objWriteSch.WriteSchData(wizsch, wizsch.username, m_NoSchFlag, false);

            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                sMsg += "        Nexttransfer= " + wizsch.Nexttransfer + "        Actualtransfer= " + wizsch.Actualtransfer;
                Write_Trace("WriteSchData  " + sMsg);
            }
        }

        void objWriteSch_ScheduleListUpdated(List<Scheduledval> schlist)
        {
            m_schlist = schlist;
        }

        /// <summary>
        /// Removes one record through SchBackup. Failures are traced and otherwise ignored.
        /// </summary>
        private void DeleteRecord(Scheduledval wizsch)
        {
            SchBackup schBackup = new SchBackup(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath, ref m_schlist);
            try
            {
                schBackup.DeleteRecord(wizsch);
            }
            catch (Exception e1)
            {
                Write_Trace("Error in DeleteRecord. Reason: " + e1.Message);
                return;
            }
        }

        /// <summary>
        /// True when the record numbered in cur_rec belongs to sUsername. When AppID is not "4" and
        /// m_schstruct is that user's, only m_schstruct is checked. Otherwise m_schlist is searched
        /// and the set must match as well: the current set while ShowBackupsetCmbBox is on, else
        /// RESTORE_SET or DEFAULT_BKPSET. An empty record number never matches.
        /// </summary>
        public bool IsSchForCurrentUser(string sUsername)
        {
            string sCurrnRecNo = string.Empty;
            Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            try
            {
              sCurrnRecNo = objUtil.CustomXMLReadTagValue(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, "cur_rec");
                if ((m_schstruct.username == sUsername) && (AppID != "4"))
                {
                    if ((m_schstruct.recordno == sCurrnRecNo) && (m_schstruct.recordno != ""))
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    foreach (Scheduledval schItem in m_schlist)
                    {
                        if ((schItem.username == sUsername) && (schItem.recordno == sCurrnRecNo) && (schItem.recordno != ""))
                        {
                            if (ShowBackupsetCmbBox == true)
                            {
                                if (schItem.BackupsetName.ToLower() == _currentBkpSet.ToLower())
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                if (schItem.BackupsetName.ToLower() == RESTORE_SET.ToLower() || schItem.BackupsetName.ToLower() == DEFAULT_BKPSET.ToLower())
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// User of the record whose number is in cur_rec, or "" when none matches or reading fails.
        /// It searches only m_schlist, so the result reflects the last FillSchList.
        /// </summary>
        public string CurrentSchUsername()
        {
            string sCurrnRecNo = string.Empty;
            Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            try
            {
                sCurrnRecNo = objUtil.CustomXMLReadTagValue(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, "cur_rec");

                foreach (Scheduledval schItem in m_schlist)
                {
                    if ((schItem.recordno == sCurrnRecNo) && (schItem.recordno != ""))
                    {
                        return schItem.username;
                    }
                }
                return "";
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("IsSchForCurrentUser  " + sMsg);
                return "";
            }

        }

        /// <summary>
        /// Same lookup as CurrentSchUsername but returns the set name. UpdateSchListView uses it to
        /// find which set's job is in cur_rec.
        /// </summary>
        public string CurrentSchBkpsetName()
        {
            string sCurrnRecNo = string.Empty;
            Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            try
            {
                sCurrnRecNo = objUtil.CustomXMLReadTagValue(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, "cur_rec");

                foreach (Scheduledval schItem in m_schlist)
                {
                    if ((schItem.recordno == sCurrnRecNo) && (schItem.recordno != ""))
                    {
                        return schItem.BackupsetName;
                    }
                }
                return "";

            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("CurrentSchBkpsetName  " + sMsg);
                return "";
            }

        }

        /// <summary>
        /// Function to read schedule data file and set the time
        /// </summary>
        public void ReadSchData(bool CreateTemp, bool ToDisplay)
        {

            // Loads every record and picks the current user's record for the current set into
            // m_schstruct. CreateTemp asks for a default daily schedule when the file is empty or
            // nothing matches. ToDisplay adds each record to the grid and shows the match.
            // Nexttransfer is cleared first so callers see "" when nothing matches.
            string sDataVal = "";
            bool bIsDataAvailable = false;
            Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            try
            {                
                ObjUtil.Read_File(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, ref sDataVal);
                m_schstruct.Nexttransfer = "";
                if (string.IsNullOrEmpty(sDataVal) && (CreateTemp != false))
                {
                    CreateTempData();
                }
                else
                {
                    FillSchList(sDataVal);
                    for (int i = 0; i < (m_schlist.Count); i++)
                    {
                        if (ToDisplay)
                        {
                            AddtoListView(m_schlist[i]);
                        }
                        // When AppID is "4", records match only while ShowBackupsetCmbBox is on.
                        // If several records match, the last one wins.
                        if ((m_schlist[i].username.ToLower() == m_GlobalOp.sUsername.ToLower()) && (m_schlist[i].BackupsetName.ToLower() == _currentBkpSet.ToLower()))
                        {
                            if (((AppID == "4") && (ShowBackupsetCmbBox == true)) || (AppID != "4"))
                            {
                                m_schstruct = m_schlist[i];
                                if (ToDisplay)
                                {
                                    Sch_ShowSelectedRecord(m_schstruct);
                                }
                                bIsDataAvailable = true;
                                m_NoUserNameFlag = false;
                            }
                        }
                    }
                    if (bIsDataAvailable == false)
                    {
                        if (CreateTemp != false)
                        {
                            CreateTempData();
                        }
                    }
                    // Outside grid mode, with no match and the set panel hidden, the control
                    // switches to the no-schedule state for the current user. recordno is emptied
                    // so the next write creates a new record. The restore record is excluded.
                    if (bIsDataAvailable == false && _showlistview == false && (m_schstruct.BackupsetName != RESTORE_SET))
                    {
                        if (pnl_BackupsetName.Visible == false)
                        {
                            m_schstruct.username = m_GlobalOp.sUsername;
                            m_schstruct.recordno = "";
                            DisplayNoSchData(true);
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("ReadSchData  " + sMsg);
            }

        }

        /// <summary>
        /// Builds a default schedule for a user without one. This happens only when the no-schedule
        /// flag is off, FirstLogin reads "0" or empty, and the account is not mobile-only. It
        /// checks every day, sets the recommended time, fills the address from EmailUserName when
        /// that contains "@", and writes through UpdateSchListView. WriteProfileNames runs whenever
        /// the no-schedule flag is off.
        /// </summary>
        private void CreateTempData()
        {
            string sMailId = "";
            m_NoUserNameFlag = true;
            Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            string sEmailUserName = "";
            try
            {
                if (m_NoSchFlag == false)
                {
                    if (ObjUtil.ReadUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\" + m_GlobalOp.sUsername + "\\", IBWINSERVERINI, ELMERAIDRIVE, "FirstLogin", ref sMailId))
                    {
                        if (!ObjUtil.CheckforMobileOnlyAcc(m_GlobalOp.sUsername))
                        {
                            if ((sMailId == "0") || (sMailId == ""))
                            {
                                m_schstruct.username = m_GlobalOp.sUsername;
                                bNeedUpdate = true;
                                // SchUtil supplies the recommended start time; bNeedUpdate marks
                                // that code, not the user, changed the time.
                                DTPicker.Value = m_SchPresenter.RecommendedTimeDefault();
                                ObjUtil.ReadUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EmailUserName", ref sEmailUserName);
                                if (sEmailUserName != "")
                                {
                                    if (sEmailUserName.Contains("@"))
                                    {
                                        ChkEmailNotification_schctrl.CheckState = CheckState.Checked;
                                        txtEmailNotification.Text = sEmailUserName;
                                    }
                                }
                                foreach (Control ctrl in Panel_DaysCheckBox.Controls)
                                {
                                    if (ctrl is CheckBox)
                                    {
                                        ((CheckBox)ctrl).CheckState = CheckState.Checked;
                                    }
                                }
                                chkDaily_schctrl.Checked = true;
                                UpdateSchListView();
                            }
                        }
                    }
                    ObjUtil.WriteProfileNames();
                }
                else
                {
                    DisplayNoSchData(true);
                }
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("CreateTempData  " + sMsg);
            }
        }

        /// <summary>
        /// Adds one record as the top row and skips records whose Nexttransfer is null or empty. In
        /// grid mode, column 3 and the Tag hold the set name, and the record numbered in cur_rec
        /// gets the localized in-progress status; otherwise column 3 shows day names. Rows are
        /// inserted at index 0, so the grid lists records in reverse order of reading.
        /// </summary>
        private void AddtoListView(Scheduledval schdat)
        {
            ListViewItem lvItem = null;
            string dateTxt = "";
            string recordNo = string.Empty;
            Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            try
            {
                recordNo = ObjUtil.CustomXMLReadTagValue(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, "cur_rec");
                if (schdat.Nexttransfer != null)
                {
                    if (schdat.Nexttransfer != "")
                    {
                        dateTxt = DateTime.ParseExact(schdat.Nexttransfer, "MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture).ToString();
                        if (dateTxt != "")
                        {
                            if (_showlistview == false)
                            {
                                lvItem = new ListViewItem(new string[] { dateTxt, "", schdat.username, weekdayDescrcode(schdat.ScheduledForDay.Trim()) });
                            }
                            else
                            {
                                if (schdat.recordno == recordNo)
                                {
                                    lvItem = new ListViewItem(new string[] { dateTxt, LocalizationUtility.GetLocalizedMessage("MSG_INPRGS"), schdat.username, schdat.BackupsetName });
                                }
                                else
                                {
                                    lvItem = new ListViewItem(new string[] { dateTxt, "", schdat.username, schdat.BackupsetName });
                                }
                                lvItem.Tag = schdat.BackupsetName;
                            }
                            if (chkImmediate_schctrl.Checked == true)
                            {
                                m_NxtSchTime = "Immediate";
                            }
                            else
                            {
                                m_NxtSchTime = dateTxt;
                            }
                            Sch_list_lv.Items.Insert(0, lvItem);
                            // A record on show means a schedule exists, so grid mode leaves the
                            // no-schedule state and saves that.
                            if (m_NoSchFlag == true && _showlistview)
                            {
                                DisplayNoSchData(false);
                                m_NoSchFlag = false;
                                SavePreference();
                            }
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                Write_Trace("AddtoListView(Scheduledval)  " + e1.Message);
            }
        }

        /// <summary>
        /// Rebuilds m_schlist from the record strings returned by GetSchListItems. It keeps only
        /// entries with a set name, a user name and a record number, then removes duplicates as
        /// judged by SchDataCompare.
        /// </summary>
        private void FillSchList(string schdata)
        {
            try
            {
                List<string> lstSchdatas = m_SchPresenter.GetSchListItems(IBCOMMON);
                m_schlist.Clear();
                for (int i = 0; i < lstSchdatas.Count; i++)
                {
                    Scheduledval schdat = new Scheduledval();
                    LoadToSchedulerStruct(lstSchdatas[i], ref schdat);
                    if (!string.IsNullOrEmpty(schdat.BackupsetName) && schdat.username != null && schdat.recordno != null)
                    {
                        m_schlist.Add(schdat);
                    }
                }
                m_schlist = (m_schlist.Distinct(new SchDataCompare())).ToList();
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("FillSchList(string)  " + sMsg);
            }
        }

        /// <summary>
        /// Pulls each attribute out of one record string by its quoted prefix. A string with no
        /// "bksetname" after position 0 only gets an empty user name. Returns false only when
        /// parsing throws.
        /// </summary>
        private static bool LoadToSchedulerStruct(string schstring, ref Scheduledval schdat)
        {
            try
            {
                if (schstring.IndexOf("bksetname") > 0)
                {
                    schdat.recordno = m_objSch.GetAttributeValue("recno=\"", schstring);
                    schdat.BackupsetName = m_objSch.GetAttributeValue("bksetname=\"", schstring);
                    schdat.Nexttransfer = m_objSch.GetAttributeValue("nxttrftime=\"", schstring);
                    schdat.Actualtransfer = m_objSch.GetAttributeValue("schtime=\"", schstring);
                    schdat.destination = m_objSch.GetAttributeValue("dstpath=\"", schstring);
                    schdat.Mailto = m_objSch.GetAttributeValue("email=\"", schstring);
                    schdat.EncOption = m_objSch.GetAttributeValue("encopt=\"", schstring);
                    schdat.Mirroring = m_objSch.GetAttributeValue("mirropt=\"", schstring);
                    schdat.mailnoti = m_objSch.GetAttributeValue("mailnoti=\"", schstring);
                    schdat.username = m_objSch.GetAttributeValue("uname=\"", schstring);
                    schdat.ScheduledForDay = m_objSch.GetAttributeValue("freq=\"", schstring);
                    schdat.CuttOffTime = m_objSch.GetAttributeValue("cutoff=\"", schstring);
                    schdat.ProfileUser = m_objSch.GetAttributeValue("ProfileUser=\"", schstring);
                    schdat.Drive = m_objSch.GetAttributeValue("Drive=\"", schstring);
                }
                else
                {
                    schdat.username = "";
                }
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends every grid row to the caller's list. ListViewItem is a reference type, so later
        /// edits to a row show through in the list.
        /// </summary>
        private void GetSchList(ref List<ListViewItem> listviewitems)
        {
            try
            {
                for (int i = 0; i < Sch_list_lv.Items.Count; i++)
                {
                    listviewitems.Add(Sch_list_lv.Items[i]);
                }
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("GetSchList  " + sMsg);
            }
        }

        /// <summary>
        /// Maps frequency labels to Schedule values and returns 0 for unknown labels. The labels
        /// are the ones LoadScheduledDateParam produces.
        /// </summary>
        private int GetFrequencyIndex(string ItemData)
        {
            string DayString = ItemData;
            switch (DayString)
            {
                case "Once":
                    return (int)Schedule.Once;
                case "Hourly":
                    return (int)Schedule.Hourly;
                case "Daily":
                    return (int)Schedule.Daily;
                case "Weekly":
                    return (int)Schedule.Weekly;
                case "Monthly":
                    return (int)Schedule.Monthly;
                case "Weekdays (Mon - Fri)":
                    return (int)Schedule.Weekdays;
                case "WeekEnd (Sun & Sat)":
                    return (int)Schedule.WeekEnd;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Function to fill datas
        /// </summary>
        /// <param name="schstruct">Scheduledval</param>
        private void Sch_Filldata(ref Scheduledval schstruct)
        {
            // Rebuilds the record from the controls and writes it. While the no-schedule flag is
            // on, the fields stay as they are and the record is written unchanged. The steps are:
            // default set name, mail fields, cut-off, next run and days, mirror option and
            // destination, encryption option, a new record number when needed, and the portable
            // drive.
            string sOption = string.Empty;            
            string filterby = string.Empty;
            string recno = string.Empty;
            Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            try
            {
                if (m_NoSchFlag == false)
                {
                    if (schstruct.BackupsetName == "" || schstruct.BackupsetName == null)
                    {
                        schstruct.BackupsetName = "Default BackupSet_" + Util.CurrentUser(m_GlobalOp.sAppPath);
                    }

                    if (ChkEmailNotification_schctrl.Checked == true)
                    {
                        // Semicolons become commas, so "a;b" is stored as "a,b". mailnoti is "3"
                        // for always, "2" for failure, and "0" when the box is empty or unchecked.
                        schstruct.Mailto = txtEmailNotification.Text.Replace(';', ',');
                        if (txtEmailNotification.Text.Trim() != "")
                        {
                            schstruct.mailnoti = ((rbnNotifyAlways_schctrl.Checked == true) ? "3" : "2");
                        }
                        else
                        {
                            schstruct.mailnoti = "0";
                        }
                    }
                    else
                    {
                        schstruct.Mailto = "";
                        schstruct.mailnoti = "0";
                    }
                    if (chkCutoffTime_schctrl.Checked == true)
                    {
                        schstruct.CuttOffTime = DTPCutoffTime.Text;
                        // Only for the record in cur_rec, the cut-off time is also written to the
                        // server profile as "<set>_Cutoff".
                        if (_blockkupdate)
                        {
                            ObjUtil.WriteUserServerProfile(schstruct.BackupsetName + "_Cutoff", DTPCutoffTime.Text, m_GlobalOp.sUsername);
                        }
                    }
                    else
                    {
                        schstruct.CuttOffTime = "";
                    }
                    if (chkImmediate_schctrl.Checked == true)
                    {
                        schstruct.Nexttransfer = DateTime.Now.ToString();
                        schstruct.ScheduledForDay = "Immediate";
                    }
                    else
                    {
                        // A non-empty m_NextSch wins, so a date computed by UpdateSchListView or
                        // loaded by WriteMultipleBkpSet is kept. ScheduledForDay drops the commas:
                        // "1,2,4" is stored as "124".
                        schstruct.Nexttransfer = ((m_NextSch == "") ? m_SchPresenter.pSch_Build_Date(GetDayChkBoxCaption(), DTPMonthly.Value, DTPicker.Value) : m_NextSch);
                        schstruct.ScheduledForDay = GetDayChkBoxCaption().Replace(",", "");
                    }
                    schstruct.Actualtransfer = System.DateTime.Now.ToString();
                    ObjUtil.ReadUserProfile(m_GlobalOp.sAppPath + IBCOMMON + "\\" + m_GlobalOp.sUsername + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MIRROR", ref sOption);
                    BackupSetType? bkptype = ObjUtil.GetBackupsetType(schstruct.BackupsetName, m_GlobalOp.sUsername);
                    // MIRROR "0" on a set that is not local stores mirroring "0", with the
                    // destination taken from the first line of the BACKUP_LOCATION file, or
                    // "//<computer name>//" when that line is empty. Every other case stores "1"
                    // and "/". A set counts as local by its type or by a name ending in "[local]".
                    if ((sOption == "0") && (!((bkptype != null && bkptype == BackupSetType.Local) || (schstruct.BackupsetName.ToLower().EndsWith("[local]")))))
                    {
                        schstruct.Mirroring = "0";
                        filterby = "";
                        ObjUtil.Read_File_Line(m_GlobalOp.sAppPath + IBCOMMON + "\\" + m_GlobalOp.sUsername + "\\", BACKUP_LOCATION, ref filterby);
                        if (filterby != "")
                        {
                            schstruct.destination = filterby;
                        }
                        else
                        {
                            schstruct.destination = "//" + ObjUtil.GetCompName(m_GlobalOp.sUsername) + "//";
                        }
                    }
                    else
                    {
                        schstruct.Mirroring = "1";
                        schstruct.destination = "/";
                    }
                    // The restore record's destination is replaced by CurRestoreLocation, or by
                    // the Personal folder when none was given.
                    if (schstruct.BackupsetName.ToLower() == RESTORE_SET.ToLower())
                    {
                        if (!string.IsNullOrEmpty(CurRestoreLocation))
                        {
                            schstruct.destination = CurRestoreLocation;
                        }
                        else
                        {
                            schstruct.destination = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        }
                    }
                    schstruct.EncOption = "0";
                    string accType = "";
                    ObjUtil.ReadUserProfile(m_GlobalOp.sAppPath + IBCOMMON + "\\" + m_GlobalOp.sUsername + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref accType);
                    // Encryption is "1" only when ACCTYPE is "IBWIN" and ENCON is "1"; otherwise
                    // it stays "0".
                    if (accType == "IBWIN")
                    {
                        string datafound = "";
                        ObjUtil.ReadUserProfile(m_GlobalOp.sAppPath + IBCOMMON + "\\" + m_GlobalOp.sUsername + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ENCON", ref datafound);
                        if (datafound == "1")
                        {
                            schstruct.EncOption = "1";
                        }
                    }
                    recno = schstruct.recordno != null ? schstruct.recordno : "";
                    // A new record number is taken when the record came from CreateTempData (the
                    // restore set excepted), or when its number is empty or missing from
                    // m_schlist; the record is then added to m_schlist. Example: the empty
                    // recordno that UpdateSchListView sets leads here.
                    if ((m_NoUserNameFlag == true && schstruct.BackupsetName != RESTORE_SET)
                        || (schstruct.recordno == "" || schstruct.recordno == null || !m_schlist.Any(k => k.recordno == recno)))
                    {
                        schstruct.recordno = m_SchPresenter.GetNewSchRecordNo(IBCOMMON).ToString();
                        // Only new records get ProfileUser, taken from Util.CurrentUser.
                        schstruct.ProfileUser = Util.CurrentUser(m_GlobalOp.sAppPath);
                        m_schlist.Add(schstruct);
                        m_NoUserNameFlag = false;
                    }
                    string strDrive = string.Empty;
                    ObjUtil.ReadUserProfile(m_GlobalOp.sAppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref strDrive);
                    if (!string.IsNullOrEmpty(strDrive))
                    {
                        schstruct.Drive = strDrive.Trim();
                    }
                    else
                    {
                        schstruct.Drive = "";
                    }
                }
                // Written even while the no-schedule flag is on, carrying whatever m_schstruct
                // holds.
                WriteData(schstruct);
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("Sch_Filldata(string)  " + sMsg);
            }
        }

        private void WriteData(Scheduledval schstruct)
        {
            WriteSchData(schstruct);
        }

        /// <summary>
        /// Turns the record into fields separated by two characters of code 8, in the order shown
        /// and ending with ScheduledForDay, and appends it to PRV_SCH_DATA_FILE in Unicode. Both
        /// dates are rewritten as "MM-dd-yyyy H:mm:ss". A record with an empty Nexttransfer is not
        /// written. The parameter hides the field of the same name.
        /// </summary>
        private void WritePrvSchData(Scheduledval m_schstruct)
        {
            StringBuilder sb = new StringBuilder(512);
            Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);

            try
            {
                if (m_schstruct.Nexttransfer == "")
                {
                    return;
                }
                sb.Append(m_schstruct.recordno); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.BackupsetName); sb.Append((char)8); sb.Append((char)8);
                sb.Append(Convert.ToDateTime(m_schstruct.Nexttransfer).ToString("MM-dd-yyyy H:mm:ss")); sb.Append((char)8); sb.Append((char)8);
                sb.Append(Convert.ToDateTime(m_schstruct.Actualtransfer).ToString("MM-dd-yyyy H:mm:ss")); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.destination); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.Frequency); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.Type); sb.Append((char)8); sb.Append((char)8);
                sb.Append("0"); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.Mailto); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.Ccto); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.hostname); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.Attachlog); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.EncOption); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.Mirroring); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.mailnoti); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.Datesort); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_GlobalOp.sUsername); sb.Append((char)8); sb.Append((char)8);
                sb.Append("1"); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.deletefile); sb.Append((char)8); sb.Append((char)8);
                sb.Append(m_schstruct.ScheduledForDay);

                ObjUtil.File_WriteAppend(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", PRV_SCH_DATA_FILE, sb.ToString(), false, false, 0, Encoding.Unicode);

            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("WritePrvSchData(Scheduledval)  " + sMsg);
            }
        }

        /// <summary>
        /// Classifies a day code string. "1234567" gives "Daily", "17" gives "WeekEnd (Sun &amp;
        /// Sat)", "23456" gives "Weekdays (Mon - Fri)", any single code 1 to 7 gives "Weekly", and
        /// anything else gives "0". Example: "24" returns "0". The codes follow GetDayChkBoxCaption
        /// with the commas removed.
        /// </summary>
        private string LoadScheduledDateParam(string dateforschedule, string nexttrfdatetime)
        {
            string day = "0";
            string checkvalue = dateforschedule;
            string dafault_valuee = "1";
            string monday_value = "2";
            string tuesday_value = "3";
            string wednsday_value = "4";
            string thursday_value = "5";
            string friday_value = "6";
            string saturday_value = "7";
            string week_selected = "";

            string week_day_selected = "";

            week_selected = dafault_valuee + monday_value + tuesday_value + wednsday_value + thursday_value + friday_value + saturday_value;
            week_day_selected = monday_value + tuesday_value + wednsday_value + thursday_value + friday_value;

            if (checkvalue.ToLower() == week_selected.ToLower())
            {
                day = "Daily";
            }
            else if (checkvalue.ToLower() == (dafault_valuee.ToLower() + saturday_value.ToLower()))
            {
                day = "WeekEnd (Sun & Sat)";
            }
            else if (checkvalue.ToLower() == week_day_selected.ToLower())
            {
                day = "Weekdays (Mon - Fri)";
            }
            else if (checkvalue.ToLower() == dafault_valuee.ToLower() || checkvalue.ToLower() == monday_value.ToLower() || checkvalue.ToLower() == tuesday_value.ToLower()
                    || checkvalue.ToLower() == wednsday_value.ToLower() || checkvalue.ToLower() == thursday_value.ToLower() || checkvalue.ToLower() == friday_value.ToLower()
                    || checkvalue.ToLower() == saturday_value.ToLower())
            {
                day = "Weekly";
            }
            return day;
        }

        /// <summary>
        /// Function to display single record
        /// </summary>
        public void Sch_ShowSelectedRecord(Scheduledval schdata)
        {
            // Copies a record onto the controls. m_bIsShowMode is raised first so change events
            // fired here do not write the record back, and the finally block lowers it even after
            // an exception. Nexttransfer must be in "MM-dd-yyyy H:mm:ss"; otherwise parsing throws
            // and the rest is skipped.
            int i = 0;
            string sCheckTemp = "";
            Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            m_bIsShowMode = true;
            try
            {
                // Grid mode always shows the record, even one stored in the no-schedule state.
                if (_showlistview)
                {
                    m_NoSchFlag = false;
                }
                if (m_NoSchFlag == true)
                {
                    DisplayNoSchData(true);
                    return;
                }
                else
                {
                    DisplayNoSchData(false);
                    bNeedUpdate = false;
                    DTPicker.Value = DateTime.ParseExact(schdata.Nexttransfer, "MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture);
                    if (!(schdata.ScheduledForDay.Equals("")))
                    {
                        sCheckTemp = schdata.ScheduledForDay.Trim();
                        #region Disable checkbox before selecting the day
                        // Every day and kind box is cleared before the stored kind is applied, so
                        // nothing from the record shown before remains.
                        foreach (Control ctrl in Panel_DaysCheckBox.Controls)
                        {
                            if (ctrl is CheckBox)
                            {
                                ((CheckBox)ctrl).CheckState = CheckState.Unchecked;
                            }
                        }
                        chkDaily_schctrl.CheckState = CheckState.Unchecked;
                        chkImmediate_schctrl.CheckState = CheckState.Unchecked;
                        optHourly_schctrl.CheckState = CheckState.Unchecked;
                        strResourceValue = LocalizationUtility.GetLocalizationString("MSG_DLYSCH");
                        strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Daily Schedule";
                        chkDaily_schctrl.Text = strResourceValue;
                        pictSelDayHelp.Show();
                        #endregion
                        // A day list other than all seven days is decoded one digit at a time into
                        // day boxes; for example "124" checks Sunday, Monday and Wednesday, and
                        // the caption switches to the week-day text.
                        if ((sCheckTemp.CompareTo("1234567") != 0) && (sCheckTemp.CompareTo("Immediate") != 0) && 
                            (sCheckTemp.CompareTo("Monthly")!= 0) && (sCheckTemp.CompareTo("Hourly") != 0))
                        {
                            for (i = 0; i < sCheckTemp.Length; i++)
                            {
                                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_WEEKDAYS");
                                strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : " Week-Day(s)";
                                switch (sCheckTemp.Substring(i, 1))
                                {
                                    case "1":
                                        this.ChkBox_Sunday_schctrl.CheckState = CheckState.Checked;
                                        break;
                                    case "2":
                                        this.ChkBox_Monday_schctrl.CheckState = CheckState.Checked;
                                        break;
                                    case "3":
                                        this.ChkBox_Tuesday_schctrl.CheckState = CheckState.Checked;
                                        break;
                                    case "4":
                                        this.ChkBox_Wednesday_schctrl.CheckState = CheckState.Checked;
                                        break;
                                    case "5":
                                        this.ChkBox_Thursday_schctrl.CheckState = CheckState.Checked;
                                        break;
                                    case "6":
                                        this.ChkBox_Friday_schctrl.CheckState = CheckState.Checked;
                                        break;
                                    case "7":
                                        this.ChkBox_Saturday_schctrl.CheckState = CheckState.Checked;
                                        break;
                                }
                                chkDaily_schctrl.Text = strResourceValue;
                                pictSelDayHelp.Hide();
                            }
                            for (i = 0; i < Panel_DaysCheckBox.Controls.Count; i++)
                            {
                                if (Panel_DaysCheckBox.Controls[i] is CheckBox)
                                {
                                    if (((CheckBox)Panel_DaysCheckBox.Controls[i]).Checked == true)
                                    {
                                        chkDaily_schctrl.CheckState = CheckState.Checked;
                                    }
                                }
                            }
                            chkImmediate_schctrl.CheckState = CheckState.Unchecked;
                            optMonthly.CheckState = CheckState.Unchecked;
                            optHourly_schctrl.CheckState = CheckState.Unchecked;
                            DTPicker.Enabled = true;
                        }
                        else if (sCheckTemp.CompareTo("Immediate") == 0)
                        {
                            chkImmediate_schctrl.CheckState = CheckState.Checked;
                            m_NxtSchTime = "Immediate";
                            strResourceValue = LocalizationUtility.GetLocalizationString("MSG_DLYSCH");
                            strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Daily Schedule";
                            chkDaily_schctrl.Text = strResourceValue;
                            pictSelDayHelp.Show();
                            
                        }
                        else if (sCheckTemp.CompareTo("Monthly") == 0)
                        {
                            optMonthly.CheckState = CheckState.Checked;
                            DTPMonthly.Enabled = true;
                            // Uses the current year and month with the stored day, capped at the
                            // month's length: a stored day of 31 in a 30-day month gives day 30.
                            DTPMonthly.Value = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, Math.Min(DateTime.ParseExact(schdata.Nexttransfer, "MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture).Day, DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month)));
                        }
                        else if (sCheckTemp.CompareTo("Hourly") == 0)
                        {
                            optHourly_schctrl.CheckState = CheckState.Checked;
                            strResourceValue = LocalizationUtility.GetLocalizationString("MSG_DLYSCH");
                            strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Daily Schedule";
                            chkDaily_schctrl.Text = strResourceValue;
                            pictSelDayHelp.Show();
                        }
                        else if (sCheckTemp.CompareTo("1234567") == 0)
                        {
                            chkDaily_schctrl.CheckState = CheckState.Checked;
                            foreach (Control ctrl in Panel_DaysCheckBox.Controls)
                            {
                                if (ctrl is CheckBox)
                                {
                                    ((CheckBox)ctrl).CheckState = CheckState.Checked;
                                }
                            }
                            strResourceValue = LocalizationUtility.GetLocalizationString("MSG_DLYSCH");
                            strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Daily Schedule";
                            chkDaily_schctrl.Text = strResourceValue;
                            pictSelDayHelp.Show();
                            DTPicker.Enabled = true;
                        }
                        // Same mail mapping as LoadPreference: "3" and "2" enable the mail
                        // controls.
                        if (schdata.mailnoti.CompareTo("") != 0)
                        {
                            if (schdata.mailnoti.CompareTo("3") == 0)
                            {
                                ChkEmailNotification_schctrl.CheckState = CheckState.Checked;
                                rbnNotifyFailure_schctrl.Enabled = true;
                                rbnNotifyAlways_schctrl.Enabled = true;
                                rbnNotifyAlways_schctrl.Checked = true;
                                if (schdata.Mailto != "")
                                {
                                    txtEmailNotification.Text = schdata.Mailto;
                                }
                                txtEmailNotification.Enabled = true;
                                txtEmailNotification.ForeColor = System.Drawing.Color.Black;
                            }
                            else if (schdata.mailnoti.CompareTo("2") == 0)
                            {
                                ChkEmailNotification_schctrl.CheckState = CheckState.Checked;
                                rbnNotifyFailure_schctrl.Enabled = true;
                                rbnNotifyAlways_schctrl.Enabled = true;
                                rbnNotifyFailure_schctrl.Checked = true;
                                if (schdata.Mailto != "")
                                {
                                    txtEmailNotification.Text = schdata.Mailto;
                                }
                                txtEmailNotification.Enabled = true;
                            }
                            else
                            {
                                rbnNotifyFailure_schctrl.Checked = false;
                                rbnNotifyAlways_schctrl.Checked = false;
                                rbnNotifyFailure_schctrl.Enabled = false;
                                rbnNotifyAlways_schctrl.Enabled = false;
                                ChkEmailNotification_schctrl.CheckState = CheckState.Unchecked;
                                if (_showlistview)
                                {
                                    txtEmailNotification.Text = "";
                                    txtEmailNotification.Enabled = false;
                                }
                            }
                        }
                        // A non-empty stored cut-off checks the box and loads the time; a value
                        // that does not convert leaves the picker as it was.
                        if (!string.IsNullOrEmpty(schdata.CuttOffTime))
                        {
                            chkCutoffTime_schctrl.CheckState = CheckState.Checked;
                            DTPCutoffTime.Enabled = true;
                            chkCutoffTime_schctrl.Enabled = true;
                            try
                            {
                                CutoffTime = Convert.ToDateTime(schdata.CuttOffTime);
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            chkCutoffTime_schctrl.CheckState = CheckState.Unchecked;
                            DTPCutoffTime.Enabled = true;
                        }
                    }
                    // Reloads the notify boxes from the profile, and the mail options again from
                    // m_schstruct.
                    LoadPreference();
                }
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("Sch_ShowSelectedRecord(Scheduledval)  " + sMsg);
            }
            finally
            {
                m_bIsShowMode = false;
            }
        }

        /// <summary>
        /// Function to disable all controls
        /// </summary>
        public void DisplayNoSchData(bool NoSch)
        {
            // With true, clears every schedule kind, day box, mail box and cut-off box, disables
            // the notify options and the start time picker, and sets the next-time text to "No
            // Event". With false, enables them again: the start time picker only when neither
            // immediate nor hourly is on, and the cut-off picker only when its box is checked.
            try
            {
                if (NoSch == true)
                {
                    chkDaily_schctrl.CheckState = CheckState.Unchecked;
                    foreach (Control ctrl in Panel_DaysCheckBox.Controls)
                    {
                        if (ctrl is CheckBox)
                        {
                            ((CheckBox)ctrl).CheckState = CheckState.Unchecked;
                        }
                    }
                    ChkEmailNotification_schctrl.CheckState = CheckState.Unchecked;
                    ChkEmailNotification_schctrl.Enabled = false;
                    chkdesktop_schctrl.Enabled = false;
                    chkMissedBackup_schctrl.Enabled = false;
                    DTPicker.Enabled = false;
                    chkImmediate_schctrl.CheckState = CheckState.Unchecked;
                    optHourly_schctrl.CheckState = CheckState.Unchecked;
                    m_NxtSchTime = "No Event";
                    DTPCutoffTime.Enabled = true;
                    chkCutoffTime_schctrl.Enabled = false;
                    chkCutoffTime_schctrl.CheckState = CheckState.Unchecked;
                }
                else
                {
                    ChkEmailNotification_schctrl.Enabled = true;
                    chkCutoffTime_schctrl.Enabled = true;
                    if (chkCutoffTime_schctrl.Checked == true)
                    {
                        DTPCutoffTime.Enabled = true;
                    }
                    chkdesktop_schctrl.Enabled = true;
                    chkMissedBackup_schctrl.Enabled = true;
                    if (chkImmediate_schctrl.Checked == false && optHourly_schctrl.Checked == false)
                    {
                        DTPicker.Enabled = true;
                    }
                    chkCutoffTime_schctrl.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                Write_Trace("DisplayNoSchData  " + ex.ToString());
            }
        }

        /// <summary>
        /// Reads one line of the schedule data file through Read_File_Line. A one-character value
        /// is returned after trimming line breaks, a longer one gives "0", and an empty read gives
        /// "".
        /// </summary>
        private string ReadFirstbit(string path)
        {
            string value = "";
            Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            try
            {
                ObjUtil.Read_File_Line(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, ref value);
                if (value != "")
                {
                    if (value.Length == 1)
                    {
                        value = value.TrimEnd(new char[] { '\r', '\n' });
                    }
                    else
                    {
                        return "0";
                    }
                }
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("ReadFirstbit(string)  " + sMsg);
            }
            return value;
        }

        /// <summary>
        /// Only resets the monthly picker to today; the picker is hidden in the designer.
        /// </summary>
        private void SetDefaults()
        {
            DTPMonthly.Value = System.DateTime.Now;
        }

        private void Exit_Click(object sender, EventArgs e)
        {
            SavePreference();
            Sch_Filldata(ref m_schstruct);
            Application.Exit();
        }

        private void chkdesktop_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// These clicks save the profile at once, because SavePreference stores these options and
        /// the schedule record does not.
        /// </summary>
        private void chkMissedBackup_Click(object sender, EventArgs e)
        {
            SavePreference();
        }

        private void chkdesktop_Click(object sender, EventArgs e)
        {
            SavePreference();
        }

        /// <summary>
        /// Also raised when CutoffTime is set in code. m_bIsShowMode stops writes while a record is
        /// loading.
        /// </summary>
        private void DTPCutoffTime_ValueChanged(object sender, EventArgs e)
        {
            if (m_bIsShowMode == false)
            {
                Sch_Filldata(ref m_schstruct);

            }
        }

        private void tabControlEx1_Selected(object sender, TabControlEventArgs e)
        {
            SavePreference();
            Sch_Filldata(ref m_schstruct);
        }

        /// <summary>
        /// Any key press turns the text black, ending the grey placeholder look.
        /// </summary>
        private void txtEmailNotification_KeyDown(object sender, KeyEventArgs e)
        {
            txtEmailNotification.ForeColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// An empty box gets the grey example back and mail notification is unchecked, which runs
        /// ChkEmailNotification_CheckedChanged.
        /// </summary>
        private void txtEmailNotification_Leave(object sender, EventArgs e)
        {
            if (txtEmailNotification.Text.Trim() == "")
            {
                txtEmailNotification.Text = LocalizationUtility.GetLocalizedMessage("MSG_EXAMPLE_EMAIL");
                txtEmailNotification.ForeColor = System.Drawing.Color.Gray;
                ChkEmailNotification_schctrl.Checked = false;
            }
        }

        /// <summary>
        /// Puts the caret at the start of the placeholder text.
        /// </summary>
        private void txtEmailNotification_Click(object sender, EventArgs e)
        {
            if (txtEmailNotification.Text == LocalizationUtility.GetLocalizedMessage("MSG_EXAMPLE_EMAIL"))
            {
                txtEmailNotification.SelectionStart = 0;
            }
        }

        /// <summary>
        /// Unchecking disables the radio buttons, stores MAILNOTI "0" in the user's server profile
        /// and restores the placeholder through txtEmailNotification_Leave. Checking clears the
        /// placeholder so addresses can be typed.
        /// </summary>
        private void ChkEmailNotification_CheckedChanged(object sender, EventArgs e)
        {
            Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            if (ChkEmailNotification_schctrl.Checked == true)
            {
                if (txtEmailNotification.Text == LocalizationUtility.GetLocalizedMessage("MSG_EXAMPLE_EMAIL"))
                {
                    txtEmailNotification.Text = "";
                }
            }
            else
            {
                rbnNotifyAlways_schctrl.Enabled = rbnNotifyFailure_schctrl.Enabled = false;
                ObjUtil.WriteUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\" + m_GlobalOp.sUsername + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MAILNOTI", "0");
                txtEmailNotification_Leave(sender, e);
            }
        }

        /// <summary>
        /// Replaces "Example" in the placeholder with the localized word while the box is disabled.
        /// It then sets up grid mode (fixed height, grid panel shown, notify panel and manage link
        /// removed, four panels widened) or single mode (operation links hidden, manage link
        /// shown).
        /// </summary>
        private void SchControl_Load(object sender, EventArgs e)
        {
            if (txtEmailNotification.Text.Contains("Example") && !txtEmailNotification.Enabled)
            {
                txtEmailNotification.Text = txtEmailNotification.Text.Replace("Example", LocalizationUtility.GetLocalizedMessage("MSG_EXAMPLE"));
            }
            if (this.ShowMultiBkpset && this.ShowBackupsetCmbBox)
            {
                this.pnl_BackupsetName.Show();
            }
            if (_showlistview)
            {
                // Grid mode: the panel first takes the whole control size, then the height is
                // fixed at schHeight and the width is reduced by 2.
                flowLayoutPanel1.Size = this.Size;
                flowLayoutPanel1.Height = schHeight;
                flowLayoutPanel1.Width = flowLayoutPanel1.Width - 2;
                panelSch6.Show();

                if (flowLayoutPanel1.Controls.Contains(panelSch5_schctrl))
                {
                    this.flowLayoutPanel1.Controls.Remove(panelSch5_schctrl);
                }
                if (flowLayoutPanel1.Controls.Contains(flowLayoutPanel4))
                {
                    this.flowLayoutPanel1.Controls.Remove(flowLayoutPanel4);
                }
                pnl_SchOperations_schctrl.Show();

                ArrangeComponents();
                DrawPanelBorder();
                lbl_ManageAllSch_schctrl.Visible = false;
                lbl_SchStop_schctrl.Visible = false;
                lbl_SchDelete_schctrl.Visible = false;
                int iSchPanelTopDistance = 3;
                int iSchPanelBottomDistance = 0;
                int iSchPanelLeftDistance = 0;
                int iSchPanelRightDistance = 0;
                panelSch1.Margin = new Padding(iSchPanelLeftDistance, 1, iSchPanelRightDistance, iSchPanelBottomDistance);
                panelSch2.Margin = new Padding(iSchPanelLeftDistance, iSchPanelTopDistance, iSchPanelRightDistance, iSchPanelBottomDistance);
                panelSch3_schctrl.Margin = new Padding(iSchPanelLeftDistance, iSchPanelTopDistance, iSchPanelRightDistance, iSchPanelBottomDistance);
                panelSch4_schctrl.Margin = new Padding(iSchPanelLeftDistance, iSchPanelTopDistance, iSchPanelRightDistance, iSchPanelBottomDistance);
                int iMaxWidth = 0;
                int iStartX = panelSch1.Left;
                // Panels get the client width minus the left offset on both sides; for example,
                // client width 896 and left 1 give 894.
                iMaxWidth = this.flowLayoutPanel1.ClientSize.Width - (iStartX * 2);
                panelSch1.MinimumSize = new Size(iMaxWidth, panelSch1.Height);
                panelSch1.Width = iMaxWidth;
                panelSch2.MinimumSize = new Size(iMaxWidth, panelSch2.Height);
                panelSch2.Width = iMaxWidth;
                panelSch3_schctrl.MinimumSize = new Size(iMaxWidth, panelSch3_schctrl.Height);
                panelSch3_schctrl.Width = iMaxWidth;
                panelSch4_schctrl.MinimumSize = new Size(iMaxWidth, panelSch4_schctrl.Height);
                panelSch4_schctrl.Width = iMaxWidth;
            }
            else
            {
                pnl_SchOperations_schctrl.Hide();
                lbl_ManageAllSch_schctrl.Visible = true;
                ArrangeComponents();
            }
        }

        /// <summary>
        /// Places the panels by hand. In grid mode they stack 3 pixels apart below the grid panel.
        /// Otherwise they stack 30 pixels apart, with the manage link under the last panel and the
        /// control's height cut to 10 pixels below it. Both paths end with SchPanelResize.
        /// </summary>
        private void ArrangeComponents()
        {
            if (_showlistview)
            {
                flowLayoutPanel1.Margin = new Padding(0, 0, 0, 0);
                flowLayoutPanel1.Location = new Point(1,panelSch6.Bottom+1);
                panelSch6.BackColor = Color.FromArgb(234, 241, 247);
                panelSch6.Width = flowLayoutPanel1.Width;
                pnl_SchOperations_schctrl.Location = new Point(panelSch6.Right-pnl_SchOperations_schctrl.Width+5, panelSch6.Bottom);
                panelSch1.Location = new Point(1, panelSch6.Bottom+20);
                panelSch2.Location = new Point(1, panelSch1.Bottom +3);
                panelSch3_schctrl.Location = new Point(1, panelSch2.Bottom + 3);
                panelSch4_schctrl.Location = new Point(1, panelSch3_schctrl.Bottom + 3);
                SchPanelResize();
                return;
            }
            flowLayoutPanel1.Location = new Point(3, 3);
            panelSch1.Location = new Point(0, 0);
            panelSch2.Location = new Point(1, panelSch1.Bottom + 30);
            panelSch3_schctrl.Location = new Point(1, panelSch2.Bottom + 30);
            panelSch4_schctrl.Location = new Point(1, panelSch3_schctrl.Bottom + 30);
            panelSch5_schctrl.Location = new Point(1, panelSch4_schctrl.Bottom + 30);
            lbl_ManageAllSch_schctrl.Location = new Point(panelSch5_schctrl.Right - lbl_ManageAllSch_schctrl.Width, panelSch5_schctrl.Bottom + 10);
            this.Height = lbl_ManageAllSch_schctrl.Bottom + 10;
            SchPanelResize();
        }

        private void DrawPanelBorder()
        {
        }

        #endregion

        /// <summary>
        /// Returns the current list object. FillSchList and the writer's update event replace it,
        /// so a caller's reference can go stale after a reload.
        /// </summary>
        public List<Scheduledval> GetSchList()
        {
            return m_schlist;
        }

        /// <summary>
        /// Tracing is skipped without notice before SetUserDetails.
        /// </summary>
        private void Write_Trace(string str)
        {
            if (m_GlobalOp != null)
            {
                Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                ObjUtil.Write_Trace(str);
            }
        }

        /// <summary>
        /// Bold marks checked days; a new Font is created on every change.
        /// </summary>
        private void ChkBoxWeeks_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as CheckBox).Checked)
            {
                (sender as CheckBox).Font = new Font(strFontName, 12, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel, 0);
            }
            else
            {
                (sender as CheckBox).Font = new Font(strFontName, 12, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel, 0);
            }
        }

        /// <summary>
        /// Sizes flowLayoutPanel1 to the control and widens every panel to its client width minus
        /// twice panelSch1.Left. In grid mode the panel height is fixed at schHeight and the
        /// control shrinks to 2 pixels below it; the grid panel becomes 10 pixels wider and 120
        /// high, and the first column 160 wide. Runs on every Resize.
        /// </summary>
        private void SchPanelResize()
        {
            flowLayoutPanel1.Size = this.Size;

            if (_showlistview)
            {
                flowLayoutPanel1.Height = schHeight;
                this.Height = flowLayoutPanel1.Bottom+2;
            }
            flowLayoutPanel1.Width = flowLayoutPanel1.Width - 2;
            int iMaxWidth = 0;
            int iStartX = 0;
            iStartX = panelSch1.Left;
            Size clientSize = this.flowLayoutPanel1.ClientSize;
            iMaxWidth = clientSize.Width - (iStartX * 2);
            panelSch1.MinimumSize = new Size(iMaxWidth, panelSch1.MinimumSize.Height);
            panelSch1.MaximumSize = new Size(iMaxWidth, panelSch1.MaximumSize.Height);
            panelSch1.Width = iMaxWidth;

            panelSch2.MinimumSize = new Size(iMaxWidth, panelSch2.MinimumSize.Height);
            panelSch2.MaximumSize = new Size(iMaxWidth, panelSch2.MaximumSize.Height);
            panelSch2.Width = iMaxWidth;

            panelSch3_schctrl.MinimumSize = new Size(iMaxWidth, panelSch3_schctrl.MinimumSize.Height);
            panelSch3_schctrl.MaximumSize = new Size(iMaxWidth, panelSch3_schctrl.MaximumSize.Height);
            panelSch3_schctrl.Width = iMaxWidth;

            panelSch4_schctrl.MinimumSize = new Size(iMaxWidth, panelSch4_schctrl.MinimumSize.Height);
            panelSch4_schctrl.MaximumSize = new Size(iMaxWidth, panelSch4_schctrl.MaximumSize.Height);
            panelSch4_schctrl.Width = iMaxWidth;

            panelSch5_schctrl.MinimumSize = new Size(iMaxWidth, panelSch5_schctrl.MinimumSize.Height);
            panelSch5_schctrl.MaximumSize = new Size(iMaxWidth, panelSch5_schctrl.MaximumSize.Height);
            panelSch5_schctrl.Width = iMaxWidth;

            flowLayoutPanel4.MinimumSize = new Size(iMaxWidth, flowLayoutPanel4.MinimumSize.Height);
            flowLayoutPanel4.MaximumSize = new Size(iMaxWidth, flowLayoutPanel4.MaximumSize.Height);
            flowLayoutPanel4.Width = iMaxWidth;

            if (_showlistview)
            {
                panelSch6.Width = flowLayoutPanel1.Width+10;
                panelSch6.Height = 120;
                Sch_list_lv.Columns[0].Width = 160;
            }
            else
            {
                lbl_ManageAllSch_schctrl.Location = new Point(panelSch5_schctrl.Right - lbl_ManageAllSch_schctrl.Width, panelSch5_schctrl.Bottom + 10);
            }
        }

        /// <summary>
        /// Function to set client sizes
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void SchControl_Resize(object sender, EventArgs e)
        {
            SchPanelResize();
        }

        public ListView Sch_list_lv;

        /// <summary>
        /// Function to change display onliting item
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void Sch_list_lv_Click(object sender, EventArgs e)
        {
            // Clicking a row records its index, enables the edit panels (or locks them for
            // BackupNowSet_ sets when AppID is "1"), and switches captions by whether column 3 is
            // RESTORE_SET. It then loads the record for that user and set.
            string sUname = "";
            ListView objLV = sender as ListView;
            try
            {
                if (objLV.SelectedItems.Count > 0)
                {
                    lbl_SchDelete_schctrl.Visible = true;
                    // Both indices come from the clicked row; UpdateSchListView replaces the row
                    // at SelListIndex.
                    m_SelectedIndex = SelListIndex = objLV.SelectedItems[0].Index;
                    sUname = objLV.SelectedItems[0].SubItems[2].Text;
                    if (AppID == "1" && objLV.SelectedItems[0].Tag != null && objLV.SelectedItems[0].Tag.ToString().ToLower().Contains(sBackupnowsetName.ToLower()))
                    {
                        panelSch1.Enabled = panelSch2.Enabled = panelSch3_schctrl.Enabled = panelSch4_schctrl.Enabled = false;
                        lbl_SchStop_schctrl.Visible = false;
                    }
                    else
                    {
                        panelSch1.Enabled = panelSch2.Enabled = panelSch3_schctrl.Enabled = panelSch4_schctrl.Enabled = true;
                        lbl_SchStop_schctrl.Visible = false;
                    }

                    // In grid mode column 3 holds the set name, so an exact match with RESTORE_SET
                    // selects restore captions.
                    if (objLV.SelectedItems[0].SubItems[3].Text == RESTORE_SET)
                    {
                    ChangeScheduleType(true);
                    }
                    else
                    {
                        ChangeScheduleType(false);
                    }
                    DisplaySelectedItem(sUname, objLV.SelectedItems[0].SubItems[3].Text);

                }
                else
                {
                    lbl_SchStop_schctrl.Visible = false;
                    lbl_SchDelete_schctrl.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Write_Trace("Sch_list_lv_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Finds the first record whose user matches exactly and whose set name matches ignoring
        /// case, shows it, then sets BlockUpdateSch when its record number equals cur_rec. Returns
        /// whether a record was found. When AppID is "1", panels are locked for BackupNowSet_ sets
        /// even if no record was found.
        /// </summary>
        public bool DisplaySelectedItem(string sUsername, string backupsetname)
        {
            bool retval;
            int i;
            Util ObjUtil = null;

            try
            {
                retval = false;
                for (i = 0; i < m_schlist.Count; i++)
                {
                    if (m_schlist[i].username == sUsername && m_schlist[i].BackupsetName.ToLower() == backupsetname.ToLower())
                    {
                        m_schstruct = m_schlist[i];
                        Sch_ShowSelectedRecord(m_schstruct);
                        retval = true;
                        break;
                    }
                }
                if (AppID == "1" && backupsetname.ToLower().Contains(sBackupnowsetName.ToLower()))
                {
                    panelSch1.Enabled = panelSch2.Enabled = panelSch3_schctrl.Enabled = panelSch4_schctrl.Enabled = false;
                }
                else
                {
                    panelSch1.Enabled = panelSch2.Enabled = panelSch3_schctrl.Enabled = panelSch4_schctrl.Enabled = true;
                }
                ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                // cur_rec is read again from the schedule data file on every call, so it reflects
                // the latest file contents.
                string sCurrnRecNo = ObjUtil.CustomXMLReadTagValue(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, "cur_rec");
                if (!string.IsNullOrEmpty(sCurrnRecNo))
                {
                    if (m_schstruct.recordno == sCurrnRecNo.Trim())
                    {
                        _blockkupdate = true;
                    }
                    else
                    {
                        _blockkupdate = false;
                    }
                }
                else
                {
                    _blockkupdate = false;
                }
                return retval;
            }
            catch (Exception ex)
            {
                Write_Trace("DisplaySelectedItem: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Selects the set when it is already listed (ignoring case), or else adds and selects it.
        /// A change of selection raises SelectedIndexChanged, which loads that set's schedule. The
        /// panel is made visible.
        /// </summary>
        public bool AddBackupsetToSchCmbbox(string bkpsetname)
        {
            try
            {
                List<string> itms = cmbbox_Backupsetname.Items.Cast<string>().ToList();
                if (itms.Any(s => s.ToLower() == bkpsetname.Trim().ToLower()))
                {
                    cmbbox_Backupsetname.Text = bkpsetname; 
                }
                else
                {
                    // Items.Add returns the new item's index, so the added name becomes the
                    // selection.
                    cmbbox_Backupsetname.SelectedIndex = cmbbox_Backupsetname.Items.Add(bkpsetname);
                }
                pnl_BackupsetName.Visible = true;
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("AddBackupsetToSchCmbbox: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// In grid mode, draws a border around flowLayoutPanel1, starting at the bottom edge of the
        /// grid panel.
        /// </summary>
        private void SchControl_Paint(object sender, PaintEventArgs e)
        {

            Graphics g;
            Rectangle outerRect;
            Pen outterborder;

            if (_showlistview)
            {
                try
                {
                    g = e.Graphics;
                    outterborder = new Pen(Color.FromArgb(171, 180, 197));
                    Point ptLoc = panelSch1.Location;
                    outerRect = new Rectangle(ptLoc.X - 2, panelSch1.Location.Y - 2,
                        panelSch5_schctrl.Width + 2, panelSch5_schctrl.Bottom + 2);
                    g.DrawRectangle(outterborder, 0, panelSch6.Bottom, flowLayoutPanel1.Width + 3, flowLayoutPanel1.Height + 2);
                }
                catch
                {
                }
            }
        }

        private void DTPicker_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Applies a start time change made by the user. It refreshes the row and writes the
        /// record, but only when the picker is enabled and m_LoadFlag is false.
        /// </summary>
        private void DTPicker_Update(object sender)
        {
            try
            {
                if (m_LoadFlag == false && (sender as DateTimePicker).Enabled == true)
                {
                    UpdateSchListView();
                    Sch_Filldata(ref m_schstruct);
                    bNeedUpdate = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The first event only stores the value as a baseline. Later events update only when the
        /// text has changed, so clicks that change nothing write nothing.
        /// </summary>
        private void DTPicker_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (sPrvDtpicVal == "")
                {
                    sPrvDtpicVal = DTPicker.Value.ToString();
                }
                else
                {
                    if (sPrvDtpicVal != DTPicker.Value.ToString())
                    {
                        sPrvDtpicVal = DTPicker.Value.ToString();
                        DTPicker_Update(sender);
                    }
                }
            }
            catch
            {
            }
        }

        private void DTPicker_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Same baseline check for keyboard edits of the start time.
        /// </summary>
        private void DTPicker_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (sPrvDtpicVal == "")
                {
                    sPrvDtpicVal = DTPicker.Value.ToString();
                }
                else
                {
                    if (sPrvDtpicVal != DTPicker.Value.ToString())
                    {
                        sPrvDtpicVal = DTPicker.Value.ToString();
                        DTPicker_Update(sender);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enables Stop only for a row whose status text is "In Progress..."; any other selected
        /// row enables Delete.
        /// </summary>
        private void Menu_ManageSchList_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                if (Sch_list_lv.SelectedItems.Count > 0)
                {
                    if (Sch_list_lv.SelectedItems[0].SubItems[1].Text == "In Progress...")
                    {
                        mnu_Stop.Enabled = true;
                        mnu_Delete.Enabled = false;
                    }
                    else
                    {
                        mnu_Stop.Enabled = false;
                        mnu_Delete.Enabled = true;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Public entry to the same confirm-and-stop flow as the Stop menu item.
        /// </summary>
        public void StopSchBackup()
        {
            try
            {
                Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                mnu_Stop_Click(null, null);
            }
            catch (Exception ex)
            {
                Write_Trace("StopSchBackup: " + ex.Message);
            }
        }

        /// <summary>
        /// Asks for confirmation, naming "restore" or "backup" from the row at m_SelectedIndex. On
        /// Yes, writes "3" into the restore or backup term file chosen by the selected row's set,
        /// and shows the localized stopping status in that row.
        /// </summary>
        private void mnu_Stop_Click(object sender, EventArgs e)
        {
            string sCurrentSelectedBkpset = "";
            try
            {
                Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                if (Sch_list_lv.SelectedItems.Count > 0)
                {
                    sCurrentSelectedBkpset = Sch_list_lv.SelectedItems[0].SubItems[3].Text;
                }
                DialogResult res = MessageBoxForm.Show(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_STOPSCHEDULEDBKP"),
                    Sch_list_lv.Items[m_SelectedIndex].SubItems[3].Text == RESTORE_SET ? "restore" : "backup"), "", MessageBoxFormButtons.YesNo);
                if (res == DialogResult.Yes && Sch_list_lv.SelectedItems.Count > 0)
                {
                    if (sCurrentSelectedBkpset.ToLower() != RESTORE_SET.ToLower())
                    {
                        objUtil.WriteintoUTF8file(m_GlobalOp.sAppPath, SCH_TERM_FILE, "3", true);
                    }
                    else
                    {
                        objUtil.WriteintoUTF8file(m_GlobalOp.sAppPath, SCH_RESTORE_TERM_FILE, "3", true);
                    }
                    Sch_list_lv.Items[m_SelectedIndex].SubItems[1].Text = LocalizationUtility.GetLocalizedMessage("MSG_STOPNG");
                    lbl_SchStop_schctrl.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Write_Trace("mnu_Stop_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes by clearing every schedule kind and running UpdateSchListView, which then finds
        /// no date, removes the row in grid mode and stores the no-schedule state. Rows with no
        /// user name are ignored. Afterwards the click handler loads the selection if rows remain.
        /// </summary>
        private void mnu_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                if (Sch_list_lv.SelectedItems.Count > 0)
                {
                    if (string.IsNullOrEmpty(Sch_list_lv.SelectedItems[0].SubItems[2].Text))
                    {
                        return;
                    }
                    DialogResult res = MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_DELETE_RECORD_CONFIRM"), "", MessageBoxFormButtons.YesNo);
                    if (res == DialogResult.No)
                    {
                        return;
                    }
                    if (chkDaily_schctrl.Checked)
                    {
                        chkDaily_schctrl.CheckState = CheckState.Unchecked;
                    }
                    if (chkImmediate_schctrl.Checked)
                    {
                        chkImmediate_schctrl.CheckState = CheckState.Unchecked;
                    }
                    if (optHourly_schctrl.Checked)
                    {
                        optHourly_schctrl.CheckState = CheckState.Unchecked;
                    }
                    UpdateSchListView();
                    if (Sch_list_lv.Items.Count > 0)
                    {
                        Sch_list_lv_Click(Sch_list_lv, null);
                    }


                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Checks the text on each key release. A valid list turns green, is saved as EMAILID in
        /// the user's server profile and is written into the record; invalid text stays black and
        /// is not saved.
        /// </summary>
        private void txtEmailNotification_KeyUp(object sender, KeyEventArgs e)
        {
            TextBox objTxt = sender as TextBox;
            string sValue = objTxt.Text;
            try
            {
                if (m_SchPresenter.ValidateMailid(sValue) == false)
                {
                    objTxt.ForeColor = System.Drawing.Color.Black;
                }
                else
                {
                    objTxt.ForeColor = System.Drawing.Color.Green;
                    Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                    ObjUtil.WriteUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\" + m_GlobalOp.sUsername + "\\", IBWINSERVERINI, ELMERAIDRIVE, "EMAILID", objTxt.Text);
                    m_schstruct.Mailto = sValue;
                    Sch_Filldata(ref m_schstruct);
                }
            }
            catch
            {
            }
        }

        private void DTPicker_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int daten = 0;
            daten++;
        }

        /// <summary>
        /// When the OS major version is 5 or lower, the white box placed over the picker's right
        /// end is recoloured to match the enabled state.
        /// </summary>
        private void DTPicker_EnabledChanged(object sender, EventArgs e)
        {
            try
            {
                if (DTPicker.Enabled == false)
                {
                    if (System.Environment.OSVersion.Version.Major <= 5)
                    {
                        pictureBox1_ToHide.BackColor = System.Drawing.SystemColors.Control;
                    }
                }
                else
                {
                    if (System.Environment.OSVersion.Version.Major <= 5)
                    {
                        pictureBox1_ToHide.BackColor = System.Drawing.Color.White;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same recolouring for the box over the cut-off picker.
        /// </summary>
        private void DTPCutoffTime_EnabledChanged(object sender, EventArgs e)
        {
            try
            {
                if (DTPCutoffTime.Enabled == false)
                {
                    if (System.Environment.OSVersion.Version.Major <= 5)
                    {
                        pictureBox2_ToHide.BackColor = System.Drawing.SystemColors.Control;
                    }
                }
                else
                {
                    if (System.Environment.OSVersion.Version.Major <= 5)
                    {
                        pictureBox2_ToHide.BackColor = System.Drawing.Color.White;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the current user's schedule for the set named in the combo box. Single throws for
        /// zero or several matches, and both count as no schedule: with create, a blank record for
        /// that set becomes current, the controls are disabled and the picker gets the recommended
        /// time. When found, m_NextSch gets the parsed next run (or the raw text) and
        /// DisplaySelectedItem shows the record. Returns false only when an outer step throws.
        /// </summary>
        public bool WriteMultipleBkpSet(bool create)
        {
            Scheduledval currSch = new Scheduledval();
            try
            {
                ReadSchData(false, false);

                m_NoSchFlag = false;
                try
                {
                    m_schstruct = (this.m_schlist.Single(sch => sch.username.ToLower() == m_GlobalOp.sUsername.ToLower() && sch.BackupsetName.ToLower() == cmbbox_Backupsetname.Text.ToLower()));
                }
                catch
                {
                    if (create)
                    {
                        currSch.BackupsetName = cmbbox_Backupsetname.Text;
                        currSch.username = m_GlobalOp.sUsername;
                        m_schstruct = currSch;
                    }
                    m_NextSch = "";
                    DisplayNoSchData(true);
                    DTPicker.Value = m_SchPresenter.RecommendedTimeDefault();
                    return true;
                }
                try
                {
                    m_NextSch = DateTime.ParseExact(m_schstruct.Nexttransfer, "MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture).ToString();
                }
                catch
                {
                    m_NextSch = m_schstruct.Nexttransfer;
                }
                DisplaySelectedItem(m_GlobalOp.sUsername, cmbbox_Backupsetname.Text);
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("WriteMultipleBkpSet: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Works like WriteMultipleBkpSet but for RESTORE_SET, and always creates a blank restore
        /// record when none or several exist. It stores RetoreLocation for Sch_Filldata before
        /// reading.
        /// </summary>
        public bool DisplayRestoreSchData(string sUsername,string RetoreLocation)
        {
            Scheduledval currSch = new Scheduledval();
            try
            {
                CurRestoreLocation = RetoreLocation;
                ReadSchData(false, false);
                m_NoSchFlag = false;
                try
                {
                    m_schstruct = (this.m_schlist.Single(sch => sch.username.ToLower() == m_GlobalOp.sUsername.ToLower() && sch.BackupsetName.ToLower() == RESTORE_SET.ToLower()));
                }
                catch
                {
                    currSch.BackupsetName = RESTORE_SET;
                    currSch.username = m_GlobalOp.sUsername;
                    m_schstruct = currSch;
                    m_NextSch = "";
                    DisplayNoSchData(true);
                    DTPicker.Value = m_SchPresenter.RecommendedTimeDefault();
                    return true;
                }
                try
                {
                    m_NextSch = DateTime.ParseExact(m_schstruct.Nexttransfer, "MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture).ToString();
                }
                catch
                {
                    m_NextSch = m_schstruct.Nexttransfer;
                }
                Sch_ShowSelectedRecord(m_schstruct);
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("WriteMultipleBkpSet: " + ex.Message);
                return false;
            }
        }
        
        /// <summary>
        /// Function to read Backupset names and Add in Backupset combobox
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void cmbbox_Backupsetname_DropDown(object sender, EventArgs e)
        {
            // Rebuilds the combo box from the user's sets each time it opens. Default and local
            // sets are kept only when their name ends with "_" plus the current user, and
            // BackupNowSet_ sets are left out. SetCurrentBkpsetinCmbBox and SetCurrBckName also
            // call it directly with null arguments.
            Util objutil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            List<string> lstBkpSetName = new List<string>();
            string defaultbkpset = DEFAULT_BKPSET;
            string localbkset = LOCAL_BKPSET;

            try
            {
                if (AppID != "4")
                {
                    objutil.ReadXMLBackupset(m_GlobalOp.sUsername, ref lstBkpSetName, -1);
                }
                else
                {
                    objutil.ReadXMLBackupsetWithProfile(m_GlobalOp.sUsername, ref lstBkpSetName, -1, Util.StripSpecialChars(Environment.UserName));
                }
                cmbbox_Backupsetname.Items.Clear();
                // Removes the user suffix so the Contains test below matches the default and local
                // sets of any user.
                defaultbkpset = defaultbkpset.Replace("_" + Util.CurrentUser(m_GlobalOp.sAppPath), "");
                localbkset = localbkset.Replace("_" + Util.CurrentUser(m_GlobalOp.sAppPath), "");
                foreach (string str in lstBkpSetName)
                {
                    if (str.ToLower().Contains(defaultbkpset.ToLower()) || str.ToLower().Contains(localbkset.ToLower()))
                    {
                        if (str.EndsWith("_" + Util.CurrentUser(m_GlobalOp.sAppPath)))
                        {
                            cmbbox_Backupsetname.Items.Add(str);
                        }
                    }
                    else if (!str.ToLower().Contains(sBackupnowsetName.ToLower()))
                    {
                        cmbbox_Backupsetname.Items.Add(str);
                    }
                }
            }
            catch(Exception ex)
            {
                Write_Trace("cmbbox_Backupsetname_DropDown: " + ex.Message);
            }
        }   

        /// <summary>
        /// Function to set current backupset at time of usercontrol load
        /// </summary>
        /// <returns></returns>
        private void SetCurrentBkpsetinCmbBox()
        {
            // Reloads the items and selects _currentBkpSet, or the first item when that name is
            // not listed. Selecting raises SelectedIndexChanged, which loads the schedule.
            try
            {
                if (m_GlobalOp == null)
                {
                    return;
                }
                cmbbox_Backupsetname_DropDown(null, null);
                if (cmbbox_Backupsetname.Items.Count > 0)
                {
                    List<string> itms = cmbbox_Backupsetname.Items.Cast<string>().ToList();
                    if (itms.Any(s => s.ToLower() == _currentBkpSet.Trim().ToLower()))
                    {
                        cmbbox_Backupsetname.SelectedIndex = cmbbox_Backupsetname.Items.IndexOf(_currentBkpSet);
                    }
                    else
                    {

                        cmbbox_Backupsetname.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Write_Trace("SetCurrentBkpsetinCmbBox: " + ex.Message);
            }
        }

        /// <summary>
        /// Function to show the type of the selected backupset and load its schedule
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void cmbbox_Backupsetname_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Labels the set as local or online. A set is local when its type is Local, or when
            // its name ends in "[local]" and its type is null or not the default value. For an
            // online set picked by the user on a mobile-only account, the pick is reverted and an
            // upgrade dialog is shown, where Yes raises SchUpgradeClick. Otherwise the set becomes
            // current and its schedule loads.
            try
            {
                Util objutil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                BackupSetType? bkptype = objutil.GetBackupsetType(cmbbox_Backupsetname.Text, m_GlobalOp.sUsername);
                if (((bkptype == null || bkptype != default(BackupSetType)) &&
                    cmbbox_Backupsetname.Text.ToLower().EndsWith("[local]"))||
                    (bkptype!=null && bkptype==BackupSetType.Local))
                {
                    strResourceValue = "[" + LocalizationUtility.GetLocalizationString("BACKUPTYPE_LOCAL") + "]";
                    lbl_BkpsetType_schctrl.Text = strResourceValue;
                }
                else
                {
                    // IsDropDown is set only by DropDownClosed, so selections made in code skip
                    // this check.
                    if(objutil.CheckforMobileOnlyAcc(m_GlobalOp.sUsername) && IsDropDown)
                    {
                        IsDropDown = false;
                        cmbbox_Backupsetname.Text = _currentBkpSet;
                        if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_ACCT_MOBILE_ONLY"), "", MessageBoxFormButtons.UpgradeClose) == DialogResult.Yes)
                        {
                            if(SchUpgradeClick != null)
                                SchUpgradeClick();
                            return;
                        }
                        return;
                    }
                    lbl_BkpsetType_schctrl.Text = "[" + LocalizationUtility.GetLocalizationString("BACKUPTYPE_ONLINE") + "]";
                }
                _currentBkpSet = cmbbox_Backupsetname.Text;
                WriteMultipleBkpSet(true);
            }
            catch(Exception ex)
            {
              Write_Trace("SetCurrentBkpsetinCmbBox: " + ex.Message);
            }
        }

        /// <summary>
        /// Marks the next selection change as coming from the user, and picks the first item when
        /// nothing is selected.
        /// </summary>
        private void cmbbox_Backupsetname_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                IsDropDown = true;
                if(cmbbox_Backupsetname.SelectedIndex == -1 && cmbbox_Backupsetname.Items.Count > 0)
                {
                    cmbbox_Backupsetname.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Write_Trace("SetCurrentBkpsetinCmbBox: " + ex.Message);
            }
        }

        /// <summary>
        /// Displays the manage all scheduled jobs window
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void lbl_ManageAllSch_MouseUp(object sender, MouseEventArgs e)
        {
            // Opens the schedule manager only when the data file holds more than 10 characters and
            // a "bksetname=" attribute; otherwise a no-jobs message appears. When the preferences
            // window is not found, it starts the tray executable with "mini". If the service
            // executable is running, it sends WM_MNGALLSCH over TCP and brings the "Schedule
            // Manager" window forward; if not, it raises HandleServiceStopped.
            try
            {
                (sender as Label).ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);
                Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                string filename = "";
                if (objUtil.Read_File(m_GlobalOp.sAppPath + IBCOMMON + "\\", SCHDATAFILE, ref filename))
                {
                    if (filename.Length > 10 && (filename.ToLower().Contains("bksetname=")))
                    {
                        int handle = 0;
                        string exefile = "";
                        // FindWindow returns 0 when no window has that title, which is the case
                        // that starts the tray executable.
                        handle = UtilDeclare.FindWindow(null, ResourceDictionary.Resources.GetResource("StrPrefWindow"));
                        exefile = ResourceDictionary.Resources.GetResource("StrTrayExeName");
                        if (handle == 0 && System.IO.File.Exists(m_GlobalOp.sEXEPath + exefile))
                        {
                            System.Diagnostics.Process.Start(m_GlobalOp.sEXEPath + exefile, "mini");
                        }
                        if (Util.IsExeRunning(ResourceDictionary.Resources.GetResource("SERVICEEXE"), false))
                        {
                            TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.SCHMGR, "WM_MNGALLSCH"));
                            int iScchandle = UtilDeclare.FindWindow(null, "Schedule Manager");
                            if (iScchandle != 0)
                            {
                                UtilDeclare.SetForegroundWindow(iScchandle);
                            }
                        }
                        else if (HandleServiceStopped != null)
                        {
                            HandleServiceStopped(this, new EventArgs());
                        }
                    }
                    else
                    { 
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_NO_SCH_JOBS"), "", MessageBoxFormButtons.OK);
                    }
                }
                else
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_NO_SCH_JOBS"), "", MessageBoxFormButtons.OK);
                }
            }
            catch(Exception ex)
            {
              Write_Trace("lbl_ManageAllSch_MouseUp: " + ex.Message);
            }
        }

        /// <summary>
        /// These three mouse handlers are shared by every link label and give the hover, normal and
        /// pressed colours; each MouseUp handler restores the normal colour.
        /// </summary>
        private void lbl_ManageAllSch_MouseHover(object sender, EventArgs e)
        {
            try
            {
                (sender as Label).ForeColor = System.Drawing.Color.FromArgb(106, 159, 197);
            }
            catch (Exception ex)
            {
              Write_Trace("lbl_ManageAllSch_MouseHover: " + ex.Message);
            }
        }

        private void lbl_ManageAllSch_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                (sender as Label).ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);
            }
            catch (Exception e1)
            {
                Write_Trace("Error in Login.Labels_MouseLeave: " + e1.Message);
            }
        }

        private void lbl_ManageAllSch_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                (sender as Label).ForeColor = System.Drawing.Color.FromArgb(0, 66, 109);
            }
            catch (Exception e1)
            {
                Write_Trace("Error in Login.Labels_MouseDown: " + e1.Message);
            }
        }

        /// <summary>
        /// Clears the grid and reloads it from the file, then reselects the row at the previous
        /// index. When no row was selected before, the first row is selected and its record loaded.
        /// </summary>
        private void mnu_Refresh_Click(object sender, EventArgs e)
        {
            try
            {
                int iSelIndex = -1;
                if (Sch_list_lv.Items.Count > 0 && Sch_list_lv.SelectedIndices.Count > 0)
                {
                    iSelIndex = Sch_list_lv.SelectedIndices[0];
                }
                Sch_list_lv.Items.Clear();
                ReadSchData(false, true);
                if (Sch_list_lv.Items.Count > 0)
                {
                    Sch_list_lv.Select();
                    if (iSelIndex != -1 && Sch_list_lv.Items[iSelIndex] != null)
                    {
                        Sch_list_lv.Items[iSelIndex].Selected = true;
                    }
                    else
                    {
                        Sch_list_lv.Items[0].Selected = true;
                        DisplaySelectedItem(Sch_list_lv.SelectedItems[0].SubItems[2].Text, Sch_list_lv.SelectedItems[0].SubItems[3].Text);
                    }
                }
            }
            catch(Exception ex)
            {
                Write_Trace("Error in mnu_Refresh_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// The link versions call the menu handlers with null arguments; those handlers do not read
        /// their sender.
        /// </summary>
        private void lbl_SchStop_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                (sender as Label).ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);
                mnu_Stop_Click(null,null);
            }
            catch (Exception e1)
            {
                Write_Trace("Error in pic_SchStop_MouseUp: " + e1.Message);
            }
        }

        private void lbl_SchDelete_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                (sender as Label).ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);
                mnu_Delete_Click(null, null);
            }
            catch (Exception ex)
            {
                Write_Trace("Error in lbl_SchDelete_MouseUp: " + ex.Message);
            }
        }

        private void lbl_SchRefresh_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                (sender as Label).ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);
                mnu_Refresh_Click(null,null);
            }
            catch (Exception e1)
            {
                Write_Trace("Error in pic_SchRefresh_MouseUp: " + e1.Message);
            }
        }
        
        /// <summary>
        /// Resets the Delete and Stop labels in schedule operations
        /// </summary>
        public void ResetOperationLabels()
        {
            try
            {
                lbl_SchStop_schctrl.Visible = false;
                lbl_SchDelete_schctrl.Visible = false;
            }
            catch (Exception e1)
            {
               Write_Trace("Error in ResetOperationLabels: " + e1.Message);
            }
        }

        /// <summary>
        /// Reloads the records and deletes, by record number through SchBackup, every record of the
        /// current user whose set name matches sBkpsetName ignoring case. After a deletion the
        /// current set goes back to the default set name.
        /// </summary>
        public void RemoveSchRecord(string sBkpsetName)
        {
            string m_local_input = "";
            Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);

            try
            {
                ObjUtil.Read_File(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, ref m_local_input);
                m_schstruct.Nexttransfer = "";

                FillSchList(m_local_input);
                for (int i = 0; (i < m_schlist.Count); i++)
                {
                    if ((m_schlist[i].username == m_GlobalOp.sUsername) && (!string.IsNullOrEmpty(m_schlist[i].BackupsetName)) && (m_schlist[i].BackupsetName.ToLower() == sBkpsetName.ToLower()))
                    {
                        m_schstruct = m_schlist[i];
                        SchBackup objWriteSch = new SchBackup(m_GlobalOp.sAppPath,m_GlobalOp.sEXEPath, ref m_schlist);
                        objWriteSch.DeleteRecordbyNo(m_schstruct.recordno.ToString());
                        m_NoUserNameFlag = false;
                        _currentBkpSet = "Default BackupSet_" + Util.CurrentUser(m_GlobalOp.sAppPath);
                    }
                }
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("ReadSchData  " + sMsg);
            }
        }

        /// <summary>
        /// Reloads the records and writes each matching record of the current user again under the
        /// new name through WriteSchData.
        /// </summary>
        public void RenameBckSetName(string sPrevBckSetName, string sNewBcksetName)
        {

            string m_local_input = "";
            Util ObjUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            try
            {
                ObjUtil.Read_File(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, ref m_local_input);
                m_schstruct.Nexttransfer = "";
                FillSchList(m_local_input);
                for (int i = 0; (i < m_schlist.Count); i++)
                {
                    if ((m_schlist[i].username == m_GlobalOp.sUsername) && (!string.IsNullOrEmpty(m_schlist[i].BackupsetName)) && (m_schlist[i].BackupsetName.ToLower() == sPrevBckSetName.ToLower()))
                    {
                        m_schstruct = m_schlist[i];
                        m_schstruct.BackupsetName = string.Copy(sNewBcksetName);
                        WriteSchData(m_schstruct);
                    }
                }
            }
            catch (Exception e1)
            {
                string sMsg;
                sMsg = e1.Message;
                Write_Trace("ReadSchData  " + sMsg);
            }
        }

        /// <summary>
        /// Makes the set named by the scheduler's immediate data current in the combo box: that set
        /// when listed, else the default set when listed. If neither is listed, _currentBkpSet
        /// keeps its earlier value. Nothing happens when the scheduler reports no set name.
        /// </summary>
        public void SetCurrBckName()
        {
            string sDataVal = "";
            bool bIsImmediate = false;

            try
            {
                string filename = string.Empty, backupsetName = string.Empty, strPath = string.Empty;
                Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                Scheduler objSch = new Scheduler(m_GlobalOp.sAppPath);
                objSch.GetImmediateSchedulerData(m_GlobalOp.sUsername, objUtil, IBCOMMON, ref sDataVal, ref filename, ref backupsetName, ref strPath, ref bIsImmediate);
                if (!string.IsNullOrEmpty(backupsetName))
                {
                    cmbbox_Backupsetname_DropDown(null, null);
                    if (cmbbox_Backupsetname.Items.Count > 0)
                    {
                        if (cmbbox_Backupsetname.Items.Contains(backupsetName))
                        {
                            _currentBkpSet = backupsetName;
                        }
                        else if (cmbbox_Backupsetname.Items.Contains("Default BackupSet_" + Util.CurrentUser(m_GlobalOp.sAppPath)))
                        {
                            _currentBkpSet = "Default BackupSet_" + Util.CurrentUser(m_GlobalOp.sAppPath);
                        }
                    }
                    if (!string.IsNullOrEmpty(_currentBkpSet))
                    {
                        cmbbox_Backupsetname.SelectedIndex = cmbbox_Backupsetname.Items.IndexOf(_currentBkpSet);
                    }
                    else
                    {
                        cmbbox_Backupsetname.SelectedIndex = cmbbox_Backupsetname.Items.IndexOf("Default BackupSet_" + Util.CurrentUser(m_GlobalOp.sAppPath));
                    }
                }
            }
            catch (Exception e1)
            {
                Write_Trace("SetCurrBckName: " + e1.Message);
            }
        }

        /// <summary>
        /// Checks, ignoring case, only the list already loaded; the file is not read again. Any
        /// exception returns false.
        /// </summary>
        public bool IsSchDataAvailable(string username, string backupsetname)
        {
            try
            {
                return m_schlist.Any(s => s.username.ToLower() == username.Trim().ToLower() && s.BackupsetName.ToLower() == backupsetname.ToLower());
            }
            catch (Exception ex)
            {
                Write_Trace("IsSchDataAvailable: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Only notify-always has a change handler. Radio buttons in one container uncheck each
        /// other, so it also fires when failure is chosen and writes the new mailnoti while mail is
        /// on.
        /// </summary>
        private void rbnNotifyAlways_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bIsShowMode == false && ChkEmailNotification_schctrl.Checked == true)
            {
                Sch_Filldata(ref m_schstruct);
            }
        }

        /// <summary>
        /// Checking hourly clears the other kinds, sets the picker to the current time and disables
        /// it. Every click then recomputes and writes through UpdateSchListView, so unchecking
        /// hourly with no other kind on stores the no-schedule state.
        /// </summary>
        private void optHourly_Click(object sender, EventArgs e)
        {
            try
            {
                if ((sender as CheckBox).Checked == true)
                {
                    chkImmediate_schctrl.CheckState = CheckState.Unchecked;
                    chkDaily_schctrl.CheckState = CheckState.Unchecked;
                    optMonthly.CheckState = CheckState.Unchecked;
                    bNeedUpdate = true;
                    DTPicker.Enabled = false;
                    DTPicker.Value = System.DateTime.Now;
                }
                UpdateSchListView();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only disables the picker; enabling it again is left to the other kind handlers and
        /// DisplayNoSchData.
        /// </summary>
        private void optHourly_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (optHourly_schctrl.Checked == true)
                {
                    DTPicker.Enabled = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows a balloon tip whose text depends on the icon's name, with the operation word
        /// filled in. The daily icon gives the daily text when IsAllDaysChecked is true, and the
        /// selected-days text otherwise. When OperationName is still empty it comes from the
        /// selected row's Tag; with no selection that throws, the catch swallows it, and no tip
        /// appears.
        /// </summary>
        private void SchHelpIcons_Click(object sender, EventArgs e)
        {
            try
            {
                if (sender is PictureBox)
                {
                    PictureBox pictbox=sender as PictureBox;
                    string strtxt = string.Empty;
                    string strTip = string.Empty;
                    if (string.IsNullOrEmpty(OperationName))
                    {
                        strTip = Sch_list_lv.SelectedItems[0].Tag.ToString();
                        if (strTip != RESTORE_SET)
                        {
                            OperationName = "backup";
                        }
                        else
                        {
                            OperationName = "restore";
                        }
                    }
                    switch (pictbox.Name)
                    { 
                        case "pictBkpStartTimeHelp":
                            strtxt = string.Format(ToolTips.GetLocalizationString("MSG_BKPSTARTTIME_HELP"), OperationName.ToLower());
                            break;
                        case "pictDailySchHelp":
                            if (IsAllDaysChecked())
                            {
                                strtxt = string.Format(ToolTips.GetLocalizationString("MSG_DAILYSCH_HELP"), OperationName.ToLower());
                            }
                            else
                            {
                                strtxt = string.Format(ToolTips.GetLocalizationString("MSG_SELDAY_HELP"), OperationName.ToLower());
                            }
                            break;
                        case "pictSelDayHelp":
                            strtxt = string.Format(ToolTips.GetLocalizationString("MSG_SELDAY_HELP"), OperationName.ToLower());
                            break;
                        case "pictCutOffTimeHelp":
                            strtxt = string.Format(ToolTips.GetLocalizationString("MSG_CUTOFFTIME_HELP"), OperationName.ToLower());
                            break;
                        case "pictNotifyOnDeskHelp_schctrl":
                            strtxt = string.Format(ToolTips.GetLocalizationString("MSG_NOTIFYONDESK_HELP"), OperationName.ToLower());
                            break;
                        default:
                            break;
                    }
                    if (!string.IsNullOrEmpty(strtxt))
                    {
                        schToolTip.IsBalloon = true;
                        schToolTip.SetToolTip(pictbox, strtxt);
                    }
                } 
            }
            catch
            {
            }
        }

        /// <summary>
        /// Counts unchecked day boxes. 0 (all checked) and 7 (none checked) both return true; 1 to
        /// 6 return false. Example: only Mon and Wed checked leaves 5 unchecked, so the result is
        /// false.
        /// </summary>
        private bool IsAllDaysChecked()
        {
            try
            {
                int i = 0;
                foreach (Control ctrl in Panel_DaysCheckBox.Controls)
                {
                    if (ctrl is CheckBox)
                    {
                        if (((CheckBox)ctrl).CheckState == CheckState.Unchecked)
                        {
                            i++;
                        }
                    }
                }
                if (i > 0 && i < 7)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Leaving any help icon removes every tip from the shared ToolTip.
        /// </summary>
        private void SchHelpIcons_MouseLeave(object sender, EventArgs e)
        {
            schToolTip.RemoveAll();
        }

        /// <summary>
        /// Function to display selected item for manage all window
        /// </summary>
        public void DisplayAllSelected()
        {
            // Selects the first row when none is selected and loads the selected record. With an
            // empty grid the lookup throws, the catch swallows it, and nothing changes.
            try
            {
                if (Sch_list_lv.Items.Count > 0 && Sch_list_lv.SelectedItems.Count == 0)
                {
                    Sch_list_lv.Items[0].Selected = true;
                }
                DisplaySelectedItem(Sch_list_lv.SelectedItems[0].SubItems[2].Text, Sch_list_lv.SelectedItems[0].SubItems[3].Text);
                lbl_SchDelete_schctrl.Visible = true;
            }
            catch
            {

            }
        }
    }
}
