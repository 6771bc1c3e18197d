// Stands in for the phone's launcher of other apps (the platform's IOpenExternalApp service).
using System;
using System.Collections.Generic;
using Com.Evletro.Common.Util;

namespace ZenreVia.Host
{
    public class HostExternalApps : IOpenExternalApp
    {
        // Link schemes of the apps installed on this phone; none by default.
        public static HashSet<string> InstalledSchemes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        // Every link the app tried to launch, in order.
        public static List<string> LaunchedLinks = new List<string>();

        public bool Launch(string uriOrLink)
        {
            LaunchedLinks.Add(uriOrLink);
            HostPlatformServices.Output.WriteLine("open-app: " + uriOrLink);
            int colon = uriOrLink == null ? -1 : uriOrLink.IndexOf(':');
            return colon > 0 && InstalledSchemes.Contains(uriOrLink.Substring(0, colon));
        }
    }
}
