// HTTP client of the product's web calls (account links, error reports): GET or form POST to host + path, with the
// proxy of the [Proxy] settings when asked. The "WebServerAddress" resource, when set, sends every call to that server.
using System;
using System.IO;
using System.Net;
using System.Text;
using IDComponent.AppResource;
using IDComponent.Utility;

namespace IDComponent.Connect
{
    public class HttpConnect
    {
        private string m_AppPath = string.Empty;
        private string m_ExePath = string.Empty;

        public int Timeout { get; set; } = 60000;

        public HttpConnect(string sAppPath, string sExePath)
        {
            m_AppPath = sAppPath ?? string.Empty;
            m_ExePath = sExePath ?? string.Empty;
        }

        /// <summary>
        /// The address the call goes to: the WebServerAddress resource when set, else https://host (or host as
        /// given when it holds a scheme), followed by the path.
        /// </summary>
        public static string BuildUrl(string sHost, string sPath)
        {
            string server = ResourceDictionary.Resources.GetResource("WebServerAddress");
            if (string.IsNullOrEmpty(server))
                server = sHost.Contains("://") ? sHost : "https://" + sHost;
            return server.TrimEnd('/') + (sPath.StartsWith("/") ? sPath : "/" + sPath);
        }

        /// <summary>
        /// ExecutePost with the body's content type named (010, LorsaRel, the service); the body is sent form-encoded.
        /// </summary>
        public bool ExecutePost(string sHost, string sPath, string sPostData, bool bUseProxy, string sMethod, out string sResponse, string sContentType)
        {
            return ExecutePost(sHost, sPath, sPostData, bUseProxy, sMethod, out sResponse);
        }

        /// <summary>
        /// Sends the request; true with the answer's body when the server answers 2xx.
        /// </summary>
        public bool ExecutePost(string sHost, string sPath, string sPostData, bool bUseProxy, string sMethod, out string sResponse)
        {
            sResponse = string.Empty;
            try
            {
                string url = BuildUrl(sHost, sPath ?? string.Empty);
                bool bGet = string.Equals(sMethod, "GET", StringComparison.OrdinalIgnoreCase);
                if (bGet && !string.IsNullOrEmpty(sPostData))
                    url += (url.Contains("?") ? "&" : "?") + sPostData;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = bGet ? "GET" : "POST";
                request.Timeout = Timeout;
                request.Proxy = bUseProxy ? ConfiguredProxy() : null;
                if (!bGet)
                {
                    byte[] body = Encoding.UTF8.GetBytes(sPostData ?? string.Empty);
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = body.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    sResponse = reader.ReadToEnd();
                    return (int)response.StatusCode >= 200 && (int)response.StatusCode < 300;
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
                        sResponse = reader.ReadToEnd();
                }
                new Util(m_AppPath, m_ExePath).Write_Trace("HttpConnect.ExecutePost: " + ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                new Util(m_AppPath, m_ExePath).Write_Trace("HttpConnect.ExecutePost: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The proxy saved in [Proxy] of the common INI (ProxyName, ProxyPort, ProxyUser; password in ibpwtemptxt).
        /// </summary>
        private IWebProxy ConfiguredProxy()
        {
            Util objUtil = new Util(m_AppPath, m_ExePath);
            string common = m_AppPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\";
            string ini = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            string name = "", port = "", user = "", pwd = "";
            objUtil.ReadUserProfile(common, ini, "Proxy", "ProxyName", ref name);
            objUtil.ReadUserProfile(common, ini, "Proxy", "ProxyPort", ref port);
            if (name == "" || port == "")
                return null;
            WebProxy proxy = new WebProxy(name, int.Parse(port));
            objUtil.ReadUserProfile(common, ini, "Proxy", "ProxyUser", ref user);
            if (user != "")
            {
                objUtil.Read_File(common, "ibpwtemptxt", ref pwd);
                proxy.Credentials = new NetworkCredential(user, Util.DecryptPwd(pwd));
            }
            return proxy;
        }
    }
}
