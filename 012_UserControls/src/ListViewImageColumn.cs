/*
 * A column that paints one image centred in each sub-item cell and can lock its own width. Setting
 * the Extender hooks the width-changing event only if FixedWidth is already true at that moment,
 * so FixedWidth must be set before the column is attached. Draw runs once per cell.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace UserControls
{
    public class ListViewImageColumn : ListViewColumn
    {
        /// <summary>
        /// Rectangle.Empty means that no rectangle is remembered. Draw invalidates the remembered
        /// rectangle and clears it when a different cell is drawn.
        /// </summary>
        private Rectangle _hot = Rectangle.Empty;

        public ListViewImageColumn(int columnIndex, Image image) 
            : base(columnIndex)
        {
            this.Image = image;
        }

        public bool FixedWidth { get; set; }

        public bool DrawIfEmpty { get; set; }

        public Image Image { get; set; }

        public override ListViewExtender Extender
        {
            get { return base.Extender; }
            protected internal set
            {
                base.Extender = value;

                if(this.FixedWidth)
                    base.Extender.ListView.m_ListViewControl.ColumnWidthChanging +=new ColumnWidthChangingEventHandler(OnColumnWidthChanging);
            }
        }

        protected virtual void OnColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Only this column's resize is cancelled. NewWidth is reset to the current width so
            // the column stays the same size.
            if (e.ColumnIndex == this.ColumnIndex)
            {//Cancel the width change
                e.Cancel = true;
                e.NewWidth = this.ListView.m_ListViewControl.Columns[e.ColumnIndex].Width;
            }
        }


        public override void Draw(DrawListViewSubItemEventArgs e)
        {
            // Any exception while drawing is swallowed, so that cell stays unpainted and the list
            // view's paint goes on.
            try
            {
                if (_hot != Rectangle.Empty && _hot != e.Bounds)
                {//Need to invalidate old position
                    ListView.Invalidate(_hot);
                    _hot = Rectangle.Empty;
                }

                if (!DrawIfEmpty && String.IsNullOrEmpty(e.SubItem.Text))
                    return;

                Image image = this.Image;

                int x = 0;
                int y = 0;
                
                if (Image != null)
                {
                    // Integer centring, for example: a 40-wide cell and a 16-wide image give x =
                    // 20 - 8 = 12. An image wider than the cell gives a negative offset.
                    x = e.Bounds.Width / 2 - Image.Width / 2;
                    y = e.Bounds.Height / 2 - Image.Height / 2;
                }


                Point pos = new Point(e.Bounds.X + x, e.Bounds.Y + y);

                Point hotPos = e.Item.ListView.PointToClient(Control.MousePosition);

                // The points are the upper-left, upper-right and lower-left corners of the
                // destination, so DrawImage draws the image at its own size.
                Point[] points = new Point[3];
                points[0] = pos;
                points[1] = new Point(pos.X + Image.Width, pos.Y);
                points[2] = new Point(pos.X, pos.Y + Image.Height);

                e.Graphics.DrawImage(image, points);
            }
            catch{
            }
        }
    }
}
