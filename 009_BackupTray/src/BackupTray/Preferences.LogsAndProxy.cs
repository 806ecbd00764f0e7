/*
 * Turns the result of a scheduled backup or restore into a desktop notification, and handles the
 * logs menu, the proxy fields and the backup-location box of the Preferences form.
 * ShowBackupNotificationScreen reads the last backup set type and a pending error code from the
 * shared profile INI. It picks a localized message and a panel type for the notification form,
 * then clears the code so it is reported once. IsShowUpgrade reads the account plan and
 * sub-account flag from the per-user server INI and, with CheckforQuotaExceed, decides whether an
 * upgrade prompt goes on the notification. The proxy text boxes write each change to the Proxy
 * section of the shared INI, or to an encrypted file for the password, and then call
 * SaveProxyDetails. Exceptions in the notification and view-logs routines are traced, while the
 * proxy handlers discard them.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

using IDComponent.Statistics;
using IDComponent.Filter;
using IDComponent.Utility;
using IDComponent.UserOperation;
using IDComponent.EventHandlers;

using IDComponent.AppResource;

using Sync;
using UserControls;
using UserControls.Utility;

namespace BackupTray
{
    public partial class Preferences : Form
    {
        /// <summary>
        /// Fills the notification form from the counts of the last run and the ErrMsg code stored
        /// in the profile INI. When all four counts are zero the run is treated as failed and more
        /// codes are recognised; otherwise only the key, cancel, credential, account and service
        /// codes get an error panel. Each branch calls SetErrorMessage before InitialPanelSettings
        /// and sets bQuotaExceededMessage from IsShowUpgrade, except LOGINFAILED_CANCEL and
        /// LOGINFAILED_EXPIRE, which force it false. The value passed in for bQuotaExceededMessage
        /// is overwritten on every branch that sets a panel.
        /// </summary>
        private void ShowBackupNotificationScreen(ref DesktopNotify frmNotify, string strUserName, long nTotCnt, long nTotSyncCnt, long nTotErrCnt, long nTotBkdCnt, string strNextTransferTime, string OpType, bool bQuotaExceededMessage)
        {
            try
            {
                // An empty name or "0" means there is no user to report for, so nothing is read,
                // cleared or shown.
                if (string.IsNullOrEmpty(strUserName) || strUserName == "0")
                {
                    return;
                }
				string strLastBackupSetType = string.Empty;
                // isLocal selects the local wording. Local runs use the MSG_LOG_OPTYPE_16 label
                // instead of MSG_LOG_OPTYPE_1 and never get the quota-abort message.
                bool isLocal = false;

                //  need to use the common utility routing to fix/avoid any exceptions due to
                //  file sharing violations.
                //  use of System.IO.File.ReadAllText() is prone to exceptions due to file sharing violations.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "LastSchBkpset", ref strLastBackupSetType);

                // The result is nullable; when it is null, only the "[local]" suffix, matched
                // without regard to case, can mark the run as local. For example, "Set1 [LOCAL]"
                // gives isLocal true.
                BackupSetType? lastBackupSetType = objUtil.GetBackupsetType(strLastBackupSetType, strUserName.Trim());

                if ((lastBackupSetType != null && lastBackupSetType.Value == BackupSetType.Compressed) || strLastBackupSetType.ToLower().EndsWith("[local]"))
                {
                    isLocal = true;
                }
                // The user name is set before either branch, so it is on the form even when no
                // message is set.
                frmNotify.SetUserName(strUserName);
                // All four counts zero means nothing was counted at all, which the code treats as
                // a failed run; any non-zero count goes to the info branch below.
                if (nTotCnt == 0 && nTotSyncCnt == 0 && nTotErrCnt == 0 && nTotBkdCnt == 0) //Error Condition
                {
                    string strErrMsg = "";
                    // ErrMsg holds a code left in the shared INI for this notification; an empty
                    // value means no error was recorded, and only the quota-abort or summary panel
                    // can be chosen.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", ref strErrMsg);
                    if (strErrMsg != "")
                    {
                        // Codes in this branch are compared after ToUpper, so "nobacupsetdata" and
                        // "NOBACUPSETDATA" match alike.
                        if (strErrMsg.ToUpper() == "NOBACUPSETDATA")
                        {
                            // Util.GetMsg fills the backup message with the operation label chosen
                            // by isLocal.
                            if (isLocal)
                            {
                                frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_BKP_ERR_NO_FILES"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                            }
                            else
                            {
                                frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_BKP_ERR_NO_FILES"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                            }
                            // IsShowUpgrade gets false here, so on success it leaves the
                            // main-screen upgrade controls alone; its result only feeds the
                            // notification panel.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // "errornotification" is the panel type for every recognised error;
                            // only the fallback branches can use "desktopnotification".
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);

                        }
                        else if (strErrMsg.ToUpper() == "NORESTORESETDATA")
                        {
                            // Restore-side codes have no local variant, so isLocal is not
                            // consulted.
                            frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_RST_ERR_NO_FILES"));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);

                        }
                        else if (strErrMsg.ToUpper() == "PVTKEYMISMATCH" || strErrMsg.ToUpper() == "PVTKEYMISMATCH_RST")
                        {
                            // The _RST form of each code takes the restore message; the plain form
                            // takes the backup message with the operation label.
                            if (strErrMsg.ToUpper() == "PVTKEYMISMATCH")
                            {
                                if (isLocal)
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_PVTENC_FAIL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                                }
                                else
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_PVTENC_FAIL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                                }
                            }
                            else if (strErrMsg.ToUpper() == "PVTKEYMISMATCH_RST")
                            {
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_PVTENC_FAIL"));
                            }

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);

                        }
                        else if (strErrMsg.ToUpper() == "OPRCANCEL" || strErrMsg.ToUpper() == "OPRCANCEL_RST")
                        {
                            if (strErrMsg.ToUpper() == "OPRCANCEL")
                            {
                                if (isLocal)
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                                }
                                else
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                                }
                            }
                            else if (strErrMsg.ToUpper() == "OPRCANCEL_RST")
                            {
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_OP_CANCEL"));
                            }

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);

                        }
                        else if (strErrMsg.ToUpper() == "UNAMEPSWMISMATCH" || strErrMsg.ToUpper() == "UNAMEPSWMISMATCH_RST")
                        {
                            if (strErrMsg.ToUpper() == "UNAMEPSWMISMATCH")
                            {
                                if (isLocal)
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_UIDPWD_MISMATCH"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                                }
                                else
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_UIDPWD_MISMATCH"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                                }
                            }
                            else if (strErrMsg.ToUpper() == "UNAMEPSWMISMATCH_RST")
                            {
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_UIDPWD_MISMATCH"));
                            }

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);

                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_CANCEL")
                        {
                            // OpType is lower-cased into the message; a null OpType throws here
                            // and the catch below traces it, so no notification appears.
                            frmNotify.SetErrorMessage(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_CANC"), OpType.ToLower()));
                            // Cancelled and expired accounts never get the upgrade prompt, so
                            // IsShowUpgrade is skipped.
                            bQuotaExceededMessage = false;
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);

                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_MAINTENANCE")
                        {
                            frmNotify.SetErrorMessage(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_MNTC"), OpType.ToLower()));
                            // Maintenance, unlike cancel and expiry, still consults IsShowUpgrade.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_EXPIRE")
                        {
                            frmNotify.SetErrorMessage(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_EXP"), OpType.ToLower()));
                            bQuotaExceededMessage = false;
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED")
                        {
                            // Built from three parts: MSG_SCHBKP_ERR formatted with OpType, the
                            // generic login-failure text, and a closing period.
                            string strntfmsg = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR"), OpType.ToLower()) + LocalizationUtility.GetLocalizedMessage("MSG_SCH_LOGIN_FAILED_GENERIC_MSG") + ".";
                            frmNotify.SetErrorMessage(strntfmsg);
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "SCH_DISABLED")
                        {
                            // Here the operation name goes through Util.GetMsg as a one-element
                            // array instead of string.Format.
                            frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_DISABLE_SCH_JOB"), new string[] { OpType.ToLower() }));

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOCALPERMISSIONDENIED")
                        {
                            string sElmeRaDrive = string.Empty;
                            // Reads the drive letter of the portable location to name the folder
                            // in the permission message. With drive "E", the message ends in E:\
                            // followed by the StrPortablePath resource, a backslash and '.
                            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref sElmeRaDrive);
                            frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_PERM") + sElmeRaDrive +
                            @":\" + ResourceDictionary.Resources.GetResource("StrPortablePath") + @"\'.");

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "MOBILEONLY")
                        {
                            // MSG_SCHBKP_ERR is used here as plain text, while the LOGINFAILED
                            // branch formats it with OpType.
                            frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + LocalizationUtility.GetLocalizedMessage("MSG_ACCT_MOBILE_ONLY"));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // MOBILEONLY and, in this branch, SERVICENOTRUNNING pass true as the
                            // last InitialPanelSettings argument, like the quota-abort panels; the
                            // other error panels pass false.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrMsg.ToUpper() == "MISSEDBACKUP")
                        {

                        }
                        else if (strErrMsg.ToUpper() == "SERVICENOTRUNNING")
                        {
                            // Util.ProductName is formatted into the service-stopped text, which
                            // is appended to the generic schedule error.
                            frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOPPED"), Util.ProductName));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else
                        {
                            // An unrecognised code is handled like an empty ErrMsg: the
                            // quota-abort panel when the quota is exceeded on a non-local run,
                            // else the summary panel.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }

                            // CheckforQuotaExceed is evaluated before !isLocal, so it runs for
                            // local sets too, but only its result for non-local sets changes the
                            // panel.
                            if (CheckforQuotaExceed(strUserName) && !isLocal)
                            {
                                // The abort message replaces the summary; the
                                // bQuotaExceededMessage value from IsShowUpgrade is still passed
                                // with it.
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_BKPOP_ABORTED_DUE_TO_EXCEEDED_QUOTA"));
                                frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                            }
                            else
                            {
                                // "desktopnotification" is the summary panel; no error message is
                                // set for it here.
                                frmNotify.InitialPanelSettings("desktopnotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                            }
                        }
                        // Reached by every recognised code, including MISSEDBACKUP, whose block
                        // sets no message or panel. The code is cleared so the next notification
                        // does not report the same error.
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", "");
                    }
                    else
                    {
                        if (!IsShowUpgrade(strUserName, false))
                        {
                            bQuotaExceededMessage = false;
                        }
                        else
                        {
                            bQuotaExceededMessage = true;
                        }

                        if (CheckforQuotaExceed(strUserName) && !isLocal)
                        {
                            frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_BKPOP_ABORTED_DUE_TO_EXCEEDED_QUOTA"));
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else
                        {
                            frmNotify.InitialPanelSettings("desktopnotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                    }
                }
                else //Info Condition
                {
                    // The info branch reads the same ErrMsg key but recognises fewer codes.
                    // NOBACUPSETDATA, NORESTORESETDATA, SCH_DISABLED, LOGINFAILED,
                    // LOCALPERMISSIONDENIED, MOBILEONLY and MISSEDBACKUP fall to the fallback
                    // below, as any unknown code does.
                    string strErrMsg = "";
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", ref strErrMsg);
                    if (strErrMsg != "")
                    {
                        if (strErrMsg.ToUpper() == "PVTKEYMISMATCH" || strErrMsg.ToUpper() == "PVTKEYMISMATCH_RST")
                        {
                            if (strErrMsg.ToUpper() == "PVTKEYMISMATCH")
                            {
                                if (isLocal)
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_PVTENC_FAIL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                                }
                                else
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_PVTENC_FAIL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                                }

                            }
                            else if (strErrMsg.ToUpper() == "PVTKEYMISMATCH_RST")
                            {
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_PVTENC_FAIL"));
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg == "OPRCANCEL" || strErrMsg == "OPRCANCEL_RST")
                        {
                            if (strErrMsg == "OPRCANCEL")
                            {
                                if (isLocal)
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                                }
                                else
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                                }
                            }
                            else if (strErrMsg == "OPRCANCEL_RST")
                            {
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_OP_CANCEL"));
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg == "UNAMEPSWMISMATCH" || strErrMsg == "UNAMEPSWMISMATCH_RST")
                        {
                            if (strErrMsg == "UNAMEPSWMISMATCH")
                            {
                                if (isLocal)
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_UIDPWD_MISMATCH"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                                }
                                else
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_UIDPWD_MISMATCH"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                                }
                            }
                            else if (strErrMsg == "UNAMEPSWMISMATCH_RST")
                            {
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_UIDPWD_MISMATCH"));
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_CANCEL")
                        {
                            // Handled as in the failed-run branch: the upgrade prompt is forced
                            // off.
                            frmNotify.SetErrorMessage(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_CANC"), OpType.ToLower()));
                            bQuotaExceededMessage = false;
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);

                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_MAINTENANCE")
                        {
                            frmNotify.SetErrorMessage(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_MNTC"), OpType.ToLower()));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_EXPIRE")
                        {
                            frmNotify.SetErrorMessage(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_EXP"), OpType.ToLower()));
                            bQuotaExceededMessage = false;
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "SERVICENOTRUNNING")
                        {
                            frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOPPED"), Util.ProductName));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // In this branch SERVICENOTRUNNING passes false as the last argument,
                            // unlike the failed-run branch.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else
                        {
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }

                            if (CheckforQuotaExceed(strUserName) && !isLocal)
                            {
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_BKPOP_ABORTED_DUE_TO_EXCEEDED_QUOTA"));
                                frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                            }
                            else
                            {
                                frmNotify.InitialPanelSettings("desktopnotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                            }
                        }
                        // Cleared after any stored code is handled, as in the failed-run branch.
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", "");
                    }
                    else
                    {
                        // With no stored code and some items counted, the result is either the
                        // quota-abort panel or the plain summary.
                        if (!IsShowUpgrade(strUserName, false))
                        {
                            bQuotaExceededMessage = false;
                        }
                        else
                        {
                            bQuotaExceededMessage = true;
                        }
                        if (CheckforQuotaExceed(strUserName) && !isLocal)
                        {
                            frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_BKPOP_ABORTED_DUE_TO_EXCEEDED_QUOTA"));
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else
                        {
                            frmNotify.InitialPanelSettings("desktopnotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                    }
                }
                // Clears ErrMsg on every path that gets here, including those with an empty code,
                // so each stored code is reported by one notification only.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", "");
                // The form shown is the frmNotifyBackupStatus field. TopMost is set only around
                // Show and one DoEvents pass, so the form comes above other windows when it
                // appears but does not stay above them.
                frmNotifyBackupStatus.TopMost = true;
                frmNotifyBackupStatus.Show();
                Application.DoEvents();
                frmNotifyBackupStatus.TopMost = false;
            }
            catch (Exception ex)
            {
                // Any failure, including INI reads and a null OpType, is traced with the full
                // exception text, and the form is not shown.
                objUtil.Write_Trace("Error in ShowBackupNotificationScreen, Reason: " + ex.ToString());
            }
        }
        /// <summary>
        /// Shows the log viewer, or raises one already open, instead of creating a second window.
        /// </summary>
        private void OpenViewLogs()
        {
            try
            {
              // FindWindow with a null class name looks for any top-level window titled "ViewLogs"
              // and returns zero when there is none.
              IntPtr windowHandle = (IntPtr)FindWindow(null, "ViewLogs");
              if ( (int)windowHandle == 0 )
                {
                    // No such window exists, so the frmViewLogs instance is shown, activated and
                    // forced to the foreground.
                    frmViewLogs.Show();
                    frmViewLogs.Activate();
                    SetForegroundWindow((Int32)frmViewLogs.Handle);
                }
                else
                {
                    // A window with that title exists, so it is only brought forward; frmViewLogs
                    // is not shown again.
                    SetForegroundWindow((Int32)windowHandle);
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is traced here, without the stack.
                objUtil.Write_Trace("Tray - Error in OpenSendErrReport, Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// The viewer is recreated only when it was never made or has been closed and disposed; an
        /// open form is reused as it is.
        /// </summary>
        private void mnuViewLogs_Click(object sender, EventArgs e)
        {
            if (frmViewLogs == null || frmViewLogs.IsDisposed)
            {
                Application.DoEvents();
                // The viewer is built from LOCALPATH and FILEPATHNAME and centred on screen.
                frmViewLogs = new UserControls.ViewLogs(LOCALPATH, FILEPATHNAME);
                frmViewLogs.StartPosition = FormStartPosition.CenterScreen;
            }
            // Localized text and the current user are applied on every click, also to a reused
            // form, before it is shown.
            LocalizationUtility.RenderControls(frmViewLogs as Control);
            frmViewLogs.UserName = sUserName;
            OpenViewLogs();
        }
        private void pictExclHelp_Click(object sender, EventArgs e)
        {
            // Registers the help text on click; ToolTip then shows it while the pointer rests on
            // the icon.
            toolTip1.SetToolTip(pictExclHelp, TextMessages.ToolTipMessage("Preferences.pictExclHelp"));
        }
        private void txtProxyServer_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs on every keystroke: the ProxyName key in the Proxy section is rewritten
                // with the text as typed.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, "Proxy", "ProxyName", txtProxyServer.Text);

                // The proxy details are saved again after each change; any exception from the
                // write or the save is discarded.
                SaveProxyDetailsForSync();
            }
            catch (Exception)
            {
            }
        }
        private void txtProxyPort_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Like the server name, the port is written as raw text to ProxyPort on each
                // change.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, "Proxy", "ProxyPort", txtProxyPort.Text);

                SaveProxyDetailsForSync();
            }
            catch (Exception)
            {
            }
        }

        private void txtProxyUsername_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The username goes to ProxyUser the same way; the password is handled separately
                // below.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, "Proxy", "ProxyUser", txtProxyUsername.Text);

                SaveProxyDetailsForSync();
            }
            catch (Exception)
            {
            }
        }

        private void txtProxyPassword_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The password never goes into the INI: a non-empty value is encrypted with
                // Util.EncryptPwd and written as Unicode to the ibpwtemptxt file.
                if (txtProxyPassword.Text != "")
                {
                    string strProxyPwd = txtProxyPassword.Text;
                    strProxyPwd = Util.EncryptPwd(strProxyPwd);
                    // The old file is deleted first, so the write starts with no file present.
                    Util.Delete(false, LOCALPATH + IBCOMMON + @"\ibpwtemptxt");
                    objUtil.WriteFile(LOCALPATH + IBCOMMON + @"\", "ibpwtemptxt", strProxyPwd, Encoding.Unicode);
                }
                else
                {
                    // Clearing the box removes the stored password file altogether.
                    Util.Delete(false, LOCALPATH + IBCOMMON + @"\ibpwtemptxt");
                }
                // The save runs in both cases, so SaveProxyDetails sees the file either written or
                // removed.
                SaveProxyDetailsForSync();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only forwards to SaveProxyDetails; the four proxy handlers call it after each change.
        /// </summary>
        private void SaveProxyDetailsForSync()
        {
            SaveProxyDetails();
        }

        /// <summary>
        /// Guards the backup-location box: edits are blocked while CheckforSchduleBackupStatus
        /// returns true, and the length is capped at 40.
        /// </summary>
        private void textBox_MPC_KeyDown(object sender, KeyEventArgs e)
        {
            if (CheckforSchduleBackupStatus())
            {
                // Handled and SuppressKeyPress together stop the key from reaching the text box.
                e.Handled = true;
                e.SuppressKeyPress = true;
                // RemoveAll drops earlier tips so only this warning shows.
                toolTip1.RemoveAll();
                string strMessage = LocalizationUtility.GetLocalizedMessage("MSG_CANT_EDIT_BKP_LOC");
                // The tip is placed relative to the box at x = Width/2 - 20 and y = -Height - 50.
                // For a box 200 wide and 20 high it appears at (80, -70), above the box.
                toolTip1.Show(strMessage, textBox_MPC, textBox_MPC.Width / 2 - 20, -textBox_MPC.Height - 50);
                return;
            }
            // At 40 or more characters, only Delete, Backspace, Home, End and the Shift value
            // pass. A letter or arrow key at length 40 is suppressed; below 40, every key passes.
            if (textBox_MPC.Text.Length >= 40 && e.KeyCode != Keys.Delete && e.KeyCode != Keys.Back && e.KeyCode != Keys.Home && e.KeyCode != Keys.End && e.KeyCode != Keys.Shift)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Returns whether the upgrade prompt belongs on a notification, from the per-user server
        /// INI. An empty name gives true and a sub-account gives false. Otherwise the plan decides:
        /// BUSINESS gives false; Personal gives false unless the quota is exceeded; Paid gives
        /// false or true by the quota; Unpaid gives true; any other plan, including an empty one,
        /// keeps the default true. For example, Personal with the quota exceeded skips both
        /// assignments and returns true.
        /// </summary>
        private bool IsShowUpgrade(string strUserName, bool bUpdateMainScreen)
        {
            string strAccPlan = "";
            string strAccSubAccFlag = "";
            bool QuotaExceed = false;
            bool bQuotaExceededMessage = true;

            try
            {
                // Only the empty string returns early; a null name reaches Trim and lands in the
                // catch, which also returns true.
                if (strUserName == "")
                {
                    return true;
                }
                strUserName = strUserName.Trim();

                //  need to use the common utility routine to fix/avoid any exceptions due to
                //  file sharing violations.
                //  use of System.IO.File.ReadAllText() is prone to exceptions due to file sharing violations.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI,
                    ELMERAIDRIVE, "SUBACC", ref strAccSubAccFlag);

                // SUBACC is trimmed and compared without case, so " True " also counts;
                // sub-accounts return before the plan or quota is read.
                if ((strAccSubAccFlag.Trim()).ToLower() == ("true".ToLower()))
                {
                    return false;
                }

                // PLAN is read from the same per-user folder as SUBACC.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI,
                ELMERAIDRIVE, "PLAN", ref strAccPlan);

                // The quota state is fetched once and reused for both the Personal and Paid
                // checks.
                QuotaExceed = CheckforQuotaExceed(strUserName);

                if ((strAccPlan.Trim()).ToLower() == ("BUSINESS".ToLower()))
                {
                    bQuotaExceededMessage = false;
                }
                else if (((strAccPlan.Trim()).ToLower() == ("Personal".ToLower()))
                    || ((strAccPlan.Trim()).ToLower() == ("Paid".ToLower())))
                {
                    if (!QuotaExceed)
                    {
                        bQuotaExceededMessage = false;
                    }
                }
                // Paid with an exceeded quota sets true; for Personal with an exceeded quota, the
                // branch above leaves the default true in place.
                if ((strAccPlan.Trim()).ToLower() == ("Paid".ToLower()) && (QuotaExceed != false))
                {
                    bQuotaExceededMessage = true;
                }
                else if ((strAccPlan.Trim()).ToLower() == ("Unpaid".ToLower()))
                {
                    bQuotaExceededMessage = true;
                }
                // The menu item and button are enabled on a normal return only when asked; nothing
                // here disables them.
                if (bUpdateMainScreen)
                {
                    mnuQuotaUpgrade.Enabled = true;
                    btnUpgrade.Enabled = true;
                }
                return bQuotaExceededMessage;
            }
            catch (Exception)
            {
                // On any exception, the upgrade controls are enabled whatever bUpdateMainScreen
                // was, and the prompt defaults to shown.
                mnuQuotaUpgrade.Enabled = true;
                btnUpgrade.Enabled = true;

                return true;
            }
        }
    }
}
