// Event data a tree model raises when nodes or the structure under a path change.
using System;

namespace TreeViewControl.Tree
{
    public class TreePathEventArgs : EventArgs
    {
        public TreePathEventArgs()
        {
            Path = TreePath.Empty;
        }

        public TreePathEventArgs(TreePath path)
        {
            // A null path becomes TreePath.Empty, so handlers can read Path without a null check;
            // ModelTreeView's StructureChanged handler reloads the whole tree and ignores the
            // path.
            Path = path ?? TreePath.Empty;
        }

        public TreePath Path { get; private set; }
    }

    public class TreeModelEventArgs : TreePathEventArgs
    {
        public TreeModelEventArgs(TreePath parent, object[] children)
            : this(parent, null, children)
        {
        }

        public TreeModelEventArgs(TreePath parent, int[] indices, object[] children)
            : base(parent)
        {
            // Null arrays become empty ones; the two-argument constructor always leaves Indices
            // empty, so Indices can be shorter than Children.
            Children = children ?? new object[0];
            Indices = indices ?? new int[0];
        }

        public object[] Children { get; private set; }

        public int[] Indices { get; private set; }
    }
}
