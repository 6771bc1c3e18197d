// Stands in for the vendor framework library: one step of a trip as the trip detail shows it.
using System.Collections.Generic;

namespace Com.Evletro.Common.Efa.Basic
{
    public enum TripEventType
    {
        START_WALK,
        WALK,
        TURN_DIRECTION,
        ENTER_VEHICLE,
        ENTER_DRIVING,
        PASS_THROUGH_STOP_VEHICLE,
        EXIT_VEHICLE,
        EXIT_VEHICLE_AND_WALK,
        WAIT,
        EDGE,
        CONNECTION_INFO_97,
        CONNECTION_INFO_98,
        END_WALK_AND_REACHED_DESTINATION,
        EXIT_VEHICLE_AND_REACHED_DESTINATION
    }

    public class TripEvent
    {
        /// <summary>What the traveller does at the event.</summary>
        public enum Action
        {
            WALKING,
            BOARDING,
            DRIVING,
            PASSING,
            ALIGHTING,
            EXIT_VEHICLE,
            TURNING,
            ARRIVING
        }

        public TripEventType Type { get; set; }
        public Action CurrentAction { get; set; }
        /// <summary>The action's name, e.g. "ENTER_VEHICLE", "ENTER_DRIVING" or a turn such as "TURN_LEFT".</summary>
        public string ActionName { get; set; }
        public TripEvent Predecessor { get; set; }
        public TripEvent Successor { get; set; }
        public Odv Location { get; set; }
        public Odv VehicleInfo { get; set; }
        public BookingInfo BookingInfo { get; set; }
        public Line Line { get; set; }
        public string TowardsText { get; set; }
        public List<Note> Notes { get; set; } = new List<Note>();
        public List<Note> Reports { get; set; } = new List<Note>();
        public List<TripEvent> ChildEvents { get; set; } = new List<TripEvent>();
        public long PlannedTime { get; set; }
        public long RealTime { get; set; } = -1;
        /// <summary>Milliseconds.</summary>
        public long Duration { get; set; }
        /// <summary>Metres.</summary>
        public int Distance { get; set; }
        public bool IsRealtimeMonitored { get; set; }

        /// <summary>"350 m", or "1,2 km" from a kilometre on.</summary>
        public string GetFormattedDistance()
        {
            return Distance < 1000 ? Distance + " m" : (Distance / 1000.0).ToString("0.0", I18n.I18n.CULTURE) + " km";
        }
    }
}
