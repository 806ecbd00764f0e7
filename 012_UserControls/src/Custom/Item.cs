/*
 * Models the entries of a file-system tree for a tree-view control. An abstract base holds each
 * entry's path, icon, size, date, parent link, check state, image index and exclusion flag.
 * Subclasses differ in how Name relates to ItemPath and in their default ImageIndex. Folder and
 * file items show the last path segment and move the item on disk when renamed. Root, directory
 * and special items ignore renames.
 */
using System;
using System.Windows.Forms;
using TreeViewControl.Tree;
using System.Drawing;
using System.IO;

namespace UserControls.Custom
{
    /// <summary>
    /// State lives here, but Name is abstract, so ItemName and every rename go through the
    /// subclass's logic.
    /// </summary>
    public abstract class BaseItem : IItem
    {
        Image _icon;
        BaseItem _parent;
        CheckState _checkState;
        bool _isRoot;
        /// <summary>
        /// Path, size and date start as empty strings rather than null.
        /// </summary>
        String _path = "";
        String _size = "";
        String _date = "";
        int _imageindex;
        bool isexcluded;

        public abstract String Name
        {
            get;
            set;
        }

        public String ItemPath
        {
            get { return _path; }
            set { _path = value; }
        }
        public Image Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        public String Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public String Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public BaseItem Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public CheckState CheckState
        {
            get { return _checkState; }
            set { _checkState = value; }
        }

        public bool IsRoot
        {
            get { return _isRoot; }
            set { _isRoot = value; }
        }

        /// <summary>
        /// ItemName forwards to Name, so assigning it on a FolderItem or FileItem moves that item
        /// on disk.
        /// </summary>
        public String ItemName
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        public int ImageIndex
        {
            get
            {
                return _imageindex;
            }
            set
            {
                _imageindex = value;
            }
        }

        public bool IsExcluded
        {
            get
            {
                return this.isexcluded;
            }
            set
            {
                isexcluded = value;
            }
        }
    }

    public class RootItem : BaseItem
    {

        /// <summary>
        /// The given name becomes ItemPath, and Name returns it whole with an empty setter, so a
        /// root item cannot be renamed.
        /// </summary>
        public RootItem(String name)
        {
            ItemPath = name;
            IsRoot = true;
            ImageIndex = 0;
        }

        public override String Name
        {
            get { return ItemPath; }
            set { }
        }
    }

    public class FolderItem : BaseItem
    {

        public FolderItem(String name, BaseItem parent)
        {
            ItemPath = name;
            Parent = parent;
            // Default image indexes by kind are root 0, directory 1, folder 2 and file 3.
            ImageIndex = 2;
        }

        public override String Name
        {
            get
            {
                return Path.GetFileName(ItemPath);
            }
            // Example: ItemPath C:\a\old renamed to "new" gives dir C:\a and newpath C:\a\new. The
            // move runs before ItemPath is updated, so if it throws, ItemPath keeps the old value.
            set
            {
                String dir = Path.GetDirectoryName(ItemPath);
                String newpath = Path.Combine(dir, value);
                Directory.Move(ItemPath, newpath);
                ItemPath = newpath;
            }
        }
    }

    public class FileItem : BaseItem
    {
        public FileItem(String name, BaseItem parent)
        {
            ItemPath = name;
            Parent = parent;
            ImageIndex = 3;
        }

        public override String Name
        {
            get
            {
                return Path.GetFileName(ItemPath);
            }
            // Works like FolderItem's rename but uses File.Move; ItemPath changes only after the
            // move succeeds.
            set
            {
                String dir = Path.GetDirectoryName(ItemPath);
                String newpath = Path.Combine(dir, value);
                File.Move(ItemPath, newpath);
                ItemPath = newpath;
            }
        }
    }

    public class DirectoryItem : BaseItem
    {

        public DirectoryItem(String name, BaseItem parent)
        {
            ItemPath = name;
            Parent = parent;
            ImageIndex = 1;
        }

        /// <summary>
        /// Same as the constructor above, except the caller chooses the image index instead of 1.
        /// </summary>
        public DirectoryItem(String name, BaseItem parent, int imgindex)
        {
            ItemPath = name;
            Parent = parent;
            ImageIndex = imgindex;
        }

        public override String Name
        {
            // The full path is the displayed name, and assignments are ignored.
            get { return ItemPath; }
            set { }
        }
    }

    public class SpecialItem : FolderItem
    {
        /// <summary>
        /// The base constructor sets ItemPath from name and ImageIndex to 2; the extra path is kept
        /// only in SplPath.
        /// </summary>
        public SpecialItem(String name, BaseItem parent, String path)
            : base(name, parent)
        {
            SplPath = path;
        }

        String _splpath;

        /// <summary>
        /// Name comes from ItemPath, not SplPath, and any exception from GetFileName yields an
        /// empty string. The empty setter replaces FolderItem's directory move, so renaming does
        /// nothing.
        /// </summary>
        public override String Name
        {
            get 
            {
                try
                {
                    return Path.GetFileName(ItemPath);
                }
                catch
                {
                    return String.Empty;
                }
            }
            set { }
        }

        public String SplPath
        {
            get { return _splpath; }
            set { _splpath = value; }
        }
    }
}
