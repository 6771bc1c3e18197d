// Stands in for the vendor framework library: the favourites page.
using System.Linq;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Efa.Views.Point;
using Com.Evletro.Companion.Efa.Views.Trips;
using Com.Evletro.Companion.ViewModels.Point;
using Com.Evletro.Companion.ViewModels.Trips;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>
    /// The saved connections (tapping one fills the trip search with it) and the saved stops
    /// (tapping one opens its departures). A favourite icon removed here keeps its row until the
    /// page shows again, so a second tap adds the entry back.
    /// </summary>
    public class FavouritesPage : ContentPage
    {
        private readonly ListView _connections;
        private readonly Label _noConnections;
        private readonly StackLayout _stops = new StackLayout { Spacing = 0 };
        private readonly Label _noStops;

        public FavouritesPage()
        {
            Title = Common.I18n.I18n.Get("FavouritesPage_Title");
            _connections = new ListView
            {
                AutomationId = "FavouritesPage.List.Connections",
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(() => InstanceResolver.Create<FavouriteConnectionViewCell>())
            };
            _connections.ItemTapped += (sender, e) => OpenConnection(((FavouriteConnectionViewModel)e.Item).FavouriteConnection);
            _noConnections = new Label { Text = Common.I18n.I18n.Get("FavouritesPage_NoConnections"), AutomationId = "FavouritesPage.Label.NoConnections" };
            _noStops = new Label { Text = Common.I18n.I18n.Get("FavouritesPage_NoStops"), AutomationId = "FavouritesPage.Label.NoStops" };
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { Text = Common.I18n.I18n.Get("FavouritesPage_Connections"), FontAttributes = FontAttributes.Bold },
                        _noConnections,
                        _connections,
                        new Label { Text = Common.I18n.I18n.Get("FavouritesPage_Stops"), FontAttributes = FontAttributes.Bold },
                        _noStops,
                        _stops
                    }
                }
            };
            Refresh();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Refresh();
        }

        /// <summary>Lists the profile's favourites.</summary>
        private void Refresh()
        {
            var connections = ProfileManager.Instance.FavouriteConnections;
            _connections.ItemsSource = connections.Select(c => InstanceResolver.Create<FavouriteConnectionViewModel>(c, null)).ToList();
            _connections.IsVisible = connections.Count > 0;
            _noConnections.IsVisible = connections.Count == 0;

            var stops = ProfileManager.Instance.FavouriteOdvs;
            _stops.Children.Clear();
            for (int i = 0; i < stops.Count; i++)
            {
                FavouriteOdv favourite = stops[i];
                var row = InstanceResolver.Create<FavoriteOdvView>();
                row.AutomationId = "FavouritesPage.Stop." + i;
                row.BindingContext = OdvViewModel.CreateInstance(favourite.Point);
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => OpenDepartures(favourite);
                row.GestureRecognizers.Add(tap);
                _stops.Children.Add(row);
            }
            _noStops.IsVisible = stops.Count == 0;
        }

        private void OpenConnection(FavouriteConnection connection)
        {
            GlobalDataManager.Instance.SetGlobalValue("Origin", connection.Origin);
            GlobalDataManager.Instance.SetGlobalValue("Destination", connection.Destination);
            Navigation.PushAsync(new TripSearchPage());
        }

        private void OpenDepartures(FavouriteOdv favourite)
        {
            GlobalDataManager.Instance.SetGlobalValue("DeparturePoint", favourite.Point);
            Navigation.PushAsync(new DepartureResultPage());
        }
    }
}
