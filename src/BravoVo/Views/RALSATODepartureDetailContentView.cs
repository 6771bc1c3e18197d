/*
 * Builds the stop-by-stop body of a departure detail screen. InitContent gathers the departure
 * point and its following stops into one ordered list. For each stop it sets _currentOdv and adds
 * one event row, choosing the row's drawing shape from the stop's position. The other overrides
 * read _currentOdv, so they depend on it pointing at the stop currently being added. The time
 * column shows a single label: the colored realtime time when it can be computed, otherwise the
 * styled planned time.
 */
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Efa.Views.Departures;
using Com.Evletro.Companion.Efa.Views.Trips;
using Com.Evletro.Companion.Extensions;
using Com.Evletro.Companion.ViewModels.Departures;
using Xamarin.Forms;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion;
using System.Collections.Generic;
using System.Linq;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util.Logger;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Views;

namespace BravoVo.Views
{
    public class RALSATODepartureDetailContentView : DepartureDetailContentView
    {
        /// <summary>
        /// Holds the departure point followed by each next stop, in display order. InitContent
        /// fills it, and GetTripEventDrawingType uses it to tell the first and last entries apart.
        /// </summary>
        private List<Odv> _odvs;

        public RALSATODepartureDetailContentView(Departure departure, Odv nextStop = null) : base(departure, nextStop)
        {
        }

        protected override void InitContent()
        {
            // The fixed time-column width is set before the early return, so it applies even when
            // no rows are built.
            _timeColumnWidth = 64;

            // Without a departure or next stops, no list is built and no rows are added, and _odvs
            // stays null.
            if (_departure == null || _departure.NextStops == null) return;

            _isFirst = true;

            // The departure point is put first so it gets its own row ahead of the next stops;
            // with three next stops the list holds four entries.
            _odvs = new List<Odv>();
            _odvs.Add(_departure.DeparturePoint);
            foreach (Odv odv in _departure.NextStops)
            {
                _odvs.Add(odv);
            }

            foreach (Odv odv in _odvs)
            {
                // _currentOdv must be set before the drawing type is computed and the row is
                // added, because both read it.
                _currentOdv = odv;
                AddSingleDepartureEventView(GetTripEventDrawingType());
            }


        }

        /// <summary>
        /// Picks the line-drawing shape from the position of _currentOdv. The first entry gives
        /// Inclusive if it is also the last (no next stops), otherwise StartPoint; the last next
        /// stop gives EndPoint; anything else gives Inbetween. For point P with stops A, B, C: P is
        /// StartPoint, A and B are Inbetween, C is EndPoint.
        /// </summary>
        protected override TripEventDrawingHelper.TripEventDrawingType GetTripEventDrawingType()
        {
            TripEventDrawingHelper.TripEventDrawingType type;
            if (_odvs.First() == _currentOdv)
            {
                if (_odvs.Last() == _currentOdv)
                {
                    type = TripEventDrawingHelper.TripEventDrawingType.Inclusive;
                }
                else {
                    type = TripEventDrawingHelper.TripEventDrawingType.StartPoint;
                }
            } else if (_departure.NextStops.Last() == _currentOdv) {
                type = TripEventDrawingHelper.TripEventDrawingType.EndPoint;
            } else { 
                type = TripEventDrawingHelper.TripEventDrawingType.Inbetween;
            }

            return type;
        }

        /// <summary>
        /// Returns a stack holding exactly one time label. The planned label is always built,
        /// styled and aligned, but it is added only when no realtime label with text exists. For
        /// example, a RealTime of -1 skips the realtime label, so the planned time is shown.
        /// </summary>
        protected override View GetTimeView(TripEventDrawingHelper.TripEventDrawingType drawingType)
        {
            var timeView = new StackLayout();

            var plannedTimeLabel = ((Label)GetPlannedTimeView());
            plannedTimeLabel.HorizontalOptions = LayoutOptions.Start;
            plannedTimeLabel.Style = Application.Current.Resources["LabelMediumStyle"] as Style;
            plannedTimeLabel.TextColor = Color.FromHex("#797979");
            plannedTimeLabel.FontAttributes = FontAttributes.Bold;

            SetViewAlignment(plannedTimeLabel, drawingType, timeView);

            Label realtimeTimeLabel = null;
            if (_currentOdv.RealTime != -1)
            {
                realtimeTimeLabel = ((Label)GetRealtimeTimeView());
                realtimeTimeLabel.HorizontalOptions = LayoutOptions.Start;
            }

            // GetRealtimeTimeView returns a blank Label with null Text when its conditions fail,
            // so this null check is what makes the planned time the fallback.
            if (realtimeTimeLabel != null && realtimeTimeLabel.Text != null)
            {
                timeView.Children.Add(realtimeTimeLabel);
            }
            else
            {
                timeView.Children.Add(plannedTimeLabel);
            }

            return timeView;
        }

        protected override View GetStopLabel()
        {
            var label = (Label)base.GetStopLabel();
            label.Style = Application.Current.Resources["LabelMediumStyle"] as Style;
            label.FontAttributes = FontAttributes.Bold;
            label.Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(32, 0, 0, 0);
            return label;
        }

        /// <summary>
        /// Runs the base settings first so these two values win. Pass-through stops then use the
        /// outer vehicle circle radius and the same vertical center as the enter-vehicle circle.
        /// </summary>
        protected override void CustomizeDrawingHelper()
        {
            base.CustomizeDrawingHelper();
            _drawingHelper.PassThroughStopVehicleCircleRadius = _drawingHelper.CircleRadiusVehicleOutside;
            _drawingHelper.PassThroughStopVehicleCircleCenterY = _drawingHelper.EnterVehicleCircleCenterY;
        }

        /// <summary>
        /// Builds a bold HH:mm label of the realtime time, colored as delayed or on time. It
        /// returns a blank Label when the departure is not realtime monitored, is canceled, or
        /// either time is -1 or 0.
        /// </summary>
        public virtual View GetRealtimeTimeView()
        {
            if (_departure.IsRealtimeMonitored && !_departure.IsCanceled && _currentOdv.RealTime != -1 && _currentOdv.PlannedTime != -1 && _currentOdv.RealTime != 0 && _currentOdv.PlannedTime != 0)
            {
                var realtime = _currentOdv.RealTime;
                var planned = _currentOdv.PlannedTime;
                // Delay is realtime minus planned. A minute count above zero selects the delayed
                // color, while a zero or negative (early) count gets the on-time color.
                var delay = realtime - planned;

                string realtimeTime = DateTimeHelper.GetTimeString(realtime, "HH:mm");
                Color realTimeTimeColor;

                if (DateTimeHelper.GetMinutes(delay) > 0)
                {
                    realTimeTimeColor = AppConfig.Instance.Departures_RealtimeDisplayConfig.DelayColorDelayed;
                }
                else
                {
                    realTimeTimeColor = AppConfig.Instance.Departures_RealtimeDisplayConfig.DelayColorOnTime;
                }

                var realtimeTimeLabel = new Label()
                {
                    Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                    TextColor = realTimeTimeColor,
                    Text = realtimeTime,
                    HorizontalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold
                };
                realtimeTimeLabel.SetAutomationProperties("ContentView.TimeView.Label.RealtimeDelay");
                return realtimeTimeLabel;
            }

            return new Label();
        }
    }
}
