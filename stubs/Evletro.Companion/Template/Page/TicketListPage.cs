// Stands in for the vendor framework library: the ticket list of a trip.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class TicketListPage : ContentPage
    {
        public TicketListPage(Trip trip)
        {
            Title = Common.I18n.I18n.Get("TicketListPage_Title");
        }
    }
}
