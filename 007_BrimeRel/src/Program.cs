/*
 * Installs and runs a Windows service and supplies the background jobs it hosts. The installer
 * reads the service name and display name from resource category 1, registers the service to run
 * as LocalSystem with automatic start, and starts it once installation commits. Six assembly-level
 * attributes carry build metadata as single string or bool values. RsyncLDB and VSSAPISnapshot
 * each start a polling thread: the first resets stalled recalculation entries in an INI file once
 * and then calls a restore routine every 10 seconds, and the second answers snapshot requests
 * passed as files in the IBCOMMON folder under the local path. ServiceUtil resolves the executable
 * and local data folders and writes event log entries, and UtilityLogThumbBackup runs endless
 * upload loops.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using IDComponent;
using IDComponent.Utility;
using IDComponent.Utility.RSyncLDB;
using IDComponent.Utility.UtilityBackup;

namespace BrimeRel
{
    /// <summary>
    /// Holds only Main1, whose body is empty.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Named Main1 rather than Main, so the runtime does not use it as an entry point; calling
        /// it does nothing.
        /// </summary>
        private static void Main1(string[] args)
        {
        }
    }

    

    /// <summary>
    /// RunInstaller(true) lets installation tools such as InstallUtil find and run this installer
    /// for the assembly.
    /// </summary>
    [RunInstaller(true)]
    public class IDBgServiceInstaller : Installer
    {
        /// <summary>
        /// Private Variable: Required designer variable.
        /// </summary>
        /// 
        private string SERVICE_NAME = string.Empty;
        /// <summary>
        /// Both names are read from resources in the constructor, and the Committed handler reuses
        /// SERVICE_NAME to find the service it must start.
        /// </summary>
        private string SERVICE_DISPLAYNAME = string.Empty;
        /// <summary>
        /// Container created in InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Function Type: Constructor.
        /// Functionality: Constructs the application service installer object.
        /// </summary>
        /// 
        public IDBgServiceInstaller()
        {

            // Loads resource category 1 first, so the two GetResource lookups below read values
            // from that category.
            AppResource.ResourceDictionary.Resources.LoadResources(1); //Resouce Category 1: MyProducts

            SERVICE_NAME = AppResource.ResourceDictionary.Resources.GetResource("ServiceName");
            SERVICE_DISPLAYNAME = AppResource.ResourceDictionary.Resources.GetResource("ServiceDisplayName");

            // Creates the component container before the installers are configured, so Dispose
            // always has a container to release.
            InitializeComponent();

            // One process installer and one service installer together register a single service.
            ServiceProcessInstaller objProcInstaller = new ServiceProcessInstaller();
            ServiceInstaller objInstaller = new ServiceInstaller();

            // LocalSystem runs the service under the built-in system account, with no user name or
            // password prompt during install.
            objProcInstaller.Account = ServiceAccount.LocalSystem;
            objInstaller.DisplayName = SERVICE_DISPLAYNAME;
            objInstaller.StartType = ServiceStartMode.Automatic;
            objInstaller.ServiceName = SERVICE_NAME;
            // Clearing first leaves exactly the two installers added below in the collection.
            Installers.Clear();
            Installers.Add(objProcInstaller);
            Installers.Add(objInstaller);
            // Committed fires only after the whole install transaction succeeds, so the service is
            // started only once it is fully registered.
            this.Committed += new InstallEventHandler(ServiceInstaller_Committed);
        }

        /// <summary>
        /// Function Type: LAUNCH EVENT.
        /// Functionality: Calls when the Installer Commits.
        /// </summary>
        /// <param name="sender">An object that contains the event data.</param>
        /// <param name="e">An object that contains the event data.</param>
        /// 
        private void ServiceInstaller_Committed(object sender, InstallEventArgs e)
        {
           
            // Looks the service up by the same SERVICE_NAME given to the ServiceInstaller; any
            // exception from Start is not caught here.
            ServiceController objsc = new ServiceController(SERVICE_NAME);
            objsc.Start();
        }

        /// <summary>
        /// Function Type: SUBROUTINE.
        /// Functionality: Disposes the resources when the installer is disposed.
        /// </summary>
        /// <param name="disposing">An object that disposes the resources.</param>
        /// 

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose (disposing true), not
            // from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Called last so the base Installer also releases its own resources.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Function Type: SUBROUTINE.
        /// Functionality: Initializes all the components.
        /// </summary>
        /// 

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }

    /// <summary>
    /// Assembly-only attribute that stores one build-date string; Inherited = false and the
    /// single-value pattern are repeated by the five attributes below.
    /// </summary>
    [ComVisible(true), AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public sealed class AssemblyBuildDate : Attribute
    {
        /// <summary>
        /// Stays null until set by the constructor, which is the only writer.
        /// </summary>
        string buildDate = null;
        public AssemblyBuildDate(string builddate)
        {
            buildDate = builddate;
        }

        public string BuildDate
        {
            get { return buildDate; }
        }
    }

    /// <summary>
    /// Assembly attribute holding one flag that the IsThinClient property exposes.
    /// </summary>
    [ComVisible(true), AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public sealed class ThinClient : Attribute
    {
        bool thinClient = false;
        public ThinClient(bool isThinClient)
        {
            thinClient = isThinClient;
        }

        public bool IsThinClient
        {
            get { return thinClient; }
        }
    }

    /// <summary>
    /// Assembly attribute holding one flag that the IsCoBrand property exposes.
    /// </summary>
    [ComVisible(true), AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public sealed class CoBrandProduct : Attribute
    {
        bool isCoBrand = false;
        public CoBrandProduct(bool iscobrand)
        {
            isCoBrand = iscobrand;
        }

        public bool IsCoBrand
        {
            get { return isCoBrand; }
        }
    }
    


    /// <summary>
    /// Assembly attribute holding one flag that the IsCustomBuild property exposes.
    /// </summary>
    [ComVisible(true), AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public sealed class IsCustomBuildSetup : Attribute
    {
        bool isCustomBuild = false;
        public IsCustomBuildSetup(bool iscustombuild)
        {
            isCustomBuild = iscustombuild;
        }
        public bool IsCustomBuild
        {
            get { return isCustomBuild; }
        }
    }
    
    /// <summary>
    /// Assembly attribute holding one string that the SignupLink property exposes.
    /// </summary>
    [ComVisible(true), AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public sealed class ProductSignupLink : Attribute
    {
        string signUpLink = null;
        public ProductSignupLink(string signuplink)
        {
            signUpLink = signuplink;
        }
        public string SignupLink
        {
            get { return signUpLink; }
        }
    }

    /// <summary>
    /// Assembly attribute holding one string, empty by default, that the LocalSetup property
    /// exposes.
    /// </summary>
    [ComVisible(true), AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public sealed class  LocalSetupTag : Attribute
    {
        string localSetup = string.Empty;
        public LocalSetupTag( string _localSetup)
        {
            localSetup = _localSetup;
        }
        public string LocalSetup
        {
            get { return localSetup; }
        }
    }

    /// <summary>
    /// Runs a background worker that first resets interrupted recalculation entries and then calls
    /// the restore routine in a fixed 10-second cycle.
    /// </summary>
    public class RsyncLDB    
    {
        Util objUtil;
        private string APPPATH = string.Empty;
        private string IBCOMMON = string.Empty;
        private string EXEPATH = string.Empty;
        private string GUID = string.Empty;

        /// <summary>
        /// sGuid is passed to every AutoRsyncLDBRestore call; both paths go to the shared Util used
        /// for INI access and tracing.
        /// </summary>
        public RsyncLDB(string sGuid, string sAppPath, string sExePath)
        {
            APPPATH = sAppPath;
            EXEPATH = sExePath;
            GUID = sGuid;
            IBCOMMON = AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            objUtil = new Util(APPPATH, EXEPATH);
        }

        /// <summary>
        /// A new Thread is a foreground thread by default, so this never-ending worker keeps the
        /// process alive.
        /// </summary>
        public void StartRsyncLDB()
        {
            try
            {
                System.Threading.Thread t = new System.Threading.Thread(delegate()
                {                    
                    MonitorLDBRecreation();
                });
                t.Start();
            }
            catch (Exception ex)
            {
                // Catches only failures in creating or starting the thread, not exceptions raised
                // inside the worker loop.
                objUtil.Write_Trace("ERROR StartRsyncLDB:" + ex.ToString());
            }
        }

        /// <summary>
        /// Runs on the worker thread; the reset runs once before the loop, so stalled entries are
        /// cleared before the first restore attempt.
        /// </summary>
        private void MonitorLDBRecreation()
        {
            UtilLDB objUtilLDB = new UtilLDB(APPPATH, EXEPATH);
            ResetLDBCreation(objUtilLDB);
            while (true)
            {
                // The sleep comes before each call, so the first restore happens about 10 seconds
                // after start.
                System.Threading.Thread.Sleep(10000);
                objUtilLDB.AutoRsyncLDBRestore(GUID);
            }
        }

        //Function Name: ResetLDBCreation
        //Argument List: Util objUtilLDB
        //Description: it set to zero if the programe is shutdown while recalculation is progress
        private void ResetLDBCreation(UtilLDB objUtilLDB)
        {
            try
            {
                string strDBList = string.Empty;
                string[] arrDBList = null;

                string INIFileName = AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                string COMPANYNAME = AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");

                // Reads the RecalculateListing value from the INI file in the IBCOMMON folder
                // under the application path, into strDBList.
                objUtil.ReadUserProfile((APPPATH + IBCOMMON + "\\"), INIFileName, COMPANYNAME, "RecalculateListing", ref strDBList);
                // Strips null characters and trims, so an unset value becomes an empty string
                // before splitting.
                strDBList = Util.StripNull(strDBList, true).Trim();
                // Entries are separated by "<<"; for example "userA<<userB<<" gives ["userA",
                // "userB"], since RemoveEmptyEntries drops the blank after the final separator.
                arrDBList = strDBList.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                // Split never returns null, and an empty list yields a zero-length array, so
                // nothing is written when no entries exist.
                if (arrDBList != null && arrDBList.Length > 0)
                {
                    foreach (string strUserName in arrDBList)
                    {
                        string strStatus = string.Empty;
                        int intCurrJobRCnt = 0;
                        objUtilLDB.GetDBStatusAndDate(strUserName, objUtil, ref strStatus, ref intCurrJobRCnt);
                        // Only entries whose status is exactly the string "2" are reset; any other
                        // status leaves the INI untouched.
                        if (strStatus.Equals("2"))
                        {
                            // Writes "0<<" followed by today's date in month/day/year order; the
                            // "/" in the format becomes the current culture's date separator.
                            objUtil.WriteUserProfile((APPPATH + IBCOMMON + "\\"), INIFileName, COMPANYNAME, "ReCalculate_" + strUserName, "0<<" + System.DateTime.Now.ToString("MM/dd/yyyy"));
                            // Clears the current-user key; it is rewritten with the same empty
                            // value for each matching entry.
                            objUtil.WriteUserProfile((APPPATH + IBCOMMON + "\\"), INIFileName, COMPANYNAME, "ReCalculateCurrentUser", "");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure in reading or writing the INI is traced, and the worker still enters
                // its restore loop.
                objUtil.Write_Trace("ERROR ResetLDBCreation:" + ex.ToString());
            }
        }

    }

    /// <summary>
    /// Wraps native calls that find the executable path, read the local-path file next to it and
    /// write event log entries.
    /// </summary>
    public class ServiceUtil
    {
        /// <summary>
        /// Character capacity of the buffer passed to GetModuleFileName.
        /// </summary>
        private const int MAX_PATH_LEN = 1024;

       /// <summary>
       /// Values match the native token information classes; only TokenUser is passed in this
       /// class.
       /// </summary>
       private enum TOKEN_INFORMATION_CLASS
        {
            TokenUser = 1,
            TokenGroups = 2,
            TokenPrivileges = 3,
            TokenOwner = 4,
            TokenPrimaryGroup = 5,
            TokenDefaultDacl = 6,
            TokenSource = 7,
            TokenType = 8,
            TokenImpersonationLevel = 9,
            TokenStatistics = 10,
            TokenRestrictedSids = 11,
            TokenSessionId = 12,
            TokenGroupsAndPrivileges = 13,
            TokenSessionReference = 14,
            TokenSandBoxInert = 15,
            TokenAuditPolicy = 16,
            TokenOrigin = 17,
            TokenElevationType = 18,
            TokenLinkedToken = 19,
            TokenElevation = 20,
            TokenHasRestrictions = 21,
            TokenAccessInformation = 22,
            TokenVirtualizationAllowed = 23,
            TokenVirtualizationEnabled = 24,
            TokenIntegrityLevel = 25,
            TokenUIAccess = 26,
            TokenMandatoryPolicy = 27,
            TokenLogonSid = 28,
            MaxTokenInfoClass = 29  // MaxTokenInfoClass should always be the last enum
        }

        /// <summary>
        /// Called twice: first with a null buffer to learn the needed size, then with an allocated
        /// buffer of that size.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "GetTokenInformation", SetLastError = true)]
        private static extern bool GetTokenInformation(
            IntPtr TokenHandle,
            TOKEN_INFORMATION_CLASS TokenInformationClass,
            IntPtr TokenInformation,
            uint TokenInformationLength,
            out uint ReturnLength);

        /// <summary>
        /// Returns a handle for the named event source; passing null as machine name targets the
        /// local computer.
        /// </summary>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern IntPtr RegisterEventSource(
         string machineName,  // name of computer
         string sourceName   // event source name
         );

        /// <summary>
        /// A return of 0 means failure, and SetLastError lets the caller read the error code.
        /// </summary>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern int ReportEvent(
         IntPtr hHandle,        // handle returned by RegisterEventSource
         UInt16 wType,         // event type to log
         UInt16 wCategory,     // event category
         UInt32 dwEventID,     // event identifier
         IntPtr sid,           // user security identifier (optional)
         UInt16 wNumStrings,   // number of strings to merge with message
         UInt32 dwDataSize,    // size of binary data, in bytes
         string[] lpStrings,   // array of strings to merge with message
         byte[] lpRawData      // address of binary data
         );

        /// <summary>
        /// Releases a handle obtained from RegisterEventSource.
        /// </summary>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern int DeregisterEventSource(
         IntPtr handle  // handle returned by RegisterEventSource
         );

        /// <summary>
        /// With hModule zero it returns the full path of the current process's executable file.
        /// </summary>
        [DllImport("kernel32.dll",SetLastError = true)]
        public static extern uint GetModuleFileName([In] IntPtr hModule, [Out] StringBuilder lpFilename, [In][MarshalAs(UnmanagedType.U4)] int nSize);

        /// <summary>
        /// Name of the file, beside the executable, whose content is the local data path.
        /// </summary>
        private string IBLOCAL_PATH_FILE_NAME = string.Empty;
        private string SERVICE_NAME = string.Empty;

        public ServiceUtil()
        {
            // Reads the file name once here; GetLocalandAppDataPath relies on it.
            IBLOCAL_PATH_FILE_NAME = AppResource.ResourceDictionary.Resources.GetResource("IBLocalAppPathFName");
        }

        /// <summary>
        /// Function Type: Supporting/worker function.
        /// Functionality: Reads the localPath configured during installation.
        /// Returns true on successful read, else returns false.
        /// </summary>
        /// <param name="sFolderPath">Folder path that has the file</param>
        /// <param name="sFilePath">File to read from</param>
        /// <param name="bReadLine">If true, reads only one line, else reads the entire file</param>
        /// <param name="EncMode">File Encoding to be used while reading the file</param>
        /// <param name="sFileData">Output file data, if read was successful</param>
        /// <returns></returns>
        private bool FileReadLineAll(string sFolderPath, string sFilePath, bool bReadLine, Encoding EncMode, ref string sFileData)
        {
            // Joins folder and file by plain concatenation, so sFolderPath must already end with a
            // backslash.
            StreamReader objStmRdr = null;
            FileStream objFilStrm = null;
            try
            {
                // An empty combined path or a missing file skips to the false return with
                // sFileData unchanged.
                if ((sFolderPath + sFilePath != "") && (File.Exists(sFolderPath + sFilePath) == true))
                {
                    // FileShare.Read lets other readers open the file at the same time but blocks
                    // writers while it is open.
                    objFilStrm = File.Open(sFolderPath + sFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    if (objFilStrm != null)
                    {
                        objStmRdr = new StreamReader(objFilStrm, EncMode);

                        // An empty file still returns true while leaving sFileData as the caller
                        // passed it.
                        if (objStmRdr.EndOfStream == false)
                        {
                            if (bReadLine)
                            {
                                sFileData = objStmRdr.ReadLine();
                            }
                            else
                            {
                                sFileData = objStmRdr.ReadToEnd();
                            }
                        }

                        // Reader is closed before its underlying stream, and both are closed
                        // before returning true.
                        objStmRdr.Close();
                        objStmRdr.Dispose();

                        objFilStrm.Close();
                        objFilStrm.Dispose();

                        return true;
                    }

                }

                // Reaching this point means the path was empty or no file existed, so the result
                // is false.
                if (objFilStrm != null)
                {
                   objFilStrm.Close();
                   objFilStrm.Dispose();
                }
               return false;
            }
            catch
            {
                // Any I/O or decoding failure closes what was opened and reports false instead of
                // throwing.
                if (objStmRdr != null)
                {
                    objStmRdr.Close();
                    objStmRdr.Dispose();
                }

                if (objFilStrm != null)
                {
                    objFilStrm.Close();
                    objFilStrm.Dispose();
                }
                return false;
            }
        }

        public string GetWindowModuleFileName()
        {
            // The buffer is filled with MAX_PATH_LEN null characters before the call.
            StringBuilder path = new StringBuilder(MAX_PATH_LEN);
            path.Append('\0', MAX_PATH_LEN);

            try
            {
                // Capacity is passed as the buffer size; the returned character count is not used.
                GetModuleFileName(IntPtr.Zero, path, path.Capacity);
                return path.ToString();
            }
            catch
            {
                // On a thrown exception, whatever the buffer holds is returned as is.
                return path.ToString();
            }
        }

      
        /// <summary>
        /// Fills strExePath with the executable's folder and strLocalPath with the content of the
        /// local-path file, each ending in a backslash; on any exception both are set to "".
        /// </summary>
        public void GetLocalandAppDataPath(ref string strLocalPath, ref string strExePath)
        {
            string sLocalPathData = string.Empty;
            try
            {
                
                string objexepath = GetWindowModuleFileName();

                // For "C:\Svc\app.exe" the last backslash is at index 6, giving "C:\Svc"; with no
                // backslash (index -1) or only a leading one, strExePath keeps the caller's value.
                if (objexepath.LastIndexOf("\\") > 0)
                {
                    strExePath = objexepath.Substring(0, objexepath.LastIndexOf("\\"));
                }

                // Adds the separator that FileReadLineAll's plain concatenation needs; a null
                // caller value with no backslash found throws here and ends in the catch.
                if (!strExePath.EndsWith("\\"))
                    strExePath = strExePath + "\\";

                // Reads the whole file as UTF-16 (Encoding.Unicode); the bool result is ignored,
                // and a missing or empty file leaves strLocalPath at the caller's value.
                FileReadLineAll(strExePath, IBLOCAL_PATH_FILE_NAME, false, System.Text.Encoding.Unicode, ref sLocalPathData);
                if (!string.IsNullOrEmpty(sLocalPathData))
                {
                    strLocalPath = sLocalPathData;
                }

                // For example "D:\Data" becomes "D:\Data\"; an empty result is left empty.
                if (!string.IsNullOrEmpty(strLocalPath) && !strLocalPath.EndsWith("\\"))
                    strLocalPath = strLocalPath + "\\";

                if (!string.IsNullOrEmpty(strExePath) && !strExePath.EndsWith("\\"))
                    strExePath = strExePath + "\\";
            }
            catch
            {
                // Both outputs are cleared, so callers see empty strings rather than half-built
                // paths.
                strLocalPath = "";
                strExePath = "";
            }
        }
        
        /// <summary>
        /// Writes msg as one information entry; every failure inside is swallowed by empty catch
        /// blocks, so callers never see an error from this method.
        /// </summary>
        public void WriteEntryToEventLog(string msg)
        {
            IntPtr eventSource = RegisterEventSource(null, SERVICE_NAME);
            try
            {
                uint tokenSize = 0;
                // Token handle of the identity the process runs under.
                IntPtr currentUserToken = WindowsIdentity.GetCurrent().Token;

                // With a zero-size buffer the call should fail and report the needed size in
                // tokenSize; success here is unexpected and is treated as an error.
                if (GetTokenInformation(currentUserToken, TOKEN_INFORMATION_CLASS.TokenUser, IntPtr.Zero, tokenSize, out tokenSize))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // Allocates exactly the size reported by the first call.
                IntPtr sidBytes = Marshal.AllocHGlobal((int)tokenSize);
                try
                {
                    // Second call fills the buffer with the TokenUser data; a failure throws and
                    // is absorbed by the inner catch.
                    if (!GetTokenInformation(currentUserToken, TOKEN_INFORMATION_CLASS.TokenUser, sidBytes, tokenSize, out tokenSize))
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }

                    string[] msgs = { msg };
                    // Category 0, event ID 0, no SID, one string and no raw data; a return of 0
                    // means the write failed.
                    if (ReportEvent(eventSource, (ushort)4 /* EVENTLOG_INFORMATION_TYPE */, 0, 0, IntPtr.Zero, 1, 0, msgs, null) == 0)
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                }
                catch
                {
                }
                finally
                {
                    // Frees the unmanaged buffer whether or not the report succeeded.
                    Marshal.FreeHGlobal(sidBytes);
                }

            }
            catch
            {
            }
            finally
            {
                // Releases the event source handle on every path once registration has been
                // called.
                DeregisterEventSource(eventSource);
            }

        }
    }
    
    /// <summary>
    /// Runs two endless upload loops, one for logs and one for thumbnails, each on its caller's
    /// thread.
    /// </summary>
    public class UtilityLogThumbBackup
    {
        Util objUtil;
        private string strLocalPath;
        private string APPPATH = string.Empty;
        private string IBCOMMON = string.Empty;
        private string EXEPATH = string.Empty;
        private string APPLICATIONID = string.Empty;

        /// <summary>
        /// Reads the IBCOMMON folder name and the application Id from resources; the Id is passed
        /// to both upload routines.
        /// </summary>
        public UtilityLogThumbBackup(string sAppPath, string sExePath)
        {
            APPPATH = sAppPath;
            EXEPATH = sExePath;
            IBCOMMON = AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            APPLICATIONID = AppResource.ResourceDictionary.Resources.GetResource("Id");
            objUtil = new Util(APPPATH, EXEPATH);
        }


        /// <summary>
        /// Blocks its calling thread forever; the loop ends only if an exception escapes, which is
        /// traced before the method returns.
        /// </summary>
        public void StartUtilityBackup(string sGuid)
        {
            try
            {
                
                // One UtilityBackup instance is reused for every pass of the loop.
                UtilityBackup objUtilityBackup = new UtilityBackup(APPPATH, EXEPATH);
                while (true)
                {                    
                    // Uploads happen only when the identifier is "brimerel", compared
                    // case-insensitively; any other value makes this loop just sleep forever.
                    if (sGuid.ToLowerInvariant() == "brimerel")
                    {
                        objUtilityBackup.AutoLogUpload(APPPATH,EXEPATH,"Service", APPLICATIONID);
                    }
                    // The sleep follows each attempt, so the first upload runs immediately and
                    // then every 10 seconds; a null sGuid throws in ToLowerInvariant and ends the
                    // loop through the catch.
                    System.Threading.Thread.Sleep(10000);
                }
            }
            catch (Exception ex)
            {
               objUtil.Write_Trace("Error in StartUtilityBackup. Reason: " + ex.ToString());
            }

        }

        /// <summary>
        /// Blocks forever like StartUtilityBackup; errors are traced through a Util created at the
        /// start of this method.
        /// </summary>
        public void StartThumbBackup(string sGuid)
        {
            Util localUtil = new Util(APPPATH, EXEPATH);
            try
            {
                
                UtilityBackup objUtilityBackup = new UtilityBackup(APPPATH, EXEPATH);
                while (true)
                {
                    // Same case-insensitive "brimerel" check as the log upload loop; otherwise
                    // the loop only sleeps.
                    if (sGuid.ToLowerInvariant() == "brimerel")
                    {
                        // Argument order differs from AutoLogUpload: the application Id comes
                        // before "Service" here.
                        objUtilityBackup.AutoThumbNailUpload(APPPATH,EXEPATH,APPLICATIONID, "Service");
                    }
                    System.Threading.Thread.Sleep(10000);
                }
            }
            catch (Exception ex)
            {
               localUtil.Write_Trace("Error in StartThumbBackup. Reason: " + ex.ToString());
            }
        }
    }

    /// <summary>
    /// Serves snapshot requests passed as files: a request file in the IBCOMMON folder holds one
    /// path per line, and an output file receives one result line per path.
    /// </summary>
    public class VSSAPISnapshot
    {
        private string strLocalPath;
        private string APPPATH = "";
        private string IBCOMMON = string.Empty;
        private string OPEN_FILE_STATUS_LAUNCH_FILE = string.Empty;
        private string VSSAPISNAPSHOTFILEPATH_INPUT = string.Empty;
        private string VSSAPISNAPSHOTFILEPATH_OUTPUT = string.Empty;
        Util objUtil;
        
        /// <summary>
        /// Util receives the local path first and the application path second; the local path is
        /// the root of the request and result files.
        /// </summary>
        public VSSAPISnapshot(string localPath, string sAppPath)
        {
            strLocalPath = localPath;
            APPPATH = sAppPath;
            IBCOMMON = AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            OPEN_FILE_STATUS_LAUNCH_FILE = AppResource.ResourceDictionary.Resources.GetResource("OpenFileLaunchStatus");
            // Request and result file names are fixed in code and are not read from resources.
            VSSAPISNAPSHOTFILEPATH_INPUT = "VSSSNAPSHOT_INPUTFILE";
            VSSAPISNAPSHOTFILEPATH_OUTPUT = "VSSSNAPSHOT_OUTPUTFILE";
            objUtil = new Util(strLocalPath, APPPATH);
        }
        /// <summary>
        /// Reads the request file, asks Util for snapshot paths, writes the output file and then
        /// deletes the request file.
        /// </summary>
        private void CreateSnapshots()
        {
            try
            {
                // Each line of the request file is one path to snapshot.
                List<string> listPath = File.ReadAllLines(strLocalPath + IBCOMMON + "\\" +VSSAPISNAPSHOTFILEPATH_INPUT).ToList();
                string sVolumeNames = String.Join(",", listPath);
                objUtil.Write_Trace("Creating SNapshots from Service for following Drives : " + sVolumeNames);

                Dictionary<string, string> Virtualpaths = new Dictionary<string, string>();
                // Returns snapshot paths keyed by the requested path and fills Virtualpaths by
                // reference with the same keys.
                Dictionary<string, string> Snaphotpath = objUtil.GetSnapshotPathsForFolderPaths(listPath, ref Virtualpaths, false);

                StringBuilder strOutput = new StringBuilder(string.Empty);
                foreach (KeyValuePair<string, string> kv in Snaphotpath)
                {
                    // Each output line is "key#snapshot#virtual"; a key missing from Virtualpaths
                    // throws KeyNotFoundException, so no output file is written for that request.
                    strOutput.AppendLine(kv.Key + "#" + kv.Value + "#" + Virtualpaths[kv.Key]);
                }
                if (File.Exists(strLocalPath + IBCOMMON + "\\" + VSSAPISNAPSHOTFILEPATH_OUTPUT))
                {
                    File.Delete(strLocalPath + IBCOMMON + "\\" + VSSAPISNAPSHOTFILEPATH_OUTPUT);
                }
                // File.WriteAllText with Encoding.UTF8 writes a byte order mark at the start of
                // the file.
                File.WriteAllText(strLocalPath + IBCOMMON + "\\" + VSSAPISNAPSHOTFILEPATH_OUTPUT, strOutput.ToString(), Encoding.UTF8);
                // The request file is removed only after the output is written, so the next poll
                // does not see the request again.
                File.Delete(strLocalPath + IBCOMMON + "\\" + VSSAPISNAPSHOTFILEPATH_INPUT);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR GetCommandInfo:" + ex.ToString());
            }
        }

        /// <summary>
        /// Starts a foreground polling thread; the catch covers only thread creation and start.
        /// </summary>
        public void StartVSSFromAPI()
        {
            try
            {
                System.Threading.Thread t = new System.Threading.Thread(delegate()
                {
                    MonitorVSSFromAPI();
                });
                t.Start();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR StartVSSFromAPI:" + ex.ToString());
            }
        }

        /// <summary>
        /// Checks for a request every 2 seconds on the worker thread, with no way to stop.
        /// </summary>
        private void MonitorVSSFromAPI()
        {
            while (true)
            {
                System.Threading.Thread.Sleep(2000);
                ReadAndLaunchVSSFromAPI();
            }
        }

        private void ReadAndLaunchVSSFromAPI()
        {
            string sFilePath = "";
            try
            {
                sFilePath = strLocalPath + IBCOMMON + "\\" + VSSAPISNAPSHOTFILEPATH_INPUT;
                if (File.Exists(sFilePath))
                {
                    CreateSnapshots();
                    // Deletes the request again even if CreateSnapshots failed and caught its own
                    // error, so a bad request is not retried every 2 seconds; File.Delete does not
                    // throw when the file is already gone.
                    File.Delete(sFilePath);
                }
            }
            catch (Exception ex)
            {
                 objUtil.Write_Trace("ERROR ReadAndLaunchVSSEXE:" + ex.ToString());
            }

        }
    }
}
