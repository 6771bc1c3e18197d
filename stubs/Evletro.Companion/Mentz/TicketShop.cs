// Stands in for the ticket shop, the billing service behind purchased tickets, which cannot be had here.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

[assembly: InternalsVisibleTo("ZenreVia.Tests")]

namespace Mentz.Companion.Ticketing
{
    /// <summary>A ticket bought in the shop, as the purchased-ticket page shows it.</summary>
    public class PurchasedTicket
    {
        public string ProductName { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidUntil { get; set; }
        public string ZoneFrom { get; set; }
        public string ZoneTo { get; set; }
        public string ZoneVia { get; set; }
        public string LocationInfoPlace { get; set; }
        public string LocationInfoStop { get; set; }
        public string TicketHolder { get; set; }
        public double Price { get; set; }
        public string Conditions { get; set; }
        public DateTime PurchasedAt { get; set; }
        /// <summary>When the ticket was validated; the upcount banner counts from here.</summary>
        public DateTime? ValidatedAt { get; set; }
        public bool IsSubscription { get; set; }
        /// <summary>The code images the shop issues: the ticket's QR code and the holder's barcode.</summary>
        public ImageSource QrCode { get; set; }
        public ImageSource HolderBarcode { get; set; }
    }

    /// <summary>
    /// The shop's billing service. No payment is ever made here, so it holds no purchased ticket and refuses
    /// every purchase; only a test's own call (Place) can put a purchased ticket into it.
    /// </summary>
    public class TicketShop
    {
        public static TicketShop Instance { get; } = new TicketShop();

        private readonly List<PurchasedTicket> _purchasedTickets = new List<PurchasedTicket>();

        public IReadOnlyList<PurchasedTicket> PurchasedTickets => _purchasedTickets.AsReadOnly();

        /// <summary>Buys the product again; the billing service answers unpaid, so the purchase is refused (false).</summary>
        public bool Purchase(PurchasedTicket product)
        {
            return false;
        }

        internal void Place(PurchasedTicket ticket) => _purchasedTickets.Add(ticket);

        internal void Remove(PurchasedTicket ticket) => _purchasedTickets.Remove(ticket);
    }
}
