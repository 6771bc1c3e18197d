// Stands in for the vendor framework library: the app's translated strings.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace Com.Evletro.Common.I18n
{
    public static class I18n
    {
        public static CultureInfo CULTURE = new CultureInfo("de-DE");

        private static Dictionary<string, string> _strings = new Dictionary<string, string>();

        /// <summary>Loads the strings file "strings.&lt;culture&gt;.json" embedded in the app's assembly.</summary>
        public static void Load(Assembly assembly)
        {
            string name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("strings." + CULTURE.Name + ".json"));
            if (name == null)
                return;
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                _strings = JsonSerializer.Deserialize<Dictionary<string, string>>(stream);
            }
        }

        /// <summary>The text for the key; arg, when given, replaces the placeholder "{0}". A missing key gives the key itself.</summary>
        public static string Get(string key, object arg = null)
        {
            string text = key != null && _strings.TryGetValue(key, out string value) ? value : key;
            return arg == null ? text : string.Format(CULTURE, text, arg);
        }
    }
}
