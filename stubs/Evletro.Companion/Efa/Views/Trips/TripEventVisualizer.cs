// Stands in for the vendor framework library: the view of one trip event in the trip detail.
using System;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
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
        protected ITripEventListener _tripEventListener;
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
            _highlightParameters = _parameters.HighlightParameters ?? new TripEventHighlightParameters();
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

        // Instruction views.

        protected virtual View GetEnterVehicleInstructionView()
        {
            StackLayout layout = StopLayout(false, _ExitEnterVehicleThicknessTop);
            layout.Children.Add(LineAndDirectionView());
            AddIndicators(layout);
            if (_tripEvent.BookingInfo != null)
                layout.Children.Add(GetBookingView(_tripEvent.BookingInfo));
            if (HasChildEvents())
                layout.Children.Add(GetExtenderView());
            return layout;
        }

        protected virtual View GetEnterDrivingInstructionView()
        {
            StackLayout layout = StopLayout(false, _ExitEnterVehicleThicknessTop);
            layout.Children.Add(LineAndDirectionView());
            AddIndicators(layout);
            if (_tripEvent.BookingInfo != null)
                layout.Children.Add(GetBookingView(_tripEvent.BookingInfo));
            return layout;
        }

        protected virtual View GetExitVehicleInstructionView()
        {
            return StopLayout(_tripEventType != TripEventType.EXIT_VEHICLE, _ExitEnterVehicleThicknessTop);
        }

        protected virtual View GetPassThroughStopVehicleInstructionView()
        {
            var layout = new StackLayout { Margin = new Thickness(_spacerInstructionViewLeft, 0, _spacerInstructionViewRight, 0) };
            layout.GestureRecognizers.Add(CreateTapGestureRecognizerForContextMenu(_tripEvent));
            layout.Children.Add(new Label { Text = _tripEvent.Location?.FullName, Style = _labelSmallStyleForTripDetails });
            return layout;
        }

        protected virtual View GetExitVehicleAndWalkInstructionView()
        {
            StackLayout layout = StopLayout(_tripEventType != TripEventType.EXIT_VEHICLE, 0);
            layout.Children.Add(WalkView());
            AddIndicators(layout);
            if (HasChildEvents())
                layout.Children.Add(GetExtenderView());
            return layout;
        }

        protected virtual View GetStartWalkInstructionView()
        {
            StackLayout layout = StopLayout(false, 0);
            layout.Children.Add(WalkView());
            AddIndicators(layout);
            if (HasChildEvents())
                layout.Children.Add(GetExtenderView());
            return layout;
        }

        protected virtual View GetEndWalkAndReachedDestinationInstructionView()
        {
            return StopLayout(false, 0);
        }

        protected virtual StackLayout GetExitVehicleAndReachedDestinationInstructionView()
        {
            return StopLayout(false, 0);
        }

        protected virtual View GetTurnInstructionView()
        {
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(_spacerInstructionViewLeft, 0, _spacerInstructionViewRight, _spacerInsructionViewSmall) };
            if (_tripEvent.ActionName != null)
                layout.Children.Add(new Image { Source = ImageHelper.GetImageSource("direction_" + _tripEvent.ActionName.ToLower(), true), HeightRequest = 16, WidthRequest = 16 });
            layout.Children.Add(new Label { Text = GetWalkInstructionString(), Style = _labelSmallStyleForTripDetails });
            return layout;
        }

        protected virtual View GetConnectionInfo97InstructionView()
        {
            StackLayout layout = StopLayout(false, 0);
            layout.Children.Add(new Label { Text = I18n.Get("TripDetail_ConnectionInfo97"), Style = _labelSmallStyleForTripDetails });
            layout.Children.Add(LineAndDirectionView());
            AddIndicators(layout);
            return layout;
        }

        protected virtual View GetConnectionInfo98InstructionView()
        {
            StackLayout layout = StopLayout(true, 0);
            layout.GestureRecognizers.Add(GetGestureRecognizerForConnectionInfo98());
            layout.Children.Add(new Label { Text = I18n.Get("TripDetail_ConnectionInfo98"), Style = _labelSmallStyleForTripDetails });
            return layout;
        }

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

        // Parts of the instruction views.

        protected virtual View GetBookingView(BookingInfo bookingInfo)
        {
            var layout = new StackLayout { Spacing = 4, Padding = new Thickness(10) };
            if (!string.IsNullOrEmpty(bookingInfo?.Label))
                layout.Children.Add(new Label { Text = bookingInfo.Label, Style = _labelSmallStyleForTripDetails });
            if (!string.IsNullOrEmpty(bookingInfo?.PhoneNumber))
                layout.Children.Add(new Label { Text = bookingInfo.PhoneNumber, Style = _labelSmallStyleForTripDetails });
            if (!string.IsNullOrEmpty(bookingInfo?.BookingLink))
                layout.Children.Add(new Label { Text = bookingInfo.BookingLink, Style = _labelSmallStyleForTripDetails });
            return layout;
        }

        /// <summary>The note icon and the first note's header, or the count text with several notes.</summary>
        protected virtual Grid GetNoteIndicatorView()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(new Image { Source = GetNotifyPriorityImageSource(), WidthRequest = 18 }, 0, 0);
            string text = _tripEvent.Notes.Count == 1 ? Html.FromHTML(_tripEvent.Notes[0].Header)
                : I18n.Get(Note.HasNotes(_tripEvent.Notes, "high") ? "HintsAvailable_highPrio" : "HintsAvailable_lowPrio");
            grid.Children.Add(new Label { Text = text, Style = _labelSmallStyleForTripDetails, Margin = _labelImageMargin }, 1, 0);
            return grid;
        }

        protected virtual View GetReportIndicatorView()
        {
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
            layout.Children.Add(new Image { Source = ImageHelper.GetImageSource("notify", true), WidthRequest = 18 });
            layout.Children.Add(new Label { Text = I18n.Get("HintsAvailableWarning"), Style = _labelSmallStyleForTripDetails });
            return layout;
        }

        /// <summary>The row that shows and hides the child events; tapping it toggles them.</summary>
        protected virtual View GetExtenderView()
        {
            _extenderGrid = new Grid();
            _extenderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            _extenderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _extendImage = new Image { Source = ImageHelper.GetImageSource("arrow_down", true), HeightRequest = 18, WidthRequest = 18, Rotation = _childEventsExpanded ? 180 : 0 };
            _extenderGrid.Children.Add(_extendImage, 0, 0);
            _extenderGrid.Children.Add(GetExtenderViewLabel(), 1, 0);
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => ToggleExtenderViewState();
            _extenderGrid.GestureRecognizers.Add(tap);
            return _extenderGrid;
        }

        protected virtual View GetExtenderViewLabel()
        {
            string text = I18n.Get("TripDetail_ExtenderView_CountAndDurationTemplate")
                .Replace("-Count-", _tripEvent.ChildEvents.Count.ToString())
                .Replace("-Duration-", DateTimeHelper.GetDurationStringFromDuration(_tripEvent.Duration));
            return new Label { Text = text, Style = _labelSmallStyleForTripDetails };
        }

        /// <summary>Planned time, the realtime time below it where monitored, and the date on a day change.</summary>
        protected virtual View GetTimeView()
        {
            TripEventTimeHelper timeHelper = TripEventTimeHelper.CreateInstance(_tripEvent, _tripEventType);
            var layout = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.Center };
            if (timeHelper.ShowTime())
            {
                Label timeLabel = timeHelper.GetTimeLabel();
                timeLabel.SizeChanged += (s, e) => layout.Margin = GetThicknessForTimeLabelAligning(timeLabel.Height);
                layout.Children.Add(timeLabel);
                if (timeHelper.ShowRealtimeBelowPlannedTime() && timeHelper.IsRealtimeMonitored())
                {
                    Label realtimeLabel = timeHelper.GetTimeLabel();
                    realtimeLabel.Text = timeHelper.GetRealtimeDateTime().ToString("HH:mm");
                    if (AppConfig.Instance != null)
                    {
                        var config = AppConfig.Instance.Trips_RealtimeDisplayConfig;
                        realtimeLabel.TextColor = DateTimeHelper.GetMinutes(timeHelper.GetDelay()) > 0 ? config.DelayColorDelayed : config.DelayColorOnTime;
                    }
                    layout.Children.Add(realtimeLabel);
                }
            }
            if (IsDayChange())
                layout.Children.Add(GetDayChangeView());
            return layout;
        }

        protected virtual bool ShowTimeView()
        {
            return _tripEventType != TripEventType.EDGE && _tripEventType != TripEventType.TURN_DIRECTION;
        }

        protected virtual View GetDayChangeView()
        {
            return new Label { Text = DateTimeHelper.GetDateString(_tripEvent.PlannedTime, "dd.MM.yy"), Style = _labelSmallStyleForTripDetails };
        }

        protected virtual Label GetLocationNameLabel()
        {
            return new Label { Text = _tripEvent.Location?.FullName }.SetAutomationProperties("ContentView.Label.LocationName");
        }

        protected virtual Label GetLocationNamePredecessorLabel()
        {
            return new Label { Text = _tripEvent.Predecessor?.Location?.FullName }.SetAutomationProperties("ContentView.Label.LocationName");
        }

        protected virtual Image GetMotIcon()
        {
            Line line = _tripEvent.Line;
            return new Image { Source = ImageHelper.GetLineImageSource(line?.Number, line?.Net, GetMotTypeForTripVisualisation(), line?.Branch), HeightRequest = 18, WidthRequest = 18 };
        }

        /// <summary>"notify" with a high-priority note, "notify_low" with other notes, null without notes.</summary>
        protected virtual ImageSource GetNotifyPriorityImageSource()
        {
            string icon = Note.GetNoteIndicatorIconPath(_tripEvent.Notes);
            return icon == null ? null : ImageHelper.GetImageSource(icon, true);
        }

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
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => OpenContextMenu(tripEvent, type);
            view.GestureRecognizers.Add(tap);
        }

        protected IGestureRecognizer CreateTapGestureRecognizerForContextMenu(TripEvent tripEvent)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => OpenContextMenu(tripEvent, tripEvent.Type);
            return tap;
        }

        /// <summary>A tap opens the context menu of the preceding event, taken as a walk.</summary>
        protected IGestureRecognizer GetGestureRecognizerForConnectionInfo98()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => OpenContextMenu(_tripEvent.Predecessor ?? _tripEvent, TripEventType.WALK);
            return tap;
        }

        /// <summary>The context menu's choice; the stand-in's menu offers no entries, so there is nothing to do.</summary>
        protected void OnContextMenuEventTriggered(object sender, TripDetailContextMenuEventArgs e)
        {
        }

        private void OpenContextMenu(TripEvent tripEvent, TripEventType type)
        {
            var menu = new TripDetailContextMenu(tripEvent, type, true);
            menu.ContextMenuEventTriggered += OnContextMenuEventTriggered;
            menu.InitializeContextMenu();
        }

        /// <summary>The stop's (or the preceding event's) name and platform, tapping opens the context menu.</summary>
        private StackLayout StopLayout(bool ofPredecessor, double top)
        {
            var layout = new StackLayout { Spacing = 0, Margin = new Thickness(_spacerInstructionViewLeft, top, _spacerInstructionViewRight, _spacerInsructionViewLarge) };
            layout.GestureRecognizers.Add(CreateTapGestureRecognizerForContextMenu(ofPredecessor && _tripEvent.Predecessor != null ? _tripEvent.Predecessor : _tripEvent));
            layout.Children.Add(ofPredecessor ? GetLocationNamePredecessorLabel() : GetLocationNameLabel());
            Odv location = ofPredecessor ? _tripEvent.Predecessor?.Location : _tripEvent.Location;
            if (!string.IsNullOrEmpty(location?.PlatformString))
                layout.Children.Add(ofPredecessor ? GetPlatformPredecessorLabel() : GetPlatformLabel());
            return layout;
        }

        private View LineAndDirectionView()
        {
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
            layout.Children.Add(GetMotIcon());
            string text = _tripEvent.Line?.Name ?? _tripEvent.Line?.Number ?? "";
            if (!string.IsNullOrEmpty(_tripEvent.TowardsText))
                text += " " + I18n.Get("TripDetail_Direction") + " " + _tripEvent.TowardsText;
            layout.Children.Add(new Label { Text = text.Trim(), Style = _labelSmallStyleForTripDetails });
            return layout;
        }

        private View WalkView()
        {
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
            layout.Children.Add(GetMotIcon());
            layout.Children.Add(new Label { Text = I18n.Get("Footwalk"), Style = _labelSmallStyleForTripDetails });
            return layout;
        }

        private void AddIndicators(StackLayout layout)
        {
            if (_tripEvent.Notes != null && _tripEvent.Notes.Count > 0)
                layout.Children.Add(GetNoteIndicatorView());
            if (_tripEvent.Reports != null && _tripEvent.Reports.Count > 0)
                layout.Children.Add(GetReportIndicatorView());
        }
    }
}
