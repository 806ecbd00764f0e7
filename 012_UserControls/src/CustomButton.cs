/*
 * Owner-drawn flat button. Its mouse, keyboard, focus and enabled-state overrides record a state
 * in enmEventType, and OnPaint reads that state on the next repaint. OnPaint picks a fill brush
 * and, for Hover and Enter only, a border pen that leaves a hover-colored ring around the body. It
 * adds a dotted outline for Click and Enter, then draws the text shortened with "..." to fit,
 * optionally beside an image. normalColor persists across paints, while the pen and brush live
 * only within one paint. Overflowing text becomes the tooltip unless HasToolTip is set, and any
 * text change clears it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>
    /// Custom button which is ownerdraw.
    /// </summary>
    public partial class CustomButton : Button
    {
        #region Enumerator Declaration.
        /// <summary>
        /// Enumerator to represent events of a button.
        /// </summary>
        private enum EventType
        {
            /// <summary>
            /// Each state is written by an input, focus or enabled-state override and read by
            /// OnPaint; Hover and Enter paint alike, and Normal falls to the default branch.
            /// </summary>
            Normal = 0,
            Hover = 1,
            Enter = 2,
            Leave = 3,
            Click = 4,
            Disable = 5,
            Select = 6
        }
        #endregion Enumerator Declaration.

        #region Private variable declarations.
        /// <summary>
        /// The button on which the mouse is hovering.
        /// </summary>
        private EventType enmEventType;
        /// <summary>
        /// Only the Hover and Enter branches of OnPaint create this pen, and OnPaint disposes and
        /// clears it at the end of every paint, so it is null when each paint starts.
        /// </summary>
        private Pen myPen;
        private Brush brush;
        /// <summary>
        /// Body color that outlives a single paint: it is filled lazily from
        /// CustomStyle.NormalColor while still Color.Empty, replaced by SelectionColor on Select
        /// and reset to NormalColor on Leave, so after a Select the Normal and Hover states keep
        /// painting the selection color until focus is lost.
        /// </summary>
        private Color normalColor;
        /// <summary>
        /// Text drawn in the last paint, possibly the button text shortened to fit and ending in
        /// "...".
        /// </summary>
        private string buttonText = string.Empty;
        /// <summary>
        /// Shared by TextChanged, ToolTipText and OnPaint; a text change clears it, and OnPaint or
        /// ToolTipText set it again.
        /// </summary>
        private ToolTip toolTip;
        #endregion Private variable declarations.

        #region Constructor.

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CustomButton()
        {
            // Setup runs inside a catch-all block, so assignments after a failing one are not made
            // and no error reaches the caller.
            try
            {
                this.DoubleBuffered = true;
                this.AutoSize = false;
                this.BackColor = Color.Transparent;
                this.ForeColor = Color.White;
                this.FlatAppearance.BorderSize = 0;
                FlatAppearance.MouseDownBackColor = Color.Transparent;
                FlatAppearance.MouseOverBackColor = Color.Transparent;
                FlatStyle = FlatStyle.Flat;

                // NormalColor is the resting fill, ClickColor the pressed fill,
                // MouseHoverBorderColor the hover ring and SelectionColor the fill after the
                // button gets focus.
                CustomStyle = new CustomButtonStyle()
                {
                    NormalColor = CustomButtonColor.Default_Normal,
                    ClickColor = CustomButtonColor.Default_Click,
                    MouseHoverBorderColor = CustomButtonColor.Default_MouseHoverBorder,
                    SelectionColor = CustomButtonColor.Default_Selection
                };

                toolTip = new ToolTip();
                // Clearing the tooltip on each text change lets OnPaint decide afresh whether the
                // new text overflows.
                TextChanged += new EventHandler(CustomButton_TextChanged);

                //Image Style.
                ImageStyle = new ImageButtonStyle()
                {
                    ShowImage = false
                };

                // A zero corner makes the path builders draw a straight edge instead of an arc.
                CornerRadius = new CornerRadius() { All = 0 };
            }
            catch (Exception)
            {

            }
        }
        #endregion Constructor.

        #region Event Handlers.

        /// <summary>
        /// Event handler for Text Changed event.
        /// </summary>
        /// <param name="sender"> Instance of button control.</param>
        /// <param name="e"> Event data.</param>
        private void CustomButton_TextChanged(object sender, EventArgs e)
        {
            toolTip.SetToolTip(this, string.Empty);
        }

        #endregion Event Handlers.

        #region Public properties.

        /// <summary>
        /// Custom button style.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public CustomButtonStyle CustomStyle { get; set; }

        /// <summary>
        /// Custom button style with image.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ImageButtonStyle ImageStyle { get; set; }

        /// <summary>
        /// When true, OnPaint stops putting the full text into the tooltip on overflow, and
        /// ToolTipText is allowed to set the tooltip.
        /// </summary>
        [DefaultValue(false)]
        public bool HasToolTip { get; set; }

        /// <summary>
        /// Text to be displayed as tooltip.
        /// </summary>
        public string ToolTipText
        {
            set
            {
                // Write-only: set HasToolTip first, since a value assigned while it is false is
                // dropped; a null or empty value leaves any earlier tooltip in place.
                if (HasToolTip)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        toolTip.SetToolTip(this, value);
                    }
                }
            }
        }

        /// <summary>
        /// Each corner value is passed to AddArc as both width and height, so it is the diameter of
        /// that corner's arc in pixels; 0 gives a square corner.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public CornerRadius CornerRadius { get; set; }
        #endregion Public properties.

        #region Private methods.

        /// <summary>
        /// View a rounded rectangle with the Border Color with given bound
        /// </summary>
        /// <param name="Bounds">Rectangle of internal space</param>
        private void FillRoundedRectangle(Graphics gfx, Rectangle Bounds, Pen DrawPen, Brush fillBrush)
        {
            try
            {
                if (DrawPen != null)
                {
                    // With a pen, the bounds shrink on every side by the pen width rounded up, so
                    // the stroke stays inside them; a 1 px pen turns (2,2,60,23) into (3,3,58,21).
                    int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                    Bounds = Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);
                    DrawPen.EndCap = DrawPen.StartCap = LineCap.Round;
                }

                GraphicsPath gfxPath = new GraphicsPath();
                // The outline runs clockwise. The top-left arc sweeps 180 to 270 degrees,
                // top-right 270 to 360, bottom-right 0 to 90 and bottom-left 90 to 180. A zero
                // corner instead adds the whole edge that follows it clockwise, and GraphicsPath
                // joins consecutive segments with straight lines.
                if (CornerRadius.TopLeft == 0)
                {
                    gfxPath.AddLine(Bounds.X, Bounds.Y, Bounds.X + Bounds.Width, Bounds.Y);
                }
                else
                {
                    gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius.TopLeft, CornerRadius.TopLeft, 180, 90);
                }

                if (CornerRadius.TopRight == 0)
                {
                    gfxPath.AddLine(Bounds.X + Bounds.Width, Bounds.Y, Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height);
                }
                else
                {
                    gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius.TopRight, Bounds.Y, CornerRadius.TopRight, CornerRadius.TopRight, 270, 90);
                }

                if (CornerRadius.BottomRight == 0)
                {
                    gfxPath.AddLine(Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height, Bounds.X, Bounds.Y + Bounds.Height);
                }
                else
                {
                    gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius.BottomRight, Bounds.Y + Bounds.Height - CornerRadius.BottomRight, CornerRadius.BottomRight, CornerRadius.BottomRight, 0, 90);
                }

                if (CornerRadius.BottomLeft == 0)
                {
                    gfxPath.AddLine(Bounds.X, Bounds.Y + Bounds.Height, Bounds.X, Bounds.Y);
                }
                else
                {
                    gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius.BottomLeft, CornerRadius.BottomLeft, CornerRadius.BottomLeft, 90, 90);
                }

                // Closing the figure joins the last point back to the first, giving FillPath and
                // DrawPath a closed shape.
                gfxPath.CloseAllFigures();
                gfx.FillPath(fillBrush, gfxPath);

                // In the dotted-focus call from OnPaint, this strokes the dotted border over the
                // freshly filled body.
                if (DrawPen != null)
                {
                    gfx.DrawPath(DrawPen, gfxPath);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// View a rounded rectangle with the Border Color with given bound
        /// </summary>
        /// <param name="gfx">Graphic context</param>
        /// <param name="Bounds">Rectangle of internal space</param>
        /// <param name="DrawPen">Pen for border color</param>
        /// <param name="FillColor">Inside color</param>
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, Pen DrawPen, Color FillColor)
        {

            // The bounds are not shrunk here, so the shape covers the whole control, and it is
            // filled with CustomStyle.MouseHoverBorderColor rather than stroked. Reading the width
            // of a null pen raises an exception that the catch absorbs, so this shape appears only
            // when OnPaint has a pen.
            try
            {
                int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));

                DrawPen.EndCap = DrawPen.StartCap = LineCap.Round;
                GraphicsPath gfxPath = new GraphicsPath();

                if (CornerRadius.TopLeft == 0)
                {
                    gfxPath.AddLine(Bounds.X, Bounds.Y, Bounds.X + Bounds.Width, Bounds.Y);
                }
                else
                {
                    gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius.TopLeft, CornerRadius.TopLeft, 180, 90);
                }

                if (CornerRadius.TopRight == 0)
                {
                    gfxPath.AddLine(Bounds.X + Bounds.Width, Bounds.Y, Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height);
                }
                else
                {
                    gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius.TopRight, Bounds.Y, CornerRadius.TopRight, CornerRadius.TopRight, 270, 90);
                }

                if (CornerRadius.BottomRight == 0)
                {
                    gfxPath.AddLine(Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height, Bounds.X, Bounds.Y + Bounds.Height);
                }
                else
                {
                    gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius.BottomRight, Bounds.Y + Bounds.Height - CornerRadius.BottomRight, CornerRadius.BottomRight, CornerRadius.BottomRight, 0, 90);
                }

                if (CornerRadius.BottomLeft == 0)
                {
                    gfxPath.AddLine(Bounds.X, Bounds.Y + Bounds.Height, Bounds.X, Bounds.Y);
                }
                else
                {
                    gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius.BottomLeft, CornerRadius.BottomLeft, CornerRadius.BottomLeft, 90, 90);
                }

                gfxPath.CloseAllFigures();

                gfxPath.CloseAllFigures();
                gfx.FillPath(new SolidBrush(CustomStyle.MouseHoverBorderColor), gfxPath);
            }
            catch
            {
            }

        }
        #endregion Private methods.

        #region Protected methods.

        /// <summary>
        /// On Paint of custom button.
        /// </summary>
        /// <param name="pe"> Paint event.</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // base.OnPaint paints the stock flat button first; everything below is drawn over it.
            try
            {
                base.OnPaint(pe);

                // For a 64 by 27 button, rec is (2,2,60,23), the body inset by 2 px, and re is
                // (0,0,64,27), the full area behind it.
                Rectangle rec = new Rectangle(2, 2, this.Width - 4, this.Height - 4);
                Rectangle re = new Rectangle(0, 0, this.Width, this.Height);

                switch (enmEventType)
                {
                    // Only these two states create the border pen and so get the hover ring.
                    // normalColor is taken from CustomStyle only when nothing has set it yet, so a
                    // stored SelectionColor carries over.
                    case EventType.Hover:
                    case EventType.Enter:
                        //When mouse is enter on button.
                        if (normalColor == default(Color))
                        {
                            normalColor = CustomStyle.NormalColor;
                        }

                        brush = new SolidBrush(normalColor);
                        myPen = new Pen(CustomStyle.MouseHoverBorderColor);
                        break;
                    // Click leaves the pen null, so the body fills rec without shrinking and no
                    // ring shows.
                    case EventType.Click:
                        //When mouse is click on button.
                        brush = new SolidBrush(CustomStyle.ClickColor);
                        break;
                    case EventType.Disable:
                        //When button is disable.
                        brush = new SolidBrush(Color.FromArgb(157, 157, 157));
                        break;
                    // Leave restores normalColor to NormalColor, undoing a SelectionColor stored
                    // by the Select branch.
                    case EventType.Leave:
                        normalColor = CustomStyle.NormalColor;
                        brush = new SolidBrush(normalColor);
                        break;
                    case EventType.Select:
                        normalColor = CustomStyle.SelectionColor;
                        brush = new SolidBrush(normalColor);
                        break;
                    default:
                        //Default state of button.
                        if (normalColor == default(Color))
                        {
                            normalColor = CustomStyle.NormalColor;
                        }

                        brush = new SolidBrush(normalColor);
                        break;
                }

                // The full-size hover-colored shape is painted first and the body is then filled
                // inside it, shrunk by the pen width, so the uncovered edge shows as the hover
                // border.
                DrawRoundedRectangle(pe.Graphics, re, myPen, Color.Transparent);
                FillRoundedRectangle(pe.Graphics, rec, myPen, brush);

                //Fill the rectangle with round corner and round border lines.
                if (enmEventType == EventType.Click || enmEventType == EventType.Enter)
                {
                    // Click and Enter refill the body and stroke a dotted outline just inside rec.
                    Pen p = new Pen(Color.FromArgb(80, 122, 134));
                    p.DashStyle = DashStyle.Dot;
                    FillRoundedRectangle(pe.Graphics, rec, p, brush);
                    p.Dispose();
                    p = null;
                }

                //For drawing text.
                TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.WordBreak;

                buttonText = this.Text;
                Size size = TextRenderer.MeasureText(this.Text, this.Font);
                // Overflowing text goes into the tooltip in full unless HasToolTip is set, in
                // which case ToolTipText controls the tooltip.
                if ((size.Width > this.ClientRectangle.Width) && (!HasToolTip))
                {
                    toolTip.SetToolTip(this, this.Text);
                }

                size = TextRenderer.MeasureText(buttonText, this.Font);
                if (size.Width > this.ClientRectangle.Width)
                {
                    // Drops one trailing character at a time until the text fits the client width,
                    // then replaces the last three kept characters with "..."; if the first fit
                    // comes at 8 characters, the button shows 5 characters plus the ellipsis.
                    while (size.Width > this.ClientRectangle.Width)
                    {
                        buttonText = buttonText.Substring(0, buttonText.Length - 1);
                        size = TextRenderer.MeasureText(buttonText, this.Font);
                    }

                    buttonText = buttonText.Substring(0, buttonText.Length - 3) + "...";
                }

                // The image goes at the padding's left and top offsets in ImageStyle.ImageSize,
                // and the text starts at ImageSize.Width plus Padding.Right. For a 27 px tall
                // button with an 8.25 pt font, the text top is 13 - 4 = 9.
                if (ImageStyle.ShowImage)
                {
                    pe.Graphics.DrawImage(this.Image, ImageStyle.Padding.Left, ImageStyle.Padding.Top, ImageStyle.ImageSize.Width, ImageStyle.ImageSize.Height);
                    TextRenderer.DrawText(pe.Graphics, buttonText, this.Font,
                        new Point(ImageStyle.ImageSize.Width + ImageStyle.Padding.Right, this.Height / 2 - (int)(this.Font.Size / 2)), this.ForeColor);
                }
                else
                {
                    TextRenderer.DrawText(pe.Graphics, buttonText, this.Font, this.ClientRectangle, this.ForeColor, flags);
                }


                //Enabling the Dispose for releasing unused objects.
                if (myPen != null)
                {
                    // Pen and brush are rebuilt on every paint, so they are disposed and cleared
                    // here, and the next paint starts with myPen null.
                    myPen.Dispose();
                }
                if (brush != null)
                {
                    brush.Dispose();
                }
                myPen = null;
                brush = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// When mouse enter on button.
        /// </summary>
        /// <param name="e"> Event data.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            try
            {
                base.OnMouseEnter(e);
                enmEventType = EventType.Hover;

            }
            catch
            {
            }
        }

        /// <summary>
        /// When mouse leave on button.
        /// </summary>
        /// <param name="e"> Event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            try
            {
                base.OnMouseLeave(e);
                // Normal paints the stored normalColor, so a SelectionColor set earlier still
                // shows while the button keeps focus.
                enmEventType = EventType.Normal;
            }
            catch
            {
            }
        }

        /// <summary>
        /// When mouse click on button.
        /// </summary>
        /// <param name="mevent"> Event data.</param>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            try
            {
                base.OnMouseDown(mevent);
                enmEventType = EventType.Click;

            }
            catch
            {
            }

        }

        /// <summary>
        /// On mouse click event release
        /// </summary>
        /// <param name="mevent"></param>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            try
            {
                base.OnMouseUp(mevent);
                enmEventType = EventType.Normal;


                // Invalidating repaints the button at once, so the pressed color does not linger
                // after release.
                this.Invalidate();
            }
            catch
            {
            }
        }
        /// <summary>
        /// When button get focus.
        /// </summary>
        /// <param name="e"> Event data.</param>
        protected override void OnEnter(EventArgs e)
        {
            try
            {
                base.OnEnter(e);
                // Enter paints like Hover plus a dotted outline; a later GotFocus replaces it with
                // Select, which has no outline.
                enmEventType = EventType.Enter;
            }
            catch
            {
            }
        }

        /// <summary>
        /// When button get lost focus.
        /// </summary>
        /// <param name="e"> Event data.</param>
        protected override void OnLeave(EventArgs e)
        {
            try
            {
                base.OnLeave(e);
                // This resets the state to Normal but keeps normalColor; the LostFocus override is
                // what restores NormalColor.
                enmEventType = EventType.Normal;
            }
            catch
            {
            }
        }

        /// <summary>
        /// When button enable state is changed.
        /// </summary>
        /// <param name="e"> Event data.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            try
            {
                base.OnEnabledChanged(e);
                if (!this.Enabled)
                {
                    enmEventType = EventType.Disable;
                }
                else
                {
                    enmEventType = EventType.Normal;
                }
                this.Invalidate();
                // Application.DoEvents processes pending messages, including the paint queued by
                // Invalidate, before this method returns.
                Application.DoEvents();
            }
            catch
            {
            }
        }


        /// <summary>
        /// When focus on button.
        /// </summary>
        /// <param name="e"> Event data.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // On the next paint, Select stores SelectionColor in normalColor, and that color stays
            // until a Leave paint restores NormalColor.
            enmEventType = EventType.Select;
        }

        /// <summary>
        /// On key up.
        /// </summary>
        /// <param name="kevent"> Event data.</param>
        protected override void OnKeyUp(KeyEventArgs kevent)
        {
            base.OnKeyUp(kevent);
            enmEventType = EventType.Normal;
        }

        /// <summary>
        /// When focus on button lost.
        /// </summary>
        /// <param name="e"> Event data.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Leave is the state whose branch unconditionally resets normalColor to NormalColor.
            enmEventType = EventType.Leave;
        }


        /// <summary>
        /// When key is press while focus is on button.
        /// </summary>
        /// <param name="e"> Event data.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // A character key press shows the Click colors until OnKeyUp switches back to Normal.
            base.OnKeyPress(e);
            enmEventType = EventType.Click;
        }
        #endregion Protected methods.
    }
}
