// Stands in for the vendor framework library: the view models of trip results and favourite connections.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Page;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.ViewModels;
using Com.Evletro.Companion.Template.Page;
using Com.Evletro.Companion.Util;
using Xamarin.Forms;

namespace Com.Evletro.Companion.ViewModels.Trips
{
    public class TripViewModel : ViewModel
    {
        /// <summary>A result row is a trip, a day header (PT_HEADER) or the header of the alternative trips.</summary>
        public enum TripViewType { TRIP, PT_HEADER, ALTERNATIVE_TRIP }

        protected readonly ViewModelListener _listener;

        public TripViewModel(Trip trip, ViewModelListener listener)
        {
            Trip = trip;
            _listener = listener;
        }

        public Trip Trip { get; }
        public TripViewType ViewType { get; set; } = TripViewType.TRIP;

        public string TripDuration => DateTimeHelper.GetDurationStringFromDuration(Trip.RealtimeArrivalStamp - Trip.RealtimeDepartureStamp);

        public Layout<View> MotLayout => CompanionAppConfig.Instance.TripView_Customiser.GetMotLayout(Trip);

        public bool ShowTickets => AppConfig.Instance.TripView_ShowTicketView;

        public virtual Layout<View> TicketInfoLayout => AppConfig.Instance.Ticketing_Customizer.GetTicketInfoForTripOverview(Trip, TicketButtonClickedCommand);

        public virtual bool IsHintLayoutVisible => false;

        /// <summary>Opens the trip's tickets; a trip without tickets has none to open.</summary>
        public ICommand TicketButtonClickedCommand => new Command(() => NavigationManager.Instance.PushAsync(new TicketListPage(Trip)), () => Trip.Tickets.Count > 0);

        /// <summary>Opens the trip's detail.</summary>
        public ICommand ViewClickCommand => new Command(() => NavigationManager.Instance.PushAsync(new TripDetailPage(Trip)));
    }

    public class TripResultViewModelCollection
    {
        protected object _lock = new object();
        protected ObservableCollection<ViewModel> _observableCollection = new ObservableCollection<ViewModel>();

        public TripResultViewModelCollection(List<TripViewModel> items, ViewModel header)
        {
        }

        /// <summary>The rows the result list shows.</summary>
        public ObservableCollection<ViewModel> Items => _observableCollection;

        public List<TripViewModel> TripItems { get; } = new List<TripViewModel>();

        /// <summary>The app orders the trips into the rows.</summary>
        public virtual void AddOrdered(List<TripViewModel> tripViewModelList) { }

        public virtual void Clear()
        {
            lock (_lock)
            {
                TripItems.Clear();
                _observableCollection.Clear();
            }
        }
    }
}
