// The Wi-Fi network the machine is connected to, over wlanapi (on Linux the stubs/win32 stand-in answers that the
// WLAN service is not running, so there is no Wi-Fi connection).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;

namespace IDComponent.Wifi
{
    public class WifiDetails
    {
        public string SSID { get; set; }
        public string GatewayIP { get; set; }
        /// <summary>Shares of the Wi-Fi network mapped by the product (none are known here).</summary>
        public List<string> SharedFolders { get; set; }
    }

    public class WifiManager
    {
        [DllImport("wlanapi.dll")]
        private static extern int WlanOpenHandle(uint clientVersion, IntPtr reserved, out uint negotiatedVersion, out IntPtr clientHandle);
        [DllImport("wlanapi.dll")]
        private static extern int WlanCloseHandle(IntPtr clientHandle, IntPtr reserved);
        [DllImport("wlanapi.dll")]
        private static extern int WlanEnumInterfaces(IntPtr clientHandle, IntPtr reserved, out IntPtr interfaceList);
        [DllImport("wlanapi.dll")]
        private static extern int WlanQueryInterface(IntPtr clientHandle, ref Guid interfaceGuid, int opCode, IntPtr reserved, out int dataSize, out IntPtr data, IntPtr opcodeValueType);
        [DllImport("wlanapi.dll")]
        private static extern void WlanFreeMemory(IntPtr memory);

        private const int WLAN_INTERFACE_STATE_CONNECTED = 1;
        private const int WLAN_INTF_OPCODE_CURRENT_CONNECTION = 7;
        // WLAN_INTERFACE_INFO: GUID, WCHAR[256] description, state; WLAN_CONNECTION_ATTRIBUTES: state, mode,
        // WCHAR[256] profile name, then the association's DOT11_SSID (length, 32 bytes).
        private const int INTERFACE_INFO_SIZE = 16 + 512 + 4;
        /// <summary>
        /// The SSID block starts after the 4-byte state, the 4-byte mode and the 512-byte profile
        /// name, so its 4-byte length sits at offset 520 and its bytes start at 524.
        /// </summary>
        private const int SSID_OFFSET = 4 + 4 + 512;

        /// <summary>
        /// A single shared instance is created eagerly; the class keeps no state, so every call
        /// opens and closes its own WLAN handle.
        /// </summary>
        private static readonly WifiManager instance = new WifiManager();
        public static WifiManager Instance { get { return instance; } }

        /// <summary>SSID and gateway of the first connected Wi-Fi interface; null when there is none.</summary>
        public WifiDetails GetConnectedWifiDetails()
        {
            IntPtr handle;
            uint version;
            // Version 2 is asked for; any nonzero return is an error code, and the method returns
            // null before a handle exists to close.
            if (WlanOpenHandle(2, IntPtr.Zero, out version, out handle) != 0)
            {
                return null;
            }
            IntPtr list = IntPtr.Zero;
            try
            {
                if (WlanEnumInterfaces(handle, IntPtr.Zero, out list) != 0)
                {
                    return null;
                }
                // The interface list begins with a 4-byte item count and a 4-byte index, so the
                // entries start at offset 8.
                int count = Marshal.ReadInt32(list);
                for (int i = 0; i < count; i++)
                {
                    // Entries are 532 bytes each, so for example the entry with i = 2 starts at 8
                    // + 1064 = 1072 bytes into the list.
                    IntPtr item = list + 8 + i * INTERFACE_INFO_SIZE;
                    // The interface state follows the 16-byte GUID and the 512-byte description,
                    // at offset 528 within the entry.
                    if (Marshal.ReadInt32(item, 16 + 512) != WLAN_INTERFACE_STATE_CONNECTED)
                    {
                        continue;
                    }
                    // The interface GUID is the first 16 bytes of the entry and is passed by
                    // reference to the query.
                    Guid guid = (Guid)Marshal.PtrToStructure(item, typeof(Guid));
                    int size;
                    IntPtr attributes;
                    // A failed query skips to the next connected interface instead of failing the
                    // whole call.
                    if (WlanQueryInterface(handle, ref guid, WLAN_INTF_OPCODE_CURRENT_CONNECTION, IntPtr.Zero, out size, out attributes, IntPtr.Zero) != 0)
                    {
                        continue;
                    }
                    // The length read from memory is capped at 32, the size of the SSID buffer, so
                    // the copy stays inside it.
                    byte[] ssid = new byte[Math.Min(32, Marshal.ReadInt32(attributes, SSID_OFFSET))];
                    Marshal.Copy(attributes + SSID_OFFSET + 4, ssid, 0, ssid.Length);
                    // The attributes block is freed here once the SSID is copied out; the
                    // interface list and the handle are freed in the finally block.
                    WlanFreeMemory(attributes);
                    // The SSID bytes are decoded as UTF-8; SharedFolders is always an empty list.
                    return new WifiDetails { SSID = Encoding.UTF8.GetString(ssid), GatewayIP = GatewayIP(), SharedFolders = new List<string>() };
                }
                return null;
            }
            finally
            {
                // The finally block runs on every return path, including the early null returns
                // inside the try.
                if (list != IntPtr.Zero)
                {
                    WlanFreeMemory(list);
                }
                WlanCloseHandle(handle, IntPtr.Zero);
            }
        }

        private static string GatewayIP()
        {
            // The gateway comes from the first up 802.11 adapter that reports one, found through
            // .NET rather than matched to the WLAN interface GUID; it is empty when there is none.
            GatewayIPAddressInformation gateway = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                .SelectMany(n => n.GetIPProperties().GatewayAddresses).FirstOrDefault();
            return gateway == null ? string.Empty : gateway.Address.ToString();
        }
    }
}
