// Hooks ListViewColumn objects onto a ListViewControl: it hands them their cells to draw and their clicks.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>
    /// Turns on owner drawing for the wrapped list view; each column registered through AddColumn
    /// draws its own cells and gets their clicks, while every other column falls back to default
    /// drawing.
    /// </summary>
    public class ListViewExtender
    {
        private readonly List<ListViewColumn> _columns = new List<ListViewColumn>();

        public ListViewExtender(ListViewControl listView)
        {
            this.ListView = listView;
            // With OwnerDraw on, DrawSubItem fires for every cell, so the handler must set
            // DrawDefault for the columns it does not own.
            listView.m_ListViewControl.OwnerDraw = true;
            listView.m_ListViewControl.DrawSubItem += new DrawListViewSubItemEventHandler(ListView_DrawSubItem);
            listView.m_ListViewControl.MouseClick += new MouseEventHandler(ListView_MouseClick);
        }

        public ListViewControl ListView { get; private set; }

        public Font Font
        {
            get { return ListView.m_ListViewControl.Font; }
        }

        public void AddColumn(ListViewColumn column)
        {
            column.Extender = this;
            _columns.Add(column);
        }

        private ListViewColumn GetColumn(int index)
        {
            // Find returns the first column with that index, or null; if two columns share a
            // ColumnIndex, the second is never used.
            return _columns.Find(column => column.ColumnIndex == index);
        }

        private void ListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            ListViewColumn column = GetColumn(e.ColumnIndex);
            if (column == null)
            {
                e.DrawDefault = true;
                return;
            }
            column.Draw(e);
        }

        private void ListView_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo info = ListView.m_ListViewControl.HitTest(e.Location);
            // Clicks that land outside any row or subitem are ignored.
            if (info.Item == null || info.SubItem == null)
                return;
            // The column is looked up from the clicked subitem's position within its row.
            ListViewColumn column = GetColumn(info.Item.SubItems.IndexOf(info.SubItem));
            if (column != null)
                column.MouseClick(e, info.Item, info.SubItem);
        }
    }
}
