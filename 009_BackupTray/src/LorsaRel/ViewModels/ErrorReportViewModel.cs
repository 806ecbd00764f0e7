// View model of the Send Error Report window: the saved e-mail and contact values, their suggestion lists, and the send, which posts the report as BackupTray's SendErrorReport.SendReport does.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Web;

using IDComponent.Connect;
using IDComponent.Utility;
using IDUserControlLib.ViewModels.BaseViewModels;
using IDUserControlLib.ViewModels.Commands;
using IDUserControlLib.ViewModels.MessageBoxServices;

namespace LorsaRel.ViewModels
{
    public class ErrorReportViewModel : BaseViewModel
    {
        public delegate void CloseApp();
        public event CloseApp CloseAppEvent;
        public delegate void HideWindowHandler();
        public event HideWindowHandler HideWindowEvent;

        private string userName = string.Empty;
        private string emailAddress = string.Empty;
        private string contactNo = string.Empty;
        private string ticketNum = string.Empty;
        private string message = string.Empty;
        private bool contactNoErrorMessageVisible;
        private bool isEmailSuggestionOpen;
        private bool isContactOpen;
        private bool isTicketOpen;
        /// <summary>
        /// Captured in the constructor so the worker thread of SendCommandExecute can post
        /// CloseAppEvent back to the thread that built the view model. It is null when no context
        /// was current, and the event is then raised on the worker.
        /// </summary>
        private readonly SynchronizationContext uiContext;

        public ObservableCollection<string> EmailSuggestionList { get; private set; }
        public ObservableCollection<string> ContactSuggestionList { get; private set; }
        public ObservableCollection<string> TicketSuggestionList { get; private set; }
        public RelayCommand SendCommand { get; private set; }

        public ErrorReportViewModel()
        {
            uiContext = SynchronizationContext.Current;
            EmailSuggestionList = new ObservableCollection<string>();
            ContactSuggestionList = new ObservableCollection<string>();
            TicketSuggestionList = new ObservableCollection<string>();
            SendCommand = new RelayCommand(SendCommandExecute);
            try
            {
                // The same keys BackupTray's report window reads and saves, so both trays pre-fill the same values.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref userName);
                // The account's own address wins; only without it are the values saved with the last report used.
                emailAddress = AccountEmail();
                if (emailAddress == string.Empty)
                {
                    // ReadUserValue builds its path from the userName field, so it depends on the
                    // user name read above. Without that read, it would look in the common folder
                    // instead of the user's folder.
                    emailAddress = ReadUserValue("EmailSendErrRep");
                    contactNo = ReadUserValue("ContactNoSendErrRep");
                }
            }
            catch (Exception ex)
            {
                // On failure, the fields keep their empty defaults and the window opens blank.
                ObjUtil.Write_TrayTrace("Error in ErrorReportViewModel.ErrorReportViewModel: " + ex.Message);
            }
        }

        public string UserName
        {
            get { return userName; }
            // Like the other setters, it raises PropertyChanged only when the value actually
            // changes.
            set { if (userName != value) { userName = value; RaisePropertyChanged("UserName"); } }
        }

        public string EmailAddress
        {
            get { return emailAddress; }
            set { if (emailAddress != value) { emailAddress = value; RaisePropertyChanged("EmailAddress"); } }
        }

        public string ContactNo
        {
            get { return contactNo; }
            set { if (contactNo != value) { contactNo = value; RaisePropertyChanged("ContactNo"); } }
        }

        public string TicketNum
        {
            get { return ticketNum; }
            set { if (ticketNum != value) { ticketNum = value; RaisePropertyChanged("TicketNum"); } }
        }

        public string Message
        {
            get { return message; }
            set { if (message != value) { message = value; RaisePropertyChanged("Message"); } }
        }

        public bool ContactNoErrorMessageVisible
        {
            get { return contactNoErrorMessageVisible; }
            set { if (contactNoErrorMessageVisible != value) { contactNoErrorMessageVisible = value; RaisePropertyChanged("ContactNoErrorMessageVisible"); } }
        }

        public bool IsEmailSuggestionOpen
        {
            get { return isEmailSuggestionOpen; }
            set { if (isEmailSuggestionOpen != value) { isEmailSuggestionOpen = value; RaisePropertyChanged("IsEmailSuggestionOpen"); } }
        }

        public bool IsContactOpen
        {
            get { return isContactOpen; }
            set { if (isContactOpen != value) { isContactOpen = value; RaisePropertyChanged("IsContactOpen"); } }
        }

        public bool IsTicketOpen
        {
            get { return isTicketOpen; }
            set { if (isTicketOpen != value) { isTicketOpen = value; RaisePropertyChanged("IsTicketOpen"); } }
        }

        /// <summary>
        /// The e-mail addresses known for the account: the one saved with the last report and the account's own.
        /// </summary>
        public void FillEmailSuggestionList()
        {
            EmailSuggestionList.Clear();
            foreach (string strEmail in new string[] { ReadUserValue("EmailSendErrRep"), AccountEmail() })
            {
                if (strEmail != string.Empty && !EmailSuggestionList.Contains(strEmail))
                    EmailSuggestionList.Add(strEmail);
            }
        }

        /// <summary>
        /// The contact number saved with the last report.
        /// </summary>
        public void FillContactSuggestionList()
        {
            ContactSuggestionList.Clear();
            string strContact = ReadUserValue("ContactNoSendErrRep");
            // The list holds at most this one entry and is empty when nothing was saved.
            if (strContact != string.Empty)
                ContactSuggestionList.Add(strContact);
        }

        /// <summary>
        /// An address needs one '@' with text before it and a domain after it that holds a '.' and does not start with it.
        /// </summary>
        public bool ValidateEmailAddress()
        {
            string strMailId = (EmailAddress ?? string.Empty).Trim();
            int mChr = strMailId.IndexOf('@');
            if (mChr <= 0 || mChr + 1 == strMailId.Length)
                return false;
            string strDomain = strMailId.Substring(mChr + 1);
            return !strDomain.StartsWith(".") && strDomain.Contains(".");
        }

        /// <summary>
        /// Checks the fields in the order name, e-mail, message; saves the e-mail and contact for the next report, hides
        /// the window and posts the report on a worker thread, then closes the window.
        /// </summary>
        private void SendCommandExecute(object obj)
        {
            try
            {
                // An empty name, e-mail or message makes the command return without any message.
                // Only a malformed address gets the error box below.
                if (string.IsNullOrEmpty(UserName.Trim()) || string.IsNullOrEmpty((EmailAddress ?? string.Empty).Trim()) || string.IsNullOrEmpty((Message ?? string.Empty).Trim()))
                    return;
                if (!ValidateEmailAddress())
                {
                    BriveDorMessageBoxForm.Show(LocalizationUtility.GetLocalizationString("MSG_VALID_EMAIL"), PopupType.ERROR_WITH_OK, WindowType.SimpleWindow);
                    return;
                }
                string strPortable = Util.IsCoBrandProduct ? Util.ProductName : IDComponent.AppResource.ResourceDictionary.Resources.GetResource("StrPortable");
                // With TicketNum "  123 ", the subject is the prefix plus " Ticket :123"; with an
                // empty ticket, it is the prefix plus " user feedback".
                string strSubject = string.IsNullOrEmpty(TicketNum.Trim()) ? strPortable + " user feedback" : strPortable + " Ticket :" + TicketNum.Trim();
                string strUserPath = AppPath + IBCOMMON + "\\" + UserName.Trim() + "\\";
                // These are the keys ReadUserValue reads, so the next report window pre-fills
                // them. They are written before the send, so they are kept even if the post fails.
                ObjUtil.WriteUserProfile(strUserPath, IBWINSERVERINI, ELMERAIDRIVE, "EmailSendErrRep", EmailAddress.Trim());
                ObjUtil.WriteUserProfile(strUserPath, IBWINSERVERINI, ELMERAIDRIVE, "ContactNoSendErrRep", ContactNo.Trim());
                // The window is hidden first so the user does not wait on the network. The window
                // is closed later through CloseAppEvent, once the post returns.
                HideWindowEvent?.Invoke();

                // The report text is built on the calling thread before the worker starts.
                string strContent = BuildReport();
                // IsBackground lets the process exit without waiting for this thread to finish.
                new Thread(() =>
                {
                    SendReport("support@backupservice.example", EmailAddress.Trim(), strSubject, strContent);
                    // Post queues the close on the UI thread, where window events must run,
                    // instead of raising it on the worker.
                    if (uiContext != null)
                        uiContext.Post(x => CloseAppEvent?.Invoke(), null);
                    else
                        CloseAppEvent?.Invoke();
                }) { IsBackground = true }.Start();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ErrorReportViewModel.SendCommandExecute: " + ex.Message);
            }
        }

        /// <summary>
        /// The report text: who sends it, the message, the sync state and the end of the session log.
        /// </summary>
        private string BuildReport()
        {
            // The header fields are joined with '\n'. The message is placed last, after a blank
            // line.
            string strReport = "<<< Feedback from " + Util.ProductName + " - version: " + Util.GetAppVersion() + ">>>\n"
                + "Computer Name: " + ObjUtil.GetCompName(UserName.Trim()) + '\n'
                + "Profile Name: " + Util.CurrentUser(AppPath) + '\n'
                + string.Format("{0} Username", Util.ProductName) + ": " + UserName.Trim() + '\n'
                + "E-mail address: " + EmailAddress.Trim() + '\n'
                + "Contact phone number: " + ContactNo.Trim() + '\n'
                + "Technical issues/comments/suggestions:" + "\n\n" + Message.Trim();
            string strSyncEnabled = string.Empty;
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + UserName.Trim() + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref strSyncEnabled);
            // "1" reports Enabled; any other value, including a missing key, reports Disabled.
            strReport += "\n\nSync Status: " + (strSyncEnabled == "1" ? "Enabled" : "Disabled") + '\n';
            string strSessionFile = string.Empty;
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SessionFile", ref strSessionFile);
            // The log section is added only when a session file is named and still exists on disk.
            if (strSessionFile != string.Empty && File.Exists(strSessionFile))
            {
                strReport += string.Format("\n\n----------{0}LogFile----------------", Util.ProductName);
                strReport += '\n' + ObjUtil.ReadLogFile(strSessionFile, '\n', 20480L, 2);
            }
            return strReport;
        }

        /// <summary>
        /// Posts the report as a form-encoded body with EMAIL, SUBJECT, CONTENT and user_email fields; true when the server
        /// accepted it.
        /// </summary>
        private bool SendReport(string strToEmailId, string strFromEmailId, string strSubject, string strContent)
        {
            try
            {
                // Each value is URL-encoded so that '&' or '=' in the message cannot split the
                // fields. Semicolons in the recipient list are turned into commas first, so "a;b"
                // is sent as "a,b".
                string strPostData = "EMAIL=" + HttpUtility.UrlEncode(strToEmailId.Replace(";", ","))
                    + "&SUBJECT=" + HttpUtility.UrlEncode(strSubject)
                    + "&CONTENT=" + HttpUtility.UrlEncode(strContent)
                    + "&user_email=" + HttpUtility.UrlEncode(strFromEmailId);
                string strRecvData;
                // The result is ExecutePost's own boolean, and the received text is discarded.
                return new HttpConnect(AppPath, ExePath).ExecutePost("webdav.backupservice.example", "/cgi-bin/Notify_unicode?", strPostData, false, "POST", out strRecvData);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ErrorReportViewModel.SendReport: " + ex.Message);
                // Exceptions are logged and reported as a failed send.
                return false;
            }
        }

        private string ReadUserValue(string strKey)
        {
            string strValue = string.Empty;
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + userName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, strKey, ref strValue);
            // The value starts as string.Empty and is returned trimmed, so empty means nothing
            // usable was read.
            return strValue.Trim();
        }

        private string AccountEmail()
        {
            string strValue = string.Empty;
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EmailUserName", ref strValue);
            // A value without '@', such as "john", is treated as no address and returns
            // string.Empty.
            return strValue.Contains("@") ? strValue.Trim() : string.Empty;
        }
    }
}
