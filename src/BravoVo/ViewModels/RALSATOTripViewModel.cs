/*
 * Backs a trip row with departure and arrival times, delay colours and visibility, the interchange
 * count and day-offset labels. The same type also serves as a date header row through PTHeaderDate
 * and PTHeaderText. The day offsets compare the trip's realtime stamps with the search date from
 * the global DateTimeSetting, or with the current time when none is set. Each getter recomputes
 * from the wrapped Trip on every read.
 */
using System;
using System.Linq;
using System.Text;
using BravoVo.Views;
using Xamarin.Forms;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Content;
using Com.Evletro.Common.ViewModels;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Efa.Util;
using Com.Evletro.Companion.ViewModels.Trips;

namespace BravoVo.ViewModels
{
	public class RALSATOTripViewModel : TripViewModel
	{

		public RALSATOTripViewModel (Trip trip, ViewModelListener listener) : base(trip, listener)
		{
			
		}

		//Sets the date for PTHeader displayed above this item
		public DateTime PTHeaderDate
		{
			get; set;
		}

		/// <summary>
		/// Prefixes Today or Tomorrow when the header date matches one of them, then adds the
		/// weekday abbreviated in I18n.CULTURE and the date string from the millisecond stamp Ticks
		/// / 10000. Any other day shows only the weekday and the date.
		/// </summary>
		public string PTHeaderText
		{
			get 
			{
				StringBuilder sb = new StringBuilder ();

				if (DateTimeExtension.IsSameDay (DateTime.Today, PTHeaderDate)) {
					sb.Append (I18n.Get ("Today"));
					sb.Append (", ");
				} else if (DateTimeExtension.IsSameDay (DateTime.Today.AddDays (1), PTHeaderDate)) {
					sb.Append (I18n.Get ("Tomorrow"));
					sb.Append (", ");
				}
				
				sb.Append (PTHeaderDate.ToString ("ddd", I18n.CULTURE));
				sb.Append (" ");
				sb.Append (DateTimeHelper.GetDateString (PTHeaderDate.Ticks / 10000));

				return sb.ToString ();
			}
		}

		/// <summary>
		/// Gives the realtime arrival's day offset from the search day, as "+1 " with the Day text
		/// or "+N " with the Days text. An arrival on the same or an earlier day gives an empty
		/// string. Example: arriving two days after the search day gives "+2 " and the Days text.
		/// </summary>
		public String TripArrivalDateDifference
		{
			get
			{
                DateTimeSetting dateTimeSetting = (DateTimeSetting)GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting");
                DateTime searchTime = dateTimeSetting != null && dateTimeSetting.Date.HasValue ? dateTimeSetting.Date.Value : DateTime.Now;

                int searchDateAsInt = DateTimeHelper.GetDateAsInt(searchTime.Date.Ticks / 10000);
                long dayDiff = DateTimeHelper.GetDays(DateTimeHelper.GetStamp(DateTimeHelper.GetDateAsInt(base.Trip.RealtimeArrivalStamp), 0) - DateTimeHelper.GetStamp(searchDateAsInt, 0));
				if (dayDiff < 1)
				{
					return "";
				}
				else if (dayDiff == 1)
				{
					return "+" + dayDiff + " " + I18n.Get("Day");
				}				
				return "+" + dayDiff + " " + I18n.Get("Days");    
			}
		}

		/// <summary>
		/// Repeats the offset calculation above and is true exactly when that label is non-empty.
		/// </summary>
		public bool IsTripArrivalDateDifferenceVisible
		{
			get
			{	
				DateTimeSetting dateTimeSetting = (DateTimeSetting)GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting");
                DateTime searchTime = dateTimeSetting != null && dateTimeSetting.Date.HasValue ? dateTimeSetting.Date.Value : DateTime.Now;

                int searchDateAsInt = DateTimeHelper.GetDateAsInt(searchTime.Date.Ticks / 10000);
                long dayDiff = DateTimeHelper.GetDays(DateTimeHelper.GetStamp(DateTimeHelper.GetDateAsInt(base.Trip.RealtimeArrivalStamp), 0) - DateTimeHelper.GetStamp(searchDateAsInt, 0));
                if (dayDiff > 0)
                {
                    return true;
                }
                return false;
			}
		}

		/// <summary>
		/// Any difference between realtime and planned arrival, early or late, gets the delayed
		/// colour; there is no minute tolerance here, unlike the departure rows.
		/// </summary>
		public Color TripArrivalDelayColor
		{
			get
			{
				Color tripArrivalDelayColor;

				if (base.Trip.RealtimeArrivalStamp != base.Trip.PlannedArrivalStamp)
					tripArrivalDelayColor = AppConfig.Instance.Trips_RealtimeDisplayConfig.DelayColorDelayed;
				else
					tripArrivalDelayColor = AppConfig.Instance.Trips_RealtimeDisplayConfig.DelayColorOnTime;

				return tripArrivalDelayColor;
			}
		}

		/// <summary>
		/// Shows the arrival realtime only when the last partial trip is realtime-monitored; a trip
		/// with no partial trips shows none.
		/// </summary>
		public bool IsTripArrivalDelayVisible
		{
			get
			{
                if (base.Trip.PartialTripCount > 0 && base.Trip.PartialTrips[base.Trip.PartialTripCount - 1].IsRealtimeMonitored)
                {
                    return true;
                }
                return false;      
			}
		}

		/// <summary>
		/// Shows the planned arrival as a clock time; the realtime time follows below.
		/// </summary>
		public string TripArrivalTime
		{
			get
			{
                return DateTimeHelper.GetTimeString(base.Trip.PlannedArrivalStamp, true);	    
			}
		}

		public string TripArrivalRealtime
		{
			get
			{                				
                return DateTimeHelper.GetTimeString(base.Trip.RealtimeArrivalStamp, true);            
			}
		}

		/// <summary>
		/// Writes the count followed by the localized label, such as "2 " and the Interchanges
		/// text, with no singular form.
		/// </summary>
		public string TripInterchanges
		{
			get
			{                
                StringBuilder stringBuilder = new StringBuilder();

                stringBuilder.Append(base.Trip.InterchangeCount);
                stringBuilder.Append(" ");
                stringBuilder.Append(I18n.Get("Interchanges"));

                return stringBuilder.ToString();
			}
		}

		/// <summary>
		/// Works like the arrival offset, but from the realtime departure stamp.
		/// </summary>
		public string TripDepartureDateDifference
		{
			get
			{                
			    DateTimeSetting dateTimeSetting = (DateTimeSetting)GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting");
			    DateTime searchTime = dateTimeSetting != null && dateTimeSetting.Date.HasValue ? dateTimeSetting.Date.Value : DateTime.Now;

			    int searchDateAsInt = DateTimeHelper.GetDateAsInt(searchTime.Date.Ticks / 10000);
                long dayDiff = DateTimeHelper.GetDays(DateTimeHelper.GetStamp(DateTimeHelper.GetDateAsInt(base.Trip.RealtimeDepartureStamp), 0) - DateTimeHelper.GetStamp(searchDateAsInt, 0));			    

				if (dayDiff < 1)
				{
					return "";
				}
				else if (dayDiff == 1)
				{
					return "+" + dayDiff + " " + I18n.Get("Day");
				}				
				return "+" + dayDiff + " " + I18n.Get("Days");    
			}
		}

		/// <summary>
		/// Is true exactly when TripDepartureDateDifference is non-empty.
		/// </summary>
		public bool IsTripDepartureDateDifferenceVisible
		{
			get
			{
			    DateTimeSetting dateTimeSetting = (DateTimeSetting)GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting");
			    DateTime searchTime = dateTimeSetting != null && dateTimeSetting.Date.HasValue ? dateTimeSetting.Date.Value : DateTime.Now;

			    int searchDateAsInt = DateTimeHelper.GetDateAsInt(searchTime.Date.Ticks / 10000);
                long dayDiff = DateTimeHelper.GetDays(DateTimeHelper.GetStamp(DateTimeHelper.GetDateAsInt(base.Trip.RealtimeDepartureStamp), 0) - DateTimeHelper.GetStamp(searchDateAsInt, 0));
                if (dayDiff > 0)
                {
                    return true;
                }
                return false;
			}
		}

		/// <summary>
		/// As for arrival, any difference between the stamps counts as delayed.
		/// </summary>
		public Color TripDepartureDelayColor
		{
			get
			{
                Color tripDepartureDelayColor;

                if (base.Trip.RealtimeDepartureStamp != base.Trip.PlannedDepartureStamp)
                {
                    tripDepartureDelayColor = AppConfig.Instance.Trips_RealtimeDisplayConfig.DelayColorDelayed;
                }
                else
                {
                    tripDepartureDelayColor = AppConfig.Instance.Trips_RealtimeDisplayConfig.DelayColorOnTime;
                }
                return tripDepartureDelayColor;
			}
		}

		/// <summary>
		/// Uses the first partial trip, the one at the departure end.
		/// </summary>
		public bool IsTripDepartureDelayVisible
		{
			get
			{
                if (base.Trip.PartialTripCount > 0 && base.Trip.PartialTrips[0].IsRealtimeMonitored)
                {
                    return true;
                }
                return false;              
			}
		}

		public string TripDepartureTime
		{
			get
			{
                return DateTimeHelper.GetTimeString(base.Trip.PlannedDepartureStamp, true);        
			}
		}

		public string TripDepartureRealtime
		{
			get
			{
                return DateTimeHelper.GetTimeString(base.Trip.RealtimeDepartureStamp, true);            
			}
		}
    }
}
