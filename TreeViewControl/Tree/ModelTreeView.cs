// A WinForms tree view that shows an ITreeModel, reading the children of a node when it is first expanded.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TreeViewControl.Tree
{
    public class ModelTreeView : TreeView
    {
        private ITreeModel _model;

        /// <summary>
        /// Text shown for a model node; ToString when not set.
        /// </summary>
        public Func<object, string> NodeText { get; set; }

        /// <summary>
        /// Nodes for which this returns false are not shown; all are shown when not set.
        /// </summary>
        public Predicate<object> NodeFilter { get; set; }

        public ITreeModel Model
        {
            get { return _model; }
            set
            {
                if (_model != null)
                    _model.StructureChanged -= Model_StructureChanged;
                _model = value;
                if (_model != null)
                    _model.StructureChanged += Model_StructureChanged;
                Reload();
            }
        }

        public void Reload()
        {
            Nodes.Clear();
            if (_model != null)
                AddChildren(Nodes, TreePath.Empty);
        }

        /// <summary>
        /// The model path of a node: the model objects from the top node down to this one.
        /// </summary>
        public TreePath GetPath(TreeNode node)
        {
            List<object> path = new List<object>();
            for (TreeNode n = node; n != null; n = n.Parent)
                path.Insert(0, n.Tag);
            return new TreePath(path.ToArray());
        }

        private void AddChildren(TreeNodeCollection nodes, TreePath path)
        {
            foreach (object child in _model.GetChildren(path))
            {
                if (NodeFilter != null && !NodeFilter(child))
                    continue;
                TreeNode node = new TreeNode(NodeText != null ? NodeText(child) : child.ToString());
                node.Tag = child;
                // A branch gets one empty placeholder so it can be expanded; its real children
                // are read on the first expand.
                if (!_model.IsLeaf(new TreePath(path, child)))
                    node.Nodes.Add(new TreeNode());
                nodes.Add(node);
            }
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            if (!e.Cancel && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
            {
                BeginUpdate();
                try
                {
                    e.Node.Nodes.Clear();
                    AddChildren(e.Node.Nodes, GetPath(e.Node));
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        private void Model_StructureChanged(object sender, TreePathEventArgs e)
        {
            Reload();
        }
    }
}
