// Reads one progress line of the service ("<item attr="value" .../>") into AttributeDetails, for the WPF tray's progress views.
using System;

namespace IDComponent.Utility
{
    /// <summary>
    /// The attribute values of one progress line; a missing attribute reads as an empty string.
    /// </summary>
    public class AttributeDetails
    {
        public string fName = string.Empty;
        public string fSize = string.Empty;
        public string fType = string.Empty;
        public string fCumSize = string.Empty;
        public string fTottrfrate = string.Empty;
        public string fTrfrate = string.Empty;
        public string fTotpercentage = string.Empty;
        public string fTotelapse = string.Empty;
        public string fTotleft = string.Empty;
        public string fBkupstart = string.Empty;
        public string fDesc = string.Empty;
        public string fUserName = string.Empty;
        public string fBackUpsetName = string.Empty;
        public string DiskImageCompFiles = string.Empty;
        public string DiskImageRemFiles = string.Empty;
        public string FileBackedupFilesCount = string.Empty;
        public string FileRemainingFilesCount = string.Empty;
        public string FileCompletedSize = string.Empty;
        public string FileRemainingSize = string.Empty;
    }

    public class Parser
    {
        /// <summary>
        /// Fills fAttributes from one self-closing element; false when the line has another shape. The file counts
        /// come from completedfiles/remainingfiles, the completed and remaining sizes from cumsize and totrfsize.
        /// </summary>
        public bool XMLParser(string strData, ref AttributeDetails fAttributes, int optype)
        {
            try
            {
                // A line must start with "<" and end with "/>"; anything else, including null or
                // empty, returns false before any field is touched.
                if (string.IsNullOrEmpty(strData) || !strData.StartsWith("<") || !strData.EndsWith("/>"))
                    return false;
                fAttributes.fDesc = GetAttributeValue("desc=\"", strData);
                fAttributes.fName = GetAttributeValue("fname=\"", strData);
                // The leading space keeps the search off "cumsize=" and "totrfsize=", which both
                // contain "size=" and may come first in the line.
                fAttributes.fSize = GetAttributeValue(" size=\"", strData);
                fAttributes.fCumSize = GetAttributeValue("cumsize=\"", strData);
                fAttributes.fTotelapse = GetAttributeValue("telapse=\"", strData);
                fAttributes.fTotleft = GetAttributeValue("tleft=\"", strData);
                fAttributes.fTotpercentage = GetAttributeValue("totpers=\"", strData);
                fAttributes.fTottrfrate = GetAttributeValue("totrfsize=\"", strData);
                fAttributes.fTrfrate = GetAttributeValue("trfrate=\"", strData);
                fAttributes.fBkupstart = GetAttributeValue("bckstart=\"", strData);
                // The leading space keeps the search off any longer attribute name ending in
                // "type=".
                fAttributes.fType = GetAttributeValue(" type=\"", strData);
                fAttributes.fUserName = GetAttributeValue("username=\"", strData);
                fAttributes.fBackUpsetName = GetAttributeValue("bkpsetname=\"", strData);
                fAttributes.DiskImageCompFiles = GetAttributeValue("completedfiles=\"", strData);
                fAttributes.DiskImageRemFiles = GetAttributeValue("remainingfiles=\"", strData);
                // File backups report the same completedfiles and remainingfiles attributes, so
                // these are copies of the disk image counts.
                fAttributes.FileBackedupFilesCount = fAttributes.DiskImageCompFiles;
                fAttributes.FileRemainingFilesCount = fAttributes.DiskImageRemFiles;
                long lDone, lTotal;
                // When either value is missing or not a whole number, the two size fields are not
                // written and keep whatever this object held before.
                if (long.TryParse(fAttributes.fCumSize, out lDone) && long.TryParse(fAttributes.fTottrfrate, out lTotal))
                {
                    fAttributes.FileCompletedSize = Util.FormatSize(lDone);
                    // Example: cumsize 300 and totrfsize 1000 give 700 remaining; if cumsize
                    // passes the total, for instance 1200, Math.Max reports 0 instead of a
                    // negative size.
                    fAttributes.FileRemainingSize = Util.FormatSize(Math.Max(0, lTotal - lDone));
                }
                return true;
            }
            catch
            {
                // Any exception, such as a null fAttributes, also yields false, and fields set
                // before it stay filled.
                return false;
            }
        }

        /// <summary>
        /// The text between attribute name and the next double quote; file names get their XML entities decoded.
        /// </summary>
        private static string GetAttributeValue(string strAttribName, string sTemp_str)
        {
            // Only the first occurrence counts, so a matching pattern inside an earlier
            // attribute's value would be read instead.
            int iStart = sTemp_str.IndexOf(strAttribName);
            if (iStart < 0)
                return string.Empty;
            iStart += strAttribName.Length;
            int iEnd = sTemp_str.IndexOf("\"", iStart);
            // An empty value ("") and a missing closing quote (IndexOf gives -1) both end up here
            // as an empty string.
            if (iEnd <= iStart)
                return string.Empty;
            string sValue = sTemp_str.Substring(iStart, iEnd - iStart);
            if (strAttribName == "fname=\"")
            {
                // "&amp;" is decoded last so an escaped entity survives as text: "a&amp;lt;b"
                // becomes "a&lt;b", not "a<b".
                sValue = sValue.Replace("&apos;", "'").Replace("&quot;", "\"").Replace("&gt;", ">").Replace("&lt;", "<").Replace("&amp;", "&");
            }
            return sValue;
        }
    }
}
