// Stands in for the vendor framework library: the settings a trip event view is built with.
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Trips
{
    /// <summary>Which event the trip detail highlights, and in which colour.</summary>
    public class TripEventHighlightParameters
    {
        public TripEvent HighlightedTripEvent { get; set; }
        public Color HighlightColor { get; set; } = Color.Default;
    }

    public class TripEventVisualizerParameters
    {
        public TripEventHighlightParameters HighlightParameters { get; set; } = new TripEventHighlightParameters();
        /// <summary>Whether the event's child events are shown.</summary>
        public bool ChildEventsExpanded { get; set; }
    }
}
