// Stands in for the vendor framework library: the trip search page, the main page's start page.
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Views;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class TripSearchPage : ContentPage
    {
        private readonly TripPageHeaderView _header;

        public TripSearchPage()
        {
            Title = Common.I18n.I18n.Get("TripSearchPage_Title");
            _header = TripPageHeaderView.CreateInstance(TripPageType.TRIPFINDER);
            _header.SearchClicked += (sender, e) => Navigation.PushAsync(new TripResultPage(
                (Odv)GlobalDataManager.Instance.GetGlobalValue("Origin"), (Odv)GlobalDataManager.Instance.GetGlobalValue("Destination")));
            Content = new ScrollView { Content = _header };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _header.RefreshContent();
        }
    }
}
