// Stands in for the vendor framework library: the ticket list of a trip.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Efa.Views.Tickets;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>
    /// The trip's tickets grouped by their section (sections and tickets in the trip's order) with the trip's
    /// fare zones, shown by the app's ticket list view.
    /// </summary>
    public class TicketListPage : ContentPage
    {
        public TicketListPage(Trip trip)
        {
            Title = Common.I18n.I18n.Get("TicketListPage_Title");
            var sections = new Dictionary<string, List<Ticket>>();
            foreach (Ticket ticket in trip.Tickets)
            {
                string section = ticket.Section ?? "";
                if (!sections.TryGetValue(section, out List<Ticket> tickets))
                    sections[section] = tickets = new List<Ticket>();
                tickets.Add(ticket);
            }
            // A trip without zones passes none, as a trip without tickets passes no sections.
            List<string> zones = trip.TarifZones != null && trip.TarifZones.Count > 0 ? trip.TarifZones : null;
            Content = InstanceResolver.Create<TicketListView>(sections, zones);
        }
    }
}
