using System;

namespace UserControls
{
    /// <summary>
    /// Encapsulates size for the backup set.
    /// </summary>
    public class BackupSetSizeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Size for a backup set.
        /// </summary>
        private string _size;

        /// <summary>
        /// Initializes size.
        /// </summary>
        /// <param name="size">size for particular backup set.</param>
        public BackupSetSizeChangedEventArgs(string size)
        {
            // The size stays as the caller's text and is not parsed or checked; null and empty are
            // passed through.
            _size = size;
        }

        /// <summary>
        /// Gets the size for a particular backup set.
        /// </summary>
        public string Size
        {
            get
            {
                // Read-only after construction, so every handler of one event sees the same size.
                return _size;
            }
        }

    }
}
