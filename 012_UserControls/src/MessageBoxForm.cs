/*
 * Shows a borderless, topmost modal dialog with a caption, a message and a row of buttons, and
 * returns the DialogResult of the button pressed. The static Show overloads build a fresh form,
 * size the message label with CalcLabelHeight, add buttons through the static AddButton for a
 * MessageBoxFormButtons value, then place the button panel under the label and fit the form height
 * before ShowDialog. SetMessage instead parses a button string and uses the instance AddButton,
 * which attaches one fixed click handler per button kind. The form paints its own frame and band,
 * and a mouse press on the form starts a window drag. A link inside the message text can call a
 * handler given through the private constructor.
 */
#region "Namespaces"

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using UserControls.Utility;

using IDComponent.AppResource;
using IDComponent.Utility;

#endregion

namespace UserControls
{
    public partial class MessageBoxForm : Form
    {
        #region constructors

        /// <summary>
        /// Windows message and hit-test codes used by the mouse-down handler: sending the
        /// non-client left-button-down message with the caption hit-test value makes the system
        /// start a window drag as if the title bar had been pressed.
        /// </summary>
        const int WM_NCLBUTTONDOWN = 0xA1;
        const int HT_CAPTION = 0x2;
        /// <summary>
        /// Created with every form, but it is only sized, captioned and added to Controls when
        /// SetMessage finds "checkbox" in its button string; IsChecked reads and writes it either
        /// way.
        /// </summary>
        private CheckBox newCheckBox = new CheckBox();

        /// <summary>
        /// Native user32 calls used together in MessageBoxForm_MouseDown; ReleaseCapture runs first
        /// to free the mouse capture the form took on the press, so the system can take over the
        /// drag.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private extern static int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImportAttribute("user32.dll")]
        private static extern bool ReleaseCapture();
        
        // to store default buttons which should receive focus
        private static List<string> defaultButtons;
        /// <summary>
        /// Built once per process from localized captions, so entries compare equal to the button
        /// text the Show overload passes; both AddButton helpers select a button whose text exactly
        /// equals an entry.
        /// </summary>
        static MessageBoxForm()
        {
            defaultButtons = new List<string>();
            defaultButtons.Add(LocalizationUtility.GetLocalizedMessage("YES"));
            defaultButtons.Add(LocalizationUtility.GetLocalizedMessage("UPGRADE"));
            defaultButtons.Add(LocalizationUtility.GetLocalizedMessage("TT_CLOSE"));
            defaultButtons.Add(LocalizationUtility.GetLocalizedMessage("CANCEL"));
            defaultButtons.Add(LocalizationUtility.GetLocalizedMessage("OK"));
        }

        public MessageBoxForm()
        {
            InitializeComponent();

            // Replaces the designer's fixed background with the shared application color, after
            // InitializeComponent has run.
            this.BackColor = AppColors.APP_BACKGRND;
        }

        /// <summary>
        /// Used only by the link overload of Show; chaining to the public constructor builds the
        /// controls before the handler is stored for lblMessageText_LinkClicked.
        /// </summary>
        private MessageBoxForm(MessageBoxLinkClickedHandler handler)
            : this()
        {
            linkClickHandler = handler;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only meaningful after SetMessage has put the check box on the form; the caller can read
        /// it once ShowDialog returns.
        /// </summary>
        public bool IsChecked
        {
            set
            {
                newCheckBox.Checked = value;
            }
            get
            {
                return (newCheckBox.Checked);
            }
        }
        
        #endregion

        #region "Draw Methods"

        /// <summary>
        /// These overloads fill in an empty caption and/or the OK button set and forward to the
        /// three-argument Show, which does all the layout.
        /// </summary>
        public static DialogResult Show(string text)
        {
            return MessageBoxForm.Show(text, string.Empty, MessageBoxFormButtons.OK);
        }

        public static DialogResult Show(string text, string caption)
        {
            return MessageBoxForm.Show(text, caption, MessageBoxFormButtons.OK);
        }

        public static DialogResult Show(string text, MessageBoxFormButtons buttons)
        {
            return MessageBoxForm.Show(text, string.Empty, buttons);
        }

        /// <summary>
        /// The steps run in a fixed order: text first so the label can be measured, label height
        /// before buttons, buttons before the panel is placed, and the panel before the form height
        /// is fitted to it.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxFormButtons buttons)
        {
            MessageBoxForm frmMessageBox;

            // Create a new instance of the MessageBoxForm form.
            frmMessageBox = new MessageBoxForm();

            // Assign the text and caption.
            frmMessageBox.lblMessageText.Text = text;
            // This caption shows only until Load fires inside ShowDialog, where
            // MessageBoxForm_Load writes Util.ProductName into the same label unless that read
            // throws.
            frmMessageBox.lblBriveDorWin.Text = caption;

            // Set label height before adding buttons
            frmMessageBox.lblMessageText.Height = MessageBoxForm.CalcLabelHeight(frmMessageBox.lblMessageText);
            // Tall text is reflowed into a wider label: a message over 250 pixels high at the
            // designer width of 334 is re-measured at 450, and the form, close icon and button
            // panel are widened to match.
            if (frmMessageBox.lblMessageText.Height > 250)
            {
                frmMessageBox.lblMessageText.Width = 450;
                frmMessageBox.lblMessageText.Height = MessageBoxForm.CalcLabelHeight(frmMessageBox.lblMessageText);
                frmMessageBox.Width = 475;
                // Right is read after Width has changed, so the close icon stays 25 pixels left of
                // the new right edge.
                frmMessageBox.pic_Close.Left = frmMessageBox.Right - 25;
                frmMessageBox.pnl_Buttons.Width = 435;
            }

            // pnl_Buttons flows right to left, so the first button added lands rightmost: for
            // YesNoCancel, Cancel is added first and ends up on the right, then No, then Yes on
            // the left.
            int nButtonCount = 0;

            // Decide the appearance based at the buttons attribute.
            if (buttons == MessageBoxFormButtons.OKCancel || buttons == MessageBoxFormButtons.RetryCancel
                || buttons == MessageBoxFormButtons.YesNoCancel || buttons == MessageBoxFormButtons.RunStopExitCancel)
            {
                ++nButtonCount;
                // Cancel is added ahead of every other button for the four sets that include it,
                // keeping it at the far right.
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("CANCEL"), DialogResult.Cancel, nButtonCount);
            }

            if (buttons == MessageBoxFormButtons.YesNo || buttons == MessageBoxFormButtons.YesNoCancel)
            {
                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("NO"), DialogResult.No, nButtonCount);

                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("YES"), DialogResult.Yes, nButtonCount);
            }

            if (buttons == MessageBoxFormButtons.LocateLogOpenClose)
            {
                ++nButtonCount;
                // Both log-style sets map Close to No and View log to Yes, and this set also maps
                // Locate to OK, so callers tell the three actions apart by those results.
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("TT_CLOSE"), DialogResult.No, nButtonCount);

                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("VIEWLOG"), DialogResult.Yes, nButtonCount);

                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("LOCATE"), DialogResult.OK, nButtonCount);

                // The summary heading shows above the message: its designer top is 54, and with an
                // auto-sized height of 15 the message label moves down to 54 + 15 + 10 = 79.
                frmMessageBox.lblBkpSummary.Text = LocalizationUtility.GetLocalizedMessage("REST_OPSUMMARY");

                frmMessageBox.lblBkpSummary.Show();
                frmMessageBox.lblMessageText.Location = new Point(frmMessageBox.lblMessageText.Location.X, frmMessageBox.lblBkpSummary.Location.Y + frmMessageBox.lblBkpSummary.Height + 10);
            }

            if (buttons == MessageBoxFormButtons.LogOpenClose)
            {
                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("TT_CLOSE"), DialogResult.No, nButtonCount);

                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("VIEWLOG"), DialogResult.Yes, nButtonCount);

                // Same layout as the locate set above, but the heading takes the BKP_OPSUMMARY
                // text.
                frmMessageBox.lblBkpSummary.Text = LocalizationUtility.GetLocalizedMessage("BKP_OPSUMMARY");
                frmMessageBox.lblBkpSummary.Show();
                frmMessageBox.lblMessageText.Location = new Point(frmMessageBox.lblMessageText.Location.X, frmMessageBox.lblBkpSummary.Location.Y + frmMessageBox.lblBkpSummary.Height + 10);
            }

            // OK is added after Cancel, so in OKCancel it sits to the left of Cancel.
            if (buttons == MessageBoxFormButtons.OK || buttons == MessageBoxFormButtons.OKCancel)
            {
                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("OK"), DialogResult.OK, nButtonCount);
            }

            if (buttons == MessageBoxFormButtons.UpgradeContinue)
            {
                ++nButtonCount;
                // Continue maps to No and Upgrade to Yes; UpgradeClose below uses the same results
                // with Close in place of Continue.
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("CONTINUE"), DialogResult.No, nButtonCount);

                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("UPGRADE"), DialogResult.Yes, nButtonCount);
            }

            if (buttons == MessageBoxFormButtons.UpgradeClose)
            {
                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("TT_CLOSE"), DialogResult.No, nButtonCount);

                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("UPGRADE"), DialogResult.Yes, nButtonCount);
            }

            // Same two buttons and results as LogOpenClose, but the heading takes the
            // REST_OPSUMMARY text.
            if (buttons == MessageBoxFormButtons.LogOpenCloseRTO)
            {
                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("TT_CLOSE"), DialogResult.No, nButtonCount);

                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("VIEWLOG"), DialogResult.Yes, nButtonCount);

                frmMessageBox.lblBkpSummary.Text = LocalizationUtility.GetLocalizedMessage("REST_OPSUMMARY");

                frmMessageBox.lblBkpSummary.Show();
                frmMessageBox.lblMessageText.Location = new Point(frmMessageBox.lblMessageText.Location.X, frmMessageBox.lblBkpSummary.Location.Y + frmMessageBox.lblBkpSummary.Height + 10);
            }

            if (buttons == MessageBoxFormButtons.RunStopExitCancel)
            {
                ++nButtonCount;
                // Cancel was already added above for this set, so the row reads, right to left,
                // Cancel, stop-and-exit (No), run (Yes).
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("MSG_STOPANDEXIT"), DialogResult.No, nButtonCount);
                ++nButtonCount;
                AddButton(frmMessageBox, LocalizationUtility.GetLocalizedMessage("MSG_RUN"), DialogResult.Yes, nButtonCount);
            }

            // Final layout: with the label at its designer top of 67 and height 44, its bottom is
            // 111, the panel top becomes 126, and a 39-pixel panel gives a form height of 165 + 10
            // = 175.
            frmMessageBox.pnl_Buttons.Top = frmMessageBox.lblMessageText.Bottom + 15;
            frmMessageBox.Height = frmMessageBox.pnl_Buttons.Bottom + 10;
            // ShowDialog blocks until a button handler sets DialogResult and closes the form, and
            // that result is returned as is.
            return frmMessageBox.ShowDialog();
        }

        /// <summary>
        /// Builds a dialog whose message holds a clickable link region wired to the given handler.
        /// With bLinkContinuous the link must already appear inside text; otherwise it is appended
        /// on its own line.
        /// </summary>
        public static DialogResult Show(string text, string link, bool bLinkContinuous, MessageBoxLinkClickedHandler handler)
        {
            MessageBoxForm frmMessageBox = new MessageBoxForm(handler);

            if (bLinkContinuous)
                frmMessageBox.lblMessageText.Text = string.Format("{0}", text);
            else
                frmMessageBox.lblMessageText.Text = string.Format("{0}\n{1}", text, link);

            // The link region starts at the first occurrence of link in the final text: text "Read
            // more" with link "here", not continuous, gives "Read more\nhere", start 10, length 4.
            frmMessageBox.lblMessageText.LinkArea = new LinkArea(frmMessageBox.lblMessageText.Text.IndexOf(link), link.Length);

            // SetMessage with "OK" re-measures the label, places the panel and adds a single OK
            // button through the instance AddButton.
            frmMessageBox.SetMessage(frmMessageBox.lblMessageText.Text, "OK");
            return frmMessageBox.ShowDialog();
        }

        #region Draw Methods

        /// <summary>
        /// Fills and outlines a rounded rectangle. The bounds shrink by the pen width rounded up so
        /// the stroke stays inside: a 1-pixel pen turns (-1, 40, W+1, 6) into (0, 41, W-1, 4). Arcs
        /// of CornerRadius diameter run clockwise from the top-left corner, and CloseAllFigures
        /// joins them with straight edges.
        /// </summary>
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
        {
            try
            {
                int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);

                DrawPen.StartCap = DrawPen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                GraphicsPath gfxPath = new GraphicsPath();

                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                gfxPath.CloseAllFigures();

                // The fill comes before the outline so the stroke is drawn over the fill's edge.
                gfx.FillPath(new SolidBrush(FillColor), gfxPath);
                gfx.DrawPath(DrawPen, gfxPath);
            }
            catch { }
        }

        /// <summary>
        /// Runs on every paint, because the form has no border style of its own and draws its own
        /// frame.
        /// </summary>
        private void MessageBoxForm_Paint(object sender, PaintEventArgs e)
        {
            Graphics gfx = e.Graphics;

            try
            {
                Pen pen = new Pen(AppColors.POPUP_BORDER);
                pen.Width = 1;
                // Width-1 and Height-1 keep the right and bottom edges of the 1-pixel frame inside
                // the form.
                gfx.DrawRectangle(pen, new Rectangle(0, 0, this.Width - 1, this.Height - 1));

                // A 6-pixel band at y 40 under the caption; starting at -1 and running to Width+1
                // lets it still span the full width after DrawRoundedRectangle shrinks it by the
                // pen width.
                Rectangle MainRect = new Rectangle(-1, 40, this.Width + 1, 6);
                Pen p1 = new Pen(Color.FromArgb(146, 192, 222));
                DrawRoundedRectangle(gfx, MainRect, 1, p1, Color.FromArgb(146, 192, 222));
            }
            catch { }
        }

        #endregion

        #endregion

        #region MouseClick Events & property

        /// <summary>
        /// Lets the borderless form be dragged by pressing anywhere on it that no child control
        /// covers.
        /// </summary>
        private void MessageBoxForm_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
            catch { }
        }

        #endregion

        #region Private & Protected Methods

        /// <summary>
        /// Measures the height the label needs to show its text wrapped at its current client
        /// width, with no height limit. The result is never below one font line, and the vertical
        /// padding is added: a one-line message measured at 12 pixels with a 14-pixel font and no
        /// padding gives 14. Any exception gives 0.
        /// </summary>
        private static int CalcLabelHeight(Label lbl)
        {
            Size AvailableSize;
            int intReturn;
            int intPreTransformHeight;
            try
            {
                AvailableSize = new Size(lbl.ClientSize.Width, Int32.MaxValue);
                // TextBoxControl and WordBreak make the measurement wrap at word boundaries, as a
                // multiline label does.
                AvailableSize = TextRenderer.MeasureText(lbl.Text, lbl.Font, AvailableSize, TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak);
                intPreTransformHeight = AvailableSize.Height;
                if (intPreTransformHeight < lbl.Font.Height)
                    intPreTransformHeight = lbl.Font.Height;
                intReturn = (intPreTransformHeight + lbl.Padding.Vertical);
            }
            catch (Exception)
            {
                intReturn = 0;
            }
            return intReturn;
        }

        /// <summary>
        /// Static helper used by Show: each button shares btnNewButton_Click, which copies the
        /// button's own DialogResult to the form, so the result depends only on dlgResult.
        /// </summary>
        private static void AddButton(MessageBoxForm msgBox, string strBtnCaption, DialogResult dlgResult, int nTotalBtns)
        {
            try
            {
                CustomButton btn = new CustomButton();
                btn.Text = strBtnCaption;
                btn.Font = new System.Drawing.Font("Arial", 13F, FontStyle.Bold, GraphicsUnit.Pixel);
                btn.DialogResult = dlgResult;
                btn.AutoSize = true;

                btn.Click += new EventHandler(msgBox.btnNewButton_Click);
                msgBox.pnl_Buttons.Controls.Add(btn);
                // Re-centred after each add because the auto-sized panel grows: a form width of
                // 369 and a panel width of 65 give Left = 184 - 32 = 152, with integer division.
                msgBox.pnl_Buttons.Left = (msgBox.Width / 2) - (msgBox.pnl_Buttons.Width / 2);
                
                // A button whose caption is in defaultButtons is selected; when several match,
                // each later match is selected after the earlier ones.
                if (defaultButtons.Contains(btn.Text))
                {
                    btn.Select();
                }
            }
            catch { }
        }


        /// <summary>
        /// Instance helper used by SetMessage: instead of one shared handler, strClickEvent picks
        /// the click handler, and each handler sets a fixed DialogResult. A name the switch does
        /// not list adds the button with no click handler from here.
        /// </summary>
        private void AddButton(string strBtnCaption, DialogResult dlgResult, int nTotalBtns, string strClickEvent)
        {
            try
            {
                CustomButton btn = new CustomButton();
                btn.Text = strBtnCaption;
                btn.Font = new System.Drawing.Font("Arial", 13F, FontStyle.Bold, GraphicsUnit.Pixel);
                btn.DialogResult = dlgResult;
                btn.AutoSize = true;



                switch (strClickEvent)
                {
                    case "CancelClick":
                        btn.Click += new EventHandler(btnCancel_Click);
                        break;
                    // Close and No both end with DialogResult.No, while View and Yes both end with
                    // DialogResult.Yes.
                    case "CloseClick":
                        btn.Click += new EventHandler(this.btnNo_Click);
                        break;
                    case "NoClick":
                        btn.Click += new EventHandler(this.btnNo_Click);
                        break;
                    case "ViewClick":
                    case "YesClick":
                        btn.Click += new EventHandler(btnYes_Click);
                        break;
                    case "OkClick":
                        btn.Click += new EventHandler(btnOk_Click);
                        break;

                    case "ContinueClick":
                        btn.Click += new EventHandler(btnContinue_Click);
                        break;
                    case "UpgradeClick":
                        btn.Click += new EventHandler(btnUpgrade_Click);
                        break;

                    case "AuthenticateClick":
                        btn.Click += new EventHandler(btnAuthenticate_Click);
                        break;
                }

                this.pnl_Buttons.Controls.Add(btn);

                // Captions passed as literal text, such as "Cancel" or "Close", are selected only
                // if they equal the localized strings in defaultButtons.
                if (defaultButtons.Contains(btn.Text))
                {
                    btn.Select();
                }

                this.pnl_Buttons.Left = (this.Width / 2) - (this.pnl_Buttons.Width / 2);
            }
            catch { }
        }

        /// <summary>
        /// Shared click handler for buttons from the static AddButton; a sender of any other type
        /// is ignored and the form stays open.
        /// </summary>
        private void btnNewButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (sender is CustomButton)
                {
                    CustomButton btn = sender as CustomButton;
                    this.DialogResult = btn.DialogResult;
                    Close();
                }
            }
            catch { }
        }

        #region Button Click Events & property

        /// <summary>
        /// Each handler below sets one fixed result and closes; Continue maps to No, while Upgrade
        /// and Authenticate map to Yes.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
            catch { }
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.No;
                Close();
            }
            catch { }
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Yes;
                Close();
            }
            catch { }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch { }
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.No;
                Close();
            }
            catch { }
        }

        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Yes;
                Close();
            }
            catch { }
        }

        private void btnAuthenticate_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Yes;
                Close();
            }
            catch { }
        }


        #endregion

        /// <summary>
        /// Read only by SetMessage, so it has to be set before that call; when true, linkLabel1
        /// shows under the message and the buttons move below it.
        /// </summary>
        public bool IsLinkVisible { get; set; }

        /// <summary>
        /// This method is obsolete. Use MessageBoxForm.Show instead.
        /// </summary>
        /// <param name="strMessage"></param>
        /// <param name="strButtons"></param>
        [Obsolete("This method is obsolete. Use MessageBoxForm.Show instead.", false)]
        public void SetMessage(string strMessage, string strButtons)
        {
            // The button string is matched by lower-case substring tests, so one string can ask
            // for several buttons: "LogOpenClose" matches both "close" and "logopen". The unsplit
            // string is kept in str for the check box caption.
            try
            {
                string str = strButtons;
                if (strButtons.Contains(":"))
                {
                    // Only the part before the first colon is matched, so "YesNo:Keep" is tested
                    // as "YesNo".
                    strButtons = strButtons.Substring(0, strButtons.IndexOf(":"));
                }
                lblMessageText.Text = strMessage;

                lblMessageText.Height = MessageBoxForm.CalcLabelHeight(lblMessageText);
                // Same reflow rule as Show: text taller than 250 pixels is re-measured at width
                // 450 and the form widened to 475.
                if (lblMessageText.Height > 250)
                {
                    lblMessageText.Width = 450;
                    lblMessageText.Height = MessageBoxForm.CalcLabelHeight(lblMessageText);
                    this.Width = 475;
                    pic_Close.Left = this.Right - 25;
                    pnl_Buttons.Width = 435;
                }

                // When shown, the link line sits 5 pixels under the message, and the buttons go 15
                // pixels below it.
                if (IsLinkVisible)
                {
                    linkLabel1.Visible = true;
                    linkLabel1.Location = new Point(lblMessageText.Left, lblMessageText.Bottom + 5);
                    pnl_Buttons.Top = linkLabel1.Bottom + 15;
                }
                else
                {
                    pnl_Buttons.Top = lblMessageText.Bottom + 15;
                }

                // The form height is fitted to the panel as placed here, before any button has
                // been added to it.
                this.Height = pnl_Buttons.Bottom + 10;

                // The tests run in a fixed order, and the panel flows right to left, so earlier
                // matches sit further right: "YesNoCancel" gives Cancel, No, Yes from right to
                // left.
                int nButtonCount = 0;
                #region Cancel Click button Property

                if ((strButtons.Trim().ToLower()).Contains("cancel"))
                {
                    ++nButtonCount;
                    this.AddButton("Cancel", DialogResult.Cancel, nButtonCount, "CancelClick");
                }

                #endregion

                #region No Close Click button Property

                if ((strButtons.Trim().ToLower()).Contains("no"))
                {
                    ++nButtonCount;
                    this.AddButton(LocalizationUtility.GetLocalizedMessage("NO"), DialogResult.No, nButtonCount, "NoClick");
                }

                if ((strButtons.Trim().ToLower()).Contains("close"))
                {
                    ++nButtonCount;
                    this.AddButton("Close", DialogResult.No, nButtonCount, "CloseClick");
                }

                #endregion

                #region Yes Click button Property

                if ((strButtons.Trim().ToLower()).Contains("yes"))
                {
                    ++nButtonCount;
                    this.AddButton(LocalizationUtility.GetLocalizedMessage("YES"), DialogResult.Yes, nButtonCount, "YesClick");
                }

                #endregion

                #region OK Click button Property

                if ((strButtons.Trim().ToLower()).Contains("ok"))
                {
                    ++nButtonCount;
                    this.AddButton(LocalizationUtility.GetLocalizedMessage("OK"), DialogResult.OK, nButtonCount, "OkClick");
                }

                #endregion

                #region Continue Click button Property

                if ((strButtons.Trim().ToLower()).Contains("continue"))
                {
                    ++nButtonCount;
                    this.AddButton("Continue", DialogResult.No, nButtonCount, "ContinueClick");
                }


                if ((strButtons.Trim().ToLower()).Contains("upgrade"))
                {
                    ++nButtonCount;
                    this.AddButton("Upgrade", DialogResult.Yes, nButtonCount, "UpgradeClick");
                }

                #endregion

                #region Authenticate Click button Property

                if ((strButtons.Trim().ToLower()).Contains("authenticate"))
                {
                    ++nButtonCount;
                    this.AddButton("Authenticate", DialogResult.Yes, nButtonCount, "AuthenticateClick");
                }

                #endregion

                #region View Click button Property

                if ((strButtons.Trim().ToLower()).Contains("view"))
                {
                    ++nButtonCount;
                    this.AddButton("View", DialogResult.Yes, nButtonCount, "ViewClick");
                }
                #endregion
                #region View Log Events & property

                if ((strButtons.Trim().ToLower()).Contains("logopen"))
                {
                    ++nButtonCount;
                    this.AddButton("View Log", DialogResult.Yes, nButtonCount, "ViewClick");
                    // The summary heading is placed 3 pixels below the message label's top.
                    lblBkpSummary.Location = new Point(lblMessageText.Location.X, lblMessageText.Location.Y + 3);
                    lblBkpSummary.Show();
                }

                if ((strButtons.Trim().ToLower()).Contains("locate"))
                {
                    ++nButtonCount;
                    this.AddButton("Locate", DialogResult.OK, nButtonCount, "LocateClick");
                    // Only the locate case replaces the heading text; the logopen case keeps
                    // whatever text lblBkpSummary already holds.
                    lblBkpSummary.Text = "Restore operation summary";
                    lblBkpSummary.Location = new Point(lblMessageText.Location.X, lblMessageText.Location.Y + 3);
                    lblBkpSummary.Show();
                }

                // The check box caption comes from the unsplit string: "OK,checkbox:Do not show
                // again" takes its buttons from "OK,checkbox" and gets the caption "Do not show
                // again"; with no colon the caption is "CheckBox1".
                if ((strButtons.Trim().ToLower()).Contains("checkbox"))
                {
                    string chktxt = "";
                    // Restores the string saved before the colon split, so the text after the
                    // colon can be read.
                    strButtons = str;
                    if ((strButtons.Trim().ToLower()).Contains("checkbox"))
                    {
                        if (strButtons.Contains(":"))
                        {
                            chktxt = strButtons.Substring(strButtons.IndexOf(':') + 1);
                        }
                        else
                        {
                            chktxt = "CheckBox1";
                        }
                    }
                    this.newCheckBox.AutoSize = true;
                    this.newCheckBox.BackColor = Color.Transparent;
                    this.newCheckBox.Font = new System.Drawing.Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
                    // The box sits one pixel under the button panel, and the form grows to the
                    // panel bottom plus 30 to fit it.
                    this.newCheckBox.Location = new System.Drawing.Point(lblMessageText.Left, pnl_Buttons.Bottom+1);
                    this.newCheckBox.Name = "checkBox1";
                    this.newCheckBox.Size = new System.Drawing.Size(85, 19);
                    this.newCheckBox.TabIndex = 3;
                    this.newCheckBox.Text = chktxt;
                    this.newCheckBox.UseVisualStyleBackColor = false;
                    this.Controls.Add(this.newCheckBox);
                    this.Height = pnl_Buttons.Bottom + 30;
                }
                #endregion
            }
            catch { }
        }

        #endregion

        /// <summary>
        /// The close icon is hidden in the designer; when shown, releasing the mouse on it closes
        /// the form without setting a result here.
        /// </summary>
        private void pic_Close_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch { }
        }

        /// <summary>
        /// Runs inside ShowDialog, after the Show overloads have set the caption, so the name from
        /// Util replaces that caption unless the read throws.
        /// </summary>
        private void MessageBoxForm_Load(object sender, EventArgs e)
        {
            try
            {
                lblBriveDorWin.Text = Util.ProductName;
            }
            catch { }
        }

        /// <summary>
        /// Passes linkLabel1's text, which MessageBoxWithLink sets, to Process.Start so the shell
        /// opens it, then closes; if the start throws, the dialog stays open.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(linkLabel1.Text);
                this.Close();

            }
            catch { }
        }

        /// <summary>
        /// Set only through the private constructor, so it is null for forms built any other way.
        /// </summary>
        MessageBoxLinkClickedHandler linkClickHandler;
        private void lblMessageText_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only a left click counts: the handler, if any, gets the event args, and the dialog
            // closes even when no handler was given.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (linkClickHandler != null)
                    linkClickHandler(e);

                Close();
            }
        }


    }
}
