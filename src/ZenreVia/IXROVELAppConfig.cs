/*
 * Sets up the app's configuration by assigning, in its constructor, settings inherited from
 * CompanionAppConfig: realtime time display for departures and for trips, the RALSATO ticketing
 * and trip-view customizers, and fixed flags, limits, ticket strings and match lists.
 */
using System.Collections.Generic;
using BravoVo.Views;
using Com.Evletro.Common.Util.Config;
using Com.Evletro.Companion.Util;
using Xamarin.Forms;

namespace ZenreVia
{
    /// <summary>
    /// The app's configuration: the regional customizers and every value the app's views read.
    /// </summary>
    public class IXROVELAppConfig : CompanionAppConfig
    {
        public IXROVELAppConfig()
        {
            Departures_RealtimeDisplayConfig = new RealtimeDisplayConfig { TimeDisplayType = TimeDisplayType.REALTIME, DelayColorDelayed = Color.FromHex("#D50000"), DelayColorOnTime = Color.FromHex("#5C9313") };
            // A second instance with the same values as the departures one, so changing either
            // configuration later leaves the other as it is.
            Trips_RealtimeDisplayConfig = new RealtimeDisplayConfig { TimeDisplayType = TimeDisplayType.REALTIME, DelayColorDelayed = Color.FromHex("#D50000"), DelayColorOnTime = Color.FromHex("#5C9313") };
            Ticketing_Customizer = new RALSATOTicketingCustomizer();
            TripView_Customiser = new RALSATOTripViewCustomizer();

            // Plain switches and limits; only the values are set here.
            TripOverview_SortITLast = true;
            Departures_SuppressDepArrChoice = false;
            DepartureCalculation_StartAutomatically = false;
            PersonalArea_MaxNumberOfLinesWithDisruptions = 3;

            Ticket_UnitName = "Preisstufe";
            Ticket_SingleTicketIdentifier = "Einzel-Ticket";
            TripView_ShowTicketView = true;
            TripView_ShowShoppingCartIcon = true;
            TripView_ShowTicketButton = true;
            TripView_MaxMotDescriptionLength = 6;

            // Trams and buses show their line number instead of the line name in the trip detail.
            TripEvents_ForceShortLineNameForMOTs = new List<int> { 4, 5 };
            Booking_AddBookingText_MatchList = new List<string> { "anmelden" };
            ModeSharing_Additional_Provider_AGB = new Dictionary<string, string> { { "stadtmobil", "https://stadtmobil.example/agb" } };
        }
    }
}
