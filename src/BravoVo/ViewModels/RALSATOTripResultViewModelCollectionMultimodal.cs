/*
 * Keeps trip results in two parallel forms. A display collection holds one date header row per
 * departure day, each followed by that day's trips, and ends with an alternative-trip block under
 * its own header. TripItems holds only the trips, in the same order. A sorted map of day segments
 * and a list of alternatives mirror each block and supply insert positions. Each insert runs under
 * the base lock, runs on the main thread, and blocks the caller until it is done.
 */
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Config;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.ViewModels;
using Com.Evletro.Companion.ViewModels.Trips;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace BravoVo.ViewModels
{
	public class RALSATOTripResultViewModelCollectionMultimodal : TripResultViewModelCollection
	{

		/// <summary>
		/// Holds the trips for each departure day with keys ascending; summing the counts of
		/// earlier keys gives a trip's offset in TripItems.
		/// </summary>
		private SortedDictionary<DateTime, List<TripViewModel>> _tripsByDateSegments = new SortedDictionary<DateTime, List<TripViewModel>>();
		/// <summary>
		/// Holds alternative trips in display order; they fill the tail of TripItems.
		/// </summary>
		private List<TripViewModel> _additionalTrips = new List<TripViewModel>();
		/// <summary>
		/// Both flags are read from AppConfig once per instance; _useRealtime chooses which stamp
		/// orders and groups the trips.
		/// </summary>
		private bool _sortITLast = AppConfig.Instance.TripOverview_SortITLast;
		private bool _useRealtime = AppConfig.Instance.Trips_RealtimeDisplayConfig.TimeDisplayType.Equals(TimeDisplayType.REALTIME);

		public RALSATOTripResultViewModelCollectionMultimodal(List<TripViewModel> items = null, ViewModel header = null) : base (items, header)
		{

		}

		public override void AddOrdered(List<TripViewModel> tripViewModelList)
		{
			if (tripViewModelList == null)
				return;

			lock (_lock)
			{
				foreach (TripViewModel tripViewModel in tripViewModelList)
				{            
					long tripTime = -1;
					if (_useRealtime)
					{
						tripTime = tripViewModel.Trip.RealtimeDepartureStamp;
					}
					else
					{
						tripTime = tripViewModel.Trip.PlannedDepartureStamp;           
					}                     

					// The stamp is in milliseconds, so multiplying by 10000 gives ticks, and .Date
					// drops the time of day. Fetching the segment may also insert the day's header
					// row.
					DateTime tripDate = new DateTime(tripTime*10000).Date;
					List<TripViewModel> relevantViewModelList = GetOrAddViewModelListForDate(tripDate);
					int indexInSegment = FindIndex(tripViewModel, relevantViewModelList);
					// -1: the trip is in its day already.
					if (indexInSegment == -1)
						continue;

					using EventWaitHandle Wait = new AutoResetEvent(false);
					// WaitOne below keeps this thread, still holding the lock, blocked until the
					// main thread has inserted the trip, so the next trip's index is computed on
					// updated lists.
					Device.BeginInvokeOnMainThread(() =>
					{
						try
						{
							AddToObservableCollection(tripViewModel, tripDate, indexInSegment);
							// TripItems holds the days in order, so the trips of the earlier days come first.
							TripItems.Insert(_tripsByDateSegments.TakeWhile(s => s.Key < tripDate).Sum(s => s.Value.Count) + indexInSegment, tripViewModel);
							// Example for the TripItems position above: 3 trips on earlier days
							// plus index 1 gives 4. The segment is updated last so that FindIndex
							// sees this trip for the next one.
							relevantViewModelList.Insert(indexInSegment, tripViewModel);
						}
						finally
						{
							// Set even when the insert throws, so the waiting thread goes on.
							Wait.Set();
						}
					});
					Wait.WaitOne();
				}           
			}
		}

		/// <summary>
		/// Finds the first row whose PTHeaderDate equals the day and inserts the trip
		/// indexInSegment rows below it. For example, a header at 5 and index 2 give row 8; if no
		/// row matches, nothing is inserted. Every display row must be an RALSATOTripViewModel, or
		/// the cast throws.
		/// </summary>
		private void AddToObservableCollection(TripViewModel tvm, DateTime dateHeader, int indexInSegment)
		{         
			for (int i = 0; i < _observableCollection.Count; i++)
			{
				if (((RALSATOTripViewModel)_observableCollection[i]).PTHeaderDate.CompareTo(dateHeader) == 0)
				{
					// Header position plus one, plus the index within the day.
					_observableCollection.Insert(i + Math.Max(0, indexInSegment) + 1, tvm);
					return;
				}
			}
		}

		/// <summary>
		/// For a new day, creates an empty segment and a header row. The header goes before the
		/// first row with a later PTHeaderDate or before the alternatives header, which keeps
		/// headers in date order ahead of the alternatives; if neither exists, it is appended.
		/// </summary>
		private List<TripViewModel> GetOrAddViewModelListForDate(DateTime date)
		{            
			if (!_tripsByDateSegments.ContainsKey(date))
			{
				_tripsByDateSegments.Add(date, new List<TripViewModel>());                          

				RALSATOTripViewModel ptHeader = new RALSATOTripViewModel(new Trip(), null)
				{
					ViewType = RALSATOTripViewModel.TripViewType.PT_HEADER,
					PTHeaderDate = date
				};
				bool added = false;
				for (int i = 0; i < _observableCollection.Count; i++)
				{
					RALSATOTripViewModel tripModel = (RALSATOTripViewModel)_observableCollection[i];

					if (tripModel.PTHeaderDate.CompareTo(date) > 0 || tripModel.ViewType == RALSATOTripViewModel.TripViewType.ALTERNATIVE_TRIP)
					{
						_observableCollection.Insert (i, ptHeader);
						added = true;
						break;
					}
				} 
				if (!added)
				{
					_observableCollection.Add(ptHeader);
				}               
			}
			return _tripsByDateSegments[date];
		}

		/// <summary>
		/// Finds the position in a list sorted by the chosen stamp, or returns -1 when an equal
		/// trip is already present. Only a strictly later time stops the scan, so ties go after
		/// existing trips: times 10:00, 10:15 and 10:30 with a new 10:15 give 2. With _sortITLast,
		/// individual transport trips are appended without a duplicate check, and other trips stop
		/// before the first such trip.
		/// </summary>
		private int FindIndex(TripViewModel tripViewModel, List<TripViewModel> relevantViewModelList)
		{
            long tripTime = -1;
			bool sortITLast = _sortITLast && tripViewModel.Trip.IsIndividualTransportTrip();

			if (_useRealtime)
			{
				tripTime = tripViewModel.Trip.RealtimeDepartureStamp;
			}
			else
			{
                tripTime = tripViewModel.Trip.PlannedDepartureStamp;
			}

			if (!sortITLast)
			{
				for (int i = 0; i < relevantViewModelList.Count; i++)
				{					    
					TripViewModel iter = relevantViewModelList[i];

					if (tripViewModel.Trip.Equals(iter.Trip))
					{
						return -1;
					}

					long iterTripTime = -1;

					if (_useRealtime)
					{
						iterTripTime = iter.Trip.RealtimeDepartureStamp;
					}
					else
					{
						iterTripTime = iter.Trip.PlannedDepartureStamp;
					}

					if (iterTripTime > tripTime || (_sortITLast && iter.Trip.IsIndividualTransportTrip()))
					{							
					    return i;
					}
				}
			}
			return relevantViewModelList.Count;
		}

		/// <summary>
		/// Adds trips below a single ALTERNATIVE_TRIP header, ordered by FindIndex against
		/// _additionalTrips; a null or empty list does nothing.
		/// </summary>
		public void AddAlternativeItems(List<TripViewModel> tripViewModelList)
		{
			if (tripViewModelList == null || tripViewModelList.Count == 0)
				return;
			
			lock (_lock)
			{
				foreach (TripViewModel tripViewModel in tripViewModelList)
				{
					int indexInSegment = FindIndex(tripViewModel, _additionalTrips);
					// -1: the trip is among the alternatives already.
					if (indexInSegment == -1)
						continue;

					using EventWaitHandle Wait = new AutoResetEvent(false);
					Device.BeginInvokeOnMainThread(() =>
					{
						try
						{
							bool rspFound = false;
							int i = 0;
							while (i < _observableCollection.Count)
							{
								if (((RALSATOTripViewModel)_observableCollection[i]).ViewType == RALSATOTripViewModel.TripViewType.ALTERNATIVE_TRIP)
								{
									// Places the trip at the header position plus one plus its
									// index: a header at 7 and index 2 give row 10.
									_observableCollection.Insert(i + Math.Max(0, indexInSegment) + 1, tripViewModel);
									rspFound = true;
									break;
								}
								i++;
							}
							//RSP-Header wasn't added, so add another one
							if (!rspFound)
							{
								RALSATOTripViewModel rspHeader = new RALSATOTripViewModel(new Trip(), null)
								{
									ViewType = RALSATOTripViewModel.TripViewType.ALTERNATIVE_TRIP
								};

								_observableCollection.Add(rspHeader);
								_observableCollection.Add(tripViewModel);
							}

							// Alternatives follow the day trips in TripItems too.
							TripItems.Insert(TripItems.Count - _additionalTrips.Count + indexInSegment, tripViewModel);
							// Example for the TripItems line above: 10 items, 2 of them
							// alternatives, and index 1 give position 9.
							_additionalTrips.Insert(indexInSegment, tripViewModel);
						}
						finally
						{
							Wait.Set();
						}
					});
					//wait for above BeginInvokeOnMainThread
					Wait.WaitOne();
				}
			}
		}

		public override void Clear()
		{
			base.Clear();
            // Day segments and alternatives are reset too, so the next results recreate their date headers.
            _tripsByDateSegments.Clear();
            _additionalTrips.Clear();
		}
	}
}
