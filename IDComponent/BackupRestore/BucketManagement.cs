// The profile's server bucket as far as remote management changes it: its nickname (the computer name).
using IDComponent.Utility;

namespace IDComponent.BackupRestore
{
    public enum BucketCreationError { None, Failed }

    public class BucketManagement
    {
        private readonly string profileName;

        public BucketManagement(string profileName)
        {
            this.profileName = profileName;
        }

        /// <summary>Stores the bucket's new nickname (BUCKETNICKNAME of the user's server INI).</summary>
        public bool UpdateMPCName(string userName, string nickName, ref BucketCreationError error)
        {
            bool written = new Util(Util.GetLocalPath(), string.Empty).WriteUserServerProfile("BUCKETNICKNAME", nickName, userName);
            error = written ? BucketCreationError.None : BucketCreationError.Failed;
            return written;
        }
    }
}
