// Stands in for the vendor framework library: the departure search page (the menu's departures entry).
using Com.Evletro.Companion.Views;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>The app's departure header for choosing the departure point and time; its search opens the results.</summary>
    public class DepartureInputPage : ContentPage
    {
        private readonly DeparturePageHeaderView _header;

        public DepartureInputPage()
        {
            Title = Common.I18n.I18n.Get("DepartureInputPage_Title");
            _header = DeparturePageHeaderView.CreateInstance(DeparturePageHeaderView.DeparturePageType.DepartureInput, false);
            Content = new ScrollView { Content = _header };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _header.RefreshContent();
        }
    }
}
