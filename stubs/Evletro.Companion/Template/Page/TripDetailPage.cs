// Stands in for the vendor framework library: the trip detail page.
using System.Collections.Generic;
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Efa.Views.Trips;
using Com.Evletro.Companion.ViewModels.Trips;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>
    /// The trip's ticket row (from the app's "TripDetailOverviewViewModel"), then one row per trip event from the
    /// app's TripEventVisualizer; an event's child events are shown below it while its extender is open.
    /// </summary>
    public class TripDetailPage : ContentPage, ITripEventListener
    {
        private readonly StackLayout _events = new StackLayout { Spacing = 0 };
        private readonly Dictionary<TripEvent, View> _views = new Dictionary<TripEvent, View>();
        private readonly Dictionary<TripEvent, List<View>> _childViews = new Dictionary<TripEvent, List<View>>();

        public TripDetailPage(Trip trip)
        {
            Title = Common.I18n.I18n.Get("TripDetailPage_Title");
            var overview = (TripViewModel)InstanceResolver.Create(typeof(TripViewModel), "TripDetailOverviewViewModel", trip, null);
            Layout<View> tickets = overview.ShowTickets ? overview.TicketInfoLayout : null;
            if (tickets != null)
                _events.Children.Add(tickets);
            foreach (TripEvent tripEvent in TripEvent.CreateTripEvents(trip))
                _events.Children.Add(_views[tripEvent] = CreateView(tripEvent));
            Content = new ScrollView { Content = _events };
        }

        private View CreateView(TripEvent tripEvent)
        {
            return InstanceResolver.Create<TripEventVisualizer>(tripEvent, this, new TripEventVisualizerParameters()).View;
        }

        /// <summary>Puts the event's child events below it, or takes them away.</summary>
        public void OnChildEventsToggled(TripEvent tripEvent, bool expanded)
        {
            if (_childViews.TryGetValue(tripEvent, out List<View> shown))
            {
                foreach (View view in shown)
                    _events.Children.Remove(view);
                _childViews.Remove(tripEvent);
            }
            if (!expanded || !_views.TryGetValue(tripEvent, out View parent))
                return;
            List<View> children = tripEvent.ChildEvents.Select(CreateView).ToList();
            int index = _events.Children.IndexOf(parent);
            for (int i = 0; i < children.Count; i++)
                _events.Children.Insert(index + 1 + i, children[i]);
            _childViews[tripEvent] = children;
        }
    }
}
