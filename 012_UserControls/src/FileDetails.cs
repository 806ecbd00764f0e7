using System;
using System.Drawing;

namespace UserControls
{
    /// <summary>
    /// Encapsulates FileDetails.
    /// </summary>
    public class FileDetails
    {
        /// <summary>
        /// File path
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// File size
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// llast modified date
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// Icon if the file.
        /// </summary>
        public Image Img { get; set; }

        /// <summary>
        /// Type of the file
        /// </summary>
        public FileType Type { get; set; }
    }
}
