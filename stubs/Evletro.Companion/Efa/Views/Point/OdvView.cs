// Stands in for the vendor framework library: a stop, address or point in a search result list.
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Point
{
    /// <summary>
    /// One point of a stop list, bound to its OdvViewModel; InitLayout builds the grid.
    /// </summary>
    public class OdvView : Grid
    {
        public OdvView()
        {
            InitLayout();
        }

        protected virtual void InitLayout() { }
    }
}
