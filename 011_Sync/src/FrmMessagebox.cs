/*
 * Builds and runs a borderless, custom-painted modal message box and returns the user's choice as
 * a DialogResult. The static Show fills a fresh form's labels, picks a button set and icon, and
 * runs ShowDialog on the calling thread. ShowMessageBoxInThread does the same setup but runs
 * ShowDialog on a BackgroundWorker while the caller pumps messages, and it hands the result back
 * through a field. In both paths, the click, close and Enter-key handlers end the dialog by
 * setting DialogResult. The mouse-down handlers let the user drag the window without a title bar,
 * and the paint and load handlers draw the border and button text and adjust fonts when the screen
 * DPI is above 96.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Sync.Classes;
using Sync.Properties;

namespace Sync
{
    /// <summary>
    /// The FrmMessagebox form.
    /// </summary>
    public partial class FrmMessagebox : Form
    {
        #region Constructors
        /// <summary>
        /// Win32 values for the non-client left-button-down message and the caption hit-test code;
        /// the drag handlers send them together so Windows moves the window as if its title bar had
        /// been pressed.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        /// <summary>
        /// The drag handlers call ReleaseCapture before SendMessage, so the control under the mouse
        /// gives up capture and the window manager can take over the drag.
        /// </summary>
        [DllImportAttribute("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd,
                      int Msg, int wParam, int lParam);

        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect,     // x-coordinate of upper-left corner
            int nTopRect,      // y-coordinate of upper-left corner
            int nRightRect,    // x-coordinate of lower-right corner
            int nBottomRect,   // y-coordinate of lower-right corner
            int nWidthEllipse, // width of ellipse
            int nHeightEllipse // height of ellipse
        );

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateRectRgn
            (
                int nLeftRect,     // x-coordinate of upper-left corner
                int nTopRect,      // y-coordinate of upper-left corner
                int nRightRect,    // x-coordinate of lower-right corner
                int nBottomRect    // y-coordinate of lower-right corner
            );

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject
        (
            IntPtr hObject     // handle to the graphics object
        );

        [DllImport("gdi32.dll")]
        private static extern int CombineRgn //combines 2 regions
        (
            IntPtr hrgnDest,                  //handle to destination region
            IntPtr hrgnSrc1,                  //handle to source region 1
            IntPtr hrgnSrc2,                  //handle to source region 2
            int fnCombineMode                 //method for combining
        );

        [DllImport("user32.dll")]
        static extern ushort SetWindowRgn(IntPtr hWnd, IntPtr hRgn, bool bRedraw);    //shape of a window
        /// <summary>
        /// Written by bgForThreadedMsgBox_DoWork on the worker thread and read by
        /// ShowMessageBoxInThread only after that worker stops being busy; it holds the result of
        /// the last threaded dialog run through this instance.
        /// </summary>
        private DialogResult dgResultFOrThreadedMsgBoxOnly;
        public FrmMessagebox()
        {
            InitializeComponent();
            // ResizeRedraw makes a resize repaint the whole form, so the border drawn in
            // FrmMessagebox_Paint is redrawn along the new edges.
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Appended after the designer controls, so it is last in Controls and therefore lowest
            // in the z-order.
            Controls.Add(new TransparentPanel());
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// This function shows a basic message box.
        /// </summary>
        /// <param name="text">The messagebox text.</param>
        /// <param name="caption">The messagebox caption text.</param>
        /// <param name="buttons">The messagebox buttons to show.</param>
        /// <param name="icon">The messagebox icon to show.</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult Show(string text, string caption,
                        MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Each call builds its own form, and the Controls["name"] lookups below rely on the
            // Name values set in the designer.
            var frm = new FrmMessagebox();
            ((Label)frm.Controls["labelMessagesText"]).Text = text;
            ((Label)frm.Controls["labelCaption"]).Text = caption;
            // Show uses the CustomButton set (btnYes, btnNo, btnOk) for OK and YesNo and hides
            // every picture-box button; any other value falls to the default branch, which shows
            // the picture-box OK and Cancel pair instead.
            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    {
                        ((PictureBox)frm.Controls["buttonOk"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonCancel"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonYes"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonNo"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonOkOnly"]).Visible = false;
                        // The designer never puts the CustomButtons into any container, so a
                        // button appears only after it is added to the flow panel here.
                        frm.flowLayoutPnlButtons.Controls.Add(frm.btnOk);
                        frm.btnOk.Text= LocalizationResourceManager.Instance.GetLocalizedString("BTN_OK");
                        frm.btnOk.Visible = true;
                        break;
                    }
                // Both buttons are hidden until their localized captions are set; the flow panel
                // then lays them out.
                case MessageBoxButtons.YesNo:
                    {
                        ((PictureBox)frm.Controls["buttonOk"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonCancel"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonOkOnly"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonYes"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonNo"]).Visible = false;
                        frm.btnYes.Text = LocalizationResourceManager.Instance.GetLocalizedString("BTN_YES");
                        frm.btnNo.Text = LocalizationResourceManager.Instance.GetLocalizedString("BTN_NO");
                        // The panel flows right to left, so the first button added sits rightmost:
                        // No ends up on the right and Yes on its left, separated by Yes's 20-pixel
                        // right margin.
                        frm.flowLayoutPnlButtons.Controls.Add(frm.btnNo);
                        frm.flowLayoutPnlButtons.Controls.Add(frm.btnYes);
                        frm.btnYes.Visible = true;
                        frm.btnNo.Visible = true;
                        // Centres the auto-sized panel horizontally. For example, if the panel
                        // grows to 203 px (87 + 3 + 3 for No, 87 + 3 + 20 for Yes) on the
                        // 378-px-wide form, Left = 189 - 101 = 88.
                        frm.flowLayoutPnlButtons.Left = frm.Width/2-frm.flowLayoutPnlButtons.Width / 2;
                        break;
                    }
                // Covers OKCancel and every other MessageBoxButtons value; all of them show OK and
                // Cancel, which return OK and Cancel respectively.
                default:
                    {
                        ((PictureBox)frm.Controls["buttonOk"]).Visible = true;
                        ((PictureBox)frm.Controls["buttonCancel"]).Visible = true;
                        ((PictureBox)frm.Controls["buttonYes"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonNo"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonOkOnly"]).Visible = false;
                        break;
                    }
            }
            // MessageBoxIcon has aliases, so Information, Error/Stop and Warning share the values
            // of Asterisk, Hand and Exclamation and land in the same cases; None and any other
            // value leave the image unset.
            switch (icon)
            {
                case MessageBoxIcon.Asterisk:
                    {
                        ((PictureBox)frm.Controls["pictureBoxMessagebox"]).Image =
                            SystemIcons.Asterisk.ToBitmap();
                        break;
                    }
                case MessageBoxIcon.Hand:
                    {
                        ((PictureBox)frm.Controls["pictureBoxMessagebox"]).Image =
                            SystemIcons.Error.ToBitmap();
                        break;
                    }
                case MessageBoxIcon.Exclamation:
                    {
                        ((PictureBox)frm.Controls["pictureBoxMessagebox"]).Image =
                            SystemIcons.Exclamation.ToBitmap();
                        break;
                    }
                case MessageBoxIcon.Question:
                    {
                        ((PictureBox)frm.Controls["pictureBoxMessagebox"]).Image =
                            SystemIcons.Question.ToBitmap();
                        break;
                    }
            }
            // Blocks until a handler sets DialogResult, and that value becomes the result; pbClose
            // and the Cancel button give Cancel.
            var result = frm.ShowDialog();
            frm.Close();
            // The loop breaks after its first pass, so only the first form in
            // Application.OpenForms is brought to the front.
            var forms = Application.OpenForms;
            foreach (Form f in forms)
            {
                f.BringToFront();
                break;
            }
            return result;
        }

        /// <summary>
        /// This function shows a basic message box.
        /// </summary>
        /// <param name="text">The messagebox text.</param>
        /// <param name="caption">The messagebox caption text.</param>
        /// <param name="buttons">The messagebox buttons to show.</param>
        /// <param name="icon">The messagebox icon to show.</param>
        /// <returns>The dialog result.</returns>
        public DialogResult ShowMessageBoxInThread(string text, string caption,
                        MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Builds a separate form; this instance only supplies the result field and the DoWork
            // handler, so one instance should not run two threaded dialogs at once.
            var frm = new FrmMessagebox();
            ((Label)frm.Controls["labelMessagesText"]).Text = text;
            ((Label)frm.Controls["labelCaption"]).Text = caption;
            // Unlike Show, this path uses the picture-box buttons: OK shows buttonOKOnly, YesNo
            // shows buttonYes and buttonNo, and every other value shows OK and Cancel.
            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    {
                        ((PictureBox)frm.Controls["buttonOk"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonCancel"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonYes"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonNo"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonOkOnly"]).Visible = true;
                        break;
                    }
                case MessageBoxButtons.YesNo:
                    {
                        ((PictureBox)frm.Controls["buttonOk"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonCancel"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonOkOnly"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonYes"]).Visible = true;
                        ((PictureBox)frm.Controls["buttonNo"]).Visible = true;
                        break;
                    }
                default:
                    {
                        ((PictureBox)frm.Controls["buttonOk"]).Visible = true;
                        ((PictureBox)frm.Controls["buttonCancel"]).Visible = true;
                        ((PictureBox)frm.Controls["buttonYes"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonNo"]).Visible = false;
                        ((PictureBox)frm.Controls["buttonOkOnly"]).Visible = false;
                        break;
                    }
            }
            switch (icon)
            {
                case MessageBoxIcon.Asterisk:
                    {
                        ((PictureBox)frm.Controls["pictureBoxMessagebox"]).Image =
                            SystemIcons.Asterisk.ToBitmap();
                        break;
                    }
                case MessageBoxIcon.Hand:
                    {
                        ((PictureBox)frm.Controls["pictureBoxMessagebox"]).Image =
                            SystemIcons.Error.ToBitmap();
                        break;
                    }
                case MessageBoxIcon.Exclamation:
                    {
                        ((PictureBox)frm.Controls["pictureBoxMessagebox"]).Image =
                            SystemIcons.Exclamation.ToBitmap();
                        break;
                    }
                case MessageBoxIcon.Question:
                    {
                        ((PictureBox)frm.Controls["pictureBoxMessagebox"]).Image =
                            SystemIcons.Question.ToBitmap();
                        break;
                    }
            }
            // The new form goes to the worker as its argument, and ShowDialog then runs on the
            // worker thread.
            var bgForThreadedMsgBox = new BackgroundWorker();
            bgForThreadedMsgBox.DoWork += (bgForThreadedMsgBox_DoWork);
            bgForThreadedMsgBox.RunWorkerAsync(frm);
            // BackgroundWorker clears IsBusy in its completion step, which on a UI thread is
            // posted back through that thread's message queue. Pumping with DoEvents keeps this
            // loop from waiting forever and keeps the caller's windows painting; the 10 ms sleep
            // keeps the loop from spinning at full CPU.
            while (bgForThreadedMsgBox.IsBusy)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            var forms = Application.OpenForms;
            foreach (Form frm1 in forms)
            {
                // If the first open form belongs to another thread, BringToFront is marshalled to
                // that thread with a synchronous Invoke; either branch stops after the first form.
                if (frm1.InvokeRequired)
                {
                    var form = frm1;
                    ThreadStart tdRefreshRules = delegate
                    {
                        frm1.BringToFront();
                    };
                    form.Invoke(tdRefreshRules);
                    break;
                }
                frm1.BringToFront();
                break;
            }
            // Safe to read here because DoWork assigns the field before the worker completes, and
            // the loop above waits for completion.
            return dgResultFOrThreadedMsgBoxOnly;
        }

        /// <summary>
        /// Runs on the worker thread, so the dialog's window is created there and runs its own
        /// modal loop on that thread.
        /// </summary>
        void bgForThreadedMsgBox_DoWork(object sender, DoWorkEventArgs e)
        {
            var frmForMsgBox = e.Argument as FrmMessagebox;
            // TopMost keeps the dialog above the caller's windows, which stay usable because their
            // thread is still pumping messages.
            frmForMsgBox.TopMost = true;
            frmForMsgBox.BringToFront();
            dgResultFOrThreadedMsgBoxOnly = frmForMsgBox.ShowDialog();
            frmForMsgBox.Close();
        }

        #endregion Methods

        #region Event Handling

        /// <summary>
        /// Draws a one-pixel rounded border just inside the window edge; the rectangle starts at -1
        /// because DrawRoundedRectangle first shrinks it by the pen width.
        /// </summary>
        private void FrmMessagebox_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            // With the default 1-px pen on a 378x161 form, (-1,-1,379,162) shrinks to
            // (0,0,377,160), so the border lies on the outermost pixels.
            var rect = new Rectangle(-1,-1,Width+1,Height+1);
            var p = new Pen(Color.FromArgb(120, 150, 166));
            CreateGraphics();
            // A radius of 8 with a transparent fill draws only the outline and leaves the
            // background from OnPaintBackground visible.
            DrawRoundedRectangle(g, rect, 8, p, Color.Transparent);
        }

        /// <summary>
        /// Draws a rounded rectangle.
        /// </summary>
        /// <param name="gfx">The graphics object.</param>
        /// <param name="Bounds">The rectangle bounds.</param> 
        /// <param name="CornerRadius">The corner radius.</param> 
        /// <param name="DrawPen">The pen.</param> 
        /// <param name="FillColor">The fill color.</param> 
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
        {
            try
            {
                // Rounds the pen width up to whole pixels, so a 1.5-px pen gives an offset of 2;
                // the bounds shrink by that amount on every side so the stroke stays inside the
                // original rectangle.
                var strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);
                DrawPen.EndCap = DrawPen.StartCap = System.Drawing.Drawing2D.LineCap.Round;

                var gfxPath = new System.Drawing.Drawing2D.GraphicsPath();
                // Each corner arc uses CornerRadius as the ellipse width and height, so the curve
                // spans CornerRadius pixels; the four arcs go clockwise from the top-left (180 to
                // 270 degrees) to the bottom-left (90 to 180 degrees).
                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                // Closing the figure adds the straight edges between the arcs, giving one closed
                // outline that can be both filled and stroked.
                gfxPath.CloseAllFigures();

                gfx.FillPath(new SolidBrush(FillColor), gfxPath);
                gfx.DrawPath(DrawPen, gfxPath);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Paints the background of the underlying control. 
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Replaces the default background painting entirely, because base is never called: the
            // form is filled with the same near-white as its designer BackColor.
            var rect = new Rectangle(0, 0, ClientSize.Width, Height);
            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0xFB, 0xFD, 0xFE)), rect);
            // Draws a 4-px light-blue band at y = 40 to 43, between the caption row (label at y =
            // 14) and the message text (y = 56).
            rect = new Rectangle(0, 40, ClientSize.Width, 4);
            e.Graphics.FillRectangle(new SolidBrush(Color.LightBlue), rect);
        }

        /// <summary>
        /// The form has no border or title bar, so a left press on the form body starts a window
        /// move instead.
        /// </summary>
        private void FrmMessagebox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Cursor = Cursors.SizeAll;
                ReleaseCapture();
                // Posting a caption press makes Windows run its own move loop; SendMessage returns
                // when the drag ends, which is why the cursor is restored only afterwards.
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// creates a new redraw for removing image artifacts from borders.
        /// during a resize operation.
        /// </summary>
        /// <param name="sender">The sender whose form to repaint.</param>
        /// <param name="e">the event arguments.</param>
        private void FrmMessagebox_Resize(object sender, EventArgs e)
        {
            // Forces a full repaint so old border pixels are cleared when the size changes.
            Invalidate();
        }

        /// <summary>
        /// The message label, caption label and icon box each repeat the form's drag logic, because
        /// a press on a child control does not reach the form's MouseDown.
        /// </summary>
        private void labelMessagesText_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Cursor = Cursors.SizeAll;
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                Cursor = Cursors.Default;
            }
        }

        private void labelCaption_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Cursor = Cursors.SizeAll;
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                Cursor = Cursors.Default;
            }
        }

        private void pictureBoxMessagebox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Cursor = Cursors.SizeAll;
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Yes, No, OK and Cancel each swap in a pressed or hover image, hide the form and set
        /// DialogResult; for a modal form this ends ShowDialog and returns that value. The designer
        /// also wires btnYes, btnNo, btnOk and buttonOKOnly to these same handlers.
        /// </summary>
        private void buttonYes_Click(object sender, EventArgs e)
        {
            buttonYes.Image = Resources.ide_btn_small3;
            Hide();
            DialogResult = DialogResult.Yes;
        }

        private void buttonNo_Click(object sender, EventArgs e)
        {
            buttonNo.Image = Resources.ide_btn_small2;
            Hide();
            DialogResult = DialogResult.No;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            buttonOk.Image = Resources.ide_btn_small2;
            Hide();
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            buttonCancel.Image = Resources.ide_btn_small2;
            Hide();
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The picture-box buttons use three images by role: small1 normal, small2 under the mouse,
        /// small3 while pressed.
        /// </summary>
        private void buttonYes_MouseEnter(object sender, EventArgs e)
        {
            buttonYes.Image = Resources.ide_btn_small2;
        }

        private void buttonYes_MouseLeave(object sender, EventArgs e)
        {
            buttonYes.Image = Resources.ide_btn_small1;
        }

        private void buttonYes_MouseDown(object sender, MouseEventArgs e)
        {
            buttonYes.Image = Resources.ide_btn_small3;
        }

        private void buttonOk_MouseEnter(object sender, EventArgs e)
        {
            buttonOk.Image = Resources.ide_btn_small2;
        }

        private void buttonOk_MouseLeave(object sender, EventArgs e)
        {
            buttonOk.Image = Resources.ide_btn_small1;
        }

        private void buttonOk_MouseDown(object sender, MouseEventArgs e)
        {
            buttonOk.Image = Resources.ide_btn_small3;
        }

        private void buttonNo_MouseEnter(object sender, EventArgs e)
        {
            buttonNo.Image = Resources.ide_btn_small2;
        }

        private void buttonNo_MouseLeave(object sender, EventArgs e)
        {
            buttonNo.Image = Resources.ide_btn_small1;
        }

        /// <summary>
        /// Cancel sets its hover image on every mouse move rather than once on enter; leaving
        /// restores the normal image as for the other buttons.
        /// </summary>
        private void buttonCancel_MouseMove(object sender, MouseEventArgs e)
        {
            buttonCancel.Image = Resources.ide_btn_small2;
        }

        private void buttonCancel_MouseLeave(object sender, EventArgs e)
        {
            buttonCancel.Image = Resources.ide_btn_small1;
        }

        private void buttonCancel_MouseDown(object sender, MouseEventArgs e)
        {
            buttonCancel.Image = Resources.ide_btn_small3;
        }

        private void buttonOKOnly_MouseEnter(object sender, EventArgs e)
        {
            buttonOKOnly.Image = Resources.ide_btn_small2;
        }

        private void buttonOKOnly_MouseLeave(object sender, EventArgs e)
        {
            buttonOKOnly.Image = Resources.ide_btn_small1;
        }

        private void buttonOKOnly_MouseDown(object sender, MouseEventArgs e)
        {
            buttonOKOnly.Image = Resources.ide_btn_small3;
        }

        /// <summary>
        /// Closing with the corner icon returns Cancel, the same as the Cancel button, whatever
        /// button set is showing.
        /// </summary>
        private void pbClose_Click(object sender, EventArgs e)
        {
            pbClose.Image = Resources.ide_ico_close3;
            Hide();
            DialogResult = DialogResult.Cancel;
        }

        private void pbClose_MouseEnter(object sender, EventArgs e)
        {
            pbClose.Image = Resources.ide_ico_close2;
        }

        private void pbClose_MouseDown(object sender, MouseEventArgs e)
        {
            pbClose.Image = Resources.ide_ico_close3;
        }

        private void pbClose_MouseLeave(object sender, EventArgs e)
        {
            pbClose.Image = Resources.ide_ico_close1;
        }
        #region ButtonPaint
        /// <summary>
        /// The picture-box buttons show only an image, so each Paint handler draws the button's
        /// fixed English caption on top at a hard-coded offset; only the CustomButton captions set
        /// in Show are localized.
        /// </summary>
        private void buttonOk_Paint(object sender, PaintEventArgs e)
        {
            // Reads the form's horizontal DPI through a short-lived Graphics object; 96 is the
            // standard 100% setting.
            int dpiX = 0;
            using (Graphics graphics = CreateGraphics())
                dpiX = (int)graphics.DpiX;
            // Above 96 DPI the point-sized fonts grow in pixels, so the fallback font is cut from
            // 10 to 7 points to keep the text inside the 87x27 image.
            if (dpiX > 96)
            {
                try
                {
                    using (var fnt = new Font("Arial", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("OK", fnt, Brushes.White, new Point(32, 4));
                }
                catch
                {
                    // The catch swaps to Times New Roman if building the Arial font or drawing
                    // with it throws.
                    using (var fnt = new Font("Times New Roman", 7f, FontStyle.Bold))
                        e.Graphics.DrawString("OK", fnt, Brushes.White, new Point(32, 4));
                }
            }
            else
            {
                try
                {
                    using (var fnt = new Font("Arial", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("OK", fnt, Brushes.White, new Point(32, 4));
                }
                catch
                {
                    using (var fnt = new Font("Times New Roman", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("OK", fnt, Brushes.White, new Point(32, 4));
                }
            }
        }

        private void buttonCancel_Paint(object sender, PaintEventArgs e)
        {
            int dpiX = 0;
            using (Graphics graphics = CreateGraphics())
                dpiX = (int)graphics.DpiX;
            if (dpiX > 96)
            {
                try
                {
                    using (var fnt = new Font("Arial", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("Cancel", fnt, Brushes.White, new Point(17, 4));
                }
                catch
                {
                    using (var fnt = new Font("Times New Roman", 7f, FontStyle.Bold))
                        e.Graphics.DrawString("Cancel", fnt, Brushes.White, new Point(17, 4));
                }
            }
            else
            {
                try
                {
                    using (var fnt = new Font("Arial", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("Cancel", fnt, Brushes.White, new Point(17, 4));
                }
                catch
                {
                    using (var fnt = new Font("Times New Roman", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("Cancel", fnt, Brushes.White, new Point(17, 4));
                }
            }
        }

        /// <summary>
        /// Above 96 DPI, Yes and No start at x = 13 instead of 28 or 32, which leaves room for the
        /// wider text at that scale.
        /// </summary>
        private void buttonYes_Paint(object sender, PaintEventArgs e)
        {
            int dpiX = 0;
            using (Graphics graphics = CreateGraphics())
                dpiX = (int)graphics.DpiX;
            if (dpiX > 96)
            {
                try
                {
                    using (var fnt = new Font("Arial", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("Yes", fnt, Brushes.White, new Point(13, 4));
                }
                catch
                {
                    using (var fnt = new Font("Times New Roman", 7f, FontStyle.Bold))
                        e.Graphics.DrawString("Yes", fnt, Brushes.White, new Point(13, 4));
                }
            }
            else
            {
                try
                {
                    using (var fnt = new Font("Arial", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("Yes", fnt, Brushes.White, new Point(28, 4));
                }
                catch
                {
                    using (var fnt = new Font("Times New Roman", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("Yes", fnt, Brushes.White, new Point(28, 4));
                }
            }
        }

        private void buttonOKOnly_Paint(object sender, PaintEventArgs e)
        {
            int dpiX = 0;
            using (Graphics graphics = CreateGraphics())
                dpiX = (int)graphics.DpiX;
            if (dpiX > 96)
            {
                try
                {
                    using (var fnt = new Font("Arial", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("OK", fnt, Brushes.White, new Point(13, 4));
                }
                catch
                {
                    using (var fnt = new Font("Times New Roman", 7f, FontStyle.Bold))
                        e.Graphics.DrawString("OK", fnt, Brushes.White, new Point(13, 4));
                }
            }
            else
            {
                try
                {
                    using (var fnt = new Font("Arial", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("OK", fnt, Brushes.White, new Point(32, 4));
                }
                catch
                {
                    using (var fnt = new Font("Times New Roman", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("OK", fnt, Brushes.White, new Point(32, 4));
                }
            }
        }

        private void buttonNo_Paint(object sender, PaintEventArgs e)
        {
            int dpiX = 0;
            using (Graphics graphics = CreateGraphics())
                dpiX = (int)graphics.DpiX;
            if (dpiX > 96)
            {
                try
                {
                    using (var fnt = new Font("Arial", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("No", fnt, Brushes.White, new Point(13, 4));
                }
                catch
                {
                    using (var fnt = new Font("Times New Roman", 7f, FontStyle.Bold))
                        e.Graphics.DrawString("No", fnt, Brushes.White, new Point(13, 4));
                }
            }
            else
            {
                try
                {
                    using (var fnt = new Font("Arial", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("No", fnt, Brushes.White, new Point(32, 4));
                }
                catch
                {
                    using (var fnt = new Font("Times New Roman", 10f, FontStyle.Bold))
                        e.Graphics.DrawString("No", fnt, Brushes.White, new Point(32, 4));
                }
            }
        }
        #endregion

        /// <summary>
        /// Load runs before the first paint, so the fonts are replaced before the controls are
        /// first drawn on a high-DPI screen.
        /// </summary>
        private void FrmMessagebox_Load(object sender, EventArgs e)
        {
            int dpiX = 0;
            using (Graphics graphics = CreateGraphics())
                dpiX = (int)graphics.DpiX;
            // At 96 DPI the designer's pixel-sized fonts are kept unchanged.
            if (dpiX > 96)
            {
                var controls = new List<Control>();
                ChangeFontForAllControls(this, controls);
            }
        }

        /// <summary>
        /// Walks the control tree depth first and gives every control, nested ones included, the
        /// same regular font; the list argument is only passed down.
        /// </summary>
        private void ChangeFontForAllControls(Control c, List<Control> list)
        {
            foreach (Control control in c.Controls)
            {
                try
                {
                    // Font(string, float, FontStyle) is measured in points, unlike the designer's
                    // pixel fonts, so 12 pt at 120 DPI is 12 * 120 / 72 = 20 px.
                    control.Font = new Font("Arial", 12, FontStyle.Regular);
                }
                catch
                {
                    control.Font = new Font("Times New Roman", 7, FontStyle.Regular);
                }
                // Recurses into containers such as the flow panel, whose CustomButtons were added
                // by Show before the dialog loaded.
                if (control.Controls.Count > 0)
                    ChangeFontForAllControls(control, list);
            }
            // Runs at the end of every call, recursive ones included, so the caption ends up bold
            // after the loop has set it to regular.
            try
            {
                labelCaption.Font = new Font("Arial", 12, FontStyle.Bold);
            }
            catch
            {
                labelCaption.Font = new Font("Times New Roman", 11, FontStyle.Bold);
            }
        }
        #endregion
        /// <summary>
        /// Shows the pressed image for No, like the other MouseDown handlers.
        /// </summary>
        private void buttonNo_MouseDown(object sender, MouseEventArgs e)
        {
            buttonNo.Image = Resources.ide_btn_small3;
        }

        /// <summary>
        /// Enter always completes the dialog with OK, whatever button set is shown, including
        /// YesNo.
        /// </summary>
        private void FrmMessagebox_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier keys, so Shift+Enter or Ctrl+Enter does not match.
            if (e.KeyData ==Keys.Return)
            {
                buttonOk.Image = Resources.ide_btn_small2;
                Hide();
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Turning TopMost on and then off raises the window above other windows once on first show
        /// without keeping it pinned on top.
        /// </summary>
        private void FrmMessagebox_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            TopMost = false;
        }
    }
}
