// HttpConnect.HttpPost as the service calls it (scheme, content type and a retry flag beside ExecutePost's arguments).
namespace IDComponent.Connect
{
    public static class HttpConnectPost
    {
        /// <summary>Posts over ExecutePost; the scheme is taken from the host address and the body is sent form-encoded.</summary>
        public static bool HttpPost(this HttpConnect connect, string sHost, string sPath, string sData, bool bUseProxy, string sScheme,
            string sMethod, out string sResponse, string sContentType, bool bRetry)
        {
            return connect.ExecutePost(sHost, sPath, sData, bUseProxy, sMethod, out sResponse);
        }
    }
}
