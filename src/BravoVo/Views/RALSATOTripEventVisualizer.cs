/*
 * Builds the Xamarin.Forms views for one trip event in a trip-detail list. It overrides the
 * inherited per-event-type builders so that secondary rows sit in two-column grids, with a fixed
 * first column as an icon lane. Most instruction builders stack a location name and an optional
 * platform, then add rows for their type: line and direction, walk hints, notes, reports, booking
 * panels or an extender. Wrapper margins start with the large bottom spacer and switch to the
 * small one when an extender is appended. One booking path stores an app link and a store link in
 * fields that a later button click reads.
 */
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Views;
using Com.Evletro.Common.Page;
using Com.Evletro.Common.Util.String;
using Com.Evletro.Companion.Efa.Views.Trips;
using Com.Evletro.Companion.Template.Page;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Util;
using Xamarin.Forms;
using Launcher = Xamarin.Essentials.Launcher;

namespace BravoVo.Views
{
    public class RALSATOTripEventVisualizer : TripEventVisualizer  
    {
        /// <summary>
        /// Width of the icon column in every indented row grid: note, report, extender, line and
        /// direction, turn, connection info and footwalk duration. It is also the left margin of
        /// the driving distance label and part of the pass-through stop label's left margin, so
        /// changing it moves icons and text alignment together.
        /// </summary>
        private int _ralsatoTabulator = 30;
        /// <summary>
        /// Top margin of -5, used by most instruction wrappers to pull the location name up. The
        /// pass-through stop label subtracts a further 5 from it and ends up at -10.
        /// </summary>
        private int _ralsatoLocationNameLabelYMargin = -5;

        /// <summary>
        /// The app link and the store link below are shared between the booking-button builder,
        /// which resets and fills them, and the click handler, which reads them. A click therefore
        /// uses whatever links the most recent build stored, and both stay empty until a build
        /// fills them.
        /// </summary>
        private string _app2AppLink = string.Empty;
        private string _storeLink = string.Empty;

        /// <summary>
        /// Passes everything to the base constructor, then sets the time column width to 70 and the
        /// left instruction spacer to 30. Any view built while the base constructor was still
        /// running would use the inherited values instead.
        /// </summary>
        public RALSATOTripEventVisualizer(TripEvent tripEvent, ITripEventListener tripEventListener, TripEventVisualizerParameters parameters) : base (tripEvent, tripEventListener, parameters)
        {
            // The left spacer set on the next line is reused by nearly every wrapper margin in
            // this class, and it is added to the icon column width for the pass-through label.
            _timeViewWidth = 70;
            _spacerInstructionViewLeft = 30;
        }

        /// <summary>
        /// Uses three nested stacks. The outer one carries the margin and the tap handler. The
        /// middle one holds the highlighted group and the time hints. The inner one is
        /// start-aligned, so its highlight background covers only the name and platform, not the
        /// full row width.
        /// </summary>
        protected override View GetExitVehicleInstructionView()
        {
             var wrapperLayout = new StackLayout { Spacing = 0 };
             // Unlike the other wrappers here, the top margin comes from the inherited exit/enter
             // thickness rather than from the -5 field.
             wrapperLayout.Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ExitEnterVehicleThicknessTop, _spacerInstructionViewRight, _spacerInsructionViewLarge);
             wrapperLayout.SetAutomationProperties("ContentView.View.ExitVehicleInstruction");
            
            var wrapperWithoutExtenderLayout = new StackLayout { Spacing = 0 };
             wrapperLayout.Children.Add(wrapperWithoutExtenderLayout);
            
            // Start alignment makes this stack shrink to its content. Without it, the highlight
            // colour would stretch across the whole row.
            var wrapperLayoutForHighlighting = new StackLayout { Spacing = 0 };
            wrapperLayoutForHighlighting.HorizontalOptions = LayoutOptions.Start;
            wrapperLayoutForHighlighting.SetAutomationProperties("ContentView.View.ExitVehicleInstruction.View.WrapperLayoutForHighlighting");
            wrapperWithoutExtenderLayout.Children.Add(wrapperLayoutForHighlighting);
            
            // The background is coloured only when this event is highlighted and the highlighted
            // event's current action is EXIT_VEHICLE. In every other case the default background
            // stays.
            if (IsHighlighted() && _highlightParameters.HighlightedTripEvent != null)
            {
                if (TripEvent.Action.EXIT_VEHICLE.Equals(_highlightParameters.HighlightedTripEvent.CurrentAction))
                {
                    wrapperLayoutForHighlighting.BackgroundColor = _highlightParameters.HighlightColor;
                }
            }
            
            // Tapping anywhere in the block opens the menu for the predecessor event, treated as a
            // walk, not for this event itself.
            AddTapGestureRecognizerToView(wrapperLayout, _tripEvent.Predecessor, TripEventType.WALK);

            Label locationNameLabel;
            // For EXIT_VEHICLE the name and platform come from this event's location. For any
            // other type that reaches this builder, they come from the predecessor's location. The
            // platform check below follows the same split.
            if (_tripEventType.Equals(TripEventType.EXIT_VEHICLE))
            {
                locationNameLabel = GetLocationNameLabel();
            }
            else
            {
                locationNameLabel = GetLocationNamePredecessorLabel();
            }            
            wrapperLayoutForHighlighting.Children.Add(locationNameLabel);

            // platform label
            if (_tripEventType.Equals(TripEventType.EXIT_VEHICLE))
            {
                // A platform label is added only for a non-null, non-empty string. A string of
                // spaces still produces a label.
                if (_tripEvent.Location.PlatformString != null && !_tripEvent.Location.PlatformString.Equals(""))
                {
                    var platformLabel = GetPlatformLabel();
                    wrapperLayoutForHighlighting.Children.Add(platformLabel);
                }
            }
            else
            {
                if (_tripEvent.Predecessor.Location.PlatformString != null && !_tripEvent.Predecessor.Location.PlatformString.Equals(""))
                {
                    var platformLabel = GetPlatformPredecessorLabel();
                    wrapperLayoutForHighlighting.Children.Add(platformLabel);
                }
            }
            
            // The time hints go into the middle stack, outside the highlighted inner stack, so
            // they are never coloured. Each check is independent, so the planned, on-time and
            // real-time status hints can all appear together, in that order.
            TripEventTimeHelper timeHelper = TripEventTimeHelper.CreateInstance(_tripEvent, _tripEventType);           
            if (timeHelper.ShowPlannedTimeHint())
            {
                wrapperWithoutExtenderLayout.Children.Add(timeHelper.GetPlannedTimeHint());
            }
            if (timeHelper.ShowOnTimeHint())
            {
                wrapperWithoutExtenderLayout.Children.Add(timeHelper.GetOnTimeHint());
            }
            if (timeHelper.ShowRealTimeStatusHint())
            {
                wrapperWithoutExtenderLayout.Children.Add(timeHelper.GetRealTimeStatusHint());
            }
            return wrapperLayout;
        }

        /// <summary>
        /// The outer wrapper holds a body stack (name, platform, line and direction, note and
        /// report indicators), then an optional booking panel, then an optional extender. Only the
        /// outer wrapper carries the margin and the context-menu tap.
        /// </summary>
        protected override View GetEnterVehicleInstructionView()
        {
            var wrapperLayout = new StackLayout { Spacing = 0 };
            // The large bottom spacer set here is replaced by the small one further down if an
            // extender is appended.
            wrapperLayout.Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin, _spacerInstructionViewRight, _spacerInsructionViewLarge);
            wrapperLayout.SetAutomationProperties("ContentView.View.EnterVehicleInstruction");
            // Taps open the context menu for this event. The exit view above opens it for the
            // predecessor instead.
            wrapperLayout.GestureRecognizers.Add(CreateTapGestureRecognizerForContextMenu(_tripEvent));
            
            var wrapperWithoutExtenderLayout = new StackLayout { Spacing = 0 };
            wrapperWithoutExtenderLayout.SetAutomationProperties("ContentView.View.EnterVehicleInstruction.View.WrapperWithoutExtenderView");
            
            var locationNameLabel = GetLocationNameLabel();
            wrapperWithoutExtenderLayout.Children.Add(locationNameLabel);

            // platform label
            if (_tripEvent.Location.PlatformString != null && !_tripEvent.Location.PlatformString.Equals(""))
            {
                var platformLabel = GetPlatformLabel();
                wrapperWithoutExtenderLayout.Children.Add(platformLabel);
            }
            var lineAndDirectionLayout = GetLineAndDirectionView();
            if (lineAndDirectionLayout.Children.Count > 0)
            {
                wrapperWithoutExtenderLayout.Children.Add(lineAndDirectionLayout);
            }
            
            // Notes and reports each need a non-null, non-empty list. When both are present, the
            // note indicator comes first.
            if (_tripEvent.Notes != null && _tripEvent.Notes.Count > 0)
            {
                wrapperWithoutExtenderLayout.Children.Add(GetNoteIndicatorView());
            }
            if (_tripEvent.Reports != null && _tripEvent.Reports.Count > 0)
            {
                wrapperWithoutExtenderLayout.Children.Add(GetReportIndicatorView());
            }
            wrapperLayout.Children.Add(wrapperWithoutExtenderLayout);

            // The booking panel comes from the override below. For one specific line number
            // without vehicle info, it can be an empty StackLayout.
            if (_tripEvent.BookingInfo != null)
            {
                var bookingView = GetBookingView(_tripEvent.BookingInfo);
                wrapperLayout.Children.Add(bookingView);
            }

            // The extender is always the last child, below any booking panel. Adding it also swaps
            // the bottom margin to the small spacer, so the expanded child rows sit closer.
            if (HasChildEvents())
            {
                wrapperLayout.Children.Add(GetExtenderView());

                wrapperLayout.Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin, _spacerInstructionViewRight, _spacerInsructionViewSmall);
            }
            return wrapperLayout;
        }

        /// <summary>
        /// Same structure as the enter-vehicle view and reuses its automation identifiers. It adds
        /// a rental button for one line number and ends with a distance and duration label indented
        /// by the icon column width.
        /// </summary>
        protected override View GetEnterDrivingInstructionView()
        {
            var wrapperLayout = new StackLayout { Spacing = 0 };
            wrapperLayout.Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin, _spacerInstructionViewRight, _spacerInsructionViewLarge);
            wrapperLayout.SetAutomationProperties("ContentView.View.EnterVehicleInstruction");
            wrapperLayout.GestureRecognizers.Add(CreateTapGestureRecognizerForContextMenu(_tripEvent));
            
            var wrapperWithoutExtenderLayout = new StackLayout { Spacing = 0 };
            wrapperWithoutExtenderLayout.SetAutomationProperties("ContentView.View.EnterVehicleInstruction.View.WrapperWithoutExtenderView");
            
            var locationNameLabel = GetLocationNameLabel();
            wrapperWithoutExtenderLayout.Children.Add(locationNameLabel);

            // platform label
            if (_tripEvent.Location.PlatformString != null && !_tripEvent.Location.PlatformString.Equals(""))
            {
                var platformLabel = GetPlatformLabel();
                wrapperWithoutExtenderLayout.Children.Add(platformLabel);
            }
            var lineAndDirectionLayout = GetLineAndDirectionView();
            if (lineAndDirectionLayout.Children.Count > 0)
            {
                wrapperWithoutExtenderLayout.Children.Add(lineAndDirectionLayout);
            }
            
            if (_tripEvent.Notes != null && _tripEvent.Notes.Count > 0)
            {
                wrapperWithoutExtenderLayout.Children.Add(GetNoteIndicatorView());
            }
            if (_tripEvent.Reports != null && _tripEvent.Reports.Count > 0)
            {
                wrapperWithoutExtenderLayout.Children.Add(GetReportIndicatorView());
            }
            wrapperLayout.Children.Add(wrapperWithoutExtenderLayout);

            // Only an event whose Line.Number equals this literal gets the rental button. The
            // button sits after the body and before any booking panel.
            if (_tripEvent.Line.Number.Equals("VRNnextbike")) {
              wrapperLayout.Children.Add(GetNextBikeBookingButton());
            }
            
            if (_tripEvent.BookingInfo != null)
            {
                var bookingView = GetBookingView(_tripEvent.BookingInfo);
                wrapperLayout.Children.Add(bookingView);
            }

            // The duration is the gap between the successor's planned time and this event's
            // planned time. Two planned times fifteen minutes apart give a fifteen-minute span.
            // This requires a non-null Successor.
            var durationStr = DateTimeHelper.GetDurationStringFromDuration(_tripEvent.Successor.PlannedTime - _tripEvent.PlannedTime);
            var distanceAndDurationWrapperLabel = new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                Style = _labelSmallStyleForTripDetails,
                Margin = MentzThickness.Thickness(_ralsatoTabulator, 10, 0, 0)
            };
            distanceAndDurationWrapperLabel.SetAutomationProperties("ContentView.Label.DistanceAndDuration");
            // The localized template's -Distance- and -Duration- placeholders are filled in. A
            // template such as "-Distance-, -Duration-" with "2.3 km" and "15 min" gives "2.3 km,
            // 15 min". A placeholder missing from the template simply drops that value.
            var distanceAndDurationString = I18n.Get("TripDetail_ExtenderView_DistanceAndDurationTemplate");
            distanceAndDurationString = distanceAndDurationString.Replace("-Distance-", _tripEvent.GetFormattedDistance());
            distanceAndDurationString = distanceAndDurationString.Replace("-Duration-", durationStr);
            distanceAndDurationWrapperLabel.Text = distanceAndDurationString;
            wrapperLayout.Children.Add(distanceAndDurationWrapperLabel);
            return wrapperLayout;
        }
        
        /// <summary>
        /// Has two branches. One line number with a booking label gets the dedicated station panel
        /// plus button, or an empty stack when there is no vehicle info. Every other case gets a
        /// panel whose label, phone row and link row each appear only when their string is
        /// non-empty.
        /// </summary>
        protected override View GetBookingView(BookingInfo bookingInfo)
        {
            // The literal comparison on Line.Number selects the dedicated booking layout. A null
            // booking label sends even that line to the generic panel.
            if (bookingInfo.Label != null && _tripEvent.Line.Number.Equals("stadtmobil"))
            {
                if(_tripEvent.VehicleInfo != null)
                {
                    return GetStadtmobilBookingView(bookingInfo, _tripEvent.VehicleInfo);
                } else {
                    return new StackLayout();
                }
            } else {
                // The generic panel has uniform 10 padding, an 8 top margin and 6 spacing between
                // its rows.
                var wrapperLayout = new StackLayout
                {
                    Padding = new Thickness(10,10,10,10),
                    Margin = MentzThickness.Thickness(0, 8, 0, 0),
                    BackgroundColor = Color.FromHex("#e5f4fb"),
                    Spacing = 6
                };
                wrapperLayout.SetAutomationProperties("ContentView.View.Booking");

                if (bookingInfo == null)
                {
                    return wrapperLayout;
                }
                // The booking text is shown in the secondary text colour, above any phone or link
                // row.
                if (!string.IsNullOrEmpty(bookingInfo.Label))
                {
                    var bookinLabel = new Label
                    {
                        Style = _labelSmallStyleForTripDetails,
                        TextColor = (Color) Application.Current.Resources["TripDetailSecondaryTextColor"],
                        Text = bookingInfo.Label
                    };
                    bookinLabel.SetAutomationProperties("ContentView.View.Booking.Label.BookingInfo");
                    wrapperLayout.Children.Add(bookinLabel);
                }
                // The phone row is a grid with an auto-width column for the 16-wide icon and a
                // star column for the number, so the number takes the remaining width.
                if (!string.IsNullOrEmpty(bookingInfo.PhoneNumber))
                {
                    var phoneGrid = new Grid{ Padding = new Thickness(0,4.0,0,4.0)};
                    phoneGrid.SetAutomationProperties("ContentView.View.BookinPhone");
                    phoneGrid.ColumnDefinitions.Add(new ColumnDefinition{ Width = GridLength.Auto });
                    phoneGrid.ColumnDefinitions.Add(new ColumnDefinition{ Width = GridLength.Star });
                    
                    var phoneImage = new Image
                    {
                        WidthRequest = 16,
                        Source = ImageHelper.GetImageSource("phone", false)
                    };
                    phoneImage.SetAutomationProperties("ContentView.View.BookinPhone.Image.Phone");
                    
                    var phoneNumberLabel = new Label
                    {
                        Style = _labelSmallStyleForTripDetails,
                        TextColor =(Color)Application.Current.Resources["PrimaryColor"],
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        Text = bookingInfo.PhoneNumber,
                        Margin = _labelImageMargin
                    };
                    phoneNumberLabel.SetAutomationProperties("ContentView.View.BookinPhone.Label.Phone");
                    
                    phoneGrid.Children.Add(phoneImage, 0, 0);
                    phoneGrid.Children.Add(phoneNumberLabel, 1, 0);
                    
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    // The handler reads the booking info from the event when the row is tapped,
                    // not from the parameter. It strips slashes, hyphens and spaces before
                    // building the tel: URI. For example, "0123 / 45-67" becomes "01234567".
                    tapGestureRecognizer.Tapped += (s, e) => {
                        var num = _tripEvent.BookingInfo.PhoneNumber;
                        num = num.Replace("/", "");
                        num = num.Replace("-", "");
                        num = num.Replace(" ", "");
                        Device.OpenUri (new System.Uri ("tel:" + num));
                    };
                    phoneGrid.GestureRecognizers.Add(tapGestureRecognizer);
                    wrapperLayout.Children.Add(phoneGrid);
                }
                // The link row mirrors the phone row, with a globe icon. Its text is a fixed
                // localized string rather than the link itself.
                if (!string.IsNullOrEmpty(bookingInfo.BookingLink))
                {
                    var bookingLinkGrid = new Grid{ Padding = new Thickness(0,4.0,0,4.0)};
                    bookingLinkGrid.SetAutomationProperties("ContentView.View.BookingLink");
                    bookingLinkGrid.ColumnDefinitions.Add(new ColumnDefinition{ Width = GridLength.Auto });
                    bookingLinkGrid.ColumnDefinitions.Add(new ColumnDefinition{ Width = GridLength.Star });
                    
                    var globeImage = new Image
                    {
                        WidthRequest = 16,
                        Source = ImageHelper.GetImageSource("globe", false)
                    };
                    globeImage.SetAutomationProperties("ContentView.View.Booking.Image.Globe");
                    
                    var bookingLinkLabel = new Label
                    {
                        Style = _labelSmallStyleForTripDetails,
                        TextColor =(Color)Application.Current.Resources["PrimaryColor"],
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        Text = I18n.Get("TripDetail_BookingRequired"),
                        Margin = _labelImageMargin
                    };
                    // If the booking label contains any of the configured match strings, the text
                    // switches to the details-and-registration string. Several matches set the
                    // same text, so the loop result does not depend on match order.
                    foreach (string matchbookingAddText in AppConfig.Instance.Booking_AddBookingText_MatchList) {
                        if (bookingInfo.Label != null && bookingInfo.Label.Contains(matchbookingAddText)) {
                            bookingLinkLabel.Text = I18n.Get("TripDetail_Details_And_Registration");
                        }
                    }
                    bookingLinkGrid.Children.Add(globeImage, 0, 0);
                    bookingLinkGrid.Children.Add(bookingLinkLabel, 1, 0);

                    var tapGestureRecognizer = new TapGestureRecognizer();
                    // Opens the event's BookingLink when the row is tapped. The string is passed
                    // to System.Uri, which requires an absolute URI.
                    tapGestureRecognizer.Tapped += (s, e) => {
                    Device.OpenUri(new System.Uri(_tripEvent.BookingInfo.BookingLink));
                    };
                    bookingLinkGrid.GestureRecognizers.Add(tapGestureRecognizer);
                    wrapperLayout.Children.Add(bookingLinkGrid);
                }
                return wrapperLayout;
            }
        }
        
        /// <summary>
        /// Returns an outer stack holding the tinted panel (booking label and free-vehicle count)
        /// followed by the booking button grid. The panel uses the same padding, margin and colour
        /// as the generic booking panel.
        /// </summary>
        private View GetStadtmobilBookingView(BookingInfo bookingInfo, Odv vehicleInfo) {
            var widerWrapperStackLayout = new StackLayout();

            var wrapperLayout = new StackLayout
            {
                Padding = new Thickness(10,10,10,10),
                Margin = MentzThickness.Thickness(0, 8, 0, 0),
                BackgroundColor = Color.FromHex("#e5f4fb"),
                Spacing = 6
            };
            wrapperLayout.SetAutomationProperties("ContentView.View.Booking");

            // On a null booking info, only the bare panel is returned, without the button grid.
            if (bookingInfo == null)
            {
                return wrapperLayout;
            }
            if (!string.IsNullOrEmpty(bookingInfo.Label))
            {
                var bookingLabel = new Label
                {
                    Style = _labelSmallStyleForTripDetails,
                    TextColor = (Color) Application.Current.Resources["TripDetailSecondaryTextColor"],
                    Text = bookingInfo.Label
                };
                bookingLabel.SetAutomationProperties("ContentView.View.Booking.Label.BookingInfo");
                wrapperLayout.Children.Add(bookingLabel);
            }
            // The null-conditional chain stops at a null detail or station, which skips the count
            // row. Otherwise the count row appears only when the "car" entry of FreeVehicles is
            // non-null.
            if (vehicleInfo.CoordInfoDetail?.Station?.FreeVehicles["car"] != null)
            {
                var countLabel = new Label
                {
                    Margin = new Thickness(0,5),
                    Style = _labelSmallStyleForTripDetails,
                    TextColor = (Color) Application.Current.Resources["TripDetailSecondaryTextColor"],
                    Text = I18n.Get("ModeSharing_AvailableVehicleCount")
                };
                // The -count- placeholder in the localized text is replaced by the free-vehicle
                // count. A count of 3 puts "3" in its place.
                countLabel.Text = countLabel.Text.Replace("-count-", vehicleInfo.CoordInfoDetail.Station.FreeVehicles["car"].ToString());
                wrapperLayout.Children.Add(countLabel);
            }
            
            // The panel comes first and the button grid sits below it, outside the tinted
            // background.
            widerWrapperStackLayout.Children.Add(wrapperLayout);
            
            widerWrapperStackLayout.Children.Add(GetStadtmobilButtonView(vehicleInfo));
            return widerWrapperStackLayout;
        }
        
        /// <summary>
        /// Builds a one-column grid with three auto rows: the booking button, a hint, and an
        /// underlined privacy link. It also fills the shared link fields that the button's click
        /// handler reads, so it must run before any click.
        /// </summary>
        private View GetStadtmobilButtonView(Odv vehicleInfo) {
            
            var wrapperGrid = new Grid();
            wrapperGrid.RowDefinitions.Add(new RowDefinition{ Height = GridLength.Auto });
            wrapperGrid.RowDefinitions.Add(new RowDefinition{ Height = GridLength.Auto });
            wrapperGrid.RowDefinitions.Add(new RowDefinition{ Height = GridLength.Auto });
            wrapperGrid.ColumnDefinitions.Add(new ColumnDefinition{ Width = GridLength.Star });
            
            // The button text resource key is the vehicle type followed by "_BookingText", and the
            // privacy text key uses "_Privacy_Text" the same way. A new vehicle type needs both
            // resource keys.
            var stadtmobilButton = new MentzButton(I18n.Get(vehicleInfo.Type + "_BookingText"),
                MentzButton.ButtonShape.ROUNDED);

            stadtmobilButton.FillColor = (Color)Application.Current.Resources["PrimaryColor"];
            stadtmobilButton.TextColor = Color.White;
            stadtmobilButton.IsTextToUpper = false;
            stadtmobilButton.Clicked += StadtmobilBookingButtonClicked;
            
            // Both links are reset first, so a build that finds no link does not inherit links
            // from an earlier build.
            _app2AppLink = string.Empty;
            _storeLink = string.Empty;
            if(!string.IsNullOrEmpty(_tripEvent.BookingInfo.BookingLink)) {
                _app2AppLink = _tripEvent.BookingInfo.BookingLink;
            }
            // On Android the provider's Android store URL is used. On every other runtime platform
            // the iOS URL is used. Any exception in the provider lookup is swallowed and leaves
            // the store link empty.
            if(_tripEvent.VehicleInfo != null) {
                try {
                    if (Device.RuntimePlatform == Device.Android) {
                        _storeLink = ModeSharingManager.Instance.GetProvider(_tripEvent.VehicleInfo.CoordInfoDetail.ProviderID).StoreUrl_Android;
                    } else {
                        _storeLink = ModeSharingManager.Instance.GetProvider(_tripEvent.VehicleInfo.CoordInfoDetail.ProviderID).StoreUrl_Ios;
                    }
                } catch { }
            }
            // The button is disabled only when both links are empty. With either link present, the
            // click handler has something to try.
            if(string.IsNullOrEmpty(_app2AppLink) && string.IsNullOrEmpty(_storeLink)) {
                stadtmobilButton.IsEnabled = false;
            }
            
            // The hint and the privacy link use the app-wide small label style rather than the
            // trip-detail small style used elsewhere in this class.
            var bookingHint = new Label {
                Margin = new Thickness(2,5,2,0),
                Text = I18n.Get("stadtmobil_BookingHint"),
                Style = Application.Current.Resources["LabelSmallStyle"] as Style
            };

            var verbraucherhinweisText = new Label {
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                Text = I18n.Get(vehicleInfo.Type + "_Privacy_Text"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(2,5,2,0),
                TextColor = (Color)Application.Current.Resources["PrimaryColor"],
                TextDecorations = TextDecorations.Underline
            };
            // Tapping the privacy text opens the terms URL configured for this event's line
            // number.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                DisclaimerClicked();
            };
            verbraucherhinweisText.GestureRecognizers.Add(tapGestureRecognizer);

            // The whole grid, button included, is disabled when the station's vehicle list is
            // empty. When CoordInfoDetail or Station is null, the nullable comparison with 0 is
            // false and the grid stays enabled.
            if (vehicleInfo.CoordInfoDetail?.Station?.Vehicles.Count == 0) {
                wrapperGrid.IsEnabled = false;
            }

            wrapperGrid.Children.Add(stadtmobilButton,0,0);
            wrapperGrid.Children.Add(bookingHint,0,1);
            wrapperGrid.Children.Add(verbraucherhinweisText,0,2);

            return wrapperGrid;
        }
        
        /// <summary>
        /// Runs on the main thread. With an app link, it launches that link and falls back to the
        /// store link if the launch fails. Without an app link, it launches the store link. If
        /// nothing launches, it shows a long snackbar on the current page.
        /// </summary>
        protected void StadtmobilBookingButtonClicked(object sender, System.EventArgs e) {
            MainThreadHelper.InvokeOnMainThread(async () => {
                bool launched = false;
                // Launch reports success as a bool, which drives the fallback chain below.
                if (!string.IsNullOrEmpty(_app2AppLink)) {
                    launched = DependencyService.Get<IOpenExternalApp>().Launch(_app2AppLink);
                    if (!launched && !string.IsNullOrEmpty(_storeLink)) {
                        launched = DependencyService.Get<IOpenExternalApp>().Launch(_storeLink);
                    }
                }
                if (launched) {
                    return;
                }
                
                // This branch runs whenever no launch has succeeded yet, including when there is
                // no app link at all.
                if (!string.IsNullOrEmpty(_storeLink)) {
                    launched = DependencyService.Get<IOpenExternalApp>().Launch(_storeLink);
                }
                if (launched) {
                    return;
                }
                // The message is a literal provider name followed by the localized app-not-found
                // text.
                var errorMessage = "stadtmobil " + I18n.Get("App2App_AppNotFound");
                NavigationManager.Instance.CurrentPage.SetSnackbar(errorMessage, duration: MentzSnackbar.SnackbarDuration.Long);
            });
        }
        
        /// <summary>
        /// Looks up the terms URL in a configuration dictionary keyed by this event's Line.Number,
        /// then opens it through the Essentials Launcher. The returned task is not awaited.
        /// </summary>
        protected void DisclaimerClicked() {
            Launcher.OpenAsync(new System.Uri(AppConfig.Instance.ModeSharing_Additional_Provider_AGB [_tripEvent.Line.Number] )); 
        }
        
        /// <summary>
        /// Builds a two-column grid: an 18-wide icon chosen by note priority in the fixed-width
        /// first column, and the note text in the star column. The 10 top padding separates it from
        /// the row above.
        /// </summary>
        protected override Grid GetNoteIndicatorView()
        {
            var wrapperLayout = new Grid {
                Padding = new Thickness(0, 10, 0, 0),
            };
            wrapperLayout.SetAutomationProperties("ContentView.View.NoteIndicator");
            // The fixed first column keeps this icon in the same lane as the mot icons in the line
            // and direction rows.
            wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(_ralsatoTabulator) });
            wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            
            var noteIndicatorImage = new Image
            {
                WidthRequest = 18,
                HorizontalOptions=LayoutOptions.Start,
                Source = GetNotifyPriorityImageSource()
            };
            noteIndicatorImage.SetAutomationProperties("ContentView.View.NoteIndicator.Image.Indicator");
            var noteIndicatorText = GetNoteIndicatorText();

            wrapperLayout.Children.Add(noteIndicatorImage,0,0);
            wrapperLayout.Children.Add(noteIndicatorText,1,0);

            return wrapperLayout;
        }
        
        /// <summary>
        /// Same layout as the note indicator. It always uses the "notify" icon and one fixed
        /// localized warning, whatever the number or content of the reports.
        /// </summary>
        protected override View GetReportIndicatorView()
        {
            var wrapperLayout = new Grid {
                Padding = new Thickness(0, 10, 0, 0),
            };
            wrapperLayout.SetAutomationProperties("ContentView.View.ReportIndicator");
            wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(_ralsatoTabulator) });
            wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            
            // The icon is 20 wide here, compared with 18 for the note indicator.
            var reportIndicatorImage = new Image
            {
                WidthRequest = 20,
                HorizontalOptions=LayoutOptions.Start,
                Source = ImageHelper.GetImageSource("notify", true)
            };
            reportIndicatorImage.SetAutomationProperties("ContentView.View.ReportIndicator.Image.Indicator");
            
            var reportIndicatorText = new Label
            {
                Style = _labelSmallStyleForTripDetails,
                TextColor = (Color)Application.Current.Resources["TripDetailSecondaryTextColor"],
                Text = I18n.Get("HintsAvailableWarning")
            };
            reportIndicatorText.SetAutomationProperties("ContentView.View.ReportIndicator.Label.ReportText");
         
            wrapperLayout.Children.Add(reportIndicatorImage,0,0);
            wrapperLayout.Children.Add(reportIndicatorText,1,0);

            return wrapperLayout;
        }


        /// <summary>
        /// Builds the tappable extender row: an arrow image in the icon column and a summary label
        /// beside it. The grid and image are stored in inherited fields rather than locals, so they
        /// outlive this call, and each build replaces the previous references.
        /// </summary>
        protected override View GetExtenderView()
        {
            _extenderGrid = new Grid
            {
                Padding = new Thickness(0,_spacerInsructionViewMedium,0,_spacerInsructionViewMedium)
            };
            _extenderGrid.SetAutomationProperties("ContentView.View.Extender");
            _extenderGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(_ralsatoTabulator) });
            _extenderGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            _extenderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            
            _extendImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 18,
                WidthRequest = 18,
            };
            _extendImage.SetAutomationProperties("ContentView.View.Extender.Image.ExtenderIcon");
            // Only on UWP, the arrow gets 5 extra units of top margin.
            if (Device.RuntimePlatform == Device.UWP) {
                _extendImage.Margin = MentzThickness.Thickness(0, 5, 0, 0);
            }
            // The arrow starts pointing down. Tapping calls the inherited toggle method.
            _extendImage.Source = ImageHelper.GetImageSource("arrow_down", true);

            var extenderWrapperLabel = GetExtenderViewLabel();
            
            _extenderGrid.Children.Add(_extendImage,0,0);
            _extenderGrid.Children.Add(extenderWrapperLabel,1,0);
            
            // The recognizer sits on the whole grid, so tapping the label also toggles the
            // extender.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                ToggleExtenderViewState();
            };
            _extenderGrid.GestureRecognizers.Add(tapGestureRecognizer);
            return _extenderGrid;
        }

        /// <summary>
        /// Chooses the summary text. A null ActionName gives an empty label. ALIGHTING uses the
        /// distance and the event's own Duration. An ActionName of "ENTER_DRIVING" uses the
        /// distance and the planned gap to the successor. Everything else uses the child-event
        /// count and that gap.
        /// </summary>
        protected override View GetExtenderViewLabel()
        {
            // This guard must come first, because the ENTER_DRIVING branch calls Equals on
            // ActionName.
            if(_tripEvent.ActionName == null) {
                return new Label();
            }
            var action = _tripEvent.CurrentAction;

            // This branch tests the CurrentAction value, while the next branch tests the
            // ActionName string.
            if (action.Equals(TripEvent.Action.ALIGHTING))
            {
                var durationStr = DateTimeHelper.GetDurationStringFromDuration(_tripEvent.Duration);
                var extenderWrapperLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Style = _labelSmallStyleForTripDetails,
                    TextColor = (Color) Application.Current.Resources["PrimaryColor"]
                };
                extenderWrapperLabel.SetAutomationProperties("ContentView.View.Extender.Label.ExtenderDescription");
                var distanceAndDurationString = I18n.Get("TripDetail_ExtenderView_DistanceAndDurationTemplate");
                distanceAndDurationString = distanceAndDurationString.Replace("-Distance-", _tripEvent.GetFormattedDistance());
                distanceAndDurationString = distanceAndDurationString.Replace("-Duration-", durationStr);
                extenderWrapperLabel.Text = distanceAndDurationString;
                return extenderWrapperLabel;
            } else if(_tripEvent.ActionName.Equals("ENTER_DRIVING")) {
              var durationStr = DateTimeHelper.GetDurationStringFromDuration(_tripEvent.Successor.PlannedTime - _tripEvent.PlannedTime);
              var extenderWrapperLabel = new Label
              {
                  VerticalOptions = LayoutOptions.Center,
                  Style = _labelSmallStyleForTripDetails,
                  TextColor = (Color) Application.Current.Resources["PrimaryColor"]
              };
              extenderWrapperLabel.SetAutomationProperties("ContentView.View.Extender.Label.ExtenderDescription");
              var distanceAndDurationString = I18n.Get("TripDetail_ExtenderView_DistanceAndDurationTemplate");
              distanceAndDurationString = distanceAndDurationString.Replace("-Distance-", _tripEvent.GetFormattedDistance());
              distanceAndDurationString = distanceAndDurationString.Replace("-Duration-", durationStr);
              extenderWrapperLabel.Text = distanceAndDurationString;
              return extenderWrapperLabel;
          } else
          {
            // Every other action uses this fallback branch, which requires a non-null Successor
            // and ChildEvents.
            var durationStr = DateTimeHelper.GetDurationStringFromDuration(_tripEvent.Successor.PlannedTime - _tripEvent.PlannedTime);
            var extenderWrapperLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Style = _labelSmallStyleForTripDetails,
                TextColor = (Color) Application.Current.Resources["PrimaryColor"]
            };
            extenderWrapperLabel.SetAutomationProperties("ContentView.View.Extender.Label.ExtenderDescription");
            var countAndDurationString = I18n.Get("TripDetail_ExtenderView_CountAndDurationTemplate");
            // The -Count- placeholder gets the number of child events. With 4 children and a
            // 12-minute gap, the count part reads "4" and the duration part reads the 12-minute
            // string.
            countAndDurationString = countAndDurationString.Replace("-Count-", _tripEvent.ChildEvents.Count.ToString());
            countAndDurationString = countAndDurationString.Replace("-Duration-", durationStr);
            extenderWrapperLabel.Text = countAndDurationString;
            return extenderWrapperLabel;
          }
        }

        /// <summary>
        /// Builds a two-column grid with a 16-square direction icon in the icon column and the walk
        /// instruction text in the star column. Tapping opens this event's context menu.
        /// </summary>
        protected override View GetTurnInstructionView()
        {
            var wrapperLayout = new Grid {
                Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin, _spacerInstructionViewRight, _spacerInsructionViewLarge)
            };
            
            wrapperLayout.SetAutomationProperties("ContentView.View.PassThroughStopWalkInstruction");
            wrapperLayout.GestureRecognizers.Add(CreateTapGestureRecognizerForContextMenu(_tripEvent));

            wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(_ralsatoTabulator) });
            wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            
            var walkInstructionImage = new Image
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions=LayoutOptions.Start,
                HeightRequest = 16,
                WidthRequest = 16
            };
            walkInstructionImage.SetAutomationProperties("ContentView.View.PassThroughStopWalkInstruction.Image.TurnDirection");
            // The icon name is "direction_" plus the lowercased ActionName. An action "LEFT" gives
            // "direction_left". A null ActionName would fail here.
            walkInstructionImage.Source = ImageHelper.GetImageSource("direction_" + _tripEvent.ActionName.ToLower(), true);
            
            var walkInstructionLabel = new Label()
            {
                Style = _labelSmallStyleForTripDetails,
                Text = GetWalkInstructionString()
            };
            walkInstructionLabel.SetAutomationProperties("ContentView.View.PassThroughStopWalkInstruction.Label.TurnInstruction");
            
            wrapperLayout.Children.Add(walkInstructionImage,0,0);
            wrapperLayout.Children.Add(walkInstructionLabel,1,0);

            return wrapperLayout;
        }

        /// <summary>
        /// Shows only the stop's full name, with 5 vertical padding. The tap opens this event's
        /// menu.
        /// </summary>
        protected override View GetPassThroughStopVehicleInstructionView()
        {
            var wrapperLayout = new StackLayout
            {
                Padding = new Thickness(0,5,0,5),
                VerticalOptions = LayoutOptions.Fill
            };
            
            wrapperLayout.GestureRecognizers.Add(CreateTapGestureRecognizerForContextMenu(_tripEvent));
            // The left margin is the icon column width plus the left spacer, 30 + 30 = 60 with the
            // constructor's values. This lines the name up with the text column of the indented
            // rows. The top margin is -5 - 5 = -10.
            var locationNameLabel = new Label
            {
                Text = _tripEvent.Location.FullName,
                Style = _labelSmallStyleForTripDetails,
                Margin = MentzThickness.Thickness(_ralsatoTabulator + _spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin-5, _spacerInstructionViewRight, _spacerInsructionViewLarge)
            };
            locationNameLabel.SetAutomationProperties("ContentView.Label.PassThroughStopVehicleInstruction");
            
            wrapperLayout.Children.Add(locationNameLabel);

            return wrapperLayout;
        }
        
        /// <summary>
        /// Shows a name and an optional platform, chosen as in the exit view, then a walk section
        /// with three layouts. With child events: an icon plus "Footwalk" row, notes, and an
        /// extender with the small margin. With a next ENTER_VEHICLE, positive Duration and no
        /// children: a footwalk duration grid plus notes. Otherwise: the icon plus "Footwalk" row
        /// and notes.
        /// </summary>
        protected override View GetExitVehicleAndWalkInstructionView()
        {
            var wrapperLayout = new StackLayout { Spacing = 0 };
            wrapperLayout.Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin, _spacerInstructionViewRight, _spacerInsructionViewLarge);
            wrapperLayout.SetAutomationProperties("ContentView.View.ExitVehicleAndWalkInstruction");
            wrapperLayout.GestureRecognizers.Add(CreateTapGestureRecognizerForContextMenu(_tripEvent));

            var walkLabel = new Label { Text = I18n.Get("Footwalk") };
            walkLabel.Style = _labelSmallStyleForTripDetails;
            walkLabel.VerticalOptions = LayoutOptions.Center;
            walkLabel.Margin = MentzThickness.Thickness(0, 5, 0, 0);
            walkLabel.TextColor = (Color)Application.Current.Resources["TripDetailSecondaryTextColor"];
            walkLabel.SetAutomationProperties("ContentView.View.startWalkLabel");
            
            var startWalkLayout = new StackLayout { Spacing = 0, Orientation = StackOrientation.Horizontal };
            startWalkLayout.Padding = new Thickness(0,10,0,0);
            startWalkLayout.SetAutomationProperties("ContentView.View.StartWalkLayout");

            Label locationLabel;
            // EXIT_VEHICLE reads this event's location, and any other type reads the
            // predecessor's.
            if (_tripEventType.Equals(TripEventType.EXIT_VEHICLE))
            {
                locationLabel = GetLocationNameLabel();
            }
            else
            {
                locationLabel = GetLocationNamePredecessorLabel();
            }            
            wrapperLayout.Children.Add(locationLabel);

            // platform label
            if (_tripEventType.Equals(TripEventType.EXIT_VEHICLE))
            {
                if (_tripEvent.Location.PlatformString != null && !_tripEvent.Location.PlatformString.Equals(""))
                {
                    var platformLabel = GetPlatformLabel();
                    wrapperLayout.Children.Add(platformLabel);
                }
            }
            else
            {
                if (_tripEvent.Predecessor.Location.PlatformString != null && !_tripEvent.Predecessor.Location.PlatformString.Equals(""))
                {
                    var platformLabel = GetPlatformPredecessorLabel();
                    wrapperLayout.Children.Add(platformLabel);
                }
            }

            // The extender is appended only in this branch, and only here is the margin swapped to
            // the small spacer.
            if (HasChildEvents())
            {
                var motImage = GetMotIcon();
                motImage.HorizontalOptions = LayoutOptions.Start;
                motImage.Margin = MentzThickness.Thickness(0, 5, 12, 0);
                startWalkLayout.Children.Add(motImage);
                startWalkLayout.Children.Add(walkLabel);
                wrapperLayout.Children.Add(startWalkLayout);

                if (_tripEvent.Notes != null && _tripEvent.Notes.Count > 0)
                {
                    wrapperLayout.Children.Add(GetNoteIndicatorView());
                }
                wrapperLayout.Children.Add(GetExtenderView());

                // The small bottom spacer tightens the gap before the child rows the extender
                // reveals.
                wrapperLayout.Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin, _spacerInstructionViewRight, _spacerInsructionViewSmall);
            }
            else
            {
                // Reading Successor.ActionName requires a non-null Successor and ActionName. A
                // zero or negative Duration falls through to the plain walk row.
                if (_tripEvent.Successor.ActionName.Equals("ENTER_VEHICLE") && _tripEvent.Duration > 0 && _tripEvent.ChildEvents.Count == 0)
                {
                    wrapperLayout.Children.Add(GetFootWalkDurationWrapper());
                    if (_tripEvent.Notes != null && _tripEvent.Notes.Count > 0)
                    {
                        wrapperLayout.Children.Add(GetNoteIndicatorView());
                    }
                } else {
                  var motImage = GetMotIcon();
                  motImage.HorizontalOptions = LayoutOptions.Start;
                  motImage.Margin = MentzThickness.Thickness(0, 5, 12, 0);
                  startWalkLayout.Children.Add(motImage);
                  startWalkLayout.Children.Add(walkLabel);
                  wrapperLayout.Children.Add(startWalkLayout);
                  if (_tripEvent.Notes != null && _tripEvent.Notes.Count > 0)
                  {
                      wrapperLayout.Children.Add(GetNoteIndicatorView());
                  }
                }
            }
            
            
            return wrapperLayout;
        }

        /// <summary>
        /// Reuses the inherited view and replaces only its margin: left spacer, -5 top, right
        /// spacer, small bottom spacer.
        /// </summary>
        protected override View GetEndWalkAndReachedDestinationInstructionView()
        {
            var wrapperLayout = base.GetEndWalkAndReachedDestinationInstructionView();

            wrapperLayout.Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin, _spacerInstructionViewRight, _spacerInsructionViewSmall);
            return wrapperLayout;
        }

        /// <summary>
        /// Builds a two-column grid with the mot icon, top-aligned, in the icon column and the
        /// inherited footwalk length and waiting-time view beside it.
        /// </summary>
        private Grid GetFootWalkDurationWrapper() {
            var wrapperLayout = new Grid {
                Padding = new Thickness(0,10,0,0)
            };
          
            wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(_ralsatoTabulator) });
            wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            
            var motImage = GetMotIcon();
            motImage.HorizontalOptions = LayoutOptions.Start;
            motImage.VerticalOptions = LayoutOptions.Start;

            var footwalkLengthWrapper = GetFootwalkLengthAndWaitingTimeView();
            // Zeroing the padding here, together with the margin zeroed in the override below,
            // makes the footwalk text start flush at the text column.
            footwalkLengthWrapper.Padding = new Thickness(0, 0, 0, 0);

            wrapperLayout.Children.Add(motImage,0,0);
            wrapperLayout.Children.Add(footwalkLengthWrapper,1,0);
            return wrapperLayout;
        }
        
        /// <summary>
        /// The margin is zeroed in this override, so every call that reaches it through the virtual
        /// method gets the zero margin, including calls made from inherited code.
        /// </summary>
        protected override StackLayout GetFootwalkLengthAndWaitingTimeView()
        {
            var wrapperView = base.GetFootwalkLengthAndWaitingTimeView();

            wrapperView.Margin = MentzThickness.Thickness(0, 0, 0, 0);
            
            return wrapperView;
        }

        /// <summary>
        /// Builds a two-column grid with the mot icon and a horizontal wrap of line name and
        /// direction, which can flow onto a second line. The grid always gets both children, even
        /// when neither label is added.
        /// </summary>
        private Grid GetLineAndDirectionView()
        {
            var wrapperLayout = new Grid {
                Padding = new Thickness(0,5,0,0)
            };
            wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(_ralsatoTabulator) });
            wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
           
            // mot icon  
            var motImage = GetMotIcon();
            motImage.HorizontalOptions = LayoutOptions.Start;

            // Zero vertical spacing keeps wrapped line and direction text tight.
            var lineAndDirectionWrapper = new WrapLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalSpacing = 0
            };
            lineAndDirectionWrapper.SetAutomationProperties("ContentView.View.EnterVehicleInstruction.View.WrapperWithoutExtenderView.View.LineAndDirection");

            // line 
            if (_tripEvent.Line.Name != null && _tripEvent.Line.Name != "")
            {
                var lineNameLabel = new Label
                {
                    Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                    Text = _tripEvent.Line.Name,
                    TextColor = Color.FromHex("#ff797979"),
                    FontAttributes = FontAttributes.Bold
                };
                lineNameLabel.SetAutomationProperties("ContentView.View.EnterVehicleInstruction.View.WrapperWithoutExtenderView.View.LineAndDirection.Label.LineName");

                // If the line's mot type or code is in the configured list, the bold name shows
                // Line.Number instead of Line.Name. The label is only created when Line.Name is
                // non-empty.
                var shortLineNameMots = AppConfig.Instance.TripEvents_ForceShortLineNameForMOTs;
                if (shortLineNameMots != null && shortLineNameMots.Contains(_tripEvent.Line.MotTypeOrCode))
                {
                    lineNameLabel.Text = _tripEvent.Line.Number;
                }
                lineAndDirectionWrapper.Children.Add(lineNameLabel);
            }
            
            // direction
            if (_tripEvent.TowardsText != null && _tripEvent.TowardsText != "")
            {
                // The direction text is the localized direction prefix, a space, then TowardsText.
                // End-and-expand alignment pushes it toward the bottom of its row.
                var directionLabel = new Label
                {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Text = I18n.Get("TripDetail_Direction") + " " + _tripEvent.TowardsText,
                    Style = _labelSmallStyleForTripDetails,
                    TextColor = (Color)Application.Current.Resources["TripDetailSecondaryTextColor"]
                };
                directionLabel.SetAutomationProperties("ContentView.View.EnterVehicleInstruction.View.WrapperWithoutExtenderView.View.LineAndDirection.Label.Direction");
                lineAndDirectionWrapper.Children.Add(directionLabel);
            }
           
            // The icon is placed in column 0 and the wrap in column 1, which has star width.
            wrapperLayout.Children.Add(motImage,0,0);
            wrapperLayout.Children.Add(lineAndDirectionWrapper,1,0);

            return wrapperLayout;
        }

        /// <summary>
        /// Shows the predecessor's name, an icon plus "Footwalk" row, an optional note indicator,
        /// and an extender only for ALIGHTING events that have children. The extender also swaps
        /// the margin to the small spacer.
        /// </summary>
        protected override View GetStartWalkInstructionView()
        {
            var wrapperLayout = new StackLayout { Spacing = 0 };
             wrapperLayout.Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin, _spacerInstructionViewRight, _spacerInsructionViewLarge);
             wrapperLayout.SetAutomationProperties("ContentView.View.StartWalkInstruction");

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Each tap creates a new menu for the predecessor as a walk, with a true flag, hooks
            // the inherited handler, and initializes it.
            tapGestureRecognizer.Tapped += (sender, args) =>
            {                
                var contextMenu = new TripDetailContextMenu(_tripEvent.Predecessor, TripEventType.WALK, true);
                contextMenu.ContextMenuEventTriggered += base.OnContextMenuEventTriggered;
                contextMenu.InitializeContextMenu();
            };
            wrapperLayout.GestureRecognizers.Add(tapGestureRecognizer);

            var locationLabel = GetLocationNamePredecessorLabel();

            var motImage = GetMotIcon();
            motImage.HorizontalOptions = LayoutOptions.Start;
            motImage.VerticalOptions = LayoutOptions.Center;
            motImage.Margin = MentzThickness.Thickness(0, 5, 12, 0);

            var walkLabel = new Label { Text = I18n.Get("Footwalk") };
            walkLabel.Style = _labelSmallStyleForTripDetails;
            walkLabel.VerticalOptions = LayoutOptions.Center;
            walkLabel.Margin = MentzThickness.Thickness(0, 5, 0, 0);
            walkLabel.TextColor = (Color)Application.Current.Resources["TripDetailSecondaryTextColor"];
            walkLabel.SetAutomationProperties("ContentView.View.startWalkLabel");
            
            var startWalkLayout = new StackLayout { Spacing = 0, Orientation = StackOrientation.Horizontal };            
            startWalkLayout.Padding = new Thickness(0,10,0,0);
            startWalkLayout.SetAutomationProperties("ContentView.View.StartWalkLayout");

            startWalkLayout.Children.Add(motImage);
            startWalkLayout.Children.Add(walkLabel);
            
            wrapperLayout.Children.Add(locationLabel);
            wrapperLayout.Children.Add(startWalkLayout);
            
            if(_tripEvent.Notes != null && _tripEvent.Notes.Count > 0)
            {
                wrapperLayout.Children.Add(GetNoteIndicatorView());
            }
            // Requires a non-null ChildEvents list. Events with children but another action get no
            // extender here.
            if(_tripEvent.ChildEvents.Count > 0)
            {
                if (_tripEvent.CurrentAction.Equals(TripEvent.Action.ALIGHTING))
                {
                    wrapperLayout.Children.Add(GetExtenderView());

                    wrapperLayout.Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin, _spacerInstructionViewRight, _spacerInsructionViewSmall);
                }
            }
            return wrapperLayout;
        }

        /// <summary>
        /// Unlike the other wrappers, this one sets no margin while it is built. The margin is
        /// applied when the name label first changes size. The view then stacks the name, an info
        /// row, line and direction, indicators, and an optional extender.
        /// </summary>
        protected override View GetConnectionInfo97InstructionView()
        {
            var wrapperLayout = new StackLayout { Spacing = 0 };
            wrapperLayout.SetAutomationProperties("ContentView.View.ConnectionInfo97Instruction");
            wrapperLayout.GestureRecognizers.Add(CreateTapGestureRecognizerForContextMenu(_tripEvent));
            
            var locationNameLabel = GetLocationNameLabel();
            wrapperLayout.Children.Add(locationNameLabel);
            // Each size change sets the same margin with the small bottom spacer, so repeated
            // layouts leave it unchanged. Until the first layout, the wrapper has the default
            // margin.
            locationNameLabel.SizeChanged += (s, e) => 
            {
                wrapperLayout.Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin, _spacerInstructionViewRight, _spacerInsructionViewSmall);
            };
            
            var infoText97WrapperLayout = new Grid();
            infoText97WrapperLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(_ralsatoTabulator) });
            infoText97WrapperLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            var connectionInfo97Image = new Image
            {
                Source = ImageHelper.GetImageSource("mot_97", false),
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
            };
            connectionInfo97Image.SetAutomationProperties("ContentView.View.ConnectionInfo97Instruction.Image.ConnectionInfo97");
            var connectionInfoLabel = new Label { Text = I18n.Get("TripDetail_ConnectionInfo97") };
            connectionInfoLabel.Style = _labelSmallStyleForTripDetails;
            connectionInfoLabel.SetAutomationProperties("ContentView.View.ConnectionInfo97Instruction.Label.Description");

            infoText97WrapperLayout.Children.Add(connectionInfo97Image,0,0);
            infoText97WrapperLayout.Children.Add(connectionInfoLabel,1,0);
            wrapperLayout.Children.Add(infoText97WrapperLayout);

            // The line and direction row follows the info row, using the same builder as the enter
            // views.
            var lineAndDirectionLayout = GetLineAndDirectionView();
            if (lineAndDirectionLayout.Children.Count > 0)
            {
                wrapperLayout.Children.Add(lineAndDirectionLayout);
            }

            if (_tripEvent.Notes != null && _tripEvent.Notes.Count > 0)
            {
                wrapperLayout.Children.Add(GetNoteIndicatorView());
            }
            if (_tripEvent.Reports != null && _tripEvent.Reports.Count > 0)
            {
                wrapperLayout.Children.Add(GetReportIndicatorView());
            }
            // The extender is appended without any further margin change, because the margin is
            // already the small spacer.
            if (HasChildEvents())
            {
                wrapperLayout.Children.Add(GetExtenderView());
            }
            return wrapperLayout;
        }

        /// <summary>
        /// Shows the predecessor's name and platform, then an info row with the mot icon, and a
        /// footwalk duration grid when the next event is ENTER_VEHICLE and Duration is positive.
        /// </summary>
        protected override View GetConnectionInfo98InstructionView()
        {
            var wrapperLayout = new StackLayout { Spacing = 0 };
            wrapperLayout.Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin, _spacerInstructionViewRight, _spacerInsructionViewLarge);
            wrapperLayout.SetAutomationProperties("ContentView.View.ConnectionInfo98Instruction");
            // Uses the inherited recognizer for this event type rather than the context-menu tap
            // used by the other views.
            wrapperLayout.GestureRecognizers.Add(GetGestureRecognizerForConnectionInfo98());
            
            var locationNamePredecessorLabel = GetLocationNamePredecessorLabel();
            wrapperLayout.Children.Add(locationNamePredecessorLabel);
            
            if (_tripEvent.Predecessor.Location.PlatformString != null && !_tripEvent.Predecessor.Location.PlatformString.Equals(""))
            {
                var platformLabel = GetPlatformPredecessorLabel();
                wrapperLayout.Children.Add(platformLabel);
            }
            
            var connectionInfoLayout = new Grid { Margin = MentzThickness.Thickness(0, 10, 0, 0) };
            connectionInfoLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(_ralsatoTabulator) });
            connectionInfoLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            
            var motImage = GetMotIcon();
            motImage.HorizontalOptions = LayoutOptions.Start;
            
            var connectionInfoLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = I18n.Get("TripDetail_ConnectionInfo98"),
                Style = _labelSmallStyleForTripDetails
            };
            connectionInfoLabel.SetAutomationProperties("ContentView.View.ConnectionInfo98Instruction.Label.ConnectionInfo98");
            connectionInfoLayout.Children.Add(motImage,0,0);
            connectionInfoLayout.Children.Add(connectionInfoLabel,1,0);
            wrapperLayout.Children.Add(connectionInfoLayout);

            // Unlike the exit-and-walk view, this check does not look at child events.
            if (_tripEvent.Successor.ActionName.Equals("ENTER_VEHICLE") && _tripEvent.Duration > 0)
            {
                wrapperLayout.Children.Add(GetFootWalkDurationWrapper());
            }
            return wrapperLayout;
        }
        
        /// <summary>
        /// Shows the predecessor's name and optional platform, then only the planned-time hint. The
        /// other time helper hints are not added here.
        /// </summary>
        protected override StackLayout GetExitVehicleAndReachedDestinationInstructionView()
        {
            var wrapperLayout = new StackLayout { Spacing = 0 };
            // The bottom margin is a fixed 15 rather than one of the spacer fields.
            wrapperLayout.Margin = MentzThickness.Thickness(_spacerInstructionViewLeft, _ralsatoLocationNameLabelYMargin, _spacerInstructionViewRight, 15);
            wrapperLayout.SetAutomationProperties("ContentView.View.ExitVehicleAndReachedDestinationInstruction");

            // The tap opens the predecessor's menu, matching the labels shown, which all come from
            // the predecessor.
            wrapperLayout.GestureRecognizers.Add(CreateTapGestureRecognizerForContextMenu(_tripEvent.Predecessor));
            
            var predecessorLocationLabel = GetLocationNamePredecessorLabel();
            wrapperLayout.Children.Add(predecessorLocationLabel);
            
            if(_tripEvent.Predecessor.Location.PlatformString != null && !_tripEvent.Predecessor.Location.PlatformString.Equals(""))
            {
                var platformLabel = GetPlatformPredecessorLabel();
                wrapperLayout.Children.Add(platformLabel);
            }

            // A fresh time helper for this event and type decides whether the planned-time hint
            // appears.
            TripEventTimeHelper timeHelper = TripEventTimeHelper.CreateInstance(_tripEvent, _tripEventType);
            if (timeHelper.ShowPlannedTimeHint())
            {
                wrapperLayout.Children.Add(timeHelper.GetPlannedTimeHint());
            }

            return wrapperLayout;
        }

        /// <summary>
        /// Builds the left time column: an inner stack with planned or real-time labels and an
        /// optional day-change date, and below it, for cancelled pass-through stops, a status
        /// label. Pass-through stops show one medium label. Other types show the planned time in
        /// black, with the real-time value under it when the helper allows.
        /// </summary>
        protected override View GetTimeView()
        {
            var timeHelper = TripEventTimeHelper.CreateInstance(_tripEvent, _tripEventType);
            var timeWrapperLayout = new StackLayout { 
                Spacing = 0,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0, 0, 0, 0)
            };
            
            var timeLabelsLayout = new StackLayout { 
                Spacing = 0,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(2, 0, 10, 0)
            };
            timeLabelsLayout.SetAutomationProperties("ContentView.View.Time");
            
            var delayTimeLabel = new Label();
            // Read for every event type, so Location and AdditionalStopInfo must be non-null even
            // when no time is shown.
            var realtimeStatus = _tripEvent.Location.AdditionalStopInfo.RealtimeStatus;
            if (timeHelper.ShowTime())
            {

                var timeLabel = timeHelper.GetTimeLabel();
                var realTimeTimeLabel = timeHelper.GetTimeLabel();
                var realTimeTimestamp = timeHelper.GetRealtimeTimestamp();
                // The delay, in minutes, is what the realtime customizer turns into a text colour
                // for the real-time labels.
                var delayMinutes = DateTimeHelper.GetMinutes(timeHelper.GetDelay());
                var realtimeCustomizer = CompanionAppConfig.Instance.RealtimeCustomizer;

                // The pass-through branch only restyles timeLabel. The second label is never added
                // for this type.
                if (_tripEventType.Equals(TripEventType.PASS_THROUGH_STOP_VEHICLE))
                {
                    timeLabel.Style = Application.Current.Resources["LabelMediumStyle"] as Style;
                    // A status with a value other than PLANNED or PREDICTED shows the lowercased
                    // cancellation text and greys the time. A null status, or PLANNED or
                    // PREDICTED, falls through to the monitored or grey branches.
                    if (realtimeStatus.HasValue && realtimeStatus.Value != Odv.RealtimeStatus.PLANNED && realtimeStatus.Value != Odv.RealtimeStatus.PREDICTED)
                    {
                        delayTimeLabel.Style = Application.Current.Resources["LabelMediumStyle"] as Style;
                        delayTimeLabel.TextColor = (Color) Application.Current.Resources["RealtimeDelayColor"];
                        delayTimeLabel.Text = I18n.Get("Departure_Cancellation").ToLower();
                        delayTimeLabel.HorizontalOptions = LayoutOptions.Center;
                        delayTimeLabel.Margin = new Thickness(7f, -4f, 0, 0);
                        timeLabel.TextColor = Color.FromHex("#797979");
                    }
                    else if (_tripEvent.IsRealtimeMonitored && !_tripEventType.Equals(TripEventType.WAIT))
                    {
                        timeLabel.Text = timeHelper.GetRealtimeDateTime().ToString("HH:mm");
                        timeLabel.TextColor = realtimeCustomizer.GetRealtimeColor(delayMinutes);
                    }
                    else
                    {
                        timeLabel.TextColor = Color.FromHex("#797979");
                    }
                }
                else
                {
                    // Non-pass-through events always show the planned time as HH:mm in black. The
                    // coloured real-time value goes on the separate label.
                    timeLabel.Text = timeHelper.GetPlannedDateTime().ToString("HH:mm");
                    timeLabel.TextColor = Color.Black;
                
                    // Both helper conditions must hold here and again where the label is added
                    // below. Otherwise it would be styled but never shown, or shown with no text
                    // set.
                    if (timeHelper.ShowRealtimeBelowPlannedTime() && timeHelper.IsRealtimeMonitored())
                    {
                        realTimeTimeLabel.Text = timeHelper.GetRealtimeDateTime().ToString("HH:mm");
                        realTimeTimeLabel.HorizontalOptions = LayoutOptions.Start;
                        realTimeTimeLabel.TextColor = realtimeCustomizer.GetRealtimeColor(delayMinutes);
                    }
                }
                timeLabel.HorizontalOptions = LayoutOptions.Center;
                // Each size change recomputes the inner stack's margin from the rendered height of
                // the time label, keeping the time aligned with the instruction column.
                timeLabel.SizeChanged += (s, e) =>
                {
                   timeLabelsLayout.Margin = GetThicknessForTimeLabelAligning(timeLabel.Height);
                };
                
                timeLabelsLayout.Children.Add(timeLabel);

                // Pass-through events never get the second label.
                if (!_tripEventType.Equals(TripEventType.PASS_THROUGH_STOP_VEHICLE))
                { 
                   if (timeHelper.ShowRealtimeBelowPlannedTime() && timeHelper.IsRealtimeMonitored())
                   {
                       timeLabelsLayout.Children.Add(realTimeTimeLabel);
                   }
                }
            }

            // The day-change date goes under the time for every type except pass-through stops,
            // start-aligned.
            if (IsDayChange() && _tripEventType != TripEventType.PASS_THROUGH_STOP_VEHICLE)
            {
                var dayChangeLabel = GetDayChangeView();
                dayChangeLabel.HorizontalOptions = LayoutOptions.Start;

                timeLabelsLayout.Children.Add(dayChangeLabel);
            }
            timeWrapperLayout.Children.Add(timeLabelsLayout);
            
            // This must match the shown time, the pass-through check and the status check above.
            // Otherwise an empty label would be added, or a filled one dropped.
            if (timeHelper.ShowTime() && _tripEventType.Equals(TripEventType.PASS_THROUGH_STOP_VEHICLE) && realtimeStatus.HasValue && realtimeStatus.Value != Odv.RealtimeStatus.PLANNED && realtimeStatus.Value != Odv.RealtimeStatus.PREDICTED)
            {
                timeWrapperLayout.Children.Add(delayTimeLabel);
            }
            return timeWrapperLayout;
        }
        
        /// <summary>
        /// Returns false only for EDGE and TURN_DIRECTION. Every other type gets a time column.
        /// </summary>
        protected override bool ShowTimeView()
        {
            if (_tripEventType.Equals(TripEventType.EDGE) || _tripEventType.Equals(TripEventType.TURN_DIRECTION))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a small centred label with the planned date, as two-digit day, month and year
        /// separated by dots.
        /// </summary>
        protected override View GetDayChangeView()
        {
            // Uses the constructor directly, while the other methods here use CreateInstance.
            var timeHelper = new TripEventTimeHelper(_tripEvent, _tripEventType);
            var dayChangeTimeLabel = new Label();
            dayChangeTimeLabel.Style = Application.Current.Resources["LabelSmallStyle"] as Style;
            dayChangeTimeLabel.HorizontalOptions = LayoutOptions.Center;
            dayChangeTimeLabel.SetAutomationProperties("ContentView.Label.DayChange");
            // The date string comes from the helper's planned timestamp, not the real-time one.
            var dayChangeDate = DateTimeHelper.GetDateString(timeHelper.GetPlannedTimestamp(), "dd.MM.yy");
            dayChangeTimeLabel.Text = dayChangeDate;
            return dayChangeTimeLabel;
        }


        /// <summary>
        /// The current location name uses the large style and the primary trip-detail colour. The
        /// predecessor variant below is medium and bold, so the two read differently.
        /// </summary>
        protected override Label GetLocationNameLabel()
        {
            var locationNameLabel = new Label
            {
                Text = _tripEvent.Location.FullName
            };
            locationNameLabel.Style = Application.Current.Resources["LabelLargeStyle"] as Style;
            locationNameLabel.TextColor= (Color)Application.Current.Resources["TripDetailPrimaryTextColor"];
            locationNameLabel.SetAutomationProperties("ContentView.Label.LocationName");
            return locationNameLabel;
        }

        /// <summary>
        /// Requires a non-null Predecessor with a Location. Every builder that shows predecessor
        /// data relies on this.
        /// </summary>
        protected override Label GetLocationNamePredecessorLabel()
        {
            var locationNameLabel = new Label
            {
                Text = _tripEvent.Predecessor.Location.FullName
            };
            locationNameLabel.Style = Application.Current.Resources["LabelMediumStyle"] as Style;
            locationNameLabel.FontAttributes = FontAttributes.Bold;
            locationNameLabel.TextColor= (Color)Application.Current.Resources["TripDetailPrimaryTextColor"];
            locationNameLabel.SetAutomationProperties("ContentView.Label.LocationName");
            return locationNameLabel;
        }

        /// <summary>
        /// Returns a new 18-square Image on each call, so callers can change its alignment and
        /// margin without affecting icons in other rows.
        /// </summary>
        protected override Image GetMotIcon()
        {
            var motIcon = new Image
            {
                Source = ImageHelper.GetLineImageSource(_tripEvent.Line.Number, null, GetMotTypeForTripVisualisation()),
                HeightRequest = 18,
                WidthRequest = 18,
                HorizontalOptions = LayoutOptions.Center,
                Margin = MentzThickness.Thickness(0, 0, 0, 0)
            };
            motIcon.SetAutomationProperties("ContentView.InstructionView.Image.MotIcon");
            return motIcon;
        }
        
        
        /// <summary>
        /// Returns an empty string, converted implicitly to an ImageSource, when there are no
        /// notes. One note gives "notify" at priority level 3 or above, else "notify_low". Several
        /// notes give "notify" only if one reaches level 4. For example, one level-3 note gives
        /// "notify", but two level-3 notes give "notify_low".
        /// </summary>
        protected override ImageSource GetNotifyPriorityImageSource()
        {
            if (_tripEvent.Notes == null || _tripEvent.Notes.Count == 0)
            {
                return "";
            }
            
            var iconName = "";
            // With a single note, the threshold is level 3.
            if(_tripEvent.Notes.Count == 1)
            {
                if (Note.GetPriorityLevel(_tripEvent.Notes[0].Priority) < 3)
                    iconName = "notify_low";
                else
                    iconName = "notify";
            }
            else
            {
                // With several notes, the result starts low, and the first note at level 4 or
                // above switches it and stops the loop.
                iconName = "notify_low";
                foreach (var note in _tripEvent.Notes)
                {
                    if (Note.GetPriorityLevel(note.Priority) >= 4)
                    {
                        iconName = "notify";
                        break;
                    }
                }
            }

            // If the chosen icon is missing, the plain "notify" icon is used instead.
            if (ImageHelper.IconExists(iconName))
            {
                return ImageHelper.GetImageSource(iconName, true);
            }
            else {
                return ImageHelper.GetImageSource("notify", true);
            }
        }
        
        /// <summary>
        /// A single note shows its header, converted from HTML and trimmed. Several notes show a
        /// low- or high-priority summary string. Level 4 or above switches the text to the delay
        /// colour in both cases. With no notes, the label is returned empty.
        /// </summary>
        private Label GetNoteIndicatorText()
        {
            var noteIndicatorText = new Label ();
            noteIndicatorText.Style = _labelSmallStyleForTripDetails;
            noteIndicatorText.SetAutomationProperties("ContentView.View.NoteIndicator.Label.NoteText");
            
            if (_tripEvent.Notes == null || _tripEvent.Notes.Count == 0)
            {
                return noteIndicatorText;
            }

            string noteIndicatorString = "";
            if(_tripEvent.Notes.Count == 1)
            {
                Note note = _tripEvent.Notes[0];
                // The single-note text comes from the note's header, not its body.
                noteIndicatorString = Com.Evletro.Common.Util.Html.FromHTML(note.Header).Trim();
                if(Note.GetPriorityLevel(note.Priority) >= 4)
                {
                    noteIndicatorText.TextColor = (Color)Application.Current.Resources["RealtimeDelayColor"];
                }
            }
            else
            {
                // Starts with the low-priority summary and upgrades it on the first note at level
                // 4 or above.
                noteIndicatorString = I18n.Get ("HintsAvailable_lowPrio");
                foreach (var note in _tripEvent.Notes) {
                    if(Note.GetPriorityLevel(note.Priority) >= 4)
                    {
                        noteIndicatorText.TextColor = (Color)Application.Current.Resources["RealtimeDelayColor"];
                        noteIndicatorString = I18n.Get ("HintsAvailable_highPrio");
                        break;
                    }
                }
            }
            // Text of 70 or more characters is cut to its first 69 characters plus "...". A
            // 70-character header becomes 72 characters, and a 69-character header stays
            // unchanged.
            if (noteIndicatorString.Length >= 70)
            {
                noteIndicatorString = noteIndicatorString.Substring(0, 69) + "...";
            }
            noteIndicatorText.Text = noteIndicatorString;
            return noteIndicatorText;
        }

        /// <summary>
        /// Builds a padded stack holding a square, start-aligned rental button in the primary
        /// colour. Clicking it opens the vehicle selection page.
        /// </summary>
        private View GetNextBikeBookingButton() {
            var parentLayout = new StackLayout();
            parentLayout.Padding = new Thickness(10,10,10,0);
            parentLayout.Margin = MentzThickness.Thickness(0, 5, 0, 10);
            
            var button = new MentzButton(I18n.Get("ModeSharing_StartRental"), MentzButton.ButtonShape.SQUARE);
            button.HorizontalOptions = LayoutOptions.Start;
            button.FillColor = (Color)Application.Current.Resources["PrimaryColor"];
            button.TextColor = Color.White;
            button.Margin = MentzThickness.Thickness(0, 0, 10, 0);
            button.Clicked += HandleModeSharingStartRentalButtonClicked;
            parentLayout.Children.Add(button);
            return parentLayout;
        }

        /// <summary>
        /// Pushes the selection page for this event's location foreign key. The navigation task is
        /// not awaited.
        /// </summary>
        private void HandleModeSharingStartRentalButtonClicked(object sender, System.EventArgs args){
            NavigationManager.Instance.PushAsync(new ModeSharingVehicleSelectionPage(_tripEvent.Location.ForeignKey));
        }
    }
}
