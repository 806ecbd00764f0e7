/*
 * Writes a single log record as a small XML file. Write checks its four text values and creates
 * the target folder if needed. Under a static lock it then calls WriteNewXML, which creates the
 * file and replaces any existing content. Each failure, including the missing-value check, ends in
 * a FAILURE trace through TraceWriter rather than reaching the caller.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace Sync
{
    public class XMLogWriter
    {
        public enum OperationType
        {
            SyncUp,
            SyncDown,
            SyncDel,
            SyncRen
        }

        /// <summary>
        /// Static, so writes from all threads in the process pass through WriteNewXML one at a
        /// time; folder creation happens outside the lock.
        /// </summary>
        private static object lockThis = new object();
        /// <summary>
        /// Function to write the incoming log record to a new XML file, creating its folder if it doesn't exist.
        /// </summary>
        public static void Write(string DateTime, string BriveDorUserId, string OperationType, string LogFile, string PathToWriteLog)
        {
            try
            {
                // The thrown exception is caught by the outer catch below, so an empty value
                // yields a trace entry and no file.
                if (string.IsNullOrEmpty(DateTime) || string.IsNullOrEmpty(BriveDorUserId) || string.IsNullOrEmpty(OperationType) || string.IsNullOrEmpty(LogFile))
                {
                    throw new ArgumentNullException();
                }

                if (!Directory.Exists(Path.GetDirectoryName(PathToWriteLog)))
                {
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(PathToWriteLog));
                    }
                    catch (Exception exCreateDirectory)
                    {
                        TraceWriter.Write(TraceWriter.TraceType.FAILURE, @"Exception while creating folder in XMLLogWrite: " + PathToWriteLog
                            + Environment.NewLine + exCreateDirectory.Message + Environment.NewLine + exCreateDirectory.StackTrace);
                        // Stops here instead of trying to write into a folder that could not be
                        // made.
                        return;
                    }
                }
                lock (lockThis)
                {
                    WriteNewXML(DateTime, BriveDorUserId, OperationType, LogFile, PathToWriteLog);
                }
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, @"Exception while creating folder in XMLLogWrite1: " + PathToWriteLog
                    + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private static void WriteNewXML(string DateTime, string BriveDorUserId, 
                                             string OperationType, string LogFile, string PathToWriteLog)
        {
            // Output shape is records > record > DateTime, uname, optype, logfile, each element
            // holding the passed string as escaped XML text.
            using (XmlWriter writer = XmlWriter.Create(PathToWriteLog))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("records");
                writer.WriteStartElement("record");
                writer.WriteElementString("DateTime", DateTime);
                writer.WriteElementString("uname", BriveDorUserId);
                writer.WriteElementString("optype", OperationType);
                writer.WriteElementString("logfile", LogFile);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
        }
    }
}
