// Stands in for the vendor framework library: the purchased-ticket page and its validity banner.
using System;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Views;
using Xamarin.Forms;

namespace Mentz.Companion.Layout.MentzTicketing.Views
{
    /// <summary>A banner that counts the time since the ticket was validated.</summary>
    public class MentzTicketingUpcountView : ContentView
    {
        public static MentzTicketingUpcountView CreateInstance() => InstanceResolver.Create<MentzTicketingUpcountView>();

        public MentzTicketingUpcountView()
        {
            HeightRequest = 40;
        }
    }
}

namespace Mentz.Companion.Template.Page
{
    using Mentz.Companion.Layout.MentzTicketing.Views;

    public class MentzTicketingDetailPage : ContentPage
    {
        protected Label _productName, _validFrom, _zoneFrom, _zoneTo, _zoneVia, _locationInfoPlace, _locationInfoStop,
            _validUntil, _ticketHolder, _price, _conditions, _purchasedTimestamp;
        protected MentzButton _cancelSubscriptionButton, _repurchasebutton;
        protected ScaledImage _qrcode;
        protected MentzTicketingUpcountView _upcountView;

        public MentzTicketingDetailPage()
        {
            Content = CreatePageLayout();
        }

        protected virtual View CreatePageLayout()
        {
            _productName = new Label();
            return _productName;
        }

        protected void Repurchasebutton_Clicked(object sender, EventArgs e)
        {
        }
    }
}
