// The product's resource dictionary: key/value pairs read from ResourceDictionary.xml beside the programs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace IDComponent.AppResource
{
    public class ResourceDictionary
    {
        public const string DATA_FILE_NAME = "ResourceDictionary.xml";

        private static readonly ResourceDictionary m_Resources = new ResourceDictionary();
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();
        private bool m_Loaded = false;

        public static ResourceDictionary Resources
        {
            get { return m_Resources; }
        }

        /// <summary>
        /// Loads every plain entry of the data file, then lets the entries of the given category
        /// replace them.
        /// </summary>
        public void LoadResources(int category)
        {
            lock (m_Values)
            {
                m_Values.Clear();
                string filePath = Path.Combine(Path.GetDirectoryName(typeof(ResourceDictionary).Assembly.Location), DATA_FILE_NAME);
                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);
                List<XmlElement> categoryEntries = new List<XmlElement>();
                foreach (XmlElement entry in doc.DocumentElement.GetElementsByTagName("Resource"))
                {
                    if (!entry.HasAttribute("Category"))
                    {
                        m_Values[entry.GetAttribute("Key")] = entry.GetAttribute("Value");
                    }
                    else if (entry.GetAttribute("Category") == category.ToString())
                    {
                        categoryEntries.Add(entry);
                    }
                }
                foreach (XmlElement entry in categoryEntries)
                {
                    m_Values[entry.GetAttribute("Key")] = entry.GetAttribute("Value");
                }
                m_Loaded = true;
            }
        }

        /// <summary>
        /// Returns the value of the key, or an empty string when the key is unknown. Loads the
        /// plain entries first if nothing was loaded yet.
        /// </summary>
        public string GetResource(string key)
        {
            lock (m_Values)
            {
                if (!m_Loaded)
                {
                    LoadResources(0);
                }
                string value;
                return (key != null && m_Values.TryGetValue(key, out value)) ? value : string.Empty;
            }
        }
    }
}
