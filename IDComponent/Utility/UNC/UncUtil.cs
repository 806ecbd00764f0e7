// Resolves a mapped drive letter to its UNC share path through mpr's WNetGetConnection.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IDComponent.Utility.UNC
{
    public class UncUtil
    {
        private const int NO_ERROR = 0;
        private const int ERROR_MORE_DATA = 234;

        [DllImport("mpr.dll", CharSet = CharSet.Unicode, EntryPoint = "WNetGetConnectionW")]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        private string m_AppPath = string.Empty;
        private string m_ExePath = string.Empty;

        public UncUtil(string sAppPath, string sExePath)
        {
            m_AppPath = sAppPath;
            m_ExePath = sExePath;
        }

        /// <summary>
        /// "Z:" or "Z:\dir" of a mapped drive becomes "\\server\share" or "\\server\share\dir"; any other path is
        /// returned as it is.
        /// </summary>
        public string GetUNCPath(string sPath)
        {
            try
            {
                if (string.IsNullOrEmpty(sPath) || sPath.Length < 2 || sPath[1] != ':')
                    return sPath;
                int length = 512;
                StringBuilder remote = new StringBuilder(length);
                int result = WNetGetConnection(sPath.Substring(0, 2), remote, ref length);
                if (result == ERROR_MORE_DATA)
                {
                    remote = new StringBuilder(length);
                    result = WNetGetConnection(sPath.Substring(0, 2), remote, ref length);
                }
                if (result != NO_ERROR)
                    return sPath;
                return remote.ToString().TrimEnd('\\') + sPath.Substring(2);
            }
            catch (Exception)
            {
                return sPath;
            }
        }
    }
}
