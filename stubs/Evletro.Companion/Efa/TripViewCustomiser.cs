// Stands in for the vendor framework library: the line chips of a trip row, which apps customise.
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util.Helpers;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views
{
    public class TripViewCustomiser
    {
        public virtual Layout<View> GetMotLayout(Trip trip, bool addMarginToITIcons = false)
        {
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
            foreach (PartialTrip partialTrip in trip.PartialTrips)
            {
                layout.Children.Add(new Image { Source = ImageHelper.GetLineImageSource(partialTrip.Line?.Number, partialTrip.Line?.Net, partialTrip.Line?.MotTypeOrCode ?? 100) });
                layout.Children.Add(new Label { Text = partialTrip.Line?.Number });
            }
            return layout;
        }
    }
}
