/*
 * Holds plain data for styling custom buttons: fixed RGB palettes, a per-state color set, image
 * display settings, and per-corner radii with a combined accessor. The types share no state and
 * call nothing beyond their own property accessors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
    public class CustomButtonColor
    {
        /// <summary>
        /// Default palette: selection and click are darker than normal. These are static fields, so
        /// a change made here is seen by every reader.
        /// </summary>
        public static System.Drawing.Color Default_Normal = System.Drawing.Color.FromArgb(83, 145, 194);
        public static System.Drawing.Color Default_Selection = System.Drawing.Color.FromArgb(0, 113, 188);
        public static System.Drawing.Color Default_MouseHoverBorder = System.Drawing.Color.FromArgb(234, 183, 28);
        public static System.Drawing.Color Default_Click = System.Drawing.Color.FromArgb(30, 62, 143);

        /// <summary>
        /// The Upgrade palette uses the same RGB for normal and selection, so those two states look
        /// alike.
        /// </summary>
        public static System.Drawing.Color Upgrade_Normal = System.Drawing.Color.FromArgb(243, 95, 92);
        public static System.Drawing.Color Upgrade_Selection = System.Drawing.Color.FromArgb(243, 95, 92);
        public static System.Drawing.Color Upgrade_MouseOverBorder = System.Drawing.Color.FromArgb(234, 183, 28);
        public static System.Drawing.Color Upgrade_Click = System.Drawing.Color.FromArgb(214, 76, 73);

        /// <summary>
        /// Same RGB as Default_Normal.
        /// </summary>
        public static System.Drawing.Color ChangeBkpSet_Normal = System.Drawing.Color.FromArgb(83, 145, 194);
    }

    public class CustomButtonStyle
    {
        public Color NormalColor { get; set; }
        public Color MouseHoverBorderColor { get; set; }
        public Color ClickColor { get; set; }
        public Color SelectionColor { get; set; }
    }
    public class ImageButtonStyle
    {
        public Boolean ShowImage { get; set; }
        public Size ImageSize { get; set; }
        public Padding Padding { get; set; }
    }
    public class CornerRadius
    {
        /// <summary>
        /// Reads as the shared radius only when all four corners match, otherwise -1; for example
        /// 5,5,5,8 gives -1. Setting it writes the value to every corner, so a following get
        /// returns that value.
        /// </summary>
        public int All
        {
            get
            {
                if (this.TopLeft == this.TopRight && this.TopRight == this.BottomLeft && this.BottomLeft == this.BottomRight)
                    return TopLeft;
                else
                    return -1;
            }
            set
            {
                this.TopLeft = this.TopRight = this.BottomLeft = this.BottomRight = value;
            }
        }

        public int TopLeft { get; set; }
        public int TopRight { get; set; }
        public int BottomLeft { get; set; }
        public int BottomRight { get; set; }

        private void SetAll()
        {
            if (this.TopLeft == this.TopRight && this.TopRight == this.BottomLeft && this.BottomLeft == this.BottomRight)
                this.All = this.TopLeft;
            else
                this.All = -1;
        }
    }
}
