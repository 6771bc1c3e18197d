// Stands in for the vendor framework library: the vehicle choice at a sharing station.
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Server;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>The station of the stop with that foreign key (the journey server's stop id): its name, address and vehicles.</summary>
    public class ModeSharingVehicleSelectionPage : ContentPage
    {
        public ModeSharingVehicleSelectionPage(string foreignKey)
        {
            Title = Common.I18n.I18n.Get("ModeSharingVehicleSelectionPage_Title");
            Odv stop = JourneyServer.Instance.GetStop(foreignKey);
            Station station = stop?.CoordInfoDetail?.Station;
            var layout = new StackLayout { Padding = new Thickness(16) };
            layout.Children.Add(new Label { Text = stop?.FullName, AutomationId = "ModeSharingVehicleSelection.Station" });
            layout.Children.Add(new Label { Text = station?.Address, AutomationId = "ModeSharingVehicleSelection.Address" });
            layout.Children.Add(new ListView
            {
                AutomationId = "ModeSharingVehicleSelection.Vehicles",
                ItemsSource = station?.Vehicles.Select(v => v.Name).ToList()
            });
            Content = layout;
        }
    }
}
