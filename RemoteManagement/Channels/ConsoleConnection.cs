// The HTTP calls of the channels to the remote-management console: GET with a query and POST of form fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using RemoteManagement.RemoteManageUtil;

namespace RemoteManagement.Channels
{
    /// <summary>
    /// Turns a field dictionary into a URL query or a form body and returns the answer text; every
    /// error comes out as an exception for the callers to catch.
    /// </summary>
    internal static class ConsoleConnection
    {
        private static string Query(IDictionary<string, string> fields)
        {
            // Only values are URL-encoded, keys go as given, and a null value becomes empty:
            // {user=a b, time=null} gives "user=a+b&time=".
            return string.Join("&", fields.Select(f => f.Key + "=" + HttpUtility.UrlEncode(f.Value ?? string.Empty)));
        }

        /// <summary>The answer text; an exception when the console can't be reached or answers an error.</summary>
        public static string Get(string serverIP, string port, string name, IDictionary<string, string> fields, int timeoutMs = 30000)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(WebManageConstants.Url(serverIP, port, name) + "?" + Query(fields));
            // Timeout covers getting the response, and ReadWriteTimeout covers reading the body;
            // the poll passes 60 s, and other calls keep 30 s.
            request.Timeout = timeoutMs;
            request.ReadWriteTimeout = timeoutMs;
            return Read(request);
        }

        public static string Post(string serverIP, string port, string name, IDictionary<string, string> fields)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(WebManageConstants.Url(serverIP, port, name));
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // Only the wait for the response is limited here; the write and read timeouts stay at
            // their defaults.
            request.Timeout = 30000;
            byte[] body = Encoding.UTF8.GetBytes(Query(fields));
            // The length must be set before the request stream is opened.
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            return Read(request);
        }

        private static string Read(HttpWebRequest request)
        {
            // GetResponse throws a WebException for an error status, which is how a console error
            // reaches the callers.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
