/*
 * Shows tickets grouped into named sections: a horizontally scrolling header strip holds one item
 * per section, a line below sums up the tariff zones, and a vertical list shows the tickets of the
 * selected section. Init builds the layout before the content because the content step fills
 * _headerView, and the section commands write into _detailView, both of which the layout step
 * creates. Each header item's command un-highlights every header item and then rebuilds the detail
 * list from its own section. The zone line combines the base class's zone list with a unit looked
 * up in its unit table.
 */
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.ViewModels.Ticketing;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Views.Tickets;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BravoVo.Views
{
    public class RALSATOTicketListView: TicketListView
    {
        /// <summary>
        /// Created by CreateSections only when sections are given; otherwise it stays null, which
        /// InitContent checks.
        /// </summary>
        private List<RALSATOTicketHeaderItem> _ticketHeaderItems;
        private StackLayout _headerView;
        private StackLayout _detailView;

        public RALSATOTicketListView(Dictionary<string, List<Com.Evletro.Common.Efa.Basic.Ticket>> sectionizedTickets, List<string> tarifZones = null) : base(sectionizedTickets, tarifZones)
        {

        }

        protected override void Init()
        {
            InitLayout();
            InitContent();
        }

        protected override void InitLayout()
        {
            Grid wrapper = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            ScrollView headerScrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                BackgroundColor = Color.FromHex("#002f5a")
            };
            headerScrollView.SetAutomationProperties("RALSATOTicketListView.View.HeaderView");
            _headerView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 0, 15, 0),
                Spacing = 25
            };

            StackLayout tarifZonesWrapper = new StackLayout { Orientation = StackOrientation.Vertical };
            tarifZonesWrapper.SetAutomationProperties("RALSATOTicketListView.View.TarifZonesView");
            Label tarifZonesLabel = new Label
            {
                Text = GetTarifZones(),
                Style = (Style)Application.Current.Resources["LabelMediumStyle"],
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = 15
            };
            tarifZonesLabel.SetAutomationProperties("RALSATOTicketListView.View.TarifZonesLabel");
            tarifZonesWrapper.Children.Add(tarifZonesLabel);
            tarifZonesWrapper.Children.Add(GetHorizontalSeparator());

            ScrollView ticketsScrollView = new ScrollView();
            ticketsScrollView.SetAutomationProperties("RALSATOTicketListView.View.DetailView");
            _detailView = new StackLayout();

            headerScrollView.Content = _headerView;
            ticketsScrollView.Content = _detailView;

            // Row 0 is a fixed 50-unit header strip, row 1 sizes to the zone label, and row 2
            // takes the remaining height, so only the ticket list scrolls vertically.
            wrapper.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) });
            wrapper.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            wrapper.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            wrapper.Children.Add(headerScrollView, 0, 0);
            wrapper.Children.Add(tarifZonesWrapper, 0, 1);
            wrapper.Children.Add(ticketsScrollView, 0, 2);
            this.Children.Add(wrapper);

        }

        protected override void InitContent()
        {
            // Header items are created first and only then added to the header strip; null
            // sections leave the strip empty.
            CreateSections(_sectionizedTickets);
            if (_ticketHeaderItems != null)
            {
                foreach (RALSATOTicketHeaderItem ralsatoTicketHeaderItem in _ticketHeaderItems)
                {
                    _headerView.Children.Add(ralsatoTicketHeaderItem);
                }
            }
        }



        private void CreateSections(Dictionary<string, List<Ticket>> sectionizedTickets)
        {
            if (sectionizedTickets == null)
            {
                return;
            }
            // The list is filled before any command can run, and each command reads it when
            // tapped, so a tap un-highlights every item, including the tapped one.
            _ticketHeaderItems = new List<RALSATOTicketHeaderItem>();
            foreach (var curSection in sectionizedTickets)
            {
                string sectionTitle = curSection.Key;
                // The lambda captures curSection, which is a fresh variable per iteration in C#,
                // so each header item shows its own section.
                Command command = new Command(() =>
                {
                    foreach (RALSATOTicketHeaderItem ticketHeaderItem in _ticketHeaderItems)
                    {
                        ticketHeaderItem.UnHighlightLabel();
                    }
                    ShowTickets(curSection);
                });
                RALSATOTicketHeaderItem ticketHeaderItem = new RALSATOTicketHeaderItem(sectionTitle, command);
                _ticketHeaderItems.Add(ticketHeaderItem);
            }
            // Only the first item is activated; an empty dictionary leaves no item active.
            if (_ticketHeaderItems.Count > 0)
            {
                _ticketHeaderItems[0].ActivateView();
            }
        }

        private void ShowTickets(KeyValuePair<string, List<Ticket>> section)
        {
            // Clearing first makes a tap replace the previous section's tickets instead of
            // appending to them; a null ticket list leaves the area empty.
            _detailView.Children.Clear();
            if (section.Value != null)
            {
                foreach (Ticket ticket in section.Value)
                {
                    TicketView ticketView = TicketView.CreateInstance();
                    ticketView.BindingContext = TicketViewModel.CreateInstance(ticket);
                    _detailView.Children.Add(ticketView);
                    // A separator follows every ticket, the last one included.
                    _detailView.Children.Add(GetHorizontalSeparator());
                }
            }
        }

        private View GetHorizontalSeparator() 
        {
          return new BoxView
            {
               HeightRequest = 1,
              BackgroundColor = Color.FromHex("#E6E6E6"),
                Margin = MentzThickness.Thickness(16, 0, 16, 0)
           };
         }

    /// <summary>
    /// Returns null when the base class has no zone list. Zones are joined with ", ", so 101 and
    /// 102 give "101, 102". A numeric unit of 3 gives the unit name, " 3 (", the localised zone
    /// word and " 101, 102)". A unit of 7 or more replaces the zone list with the localised
    /// entire-network text. A missing or non-numeric unit gives only the bracketed zone word and
    /// list.
    /// </summary>
    private string GetTarifZones()
        {
            string tarifZones = null;
            int i = 1;
            if (_tarifZones != null)
            {
                foreach (string tarifZone in _tarifZones)
                {
                    // i holds the position of the current zone, so no separator is added after the
                    // last one.
                    string comma = _tarifZones.Count() == i ? "" : ", ";
                    tarifZones += tarifZone + comma;
                    i++;
                }
                if (int.TryParse(GetUnit(), out int result))
                {
                    if (result >= 7)
                    {
                        tarifZones = AppConfig.Instance.Ticket_UnitName + " " + result.ToString() + " " + "(" + I18n.Get("TicketListView_EntireNetwork") + ")";
                    }
                    else
                    {
                        tarifZones = AppConfig.Instance.Ticket_UnitName + " " + result.ToString() + " " + "(" + I18n.Get("Ticket_Waben") + " " + tarifZones + ")";
                    }
                }
                else
                {
                    tarifZones = "(" + I18n.Get("Ticket_Waben") + " " + tarifZones + ")";
                }
            }
            return tarifZones;
        }

        /// <summary>
        /// Reads a nested entry from the base class's unit table under two fixed keys and returns
        /// null if either key is missing, which makes the parse in GetTarifZones fail.
        /// </summary>
        private string GetUnit()
        {
            string unit = null;
            if(_units.ContainsKey("Ticket.SingleTrip"))
            {
                Dictionary<string, string> ticketTypes = _units["Ticket.SingleTrip"];
                if (ticketTypes.ContainsKey("Einzel-Ticket"))
                {
                    unit = ticketTypes["Einzel-Ticket"];
                }
            }
            return unit;
        }
    }
}
