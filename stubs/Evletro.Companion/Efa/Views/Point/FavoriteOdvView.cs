// Stands in for the vendor framework library: a favourite stop in the favourites list.
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Point
{
    /// <summary>
    /// One favourite stop, bound to its view model; InitLayout builds the grid.
    /// </summary>
    public class FavoriteOdvView : Grid
    {
        public FavoriteOdvView()
        {
            InitLayout();
        }

        protected virtual void InitLayout() { }
    }
}
