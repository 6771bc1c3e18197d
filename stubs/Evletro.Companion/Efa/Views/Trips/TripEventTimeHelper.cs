// Stands in for the vendor framework library: the times of one trip event.
using System;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Trips
{
    /// <summary>
    /// Planned and realtime times of a trip event (stamps: ms of DateTime.Ticks) and the small
    /// time views built from them.
    /// </summary>
    public class TripEventTimeHelper
    {
        protected TripEvent _tripEvent;

        /// <summary>The times do not depend on the type the event is shown as.</summary>
        public TripEventTimeHelper(TripEvent tripEvent, TripEventType type)
        {
            _tripEvent = tripEvent;
        }

        /// <summary>The app's time helper if it has one, else this one.</summary>
        public static TripEventTimeHelper CreateInstance(TripEvent tripEvent, TripEventType type)
        {
            return InstanceResolver.Create<TripEventTimeHelper>(tripEvent, type);
        }

        public bool ShowTime() => GetPlannedTimestamp() > 0;

        public long GetPlannedTimestamp() => _tripEvent.PlannedTime;

        /// <summary>True when the event has a realtime time from a monitored service.</summary>
        public bool IsRealtimeMonitored() => _tripEvent.IsRealtimeMonitored && _tripEvent.RealTime > 0;

        /// <summary>The realtime stamp where monitored, else the planned one.</summary>
        public long GetRealtimeTimestamp() => IsRealtimeMonitored() ? _tripEvent.RealTime : GetPlannedTimestamp();

        /// <summary>Realtime minus planned time in ms; 0 when not monitored.</summary>
        public long GetDelay() => GetRealtimeTimestamp() - GetPlannedTimestamp();

        public DateTime GetPlannedDateTime() => new DateTime(GetPlannedTimestamp() * 10000);

        public DateTime GetRealtimeDateTime() => new DateTime(GetRealtimeTimestamp() * 10000);

        /// <summary>The realtime time goes below the planned one (where monitored).</summary>
        public virtual bool ShowRealtimeBelowPlannedTime() => true;

        /// <summary>The planned time, "HH:mm".</summary>
        public Label GetTimeLabel()
        {
            return new Label { Text = ShowTime() ? GetPlannedDateTime().ToString("HH:mm") : "" };
        }

        /// <summary>Not shown by the stand-in; its text is not known.</summary>
        public virtual bool ShowPlannedTimeHint() => false;

        public View GetPlannedTimeHint() => null;

        /// <summary>Not shown by the stand-in; its text is not known.</summary>
        public virtual bool ShowOnTimeHint() => false;

        public View GetOnTimeHint() => null;

        /// <summary>True when the stop's realtime status says the stop is not served.</summary>
        public bool ShowRealTimeStatusHint()
        {
            Odv.RealtimeStatus? status = _tripEvent.Location?.AdditionalStopInfo?.RealtimeStatus;
            return status.HasValue && status.Value != Odv.RealtimeStatus.PLANNED && status.Value != Odv.RealtimeStatus.PREDICTED;
        }

        public View GetRealTimeStatusHint()
        {
            var label = new Label { Text = I18n.Get("Departure_Cancellation") };
            if (Application.Current != null && Application.Current.Resources.TryGetValue("RealtimeDelayColor", out object color) && color is Color c)
                label.TextColor = c;
            return label;
        }
    }
}
