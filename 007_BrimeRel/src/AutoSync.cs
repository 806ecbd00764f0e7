/*
 * Runs a periodic archive cleanup for one identifier on the calling thread, using the application
 * paths and an application id read from resources at construction. StartAutoCleanup does not
 * return in normal operation, so it needs a thread of its own.
 */
using System;
using System.Threading;
using IDComponent.AppResource;

using IDComponent.Utility;
using IDComponent.Utility.AutoSync;

namespace BrimeRel
{
    public class AutoSync
    {
        private IDComponent.Utility.Util objUtil;

        private string IBCOMMON = String.Empty;

        private string APPPATH = String.Empty;

        private string APPLICATIONID = string.Empty;
        private string EXEPATH = String.Empty;

        private string GUID = String.Empty;

        public AutoSync(string sAppPath, string sExePath)
        {
            APPPATH = sAppPath;
            EXEPATH = sExePath;
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            APPLICATIONID= ResourceDictionary.Resources.GetResource("Id");
            objUtil = new Util(APPPATH, EXEPATH);
        }

        /// <summary>
        /// The loop has no exit, so this returns only when an exception escapes the sleep or the
        /// cleanup. It then traces the message and returns false, and no further cleanups run.
        /// </summary>
        public bool StartAutoCleanup(string guid)
        {
            try
            {
                ArchiveCleanup arvCleanup = new ArchiveCleanup(APPPATH, EXEPATH,APPLICATIONID);
                int startTime = 20000;              // First schedule in 20 sec after service restart
                while (true)
                {
                    Thread.Sleep(startTime);
                    arvCleanup.AutoArchiveCleanup(guid);
                    startTime = 86400000;           // Rest of the cycle in 24 hrs
                }
            }
            catch (Exception msg)
            {
                objUtil.Write_Trace("Error in StartAutoCleanup + " + msg.Message);
                return false;
            }
        }
    }
}
