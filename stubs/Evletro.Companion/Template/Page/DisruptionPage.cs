// Stands in for the vendor framework library: the disruption page.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class DisruptionPage : ContentPage
    {
        public DisruptionPage()
        {
            Title = Common.I18n.I18n.Get("DisruptionPage_Title");
        }
    }
}
