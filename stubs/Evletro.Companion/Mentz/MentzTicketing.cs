// Stands in for the vendor framework library: the purchased-ticket page and its validity banner.
using System;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Views;
using Xamarin.Forms;

namespace Mentz.Companion.Layout.MentzTicketing.Views
{
    /// <summary>A banner that shows the time since the ticket was validated, as of when it is shown.</summary>
    public class MentzTicketingUpcountView : ContentView
    {
        public static MentzTicketingUpcountView CreateInstance() => InstanceResolver.Create<MentzTicketingUpcountView>();

        private readonly Label _label;
        private DateTime? _validatedAt;

        public MentzTicketingUpcountView()
        {
            HeightRequest = 40;
            if (Application.Current.Resources.TryGetValue("EvletroTicketingUpcountColorRunning", out object color))
                BackgroundColor = (Color)color;
            _label = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center }
                .SetAutomationProperties("MentzTicketingUpcountView.Label");
            Content = _label;
            IsVisible = false;
        }

        /// <summary>When the ticket was validated; none hides the banner.</summary>
        public DateTime? ValidatedAt
        {
            get => _validatedAt;
            set { _validatedAt = value; Update(); }
        }

        /// <summary>Shows the time from validation until now, e.g. "Entwertet vor 0:05:12".</summary>
        public void Update()
        {
            IsVisible = _validatedAt.HasValue;
            if (!_validatedAt.HasValue)
                return;
            TimeSpan since = DateTime.Now - _validatedAt.Value;
            if (since < TimeSpan.Zero)
                since = TimeSpan.Zero;
            _label.Text = Com.Evletro.Common.I18n.I18n.Get("MentzTicketing_ValidatedSince", (int)since.TotalHours + since.ToString("\\:mm\\:ss"));
        }
    }
}

namespace Mentz.Companion.Template.Page
{
    using Com.Evletro.Common.I18n;
    using Com.Evletro.Common.Page;
    using Mentz.Companion.Layout.MentzTicketing.Views;
    using Mentz.Companion.Ticketing;

    /// <summary>
    /// A purchased ticket. The page calls the CreatePageLayout hook, which creates the fields; setting Ticket fills
    /// them, showing each optional line only when the ticket has that value.
    /// </summary>
    public class MentzTicketingDetailPage : ContentPage
    {
        private const string DateFormat = "dd.MM.yyyy HH:mm";

        protected Label _productName, _validFrom, _zoneFrom, _zoneTo, _zoneVia, _locationInfoPlace, _locationInfoStop,
            _validUntil, _ticketHolder, _price, _conditions, _purchasedTimestamp;
        protected MentzButton _cancelSubscriptionButton, _repurchasebutton;
        protected ScaledImage _qrcode;
        protected MentzTicketingUpcountView _upcountView;

        private PurchasedTicket _ticket;

        public MentzTicketingDetailPage()
        {
            Title = I18n.Get("MentzTicketingDetailPage_Title");
            Content = CreatePageLayout();
        }

        /// <summary>The ticket on the page; the page that opens this one sets it.</summary>
        public PurchasedTicket Ticket
        {
            get => _ticket;
            set { _ticket = value; ShowTicket(value); }
        }

        /// <summary>The app's layout; it creates _productName and whichever other fields it shows.</summary>
        protected virtual View CreatePageLayout() => null;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _upcountView?.Update();
        }

        private void ShowTicket(PurchasedTicket ticket)
        {
            _productName.Text = ticket.ProductName;
            SetOptional(_validFrom, "MentzTicketing_ValidFrom", ticket.ValidFrom?.ToString(DateFormat, I18n.CULTURE));
            SetOptional(_zoneFrom, "MentzTicketing_ZoneFrom", ticket.ZoneFrom);
            SetOptional(_zoneTo, "MentzTicketing_ZoneTo", ticket.ZoneTo);
            SetOptional(_zoneVia, "MentzTicketing_ZoneVia", ticket.ZoneVia);
            SetOptional(_locationInfoPlace, "MentzTicketing_LocationPlace", ticket.LocationInfoPlace);
            SetOptional(_locationInfoStop, "MentzTicketing_LocationStop", ticket.LocationInfoStop);
            SetOptional(_validUntil, "MentzTicketing_ValidUntil", ticket.ValidUntil?.ToString(DateFormat, I18n.CULTURE));
            SetOptional(_ticketHolder, "MentzTicketing_TicketHolder", ticket.TicketHolder);
            SetOptional(_conditions, null, ticket.Conditions);
            if (_price != null)
                _price.Text = ticket.Price.ToString("0.00", I18n.CULTURE) + " €";
            SetOptional(_purchasedTimestamp, "MentzTicketing_PurchasedAt", ticket.PurchasedAt.ToString(DateFormat, I18n.CULTURE));
            if (_qrcode != null)
            {
                _qrcode.Source = ticket.QrCode;
                _qrcode.BackSource = ticket.HolderBarcode;
                _qrcode.IsVisible = ticket.QrCode != null;
            }
            if (_cancelSubscriptionButton != null)
                _cancelSubscriptionButton.IsVisible = ticket.IsSubscription;
            if (_upcountView != null)
                _upcountView.ValidatedAt = ticket.ValidatedAt;
        }

        /// <summary>The label shows the value (in its text when a key is given) only when there is one.</summary>
        private static void SetOptional(Label label, string key, string value)
        {
            if (label == null)
                return;
            label.IsVisible = !string.IsNullOrEmpty(value);
            label.Text = key == null || value == null ? value : I18n.Get(key, value);
        }

        /// <summary>Asks the shop for the same product again; it refuses, which the page says in a snackbar.</summary>
        protected void Repurchasebutton_Clicked(object sender, EventArgs e)
        {
            if (_ticket != null && !TicketShop.Instance.Purchase(_ticket))
                this.SetSnackbar(I18n.Get("MentzTicketing_PurchaseRefused"), MentzSnackbar.SnackbarDuration.Long);
        }
    }
}
