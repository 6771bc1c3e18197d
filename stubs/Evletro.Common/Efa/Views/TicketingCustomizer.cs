// Stands in for the vendor framework library: the ticket panel of trips, which apps customise.
using System.Windows.Input;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Common.Efa.Views
{
    /// <summary>The app's customizer (the config's Ticketing_Customizer) builds the panels.</summary>
    public class TicketingCustomizer
    {
        public virtual Layout<View> GetTicketInfoForTripOverview(Trip trip, ICommand ticketButtonClickedCommand) => null;

        public virtual Ticket GetMostImportantTicket(Trip trip) => null;

        public virtual Layout<View> GetTicketInfoForTripDetailOverview(Trip trip, ICommand ticketButtonClickedCommand) => null;
    }
}
