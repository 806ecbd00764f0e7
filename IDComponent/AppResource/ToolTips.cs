// Tool tip and help texts, looked up in the product's English string table.
using IDComponent.Localization;

namespace IDComponent.AppResource
{
    public static class ToolTips
    {
        /// <summary>
        /// Returns the text of the key (upper case), or an empty string when the table has none.
        /// </summary>
        public static string GetLocalizationString(string key)
        {
            string value = null;
            try
            {
                value = LocalizationResourceManager.Instance.resourceManager.GetString(key.ToUpper());
            }
            catch { }
            return value ?? string.Empty;
        }
    }
}
