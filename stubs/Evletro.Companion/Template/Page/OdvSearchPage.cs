// Stands in for the vendor framework library: the stop search page; the chosen point is kept in the GlobalDataManager under the given key.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class OdvSearchPage : ContentPage
    {
        public OdvSearchPage(string globalKey)
        {
            Title = Common.I18n.I18n.Get("OdvSearchPage_Title");
        }
    }
}
