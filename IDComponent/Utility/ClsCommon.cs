// Stand-in for the Internet Explorer proxy lookup: reads the per-user Internet Settings key (ProxyEnable, ProxyServer)
// through the registry, else the http_proxy environment variable.
using System;
using Microsoft.Win32;

namespace IDComponent.Utility
{
    public class ClsCommon
    {
        /// <summary>
        /// True with server and port when a system proxy is set ("host:port", "http=host:port;..." or a URL).
        /// </summary>
        public static bool GetProxyFromIE(ref string sProxyServer, ref string sProxyPort)
        {
            try
            {
                string sProxy = null;
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
                {
                    if (key != null && Convert.ToInt32(key.GetValue("ProxyEnable", 0)) == 1)
                        sProxy = key.GetValue("ProxyServer") as string;
                }
                if (string.IsNullOrEmpty(sProxy))
                    sProxy = Environment.GetEnvironmentVariable("http_proxy");
                if (string.IsNullOrEmpty(sProxy))
                    return false;
                foreach (string part in sProxy.Split(';'))
                {
                    string entry = part.Trim();
                    if (entry.StartsWith("https=", StringComparison.OrdinalIgnoreCase) || entry.StartsWith("ftp=", StringComparison.OrdinalIgnoreCase) || entry.StartsWith("socks=", StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (entry.StartsWith("http=", StringComparison.OrdinalIgnoreCase))
                        entry = entry.Substring(5);
                    if (entry.Contains("://"))
                        entry = new Uri(entry).Authority;
                    int colon = entry.LastIndexOf(':');
                    if (colon <= 0)
                        continue;
                    sProxyServer = entry.Substring(0, colon);
                    sProxyPort = entry.Substring(colon + 1).TrimEnd('/');
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
