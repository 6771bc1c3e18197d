// Stands in for the vendor framework library: the stop timeline of the departure detail page.
using System.Collections.Generic;
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.Efa.Views.Trips;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Departures
{
    /// <summary>
    /// The departure point and its next stops, one row each: time column, drawing column, stop
    /// name. InitContent adds the rows through AddSingleDepartureEventView.
    /// </summary>
    public class DepartureDetailContentView : ContentView
    {
        protected Departure _departure;
        /// <summary>The stop given to the constructor; the timeline itself does not use it.</summary>
        protected Odv _nextStop;
        protected Odv _currentOdv;
        protected bool _isFirst;
        protected double _timeColumnWidth = 60;
        protected TripEventDrawingHelper _drawingHelper;

        private readonly StackLayout _rowsLayout;

        public DepartureDetailContentView(Departure departure, Odv nextStop = null)
        {
            _departure = departure;
            _nextStop = nextStop;
            _rowsLayout = new StackLayout { Spacing = 0 };
            Content = _rowsLayout;
            _drawingHelper = new TripEventDrawingHelper();
            CustomizeDrawingHelper();
            InitContent();
        }

        protected virtual void InitContent()
        {
            if (_departure == null || _departure.DeparturePoint == null)
                return;
            var odvs = new List<Odv> { _departure.DeparturePoint };
            if (_departure.NextStops != null)
                odvs.AddRange(_departure.NextStops);
            _isFirst = true;
            foreach (Odv odv in odvs)
            {
                _currentOdv = odv;
                AddSingleDepartureEventView(GetTripEventDrawingType());
            }
        }

        /// <summary>
        /// Start for the departure point, End for the last next stop, Inclusive when the departure
        /// point is the only stop, Inbetween otherwise.
        /// </summary>
        protected virtual TripEventDrawingHelper.TripEventDrawingType GetTripEventDrawingType()
        {
            bool hasNextStops = _departure.NextStops != null && _departure.NextStops.Count > 0;
            if (_isFirst)
                return hasNextStops ? TripEventDrawingHelper.TripEventDrawingType.StartPoint : TripEventDrawingHelper.TripEventDrawingType.Inclusive;
            return hasNextStops && _departure.NextStops.Last() == _currentOdv ? TripEventDrawingHelper.TripEventDrawingType.EndPoint : TripEventDrawingHelper.TripEventDrawingType.Inbetween;
        }

        protected virtual View GetTimeView(TripEventDrawingHelper.TripEventDrawingType drawingType)
        {
            var timeView = new StackLayout();
            View plannedTimeView = GetPlannedTimeView();
            SetViewAlignment(plannedTimeView, drawingType, timeView);
            timeView.Children.Add(plannedTimeView);
            return timeView;
        }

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
