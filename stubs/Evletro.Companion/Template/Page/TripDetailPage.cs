// Stands in for the vendor framework library: the trip detail page.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class TripDetailPage : ContentPage
    {
        public TripDetailPage(Trip trip)
        {
            Title = Common.I18n.I18n.Get("TripDetailPage_Title");
        }
    }
}
