// A path from the top of a tree model to one node, as the list of nodes passed on the way.
using System;

namespace TreeViewControl.Tree
{
    public class TreePath
    {
        /// <summary>
        /// The path of no nodes, the top of the model: ModelTreeView passes it to GetChildren to
        /// read the top-level nodes.
        /// </summary>
        public static readonly TreePath Empty = new TreePath();

        private readonly object[] _path;

        public TreePath()
        {
            _path = new object[0];
        }

        public TreePath(object node)
        {
            _path = new object[] { node };
        }

        public TreePath(object[] path)
        {
            // The given array is kept by reference, not copied, so FullPath hands out the caller's
            // array.
            _path = path ?? new object[0];
        }

        public TreePath(TreePath parent, object node)
        {
            // Copies the parent's nodes and appends node, leaving the parent unchanged; for
            // example, parent [A, B] and node C give [A, B, C]; parent must not be null.
            _path = new object[parent.FullPath.Length + 1];
            Array.Copy(parent.FullPath, _path, parent.FullPath.Length);
            _path[_path.Length - 1] = node;
        }

        public object[] FullPath
        {
            get { return _path; }
        }

        public object FirstNode
        {
            // FirstNode and LastNode both give null on an empty path.
            get { return _path.Length > 0 ? _path[0] : null; }
        }

        public object LastNode
        {
            get { return _path.Length > 0 ? _path[_path.Length - 1] : null; }
        }

        public bool IsEmpty()
        {
            return _path.Length == 0;
        }
    }
}
