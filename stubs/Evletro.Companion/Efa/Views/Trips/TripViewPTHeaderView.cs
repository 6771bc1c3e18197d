// Stands in for the vendor framework library: the day header row of the trip result list.
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Trips
{
    /// <summary>
    /// The header above a group of public transport trips; the constructor calls InitLayout,
    /// then InitContent.
    /// </summary>
    public class TripViewPTHeaderView : ContentView
    {
        public TripViewPTHeaderView()
        {
            InitLayout();
            InitContent();
        }

        protected virtual void InitLayout() { }

        protected virtual void InitContent() { }
    }
}
