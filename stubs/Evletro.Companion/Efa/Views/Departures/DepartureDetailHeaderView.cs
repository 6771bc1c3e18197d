// Stands in for the vendor framework library: the header of the departure detail page.
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;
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
        protected DepartureViewModelSimple _departureViewModel;
        protected Color _notesTextColor = Color.Default;
        protected Color _notesLayoutBackgoundColor = Color.Transparent;

        public DepartureDetailHeaderView(Departure departure) : this(departure, null)
        {
        }

        public DepartureDetailHeaderView(Departure departure, DepartureViewModelSimple departureViewModel)
        {
            _departure = departure;
            _departureViewModel = departureViewModel;
            var layout = new StackLayout { Spacing = 0 };
            layout.Children.Add(GetDepartureView());
            layout.Children.Add(GetNotesAndReportsView());
            Content = layout;
        }

        /// <summary>
        /// The app's departure entry bound to the given view model, or to a new one for the
        /// departure.
        /// </summary>
        protected virtual View GetDepartureView()
        {
            var view = InstanceResolver.Create<DepartureView>();
            view.BindingContext = (object)_departureViewModel ?? DepartureViewModelSimple.CreateInstance(DepartureViewType.Normal, _departure);
            return view;
        }

        /// <summary>
        /// The text of every note of the departure, one label each.
        /// </summary>
        protected virtual Layout GetNotesAndReportsView()
        {
            var layout = new StackLayout { BackgroundColor = _notesLayoutBackgoundColor };
            if (_departure?.Notes != null)
            {
                foreach (Note note in _departure.Notes)
                {
                    layout.Children.Add(new Label { Text = Html.FromHTML(note.Text), TextColor = _notesTextColor, LineBreakMode = LineBreakMode.WordWrap });
                }
            }
            return layout;
        }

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
