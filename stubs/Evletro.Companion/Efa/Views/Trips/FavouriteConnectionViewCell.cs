// Stands in for the vendor framework library: a row of the favourite connections list.
using Com.Evletro.Common.Util;
using Mentz.Companion.Efa.Views.Trips;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Trips
{
    /// <summary>
    /// A favourite connection row; its View is the app's FavouriteConnectionView.
    /// </summary>
    public class FavouriteConnectionViewCell : ViewCell
    {
        public FavouriteConnectionViewCell()
        {
            View = InstanceResolver.Create<FavouriteConnectionView>();
        }
    }
}
