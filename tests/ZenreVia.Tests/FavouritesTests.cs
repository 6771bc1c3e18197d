/*
 * Tests the favourites page and the flyout's personal area. Each test loads the Journeys JSON,
 * seeds ProfileManager with favourite stops and lines, drives the app with HostSession text
 * commands such as "menu" and "tap ...", and checks the returned screen text. StartWithFavourites
 * has to run before any GetStop or Lines call, because TestApp.Start is what loads the journey
 * data into JourneyServer. One test checks that changes persist by starting again with
 * keepSettings, so the profile is read back from the same settings folder.
 */
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Server;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;
using Xunit;
using ZenreVia.Host;

namespace ZenreVia.Tests
{
    public class FavouritesTests
    {
        // Departures at "a" every 5 minutes all day, none at "b"; "c" has no position. Lines 1-4 carry disruptions, 9 none.
        private const string Journeys = @"{
  ""stops"": [
    { ""id"": ""a"", ""name"": ""Anger"", ""place"": ""Testdorf"", ""coord"": [9.1, 49.8] },
    { ""id"": ""b"", ""name"": ""Brücke"", ""place"": ""Testdorf"", ""coord"": [9.2, 49.8] },
    { ""id"": ""c"", ""name"": ""Chaussee"", ""place"": ""Testdorf"" },
    { ""id"": ""d"", ""name"": ""Deich"" }
  ],
  ""lines"": [
    { ""id"": ""l1"", ""number"": ""1"", ""mode"": 4, ""net"": ""t"", ""disruptions"": [ { ""text"": ""x"" }, { ""text"": ""y"" } ] },
    { ""id"": ""l2"", ""number"": ""2"", ""mode"": 4, ""net"": ""t"", ""disruptions"": [ { ""text"": ""x"" } ] },
    { ""id"": ""l3"", ""number"": ""3"", ""mode"": 5, ""net"": ""t"", ""disruptions"": [ { ""text"": ""x"" } ] },
    { ""id"": ""l4"", ""number"": ""4"", ""mode"": 5, ""net"": ""t"", ""disruptions"": [ { ""text"": ""x"" }, { ""text"": ""y"" }, { ""text"": ""z"" } ] },
    { ""id"": ""l9"", ""number"": ""9"", ""mode"": 5, ""net"": ""t"" }
  ],
  ""departures"": { ""a"": [ { ""line"": ""l1"", ""towards"": ""Brücke"", ""time"": ""00:00"", ""every"": 5, ""until"": ""23:55"", ""delay"": 0, ""platform"": ""Steig 1"" } ] }
}";

        /// <summary>
        /// Starts on a fresh settings folder, then adds one FavouriteOdv per stop id and every
        /// server line whose Number is listed. Empty arrays add nothing. Saving writes the profile
        /// before the test continues.
        /// </summary>
        private static HostSession StartWithFavourites(string[] stops, string[] lines)
        {
            // This must come first: the later GetStop and Lines calls read the data this start
            // loads.
            HostSession session = TestApp.Start(Journeys);
            foreach (string id in stops)
                ProfileManager.Instance.FavouriteOdvs.Add(new FavouriteOdv { Point = JourneyServer.Instance.GetStop(id) });
            // Lines are matched by Number, not id, so "9" picks l9. Because Where walks the
            // server's list, the favourites follow server order: passing 1, 9, 2, 3, 4 stores 1,
            // 2, 3, 4, 9.
            ProfileManager.Instance.FavouriteLines.AddRange(JourneyServer.Instance.Lines.Where(l => lines.Contains(l.Number)));
            ProfileManager.Instance.Save();
            return session;
        }

        /// <summary>
        /// Builds a saved connection from stop ids. Vias keep their given order, and passing none
        /// leaves an empty list, which the second test relies on so that no "über" row appears.
        /// </summary>
        private static FavouriteConnection Connection(string origin, string destination, params string[] vias)
        {
            return new FavouriteConnection
            {
                Origin = JourneyServer.Instance.GetStop(origin),
                Destination = JourneyServer.Instance.GetStop(destination),
                Vias = vias.Select(v => new FavouriteConnectionVia { Point = JourneyServer.Instance.GetStop(v) }).ToList()
            };
        }

        [Fact]
        public void FavouritesPageListsSavedConnectionsAndStopsAndTheIconRemovesOrAddsThemForGood()
        {
            HostSession session = StartWithFavourites(new[] { "a" }, new string[0]);
            // StartWithFavourites already saved before this connection existed, so the profile is
            // saved again to include it.
            ProfileManager.Instance.FavouriteConnections.Add(Connection("a", "b", "d"));
            ProfileManager.Instance.Save();
            // The favourites entry is reached through the flyout, so the menu is opened first.
            session.Run("menu");

            string screen = session.Run("tap Menu_Favourites");
            // Stop d has no place, so the via shows only "Deich", while origin and destination
            // show "name, place". The trailing icon is the filled favourite icon.
            Assert.Contains("Anger, Testdorf\n    über\n    Deich\n    Image: mot_0\n    Brücke, Testdorf\n    Image: favourite #FavouriteConnectionViewCell", screen);
            Assert.Contains("Anger #FavouriteOdvView.Label.PointName\n    Testdorf #FavouriteOdvView.Label.PlaceName\n    Image: favourite #", screen);

            // Tapping both icons switches them to favourite_off, but the rows stay on the page
            // until it is rebuilt.
            session.Run("tap FavouriteConnectionViewCell.ContentView.Favourite");
            screen = session.Run("tap FavouriteOdvView.ContentView.Favourite");
            Assert.Contains("Image: favourite_off #FavouriteConnectionViewCell.Image.Favourite", screen);
            Assert.Contains("Image: favourite_off #FavouriteOdvView.Image.Favourite", screen);
            // A second tap on the connection's icon favourites it again, so only the stop stays
            // removed.
            Assert.Contains("Image: favourite #FavouriteConnectionViewCell.Image.Favourite", session.Run("tap FavouriteConnectionViewCell.ContentView.Favourite"));

            // Restarting on the same settings folder shows what was stored: exactly one
            // connection, and no stops, which the empty-list text confirms.
            TestApp.Start(Journeys, keepSettings: true);
            session.Run("menu");
            screen = session.Run("tap Menu_Favourites");
            Assert.Single(ProfileManager.Instance.FavouriteConnections);
            Assert.Contains("Anger, Testdorf", screen);
            Assert.Contains("Noch keine Haltestellen gespeichert", screen);
        }

        [Fact]
        public void TappingAFavouriteOpensItsSearch()
        {
            // Stop c has no coordinates, and the connection has no vias.
            HostSession session = StartWithFavourites(new[] { "c" }, new string[0]);
            ProfileManager.Instance.FavouriteConnections.Add(Connection("a", "b"));
            ProfileManager.Instance.Save();
            session.Run("menu");
            string screen = session.Run("tap Menu_Favourites");
            Assert.DoesNotContain("über", screen);

            // Opening a connection moves to the trip search and puts its stops into the Origin and
            // Destination global values.
            Assert.StartsWith("== Verbindungssuche ==", session.Run("tap Anger, Testdorf"));
            Assert.Equal("a", ((Odv)GlobalDataManager.Instance.GetGlobalValue("Origin")).Id);
            Assert.Equal("b", ((Odv)GlobalDataManager.Instance.GetGlobalValue("Destination")).Id);

            session.Run("back");
            // Opening a favourite stop leads to departures and sets DeparturePoint instead.
            Assert.StartsWith("== Abfahrten ==", session.Run("tap Chaussee"));
            Assert.Equal("c", ((Odv)GlobalDataManager.Instance.GetGlobalValue("DeparturePoint")).Id);
        }

        [Fact]
        public void FlyoutShowsStopCardsByStateAndCapsTheDisruptionCard()
        {
            HostSession session = StartWithFavourites(new[] { "a", "b", "c" }, new[] { "1", "9", "2", "3", "4" });

            string screen = session.Run("menu");

            // The card for stop a shows exactly three departure rows.
            Assert.Equal(3, screen.Split('\n').Count(l => l.Contains("Richtung Brücke")));
            // Card indices follow the favourites' order, so b is card 1.
            Assert.Contains("Brücke #PersonalAreaOdv.1.Label.Name\n      Derzeit keine Abfahrten #PersonalAreaOdv.1.View.LabelWrapper.InfoLabel", screen);
            // c lacks coordinates, which is the only difference from b, and its card shows a
            // different message.
            Assert.Contains("Chaussee #PersonalAreaOdv.2.Label.Name\n      Keine Abfahrtsinformationen verfügbar #PersonalAreaOdv.2", screen);
            Assert.Contains("  1 #PersonalAreaDisruption.View.DisruptionView.Label.Number\n          2 Meldungen #"
                + "PersonalAreaDisruption.View.DisruptionView.Label.Count\n          2 #", screen);
            Assert.Contains("3 #PersonalAreaDisruption.View.DisruptionView.Label.Number\n          1 Meldungen #PersonalAreaDisruption."
                + "View.DisruptionView.Label.Count\n          Weitere Linien mit Meldungen #", screen);
            Assert.DoesNotContain("  4 #", screen);
        }

        [Fact]
        public void DisruptionCardShowsUpToTheCapWithoutHintAndTheHintWithoutDisruptionsAfterReopening()
        {
            HostSession session = StartWithFavourites(new string[0], new[] { "9" });
            string screen = session.Run("menu");
            Assert.Contains("Keine Meldungen zu Ihren Linien #PersonalAreaDisruption.Label.HintLabel", screen);
            Assert.DoesNotContain("PersonalAreaOdv", screen);

            // This call closes the flyout, so the next "menu" reopens it and rebuilds the cards
            // from the profile changed in between.
            session.Run("menu");
            ProfileManager.Instance.FavouriteLines.AddRange(JourneyServer.Instance.Lines.Where(l => l.Number == "3" || l.Number == "4" || l.Number == "1"));
            ProfileManager.Instance.FavouriteOdvs.Add(new FavouriteOdv { Point = JourneyServer.Instance.GetStop("c") });
            screen = session.Run("menu");

            // Stop c is now the only favourite stop, so it becomes card 0.
            Assert.Contains("Chaussee #PersonalAreaOdv.0.Label.Name", screen);
            Assert.Contains("4 #PersonalAreaDisruption.View.DisruptionView.Label.Number\n          3 Meldungen", screen);
            Assert.DoesNotContain("Weitere Linien", screen);
            Assert.DoesNotContain("Keine Meldungen", screen);
        }
    }
}
