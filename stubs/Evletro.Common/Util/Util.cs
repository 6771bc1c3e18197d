// Stands in for the vendor framework library: small utilities (logging, global values, HTML text, keys).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace Com.Evletro.Common.Util
{
    public static class EvletroLogger
    {
        /// <summary>Where log lines go; standard error unless set.</summary>
        public static TextWriter Output { get; set; } = Console.Error;

        public static void e(string message) => Output.WriteLine("E/ZenreVia: " + message);

        public static void d(string message) => Output.WriteLine("D/ZenreVia: " + message);
    }

    /// <summary>The logger under its older name; hands on to EvletroLogger.</summary>
    public static class MentzLogger
    {
        public static void d(string message) => EvletroLogger.d(message);
    }

    /// <summary>Values shared between pages, such as the chosen origin, destination and date.</summary>
    public class GlobalDataManager
    {
        public static GlobalDataManager Instance { get; } = new GlobalDataManager();

        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>Whether a value is kept under the key; a key set to null holds none.</summary>
        public bool HasGlobalValue(string key) => GetGlobalValue(key) != null;

        public object GetGlobalValue(string key) => _values.TryGetValue(key, out object value) ? value : null;

        public void SetGlobalValue(string key, object value) => _values[key] = value;
    }

    public static class Html
    {
        /// <summary>Plain text of an HTML fragment (empty for none): line breaks for br and p, tags dropped, entities decoded.</summary>
        public static string FromHTML(string html)
        {
            if (html == null)
                return "";
            string text = Regex.Replace(html, @"<\s*(br|/p)\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return WebUtility.HtmlDecode(text).Trim();
        }
    }

    /// <summary>Opens another app or a store page; the platform supplies it through the DependencyService.</summary>
    public interface IOpenExternalApp
    {
        bool Launch(string uriOrLink);
    }

    /// <summary>The settings keys shared by all apps; apps add their own in a subclass.</summary>
    public class Keys
    {
    }

    public static class CommonEnum
    {
    }
}
