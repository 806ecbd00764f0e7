using System;
using System.Collections.Generic;
using System.Web;

/// <summary>
/// <para>DataObject for AccountBlockSize and Index number for CDP Backup Set</para>
/// <para><b> Containing member</b></para>
/// <list type="number">
/// <item>
/// <term> ProfileName</term>
/// </item>
/// <item>
/// <term> UserName</term>
/// </item>
/// <item>
/// <term> ModifiedFileName</term>
/// </item>
/// <item>
/// <term>BackupSetName</term>
/// </item>
/// <item>
/// <term>ChangeType</term>
/// </item>
/// </list>
/// </summary>

namespace BrimeRel
{
    /// <summary>
    /// Plain data holder for one watched change: which profile, user and backup set it belongs to,
    /// the file path and the kind of change.
    /// </summary>
    public class CDPAccountInfo
    {
        /// <summary>
        /// Gets or sets ProfileName
        /// </summary>
        public string ProfileName { get; set; }

        /// <summary>
        /// Gets or sets username
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets ModifiedFileName
        /// </summary>
        public string ModifiedFileName { get; set; }

        /// <summary>
        /// Gets or sets BackupSetName
        /// </summary>
        public string BackupSetName { get; set; }

        /// <summary>
        /// Gets or sets cDPChangeType
        /// </summary>
        public CDPChangeType ChangeType { get; set; }
    }

    /// <summary>
    /// Treats two entries as the same change when they name the same file in the same backup set,
    /// so profile, user and change type are ignored for de-duplication.
    /// </summary>
    public class CDPFileNameComparer : IEqualityComparer<CDPAccountInfo>
    {

        /// <summary>
        /// function used to compare objects
        /// </summary>
        public bool Equals(CDPAccountInfo cdpAct1, CDPAccountInfo cdpAct2)
        {
            // string.Equals is ordinal and case-sensitive, so paths differing only in letter case
            // count as different entries.
            if (string.Equals(cdpAct1.ModifiedFileName, cdpAct2.ModifiedFileName)
                && string.Equals(cdpAct1.BackupSetName, cdpAct2.BackupSetName))
                return true;

            return false;
        }
        /// <summary>
        /// function used to ge hashcode of object
        /// </summary>
        public int GetHashCode(CDPAccountInfo obj)
        {
            // Hashes only ModifiedFileName, which keeps equal entries in the same bucket because
            // Equals also requires matching file names; a null file name throws here.
            return obj.ModifiedFileName.GetHashCode();
        }
    }

    /// <summary>
    /// class used to keep track of messages to be sent to server.
    /// </summary>
    public class CDPModifiedObject
    {
        /// <summary>
        /// Gets or sets file information
        /// </summary>
        public List<CDPAccountInfo> cdpFileInfo { get; set; }

        /// <summary>
        /// Gets or sets IsForceUpdate
        /// </summary>
        public bool IsForceUpdate { get; set; }

        /// <summary>
        /// initializes instance of CDPModifiedObject
        /// </summary>
        /// <param name="cdpFileInfo">file information</param>
        /// <param name="isForceUpdate">force upate flag</param>
        public CDPModifiedObject(List<CDPAccountInfo> cdpFileInfo, bool isForceUpdate)
        {
            // Keeps the caller's list rather than a copy, so later changes to that list show
            // through this object.
            this.cdpFileInfo = cdpFileInfo;
            IsForceUpdate = isForceUpdate;
        }
    }
}
