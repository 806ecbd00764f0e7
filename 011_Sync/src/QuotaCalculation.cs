/*
 * Fetches a user's storage quota by running the external EVS tool and parsing its XML reply into
 * QuotaData, a pair of strings. GetUsedQuota reads the server address, user id and encoded
 * password from the user's sync config. When the address is absent, it first asks the server API
 * for it over an HTTP POST. QuotaCall builds the command line, EVSAPI.ExecuteEvsExe runs it, and
 * OutPutXMLGetQuota fills the struct from the first tree element's attributes. Parse failures
 * return the struct with both fields null instead of throwing. CalculateProperSize is a separate
 * static formatter that turns byte counts into readable sizes.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Web;

using Sync.Classes;

namespace Sync
{
    public class QuotaCalculation
    {
        /// <summary>
        /// Both fields are filled together, and only from a reply that carries both attributes;
        /// otherwise both stay null.
        /// </summary>
        public struct QuotaData
        {
            public string TotalQuota;
            public string UsedQuota;
        }

        public QuotaData GetUsedQuota(string BriveDorUserId)
        {
            // This empty value is passed down the chain and returned as is on every early exit.
            QuotaData _NullData;
            _NullData = new QuotaData();

            string SyncConfigFullFilePath = PathEngine.GetSyncConfigFullFilePath(BriveDorUserId);
            string ServerAddress = UserSettingsReaderWriter.GetConfigurationValue(SyncConfigFullFilePath, ConfigurationKey.SyncServerDNS);
            string UserId = UserSettingsReaderWriter.GetConfigurationValue(SyncConfigFullFilePath, ConfigurationKey.SUserId);
            string Password = UserSettingsReaderWriter.GetConfigurationValue(SyncConfigFullFilePath, ConfigurationKey.EncodedPassword);

            // The string form of the sentinel that config reads are compared against; a value
            // equal to it counts as absent.
            string NoFileorKeyString = ((ConfigurationValue)ConfigurationValue.NoFileorKey).ToString();

            if (string.IsNullOrEmpty(UserId) || string.IsNullOrEmpty(Password))
                return _NullData;

            if (UserId == NoFileorKeyString || Password == NoFileorKeyString)
                return _NullData;

            // The address fetched here is used for this call only and is not written back to the
            // config.
            if (string.IsNullOrEmpty(ServerAddress) || ServerAddress == NoFileorKeyString)
            {
                ServerAddress = GetServerAddressofUser(UserId, Password, SyncConfigFullFilePath);
                if (string.IsNullOrEmpty(ServerAddress))
                    return _NullData;
            }

            return QuotaCall(ServerAddress, UserId, Password, SyncConfigFullFilePath, _NullData);
        }

        /// <summary>
        /// DataToReturn arrives empty and is filled only when the tool's reply parses as expected.
        /// </summary>
        private QuotaData QuotaCall(string ServerAddress, string UserId, string Password, string ConfigPath, QuotaData DataToReturn)
        {
            // The password argument and the user@server::elmera/ target are quoted, since they
            // may hold spaces or quotes.
            string queryString = " --xml-output --encode " + QuoteArgument("--password-file=" + Password) + " --port=" + EVSAPI.MakeProxyString(ConfigPath) + " --get-quota " + QuoteArgument(UserId + "@" + ServerAddress + "::elmera/");

            // The whole raw output is logged before parsing so that a failed parse can be matched
            // to what the tool printed.
            string outputLine = EVSAPI.ExecuteEvsExe(queryString);
          
          
            TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Quota call output: " + outputLine);

            return OutPutXMLGetQuota(outputLine, DataToReturn);
        }

        /// <summary>
        /// Wraps a value in quotes so it reads back as one argument under the Windows C runtime
        /// rules. Backslash runs are counted and then doubled plus one before a quote. Before any
        /// other character they are kept as they are. At the end they are doubled so they cannot
        /// escape the closing quote. Example: a\"b\ becomes "a\\\"b\\". An empty value gives two
        /// quote marks.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                    sb.Append('\\', backslashes * 2 + 1);
                else
                    sb.Append('\\', backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

       
        

       

        /// <summary>
        /// parse the xml output processed from evs based on ip and user 
        /// </summary>
        /// <param name="output"></param>
        /// <param name="DataToReturn"></param>
        private QuotaData OutPutXMLGetQuota(string output, QuotaData DataToReturn)
        {
            if (output == null)
                return DataToReturn;

            // Removes the tool's "connection established" status text so that only the XML reaches
            // LoadXml.
            output = output.Replace("connection established", "").Trim();

            XmlDocument MainNode = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities.
            MainNode.XmlResolver = null;

            // Text without any '<' cannot be XML, so the empty result is returned without a trace
            // entry.
            if (output.Contains("<") == false)
            {
                return DataToReturn;
            }

            try
            {
                MainNode.LoadXml(output);

                
                if (MainNode.SelectNodes("//tree").Count <= 0)
                {
                    TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutPutXML GetQuota DON'T contain 'tree' node: " + output);
                    return DataToReturn;
                }


                // Only the first tree element is examined; any later ones are ignored.
                if (MainNode.SelectNodes("//tree")[0].Attributes["totalquota"] == null)
                {
                    TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutPutXML GetQuota DON'T contain 'totalquota' tags: " + output);
                    return DataToReturn;
                }

                if (MainNode.SelectNodes("//tree")[0].Attributes["usedquota"] == null)
                {
                    TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutPutXML GetQuota DON'T contain 'usedquota' tags: " + output);
                    return DataToReturn;
                }

                // The values are copied as trimmed strings without any numeric check, so their
                // units are whatever the tool reports.
                DataToReturn.UsedQuota = MainNode.SelectNodes("//tree")[0].Attributes["usedquota"].Value.Trim();
                DataToReturn.TotalQuota = MainNode.SelectNodes("//tree")[0].Attributes["totalquota"].Value.Trim();

                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Used Quota: " + DataToReturn.UsedQuota);
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Total Quota: " + DataToReturn.TotalQuota);

                return DataToReturn;
            }
            catch (Exception ex)
            {
                // A malformed document or other error is traced and turned into the empty result
                // rather than rethrown.
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception in OutPutXML_GetQuota: " + MainNode.InnerXml + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
                return DataToReturn;
            }
        }

        

        /// <summary>
        /// This Method clales the Script and calls with Userid and Password
        /// We will get the server address
        /// </summary>
        private string GetServerAddressofUser(string UserId, string Password, string ConfigPath)
        {
            ScriptHandler sh = new ScriptHandler();
            // The user id and password are URL-encoded so that '&' or '=' in them cannot break the
            // form fields. The config path is handed to the script handler as well.
            string Reply = sh.CallScriptPost((string)Sync.Properties.Resources.ServerAPILink, "uid=" + System.Web.HttpUtility.UrlEncode(UserId) + "&pwd=" + System.Web.HttpUtility.UrlEncode(Password), ConfigPath);
            string DataFromParser = ParserServerXML(Reply);
            return DataFromParser;
        }

     
        /// <summary>
        /// This method parser the output of the server API which calls the scripts which gets the data from the DB and 
        /// give us the XML output
        /// </summary>
        private string ParserServerXML(string OutputLine)
        {

            // Returns the first tree's cmdUtilityServer only when its message is exactly SUCCESS
            // and all four server attributes are present. A message of ERROR, a blank message, a
            // missing attribute, non-XML text or a parse error each return null after a trace
            // entry.
            XmlDocument MainNode = new XmlDocument();
            MainNode.XmlResolver = null;
            if (OutputLine.Contains("<") == true)
            {
                try
                {
                    MainNode.LoadXml(OutputLine);

                    if (MainNode.SelectNodes("//tree").Count <= 0)
                    {
                        TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutputXml_PostGetServerAddress DON'T contain 'tree' node: " + OutputLine);
                        return null;
                    }

                    if (MainNode.SelectNodes("//tree")[0].Attributes["message"] == null)
                    {
                        TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutputXml_PostGetServerAddress DON'T contain 'message' tags: " + OutputLine);
                        return null;
                    }



                    // The comparison is exact and case-sensitive, so "Success" or " SUCCESS" does
                    // not take this branch.
                    if (MainNode.SelectNodes("//tree")[0].Attributes["message"].Value == "SUCCESS")
                    {
                        if (MainNode.SelectNodes("//tree")[0].Attributes["cmdUtilityServer"] == null)
                        {
                            TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutputXml_PostGetServerAddress DON'T contain 'cmdUtilityServer' tags: " + OutputLine);
                            return null;
                        }

                        // The IP and web API attributes must be present even though only
                        // cmdUtilityServer is returned.
                        if (MainNode.SelectNodes("//tree")[0].Attributes["cmdUtilityServerIP"] == null)
                        {
                            TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutputXml_PostGetServerAddress DON'T contain 'cmdUtilityServerIP' tags: " + OutputLine);
                            return null;
                        }

                        if (MainNode.SelectNodes("//tree")[0].Attributes["webApiServer"] == null)
                        {
                            TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutputXml_PostGetServerAddress DON'T contain 'webApiServer' tags: " + OutputLine);
                            return null;
                        }

                        if (MainNode.SelectNodes("//tree")[0].Attributes["webApiServerIP"] == null)
                        {
                            TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutputXml_PostGetServerAddress DON'T contain 'webApiServerIP' tags: " + OutputLine);
                            return null;
                        }

                        TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Returning success server dns");

                        return MainNode.SelectNodes("//tree")[0].Attributes["cmdUtilityServer"].Value.ToString();
                    }


                    else if (MainNode.SelectNodes("//tree")[0].Attributes["message"].Value == "ERROR")
                    {
                        TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutputXml_GetServerAddress is givng ERROR in return tree");
                        if (MainNode.SelectNodes("//tree")[0].Attributes["desc"] == null)
                        {
                            TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutputXml_PostGetServerAddress ERROR in 'message' tags but dont contain 'desc' tags: " + OutputLine);
                            return null;
                        }
                        else
                        {
                            string strErrorDescValue = MainNode.SelectNodes("//tree")[0].Attributes["desc"].Value.ToString();
                            TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutputXml_PostGetServerAddress ERROR in 'message' tags.Error desc: " + strErrorDescValue);
                            return null;
                        }
                    }
                    else if (MainNode.SelectNodes("//tree")[0].Attributes["message"].Value.Trim() == "")
                    {
                        TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutputXml_PostGetServerAddress DON'T contain blank value in 'message' node: " + OutputLine);
                        return null;
                    }

                }
                catch (Exception ex)
                {
                    TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception in OutputXml_GetServerAddress selectedNodes.XmlDocument: " + MainNode.InnerXml + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
                    return null;
                }
            }
            else
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "OutputXml_GetServerAddress dont contain any tags: " + OutputLine);
                return null;
            }
            // Reached when the message is some other text than SUCCESS, ERROR or blank; no trace
            // entry is written in that case.
            return null;

        }

       

        /// <summary>
        /// Picks the largest 1024-based unit whose threshold the value strictly exceeds, then
        /// formats with "N" and the given decimals in the current culture. For example, 1572864
        /// with 1 decimal exceeds 1048576, so 1572864/1048576 = 1.5 gives "1.5" plus the localized
        /// MB label. Exactly 1024 stays in bytes. Only the GB and MB labels are localized.
        /// </summary>
        public static string CalculateProperSize(double bytes, int iDecimalVal)
        {
            if (bytes > 1073741824)
            {
                //GB
                return (bytes / 1073741824).ToString("N" + iDecimalVal) + " " + LocalizationResourceManager.Instance.GetLocalizedString("SIZE_GB");
            }
            else if (bytes > 1048576)
            {
                //MB
                return (bytes / 1048576).ToString("N" + iDecimalVal) + " " + LocalizationResourceManager.Instance.GetLocalizedString("SIZE_MB");
            }
            else if (bytes > 1024)
            {
                //KB
                return (bytes / 1024).ToString("N" + iDecimalVal) + " KB";
            }
            else if (bytes > 0)
            {
                //Bytes
                return bytes.ToString("N" + iDecimalVal) + " B";
            }
            else
            {
                // Zero or negative input always gives this fixed text, whatever iDecimalVal is.
                return "0.0 B";
            }
        }
  

    }
}
