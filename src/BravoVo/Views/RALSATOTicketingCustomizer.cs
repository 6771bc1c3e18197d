/*
 * Builds the ticket summaries that trip screens show: a compact price line for the trip overview,
 * and a row with ticket name, price, area and a purchase link for the trip detail. Both methods
 * pick one ticket from the trip, either through a configured identifier with fixed name rules or
 * through GetMostImportantTicket. They attach a tap recognizer that runs the command the caller
 * passes in. HasTripMultimodalMots checks the trip's partial trips for a few fixed line numbers,
 * and when it finds one, both views append a note that the price covers public transport only.
 */
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Views;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.Views;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BravoVo.Views
{
    class RALSATOTicketingCustomizer : TicketingCustomizer
    {
        /// <summary>
        /// Returns null when the config hides ticket views. Otherwise the grid always holds the
        /// centred info label in row 0. Only a trip with tickets gets a second row with the tickets
        /// label and becomes tappable.
        /// </summary>
        public override Layout<View> GetTicketInfoForTripOverview(Trip trip, ICommand ticketButtonClickedCommand)
        {

            if (!AppConfig.Instance.TripView_ShowTicketView)
            {
                return null;
            }


            Grid grid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Margin = MentzThickness.Thickness(0, 0, 0, 0)
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Label ticketInfo = new Label {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = Application.Current.Resources["LabelMediumStyle"] as Style
            };
            grid.Children.Add(ticketInfo, 0, 0);


            if (trip.Tickets.Count > 0)
            {
                Ticket mit = null;
                // With a single-ticket identifier configured, a ticket with uid "228" is
                // preferred; the loop has no break, so when several match, the last one wins. Only
                // when none exists does the second loop take the first ticket whose name equals
                // the identifier, or contains "Stadtteil-Ticket" or "Kurzstrecken-Ticket" without
                // "Kind".
                if (AppConfig.Instance.Ticket_SingleTicketIdentifier != null)
                {
                    foreach (Ticket ticket in trip.Tickets)
                    {
                        if (ticket.Uid.Equals("228"))
                        {
                            mit = ticket;
                        }
                    }
                    if (mit == null)
                    {
                        foreach (Ticket ticket in trip.Tickets)
                        {
                            if (ticket.Name.Equals(AppConfig.Instance.Ticket_SingleTicketIdentifier) || (ticket.Name.Contains("Stadtteil-Ticket") && !ticket.Name.Contains("Kind")) || (ticket.Name.Contains("Kurzstrecken-Ticket") && !ticket.Name.Contains("Kind")))
                            {
                                mit = ticket;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Reached only when the trip has at least one ticket, which
                    // GetMostImportantTicket depends on.
                    mit = GetMostImportantTicket(trip);
                }

                // No chosen ticket or a negative fare leaves the label empty. Otherwise it shows
                // the localised "from" word and the formatted fare, e.g. "<from> 2,50 €", plus the
                // public-transport-only note when HasTripMultimodalMots returns true.
                if (mit != null && mit.Fare >= 0)
                {
                    ticketInfo.Text = I18n.Get("ticketing_from") + " " + mit.FormattedFare;


                    if (HasTripMultimodalMots(trip))
                    {
                        ticketInfo.Text = ticketInfo.Text + " " + I18n.Get("Ticket_PublicTransport_Only");
                    }
                }
                else
                {
                    ticketInfo.Text = "";
                }


                
                Label ticketLabel = new Label
                {
                    Text = I18n.Get("TripView_Tickets"),
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                    TextColor = (Color)Application.Current.Resources["PrimaryColor"]
                };
                
                // After this add the grid has two rows, so Count - 1 is 1 and the label sits under
                // the info label.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.Children.Add(ticketLabel, 0, grid.RowDefinitions.Count - 1);
                
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer
                {
                    Command = ticketButtonClickedCommand
                };
                grid.GestureRecognizers.Add(tapGestureRecognizer);
            }
            else
            if (!trip.IsIndividualTransportTrip() && trip.Tickets.Count == 0 && AppConfig.Instance.TripView_ShowShoppingCartIcon)
            {
                ticketInfo.Text = I18n.Get("Ticketing_NoPurchasableTicketForTrip") + "  ";
            }
            else
            if (AppConfig.Instance.TripView_ShowTicketButton)
            {
                ticketInfo.Text = I18n.Get("Ticket_NotAvailable");
                ticketInfo.TextColor = Xamarin.Forms.Color.FromHex("ff797979");
            }
            else
            {
                ticketInfo.Text = I18n.Get("Ticket_NotAvailable");
                ticketInfo.TextColor = Xamarin.Forms.Color.FromHex("ff797979");
            }

            return grid;
        }


        /// <summary>
        /// Lowercases each partial trip's line number, treating null as empty, and returns true at
        /// the first one equal to any of the four fixed names. A null trip or no match gives false.
        /// </summary>
        private bool HasTripMultimodalMots(Trip trip)
        {
            if (trip == null) return false;

            foreach (PartialTrip pt in trip.PartialTrips)
            {
                String line = pt.Line.Number != null ? pt.Line.Number.ToLower() : "";
                if ("joecar".Equals(line) ||
                "stadtmobil".Equals(line) ||
                "vrnnextbike".Equals(line) ||
                "tier".Equals(line))
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Returns the first ticket with uid "228" if there is one; otherwise it logs every uid and
        /// returns the first ticket. Element 0 is read without a check, so callers must pass a trip
        /// with at least one ticket, as both methods here do.
        /// </summary>
        public override Ticket GetMostImportantTicket(Trip trip)
        {
            if (trip.Tickets.FirstOrDefault((Ticket t) => t.Uid.Equals("228")) != null)
            {
                return trip.Tickets.First((Ticket t) => t.Uid.Equals("228"));
            }
            foreach (Ticket ticket in trip.Tickets)
            {
                MentzLogger.d(ticket.Uid);
            }
            return trip.Tickets[0];
        }

        /// <summary>
        /// Returns null for a trip without tickets. The grid has two auto rows and three columns: a
        /// star column for name, price and area, two auto columns for the purchase text and the
        /// arrow, and a divider across row 1.
        /// </summary>
        public override Layout<View> GetTicketInfoForTripDetailOverview(Trip trip, ICommand ticketButtonClickedCommand)
        {
            if (trip.Tickets.Count == 0)
                return null;

            Grid ticketWrapper = new Grid
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(16, 16, 16, 4)

            };

            ticketWrapper.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ticketWrapper.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ticketWrapper.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ticketWrapper.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            ticketWrapper.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            StackLayout leftStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            ticketWrapper.Children.Add(leftStackLayout, 0, 0);

            StackLayout ticketNameStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            Label ticketNameLabel = new Label
            {
                Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                TextColor = Xamarin.Forms.Color.FromHex("#ff797979"),
                Margin = MentzThickness.Thickness(0, 0, 8, 0)
            };
            ticketNameLabel.SetAutomationProperties("TicketOverview.Label.TicketName");
            ticketNameStackLayout.Children.Add(ticketNameLabel);
            leftStackLayout.Children.Add(ticketNameStackLayout);


            // Unlike the overview, this selection has no uid check. With an identifier configured
            // it takes the first ticket whose name equals the identifier or one of two fixed full
            // names; if none matches, the name label stays empty and no price or area is shown.
            Ticket ticketIsToShow = null;
            if (AppConfig.Instance.Ticket_SingleTicketIdentifier != null)
            {
                foreach (Ticket ticket in trip.Tickets)
                {
                    if (ticket.Name.Equals(AppConfig.Instance.Ticket_SingleTicketIdentifier) || ticket.Name.Equals("Heidelberg Stadtteil-Ticket") || ticket.Name.Equals("Heidelberg Kurzstrecken-Ticket"))
                    {
                        ticketIsToShow = ticket;
                        break;
                    }
                }
            }
            else
            {
                ticketIsToShow = GetMostImportantTicket(trip);
            }

            if (ticketIsToShow != null)
            {
                ticketNameLabel.Text = ticketIsToShow.Name;
                // The area line is added only when Units is set; for example, unit name "Zone" and
                // units 3 give "Zone 3".
                if (ticketIsToShow.Units != null)
                {

                    Label ticketAreaLabel = new Label
                    {
                        Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                        TextColor = Xamarin.Forms.Color.FromHex("#ff797979"),
                        Margin = MentzThickness.Thickness(0, 0, 8, 0)
                    };
                    ticketAreaLabel.SetAutomationProperties("TicketOverview.Label.Area");
                    ticketAreaLabel.Text = ticketIsToShow.UnitName + " " + ticketIsToShow.Units;
                    if (HasTripMultimodalMots(trip))
                    {
                        ticketAreaLabel.Text = ticketAreaLabel.Text + " " + I18n.Get("Ticket_PublicTransport_Only");
                    }
                    leftStackLayout.Children.Add(ticketAreaLabel);
                }
                Label priceLabel = new Label
                {
                    Text = ticketIsToShow.FormattedFare,
                    Style = Application.Current.Resources["LabelLargeStyle"] as Style
                };
                priceLabel.SetAutomationProperties("TicketOverview.Label.Fare");
                ticketNameStackLayout.Children.Add(priceLabel);
            }
            else
            {
                ticketNameLabel.Text = "";
            }


            Label ticketTextLabel = new Label
            {
                Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                TextColor = (Color)Application.Current.Resources["PrimaryColor"],
                VerticalOptions = LayoutOptions.Center,
                Text = I18n.Get("Ticket_TicketPurchase"),
                Margin = MentzThickness.Thickness(0, 0, 10, 0)
            };
            ticketTextLabel.SetAutomationProperties("TicketOverview.Label.TicketPurchaseLabel");
            ticketWrapper.Children.Add(ticketTextLabel, 1, 0);


            Image ticketRightImage = new Image
            {
                Source = ImageHelper.GetImageSource("arrow_right"),
                Aspect = Aspect.AspectFit,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            ticketRightImage.SetAutomationProperties("TicketOverview.Image.Arrow");
            ticketWrapper.Children.Add(ticketRightImage, 2, 0);

            TapGestureRecognizer ticketTapGestureRecognizer = new TapGestureRecognizer
            {
                Command = ticketButtonClickedCommand
            };
            // The recognizer covers the whole grid, so a tap anywhere in the row runs the caller's
            // command.
            ticketWrapper.GestureRecognizers.Add(ticketTapGestureRecognizer);

            BoxView ticketDevider = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Xamarin.Forms.Color.FromHex("ffe6e6e6"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = MentzThickness.Thickness(0, 16, 0, 0)
            };
            // The divider is added without coordinates, so the attached Grid properties set
            // beforehand place it in row 1 across all three columns.
            ticketDevider.SetValue(Grid.RowProperty, 1);
            ticketDevider.SetValue(Grid.ColumnSpanProperty, 3);
            ticketWrapper.Children.Add(ticketDevider);


            return ticketWrapper;
        }
    }
}
