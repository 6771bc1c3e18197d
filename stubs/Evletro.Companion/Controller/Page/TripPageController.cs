// Stands in for the vendor framework library: asks the journey server for trips and collects the results per trip category.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Com.Evletro.Common.Commands;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Server;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.ViewModels;
using Com.Evletro.Companion.ViewModels.Trips;
using static Com.Evletro.Companion.Views.TripResultOptionView;

namespace Com.Evletro.Companion.Controller.Page
{
    public interface ITripPageControllerListener
    {
        void OnCommandTriggered(object sender, EvletroCommand command);
    }

    public class TripPageController
    {
        /// <summary>The category of bike-sharing trips, asked for only while bikes are enabled.</summary>
        public const string BikeSharingCategory = "BIKESHARING";
        private const int TripCount = 4;
        private const long Minute = 60000;

        protected object _lock = new object();

        private Odv _origin;
        private Odv _destination;
        private DateTime _searchTime;

        public IDictionary<string, TripResultViewModelCollection> TripResults { get; } = new Dictionary<string, TripResultViewModelCollection>();
        public TripResultViewModelCollection ActiveTripResults { get; set; }
        public ITripPageControllerListener ControllerListener { get; set; }

        /// <summary>The app's controller, found by the resolver.</summary>
        public static TripPageController CreateInstance() => InstanceResolver.Create<TripPageController>();

        /// <summary>Public transport: the first category the server knows.</summary>
        protected string GetActiveTripCategoryKey() => JourneyServer.Instance.TripCategories.FirstOrDefault() ?? "PT";

        /// <summary>Asks for trips of every category between origin and destination, off the main thread.</summary>
        public Task RequestTrips(Odv origin, Odv destination, DateTime time, bool isDeparture)
        {
            _origin = origin;
            _destination = destination;
            _searchTime = time;
            return Request(category => (time, isDeparture));
        }

        /// <summary>
        /// First / earlier / later / last: asks again per category from the times of its shown trips (the search
        /// time while none is shown) and adds the trips not shown yet. Earlier: arriving before the earliest shown
        /// arrival; later: departing after the latest shown departure; first / last: the first / last trips of the
        /// day of the earliest / latest shown trip.
        /// </summary>
        public Task RequestMoreTrips(TripResultOption option)
        {
            return Request(category =>
            {
                List<Trip> shown = ShownTrips(category);
                long earliest = shown.Count == 0 ? Stamp(_searchTime) : shown.Min(t => option == TripResultOption.Earlier ? t.PlannedArrivalStamp : t.PlannedDepartureStamp);
                long latest = shown.Count == 0 ? Stamp(_searchTime) : shown.Max(t => t.PlannedDepartureStamp);
                switch (option)
                {
                    case TripResultOption.First:
                        return (ToDateTime(earliest).Date, true);
                    case TripResultOption.Earlier:
                        return (ToDateTime(earliest - Minute), false);
                    case TripResultOption.Later:
                        return (ToDateTime(latest + Minute), true);
                    default:
                        return (ToDateTime(latest).Date.AddDays(1).AddMinutes(-1), false);
                }
            });
        }

        private Task Request(Func<string, (DateTime time, bool isDeparture)> timeOfCategory)
        {
            Odv origin = _origin, destination = _destination;
            return Task.Run(() =>
            {
                foreach (string category in JourneyServer.Instance.TripCategories)
                {
                    if (category == BikeSharingCategory && !ModeSharingManager.Instance.BikesEnabled)
                        continue;
                    (DateTime time, bool isDeparture) = timeOfCategory(category);
                    List<Trip> shown = ShownTrips(category);
                    List<TripViewModel> viewModels = JourneyServer.Instance.GetTrips(origin, destination, time, isDeparture, category, TripCount)
                        .Where(t => !shown.Any(s => IsSameTrip(s, t)))
                        .Select(t => InstanceResolver.Create<TripViewModel>(t, (ViewModelListener)null)).ToList();
                    AddViewModelsToCollection(category, viewModels);
                }
            });
        }

        private List<Trip> ShownTrips(string category)
        {
            lock (_lock)
            {
                return TripResults.Values.SelectMany(c => c.TripItems).Select(vm => vm.Trip).Where(t => t.Category == category).ToList();
            }
        }

        private static bool IsSameTrip(Trip a, Trip b)
        {
            return a.PlannedDepartureStamp == b.PlannedDepartureStamp && a.PlannedArrivalStamp == b.PlannedArrivalStamp
                && a.PartialTrips.Select(p => p.Line?.Number).SequenceEqual(b.PartialTrips.Select(p => p.Line?.Number));
        }

        private static long Stamp(DateTime time) => time.Ticks / 10000;

        private static DateTime ToDateTime(long stamp) => new DateTime(stamp * 10000);

        /// <summary>The app files each category's answer into TripResults and sets ActiveTripResults.</summary>
        protected virtual void AddViewModelsToCollection(string key, List<TripViewModel> tripViewModelList) { }
    }
}
