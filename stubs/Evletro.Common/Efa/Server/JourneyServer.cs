// Stands in for the journey-planning server the framework asks: answers stop, departure, trip and disruption requests from a data file (stubs/journeys.json).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Com.Evletro.Common.Efa.Basic;

namespace Com.Evletro.Common.Efa.Server
{
    /// <summary>
    /// Answers from a journeys.json file. Times of day (HH:mm) are placed on the asked date; departure and trip
    /// templates are instantiated on the day before, the asked day and the following day, so a late search runs
    /// into tomorrow. Every call builds new model objects.
    /// </summary>
    public class JourneyServer
    {
        private static readonly object Sync = new object();
        private static string _dataFile;
        private static JourneyServer _instance;

        private readonly string _path;
        private readonly JsonElement _root;
        private readonly Dictionary<string, JsonElement> _stops = new Dictionary<string, JsonElement>();
        private readonly Dictionary<string, JsonElement> _lines = new Dictionary<string, JsonElement>();

        /// <summary>The data file; defaults to the environment variable ZENREVIA_JOURNEYS. Setting it reloads on next use.</summary>
        public static string DataFile
        {
            get { lock (Sync) return _dataFile ?? Environment.GetEnvironmentVariable("ZENREVIA_JOURNEYS"); }
            set { lock (Sync) { _dataFile = value; _instance = null; } }
        }

        /// <summary>The server loaded from DataFile (an empty server while no file is set).</summary>
        public static JourneyServer Instance
        {
            get
            {
                lock (Sync)
                {
                    string path = DataFile;
                    if (_instance == null || _instance._path != path)
                        _instance = new JourneyServer(path, string.IsNullOrEmpty(path) ? "{}" : File.ReadAllText(path));
                    return _instance;
                }
            }
        }

        private JourneyServer(string path, string json)
        {
            _path = path;
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                _root = doc.RootElement.Clone();
            foreach (var s in Arr(_root, "stops"))
                _stops[Str(s, "id")] = s;
            foreach (var l in Arr(_root, "lines").Concat(Arr(_root, "specialLines")))
                _lines[Str(l, "id")] = l;
        }

        public List<Line> Lines => Arr(_root, "lines").Select(MakeLine).ToList();

        public List<string> TripCategories
        {
            get
            {
                var categories = Arr(_root, "trips").Select(Category).Distinct().ToList();
                return categories.Where(c => c == "PT").Concat(categories.Where(c => c != "PT")).ToList();
            }
        }

        /// <summary>Stops, addresses and stations whose name or place contains the text (case-insensitive).</summary>
        public List<Odv> FindStops(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return new List<Odv>();
            text = text.Trim();
            return _stops.Values
                .Where(s => Contains(Str(s, "name"), text) || Contains(Str(s, "place"), text))
                .Select(s => MakeOdv(Str(s, "id"))).ToList();
        }

        public Odv GetStop(string id)
        {
            return id != null && _stops.ContainsKey(id) ? MakeOdv(id) : null;
        }

        /// <summary>Departures at the stop (by Id) from 'from' on, in time order, at most count.</summary>
        public List<Departure> GetDepartures(Odv stop, DateTime from, int count)
        {
            var result = new List<Departure>();
            if (stop == null || !_root.TryGetProperty("departures", out var all) || !all.TryGetProperty(stop.Id ?? "", out var list))
                return result;
            foreach (var d in list.EnumerateArray())
            {
                foreach (var (day, shift) in Instances(d, Str(d, "time"), from))
                {
                    var clock = new Clock(day, shift);
                    int? delay = Delay(d, "delay", null);
                    bool cancelled = Bool(d, "cancelled");
                    var point = TimedOdv(stop.Id, clock.Next(Str(d, "time"), Int(d, "dayOffset") ?? 0), delay, cancelled, Str(d, "platform"));
                    if ((point.RealTime > 0 ? point.RealTime : point.PlannedTime) < Stamp(from))
                        continue;
                    result.Add(new Departure
                    {
                        DeparturePoint = point,
                        Line = MakeLine(LineOf(Str(d, "line"))),
                        TowardsText = Str(d, "towards"),
                        PlannedDepartureTime = point.PlannedTime,
                        RealtimeDepartureTime = point.RealTime,
                        IsCanceled = cancelled,
                        IsRealtimeMonitored = delay.HasValue,
                        Notes = Notes(d, "notes"),
                        NextStops = Arr(d, "next").Select(n => TimedOdv(Str(n, "stop"), clock.Next(Str(n, "time"), Int(n, "dayOffset") ?? 0),
                            Delay(n, "delay", delay), Bool(n, "cancelled"), Str(n, "platform"))).ToList()
                    });
                }
            }
            return result.OrderBy(d => d.PlannedDepartureTime).Take(count).ToList();
        }

        /// <summary>
        /// Trips of the category between the two stops (by Id): departing at/after time, the first count; or arriving
        /// at/before time, the last count. Both in time order.
        /// </summary>
        public List<Trip> GetTrips(Odv origin, Odv destination, DateTime time, bool isDeparture, string category, int count)
        {
            var trips = new List<Trip>();
            if (origin == null || destination == null)
                return trips;
            foreach (var t in Arr(_root, "trips"))
            {
                var legs = Arr(t, "legs").ToList();
                if (legs.Count == 0 || Category(t) != (category ?? "PT") || Str(legs[0], "from") != origin.Id || Str(legs[legs.Count - 1], "to") != destination.Id)
                    continue;
                foreach (var (day, shift) in Instances(t, Str(legs[0], "dep"), time))
                    trips.Add(MakeTrip(t, legs, day, shift));
            }
            long stamp = Stamp(time);
            if (isDeparture)
                return trips.Where(t => t.PlannedDepartureStamp >= stamp).OrderBy(t => t.PlannedDepartureStamp).ThenBy(t => t.PlannedArrivalStamp).Take(count).ToList();
            var arriving = trips.Where(t => t.PlannedArrivalStamp <= stamp).OrderBy(t => t.PlannedArrivalStamp).ThenBy(t => t.PlannedDepartureStamp).ToList();
            return arriving.Skip(Math.Max(0, arriving.Count - count)).OrderBy(t => t.PlannedDepartureStamp).ToList();
        }

        /// <summary>The lines that carry disruption notes, with those notes.</summary>
        public Dictionary<Line, List<Note>> GetDisruptions() => LinesWith("disruptions");

        /// <summary>The lines that carry disruption reports, with those reports.</summary>
        public Dictionary<Line, List<Note>> GetDisruptionReports() => LinesWith("reports");

        private Dictionary<Line, List<Note>> LinesWith(string field)
        {
            var result = new Dictionary<Line, List<Note>>();
            foreach (var l in Arr(_root, "lines"))
            {
                var notes = Notes(l, field);
                if (notes.Count > 0)
                    result[MakeLine(l)] = notes;
            }
            return result;
        }

        public ModeSharingProvider GetProvider(string id)
        {
            var p = Arr(_root, "providers").FirstOrDefault(e => Str(e, "id") == id);
            if (p.ValueKind != JsonValueKind.Object)
                return null;
            return new ModeSharingProvider { StoreUrl_Android = Str(p, "storeUrlAndroid"), StoreUrl_Ios = Str(p, "storeUrlIos") };
        }

        private Trip MakeTrip(JsonElement t, List<JsonElement> legs, DateTime day, int shift)
        {
            var clock = new Clock(day, shift);
            var trip = new Trip { Category = Category(t) };
            foreach (var leg in legs)
            {
                int offset = Int(leg, "dayOffset") ?? 0;
                int? delay = Delay(leg, "delay", null);
                var pt = new PartialTrip
                {
                    Line = MakeLine(LineOf(Str(leg, "line"))),
                    TowardsText = Str(leg, "towards"),
                    Origin = TimedOdv(Str(leg, "from"), clock.Next(Str(leg, "dep"), offset), delay, false, Str(leg, "platform")),
                    IsRealtimeMonitored = delay.HasValue,
                    IsArtificialInterchange = Bool(leg, "artificial"),
                    Notes = Notes(leg, "notes"),
                    Reports = Notes(leg, "reports"),
                    Distance = Int(leg, "distance") ?? 0,
                    TurnDirections = Arr(leg, "turns").Select(e => e.GetString()).ToList(),
                    VehicleInfo = GetStop(Str(leg, "vehicle"))
                };
                foreach (var p in Arr(leg, "passed"))
                    pt.PassedStops.Add(TimedOdv(Str(p, "stop"), clock.Next(Str(p, "time"), Int(p, "dayOffset") ?? offset),
                        Delay(p, "delay", delay), Bool(p, "cancelled"), Str(p, "platform")));
                pt.Destination = TimedOdv(Str(leg, "to"), clock.Next(Str(leg, "arr"), offset), Delay(leg, "arrDelay", delay), false, Str(leg, "arrPlatform"));
                if (leg.TryGetProperty("booking", out var b))
                    pt.BookingInfo = new BookingInfo { Label = Str(b, "label"), PhoneNumber = Str(b, "phone"), BookingLink = Str(b, "link") };
                trip.PartialTrips.Add(pt);
            }
            var tariff = Str(t, "tariff");
            if (tariff != null && _root.TryGetProperty("tariffs", out var tariffs) && tariffs.TryGetProperty(tariff, out var tf))
            {
                trip.TarifZones = Arr(tf, "zones").Select(z => z.GetString()).ToList();
                trip.Tickets = Arr(tf, "tickets").Select(k => new Ticket
                {
                    Uid = Str(k, "uid"),
                    Name = Str(k, "name"),
                    Fare = k.TryGetProperty("fare", out var fare) ? fare.GetDouble() : -1,
                    Units = Str(k, "units") ?? Str(tf, "units"),
                    UnitName = Str(k, "unitName") ?? Str(tf, "unitName"),
                    Section = Str(k, "section")
                }).ToList();
            }
            return trip;
        }

        private Odv MakeOdv(string id)
        {
            if (id == null || !_stops.TryGetValue(id, out var s))
                throw new InvalidDataException("journey data: unknown stop '" + id + "'");
            var odv = new Odv { Id = id, Name = Str(s, "name"), PlaceName = Str(s, "place"), Type = Str(s, "type") ?? "stop" };
            var coord = Arr(s, "coord").ToList();
            if (coord.Count == 2)
                odv.CoordX = coord[0].GetDouble();
            if (s.TryGetProperty("station", out var st))
            {
                var station = new Station { Address = Str(st, "address") };
                if (st.TryGetProperty("freeVehicles", out var free))
                    foreach (var f in free.EnumerateObject())
                        station.FreeVehicles[f.Name] = f.Value.ValueKind == JsonValueKind.Number ? f.Value.GetInt32() : (int?)null;
                station.Vehicles = Arr(st, "vehicles").Select(v => new Vehicle { Name = Str(v, "name") }).ToList();
                odv.CoordInfoDetail = new CoordInfoDetail { ProviderID = Str(st, "provider"), Station = station };
                odv.ForeignKey = id;
            }
            return odv;
        }

        /// <summary>A stop at a planned time; delay null means not monitored (RealTime -1).</summary>
        private Odv TimedOdv(string id, DateTime planned, int? delay, bool cancelled, string platform)
        {
            var odv = MakeOdv(id);
            odv.PlannedTime = Stamp(planned);
            odv.RealTime = delay.HasValue ? Stamp(planned.AddMinutes(delay.Value)) : -1;
            odv.PlatformString = platform;
            odv.AdditionalStopInfo = new AdditionalStopInfo
            {
                RealtimeStatus = cancelled ? Odv.RealtimeStatus.CANCELLED : delay.HasValue ? Odv.RealtimeStatus.PREDICTED : Odv.RealtimeStatus.PLANNED
            };
            return odv;
        }

        private JsonElement LineOf(string id)
        {
            if (id == null || !_lines.TryGetValue(id, out var l))
                throw new InvalidDataException("journey data: unknown line '" + id + "'");
            return l;
        }

        private static Line MakeLine(JsonElement l)
        {
            return new Line { Number = Str(l, "number"), Name = Str(l, "name"), MotTypeOrCode = Int(l, "mode") ?? 0, Net = Str(l, "net"), Branch = Str(l, "branch") };
        }

        /// <summary>The notes still valid: without validTo, or valid to a time not yet passed.</summary>
        private static List<Note> Notes(JsonElement e, string name)
        {
            return Arr(e, name).Where(n => !(When(Str(n, "validTo")) < DateTime.Now)).Select(n => new Note
            {
                Header = Str(n, "header"),
                Text = Str(n, "text"),
                Priority = Str(n, "priority") ?? "normal",
                ValidFrom = When(Str(n, "validFrom"))
            }).ToList();
        }

        /// <summary>"2026-12-14 08:00", or relative to today: "-2d", "+7d 18:00".</summary>
        private static DateTime? When(string s)
        {
            if (s == null)
                return null;
            var m = Regex.Match(s, @"^([+-]\d+)d(?: (\d\d:\d\d))?$");
            if (m.Success)
                return DateTime.Today.AddDays(int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)) + (m.Groups[2].Success ? ParseTime(m.Groups[2].Value) : TimeSpan.Zero);
            return DateTime.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>The template's days (yesterday, the asked day, tomorrow) and repetitions ("every" minutes "until" HH:mm).</summary>
        private static IEnumerable<(DateTime day, int shift)> Instances(JsonElement template, string firstTime, DateTime date)
        {
            int every = Int(template, "every") ?? 0;
            string until = Str(template, "until");
            TimeSpan first = ParseTime(firstTime);
            for (int d = -1; d <= 1; d++)
            {
                for (int shift = 0; shift < 24 * 60; shift += every)
                {
                    if (until != null && first.Add(TimeSpan.FromMinutes(shift)) > ParseTime(until))
                        break;
                    yield return (date.Date.AddDays(d), shift);
                    if (every <= 0)
                        break;
                }
            }
        }

        /// <summary>Places the times of one departure or trip in order: a time earlier than the one before is on the next day.</summary>
        private class Clock
        {
            private readonly DateTime _day;
            private readonly int _shift;
            private DateTime _previous = DateTime.MinValue;

            public Clock(DateTime day, int shift)
            {
                _day = day;
                _shift = shift;
            }

            public DateTime Next(string time, int dayOffset)
            {
                var t = _day.AddDays(dayOffset) + ParseTime(time) + TimeSpan.FromMinutes(_shift);
                while (t < _previous)
                    t = t.AddDays(1);
                return _previous = t;
            }
        }

        private static TimeSpan ParseTime(string hhmm) => TimeSpan.ParseExact(hhmm, @"hh\:mm", CultureInfo.InvariantCulture);
        private static long Stamp(DateTime t) => t.Ticks / 10000;
        private static string Category(JsonElement t) => Str(t, "category") ?? "PT";
        private static bool Contains(string s, string part) => s != null && s.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;

        private static string Str(JsonElement e, string name) =>
            e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        private static int? Int(JsonElement e, string name) =>
            e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : (int?)null;

        private static bool Bool(JsonElement e, string name) =>
            e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.True;

        /// <summary>A delay in minutes; an absent field gives the fallback, null gives "not monitored".</summary>
        private static int? Delay(JsonElement e, string name, int? fallback) =>
            !e.TryGetProperty(name, out var v) ? fallback : v.ValueKind == JsonValueKind.Number ? v.GetInt32() : (int?)null;

        private static IEnumerable<JsonElement> Arr(JsonElement e, string name) =>
            e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.Array ? v.EnumerateArray() : Enumerable.Empty<JsonElement>();
    }
}
