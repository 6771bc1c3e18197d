// Stands in for the vendor framework library: the companion app's configuration on top of the common one.
using System;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Efa.Views;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Util
{
    public class CompanionAppConfig : AppConfig
    {
        public static new CompanionAppConfig Instance => AppConfig.Instance as CompanionAppConfig;

        public OpenUriHelper OpenUriHelper { get; protected set; } = new OpenUriHelper();
        public RealtimeCustomizer RealtimeCustomizer { get; protected set; } = new RealtimeCustomizer();
        public TripViewCustomiser TripView_Customiser { get; protected set; }
    }

    public class OpenUriHelper
    {
        /// <summary>Hands the link to the platform, which opens it in the app that handles it.</summary>
        public void OpenUri(Uri uri, object context)
        {
            Device.OpenUri(uri);
        }
    }

    public class RealtimeCustomizer
    {
        /// <summary>The delay colour from one minute late on, else the on-time colour.</summary>
        public Color GetRealtimeColor(long delayMinutes)
        {
            var config = AppConfig.Instance.Trips_RealtimeDisplayConfig;
            return delayMinutes > 0 ? config.DelayColorDelayed : config.DelayColorOnTime;
        }
    }
}
