/*
 * Backs up and restores Exchange mailbox and public folder databases through VSS, driven entirely
 * by command-line arguments. The constructor dispatches on them: "0" and "4" write the server and
 * database lists to ExchTreeInfo.ini, "1" backs up, and "3" restores. Databases are queried
 * through the Exchange PowerShell snap-in and their paths kept in shared fields and
 * ExchBackupINI.ini. diskshadow then holds a shadow copy or restore session open while native
 * functions copy files. A generated VBScript blocks diskshadow until VSS_status.txt reads "2", and
 * ExchBackupStatus.txt acts as a cancel flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Diagnostics;
using System.Management.Automation;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.ObjectModel;
using System.Management.Automation.Runspaces;
using System.Security.Principal;
using System.IO;



namespace WindowsApplication4
{
    public partial class Form1 : Form
    {

        #region Variables
        /// <summary>
        /// Drive letters with a trailing colon collected by GetDiskExposerure;
        /// CreateEndShadowScript turns each entry into one "delete shadows exposed" script line.
        /// </summary>
        ArrayList arr_Exposedisk = new ArrayList();
        /// <summary>
        /// Distinct upper-cased two-character drive prefixes, such as "E:", of every database file
        /// and log folder. ExchangeDatabaseBackup fills it and CreateDiskShadowScript emits one
        /// "Add volume" line per entry.
        /// </summary>
        ArrayList volumes = new ArrayList();
        /// <summary>
        /// Keyed by database name; each value is the EDB path, log folder and log prefix joined by
        /// '\b', split again in exchange_database. Hashtable.Add throws on a repeated name, which
        /// ends ExchangeDatabaseBackup in its outer catch before any backup starts.
        /// </summary>
        Hashtable datainfo = new Hashtable();
        /// <summary>
        /// Names of databases reported as mounted, appended by mount_databases. exchange_database
        /// backs up only listed names found here; the list is never cleared, so repeated calls add
        /// duplicates.
        /// </summary>
        ArrayList mountdb = new ArrayList();
        /// <summary>
        /// Log file prefix of the database being handled. It is overwritten during enumeration and
        /// again from datainfo for each database in exchange_database, where it builds the
        /// checkpoint file name "&lt;prefix&gt;.chk".
        /// </summary>
        string logprefix = "";
        /// <summary>
        /// Base folder for the IBCOMMON scripts, status files and traces and for ExchTreeInfo.ini.
        /// Its first three characters (a drive root such as "C:\") also place the IBVSS metadata
        /// folder, so it must start with a drive letter.
        /// </summary>
        string Applocation = "";
        #endregion
        #region SystemDLLs
        /// <summary>
        /// Called once per database with handle 0, the EDB path on the shadow device and the backup
        /// folder as a null-terminated char array; the returned bool is not checked by the caller.
        /// </summary>
        [DllImport("ExchangeAPI64.dll")]
        private static extern bool DoEdbBackup(long Handle, [MarshalAs(UnmanagedType.LPWStr)] string Edbpath, char[] backuppath, bool vssbackup);
        /// <summary>
        /// Called with the database's backup folder, the shadow log folder ending in a separator,
        /// and a "&lt;database&gt;\&lt;prefix&gt;&lt;generation&gt;\" string built from eseutil
        /// output.
        /// </summary>
        [DllImport("ExchangeAPI64.dll")]
        private static extern bool DoLogBackup(string backuppath, string logpath, string database, bool vssbackup);
        [DllImport("ExchangeAPI64.dll")]
        private static extern bool DoCheckFileBackup(char[] logpath, char[] bkpath, char[] chkprefix, int version);

        /// <summary>
        /// Called by Do_EdbRestore with handle 0, version 1 and vssbackup true; database and INI
        /// path arrive with a trailing backslash appended.
        /// </summary>
        [DllImport("ExchangeRestore64.dll")]
        static extern bool RestoreEDBFile(Int64 Handle, String cEdbFilePath, String database, String cBackupINIPath, Int32 g_nVersion, bool vssbackup);
        /// <summary>
        /// Called by Do_LogRestore; its result alone decides whether ExchangeRestore later tries to
        /// mount the database.
        /// </summary>
        [DllImport("ExchangeRestore64.dll")]
        static extern bool Exchange2010LogfileRestore(String logfile, String database, String cBkpINIFilePath, bool vssbackup);
    
        /// <summary>
        /// Existence tests used against shadow-copy device paths, which have no drive letter, when
        /// locating each database's EDB file and log folder.
        /// </summary>
        [DllImport("ExchangeAPI64.dll")]
        private static extern bool Filexists(string pzPath);
        [DllImport("ExchangeAPI64.dll")]
        private static extern bool Directoryexists(string pzpath);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] string path, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder shortPath, int shortPathLength);
        /// <summary>
        /// With bFailIfExists true the copy fails when the target already exists, leaving the
        /// earlier file in place.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool CopyFile(string lpExistingFileName, string lpNewFileName, bool bFailIfExists);
        /// <summary>
        /// Writes one key into an INI section, creating the file and section as needed; every INI
        /// output in this class goes through it.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        /// <summary>
        /// Reads one key into the StringBuilder, at most size characters, returning def when the
        /// key is absent; used only for the type 3 trace destination.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        #endregion

        #region Form1
        /// <summary>
        /// All work happens here, before any window exists. Every argument is compared with the
        /// mode codes, so each one that matches runs in argument order. For example "app.exe 1
        /// D:\list.txt D:\Bk\" matches "1" at args[1] and backs up with file_path "D:\list.txt" and
        /// Backup_path "D:\Bk\".
        /// </summary>
        public Form1()
        {
            try
            {

              
                // Index 0 holds the executable path, so the mode normally sits at index 1 and its
                // two values at 2 and 3.
                string[] args = Environment.GetCommandLineArgs();
                Applocation = Application.StartupPath;

                // The first line of IBLocalAppPath.txt beside the executable replaces Applocation.
                // An empty file gives null, and concatenations treat null as empty, yielding
                // root-relative paths such as "\IBCOMMON\...".
                if (System.IO.File.Exists(Application.StartupPath + "\\IBLocalAppPath.txt"))
                {
                    using (StreamReader objReader = new StreamReader(Application.StartupPath + "\\IBLocalAppPath.txt"))
                    {
                        string tempapp = objReader.ReadLine();
                        objReader.Close();
                        Applocation = tempapp;
                    }
                }

                // Modes "1" and "3" index args[2] and args[3] directly. With fewer than four
                // arguments an IndexOutOfRangeException lands in the catch below and is written to
                // the type 2 trace.
                foreach (string arg in args)
                {
                    if (arg == "0")
                    {
                        Fillexchangetreeview();
                    }

                    if (arg == "1")
                    {
                        string file_path = "";
                        string Backup_path = "";

                        if (args[2].ToString() != "")
                        {
                            file_path = args[2].ToString();
                        }

                        if (args[3].ToString() != "")
                        {
                            Backup_path = args[3].ToString();
                        }

                        // Backup_path needs a trailing separator, because file names such as
                        // "ExchBackupINI.ini" and "ib-data.cab" are appended to it directly.
                        ExchangeDatabaseBackup(file_path,Backup_path);
                    }
                    if (arg == "3")
                    {
                        string Backuppath = "";
                        string databasename = "";
                        if (args[2].ToString() != "")
                        {
                            Backuppath = args[2].ToString();
                        }
                        if (args[3].ToString() != "")
                        {
                            databasename = args[3].ToString();
                        }
                        // databasename is the path of a file listing database names separated by
                        // '\b', not a single database name.
                        ExchangeRestore(Backuppath, databasename);

                        // Removes the generated scripts and the IBVSS folder, whatever the restore
                        // returned.
                        deletefiles();
                    }

                    if (arg == "4")
                    {
                        FillMailboxfortree();
                    }

                }

                // The process ends here with code 0 once every argument has been handled, whatever
                // the outcomes; results are reported only through the files written.
                Environment.Exit(0);
               

                InitializeComponent();
            }
            catch (Exception ex)
            {
                writetrace("Error in Form1 : " + ex.ToString(), 2);
            }
        }
        #endregion
        #region ExchangeRestore
        /// <summary>
        /// Restores databases from a backup folder in a diskshadow restore session. It checks that
        /// each listed name is a dismounted database that allows file restore, and starts
        /// diskshadow, which waits in vss_wait.vbs. It then calls the native restore for each
        /// database, writes "2" to release diskshadow, and mounts every database whose log restore
        /// succeeded. It returns false on a missing name, on early end of diskshadow output or on
        /// an exception, and otherwise true even when mounting fails.
        /// </summary>
        private bool ExchangeRestore(string Backuppath, string databasename)
        {
            try
            {

                // Deleting the type 2 trace first makes it hold only this restore run.
                if (System.IO.File.Exists(Applocation + "\\IBCOMMON\\ExchangeVSS_Trace.txt"))
                {
                    System.IO.File.Delete(Applocation + "\\IBCOMMON\\ExchangeVSS_Trace.txt");
                }


                string Scrippath=Applocation+"\\IBCOMMON\\";

                string dscript="";
                string databases = "";
                // Only databases that are dismounted and have AllowFileRestore set count as valid
                // targets; mounted databases are excluded from localdb.
                string databasescriptmbox = "Get-Mailboxdatabase  -status |  Where-Object { $_.mounted -eq $false} | where-Object{ $_.AllowFileRestore -eq $true}";
                string databasescriptpub = "Get-PublicFolderdatabase -status |  Where-Object { $_.mounted -eq $false} | where-Object{ $_.AllowFileRestore -eq $true}";
                RunspaceConfiguration config = RunspaceConfiguration.Create();
                PSSnapInException snapInWarning = null;

                // snapInWarning is not inspected; if the snap-in cannot load, later cmdlet calls
                // throw and end the method in the outer catch.
                config.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.E2010", out snapInWarning);
                Runspace runspace = RunspaceFactory.CreateRunspace(config);
                runspace.Open();

                Pipeline pipelinembox = runspace.CreatePipeline(databasescriptmbox);
                Pipeline pipelinepub = runspace.CreatePipeline(databasescriptpub);
                Collection<PSObject> PSOutputMbox = pipelinembox.Invoke();
                Collection<PSObject> PSOutputPub = pipelinepub.Invoke();
                // When the list file is absent, databases stays empty and splits into one empty
                // entry. Nothing is then missing and nothing is restored, but diskshadow still
                // runs its restore session.
                if (System.IO.File.Exists(databasename))
                {
                    StreamReader strdbfile = new StreamReader(databasename);
                    databases = strdbfile.ReadToEnd();
                    strdbfile.Close();
                }

                // The '\b' separator matches the lists written by Fillexchangetreeview:
                // "DB2\bDB1\b" splits into "DB2", "DB1" and an empty tail, which the loops below
                // skip.
                string[] dbname = databases.Split('\b');
                ArrayList localdb = new ArrayList();
                ArrayList missingdb = new ArrayList();
                ArrayList migratedbname = new ArrayList();

                foreach (PSObject result in PSOutputMbox)
                {
                    string dbnamestring = result.Properties["Name"].Value.ToString();
                    localdb.Add(dbnamestring);

                }
                foreach (PSObject result in PSOutputPub)
                {
                    string dbnamestring = result.Properties["Name"].Value.ToString();
                    localdb.Add(dbnamestring);

                }
                // Example: list "DB1\bDB2\b" with only DB1 dismounted and restorable gives
                // missingdb {DB2}, so the restore stops before any file is touched.
                for (int i = 0; i < dbname.Length; i++)
                {
                    if (dbname[i] != "")
                    {
                        if (!(localdb.Contains(dbname[i])))
                        {
                            missingdb.Add(dbname[i]);
                        }
                    }
                }

                // Any missing name overwrites Restorefailure.txt with "2" and returns false;
                // StreamWriter without append replaces earlier content.
                if (missingdb.Count > 0)
                {
                    if (!(System.IO.File.Exists(Applocation + "\\IBCOMMON\\Restorefailure.txt")))
                   {
                       using (System.IO.FileStream fs = System.IO.File.Create(Applocation + "\\IBCOMMON\\Restorefailure.txt"))
                       {
                           fs.Close();
                       }
                   }
                   using (StreamWriter al2 = new StreamWriter(Applocation + "\\IBCOMMON\\Restorefailure.txt"))
                   {
                       al2.Write(2);
                       al2.Close();
                   }
                   
                   return false;
                }

                // The metadata cab saved by the backup is copied to IBCOMMON\ib-data.cab relative
                // to the working directory, the path the restore script loads; true allows
                // overwriting an earlier copy.
                if (System.IO.File.Exists(Backuppath + "ib-data.cab"))
                {
                    System.IO.File.Copy(Backuppath + "ib-data.cab", "IBCOMMON\\ib-data.cab", true);
                }

                // The script's exec step runs vssdisk.cmd, which starts vss_wait.vbs and waits for
                // it. This keeps diskshadow inside "begin restore" until VSS_status.txt reads "2".
                dscript = createrestorescript(Backuppath, Scrippath);
                using (StreamWriter textout = new StreamWriter(Scrippath + "VSS_restore.dsh"))
                {
                    textout.Write(dscript);
                    textout.Close();
                }
                // Written to the same relative IBCOMMON path the restore script execs, so both
                // resolve against the working directory.
                using (StreamWriter textout = new StreamWriter("IBCOMMON\\vssdisk.cmd"))
                {
                    textout.Write("START /Wait wscript " + "\"" + Scrippath + "vss_wait.vbs" + "\"");
                    textout.Close();
                }
                Create_waitscript(Scrippath);

                // -s makes diskshadow run the script file; redirected standard output lets the
                // loop below watch for the restore-started message.
                string argument = "" + "-s " + "\"" + Scrippath + "VSS_restore.dsh" + "\"";
                ProcessStartInfo Startinfo = new ProcessStartInfo(Environment.SystemDirectory + "\\" + "diskshadow.exe", argument);

                Startinfo.UseShellExecute = false;
                Startinfo.ErrorDialog = false;
                Startinfo.CreateNoWindow = true;
                Startinfo.RedirectStandardOutput = true;

                Process shadow = Process.Start(Startinfo);

                System.IO.StreamReader objreader;
                objreader = shadow.StandardOutput;
                String line = "";
                string stopcmd = "The restore operation has started. Please issue END RESTORE when it is complete";
                // "1" must be in place before diskshadow reaches exec, otherwise the wait script
                // could read an older "2" and end the session early.
                using (StreamWriter sw3 = new StreamWriter(Scrippath + "VSS_status.txt"))
                {
                    sw3.Write("1");
                    sw3.Close();
                }
                String a = "1";
                string alllines = "";
                // Reads diskshadow output line by line until the message that the restore has
                // started; at that point diskshadow is blocked in exec. If output ends first, the
                // method returns false without restoring anything.
                do
                {
                    a = "1";
                    line = objreader.ReadLine();
                    alllines = alllines + line + "\r\n";
                    if (line == null)
                    {
                        a = "5";
                    }
                    if (line == null)
                    {
                        return false;
                    }
                    writetrace(line, 2);
                    if (line.Contains(stopcmd))
                    {
                        a = "5";
                        writetrace("Exit from the diskshadow with null", 2);
                    }
                }
                while (a != "5");
                writetrace(alllines, 2);

                // For each listed name, the EDB source folder is Backuppath + name + "\" and logs
                // sit under "Log Files\". For example "D:\Bk\" and "DB1" give "D:\Bk\DB1\" and
                // "D:\Bk\DB1\Log Files\".
                for (int i = 0; i < dbname.Length; i++)
                {
                    if (dbname[i] != "")
                    {
                        string databasepath = "";
                        string logfilepath = "";
                        string inidatabasename = "";
                        databasepath = null; databasepath = dbname[i];
                        string fpath = null; fpath = Backuppath + databasepath + "\\";
                        logfilepath = null; logfilepath = Backuppath + databasepath + "\\Log Files\\";
                        inidatabasename = null; inidatabasename = databasepath;
                        System.Windows.Forms.Application.DoEvents();
                        string iniFile = Backuppath + "ExchBackupINI.ini";

                        writetrace("Started the Restore for the database :" + inidatabasename, 1);
                        writetrace("Started the Restore for the database in Do_EdbRestore for the database :" + inidatabasename, 2);
                        // The EDB restore result is not checked; only the log restore result below
                        // decides whether the database is mounted.
                        Do_EdbRestore(fpath, inidatabasename, Backuppath + "ExchBackupINI.ini");
                        writetrace("Started the Restore for the database in Do_EdbRestore for the database :" + inidatabasename, 2);
                        bool restored = false;
                        restored = Do_LogRestore(logfilepath, inidatabasename, Backuppath + "ExchBackupINI.ini");
                        // Only databases whose log restore returned true are queued for
                        // Mount-Database and for the mount check afterwards.
                        if (restored)
                        {
                            migratedbname.Add(dbname[i]);
                            System.Windows.Forms.Application.DoEvents();
                        }
                        writetrace("Completed the Restore for the database :" + inidatabasename, 1);
                    }
                }

                // Writing "2" ends the wait script's polling loop, so vssdisk.cmd returns and
                // diskshadow continues to "end restore"; write failures are ignored.
                System.Threading.Thread.Sleep(100);
                try
                {
                using (StreamWriter al2 = new StreamWriter(Scrippath + "VSS_status.txt"))
                {
                    al2.Write("2");
                    al2.Close();
                }
                }
                catch { }
                // Drains the rest of diskshadow's output until end of stream, which comes once
                // diskshadow has finished the script and exited.
                do
                {
                    a = "1";
                    line = objreader.ReadLine();
                    alllines = alllines + line + "\r\n";
                    if (line == null)
                    {
                        a = "5";
                    }
                }
                while (a != "5");
                objreader.Close();
                shadow.Close();

                // The local cab copy is removed only when the backup folder still holds its own
                // copy, matching the condition used for copying it in.
                if (System.IO.File.Exists(Backuppath + "ib-data.cab"))
                {
                    System.IO.File.Delete("IBCOMMON\\ib-data.cab");
                }

                // A fresh runspace mounts each restored database by name. A failure is traced with
                // type 3 and the name appended to mountfailure.txt, and the loop continues with
                // the next database.
                RunspaceConfiguration config1 = RunspaceConfiguration.Create();
                PSSnapInException foo1 = null;

                config1.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.E2010", out foo1);
                Runspace runspace1 = RunspaceFactory.CreateRunspace(config1);
                runspace1.Open();


                for (int i = 0; i < migratedbname.Count; i++)
                {
                    Collection<PSObject> PSOutput1 = null;
                    Command mountdatabase = new Command("Mount-Database");
                    mountdatabase.Parameters.Add("Identity", migratedbname[i]);
                    Pipeline dbmount = runspace1.CreatePipeline();
                    dbmount.Commands.Add(mountdatabase);
                    try
                    {
                        PSOutput1 = dbmount.Invoke();
                    }
                    catch
                    {
                        writetrace("Failed in mounting the database", 3);
                        if (PSOutput1 != null)
                        {
                            foreach (var result in PSOutput1)
                            {
                                writetrace(result.ToString(), 2);
                            }
                        }

                        using (StreamWriter al1 = new StreamWriter(Applocation + "\\IBCOMMON\\mountfailure.txt", true))
                        {
                            al1.WriteLine(migratedbname[i]);
                            al1.Close();
                        }
                    }
                }

                // Mounted state is re-queried rather than trusting Mount-Database. Every restored
                // name now reported mounted is logged and appended to mount.txt, and any one of
                // them sets mounted.
                string databasescriptmbox1 = "Get-Mailboxdatabase  -status |  Where-Object { $_.mounted -eq $true}";
                string databasescriptpub1 = "Get-PublicFolderdatabase -status |  Where-Object { $_.mounted -eq $true}";
                RunspaceConfiguration config11 = RunspaceConfiguration.Create();
                PSSnapInException foo11 = null;

                config11.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.E2010", out foo11);
                Runspace runspace11 = RunspaceFactory.CreateRunspace(config11);
                runspace11.Open();

                Pipeline pipelinembox11 = runspace11.CreatePipeline(databasescriptmbox1);
                Pipeline pipelinepub11 = runspace11.CreatePipeline(databasescriptpub1);


                bool mounted = false;

                Collection<PSObject> PSOutputMbox1 = pipelinembox11.Invoke();
                foreach (PSObject result in PSOutputMbox1)
                {

                    string dbnamestring1 = result.Properties["Name"].Value.ToString();

                    if (migratedbname.Contains(dbnamestring1))
                    {
                        writetrace("Successfully mounted the database ::" + dbnamestring1, 1);

                        StreamWriter al = null;
                        al = new StreamWriter(Applocation + "\\IBCOMMON\\mount.txt", true);
                        al.WriteLine(dbnamestring1);
                        al.Close();
                        mounted = true;

                    }
                }

                Collection<PSObject> PSOutputMbox2 = pipelinepub11.Invoke();
                foreach (PSObject result in PSOutputMbox2)
                {

                    string dbnamestring1 = result.Properties["Name"].Value.ToString();

                    if (migratedbname.Contains(dbnamestring1))
                    {
                        writetrace("Successfully mounted the database ::" + dbnamestring1, 1);

                        using (StreamWriter al = new StreamWriter(Applocation + "\\IBCOMMON\\mount.txt", true))
                        {

                            al.WriteLine(dbnamestring1);
                            al.Close();
                        }
                        mounted = true;
                    }
                }


                // When no restored database is mounted, including when none was restored at all,
                // Restorefailure.txt gets "2", yet the method still returns true.
                if (!mounted)
                {
                    if (!(System.IO.File.Exists(Applocation + "\\IBCOMMON\\Restorefailure.txt")))
                    {
                        using (System.IO.FileStream fs = System.IO.File.Create(Applocation + "\\IBCOMMON\\Restorefailure.txt"))
                        {
                            fs.Close();
                        }
                    }
                    using (StreamWriter al2 = new StreamWriter(Applocation + "\\IBCOMMON\\Restorefailure.txt"))
                    {
                        al2.Write(2);
                        al2.Close();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                writetrace("Error in Do_EdbRestore : " + ex.ToString(), 2);
            }

            return false;
        }
        /// <summary>
        /// Builds a fixed diskshadow restore script: volatile context, verbose output, load the
        /// metadata from IBCOMMON\ib-data.cab, begin restore, exec vssdisk.cmd, end restore. The
        /// result does not vary with the arguments.
        /// </summary>
        private string createrestorescript(string Backuppath, string Scrippath)
        {
            string cscript = "";
            cscript = "set context volatile \r\n";
            cscript = cscript + "set verbose on \r\n";
            cscript = cscript + "load metadata IBCOMMON\\ib-data.cab" + "\r\n";
            cscript = cscript + "begin restore" + "\r\n";
            cscript = cscript + "exec IBCOMMON\\vssdisk.cmd" + "\r\n";
            cscript = cscript + "end restore";
            return cscript;
        }
        /// <summary>
        /// Appends a backslash to the database name and the INI path before the native call, so
        /// "DB1" becomes "DB1\" and "D:\Bk\ExchBackupINI.ini" becomes "D:\Bk\ExchBackupINI.ini\".
        /// The native result is discarded, and exceptions such as a missing DLL are traced.
        /// </summary>
        private void Do_EdbRestore(string backuppath, string database, string inifile)
        {
            try
            {
                database = database + "\\";
                inifile = inifile + "\\";
                writetrace("Entered the Do_EdbRestore for Database :" + database, 2);
                RestoreEDBFile(0, backuppath, database, inifile, 1, true);
                System.Threading.Thread.Sleep(100);
                writetrace("Exist from the Do_EdbRestore" + database, 2);
            }
            catch (Exception ex)
            {
                writetrace("Error in Do_EdbRestore : " + ex.ToString(), 2);
            }
        }
        /// <summary>
        /// Applies the same backslash suffixing as Do_EdbRestore and returns the native result; if
        /// the call throws, restore stays false, so the database is not mounted.
        /// </summary>
        private bool Do_LogRestore(string logbackuppath, string database, string inifile)
        {
            database = database + "\\";
            inifile = inifile + "\\";
            bool restore = false;
            try
            {
                writetrace("Entered the Exchange2010LogfileRestore for databae :" + database, 2);
                restore = Exchange2010LogfileRestore(logbackuppath, database, inifile, true);
                writetrace("Exist from Exchange2010LogfileRestore for database :" + database, 2);
           }
            catch (Exception ex)
            {
                writetrace("Error in Do_LogRestore : " + ex.ToString(), 2);
            }
            return restore;
        }
        #endregion

        #region commonfunctions
        /// <summary>
        /// Overwrites the file with value, creating it when absent; every exception is swallowed,
        /// so a failed status write goes unnoticed.
        /// </summary>
        private void writestatusfile(string path, string value)
        {
            try
            {
                System.IO.StreamWriter sw = null;
                sw = new StreamWriter(path, false);
                sw.Write(value);
                sw.Close();
            }
            catch (Exception ex)
            {
            }

        }
        /// <summary>
        /// Three trace targets chosen by value. 1 appends "Information : MM/dd/yyyy HH:mm:ss :
        /// text" to IBWServiceLog.txt in UTF-16. 2 appends the raw text to ExchangeVSS_Trace.txt. 3
        /// appends the stamped text to the file named by SessionFile in IBDetails.ini. Other values
        /// write nothing, and all exceptions are swallowed.
        /// </summary>
        private void writetrace(string tracecontent, int value)
        {
            try
            {
                string writepath = "";
                string writeconsole = "";
                string outputdir = "";
                StringBuilder temp = new StringBuilder(255);


                // The type 3 destination is re-read from the INI on every call; when the key is
                // missing, outputdir is empty and the later file create throws into the swallowed
                // catch.
                if (value == 3)
                {
                    GetPrivateProfileString("ElmeRa", "SessionFile", "", temp, 255, Applocation + "\\IBCOMMON\\IBDetails.ini");
                    outputdir = temp.ToString();
                }
                if (value == 1)
                {
                    writeconsole = Applocation + "\\IBCOMMON\\IBWServiceLog.txt";
                    // The date comes from DateTime.Today and the time from DateTime.Now; a call
                    // spanning midnight could pair the old date with the new time.
                    tracecontent = "Information : " + System.DateTime.Today.ToString("MM/dd/yyyy") + " " + System.DateTime.Now.ToString("HH:mm:ss") + " : " + tracecontent;

                }
                else if (value == 2)
                {
                    writepath = Applocation + "\\IBCOMMON\\ExchangeVSS_Trace.txt";


                }
                else if (value == 3)
                {
                    writepath = outputdir;
                    tracecontent = "Information : " + System.DateTime.Today.ToString("MM/dd/yyyy") + " " + System.DateTime.Now.ToString("HH:mm:ss") + " : " + tracecontent;

                }

                if ((value == 1) || (value == 3))
                {

                    if (value == 1)
                    {
                        if (!(System.IO.File.Exists(writeconsole)))
                        {
                            using (System.IO.FileStream fs = System.IO.File.Create(writeconsole))
                            {
                                fs.Close();
                            }
                        }

                        using (StreamWriter sw = new StreamWriter(writeconsole, true, Encoding.Unicode))
                        {
                            sw.WriteLine(tracecontent);
                            sw.Close();

                        }
                    }

                    if (value == 3)
                    {
                        if (!(System.IO.File.Exists(writepath)))
                        {
                            using (System.IO.FileStream fs = System.IO.File.Create(writepath))
                            {
                                fs.Close();
                            }
                        }

                        using (StreamWriter sw = new StreamWriter(writepath, true, Encoding.Unicode))
                        {
                            sw.WriteLine(tracecontent);
                            sw.Close();

                        }
                    }
                }
                else
                {
                    if (!(System.IO.File.Exists(writepath)))
                    {
                        using (System.IO.FileStream fs = System.IO.File.Create(writepath))
                        {
                            fs.Close();
                        }
                    }

                    // This StreamWriter uses the default UTF-8 encoding, while types 1 and 3 write
                    // UTF-16, so the trace files differ in encoding.
                    using (StreamWriter sw = new StreamWriter(writepath, true))
                    {
                        sw.WriteLine(tracecontent);
                        sw.Close();
                    }
                }
            }
            catch (Exception ex)
            {
            }

        }
        #endregion

        #region Functions_Mailbox
        /// <summary>
        /// Returns "2013" when the v15 Setup key has a non-blank Services value. A missing key
        /// makes readKey null and throws, and a missing value does the same at Trim. Both cases,
        /// and a blank value, return "2010".
        /// </summary>
        public string GetExchangeServerVersion()
        {
            try
            {
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey readKey = regKey.OpenSubKey("SOFTWARE\\Microsoft\\ExchangeServer\\v15\\Setup");
                string regValue = (string)readKey.GetValue("Services");
                if (regValue.Trim().Length > 0)
                {
                    return "2013";
                }
                return "2010";
            }
            catch (Exception ex)
            {
                return "2010";
            }
        }

        /// <summary>
        /// Same listing as Fillexchangetreeview but with a different snap-in name, and without
        /// deleting the existing INI first, so earlier keys survive. The initial Get-Mailboxserver
        /// call's output is discarded. The process exits at the end whether or not the listing
        /// succeeded.
        /// </summary>
        private void Fillexchangetreeview_2013()
        {
            string dbnames = "";
            string servername = "";
            string iniFile;
            string ScriptText = "Get-MailboxServer | Where-Object { $_.RedundantMachines -eq $Localhst }";


            iniFile = Applocation + "\\ExchTreeInfo.ini";
            try
            {
                using (PowerShell PowerShellInstance = PowerShell.Create())
                {
                    PowerShellInstance.AddCommand("Get-Mailboxserver");
                    PowerShellInstance.Invoke();
                }
                RunspaceConfiguration config = RunspaceConfiguration.Create();
                PSSnapInException snapInWarning = null;

                config.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.SnapIn", out snapInWarning);
                Runspace runspace = RunspaceFactory.CreateRunspace(config);
                runspace.Open();

                runspace.CreatePipeline();


                Command getPublicFolderdatabase = new Command("Get-PublicFolderdatabase");
                Command getMailboxdatabase = new Command("Get-Mailboxdatabase");
                Command getMailbox = new Command("Get-Mailbox");

                Pipeline pipelinemd = runspace.CreatePipeline(ScriptText);
                Collection<PSObject> PSOutput = pipelinemd.Invoke();


                // Each returned object overwrites servername and the EXCHServer key, so the last
                // server returned is the one databases are matched against. With no results
                // servername stays empty and EXCHANGE is not written.
                foreach (PSObject result in PSOutput)
                {
                    servername = result.BaseObject.ToString();

                    if (servername.Length > 0)
                    {
                        WritePrivateProfileString("IBEXCHINFO", "EXCHServer", servername, iniFile);
                        WritePrivateProfileString("IBEXCHINFO", "EXCHANGE", "1", iniFile);

                    }
                    else
                    {
                        WritePrivateProfileString("IBEXCHINFO", "EXCHANGE", "0", iniFile);
                    }

                }

                Pipeline pipelinemd1 = runspace.CreatePipeline();
                pipelinemd1.Commands.Add(getMailboxdatabase);


                Collection<PSObject> outputmb = pipelinemd1.Invoke();
                // Mailbox databases on the matched server with Recovery false are prepended with a
                // '\b' terminator, reversing their order: DB1 then DB2 gives "DB2\bDB1\b".
                foreach (PSObject result in outputmb)
                {
                    string hostname = result.Properties["Server"].Value.ToString();

                    if (hostname == servername)
                    {
                        string recovery = result.Properties["Recovery"].Value.ToString();
                        if (recovery.ToLower() == "false")
                        {
                            dbnames = result.BaseObject.ToString() + "\b" + dbnames;
                        }
                    }
                }

                Pipeline pipelinemd2 = runspace.CreatePipeline();
                pipelinemd2.Commands.Add(getPublicFolderdatabase);

                outputmb = pipelinemd2.Invoke();
                // Public folder databases on the same server are prepended without any Recovery
                // check.
                foreach (PSObject result in outputmb)
                {
                    string hostname = result.Properties["Server"].Value.ToString();

                    if (hostname == servername)
                    {
                        dbnames = result.BaseObject.ToString() + "\b" + dbnames;
                    }
                }


                // EXCHDatabaseNames receives the '\b'-separated list in the same format that
                // ExchangeRestore and exchange_database split their list files on.
                WritePrivateProfileString("IBEXCHINFO", "EXCHDatabaseNames", dbnames, iniFile);

            }
            catch (Exception ex)
            {
                // Any exception records ExExecution=Failure; keys written before the failure stay
                // in the file.
                WritePrivateProfileString("IBEXCHINFO", "ExExecution", "Failure", iniFile);
            }
            Environment.Exit(0);
        }

        /// <summary>
        /// Runs the named cmdlet with a database parameter and joins each result's string form with
        /// a trailing '\b': mailboxes "A" and "B" give "A\bB\b". If the cmdlet throws, the error is
        /// traced and an empty string is returned.
        /// </summary>
        private string GetMaibox(Runspace runSpace, string dbcmd, string database, string inifile)
        {
            string dbnamestring = "";
            try
            {
                Command getcmds = new Command(dbcmd);
                getcmds.Parameters.Add("database", database);
                Pipeline mboxcmds = runSpace.CreatePipeline();
                mboxcmds.Commands.Add(getcmds);

                Collection<PSObject> PSOutputMbox = mboxcmds.Invoke();
                foreach (PSObject result in PSOutputMbox)
                {
                    dbnamestring = dbnamestring + result.BaseObject.ToString() + "\b";
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in GetMaibox" + ex.ToString(), 2);
            }
            return dbnamestring;
        }

        /// <summary>
        /// Mode "4" listing. It deletes ExchTreeInfo.ini, records the server as the other listings
        /// do, then writes one key per non-recovery mailbox database holding its mailbox list.
        /// Unlike the other listings, it stores the database list under a key named after the
        /// server rather than EXCHDatabaseNames, and it does not exit the process.
        /// </summary>
        public void FillMailboxfortree()
        {
            string dbnames = "";
            string servername = "";

            string ScriptText = "Get-MailboxServer | Where-Object { $_.RedundantMachines -eq $Localhst }";
            string iniFile = "";
            string dbfetstatus = "";

            iniFile = Applocation + "\\ExchTreeInfo.ini";
            if (System.IO.File.Exists(iniFile))
            {
                System.IO.File.Delete(iniFile);
            }

            string MBoxs = "";
            try
            {
                RunspaceConfiguration config = RunspaceConfiguration.Create();
                PSSnapInException snapInWarning = null;

                config.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.E2010", out snapInWarning);
                Runspace runspace = RunspaceFactory.CreateRunspace(config);
                runspace.Open();

                runspace.CreatePipeline();


                Command getPublicFolderdatabase = new Command("Get-PublicFolderdatabase");
                Command getMailboxdatabase = new Command("Get-Mailboxdatabase");
                Command getMailbox = new Command("Get-Mailbox");

                Pipeline pipelinemd = runspace.CreatePipeline(ScriptText);
                Collection<PSObject> PSOutput = pipelinemd.Invoke();


                foreach (PSObject result in PSOutput)
                {
                    servername = result.BaseObject.ToString();

                    dbfetstatus = servername;

                    if (servername.Length > 0)
                    {
                        WritePrivateProfileString("IBEXCHINFO", "EXCHServer", servername, iniFile);
                        WritePrivateProfileString("IBEXCHINFO", "EXCHANGE", "1", iniFile);
                    }
                    else
                    {
                        WritePrivateProfileString("IBEXCHINFO", "EXCHANGE", "0", iniFile);
                    }

                }

                Pipeline pipelinemd1 = runspace.CreatePipeline();
                pipelinemd1.Commands.Add(getMailboxdatabase);


                Collection<PSObject> outputmb = pipelinemd1.Invoke();
                foreach (PSObject result in outputmb)
                {
                    string hostname = result.Properties["Server"].Value.ToString();

                    if (hostname == servername)
                    {
                        string recovery = result.Properties["Recovery"].Value.ToString();

                        if (recovery.ToLower() == "false")
                        {
                            // Each qualifying database gets its own key whose value is the
                            // '\b'-terminated mailbox list from GetMaibox.
                            MBoxs = GetMaibox(runspace, "Get-Mailbox", result.BaseObject.ToString(), iniFile);


                            dbnames = result.BaseObject.ToString() + "\b" + dbnames;
                            WritePrivateProfileString("IBEXCHINFO", result.BaseObject.ToString(), MBoxs, iniFile);


                        }
                    }
                }

                Pipeline pipelinemd2 = runspace.CreatePipeline();
                pipelinemd2.Commands.Add(getPublicFolderdatabase);

                outputmb = pipelinemd2.Invoke();
                foreach (PSObject result in outputmb)
                {
                    string hostname = result.Properties["Server"].Value.ToString();
                    if (hostname == servername)
                    {
                        dbnames = result.BaseObject.ToString() + "\b" + dbnames;
                    }
                }


                // dbfetstatus holds the last server name from the first query, so the database
                // list is stored under that server's name as the key.
                WritePrivateProfileString("IBEXCHINFO", dbfetstatus, dbnames, iniFile);

            }
            catch (Exception ex)
            {
                WritePrivateProfileString("IBEXCHINFO", "ExExecution", "Failure", iniFile);
            }
        }
        /// <summary>
        /// Mode "0" listing. Deleting the INI first keeps keys from earlier runs out of the result.
        /// The inner catch records ExExecution=Failure, and the Environment.Exit inside means later
        /// command-line arguments are never handled.
        /// </summary>
        private void Fillexchangetreeview()
        {
            try
            {
                string dbnames = "";
                string servername = "";
                string iniFile;
                string ScriptText = "Get-MailboxServer | Where-Object { $_.RedundantMachines -eq $Localhst }";


                iniFile = Applocation + "\\ExchTreeInfo.ini";
                if (System.IO.File.Exists(iniFile))
                {
                    System.IO.File.Delete(iniFile);
                }
                try
                {
                    RunspaceConfiguration config = RunspaceConfiguration.Create();
                    PSSnapInException snapInWarning = null;

                    config.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.E2010", out snapInWarning);
                    Runspace runspace = RunspaceFactory.CreateRunspace(config);
                    runspace.Open();

                    runspace.CreatePipeline();


                    Command getPublicFolderdatabase = new Command("Get-PublicFolderdatabase");
                    Command getMailboxdatabase = new Command("Get-Mailboxdatabase");
                    Command getMailbox = new Command("Get-Mailbox");

                    Pipeline pipelinemd = runspace.CreatePipeline(ScriptText);
                    Collection<PSObject> PSOutput = pipelinemd.Invoke();


                    foreach (PSObject result in PSOutput)
                    {
                        servername = result.BaseObject.ToString();

                        if (servername.Length > 0)
                        {
                            WritePrivateProfileString("IBEXCHINFO", "EXCHServer", servername, iniFile);
                            WritePrivateProfileString("IBEXCHINFO", "EXCHANGE", "1", iniFile);

                        }
                        else
                        {
                            WritePrivateProfileString("IBEXCHINFO", "EXCHANGE", "0", iniFile);
                        }

                    }

                    Pipeline pipelinemd1 = runspace.CreatePipeline();
                    pipelinemd1.Commands.Add(getMailboxdatabase);


                    Collection<PSObject> outputmb = pipelinemd1.Invoke();
                    foreach (PSObject result in outputmb)
                    {
                        string hostname = result.Properties["Server"].Value.ToString();

                        if (hostname == servername)
                        {
                            string recovery = result.Properties["Recovery"].Value.ToString();
                            if (recovery.ToLower() == "false")
                            {
                                dbnames = result.BaseObject.ToString() + "\b" + dbnames;
                            }
                        }
                    }

                    Pipeline pipelinemd2 = runspace.CreatePipeline();
                    pipelinemd2.Commands.Add(getPublicFolderdatabase);

                    outputmb = pipelinemd2.Invoke();
                    foreach (PSObject result in outputmb)
                    {
                        string hostname = result.Properties["Server"].Value.ToString();

                        if (hostname == servername)
                        {
                            dbnames = result.BaseObject.ToString() + "\b" + dbnames;
                        }
                    }


                    WritePrivateProfileString("IBEXCHINFO", "EXCHDatabaseNames", dbnames, iniFile);

                }
                catch (Exception ex)
                {
                    WritePrivateProfileString("IBEXCHINFO", "ExExecution", "Failure", iniFile);
                }
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                writetrace("Error in Fillexchangetreeview" + ex.ToString(), 2);
            }
        }
        #endregion
        #region Functions_Database
        #region ExchangeBackup
        /// <summary>
        /// Prepares a backup, then hands off to exchange_database. It empties the backup folder and
        /// clears old scripts. It writes the server and every database's GUID, EDB path and log
        /// folder to ExchBackupINI.ini, filling datainfo and volumes. When no cancel is pending it
        /// marks Status.txt "1" and runs exchange_database with the scripts folder
        /// Applocation\IBCOMMON\.
        /// </summary>
        public void ExchangeDatabaseBackup(string file_path, string Backup_path)
        {
            try
            {
                #region BackupInitialization
                try
                {
                    // The existing backup folder is deleted recursively, so every backup starts
                    // from an empty folder; a failure here is only logged, and the backup
                    // continues into the old content.
                    if (System.IO.Directory.Exists(Backup_path))
                    {
                        System.IO.Directory.Delete(Backup_path, true);
                    }
                    if (System.IO.File.Exists(Applocation + "\\IBCOMMON\\ExchangeVSS_Trace.txt"))
                    {
                        System.IO.File.Delete(Applocation + "\\IBCOMMON\\ExchangeVSS_Trace.txt");
                    }
                }
                catch (Exception ex)
                {
                    writetrace("Unable to delelte the folder backup folder", 1);
                }
                try
                {
                    if (!System.IO.Directory.Exists(Backup_path))
                    {
                        System.IO.Directory.CreateDirectory(Backup_path);
                    }
                }
                catch (Exception ex)
                {
                    writetrace("Unable to create the folder backup folder", 1);
                }
                // Clears scripts and the IBVSS folder left by an earlier run so the new diskshadow
                // session starts from fresh files.
                deletefiles();

                string servername = "";
                string property = "";
                string propert = "";
                Object dbnames = null;

                string inelmera = "";
               
                inelmera = Backup_path;
                RunspaceConfiguration config = RunspaceConfiguration.Create();
                PSSnapInException snapInWarning = null;

                config.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.E2010", out snapInWarning);
                Runspace runspace = RunspaceFactory.CreateRunspace(config);
                runspace.Open();

                runspace.CreatePipeline();

                Command getPublicFolderdatabase = new Command("Get-PublicFolderdatabase");
                Command getMailboxdatabase = new Command("Get-Mailboxdatabase");

                Pipeline pipelinemd = runspace.CreatePipeline();
                pipelinemd.Commands.Add(getMailboxdatabase);

                Pipeline pipelinemd2 = runspace.CreatePipeline();
                pipelinemd2.Commands.Add(getPublicFolderdatabase);
                 string ScriptText="Get-MailboxServer | Where-Object { $_.RedundantMachines -eq $Localhst }";
                Pipeline pipelinemd1 = runspace.CreatePipeline(ScriptText);
                Collection<PSObject> output = pipelinemd1.Invoke();
                // Each server returned rewrites SAName and VSSBackup=True in the backup INI; with
                // several results the last one wins, and servername keeps it for the NODB section.
                foreach (PSObject result in output)
                {
                    servername = result.BaseObject.ToString();
                    WritePrivateProfileString("Microsoft Exchange Server", "SAName", servername, inelmera + "ExchBackupINI.ini");                WritePrivateProfileString("Microsoft Exchange Server", "VSSBackup", "True", inelmera + "ExchBackupINI.ini");
                }

                #endregion

                // nodb counts across mailbox and then public folder databases; each database
                // rewrites NODB in the server section, so two mailbox and one public folder
                // database leave NODB=3.
                int nodb = 1;
                string guid = "";
                string logpath = "";
                // Each database gets its own INI section holding "<name>->Guid", "<name>->Database
                // File Path" and "<name>->Database LogFolder Path", the last with a trailing
                // backslash added.
                foreach (PSObject result in pipelinemd.Invoke())
                {
                    logprefix = result.Properties["LogFilePrefix"].Value.ToString();
                    logpath = result.Properties["LogFolderPath"].Value.ToString();
                    dbnames = result.Properties["Name"].Value.ToString();
                    guid = result.Properties["GUID"].Value.ToString();
                    property = result.Properties["EdbFilePath"].Value.ToString();
                    WritePrivateProfileString(servername, "NODB", nodb.ToString(), inelmera + "ExchBackupINI.ini");
                    WritePrivateProfileString((string)dbnames, dbnames + "->Guid", guid, inelmera + "ExchBackupINI.ini");
                    WritePrivateProfileString((string)dbnames, dbnames + "->Database File Path", property, inelmera + "ExchBackupINI.ini");
                    WritePrivateProfileString((string)dbnames, dbnames + "->Database LogFolder Path", logpath + "\\", inelmera + "ExchBackupINI.ini");
                    nodb++;
                    logprefix = result.Properties["LogFilePrefix"].Value.ToString();
                    // For example EDB "E:\DB\DB1.edb", log folder "F:\Logs\DB1" and prefix "E00"
                    // store "E:\DB\DB1.edb\bF:\Logs\DB1\bE00".
                    datainfo.Add(dbnames, property + "\b" + logpath + "\b" + logprefix);
                    // The first two characters are taken as the volume, so "E:\DB\DB1.edb" and
                    // "e:\x" both give "E:" and only one entry is added; a path shorter than two
                    // characters throws.
                    if (!volumes.Contains(property.Substring(0, 2).ToUpper()))
                    {
                        volumes.Add(property.Substring(0, 2).ToUpper());
                    }
                    if (!volumes.Contains(logpath.Substring(0, 2).ToUpper()))
                    {
                        volumes.Add(logpath.Substring(0, 2).ToUpper());
                    }
                }


                foreach (PSObject result in pipelinemd2.Invoke())
                {
                    logpath = result.Properties["LogFolderPath"].Value.ToString();
                    dbnames = result.Properties["Name"].Value.ToString();
                    guid = result.Properties["GUID"].Value.ToString();
                    property = result.Properties["EdbFilePath"].Value.ToString();
                    WritePrivateProfileString(servername, "NODB", nodb.ToString(), inelmera + "ExchBackupINI.ini");
                    WritePrivateProfileString((string)dbnames, dbnames + "->Guid", guid, inelmera + "ExchBackupINI.ini");
                    WritePrivateProfileString((string)dbnames, dbnames + "->Database File Path", property, inelmera + "ExchBackupINI.ini");
                    WritePrivateProfileString((string)dbnames, dbnames + "->Database LogFolder Path", logpath + "\\", inelmera + "ExchBackupINI.ini");
                    nodb++;
                    logprefix = result.Properties["LogFilePrefix"].Value.ToString();
                    datainfo.Add(dbnames, property + "\b" + logpath + "\b" + logprefix);
                    if (!volumes.Contains(property.Substring(0, 2).ToUpper()))
                    {
                        volumes.Add(property.Substring(0, 2).ToUpper());
                    }
                    if (!volumes.Contains(logpath.Substring(0, 2).ToUpper()))
                    {
                        volumes.Add(logpath.Substring(0, 2).ToUpper());
                    }
                }
                // A pending cancel skips the whole backup; the folder has already been emptied and
                // the INI written by this point.
                if (!(Checkforcancel()))
                {
                    writestatusfile(Backup_path + "\\Status.txt", "1");
                    exchange_database(file_path, Backup_path, Applocation + "\\IBCOMMON\\");

                    writestatusfile(Backup_path + "\\Status.txt", "1");
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in ExchangeDatabaseBackup" + ex.ToString(), 2);
            }


        }
        #endregion
        #region CreateShadowScript
        /// <summary>
        /// Emits one "delete shadows exposed &lt;drive&gt;" line per entry of arr_Exposedisk:
        /// ["M:"] gives "delete shadows exposed M:\r\n". An empty list gives an empty script.
        /// </summary>
        private string CreateEndShadowScript(string diskdrive)
        {
            string creatediskshadowscript = "";
            try
            {
                for (int i = 0; i < arr_Exposedisk.Count; i++)
                {

                    creatediskshadowscript = creatediskshadowscript + "delete shadows exposed " + arr_Exposedisk[i] + "\r\n";
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in CreateEndShadowScript" + ex.ToString(), 2);
            }

            return creatediskshadowscript;
        }

        /// <summary>
        /// Picks the first free drive letter and records it in arr_Exposedisk. Candidates are
        /// character codes 67 through 89 kept as strings, and each existing drive's first character
        /// code is removed. With C: and D: present, code 69 remains first and "E:" is returned.
        /// When no candidate is left, the error is traced and ":" is returned.
        /// </summary>
        private string GetDiskExposerure()
        {


            string volume_char = "";

            try
            {

                ArrayList ls_Dsdrive = new ArrayList();

                for (int i = 67; i < 90; i++)
                {

                    ls_Dsdrive.Add(i.ToString());

                }
                bool lb_rem;

                System.IO.DriveInfo[] drive = System.IO.DriveInfo.GetDrives();
                foreach (System.IO.DriveInfo di in drive)
                {
                    string name = di.ToString();

                    char temdrive = name[0];


                    int asciidrive = Convert.ToInt32(temdrive);

                    lb_rem = ls_Dsdrive.Contains(asciidrive.ToString());
                    if (lb_rem)
                    {
                        ls_Dsdrive.Remove(asciidrive.ToString());
                    }

                }

                volume_char = char.ConvertFromUtf32(Convert.ToInt32(ls_Dsdrive[0]));
                arr_Exposedisk.Add(volume_char + ":");


            }
            catch (Exception ex)
            {
                writetrace("Error in GetDiskExposerure" + ex.ToString(), 2);

            }


            return volume_char + ":";


        }

        /// <summary>
        /// Builds the diskshadow backup script: volatile context, the metadata cab location, writer
        /// selection, begin backup, one Add volume per recorded volume, create, exec of the wait
        /// command, end backup. It also writes vssdisk.cmd and vss_wait.vbs, so it must run before
        /// diskshadow starts.
        /// </summary>
        private string CreateDiskShadowScript(string backuppath,string VolshadLet, string scrippath)
        {
            string createdscript = "";

            try
            {

                createdscript = "set verbose on \r\n";
                createdscript = "set context volatile \r\n";
                string tempmetadatadirectory = "";
                // The metadata folder is the drive root of Applocation plus IBVSS, so
                // "C:\Prog\App" gives "C:\IBVSS". exchange_database later moves the cab from here
                // into the backup folder, and deletefiles removes the folder.
                tempmetadatadirectory = Applocation.ToString().Substring(0, 3) + "IBVSS";
                createdscript = createdscript + "set metadata " + tempmetadatadirectory + "\\ib-data.cab" + "\r\n";
                // The writer lines sit between the metadata line and "begin backup" so they apply
                // to this backup session.
                createdscript = createdscript + GetWriters() + "\r\n";
                createdscript = createdscript + "begin backup " + "\r\n";
                // Each volume adds a line such as "Add volume E: alias shadow_E"; the alias uses
                // the drive's first character.
                for (int i = 0; i < volumes.Count; i++)
                {
                    createdscript = createdscript + "Add volume " + volumes[i] + " alias shadow_" + volumes[i].ToString().Substring(0, 1) + "\r\n";
                }
                // "create" takes the snapshot, and diskshadow then lists the shadow copies.
                // exchange_database parses their device names from that listing.
                createdscript = createdscript + "create" + "\r\n";
                // CreateDirectory does nothing when the folder already exists, so a leftover IBVSS
                // folder is reused.
                System.IO.Directory.CreateDirectory(tempmetadatadirectory);
                using (StreamWriter textout = new StreamWriter(tempmetadatadirectory + "\\" + "vssdisk.cmd"))
                {
                    // The whole script path is quoted, so the written command matches the
                    // restore version.
                    textout.Write("START /Wait wscript " + "\"" + scrippath + "vss_wait.vbs" + "\"");
                    textout.Close();
                }
                // The exec step runs vssdisk.cmd, which waits on vss_wait.vbs. This holds the
                // shadow copies open until VSS_status.txt reads "2".
                Create_waitscript(scrippath);
                createdscript = createdscript + "exec " + " " + tempmetadatadirectory + "\\" + "vssdisk.cmd" + "\r\n";
                createdscript = createdscript + "end backup";
            }
            catch (Exception ex)
            {
                writetrace("Error in CreateDiskShadowScript" + ex.ToString(), 2);
            }
            return createdscript;
        }
        /// <summary>
        /// Writes a VBScript that every five seconds reads all lines of VSS_status.txt, keeping the
        /// last line read, and ends once that line is "2". An empty file leaves the previous value,
        /// and an unreadable file stops the script with an error.
        /// </summary>
        private void Create_waitscript(string scrippath)
        {
            try
            {
                string createwait = "";
                createwait = "Const HIDDEN_WINDOW = 0\r\n";
                createwait = createwait + "Set objFSO = CreateObject(" + "\"" + "Scripting.FileSystemObject" + "\"" + ")\r\n";
                createwait = createwait + "Const ForReading = 1\r\n";
                createwait = createwait + "strNextLine = " + "\"" + "1" + "\"" + "\r\n";
                createwait = createwait + "Do While strNextLine <> " + "\"" + "2" + "\"" + "\r\n";
                createwait = createwait + "WScript.Sleep(5000)\r\n";
                // The status path is embedded in double quotes, so scrippath may contain spaces
                // but not a double quote.
                createwait = createwait + "Set objFile = objFSO.OpenTextFile(" + "\"" + scrippath + "VSS_status.txt" + "\"" + ", ForReading)\r\n";
                createwait = createwait + "i = 0\r\n";
                createwait = createwait + "Do Until objFile.AtEndOfStream\r\n";
                createwait = createwait + "strNextLine = objFile.Readline\r\n";
                createwait = createwait + "If strNextLine <> " + "\"" + "" + "\"" + "Then\r\n";
                createwait = createwait + "End If\r\n";
                createwait = createwait + "i = i + 1\r\n";
                createwait = createwait + "Loop\r\n";
                createwait = createwait + "objFile.Close\r\n";
                createwait = createwait + "Loop";

                using (StreamWriter Wt = new StreamWriter(scrippath + "vss_wait.vbs"))
                {
                    Wt.Write(createwait);
                    Wt.Close();
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in Create_waitscript" + ex.ToString(), 2);
            }
        }
        #endregion
        #region Functions_Databases
        /// <summary>
        /// Runs "vssadmin list writers" and, for each "Writer name:" line, takes the next line as
        /// that writer's id. The Exchange writer gets "writer verify" and every other writer
        /// "writer exclude". A line "   Writer Id: {x}" gives "{x}" via Substring(14). A name line
        /// at the very end makes split[j + 1] throw, and then an empty string is returned.
        /// </summary>
        private string GetWriters()
        {
            string writerids = "";
            try
            {
                string idfirst = "";
                string wr1st = "Writer Id:";
                string wr2nd = "Writer name:";
                ProcessStartInfo shadowwriter = new ProcessStartInfo(Environment.SystemDirectory + "\\" + "vssadmin.exe", "list writers");
                shadowwriter.UseShellExecute = false;
                shadowwriter.ErrorDialog = false;
                shadowwriter.CreateNoWindow = true;
                shadowwriter.RedirectStandardOutput = true;

                Process process = Process.Start(shadowwriter);


                System.IO.StreamReader objreader;
                objreader = process.StandardOutput;
                String line = objreader.ReadToEnd();
                objreader.Close();
                process.Close();
                string[] split = line.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                for (int j = 0; j <= (split.Length - 1); j++)
                {
                    if (split[j].Contains(wr2nd))
                    {
                        // Substring(wr2nd.Length + 2) starts two characters past the label's
                        // length from the start of the line, so the check assumes the name line
                        // begins with the label followed by one separator character.
                        if (split[j].Substring(wr2nd.Length + 2).Contains("Microsoft Exchange Writer"))
                        {
                            idfirst = idfirst + "writer verify " + split[j + 1].Substring(wr1st.Length + 4) + "\r\n";
                        }
                        else
                        {
                            idfirst = idfirst + "writer exclude " + split[j + 1].Substring(wr1st.Length + 4) + "\r\n";
                        }
                    }
                }
                writerids = idfirst;
            }
            catch (Exception ex)
            {
                writetrace("Error in GetWriters" + ex.ToString(), 2);
            }

            return writerids;
        }
        /// <summary>
        /// Appends the names of all mounted mailbox and public folder databases to mountdb. It
        /// always returns true, even after a traced exception, so callers must check mountdb
        /// itself.
        /// </summary>
        public bool mount_databases()
        {
            string databasescriptmbox = "Get-Mailboxdatabase  -status |  Where-Object { $_.mounted -eq $true}";
            string databasescriptpub = "Get-PublicFolderdatabase -status |  Where-Object { $_.mounted -eq $true}";
            try
            {
                RunspaceConfiguration config = RunspaceConfiguration.Create();
                PSSnapInException snapInWarning = null;

                config.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.E2010", out snapInWarning);
                Runspace runspace = RunspaceFactory.CreateRunspace(config);
                runspace.Open();
                Pipeline pipelinembox = runspace.CreatePipeline(databasescriptmbox);
                Pipeline pipelinepub = runspace.CreatePipeline(databasescriptpub);
                // Run the pipeline
                Collection<PSObject> PSOutputMbox = pipelinembox.Invoke();


                foreach (PSObject result in PSOutputMbox)
                {
                    string dbnamestring = result.Properties["Name"].Value.ToString();
                    mountdb.Add(dbnamestring);
                }
                Collection<PSObject> PSOutputMbox2 = pipelinepub.Invoke();
                foreach (PSObject result in PSOutputMbox2)
                {
                    string dbnamestring = result.Properties["Name"].Value.ToString();
                    mountdb.Add(dbnamestring);
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in Mount_database" + ex.ToString(), 2);
            }
            return true;
        }

        #endregion
        #region Functions_COmmon
        /// <summary>
        /// Left-pads a string with zeros to eight characters: "1A3" gives "000001A3". Input longer
        /// than eight characters makes Substring throw, and then an empty string is returned.
        /// </summary>
        private string inserttohex(string strNum)
        {
            string str = "00000000";
            try
            {
                str = str.Substring(0, str.Length - strNum.Length);
                str = str + strNum;
                return str;
            }
            catch (Exception ex)
            {

            }
            return "";
        }

        #endregion
        #region ChkFilesBackup
        /// <summary>
        /// When the checkpoint file exists, copies it into "&lt;Backuppath&gt;\Log
        /// Files\&lt;prefix&gt;" and records CHKFILEPATH under "BKP INFO OF-&gt;&lt;database&gt;".
        /// The INI entry is written whether or not the copy succeeds, and any exception is
        /// swallowed.
        /// </summary>
        private void ChkfileBackup(string Backuppath, string chkfilepath, string database, string prefix, string inelmera)
        {
            try
            {
                if (Filexists(chkfilepath))
                {

                    CopyFile(chkfilepath, Backuppath + "\\Log Files\\" + prefix, true);
                    WritePrivateProfileString("BKP INFO OF->" + database, "CHKFILEPATH", prefix, inelmera + "\\ExchBackupINI.ini");


                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
        #region DatabaseBackup
        /// <summary>
        /// Runs the VSS backup for each listed database that is mounted. It starts diskshadow with
        /// the generated script and collects shadow device names from its output. It copies each
        /// EDB, log and checkpoint file from the device holding it, then moves the metadata cab
        /// into the backup folder. Finally it writes "2" to release diskshadow and cleans up. It
        /// returns false when nothing is mounted, on cancel or on a missing shadow log folder, and
        /// otherwise true, even after a caught exception.
        /// </summary>
        public bool exchange_database(string file_path, string Backup_path, string scrippath)
        {
            string dbName = "";
            string dbpath = "";
            string pwd = "";
            string logpath = "";

            string volshaddesrb = "";

            int noDB = 1;

            string Edbpath = "";
            string logPath = "";
            string Guid = "";
            string directory = "";
            string propert = "";

            Edbpath = Backup_path;
            string databases = "";

            #region createShadowScript

            string Alldatabases = "";
            string vsscript = "";
            string diskscript = "";
            string scriptfile = "";
            try
            {
                // mountdb must be filled before the check; with no mounted database the backup
                // stops before any diskshadow script is written.
                mount_databases();
                if (mountdb.Count == 0)
                {
                    writetrace("Unable to perform the Backup: Reason:: Databases are dismounted", 1);
                    writetrace("Unable to perform the Backup: Reason:: Databases are dismounted", 3);
                    return false;
                }

                vsscript = CreateDiskShadowScript(Edbpath, volshaddesrb, scrippath);

                using (StreamWriter textout = new StreamWriter(scrippath + "VSS_Script.dsh"))
                {
                    textout.Write(vsscript);
                    textout.Close();
                }
                // -s runs the script file; redirected output is parsed for device names and later
                // drained until diskshadow exits.
                string argument = "" + "-s " + "\"" + scrippath + "VSS_Script.dsh" + "\"";
                ProcessStartInfo anotherName = new ProcessStartInfo(Environment.SystemDirectory + "\\" + "diskshadow.exe", argument);
                anotherName.UseShellExecute = false;
                anotherName.ErrorDialog = false;
                anotherName.CreateNoWindow = true;
                anotherName.RedirectStandardOutput = true;



                Process process = Process.Start(anotherName);

                System.IO.StreamReader objreader;
                objreader = process.StandardOutput;
                String line = "";
                string volumeCopies = "";
                string startdatabase = "- Shadow copy device name:";
                // "1" keeps the wait script looping so diskshadow stays inside the backup while
                // files are copied.
                using (StreamWriter sw3 = new StreamWriter(scrippath + "VSS_status.txt"))
                {
                    sw3.Write("1");
                    sw3.Close();
                }
                String a = "1";
                string alllines = "";
                // A cancel from here on writes "2" to release diskshadow, waits ten seconds around
                // closing the process handle, removes the generated files and returns false; the
                // same steps repeat at each cancel point below.
                if (Checkforcancel())
                {
                    writetrace("User canceled the Backup operation", 2);
                    writefile(scrippath + "VSS_status.txt", "2");
                    try
                    {
                        System.Threading.Thread.Sleep(10000);
                        process.Close();
                        System.Threading.Thread.Sleep(10000);
                        deletefiles();
                    }
                    catch (Exception ex)
                    {
                        writetrace("unable kill the process", 2);
                    }
                    return false;
                }
                // Collects shadow device names until the "Number of shadow copies listed" line,
                // which follows "create"; diskshadow is then blocked in exec with the copies
                // exposed.
                do
                {
                    a = "1";
                    line = objreader.ReadLine();

                    writetrace(line, 2);
                    alllines = alllines + line + "\r\n";
                    if (line == null)
                    {
                        a = "5";
                        writetrace("Exited from the Diskshadow with null", 1);
                    }
                    if (line.Contains(startdatabase))
                    {
                        // The offset counts from the start of the line, not from where the marker
                        // was found, so it assumes fixed indentation before the marker. Names are
                        // prefixed with '\b', so volumeCopies starts with an empty entry.
                        volumeCopies = volumeCopies + '\b' + line.Substring(startdatabase.Length + 3);
                    }

                    if (line.Contains("Number of shadow copies listed"))
                    {
                        a = "5";
                    }

                }
                while (a != "5");
                if (Checkforcancel())
                {
                    writetrace("User canceled the Backup operation", 2);
                    writefile(scrippath + "VSS_status.txt", "2");
                    try
                    {
                        System.Threading.Thread.Sleep(10000);
                        process.Close();
                        System.Threading.Thread.Sleep(10000);
                        deletefiles();
                    }
                    catch (Exception ex)
                    {
                        writetrace("unable kill the process", 2);
                    }
                    return false;
                }
                // The list file holds database names separated by '\b', the format the listing
                // modes write; a missing file throws into the outer catch.
                System.IO.StreamReader init_reader = new System.IO.StreamReader(file_path);
                databases = init_reader.ReadToEnd();
                string[] dbname = databases.Split('\b');
                init_reader.Close();


                for (int i = 0; i < dbname.Length; i++)
                {
                    if (dbname[i] != "")
                    {
                        // Listed names that are not currently mounted are skipped with a
                        // dismounted message on the type 1 and type 3 traces.
                        if (mountdb.Contains(dbname[i]))
                        {
                            dbName = dbname[i];
                            // A listed, mounted name that enumeration did not record gives null
                            // here and throws at Split. Otherwise, for
                            // "E:\DB\DB1.edb\bF:\Logs\DB1\bE00", directory becomes "\DB\DB1.edb"
                            // and propert becomes "Logs\DB1".
                            string dbpro = (string)datainfo[dbname[i]];
                            string[] splitdata = dbpro.Split('\b');
                            directory = splitdata[0].Substring(2);
                            propert = splitdata[1].Substring(3);
                            logprefix = splitdata[2];
                            string[] drivespaths = (volumeCopies).Split('\b');
                            string FilePath = "";
                            string Drivepath = "";
                            // Each shadow device is tested for the log folder and the EDB file;
                            // the last matching device wins. If none holds the EDB file, FilePath
                            // stays empty and dbpath is the drive-less path.
                            for (int down = 0; down < drivespaths.Length; down++)
                            {
                                if (drivespaths[down] != "")
                                {
                                    if (Directoryexists(drivespaths[down] + "\\" + propert))
                                    {
                                        Drivepath = drivespaths[down];
                                    }
                                    if (Filexists(drivespaths[down] + directory))
                                    {
                                        FilePath = drivespaths[down];
                                    }
                                }
                            }

                            dbpath = FilePath + directory;

                            pwd = dbpath;

                            // BACKEDUP Databases gets DB<n> and NODB=n; noDB rises only after a
                            // database finishes, so the keys stay numbered DB1 to DBn without
                            // gaps.
                            WritePrivateProfileString("SPLITFILEINFO", "SplitFiles", "yes", Edbpath + "ExchBackupINI.ini");


                            WritePrivateProfileString("BACKEDUP Databases", "DB" + noDB, dbname[i], Edbpath + "ExchBackupINI.ini");

                            WritePrivateProfileString("BACKEDUP Databases", "NODB", noDB.ToString(), Edbpath + "ExchBackupINI.ini");

                            WritePrivateProfileString("SPLITFILEINFO", "SplitFiles", "yes", Edbpath + "ExchBackupINI.ini");
                            char[] db_path = new char[256];

                            db_path.Initialize();
                            // This replaces the 256-char buffer just created, so db_path is
                            // the characters of Backup_path followed by a terminating null.
                            db_path = (Edbpath + "\0").ToCharArray();


                            // Start is recorded on both the type 1 service log and the type 3
                            // session file.
                            writetrace("Started the backup of database :" + dbname[i], 1);
                            writetrace("Started the backup of database :" + dbname[i], 3);

                             writetrace("Entered the DoEdbBackup for database from VSS :" + dbname[i], 2);
                            if (!(Checkforcancel()))
                            {
                                string iniFile = Backup_path + dbname[i];
                                // The EDB file is read from the shadow device path; the native
                                // result is not checked, and log backup follows regardless.
                                DoEdbBackup(0, pwd.ToString(), db_path, true);
                                if (Checkforcancel())
                                {
                                    writetrace("User canceled the Backup operation :", 2);
                                    writefile(scrippath + "VSS_status.txt", "2");
                                    try
                                    {
                                        System.Threading.Thread.Sleep(10000);
                                        process.Close();
                                        System.Threading.Thread.Sleep(10000);
                                        deletefiles();
                                    }
                                    catch (Exception ex)
                                    {
                                        writetrace("unable kill the process", 2);
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                                writetrace("User canceled the Backup operation :", 2);
                                writefile(scrippath + "VSS_status.txt", "2");
                                try
                                {
                                    System.Threading.Thread.Sleep(10000);
                                    process.Close();
                                    System.Threading.Thread.Sleep(10000);
                                    deletefiles();
                                }
                                catch (Exception ex)
                                {
                                    writetrace("unable kill the process", 2);
                                }
                                return false;
                            }
                            writetrace("Exit from the DoEdbBackup for database from the VSS :" + dbname[i], 2);

                            string seriallognumber = "";
                            string bkplogpath = "";
                            directory = directory + "\\";
                            bool cancelval = false;

                            char[] logfilepath;
                            char[] drive;

                            seriallognumber = "";
                            bkplogpath = "";

                            // The log folder is rebuilt on the shadow device that held it, for
                            // example the device name + "\Logs\DB1".
                            directory = Drivepath + "\\" + propert;
                            bkplogpath = Backup_path + dbname[i] + "\\";

                            cancelval = Checkforcancel();

                            if (!cancelval)
                            {
                                if (Directoryexists(directory))
                                {
                                    directory = directory + "\\";

                                    logfilepath = directory.ToCharArray();


                                    drive = bkplogpath.ToCharArray();


                                    string last = "";
                                    string logfilename = "";
                                    // eseutil reads the checkpoint's hex generation, which
                                    // inserttohex pads to eight digits. "1A3" with prefix "E00"
                                    // gives last "DB1\E00000001A3\". An empty result gives
                                    // "DB1\E00\".
                                    string checkValue = directory + logprefix + ".chk";
                                    last = Geteseutillogpath(checkValue);

                                    if (last.Length > 0)
                                    {
                                        logfilename = inserttohex(last);
                                    }
                                    last = dbname[i] + "\\" + logprefix + logfilename + "\\";
                                    char[] logsave = last.ToCharArray();
                                    writetrace("Entered the logbackup for database from VSS :" + dbname[i], 2);

                                    System.Windows.Forms.Application.DoEvents();
                                    System.Windows.Forms.Application.DoEvents();

                                    // Passes the per-database backup folder
                                    // "<Backup_path><name>\", the shadow log folder ending in a
                                    // separator and the generation string.
                                    DoLogBackup(bkplogpath, directory, last, true);
                                    writetrace("Exit from the logbackup of database :" + dbname[i], 2);
                                    writetrace("Completed the backup of database :" + dbname[i], 1);
                                    writetrace("Completed the backup of database :" + dbname[i], 3);



                                }
                                else
                                {
                                    // A missing shadow log folder releases diskshadow, cleans up
                                    // and returns false, so databases later in the list are not
                                    // backed up.
                                    writetrace("VSS Path does not exists in DoLogBackup", 2);
                                    writefile(scrippath + "VSS_status.txt", "2");
                                    try
                                    {
                                        System.Threading.Thread.Sleep(10000);
                                        process.Close();
                                        System.Threading.Thread.Sleep(10000);
                                        deletefiles();
                                    }
                                    catch (Exception ex)
                                    {
                                        writetrace("unable kill the process", 2);
                                    }
                                    return false;
                                }


                                string check = logprefix + "\\" + dbname[i] + "\\";

                                System.Windows.Forms.Application.DoEvents();


                                // The checkpoint file is copied only when it exists on the shadow
                                // log folder; otherwise the backup continues with a trace message.
                                if (Filexists(directory + logprefix + ".chk"))
                                {

                                    check = directory + "\\";

                                    writetrace("Entered checkfilebackup for the  :" + dbname[i], 2);
                                    ChkfileBackup(bkplogpath, directory + logprefix + ".chk", dbname[i], logprefix + ".chk", Edbpath);
                                    writetrace("Exit from the checkfilebackup for the database  :" + dbname[i], 2);

                                }
                                else
                                {
                                    writetrace("VSS Path does not exists in checkpoint file backup", 2);

                                }
                                drive = null;

                                dbpath = "";
                                noDB++;



                            }
                            else
                            {
                                writetrace("User canceled the Backup operation", 2);
                                writefile(scrippath + "VSS_status.txt", "2");
                                process.Close();
                                System.Threading.Thread.Sleep(10000);
                                deletefiles();
                                return false;

                            }
                        }
                        else
                        {
                            writetrace("Unable to Perform the backup for database :" + dbname[i].ToString() + " Reason :: Database dismounted", 1);
                            writetrace("Unable to Perform the backup for database :" + dbname[i].ToString() + " Reason :: Database dismounted", 3);
                        }

                    }
                }
                if (Checkforcancel())
                {
                    writetrace("User canceled the Backup operation", 2);
                    writefile(scrippath + "VSS_status.txt", "2");
                    try
                    {
                        System.Threading.Thread.Sleep(10000);
                        process.Close();
                        System.Threading.Thread.Sleep(10000);
                        deletefiles();
                    }
                    catch (Exception ex)
                    {
                        writetrace("unable kill the process", 2);
                    }
                    return false;
                }

                // The metadata cab is moved into the backup folder as ib-data.cab, the file
                // ExchangeRestore copies back before loading it.
                if (System.IO.File.Exists(Applocation.ToString().Substring(0, 3) + "IBVSS\\ib-data.cab"))
                {
                    System.IO.File.Copy(Applocation.ToString().Substring(0, 3) + "IBVSS\\ib-data.cab", Backup_path + "ib-data.cab", true);
                    System.IO.File.Delete(Applocation.ToString().Substring(0, 3) + "IBVSS\\ib-data.cab");
                }
                try
                {


                    // "2" ends the wait script, so diskshadow runs "end backup", releases the
                    // shadow copies and exits, which lets the drain loop below reach end of
                    // stream.
                    writefile(scrippath + "VSS_status.txt", "2");
                }
                catch (Exception ex)
                {

                    writetrace("unable write the file", 1);
                    writefile(scrippath + "VSS_status.txt", "2");

                }
                string readl = "";


                a = "1";
                alllines = "";
                if (Checkforcancel())
                {
                    writetrace("User canceled the Backup operation", 2);
                    writefile(scrippath + "VSS_status.txt", "2");
                    try
                    {
                        System.Threading.Thread.Sleep(10000);
                        process.Close();
                        System.Threading.Thread.Sleep(10000);
                        deletefiles();
                    }
                    catch (Exception ex)
                    {
                        writetrace("unable kill the process", 2);
                    }
                    return false;

                }
                // Reads diskshadow's remaining output until end of stream, then writes it to the
                // type 2 trace as one block.
                do
                {
                    readl = objreader.ReadLine();
                    alllines = alllines + readl + "\r\n";

                    if (readl == null)
                    {
                        a = "5";
                    }
                }
                while (a != "5");
                writetrace(alllines, 2);
                System.Windows.Forms.Application.DoEvents();
                    try
                    {
                        // After diskshadow has finished, the streams are closed, "2" is rewritten
                        // and the generated files are removed.
                        objreader.Close();
                        System.Threading.Thread.Sleep(10000);
                        process.Close();
                        System.Threading.Thread.Sleep(10000);
                        writefile(scrippath + "VSS_status.txt", "2");
                        deletefiles();
                    }
                    catch (Exception ex)
                    {
                        writetrace("unable kill the process" + ex.ToString(), 2);
                    }

            }
            catch (Exception ex)
            {
                writetrace("Error in exchange_database : " + ex.ToString(), 2);
            }


            #endregion
            return true;
        }
        #endregion

        /// <summary>
        /// Creates the file if absent, then overwrites it with value; errors go to the type 2
        /// trace. Used for the VSS_status.txt signal read by the wait script.
        /// </summary>
        public void writefile(string filepath, string value)
        {

            try
            {
                if (!(System.IO.File.Exists(filepath)))
                {
                    using (System.IO.FileStream fs = System.IO.File.Create(filepath))
                    {
                        fs.Close();
                    }
                }

                using (StreamWriter sw3 = new StreamWriter(filepath))
                {
                    sw3.Write(value);
                    sw3.Close();
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in write file " + ex.ToString(), 2);

            }

        }



        /// <summary>
        /// Finds eseutil.exe in the folder of the esebcli2 value under BackupRestore\DllPaths, by
        /// cutting the 12-character "esebcli2.dll" length off the end. It runs "eseutil /mk" on the
        /// checkpoint file and returns the text between the first 'x' and the first ',' of the
        /// Checkpoint line. "      Checkpoint: (0x1A3,8,16)" gives "1A3". A missing registry value
        /// throws, and then an empty string is returned.
        /// </summary>
        public string Geteseutillogpath(string chkpath)
        {
            string a = "";
            try
            {
                string eseutilpath = "";
                string regeseutilpath;
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\BackupRestore\DllPaths");
                regeseutilpath = (string)rk.GetValue("esebcli2");
                string filename = "esebcli2.dll";
                string eseutildir = regeseutilpath.Substring(0, (regeseutilpath.Length - filename.Length));
                if (eseutildir != "")
                {
                    eseutilpath = eseutildir + "eseutil.exe";
                }
                else
                {
                    writetrace(" Eseutil path doesnot exists",2);
                    return "";
                }


                string esepath = "";
                esepath = " /mk " + '"' + chkpath + '"';
                ProcessStartInfo eseutilinfo = new ProcessStartInfo(('"' + eseutilpath + '"'), esepath);
                eseutilinfo.UseShellExecute = false;
                eseutilinfo.ErrorDialog = false;
                eseutilinfo.CreateNoWindow = true;
                eseutilinfo.RedirectStandardOutput = true;
                
                string lines = "      Checkpoint: (";
                Process logprocess = Process.Start(eseutilinfo);
                System.IO.StreamReader objreader;
                objreader = logprocess.StandardOutput;

                String line = "";
                String b = "1";
                do
                {
                    b = "1";
                    line = objreader.ReadLine();
                    if (line == null)
                    {
                        b = "5";
                    }
                    if (line.Contains(lines))
                    {
                        a = line;
                        b = "5";
                    }
                }
                while (((String)b) != "5");
                // Without a matching line a stays empty and is returned as is; the cut assumes the
                // 'x' comes before the first comma.
                if (a.Contains("      Checkpoint: ("))
                {
                    int i1 = a.IndexOf(',');
                    int i3 = a.IndexOf('x');
                    a = a.Substring((i3 + 1), ((i1 - i3) - 1));
                }

            }
            catch (Exception ex)
            {
                writetrace("Error in Geteseutillogpath " + ex.ToString(), 2);
            }


            return a;
        }
        /// <summary>
        /// Returns true only when the first line of IBCOMMON\ExchBackupStatus.txt is exactly "2". A
        /// missing file, an empty file or any other value means no cancel. The file is read fresh
        /// on every call, so another process can cancel a running backup.
        /// </summary>
        public bool Checkforcancel()
        {
            string backupstatus = "";
            if (System.IO.File.Exists(Applocation + "\\IBCOMMON\\ExchBackupStatus.txt"))
            {
                using (StreamReader objReader = new StreamReader(Applocation + "\\IBCOMMON\\ExchBackupStatus.txt"))
                {
                    backupstatus = objReader.ReadLine();
                    objReader.Close();
                }
            }
            if (backupstatus == "2")
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Deletes the generated scripts under Applocation\IBCOMMON and the IBVSS folder on
        /// Applocation's drive root, each only when present. The first exception stops the
        /// remaining deletions and is traced.
        /// </summary>
        public void deletefiles()
        {
            try
            {
                if (System.IO.File.Exists(Applocation + "\\IBCOMMON\\vss_wait.vbs"))
                {
                    System.IO.File.Delete(Applocation + "\\IBCOMMON\\vss_wait.vbs");

                }
                if (System.IO.File.Exists(Applocation + "\\IBCOMMON\\VSS_restore.dsh"))
                {
                    System.IO.File.Delete(Applocation + "\\IBCOMMON\\VSS_restore.dsh");

                }
                if (System.IO.File.Exists(Applocation + "\\IBCOMMON\\vssdisk.cmd"))
                {
                    System.IO.File.Delete(Applocation + "\\IBCOMMON\\vssdisk.cmd");

                }
                if (System.IO.File.Exists(Applocation + "\\IBCOMMON\\VSS_Script.dsh"))
                {
                    System.IO.File.Delete(Applocation + "\\IBCOMMON\\VSS_Script.dsh");

                }
                if (System.IO.Directory.Exists(Applocation.ToString().Substring(0, 3) + "IBVSS"))
                {
                    System.IO.Directory.Delete(Applocation.ToString().Substring(0, 3) + "IBVSS", true);

                }
            }
            catch (Exception ex)
            {
                writetrace("File deleted in the in delete files : " + ex.ToString(), 2);
            }
        }
        #endregion
        #region designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

            this.SuspendLayout();
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(328, 207);
            this.Name = "Form1";
            this.Text = "Form1";

            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;





    }
}
