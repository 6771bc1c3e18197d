/*
 * Checks the disruption page, using three lines whose notes and reports have validity windows
 * written relative to now. OpenDisruptions starts the app on that data and opens the page from the
 * menu. The tests then tap mode filters, favourite icons and the date filter. They read the
 * printed screen, NavigationManager's current page, and the favourite lines that ProfileManager
 * and a newly built FileProfileManager hold.
 */
using System.Linq;
using Com.Evletro.Common.Page;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Profile.File;
using Com.Evletro.Companion.Template.Page;
using Xunit;
using ZenreVia.Host;

namespace ZenreVia.Tests
{
    public class DisruptionTests
    {
        /// <summary>
        /// In the current window T1 has one disruption, Weiche defekt, and one report,
        /// Verspätungen; Signalstörung and Stau have already ended. B7 has one current disruption
        /// and, later on, two disruptions and one report. B9 has only a report and no disruption.
        /// </summary>
        private const string Journeys = @"{ ""lines"": [
  { ""id"": ""t1"", ""number"": ""T1"", ""name"": ""Tram 1"", ""mode"": 4, ""net"": ""zvg"",
    ""disruptions"": [ { ""header"": ""Weiche defekt"", ""priority"": ""high"", ""validFrom"": ""-1d"", ""validTo"": ""+1d"" },
                       { ""header"": ""Signalstörung"", ""validFrom"": ""-3d"", ""validTo"": ""-1d"" } ],
    ""reports"": [ { ""header"": ""Verspätungen"", ""validFrom"": ""-1d"", ""validTo"": ""+1d"" },
                   { ""header"": ""Stau"", ""validFrom"": ""-3d"", ""validTo"": ""-2d"" } ] },
  { ""id"": ""b7"", ""number"": ""B7"", ""name"": ""Bus 7"", ""mode"": 5, ""net"": ""zvg"",
    ""disruptions"": [ { ""header"": ""Umleitung"", ""validFrom"": ""-1d"", ""validTo"": ""+2d"" },
                       { ""header"": ""Baustelle"", ""validFrom"": ""+3d"", ""validTo"": ""+9d"" },
                       { ""header"": ""Neue Haltestelle"", ""validFrom"": ""+5d"" } ],
    ""reports"": [ { ""header"": ""Ausfall"", ""validFrom"": ""+4d"" } ] },
  { ""id"": ""b9"", ""number"": ""B9"", ""name"": ""Bus 9"", ""mode"": 5, ""net"": ""zvg"",
    ""reports"": [ { ""header"": ""Ohne Hinweis"", ""validFrom"": ""-1d"" } ] }
] }";

        private static HostSession OpenDisruptions()
        {
            HostSession session = TestApp.Start(Journeys);
            session.Run("menu");
            session.Run("tap Menu_Disruptions");
            return session;
        }

        [Fact]
        public void ModeFilterLeavesTheOtherModesLinesAndARowOpensItsNotes()
        {
            HostSession session = OpenDisruptions();
            string screen = session.Run("show");
            // Each mode filter image carries an AutomationId ending in its mode number: 4 for
            // tram, 5 for bus.
            Assert.Contains("Image: mot_4 #DisruptionPage.Image.MotFilter4", screen);
            Assert.Contains("Image: mot_5 #DisruptionPage.Image.MotFilter5", screen);
            Assert.Contains("T1 #", screen);
            Assert.Contains("1 Störungsbericht", screen);
            Assert.Contains("B7 #", screen);
            // B9 is left out even though it has a current report.
            Assert.DoesNotContain("B9", screen);

            // Turning mode 5 off swaps its icon for the inactive image and hides the bus line B7,
            // while tram T1 stays.
            screen = session.Run("tap DisruptionPage.Image.MotFilter5");
            Assert.Contains("Image: mot_5_inactive", screen);
            Assert.Contains("T1 #", screen);
            Assert.DoesNotContain("B7", screen);

            // The line detail shows only T1's current disruption; the notes that have already
            // ended are absent.
            screen = session.Run("tap T1");
            Assert.IsType<DisruptionLineDetailPage>(NavigationManager.Instance.CurrentPage);
            Assert.Contains("Weiche defekt", screen);
            Assert.DoesNotContain("Signalstörung", screen);
            Assert.DoesNotContain("Stau", screen);
        }

        [Fact]
        public void FavouriteIconAddsAndRemovesTheLineInTheKeptProfile()
        {
            HostSession session = OpenDisruptions();

            // The tap lands on T1's row, as the favourites that follow show.
            string screen = session.Run("tap DisruptionPage.View.ListView.Results.Image.Favourite");
            Assert.Contains("Image: favourite #", screen);
            // A newly built FileProfileManager already lists T1, so the favourite outlasts the
            // in-memory ProfileManager.
            Assert.Equal(new[] { "T1" }, new FileProfileManager(true, true).FavouriteLines.Select(l => l.Number));
            Assert.Contains("Image: favourite_off", screen);
            // The menu's personal area now counts the favourite line's notes.
            Assert.Contains("1 Meldungen #PersonalAreaDisruption", session.Run("menu"));
            session.Run("menu");

            screen = session.Run("tap DisruptionPage.View.ListView.Results.Image.Favourite");
            Assert.DoesNotContain("Image: favourite #", screen);
            Assert.Empty(ProfileManager.Instance.FavouriteLines);
            // Removal reaches both ProfileManager.Instance and a newly built FileProfileManager.
            Assert.Empty(new FileProfileManager(true, true).FavouriteLines);
        }

        [Fact]
        public void DateFilterSelectsOneValidityWindowForNotesAndReports()
        {
            HostSession session = OpenDisruptions();
            // With the current window each shown line has one note: Weiche defekt for T1 and
            // Umleitung for B7.
            Assert.Contains("1 Meldung", session.Run("show"));

            // T1 has nothing in the future, so it drops out. B7 counts Baustelle and Neue
            // Haltestelle as 2 notes, and Ausfall as 1 report.
            string planned = session.Run("tap Geplant");
            Assert.DoesNotContain("T1", planned);
            Assert.Contains("B7 #", planned);
            Assert.Contains("2 Meldungen", planned);
            Assert.Contains("1 Störungsbericht", planned);

            // Selecting the chosen window again keeps it; choosing the other one brings back the current notes.
            Assert.Equal(planned, session.Run("tap Geplant"));
            string current = session.Run("tap Aktuell");
            Assert.Contains("T1 #", current);
            // Back in the current window B7 counts a single note again.
            Assert.DoesNotContain("2 Meldungen", current);
        }
    }
}
