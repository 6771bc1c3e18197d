/*
 * Backs a departure row with bindable text, colours and images for cancellation, hints, date, line
 * and direction, and the realtime time. Each getter reads the wrapped Departure from the base view
 * model and recomputes on every access, so nothing is cached, and only some getters check for a
 * missing departure. Colours come from application resources or AppConfig, icons come through
 * ImageHelper, and labels come through I18n.
 */
using System;
using Xamarin.Forms;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.ViewModels.Departures;

namespace BravoVo.ViewModels
{
	public class RALSATODepartureViewModel : DepartureViewModel
	{

		public RALSATODepartureViewModel(DepartureViewType viewType, Departure dep) : base(viewType, dep)
		{
		}

        /// <summary>
        /// Declared with new, so it hides the base member: only bindings or code that see this type
        /// get the cancellation text.
        /// </summary>
        public new String CanceledLabelText
        {
            get
            {
                return I18n.Get("Departure_Cancellation");
            }
        }

        /// <summary>
        /// The cast requires the resource named RealtimeDelayColor to hold a Color.
        /// </summary>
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
        /// Returns false when no departure is wrapped, so an empty row shows no cancellation parts.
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

        /// <summary>
        /// Visible only when Note.HasNotes finds notes matching the key high among the departure's
        /// notes.
        /// </summary>
        public override bool IsHintLayoutVisible
        {
            get
            {
                return Note.HasNotes(base.Departure.Notes, "high");
            }
        }


        /// <summary>
        /// Always shows the planned departure date in dd.MM.yy form, unlike the simple row, which
        /// hides the date for same-day departures. Returns empty text when no departure is wrapped.
        /// </summary>
        public String DateLabelText
        {
            get
            {
                if (base.Departure == null)
                {
                    return "";
                }

                return DateTimeHelper.GetDateString(base.Departure.PlannedDepartureTime, "dd.MM.yy");
            }
        }

        /// <summary>
        /// Despite the name, this shows the realtime departure as a clock time, not a count of
        /// minutes; the colour getter below marks how late it is.
        /// </summary>
        public override String DelayLabelText
        {
            get
            {              
                return DateTimeHelper.GetTimeString(base.Departure.RealtimeDepartureTime, true);
            }
        }

        /// <summary>
        /// Builds three spans: the line number in the medium style, then a comma with the localized
        /// direction word, then the destination text, both in the small style. Returns an empty
        /// string when no departure exists.
        /// </summary>
        public FormattedString LineNumberAndTowards
        {
            get
            {
                if(base.Departure == null)
                {
                    return "";
                }

                FormattedString formattedString = new FormattedString()
                {
                    Spans =
                    {
                        new Span() { Text = base.Departure.Line.Number, Style = Application.Current.Resources["LabelMediumStyle"] as Style },
                        new Span() { Text = ", " + I18n.Get("Departure_DirectionLabel_Departure") + " ",Style = Application.Current.Resources["LabelSmallStyle"] as Style },
                        new Span() { Text = base.Departure.TowardsText, Style = Application.Current.Resources["LabelSmallStyle"] as Style},
                    }
                };
                return formattedString;
            }
        }

        /// <summary>
        /// The stamps are milliseconds, so dividing by 60000 gives whole minutes truncated toward
        /// zero: 299000 ms late gives 4 (on time), 300000 gives 5 (delayed), and 30000 ms early
        /// gives 0, which still counts as on time.
        /// </summary>
        public override Color DelayLabelTextColor
        {
            get
            {              
                long diff = (this.Departure.RealtimeDepartureTime - this.Departure.PlannedDepartureTime)/(1000* 60);
                // Up to 4 minutes late counts as on time; negative differences fall through to
                // black.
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

        /// <summary>
        /// Returns an empty source when there are no notes. Otherwise it uses the note-specific
        /// indicator icon if ImageHelper has it, and falls back to the generic notify icon that the
        /// cancellation image also uses.
        /// </summary>
        public override ImageSource NotifyPriorityImageSource
        {
            get
            {
                if (base.Departure == null || base.Departure.Notes == null || base.Departure.Notes.Count == 0)
                {
                    return "";
                }
                string noteIndicatorIconPath = Note.GetNoteIndicatorIconPath(base.Departure.Notes);
                if (ImageHelper.IconExists(noteIndicatorIconPath))
                {
                    return ImageHelper.GetImageSource(noteIndicatorIconPath, true);
                }
                return ImageHelper.GetImageSource("notify", true);
            }
        }
    }
}
