// Stands in for the vendor framework library: one ticket with its fare.
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Tickets
{
    /// <summary>
    /// A ticket's name and fare, bound to its TicketViewModel.
    /// </summary>
    public class TicketView : ContentView
    {
        /// <summary>The app's ticket view if it has one, else this one.</summary>
        public static TicketView CreateInstance()
        {
            return InstanceResolver.Create<TicketView>();
        }

        public TicketView()
        {
            var layout = new Grid { Padding = new Thickness(16, 10) };
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var name = new Label { LineBreakMode = LineBreakMode.WordWrap }.SetAutomationProperties("TicketView.Label.Name");
            name.SetBinding(Label.TextProperty, "Name");
            var fare = new Label { HorizontalTextAlignment = TextAlignment.End }.SetAutomationProperties("TicketView.Label.Fare");
            fare.SetBinding(Label.TextProperty, "FormattedFare");
            layout.Children.Add(name, 0, 0);
            layout.Children.Add(fare, 1, 0);
            Content = layout;
        }
    }
}
