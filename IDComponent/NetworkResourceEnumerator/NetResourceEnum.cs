// Mapped network drives and share connections over mpr (WNetGetConnection, WNetCancelConnection2; on Linux the
// stubs/win32 stand-in, which knows the drives listed in WIN32STUB_MAPPED_DRIVES).
using System.Runtime.InteropServices;
using System.Text;

namespace NetworkResourceEnumerator
{
    public class NetResourceEnum
    {
        [DllImport("mpr.dll", CharSet = CharSet.Unicode, EntryPoint = "WNetGetConnectionW")]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode, EntryPoint = "WNetCancelConnection2W")]
        private static extern int WNetCancelConnection2(string name, int flags, bool force);

        private const int CONNECT_UPDATE_PROFILE = 1;

        /// <summary>"\\server\share" of a mapped drive ("Z:\" or "Z:"); empty when it is not mapped.</summary>
        public static string GetNetworkSharePathofDrive(string drive)
        {
            StringBuilder remote = new StringBuilder(512);
            int length = remote.Capacity;
            return WNetGetConnection(drive.TrimEnd('\\'), remote, ref length) == 0 ? remote.ToString() : string.Empty;
        }

        /// <summary>Removes the mapping of the drive ("Z" or "Z:") for good.</summary>
        public bool DisconnectMappedDrive(string drive)
        {
            string name = drive.TrimEnd('\\');
            return WNetCancelConnection2(name.EndsWith(":") ? name : name + ":", CONNECT_UPDATE_PROFILE, true) == 0;
        }

        /// <summary>Closes the connection to a share "\\server\share".</summary>
        public bool CloseSharedPathConnection(string sharePath)
        {
            return WNetCancelConnection2(sharePath, 0, true) == 0;
        }
    }
}
