// Stands in for the vendor framework library: the vehicle choice at a sharing station.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class ModeSharingVehicleSelectionPage : ContentPage
    {
        public ModeSharingVehicleSelectionPage(string foreignKey)
        {
            Title = Common.I18n.I18n.Get("ModeSharingVehicleSelectionPage_Title");
        }
    }
}
