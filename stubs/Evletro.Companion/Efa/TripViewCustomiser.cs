// Stands in for the vendor framework library: the line chips of a trip row, which apps customise.
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views
{
    /// <summary>The app's customiser (the config's TripView_Customiser) builds the chips.</summary>
    public class TripViewCustomiser
    {
        public virtual Layout<View> GetMotLayout(Trip trip, bool addMarginToITIcons = false) => null;
    }
}
