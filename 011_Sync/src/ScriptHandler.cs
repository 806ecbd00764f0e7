/*
 * Sends form-encoded HTTPS POST requests to account, device-link, sharing, push and
 * video-conversion endpoints, and returns each response body as text. Each method first reads
 * proxy settings from the configuration at ConfigPath and may replace WebRequest.DefaultWebProxy.
 * Because that property is static, the last installed proxy stays in force for every later request
 * in the process. Each body is built by concatenation, with every value passed through
 * HttpUtility.UrlEncode, then sent as UTF-8 bytes. Any exception, including the WebException that
 * GetResponse throws for an error status, is traced and turned into "" or "ERROR", depending on
 * the method.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Web;

namespace Sync
{
    /// <summary>
    /// Holds no fields. The methods are independent apart from the shared default proxy.
    /// </summary>
    class ScriptHandler
    {
        internal string ScriptPostForSetVersionPNS(string strInput, string ConfigPath)
        {
            try
            {
                // A proxy is installed in Manual mode, or in AutoDetect mode when a password is
                // required. Otherwise the process-wide default proxy is left as it was.
                string proxySettings = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxySettings);
                if (proxySettings == ConfigurationValue.Manual.ToString() || proxySettings == ConfigurationValue.AutoDetect.ToString())
                {
                    // Only the exact text True counts. Any other spelling, or a missing value,
                    // means no proxy credentials.
                    bool proxyRequiresPassword = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyrequiresPassword) == "True";
                    if (proxyRequiresPassword || proxySettings == ConfigurationValue.Manual.ToString())
                    {
                        // The proxy address is the stored server and port joined by a colon; for
                        // example, proxy.local and 8080 give proxy.local:8080.
                        WebProxy wbProxy = new WebProxy(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyServer) + ":" + UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyPort));
                        if (proxyRequiresPassword)
                            wbProxy.Credentials = new NetworkCredential(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.UserIdforProxy), UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.PasswordforProxy));
                        WebRequest.DefaultWebProxy = wbProxy;
                    }
                }

              
                string sendingToUrl = "https://" + UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.PNS) + "/pns/broadcast";
              
                WebRequest req = WebRequest.Create(sendingToUrl);
                req.Method = "POST";
                req.PreAuthenticate = true;

                // The form has two fields; for example, a payload of "a b" becomes
                // action=push&payLoad=a+b.
                string Info = "action=push";
                Info += "&payLoad=";
                // UrlEncode escapes & and = inside the payload, so it cannot split into extra form
                // fields.
                Info += HttpUtility.UrlEncode(strInput);
                byte[] bytes = Encoding.UTF8.GetBytes(Info);
                req.ContentType = "application/x-www-form-urlencoded";
                // ContentLength is the UTF-8 byte count, not the character count, so non-ASCII
                // input still matches the bytes written.
                req.ContentLength = bytes.Length;
                // The request stream must be closed before GetResponse, which sends the request
                // and waits for the reply.
                Stream os = req.GetRequestStream();
                os.Write(bytes, 0, bytes.Length);
                os.Close();
                // GetResponse throws for an HTTP error status, so such replies end in the catch
                // instead of being returned.
                WebResponse webResponse = req.GetResponse();
                os = webResponse.GetResponseStream();
                // StreamReader decodes the body as UTF-8 unless a byte order mark says otherwise.
                StreamReader sr = new StreamReader(os);
                string strResult = sr.ReadToEnd();
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "ScriptPostForSetVersionPNS: " + strResult);
                // Closing the reader also closes the response stream, and closing webResponse
                // releases the connection.
                sr.Close();
                os.Close();
                webResponse.Close();
                return strResult;
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "### Exception in ScriptPostAccInfo ### : " + ex.Message + Environment.NewLine + ex.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Asks the video conversion service to process one or more files and returns its traced
        /// reply, or "" on failure. FilePaths holds paths separated by ||. Backslashes become
        /// forward slashes, and each path is sent as its own p field; for example, a\b||c sends
        /// p=a%2fb and p=c.
        /// </summary>
        public string ScriptPostForVideoConversion(string FilePaths, string userId, string password, string ConfigPath)
        {
            try
            {
                string proxySettings = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxySettings);
                if (proxySettings == ConfigurationValue.Manual.ToString() || proxySettings == ConfigurationValue.AutoDetect.ToString())
                {
                    bool proxyRequiresPassword = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyrequiresPassword) == "True";
                    if (proxyRequiresPassword || proxySettings == ConfigurationValue.Manual.ToString())
                    {
                        // These credentials apply to the proxy only. The service's own user name
                        // and password travel in the form body.
                        WebProxy wbProxy = new WebProxy(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyServer) + ":" + UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyPort));
                        if (proxyRequiresPassword)
                            wbProxy.Credentials = new NetworkCredential(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.UserIdforProxy), UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.PasswordforProxy));
                        WebRequest.DefaultWebProxy = wbProxy;
                    }
                }

                // UriBuilder adds the https scheme to the host taken from resources. Its text ends
                // with a / path, which is kept here, unlike in ScriptPostAccInfo.
                string sendingToUrl = new UriBuilder("https", Sync.Properties.Resources.VideoConversionUrl).ToString();

                WebRequest req = WebRequest.Create(sendingToUrl);
                req.Method = "POST";
                req.PreAuthenticate = true;

                string strPostData = "username=";
                strPostData += HttpUtility.UrlEncode(userId);
                strPostData += "&password=";
                strPostData += HttpUtility.UrlEncode(password);
                FilePaths = FilePaths.Replace("\\", "/");
                // StringSplitOptions.None keeps empty entries, so an empty string or a trailing ||
                // still sends an empty p field.
                string[] strFiles = FilePaths.Split(new string[] { "||" }, StringSplitOptions.None);
                for (int i = 0; i < strFiles.Length; i++)
                {
                    strPostData += "&p=";
                    strPostData += HttpUtility.UrlEncode(strFiles[i]);
                }

                // The stored key is sent URL-encoded as pvtkey only when it is not the literal
                // text DEFAULT. Otherwise the form carries just the credentials and the paths.
                string encryptionKey = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.EncryptionKey);
                if (encryptionKey != "DEFAULT")
                {
                    strPostData += "&pvtkey=";
                    strPostData += HttpUtility.UrlEncode(encryptionKey);
                }

                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = bytes.Length;
                Stream os = req.GetRequestStream();
                os.Write(bytes, 0, bytes.Length);
                os.Close();
                // The whole reply is read into memory before it is traced and returned.
                WebResponse webResponse = req.GetResponse();
                os = webResponse.GetResponseStream();
                StreamReader sr = new StreamReader(os);
                string strResult = sr.ReadToEnd();
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Result of video conversion : " + strResult);
                sr.Close();
                os.Close();
                webResponse.Close();
                return strResult;
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "### Exception in ScriptPostForVideoConversion ### : " + ex.Message + Environment.NewLine + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Posts username and password to urlToCall over HTTPS and returns the response body
        /// unchanged, or "" on failure.
        /// </summary>
        public string ScriptPostAccInfo(string userId, string password, string urlToCall, bool accessTokenRequired, string ConfigPath)
        {
            try
            {
                string proxySettings = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxySettings);
                if (proxySettings == ConfigurationValue.Manual.ToString() || proxySettings == ConfigurationValue.AutoDetect.ToString())
                {
                    bool proxyRequiresPassword = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyrequiresPassword) == "True";
                    // AutoDetect without a password skips this block, leaving whichever default
                    // proxy an earlier call installed.
                    if (proxyRequiresPassword || proxySettings == ConfigurationValue.Manual.ToString())
                    {
                        WebProxy wbProxy = new WebProxy(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyServer) + ":" + UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyPort));
                        if (proxyRequiresPassword)
                            wbProxy.Credentials = new NetworkCredential(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.UserIdforProxy), UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.PasswordforProxy));
                        WebRequest.DefaultWebProxy = wbProxy;
                    }
                }

                string sendingToUrl = new UriBuilder("https", urlToCall).ToString();
                sendingToUrl = sendingToUrl.TrimEnd('/');

                WebRequest req = WebRequest.Create(sendingToUrl);
                req.Method = "POST";
                req.PreAuthenticate = true;

                string Info = "username=";
                Info += HttpUtility.UrlEncode(userId);
                Info += "&password=";
                Info += HttpUtility.UrlEncode(password);


                // access_token=Y is appended only when requested. Without it, the form has just
                // the two credential fields.
                if (accessTokenRequired)
                {
                    Info += "&access_token=";
                    Info += HttpUtility.UrlEncode("Y");
                }

                byte[] bytes = Encoding.UTF8.GetBytes(Info);
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = bytes.Length;
                Stream os = req.GetRequestStream();
                os.Write(bytes, 0, bytes.Length);
                os.Close();
                WebResponse webResponse = req.GetResponse();
                os = webResponse.GetResponseStream();
                StreamReader sr = new StreamReader(os);
                string strXmlResponse = sr.ReadToEnd();
                sr.Close();
                os.Close();
                webResponse.Close();
                return strXmlResponse;
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "### Exception in ScriptPostAccInfo ### : " + ex.Message + Environment.NewLine + ex.StackTrace);
                return "";
            }

        }

        /// <summary>
        /// Requests a share for one path and returns the reply with surrounding whitespace removed,
        /// or "" on failure. The credentials go as uid and pwd.
        /// </summary>
        public string ShareItemOnBrivedor(string userId, string password, string filePathToShare, string ConfigPath)
        {
            try
            {
                string proxySettings = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxySettings);
                if (proxySettings == ConfigurationValue.Manual.ToString() || proxySettings == ConfigurationValue.AutoDetect.ToString())
                {
                    bool proxyRequiresPassword = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyrequiresPassword) == "True";
                    if (proxyRequiresPassword || proxySettings == ConfigurationValue.Manual.ToString())
                    {
                        WebProxy wbProxy = new WebProxy(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyServer) + ":" + UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyPort));
                        if (proxyRequiresPassword)
                            wbProxy.Credentials = new NetworkCredential(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.UserIdforProxy), UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.PasswordforProxy));
                        WebRequest.DefaultWebProxy = wbProxy;
                    }
                }

                // The resource value is used unchanged as the full URL, with no scheme added.
                string sendingToUrl = Sync.Properties.Resources.GetTokenUrl;

                WebRequest req = WebRequest.Create(sendingToUrl);
                req.Method = "POST";
                req.PreAuthenticate = true;

                string Info = "uid=";
                Info += HttpUtility.UrlEncode(userId);
                Info += "&pwd=";
                Info += HttpUtility.UrlEncode(password);
                // op_type=share and from=sync are fixed literal text and need no encoding.
                Info += "&op_type=share&from=sync";

                // A trailing / marks a folder; for example, docs/ is sent as folderPaths and
                // docs/a.txt as filePaths.
                if (filePathToShare.EndsWith("/"))
                    Info += "&folderPaths=";
                else
                    Info += "&filePaths=";

                Info += HttpUtility.UrlEncode(filePathToShare);


                byte[] bytes = Encoding.UTF8.GetBytes(Info);
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = bytes.Length;
                Stream os = req.GetRequestStream();
                os.Write(bytes, 0, bytes.Length);
                os.Close();
                WebResponse webResponse = req.GetResponse();
                os = webResponse.GetResponseStream();
                StreamReader sr = new StreamReader(os);
                string strToken = sr.ReadToEnd();
                sr.Close();
                os.Close();
                webResponse.Close();
                // Trim drops any newline or spaces around the returned text.
                return strToken.Trim();
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "### Exception in ScriptPostAccInfo ### : " + ex.Message + Environment.NewLine + ex.StackTrace);
                return "";
            }

        }
        /// <summary>
        /// Registers this machine for the account and returns the response body. On failure it
        /// returns "ERROR" rather than "", so callers can tell a failed call from an empty reply.
        /// </summary>
        public string CallScriptForLink(string BriveDorUserId, string BriveDorPassword, string ConfigPath)
        {
            try
            {
                string proxySettings = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxySettings);
                if (proxySettings == ConfigurationValue.Manual.ToString() || proxySettings == ConfigurationValue.AutoDetect.ToString())
                {
                    bool proxyRequiresPassword = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyrequiresPassword) == "True";
                    if (proxyRequiresPassword || proxySettings == ConfigurationValue.Manual.ToString())
                    {
                        WebProxy wbProxy = new WebProxy(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyServer) + ":" + UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyPort));
                        if (proxyRequiresPassword)
                            wbProxy.Credentials = new NetworkCredential(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.UserIdforProxy), UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.PasswordforProxy));
                        WebRequest.DefaultWebProxy = wbProxy;
                    }
                }

                string sendingToUrl = Sync.Properties.Resources.LinkComputer;
                WebRequest req = WebRequest.Create(sendingToUrl);
                req.Method = "POST";
                req.PreAuthenticate = true;

                string strPostData = "username=";
                strPostData += HttpUtility.UrlEncode(BriveDorUserId);

                strPostData += "&password=";
                strPostData += HttpUtility.UrlEncode(BriveDorPassword);

                strPostData += "&device_name=";
                // The device name is the machine's NetBIOS name. The device id below comes from
                // EVSAPI.GetHDDSignature for the same user id.
                strPostData += HttpUtility.UrlEncode(System.Environment.MachineName);

                strPostData += "&device_id=";
                strPostData += HttpUtility.UrlEncode(EVSAPI.GetHDDSignature(BriveDorUserId));

                // device_type=0 and app_type=S are fixed values sent with every link request.
                strPostData += "&device_type=0";

                strPostData += "&app_type=";
                strPostData += HttpUtility.UrlEncode("S");
                
                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = bytes.Length;
                Stream os = req.GetRequestStream();
                os.Write(bytes, 0, bytes.Length);
                os.Close();
                WebResponse webResponse = req.GetResponse();
                os = webResponse.GetResponseStream();
                StreamReader sr = new StreamReader(os);
                string strXmlResponse = sr.ReadToEnd();
                sr.Close();
                os.Close();
                webResponse.Close();
                return strXmlResponse;
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception in CallScriptForLink : " + ex.Message + Environment.NewLine + ex.StackTrace);
                return "ERROR";
            }
        }
        /// <summary>
        /// Removes this machine's link and returns the response body, or "ERROR" on failure. Its
        /// fields are those of the link request without device_name and device_type.
        /// </summary>
        public string CallScriptForUnLink(string BriveDorUserId, string BriveDorPassword, string ConfigPath)
        {
            try
            {
                string proxySettings = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxySettings);
                if (proxySettings == ConfigurationValue.Manual.ToString() || proxySettings == ConfigurationValue.AutoDetect.ToString())
                {
                    bool proxyRequiresPassword = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyrequiresPassword) == "True";
                    if (proxyRequiresPassword || proxySettings == ConfigurationValue.Manual.ToString())
                    {
                        WebProxy wbProxy = new WebProxy(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyServer) + ":" + UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyPort));
                        if (proxyRequiresPassword)
                            wbProxy.Credentials = new NetworkCredential(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.UserIdforProxy), UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.PasswordforProxy));
                        WebRequest.DefaultWebProxy = wbProxy;
                    }
                }
                // The body is built before the request object is created here. The order makes no
                // difference, because nothing is sent until the request stream is written.
                string strPostData = "username=";
                strPostData += HttpUtility.UrlEncode(BriveDorUserId);

                strPostData += "&password=";
                strPostData += HttpUtility.UrlEncode(BriveDorPassword);

                strPostData += "&device_id=";
                // The device id is computed the same way as in CallScriptForLink, from the same
                // user id.
                strPostData += HttpUtility.UrlEncode(EVSAPI.GetHDDSignature(BriveDorUserId));

                strPostData += "&app_type=";
                strPostData += HttpUtility.UrlEncode("S");

                string sendingToUrl = Sync.Properties.Resources.UnlinkComputer;
                WebRequest req = WebRequest.Create(sendingToUrl);
                req.Method = "POST";
                req.PreAuthenticate = true;
                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                req.ContentType = "application/x-www-form-urlencoded";
                
                req.ContentLength = bytes.Length;             
                Stream os = req.GetRequestStream();
                os.Write(bytes, 0, bytes.Length);
                os.Close();
                WebResponse webResponse = req.GetResponse();
                os = webResponse.GetResponseStream();
                StreamReader sr = new StreamReader(os);
                string strResult = sr.ReadToEnd();
                sr.Close();
                os.Close();
                webResponse.Close();
                return strResult;
            }
            catch (Exception ex)
            {

                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception in CallScriptUnlink  : " + ex.Message + Environment.NewLine + ex.StackTrace);
                return "ERROR";
            }
        }
        /// <summary>
        /// Asks for this machine's link status and returns the body as unparsed text, or "ERROR" on
        /// failure.
        /// </summary>
        public string CallScriptForGetComputerStatus(string BriveDorUserId, string BriveDorPassword, string ConfigPath)
        {
            try
            {
                string proxySettings = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxySettings);
                if (proxySettings == ConfigurationValue.Manual.ToString() || proxySettings == ConfigurationValue.AutoDetect.ToString())
                {
                    bool proxyRequiresPassword = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyrequiresPassword) == "True";
                    if (proxyRequiresPassword || proxySettings == ConfigurationValue.Manual.ToString())
                    {
                        WebProxy wbProxy = new WebProxy(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyServer) + ":" + UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyPort));
                        if (proxyRequiresPassword)
                            wbProxy.Credentials = new NetworkCredential(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.UserIdforProxy), UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.PasswordforProxy));
                        WebRequest.DefaultWebProxy = wbProxy;
                    }
                }

                string sendingToUrl = Sync.Properties.Resources.LinkStatus;

                WebRequest req = WebRequest.Create(sendingToUrl);
                req.Method = "POST";
                req.PreAuthenticate = true;

                string strPostData = "username=";
                strPostData += HttpUtility.UrlEncode(BriveDorUserId);

                strPostData += "&password=";
                strPostData += HttpUtility.UrlEncode(BriveDorPassword);

                strPostData += "&device_id=";
                strPostData += HttpUtility.UrlEncode(EVSAPI.GetHDDSignature(BriveDorUserId));

                strPostData += "&app_type=";
                strPostData += HttpUtility.UrlEncode("S");

                // op_type=xml is the only field that differs from the unlink body.
                strPostData += "&op_type=xml";

                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = bytes.Length;
                Stream os = req.GetRequestStream();
                os.Write(bytes, 0, bytes.Length);
                os.Close();
                WebResponse webResponse = req.GetResponse();
                os = webResponse.GetResponseStream();
                StreamReader sr = new StreamReader(os);
                string strXmlStatus = sr.ReadToEnd();
                sr.Close();
                os.Close();
                webResponse.Close();
                return strXmlStatus;
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception in ScriptForGetComputerSetting: " + ex.Message + Environment.NewLine + ex.StackTrace);
                return "ERROR";
            }
        }
        /// <summary>
        /// Posts a caller-built body to any URL and returns the reply, or "" on failure.
        /// strInfoToPost is sent as it is, so the caller must URL-encode each value.
        /// </summary>
        public string CallScriptPost(string strURL, string strInfoToPost, string ConfigPath)
        {
            try
            {
                string proxySettings = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxySettings);
                if (proxySettings == ConfigurationValue.Manual.ToString() || proxySettings == ConfigurationValue.AutoDetect.ToString())
                {
                    bool proxyRequiresPassword = UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyrequiresPassword) == "True";
                    if (proxyRequiresPassword || proxySettings == ConfigurationValue.Manual.ToString())
                    {
                        WebProxy wbProxy = new WebProxy(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyServer) + ":" + UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.ProxyPort));
                        if (proxyRequiresPassword)
                            wbProxy.Credentials = new NetworkCredential(UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.UserIdforProxy), UserSettingsReaderWriter.GetConfigurationValue(ConfigPath, ConfigurationKey.PasswordforProxy));
                        WebRequest.DefaultWebProxy = wbProxy;
                    }
                }
                // strURL is passed to WebRequest.Create unchanged, so its own scheme decides the
                // request type, and an http URL stays http.
                WebRequest req = WebRequest.Create(strURL);
                req.Method = "POST";
                req.PreAuthenticate = true;
                string Info = strInfoToPost;
                byte[] bytes = Encoding.UTF8.GetBytes(Info);
                // The content type is fixed, so strInfoToPost must already be in
                // name=value&name=value form.
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = bytes.Length;
                Stream os = req.GetRequestStream();
                os.Write(bytes, 0, bytes.Length);
                os.Close();
                WebResponse webResponse = req.GetResponse();
                os = webResponse.GetResponseStream();
                StreamReader sr = new StreamReader(os);
                string strResult = sr.ReadToEnd();
                sr.Close();
                os.Close();
                webResponse.Close();
                return strResult;
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Caught while posting URL: " + ex.Message + Environment.NewLine + ex.StackTrace);
                return "";
            }
        }
    }
}
