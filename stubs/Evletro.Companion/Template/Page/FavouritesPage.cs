// Stands in for the vendor framework library: the favourites page.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class FavouritesPage : ContentPage
    {
        public FavouritesPage()
        {
            Title = Common.I18n.I18n.Get("FavouritesPage_Title");
        }
    }
}
