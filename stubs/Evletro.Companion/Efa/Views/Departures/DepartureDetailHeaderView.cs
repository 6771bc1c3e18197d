// Stands in for the vendor framework library: the header of the departure detail page.
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.ViewModels.Departures;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Departures
{
    /// <summary>
    /// The departure's overview entry above its notes and reports.
    /// </summary>
    public class DepartureDetailHeaderView : ContentView
    {
        protected Departure _departure;
        protected Color _notesTextColor;
        protected Color _notesLayoutBackgoundColor;

        public DepartureDetailHeaderView(Departure departure) : this(departure, null)
        {
        }

        public DepartureDetailHeaderView(Departure departure, DepartureViewModelSimple departureViewModel)
        {
            _departure = departure;
            var layout = new StackLayout { Spacing = 0 };
            layout.Children.Add(GetDepartureView());
            layout.Children.Add(GetNotesAndReportsView());
            Content = layout;
        }

        /// <summary>The app's departure entry (the constructor's view model is not used).</summary>
        protected virtual View GetDepartureView() => null;

        /// <summary>The app's view of the departure's notes.</summary>
        protected virtual Layout GetNotesAndReportsView() => null;

        /// <summary>
        /// The note icon for the departure's notes ("notify" with a high-priority note), null
        /// without notes.
        /// </summary>
        protected ImageSource GetNotifyPriorityImageSource()
        {
            string icon = Note.GetNoteIndicatorIconPath(_departure?.Notes);
            return icon == null ? null : ImageHelper.GetImageSource(icon, true);
        }
    }
}
