// The paths continuous data protection watches: the default backup set of every logged-in profile, reloaded on demand.
using System;
using System.Collections.Generic;

namespace IDComponent.Utility.CDP
{
    public partial class CDPBkpsetUtil
    {
        private static readonly CDPBkpsetUtil instance = new CDPBkpsetUtil();
        public static CDPBkpsetUtil Instance { get { return instance; } }

        /// <summary>Profile name to the paths of its default backup set.</summary>
        public Dictionary<string, List<string>> CDPItems { get; private set; }

        private CDPBkpsetUtil()
        {
            CDPItems = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        }

        public void RefreshCDPDictionary()
        {
            Util util = new Util(Util.GetLocalPath(), AppDomain.CurrentDomain.BaseDirectory);
            Dictionary<string, List<string>> items = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, string> profile in util.GetLoggedInProfileUsers())
            {
                List<string> paths = new List<string>();
                util.ReadBackupSetContent("Default BackupSet_" + profile.Key, profile.Value, ref paths);
                items[profile.Key] = paths;
            }
            lock (this)
            {
                CDPItems = items;
            }
        }
    }
}
