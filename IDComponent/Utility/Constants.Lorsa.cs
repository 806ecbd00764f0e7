// Backup-set names the WPF tray's progress view (009 LorsaRel) tells apart.
namespace IDComponent.Utility
{
    public static partial class Constants
    {
        public const string SYSTEM_BKPSET = "IDMachineBkset";
        public const string VMWARE_BKPSET = "IDVMwareBkset";
        public const string HYPERV_BKPSET = "IDHyperVBkset";
        public const string OFFICE365_BKPSET = "IDOffice365Bkset";
    }
}
