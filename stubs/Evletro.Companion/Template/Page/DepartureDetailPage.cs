// Stands in for the vendor framework library: the departure detail page.
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Efa.Views.Departures;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>One departure: the app's detail header (overview and notes) above the app's timeline of its stops.</summary>
    public class DepartureDetailPage : ContentPage
    {
        public DepartureDetailPage(Departure departure)
        {
            Title = Common.I18n.I18n.Get("DepartureDetailPage_Title");
            var header = InstanceResolver.Create<DepartureDetailHeaderView>(departure);
            var content = InstanceResolver.Create<DepartureDetailContentView>(departure, null);
            Content = new ScrollView { Content = new StackLayout { Spacing = 12, Children = { header, content } } };
        }
    }
}
