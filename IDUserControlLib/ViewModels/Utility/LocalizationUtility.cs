// Localized text lookups for the view models; the same lookups as 012's UserControls.Utility.LocalizationUtility.
namespace IDUserControlLib.ViewModels.Utility
{
    public static class LocalizationUtility
    {
        public static string GetLocalizedMessage(string resourceKey)
        {
            return UserControls.Utility.LocalizationUtility.GetLocalizedMessage(resourceKey);
        }

        public static string GetLocalizationString(string resourceKey)
        {
            return UserControls.Utility.LocalizationUtility.GetLocalizationString(resourceKey);
        }
    }
}
