/*
 * Drives Exchange 2010 and 2013 restore and tree listing through a helper executable whose name
 * depends on the detected version. Data moves through files: a per-user restore list goes in, and
 * failure marker files and ExchTreeInfo.ini come out. The constructor points Applocation at
 * IBLocalpath, so the ini is read from the local application folder while the helper is launched
 * from the startup folder. ExeName runs version detection on first use and keeps the result in
 * ExchVersion.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.IO;
using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls.Utility;
using AdvanceBackup.Exchange;


namespace AdvanceBackup
{
    class ExchangeServer2010
    {
        static string IB_ID_EXCHBKP2010EXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP2010EXE");
        static string IB_ID_EXCHBKP2013EXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP2013EXE");

        public string IBLocalpath;
        /// <summary>
        /// The folder the ini files are read from, set to IBLocalpath by the constructor.
        /// </summary>
        private string Applocation = "";
        /// <summary>
        /// Reads the same IBLocalAppPath.txt as the 2007 class; any failure gives an empty path.
        /// </summary>
        public string GetLocalpath()
        {

            string sLocalPath = "";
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

        /// <summary>
        /// for Exchange Restore
        /// </summary>
        /// <param name="Db_List"></param>
        /// <param name="Sch_Username"></param>
        /// <param name="ExchDest"></param>
        /// <returns></returns>
        public bool ExchangeRestore(List<string> Db_List, string Sch_Username, string ExchDest)
        {
            // Stays true unless a failure marker appears; any exception returns false instead.
            bool Isrestore = true;
            try
            {
                Util m_objUtil = new Util(IBLocalpath, System.Windows.Forms.Application.StartupPath);
                string strformat = Util.GetShortPath(System.Windows.Forms.Application.StartupPath) + "\\" + ExeName;
                string cmd = "";
                //Deleting file
                Util.Delete(false, IBLocalpath + "\\IBCOMMON\\Restorefailure.txt");
                // Clearing the markers first means their presence after the run reflects only this
                // restore.
                Util.Delete(false, IBLocalpath + "\\IBCOMMON\\mountfailure.txt");
                Util.Delete(false, IBLocalpath + "\\IBCOMMON\\mount.txt");
                Util.Delete(false, IBLocalpath + "\\IBCOMMON\\ExchangeVSS_Trace.txt");
                Util.Delete(false, IBLocalpath + "\\IBCOMMON\\VSS_status.txt");
                string sdblist = "";
                for (int i = 0; i < Db_List.Count; i++)
                {
                    // Each name is followed by a backspace character (char 8), so ['DB1','DB2']
                    // becomes 'DB1\bDB2\b' with a trailing separator; an empty list writes an
                    // empty file.
                    sdblist = sdblist + Db_List[i] + (char)8;
                }
                string stempfilename = IBLocalpath + "\\IBCOMMON\\" + Sch_Username + "\\RestoresetExch2010.txt";
                m_objUtil.WriteFile(IBLocalpath + "\\IBCOMMON\\" + Sch_Username, "\\RestoresetExch2010.txt", sdblist, System.Text.Encoding.ASCII);
                // Produces "3" "<dest>\\" "<list file>"; under standard Windows argument parsing
                // the doubled trailing backslash keeps the closing quote from being read as
                // escaped, so the helper sees the destination ending in one backslash.
                cmd = "\"3\"" + " " + "\"" + ExchDest + "\\\\" + "\"" + " " + "\"" + stempfilename + "\"";
                ExchangeUtil.ShellExecuteforSQlExchange(strformat, cmd);
                // Either marker file makes the result false; the second line keeps the first
                // result when mountfailure.txt is absent.
                Isrestore = (File.Exists(IBLocalpath + "\\IBCOMMON\\Restorefailure.txt") ? false : true);
                Isrestore = (File.Exists(IBLocalpath + "\\IBCOMMON\\mountfailure.txt") ? false : Isrestore);
            }
            catch (System.Exception e)
            {
                return false;
            }
            return Isrestore;
        }


        /// <summary>
        /// 0 means not yet detected; setting it from outside skips detection.
        /// </summary>
        public long ExchVersion { get; set; }

        public string ExeName
        {
            get
            {
                // Detection runs on every access while the stored value is still 0, for instance
                // when no version could be found.
                if (ExchVersion == 0)
                {
                    ExchangeServer objexchange = new ExchangeServer();
                    objexchange.GetExchangeVersionInfo();
                    ExchVersion = objexchange.sExchangeVersion;
                }
                // Only 2013 selects its own executable; every other value, including 0 or 2007,
                // uses the 2010 one.
                if (ExchVersion == 2013)
                    return IB_ID_EXCHBKP2013EXE;
                else
                    return IB_ID_EXCHBKP2010EXE;
            }
        }

        public void Fillexchangetreeview()
        {
        }

        /// <summary>
        /// Runs the helper with command 0. When the helper reports EXCHANGE=1, it returns the
        /// server name and adds the raw EXCHDatabaseNames string to the table. Any other EXCHANGE
        /// value sets sError to the localized not-installed message. If the ini is missing, nothing
        /// is set, sError included. Add throws if the passed table already holds the key, and the
        /// catch swallows it.
        /// </summary>
        public void Fillexchangetreeview(ref string ServerName, ref System.Collections.Hashtable m_ExchangeDB, ref string sError)
        {
            try
            {
                Util m_objUtil = new Util("", "");
                string strformat = "0";
                ExchangeUtil.ShellExecuteforSQlExchange(Application.StartupPath + "\\" + ExeName, strformat);
                if (File.Exists(Applocation + "\\ExchTreeInfo.ini"))
                {
                    string SExchVersion = "";
                    m_objUtil.ReadUserProfile(Applocation, "ExchTreeInfo.ini", "IBEXCHINFO", "EXCHANGE", ref  SExchVersion);
                    if (SExchVersion == "1")
                    {
                        SExchVersion = "";
                        m_objUtil.ReadUserProfile(Applocation, "ExchTreeInfo.ini", "IBEXCHINFO", "EXCHServer", ref  SExchVersion);
                        ServerName = SExchVersion;
                        SExchVersion = "";
                        m_objUtil.ReadUserProfile(Applocation, "ExchTreeInfo.ini", "IBEXCHINFO", "EXCHDatabaseNames", ref  SExchVersion);
                        m_ExchangeDB.Add("EXCHDatabaseNames", SExchVersion);
                    }
                    else
                        sError = LocalizationUtility.GetLocalizedMessage("EXCH_SRV_NOT_INSTALLED");
                }

            }
            catch (System.Exception e)
            {
            }
        }

        /// <summary>
        /// default constructor
        /// </summary>
        public ExchangeServer2010()
        {
            // The startup-folder value is replaced as soon as IBLocalpath is known.
            Applocation = Application.StartupPath;
            IBLocalpath = GetLocalpath();
            Applocation = IBLocalpath;
        }

        /// <summary>
        /// Fill mailbox tree
        /// </summary>
        /// <param name="SRName"></param>
        /// <param name="m_ExchangeInfo"></param>
        /// <returns></returns>
        public bool FillMailboxfortree(ref string SRName, ref Hashtable m_ExchangeInfo)
        {
            try
            {
                String sValue = string.Empty;
                Util m_objUtil = new Util("", "");
                string strformat = "4";
                ExchangeUtil.ShellExecuteforSQlExchange(Application.StartupPath + "\\" + ExeName, strformat);
                if (File.Exists(Applocation + "\\ExchTreeInfo.ini"))
                {
                    m_objUtil.ReadUserProfile(Applocation, "ExchTreeInfo.ini", "IBEXCHINFO", "EXCHANGE", ref  sValue);
                    if (!string.IsNullOrEmpty(sValue))
                    {
                        sValue = string.Empty;
                        m_objUtil.ReadUserProfile(Applocation, "ExchTreeInfo.ini", "IBEXCHINFO", "EXCHServer", ref  sValue);
                        SRName = sValue;
                        sValue = string.Empty;
                        m_objUtil.ReadUserProfile(Applocation, "ExchTreeInfo.ini", "IBEXCHINFO", SRName, ref  sValue);
                        // Added even when the database list is empty.
                        m_ExchangeInfo.Add(SRName, sValue);
                        if (!string.IsNullOrEmpty(sValue))
                        {
                            // For example, 'DB1\bDB2\b' splits into 'DB1', 'DB2' and a trailing
                            // empty entry that the check below skips.
                            String[] Array_ExchangeDB = sValue.Split((char)8);

                            for (int i = 0; i < Array_ExchangeDB.Length; i++)
                            {
                                if (Array_ExchangeDB[i] != string.Empty)
                                {
                                    sValue = string.Empty;
                                    m_objUtil.ReadUserProfile(Applocation, "ExchTreeInfo.ini", "IBEXCHINFO", Array_ExchangeDB[i], ref  sValue);
                                    if (!string.IsNullOrEmpty(sValue))
                                    {
                                        m_ExchangeInfo.Add(Array_ExchangeDB[i], sValue);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return true;
        }
    }
}
