/*
 * Serves remote requests for a profile's backup and restore logs. It reads a single log file for
 * an XML-style or JSON request, lists recent entries from the profile's log database as XML item
 * elements or a JArray, and passes delete requests to Util. Every path built here joins APPPATH,
 * the IBCOMMON resource and a profile or user name. A requested file name is read only when
 * IsSubPathOf confirms it stays under the expected folder. Most errors are swallowed, so callers
 * get an empty marker, an empty string, null or "fail" instead of an exception.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using IDComponent.Log;
using IDComponent.Utility;
namespace BrimeRel.RemoteManage
{
    class LogviewProcess
    {
        /// <summary>
        /// Attribute names in the order of the log table's columns. The listing methods map column
        /// index i to logColumns[i], so the table's column order must match these 14 names.
        /// </summary>
        private List<string> logColumns;
        private Util objUtil;
        private string APPPATH = string.Empty;
        private string EXEPATH = string.Empty;
        /// <summary>
        /// Folder segment taken from the resource dictionary. It sits between APPPATH and the
        /// profile or user name in each path.
        /// </summary>
        private string IBCOMMON = string.Empty;
        /// <summary>
        /// The resource lookup runs once here, and every later path reuses the cached value.
        /// </summary>
        public  LogviewProcess(string apppath, string exepath)
        {
            this.APPPATH = apppath;
            this.EXEPATH = exepath;
            this.IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            logColumns = new List<string>() { "optype", "backupsetname", "datetime", "duration", "status", "files", "bkpfiles", "type", "size", "alert", "mpc", "lpath", "filename", "username"};            
            objUtil = new Util(apppath, exepath);
            
        }
        /// <summary>
        /// Returns the text of one session log named by the filename attribute of an XML-style
        /// request, or the marker &lt;item cmd="empty"/&gt; when nothing could be read.
        /// </summary>
        public string ReadLogfile(string content, string profilename)
        {
            string logDetail = string.Empty;
            string logId = Util.GetAttributeValue("filename=\"", content);
            string operation = Util.GetAttributeValue("operation=\"", content);
            try
            {
                // Order matters here. An operation naming backup, continuous or CDP becomes Backup
                // first, and because "Backup" does not contain "restore" the next check cannot
                // override it. Any other value keeps its own text as the folder name.
                if (operation.ToLowerInvariant().Contains("backup") || operation.ToLowerInvariant().Contains("continuous") || operation.ToLowerInvariant().Contains("cdp"))
                {
                    operation = "Backup";
                }
                if (operation.ToLowerInvariant().Contains("restore"))
                {
                    operation = "Restore";
                }
                string sessionPath = this.APPPATH + IBCOMMON + @"\" + profilename + @"\Session\";
                string logFilePath = sessionPath + operation + @"\" + logId;
                // Rejects file names such as ..\..\x that would resolve outside the profile's
                // Session folder. The read is then skipped and the empty marker is returned.
                if (logFilePath.IsSubPathOf(sessionPath))
                {
                    logDetail = objUtil.ReadLogFile(logFilePath, (char)10, 4096L, 2);
                }
            }
            catch (Exception)
            {
            }
            // Exceptions are swallowed above, so any failure ends in the same empty marker as a
            // missing file.
            if (string.IsNullOrEmpty(logDetail))
            {
                logDetail = "<item cmd=\"empty\"/>";
            }
            return logDetail;
        }

        /// <summary>
        /// JSON counterpart of ReadLogfile. The content must convert to a dictionary with filename
        /// and operation keys; both are read before the try, so a missing key throws to the caller.
        /// An empty string, not a marker, is returned when nothing is read.
        /// </summary>
        public string ReadJsonLogfile(Object content, string profilename, string userName)
        {
            Dictionary<string, string> jsonObj = RemoteManagement.RemoteManageUtil.RemoteUtil.ConvertFromJObject(content);
            string logDetail = string.Empty;
            string logId = jsonObj["filename"];
            string operation = jsonObj["operation"];
            string logFilePath = string.Empty;
            try
            {
                // Continuous operations are handled before the Backup renaming. Their log is built
                // from header and CDP summary sections through LogManager instead of being read as
                // plain text.
                if (operation.ToLowerInvariant().Contains("continuous"))
                {
                    string backupPath = this.APPPATH + IBCOMMON + @"\" + profilename + @"\Session\Backup\";
                    logFilePath = backupPath + logId;
                    if (!logFilePath.IsSubPathOf(backupPath))
                    {
                        return string.Empty;
                    }
                    string summarySectionContent = LogManager.Instance.GetCDPSummarySection(logFilePath).TrimEnd('\0');
                    // Headers get what is left of a 4096 character budget after the summary. For
                    // example, a 1000 character summary leaves 3096 for headers.
                    int maxFileSize = 4096 - summarySectionContent.Length;
                    string headersSectionContent = LogManager.Instance.GetAllHeaderSections(logFilePath, maxFileSize).TrimEnd('\0');             

                    // The summary is appended after a [SUMMARY:] marker line only when it is
                    // non-empty.
                    if (!string.IsNullOrEmpty(summarySectionContent))
                        return (headersSectionContent + "[SUMMARY:]\n" + summarySectionContent);
                    else
                        return headersSectionContent;
                    
                }
                
                if (operation.ToLowerInvariant().Contains("backup") || operation.ToLowerInvariant().Contains("cdp"))
                {
                    operation = "Backup";
                }
                if (operation.ToLowerInvariant().Contains("restore"))
                {
                    operation = "Restore";
                }
                string logBasePath;
                // Sync logs live in the user's Activity Log folder rather than the profile's
                // Session tree, and the subpath check below uses whichever base was chosen. An
                // operation already renamed to Backup or Restore never takes this branch.
                if (operation.ToLowerInvariant().Contains("sync"))
                {
                    logBasePath = this.APPPATH + IBCOMMON + @"\" + userName + @"\Activity Log\";
                    logFilePath = logBasePath + logId;
                }
                else
                {
                    logBasePath = this.APPPATH + IBCOMMON + @"\" + profilename + @"\Session\";
                    logFilePath = logBasePath + operation + @"\" + logId;
                }
                if (logFilePath.IsSubPathOf(logBasePath))
                {
                    logDetail = objUtil.ReadLogFile(logFilePath, '\n', 4096L, 2);
                }
            }
            catch (Exception)
            {
            }
            if (string.IsNullOrEmpty(logDetail))
            {
                logDetail = string.Empty;
            }
            return logDetail;
        }

        /// <summary>
        /// Builds a string of &lt;item .../&gt; elements, newest first, for the given user's log
        /// entries in the profile's log database from the last noofdays days.
        /// </summary>
        public string ReadLatestLogs(string username, string profilename, int noofdays)
        {

            string latestLogs = string.Empty;
            string logdbPath = string.Empty;
            int logRead = 0;
            Dictionary<string, List<string>> latestManyLogs = new Dictionary<string, List<string>>();
            try
            {
                logdbPath = this.APPPATH + IBCOMMON + @"\" + profilename + @"\Session\LOGXML\";
                if (Directory.Exists(logdbPath))
                {
                   var latest200logs = new List<string>();
                    // The cutoff is midnight today minus noofdays; for example, 7 gives the start
                    // of the day a week ago. Select with an empty filter only sorts the rows by
                    // DateTime, descending.
                    foreach (DataRow dataRow in LogManager.Instance.GetLogDetails(logdbPath, DateTime.Now.Date.Subtract(new TimeSpan(noofdays, 0, 0, 0, 0)), false).Select(string.Empty, "DateTime DESC"))
                    {
                        // Keeps only rows whose Username equals username, ignoring case.
                        if (!(dataRow["Username"].ToString().ToLowerInvariant() != username.ToLowerInvariant()))
                        {
                            string lMesage = "<item ";
                            object[] itemArray = dataRow.ItemArray;
                            // The last column is never emitted. The second-to-last holds a path,
                            // and only the part after its last backslash is kept, so a\b\log1.xml
                            // gives log1.xml; a value with no backslash is kept whole because
                            // LastIndexOf returns -1.
                            for (int i = 0; i < itemArray.Length - 1; i++)
                            {                               
                                if (i == (itemArray.Length - 2))
                                {
                                    string tempLogId = (string)itemArray[i];
                                    int index = tempLogId.LastIndexOf(@"\");
                                    tempLogId = tempLogId.Substring(index + 1);
                                    lMesage += logColumns[i] + "=\"" + tempLogId + "\" ";
                                }
                                else
                                {
                                    // Long operation names are shortened to the names clients use.
                                    // Local and disk image variants both collapse to Backup or
                                    // Restore.
                                    if (itemArray[i].ToString() == "Continuous Data Protection")
                                    {
                                        itemArray[i] = "CDP";
                                    }
                                    else if (itemArray[i].ToString() == "Local Backup")
                                    {
                                        itemArray[i] = "Backup";
                                    }
                                    else if (itemArray[i].ToString() == "Local Restore")
                                    {
                                        itemArray[i] = "Restore";
                                    }
                                    else if (itemArray[i].ToString() == "DiskImage Backup")
                                    {
                                        itemArray[i] = "Backup";
                                    }
                                    else if (itemArray[i].ToString() == "DiskImage Restore")
                                    {
                                        itemArray[i] = "Restore";
                                    }
                                    //condition used to avoid the null node in the generated xml
                                    else if (itemArray[i].ToString() == string.Empty)
                                    {
                                        continue;
                                    }
                                    // Every value is escaped for XML before it is inserted.
                                    itemArray[i] = Util.xmlCharConversion(itemArray[i].ToString());
                                    lMesage += logColumns[i] + "=\"" + itemArray[i] + "\" ";                                   
                                }
                            }
                            // The profile name is escaped like the column values and added last as
                            // the prof attribute.
                            lMesage += "prof=\"" + Util.xmlCharConversion(profilename) + "\"";
                            lMesage += "/>" + Environment.NewLine;
                            latest200logs.Add(lMesage);
                            logRead++;
                            // Collection stops once 211 entries are held, a little over the 200
                            // kept below.
                            if (logRead > 210)
                                break;
                        }
                    }
                    // Only this one profile is added, so the dictionary holds at most one list.
                    latestManyLogs.Add(profilename, latest200logs);
                }
            }
            catch (Exception)
            {
            }
            // Fewer than 200 entries are returned in full. If the try failed before the Add above,
            // the dictionary is empty and an empty string results.
            if(latestManyLogs.Values.Sum(k=>k.Count) < 200)
            {
                latestLogs = String.Join("", latestManyLogs.Values.SelectMany(item => item).ToArray());
            }
            else
            {
                // Lists are taken smallest first with a share of 200 each. A short list is used
                // whole, and its shortfall is spread over the remaining lists. With the single
                // list of 211 entries, deficiency stays 0, finalPart is 200 and GetRange returns
                // the first 199 entries.
                int deficiency = 0, eachPart = 200;
                var ordList = latestManyLogs.OrderBy(item => item.Value.Count).ToDictionary(item => item.Key, item => item.Value);
                for(int i=0;i <ordList.Count;i++)
                {
                    List<string> item = ordList.Values.ElementAt(i);
                    if(item.Count < eachPart)
                    {
                        latestLogs +=  String.Join("",item.ToArray());
                        deficiency += eachPart - item.Count;
                    }
                    else
                    {
                        int finalPart = eachPart + (int)deficiency /(ordList.Count - i);
                        latestLogs +=  String.Join("",item.GetRange(0,finalPart - 1).ToArray());
                    }
                }
            }
            return latestLogs;
        }

        /// <summary>
        /// Same selection as ReadLatestLogs, but each entry becomes a string dictionary in a
        /// JArray. Values are not XML-escaped, Local Backup keeps its full name, and there is no
        /// entry limit.
        /// </summary>
        public JArray ReadLatestJsonLogs(string username, string profilename, int noofdays)
        {
            string logdbPath = string.Empty;
            List<IDictionary<string, string>> latestManyLogs = new List<IDictionary<string, string>>();
            try
            {
                logdbPath = this.APPPATH + IBCOMMON + @"\" + profilename + @"\Session\LOGXML\";
                if (Directory.Exists(logdbPath))
                {
                    foreach (DataRow dataRow in LogManager.Instance.GetLogDetails(logdbPath, DateTime.Now.Date.Subtract(new TimeSpan(noofdays, 0, 0, 0, 0)), false).Select(string.Empty, "DateTime DESC"))
                    {
                        if (!(dataRow["Username"].ToString().ToLowerInvariant() != username.ToLowerInvariant()))
                        {
                            IDictionary<string, string> lMessage = new Dictionary<string, string>();  
                            object[] itemArray = dataRow.ItemArray;
                            for (int i = 0; i < itemArray.Length - 1; i++)
                            {
                                {
                                    // As in the XML listing, the second-to-last column is cut down
                                    // to its file name and the last column is skipped.
                                    if (i == (itemArray.Length - 2))
                                    {
                                        string tempLogId = (string)itemArray[i];
                                        int index = tempLogId.LastIndexOf(@"\");
                                        tempLogId = tempLogId.Substring(index + 1);
                                        lMessage.Add(logColumns[i], tempLogId);
                                    }
                                    else
                                    {
                                        if (itemArray[i].ToString() == "Continuous Data Protection")
                                        {
                                            itemArray[i] = "CDP";
                                        }
                                        else if (itemArray[i].ToString() == "Local Backup")
                                        {
                                            itemArray[i] = "Local Backup";
                                        }
                                        else if (itemArray[i].ToString() == "Local Restore")
                                        {
                                            itemArray[i] = "Restore";
                                        }
                                        else if (itemArray[i].ToString() == "DiskImage Backup")
                                        {
                                            itemArray[i] = "Backup";
                                        }
                                        else if (itemArray[i].ToString() == "DiskImage Restore")
                                        {
                                            itemArray[i] = "Restore";
                                        }
                                        else if (itemArray[i].ToString() == string.Empty)
                                        {
                                            continue;
                                        }
                                        // Dictionary.Add throws on a repeated key, so the names in
                                        // logColumns and the extra prof key must stay distinct.
                                        lMessage.Add(logColumns[i], itemArray[i].ToString());                   
                                    }
                                }
                            }
                            lMessage.Add("prof", profilename);
                            latestManyLogs.Add(lMessage);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Exception occured in ReadLatestJsonLogs, Message : " + exception.Message);
            }
            // Entries gathered before an exception are still returned. Only an empty list yields
            // null instead of an empty array.
            return latestManyLogs.Count > 0 ? JArray.FromObject(latestManyLogs) : null;
           }
        
        /// <summary>
        /// Returns &lt;item cmd="ok"/&gt; when Util reports the item deleted. Otherwise, or on any
        /// exception, it returns &lt;item cmd="fail"/&gt;.
        /// </summary>
        public string LogDelete(string profiename, string content)
        {
            try
            {
                if (this.objUtil.DeleteLogItem(profiename, content))
                {
                    return "<item cmd=\"ok\"/>";
                }
                return "<item cmd=\"fail\"/>";
            }
            catch
            {
                return "<item cmd=\"fail\"/>";
            }
        }

        /// <summary>
        /// JSON variant of LogDelete that returns the plain words success or fail.
        /// </summary>
        public string LogJsonDelete(string profiename, Object content)
        {
            try
            {
                if (this.objUtil.DeleteJsonLogItem(profiename, content))
                {
                    return "success";
                }
                return "fail";
            }
            catch
            {
                return "fail";
            }
        }
    }
}
