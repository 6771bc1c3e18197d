/*
 * A favourite connection cell type that adds no behaviour to its base; its constructor is empty.
 */
using Com.Evletro.Companion.Efa.Views.Trips;

namespace BravoVo.Views
{
    public class RALSATOFavouriteConnectionViewCell : FavouriteConnectionViewCell
    {
        public RALSATOFavouriteConnectionViewCell()
        {
        }
    }
}
