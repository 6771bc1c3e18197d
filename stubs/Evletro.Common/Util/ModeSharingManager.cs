// Stands in for the vendor framework library: the mode-sharing (bike and car sharing) settings and providers.
using System.Collections.Generic;
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Server;
using Com.Evletro.Common.Profile;

namespace Com.Evletro.Common.Util
{
    public class ModeSharingManager
    {
        private static ModeSharingManager _instance;

        /// <summary>The app's mode-sharing manager, found by the resolver.</summary>
        public static ModeSharingManager Instance => _instance ?? (_instance = InstanceResolver.Create<ModeSharingManager>());

        /// <summary>Whether bike sharing is on; the app's manager decides.</summary>
        public virtual bool BikesEnabled => false;

        /// <summary>The provider ids stored comma-separated in the EFA setting providerKey; "-1" when none is chosen.</summary>
        protected List<string> GetSelectedProviderIds(string providerKey)
        {
            return ProfileManager.Instance.GetEfaSetting(providerKey, "-1").Split(',').ToList();
        }

        public ModeSharingProvider GetProvider(string providerId)
        {
            return JourneyServer.Instance.GetProvider(providerId);
        }
    }
}
