/*
 * Runs a helper executable from the application folder and returns or reports its output, and also
 * holds a set of static helpers for image metadata, account and share requests, proxy settings,
 * stored passwords and a machine signature. ExecuteEvsExe collects the child's stdout into the
 * static tempOutPutReadLine through an event handler and returns it once the process exits.
 * ExecuteEvsExeForVersion instead stores the child's process id in the progress form's Tag, and
 * its output handler turns XML progress lines into progress-bar updates. Both runs poll the
 * process while pumping the UI message loop, so the calling form stays responsive during the run.
 * The remaining static methods pass their work to ScriptHandler, ImageMetaData, the configuration
 * reader, WMI or the file system, and they log failures through TraceWriter.
 */
using System.Management;
using System.Xml;

namespace Sync
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;
    using System.Threading;
    using System.Drawing;
    using Microsoft.Win32;
    using Sync.Properties;

    /// <summary>
    /// EVSAPI
    /// </summary>
    public class EVSAPI
    {
        /// <summary>
        /// Progress form that the version run updates. Only the internal constructor sets it, so
        /// ExecuteEvsExeForVersion and its output handler require an instance built with that
        /// constructor. Their first use of the form (Tag, then the progress bar) needs this field
        /// to be non-null.
        /// </summary>
        internal FormProgressforVersion formProgressVersion = null;

        #region EVSAPI Constructors

        /// <summary>
        /// EVS Constructors
        /// </summary>
        public EVSAPI()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EVSAPI"/> class.
        /// </summary>
        /// <param name="formprogree">The FormProgree form.</param>
        internal EVSAPI(FormProgressforVersion formprogree)
        {
            this.formProgressVersion = formprogree;
        }
        #endregion
        #region EVSAPI Methods


        /// <summary>
        /// Executes the evs exe.
        /// </summary>
        /// <param name="StartInfoArguments">The start info arguments.</param>
        /// <returns></returns>
        internal static string ExecuteEvsExe(string StartInfoArguments)
        {
            // The buffer is one static field shared by every call and filled by the output
            // handler. It is cleared here so that text left from an earlier run cannot leak into
            // this result. Calls are expected not to overlap.
            tempOutPutReadLine = String.Empty;


            using (Process process = new Process())
            {
                // The executable path is the application startup folder joined with the file name
                // held in resources. The arguments are passed through unchanged.
                ProcessStartInfo startInfo = new ProcessStartInfo(Application.StartupPath + "\\" + Resources.UtilexeName, StartInfoArguments);
                startInfo.LoadUserProfile = true;
                // Shell execution has to be off for .NET to redirect the standard streams. Input
                // is redirected as well, but nothing is written to it.
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardError = true;
                startInfo.RedirectStandardInput = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.CreateNoWindow = true;
                // Only stdout is decoded as UTF-8 here. Stderr keeps the default encoding because
                // it is only written to the trace log.
                startInfo.StandardOutputEncoding = Encoding.UTF8;
                process.StartInfo = startInfo;

                // The handlers must be attached before BeginOutputReadLine starts reading. Each
                // line then arrives on a thread-pool thread.
                process.OutputDataReceived += new DataReceivedEventHandler(server_details_OutputDataReceived);
                process.ErrorDataReceived += new DataReceivedEventHandler(server_details_ErrorDataReceivedExecuteEvsExe);
                try
                {
                    tempOutPutReadLine = string.Empty;
                    process.Start();

                }
                catch (Exception ex)
                {
                    TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception while executing Evs Exe: " + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
                    // A start failure, such as a missing executable, is logged and returns an
                    // empty string. The caller sees the same value as from a run that printed
                    // nothing.
                    return "";
                }
                // Asynchronous reading can only begin after Start has succeeded. Stderr is read
                // too, so that the child does not block on a full error pipe.
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                // Polls every 10 ms and pumps Windows messages, so the UI keeps painting while the
                // child runs. Other UI events can run inside this call during the wait.
                while (!process.HasExited)
                {
                    Thread.Sleep(10);
                    process.Refresh();
                    Application.DoEvents();
                }
                // Once HasExited is true, the parameterless WaitForExit also waits for the
                // redirected async streams to reach end of file. This way the last output lines
                // are appended before the buffer is read.
                process.WaitForExit();
                startInfo = null;

                // The buffer is copied and then reset, so the next call starts empty. Lines are
                // joined without separators: outputs "abc" and "def" are returned as "abcdef".
                string outputofprocess = tempOutPutReadLine;
                tempOutPutReadLine = "";
                return outputofprocess;

            }
        }

        /// <summary>
        /// Servers the details_ output data received.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Diagnostics.DataReceivedEventArgs"/> instance containing the event data.</param>
        private static void server_details_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Data is null when the stream reaches end of file. That event carries no text and is
            // skipped.
            if (e.Data != null)
            {
                tempOutPutReadLine = tempOutPutReadLine + e.Data;
            }
        }

        /// <summary>
        /// Servers the details_ error data received execute evs exe.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Diagnostics.DataReceivedEventArgs"/> instance containing the event data.</param>
        private static void server_details_ErrorDataReceivedExecuteEvsExe(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null)
            {
                // Stderr lines only go to the failure trace and are never part of the returned
                // string.
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "###Execute EVS exe: " + e.Data.ToString() + " ###");
            }
        }

        /// <summary>
        /// Executes the evs exe for version.
        /// </summary>
        /// <param name="Userid">The userid.</param>
        /// <param name="Password">The password.</param>
        /// <param name="StartInfoArguments">The start info arguments.</param>
        /// <returns></returns>
        internal string ExecuteEvsExeForVersion(string Userid, string Password, string StartInfoArguments)
        {
            // Unlike ExecuteEvsExe, this version has no try around Start, so a start failure
            // propagates to the caller. Its output drives the progress form instead of a shared
            // buffer.
            using (Process process = new Process())
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(Application.StartupPath + "\\" + Resources.UtilexeName, StartInfoArguments);
                startInfo.LoadUserProfile = true;
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardError = true;
                startInfo.RedirectStandardInput = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.CreateNoWindow = true;
                startInfo.StandardOutputEncoding = Encoding.UTF8;
                startInfo.StandardErrorEncoding = Encoding.UTF8;
                process.StartInfo = startInfo;

                process.OutputDataReceived += new DataReceivedEventHandler(server_details_OutputDataReceivedforVersion);
                process.ErrorDataReceived += new DataReceivedEventHandler(server_details_ErrorDataReceived);

                process.Start();
                // The process id is boxed into the form's Tag. The output handler unboxes it as an
                // int to check whether the child is still running.
                formProgressVersion.Tag = process.Id;
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                while (!process.HasExited)
                {
                    Thread.Sleep(10);
                    process.Refresh();
                    Application.DoEvents();
                }
                startInfo = null;
                try
                {
                    // Progress reaches the form through the output handler, not through this
                    // value. Any exception while reading the stream here is swallowed, and the
                    // method returns an empty string.
                    return process.StandardOutput.ReadToEnd().ToString().Trim();
                }
                catch (Exception)
                {
                }
                return "";

            }
        }

        /// <summary>
        /// Servers the details_ error data received.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Diagnostics.DataReceivedEventArgs"/> instance containing the event data.</param>
        private void server_details_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "###File Version Download error: " + e.Data.ToString() + " ###");
            }
        }

        /// <summary>
        /// Servers the details_ output data received for version.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Diagnostics.DataReceivedEventArgs"/> instance containing the event data.</param>
        private void server_details_OutputDataReceivedforVersion(object sender, DataReceivedEventArgs e)
        {
            try
            {
                // GetProcessById throws ArgumentException when no running process has that id. The
                // catch below is how the handler learns that the child has ended, not the null
                // comparison.
                if (Process.GetProcessById((int)formProgressVersion.Tag) == null)
                {
                }
            }
            catch (ArgumentException)
            {
                try
                {
                    // Once the child is gone, the bar is forced to 100% whatever value was last
                    // reported. Invoke moves the update onto the UI thread, because this handler
                    // runs on a pool thread.
                    if (formProgressVersion.ProgressBarVersion.InvokeRequired)
                        formProgressVersion.ProgressBarVersion.Invoke(new ThreadStart(delegate
                            { formProgressVersion.ProgressBarVersion.Value = 100;
                                formProgressVersion.ProgressBarVersion.Text = "100%";
                            }));
                    else
                    {
                        formProgressVersion.ProgressBarVersion.Value = 100;
                        formProgressVersion.ProgressBarVersion.Text = "100%";
                    }
                }
                catch (Exception)
                {
                }

                // After the process has ended, the current line is not parsed as progress.
                return;
            }
            if (e.Data != null)
            {
                // Only lines that contain "<" are treated as XML progress records. All other
                // output is ignored.
                if (e.Data.ToString().Contains("<"))
                {
                    try
                    {
                        // The first progress record hides the "connecting" label. Later records
                        // find it already hidden and leave it alone.
                        if (formProgressVersion.LabelConnecting.InvokeRequired)
                            formProgressVersion.LabelConnecting.Invoke(new ThreadStart(delegate
                                {
                                    if(formProgressVersion.LabelConnecting.Visible)
                                    { formProgressVersion.LabelConnecting.Visible = false; }
                                }));
                        else
                        {
                            if (formProgressVersion.LabelConnecting.Visible)
                            { formProgressVersion.LabelConnecting.Visible = false; }
                        }
                        XmlDocument doc = new XmlDocument();
                        // Each line must be a complete XML document on its own. A malformed line
                        // throws, the catch below swallows the exception, and that update is
                        // skipped.
                        doc.LoadXml(e.Data.ToString());
                        if (formProgressVersion.ProgressBarVersion.InvokeRequired)
                            formProgressVersion.ProgressBarVersion.Invoke(new ThreadStart(delegate
                            { 
                                // Reads the "per" attribute of the first item element and strips
                                // "%". For example, per="45%" sets Value to 45 and Text to "45%".
                                // A value outside the bar's range, or a missing item or attribute,
                                // throws, and that update is dropped.
                                formProgressVersion.ProgressBarVersion.Value = Convert.ToInt32(doc.SelectNodes("//item")[0].Attributes["per"].Value.Replace("%", "")); 
                                formProgressVersion.ProgressBarVersion.Text = doc.SelectNodes("//item")[0].Attributes["per"].Value;
                            }));
                        else
                        {
                            formProgressVersion.ProgressBarVersion.Value = Convert.ToInt32(doc.SelectNodes("//item")[0].Attributes["per"].Value.Replace("%", ""));
                            formProgressVersion.ProgressBarVersion.Text = doc.SelectNodes("//item")[0].Attributes["per"].Value;
                        }
                        doc = null;
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }


        /// <summary>
        /// Gets the status of the link.
        /// </summary>
        /// <returns></returns>
        public static bool GetLinkStatus()
        {
            // Returns true unconditionally and performs no check.
            return true;
        }

        /// <summary>
        /// Builds a "Dt:&lt;date&gt;|Lt:&lt;latitude&gt;,Lg:&lt;longitude&gt;|Dev:&lt;maker&gt;"
        /// string from the image's metadata. It returns an empty string when the file does not
        /// exist or its metadata cannot be loaded.
        /// </summary>
        public static string GetImageAttributes(string strImagePath)
        {
            string strDateTaken = "";
            string strGPSLatitude = "";
            string strGPSLongitude = "";

            string strDevicemake = "";

            TraceWriter.Write(TraceWriter.TraceType.INFORMATION,"Fetching MetaData for : " +strImagePath); 
            if (File.Exists(strImagePath))
            {
                ImageMetaData imageMetaData = null;
                try
                {
                    imageMetaData = new ImageMetaData(strImagePath);
                }
                catch (Exception)
                {
                    // A metadata load failure returns the same empty string as a missing file, so
                    // the caller cannot tell the two apart.
                    return "";
                }
                strDateTaken = "Dt:" + imageMetaData.DateTaken();
                strGPSLatitude = "Lt:" + imageMetaData.GPSLatitude();
                strGPSLongitude = "Lg:" + imageMetaData.GPSLongitude();
                strDevicemake = "Dev:" + imageMetaData.CameraMaker();

                // The left operand is already a string, so the '|' and ',' chars are appended as
                // text, not added as numbers.
                string FinalMetaDataString = strDateTaken + '|' + strGPSLatitude + ',' + strGPSLongitude + '|' + strDevicemake;
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION,"Metadata is : "+ FinalMetaDataString);
                imageMetaData = null;
                return FinalMetaDataString;
            }
            TraceWriter.Write(TraceWriter.TraceType.INFORMATION,"Image does not exists : "+ strImagePath); 
            return "";
        }
        /// <summary>
        /// FilePaths must not be null, because Length is read before any check. An empty string is
        /// logged as critical and nothing is posted.
        /// </summary>
        public static void ConvertVideoFiles(string FilePaths, string UserId, string Password, string ConfigFilePath)
        {
            string strFilePaths = FilePaths;
            if (strFilePaths.Length <= 0)
            {
                TraceWriter.Write(TraceWriter.TraceType.CRITICAL, "video path is null");
                return;
            }
            TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Video Conversion initiated by Backend");
            ScriptHandler objScriptHandler = new ScriptHandler();
            try
            {
                // Any exception from the post is logged and swallowed. The caller gets no
                // indication of success or failure.
                objScriptHandler.ScriptPostForVideoConversion(UserId, Password, strFilePaths, ConfigFilePath);
            }
            catch (Exception Ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Caught while video conversion: " + Ex.Message);
                return;
            }
            objScriptHandler = null;
        }

        /// <summary>
        /// Returns "user:password@server:port" only when the proxy option equals Manual or
        /// AutoDetect. Any other option gives an empty string. For example, user "u", password "p",
        /// server "proxy" and port "8080" give "u:p@proxy:8080".
        /// </summary>
        public static string MakeProxyString(string configFilePath)
        {
            string proxyString = string.Empty;
            string proxyOption = UserSettingsReaderWriter.GetConfigurationValue(configFilePath, ConfigurationKey.ProxySettings);
            if (proxyOption == ConfigurationValue.Manual.ToString() || proxyOption == ConfigurationValue.AutoDetect.ToString())
            {
                string usrname = UserSettingsReaderWriter.GetConfigurationValue(configFilePath, ConfigurationKey.UserIdforProxy);
                string pwd = UserSettingsReaderWriter.GetConfigurationValue(configFilePath, ConfigurationKey.PasswordforProxy);
                string serverip = UserSettingsReaderWriter.GetConfigurationValue(configFilePath, ConfigurationKey.ProxyServer);
                string port = UserSettingsReaderWriter.GetConfigurationValue(configFilePath, ConfigurationKey.ProxyPort);
                // Each part is inserted as read, with no escaping. A ':' or '@' inside a value
                // therefore appears unchanged in the result.
                proxyString = usrname + ":" + pwd + "@" + serverip + ":" + port;
                return proxyString;
            }
            return "";
        }

        public static string GetSyncAccountInfo(string SyncUserName, string SyncPassword, string ConfigPath)
        {
            string strSyncResponse = "";
            ScriptHandler objScriptHandler = new ScriptHandler();
            try
            {
                // The response text from the account-details URL is returned as is. The method
                // does not interpret it.
                strSyncResponse = objScriptHandler.ScriptPostAccInfo(SyncUserName, SyncPassword, Resources.AccountDetailsUrl, false, ConfigPath);
            }
            catch (Exception Ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Caught while GetSyncAccountInfo: " + Ex.Message);
                // If the post threw, the assignment never completed, so the value returned here is
                // still the initial empty string.
                return strSyncResponse;
            }
            return strSyncResponse;
        }

        public static string ShareItemOnBrivedor(string BriveDorUserName, string FilePathToShare, string ConfigPath)
        {
            // Stores the user name in the shared PathEngine values before any other step, so later
            // path lookups use this user.
            PathEngine.PathEngineValues.BriveDorUserName = BriveDorUserName;
            TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "ShareItemOnBrivedor Entered for Path = " + FilePathToShare);
            string strSyncResponse = "";
            ScriptHandler objScriptHandler = new ScriptHandler();
            try
            {
                // Reading the stored password can throw if the password file is missing. The catch
                // below handles that case like a failed post.
                string BriveDorPassword = GetBriveDorPassword(BriveDorUserName);
                // Backslashes become forward slashes before posting. For example, "docs\\a.txt" is
                // sent as "docs/a.txt".
                strSyncResponse = objScriptHandler.ShareItemOnBrivedor(BriveDorUserName, BriveDorPassword, FilePathToShare.Replace('\\', '/'), ConfigPath);
                if (!string.IsNullOrEmpty(strSyncResponse) && strSyncResponse.Contains("SUCCESS"))
                {
                    // "SUCCESS:" is removed and the remainder is appended to the LaunchBrowser
                    // resource prefix. Process.Start with a single string opens that target
                    // through the shell's default handler.
                    string htmlcontent = strSyncResponse.Replace("SUCCESS:", "");
					string webaccessurl= Resources.LaunchBrowser + htmlcontent;
					Process.Start(webaccessurl);
                }
                else
                {
                    TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Failure response rcvd by for web access is  " + strSyncResponse);
                }
            }
            catch (Exception Ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Caught while GetSyncAccountInfo: " + Ex.Message);
                // On an exception, this returns whatever response was received before the failure.
                // That is an empty string if the post itself never completed.
                return strSyncResponse;
            }
            TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "ShareItemOnBrivedor Exited for Path = " + FilePathToShare);
            return strSyncResponse;
        }

        public static string GetBriveDorPassword(string BriveDorUserName)
        {
            string BriveDorPassword = string.Empty;
            // The path is the user's folder path with "<user>.txt" appended directly.
            // GetUserIDFolderPath must therefore return a path that ends with a separator.
            string strPassFolder = PathEngine.GetUserIDFolderPath(BriveDorUserName) + BriveDorUserName + ".txt";
            // The file is read as UTF-16 (Encoding.Unicode). A missing file throws here, and this
            // method does not catch it.
            string strEncryptedPass = File.ReadAllText(strPassFolder, Encoding.Unicode);
            BriveDorPassword = DecryptPwd(strEncryptedPass);
            return BriveDorPassword;
        }

        /// <summary>
        /// Shared output buffer for ExecuteEvsExe. It is static because its output handler is
        /// static.
        /// </summary>
        static string tempOutPutReadLine = "";

        /// <summary>
        /// Reverses a per-character shift. For each position m, the key character at index (m+1)
        /// modulo the key length is subtracted, and only the low 8 bits are kept. For example, a
        /// char with code 100 and a key char with code 3 give 97. A negative difference wraps: 2 −
        /// 5 = −3 becomes 253.
        /// </summary>
        private static string DecryptPwd(string strText)
        {
            int ascii = 0, m = 0;
            string tempval = "";
            string key = "<PASSWORD_KEY>";
            try
            {
                // Any exception, including a null input reaching Trim, falls to the catch and
                // returns an empty string.
                if (strText == "")
                {
                    return "";
                }
                // Line breaks are stripped before decoding, so a trailing newline in the file is
                // not shifted into the result.
                strText = strText.Trim(new char[] { '\n', '\r' });
                if (strText.Length > 0)
                {
                    // Characters are appended one at a time, so decoding time grows with the
                    // square of the input length.
                    for (m = 0; m < strText.Length; m++)
                    {
                        ascii = strText[m];
                        ascii = ascii - (key[(m + 1) % key.Length]);
                        tempval = tempval + Convert.ToChar(ascii & 0xFF);
                    }
                }
                else
                {
                    tempval = strText;
                }
                // Trimmed again in case decoding produced CR or LF at either end.
                tempval = tempval.Trim(new char[] { '\n', '\r' });
                return tempval;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the WMI Signature property of the first disk drive found. The loop body returns
        /// on its first pass in both branches, so later drives are never examined.
        /// </summary>
        public static string GetHDDSignature(string BriveDorUserId)
        {
            try
            {
                ManagementClass mangnmt = new ManagementClass("Win32_DiskDrive");
                ManagementObjectCollection mcol = mangnmt.GetInstances();
                foreach (ManagementObject strt in mcol)
                {
                    // A null Signature throws on ToString. The catch then logs it, and the method
                    // returns the fallback value.
                    String iSerialNumber = strt["Signature"].ToString();
                    if (!String.IsNullOrEmpty(iSerialNumber))
                    {
                        return iSerialNumber;
                    }
                    else
                    {
                        // The fallback is the Windows user name followed by the id. For example,
                        // user "user1" and id "42" give "user142". The same value is returned when
                        // no drives are listed or WMI throws.
                        return Environment.UserName + BriveDorUserId;
                    }
                }
            }
            catch (Exception Ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception caught in HDD Signature: " + Ex.Message + Environment.NewLine + "Returning Signature: " + Environment.UserName + BriveDorUserId);
            }
            return Environment.UserName + BriveDorUserId;
        }
        #endregion

    }
}
