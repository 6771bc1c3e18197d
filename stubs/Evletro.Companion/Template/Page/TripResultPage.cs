// Stands in for the vendor framework library: the trip results page.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class TripResultPage : ContentPage
    {
        public TripResultPage(Odv origin, Odv destination)
        {
            Title = Common.I18n.I18n.Get("TripResultPage_Title");
        }
    }
}
