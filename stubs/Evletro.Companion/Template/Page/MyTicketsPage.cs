// Stands in for the vendor framework library: the purchased tickets page.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class MyTicketsPage : ContentPage
    {
        public MyTicketsPage()
        {
            Title = Common.I18n.I18n.Get("MyTicketsPage_Title");
        }
    }
}
