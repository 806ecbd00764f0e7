// The one stand-in HTTP server for the web services the product calls (HttpListener on 127.0.0.1). Usage:
//   WebServer.exe PORT [PORT...] [--log FILE]
// Every request is recorded as one line "METHOD PATH?QUERY<TAB>BODY" in FILE (or on stdout). Endpoints come from the
// handler classes in Handlers/<Part>*.cs: a public static method string M(Request r) marked [Endpoint("/path")].
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web;

namespace WebServer
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EndpointAttribute : Attribute
    {
        public string Path { get; private set; }
        public EndpointAttribute(string path) { Path = path; }
    }

    /// <summary>One request as a handler sees it: path, query and form fields, raw body; set Status or ContentType to change the answer.</summary>
    public class Request
    {
        public HttpListenerRequest Raw;
        public string Path;
        public string Body;
        public NameValueCollection Query;
        public NameValueCollection Form;
        public int Status = 200;
        public string ContentType = "text/plain; charset=utf-8";
    }

    static class Program
    {
        static readonly Dictionary<string, MethodInfo> handlers = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
        static readonly object logLock = new object();
        static string logFile;

        static int Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--log" && i + 1 < args.Length)
                    logFile = args[++i];
                else
                    listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[i]) + "/");
            }
            if (listener.Prefixes.Count == 0)
            {
                Console.Error.WriteLine("usage: WebServer.exe PORT [PORT...] [--log FILE]");
                return 1;
            }
            foreach (Type t in typeof(Program).Assembly.GetTypes())
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    foreach (EndpointAttribute e in m.GetCustomAttributes(typeof(EndpointAttribute), false))
                        handlers[e.Path] = m;
            listener.Start();
            Console.WriteLine("listening on " + string.Join(" ", listener.Prefixes));
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(delegate { Serve(ctx); });
            }
        }

        static void Serve(HttpListenerContext ctx)
        {
            Request r = new Request { Raw = ctx.Request, Path = ctx.Request.Url.AbsolutePath.TrimEnd('/') };
            using (StreamReader sr = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                r.Body = sr.ReadToEnd();
            r.Query = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
            r.Form = HttpUtility.ParseQueryString(r.Body);
            Record(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + "\t" + r.Body);
            string answer;
            MethodInfo handler;
            try
            {
                if (handlers.TryGetValue(r.Path, out handler))
                    answer = (string)handler.Invoke(null, new object[] { r });
                else
                {
                    r.Status = 404;
                    answer = "no endpoint " + r.Path;
                }
            }
            catch (Exception ex)
            {
                r.Status = 500;
                answer = (ex.InnerException ?? ex).Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "");
            ctx.Response.StatusCode = r.Status;
            ctx.Response.ContentType = r.ContentType;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static void Record(string line)
        {
            lock (logLock)
            {
                if (logFile == null)
                    Console.WriteLine(line);
                else
                    File.AppendAllText(logFile, line.Replace("\r", "").Replace("\n", " ") + Environment.NewLine);
            }
        }
    }
}
