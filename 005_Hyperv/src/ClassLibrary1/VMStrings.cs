/*
 * Holds the Hyper-V WMI class names as shared constants, so that queries name each class in one
 * place.
 */
namespace ClassLibrary1 {
    public static class VMStrings {
        public const string GlobalSettingData = "MSVM_VirtualSystemGlobalSettingData";
        public const string ResAllocData = "MSVM_ResourceAllocationSettingData";
        public const string SettingData = "MSVM_VirtualSystemSettingData";
        public const string ComputerSystem = "MSVM_ComputerSystem";
        public const string MemorySettings = "MSVM_MemorySettingData";
        /// <summary>
        /// WMI matches class names without regard to case, so the mixed casing here still names the
        /// expected classes.
        /// </summary>
        public const string ProcessorSettings = "MsVM_ProcessorSettingData";
        public const string VirtualSwitch = "Msvm_VirtualSwitch";
        public const string ResourcePool = "MSVM_ResourcePool";
    }
}
