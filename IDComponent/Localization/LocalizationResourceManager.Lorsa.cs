// LocalizationResourceManager member the WPF tray (009 LorsaRel) calls: a message of the string table by its key.
namespace IDComponent.Localization
{
    public partial class LocalizationResourceManager
    {
        /// <summary>
        /// The text of the key (looked up in upper case); an empty string when the table has none.
        /// </summary>
        public static string GetLocalizedMessage(string resourceKey)
        {
            if (string.IsNullOrEmpty(resourceKey))
            {
                return string.Empty;
            }
            return Instance.resourceManager.GetString(resourceKey.ToUpper()) ?? string.Empty;
        }
    }
}
