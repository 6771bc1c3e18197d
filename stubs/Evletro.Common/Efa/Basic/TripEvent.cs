// Stands in for the vendor framework library: the steps of a trip as the trip detail shows them, and their builder.
using System.Collections.Generic;
using System.Linq;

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
        /// <summary>The point where a leg ends and the next step starts; reached through Predecessor, not shown.</summary>
        EDGE,
        CONNECTION_INFO_97,
        CONNECTION_INFO_98,
        END_WALK_AND_REACHED_DESTINATION,
        EXIT_VEHICLE_AND_REACHED_DESTINATION
    }

    /// <summary>
    /// One step of a trip. The shown steps are linked through Predecessor/Successor; a step that starts where the
    /// previous leg ended (leaving a vehicle to walk, a guaranteed connection, reaching the destination, a walk
    /// from the origin) has that end point, an EDGE event, as its Predecessor.
    /// </summary>
    public class TripEvent
    {
        /// <summary>What the traveller does at the event, as far as the app asks: other, leaving the vehicle, or walking on
        /// after leaving it (or the origin).</summary>
        public enum Action
        {
            OTHER,
            EXIT_VEHICLE,
            ALIGHTING
        }

        public TripEventType Type { get; set; }
        public Action CurrentAction { get; set; }
        /// <summary>The type's name (e.g. "ENTER_VEHICLE", "ENTER_DRIVING"), for a turn the turn (e.g. "TURN_LEFT").</summary>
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
        /// <summary>Milliseconds: the ride, walk or waiting time of the event's leg.</summary>
        public long Duration { get; set; }
        /// <summary>Metres.</summary>
        public int Distance { get; set; }
        public bool IsRealtimeMonitored { get; set; }

        /// <summary>"350 m", or "1,2 km" from a kilometre on.</summary>
        public string GetFormattedDistance()
        {
            return Distance < 1000 ? Distance + " m" : (Distance / 1000.0).ToString("0.0", I18n.I18n.CULTURE) + " km";
        }

        /// <summary>
        /// The shown events of the trip, in order: a walk from the origin (START_WALK), boarding (ENTER_VEHICLE, or
        /// ENTER_DRIVING for a sharing vehicle) with the passed stops as child events, leaving a vehicle for the next
        /// one (EXIT_VEHICLE) or to walk (EXIT_VEHICLE_AND_WALK, the turn directions as child events), staying in the
        /// vehicle (CONNECTION_INFO_97, mode 97, with the continuing line), a guaranteed connection
        /// (CONNECTION_INFO_98, mode 98) and reaching the destination on foot or by vehicle.
        /// </summary>
        public static List<TripEvent> CreateTripEvents(Trip trip)
        {
            var shown = new List<TripEvent>();
            TripEvent last = null;
            void Link(TripEvent e, bool show)
            {
                e.Predecessor = last;
                if (last != null)
                    last.Successor = e;
                last = e;
                if (show)
                    shown.Add(e);
            }

            List<PartialTrip> legs = trip.PartialTrips;
            for (int i = 0; i < legs.Count; i++)
            {
                PartialTrip leg = legs[i];
                PartialTrip prev = i > 0 ? legs[i - 1] : null;
                bool afterVehicle = prev != null && IsVehicle(prev);
                if (IsVehicle(leg))
                {
                    if (afterVehicle)
                        Link(At(TripEventType.EXIT_VEHICLE, prev, prev.Destination), true);
                    if (prev == null || Mode(prev) != 97)
                        Link(Boarding(leg.VehicleInfo != null ? TripEventType.ENTER_DRIVING : TripEventType.ENTER_VEHICLE, leg), true);
                }
                else if (Mode(leg) == 97)
                {
                    if (afterVehicle)
                        Link(At(TripEventType.EDGE, prev, prev.Destination), false);
                    PartialTrip next = i + 1 < legs.Count && IsVehicle(legs[i + 1]) ? legs[i + 1] : leg;
                    Link(Boarding(TripEventType.CONNECTION_INFO_97, next), true);
                }
                else
                {
                    // A walk or a guaranteed connection starts where the vehicle stopped (its arrival), else at its origin.
                    PartialTrip from = afterVehicle ? prev : leg;
                    Odv start = afterVehicle ? prev.Destination : leg.Origin;
                    Link(At(TripEventType.EDGE, from, start), false);
                    TripEventType type = Mode(leg) == 98 ? TripEventType.CONNECTION_INFO_98
                        : afterVehicle ? TripEventType.EXIT_VEHICLE_AND_WALK : TripEventType.START_WALK;
                    TripEvent e = At(type, from, start);
                    e.Line = LineOf(leg);
                    e.Notes = leg.Notes;
                    e.Reports = leg.Reports;
                    e.Duration = Span(leg);
                    e.Distance = leg.Distance;
                    e.ChildEvents = leg.TurnDirections.Select(turn => At(TripEventType.TURN_DIRECTION, leg, leg.Origin, turn)).ToList();
                    Chain(e);
                    Link(e, true);
                }
            }
            if (legs.Count > 0)
            {
                PartialTrip end = legs[legs.Count - 1];
                if (IsVehicle(end))
                {
                    Link(At(TripEventType.EDGE, end, end.Destination), false);
                    Link(At(TripEventType.EXIT_VEHICLE_AND_REACHED_DESTINATION, end, end.Destination), true);
                }
                else
                {
                    Link(At(TripEventType.END_WALK_AND_REACHED_DESTINATION, end, end.Destination), true);
                }
            }
            return shown;
        }

        private static int Mode(PartialTrip leg) => leg.Line?.MotTypeOrCode ?? 100;

        private static bool IsVehicle(PartialTrip leg) => !leg.IsFootpath && Mode(leg) != 97 && Mode(leg) != 98;

        /// <summary>Footpaths without a line get the footpath line (mode 100).</summary>
        private static Line LineOf(PartialTrip leg) => leg.Line ?? new Line { Number = "", Name = "", MotTypeOrCode = 100 };

        private static long Span(PartialTrip leg) => leg.Destination.PlannedTime - leg.Origin.PlannedTime;

        /// <summary>An event of the leg at the point, with the point's times.</summary>
        private static TripEvent At(TripEventType type, PartialTrip leg, Odv point, string actionName = null)
        {
            if (point.AdditionalStopInfo == null)
                point.AdditionalStopInfo = new AdditionalStopInfo();
            return new TripEvent
            {
                Type = type,
                ActionName = actionName ?? type.ToString(),
                CurrentAction = ActionOf(type),
                Location = point,
                Line = LineOf(leg),
                TowardsText = leg.TowardsText,
                PlannedTime = point.PlannedTime,
                RealTime = point.RealTime,
                IsRealtimeMonitored = leg.IsRealtimeMonitored && point.RealTime > 0
            };
        }

        /// <summary>Boarding the leg's vehicle at its origin, the passed stops as child events.</summary>
        private static TripEvent Boarding(TripEventType type, PartialTrip leg)
        {
            TripEvent e = At(type, leg, leg.Origin);
            e.Notes = leg.Notes;
            e.Reports = leg.Reports;
            e.BookingInfo = leg.BookingInfo;
            e.VehicleInfo = leg.VehicleInfo;
            e.Duration = Span(leg);
            e.Distance = leg.Distance;
            e.ChildEvents = leg.PassedStops.Select(stop => At(TripEventType.PASS_THROUGH_STOP_VEHICLE, leg, stop)).ToList();
            Chain(e);
            return e;
        }

        /// <summary>Links the child events one after the other behind their parent.</summary>
        private static void Chain(TripEvent parent)
        {
            TripEvent before = parent;
            foreach (TripEvent child in parent.ChildEvents)
            {
                child.Predecessor = before;
                before = child;
            }
        }

        private static Action ActionOf(TripEventType type)
        {
            switch (type)
            {
                case TripEventType.START_WALK:
                case TripEventType.EXIT_VEHICLE_AND_WALK:
                case TripEventType.WALK: return Action.ALIGHTING;
                case TripEventType.EXIT_VEHICLE:
                case TripEventType.EDGE: return Action.EXIT_VEHICLE;
                default: return Action.OTHER;
            }
        }
    }
}
