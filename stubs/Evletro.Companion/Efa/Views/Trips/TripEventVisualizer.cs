// Stands in for the vendor framework library: the view of one trip event in the trip detail.
using System;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util.Helpers;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Trips
{
    /// <summary>
    /// Builds the row of one trip event: time column (when ShowTimeView), drawing column and the
    /// instruction view that the event type picks through the Get...InstructionView hooks.
    /// </summary>
    public class TripEventVisualizer
    {
        protected TripEvent _tripEvent;
        protected TripEventType _tripEventType;
        private readonly ITripEventListener _tripEventListener;
        protected TripEventVisualizerParameters _parameters;
        protected TripEventHighlightParameters _highlightParameters;
        protected Style _labelSmallStyleForTripDetails;
        protected Thickness _labelImageMargin = new Thickness(8, 0, 0, 0);
        protected Grid _extenderGrid;
        protected Image _extendImage;
        protected bool _childEventsExpanded;

        protected double _timeViewWidth = 60;
        protected double _spacerInstructionViewLeft = 20;
        protected double _spacerInstructionViewRight = 10;
        protected double _ExitEnterVehicleThicknessTop = 0;
        protected double _spacerInsructionViewLarge = 20;
        protected double _spacerInsructionViewMedium = 10;
        protected double _spacerInsructionViewSmall = 5;

        private View _view;

        public TripEventVisualizer(TripEvent tripEvent, ITripEventListener tripEventListener, TripEventVisualizerParameters parameters)
        {
            _tripEvent = tripEvent;
            _tripEventType = tripEvent.Type;
            _tripEventListener = tripEventListener;
            _parameters = parameters ?? new TripEventVisualizerParameters();
            _highlightParameters = _parameters.HighlightParameters;
            _childEventsExpanded = _parameters.ChildEventsExpanded;
            if (Application.Current != null && Application.Current.Resources.TryGetValue("LabelSmallStyle", out object style))
                _labelSmallStyleForTripDetails = style as Style;
        }

        /// <summary>The event's row, built on first use.</summary>
        public View View => _view ?? (_view = GetView());

        /// <summary>Builds the event's row.</summary>
        public View GetView()
        {
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(_timeViewWidth) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            if (ShowTimeView())
                grid.Children.Add(GetTimeView(), 0, 0);
            grid.Children.Add(new TripEventDrawingHelper().GetDrawingView(GetDrawingType()), 1, 0);
            grid.Children.Add(GetInstructionView(), 2, 0);
            return grid;
        }

        /// <summary>The line starts at boarding and at the origin, ends at the destination and runs through the rest.</summary>
        private TripEventDrawingHelper.TripEventDrawingType GetDrawingType()
        {
            switch (_tripEventType)
            {
                case TripEventType.ENTER_VEHICLE:
                case TripEventType.ENTER_DRIVING:
                case TripEventType.START_WALK: return TripEventDrawingHelper.TripEventDrawingType.StartPoint;
                case TripEventType.EXIT_VEHICLE:
                case TripEventType.END_WALK_AND_REACHED_DESTINATION:
                case TripEventType.EXIT_VEHICLE_AND_REACHED_DESTINATION: return TripEventDrawingHelper.TripEventDrawingType.EndPoint;
                default: return TripEventDrawingHelper.TripEventDrawingType.Inbetween;
            }
        }

        private View GetInstructionView()
        {
            switch (_tripEventType)
            {
                case TripEventType.START_WALK: return GetStartWalkInstructionView();
                case TripEventType.WALK: return GetFootwalkLengthAndWaitingTimeView();
                case TripEventType.WAIT: return GetFootwalkLengthAndWaitingTimeView();
                case TripEventType.TURN_DIRECTION: return GetTurnInstructionView();
                case TripEventType.ENTER_VEHICLE: return GetEnterVehicleInstructionView();
                case TripEventType.ENTER_DRIVING: return GetEnterDrivingInstructionView();
                case TripEventType.PASS_THROUGH_STOP_VEHICLE: return GetPassThroughStopVehicleInstructionView();
                case TripEventType.EXIT_VEHICLE: return GetExitVehicleInstructionView();
                case TripEventType.EXIT_VEHICLE_AND_WALK: return GetExitVehicleAndWalkInstructionView();
                case TripEventType.CONNECTION_INFO_97: return GetConnectionInfo97InstructionView();
                case TripEventType.CONNECTION_INFO_98: return GetConnectionInfo98InstructionView();
                case TripEventType.END_WALK_AND_REACHED_DESTINATION: return GetEndWalkAndReachedDestinationInstructionView();
                case TripEventType.EXIT_VEHICLE_AND_REACHED_DESTINATION: return GetExitVehicleAndReachedDestinationInstructionView();
                default: return new ContentView();
            }
        }

        // Instruction views: the app builds them all; the base keeps the end of a walk and the walk's length.

        protected virtual View GetEnterVehicleInstructionView() => null;

        protected virtual View GetEnterDrivingInstructionView() => null;

        protected virtual View GetExitVehicleInstructionView() => null;

        protected virtual View GetPassThroughStopVehicleInstructionView() => null;

        protected virtual View GetExitVehicleAndWalkInstructionView() => null;

        protected virtual View GetStartWalkInstructionView() => null;

        /// <summary>The destination's name and platform; tapping opens the context menu.</summary>
        protected virtual View GetEndWalkAndReachedDestinationInstructionView()
        {
            var layout = new StackLayout { Spacing = 0, Margin = new Thickness(_spacerInstructionViewLeft, 0, _spacerInstructionViewRight, _spacerInsructionViewLarge) };
            layout.GestureRecognizers.Add(CreateTapGestureRecognizerForContextMenu(_tripEvent));
            layout.Children.Add(GetLocationNameLabel());
            if (!string.IsNullOrEmpty(_tripEvent.Location?.PlatformString))
                layout.Children.Add(GetPlatformLabel());
            return layout;
        }

        protected virtual StackLayout GetExitVehicleAndReachedDestinationInstructionView() => null;

        protected virtual View GetTurnInstructionView() => null;

        protected virtual View GetConnectionInfo97InstructionView() => null;

        protected virtual View GetConnectionInfo98InstructionView() => null;

        /// <summary>The walk's (or wait's) distance and duration.</summary>
        protected virtual StackLayout GetFootwalkLengthAndWaitingTimeView()
        {
            var layout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0, _spacerInsructionViewSmall, 0, 0),
                Margin = new Thickness(_spacerInstructionViewLeft, 0, _spacerInstructionViewRight, _spacerInsructionViewSmall)
            };
            string duration = DateTimeHelper.GetDurationStringFromDuration(_tripEvent.Duration);
            string text = _tripEvent.Distance > 0
                ? I18n.Get("TripDetail_ExtenderView_DistanceAndDurationTemplate").Replace("-Distance-", _tripEvent.GetFormattedDistance()).Replace("-Duration-", duration)
                : duration;
            layout.Children.Add(new Label { Text = text, Style = _labelSmallStyleForTripDetails }.SetAutomationProperties("ContentView.Label.FootwalkLengthAndWaitingTime"));
            return layout;
        }

        // Parts of the instruction views, built by the app.

        protected virtual View GetBookingView(BookingInfo bookingInfo) => null;

        protected virtual Grid GetNoteIndicatorView() => null;

        protected virtual View GetReportIndicatorView() => null;

        /// <summary>The row that shows and hides the child events; tapping it calls ToggleExtenderViewState.</summary>
        protected virtual View GetExtenderView() => null;

        protected virtual View GetExtenderViewLabel() => null;

        protected virtual View GetTimeView() => null;

        protected virtual bool ShowTimeView() => false;

        protected virtual View GetDayChangeView() => null;

        protected virtual Label GetLocationNameLabel() => null;

        protected virtual Label GetLocationNamePredecessorLabel() => null;

        protected virtual Image GetMotIcon() => null;

        protected virtual ImageSource GetNotifyPriorityImageSource() => null;

        // Helpers.

        protected bool IsHighlighted()
        {
            return _highlightParameters.HighlightedTripEvent != null && _highlightParameters.HighlightedTripEvent == _tripEvent;
        }

        protected bool HasChildEvents()
        {
            return _tripEvent.ChildEvents != null && _tripEvent.ChildEvents.Count > 0;
        }

        /// <summary>Flips the child events between shown and hidden and tells the listener.</summary>
        protected void ToggleExtenderViewState()
        {
            _childEventsExpanded = !_childEventsExpanded;
            _parameters.ChildEventsExpanded = _childEventsExpanded;
            if (_extendImage != null)
                _extendImage.Rotation = _childEventsExpanded ? 180 : 0;
            _tripEventListener?.OnChildEventsToggled(_tripEvent, _childEventsExpanded);
        }

        /// <summary>The turn's text: the strings file's "TripDetail_" + action name (e.g. "TripDetail_TURN_LEFT").</summary>
        protected string GetWalkInstructionString()
        {
            return _tripEvent.ActionName == null ? "" : I18n.Get("TripDetail_" + _tripEvent.ActionName);
        }

        /// <summary>The line's mode code; 100 (footpath) for an event without a line.</summary>
        protected int GetMotTypeForTripVisualisation()
        {
            return _tripEvent.Line?.MotTypeOrCode ?? 100;
        }

        /// <summary>True when the event's planned date differs from that of the shown event before it (end points, EDGE, are skipped).</summary>
        protected bool IsDayChange()
        {
            TripEvent predecessor = _tripEvent.Predecessor;
            while (predecessor != null && predecessor.Type == TripEventType.EDGE)
                predecessor = predecessor.Predecessor;
            if (predecessor == null || predecessor.PlannedTime <= 0 || _tripEvent.PlannedTime <= 0)
                return false;
            return new DateTime(predecessor.PlannedTime * 10000).Date != new DateTime(_tripEvent.PlannedTime * 10000).Date;
        }

        /// <summary>A top margin that centres a time label of that height on the stop marker.</summary>
        protected Thickness GetThicknessForTimeLabelAligning(double labelHeight)
        {
            double markerCenter = new TripEventDrawingHelper().EnterVehicleCircleCenterY;
            return new Thickness(0, Math.Max(0, markerCenter - labelHeight / 2), 0, 0);
        }

        protected View GetPlatformLabel()
        {
            return new Label { Text = _tripEvent.Location?.PlatformString, Style = _labelSmallStyleForTripDetails }.SetAutomationProperties("ContentView.Label.Platform");
        }

        protected View GetPlatformPredecessorLabel()
        {
            return new Label { Text = _tripEvent.Predecessor?.Location?.PlatformString, Style = _labelSmallStyleForTripDetails }.SetAutomationProperties("ContentView.Label.Platform");
        }

        protected void AddTapGestureRecognizerToView(View view, TripEvent tripEvent, TripEventType type)
        {
            view.GestureRecognizers.Add(ContextMenuTap(tripEvent, type));
        }

        protected IGestureRecognizer CreateTapGestureRecognizerForContextMenu(TripEvent tripEvent) => ContextMenuTap(tripEvent, null);

        /// <summary>A tap opens the context menu of the preceding event, taken as a walk.</summary>
        protected IGestureRecognizer GetGestureRecognizerForConnectionInfo98() => ContextMenuTap(_tripEvent.Predecessor ?? _tripEvent, TripEventType.WALK);

        /// <summary>The context menu's choice; the stand-in's menu offers no entries, so there is nothing to do.</summary>
        protected void OnContextMenuEventTriggered(object sender, TripDetailContextMenuEventArgs e)
        {
        }

        /// <summary>A tap that opens the context menu of the event, taken as the type (by default its own).</summary>
        private TapGestureRecognizer ContextMenuTap(TripEvent tripEvent, TripEventType? type)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                var menu = new TripDetailContextMenu(tripEvent, type ?? tripEvent.Type, true);
                menu.ContextMenuEventTriggered += OnContextMenuEventTriggered;
                menu.InitializeContextMenu();
            };
            return tap;
        }
    }
}
