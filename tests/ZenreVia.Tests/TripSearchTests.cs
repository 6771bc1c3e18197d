/*
 * Drives the trip-finder screens through a text-driven host session seeded with a JSON fixture of
 * stops and a car-sharing station. Each test sends "tap" and "type" commands, then checks the
 * returned screen text and the values kept in the global data and profile singletons. Each test
 * starts a session from the same fixture and walks one flow: filling origin and destination before
 * a search, swapping inputs and picking a time, filtering results, and using the options under a
 * chosen point.
 */
using System;
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Content;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;
using Xunit;
using ZenreVia.Host;

namespace ZenreVia.Tests
{
    public class TripSearchTests
    {
        /// <summary>
        /// The third entry shares the name "Marktplatz" and the place with the first but has type
        /// stadtmobil and a station block, so one search for "markt" yields both a stop and a
        /// station.
        /// </summary>
        private const string Journeys = @"{ ""stops"": [
            { ""id"": ""a:markt"", ""name"": ""Marktplatz"", ""place"": ""Asbach"", ""type"": ""stop"" },
            { ""id"": ""a:linde"", ""name"": ""Lindenweg"", ""place"": ""Asbach"", ""type"": ""stop"" },
            { ""id"": ""sm:markt"", ""name"": ""Marktplatz"", ""place"": ""Asbach"", ""type"": ""stadtmobil"",
              ""station"": { ""provider"": ""stadtmobil"", ""address"": ""Marktgasse 2, Asbach"", ""freeVehicles"": { ""car"": 1 } } } ] }";

        /// <summary>
        /// Splits on '\n' and trims each line so indentation or a trailing '\r' doesn't break exact
        /// matches with Contains or IndexOf.
        /// </summary>
        private static string[] Lines(string screen) => screen.Split('\n').Select(l => l.Trim()).ToArray();

        [Fact]
        public void CalculateAsksForTheMissingOriginThenDestinationThenSearches()
        {
            HostSession session = TestApp.Start(Journeys);

            Assert.StartsWith("== Haltestelle suchen ==", session.Run("tap Verbindung suchen"));
            session.Run("type OdvSearch.Entry linden");
            Assert.Contains("Lindenweg", Lines(session.Run("tap Lindenweg")));

            // The origin is now Lindenweg but the destination is still empty, so the search button
            // opens the stop search a second time.
            Assert.StartsWith("== Haltestelle suchen ==", session.Run("tap Verbindung suchen"));
            session.Run("type OdvSearch.Entry markt");
            // The assertions below show that this first PointName row is the Marktplatz stop, not
            // the station.
            string header = session.Run("tap OdvView.Label.PointName");
            Assert.Equal("a:linde", ((Odv)GlobalDataManager.Instance.GetGlobalValue("Origin")).Id);
            Assert.Equal("a:markt", ((Odv)GlobalDataManager.Instance.GetGlobalValue("Destination")).Id);
            Assert.Contains("Marktplatz", Lines(header));

            // With both points set, the same button opens the results screen.
            Assert.StartsWith("== Verbindungen ==", session.Run("tap Verbindung suchen"));
        }

        [Fact]
        public void SwapKeepsTheHintOfAnEmptyInputAndTheChosenTimeShowsInTheField()
        {
            HostSession session = TestApp.Start(Journeys);
            session.Run("tap TRIPFINDER.View.OriginInput");
            session.Run("type OdvSearch.Entry linden");
            session.Run("tap Lindenweg");

            string[] swapped = Lines(session.Run("tap TRIPFINDER.Image.ReturnTrip"));
            // A label line is followed by its value line, so index + 1 reads the field; the
            // emptied origin shows its hint text.
            Assert.Equal("Start eingeben", swapped[Array.IndexOf(swapped, "Von #TRIPFINDER.Label.Origin") + 1]);
            Assert.Equal("Lindenweg", swapped[Array.IndexOf(swapped, "Nach #TRIPFINDER.Label.Destination") + 1]);
            Assert.Null(GlobalDataManager.Instance.GetGlobalValue("Origin"));
            Assert.Contains("Abfahrt Jetzt", swapped);

            session.Run("tap TRIPFINDER.View.DateTime");
            session.Run("type DateTimePicker.Date 14.12.2026");
            // Hour 25 is invalid, so Ok below reports an error and stores no setting; the DepArr
            // tap switches to arrival.
            session.Run("type DateTimePicker.Time 25:00");
            session.Run("tap DateTimePicker.DepArr");
            Assert.Contains("DateTimePicker.Error", session.Run("tap DateTimePicker.Ok"));
            Assert.Null(GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting"));

            session.Run("type DateTimePicker.Time 10:00");
            // The date 14.12.2026 is expected as "Mo, 14.12.26" with a two-digit year.
            Assert.Contains("Ankunft Mo, 14.12.26, 10:00", Lines(session.Run("tap DateTimePicker.Ok")));
            var setting = (DateTimeSetting)GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting");
            Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 0), setting.DateTime);
            Assert.False(setting.IsDeparture);

            session.Run("tap TRIPFINDER.View.DateTime");
            // Now resets only the time; arrival mode is kept.
            Assert.Contains("Ankunft Jetzt", Lines(session.Run("tap DateTimePicker.Now")));
        }

        [Fact]
        public void FinderShowsAStationWithoutPlaceLineAndAStopWithItsPlace()
        {
            HostSession session = TestApp.Start(Journeys);
            session.Run("tap TRIPFINDER.View.DestinationInput");

            // Uppercase input still finds both Marktplatz entries, so the match ignores case.
            string[] rows = Lines(session.Run("type OdvSearch.Entry MARKT"));

            int stop = Array.IndexOf(rows, "Marktplatz #OdvView.Label.PointName");
            int station = Array.IndexOf(rows, "stadtmobil Station - Marktgasse 2, Asbach #OdvView.Label.PointName");
            // The stop has a place line below it; the station has an image line above it and is
            // the last line, with no place line.
            Assert.Equal("Asbach #OdvView.Label.PlaceName", rows[stop + 1]);
            Assert.Equal("- Image: odv_stadtmobil #OdvView.Image.PointImage", rows[station - 1]);
            Assert.Equal(station + 1, rows.Length);
            Assert.DoesNotContain(rows, r => r.StartsWith("Lindenweg"));

            session.Run("tap stadtmobil Station");
            Assert.Equal("sm:markt", ((Odv)GlobalDataManager.Instance.GetGlobalValue("Destination")).Id);
        }

        [Fact]
        public void OptionsUnderTheChosenPointSaveItOnceAndOpenItsDepartures()
        {
            HostSession session = TestApp.Start(Journeys);
            // Before any point is chosen, the origin input offers no departures option.
            Assert.DoesNotContain("Abfahrten", session.Run("tap TRIPFINDER.View.OriginInput"));
            session.Run("type OdvSearch.Entry linden");
            session.Run("tap Lindenweg");
            session.Run("tap TRIPFINDER.View.OriginInput");

            string after = session.Run("tap Als Favorit speichern");
            // After one save the option disappears, and Single requires exactly one favourite.
            Assert.DoesNotContain("Als Favorit speichern", after);
            Assert.Equal("a:linde", ProfileManager.Instance.FavouriteOdvs.Single().Point.Id);

            Assert.StartsWith("== Abfahrten ==", session.Run("tap OdvOptionView.View.departures.Label.departures"));
            Assert.Equal("a:linde", ((Odv)GlobalDataManager.Instance.GetGlobalValue("DeparturePoint")).Id);
        }
    }
}
