// Folder and file browse dialogs: a tree over Custom.Model (default backup set places, local and network drives).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TreeViewControl.Tree;
using UserControls.Custom;

namespace UserControls
{
    /// <summary>
    /// Base of both dialogs: a subclass decides which items the tree shows (ShowItem) and what OK
    /// takes (AcceptSelection), while this class builds the tree, the caption and the buttons.
    /// </summary>
    public abstract class LocalBrowseDialog : Form
    {
        protected ModelTreeView treeView;
        private Label lblCaption;
        private CustomButton btnOK;
        private CustomButton btnCancel;
        private Model model;

        protected LocalBrowseDialog()
        {
            this.lblCaption = new Label() { Dock = DockStyle.Top, Height = 30, Padding = new Padding(6, 8, 6, 0) };
            this.treeView = new ModelTreeView() { Dock = DockStyle.Fill, HideSelection = false };
            this.treeView.NodeText = item => ((BaseItem)item).Name;
            this.treeView.NodeFilter = item => ShowItem((BaseItem)item);
            Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 44 };
            // OK has no DialogResult of its own, so the dialog closes through it only when
            // AcceptSelection returns true; Cancel closes through its DialogResult, and Esc works
            // through CancelButton.
            this.btnOK = new CustomButton() { Name = "btnOK", Text = "OK", Size = new Size(80, 28), Location = new Point(210, 8) };
            this.btnCancel = new CustomButton() { Name = "btnCancel", Text = "Cancel", Size = new Size(80, 28), Location = new Point(300, 8), DialogResult = DialogResult.Cancel };
            this.btnOK.Click += new EventHandler(btnOK_Click);
            buttons.Controls.Add(this.btnOK);
            buttons.Controls.Add(this.btnCancel);
            // Docking is laid out from the last-added control back, so the caption and the button
            // panel take their edges first and the tree, added first, fills the space between
            // them.
            this.Controls.Add(this.treeView);
            this.Controls.Add(buttons);
            this.Controls.Add(this.lblCaption);
            this.CancelButton = this.btnCancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(400, 460);
            this.Load += new EventHandler(LocalBrowseDialog_Load);
            this.FormClosing += new FormClosingEventHandler(LocalBrowseDialog_FormClosing);
        }

        public string Caption
        {
            get { return lblCaption.Text; }
            set
            {
                lblCaption.Text = value;
                this.Text = value;
            }
        }

        protected abstract bool ShowItem(BaseItem item);

        /// <summary>
        /// Takes the chosen entries; false keeps the dialog open.
        /// </summary>
        protected abstract bool AcceptSelection();

        private void LocalBrowseDialog_Load(object sender, EventArgs e)
        {
            // A new model rooted at "My Computer" is built on each load, and the first node is
            // expanded so its children are visible at once.
            this.model = new Model("My Computer");
            this.treeView.Model = this.model;
            if (this.treeView.Nodes.Count > 0)
                this.treeView.Nodes[0].Expand();
        }

        private void LocalBrowseDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The model is only set in Load, hence the null check before telling it to cancel its
            // threads.
            if (this.model != null)
                this.model.CancelThreads = true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (AcceptSelection())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        protected BaseItem SelectedItem
        {
            // Null when nothing is selected or the selected node's Tag is not a BaseItem.
            get { return treeView.SelectedNode != null ? treeView.SelectedNode.Tag as BaseItem : null; }
        }
    }

    public class LocalFolderBrowseDialog : LocalBrowseDialog
    {
        public string SelectedFolder { get; private set; }

        protected override bool ShowItem(BaseItem item)
        {
            // Every item except a FileItem is shown.
            return !(item is FileItem);
        }

        protected override bool AcceptSelection()
        {
            BaseItem item = SelectedItem;
            // Nothing selected or the root selected returns false, so OK does nothing and the
            // dialog stays open.
            if (item == null || item is RootItem)
                return false;
            SelectedFolder = item.ItemPath;
            return true;
        }
    }

    public class LocalFileBrowseDialog : LocalBrowseDialog
    {
        /// <summary>
        /// The default "*.*" means every file; _filterRegex is built from the pattern on first use
        /// in ShowItem.
        /// </summary>
        private string _filter = "*.*";
        private Regex _filterRegex;

        public LocalFileBrowseDialog()
        {
            // Network drives are listed unless a caller turns this off.
            IncludeNetworkDrive = true;
            FileName = string.Empty;
            FileNames = new List<string>();
        }

        /// <summary>
        /// Wildcard pattern the listed files must match, e.g. "*.dmp".
        /// </summary>
        public string Filter
        {
            get { return _filter; }
            set
            {
                _filter = string.IsNullOrEmpty(value) ? "*.*" : value;
                // Clearing the cached regex makes ShowItem build it again from the new pattern.
                _filterRegex = null;
            }
        }

        public bool IsMultiSelect
        {
            get { return treeView.CheckBoxes; }
            set { treeView.CheckBoxes = value; }
        }

        public bool IncludeNetworkDrive { get; set; }

        public string FileName { get; private set; }

        public List<string> FileNames { get; private set; }

        protected override bool ShowItem(BaseItem item)
        {
            if (item is FileItem)
            {
                if (_filterRegex == null)
                    _filterRegex = new Regex("^" + Regex.Escape(_filter).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
                // "*.*" is treated as all files, including names without a dot, which its own
                // regex ^.*\..*$ would refuse.
                return _filter == "*.*" || _filterRegex.IsMatch(Path.GetFileName(item.ItemPath));
            }
            // Network drives carry image index 4 (see Custom.Model).
            return IncludeNetworkDrive || !(item is DirectoryItem && item.ImageIndex == 4);
        }

        protected override bool AcceptSelection()
        {
            // FileNames is replaced on every OK, so a refused attempt leaves it empty rather than
            // holding an earlier choice; FileName keeps its previous value in that case.
            FileNames = new List<string>();
            // With check boxes on, every checked node holding a BaseItem counts, whatever its
            // kind, and FileName is the first one found in tree order; without them, only the
            // selected node counts, and it must be a FileItem.
            if (IsMultiSelect)
            {
                CollectChecked(treeView.Nodes);
                if (FileNames.Count == 0)
                    return false;
                FileName = FileNames[0];
                return true;
            }
            FileItem item = SelectedItem as FileItem;
            if (item == null)
                return false;
            FileName = item.ItemPath;
            FileNames.Add(FileName);
            return true;
        }

        private void CollectChecked(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // Walks the whole tree depth-first, so checked nodes under unchecked parents are
                // collected too.
                if (node.Checked && node.Tag is BaseItem)
                    FileNames.Add(((BaseItem)node.Tag).ItemPath);
                CollectChecked(node.Nodes);
            }
        }
    }
}
