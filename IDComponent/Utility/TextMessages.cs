// Fixed message and tool tip texts, looked up by number or "Form.control" name in the English string table.
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    public static class TextMessages
    {
        /// <summary>
        /// Message number n: the TEXTMSG_n entry of the string table.
        /// </summary>
        public static string ShowMessage(int nMessage)
        {
            return ToolTips.GetLocalizationString("TEXTMSG_" + nMessage);
        }

        /// <summary>
        /// Tool tip of a control named "Form.control": the TT_FORM_CONTROL entry of the string table.
        /// </summary>
        public static string ToolTipMessage(string sControl)
        {
            return ToolTips.GetLocalizationString("TT_" + (sControl ?? string.Empty).Replace('.', '_'));
        }
    }
}
