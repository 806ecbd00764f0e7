// The data side of the tree view: a model hands out the children of a path, and tells leaves apart.
using System;
using System.Collections;

namespace TreeViewControl.Tree
{
    /// <summary>
    /// Marker for the objects a model hands to the tree.
    /// </summary>
    public interface IItem
    {
    }

    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);
        bool IsLeaf(TreePath treePath);

        event EventHandler<TreeModelEventArgs> NodesChanged;
        event EventHandler<TreeModelEventArgs> NodesInserted;
        event EventHandler<TreeModelEventArgs> NodesRemoved;
        event EventHandler<TreePathEventArgs> StructureChanged;
    }
}
