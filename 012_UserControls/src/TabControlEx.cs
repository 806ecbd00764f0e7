// A tab control that draws its own tab headers, in the font, alignment and style set on it.
using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>
    /// Header style switch; in OnDrawItem, only Prefences changes the drawing, by making the
    /// selected tab's text bold.
    /// </summary>
    public enum TabControlTypes
    {
        Default = 0,
        Prefences = 1
    }

    public class TabControlEx : TabControl
    {
        private int _headerHeight;

        public TabControlEx()
        {
            // OwnerDrawFixed makes the control raise DrawItem for every header, so OnDrawItem
            // paints all of them.
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.HeaderAlignment = ContentAlignment.MiddleCenter;
        }

        public ContentAlignment HeaderAlignment { get; set; }

        public Font HeaderFont { get; set; }

        /// <summary>
        /// Height of the tab headers; 0 keeps the item size as it is.
        /// </summary>
        public int HeaderHeight
        {
            get { return _headerHeight; }
            set
            {
                _headerHeight = value;
                // Only positive heights are applied, and the tab width is kept; 0 or less is
                // stored but leaves ItemSize unchanged.
                if (value > 0)
                    this.ItemSize = new Size(this.ItemSize.Width, value);
            }
        }

        public TabControlTypes ControlType { get; private set; }

        /// <summary>
        /// A value outside the enum is stored as it is and draws like Default, since only Prefences
        /// is tested.
        /// </summary>
        public void SetControlType(int type)
        {
            SetControlType((TabControlTypes)type);
        }

        public void SetControlType(TabControlTypes type)
        {
            this.ControlType = type;
            // Repaints so the headers pick up the new style.
            this.Invalidate();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            // Indexes outside the range of tab pages are skipped.
            if (e.Index < 0 || e.Index >= this.TabPages.Count)
                return;
            bool selected = (e.Index == this.SelectedIndex);
            Color back = selected ? Color.FromArgb(251, 251, 251) : Color.FromArgb(232, 232, 232);
            using (SolidBrush brush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
            // When HeaderFont is not set, the control's Font is used.
            Font font = this.HeaderFont ?? this.Font;
            // The preferences style marks the selected tab in bold.
            bool bold = selected && this.ControlType == TabControlTypes.Prefences;
            // Only the bold copy made here is disposed after drawing; the HeaderFont or Font it
            // was made from stays in use.
            Font textFont = bold ? new Font(font, FontStyle.Bold) : font;
            // The text area is the tab's bounds narrowed by 6 pixels on each side; a title too
            // long for it is cut off with an ellipsis.
            TextRenderer.DrawText(e.Graphics, this.TabPages[e.Index].Text, textFont, Rectangle.Inflate(e.Bounds, -6, 0), Color.Black, GetTextFlags(this.HeaderAlignment));
            if (bold)
                textFont.Dispose();
        }

        /// <summary>
        /// Maps a ContentAlignment to one horizontal flag and one vertical flag: BottomLeft gives
        /// Left | Bottom, and MiddleCenter gives HorizontalCenter | VerticalCenter.
        /// </summary>
        private static TextFormatFlags GetTextFlags(ContentAlignment alignment)
        {
            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            switch (alignment)
            {
                case ContentAlignment.TopLeft: case ContentAlignment.MiddleLeft: case ContentAlignment.BottomLeft:
                    flags |= TextFormatFlags.Left; break;
                case ContentAlignment.TopRight: case ContentAlignment.MiddleRight: case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Right; break;
                // Center values, and any value that is not a defined alignment, fall through to
                // the centred flags.
                default:
                    flags |= TextFormatFlags.HorizontalCenter; break;
            }
            switch (alignment)
            {
                case ContentAlignment.TopLeft: case ContentAlignment.TopCenter: case ContentAlignment.TopRight:
                    flags |= TextFormatFlags.Top; break;
                case ContentAlignment.BottomLeft: case ContentAlignment.BottomCenter: case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Bottom; break;
                default:
                    flags |= TextFormatFlags.VerticalCenter; break;
            }
            return flags;
        }
    }
}
