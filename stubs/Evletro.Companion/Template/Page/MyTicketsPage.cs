// Stands in for the vendor framework library: the purchased tickets page.
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Mentz.Companion.Template.Page;
using Mentz.Companion.Ticketing;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>The tickets the shop holds as purchased; tapping one opens the app's purchased-ticket page for it.</summary>
    public class MyTicketsPage : ContentPage
    {
        public MyTicketsPage()
        {
            Title = I18n.Get("MyTicketsPage_Title");
            var list = new StackLayout { Padding = new Thickness(16) };
            int index = 0;
            foreach (PurchasedTicket ticket in TicketShop.Instance.PurchasedTickets)
            {
                var row = new Label { Text = ticket.ProductName }.SetAutomationProperties("MyTicketsPage.Ticket." + index++);
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => Open(ticket);
                row.GestureRecognizers.Add(tap);
                list.Children.Add(row);
            }
            if (index == 0)
                list.Children.Add(new Label { Text = I18n.Get("MyTicketsPage_Empty") }.SetAutomationProperties("MyTicketsPage.Empty"));
            Content = new ScrollView { Content = list };
        }

        private void Open(PurchasedTicket ticket)
        {
            MentzTicketingDetailPage page = InstanceResolver.Create<MentzTicketingDetailPage>();
            page.Ticket = ticket;
            Navigation.PushAsync(page);
        }
    }
}
