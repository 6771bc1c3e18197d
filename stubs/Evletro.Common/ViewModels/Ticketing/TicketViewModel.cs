// Stands in for the vendor framework library: the view model of one ticket in a ticket list.
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;

namespace Com.Evletro.Common.ViewModels.Ticketing
{
    public class TicketViewModel : ViewModel
    {
        public TicketViewModel(Ticket ticket)
        {
            Ticket = ticket;
        }

        public static TicketViewModel CreateInstance(Ticket ticket)
        {
            return InstanceResolver.Create<TicketViewModel>(ticket);
        }

        public Ticket Ticket { get; }
        public string Name => Ticket.Name;
        public string FormattedFare => Ticket.FormattedFare;
    }
}
