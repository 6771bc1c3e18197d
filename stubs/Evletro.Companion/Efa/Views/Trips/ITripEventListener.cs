// Stands in for the vendor framework library: what the trip detail page hears from its event views.
using Com.Evletro.Common.Efa.Basic;

namespace Com.Evletro.Companion.Efa.Views.Trips
{
    /// <summary>
    /// Implemented by the page that shows a trip's events.
    /// </summary>
    public interface ITripEventListener
    {
        /// <summary>The user showed (expanded true) or hid the child events of the event.</summary>
        void OnChildEventsToggled(TripEvent tripEvent, bool expanded);
    }
}
