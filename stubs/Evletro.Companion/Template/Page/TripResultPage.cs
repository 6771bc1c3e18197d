// Stands in for the vendor framework library: the trip results page.
using System;
using System.Linq;
using System.Threading.Tasks;
using Com.Evletro.Common.Commands;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Content;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Controller.Page;
using Com.Evletro.Companion.Efa.Views.Trips;
using Com.Evletro.Companion.ViewModels.Trips;
using Com.Evletro.Companion.Views;
using Xamarin.Forms;
using I18n = Com.Evletro.Common.I18n.I18n;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>
    /// Origin and destination, the first / earlier / later / last bar and the list of the controller's active
    /// results (day headers, trips, the alternatives header and its trips); a toolbar item saves the connection
    /// as a favourite. The search starts at once with the chosen "DateTimeSetting" (now when none is chosen).
    /// </summary>
    public class TripResultPage : ContentPage, ITripPageControllerListener
    {
        private readonly Odv _origin;
        private readonly Odv _destination;
        private readonly TripPageController _controller;
        private readonly ListView _list;
        private readonly Label _noTrips;
        private readonly ToolbarItem _favouriteItem;

        public TripResultPage(Odv origin, Odv destination)
        {
            Title = I18n.Get("TripResultPage_Title");
            _origin = origin;
            _destination = destination;
            var dateTime = GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting") as DateTimeSetting ?? new DateTimeSetting();

            var header = new StackLayout { Padding = new Thickness(12, 6), BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"] };
            header.Children.Add(HeaderLabel(I18n.Get("OriginLabel") + " " + origin.FullName, "TripResultPage.Label.Origin"));
            header.Children.Add(HeaderLabel(I18n.Get("DestinationLabel") + " " + destination.FullName, "TripResultPage.Label.Destination"));
            header.Children.Add(HeaderLabel(I18n.Get(dateTime.IsDeparture ? "DateTime_Departure" : "DateTime_Arrival") + " "
                + dateTime.DateTime.ToString("ddd, dd.MM.yy, HH:mm", I18n.CULTURE), "TripResultPage.Label.DateTime"));

            TripResultOptionView options = TripResultOptionView.CreateInstance();
            options.OptionTapped += (sender, option) => Run(_controller.RequestMoreTrips(option));

            _list = new ListView { HasUnevenRows = true, SelectionMode = ListViewSelectionMode.None, ItemTemplate = new RowTemplateSelector(), AutomationId = "TripResultPage.List" };
            _noTrips = new Label { Text = I18n.Get("TripResultPage_NoTrips"), IsVisible = false, Margin = new Thickness(12), AutomationId = "TripResultPage.Label.NoTrips" };

            _favouriteItem = new ToolbarItem { AutomationId = "TripResultPage.Toolbar.Favourite", Command = new Command(SaveFavourite) };
            ToolbarItems.Add(_favouriteItem);
            ShowFavouriteState();

            Content = new StackLayout { Spacing = 0, Children = { header, options, _noTrips, _list } };

            _controller = TripPageController.CreateInstance();
            _controller.ControllerListener = this;
            Run(_controller.RequestTrips(origin, destination, dateTime.DateTime, dateTime.IsDeparture));
        }

        private static Label HeaderLabel(string text, string automationId)
        {
            return new Label { Text = text, TextColor = Color.White, AutomationId = automationId };
        }

        /// <summary>Waits on the main thread for a request, so the results are on screen when it ends.</summary>
        private async void Run(Task request)
        {
            await request;
            _noTrips.IsVisible = !(_controller.ActiveTripResults?.Items.Count > 0);
        }

        /// <summary>Called off the main thread when the active category's results changed.</summary>
        public void OnCommandTriggered(object sender, EvletroCommand command)
        {
            if (command.Action != EvletroCommandAction.NEW_TRIP_RESULTS)
                return;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (_list.ItemsSource != _controller.ActiveTripResults.Items)
                    _list.ItemsSource = _controller.ActiveTripResults.Items;
            });
        }

        private bool IsFavourite()
        {
            return ProfileManager.Instance.FavouriteConnections.Any(f => f.Origin?.Id == _origin.Id && f.Destination?.Id == _destination.Id && f.Vias.Count == 0);
        }

        private void SaveFavourite()
        {
            if (!IsFavourite())
            {
                ProfileManager.Instance.FavouriteConnections.Add(new FavouriteConnection { Origin = _origin, Destination = _destination });
                ProfileManager.Instance.Save();
            }
            ShowFavouriteState();
        }

        private void ShowFavouriteState()
        {
            _favouriteItem.Text = I18n.Get(IsFavourite() ? "TripResultPage_FavouriteSaved" : "TripResultPage_SaveFavourite");
        }

        /// <summary>The app's day header for PT_HEADER rows, a plain header for ALTERNATIVE_TRIP rows, the app's trip view for trips.</summary>
        private class RowTemplateSelector : DataTemplateSelector
        {
            private readonly DataTemplate _dayHeader = new DataTemplate(() => new ViewCell { View = InstanceResolver.Create<TripViewPTHeaderView>() });
            private readonly DataTemplate _alternativesHeader = new DataTemplate(() => new ViewCell
            {
                View = new Label { Text = I18n.Get("TripResultPage_AlternativeTrips"), Margin = new Thickness(10, 11), AutomationId = "TripResultPage.Label.Alternatives" }
            });
            private readonly DataTemplate _trip = new DataTemplate(() => new ViewCell { View = InstanceResolver.Create<TripView>() });

            protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
            {
                switch ((item as TripViewModel)?.ViewType)
                {
                    case TripViewModel.TripViewType.PT_HEADER:
                        return _dayHeader;
                    case TripViewModel.TripViewType.ALTERNATIVE_TRIP:
                        return _alternativesHeader;
                    default:
                        return _trip;
                }
            }
        }
    }
}
