/*
 * Gathers Exchange Server details for a backup application in two ways: direct calls into the
 * native ExchangeAPI64 library, and a helper executable that reports back through an
 * ExchTreeInfo.ini file. IsExchange stores the native installed-check result in sExchangeVersion,
 * and both tree-fill methods read that field right after calling it. The tree-fill methods then
 * take the backup privilege and load the native library. Next they walk the server, the
 * backup-registered applications, the storage-group instances and the database names, writing each
 * level to ExchTreeInfo.ini under IBLocalpath. GetExchangeVersionInfo instead derives a product
 * year from a driver or client DLL file version and records it in the IBWININI settings file.
 */
using System;
using System.Collections;
using IDComponent.AppResource;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using IDComponent.Utility;
using System.Runtime.InteropServices;


namespace AdvanceBackup
{
    /// <summary>
    /// Instances hold the local application path read at construction and the last detected version
    /// code; each method builds its own Util for trace and ini access.
    /// </summary>
    class ExchangeServer2007
    {
        /// <summary>
        /// Resource-lookup name of the helper executable that ISExchange launches from the
        /// application startup folder.
        /// </summary>
        static string IB_ID_EXCHBKP64EXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP64EXE");
        /// <summary>
        /// Section name used for the ExchVersion and ExchSPNo entries in the IBWININI settings
        /// file.
        /// </summary>
        static string ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");


        /// <summary>
        /// Folder read from IBLocalAppPath.txt at construction; the tree-fill methods write
        /// ExchTreeInfo.ini here, and it is passed to each Util that writes traces.
        /// </summary>
        public string IBLocalpath;
        /// <summary>
        /// Holds two kinds of value: the raw code from IsExchangeInstalled, where the tree-fill
        /// methods treat 1 as Exchange 2007, or, after GetExchangeVersionInfo, a year such as 2007
        /// or 2010. Whichever method ran last decides which kind it holds.
        /// </summary>
        public long sExchangeVersion;
        /// <summary>
        /// Trimmed server name from the last successful GetServerName call.
        /// </summary>
        private string sExchangeServerName;
        //Import DLL to access Native APIs

        [DllImport("ExchangeAPI64.dll")]
        static extern long IsExchangeInstalled();
     
        [DllImport("ExchangeAPI64.dll")]
        static extern bool FreeExchangeDll();
        [DllImport("ExchangeAPI64.dll")]
        static extern bool LoadExchangeDll();

        /// <summary>
        /// Called before LoadExchangeDll in both tree-fill methods; a false return stops the fill
        /// at once.
        /// </summary>
        [DllImport("ExchangeAPI64.dll")]
        static extern bool SetPrivilegeBkp();
        [DllImport("ExchangeAPI64.dll")]
        static extern bool ReleasePrivilege();


        /// <summary>
        /// The LPWStr string acts as the output buffer: callers pad it with 600 spaces before the
        /// call, trim spaces and NUL characters from it afterwards, and treat a zero return as
        /// success.
        /// </summary>
        [DllImport("ExchangeAPI64.dll", EntryPoint = "GetServerName")]
        static extern long GetServerName([MarshalAs(UnmanagedType.LPWStr)]string wszServername);
        /// <summary>
        /// Callers pass an empty server string and a 3000-space buffer; a zero return leads to
        /// reading the buffer as a '#'-separated list of application names.
        /// </summary>
        [DllImport("ExchangeAPI64.dll", EntryPoint = "GetBackupRestoreRegistered")]
        static extern long GetBackupRestoreRegistered([MarshalAs(UnmanagedType.LPWStr)]string wszServername, [MarshalAs(UnmanagedType.LPWStr)]string wszRegisterApps);

        /// <summary>
        /// Called with a 6000-space buffer whose contents are then split on '#' into instance
        /// names; its return value is not checked by the callers.
        /// </summary>
        [DllImport("ExchangeAPI64.dll")]
        static extern long GetInstanceNames(string wszServername, string wszAnnotation, [MarshalAs(UnmanagedType.LPWStr)]string wszInstancenames);
        [DllImport("ExchangeAPI64.dll")]
        static extern long GetDatabaseDisplaynames(string wszServername, string wszAnnotation, string wszInstancenames, [MarshalAs(UnmanagedType.LPWStr)]string wszDatabasename);



        /// <summary>
        /// Returns the native installed-check code truncated to int and also stores it in
        /// sExchangeVersion. Any exception is traced and 0 is returned, which callers read as
        /// Exchange not running.
        /// </summary>
        public long IsExchange()
        {
            int iRet = 0;
            Util m_objUtil = new Util(IBLocalpath, Application.StartupPath);
            try
            {
                iRet = (int)IsExchangeInstalled();
                sExchangeVersion = iRet;
            }
            catch (System.Exception e)
            {
                m_objUtil.Write_Trace("Error in IsExchange " + e.ToString());
            }

        return iRet;
        }
        
        /// <summary>
        /// Reads the first line of IBLocalAppPath.txt in the startup folder; any failure is
        /// swallowed and the empty string comes back, so IBLocalpath may be empty.
        /// </summary>
        public string GetLocalpath()
        {
  
            string sLocalPath="";
            try
            {
                Util m_objUtil = new Util("", "");   
                m_objUtil.Read_File_Line_ASCII(Application.StartupPath, "\\IBLocalAppPath.txt", ref sLocalPath);
            }
            catch (System.Exception e)
            {

            }

            return sLocalPath;

        }

        


        #region  Code for Getting Database dislay names

        /// <summary>
        /// Settings file name under IBLocalpath that GetExchangeVersionInfo writes its version
        /// entries into.
        /// </summary>
        private string IBWININI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");


        /// <summary>
        /// Only IBLocalpath is set here; sExchangeVersion starts at 0 until IsExchange or
        /// GetExchangeVersionInfo runs.
        /// </summary>
        public ExchangeServer2007()
        {
            IBLocalpath = GetLocalpath();
        }

            /// <summary>
            /// Asks the helper executable, with command 3, whether Exchange is present. Returns
            /// true only when the helper leaves EXCHANGE=1 in the IBEXCHINFO section; a missing
            /// file, another value or any exception gives false.
            /// </summary>
            public bool ISExchange()
            {
                try
                {
                    string sExchange = "";
                    Util m_objUtil = new Util("", "");
                    String cmd = "3";

                    // Removing the old file first keeps a result from an earlier run from being
                    // read if the helper writes nothing this time.
                    Util.Delete(false, Application.StartupPath + "\\ExchTreeInfo.ini");
                    AdvanceBackup.Exchange.ExchangeUtil.ShellExecuteforSQlExchange(Application.StartupPath + "\\" + IB_ID_EXCHBKP64EXE, cmd);
                    m_objUtil.ReadUserProfile(Application.StartupPath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHANGE", ref  sExchange);
                    if (sExchange == "1")
                        return true;
                    else
                        return false;
                }
                catch (System.Exception e)
                {
                }
                return false;
           }
       
    /// <summary>
    /// Fills m_ExchangeInfo with the key EXCHAnnotName, then the server name mapped to its
    /// '#'-joined instance list, then each instance mapped to its trimmed database names. Returns
    /// false only when privilege or library loading fails. Every other failure is swallowed and
    /// true is returned with whatever was added so far, including Hashtable.Add throwing on a key
    /// already present.
    /// </summary>
    public bool FillExchangeTreefor2007(ref string ServerName, ref Hashtable m_ExchangeInfo)
    {
      try
      {
        string sServer = "";
        string sAnnotName = "";
        string sInstancenames = "";
        string[] arrAnnotName = null;
        Int64 sExchangeVer;
        Util m_objUtil = new Util(IBLocalpath, Application.StartupPath);
        try
        {
          // A 0 code skips everything else, yet the method still returns true.
          if (IsExchange() == 0)
          {
            m_objUtil.Write_Trace("Unable to retrieve the information from Exchange Server.\\nPlease check if exchange server is running.");
          }
          else
          {
            // Read here because IsExchange just refreshed the field; the branch below runs only
            // for code 1.
            sExchangeVer = sExchangeVersion;



            bool bRet = SetPrivilegeBkp();

            if (bRet == false)
            {
              m_objUtil.Write_Trace("Error in SetPrivilegeBkp");
              return bRet;
            }

            bRet = LoadExchangeDll();

            if (bRet == false)
            {
              m_objUtil.Write_Trace("Error in LoadExchangeDll");
              return false;
            }


            string sTemp = "";
            // 600 spaces for the server name buffer.
            sTemp = sTemp.PadLeft(600, ' ');
            /* 3000 is the max no. reads we can get, if we go beyond this, we need to modify this */

            string sBuff = "";
            string sBuffDB = "";
            sBuffDB = sBuffDB.PadLeft(600, ' ');
            // 600 spaces for each database-name buffer and 3000 for the application-name list.
            sBuff = sBuff.PadLeft(3000, ' ');
            sServer = sTemp;
            sAnnotName = sBuff;

            int iRes = 0;
            string sDBNamebuffer;
            string[] arrInstancename;
            int k;





            if (sExchangeVer == 1) //Exchange 2007
            {
              // If this call fails, sServer keeps its 600 spaces, ServerName is left as passed in,
              // and that padded string is still used as the server argument below.
              iRes = (int)GetServerName(sServer);
              if (iRes == 0)
              {

                // Trim() drops spaces and then Trim((char)0) drops NUL characters, so 'EXCH01\0\0
                // ' becomes 'EXCH01'.
                sExchangeServerName = sServer.Trim().Trim((char)0);
                sServer = sServer.Trim().Trim((char)0);
                ServerName = sServer;
                m_objUtil.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHServer", sServer);
              }
              if (GetBackupRestoreRegistered("", sAnnotName) == 0)
              {
                sAnnotName = sAnnotName.Trim().Trim((char)0);
                m_objUtil.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHAnnotName", sAnnotName);
                // For example, 'Microsoft Information Store#Other' yields two entries, and only
                // the first, matched case-insensitively, is expanded.
                arrAnnotName = sAnnotName.Split('#');
                for (int i = 0; i < arrAnnotName.Length; i++)
                {
                  if (arrAnnotName[i].ToLower() == "Microsoft Information Store".ToLower())
                  {
                    // Add throws if this key is already present, so a second matching entry ends
                    // the whole fill through the inner catch.
                    m_ExchangeInfo.Add("EXCHAnnotName", "Microsoft Information Store");
                    sInstancenames = "";
                    sInstancenames = sInstancenames.PadLeft(6000, ' ');
                    GetInstanceNames(sServer, arrAnnotName[i], sInstancenames);
                    // The value written is the untrimmed buffer, taken before the trim below.
                    m_objUtil.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHInstanceNames", sInstancenames);
                    sInstancenames = sInstancenames.Trim().Trim((char)0);
                    // Keyed by server name; the value stays the single '#'-joined string, not the
                    // split list.
                    m_ExchangeInfo.Add(sServer, sInstancenames);
                    arrInstancename = sInstancenames.Split('#');
                    for (k = 0; k < arrInstancename.Length; k++)
                    {
                      // Empty pieces, such as the one after a trailing '#', are skipped.
                      if (arrInstancename[k] != "")
                      {
                        sDBNamebuffer = "";
                        // A fresh 600-space string per instance, so each database query starts
                        // from an untouched buffer.
                        sDBNamebuffer = sDBNamebuffer.PadLeft(600, ' ');
                        sBuffDB = sDBNamebuffer;
                        GetDatabaseDisplaynames(sServer, arrAnnotName[i], arrInstancename[k], sBuffDB);
                        // The untrimmed buffer goes to a section named after the instance.
                        m_objUtil.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", arrInstancename[k], "EXCHDatabaseNames", sBuffDB);
                        sBuffDB = sBuffDB.Trim().Trim((char)0);
                        // Only instances that returned some database name text are added to the
                        // table.
                        if (sBuffDB != "")
                          m_ExchangeInfo.Add(arrInstancename[k], sBuffDB);
                      }
                    }
                  }
                }
              }
            }
          }
        }
        catch (System.Exception e)
        {

        }
      }
      catch (System.Exception e)
      {
      }

      return true;

    }



        /// <summary>
        /// Performs the same walk as FillExchangeTreefor2007, but results go only to
        /// ExchTreeInfo.ini. No caller table or server name is filled, and database names are
        /// neither trimmed nor filtered before writing.
        /// </summary>
        public bool FillExchangeTreeview()
        {
            try
            {
                string sServer = "";
                string sAnnotName = "";
                string sInstancenames = "";
                string[] arrAnnotName = null;
                Int64 sExchangeVer;
                Util m_objUtil = new Util(IBLocalpath, Application.StartupPath);
                try
                {
                    if (IsExchange() == 0)
                    {
                        m_objUtil.Write_Trace("Unable to retrieve the information from Exchange Server.\\nPlease check if exchange server is running.");
                    }
                    else
                    {
                        sExchangeVer = sExchangeVersion;
                        


                        bool bRet=SetPrivilegeBkp();
    
                        if (bRet == false)
                        {
                          m_objUtil.Write_Trace("Error in SetPrivilegeBkp");
                          return bRet;
                        }
    
                       bRet=LoadExchangeDll();
                        
                        if (bRet==false)
                        {
                          m_objUtil.Write_Trace("Error in LoadExchangeDll");
                          return false;
                        }

                        
                        string sTemp = "";
                        sTemp = sTemp.PadLeft(600, ' ');
                        /* 3000 is the max no. reads we can get, if we go beyond this, we need to modify this */
                        
                        string sBuff = "";
                        string sBuffDB = "";
                        sBuffDB = sBuffDB.PadLeft(600, ' ');
                        sBuff = sBuff.PadLeft(3000, ' ');
                        sServer = sTemp;
                        sAnnotName = sBuff;

                        int iRes = 0;

               
                        string[] arrInstancename;
                        int k;
         
                        

                        if (sExchangeVer == 1) //Exchange 2007
                        {
                            iRes = (int)GetServerName(sServer);
                            if (iRes == 0)
                            {

                                sExchangeServerName = sServer.Trim().Trim((char)0);
                                sServer = sServer.Trim().Trim((char)0);
                                m_objUtil.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHServer", sServer);
                            }
                            if (GetBackupRestoreRegistered("", sAnnotName) == 0)
                            {
                                sAnnotName = sAnnotName.Trim().Trim((char)0);
                                m_objUtil.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHAnnotName", sAnnotName);
                                arrAnnotName = sAnnotName.Split('#');
                                for (int i = 0; i < arrAnnotName.Length; i++)
                                {
                                    if (arrAnnotName[i].ToLower() == "Microsoft Information Store".ToLower())
                                    {
                                        sInstancenames = "";
                                        sInstancenames = sInstancenames.PadLeft(6000, ' ');
                                        GetInstanceNames(sServer, arrAnnotName[i], sInstancenames);
                                        m_objUtil.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHInstanceNames", sInstancenames);
                                        sInstancenames = sInstancenames.Trim().Trim((char)0);
                                        arrInstancename = sInstancenames.Split('#');	
                                        

                                        for (k = 0; k < arrInstancename.Length; k++)
                                        {
                                            if (arrInstancename[k] != "")
                                            {
                                                // Unlike the 2007 fill, the one sBuffDB string set
                                                // before the loop is passed for every instance
                                                // rather than a fresh one.
                                                GetDatabaseDisplaynames(sServer, arrAnnotName[i], arrInstancename[k], sBuffDB);
                                                m_objUtil.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", arrInstancename[k], "EXCHDatabaseNames", sBuffDB);
                                            }
                                        }
                                    }
                                }

							}
						}
					}
                }
                catch (System.Exception e)
                {

                }
            }
            catch (System.Exception e)
            {
            }

            return true;
        
        }

        /// <summary>
        /// Derives the Exchange product year from a file version. It uses exifs.sys in the system
        /// Drivers folder if present; otherwise it uses the file named by the esebcli2 value under
        /// the BackupRestore DllPaths registry key. The year goes to ExchVersion and
        /// sExchangeVersion, and the text after the first four version characters goes to ExchSPNo.
        /// </summary>
        public void GetExchangeVersionInfo()
        {
            
            try
            {
                string sDllPath="";
                string sDllVersion = "";
                string sFirst = "";
                string sSecond = "";
               
                sDllPath = Environment.SystemDirectory;
                if (!sDllPath.EndsWith("\\"))
                    sDllPath += "\\";
                sDllPath += "Drivers\\exifs.sys";
                Util m_objUtil = new Util(IBLocalpath, Application.StartupPath);
                if (File.Exists(sDllPath))
                {
                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(sDllPath);
                    sDllVersion = fvi.FileVersion;
                    sDllVersion = sDllVersion.Substring(0, 3);
                    sSecond = fvi.FileVersion.Substring(4);
                }
                else
                {
                    OperatingSystem osInfo = System.Environment.OSVersion;
                    string sVersion = osInfo.Version.ToString();	
                    // For example, '6.1.7601.0' gives 6; both branches below read the same
                    // registry value, so the result does not depend on this test.
                    int nMajorVersion = Convert.ToInt32(sVersion.Substring(0, 1));
                    string sFilePath = "";
                    if (nMajorVersion >= 6)
                    {
                         object objValue = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", "SYSTEM\\CurrentControlSet\\Control\\BackupRestore\\DllPaths", "esebcli2");
                        sFilePath = objValue.ToString();
                    }
                    else
                    {
                        object objValue = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", "SYSTEM\\CurrentControlSet\\Control\\BackupRestore\\DllPaths", "esebcli2");
                        sFilePath = objValue.ToString();
                    }

                    // When neither file exists, sDllVersion stays empty and so does sSecond.
                    if (File.Exists(sFilePath))
                    {
                        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(sFilePath);
                        sDllVersion = fvi.FileVersion;
                        sDllVersion = sDllVersion.Substring(0, 3);
                    }
                }


                // Mapping examples: '6.0' gives 2000, '6.5' gives 2003, any version starting with
                // '8' gives 2007, '14' gives 2010 and '15' gives 2013. An empty version makes
                // Substring(0, 1) throw, so the catch skips both writes. An unmatched version
                // writes 0 and leaves sExchangeVersion unchanged.
                if (sDllVersion == "6.0")
                {
                    m_objUtil.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2000");
                    sExchangeVersion = Convert.ToInt32("2000");
                }
                else if (sDllVersion == "6.5")
                {
                    m_objUtil.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2003");
                    sExchangeVersion = Convert.ToInt32("2003");
                    
                }
                else if (sDllVersion.Substring(0, 1) == "8")
                {
                    m_objUtil.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2007");
                    sExchangeVersion = Convert.ToInt32("2007");
                }
                else if (sDllVersion.Substring(0, 2) == "14")
                {
                    
                    m_objUtil.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2010");
                    sExchangeVersion = Convert.ToInt32("2010");
                }
                else if (sDllVersion.Substring(0, 2) == "15")
                {

                    m_objUtil.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2013");
                    sExchangeVersion = Convert.ToInt32("2013");
                }
                else
                {
                    m_objUtil.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "0");
                }
                


                // Written for every matched or unmatched version; the value is empty unless
                // exifs.sys supplied the version.
                m_objUtil.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchSPNo", sSecond);

            }
            catch (System.Exception e)
            {

            }
           
        }
    #endregion
    }
}
