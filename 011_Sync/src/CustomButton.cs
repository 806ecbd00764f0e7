/*
 * A flat WinForms button that draws its own look. Each mouse, keyboard, focus and enable handler
 * records a visual state in enmEventType, and OnPaint reads that state to choose a fill color from
 * CustomStyle. OnPaint fills the whole control with the hover border color only when a hover pen
 * exists. It then fills a rectangle inset by 2 pixels with the state color, adds a dotted outline
 * for Click and Enter, and draws the centered text last. normalColor carries the last chosen
 * normal fill from one paint to the next, while pens and brushes are created and disposed within
 * each paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Sync
{
    public class CustomButton : Button
    {
        #region BUTTON_EVENTS
        /// <summary>
        /// Visual states the event handlers switch between; enmEventType defaults to Normal, the
        /// first member, so a button that has seen no events paints as Normal.
        /// </summary>
        private enum EventType
        {
            Normal,
            Hover,
            Enter,
            Leave,
            Click,
            Disable,
            Select
        }
        #endregion

        #region CONSTRUCTOR
        public CustomButton()
        {
            try
            {
                // Transparent back color, zero border and transparent flat-style mouse colors keep
                // the base Button's own colors out of the way, so the fills painted in OnPaint
                // define the look.
                this.DoubleBuffered = true;
                this.AutoSize = false;
                this.BackColor = Color.Transparent;
                this.ForeColor = Color.White;
                this.FlatAppearance.BorderSize = 0;
                this.FlatAppearance.MouseDownBackColor = Color.Transparent;
                this.FlatAppearance.MouseOverBackColor = Color.Transparent;
                this.FlatStyle = FlatStyle.Flat;
                // Copies the defaults from CustomButtonColor; Color is a struct, so later changes
                // to those static fields do not reach buttons already built.
                CustomStyle = new CustomButtonStyle();
                CustomStyle.NormalColor = CustomButtonColor.Default_Normal;
                CustomStyle.ClickColor = CustomButtonColor.Default_Click;
                CustomStyle.MouseHoverBorderColor = CustomButtonColor.Default_MouseHoverBorder;
                CustomStyle.SelectionColor = CustomButtonColor.Default_Selection;
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region VARIABLES
        /// <summary>
        /// Current visual state, written by the event handlers and read on the next OnPaint; only
        /// OnMouseUp and OnEnabledChanged request a repaint themselves.
        /// </summary>
        EventType enmEventType;
        /// <summary>
        /// Hover pen, assigned only for Hover and Enter and set back to null at the end of each
        /// paint, so whether it exists decides whether the hover frame is drawn.
        /// </summary>
        Pen myPen;
        Brush brush;
        /// <summary>
        /// Fill used for Normal, Hover and Enter; default(Color) means none has been chosen yet, so
        /// the next such paint loads CustomStyle.NormalColor.
        /// </summary>
        Color normalColor;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Get or Set the property to customize the style of the button.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public CustomButtonStyle CustomStyle
        {
            get;
            set;
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Fills the full Bounds with CustomStyle.MouseHoverBorderColor through a closed four-edge
        /// path. Reading DrawPen.Width first means a null pen throws, the empty catch swallows it,
        /// and nothing is filled, which is why the frame appears only in states that set myPen.
        /// </summary>
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
        {
            try
            {
                int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                DrawPen.StartCap = DrawPen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                GraphicsPath path = new GraphicsPath();

                // Edges run clockwise from the top-left corner; for bounds 0,0,100,30 the path
                // visits (0,0), (100,0), (100,30), (0,30) and closes back to the start.
                path.AddLine(Bounds.X, Bounds.Y, Bounds.X + Bounds.Width, Bounds.Y);
                path.AddLine(Bounds.X + Bounds.Width, Bounds.Y, Bounds.X + Bounds.Width,
                   Bounds.Y + Bounds.Height);
                path.AddLine(Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height, Bounds.X, Bounds.Y + Bounds.Height);
                path.AddLine(Bounds.X, Bounds.Y + Bounds.Height, Bounds.X, Bounds.Y);

                path.CloseAllFigures();

                gfx.FillPath(new SolidBrush(CustomStyle.MouseHoverBorderColor), path);
            }
            catch
            {

            }
        }
        #endregion

        #region OVERRIDE_EVENTS
        /// <summary>
        /// To customize the style of the Custom Button.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                base.OnPaint(pe);
                // Inner fill area, inset 2 pixels on each side; for a 100x30 button it is
                // 2,2,96,26, which leaves a 2-pixel ring of the full-size hover fill visible
                // around it.
                Rectangle rtBorder = new Rectangle(2, 2, this.Width - 4, this.Height - 4);
                Rectangle rtHoverBorder = new Rectangle(0, 0, this.Width, this.Height);
                switch (enmEventType)
                {
                    case EventType.Normal:
                        // Keeps a previously chosen normalColor, so after a Select paint the
                        // Normal state still uses SelectionColor until a Leave paint resets it.
                        if (normalColor == default(Color))
                        {
                            normalColor = CustomStyle.NormalColor;
                        }
                        brush = new SolidBrush(normalColor);
                        break;

                    // Overwrites the cached normalColor, which later Normal, Hover and Enter
                    // paints reuse.
                    case EventType.Select:
                        normalColor = CustomStyle.SelectionColor;
                        brush = new SolidBrush(normalColor);
                        break;

                    case EventType.Hover:
                    case EventType.Enter:
                        if (normalColor == default(Color))
                        {
                            normalColor = CustomStyle.NormalColor;
                        }
                        brush = new SolidBrush(normalColor);
                        // Only these two states create a pen, which lets DrawRoundedRectangle draw
                        // the hover frame.
                        myPen = new Pen(CustomStyle.MouseHoverBorderColor);
                        break;

                    case EventType.Click:
                        brush = new SolidBrush(CustomStyle.ClickColor);
                        break;

                    case EventType.Disable:
                        // Disabled fill is a fixed gray that does not depend on CustomStyle.
                        brush = new SolidBrush(Color.FromArgb(157, 157, 157));
                        break;

                    case EventType.Leave:
                        // Resets the cache, so a selection color picked up from Select stops
                        // showing once focus is lost.
                        normalColor = CustomStyle.NormalColor;
                        brush = new SolidBrush(normalColor);
                        break;
                }

                // Frame first, fill second: the inset fill covers the middle of the frame, whereas
                // the reverse order would cover the fill completely.
                DrawRoundedRectangle(pe.Graphics, rtHoverBorder, 4, myPen, Color.Transparent);
                pe.Graphics.FillRectangle(brush, rtBorder);

                Pen _p;
                // Dotted outline on the inset rectangle marks the keyboard-entry and pressed
                // states.
                if (enmEventType == EventType.Click || enmEventType == EventType.Enter)
                {
                    _p = new Pen(Color.FromArgb(80, 122, 134));
                    _p.DashStyle = DashStyle.Dot;
                    pe.Graphics.DrawRectangle(_p, rtBorder);
                    _p.Dispose();
                    _p = null;
                }

                // Text is drawn last, centered and word-wrapped across the whole client area, so
                // it sits above both fills.
                TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
                TextRenderer.DrawText(pe.Graphics, this.Text, this.Font, this.ClientRectangle, this.ForeColor, flags);

                // Disposes this paint's pen and brush and clears the fields, so a state that
                // creates no pen gets no hover frame on the next paint.
                if (myPen != null)
                {
                    myPen.Dispose();
                }
                brush.Dispose();
                myPen = null;
                brush = null;
            }
            catch
            {

            }
        }

        /// <summary>
        /// To customize Pain when mouse enter.
        /// </summary>
        protected override void OnMouseEnter(System.EventArgs e)
        {
            try
            {
                base.OnMouseEnter(e);
                enmEventType = EventType.Hover;
            }
            catch { }
        }

        /// <summary>
        /// To customize Paint when mouse leaves.
        /// </summary>
        protected override void OnMouseLeave(System.EventArgs e)
        {
            try
            {
                base.OnMouseLeave(e);
                enmEventType = EventType.Normal;
            }
            catch { }
        }

        /// <summary>
        /// To customize Paint when mouse down.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            try
            {
                base.OnMouseDown(mevent);
                // Pressed look; OnMouseUp returns to Normal and invalidates, so the pressed fill
                // lasts only until release.
                enmEventType = EventType.Click;
            }
            catch { }
        }

        /// <summary>
        /// To customize Paint when mouse is up.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            try
            {
                base.OnMouseUp(mevent);
                // Returning to Normal rather than Hover means the hover frame is gone after a
                // click until the mouse enters again.
                enmEventType = EventType.Normal;
                this.Invalidate();
            }
            catch { }
        }

        /// <summary>
        /// To customize Paint when control enters.
        /// </summary>
        protected override void OnEnter(System.EventArgs e)
        {
            try
            {
                base.OnEnter(e);
                enmEventType = EventType.Enter;
            }
            catch { }
        }

        /// <summary>
        /// To customize Paint when control leaves.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            try
            {
                base.OnLeave(e);
                enmEventType = EventType.Normal;
            }
            catch { }
        }

        /// <summary>
        /// To customize Paint when control's state changes.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            try
            {
                base.OnEnabledChanged(e);
                // Disabled maps to the gray fill, and re-enabling always goes to Normal, not back
                // to any earlier state.
                if (!this.Enabled)
                {
                    enmEventType = EventType.Disable;
                }
                else
                {
                    enmEventType = EventType.Normal;
                }
                this.Invalidate();
                // DoEvents processes pending window messages, including the paint just requested,
                // before returning.
                Application.DoEvents();
            }
            catch { }
        }

        /// <summary>
        /// To customize Paint when control gets focused.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus selects the SelectionColor fill, which also becomes the cached normalColor.
            enmEventType = EventType.Select;
        }

        /// <summary>
        /// To customize Paint when one of the key is lifted.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs kevent)
        {
            base.OnKeyUp(kevent);
            // Ends the pressed look begun in OnKeyPress; because normalColor may hold
            // SelectionColor, a focused button keeps that fill.
            enmEventType = EventType.Normal;
        }

        /// <summary>
        /// To customize Paint when control looses focus.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Leave rather than Normal, so the cached color goes back to NormalColor.
            enmEventType = EventType.Leave;
        }

        /// <summary>
        /// To customize Paint when key is pressed.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Key presses reuse the mouse-click fill and dotted outline.
            enmEventType = EventType.Click;
        }
        #endregion
    }

    #region CUSTOMBUTTON_COLORS
    /// <summary>
    /// Shared color defaults read by the CustomButton constructor; the fields are public and
    /// writable, and a change affects only buttons created afterwards.
    /// </summary>
    public class CustomButtonColor
    {
        /* Default Buttons.*/
        public static Color Default_Normal = Color.FromArgb(83, 145, 194);
        public static Color Default_Selection = Color.FromArgb(0, 113, 188);
        public static Color Default_MouseHoverBorder = Color.FromArgb(234, 183, 28);
        public static Color Default_Click = Color.FromArgb(30, 62, 143);

        /* Upgrade Button*/
        public static Color Upgrade_Normal = Color.FromArgb(243, 95, 92);
        public static Color Upgrade_Selection = Color.FromArgb(243, 95, 92);
        public static Color Upgrade_MouseOverBorder = Color.FromArgb(234, 183, 28);
        public static Color Upgrade_Click = Color.FromArgb(214, 76, 73);

        /*Change Backup Set*/
        public static Color ChangeBkpSet_Normal = Color.FromArgb(83, 145, 194);
    } 
    #endregion

    #region CUSTOMBUTTON_STYLE
    /// <summary>
    /// Holder for four colors; a fresh instance has all of them empty until CustomButton's
    /// constructor assigns its defaults.
    /// </summary>
    public class CustomButtonStyle
    {
        /// <summary>
        /// Gets or sets the color for normal Button.
        /// </summary>
        public Color NormalColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color of the border/curve when mouse move over.
        /// </summary>
        public Color MouseHoverBorderColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color of the button when mouse clicks.
        /// </summary>
        public Color ClickColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color of the button when selected.
        /// </summary>
        public Color SelectionColor
        {
            get;
            set;
        }
    } 
    #endregion
}
