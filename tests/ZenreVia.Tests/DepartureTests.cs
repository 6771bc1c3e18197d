/*
 * Drives the departure search through a HostSession on the Json timetable for the Klinikum stop.
 * It checks the result list and detail pages in two ways: by the text the screen prints, and by
 * finding labels and images through their AutomationId. Each test starts the app with
 * TestApp.Start. OpenResults then sets the departure point and the date-and-time setting through
 * GlobalDataManager before opening the departures page from the menu and tapping search. All walks
 * the logical tree, and Rows reads the views of the result list's cells, so checks can reach
 * elements the printed screen leaves out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Evletro.Common.Efa.Content;
using Com.Evletro.Common.Efa.Server;
using Com.Evletro.Common.Util;
using Xamarin.Forms;
using Xunit;
using ZenreVia.Host;

namespace ZenreVia.Tests
{
    public class DepartureTests
    {
        /// <summary>
        /// Shared start of the AutomationIds inside a departure row; Get appends names such as
        /// Label.DepTime to it.
        /// </summary>
        private const string Id = "DepartureResultPage.View.DepartureView.";
        private static readonly Color Delayed = Color.FromHex("#D50000"), OnTime = Color.FromHex("#5C9313");
        /// <summary>
        /// Once its tags are stripped and &amp;szlig; shows as ß, the visible text is 41 characters
        /// plus 100 x's, 141 in all. That runs past the 120-character teaser the detail page shows.
        /// </summary>
        private static readonly string LongNote = "<p>Der <b>Aufzug</b> am Klinikum ist au&szlig;er Betrieb." + new string('x', 100) + "<br/>Ende</p>";

        // At Klinikum on 14.12.2026: 08:00 delayed with notes, 08:30 early, 09:00 cancelled, 10:00 unmonitored taxi,
        // 12:00 to 20:00 hourly on time (13 that day, 10 to a page).
        private static readonly string Json = @"{
          ""stops"": [ { ""id"": ""k"", ""name"": ""Klinikum"", ""place"": ""Zenrau"" }, { ""id"": ""r"", ""name"": ""Rathaus"", ""place"": ""Zenrau"" },
                       { ""id"": ""h"", ""name"": ""Hauptbahnhof"", ""place"": ""Zenrau"" }, { ""id"": ""u"", ""name"": ""Universität"", ""place"": ""Zenrau"" } ],
          ""lines"": [ { ""id"": ""t5"", ""number"": ""5"", ""mode"": 4 }, { ""id"": ""a7"", ""number"": ""AST 7"", ""mode"": 10 } ],
          ""departures"": { ""k"": [
            { ""line"": ""t5"", ""towards"": ""Hauptbahnhof"", ""time"": ""08:00"", ""delay"": 3, ""platform"": ""Steig 2"",
              ""notes"": [ { ""header"": ""Aufzug"", ""text"": """ + LongNote + @""" }, { ""header"": ""Bau"", ""text"": ""Rathaus entfällt."", ""priority"": ""high"" } ],
              ""next"": [ { ""stop"": ""r"", ""time"": ""08:04"", ""delay"": -1 }, { ""stop"": ""h"", ""time"": ""08:10"" } ] },
            { ""line"": ""t5"", ""towards"": ""Universität"", ""time"": ""08:30"", ""delay"": -2, ""platform"": ""Steig 1"", ""next"": [ { ""stop"": ""u"", ""time"": ""08:35"" } ] },
            { ""line"": ""t5"", ""towards"": ""Universität"", ""time"": ""09:00"", ""delay"": 0, ""cancelled"": true, ""next"": [ { ""stop"": ""u"", ""time"": ""09:05"", ""cancelled"": true } ] },
            { ""line"": ""a7"", ""towards"": ""Universität"", ""time"": ""10:00"", ""platform"": ""Bussteig 2"", ""next"": [ { ""stop"": ""u"", ""time"": ""10:10"" } ] },
            { ""line"": ""t5"", ""towards"": ""Universität"", ""time"": ""12:00"", ""every"": 60, ""until"": ""20:00"", ""delay"": 0, ""next"": [ { ""stop"": ""u"", ""time"": ""12:05"" } ] } ] } }";

        /// <summary>
        /// Sets the point and time before navigating, so the search tap goes straight to results;
        /// without a point the search stays on the input page. Hour 7 puts all 13 departures of the
        /// day after the set time.
        /// </summary>
        private static HostSession OpenResults(int hour = 7)
        {
            HostSession session = TestApp.Start(Json);
            SetTime(hour);
            GlobalDataManager.Instance.SetGlobalValue("DeparturePoint", JourneyServer.Instance.GetStop("k"));
            session.Run("menu");
            session.Run("tap Menu_Departures");
            session.Run("tap toolbar_search");
            return session;
        }

        private static void SetTime(int hour) =>
            GlobalDataManager.Instance.SetGlobalValue("DateTimeSetting", new DateTimeSetting { Date = new DateTime(2026, 12, 14), Time = new TimeSpan(hour, 0, 0) });

        /// <summary>
        /// Pre-order walk, the element first and then each child's subtree. Unlike the printed
        /// screen, it keeps elements whose IsVisible is false, which lets the tests assert that a
        /// label is hidden.
        /// </summary>
        private static IEnumerable<Element> All(Element root) =>
            new[] { root }.Concat(((IElementController)root).LogicalChildren.SelectMany(All));

        /// <summary>
        /// First throws when no element of type T carries that AutomationId, so a missing element
        /// fails the test there.
        /// </summary>
        private static T Get<T>(Element root, string automationId) where T : Element =>
            All(root).OfType<T>().First(e => e.AutomationId == automationId);

        private static string Text(Label label) => label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

        /// <summary>The departure list's rows, as its cells show them.</summary>
        private static List<View> Rows() =>
            ((ITemplatedItemsView<Cell>)Get<ListView>(Screen.TopPage(), "DepartureResultPage.ListView")).TemplatedItems.Select(c => ((ViewCell)c).View).ToList();

        [Fact]
        public void SearchOpensTheResultsOnlyOnceADeparturePointIsChosen()
        {
            HostSession session = TestApp.Start(Json);
            session.Run("menu");
            session.Run("tap Menu_Departures");

            // No departure point is set yet, so the search leaves the input page with its hint and
            // search button showing.
            string screen = session.Run("tap toolbar_search");
            Assert.Contains("Haltestelle eingeben", screen);
            Assert.Contains("toolbar_search", screen);

            Assert.Contains("Haltestelle suchen", session.Run("tap DepartureInput.View.OriginInput"));
            // The point is set straight into the global values rather than picked from the stop
            // search, and back returns to the input page.
            GlobalDataManager.Instance.SetGlobalValue("DeparturePoint", JourneyServer.Instance.GetStop("k"));
            SetTime(7);
            session.Run("back");
            screen = session.Run("tap toolbar_search");
            Assert.Contains("Image: toolbar_reload", screen);
            Assert.Contains("Image: mot_4", screen);
            Assert.Contains("Image: mot_10", screen);
            Assert.Contains("AST 7, Richtung Universität", screen);

            // Filter 10 matches the AST line's mode 10. The first tap hides its rows, and a second
            // tap shows them again.
            Assert.DoesNotContain("AST 7", session.Run("tap DepartureResultPage.DepartureFilter.10"));
            Assert.Contains("AST 7", session.Run("tap DepartureResultPage.DepartureFilter.10"));

            // Reload reads the new setting: at 11:00 the rows from 08:00 to 10:00 are past, so the
            // list starts at 12:00.
            SetTime(11);
            session.Run("tap toolbar_reload");
            Assert.StartsWith("12:00", Text(Get<Label>(Rows()[0], Id + "Label.DepTime")));
        }

        [Fact]
        public void DepartureRowsShowTimesDelaysPlatformLineAndHintsAndTheMoreRowLoadsMore()
        {
            HostSession session = OpenResults();
            List<View> rows = Rows();
            // A page holds 10 departures plus the "Weitere Abfahrten" row.
            Assert.Equal(11, rows.Count);

            Label delay = Get<Label>(rows[0], Id + "Label.Delay");
            // The delay label shows the expected time, 08:00 plus 3 minutes giving 08:03, not the
            // number of minutes.
            Assert.Equal(new[] { "08:00", "08:03", "Steig 2", "5, Richtung Hauptbahnhof" },
                new[] { "Label.DepTime", "Label.Delay", "Label.Platform", "Label.LineNumber" }.Select(l => Text(Get<Label>(rows[0], Id + l))));
            Assert.True(delay.IsVisible);
            // 3 minutes late is still on time.
            Assert.Equal(OnTime, delay.TextColor);
            // Row 4 is the 12:00 departure with delay 0, and it uses the same colour as the
            // 3-minute delay of row 0.
            Assert.Equal(OnTime, Get<Label>(rows[4], Id + "Label.Delay").TextColor);
            Assert.True(Get<Image>(rows[0], Id + "Grid.HintLayout.Image.HintIcon").IsVisible);
            Assert.Equal("notify", ((FileImageSource)Get<Image>(rows[0], Id + "Grid.HintLayout.Image.HintIcon").Source).File);
            // Only departures with notes show the hint icon; row 1 at 08:30 has none.
            Assert.False(Get<Image>(rows[1], Id + "Grid.HintLayout.Image.HintIcon").IsVisible);
            Assert.False(Get<Label>(rows[0], Id + "Label.DateWarning").IsVisible);

            // Cancelled: the cancelled row instead of a delay; unmonitored: no delay.
            Assert.Equal("abgesagt", Get<Label>(rows[2], "DepartureView.Grid.CanceledView.Label.Canceled").Text);
            Assert.False(Get<Label>(rows[2], Id + "Label.Delay").IsVisible);
            Assert.False(((View)Get<Label>(rows[0], "DepartureView.Grid.CanceledView.Label.Canceled").Parent).IsVisible);
            // Row 3 is the AST departure, which has no delay in the data, so no delay is shown.
            Assert.False(Get<Label>(rows[3], Id + "Label.Delay").IsVisible);

            Assert.Contains("Weitere Abfahrten", session.Run("show"));
            // Taps the row by its printed text, since the more row is matched by text here.
            session.Run("tap Weitere Abfahrten");
            rows = Rows();
            // 20 departures plus the more row. The 13 departures of 14.12 fill rows 0 to 12, so
            // row 13 is the next day's 08:00 and carries the date warning 15.12.26.
            Assert.Equal(21, rows.Count);
            Assert.Equal("08:00", Text(Get<Label>(rows[13], Id + "Label.DepTime")));
            Label date = Get<Label>(rows[13], Id + "Label.DateWarning");
            Assert.True(date.IsVisible);
            Assert.Equal("15.12.26", date.Text);
        }

        [Fact]
        public void DepartureDetailShowsTheOverviewTheNoteTeaserAndTheTimelineInRealtimeColours()
        {
            HostSession session = OpenResults();
            // Opens the 08:00 departure, the one with two notes and two next stops.
            string screen = session.Run("tap 08:00");

            View overview = Get<View>(Screen.TopPage(), "DepartureDetailHeaderView.View.DepartureOverview");
            // In the detail overview the line label reads "5, Hauptbahnhof", without the
            // "Richtung" the list row shows.
            Assert.Equal(new[] { "08:00", "08:03", "Steig 2", "5, Hauptbahnhof" },
                new[] { "Label.DepTime", "Label.Delay", "Label.Platform", "Label.LineNumber" }.Select(l => Text(Get<Label>(overview, Id + l))));
            string teaser = "Der Aufzug am Klinikum ist außer Betrieb." + new string('x', 100);
            // The teaser is the plain note text cut after 120 characters with " ..." appended; the
            // 121st character must not appear.
            Assert.Contains(teaser.Substring(0, 120) + " ...", screen);
            Assert.DoesNotContain(teaser.Substring(0, 121), screen);
            // The "1/2" label counts through the two notes and is drawn in Color.Red.
            Label count = All(Screen.TopPage()).OfType<Label>().Single(l => l.Text == "1/2");
            Assert.Equal(Color.Red, count.TextColor);

            // The timeline: departure point, then the next stops; realtime where monitored, coloured by delay.
            List<string> stops = All(Screen.TopPage()).OfType<Label>().Where(l => l.AutomationId == "DepartureDetailContentView.Label.StopName").Select(l => l.Text).ToList();
            Assert.Equal(new[] { "Zenrau, Klinikum", "Zenrau, Rathaus", "Zenrau, Hauptbahnhof" }, stops);
            List<Label> times = All(Screen.TopPage()).OfType<Label>().Where(l => l.AutomationId == "ContentView.TimeView.Label.RealtimeDelay").ToList();
            // Klinikum 08:00+3 gives 08:03, Rathaus 08:04−1 gives 08:03, and Hauptbahnhof, which
            // has no delay of its own, shows 08:10+3 = 08:13.
            Assert.Equal(new[] { "08:03", "08:03", "08:13" }, times.Select(l => l.Text));
            // The timeline colours a 3-minute delay Delayed, while the list row showed that same
            // delay as OnTime. The early Rathaus stop counts as on time.
            Assert.Equal(new[] { Delayed, OnTime, Delayed }, times.Select(l => l.TextColor));

            // Tapping the counter opens the notes page, which also shows the second note's header
            // and text.
            screen = session.Run("tap 1/2");
            Assert.Contains("Meldungen", screen);
            Assert.Contains("Rathaus entfällt.", screen);
            Assert.Contains("Bau", screen);
        }

        [Fact]
        public void UnmonitoredAndCancelledDeparturesOpenWithPlannedTimesOnly()
        {
            HostSession session = OpenResults();

            // -1 is the unmonitored realtime; the overview and the timeline show planned times.
            string screen = session.Run("tap AST 7, Richtung Universität");
            // LastError stays null when the tap raised no error while opening the page.
            Assert.Null(session.LastError);
            Assert.Contains("AST 7, Universität", screen);
            // The screen prints an AutomationId only for elements that have text, so
            // "RealtimeDelay" missing means no realtime time is shown.
            Assert.DoesNotContain("RealtimeDelay", screen);
            Assert.Contains("10:10", screen);
            // Get searches hidden elements too, so it finds the overview's delay label and can
            // check that it is hidden.
            Assert.False(Get<Label>(Screen.TopPage(), Id + "Label.Delay").IsVisible);

            session.Run("back");
            screen = session.Run("tap 09:00");
            Assert.Null(session.LastError);
            Assert.Contains("abgesagt", screen);
            Assert.DoesNotContain("RealtimeDelay", screen);
            // The cancelled departure still lists its next stop at the planned 09:05.
            Assert.Contains("09:05", screen);
        }
    }
}
