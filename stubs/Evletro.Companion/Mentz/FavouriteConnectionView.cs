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

        /// <summary>The app lays out the connection.</summary>
        protected virtual void Init() { }
    }
}
