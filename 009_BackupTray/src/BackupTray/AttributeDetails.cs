/*
 * Holds the attribute values that Parser.XMLParser pulls from one self-closing tag, each kept as
 * the raw text between quotes and left empty when the attribute is missing.
 */
namespace BackupTray
{
    public class AttributeDetails
    {
        public string fName = string.Empty;
        public string fSize = string.Empty;
        public string frestype = string.Empty;
        public string fMod_Time = string.Empty;
        public string fVersion = string.Empty;
        public string fRefId = string.Empty;
        public string fType = string.Empty;
        public string fCumSize = string.Empty;
        public string fTottrfrate = string.Empty;
        public string fTrfrate = string.Empty;
        public string fTotpercentage = string.Empty;
        public string fTotelapse = string.Empty;
        public string fTotleft = string.Empty;
        public string fBkupstart = string.Empty;
        /// <summary>
        /// When XMLParser finds a non-empty desc, it fills only fUserName besides this field, and
        /// the file and progress fields keep their earlier values.
        /// </summary>
        public string fDesc = string.Empty;
        public string fCount = string.Empty;
        public string fTotalQuota = string.Empty;
        public string fUsedQuota = string.Empty;
        public string fQuatoError = string.Empty;
        public string fUserName = string.Empty;
    }
}
