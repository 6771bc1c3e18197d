// Stands in for the vendor framework library: a trip in the trip result list.
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Trips
{
    /// <summary>
    /// One trip of the result list, bound to its TripViewModel. The constructor creates
    /// _rootGrid as the content and calls InitLayout, then InitContent.
    /// </summary>
    public class TripView : ContentView
    {
        // Binding paths: the trip view model's properties.
        protected const string ViewClickCommand = "ViewClickCommand";
        protected const string MotLayout = "MotLayout";
        protected const string TripDepartureTime = "TripDepartureTime";
        protected const string TripDepartureRealtime = "TripDepartureRealtime";
        protected const string TripDepartureDelayColor = "TripDepartureDelayColor";
        protected const string IsTripDepartureDelayVisible = "IsTripDepartureDelayVisible";
        protected const string TripDepartureDateDifference = "TripDepartureDateDifference";
        protected const string IsTripDepartureDateDifferenceVisible = "IsTripDepartureDateDifferenceVisible";
        protected const string TripArrivalTime = "TripArrivalTime";
        protected const string TripArrivalRealtime = "TripArrivalRealtime";
        protected const string TripArrivalDelayColor = "TripArrivalDelayColor";
        protected const string IsTripArrivalDelayVisible = "IsTripArrivalDelayVisible";
        protected const string TripArrivalDateDifference = "TripArrivalDateDifference";
        protected const string IsTripArrivalDateDifferenceVisible = "IsTripArrivalDateDifferenceVisible";
        protected const string TripDuration = "TripDuration";
        protected const string TripInterchanges = "TripInterchanges";
        protected const string ShowTickets = "ShowTickets";
        protected const string TicketInfoLayout = "TicketInfoLayout";
        protected const string TicketButtonClickedCommand = "TicketButtonClickedCommand";

        protected Grid _rootGrid;
        protected View _mainLayout;

        public TripView()
        {
            _rootGrid = new Grid();
            Content = _rootGrid;
            InitLayout();
            InitContent();
        }

        protected virtual void InitLayout()
        {
            _rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            _rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        }

        /// <summary>Times and line icons (tap opens the trip), then the ticket info.</summary>
        protected virtual void InitContent()
        {
            var main = new StackLayout();
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, ViewClickCommand);
            main.GestureRecognizers.Add(tap);
            main.Children.Add(GetTimeView());
            var mot = new ContentView();
            mot.SetBinding(ContentView.ContentProperty, MotLayout);
            main.Children.Add(mot);
            _rootGrid.Children.Add(main, 0, 0);
            _mainLayout = main;
            AddTicketInfo();
        }

        protected virtual View GetTimeView()
        {
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
            foreach (string path in new[] { TripDepartureTime, TripArrivalTime, TripDuration })
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, path);
                layout.Children.Add(label);
            }
            return layout;
        }

        protected virtual void AddTicketInfo()
        {
            View separator = GetTicketInfoSeparator();
            separator.SetBinding(IsVisibleProperty, ShowTickets);
            _rootGrid.Children.Add(separator, 1, 0);
            var ticketInfo = new ContentView();
            ticketInfo.SetBinding(IsVisibleProperty, ShowTickets);
            ticketInfo.SetBinding(ContentView.ContentProperty, TicketInfoLayout);
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, TicketButtonClickedCommand);
            ticketInfo.GestureRecognizers.Add(tap);
            _rootGrid.Children.Add(ticketInfo, 2, 0);
        }

        protected virtual View GetTicketInfoSeparator()
        {
            return new BoxView { WidthRequest = 1, Color = Color.Gray };
        }
    }
}
