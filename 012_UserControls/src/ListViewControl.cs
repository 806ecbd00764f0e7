/*
 * Wraps an owner-drawn, checkbox-enabled details list view in a user control. The control draws
 * its own column headers with sort glyphs, an optional custom item layout, a one-pixel border, and
 * a header "select all" checkbox. Layout flows from the control's Load and Resize events into the
 * inner list view's Resize handler, which sizes columns by a fixed formula for the three default
 * columns or proportionally when dynamic columns are enabled. Check state is mirrored into
 * Search_Cache, keyed by item text, so the header checkbox can follow the items. Sorting goes
 * through ListViewItemComparer, which parses each column's text according to the header's Tag,
 * whether started by a header click or by the public Sort overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using IDComponent.Utility;
using UserControls.Utility;

namespace UserControls
{
    public class ListViewControl : UserControl
    {
        /// <summary>
        /// Static, so it is shared by every instance: each constructor overwrites it for all of
        /// them. It is read each time a column header's text is drawn.
        /// </summary>
        public static string strFontName = "Arial";
        /// <summary>
        /// To enable adding columns dynamically
        /// </summary>
        [Category("Boolean")]
        [Description("To enable adding columns dynamically")]
        [DefaultValue("False")]
        public Boolean EnableDynamicColumns { get; set; }

        [Category("Boolean")]
        [Description("To enable sorting on column header click")]
        [DefaultValue("False")]
        public Boolean IsSorting { get; set; }

        /// <summary>
        /// Last known widths of the first three columns. They are refreshed on load, on list resize
        /// and on header paint when dynamic columns are off, and they are only read in the width
        /// comparison in the header-draw handler.
        /// </summary>
        int m_prvColumnOneWidth;
        int m_prvColumnTwoWidth;
        int m_prvColumnThreeWidth;
        /// <summary>
        /// Maps an item's text to its checked state. Items with the same text share one entry, and
        /// entries stay after their items are removed from the list.
        /// </summary>
        public Dictionary<string, bool> Search_Cache;
        /// <summary>
        /// Set when the user drags a column width. The next header paint reads it to refit the last
        /// column and then clears it. It is also cleared whenever the outer control resizes.
        /// </summary>
        bool bIsColumnSizeChanged;
        private ComboBox cmb;
        private IContainer components;
        private ColumnHeader _Name;
        private ColumnHeader _Size;
        private ColumnHeader _ModifiedDate;
        public BufferdListView m_ListViewControl;
        public CheckBox chk_Selectall;
        private ImageList imlSmall;
        /// <summary>
        /// Index of the column last sorted by a header click; -1 means no click sort has happened
        /// yet. The header painter uses it to choose each column's glyph.
        /// </summary>
        private int sortColumn = -1;

        public ListViewControl()
        {
            // The font is fetched before InitializeComponent, so it is already set when the first
            // header is painted.
            strFontName = Util.GetSysFont();
            InitializeComponent();
            this.Load += new EventHandler(ListViewControl_Load);
            Search_Cache = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Load event for the control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ListViewControl_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs at Load rather than in the constructor so the designer or the parent has
                // already set the control's final size and the boolean properties.
                InitializeListView();
                // Adjusting the width of the columns
                if (!EnableDynamicColumns)
                {
                    // Integer division on the list width: at 560 px this gives 280 + 112 - 250 =
                    // 142 px for the name column. Columns 1 and 2 must exist; if they do not, the
                    // catch ends the method before the last column is fitted.
                    m_ListViewControl.Columns[0].Width = m_ListViewControl.Width / 2 + m_ListViewControl.Width / 5 - 250;
                    m_prvColumnOneWidth = m_ListViewControl.Columns[0].Width;
                    m_prvColumnTwoWidth = m_ListViewControl.Columns[1].Width;
                    m_prvColumnThreeWidth = m_ListViewControl.Columns[2].Width;
                }
                // A width of -2 makes the list view size the last column to fill the remaining
                // client width, so no empty strip is left to the right.
                m_ListViewControl.Columns[m_ListViewControl.Columns.Count - 1].Width = -2;
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Write-only. Setting it to true inserts a column at index 1, shifting Size and Date
        /// Modified to 2 and 3, so every fixed-index width rule in this class then applies to the
        /// new column order. Each true assignment inserts another column, and false does nothing.
        /// </summary>
        public bool VersionColumn
        {
            set
            {
                if (value == true)
                {
                    ColumnHeader col = new ColumnHeader();
                    col.Width = 90;
                    col.Text = LocalizationUtility.GetLocalizedMessage("LBL_MAINUI_VERSION");
                    // The "int" tag makes ListViewItemComparer parse this column's text as
                    // integers.
                    col.Tag = "int";
                    m_ListViewControl.Columns.Insert(1, col);
                }
            }
        }
        /// <summary>
        /// Property setter to indicate whether checkbox should be shown or not
        /// </summary>
        [Description("To show checkbox")]
        [Category("String")]
        [DefaultValue("")]
        public bool ChkSelectAll
        {
            // Reads and writes the header checkbox's checked state only; visibility is controlled
            // through chk_Selectall directly.
            get
            {
                return chk_Selectall.Checked;
            }
            set
            {
                chk_Selectall.Checked = value;
            }
        }

        /// <summary>
        /// Method that propagates the DrawItem event so that it will be handled by parent use control
        /// </summary>
        public bool PropagateItemDrawEvent
        {
            // Write-only. True detaches this class's DrawItem handler so only handlers attached by
            // the parent paint the items. False attaches another copy of it. The handler is
            // already attached once in InitializeComponent, so each true removes one subscription
            // and each false adds one.
            set
            {
                if (value == true)
                {
                    m_ListViewControl.DrawItem -= new DrawListViewItemEventHandler(m_ListViewControl_DrawItem);
                }
                else
                {
                    m_ListViewControl.DrawItem += new DrawListViewItemEventHandler(m_ListViewControl_DrawItem);
                }
            }
        }

        /// <summary>
        /// Initialize the list view controla and all its properties
        /// </summary>
        private void InitializeListView()
        {
            try
            {
                // The list view is inset by one pixel on every side, which leaves room for the
                // border lines drawn in ListViewControl_Paint.
                m_ListViewControl.Width = this.Width - 2;
                m_ListViewControl.Height = this.Height - 2;
                m_ListViewControl.Location = new Point(1, 1);
                // The checkbox is added to Controls before the list view, so it sits above it in
                // z-order, over the left end of the header row. The header painter shifts text
                // right when it is visible.
                this.chk_Selectall.Location = new Point(5, 5);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Paint the upper left hand side of the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListViewControl_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Draws just outside the list view's bounds, with darker lines on the top and left
                // and lighter lines on the bottom and right, which gives the list a sunken edge.
                Rectangle r = this.m_ListViewControl.Bounds;
                e.Graphics.DrawLine(new Pen(Color.FromArgb(255, 143, 143, 143)), r.X - 2, r.Y - 1, r.Right - 1, r.Y - 1);
                e.Graphics.DrawLine(new Pen(Color.FromArgb(255, 143, 143, 143)), r.X - 1, r.Y, r.X - 1, r.Bottom);
                e.Graphics.DrawLine(new Pen(Color.FromArgb(255, 242, 240, 228)), r.X, r.Bottom, r.Right, r.Bottom);
                e.Graphics.DrawLine(new Pen(Color.FromArgb(255, 242, 240, 228)), r.Right, r.Top, r.Right, r.Bottom);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Method that overrides the draw functionality for the Colum headers 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ListViewControl_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            try
            {
                //Resize the column width
                if (!EnableDynamicColumns)
                {
                    // The cached widths are only resynchronised here; nothing else in this handler
                    // acts on a difference.
                    if (m_prvColumnOneWidth != m_ListViewControl.Columns[0].Width ||
                        m_prvColumnTwoWidth != m_ListViewControl.Columns[1].Width ||
                        m_prvColumnThreeWidth != m_ListViewControl.Columns[2].Width)
                    {
                        m_prvColumnOneWidth = m_ListViewControl.Columns[0].Width;
                        m_prvColumnTwoWidth = m_ListViewControl.Columns[1].Width;
                        m_prvColumnThreeWidth = m_ListViewControl.Columns[2].Width;
                    }
                }
                // The flag is set by ColumnWidthChanged after a user drag. Refitting here makes
                // the last column absorb the space the drag freed or used. With a single column,
                // that column takes the full list width instead.
                if (bIsColumnSizeChanged)
                {
                    //resize last column width
                    if (m_ListViewControl.Columns.Count > 1)
                    {
                        m_ListViewControl.Columns[m_ListViewControl.Columns.Count - 1].Width = -2;
                    }
                    else if (m_ListViewControl.Columns.Count == 1)
                    {
                        m_ListViewControl.Columns[0].Width = m_ListViewControl.Width;
                    }
                    bIsColumnSizeChanged = false;
                }
                // Fills the header cell background before the bevel lines are drawn over it: the
                // light top and left edges and the dark bottom and right edges make the raised
                // look.
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, 238, 238, 238)), e.Bounds.X, 0, e.Bounds.Width - 1, e.Bounds.Height - 1);
                Graphics Graph = e.Graphics;
                Rectangle r = e.Bounds;
                Pen colorOne = System.Drawing.SystemPens.ControlLightLight;
                Pen colorTwo = System.Drawing.SystemPens.ControlDark;
                Pen colorThree = System.Drawing.SystemPens.ControlDarkDark;
                Graph.DrawLine(colorOne, r.X, r.Y, r.Right, r.Y);
                Graph.DrawLine(colorThree, r.X, r.Bottom, r.Right, r.Bottom);
                Graph.DrawLine(colorThree, r.Right - 1, r.Y, r.Right - 1, r.Bottom - 1);
                Graph.DrawLine(colorOne, r.Left, r.Y + 1, r.Left, r.Bottom - 2);
                Graph.DrawLine(colorTwo, r.Right - 2, r.Y + 1, r.Right - 2, r.Bottom - 2);
                Graph.DrawLine(colorTwo, r.X, r.Bottom - 1, r.Right - 2, r.Bottom - 1);
                // Images in imlSmall are keyed "Down" (0), "Up" (1) and "Empty" (2). Before any
                // click sort, only column 1 shows the "Down" glyph. The sorted column shows "Up"
                // when ascending and "Down" otherwise, and every other column shows "Empty". Each
                // glyph is placed 10 px from the right edge and 3 px below the top.
                if (EnableDynamicColumns || IsSorting)
                {
                    if (sortColumn == -1 && e.ColumnIndex == 1)
                    {
                        SizeF bs = imlSmall.Images[0].Size;
                        Graph.DrawImage(imlSmall.Images[0], r.Right - 10 - bs.Width, r.Y + 3, bs.Width, bs.Height);
                    }
                    else if (e.ColumnIndex == sortColumn)
                    {

                        if (m_ListViewControl.Sorting == SortOrder.Ascending)
                        {
                            SizeF Size = imlSmall.Images[1].Size;
                            Graph.DrawImage(imlSmall.Images[1], r.Right - 10 - Size.Width, r.Y + 3, Size.Width, Size.Height);
                        }
                        else
                        {
                            SizeF Size = imlSmall.Images[0].Size;
                            Graph.DrawImage(imlSmall.Images[0], r.Right - 10 - Size.Width, r.Y + 3, Size.Width, Size.Height);
                        }
                    }
                    else
                    {
                        SizeF Size = imlSmall.Images[2].Size;
                        Graph.DrawImage(imlSmall.Images[2], r.Right - 10 - Size.Width, r.Y + 3, Size.Width, Size.Height);
                    }
                }
                // A new font is created on every header paint and released in the finally block,
                // so no font handle outlives the call.
                Font fonte = new Font(strFontName, 8.25F, FontStyle.Regular);
                try
                {
                    // When the select-all checkbox is visible it covers the start of the first
                    // header, so text moves 20 px in instead of 15. The same offset is applied to
                    // every column.
                    if (chk_Selectall.Visible)
                    {
                        e.Graphics.DrawString(e.Header.Text, fonte, Brushes.Black,
                        new Point(e.Bounds.X + 20, e.Bounds.Y + 3));
                    }
                    else
                    {
                        e.Graphics.DrawString(e.Header.Text, fonte, Brushes.Black,
                       new Point(e.Bounds.X + 15, e.Bounds.Y + 3));
                    }
                }
                finally
                {
                    if (fonte != null)
                    {
                        fonte.Dispose();
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Outer control resize. The flag is cleared before the list is resized, so the list view's
        /// own Resize handler, which runs for that size change, sees it clear and may reapply
        /// proportional widths.
        /// </summary>
        private void ListViewControl_Resize(object sender, EventArgs e)
        {
            try
            {
                bIsColumnSizeChanged = false;
                m_ListViewControl.Width = this.Width - 2;
                m_ListViewControl.Height = this.Height - 2;
                m_ListViewControl.Location = new Point(1, 1);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Modify drawing capability to draw check boxes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ListViewControl_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            try
            {
                // Only an instance whose Name is this exact string gets the custom item layout;
                // every other instance falls back to default drawing.
                if (this.Name == "lvwBkpDatabases")
                {
                    Color ListItemColor = e.Item.ForeColor;
                    

                    if (e.Item.Checked)
                    {
                        // The checkbox is drawn at a fixed x of 4 px, so this layout assumes no
                        // horizontal scroll offset.
                        CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(4, e.Bounds.Top + 1), System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
                        
                    }
                    else
                    {
                        CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(4, e.Bounds.Top + 1), System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                    }
                    Rectangle rect = e.Bounds;
                    // The highlight or background fill starts 20 px in, leaving the checkbox area
                    // unpainted by the selection colour.
                    Rectangle r = new Rectangle(rect.X + 20, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                    if ((e.State & ListViewItemStates.Selected) != 0)
                    {
                        e.Graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), r);
                        e.DrawFocusRectangle();
                        // Selected rows switch the text colour so it stays readable on the
                        // highlight fill.
                        ListItemColor = SystemColors.HighlightText;
                    }
                    else
                    {

                        SolidBrush BkBrush = new SolidBrush(m_ListViewControl.BackColor);
                        try
                        {
                            e.Graphics.FillRectangle(BkBrush, r);
                        }
                        finally
                        {
                            if (BkBrush != null)
                            {
                                BkBrush.Dispose();
                            }
                        }
                    }
                    // Text x-position: 22 px when the item has no image, 38 px when an image is
                    // drawn at x = 22 (16 px further along).
                    int imgexists = 22;
                    if (e.Item.ImageIndex != -1)
                    {

                        e.Graphics.DrawImage(e.Item.ImageList.Images[e.Item.ImageIndex], new Point(22, e.Bounds.Top + 1));
                        imgexists = 38;
                    }
                    e.Graphics.DrawString(e.Item.Text, e.Item.Font, new SolidBrush(ListItemColor), new PointF(imgexists, e.Bounds.Top + 2));
                    // The second subitem is drawn just past the first column. An item without a
                    // second subitem throws here, and the catch leaves the rest of the row
                    // unpainted.
                    e.Graphics.DrawString(e.Item.SubItems[1].Text, e.Item.Font, new SolidBrush(ListItemColor), new PointF(m_ListViewControl.Columns[0].Width + 5, e.Bounds.Top + 2));
                    // In Details view only the manual text above is drawn; other views also get
                    // the default text drawing.
                    if (m_ListViewControl.View != View.Details)
                        e.DrawText();
                }
                else
                {
                    // Lets the list view paint the item itself for every control not matched by
                    // name above.
                    e.DrawDefault = true;
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Resize function  to adjust the list view columns
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ListViewControl_Resize(object sender, EventArgs e)
        {
            // The last column is refitted first so the fixed or proportional widths below are
            // applied to a layout without a trailing gap.
            try
            {
                //Resize the column width
                m_ListViewControl.Columns[m_ListViewControl.Columns.Count - 1].Width = -2;
                if (!EnableDynamicColumns)
                {
                    // Same formula as at Load but with -50, so after a resize the name column is
                    // 200 px wider than at load. At 560 px: 280 + 112 - 50 = 342.
                    m_ListViewControl.Columns[0].Width = m_ListViewControl.Width / 2 + m_ListViewControl.Width / 5 - 50;
                    m_prvColumnOneWidth = m_ListViewControl.Columns[0].Width;
                    m_prvColumnTwoWidth = m_ListViewControl.Columns[1].Width;
                    m_prvColumnThreeWidth = m_ListViewControl.Columns[2].Width;
                }

                else if (m_ListViewControl.Columns.Count >= 5 && !bIsColumnSizeChanged)
                {
                    m_ListViewControl.Columns[0].Width = m_ListViewControl.Width / 4;
                    m_ListViewControl.Columns[1].Width = m_ListViewControl.Width / 4;
                    m_ListViewControl.Columns[2].Width = m_ListViewControl.Width / 7;
                    m_ListViewControl.Columns[3].Width = m_ListViewControl.Width / 7;
                    m_ListViewControl.Columns[4].Width = m_ListViewControl.Width / 7;
                    m_ListViewControl.Columns[5].Width = 30;
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Method to handle "Select All" link functionality
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chk_Selectall_Click(object sender, EventArgs e)
        {
            // Counts items between DoEvents calls. Because the check comes before the increment,
            // the UI gets a chance to repaint on items 1, 11, 21 and so on while many items are
            // being checked.
            int count = 0;
            try
            {
                if (chk_Selectall.Checked)
                {
                    foreach (ListViewItem item in m_ListViewControl.Items)
                    {
                        // Setting Checked raises ItemChecked for each item, which also writes
                        // Search_Cache. The direct write next to it keeps the cache correct even
                        // if that handler fails.
                        item.Checked = true;
                        Search_Cache[item.Text] = true;
                        if (count % 10 == 0)
                        {
                            Application.DoEvents();
                            count = 0;
                        }
                        count++;
                    }
                }
                else
                {
                    // Unchecking gives the UI no DoEvents break, unlike the checking path above.
                    foreach (ListViewItem item in m_ListViewControl.Items)
                    {
                        item.Checked = false;
                        Search_Cache[item.Text] = false;
                    }
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Event that will be triggered when checkboxes are being checked/uncheced
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ListViewControl_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            int Count = 0;
            try
            {
                // Any unchecked item clears the header checkbox at once.
                if (e.Item.Checked == false)
                {
                    chk_Selectall.CheckState = CheckState.Unchecked;
                    Search_Cache[e.Item.Text] = false;
                }
                else if (e.Item.Checked)
                {
                    Search_Cache[e.Item.Text] = true;
                    // Counts entries that are true until the first false one in enumeration order.
                    // The header is checked only if that run equals the item count. For example,
                    // three items all true gives 3 and the header is checked; any false entry met
                    // first stops the count short.
                    foreach (String key in Search_Cache.Keys)
                    {
                        if (Search_Cache[key])
                        {
                            Count++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (Count == m_ListViewControl.Items.Count)
                    {
                        chk_Selectall.CheckState = CheckState.Checked;
                    }
                }
            }
            catch
            {

            }
        }

        private void m_ListViewControl_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            try
            {
                // Only records the drag; the refit is deferred to the next header paint.
                bIsColumnSizeChanged = true;
            }
            catch
            {
                
            }
        }

        private void m_ListViewControl_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            try
            {
                if (IsSorting)
                {
                    // Columns at index 5 and above cannot be sorted by clicking.
                    if (e.Column >= 5)
                        return;
                    // Clicking a new column always starts ascending; clicking the same column
                    // again toggles the direction.
                    if (e.Column != sortColumn)
                    {
                        sortColumn = e.Column;
                        m_ListViewControl.Sorting = SortOrder.Ascending;
                    }
                    else
                    {
                        if (m_ListViewControl.Sorting == SortOrder.Ascending)
                            m_ListViewControl.Sorting = SortOrder.Descending;
                        else
                        {
                            m_ListViewControl.Sorting = SortOrder.Ascending;
                            m_ListViewControl.Columns[0].ImageIndex = 0;
                        }
                    }
                    // Every column gets the same image key for the current direction. The glyph
                    // actually painted comes from sortColumn in the header-draw handler.
                    for (int i = 0; i < m_ListViewControl.Columns.Count; i++)
                    {
                        switch (m_ListViewControl.Sorting)
                        {
                            case SortOrder.Ascending:
                                m_ListViewControl.Columns[i].ImageKey = "Up";
                                break;
                            case SortOrder.Descending:
                                m_ListViewControl.Columns[i].ImageKey = "Down";
                                break;
                            default:
                                m_ListViewControl.Columns[i].ImageKey = "Empty";
                                break;
                        }
                    }

                    // The comparer receives the header itself, so the header's Tag selects how
                    // values are parsed. Assigning a sorter makes the list view re-sort its items.
                    m_ListViewControl.ListViewItemSorter = new ListViewItemComparer(m_ListViewControl.Columns[e.Column], m_ListViewControl.Sorting);
                    m_ListViewControl.Refresh();
                }
            }
            catch { }
        }

        private void m_ListViewControl_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            try
            {
                // The width requested by the drag is tested, so no column can be dragged
                // below 50 px, while a narrower column can still be widened.
                if (e.NewWidth < 50)
                {
                    e.Cancel = true;
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Method that sorts the colum contents 
        /// </summary>
        /// <param name="columnindex">column index of the column based on which to sort</param>
        /// <param name="sortorder">Sorting order</param>
        public void Sort(int columnindex, SortOrder sortorder, Type columntype)
        {
            // columntype must not be null. Only DateTime changes parsing: every other type sorts
            // as plain strings.
            bool IsDateTimeColumn = columntype.Equals(typeof(DateTime));
            m_ListViewControl.ListViewItemSorter = new ListViewItemComparer(columnindex, sortorder, IsDateTimeColumn);
            m_ListViewControl.Refresh();
        }

        /// <summary>
        /// Method that sorts the colum contents 
        /// </summary>
        /// <param name="column"> ColumnHeader</param>
        /// <param name="sortorder">Sorting order</param>
        public void Sort(ColumnHeader column, SortOrder sortorder)
        {
            // Sorts by the header's Tag. A header with no Tag makes every comparison return 0, so
            // no reordering happens.
            m_ListViewControl.ListViewItemSorter = new ListViewItemComparer(column, sortorder);
            m_ListViewControl.Refresh();
        }

        /// <summary>
        /// components owns imlSmall. The child controls are released by the base class through
        /// Controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup. The locations given here are overwritten by InitializeListView and
        /// the Resize handlers. The Tags "string", "formattedsize" and "DateTime" select the
        /// comparer branch for the three default columns. OwnerDraw is required for the
        /// DrawColumnHeader and DrawItem handlers to run.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ListViewControl));
            this.chk_Selectall = new CheckBox();
            this.imlSmall = new ImageList(this.components);
            this.m_ListViewControl = new BufferdListView();
            this._Name = new ColumnHeader();
            this._Size = new ColumnHeader();
            this._ModifiedDate = new ColumnHeader();
            this.SuspendLayout();
            // 
            // chk_Selectall
            // 
            this.chk_Selectall.AutoSize = true;
            this.chk_Selectall.FlatAppearance.BorderColor = Color.Black;
            this.chk_Selectall.Location = new Point(54, 25);
            this.chk_Selectall.Name = "chk_Selectall";
            this.chk_Selectall.Size = new Size(15, 14);
            this.chk_Selectall.TabIndex = 23;
            this.chk_Selectall.UseVisualStyleBackColor = true;
            this.chk_Selectall.Visible = false;
            this.chk_Selectall.Click += new EventHandler(this.chk_Selectall_Click);
            // 
            // imlSmall
            // 
            this.imlSmall.ImageStream = (ImageListStreamer)resources.GetObject("imlSmall.ImageStream");
            this.imlSmall.TransparentColor = Color.FromArgb(238, 238, 238);
            this.imlSmall.Images.SetKeyName(0, "Down");
            this.imlSmall.Images.SetKeyName(1, "Up");
            this.imlSmall.Images.SetKeyName(2, "Empty");
            // 
            // m_ListViewControl
            // 
            this.m_ListViewControl.BorderStyle = BorderStyle.None;
            this.m_ListViewControl.CheckBoxes = true;
            this.m_ListViewControl.Columns.AddRange(new ColumnHeader[] { this._Name, this._Size, this._ModifiedDate });
            this.m_ListViewControl.Font = new Font("Arial", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.m_ListViewControl.FullRowSelect = true;
            this.m_ListViewControl.Location = new Point(50, 19);
            this.m_ListViewControl.Name = "m_ListViewControl";
            this.m_ListViewControl.OwnerDraw = true;
            this.m_ListViewControl.Size = new Size(372, 111);
            this.m_ListViewControl.SmallImageList = this.imlSmall;
            this.m_ListViewControl.TabIndex = 0;
            this.m_ListViewControl.UseCompatibleStateImageBehavior = false;
            this.m_ListViewControl.View = View.Details;
            this.m_ListViewControl.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this.m_ListViewControl_DrawColumnHeader);
            this.m_ListViewControl.Resize += new EventHandler(this.m_ListViewControl_Resize);
            this.m_ListViewControl.ItemChecked += new ItemCheckedEventHandler(this.m_ListViewControl_ItemChecked);
            this.m_ListViewControl.DrawItem += new DrawListViewItemEventHandler(this.m_ListViewControl_DrawItem);
            this.m_ListViewControl.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.m_ListViewControl_ColumnWidthChanged);
            this.m_ListViewControl.ColumnClick += new ColumnClickEventHandler(this.m_ListViewControl_ColumnClick);
            this.m_ListViewControl.ColumnWidthChanging += new ColumnWidthChangingEventHandler(this.m_ListViewControl_ColumnWidthChanging);
            // 
            // _Name
            // 
            this._Name.Tag = "string";
            this._Name.Text = "Name";
            this._Name.Width = 400;
            // 
            // _Size
            // 
            this._Size.Tag = "formattedsize";
            this._Size.Text = "Size";
            this._Size.Width = 150;
            // 
            // _ModifiedDate
            // 
            this._ModifiedDate.Tag = "DateTime";
            this._ModifiedDate.Text = "Date Modified";
            this._ModifiedDate.Width = 170;
            // 
            // ListViewControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.chk_Selectall);
            this.Controls.Add(this.m_ListViewControl);
            this.DoubleBuffered = true;
            this.Font = new Font("Arial", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "ListViewControl";
            this.Size = new Size(561, 150);
            this.Paint += new PaintEventHandler(this.ListViewControl_Paint);
            this.Resize += new EventHandler(this.ListViewControl_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    /// <summary>
    /// Compares two list items by the text of one subitem. The item is chosen either by index plus
    /// a DateTime flag or by a ColumnHeader whose Tag names the data type. Descending order negates
    /// the result. Any exception, such as an unparsable date or a missing subitem, makes the pair
    /// compare equal.
    /// </summary>
    class ListViewItemComparer : IComparer
    {
        private int col;
        private SortOrder sortOrder;
        private bool bDateColumn;
        ColumnHeader columnHeader;
        System.Collections.CaseInsensitiveComparer ObjectCompare = new System.Collections.CaseInsensitiveComparer();
        public ListViewItemComparer(int column, SortOrder order, bool IsDateTimeColumn)
        {
            col = column;
            sortOrder = order;
            bDateColumn = IsDateTimeColumn;
        }
        public ListViewItemComparer(ColumnHeader column, SortOrder sortorder)
        {
            columnHeader = column;
            sortOrder = sortorder;
        }
        public int Compare(object x, object y)
        {
            int CompareResult = 0;
            try
            {
                string DataType = "string";
                // Proceeds for the index-based constructor, or for a header that has a Tag. A
                // header without a Tag leaves the result at 0.
                if (columnHeader == null || columnHeader.Tag != null)
                {
                    if (columnHeader != null)
                        DataType = columnHeader.Tag.ToString();
                    else if (bDateColumn)
                        DataType = "DateTime";
                    // A header supplies its current Index, which reflects inserted columns;
                    // otherwise the stored index is used.
                    int index = columnHeader != null ? columnHeader.Index : col;
                    string xValue = ((ListViewItem)x).SubItems[index].Text;
                    string yValue = ((ListViewItem)y).SubItems[index].Text;

                    switch (DataType)
                    {
                        case "DateTime":
                            // Dates are accepted either in the current culture's short date plus
                            // long time pattern or in the fixed "yyyy/MM/dd H:mm:ss" form;
                            // anything else throws and the pair compares equal.
                            string ShortDatePattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " "
                                + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

                            string ISODateTimeFormat = @"yyyy/MM/dd H:mm:ss";
                            string[] formats = { ShortDatePattern, ISODateTimeFormat };
                            // 1/1/0001 is the null date format displayed when no date is present
                            DateTime XCompareDatetime;
                            // Empty cells become 1 January of year 1 at noon, so they sort before
                            // any real date in ascending order.
                            if (String.IsNullOrEmpty(xValue))
                                XCompareDatetime = new DateTime(1, 1, 1, 12, 0, 0, 0);
                            else
                                XCompareDatetime = DateTime.ParseExact(xValue, formats, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None);

                            DateTime YCompareDatetime;
                            if (String.IsNullOrEmpty(yValue))
                                YCompareDatetime = new DateTime(1, 1, 1, 12, 0, 0, 0);
                            else
                                YCompareDatetime = DateTime.ParseExact(yValue, formats, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None);

                            CompareResult = XCompareDatetime.CompareTo(YCompareDatetime);
                            break;
                        case "TimeSpan":
                            // Empty values become minus one second, so they sort before a zero
                            // duration. Text that fails to parse becomes TimeSpan.Zero because
                            // TryParse writes zero on failure.
                            TimeSpan xTimeSpan = new TimeSpan(0, 0, -1);
                            if (!String.IsNullOrEmpty(xValue))
                                TimeSpan.TryParse(xValue, out xTimeSpan);
                            TimeSpan yTimeSpan = new TimeSpan(0, 0, -1);
                            if (!String.IsNullOrEmpty(yValue))
                                TimeSpan.TryParse(yValue, out yTimeSpan);
                            CompareResult = xTimeSpan.CompareTo(yTimeSpan);
                            break;
                        case "formattedsize":
                            // Empty sizes become -1 so they sort before any converted size.
                            long xSize = -1, ySize = -1;
                            if (!String.IsNullOrEmpty(xValue))
                                xSize = Util.GetSizeinBytes(xValue);
                            if (!String.IsNullOrEmpty(yValue))
                                ySize = Util.GetSizeinBytes(yValue);
                            CompareResult = xSize.CompareTo(ySize);
                            break;
                        case "long":
                            // Empty stays -1, and non-numeric text becomes 0 because TryParse
                            // writes 0 on failure. For example, "", "abc" and "5" order as -1, 0
                            // and 5.
                            long xlongValue = -1, ylongValue = -1;
                            if (!String.IsNullOrEmpty(xValue))
                                long.TryParse(xValue, out xlongValue);
                            if (!String.IsNullOrEmpty(yValue))
                                long.TryParse(yValue , out ylongValue);
                            CompareResult = xlongValue.CompareTo(ylongValue);
                            break;
                        case "int":
                            // Same rule as the long branch: empty gives -1, unparsable text gives
                            // 0. Values beyond the int range also fail to parse and so become 0.
                            int xintValue = -1, yintValue = -1;
                            if (!String.IsNullOrEmpty(xValue))
                                int.TryParse(xValue, out xintValue);
                            if (!String.IsNullOrEmpty(yValue))
                                int.TryParse(yValue, out yintValue);
                            CompareResult = xintValue.CompareTo(yintValue);
                            break;
                        default:
                            // Covers "string" and any unrecognised Tag, using a culture-sensitive,
                            // case-sensitive comparison.
                            CompareResult = String.Compare(xValue, yValue);
                            break;
                    }
                    // Negating after the type-specific comparison keeps every branch ordered the
                    // same way in both directions.
                    if (sortOrder == SortOrder.Descending)
                        CompareResult *= -1;
                }
            }
            catch
            {
                CompareResult = 0;
            }
            return CompareResult;
        }
    }
}
