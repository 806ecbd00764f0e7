// The product's string table access: one English table (Localization/Strings.resx, embedded in IDComponent).
using System.Globalization;
using System.Resources;
using System.Threading;

namespace IDComponent.Localization
{
    public partial class LocalizationResourceManager
    {
        private static readonly LocalizationResourceManager m_Instance = new LocalizationResourceManager();

        public ResourceManager resourceManager = new ResourceManager("IDComponent.Localization.Strings", typeof(LocalizationResourceManager).Assembly);

        public string UserChosenLanguage = "en";

        public string UserChosenPrevLanguage = string.Empty;

        public static LocalizationResourceManager Instance
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// Makes the chosen language the UI culture of the calling thread; the table answers in
        /// English for every language it does not hold.
        /// </summary>
        public void ConfigureLocalizationLanguage()
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(string.IsNullOrEmpty(UserChosenLanguage) ? "en" : UserChosenLanguage);
            }
            catch (CultureNotFoundException)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            }
        }
    }
}
