/*
 * Appends one timestamped line per call to a trace file whose path is fetched from PathEngine once
 * and cached, creating the folder on demand and swallowing any failure so tracing never throws to
 * its caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Sync
{
    #region TracingWritter

    class TraceWriter
    {
        public static void Write(TraceType Tracetype, string TraceMessage)
        {
            try
            {
                if (string.IsNullOrEmpty(tracePath))
                {
                    tracePath = PathEngine.TraceFilePath();
                    if (string.IsNullOrEmpty(tracePath))
                    {
                        // Returns without writing; the cache stays empty, so the next call asks
                        // for the path again.
                        return;
                    }
                }
                string directory = tracePath.Replace(@"TrayTrace.txt", "");
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                
                FileStream fileStream = new FileStream(tracePath, FileMode.Append);
                TextWriterTraceListener textTrace = new TextWriterTraceListener(fileStream);
                Trace.Listeners.Add(textTrace);
                // DateTime.Now.ToString() carries no milliseconds, so they are appended unpadded:
                // 7 ms gives ":7".
                Trace.WriteLine(DateTime.Now.ToString() + ":" + (DateTime.Now.Millisecond).ToString() + "  [" + Tracetype.ToString() + "]  " + TraceMessage);
                Trace.Flush();
                // Clear removes every listener, not only the one just added.
                Trace.Listeners.Clear();
                fileStream.Close();
                fileStream = null;

            }
            catch
            {

            }
        }

        public enum TraceType
        {
            INFORMATION,
            CRITICAL,
            FAILURE
        }

       
        private static string tracePath = "";
    }

    #endregion


}
