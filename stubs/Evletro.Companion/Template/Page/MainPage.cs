// Stands in for the vendor framework library: the app's main page, a flyout menu over a navigation stack that starts at the trip search.
using System;
using System.Collections.Generic;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Efa.Views.PersonalArea;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class MainPage : FlyoutPage
    {
        private readonly StackLayout _menu = new StackLayout();
        private readonly StackLayout _personalArea = new StackLayout();

        public MainPage()
        {
            AddMenuEntry("Menu_TripSearch", () => new TripSearchPage());
            AddMenuEntry("Menu_Departures", () => new DepartureInputPage());
            AddMenuEntry("Menu_Disruptions", () => new DisruptionPage());
            AddMenuEntry("Menu_Favourites", () => new FavouritesPage());
            AddMenuEntry("Menu_MyTickets", () => new MyTicketsPage());
            _menu.Children.Add(_personalArea);
            Flyout = new ContentPage { Title = Common.I18n.I18n.Get("Menu_Title"), Content = new ScrollView { Content = _menu } };
            Detail = new NavigationPage(new TripSearchPage());
            IsPresentedChanged += (sender, e) =>
            {
                if (IsPresented)
                    RefreshPersonalArea();
            };
        }

        /// <summary>
        /// Rebuilds the personal area from the profile: the app's card per favourite stop with its
        /// next departures, then the app's card for disruptions on the favourite lines.
        /// </summary>
        private void RefreshPersonalArea()
        {
            _personalArea.Children.Clear();
            List<FavouriteOdv> favourites = ProfileManager.Instance.FavouriteOdvs;
            for (int i = 0; i < favourites.Count; i++)
            {
                var card = InstanceResolver.Create<PersonalAreaOdv>(favourites[i], i);
                card.LoadDepartures();
                _personalArea.Children.Add(card);
            }
            var disruptions = InstanceResolver.Create<PersonalAreaDisruption>();
            disruptions.Refresh();
            _personalArea.Children.Add(disruptions);
        }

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
