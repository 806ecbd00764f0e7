namespace BackupTray
{
    using System;

    /// <summary>
    /// Reads status lines by plain substring search rather than an XML reader, so attribute order
    /// does not matter but names are matched as raw text.
    /// </summary>
    public class Parser
    {
        /// <summary>
        /// To parse xml data into different attributes
        /// e.g : appformat="&lt;item completed="false" displayname="" /&gt;"
        /// </summary>
        /// <param name="strData">
        /// String to be parsed in to parameters
        /// </param>
        /// <param name="fAttributes">
        /// Refrence to AttributeDetails object
        /// </param>
        /// <returns>
        /// True if sucess else false
        /// </returns>
        public bool XMLParser(string strData, ref AttributeDetails fAttributes)
        {
            // Any exception, such as a null strData or null fAttributes, is turned into a false
            // result.
            try
            {
                if (strData != "")
                {
                    // Only a single self-closing element is accepted; a line ending in "</item>"
                    // or with trailing spaces returns false.
                    if (strData.StartsWith("<") && strData.EndsWith("/>"))
                    {
                        // A non-empty desc marks a description line, which carries only the user
                        // name; the file and progress fields are then left as they were.
                        fAttributes.fDesc = GetAttributeValue("desc=\"", strData);
                        if (fAttributes.fDesc == "")
                        {
                            fAttributes.fName = GetAttributeValue("fname=\"", strData);
                            fAttributes.fSize = GetAttributeValue(" size=\"", strData);
                            fAttributes.fVersion = GetAttributeValue("file_ver=\"", strData);
                            fAttributes.fCumSize = GetAttributeValue("cumsize=\"", strData);
                            fAttributes.fTotelapse = GetAttributeValue("telapse=\"", strData);
                            fAttributes.fTotleft = GetAttributeValue("tleft=\"", strData);
                            fAttributes.fTotpercentage = GetAttributeValue("totpers=\"", strData);
                            fAttributes.fTottrfrate = GetAttributeValue("totrfsize=\"", strData);
                            fAttributes.fTrfrate = GetAttributeValue("trfrate=\"", strData);
                            fAttributes.fBkupstart = GetAttributeValue("bckstart=\"", strData);
                            // The leading space keeps "type=\"" from matching inside
                            // "restype=\"" or "ftype=\"".
                            fAttributes.fType = GetAttributeValue(" type=\"", strData);
                            fAttributes.fUserName = GetAttributeValue("username=\"", strData);
                        } else
                        {
                            fAttributes.fUserName = GetAttributeValue("username=\"", strData);
                        }

                        // True means the line had the expected shape, not that any attribute was
                        // found.
                        return true;
                    }

                    return false;
                } return false;
            } catch
            {
                return false;
            }
        }

        /// <summary>
        /// To seperate the attribute name and it's value
        /// </summary>
        /// <param name="strAttribName">
        /// attribute whose value is required
        /// </param>
        /// <param name="sTemp_str">
        /// complete string
        /// </param>
        /// <returns>
        /// attribute value as string
        /// </returns>
        public string GetAttributeValue(string strAttribName, string sTemp_str)
        {
            // Returns an empty string when the attribute is absent, has an empty value, or the
            // input is null.
            int indexattd = 0;
            int lastattd = 0;
            string strAttrib_str = "";

            try
            {
                indexattd = sTemp_str.IndexOf(strAttribName);
                if (indexattd >= 0)
                {
                    indexattd += strAttribName.Length;
                    // The value runs to the next double quote, so a value cannot contain a raw
                    // quote; for size="120" the result is 120.
                    lastattd = sTemp_str.IndexOf("\"", indexattd);
                    // An empty value such as fname="" gives lastattd equal to indexattd and falls
                    // through to an empty result.
                    if (lastattd > 0 && (lastattd - indexattd) > 0)
                    {
                        // Only fname values have XML entities decoded; every other attribute is
                        // returned exactly as written.
                        if (strAttribName == "fname=\"")
                        {
                            strAttrib_str = sTemp_str.Substring(indexattd, lastattd - indexattd);
                            strAttrib_str = strAttrib_str.Replace("\"/>", "");
                            strAttrib_str = strAttrib_str.Replace("&apos;", "'");
                            strAttrib_str = strAttrib_str.Replace("&quot;", "\"");
                            // "&amp;" is decoded after the other entities, so "&amp;lt;" becomes
                            // "&lt;" and is then turned into "<" by the next step.
                            strAttrib_str = strAttrib_str.Replace("&amp;", "&");
                            strAttrib_str = strAttrib_str.Replace("&gt;", ">");
                            strAttrib_str = strAttrib_str.Replace("&lt;", "<");

                            return strAttrib_str;
                        }

                        return sTemp_str.Substring(indexattd, (lastattd - indexattd));
                    } return "";
                } return ""; 
            } catch
            {
                return "";
            }
        }
    }
}
