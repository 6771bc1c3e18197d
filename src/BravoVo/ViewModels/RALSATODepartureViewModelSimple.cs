/*
 * Backs the compact departure row with the same cancellation, delay-time and delay-colour bindings
 * as the full row, plus a shorter line-and-direction label. Its date label differs: the date
 * appears only when the realtime departure falls on a later day than the search date. The search
 * date comes from the global DateTimeSetting, or from the current time when none is set. Each
 * getter reads the wrapped Departure on every access.
 */
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Content;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.ViewModels.Departures;
using System;
using Xamarin.Forms;

namespace BravoVo.ViewModels
{
	public class RALSATODepartureViewModelSimple : DepartureViewModelSimple
	{

		public RALSATODepartureViewModelSimple(DepartureViewType viewType, Departure dep) : base(viewType, dep)
		{
		}

        /// <summary>
        /// Hides the base member with new, so bindings against this type get the localized
        /// cancellation text.
        /// </summary>
        public new String CanceledLabelText
        {
            get
            {
                return I18n.Get("Departure_Cancellation");
            }
        }

        public Color CanceledLabelTextColor
        {
            get
            {
                return (Color)Application.Current.Resources["RealtimeDelayColor"];
            }
        }

        public ImageSource CanceledImageSource
        {
            get
            {
                return ImageHelper.GetImageSource("notify", true);
            }
        }

        /// <summary>
        /// A missing departure reads as not canceled.
        /// </summary>
        public bool IsCanceled
        {
            get
            {
                if (base.Departure == null)
                {
                    return false;
                }
                return base.Departure.IsCanceled;
            }
        }

        public String DateLabelText
        {
            get
            {
                if (base.Departure == null)
                {
                    return "";
                }

                // Uses the stored search date when a DateTimeSetting with a date exists, and now
                // otherwise.
                DateTimeSetting dateTimeSetting = (DateTimeSetting)GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting");
				DateTime searchTime = dateTimeSetting != null && dateTimeSetting.Date.HasValue ? dateTimeSetting.Date.Value : DateTime.Now;

                // Ticks / 10000 turns the DateTime into a millisecond stamp. Both sides then pass
                // through GetDateAsInt and GetStamp with time 0, so only the day part enters
                // GetDays. Example: a departure on the day after the search gives 1 and shows its
                // date; a departure on the same day gives 0 and shows nothing.
                int searchDateAsInt = DateTimeHelper.GetDateAsInt(searchTime.Date.Ticks / 10000);
                long dayDiff = DateTimeHelper.GetDays(DateTimeHelper.GetStamp(DateTimeHelper.GetDateAsInt(base.Departure.DeparturePoint.RealTime), 0) - DateTimeHelper.GetStamp(searchDateAsInt, 0));
                if (dayDiff < 1)
                {
                    return "";
                }

                return DateTimeHelper.GetDateString(base.Departure.DeparturePoint.RealTime, "dd.MM.yy");
            }
        }

        /// <summary>
        /// Builds two spans: the line number in the medium style, then a comma and the destination
        /// in the small style, without the direction word the full row adds.
        /// </summary>
        public FormattedString LineNumberAndTowards
        {
            get
            {
                if (base.Departure == null)
                {
                    return "";
                }

                FormattedString formattedString = new FormattedString()
                {
                    Spans =
                    {
                        new Span() { Text = base.Departure.Line.Number, Style = Application.Current.Resources["LabelMediumStyle"] as Style },
                        new Span() { Text = ", " + base.Departure.TowardsText, Style = Application.Current.Resources["LabelSmallStyle"] as Style},
                    }
                };
                return formattedString;
            }
        }

        /// <summary>
        /// Shows the realtime departure as a clock time.
        /// </summary>
        public override String DelayLabelText
        {
            get
            {
                return DateTimeHelper.GetTimeString(base.Departure.RealtimeDepartureTime, true);
            }
        }

        public override Color DelayLabelTextColor
        {
            get
            {
                // Milliseconds to whole minutes, truncated; e.g. 240000 ms gives 4, still on time.
                long diff = (base.Departure.RealtimeDepartureTime - base.Departure.PlannedDepartureTime) / (1000 * 60);

                // More than four minutes late gets the delayed colour, and 0 to 4 gets the on-time
                // colour. Only a departure at least a full minute early truncates below zero and
                // gets black; 59999 ms early still gives 0.
                if (diff > 4)
                {
                    return AppConfig.Instance.Departures_RealtimeDisplayConfig.DelayColorDelayed;
                }
                else if (diff >= 0 && diff <= 4)
                {
                    return AppConfig.Instance.Departures_RealtimeDisplayConfig.DelayColorOnTime;
                }
                else
                {
                    return Color.Black;
                }

            }
        }
    }
}
