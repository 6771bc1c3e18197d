// Stands in for the vendor framework library: the list of a trip's tickets by section.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.ViewModels.Ticketing;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Tickets
{
    /// <summary>
    /// The tickets grouped by section, with the trip's fare zones. The constructor keeps the
    /// data, collects each ticket's units (section, then ticket name) and calls Init.
    /// </summary>
    public class TicketListView : StackLayout
    {
        protected Dictionary<string, List<Ticket>> _sectionizedTickets;
        protected List<string> _tarifZones;
        protected IDictionary<string, Dictionary<string, string>> _units = new Dictionary<string, Dictionary<string, string>>();

        public TicketListView(Dictionary<string, List<Ticket>> sectionizedTickets, List<string> tarifZones = null)
        {
            _sectionizedTickets = sectionizedTickets;
            _tarifZones = tarifZones;
            if (sectionizedTickets != null)
            {
                foreach (var section in sectionizedTickets)
                {
                    var units = new Dictionary<string, string>();
                    foreach (Ticket ticket in section.Value ?? new List<Ticket>())
                    {
                        if (ticket.Name != null && ticket.Units != null)
                            units[ticket.Name] = ticket.Units;
                    }
                    _units[section.Key] = units;
                }
            }
            Init();
        }

        protected virtual void Init() { }

        protected virtual void InitLayout() { }

        protected virtual void InitContent() { }
    }
}
