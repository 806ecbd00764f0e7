// Quota state of the tray: the QUOTALIMIT flag of the account, the blinking quota-full icon, and the quota figures of the status pop-up.
using System;
using System.Timers;

using IDComponent.Utility;
using LorsaRel.View_Models;
using LorsaRel.ViewModels.TCP;

namespace LorsaRel.ViewModels.Utility
{
    public class QuotaHelper : TrayHelper
    {
        public bool bQuotaLimitExceeded;
        string IBCOMMON;
        string IBWINSERVERINI;
        string ELMERAIDRIVE;
        string AppPath;
        Timer quotatimer = new Timer(4000);
        bool bOverQuotaIcon;

        public QuotaHelper()
        {
            IBCOMMON = AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            IBWINSERVERINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            ELMERAIDRIVE = AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            AppPath = Util.GetAppDataPath();
            objUtil = new Util(AppPath, AppDomain.CurrentDomain.BaseDirectory);
            quotatimer.Elapsed += quotatimer_Elapsed;
            TCPTrayClientOperations.Instance.QuotaTimerEvent += QuotaTimerExecute;
        }

        /// <summary>
        /// Caches the user's QUOTALIMIT flag; "1" means the account is over its quota.
        /// </summary>
        public void LoadIniDetails(string sUserName)
        {
            try
            {
                string strQuotaLimit = string.Empty;
                objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "QUOTALIMIT", ref strQuotaLimit);
                AddToIniParams("QUOTALIMIT", strQuotaLimit.Trim());
                bQuotaLimitExceeded = strQuotaLimit.Trim() == "1";
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in QuotaHelper.LoadIniDetails: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts (true) or stops (false) the 4-second blink between the quota-full icon and the normal icon.
        /// </summary>
        public void QuotaTimerExecute(bool bStart)
        {
            if (bStart && !quotatimer.Enabled)
            {
                quotatimer.Start();
            }
            else if (!bStart && quotatimer.Enabled)
            {
                quotatimer.Stop();
                bOverQuotaIcon = false;
            }
        }

        private void quotatimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                SchedulerTrayHelper schHelper = TrayViewModelService.Instance.SchedulerHelper;
                // The disabled variants are used when no schedule exists or all are disabled.
                bool bDisabled = (schHelper.IniParams.ContainsKey("ScheduleEmpty") && schHelper.IniParams["ScheduleEmpty"] == "1") ||
                    (schHelper.IniParams.ContainsKey("DisableAllSchdulers") && schHelper.IniParams["DisableAllSchdulers"] == "1");
                if (!bOverQuotaIcon)
                {
                    TrayViewModelService.Instance.TrayIconIndexValue = bDisabled ? TrayViewModelService.TrayIconIndex.disablequotatray : TrayViewModelService.TrayIconIndex.quotatray;
                    TrayViewModelService.Instance.UpdateTrayToolTip = LocalizationUtility.GetLocalizedMessage("MSG_QUOTA_EXCEEDED");
                }
                else
                {
                    TrayViewModelService.Instance.TrayIconIndexValue = bDisabled ? TrayViewModelService.TrayIconIndex.disabletray : TrayViewModelService.TrayIconIndex.tray;
                }
                bOverQuotaIcon = !bOverQuotaIcon;
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in QuotaHelper.quotatimer_Elapsed: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills the quota figures of the pop-up from the user's TQUOTA, USPACEBYTES and QUOTALIMIT: used, total,
        /// percentage (0 to 100) and whether the account is full.
        /// </summary>
        public void GetQuotaValue(string strUserName, DesktopNotifyViewModel vm)
        {
            try
            {
                string strTotalQuota = string.Empty;
                string strQuotaUsed = string.Empty;
                string strQuotaLimit = string.Empty;
                string strUserPath = AppPath + IBCOMMON + "\\" + (strUserName ?? string.Empty).Trim() + "\\";
                objUtil.ReadUserProfile(strUserPath, IBWINSERVERINI, ELMERAIDRIVE, "TQUOTA", ref strTotalQuota);
                if (strTotalQuota.Trim() == "")
                    strTotalQuota = "0";
                objUtil.ReadUserProfile(strUserPath, IBWINSERVERINI, ELMERAIDRIVE, "USPACEBYTES", ref strQuotaUsed);
                if (strQuotaUsed.Trim() == "")
                    strQuotaUsed = "0";

                // Division in double, so a zero total gives no exception; the clamp keeps the result within 0-100.
                double dTemp = Convert.ToDouble(strQuotaUsed) * 100 / Convert.ToDouble(strTotalQuota);
                int nPercentageUsed = double.IsNaN(dTemp) ? 0 : (int)Math.Max(0, Math.Min(100, dTemp));

                vm.QuotaUsed = Util.FormatSize(Convert.ToInt64(strQuotaUsed));
                vm.TotalQuota = Util.FormatSize(Convert.ToInt64(strTotalQuota));
                vm.UserQuota = string.Format(LocalizationUtility.GetLocalizationString("MSG_OF_USED"), vm.QuotaUsed, vm.TotalQuota);
                vm.QuotaPercent = nPercentageUsed.ToString() + "%";

                objUtil.ReadUserProfile(strUserPath, IBWINSERVERINI, ELMERAIDRIVE, "QUOTALIMIT", ref strQuotaLimit);
                vm.QuotaExceeded = strQuotaLimit.Trim() == "1";
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in QuotaHelper.GetQuotaValue: " + ex.Message);
            }
        }
    }
}
