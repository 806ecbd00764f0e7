/*
 * Runs an endless polling loop that, every ten seconds, creates a UtilityBackup and calls
 * AutoOnlineLDBMerge and then AutoLDBMerge with the stored paths, the application id and
 * "Service".
 */
using IDComponent.AppResource;
using IDComponent.Utility;
using IDComponent.Utility.UtilityBackup;
using System;
using System.Threading;

namespace BrimeRel
{
    public class MonitorLDB
    {
        #region Private variables
        string strLocalPath;
        private Util objUtil;


        private string IBCOMMON = string.Empty;
        private string APPPATH = string.Empty;
        private string EXEPATH = string.Empty;
        private string APPLICATIONID = string.Empty;
        private string GUID = string.Empty;
        #endregion

        /// <summary>
        /// IBCOMMON and APPLICATIONID come from the resource dictionary; APPLICATIONID is passed to
        /// both merge calls.
        /// </summary>
        public MonitorLDB(string sAppPath, string sExePath)
        {
            APPPATH = sAppPath;
            EXEPATH = sExePath;
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");//Local folder name
            APPLICATIONID = ResourceDictionary.Resources.GetResource("Id");
            objUtil = new Util(APPPATH, EXEPATH);
        }

        public bool MonitorForLDBMerge(string guid)
        {
            bool ret;
            try
            {
                // The loop has no exit condition; the method returns only after an exception,
                // which it traces before returning false.
                while (true)
                {
                    System.Threading.Thread.Sleep(10000);
                    UtilityBackup objReplace = new UtilityBackup(APPPATH, EXEPATH);
                    objReplace.AutoOnlineLDBMerge(APPPATH, EXEPATH, APPLICATIONID, "Service");
                    objReplace.AutoLDBMerge(APPPATH, EXEPATH, APPLICATIONID, "Service");
                }
            }
            catch (Exception ex)
            {
                new Util(APPPATH, EXEPATH).Write_Trace("Error in MonitorForLDBMerge->" + ex.ToString());
                ret = false;
            }
            return ret;
        }

    }
}
