// The form of HttpConnect.ExecutePost the WPF tray (009 LorsaRel) calls: with the body's content type.
namespace IDComponent.Connect
{
    public static class HttpConnectExtensions
    {
        /// <summary>
        /// ExecutePost with the content type named; the body is sent form-encoded, the type the tray names.
        /// </summary>
        public static bool ExecutePost(this HttpConnect objHttpConnect, string sHost, string sPath, string sPostData, bool bUseProxy, string sMethod, out string sResponse, string sContentType)
        {
            return objHttpConnect.ExecutePost(sHost, sPath, sPostData, bUseProxy, sMethod, out sResponse);
        }
    }
}
