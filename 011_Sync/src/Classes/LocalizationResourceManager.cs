/*
 * Looks up display strings in the application's resource table, building each key from a culture
 * prefix and the requested key, and falling back to the EN_US entry. A single lazily created
 * instance holds the current culture string, which callers set before lookups.
 */
using System;
using System.Resources;


namespace Sync.Classes
{
    class LocalizationResourceManager
    {

        public ResourceManager ResourceManager { get; private set; }

        private static LocalizationResourceManager instance;

        /// <summary>
        /// Creates the instance on the first read and returns that same object afterwards, so a
        /// culture set through it applies to every caller.
        /// </summary>
        public static LocalizationResourceManager Instance
        {
            get
            {
                if (instance == null)
                {
                    
                    
                    instance = new LocalizationResourceManager();
                }
                return instance;
            }
        }
        /// <summary>
        /// A culture name with a hyphen, such as "de-DE"; null or empty sends every lookup straight
        /// to the EN_US entries.
        /// </summary>
        private string _currentCulture;

        public string CurrentCulture
        {
            get
            {
                return this._currentCulture; 
            }
            set
            {
                this._currentCulture = value;
            }
        }


        /// <summary>
        /// Builds the culture key, then upper-cases it: culture "de-DE" with key "size_gb" gives
        /// "DE_DE_SIZE_GB". If that entry is missing, empty or throws, it retries with "EN_US_"
        /// plus the key. It returns whatever the last lookup gave, which may be null or empty.
        /// </summary>
        public string GetLocalizedString(string resourcekey)
        {
            string value = string.Empty;
            try
            {
                string resValueKey = string.Empty;
                try
                {
                    if (!string.IsNullOrEmpty(_currentCulture))
                    {
                        resValueKey = string.Format("{0}_{1}", _currentCulture.Replace('-', '_'), resourcekey);
                        value = Sync.Properties.Resources.ResourceManager.GetString(resValueKey.ToUpper());
                    }
                }
                catch { }

                //If the resourceKey value is empty
                //Then use the En_US resourceValue value
                if (string.IsNullOrEmpty(value))
                {
                    resValueKey = string.Format("{0}_{1}", "EN_US", resourcekey);
                    value = Sync.Properties.Resources.ResourceManager.GetString(resValueKey.ToUpper());
                }
            }
            catch
            {
                //ignored
            }
            return value;
        }
    }

}
