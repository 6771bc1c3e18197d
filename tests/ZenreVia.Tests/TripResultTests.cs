using System;
using System.Linq;
using System.Threading.Tasks;
using Com.Evletro.Common.Efa.Server;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Controller.Page;
using Xunit;
using ZenreVia.Host;

namespace ZenreVia.Tests
{
    public class TripResultTests
    {
        // Line 1 leaves Alpha at 21:40, 22:40 and 23:40 (monitored, +2 min), the night line at 00:10; a bike trip at 22:50.
        private const string Journeys = @"{
  ""stops"": [ { ""id"": ""a"", ""name"": ""Alpha"", ""place"": ""Z"" }, { ""id"": ""b"", ""name"": ""Beta"", ""place"": ""Z"" } ],
  ""lines"": [ { ""id"": ""l1"", ""number"": ""1"", ""mode"": 4 } ],
  ""specialLines"": [ { ""id"": ""bike"", ""number"": ""VRNnextbike"", ""mode"": 107 } ],
  ""tariffs"": { ""t"": { ""tickets"": [ { ""uid"": ""228"", ""name"": ""Einzel-Ticket"", ""fare"": 2.9 } ] } },
  ""trips"": [
    { ""tariff"": ""t"", ""every"": 60, ""until"": ""23:40"", ""legs"": [ { ""line"": ""l1"", ""from"": ""a"", ""dep"": ""21:40"", ""to"": ""b"", ""arr"": ""22:00"", ""delay"": 2 } ] },
    { ""tariff"": ""t"", ""legs"": [ { ""line"": ""l1"", ""from"": ""a"", ""dep"": ""00:10"", ""to"": ""b"", ""arr"": ""00:30"" } ] },
    { ""category"": ""BIKESHARING"", ""legs"": [ { ""line"": ""bike"", ""from"": ""a"", ""dep"": ""22:50"", ""to"": ""b"", ""arr"": ""23:05"" } ] } ] }";

        /// <summary>
        /// Settings are stored after the start, because the start may switch to a new settings
        /// folder.
        /// </summary>
        private static HostSession StartAndChoose(string from, string to, params (string key, string value)[] efaSettings)
        {
            HostSession session = TestApp.Start(Journeys);
            foreach (var (key, value) in efaSettings)
                ProfileManager.Instance.AddEfaSetting(key, value);
            // 22.5 hours is 22:30 today.
            TestApp.ChooseTrip(from, to, 22.5);
            return session;
        }

        /// <summary>
        /// Formats a day relative to today in the app's culture, as the day headers show it.
        /// </summary>
        private static string DayHeader(int days) => DateTime.Today.AddDays(days).ToString("ddd dd.MM.yyyy", Com.Evletro.Common.I18n.I18n.CULTURE);

        /// <summary>
        /// Counts lines that are exactly the time, so a time contained in another text is not
        /// counted.
        /// </summary>
        private static int Rows(string screen, string time) => screen.Split('\n').Count(l => l.Trim() == time);

        [Fact]
        public void CalculateListsEachDayInTimeOrderThenTheAlternativesAndLaterAddsInOrder()
        {
            HostSession session = StartAndChoose("a", "b", ("useBikeSharing", "true"), ("BikeSharingProvider", "VRNnextbike"));

            string screen = session.Run("tap Verbindung suchen");

            // From 22:30, the 22:40 trip shows 22:42 with its delay. The 23:40 trip arrives at
            // 00:00 and gets "+1 Tag". Tomorrow adds 00:10 and 21:40. The bike trip goes to the
            // alternatives and has no ticket.
            TestApp.AssertInOrder(screen, "== Verbindungen ==", "Heute, " + DayHeader(0), "22:40", "22:42", "ab 2,90 €", "23:40", "+1 Tag",
                "Morgen, " + DayHeader(1), "00:10", "21:40", "Alternative Verbindungen", "22:50", "kein Ticket erhältlich", "22:50");
            Assert.Null(session.LastError);
            // Tapping the no-ticket label keeps the list open.
            Assert.StartsWith("== Verbindungen ==", session.Run("tap kein Ticket erhältlich"));

            screen = session.Run("tap Später");
            TestApp.AssertInOrder(screen, "Morgen, ", "00:10", "21:40", "22:40", "23:40", DayHeader(2), "00:10", "21:40", "Alternative Verbindungen");
            // The 21:40 row now appears for tomorrow and for the day after.
            Assert.Equal(2, Rows(screen, "21:40"));

            // The toolbar icon saves the search's origin and destination as a favourite
            // connection.
            Assert.Contains("[Als Favorit gespeichert]", session.Run("tap TripResultPage.Toolbar.Favourite"));
            FavouriteConnection saved = Assert.Single(ProfileManager.Instance.FavouriteConnections);
            Assert.Equal(("a", "b"), (saved.Origin.Id, saved.Destination.Id));
            Assert.Contains("== Verbindungsdetails ==", session.Run("tap 23:40"));
        }

        [Fact]
        public void EarlierAndFirstAddOnlyTripsNotShownAndANewDayGoesFirst()
        {
            HostSession session = StartAndChoose("a", "b");
            session.Run("tap Verbindung suchen");

            // Earlier: arriving by 22:59 today, the last four: yesterday 22:40 and 23:40, today 00:10 and 21:40.
            string screen = session.Run("tap Früher");
            TestApp.AssertInOrder(screen, DayHeader(-1), "22:40", "23:40", "Heute, ", "00:10", "21:40", "22:40", "23:40", "Morgen, ");
            // Without the bike-sharing settings, no alternatives section is built.
            Assert.DoesNotContain("Alternative Verbindungen", screen);

            // First: from yesterday 00:00; yesterday's 22:40 and 23:40 are shown already.
            screen = session.Run("tap Erste");
            TestApp.AssertInOrder(screen, DayHeader(-1), "00:10", "21:40", "22:40", "23:40", "Heute, ");
            // 22:40 appears for yesterday and today, and 00:10 for yesterday, today and tomorrow.
            Assert.Equal(2, Rows(screen, "22:40"));
            Assert.Equal(3, Rows(screen, "00:10"));

            session.Run("back");
            GlobalDataManager.Instance.SetGlobalValue("Origin", JourneyServer.Instance.GetStop("b"));
            GlobalDataManager.Instance.SetGlobalValue("Destination", JourneyServer.Instance.GetStop("a"));
            // No trip runs from b to a.
            Assert.Contains("Keine Verbindungen gefunden", session.Run("tap Verbindung suchen"));
        }

        [Fact]
        public async Task BikeSharingTripsAreAskedForOnlyWithTheSettingAndAProviderOrTheDefaultFilter()
        {
            // Each case gives the useBikeSharing value, the provider, whether the default-filter
            // app setting is set, and the expected BikesEnabled. A provider of "-1" enables bikes
            // only together with that filter setting.
            var cases = new (string use, string provider, bool defaultFilter, bool enabled)[]
            {
                (null, "VRNnextbike", false, false),
                ("false", "VRNnextbike", false, false),
                ("true", null, false, false),
                ("true", "-1", true, true),
                ("true", "VRNnextbike", false, true),
            };
            for (int i = 0; i < cases.Length; i++)
            {
                var c = cases[i];
                // Each case starts on a fresh settings folder, so settings from one case don't
                // carry into the next.
                TestApp.Start(Journeys);
                if (c.use != null)
                    ProfileManager.Instance.AddEfaSetting("useBikeSharing", c.use);
                if (c.provider != null)
                    ProfileManager.Instance.AddEfaSetting("BikeSharingProvider", c.provider);
                if (c.defaultFilter)
                    ProfileManager.Instance.AddAppSetting("BikeSharingProvider_DefaultFilter", "true");

                Assert.Equal(c.enabled, ModeSharingManager.Instance.BikesEnabled);
                // The request itself once each way: with bikes off (the first case) and on (the last).
                if (i != 0 && i != cases.Length - 1)
                    continue;
                TripPageController controller = TripPageController.CreateInstance();
                await controller.RequestTrips(JourneyServer.Instance.GetStop("a"), JourneyServer.Instance.GetStop("b"), DateTime.Today.AddHours(22.5), true);
                Assert.Equal(c.enabled, controller.ActiveTripResults.TripItems.Any(vm => vm.Trip.Category == "BIKESHARING"));
                // The public-transport count is four whether bikes are on or off, so enabling
                // bikes only adds trips.
                Assert.Equal(4, controller.ActiveTripResults.TripItems.Count(vm => vm.Trip.Category == "PT"));
            }
        }
    }
}
