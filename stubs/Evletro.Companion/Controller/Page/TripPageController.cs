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

        protected object _lock = new object();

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
            return Task.Run(() =>
            {
                foreach (string category in JourneyServer.Instance.TripCategories)
                {
                    if (category == BikeSharingCategory && !ModeSharingManager.Instance.BikesEnabled)
                        continue;
                    List<TripViewModel> viewModels = JourneyServer.Instance.GetTrips(origin, destination, time, isDeparture, category, TripCount)
                        .Select(t => InstanceResolver.Create<TripViewModel>(t, (ViewModelListener)null)).ToList();
                    AddViewModelsToCollection(category, viewModels);
                }
            });
        }

        protected virtual void AddViewModelsToCollection(string key, List<TripViewModel> tripViewModelList)
        {
            lock (_lock)
            {
                if (!TripResults.ContainsKey(key))
                    TripResults.Add(key, new TripResultViewModelCollection(null, null));
                TripResults[key].AddOrdered(tripViewModelList);
                if (key.Equals(GetActiveTripCategoryKey()))
                {
                    ActiveTripResults = TripResults[key];
                    ControllerListener?.OnCommandTriggered(this, new EvletroCommand(EvletroCommandAction.NEW_TRIP_RESULTS));
                }
            }
        }
    }
}
