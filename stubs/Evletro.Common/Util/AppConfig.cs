// Stands in for the vendor framework library: the app's configuration, set once at start.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Views;
using Com.Evletro.Common.Util.Config;
using Xamarin.Forms;

namespace Com.Evletro.Common.Util.Config
{
    public enum TimeDisplayType
    {
        PLANNED,
        REALTIME
    }

    public class RealtimeDisplayConfig
    {
        public TimeDisplayType TimeDisplayType { get; set; }
        public Color DelayColorDelayed { get; set; }
        public Color DelayColorOnTime { get; set; }
    }
}

namespace Com.Evletro.Common.Util
{
    /// <summary>The app's config sets every value the code reads.</summary>
    public class AppConfig
    {
        public static AppConfig Instance { get; private set; }

        public static void Init(AppConfig config)
        {
            Instance = config;
        }

        public RealtimeDisplayConfig Departures_RealtimeDisplayConfig { get; protected set; }
        public RealtimeDisplayConfig Trips_RealtimeDisplayConfig { get; protected set; }
        public TicketingCustomizer Ticketing_Customizer { get; protected set; }
        public bool TripOverview_SortITLast { get; protected set; }
        public bool Departures_SuppressDepArrChoice { get; protected set; }
        public bool DepartureCalculation_StartAutomatically { get; protected set; }
        public int PersonalArea_MaxNumberOfLinesWithDisruptions { get; protected set; }
        public string Ticket_UnitName { get; protected set; }
        public string Ticket_SingleTicketIdentifier { get; protected set; }
        public bool TripView_ShowTicketView { get; protected set; }
        public bool TripView_ShowShoppingCartIcon { get; protected set; }
        public bool TripView_ShowTicketButton { get; protected set; }
        public int TripView_MaxMotDescriptionLength { get; protected set; }
        public List<int> TripEvents_ForceShortLineNameForMOTs { get; protected set; }
        public List<string> Booking_AddBookingText_MatchList { get; protected set; }
        public Dictionary<string, string> ModeSharing_Additional_Provider_AGB { get; protected set; }
    }
}
