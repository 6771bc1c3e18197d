/*
 * Decides whether shared bikes are offered, based on the profile's UseBikeSharing setting and the
 * selected bike-sharing providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;

namespace ElbeZa.Util
{
    public class TELVILIAModeSharingManager : ModeSharingManager
    {
        public override bool BikesEnabled
        {
            get
            {
                try
                {
                    List<string> selectedProviderIds = GetSelectedProviderIds("BikeSharingProvider");
                    // Requires the setting to be present and equal to "true", and also either a
                    // first provider id other than "-1" or the default-filter app setting.
                    return ProfileManager.Instance.HasEfaSetting(TELVILIAKeys.EfaSettingsKeys.UseBikeSharing)
                           && ProfileManager.Instance.GetEfaSetting(TELVILIAKeys.EfaSettingsKeys.UseBikeSharing).Equals("true")
                           && (selectedProviderIds.First() != "-1" || ProfileManager.Instance.GetBoolAppSettings("BikeSharingProvider_DefaultFilter"));
                }
                catch
                {
                    // Any exception, such as First() on an empty provider list, turns into false.
                    return false;
                }
            }
        }
    }
}
