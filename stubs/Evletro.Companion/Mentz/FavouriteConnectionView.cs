// Stands in for the vendor framework library: the view of a favourite connection in the favourites list.
using Xamarin.Forms;

namespace Mentz.Companion.Efa.Views.Trips
{
    public class FavouriteConnectionView : Grid
    {
        public FavouriteConnectionView()
        {
            Init();
        }

        protected virtual void Init()
        {
            var origin = new Label();
            origin.SetBinding(Label.FormattedTextProperty, "OriginText");
            var destination = new Label();
            destination.SetBinding(Label.FormattedTextProperty, "DestinationText");
            Children.Add(origin, 0, 0);
            Children.Add(destination, 0, 1);
        }
    }
}
