/*
 * Shows a grid of seven backup tiles and hands off to one full-size product control per tile.
 * Hovering or clicking a tile swaps its description labels for Backup and Restore buttons. A
 * button click checks the service and the tile's component files, sets CurrentScreen, subscribes
 * to the child's events and calls its Launch method. A successful launch raises Navigated with a
 * header, and the child's scheduler and version-info events are relayed through this control's own
 * events. ResetControls returns to the grid, resets every child and detaches those handlers, while
 * strMouseHoverPanel, shared by the hover and paint code, keeps arrows off the hovered tile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AdvanceBackup.SQLServer;
using IDComponent.AppResource;
using System.IO;
using IDComponent.Utility;
using AdvanceBackup.Exchange;
using AdvanceBackup.Oracle;
using AdvanceBackup.SharePoint;
using IDComponent;
using LocalizationUtility = UserControls.Utility.LocalizationUtility;
using MessageBoxForm = UserControls.MessageBoxForm;

namespace AdvanceBackup
{
    /// <summary>
    /// Home screen for application-level backup. All eight top-level children, the tile panel and
    /// seven product controls, are docked to fill the same area, so z-order and Visible decide
    /// which one the user sees, not position.
    /// </summary>
    public class AdvancedBackup : UserControl
    {
        /// <summary>
        /// Carries the header text and whether the move starts from the home grid; it is raised
        /// with FromHomeScreen true after a child launches and with false from ResetControls.
        /// </summary>
        public delegate void ScreenNavigationHandler(NavigationEventArgs e);
        /// <summary>
        /// Signature shared by the child controls' LaunchSchedulerScreen events and this control's
        /// event of the same name, so Control_LaunchSchedulerScreen can pass the arguments through
        /// unchanged.
        /// </summary>
        public delegate void LaunchScheduleHandler(ScheduleEventArgs e);
        /// <summary>
        /// Parameterless signature shared with the child controls' RefreshSchedulerScreen events,
        /// which Control_RefreshSchedulerScreen forwards as they are.
        /// </summary>
        public delegate void RefreshScheduleHandler();

        public delegate void ShowDiskImageHandler(bool IsBackup);

        #region EVENTS
        /// <summary>
        /// Raised after a product control launches and from ResetControls when returning to the
        /// grid; subscribers receive the header text to show, taken from localization with an
        /// English fallback, except for Hyper-V.
        /// </summary>
        public event ScreenNavigationHandler Navigated;
        /// <summary>
        /// Re-raised for whichever child controls are currently subscribed through
        /// Control_LaunchSchedulerScreen.
        /// </summary>
        public event LaunchScheduleHandler LaunchSchedulerScreen;
        /// <summary>
        /// Re-raised for whichever child controls are currently subscribed through
        /// Control_RefreshSchedulerScreen.
        /// </summary>
        public event RefreshScheduleHandler RefreshSchedulerScreen;
        /// <summary>
        /// Raised with this control as sender when Util.IsServiceStopped reports true at a button
        /// click, or when IsServiceRunning finds the service executable not running; the click then
        /// does nothing else.
        /// </summary>
        public event EventHandler HandleServiceStopped;
        /// <summary>
        /// Raised with false after every Backup or Restore click that passes the service and
        /// component checks, whether or not Launch succeeded; it also forwards child events with
        /// the child as sender.
        /// </summary>
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;

        #endregion

        /// <summary>
        /// Name of the tile currently in hover mode, or empty when none is. AllPanelsMouseOvr sets
        /// it, DefaultPanelSettings clears it, and AllPanels_Paint reads it to skip arrows for the
        /// hovered tile, whose labels are hidden.
        /// </summary>
        private string strMouseHoverPanel = string.Empty;
        /// <summary>
        /// Scratch holder for the last localized string; every use overwrites it before reading, so
        /// no value carries between methods.
        /// </summary>
        private string strResourceValue = string.Empty;

        #region CONSTRUCTORS
        public AdvancedBackup()
        {
            InitializeComponent();            
            // The home panel must sit above the seven docked product controls that share its area,
            // so it is raised right after they are created.
            pnlHomeScreen.BringToFront();
           
        }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Reports only the Visible flag of the home panel; the launch handlers clear it on success
        /// and ResetControls sets it again, but z-order is not consulted.
        /// </summary>
        public Boolean IsHomeScreenVisible
        {
            get
            {
                return pnlHomeScreen.Visible;
            }
        }


        /// <summary>
        /// Each click handler sets this before calling Launch, so after a failed launch it still
        /// names the attempted backup or restore screen; ResetControls sets it back to Home.
        /// </summary>
        public AdvanceScreen CurrentScreen { get; set; }
        /// <summary>
        /// Copied into the chosen child control just before its Launch call, so a change made after
        /// a launch reaches a child only on its next launch.
        /// </summary>
        public AppDetails ApplicationDetails { get; set; }
       

        /// <summary>
        /// Written only by the Hyper-V click handler in this class, where it carries that screen's
        /// fixed header into the Navigated arguments.
        /// </summary>
        public string HeaderText { get; set; }

        #endregion

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Reading this property has a side effect: when any product control reports a restore in
        /// progress, a message box is shown before true is returned.
        /// </summary>
        public bool IsRestoreInProgress
        {
            get
            {
                return CheckIsRestoreInProgress();
            }
        }

        #endregion

        /// <summary>
        /// Passed as the second argument to every product control's Launch call.
        /// </summary>
        public bool IsFromLocalBackup { get; set; }
        
        #region PUBLIC FUNCTIONS

        /// <summary>
        /// Returns the control to the tile grid. It marks the Home screen, shows the grid, resets
        /// all seven product controls, announces the move with FromHomeScreen false and detaches
        /// the handlers the click handlers attach. Everything runs inside one try with an empty
        /// catch, so an exception from any Reset call skips the Navigated event and all later
        /// unsubscriptions.
        /// </summary>
        public void ResetControls()
        {
            try
            {
                CurrentScreen = AdvanceScreen.Home;
                pnlHomeScreen.BringToFront();
                pnlHomeScreen.Visible = true;
                sqlServerControl.Reset();
                exchangeServerControl.Reset();
                oracleServerControl1.Reset();
                exchBrickControl1.Reset();
                sharePointControl1.Reset();
                systemStateControl1.Reset();
                hyperVControl1.Reset();

                // The SQL Server control is also pushed to the back of the z-order, beneath the
                // home panel raised above.
                this.sqlServerControl.SendToBack();

                // The header falls back to fixed English text when the localization lookup gives
                // null or empty.
                if (this.Navigated != null)
                {
                    strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADV_BKP_RESTORE");
                    strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Advanced backup / restore" : strResourceValue;

                    this.Navigated(new NavigationEventArgs()
                    {
                        FromHomeScreen = false,
                        HeaderText = strResourceValue
                    });
                }

                // Each click handler adds these handlers before calling Launch. Removing them here
                // undoes that wiring, so a child returned to the grid no longer relays events to
                // this control. Removing a handler that is not attached has no effect.
                sqlServerControl.LaunchSchedulerScreen -= Control_LaunchSchedulerScreen;
                exchangeServerControl.LaunchSchedulerScreen -= Control_LaunchSchedulerScreen;
                oracleServerControl1.LaunchSchedulerScreen -= Control_LaunchSchedulerScreen;
                exchBrickControl1.LaunchSchedulerScreen -= Control_LaunchSchedulerScreen;
                sharePointControl1.LaunchSchedulerScreen -= Control_LaunchSchedulerScreen;
                systemStateControl1.LaunchSchedulerScreen -= Control_LaunchSchedulerScreen;
                hyperVControl1.LaunchSchedulerScreen -= Control_LaunchSchedulerScreen;

                sqlServerControl.RefreshSchedulerScreen -= Control_RefreshSchedulerScreen;
                exchangeServerControl.RefreshSchedulerScreen -= Control_RefreshSchedulerScreen;
                oracleServerControl1.RefreshSchedulerScreen -= Control_RefreshSchedulerScreen;
                exchBrickControl1.RefreshSchedulerScreen -= Control_RefreshSchedulerScreen;
                sharePointControl1.RefreshSchedulerScreen -= Control_RefreshSchedulerScreen;
                systemStateControl1.RefreshSchedulerScreen -= Control_RefreshSchedulerScreen;
                hyperVControl1.RefreshSchedulerScreen -= Control_RefreshSchedulerScreen;

                // version info
                this.sqlServerControl.VersionInfoVisibleChanged -= this.Control_VersionInfoVisibleChanged;
                this.exchangeServerControl.VersionInfoVisibleChanged -= this.Control_VersionInfoVisibleChanged;
                this.oracleServerControl1.VersionInfoVisibleChanged -= this.Control_VersionInfoVisibleChanged;
                this.exchBrickControl1.VersionInfoVisibleChanged -= this.Control_VersionInfoVisibleChanged;
                this.sharePointControl1.VersionInfoVisibleChanged -= this.Control_VersionInfoVisibleChanged;
                this.systemStateControl1.VersionInfoVisibleChanged -= this.Control_VersionInfoVisibleChanged;
                this.hyperVControl1.VersionInfoVisibleChanged -= this.Control_VersionInfoVisibleChanged;
            }
            catch { }
        }

        /// <summary>
        /// Relays a child's scheduler request to this control's subscribers with the same
        /// arguments. Nothing happens when no one is subscribed, and any exception thrown by a
        /// subscriber is swallowed.
        /// </summary>
        void Control_LaunchSchedulerScreen(ScheduleEventArgs e)
        {
            try
            {
                if (this.LaunchSchedulerScreen != null)
                    LaunchSchedulerScreen(e);
            }
            catch { }
        }

        /// <summary>
        /// Relays a child's parameterless refresh request to this control's subscribers; exceptions
        /// from subscribers are swallowed.
        /// </summary>
        void Control_RefreshSchedulerScreen()
        {
            try
            {
                if (this.RefreshSchedulerScreen != null)
                    RefreshSchedulerScreen();
            }
            catch { }
        }

        /// <summary>
        /// Measures how tall a label must be to show its whole text wrapped to its current client
        /// width, plus its vertical padding. The width is fixed and the height left at
        /// int.MaxValue, so MeasureText wraps at word breaks instead of clipping. Example: a
        /// 310-pixel-wide label whose text wraps to two lines of a 14-pixel font measures 28, and
        /// with a Padding.Vertical of 4 the result is 32. Any exception yields 0.
        /// </summary>
        public int CalcLabelHeight(Label lbl)
        {
            int height;

            try
            {
                Size sz;

                sz = new Size(lbl.ClientSize.Width, int.MaxValue);
                sz = TextRenderer.MeasureText(lbl.Text, lbl.Font, sz, TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak);
                height = sz.Height;

                // A measured height below one font line, such as for empty text, is raised to
                // Font.Height so the label never collapses.
                if (height < lbl.Font.Height)
                {
                    height = lbl.Font.Height;
                }

                // Padding.Vertical is the top plus bottom padding, which MeasureText does not
                // include.
                height = height + lbl.Padding.Vertical;
            }
            catch { height = 0; }

            return height;
        }
        
        #endregion

        #region EVENT HANDLERS

        /// <summary>
        /// Paint handler shared by all seven tiles. It draws the small arrow image beside each
        /// description label, but only while that tile is not in hover mode, because hover mode
        /// hides those labels. The arrow goes 11 pixels left of the label and 3 pixels below its
        /// top; for a label at (22, 43) it is drawn at (11, 46). Tiles are matched by Name, so
        /// renaming a panel means its arrows are no longer drawn.
        /// </summary>
        private void AllPanels_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Image img = Properties.Resources.ib_miniarrow;
                // A sender that is not a Panel throws here inside the try, and nothing is drawn.
                switch ((sender as Panel).Name.Trim())
                {
                    case "pnlSQLServer":
                        if (strMouseHoverPanel != "pnlSQLServer")
                        {
                            e.Graphics.DrawImage(img, new Point(lblSQLDesc1.Left - 11, lblSQLDesc1.Top + 3));
                            e.Graphics.DrawImage(img, new Point(lblSQLDesc2.Left - 11, lblSQLDesc2.Top + 3));
                        }
                        break;
                    case "pnlExchServer":
                        if (strMouseHoverPanel != "pnlExchServer")
                        {
                            e.Graphics.DrawImage(img, new Point(lblExchDesc1.Left - 11, lblExchDesc1.Top + 3));
                            e.Graphics.DrawImage(img, new Point(lblExchDesc2.Left - 11, lblExchDesc2.Top + 3));
                        }
                        break;
                    case "pnlSharePtServer":
                        if (strMouseHoverPanel != "pnlSharePtServer")
                        {
                            e.Graphics.DrawImage(img, new Point(lblSharePtDesc1.Left - 11, lblSharePtDesc1.Top + 3));
                            e.Graphics.DrawImage(img, new Point(lblSharePtDesc2.Left - 11, lblSharePtDesc2.Top + 3));
                        }
                        break;
                    case "pnlExchBrick":
                        if (strMouseHoverPanel != "pnlExchBrick")
                        {
                            e.Graphics.DrawImage(img, new Point(lblBrickDesc1.Left - 11, lblBrickDesc1.Top + 3));
                            e.Graphics.DrawImage(img, new Point(lblBrickDesc2.Left - 11, lblBrickDesc2.Top + 3));
                        }
                        break;
                    case "pnlOracleServer":
                        if (strMouseHoverPanel != "pnlOracleServer")
                        {
                            e.Graphics.DrawImage(img, new Point(lblOracleDesc1.Left - 11, lblOracleDesc1.Top + 3));
                            e.Graphics.DrawImage(img, new Point(lblOracleDesc2.Left - 11, lblOracleDesc2.Top + 3));
                        }
                        break;
                    case "pnlSysState":
                        if (strMouseHoverPanel != "pnlSysState")
                        {
                            // System State has a single description label, so only one arrow is
                            // drawn.
                            e.Graphics.DrawImage(img, new Point(lblSysState.Left - 11, lblSysState.Top + 3));
                        }
                        break;
                    case "pnlHyperV":
                        if (strMouseHoverPanel != "pnlHyperV")
                        {
                            e.Graphics.DrawImage(img, new Point(lblHyperVDesc1.Left - 11, lblHyperVDesc1.Top + 3));
                            e.Graphics.DrawImage(img, new Point(lblHyperVDesc2.Left - 11, lblHyperVDesc2.Top + 3));
                        }
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets the 20-pixel Arial title font, fills every title and description label from
        /// localization, and then sizes and spaces the labels. The fallback texts embed \n\r breaks
        /// that force line splits inside the labels.
        /// </summary>
        private void AdvancedBackup_Load(object sender, EventArgs e)
        {
            try
            {
                // One Font instance is shared by all seven title labels.
                Font fnt = new Font("Arial", 20, GraphicsUnit.Pixel);

                this.lblSQLTitle.Font = this.lblBrickTitle.Font = this.lblOracleTitle.Font = fnt;
                this.lblHyperVTitle.Font = this.lblExchTitle.Font = this.lblSharePtTitle.Font = fnt;
                this.lblSyaStateTitle.Font = fnt;

                // Each lookup below follows the same rule: a null or empty localized value is
                // replaced by the English text after the question mark.
                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SQL_PNL_HEADER");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "MS SQL Server" : strResourceValue;
                this.lblSQLTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SQL_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup / restore without interrupting database services." : strResourceValue;
                lblSQLDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SQL_PNL_MSG2");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Supports full and transaction log style backup using \n\rSQL Server API technology." : strResourceValue;
                lblSQLDesc2.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_EXCH_PNL_HEADER");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "MS Exchange Server" : strResourceValue;
                this.lblExchTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("EXCH_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup / restore the Mailbox / Public Folder Stores \n\r(Storage Groups / Databases)." : strResourceValue;
                lblExchDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("EXCH_PNL_MSG2");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Supports Exchange Server disaster recovery." : strResourceValue;
                lblExchDesc2.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SHAREPOINT_PNL_HEADER");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "MS SharePoint Server" : strResourceValue;
                this.lblSharePtTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SHAREPOINT_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup entire sites or a specific site." : strResourceValue;
                lblSharePtDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SHAREPOINT_PNL_MSG2");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Restore site collections, individual sites, documents, \n\rlists, contacts etc." : strResourceValue;
                lblSharePtDesc2.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_BRICK_PNL_HEADER");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Exchange Brick Level" : strResourceValue;
                this.lblBrickTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_BRICK_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup / restore individual Mailboxes without \n\rinterrupting the running MS Exchange Server services." : strResourceValue;
                lblBrickDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_BRICK_PNL_MSG2");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Perform granular recovery." : strResourceValue;
                lblBrickDesc2.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_ORACLE_PNL_HEADER");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "MSG_ADVBKP_ORACLE_PNL_HEADER" : strResourceValue;
                this.lblOracleTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("ORACLE_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup Oracle Server databases without \n\rinterrupting Oracle Server services." : strResourceValue;
                lblOracleDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("ORACLE_PNL_MSG2");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Supports complete and incomplete recovery." : strResourceValue;
                lblOracleDesc2.Text = strResourceValue;

                // The System State title is not looked up; it is always this fixed text.
                strResourceValue = "System State";
                this.lblSyaStateTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SYSSTATE_PNL_MSG");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup critical System State components like \n\rboot file, COM+ CLASS registration database, \n\rregistry, active directory, system volume etc." : strResourceValue;
                lblSysState.Text = strResourceValue;
                // This height is computed again in AlignLabels below, after all texts are set.
                lblSysState.Height = CalcLabelHeight(lblSysState);

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_HYPERV_PNL_HEADER");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Hyper - V" : strResourceValue;
                this.lblHyperVTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("HYPERV_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup / restore Hyper-V environments of any size." : strResourceValue;
                lblHyperVDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("HYPERV_PNL_MSG2");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Recover entire Hyper-V virtual machines (VMs) or \n\rindividual files and application items." : strResourceValue;
                lblHyperVDesc2.Text = strResourceValue;

                // Must run after all texts are assigned, because the heights are measured from the
                // text.
                AlignLabels();
            }
            catch { }
        }

        /// <summary>
        /// Sizes each description label to fit its wrapped text via CalcLabelHeight, then places
        /// each second description 7 pixels below the first. Example: a Desc1 at top 43 measured 28
        /// high ends at 71, so Desc2 moves to 78. This runs on Load and whenever the tile table
        /// resizes, because the labels are anchored left and right and their width, and so their
        /// wrapping, changes with the tile.
        /// </summary>
        void AlignLabels()
        {
            try
            {
                this.lblSQLDesc1.Height = CalcLabelHeight(lblSQLDesc1);
                this.lblSQLDesc2.Height = CalcLabelHeight(lblSQLDesc2);
                this.lblExchDesc1.Height = CalcLabelHeight(lblExchDesc1);
                this.lblExchDesc2.Height = CalcLabelHeight(lblExchDesc2);
                this.lblSharePtDesc1.Height = CalcLabelHeight(lblSharePtDesc1);
                this.lblSharePtDesc2.Height = CalcLabelHeight(lblSharePtDesc2);
                this.lblBrickDesc1.Height = CalcLabelHeight(lblBrickDesc1);
                this.lblBrickDesc2.Height = CalcLabelHeight(lblBrickDesc2);
                this.lblOracleDesc1.Height = CalcLabelHeight(lblOracleDesc1);
                this.lblOracleDesc2.Height = CalcLabelHeight(lblOracleDesc2);
                this.lblHyperVDesc1.Height = CalcLabelHeight(lblHyperVDesc1);
                this.lblHyperVDesc2.Height = CalcLabelHeight(lblHyperVDesc2);
                this.lblSysState.Height = CalcLabelHeight(lblSysState);

                // The heights must be set before these lines, because Bottom is Top plus the new
                // Height.
                lblSQLDesc2.Top = lblSQLDesc1.Bottom + 7;
                lblExchDesc2.Top = lblExchDesc1.Bottom + 7;
                lblSharePtDesc2.Top = lblSharePtDesc1.Bottom + 7;
                lblBrickDesc2.Top = lblBrickDesc1.Bottom + 7;
                lblOracleDesc2.Top = lblOracleDesc1.Bottom + 7;
                lblHyperVDesc2.Top = lblHyperVDesc1.Bottom + 7;
            }
            catch { }
        }

        /// <summary>
        /// Hover or click on a tile panel arrives here, since InitializeComponent wires both events
        /// to this handler, and enters that tile's hover mode by panel name. The home panel's own
        /// hover also arrives here; its name matches no tile, so AllPanelsMouseOvr only resets
        /// every tile.
        /// </summary>
        private void pnlAdvBackupMouseHover(object sender, EventArgs e)
        {
            try
            {
                AllPanelsMouseOvr((sender as Panel).Name.Trim());
            }
            catch { }
        }

        /// <summary>
        /// Puts one tile into hover mode. DefaultPanelSettings first resets all tiles, so at most
        /// one tile at a time shows its buttons. The chosen tile gets the darker background (187,
        /// 209, 221 against the normal 217, 233, 242), shows Backup and Restore, hides its
        /// description labels and is recorded in strMouseHoverPanel so AllPanels_Paint skips its
        /// arrows.
        /// </summary>
        private void AllPanelsMouseOvr(string strPnlName)
        {
            try
            {
                DefaultPanelSettings();
                switch (strPnlName)
                {
                    case "pnlSQLServer":
                        pnlSQLServer.BackColor = Color.FromArgb(187, 209, 221);
                        btnSQLBackup_AdvBkpfrm.Show();
                        btnSQLRestore_AdvBkpfrm.Show();
                        lblSQLDesc1.Hide();
                        lblSQLDesc2.Hide();
                        strMouseHoverPanel = "pnlSQLServer";
                        // Button positions are recomputed from the current tile size on every
                        // hover, so they follow any resize.
                        AlignBkpRstButtons();
                        break;
                    case "pnlExchServer":
                        pnlExchServer.BackColor = Color.FromArgb(187, 209, 221);
                        btnExchBackup_AdvBkpfrm.Show();
                        btnExchRestore_AdvBkpfrm.Show();
                        lblExchDesc1.Hide();
                        lblExchDesc2.Hide();
                        strMouseHoverPanel = "pnlExchServer";
                        AlignBkpRstButtons();
                        break;
                    case "pnlSharePtServer":
                        pnlSharePtServer.BackColor = Color.FromArgb(187, 209, 221);
                        btnSharePtBackup_AdvBkpfrm.Show();
                        btnSharePtRestore_AdvBkpfrm.Show();
                        lblSharePtDesc1.Hide();
                        lblSharePtDesc2.Hide();
                        strMouseHoverPanel = "pnlSharePtServer";
                        AlignBkpRstButtons();
                        break;
                    case "pnlExchBrick":
                        pnlExchBrick.BackColor = Color.FromArgb(187, 209, 221);
                        btnExchBrickBackup_AdvBkpfrm.Show();
                        btnExchBrickRestore_AdvBkpfrm.Show();
                        lblBrickDesc1.Hide();
                        lblBrickDesc2.Hide();
                        strMouseHoverPanel = "pnlExchBrick";
                        AlignBkpRstButtons();
                        break;
                    case "pnlOracleServer":
                        pnlOracleServer.BackColor = Color.FromArgb(187, 209, 221);
                        btnOraclekBackup_AdvBkpfrm.Show();
                        btnOraclekRestore_AdvBkpfrm.Show();
                        lblOracleDesc1.Hide();
                        lblOracleDesc2.Hide();
                        strMouseHoverPanel = "pnlOracleServer";
                        AlignBkpRstButtons();
                        break;
                    case "pnlSysState":
                        pnlSysState.BackColor = Color.FromArgb(187, 209, 221);
                        btnSysStateBackup_AdvBkpfrm.Show();
                        btnSysStateRestore_AdvBkpfrm.Show();
                        lblSysState.Hide();
                        strMouseHoverPanel = "pnlSysState";
                        AlignBkpRstButtons();
                        break;
                    case "pnlHyperV":
                        pnlHyperV.BackColor = Color.FromArgb(187, 209, 221);
                        btnHyperVBackup_AdvBkpfrm.Show();
                        btnHyperVRestore_AdvBkpfrm.Show();
                        lblHyperVDesc1.Hide();
                        lblHyperVDesc2.Hide();
                        strMouseHoverPanel = "pnlHyperV";
                        AlignBkpRstButtons();
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Description labels receive mouse hover themselves instead of their panel. This handler
        /// maps each label name to its tile's panel name and reuses AllPanelsMouseOvr; names not
        /// listed, such as the titles, do nothing here.
        /// </summary>
        private void lblDesc_MouseHover(object sender, EventArgs e)
        {
            try
            {
                switch ((sender as Label).Name.Trim())
                {
                    case "lblSQLDesc1":
                    case "lblSQLDesc2":
                        AllPanelsMouseOvr("pnlSQLServer");
                        break;
                    case "lblBrickDesc1":
                    case "lblBrickDesc2":
                        AllPanelsMouseOvr("pnlExchBrick");
                        break;
                    case "lblOracleDesc1":
                    case "lblOracleDesc2":
                        AllPanelsMouseOvr("pnlOracleServer");
                        break;
                    case "lblHyperVDesc1":
                    case "lblHyperVDesc2":
                        AllPanelsMouseOvr("pnlHyperV");
                        break;
                    case "lblExchDesc1":
                    case "lblExchDesc2":
                        AllPanelsMouseOvr("pnlExchServer");
                        break;
                    case "lblSharePtDesc1":
                    case "lblSharePtDesc2":
                        AllPanelsMouseOvr("pnlSharePtServer");
                        break;
                    case "lblSysState":
                        AllPanelsMouseOvr("pnlSysState");
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Checks whether the executable named by the SERVICEEXE resource is running. When it is
        /// not, this raises HandleServiceStopped and returns false; any exception also yields
        /// false, without raising the event.
        /// </summary>
        private bool IsServiceRunning()
        {
            try
            {
                if (!Util.IsExeRunning(ResourceDictionary.Resources.GetResource("SERVICEEXE"), false))
                {
                    if (this.HandleServiceStopped != null)
                    {
                        HandleServiceStopped(this, new EventArgs());
                    }

                    return false;
                }

                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// To redirect to backup screen
        /// </summary>
        private void btnSqlBackup_Click(object sender, EventArgs e)
        {
            try
            {
                // Click handler for both SQL tile buttons, with steps in a fixed order. It stops
                // if the service is stopped, then stops if a required component file is missing,
                // since CheckForAdvanceComponents has already shown the message, and only then
                // launches. Either early return leaves CurrentScreen and all subscriptions
                // unchanged.
                if (Util.IsServiceStopped())
                {
                    if (this.HandleServiceStopped != null)
                    {
                        HandleServiceStopped(this, new EventArgs());
                    }

                    return;
                }

                if (!CheckForAdvanceComponents(BackupSetType.SqlServer))
                {
                    return;
                }

                // The clicked button stays disabled while Launch runs, so it cannot be pressed
                // again until the launch attempt finishes.
                Button btnCurrent = null;
                if (sender is Button)
                {
                    btnCurrent = sender as Button;
                    btnCurrent.Enabled = false;
                }
                sqlServerControl.ApplicationDetails = this.ApplicationDetails;

                // These subscriptions are added on every click and are removed only by
                // ResetControls.
                sqlServerControl.LaunchSchedulerScreen += Control_LaunchSchedulerScreen;
                sqlServerControl.RefreshSchedulerScreen += Control_RefreshSchedulerScreen;
                sqlServerControl.VersionInfoVisibleChanged += this.Control_VersionInfoVisibleChanged;

                // Only the Backup button counts as backup; the only other sender wired to this
                // handler is the Restore button, which opens the restore screen.
                bool isBkp = sender.Equals(this.btnSQLBackup_AdvBkpfrm);
                CurrentScreen = isBkp ? AdvanceScreen.SQLBackup : AdvanceScreen.SQLRestore;

                // Launch returning false means the SQL control did not open, so the home grid is
                // raised and shown and the SQL control is sent behind it.
                if (!sqlServerControl.Launch(isBkp, this.IsFromLocalBackup))
                {
                    this.pnlHomeScreen.BringToFront();
                    this.sqlServerControl.SendToBack();
                    pnlHomeScreen.Visible = true;
                }
                else
                {
                    // The home panel is hidden and the header announced only when Navigated has a
                    // subscriber.
                    if (Navigated != null)
                    {
                        pnlHomeScreen.Visible = false;

                        strResourceValue = LocalizationUtility.GetLocalizationString("SQLSERVER_BKP_RST");
                        strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "SQL Server backup / restore" : strResourceValue;

                        this.Navigated(new NavigationEventArgs()
                        {
                            FromHomeScreen = true,
                            HeaderText = strResourceValue
                        });
                    }
                }

                if (btnCurrent != null)
                {
                    btnCurrent.Enabled = true;
                }

                // Raised with false whether the launch succeeded or not.
                if (this.VersionInfoVisibleChanged != null)
                {
                    this.VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch { }
        }

        /// <summary>
        /// Click handler for both Exchange Server buttons, with the same order of checks as the SQL
        /// handler. On success it also brings the Exchange control to the front inside the
        /// Navigated branch; on failure only the home panel is raised and shown.
        /// </summary>
        private void btnExchBackup_Click(object sender, EventArgs e)
        {
            try
            {
                if (Util.IsServiceStopped())
                {
                    if (this.HandleServiceStopped != null)
                    {
                        HandleServiceStopped(this, new EventArgs());
                    }

                    return;
                }

                if (!CheckForAdvanceComponents(BackupSetType.ExchangeServer))
                {
                    return;
                }

                Button btnCurrent = null;
                if (sender is Button)
                {
                    btnCurrent = sender as Button;
                    btnCurrent.Enabled = false;
                }
                
                exchangeServerControl.ApplicationDetails = this.ApplicationDetails;
                exchangeServerControl.LaunchSchedulerScreen += Control_LaunchSchedulerScreen;
                exchangeServerControl.RefreshSchedulerScreen += Control_RefreshSchedulerScreen;
                exchangeServerControl.VersionInfoVisibleChanged += this.Control_VersionInfoVisibleChanged;

                bool isBkp = sender.Equals(this.btnExchBackup_AdvBkpfrm);
                CurrentScreen = isBkp ? AdvanceScreen.ExchangeBackup : AdvanceScreen.ExchangeRestore;

                if (exchangeServerControl.Launch(isBkp, this.IsFromLocalBackup))
                {
                    if (Navigated != null)
                    {
                        pnlHomeScreen.Visible = false;
                        exchangeServerControl.BringToFront();

                        strResourceValue = LocalizationUtility.GetLocalizationString("EXCHANGE_BKP_RST");
                        strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Exchange Server backup / restore" : strResourceValue;

                        this.Navigated(new NavigationEventArgs()
                        {
                            FromHomeScreen = true,
                            HeaderText = strResourceValue
                        });
                    }
                }
                else
                {
                    this.pnlHomeScreen.BringToFront();
                    pnlHomeScreen.Visible = true;
                }

                if (btnCurrent != null)
                {
                    btnCurrent.Enabled = true;
                }

                if (this.VersionInfoVisibleChanged != null)
                {
                    this.VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch { }
        }

        /// <summary>
        /// Click handler for both Oracle buttons. Unlike the SQL and Exchange handlers, it
        /// subscribes to the child's events before assigning ApplicationDetails; on failure only
        /// the home panel is raised and shown.
        /// </summary>
        private void btnOraclekBackup_Click(object sender, EventArgs e)
        {
            try
            {
                if (Util.IsServiceStopped())
                {
                    if (this.HandleServiceStopped != null)
                    {
                        HandleServiceStopped(this, new EventArgs());
                    }

                    return;
                }

                if (!CheckForAdvanceComponents(BackupSetType.OracleServer))
                {
                    return;
                }

                Button btnCurrent = null;
                if (sender is Button)
                {
                    btnCurrent = sender as Button;
                    btnCurrent.Enabled = false;
                }
                oracleServerControl1.LaunchSchedulerScreen += Control_LaunchSchedulerScreen;
                oracleServerControl1.RefreshSchedulerScreen += Control_RefreshSchedulerScreen;
                oracleServerControl1.VersionInfoVisibleChanged += this.Control_VersionInfoVisibleChanged;

                bool isBkp = sender.Equals(this.btnOraclekBackup_AdvBkpfrm);
                CurrentScreen = isBkp ? AdvanceScreen.OracleBackup : AdvanceScreen.OracleRestore;

                oracleServerControl1.ApplicationDetails = this.ApplicationDetails;
                if (!oracleServerControl1.Launch(isBkp, this.IsFromLocalBackup))
                {
                    this.pnlHomeScreen.BringToFront();
                    pnlHomeScreen.Visible = true;
                }
                else
                {
                    if (Navigated != null)
                    {
                        pnlHomeScreen.Visible = false;

                        strResourceValue = LocalizationUtility.GetLocalizationString("ORACLE_SERVER_BKP_RST");
                        strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Oracle Server backup / restore" : strResourceValue;

                        this.Navigated(new NavigationEventArgs()
                        {
                            FromHomeScreen = true,
                            HeaderText = strResourceValue
                        });
                    }
                }

                if (btnCurrent != null)
                {
                    btnCurrent.Enabled = true;
                }

                if (this.VersionInfoVisibleChanged != null)
                {
                    this.VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch { }
        }

        /// <summary>
        /// To redirect to backup screen
        /// </summary>
        private void btnExchBrickBackupRestore_Click(object sender, EventArgs e)
        {
            try
            {
                // Click handler for both Exchange brick-level buttons. On success the brick
                // control is raised and made visible before Navigated is checked, so the grid is
                // hidden even with no subscriber; on failure the brick control is hidden as well
                // as the grid restored.
                if (Util.IsServiceStopped())
                {
                    if (this.HandleServiceStopped != null)
                    {
                        HandleServiceStopped(this, new EventArgs());
                    }

                    return;
                }

                if (!CheckForAdvanceComponents(BackupSetType.ExchangeBrickLevel))
                {
                    return;
                }

                Button btnCurrent = null;
                if (sender is Button)
                {
                    btnCurrent = sender as Button;
                    btnCurrent.Enabled = false;
                }

                bool isBkp = sender.Equals(this.btnExchBrickBackup_AdvBkpfrm);
                CurrentScreen = isBkp ? AdvanceScreen.ExchBrickBackup : AdvanceScreen.ExchBrickRestore;

                exchBrickControl1.LaunchSchedulerScreen += Control_LaunchSchedulerScreen;
                exchBrickControl1.RefreshSchedulerScreen += Control_RefreshSchedulerScreen;
                exchBrickControl1.VersionInfoVisibleChanged += this.Control_VersionInfoVisibleChanged;
                exchBrickControl1.ApplicationDetails = this.ApplicationDetails;
                if (exchBrickControl1.Launch(isBkp, this.IsFromLocalBackup))
                {
                    this.pnlHomeScreen.Visible = false;

                    exchBrickControl1.BringToFront();
                    exchBrickControl1.Visible = true;

                    if (Navigated != null)
                    {
                        pnlHomeScreen.Visible = false;

                        strResourceValue = LocalizationUtility.GetLocalizationString("EXCH_BRICK_BKP_RST");
                        strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Exchange Brick Level backup / restore" : strResourceValue;

                        this.Navigated(new NavigationEventArgs()
                        {
                            FromHomeScreen = true,
                            HeaderText = strResourceValue
                        });
                    }
                }
                else
                {
                    this.pnlHomeScreen.BringToFront();
                    pnlHomeScreen.Visible = true;

                    exchBrickControl1.Visible = false;
                }

                if (btnCurrent != null)
                {
                    btnCurrent.Enabled = true;
                }

                if (this.VersionInfoVisibleChanged != null)
                {
                    this.VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch { }
        }

        /// <summary>
        /// Click handler for both SharePoint buttons. On success it only raises Navigated and
        /// changes neither the home panel nor the SharePoint control's z-order or visibility here;
        /// on failure it restores the grid and hides the SharePoint control.
        /// </summary>
        private void btnSharePtBackupRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (Util.IsServiceStopped())
                {
                    if (this.HandleServiceStopped != null)
                    {
                        HandleServiceStopped(this, new EventArgs());
                    }

                    return;
                }

                if (!CheckForAdvanceComponents(BackupSetType.SharepointServer))
                {
                    return;
                }

                Button btnCurrent = null;
                if (sender is Button)
                {
                    btnCurrent = sender as Button;
                    btnCurrent.Enabled = false;
                }

                bool isBkp = sender.Equals(this.btnSharePtBackup_AdvBkpfrm);
                CurrentScreen = isBkp ? AdvanceScreen.SharePointBackup : AdvanceScreen.SharePointRestore;

                sharePointControl1.LaunchSchedulerScreen += Control_LaunchSchedulerScreen;
                sharePointControl1.RefreshSchedulerScreen += Control_RefreshSchedulerScreen;
                sharePointControl1.VersionInfoVisibleChanged += this.Control_VersionInfoVisibleChanged;
                sharePointControl1.ApplicationDetails = this.ApplicationDetails;
                if (sharePointControl1.Launch(isBkp, this.IsFromLocalBackup))
                {
                    if (Navigated != null)
                    {
                        strResourceValue = LocalizationUtility.GetLocalizationString("SHAREPOINT_BKP_RST");
                        strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "SharePoint backup / restore" : strResourceValue;

                        this.Navigated(new NavigationEventArgs()
                        {
                            FromHomeScreen = true,
                            HeaderText = strResourceValue
                        });
                    }
                }
                else
                {
                    this.pnlHomeScreen.BringToFront();
                    pnlHomeScreen.Visible = true;
                    sharePointControl1.Visible = false;
                }

                if (btnCurrent != null)
                {
                    btnCurrent.Enabled = true;
                }

                if (this.VersionInfoVisibleChanged != null)
                {
                    this.VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch { }
        }

        /// <summary>
        /// Click handler for both System State buttons. It follows the brick-level pattern: the
        /// child control is raised and shown on success and hidden on failure.
        /// </summary>
        private void btnSysStateBackupRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (Util.IsServiceStopped())
                {
                    if (this.HandleServiceStopped != null)
                    {
                        HandleServiceStopped(this, new EventArgs());
                    }

                    return;
                }

                if (!CheckForAdvanceComponents(BackupSetType.SystemState))
                {
                    return;
                }

                Button btnCurrent = null;
                if (sender is Button)
                {
                    btnCurrent = sender as Button;
                    btnCurrent.Enabled = false;
                }

                bool isBkp = sender.Equals(this.btnSysStateBackup_AdvBkpfrm);
                CurrentScreen = isBkp ? AdvanceScreen.SystemStateBackup : AdvanceScreen.SystemStateRestore;

                systemStateControl1.LaunchSchedulerScreen += Control_LaunchSchedulerScreen;
                systemStateControl1.RefreshSchedulerScreen += Control_RefreshSchedulerScreen;
                systemStateControl1.VersionInfoVisibleChanged += this.Control_VersionInfoVisibleChanged;
                systemStateControl1.ApplicationDetails = this.ApplicationDetails;
                if (systemStateControl1.Launch(isBkp, this.IsFromLocalBackup))
                {
                    this.pnlHomeScreen.Visible = false;

                    systemStateControl1.BringToFront();
                    systemStateControl1.Visible = true;

                    if (Navigated != null)
                    {
                        pnlHomeScreen.Visible = false;

                        strResourceValue = LocalizationUtility.GetLocalizationString("SYS_STATE_BKP_RST");
                        strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "System state backup / restore" : strResourceValue;

                        this.Navigated(new NavigationEventArgs()
                        {
                            FromHomeScreen = true,
                            HeaderText = strResourceValue
                        });
                    }
                }
                else
                {
                    this.pnlHomeScreen.BringToFront();
                    pnlHomeScreen.Visible = true;

                    systemStateControl1.Visible = false;
                }

                if (btnCurrent != null)
                {
                    btnCurrent.Enabled = true;
                }
                if (this.VersionInfoVisibleChanged != null)
                {
                    this.VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch { }
        }

        /// <summary>
        /// Forwards a child's version-info change with the child, not this control, as sender, so
        /// subscribers can tell which control raised it.
        /// </summary>
        private void Control_VersionInfoVisibleChanged(object sender, VersionInfoArgs e)
        {
            try
            {
                if (this.VersionInfoVisibleChanged != null)
                {
                    this.VersionInfoVisibleChanged(sender, e);
                }
            }
            catch { }
        }

        /// <summary>
        /// Hover handler for labels that resolves the tile through the label's Parent instead of by
        /// name, passing that panel to pnlAdvBackupMouseHover. Labels not directly inside a Panel
        /// are ignored.
        /// </summary>
        private void labelMouseHover(object sender, EventArgs e)
        {
            try
            {
                if (sender is Label)
                {
                    Label label = sender as Label;
                    if (label != null && label.Parent is Panel)
                    {
                        pnlAdvBackupMouseHover(label.Parent, null);
                    }
                }
            }
            catch { }
        }

        #endregion

        #region PRIVATE FUNCTIONS

        /// <summary>
        /// Asks the seven product controls in a fixed order and stops at the first one reporting a
        /// restore in progress, so only one name appears in the message even when several are busy.
        /// The name is inserted into the localized MSG_TAB_RESTORE_PROGRESS text through
        /// string.Format, and the message box is shown before true is returned. Any exception
        /// returns false without a message.
        /// </summary>
        private bool CheckIsRestoreInProgress()
        {
            try
            {
                string strBkpSetType = string.Empty;
                if (sqlServerControl.IsRestoreInProgress)
                {
                    strBkpSetType = "SQL";
                }
                else if (exchangeServerControl.IsRestoreInProgress)
                {
                    strBkpSetType = "Exchange";
                }
                else if (oracleServerControl1.IsRestoreInProgress)
                {
                    strBkpSetType = "Oracle";
                }
                else if(exchBrickControl1.IsRestoreInProgress)
                {
                    strBkpSetType = "Exchange Brick Level";
                }
                else if (sharePointControl1.IsRestoreInProgress)
                {
                    strBkpSetType = "SharePoint";
                }
                else if (systemStateControl1.IsRestoreInProgress)
                {
                    strBkpSetType = "System State";
                }
                else if (hyperVControl1.IsRestoreInProgress)
                {
                    strBkpSetType = "Hyper-V";
                }

                // An empty name means no product control reported a restore.
                if (!string.IsNullOrEmpty(strBkpSetType))
                {
                    MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_TAB_RESTORE_PROGRESS"), strBkpSetType));
                    return true;
                }
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// Returns every tile to its resting state: light background, buttons hidden, description
        /// labels shown and no tile recorded as hovered. It is called before entering hover mode on
        /// a tile and when the mouse leaves the tile table.
        /// </summary>
        private void DefaultPanelSettings()
        {
            try
            {
                pnlSQLServer.BackColor = Color.FromArgb(217, 233, 242);
                btnSQLBackup_AdvBkpfrm.Hide();
                btnSQLRestore_AdvBkpfrm.Hide();
                lblSQLDesc1.Show();
                lblSQLDesc2.Show();

                pnlExchServer.BackColor = Color.FromArgb(217, 233, 242);
                btnExchBackup_AdvBkpfrm.Hide();
                btnExchRestore_AdvBkpfrm.Hide();
                lblExchDesc1.Show();
                lblExchDesc2.Show();

                pnlSharePtServer.BackColor = Color.FromArgb(217, 233, 242);
                btnSharePtBackup_AdvBkpfrm.Hide();
                btnSharePtRestore_AdvBkpfrm.Hide();
                lblSharePtDesc1.Show();
                lblSharePtDesc2.Show();

                pnlExchBrick.BackColor = Color.FromArgb(217, 233, 242);
                btnExchBrickBackup_AdvBkpfrm.Hide();
                btnExchBrickRestore_AdvBkpfrm.Hide();
                lblBrickDesc1.Show();
                lblBrickDesc2.Show();

                pnlOracleServer.BackColor = Color.FromArgb(217, 233, 242);
                btnOraclekBackup_AdvBkpfrm.Hide();
                btnOraclekRestore_AdvBkpfrm.Hide();
                lblOracleDesc1.Show();
                lblOracleDesc2.Show();

                pnlSysState.BackColor = Color.FromArgb(217, 233, 242);
                btnSysStateBackup_AdvBkpfrm.Hide();
                btnSysStateRestore_AdvBkpfrm.Hide();
                lblSysState.Show();

                pnlHyperV.BackColor = Color.FromArgb(217, 233, 242);
                btnHyperVBackup_AdvBkpfrm.Hide();
                btnHyperVRestore_AdvBkpfrm.Hide();
                lblHyperVDesc1.Show();
                lblHyperVDesc2.Show();

                strMouseHoverPanel = String.Empty;
            }
            catch { }
        }

        /// <summary>
        /// Component file names are read from the resource dictionary once, when the class is first
        /// used, and shared by all instances; CheckForAdvanceComponents mixes them with literal
        /// file names.
        /// </summary>
        private static string IB_ID_SQLBACKUPEXE = ResourceDictionary.Resources.GetResource("IB_ID_SQLBACKUPEXE");
        private static string IB_ID_SQLDBLISTEXE = ResourceDictionary.Resources.GetResource("IB_ID_SQLDBLISTEXE");
        private static string IB_ID_SHAREPOINTEXE = ResourceDictionary.Resources.GetResource("IB_ID_SHAREPOINTEXE");
        private static string IB_ID_EXCHBKP64EXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP64EXE");
        private static string IB_ID_EXCHBKP2010EXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP2010EXE");
        private static string IB_ID_EXCHBKP2013EXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP2013EXE");
        private static string IB_ID_EXCHBKPEXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKPEXE");
        private static string IB_ID_EXCHBRICKEXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBRICKEXE");
        private static string ELMERA_BRIVEDOR_REGEXE = ResourceDictionary.Resources.GetResource("ELMERA_BRIVEDOR_REGEXE");
        private static string IB_ID_SYSTEMBKPEXE = ResourceDictionary.Resources.GetResource("IB_ID_SYSTEMBKPEXE");

        /// <summary>
        /// Returns true only if every file required for the backup type exists in the application's
        /// startup folder. Files are checked in list order, and the first missing one is traced and
        /// reported in a message box before false is returned, so at most one missing file is named
        /// per click. A type with no case leaves the list empty and passes. Any exception during
        /// the check is traced and returns false.
        /// </summary>
        private bool CheckForAdvanceComponents(BackupSetType bkpsetType)
        {
            // Created outside the try, so a failure here propagates to the caller instead of being
            // traced; every caller wraps the call in its own try with an empty catch.
            Util objUtil = new Util(Util.GetLocalPath(), Application.StartupPath);
            try
            {
                List<string> lstDll = new List<string>();
                switch(bkpsetType)
                {
                    case BackupSetType.SqlServer:
                        lstDll.AddRange(new string[] { "SQLSrvBackup.dll"
                        , IB_ID_SQLBACKUPEXE
                        , IB_ID_SQLDBLISTEXE
                        });
                        break;
                    case BackupSetType.OracleServer:
                        lstDll.AddRange(new string[] { "OracleLib.dll" });
                        break;
                    case BackupSetType.SharepointServer:
                        lstDll.AddRange(new string[] { "SharepointLib.dll"
                        , IB_ID_SHAREPOINTEXE
                        });
                        break;
                    // Exchange needs both the plain and the 64-suffixed libraries and all four
                    // executables, so one missing file for any variant blocks the tile.
                    case BackupSetType.ExchangeServer:
                        lstDll.AddRange(new string[] { "ExchangeAPI.dll"
                      , "ExchangeAPI64.dll"
                      , "ExchangeRestore.dll"
                      , "ExchangeRestore64.dll"
                      , IB_ID_EXCHBKP64EXE
                      , IB_ID_EXCHBKP2010EXE
                      , IB_ID_EXCHBKP2013EXE
                      , IB_ID_EXCHBKPEXE
                        });
                        break;
                    case BackupSetType.ExchangeBrickLevel:
                        lstDll.AddRange(new string[] { "Redemption.dll"
                        , "Interop.CDO.dll"
                        , "Interop.CDOEXM.dll"
                        , IB_ID_EXCHBRICKEXE
                        , ELMERA_BRIVEDOR_REGEXE
                        });
                        break;
                    case BackupSetType.SystemState:
                        lstDll.AddRange(new string[] { IB_ID_SYSTEMBKPEXE });
                        break;
                    case BackupSetType.HyperV:
                        lstDll.AddRange(new string[] { "HyperVBackup.exe" });
                        break; 
                }

                foreach (string dllName in lstDll)
                {
                    
                    // The path is the startup folder plus a backslash plus the file name; only
                    // existence is checked, not version or content.
                    FileInfo oFile = new FileInfo(Application.StartupPath + "\\" + dllName);
                    if (!oFile.Exists)
                    {
                        objUtil.Write_Trace(string.Format("Component '{0}' is missing.", dllName));
                        MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_ADV_COMP_MISSING"), dllName));
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(string.Format("CheckForAdvanceComponents. Reason : " + ex.ToString()));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Click handler for both Hyper-V buttons. It follows the brick-level pattern, but its
        /// header is fixed English text stored in HeaderText instead of a localized string.
        /// </summary>
        private void btnHyperVBackupRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (Util.IsServiceStopped())
                {
                    if (this.HandleServiceStopped != null)
                    {
                        HandleServiceStopped(this, new EventArgs());
                    }

                    return;
                }

                if (!CheckForAdvanceComponents(BackupSetType.HyperV))
                {
                    return;
                }

                Button btnCurrent = null;
                if (sender is Button)
                {
                    btnCurrent = sender as Button;
                    btnCurrent.Enabled = false;
                }

                bool isBkp = sender.Equals(this.btnHyperVBackup_AdvBkpfrm);
                CurrentScreen = isBkp ? AdvanceScreen.HyperVBackup : AdvanceScreen.HyperVRestore;

                hyperVControl1.LaunchSchedulerScreen += Control_LaunchSchedulerScreen;
                hyperVControl1.RefreshSchedulerScreen += Control_RefreshSchedulerScreen;
                hyperVControl1.VersionInfoVisibleChanged += this.Control_VersionInfoVisibleChanged;
                hyperVControl1.ApplicationDetails = this.ApplicationDetails;
                if (hyperVControl1.Launch(isBkp, this.IsFromLocalBackup))
                {
                    this.pnlHomeScreen.Visible = false;

                    hyperVControl1.BringToFront();
                    hyperVControl1.Visible = true;

                    if (Navigated != null)
                    {
                        pnlHomeScreen.Visible = false;
                        this.HeaderText = "Hyper-V backup / restore";
                        this.Navigated(new NavigationEventArgs()
                        {
                            FromHomeScreen = true,
                            HeaderText = this.HeaderText
                        });
                    }
                }
                else
                {
                    this.pnlHomeScreen.BringToFront();
                    pnlHomeScreen.Visible = true;

                    hyperVControl1.Visible = false;
                }
                if (btnCurrent != null)
                {
                    btnCurrent.Enabled = true;
                }
                if (this.VersionInfoVisibleChanged != null)
                {
                    this.VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch { }
        }

        #endregion

        #region LAYOUT

        /// <summary>
        /// Centres the Backup and Restore pair in the SQL tile and copies those two positions to
        /// every other tile. This relies on all tiles having the SQL tile's size, which holds
        /// because the table gives each tile cell the same percentage width and height. Example: in
        /// a 352 by 105 tile with 85-pixel buttons, Backup goes to (176 - 85 - 10, 52) = (81, 52)
        /// and ends 10 pixels left of the centre line, and Restore goes to (81 + 85 + 10, 52) =
        /// (176, 52), starting on that line.
        /// </summary>
        private void AlignBkpRstButtons()
        {
            try
            {
                btnSQLBackup_AdvBkpfrm.Location = new Point(pnlSQLServer.Width / 2 - btnSQLBackup_AdvBkpfrm.Width - 10, (pnlSQLServer.Height) / 2);
                btnSQLRestore_AdvBkpfrm.Location = new Point(btnSQLBackup_AdvBkpfrm.Right + 10, btnSQLBackup_AdvBkpfrm.Top);

                btnExchBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
                btnExchRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

                btnSharePtBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
                btnSharePtRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

                btnExchBrickBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
                btnExchBrickRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

                btnOraclekBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
                btnOraclekRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

                btnSysStateBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
                btnSysStateRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

                btnHyperVBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
                btnHyperVRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;
            }
            catch { }
        }

        /// <summary>
        /// Tiles auto-scroll, so repainting the whole panel after a scroll makes AllPanels_Paint
        /// redraw the arrows at the labels' new positions.
        /// </summary>
        private void AllPanels_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                (sender as Panel).Invalidate();
            }
            catch { }
        }

        /// <summary>
        /// Leaving the tile table takes any tile out of hover mode.
        /// </summary>
        private void tbl_AdvBkpPnls_MouseLeave(object sender, EventArgs e)
        {
            DefaultPanelSettings();
        }

        /// <summary>
        /// Tile widths change with the table, so label wrapping and the spacing between description
        /// labels are recomputed.
        /// </summary>
        private void tbl_AdvBkpPnls_Resize(object sender, EventArgs e)
        {
            this.AlignLabels();
        }

        #endregion
        
        #region Designer Code

        #region WINDOWS FORM DESIGNER GENERATED CODE

        /// <summary>
        /// Container for components created by InitializeComponent; Dispose releases it when it is
        /// not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal, not when called with
            // disposing false from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHomeScreen = new UserControls.BufferedPanel();
            this.tbl_AdvBkpPnls = new System.Windows.Forms.TableLayoutPanel();
            this.pnlHyperV = new UserControls.BufferedPanel();
            this.lblHyperVTitle = new System.Windows.Forms.Label();
            this.lblHyperVDesc2 = new System.Windows.Forms.Label();
            this.lblHyperVDesc1 = new System.Windows.Forms.Label();
            this.btnHyperVRestore_AdvBkpfrm = new UserControls.CustomButton();
            this.btnHyperVBackup_AdvBkpfrm = new UserControls.CustomButton();
            this.pnlSysState = new UserControls.BufferedPanel();
            this.lblSyaStateTitle = new System.Windows.Forms.Label();
            this.lblSysState = new System.Windows.Forms.Label();
            this.btnSysStateRestore_AdvBkpfrm = new UserControls.CustomButton();
            this.btnSysStateBackup_AdvBkpfrm = new UserControls.CustomButton();
            this.pnlOracleServer = new UserControls.BufferedPanel();
            this.lblOracleTitle = new System.Windows.Forms.Label();
            this.lblOracleDesc2 = new System.Windows.Forms.Label();
            this.lblOracleDesc1 = new System.Windows.Forms.Label();
            this.btnOraclekRestore_AdvBkpfrm = new UserControls.CustomButton();
            this.btnOraclekBackup_AdvBkpfrm = new UserControls.CustomButton();
            this.pnlSQLServer = new UserControls.BufferedPanel();
            this.lblSQLTitle = new System.Windows.Forms.Label();
            this.lblSQLDesc2 = new System.Windows.Forms.Label();
            this.lblSQLDesc1 = new System.Windows.Forms.Label();
            this.btnSQLRestore_AdvBkpfrm = new UserControls.CustomButton();
            this.btnSQLBackup_AdvBkpfrm = new UserControls.CustomButton();
            this.pnlExchBrick = new UserControls.BufferedPanel();
            this.lblBrickTitle = new System.Windows.Forms.Label();
            this.lblBrickDesc2 = new System.Windows.Forms.Label();
            this.lblBrickDesc1 = new System.Windows.Forms.Label();
            this.btnExchBrickRestore_AdvBkpfrm = new UserControls.CustomButton();
            this.btnExchBrickBackup_AdvBkpfrm = new UserControls.CustomButton();
            this.pnlExchServer = new UserControls.BufferedPanel();
            this.lblExchTitle = new System.Windows.Forms.Label();
            this.lblExchDesc2 = new System.Windows.Forms.Label();
            this.lblExchDesc1 = new System.Windows.Forms.Label();
            this.btnExchRestore_AdvBkpfrm = new UserControls.CustomButton();
            this.btnExchBackup_AdvBkpfrm = new UserControls.CustomButton();
            this.pnlSharePtServer = new UserControls.BufferedPanel();
            this.lblSharePtTitle = new System.Windows.Forms.Label();
            this.lblSharePtDesc2 = new System.Windows.Forms.Label();
            this.lblSharePtDesc1 = new System.Windows.Forms.Label();
            this.btnSharePtRestore_AdvBkpfrm = new UserControls.CustomButton();
            this.btnSharePtBackup_AdvBkpfrm = new UserControls.CustomButton();
            this.sqlServerControl = new AdvanceBackup.SQLServer.SQLServerControl();
            this.oracleServerControl1 = new AdvanceBackup.Oracle.OracleServerControl();
            this.exchangeServerControl = new AdvanceBackup.Exchange.ExchangeServerControl();
            this.exchBrickControl1 = new AdvanceBackup.Exchange.ExchBrickControl();
            this.sharePointControl1 = new AdvanceBackup.SharePoint.SharePointControl();
            this.systemStateControl1 = new AdvanceBackup.SystemState.SystemStateControl();
            this.hyperVControl1 = new AdvanceBackup.HyperV.HyperVControl();
            this.pnlHomeScreen.SuspendLayout();
            this.tbl_AdvBkpPnls.SuspendLayout();
            this.pnlHyperV.SuspendLayout();
            this.pnlSysState.SuspendLayout();
            this.pnlOracleServer.SuspendLayout();
            this.pnlSQLServer.SuspendLayout();
            this.pnlExchBrick.SuspendLayout();
            this.pnlExchServer.SuspendLayout();
            this.pnlSharePtServer.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHomeScreen
            // 
            this.pnlHomeScreen.BackColor = System.Drawing.Color.Transparent;
            this.pnlHomeScreen.Controls.Add(this.tbl_AdvBkpPnls);
            this.pnlHomeScreen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHomeScreen.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlHomeScreen.Location = new System.Drawing.Point(0, 0);
            this.pnlHomeScreen.Name = "pnlHomeScreen";
            this.pnlHomeScreen.Size = new System.Drawing.Size(763, 497);
            this.pnlHomeScreen.TabIndex = 17;
            this.pnlHomeScreen.MouseHover += new System.EventHandler(this.pnlAdvBackupMouseHover);
            // 
            // tbl_AdvBkpPnls
            // 
            this.tbl_AdvBkpPnls.ColumnCount = 5;
            this.tbl_AdvBkpPnls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 2F));
            this.tbl_AdvBkpPnls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 47F));
            this.tbl_AdvBkpPnls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 2F));
            this.tbl_AdvBkpPnls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 47F));
            this.tbl_AdvBkpPnls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 2F));
            this.tbl_AdvBkpPnls.Controls.Add(this.pnlHyperV, 1, 7);
            this.tbl_AdvBkpPnls.Controls.Add(this.pnlSysState, 3, 5);
            this.tbl_AdvBkpPnls.Controls.Add(this.pnlOracleServer, 1, 5);
            this.tbl_AdvBkpPnls.Controls.Add(this.pnlSQLServer, 1, 1);
            this.tbl_AdvBkpPnls.Controls.Add(this.pnlExchBrick, 1, 3);
            this.tbl_AdvBkpPnls.Controls.Add(this.pnlExchServer, 3, 1);
            this.tbl_AdvBkpPnls.Controls.Add(this.pnlSharePtServer, 3, 3);
            this.tbl_AdvBkpPnls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbl_AdvBkpPnls.Location = new System.Drawing.Point(0, 0);
            this.tbl_AdvBkpPnls.Name = "tbl_AdvBkpPnls";
            this.tbl_AdvBkpPnls.RowCount = 9;
            this.tbl_AdvBkpPnls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 2F));
            this.tbl_AdvBkpPnls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22.5F));
            this.tbl_AdvBkpPnls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 2F));
            this.tbl_AdvBkpPnls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22.5F));
            this.tbl_AdvBkpPnls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 2F));
            this.tbl_AdvBkpPnls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22.5F));
            this.tbl_AdvBkpPnls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 2F));
            this.tbl_AdvBkpPnls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22.5F));
            this.tbl_AdvBkpPnls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 2F));
            this.tbl_AdvBkpPnls.Size = new System.Drawing.Size(763, 497);
            this.tbl_AdvBkpPnls.TabIndex = 18;
            this.tbl_AdvBkpPnls.MouseLeave += new System.EventHandler(this.tbl_AdvBkpPnls_MouseLeave);
            this.tbl_AdvBkpPnls.Resize += new System.EventHandler(this.tbl_AdvBkpPnls_Resize);
            // 
            // pnlHyperV
            // 
            this.pnlHyperV.AutoScroll = true;
            this.pnlHyperV.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.pnlHyperV.Controls.Add(this.lblHyperVTitle);
            this.pnlHyperV.Controls.Add(this.lblHyperVDesc2);
            this.pnlHyperV.Controls.Add(this.lblHyperVDesc1);
            this.pnlHyperV.Controls.Add(this.btnHyperVRestore_AdvBkpfrm);
            this.pnlHyperV.Controls.Add(this.btnHyperVBackup_AdvBkpfrm);
            this.pnlHyperV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHyperV.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlHyperV.Location = new System.Drawing.Point(18, 372);
            this.pnlHyperV.Name = "pnlHyperV";
            this.pnlHyperV.Size = new System.Drawing.Size(352, 105);
            this.pnlHyperV.TabIndex = 22;
            this.pnlHyperV.Scroll += new System.Windows.Forms.ScrollEventHandler(this.AllPanels_Scroll);
            this.pnlHyperV.Click += new System.EventHandler(this.pnlAdvBackupMouseHover);
            this.pnlHyperV.Paint += new System.Windows.Forms.PaintEventHandler(this.AllPanels_Paint);
            this.pnlHyperV.MouseHover += new System.EventHandler(this.pnlAdvBackupMouseHover);
            // 
            // lblHyperVTitle
            // 
            this.lblHyperVTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHyperVTitle.AutoSize = true;
            this.lblHyperVTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(115)))), ((int)(((byte)(186)))));
            this.lblHyperVTitle.Location = new System.Drawing.Point(12, 10);
            this.lblHyperVTitle.Name = "lblHyperVTitle";
            this.lblHyperVTitle.Size = new System.Drawing.Size(72, 15);
            this.lblHyperVTitle.TabIndex = 49;
            this.lblHyperVTitle.Text = "HyperV Title";
            // 
            // lblHyperVDesc2
            // 
            this.lblHyperVDesc2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHyperVDesc2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblHyperVDesc2.Location = new System.Drawing.Point(22, 64);
            this.lblHyperVDesc2.Name = "lblHyperVDesc2";
            this.lblHyperVDesc2.Size = new System.Drawing.Size(310, 15);
            this.lblHyperVDesc2.TabIndex = 48;
            this.lblHyperVDesc2.Text = "HyperV Desc2";
            this.lblHyperVDesc2.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // lblHyperVDesc1
            // 
            this.lblHyperVDesc1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHyperVDesc1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblHyperVDesc1.Location = new System.Drawing.Point(22, 43);
            this.lblHyperVDesc1.Name = "lblHyperVDesc1";
            this.lblHyperVDesc1.Size = new System.Drawing.Size(310, 15);
            this.lblHyperVDesc1.TabIndex = 47;
            this.lblHyperVDesc1.Text = "HyperV Desc1";
            this.lblHyperVDesc1.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // btnHyperVRestore_AdvBkpfrm
            // 
            this.btnHyperVRestore_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHyperVRestore_AdvBkpfrm.AutoSize = true;
            this.btnHyperVRestore_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnHyperVRestore_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnHyperVRestore_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHyperVRestore_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnHyperVRestore_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnHyperVRestore_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnHyperVRestore_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnHyperVRestore_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnHyperVRestore_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnHyperVRestore_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnHyperVRestore_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHyperVRestore_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnHyperVRestore_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnHyperVRestore_AdvBkpfrm.Location = new System.Drawing.Point(205, 9);
            this.btnHyperVRestore_AdvBkpfrm.MinimumSize = new System.Drawing.Size(85, 30);
            this.btnHyperVRestore_AdvBkpfrm.Name = "btnHyperVRestore_AdvBkpfrm";
            this.btnHyperVRestore_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnHyperVRestore_AdvBkpfrm.TabIndex = 44;
            this.btnHyperVRestore_AdvBkpfrm.Text = "&Restore";
            this.btnHyperVRestore_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnHyperVRestore_AdvBkpfrm.Visible = false;
            this.btnHyperVRestore_AdvBkpfrm.Click += new System.EventHandler(this.btnHyperVBackupRestore_Click);
            // 
            // btnHyperVBackup_AdvBkpfrm
            // 
            this.btnHyperVBackup_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHyperVBackup_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnHyperVBackup_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnHyperVBackup_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHyperVBackup_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnHyperVBackup_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnHyperVBackup_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnHyperVBackup_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnHyperVBackup_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnHyperVBackup_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnHyperVBackup_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnHyperVBackup_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHyperVBackup_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnHyperVBackup_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnHyperVBackup_AdvBkpfrm.Location = new System.Drawing.Point(115, 9);
            this.btnHyperVBackup_AdvBkpfrm.Name = "btnHyperVBackup_AdvBkpfrm";
            this.btnHyperVBackup_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnHyperVBackup_AdvBkpfrm.TabIndex = 43;
            this.btnHyperVBackup_AdvBkpfrm.Text = "&Backup";
            this.btnHyperVBackup_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnHyperVBackup_AdvBkpfrm.Visible = false;
            this.btnHyperVBackup_AdvBkpfrm.Click += new System.EventHandler(this.btnHyperVBackupRestore_Click);
            // 
            // pnlSysState
            // 
            this.pnlSysState.AutoScroll = true;
            this.pnlSysState.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.pnlSysState.Controls.Add(this.lblSyaStateTitle);
            this.pnlSysState.Controls.Add(this.lblSysState);
            this.pnlSysState.Controls.Add(this.btnSysStateRestore_AdvBkpfrm);
            this.pnlSysState.Controls.Add(this.btnSysStateBackup_AdvBkpfrm);
            this.pnlSysState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSysState.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlSysState.Location = new System.Drawing.Point(391, 252);
            this.pnlSysState.Name = "pnlSysState";
            this.pnlSysState.Size = new System.Drawing.Size(352, 105);
            this.pnlSysState.TabIndex = 21;
            this.pnlSysState.Scroll += new System.Windows.Forms.ScrollEventHandler(this.AllPanels_Scroll);
            this.pnlSysState.Click += new System.EventHandler(this.pnlAdvBackupMouseHover);
            this.pnlSysState.Paint += new System.Windows.Forms.PaintEventHandler(this.AllPanels_Paint);
            this.pnlSysState.MouseHover += new System.EventHandler(this.pnlAdvBackupMouseHover);
            // 
            // lblSyaStateTitle
            // 
            this.lblSyaStateTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSyaStateTitle.AutoSize = true;
            this.lblSyaStateTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(115)))), ((int)(((byte)(186)))));
            this.lblSyaStateTitle.Location = new System.Drawing.Point(12, 10);
            this.lblSyaStateTitle.Name = "lblSyaStateTitle";
            this.lblSyaStateTitle.Size = new System.Drawing.Size(102, 15);
            this.lblSyaStateTitle.TabIndex = 48;
            this.lblSyaStateTitle.Text = "SystemState Title";
            // 
            // lblSysState
            // 
            this.lblSysState.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSysState.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblSysState.Location = new System.Drawing.Point(22, 43);
            this.lblSysState.Name = "lblSysState";
            this.lblSysState.Size = new System.Drawing.Size(310, 15);
            this.lblSysState.TabIndex = 47;
            this.lblSysState.Text = "System State Desc1";
            this.lblSysState.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // btnSysStateRestore_AdvBkpfrm
            // 
            this.btnSysStateRestore_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSysStateRestore_AdvBkpfrm.AutoSize = true;
            this.btnSysStateRestore_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSysStateRestore_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnSysStateRestore_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSysStateRestore_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnSysStateRestore_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnSysStateRestore_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSysStateRestore_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSysStateRestore_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnSysStateRestore_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSysStateRestore_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSysStateRestore_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSysStateRestore_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSysStateRestore_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSysStateRestore_AdvBkpfrm.Location = new System.Drawing.Point(205, 9);
            this.btnSysStateRestore_AdvBkpfrm.MinimumSize = new System.Drawing.Size(85, 30);
            this.btnSysStateRestore_AdvBkpfrm.Name = "btnSysStateRestore_AdvBkpfrm";
            this.btnSysStateRestore_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnSysStateRestore_AdvBkpfrm.TabIndex = 44;
            this.btnSysStateRestore_AdvBkpfrm.Text = "&Restore";
            this.btnSysStateRestore_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnSysStateRestore_AdvBkpfrm.Visible = false;
            this.btnSysStateRestore_AdvBkpfrm.Click += new System.EventHandler(this.btnSysStateBackupRestore_Click);
            // 
            // btnSysStateBackup_AdvBkpfrm
            // 
            this.btnSysStateBackup_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSysStateBackup_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSysStateBackup_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnSysStateBackup_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSysStateBackup_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnSysStateBackup_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnSysStateBackup_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSysStateBackup_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSysStateBackup_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnSysStateBackup_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSysStateBackup_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSysStateBackup_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSysStateBackup_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSysStateBackup_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSysStateBackup_AdvBkpfrm.Location = new System.Drawing.Point(115, 9);
            this.btnSysStateBackup_AdvBkpfrm.Name = "btnSysStateBackup_AdvBkpfrm";
            this.btnSysStateBackup_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnSysStateBackup_AdvBkpfrm.TabIndex = 43;
            this.btnSysStateBackup_AdvBkpfrm.Text = "&Backup";
            this.btnSysStateBackup_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnSysStateBackup_AdvBkpfrm.Visible = false;
            this.btnSysStateBackup_AdvBkpfrm.Click += new System.EventHandler(this.btnSysStateBackupRestore_Click);
            // 
            // pnlOracleServer
            // 
            this.pnlOracleServer.AutoScroll = true;
            this.pnlOracleServer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.pnlOracleServer.Controls.Add(this.lblOracleTitle);
            this.pnlOracleServer.Controls.Add(this.lblOracleDesc2);
            this.pnlOracleServer.Controls.Add(this.lblOracleDesc1);
            this.pnlOracleServer.Controls.Add(this.btnOraclekRestore_AdvBkpfrm);
            this.pnlOracleServer.Controls.Add(this.btnOraclekBackup_AdvBkpfrm);
            this.pnlOracleServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOracleServer.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlOracleServer.Location = new System.Drawing.Point(18, 252);
            this.pnlOracleServer.Name = "pnlOracleServer";
            this.pnlOracleServer.Size = new System.Drawing.Size(352, 105);
            this.pnlOracleServer.TabIndex = 20;
            this.pnlOracleServer.Scroll += new System.Windows.Forms.ScrollEventHandler(this.AllPanels_Scroll);
            this.pnlOracleServer.Click += new System.EventHandler(this.pnlAdvBackupMouseHover);
            this.pnlOracleServer.Paint += new System.Windows.Forms.PaintEventHandler(this.AllPanels_Paint);
            this.pnlOracleServer.MouseHover += new System.EventHandler(this.pnlAdvBackupMouseHover);
            // 
            // lblOracleTitle
            // 
            this.lblOracleTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOracleTitle.AutoSize = true;
            this.lblOracleTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(115)))), ((int)(((byte)(186)))));
            this.lblOracleTitle.Location = new System.Drawing.Point(12, 10);
            this.lblOracleTitle.Name = "lblOracleTitle";
            this.lblOracleTitle.Size = new System.Drawing.Size(69, 15);
            this.lblOracleTitle.TabIndex = 49;
            this.lblOracleTitle.Text = "Oracle Title";
            // 
            // lblOracleDesc2
            // 
            this.lblOracleDesc2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOracleDesc2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblOracleDesc2.Location = new System.Drawing.Point(22, 64);
            this.lblOracleDesc2.Name = "lblOracleDesc2";
            this.lblOracleDesc2.Size = new System.Drawing.Size(310, 15);
            this.lblOracleDesc2.TabIndex = 48;
            this.lblOracleDesc2.Text = "Oracle Desc2";
            this.lblOracleDesc2.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // lblOracleDesc1
            // 
            this.lblOracleDesc1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOracleDesc1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblOracleDesc1.Location = new System.Drawing.Point(22, 43);
            this.lblOracleDesc1.Name = "lblOracleDesc1";
            this.lblOracleDesc1.Size = new System.Drawing.Size(310, 15);
            this.lblOracleDesc1.TabIndex = 47;
            this.lblOracleDesc1.Text = "Oracle Desc1";
            this.lblOracleDesc1.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // btnOraclekRestore_AdvBkpfrm
            // 
            this.btnOraclekRestore_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOraclekRestore_AdvBkpfrm.AutoSize = true;
            this.btnOraclekRestore_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOraclekRestore_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnOraclekRestore_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOraclekRestore_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnOraclekRestore_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnOraclekRestore_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnOraclekRestore_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnOraclekRestore_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnOraclekRestore_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOraclekRestore_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOraclekRestore_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOraclekRestore_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnOraclekRestore_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnOraclekRestore_AdvBkpfrm.Location = new System.Drawing.Point(205, 9);
            this.btnOraclekRestore_AdvBkpfrm.MinimumSize = new System.Drawing.Size(85, 30);
            this.btnOraclekRestore_AdvBkpfrm.Name = "btnOraclekRestore_AdvBkpfrm";
            this.btnOraclekRestore_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnOraclekRestore_AdvBkpfrm.TabIndex = 44;
            this.btnOraclekRestore_AdvBkpfrm.Text = "&Restore";
            this.btnOraclekRestore_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnOraclekRestore_AdvBkpfrm.Visible = false;
            this.btnOraclekRestore_AdvBkpfrm.Click += new System.EventHandler(this.btnOraclekBackup_Click);
            // 
            // btnOraclekBackup_AdvBkpfrm
            // 
            this.btnOraclekBackup_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOraclekBackup_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOraclekBackup_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnOraclekBackup_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOraclekBackup_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnOraclekBackup_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnOraclekBackup_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnOraclekBackup_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnOraclekBackup_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnOraclekBackup_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOraclekBackup_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOraclekBackup_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOraclekBackup_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnOraclekBackup_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnOraclekBackup_AdvBkpfrm.Location = new System.Drawing.Point(115, 9);
            this.btnOraclekBackup_AdvBkpfrm.Name = "btnOraclekBackup_AdvBkpfrm";
            this.btnOraclekBackup_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnOraclekBackup_AdvBkpfrm.TabIndex = 43;
            this.btnOraclekBackup_AdvBkpfrm.Text = "&Backup";
            this.btnOraclekBackup_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnOraclekBackup_AdvBkpfrm.Visible = false;
            this.btnOraclekBackup_AdvBkpfrm.Click += new System.EventHandler(this.btnOraclekBackup_Click);
            // 
            // pnlSQLServer
            // 
            this.pnlSQLServer.AutoScroll = true;
            this.pnlSQLServer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.pnlSQLServer.Controls.Add(this.lblSQLTitle);
            this.pnlSQLServer.Controls.Add(this.lblSQLDesc2);
            this.pnlSQLServer.Controls.Add(this.lblSQLDesc1);
            this.pnlSQLServer.Controls.Add(this.btnSQLRestore_AdvBkpfrm);
            this.pnlSQLServer.Controls.Add(this.btnSQLBackup_AdvBkpfrm);
            this.pnlSQLServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSQLServer.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlSQLServer.Location = new System.Drawing.Point(18, 12);
            this.pnlSQLServer.Name = "pnlSQLServer";
            this.pnlSQLServer.Size = new System.Drawing.Size(352, 105);
            this.pnlSQLServer.TabIndex = 18;
            this.pnlSQLServer.Scroll += new System.Windows.Forms.ScrollEventHandler(this.AllPanels_Scroll);
            this.pnlSQLServer.Click += new System.EventHandler(this.pnlAdvBackupMouseHover);
            this.pnlSQLServer.Paint += new System.Windows.Forms.PaintEventHandler(this.AllPanels_Paint);
            this.pnlSQLServer.MouseHover += new System.EventHandler(this.pnlAdvBackupMouseHover);
            // 
            // lblSQLTitle
            // 
            this.lblSQLTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSQLTitle.AutoSize = true;
            this.lblSQLTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(115)))), ((int)(((byte)(186)))));
            this.lblSQLTitle.Location = new System.Drawing.Point(12, 10);
            this.lblSQLTitle.Name = "lblSQLTitle";
            this.lblSQLTitle.Size = new System.Drawing.Size(57, 15);
            this.lblSQLTitle.TabIndex = 45;
            this.lblSQLTitle.Text = "SQL Title";
            // 
            // lblSQLDesc2
            // 
            this.lblSQLDesc2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSQLDesc2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblSQLDesc2.Location = new System.Drawing.Point(22, 64);
            this.lblSQLDesc2.Name = "lblSQLDesc2";
            this.lblSQLDesc2.Size = new System.Drawing.Size(310, 15);
            this.lblSQLDesc2.TabIndex = 44;
            this.lblSQLDesc2.Text = "SQL Desc2";
            this.lblSQLDesc2.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // lblSQLDesc1
            // 
            this.lblSQLDesc1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSQLDesc1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblSQLDesc1.Location = new System.Drawing.Point(22, 43);
            this.lblSQLDesc1.Name = "lblSQLDesc1";
            this.lblSQLDesc1.Size = new System.Drawing.Size(310, 15);
            this.lblSQLDesc1.TabIndex = 43;
            this.lblSQLDesc1.Text = "SQL Desc1";
            this.lblSQLDesc1.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // btnSQLRestore_AdvBkpfrm
            // 
            this.btnSQLRestore_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSQLRestore_AdvBkpfrm.AutoSize = true;
            this.btnSQLRestore_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSQLRestore_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnSQLRestore_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSQLRestore_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnSQLRestore_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnSQLRestore_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSQLRestore_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSQLRestore_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnSQLRestore_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSQLRestore_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSQLRestore_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSQLRestore_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSQLRestore_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSQLRestore_AdvBkpfrm.Location = new System.Drawing.Point(205, 9);
            this.btnSQLRestore_AdvBkpfrm.MinimumSize = new System.Drawing.Size(85, 30);
            this.btnSQLRestore_AdvBkpfrm.Name = "btnSQLRestore_AdvBkpfrm";
            this.btnSQLRestore_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnSQLRestore_AdvBkpfrm.TabIndex = 42;
            this.btnSQLRestore_AdvBkpfrm.Text = "&Restore";
            this.btnSQLRestore_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnSQLRestore_AdvBkpfrm.Visible = false;
            this.btnSQLRestore_AdvBkpfrm.Click += new System.EventHandler(this.btnSqlBackup_Click);
            // 
            // btnSQLBackup_AdvBkpfrm
            // 
            this.btnSQLBackup_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSQLBackup_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSQLBackup_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnSQLBackup_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSQLBackup_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnSQLBackup_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnSQLBackup_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSQLBackup_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSQLBackup_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnSQLBackup_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSQLBackup_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSQLBackup_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSQLBackup_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSQLBackup_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSQLBackup_AdvBkpfrm.Location = new System.Drawing.Point(115, 9);
            this.btnSQLBackup_AdvBkpfrm.Name = "btnSQLBackup_AdvBkpfrm";
            this.btnSQLBackup_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnSQLBackup_AdvBkpfrm.TabIndex = 41;
            this.btnSQLBackup_AdvBkpfrm.Text = "&Backup";
            this.btnSQLBackup_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnSQLBackup_AdvBkpfrm.Visible = false;
            this.btnSQLBackup_AdvBkpfrm.Click += new System.EventHandler(this.btnSqlBackup_Click);
            // 
            // pnlExchBrick
            // 
            this.pnlExchBrick.AutoScroll = true;
            this.pnlExchBrick.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.pnlExchBrick.Controls.Add(this.lblBrickTitle);
            this.pnlExchBrick.Controls.Add(this.lblBrickDesc2);
            this.pnlExchBrick.Controls.Add(this.lblBrickDesc1);
            this.pnlExchBrick.Controls.Add(this.btnExchBrickRestore_AdvBkpfrm);
            this.pnlExchBrick.Controls.Add(this.btnExchBrickBackup_AdvBkpfrm);
            this.pnlExchBrick.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlExchBrick.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlExchBrick.Location = new System.Drawing.Point(18, 132);
            this.pnlExchBrick.Name = "pnlExchBrick";
            this.pnlExchBrick.Size = new System.Drawing.Size(352, 105);
            this.pnlExchBrick.TabIndex = 19;
            this.pnlExchBrick.Scroll += new System.Windows.Forms.ScrollEventHandler(this.AllPanels_Scroll);
            this.pnlExchBrick.Click += new System.EventHandler(this.pnlAdvBackupMouseHover);
            this.pnlExchBrick.Paint += new System.Windows.Forms.PaintEventHandler(this.AllPanels_Paint);
            this.pnlExchBrick.MouseHover += new System.EventHandler(this.pnlAdvBackupMouseHover);
            // 
            // lblBrickTitle
            // 
            this.lblBrickTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBrickTitle.AutoSize = true;
            this.lblBrickTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(115)))), ((int)(((byte)(186)))));
            this.lblBrickTitle.Location = new System.Drawing.Point(12, 10);
            this.lblBrickTitle.Name = "lblBrickTitle";
            this.lblBrickTitle.Size = new System.Drawing.Size(60, 15);
            this.lblBrickTitle.TabIndex = 47;
            this.lblBrickTitle.Text = "Brick Title";
            // 
            // lblBrickDesc2
            // 
            this.lblBrickDesc2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBrickDesc2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblBrickDesc2.Location = new System.Drawing.Point(22, 64);
            this.lblBrickDesc2.Name = "lblBrickDesc2";
            this.lblBrickDesc2.Size = new System.Drawing.Size(310, 15);
            this.lblBrickDesc2.TabIndex = 46;
            this.lblBrickDesc2.Text = "Brick Desc2";
            this.lblBrickDesc2.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // lblBrickDesc1
            // 
            this.lblBrickDesc1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBrickDesc1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblBrickDesc1.Location = new System.Drawing.Point(22, 43);
            this.lblBrickDesc1.Name = "lblBrickDesc1";
            this.lblBrickDesc1.Size = new System.Drawing.Size(310, 15);
            this.lblBrickDesc1.TabIndex = 45;
            this.lblBrickDesc1.Text = "Brick Desc1";
            this.lblBrickDesc1.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // btnExchBrickRestore_AdvBkpfrm
            // 
            this.btnExchBrickRestore_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExchBrickRestore_AdvBkpfrm.AutoSize = true;
            this.btnExchBrickRestore_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnExchBrickRestore_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnExchBrickRestore_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnExchBrickRestore_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnExchBrickRestore_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnExchBrickRestore_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchBrickRestore_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchBrickRestore_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnExchBrickRestore_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExchBrickRestore_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExchBrickRestore_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExchBrickRestore_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnExchBrickRestore_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnExchBrickRestore_AdvBkpfrm.Location = new System.Drawing.Point(205, 9);
            this.btnExchBrickRestore_AdvBkpfrm.MinimumSize = new System.Drawing.Size(85, 30);
            this.btnExchBrickRestore_AdvBkpfrm.Name = "btnExchBrickRestore_AdvBkpfrm";
            this.btnExchBrickRestore_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnExchBrickRestore_AdvBkpfrm.TabIndex = 44;
            this.btnExchBrickRestore_AdvBkpfrm.Text = "&Restore";
            this.btnExchBrickRestore_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnExchBrickRestore_AdvBkpfrm.Visible = false;
            this.btnExchBrickRestore_AdvBkpfrm.Click += new System.EventHandler(this.btnExchBrickBackupRestore_Click);
            // 
            // btnExchBrickBackup_AdvBkpfrm
            // 
            this.btnExchBrickBackup_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExchBrickBackup_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnExchBrickBackup_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnExchBrickBackup_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnExchBrickBackup_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnExchBrickBackup_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnExchBrickBackup_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchBrickBackup_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchBrickBackup_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnExchBrickBackup_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExchBrickBackup_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExchBrickBackup_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExchBrickBackup_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnExchBrickBackup_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnExchBrickBackup_AdvBkpfrm.Location = new System.Drawing.Point(115, 9);
            this.btnExchBrickBackup_AdvBkpfrm.Name = "btnExchBrickBackup_AdvBkpfrm";
            this.btnExchBrickBackup_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnExchBrickBackup_AdvBkpfrm.TabIndex = 43;
            this.btnExchBrickBackup_AdvBkpfrm.Text = "&Backup";
            this.btnExchBrickBackup_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnExchBrickBackup_AdvBkpfrm.Visible = false;
            this.btnExchBrickBackup_AdvBkpfrm.Click += new System.EventHandler(this.btnExchBrickBackupRestore_Click);
            // 
            // pnlExchServer
            // 
            this.pnlExchServer.AutoScroll = true;
            this.pnlExchServer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.pnlExchServer.Controls.Add(this.lblExchTitle);
            this.pnlExchServer.Controls.Add(this.lblExchDesc2);
            this.pnlExchServer.Controls.Add(this.lblExchDesc1);
            this.pnlExchServer.Controls.Add(this.btnExchRestore_AdvBkpfrm);
            this.pnlExchServer.Controls.Add(this.btnExchBackup_AdvBkpfrm);
            this.pnlExchServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlExchServer.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlExchServer.Location = new System.Drawing.Point(391, 12);
            this.pnlExchServer.Name = "pnlExchServer";
            this.pnlExchServer.Size = new System.Drawing.Size(352, 105);
            this.pnlExchServer.TabIndex = 17;
            this.pnlExchServer.Scroll += new System.Windows.Forms.ScrollEventHandler(this.AllPanels_Scroll);
            this.pnlExchServer.Click += new System.EventHandler(this.pnlAdvBackupMouseHover);
            this.pnlExchServer.Paint += new System.Windows.Forms.PaintEventHandler(this.AllPanels_Paint);
            this.pnlExchServer.MouseHover += new System.EventHandler(this.pnlAdvBackupMouseHover);
            // 
            // lblExchTitle
            // 
            this.lblExchTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExchTitle.AutoSize = true;
            this.lblExchTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(115)))), ((int)(((byte)(186)))));
            this.lblExchTitle.Location = new System.Drawing.Point(12, 10);
            this.lblExchTitle.Name = "lblExchTitle";
            this.lblExchTitle.Size = new System.Drawing.Size(59, 15);
            this.lblExchTitle.TabIndex = 49;
            this.lblExchTitle.Text = "Exch Title";
            // 
            // lblExchDesc2
            // 
            this.lblExchDesc2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExchDesc2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblExchDesc2.Location = new System.Drawing.Point(22, 64);
            this.lblExchDesc2.Name = "lblExchDesc2";
            this.lblExchDesc2.Size = new System.Drawing.Size(310, 15);
            this.lblExchDesc2.TabIndex = 48;
            this.lblExchDesc2.Text = "Exch Desc2";
            this.lblExchDesc2.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // lblExchDesc1
            // 
            this.lblExchDesc1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExchDesc1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblExchDesc1.Location = new System.Drawing.Point(22, 43);
            this.lblExchDesc1.Name = "lblExchDesc1";
            this.lblExchDesc1.Size = new System.Drawing.Size(310, 15);
            this.lblExchDesc1.TabIndex = 47;
            this.lblExchDesc1.Text = "Exch Desc1";
            this.lblExchDesc1.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // btnExchRestore_AdvBkpfrm
            // 
            this.btnExchRestore_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExchRestore_AdvBkpfrm.AutoSize = true;
            this.btnExchRestore_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnExchRestore_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnExchRestore_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnExchRestore_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnExchRestore_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnExchRestore_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchRestore_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchRestore_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnExchRestore_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExchRestore_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExchRestore_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExchRestore_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnExchRestore_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnExchRestore_AdvBkpfrm.Location = new System.Drawing.Point(205, 9);
            this.btnExchRestore_AdvBkpfrm.MinimumSize = new System.Drawing.Size(85, 30);
            this.btnExchRestore_AdvBkpfrm.Name = "btnExchRestore_AdvBkpfrm";
            this.btnExchRestore_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnExchRestore_AdvBkpfrm.TabIndex = 44;
            this.btnExchRestore_AdvBkpfrm.Text = "&Restore";
            this.btnExchRestore_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnExchRestore_AdvBkpfrm.Visible = false;
            this.btnExchRestore_AdvBkpfrm.Click += new System.EventHandler(this.btnExchBackup_Click);
            // 
            // btnExchBackup_AdvBkpfrm
            // 
            this.btnExchBackup_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExchBackup_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnExchBackup_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnExchBackup_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnExchBackup_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnExchBackup_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnExchBackup_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchBackup_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchBackup_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnExchBackup_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExchBackup_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExchBackup_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExchBackup_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnExchBackup_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnExchBackup_AdvBkpfrm.Location = new System.Drawing.Point(115, 9);
            this.btnExchBackup_AdvBkpfrm.Name = "btnExchBackup_AdvBkpfrm";
            this.btnExchBackup_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnExchBackup_AdvBkpfrm.TabIndex = 43;
            this.btnExchBackup_AdvBkpfrm.Text = "&Backup";
            this.btnExchBackup_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnExchBackup_AdvBkpfrm.Visible = false;
            this.btnExchBackup_AdvBkpfrm.Click += new System.EventHandler(this.btnExchBackup_Click);
            // 
            // pnlSharePtServer
            // 
            this.pnlSharePtServer.AutoScroll = true;
            this.pnlSharePtServer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.pnlSharePtServer.Controls.Add(this.lblSharePtTitle);
            this.pnlSharePtServer.Controls.Add(this.lblSharePtDesc2);
            this.pnlSharePtServer.Controls.Add(this.lblSharePtDesc1);
            this.pnlSharePtServer.Controls.Add(this.btnSharePtRestore_AdvBkpfrm);
            this.pnlSharePtServer.Controls.Add(this.btnSharePtBackup_AdvBkpfrm);
            this.pnlSharePtServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSharePtServer.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlSharePtServer.Location = new System.Drawing.Point(391, 132);
            this.pnlSharePtServer.Name = "pnlSharePtServer";
            this.pnlSharePtServer.Size = new System.Drawing.Size(352, 105);
            this.pnlSharePtServer.TabIndex = 17;
            this.pnlSharePtServer.Scroll += new System.Windows.Forms.ScrollEventHandler(this.AllPanels_Scroll);
            this.pnlSharePtServer.Click += new System.EventHandler(this.pnlAdvBackupMouseHover);
            this.pnlSharePtServer.Paint += new System.Windows.Forms.PaintEventHandler(this.AllPanels_Paint);
            this.pnlSharePtServer.MouseHover += new System.EventHandler(this.pnlAdvBackupMouseHover);
            // 
            // lblSharePtTitle
            // 
            this.lblSharePtTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSharePtTitle.AutoSize = true;
            this.lblSharePtTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(115)))), ((int)(((byte)(186)))));
            this.lblSharePtTitle.Location = new System.Drawing.Point(12, 10);
            this.lblSharePtTitle.Name = "lblSharePtTitle";
            this.lblSharePtTitle.Size = new System.Drawing.Size(94, 15);
            this.lblSharePtTitle.TabIndex = 49;
            this.lblSharePtTitle.Text = "SharePoint Title";
            // 
            // lblSharePtDesc2
            // 
            this.lblSharePtDesc2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSharePtDesc2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblSharePtDesc2.Location = new System.Drawing.Point(22, 64);
            this.lblSharePtDesc2.Name = "lblSharePtDesc2";
            this.lblSharePtDesc2.Size = new System.Drawing.Size(310, 15);
            this.lblSharePtDesc2.TabIndex = 48;
            this.lblSharePtDesc2.Text = "SharePoint Desc2";
            this.lblSharePtDesc2.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // lblSharePtDesc1
            // 
            this.lblSharePtDesc1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSharePtDesc1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(81)))), ((int)(((byte)(102)))));
            this.lblSharePtDesc1.Location = new System.Drawing.Point(22, 43);
            this.lblSharePtDesc1.Name = "lblSharePtDesc1";
            this.lblSharePtDesc1.Size = new System.Drawing.Size(310, 15);
            this.lblSharePtDesc1.TabIndex = 47;
            this.lblSharePtDesc1.Text = "SharePoint Desc1";
            this.lblSharePtDesc1.MouseHover += new System.EventHandler(this.lblDesc_MouseHover);
            // 
            // btnSharePtRestore_AdvBkpfrm
            // 
            this.btnSharePtRestore_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSharePtRestore_AdvBkpfrm.AutoSize = true;
            this.btnSharePtRestore_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSharePtRestore_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnSharePtRestore_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSharePtRestore_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnSharePtRestore_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnSharePtRestore_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSharePtRestore_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSharePtRestore_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnSharePtRestore_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSharePtRestore_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSharePtRestore_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSharePtRestore_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSharePtRestore_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSharePtRestore_AdvBkpfrm.Location = new System.Drawing.Point(205, 9);
            this.btnSharePtRestore_AdvBkpfrm.MinimumSize = new System.Drawing.Size(85, 30);
            this.btnSharePtRestore_AdvBkpfrm.Name = "btnSharePtRestore_AdvBkpfrm";
            this.btnSharePtRestore_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnSharePtRestore_AdvBkpfrm.TabIndex = 44;
            this.btnSharePtRestore_AdvBkpfrm.Text = "&Restore";
            this.btnSharePtRestore_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnSharePtRestore_AdvBkpfrm.Visible = false;
            this.btnSharePtRestore_AdvBkpfrm.Click += new System.EventHandler(this.btnSharePtBackupRestore_Click);
            // 
            // btnSharePtBackup_AdvBkpfrm
            // 
            this.btnSharePtBackup_AdvBkpfrm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSharePtBackup_AdvBkpfrm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSharePtBackup_AdvBkpfrm.BackColor = System.Drawing.Color.Transparent;
            this.btnSharePtBackup_AdvBkpfrm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSharePtBackup_AdvBkpfrm.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnSharePtBackup_AdvBkpfrm.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnSharePtBackup_AdvBkpfrm.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSharePtBackup_AdvBkpfrm.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSharePtBackup_AdvBkpfrm.FlatAppearance.BorderSize = 0;
            this.btnSharePtBackup_AdvBkpfrm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSharePtBackup_AdvBkpfrm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSharePtBackup_AdvBkpfrm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSharePtBackup_AdvBkpfrm.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSharePtBackup_AdvBkpfrm.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSharePtBackup_AdvBkpfrm.Location = new System.Drawing.Point(115, 9);
            this.btnSharePtBackup_AdvBkpfrm.Name = "btnSharePtBackup_AdvBkpfrm";
            this.btnSharePtBackup_AdvBkpfrm.Size = new System.Drawing.Size(85, 30);
            this.btnSharePtBackup_AdvBkpfrm.TabIndex = 43;
            this.btnSharePtBackup_AdvBkpfrm.Text = "&Backup";
            this.btnSharePtBackup_AdvBkpfrm.UseVisualStyleBackColor = false;
            this.btnSharePtBackup_AdvBkpfrm.Visible = false;
            this.btnSharePtBackup_AdvBkpfrm.Click += new System.EventHandler(this.btnSharePtBackupRestore_Click);
            // 
            // sqlServerControl
            // 
            this.sqlServerControl.ApplicationDetails = null;
            this.sqlServerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sqlServerControl.IsRestoreInProgress = false;
            this.sqlServerControl.Location = new System.Drawing.Point(0, 0);
            this.sqlServerControl.Name = "sqlServerControl";
            this.sqlServerControl.Size = new System.Drawing.Size(763, 497);
            this.sqlServerControl.TabIndex = 2;
            // 
            // oracleServerControl1
            // 
            this.oracleServerControl1.ApplicationDetails = null;
            this.oracleServerControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.oracleServerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.oracleServerControl1.IsRestoreInProgress = false;
            this.oracleServerControl1.Location = new System.Drawing.Point(0, 0);
            this.oracleServerControl1.Name = "oracleServerControl1";
            this.oracleServerControl1.Size = new System.Drawing.Size(763, 497);
            this.oracleServerControl1.TabIndex = 18;
            // 
            // exchangeServerControl
            // 
            this.exchangeServerControl.ApplicationDetails = null;
            this.exchangeServerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exchangeServerControl.IsRestoreInProgress = false;
            this.exchangeServerControl.Location = new System.Drawing.Point(0, 0);
            this.exchangeServerControl.Name = "exchangeServerControl";
            this.exchangeServerControl.Size = new System.Drawing.Size(763, 497);
            this.exchangeServerControl.TabIndex = 2;
            // 
            // exchBrickControl1
            // 
            this.exchBrickControl1.ApplicationDetails = null;
            this.exchBrickControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exchBrickControl1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.exchBrickControl1.IsRestoreInProgress = false;
            this.exchBrickControl1.Location = new System.Drawing.Point(0, 0);
            this.exchBrickControl1.Margin = new System.Windows.Forms.Padding(4);
            this.exchBrickControl1.Name = "exchBrickControl1";
            this.exchBrickControl1.Size = new System.Drawing.Size(763, 497);
            this.exchBrickControl1.TabIndex = 19;
            // 
            // sharePointControl1
            // 
            this.sharePointControl1.ApplicationDetails = null;
            this.sharePointControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sharePointControl1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.sharePointControl1.IsRestoreInProgress = false;
            this.sharePointControl1.Location = new System.Drawing.Point(0, 0);
            this.sharePointControl1.Name = "sharePointControl1";
            this.sharePointControl1.Size = new System.Drawing.Size(763, 497);
            this.sharePointControl1.TabIndex = 20;
            // 
            // systemStateControl1
            // 
            this.systemStateControl1.ApplicationDetails = null;
            this.systemStateControl1.AutoSize = true;
            this.systemStateControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.systemStateControl1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.systemStateControl1.IsRestoreInProgress = false;
            this.systemStateControl1.Location = new System.Drawing.Point(0, 0);
            this.systemStateControl1.Name = "systemStateControl1";
            this.systemStateControl1.Size = new System.Drawing.Size(763, 497);
            this.systemStateControl1.TabIndex = 19;
            // 
            // hyperVControl1
            // 
            this.hyperVControl1.ApplicationDetails = null;
            this.hyperVControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hyperVControl1.IsRestoreInProgress = false;
            this.hyperVControl1.Location = new System.Drawing.Point(0, 0);
            this.hyperVControl1.Name = "hyperVControl1";
            this.hyperVControl1.Size = new System.Drawing.Size(763, 497);
            this.hyperVControl1.TabIndex = 20;
            // 
            // AdvancedBackup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlHomeScreen);
            this.Controls.Add(this.sqlServerControl);
            this.Controls.Add(this.oracleServerControl1);
            this.Controls.Add(this.exchangeServerControl);
            this.Controls.Add(this.exchBrickControl1);
            this.Controls.Add(this.sharePointControl1);
            this.Controls.Add(this.systemStateControl1);
            this.Controls.Add(this.hyperVControl1);
            this.Name = "AdvancedBackup";
            this.Size = new System.Drawing.Size(763, 497);
            this.Load += new System.EventHandler(this.AdvancedBackup_Load);
            this.pnlHomeScreen.ResumeLayout(false);
            this.tbl_AdvBkpPnls.ResumeLayout(false);
            this.pnlHyperV.ResumeLayout(false);
            this.pnlHyperV.PerformLayout();
            this.pnlSysState.ResumeLayout(false);
            this.pnlSysState.PerformLayout();
            this.pnlOracleServer.ResumeLayout(false);
            this.pnlOracleServer.PerformLayout();
            this.pnlSQLServer.ResumeLayout(false);
            this.pnlSQLServer.PerformLayout();
            this.pnlExchBrick.ResumeLayout(false);
            this.pnlExchBrick.PerformLayout();
            this.pnlExchServer.ResumeLayout(false);
            this.pnlExchServer.PerformLayout();
            this.pnlSharePtServer.ResumeLayout(false);
            this.pnlSharePtServer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion

        #region Labels/Panel/Buttons for Series Of BackUp

        /// <summary>
        /// Fills the whole control and holds the tile table; it is shown, hidden and raised to the
        /// front when switching between the grid and a product control.
        /// </summary>
        private UserControls.BufferedPanel pnlHomeScreen;
        /// <summary>
        /// Five columns by nine rows, with 2 percent spacer columns and rows around the tiles. The
        /// tiles sit in columns 1 and 3 and rows 1, 3, 5 and 7, leaving the cell at column 3, row 7
        /// empty.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tbl_AdvBkpPnls;
        private UserControls.BufferedPanel pnlExchBrick;
        /// <summary>
        /// Its size is the reference from which AlignBkpRstButtons positions the buttons of every
        /// tile.
        /// </summary>
        private UserControls.BufferedPanel pnlSQLServer;
        #endregion

        #region One Time Backup Server Code
        /// <summary>
        /// To Initialize(Instanciate) SQL Server Backup Control
        /// </summary>
        private SQLServerControl sqlServerControl;
        /// <summary>
        /// Each product control is docked to fill the whole control and is brought forward by its
        /// click handler. ResetControls resets all of them, and CheckIsRestoreInProgress polls all
        /// of them.
        /// </summary>
        private Exchange.ExchangeServerControl exchangeServerControl;
        private OracleServerControl oracleServerControl1;
        private Exchange.ExchBrickControl exchBrickControl1;
        private SharePoint.SharePointControl sharePointControl1;
        private SystemState.SystemStateControl systemStateControl1;
        private HyperV.HyperVControl hyperVControl1;

        private UserControls.BufferedPanel pnlOracleServer;
        private UserControls.BufferedPanel pnlSysState;
        private UserControls.BufferedPanel pnlHyperV;
        private UserControls.BufferedPanel pnlSharePtServer;
        private UserControls.BufferedPanel pnlExchServer;
        /// <summary>
        /// Backup and Restore buttons start hidden and appear only while their tile is in hover
        /// mode. Each pair shares one click handler, which tells the two apart by comparing the
        /// sender with the Backup button.
        /// </summary>
        private UserControls.CustomButton btnSharePtRestore_AdvBkpfrm;
        private UserControls.CustomButton btnSharePtBackup_AdvBkpfrm;
        private UserControls.CustomButton btnExchRestore_AdvBkpfrm;
        private UserControls.CustomButton btnExchBackup_AdvBkpfrm;
        private UserControls.CustomButton btnExchBrickRestore_AdvBkpfrm;
        private UserControls.CustomButton btnExchBrickBackup_AdvBkpfrm;
        private UserControls.CustomButton btnSQLRestore_AdvBkpfrm;
        private UserControls.CustomButton btnSQLBackup_AdvBkpfrm;
        private UserControls.CustomButton btnOraclekRestore_AdvBkpfrm;
        private UserControls.CustomButton btnOraclekBackup_AdvBkpfrm;
        private UserControls.CustomButton btnSysStateRestore_AdvBkpfrm;
        private UserControls.CustomButton btnSysStateBackup_AdvBkpfrm;
        private UserControls.CustomButton btnHyperVRestore_AdvBkpfrm;
        private UserControls.CustomButton btnHyperVBackup_AdvBkpfrm;

        /// <summary>
        /// Description labels are hidden while their tile is in hover mode; AlignLabels sets their
        /// heights and the second label's position.
        /// </summary>
        private Label lblSQLDesc2;
        private Label lblSQLDesc1;
        private Label lblBrickDesc2;
        private Label lblBrickDesc1;
        private Label lblHyperVDesc2;
        private Label lblHyperVDesc1;
        private Label lblSysState;
        private Label lblOracleDesc2;
        private Label lblOracleDesc1;
        private Label lblExchDesc2;
        private Label lblExchDesc1;
        private Label lblSharePtDesc2;
        private Label lblSharePtDesc1;
        /// <summary>
        /// Title labels get the 20-pixel Arial font and their localized text in
        /// AdvancedBackup_Load.
        /// </summary>
        private Label lblSQLTitle;
        private Label lblHyperVTitle;
        private Label lblOracleTitle;
        private Label lblBrickTitle;
        private Label lblSyaStateTitle;
        private Label lblExchTitle;
        private Label lblSharePtTitle;
        #endregion
        #endregion
    }
}
