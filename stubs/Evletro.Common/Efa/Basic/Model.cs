// Stands in for the vendor framework library: the journey model the journey server answers with.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.Evletro.Common.Efa.Basic
{
    public class Line
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public int MotTypeOrCode { get; set; }
        public string Net { get; set; }
        public string Branch { get; set; }

        public override bool Equals(object obj) => obj is Line l && l.Number == Number && l.Net == Net && l.MotTypeOrCode == MotTypeOrCode;
        public override int GetHashCode() => (Number ?? "").GetHashCode() ^ (Net ?? "").GetHashCode() ^ MotTypeOrCode;
    }

    public class Note
    {
        public string Header { get; set; }
        public string Text { get; set; }
        /// <summary>"veryLow", "low", "normal", "high" or "veryHigh".</summary>
        public string Priority { get; set; }
        public DateTime? ValidFrom { get; set; }

        private static readonly string[] Levels = { "veryLow", "low", "normal", "high", "veryHigh" };

        /// <summary>1 (very low) to 5 (very high); an unknown priority counts as normal.</summary>
        public static int GetPriorityLevel(string priority)
        {
            int i = Array.FindIndex(Levels, l => string.Equals(l, priority, StringComparison.OrdinalIgnoreCase));
            return i < 0 ? 3 : i + 1;
        }

        public static bool HasNotes(List<Note> notes, string priority)
        {
            return notes != null && notes.Any(n => GetPriorityLevel(n.Priority) >= GetPriorityLevel(priority));
        }

        /// <summary>"notify" when a note is of high priority, "notify_low" for other notes, null without notes.</summary>
        public static string GetNoteIndicatorIconPath(List<Note> notes)
        {
            if (notes == null || notes.Count == 0)
                return null;
            return HasNotes(notes, "high") ? "notify" : "notify_low";
        }
    }

    public class Odv
    {
        public enum RealtimeStatus { PLANNED, PREDICTED, CANCELLED }

        public string Id { get; set; }
        public string Name { get; set; }
        public string PlaceName { get; set; }
        /// <summary>"stop", "address", "poi" or a sharing station type such as "stadtmobil".</summary>
        public string Type { get; set; }
        public string PlatformString { get; set; }
        public long PlannedTime { get; set; } = -1;
        public long RealTime { get; set; } = -1;
        /// <summary>double.MinValue: the point has no position.</summary>
        public double CoordX { get; set; } = double.MinValue;
        public CoordInfoDetail CoordInfoDetail { get; set; }
        public AdditionalStopInfo AdditionalStopInfo { get; set; }
        public string ForeignKey { get; set; }

        public string FullName => string.IsNullOrEmpty(PlaceName) ? Name : PlaceName + ", " + Name;
    }

    public class CoordInfoDetail
    {
        public string ProviderID { get; set; }
        public Station Station { get; set; }
    }

    public class Station
    {
        public string Address { get; set; }
        public Dictionary<string, int?> FreeVehicles { get; set; } = new Dictionary<string, int?>();
        public List<Vehicle> Vehicles { get; set; } = new List<Vehicle>();
    }

    public class Vehicle
    {
        public string Name { get; set; }
    }

    /// <summary>A car or bike sharing provider: its app's store entries.</summary>
    public class ModeSharingProvider
    {
        public string StoreUrl_Android { get; set; }
        public string StoreUrl_Ios { get; set; }
    }

    public class AdditionalStopInfo
    {
        public Odv.RealtimeStatus? RealtimeStatus { get; set; }
    }

    public class BookingInfo
    {
        public string Label { get; set; }
        public string PhoneNumber { get; set; }
        public string BookingLink { get; set; }
    }

    public class Departure
    {
        public Odv DeparturePoint { get; set; }
        public List<Odv> NextStops { get; set; } = new List<Odv>();
        public List<Note> Notes { get; set; } = new List<Note>();
        public Line Line { get; set; }
        public string TowardsText { get; set; }
        public long PlannedDepartureTime { get; set; }
        public long RealtimeDepartureTime { get; set; }
        public bool IsCanceled { get; set; }
        public bool IsRealtimeMonitored { get; set; }
    }

    public class Ticket
    {
        public string Uid { get; set; }
        public string Name { get; set; }
        public double Fare { get; set; } = -1;
        public string FormattedFare => Fare < 0 ? null : Fare.ToString("0.00", I18n.I18n.CULTURE) + " €";
        public string Units { get; set; }
        public string UnitName { get; set; }
        /// <summary>The section the ticket list shows it in, e.g. "Ticket.SingleTrip".</summary>
        public string Section { get; set; }
    }

    public class PartialTrip
    {
        public Line Line { get; set; }
        public string TowardsText { get; set; }
        public Odv Origin { get; set; }
        public Odv Destination { get; set; }
        public List<Odv> PassedStops { get; set; } = new List<Odv>();
        public List<Note> Notes { get; set; } = new List<Note>();
        public List<Note> Reports { get; set; } = new List<Note>();
        public bool IsArtificialInterchange { get; set; }
        public bool IsRealtimeMonitored { get; set; }
        public BookingInfo BookingInfo { get; set; }
        /// <summary>The sharing vehicle's station (car or bike sharing legs).</summary>
        public Odv VehicleInfo { get; set; }
        /// <summary>Metres.</summary>
        public int Distance { get; set; }
        /// <summary>Turn directions of a footpath, e.g. "TURN_LEFT".</summary>
        public List<string> TurnDirections { get; set; } = new List<string>();

        public bool IsFootpath => Line == null || Line.MotTypeOrCode == 100;
    }

    public class Trip
    {
        public string Category { get; set; }
        public List<PartialTrip> PartialTrips { get; set; } = new List<PartialTrip>();
        public List<Ticket> Tickets { get; set; } = new List<Ticket>();
        public List<string> TarifZones { get; set; } = new List<string>();

        public int PartialTripCount => PartialTrips.Count;
        /// <summary>Changes between public transport legs (modes below 96); footpaths, sharing and connection-info legs are no change.</summary>
        public int InterchangeCount => Math.Max(0, PartialTrips.Count(p => p.Line != null && p.Line.MotTypeOrCode < 96 && !p.IsArtificialInterchange) - 1);

        public long PlannedDepartureStamp => PartialTrips.Count == 0 ? 0 : PartialTrips[0].Origin.PlannedTime;
        public long RealtimeDepartureStamp => PartialTrips.Count == 0 ? 0 : Realtime(PartialTrips[0].Origin);
        public long PlannedArrivalStamp => PartialTrips.Count == 0 ? 0 : PartialTrips[PartialTrips.Count - 1].Destination.PlannedTime;
        public long RealtimeArrivalStamp => PartialTrips.Count == 0 ? 0 : Realtime(PartialTrips[PartialTrips.Count - 1].Destination);

        private static long Realtime(Odv odv) => odv.RealTime > 0 ? odv.RealTime : odv.PlannedTime;

        /// <summary>A trip of footpaths and sharing vehicles only, no public transport line.</summary>
        public bool IsIndividualTransportTrip()
        {
            return PartialTrips.All(p => p.IsFootpath || p.VehicleInfo != null);
        }
    }
}
