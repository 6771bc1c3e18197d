// Stands in for the vendor framework library: the departure results page.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class DepartureResultPage : ContentPage
    {
        public DepartureResultPage()
        {
            Title = Common.I18n.I18n.Get("DepartureResultPage_Title");
        }
    }
}
