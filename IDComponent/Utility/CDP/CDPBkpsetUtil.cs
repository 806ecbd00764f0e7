// The paths continuous data protection watches: the default backup set of every logged-in profile, reloaded on demand.
namespace IDComponent.Utility.CDP
{
    public partial class CDPBkpsetUtil
    {
        private static readonly CDPBkpsetUtil instance = new CDPBkpsetUtil();
        public static CDPBkpsetUtil Instance { get { return instance; } }

        private CDPBkpsetUtil()
        {
        }

        /// <summary>A backup set changed from the console: the sets are reloaded and the watchers rebuilt.</summary>
        public void RefreshCDPDictionary()
        {
            LoadCDPBkpsetInformation();
        }
    }
}
