// Stands in for the vendor framework library: the app's main page, a flyout menu over a navigation stack that starts at the trip search.
using System;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class MainPage : FlyoutPage
    {
        private readonly StackLayout _menu = new StackLayout();

        public MainPage()
        {
            AddMenuEntry("Menu_TripSearch", () => new TripSearchPage());
            AddMenuEntry("Menu_Departures", () => new DepartureInputPage());
            AddMenuEntry("Menu_Disruptions", () => new DisruptionPage());
            AddMenuEntry("Menu_Favourites", () => new FavouritesPage());
            AddMenuEntry("Menu_MyTickets", () => new MyTicketsPage());
            Flyout = new ContentPage { Title = Common.I18n.I18n.Get("Menu_Title"), Content = new ScrollView { Content = _menu } };
            Detail = new NavigationPage(new TripSearchPage());
        }

        /// <summary>The flyout's content: the menu entries, then the personal area cards.</summary>
        protected StackLayout Menu => _menu;

        private void AddMenuEntry(string key, Func<ContentPage> createPage)
        {
            var entry = new Label { Text = Common.I18n.I18n.Get(key), AutomationId = key };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                Detail = new NavigationPage(createPage());
                IsPresented = false;
            };
            entry.GestureRecognizers.Add(tap);
            _menu.Children.Add(entry);
        }
    }
}
