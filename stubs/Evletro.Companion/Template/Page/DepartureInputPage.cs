// Stands in for the vendor framework library: the departure search page.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class DepartureInputPage : ContentPage
    {
        public DepartureInputPage()
        {
            Title = Common.I18n.I18n.Get("DepartureInputPage_Title");
        }
    }
}
