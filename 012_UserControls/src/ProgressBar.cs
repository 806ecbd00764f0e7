// A painted progress bar with a text on it; with RedEnd its fill turns red as it nears full.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>
    /// Value is a percentage rather than a min/max range; painting draws the background, then the
    /// fill, then the border, and finally the text on top.
    /// </summary>
    public class ProgressBar : Control
    {
        private int _value;
        private string _progressText = string.Empty;

        public ProgressBar()
        {
            // The control paints itself with double buffering and repaints on every resize, so the
            // fill width follows the control's width.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            this.StartColor = Color.FromArgb(0, 211, 40);
        }

        /// <summary>
        /// Percentage filled, kept between 0 and 100.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                // Out-of-range values are clamped: 150 is stored as 100 and -5 as 0.
                _value = Math.Max(0, Math.Min(100, value));
                Invalidate();
            }
        }

        public string ProgressText
        {
            get { return _progressText; }
            set
            {
                // Null is stored as an empty string, so OnPaint never receives null text.
                _progressText = value ?? string.Empty;
                Invalidate();
            }
        }

        public Point ProgressTextLocation { get; set; }

        public bool RedEnd { get; set; }

        public Color StartColor { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Width - 1 and Height - 1 keep the one-pixel border inside the control.
            Rectangle bounds = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            using (SolidBrush back = new SolidBrush(Color.FromArgb(230, 230, 230)))
            {
                e.Graphics.FillRectangle(back, bounds);
            }
            // Integer math: a 201-pixel-wide control gives bounds 200 wide, so a Value of 33 fills
            // 200 * 33 / 100 = 66 pixels.
            int fill = bounds.Width * _value / 100;
            if (fill > 0)
            {
                Rectangle filled = new Rectangle(0, 0, fill, bounds.Height);
                // The end colour goes from the start colour to red as the bar fills.
                Color endColor = RedEnd ? Blend(StartColor, Color.Red, _value / 100f) : StartColor;
                // The brush rectangle is one pixel wider than the fill and never narrower than 2
                // pixels.
                using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, Math.Max(fill, 1) + 1, bounds.Height), StartColor, endColor, LinearGradientMode.Horizontal))
                {
                    e.Graphics.FillRectangle(brush, filled);
                }
            }
            using (Pen border = new Pen(Color.FromArgb(143, 143, 143)))
            {
                e.Graphics.DrawRectangle(border, bounds);
            }
            // The text is drawn at ProgressTextLocation, which is the top-left corner (0, 0)
            // unless it is set.
            TextRenderer.DrawText(e.Graphics, _progressText, this.Font, this.ProgressTextLocation, this.ForeColor);
        }

        private static Color Blend(Color from, Color to, float amount)
        {
            // Mixes each channel linearly and drops alpha, so the result is opaque; halfway from
            // (0, 211, 40) to red gives (127, 105, 20).
            return Color.FromArgb((int)(from.R + (to.R - from.R) * amount), (int)(from.G + (to.G - from.G) * amount), (int)(from.B + (to.B - from.B) * amount));
        }
    }
}
