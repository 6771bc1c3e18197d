/*
 * Tests the ticket panel of a found trip and the purchased-ticket pages. The journey JSON is
 * written with single quotes, and each test turns them into double quotes before starting.
 * OpenTickets chooses a trip from Altmarkt, searches and opens the panel. AssertHighlighted then
 * checks the header label's font and colour through HostSession.Find. The purchase test puts a
 * ticket into the shared TicketShop singleton and removes it in finally.
 */
using System;
using Mentz.Companion.Ticketing;
using Xamarin.Forms;
using Xunit;
using ZenreVia.Host;

namespace ZenreVia.Tests
{
    public class TicketTests
    {
        // Trips from Altmarkt: to Bahnhof in 3 zones (single tickets split by a day ticket), to Chausseehaus with
        // unit 7, to Dorfplatz with no unit.
        private const string Journeys = @"{
          'stops': [{'id':'a','name':'Altmarkt','place':'Zenrau'},{'id':'b','name':'Bahnhof','place':'Zenrau'},
                    {'id':'c','name':'Chausseehaus','place':'Zenrau'},{'id':'d','name':'Dorfplatz','place':'Zenrau'}],
          'lines': [{'id':'t1','number':'1','name':'Tram 1','mode':4,'net':'zvg'}],
          'tariffs': {
            'drei': {'zones':['101','102','103'],'units':'3','tickets':[
              {'uid':'1','name':'Einzel-Ticket','fare':3.6,'section':'Ticket.SingleTrip'},
              {'uid':'2','name':'Tages-Ticket','fare':9.0,'section':'Ticket.DayTicket'},
              {'uid':'3','name':'Einzel-Ticket Kind','fare':2.1,'section':'Ticket.SingleTrip'}]},
            'netz': {'zones':['101','102'],'units':'7','tickets':[{'uid':'4','name':'Einzel-Ticket','fare':6.8,'section':'Ticket.SingleTrip'}]},
            'kurz': {'zones':['101'],'tickets':[{'uid':'5','name':'Kurzstrecke','fare':1.8,'section':'Ticket.SingleTrip'}]}},
          'trips': [
            {'tariff':'drei','legs':[{'line':'t1','from':'a','dep':'10:00','to':'b','arr':'10:10'}]},
            {'tariff':'netz','legs':[{'line':'t1','from':'a','dep':'10:00','to':'c','arr':'10:30'}]},
            {'tariff':'kurz','legs':[{'line':'t1','from':'a','dep':'10:00','to':'d','arr':'10:05'}]}]
        }";

        /// <summary>Searches the trips from Altmarkt to the stop on the trip search page and taps the first one's ticket panel.</summary>
        private static string OpenTickets(HostSession session, string destination)
        {
            // Hour 0 searches from midnight today, and each destination has a single trip at
            // 10:00.
            TestApp.ChooseTrip("a", destination, 0);
            session.Run("tap Verbindung suchen");
            return session.Run("tap Tickets");
        }

        /// <summary>The active section's title is bold in the primary colour, the others plain white.</summary>
        private static void AssertHighlighted(string section, bool highlighted)
        {
            // Looks up the header label by the section value used in the tariff's tickets.
            var title = (Label)HostSession.Find("RALSATOTicketHeaderItem.Label." + section).Element;
            Assert.Equal(highlighted ? FontAttributes.Bold : FontAttributes.None, title.FontAttributes);
            Assert.Equal(highlighted ? (Color)Application.Current.Resources["PrimaryColor"] : Color.White, title.TextColor);
        }

        [Fact]
        public void TicketListShowsTheFirstSectionWithTheZoneLineAndHeadersSwitchSections()
        {
            // Turning single quotes into double quotes makes the constant valid JSON.
            HostSession session = TestApp.Start(Journeys.Replace('\'', '"'));

            string screen = OpenTickets(session, "b");

            Assert.Contains("Einzeltickets", screen);
            Assert.Contains("Tagestickets", screen);
            // The zone line is built from the tariff: units "3" gives "Preisstufe 3", followed by
            // its three zones.
            Assert.Contains("Preisstufe 3 (Waben 101, 102, 103)", screen);
            // Fares use a comma and two decimals, so 2.1 becomes "2,10 €".
            Assert.Contains("2,10 €", screen);
            // Tickets in a section keep their data order, so the 3,60 single ticket comes before
            // the child ticket.
            Assert.True(screen.IndexOf("3,60 €") < screen.IndexOf("Einzel-Ticket Kind"));
            Assert.DoesNotContain("Tages-Ticket", screen);
            AssertHighlighted("Ticket.SingleTrip", true);

            // Tapping the other header switches the list to the day tickets.
            screen = session.Run("tap Tagestickets");

            Assert.Contains("Tages-Ticket", screen);
            Assert.Contains("9,00 €", screen);
            Assert.DoesNotContain("Einzel-Ticket", screen);
            AssertHighlighted("Ticket.DayTicket", true);
            AssertHighlighted("Ticket.SingleTrip", false);
        }

        [Fact]
        public void ZoneLineNamesTheWholeNetworkFromUnitSevenAndOnlyTheZonesWithoutAUnit()
        {
            HostSession session = TestApp.Start(Journeys.Replace('\'', '"'));

            // Units "7" names the whole network instead of listing the zones.
            Assert.Contains("Preisstufe 7 (Gesamtnetz)", OpenTickets(session, "c"));
            // Two backs undo the two taps in OpenTickets and return to the trip search.
            session.Run("back");
            session.Run("back");
            string screen = OpenTickets(session, "d");
            // The 'kurz' tariff has zones but no units, so only the zones appear.
            Assert.Contains("(Waben 101)", screen);
            Assert.DoesNotContain("Preisstufe", screen);
        }

        [Fact]
        public void PurchasedTicketShowsItsValuesFlipsItsCodeAndIsNotSoldAgain()
        {
            HostSession session = TestApp.Start();
            session.Run("menu");
            // The empty-state text needs TicketShop to hold no ticket, which depends on each test
            // removing what it placed.
            Assert.Contains("Sie haben noch keine Tickets gekauft.", session.Run("tap Menu_MyTickets"));
            // ValidatedAt follows the clock, unlike the fixed times, so only the start of the
            // elapsed-time text is checked.
            var ticket = new PurchasedTicket
            {
                ProductName = "Tages-Ticket",
                ValidFrom = new DateTime(2026, 12, 14, 9, 0, 0),
                ValidUntil = new DateTime(2026, 12, 15, 3, 0, 0),
                ZoneFrom = "101",
                ZoneTo = "103",
                TicketHolder = "Erika Mustermann",
                Price = 9,
                PurchasedAt = new DateTime(2026, 12, 14, 8, 55, 0),
                ValidatedAt = DateTime.Now.AddMinutes(-5),
                QrCode = ImageSource.FromFile("qr_4711"),
                HolderBarcode = ImageSource.FromFile("holder_4711")
            };
            // The shop is a shared singleton, so the ticket is removed in finally whatever the
            // assertions do.
            TicketShop.Instance.Place(ticket);
            try
            {
                session.Run("menu");
                session.Run("tap Menu_MyTickets");
                string screen = session.Run("tap Tages-Ticket");

                // Times are shown as dd.MM.yyyy HH:mm. The holder notice is split with
                // Environment.NewLine.
                foreach (string line in new[] { "Gültig ab 14.12.2026 09:00", "Von: 101", "Nach: 103", "Gültig bis 15.12.2026 03:00",
                    "Ticketinhaber: Erika Mustermann", "9,00 €", "Gekauft am 14.12.2026 08:55", "Entwertet vor 0:0", "qr_4711",
                    "Lichtbildausweis." + Environment.NewLine + "Es ist nicht übertragbar." + Environment.NewLine + "Bitte" })
                    Assert.Contains(line, screen);
                // Fields left unset (via, place, stop) show no row, the holder barcode stays
                // hidden until the code is flipped, and no literal "\n" escape may appear.
                foreach (string hidden in new[] { "Über:", "Ort:", "Haltestelle:", "holder_4711", "Abonnement kündigen", "\\n" })
                    Assert.DoesNotContain(hidden, screen);

                // Tapping the QR code switches to the holder barcode, and tapping that switches
                // back.
                screen = session.Run("tap qr_4711");
                Assert.Contains("holder_4711", screen);
                Assert.DoesNotContain("qr_4711", screen);
                Assert.Contains("qr_4711", session.Run("tap holder_4711"));

                // Buying again is refused, and the shop still holds just the one ticket.
                Assert.Contains("Der Kauf ist nicht möglich.", session.Run("tap Erneut kaufen"));
                Assert.Single(TicketShop.Instance.PurchasedTickets);
            }
            finally
            {
                TicketShop.Instance.Remove(ticket);
            }
        }
    }
}
