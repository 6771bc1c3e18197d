/*
 * Tests the trip detail page: the ticket row and the boarding and alighting blocks, the
 * call-on-demand booking box, the car-sharing button's chain from app link to store to snackbar,
 * and how special legs turn into rental, walk, connection and stay-in-vehicle blocks. OpenDetail
 * starts the app, chooses the trip, searches and taps the result by departure time, and asserts
 * that the detail page opened. Checks read the screen text and, through HostSession.Find, the
 * label's colour and font.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xunit;
using ZenreVia.Host;

namespace ZenreVia.Tests
{
    public class TripDetailTests
    {
        private const string Journeys = @"{
  ""providers"": [ { ""id"": ""sm"", ""storeUrlAndroid"": ""https://store.example/sm"" } ],
  ""stops"": [
    { ""id"": ""a"", ""name"": ""Hbf"", ""place"": ""Z"" }, { ""id"": ""b"", ""name"": ""Markt"", ""place"": ""Z"" },
    { ""id"": ""c"", ""name"": ""Rathaus"", ""place"": ""Z"" }, { ""id"": ""d"", ""name"": ""Uni"", ""place"": ""Z"" },
    { ""id"": ""s"", ""name"": ""Station"", ""place"": ""Z"", ""type"": ""stadtmobil"", ""station"": { ""provider"": ""sm"", ""freeVehicles"": { ""car"": 2 }, ""vehicles"": [ { ""name"": ""Kombi"" } ] } },
    { ""id"": ""n"", ""name"": ""Radplatz"", ""place"": ""Z"", ""station"": { ""address"": ""Weg 1"", ""vehicles"": [ { ""name"": ""Rad 7"" } ] } },
    { ""id"": ""e"", ""name"": ""Ecke"", ""place"": ""Z"", ""type"": ""stadtmobil"" } ],
  ""lines"": [ { ""id"": ""t5"", ""number"": ""5"", ""name"": ""Tram 5"", ""mode"": 4 }, { ""id"": ""ast"", ""number"": ""AST"", ""name"": ""Taxi"", ""mode"": 10 } ],
  ""specialLines"": [ { ""id"": ""walk"", ""number"": """", ""name"": ""Fußweg"", ""mode"": 100 }, { ""id"": ""i97"", ""number"": """", ""name"": """", ""mode"": 97 },
    { ""id"": ""i98"", ""number"": """", ""name"": """", ""mode"": 98 }, { ""id"": ""sm"", ""number"": ""stadtmobil"", ""name"": ""Carsharing"", ""mode"": 106 },
    { ""id"": ""nb"", ""number"": ""VRNnextbike"", ""name"": ""Leihrad"", ""mode"": 107 } ],
  ""tariffs"": { ""t"": { ""units"": ""2"", ""unitName"": ""Preisstufe"", ""tickets"": [ { ""uid"": ""1"", ""name"": ""Einzel-Ticket"", ""fare"": 2.9 } ] } },
  ""trips"": [
    { ""tariff"": ""t"", ""legs"": [ { ""line"": ""t5"", ""towards"": ""Uni"", ""from"": ""a"", ""dep"": ""23:50"", ""platform"": ""Steig A"", ""to"": ""d"", ""arr"": ""00:06"", ""arrPlatform"": ""Steig 2"", ""delay"": 3,
      ""passed"": [ { ""stop"": ""b"", ""time"": ""23:54"" }, { ""stop"": ""c"", ""time"": ""23:57"", ""cancelled"": true } ] } ] },
    { ""legs"": [ { ""line"": ""ast"", ""from"": ""b"", ""dep"": ""09:00"", ""to"": ""d"", ""arr"": ""09:20"",
      ""booking"": { ""label"": ""Bitte anmelden"", ""phone"": ""0621 / 12-34 5"", ""link"": ""https://ast.example/buchen"" } } ] },
    { ""legs"": [ { ""line"": ""walk"", ""from"": ""c"", ""dep"": ""09:00"", ""to"": ""s"", ""arr"": ""09:03"" },
      { ""line"": ""sm"", ""from"": ""s"", ""dep"": ""09:05"", ""to"": ""d"", ""arr"": ""09:20"", ""vehicle"": ""s"", ""booking"": { ""label"": ""Buchen"", ""link"": ""sm://book"" } } ] },
    { ""legs"": [ { ""line"": ""sm"", ""from"": ""e"", ""dep"": ""10:00"", ""to"": ""d"", ""arr"": ""10:20"", ""vehicle"": ""e"", ""booking"": { ""label"": ""Buchen"", ""link"": ""sm://book"" } } ] },
    { ""legs"": [ { ""line"": ""nb"", ""from"": ""n"", ""dep"": ""08:00"", ""to"": ""b"", ""arr"": ""08:10"", ""vehicle"": ""n"" },
      { ""line"": ""walk"", ""from"": ""b"", ""dep"": ""08:10"", ""to"": ""b"", ""arr"": ""08:14"", ""distance"": 200, ""turns"": [ ""TURN_LEFT"" ] },
      { ""line"": ""t5"", ""towards"": ""Rathaus"", ""from"": ""b"", ""dep"": ""08:15"", ""to"": ""c"", ""arr"": ""08:20"", ""arrPlatform"": ""Gleis 1"" },
      { ""line"": ""i98"", ""from"": ""c"", ""dep"": ""08:20"", ""to"": ""c"", ""arr"": ""08:26"" },
      { ""line"": ""t5"", ""towards"": ""Uni"", ""from"": ""c"", ""dep"": ""08:26"", ""to"": ""d"", ""arr"": ""08:30"" },
      { ""line"": ""i97"", ""from"": ""d"", ""dep"": ""08:30"", ""to"": ""d"", ""arr"": ""08:30"" },
      { ""line"": ""t5"", ""towards"": ""Hbf"", ""from"": ""d"", ""dep"": ""08:31"", ""to"": ""a"", ""arr"": ""08:40"" } ] } ]
}";

        /// <summary>Starts the app, searches the trips between the stops from the hour on and taps the result departing at the time.</summary>
        private static HostSession OpenDetail(string from, string to, int hour, string departure)
        {
            HostSession session = TestApp.Start(Journeys);
            TestApp.ChooseTrip(from, to, hour);
            session.Run("tap Verbindung suchen");
            // Stops right here if the tapped result did not lead to the detail page.
            Assert.StartsWith("== Verbindungsdetails ==", session.Run("tap " + departure));
            return session;
        }

        /// <summary>
        /// Finds an element by its text and casts it, so a match that is not a Label throws.
        /// </summary>
        private static Label LabelOf(string text) => (Label)HostSession.Find(text).Element;

        [Fact]
        public void TripDetailShowsTheTicketRowAndTheTramsBoardingAndAlightingBlocks()
        {
            // The tram leaves at 23:50 with a delay of 3 and arrives after midnight.
            HostSession session = OpenDetail("a", "d", 23, "23:50");
            Color delayed = Color.FromHex("#D50000");

            string screen = session.Run("show");
            // Worked: 23:50 plus 3 gives 23:53, and 00:06 plus 3 gives 00:09 with tomorrow's date.
            // "2 Zwischenhalte" comes from the two passed stops, and 16 min is 23:50 to 00:06.
            TestApp.AssertInOrder(screen, "Einzel-Ticket", "2,90 €", "Preisstufe 2", "Ticket kaufen",
                "23:50", "23:53", "Z, Hbf", "Steig A", "5 #", "Richtung Uni", "2 Zwischenhalte, 16 min",
                "00:06", "00:09", DateTime.Today.AddDays(1).ToString("dd.MM.yy"), "Z, Uni", "Steig 2");
            // Only the line number is shown, not the line name.
            Assert.DoesNotContain("Tram 5", screen);
            Assert.Equal(delayed, LabelOf("23:53").TextColor);
            Assert.Equal(delayed, LabelOf("00:09").TextColor);
            Assert.Equal(FontAttributes.Bold, LabelOf("Z, Uni").FontAttributes);

            // The extender lists the passed stops. Markt shows 23:54 plus 3 = 23:57, and Rathaus
            // keeps its planned 23:57 and is marked cancelled. A second tap hides them again.
            TestApp.AssertInOrder(session.Run("tap ContentView.View.Extender"), "Richtung Uni", "23:57", "Z, Markt", "23:57", "abgesagt", "Z, Rathaus", "Z, Uni");
            Assert.DoesNotContain("Z, Markt", session.Run("tap ContentView.View.Extender"));
        }

        [Fact]
        public void BookingBoxCallsTheNumberWithoutSeparatorsAndOpensTheBookingLink()
        {
            HostSession session = OpenDetail("b", "d", 8, "09:00");

            // The number "0621 / 12-34 5" loses its spaces, slash and hyphens and becomes
            // tel:062112345.
            session.Run("tap ContentView.View.BookinPhone.Label.Phone");
            session.Run("tap Details und Anmeldung");

            // OpenedUris is static and may hold links from other tests, so only the last two are
            // compared.
            Assert.Equal(new[] { "tel:062112345", "https://ast.example/buchen" }, HostPlatformServices.OpenedUris.TakeLast(2));
        }

        [Fact]
        public void CarSharingButtonTriesTheAppThenTheStoreAndElseShowsTheSnackbarOnTheDetailPage()
        {
            // A walk to station s, then a car-sharing leg. The station's two free cars give the
            // vehicle count.
            HostSession session = OpenDetail("c", "d", 8, "09:00");
            Assert.Contains("2 Fahrzeuge verfügbar", session.Run("show"));
            // The list is static, so it is cleared to count only this tap's launches.
            HostExternalApps.LaunchedLinks.Clear();

            string screen = session.Run("tap Bei stadtmobil buchen");

            // With the scheme not installed, the app link is tried first and then the provider's
            // store link twice, after which the snackbar appears on the detail page itself.
            Assert.Equal(new[] { "sm://book", "https://store.example/sm", "https://store.example/sm" }, HostExternalApps.LaunchedLinks);
            Assert.Contains("stadtmobil App konnte nicht geöffnet werden #Snackbar", screen);
            Assert.StartsWith("== Verbindungsdetails ==", screen);

            HostExternalApps.LaunchedLinks.Clear();
            // With the scheme installed, only the app link is launched. It is removed again
            // because the set is static.
            HostExternalApps.InstalledSchemes.Add("sm");
            try
            {
                session.Run("tap Bei stadtmobil buchen");
                Assert.Equal(new[] { "sm://book" }, HostExternalApps.LaunchedLinks);
            }
            finally
            {
                HostExternalApps.InstalledSchemes.Remove("sm");
            }

            // A car without station details: no count, and the button still offers the booking.
            screen = OpenDetail("e", "d", 9, "10:00").Run("show");
            // Stop e has a type but no station data, so no count is shown, yet the booking button
            // still is.
            Assert.Contains("[Bei stadtmobil buchen]", screen);
            Assert.DoesNotContain("Fahrzeuge verfügbar", screen);
        }

        [Fact]
        public void LegsBecomeRentalWalkConnectionAndStayInVehicleBlocks()
        {
            HostSession session = OpenDetail("n", "a", 7, "08:00");

            // Tapping the walk summary expands its turns, and TURN_LEFT is shown as "Links
            // abbiegen".
            string screen = session.Run("tap 200 m, 4 min");
            // The i98 leg at Rathaus, 08:20 to 08:26, becomes a guaranteed connection of 6 min.
            // The i97 leg at Uni becomes "stay in the vehicle" between the two trams.
            TestApp.AssertInOrder(screen, "08:00", "Z, Radplatz", "Leihrad", "[Ausleihe starten]",
                "08:10", "Z, Markt", "Fußweg", "200 m, 4 min", "Links abbiegen",
                "08:15", "Z, Markt", "Richtung Rathaus",
                "08:20", "Z, Rathaus", "Gleis 1", "Gesicherter Anschluss", "6 min",
                "08:26", "Z, Rathaus", "Richtung Uni",
                "08:31", "Z, Uni", "Im Fahrzeug sitzen bleiben", "Richtung Hbf",
                "08:40", "Z, Hbf");
            // Arrival at Uni and the onward departure form one block, so "Z, Uni" appears on a
            // single line.
            Assert.Single(screen.Split('\n'), line => line.Contains("Z, Uni"));

            // The rental button opens vehicle selection with the station's address and vehicles.
            TestApp.AssertInOrder(session.Run("tap Ausleihe starten"), "== Fahrzeug wählen ==", "Z, Radplatz", "Weg 1", "Rad 7");
        }
    }
}
