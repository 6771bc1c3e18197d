// Stands in for the vendor framework library: the stop timeline of the departure detail page.
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.Efa.Views.Trips;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Departures
{
    /// <summary>
    /// The departure point and its next stops, one row each: time column, drawing column, stop
    /// name. InitContent adds the rows through AddSingleDepartureEventView. The constructor's next stop is not used.
    /// </summary>
    public class DepartureDetailContentView : ContentView
    {
        protected Departure _departure;
        protected Odv _currentOdv;
        protected bool _isFirst;
        protected double _timeColumnWidth = 60;
        protected TripEventDrawingHelper _drawingHelper;

        private readonly StackLayout _rowsLayout;

        public DepartureDetailContentView(Departure departure, Odv nextStop = null)
        {
            _departure = departure;
            _rowsLayout = new StackLayout { Spacing = 0 };
            Content = _rowsLayout;
            _drawingHelper = new TripEventDrawingHelper();
            CustomizeDrawingHelper();
            InitContent();
        }

        /// <summary>The app adds a row per stop: it sets _currentOdv and calls AddSingleDepartureEventView.</summary>
        protected virtual void InitContent() { }

        protected virtual TripEventDrawingHelper.TripEventDrawingType GetTripEventDrawingType() => default;

        protected virtual View GetTimeView(TripEventDrawingHelper.TripEventDrawingType drawingType) => null;

        protected virtual View GetStopLabel()
        {
            return new Label { Text = _currentOdv.FullName, LineBreakMode = LineBreakMode.WordWrap }
                .SetAutomationProperties("DepartureDetailContentView.Label.StopName");
        }

        /// <summary>
        /// Hook to change the drawing sizes; the helper starts with the app's resource values.
        /// </summary>
        protected virtual void CustomizeDrawingHelper()
        {
        }

        /// <summary>
        /// Adds the row for _currentOdv drawn as the given type.
        /// </summary>
        protected void AddSingleDepartureEventView(TripEventDrawingHelper.TripEventDrawingType type)
        {
            var row = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(_timeColumnWidth) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            row.Children.Add(GetTimeView(type), 0, 0);
            row.Children.Add(_drawingHelper.GetDrawingView(type), 1, 0);
            row.Children.Add(GetStopLabel(), 2, 0);
            _rowsLayout.Children.Add(row);
            _isFirst = false;
        }

        /// <summary>
        /// The planned time of _currentOdv ("HH:mm"); empty when it has none.
        /// </summary>
        protected View GetPlannedTimeView()
        {
            long planned = _currentOdv.PlannedTime;
            return new Label { Text = planned > 0 ? DateTimeHelper.GetTimeString(planned, "HH:mm") : "" }
                .SetAutomationProperties("DepartureDetailContentView.Label.PlannedTime");
        }

        /// <summary>
        /// Aligns a time view and its container with the stop marker, which the drawing puts at
        /// the top of the row.
        /// </summary>
        protected void SetViewAlignment(View view, TripEventDrawingHelper.TripEventDrawingType type, Layout<View> container)
        {
            view.VerticalOptions = LayoutOptions.Start;
            container.VerticalOptions = LayoutOptions.Start;
        }
    }
}
