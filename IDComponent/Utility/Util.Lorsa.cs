// Util members the WPF tray (009 LorsaRel) calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Web;
using IDComponent.AppResource;
using IDComponent.Connect;

namespace IDComponent.Utility
{
    public partial class Util
    {
        /// <summary>
        /// Code base of the build (IDRIVEAPPLICATION): which features the tray offers.
        /// </summary>
        public enum SOFTWARE_CODEBASE_TYPE
        {
            FULL = 1,
            BASIC = 2,
            BASIC_RESIDENT = 3,
            EVAULT = 4
        }

        private string m_ProfileName = string.Empty;

        /// <summary>
        /// True for a custom build of the product (resource "CustomBuildSetup" is "1"); its update check opens the custom link.
        /// </summary>
        public static bool IsCustomBuildSetup
        {
            get { return ResourceDictionary.Resources.GetResource("CustomBuildSetup") == "1"; }
        }

        public Util(string appPath, string exePath, string profileName) : this(appPath, exePath)
        {
            m_ProfileName = profileName ?? string.Empty;
        }

        /// <summary>
        /// The data root the INI files, logs and profile folders live under (the same root as GetLocalPath), ending with "\".
        /// </summary>
        public static string GetAppDataPath()
        {
            return GetLocalPath();
        }

        /// <summary>
        /// Adds a time-stamped line to the tray's trace, IBCOMMON\TrayTrace.txt.
        /// </summary>
        public void Write_TrayTrace(string sMessage)
        {
            AppendTrace("TrayTrace.txt", sMessage);
        }

        public void WriteTrayTrace(string sMessage)
        {
            Write_TrayTrace(sMessage);
        }

        /// <summary>
        /// Adds a time-stamped line to IBCOMMON\LargeFileTrace.txt.
        /// </summary>
        public void WriteLargeFileTrace(string sMessage)
        {
            AppendTrace("LargeFileTrace.txt", sMessage);
        }

        /// <summary>
        /// Reads key from [section] of any INI file (sPath + sIniFile) into sValue.
        /// </summary>
        public bool ReadFromIni(string sPath, string sIniFile, string sSection, string sKey, ref string sValue)
        {
            return ReadUserProfile(sPath, sIniFile, sSection, sKey, ref sValue);
        }

        /// <summary>
        /// Sets key=value in [section] of any INI file (sPath + sIniFile).
        /// </summary>
        public bool WriteIntoIni(string sPath, string sIniFile, string sSection, string sKey, string sValue)
        {
            return WriteUserProfile(sPath, sIniFile, sSection, sKey, sValue);
        }

        /// <summary>
        /// Starts the program with the arguments when the file exists; false when it is missing or does not start.
        /// </summary>
        public static bool StartProcess(string sExePath, string sArguments)
        {
            try
            {
                if (!File.Exists(FsPath(sExePath)))
                {
                    return false;
                }
                Process.Start(new ProcessStartInfo(FsPath(sExePath), sArguments) { UseShellExecute = false, CreateNoWindow = true });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Starts a second copy of the running program; the caller then closes this one.
        /// </summary>
        public static void RestartApp()
        {
            try
            {
                Process current = Process.GetCurrentProcess();
                Process.Start(current.MainModule.FileName, string.Join(" ", Environment.GetCommandLineArgs(), 1, Environment.GetCommandLineArgs().Length - 1));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shuts the computer down (the service asked for it and the user agreed).
        /// </summary>
        public void ShutdownSystem()
        {
            try
            {
                Process.Start(new ProcessStartInfo("shutdown.exe", "/s /t 0") { UseShellExecute = false, CreateNoWindow = true });
            }
            catch (Exception ex)
            {
                Write_Trace("ShutdownSystem: " + ex.Message);
            }
        }

        /// <summary>
        /// Adds (bRemove false) or removes the user in the "&lt;&lt;"-separated list stored under sKey of the common INI.
        /// </summary>
        public void SetRestLdbIniUploadListing(string sKey, string sUserName, bool bRemove)
        {
            string sIni = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            string sSection = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            string sList = string.Empty;
            if (string.IsNullOrEmpty(sUserName))
            {
                return;
            }
            ReadUserProfile(CommonPath, sIni, sSection, sKey, ref sList);
            List<string> users = new List<string>(sList.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries));
            users.Remove(sUserName);
            if (!bRemove)
            {
                users.Add(sUserName);
            }
            WriteUserProfile(CommonPath, sIni, sSection, sKey, string.Join("<<", users.ToArray()));
        }

        /// <summary>
        /// The daily call that keeps the account's local (purge and truncate) scripts active for this computer.
        /// </summary>
        public bool ActivateLocalScripCall(string sUserName, string sPassword, string sCompName, bool bUseProxy)
        {
            return ScriptCall("ActivateLocalScriptLink", "username=" + HttpUtility.UrlEncode(sUserName) + "&password=" + HttpUtility.UrlEncode(sPassword)
                + "&computer=" + HttpUtility.UrlEncode(sCompName), bUseProxy);
        }

        /// <summary>
        /// The daily call that reports this computer's operating system and program version to the account.
        /// </summary>
        public bool SendOSInfoScriptCall(string sUserName, string sPassword, string sCompName, bool bUseProxy, bool bForce)
        {
            return ScriptCall("OSInfoScriptLink", "username=" + HttpUtility.UrlEncode(sUserName) + "&password=" + HttpUtility.UrlEncode(sPassword)
                + "&computer=" + HttpUtility.UrlEncode(sCompName) + "&os=" + HttpUtility.UrlEncode(Environment.OSVersion.ToString())
                + "&version=" + HttpUtility.UrlEncode(GetAppVersion()) + "&force=" + (bForce ? "1" : "0"), bUseProxy);
        }

        private bool ScriptCall(string sLinkKey, string sBody, bool bUseProxy)
        {
            string sResponse;
            bool bResult = new HttpConnect(APPDATA_PATH, EXEPATH).ExecutePost(ResourceDictionary.Resources.GetResource("TomcatServerName"),
                ResourceDictionary.Resources.GetResource(sLinkKey), sBody, bUseProxy, "POST", out sResponse);
            Write_Trace(sLinkKey + ": " + (bResult ? sResponse : "failed"));
            return bResult;
        }
    }
}
