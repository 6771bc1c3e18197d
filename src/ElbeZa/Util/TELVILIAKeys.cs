/*
 * Keys for profile EFA settings; UseBikeSharing decides whether shared bikes are enabled.
 */
using Com.Evletro.Common.Util;

namespace ElbeZa.Util
{
    public class TELVILIAKeys : Keys
    {
        public static class EfaSettingsKeys
        {
            public const string BikeTakeAlong = "std3_bikeSettings";
            public const string UseBikeSharing = "useBikeSharing";
        }
    }
}
