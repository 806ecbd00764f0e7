using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using IDComponent.AppResource;
using System.Drawing;

namespace UserControls
{
    /// <summary>
    /// Class to create a form with rounded edges.
    /// </summary>    
    public partial class RoundEdgedForm : Form
    {
        /// <summary>
        /// overide onpaintbackground.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Paints the whole background and then the frame, so nothing is drawn before OnPaint.
            // The frame is a one-pixel border plus a three-pixel separator at y = 52.
            try
            {
                #region Fill round rectangle.
                Rectangle r = new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height);

                // The client area can be empty, for example while minimized, so the fill is
                // skipped then.
                if ((r.Width > 0) && (r.Height > 0))
                {
                    e.Graphics.FillRectangle(new SolidBrush(AppColors.APP_BACKGRND), r);
                }

                #endregion Fill round rectangle.

                // DrawRectangle also covers the right and bottom edge pixels, so the size is
                // reduced by one. Example: a 493 x 317 form gives (0, 0, 492, 316).
                Rectangle rec = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
                e.Graphics.DrawRectangle(new Pen(AppColors.POPUP_BORDER), rec);
                Pen p = new Pen(Color.LightBlue);
                p.Width = 3;
                // The line sits between the product name (y 14, height 21) and the message label
                // (y 67). The insets of 2 and 4 keep the 3-pixel pen inside the border. Example:
                // width 493 draws from x 2 to x 489.
                e.Graphics.DrawLine(p, new Point(2, 52), new Point(this.Width - 4, 52));
            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// Draw round rectangle based on radius.
        /// </summary>
        /// <param name="gfx"></param>
        /// <param name="Bounds"></param>
        /// <param name="CornerRadius"></param>
        /// <param name="DrawPen"></param>
        /// <param name="FillColor"></param>
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
        {
            try
            {
                // Shrinks the bounds by the rounded-up pen width so the stroke, which is centred
                // on the path, stays inside. Example: pen width 1.5 turns (0, 0, 100, 40) into (2,
                // 2, 96, 36).
                int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);
                DrawPen.EndCap = DrawPen.StartCap = LineCap.Round;
                GraphicsPath gfxPath = new GraphicsPath();
                // AddArc takes CornerRadius as the arc's width and height, so it acts as a
                // diameter. Example: 10 gives a 5-pixel corner curve.
                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                gfxPath.CloseAllFigures();

                gfx.FillPath(new SolidBrush(FillColor), gfxPath);
                gfx.DrawPath(DrawPen, gfxPath);
            }
            catch (Exception)
            {


            }
        }
    }

    /// <summary>
    /// Form for delete sets of items.
    /// </summary>
    public partial class BackupSetDelForm : RoundEdgedForm
    {

        #region Variable declarations.
        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HT_CAPTION starts the system move loop, as if the missing
        /// title bar were dragged.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0XA1;   //To move form
        public const int HT_CAPTION = 0x2;
        #endregion

        #region Constructors.
        /// <summary>
        /// Default constructor.
        /// </summary>
        public BackupSetDelForm()
        {
            InitializeComponent();
            // Without this, binding would add a column for every public property of FileDetails
            // next to the designer's Path column.
            SelectedItemsGrid.AutoGenerateColumns = false;
        }

        /// <summary>
        /// Parameterised constructor.
        /// </summary>
        /// <param name="selectedpaths">List of items to delete.</param>
        public BackupSetDelForm(List<FileDetails> selectedpaths)
        {
            InitializeComponent();
            SelectedItemsGrid.AutoGenerateColumns = false;
            // Sized before binding so the one header-less column spans the grid. Example: 455 - 10
            // = 445 pixels.
            SelectedItemsGrid.Columns[0].Width = SelectedItemsGrid.Width - 10;
            SelectedItemsGrid.DataSource = selectedpaths;
            ProductName.Text = IDComponent.Utility.Util.ProductName;
            UserControls.Utility.LocalizationUtility.RenderControls(this);
        }
        #endregion

        #region Event Handlers.
        /// <summary>
        /// Event handler for datagridview selection change event.
        /// </summary>
        /// <param name="sender"> Instance of datagridview control.</param>
        /// <param name="e"> Event data.</param>
        private void SelectedItemsGrid_SelectionChanged(object sender, EventArgs e)
        {
            // Clearing every new selection keeps the list display-only, so no row ever shows
            // highlighted.
            SelectedItemsGrid.ClearSelection();
        }

        /// <summary>
        /// Event handler for closing the form.
        /// </summary>
        /// <param name="sender">Instance of picturebox which raised the event.</param>
        /// <param name="e">Details of the event.</param>
        private void pictClose_Click(object sender, EventArgs e)
        {
            // Closing a modal form without a result yields DialogResult.Cancel, the same as the No
            // button.
            Close();
        }
        #endregion

        #region Draggable Form.

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [System.Runtime.InteropServices.DllImport("user32.dll")]

        public static extern bool ReleaseCapture();

        #region Draggable Form

        /// <summary>
        /// Mouse event to implement drag and move functionality
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackupSetDelForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                //Call the API to move the form using mouse.
                ReleaseCapture();
                // The mouse-down left capture on the form. ReleaseCapture must come first or the
                // move loop does not start.
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }
        #endregion
        #endregion
    }
}
