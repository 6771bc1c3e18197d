// Stands in for the vendor framework library: a trip in the trip result list.
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Trips
{
    /// <summary>
    /// One trip of the result list, bound to its TripViewModel. The constructor creates
    /// _rootGrid as the content and calls InitLayout, then InitContent (the times and line icons,
    /// whose tap opens the trip, then the ticket info).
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

        // The app lays out the row.

        protected virtual void InitLayout() { }

        protected virtual void InitContent() { }

        protected virtual View GetTimeView() => null;

        protected virtual void AddTicketInfo() { }

        protected virtual View GetTicketInfoSeparator() => null;
    }
}
