using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ReaderUtils;

namespace MineRia
{
    /// <summary>
    /// Reads the preferences that a URL publishes as plain XML, one element per preference under
    /// the root: &lt;preferences&gt;&lt;DBLocation&gt;…&lt;/DBLocation&gt;&lt;/preferences&gt;.
    /// </summary>
    public class FlowConnect
    {
        private readonly string url;

        public FlowConnect(string url)
        {
            this.url = url;
        }

        /// <summary>When the URL can't be read or isn't such a document, the error is logged and the preferences are empty.</summary>
        public Preferences GetPreferences()
        {
            Preferences preferences = new Preferences();
            try
            {
                XElement root = XDocument.Load(this.url).Root;
                if ("preferences" != root.Name.LocalName)
                {
                    throw new FormatException(string.Format("{0} is not a preferences document", this.url));
                }
                foreach (XElement preference in root.Elements())
                {
                    preferences.values[preference.Name.LocalName] = preference.Value.Trim();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.WEB, string.Format("Preferences from {0}: {1}", this.url, ex.Message));
            }
            return preferences;
        }
    }

    public class Preferences
    {
        internal readonly Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>The preference's value, or "" when it isn't there.</summary>
        public string GetValue(string name)
        {
            string value;
            return this.values.TryGetValue(name, out value) ? value : string.Empty;
        }
    }
}
