// Stands in for the vendor framework library: the view models of a departure row and of the departure detail.
using System;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Content;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.ViewModels;
using Xamarin.Forms;

namespace Com.Evletro.Companion.ViewModels.Departures
{
    /// <summary>
    /// Wraps one Departure, or none for the More row, in view models whose factories let
    /// InstanceResolver pick the app's subclass. Departure times are millisecond counts, turned
    /// into ticks by multiplying by 10000; the relative time shows only 0 to 59 minutes, else
    /// empty, and the base delay text and colour are null and default for subclasses to supply.
    /// </summary>
    public enum DepartureViewType
    {
        Normal,
        More,
        RALSATO_DEPARTURE_OVERVIEW
    }

    public class DepartureViewModelSimple : ViewModel
    {
        public DepartureViewModelSimple(DepartureViewType viewType, Departure dep)
        {
            ViewType = viewType;
            Departure = dep;
        }

        /// <summary>The app's view model for the departure, found by the resolver.</summary>
        public static DepartureViewModelSimple CreateInstance(DepartureViewType viewType, Departure dep)
        {
            return InstanceResolver.Create<DepartureViewModelSimple>(viewType, dep);
        }

        public DepartureViewType ViewType { get; }
        public Departure Departure { get; }

        public string PlannedDepartureTime => Departure == null ? null : DateTimeHelper.GetTimeString(Departure.PlannedDepartureTime, true);

        public bool IsDelayLabelVisible => Departure != null && Departure.IsRealtimeMonitored && !Departure.IsCanceled;

        // The app's view models word and colour the delay.
        public virtual string DelayLabelText => null;

        public virtual Color DelayLabelTextColor => default;

        /// <summary>True when the departure is on another day than the searched one.</summary>
        public bool IsDifferentDate
        {
            get
            {
                if (Departure == null)
                    return false;
                var dts = GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting") as DateTimeSetting;
                DateTime searchDate = dts != null && dts.Date.HasValue ? dts.Date.Value.Date : DateTime.Today;
                return new DateTime(Departure.PlannedDepartureTime * 10000).Date != searchDate;
            }
        }

        /// <summary>Minutes from now to the (realtime) departure, e.g. "5 min".</summary>
        public string RelativeDepartureTime
        {
            get
            {
                if (Departure == null)
                    return null;
                long time = Departure.IsRealtimeMonitored ? Departure.RealtimeDepartureTime : Departure.PlannedDepartureTime;
                long minutes = DateTimeHelper.GetMinutes(time - DateTime.Now.Ticks / 10000);
                return minutes < 0 || minutes >= 60 ? "" : minutes + " min";
            }
        }

        public string PlatformText => Departure?.DeparturePoint?.PlatformString;

        public ImageSource MotImageSource => Departure?.Line == null ? null
            : ImageHelper.GetLineImageSource(Departure.Line.Number, Departure.Line.Net, Departure.Line.MotTypeOrCode, Departure.Line.Branch);

        public virtual ImageSource NotifyPriorityImageSource => ImageHelper.GetImageSource(Note.GetNoteIndicatorIconPath(Departure?.Notes), true);

        public virtual bool IsHintLayoutVisible => Departure?.Notes != null && Departure.Notes.Count > 0;

        public string CanceledLabelText => Departure != null && Departure.IsCanceled ? Common.I18n.I18n.Get("Departure_Cancellation") : null;
    }

    public class DepartureViewModel : DepartureViewModelSimple
    {
        public DepartureViewModel(DepartureViewType viewType, Departure dep) : base(viewType, dep)
        {
        }

        /// <summary>The app's view model for a departure row, found by the resolver.</summary>
        public static new DepartureViewModel CreateInstance(DepartureViewType viewType, Departure dep)
        {
            return InstanceResolver.Create<DepartureViewModel>(viewType, dep);
        }

        public ImageSource MoreViewArrowImageSource => ImageHelper.GetImageSource("arrow_down", true);

        public string MoreViewLabel => Common.I18n.I18n.Get("Departure_More");
    }
}
