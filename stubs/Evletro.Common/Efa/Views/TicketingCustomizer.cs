// Stands in for the vendor framework library: the ticket panel of trips, which apps customise.
using System.Linq;
using System.Windows.Input;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Common.Efa.Views
{
    public class TicketingCustomizer
    {
        public virtual Layout<View> GetTicketInfoForTripOverview(Trip trip, ICommand ticketButtonClickedCommand)
        {
            return GetTicketInfoForTripDetailOverview(trip, ticketButtonClickedCommand);
        }

        public virtual Ticket GetMostImportantTicket(Trip trip)
        {
            return trip?.Tickets?.FirstOrDefault();
        }

        public virtual Layout<View> GetTicketInfoForTripDetailOverview(Trip trip, ICommand ticketButtonClickedCommand)
        {
            Ticket ticket = GetMostImportantTicket(trip);
            var layout = new StackLayout();
            if (ticket != null)
            {
                layout.Children.Add(new Label { Text = ticket.Name + " " + ticket.FormattedFare });
            }
            layout.GestureRecognizers.Add(new TapGestureRecognizer { Command = ticketButtonClickedCommand });
            return layout;
        }
    }
}
