/*
 * Base class for a list view column that draws its own sub-items and reacts to clicks in them.
 * Subclasses supply Draw. The Extender links the column to its list view and font, and Font and
 * ListView return null until the Extender is set. MouseClick combines the mouse data with the
 * clicked item and sub-item, then raises Click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
    public abstract class ListViewColumn
    {
        public event EventHandler<ListViewColumnMouseEventArgs> Click;

        protected ListViewColumn(int columnIndex)
        {
            // Zero is accepted as the first column, and only negative indexes are rejected.
            if (columnIndex < 0)
                throw new ArgumentException(null,"columnIndex");

            this.ColumnIndex = columnIndex;
        }

        public virtual ListViewExtender Extender { get; protected internal set; }

        public int ColumnIndex { get; private set; }

        public abstract void Draw(DrawListViewSubItemEventArgs e);

        public virtual Font Font
        {
            get 
            {
                if (Extender != null)
                    return Extender.Font;
                else
                    return null;
            }
        }

        public ListViewControl ListView
        {
            get
            {
                if (Extender != null)
                    return Extender.ListView;
                else
                    return null;
            }
        }

        /// <summary>
        /// Click is raised only when a handler is attached, and the new args copy button, clicks,
        /// position and wheel delta from e.
        /// </summary>
        public virtual void MouseClick(MouseEventArgs e, ListViewItem item, ListViewItem.ListViewSubItem subItem)
        {
            if (Click != null)
                Click(this,
                    new ListViewColumnMouseEventArgs(e,item,subItem));
        }

        /// <summary>
        /// Only the sub-item's rectangle is repainted, so other cells are left alone. Nothing
        /// happens before an Extender is assigned.
        /// </summary>
        public virtual void Invalidate(ListViewItem item, ListViewItem.ListViewSubItem subItem)
        {
            if (Extender != null)
                Extender.ListView.Invalidate(subItem.Bounds);
        }
    }
}
