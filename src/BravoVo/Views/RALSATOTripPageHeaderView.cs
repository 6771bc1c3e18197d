/*
 * Builds the trip search header as a six-row, three-column grid: origin and destination labels
 * with their input views, a swap control, a date/time button, a changed-settings view and,
 * depending on the page type, either a refresh control or a calculate-trip button. Init sets the
 * inherited fields OriginPointInput, DestinationPointInput, _dateTimeButton and
 * _changedSettingsView, which the base class and its handlers share. Taps and clicks are routed to
 * handlers inherited from TripPageHeaderView, so this class only decides layout, styling and
 * wiring. The stored _tripType picks the optional controls and prefixes every automation id.
 */
using System;
using Xamarin.Forms;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Views;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Efa.Views;

namespace BravoVo.Views
{
    /// <summary>
    /// Changes only the layout of the base header; the event handlers and search invocation it
    /// wires up are inherited.
    /// </summary>
    public class RALSATOTripPageHeaderView : TripPageHeaderView
    {

        public RALSATOTripPageHeaderView(TripPageType tripPageType)
            : base(tripPageType)
        {
        }

        /// <summary>
        /// Rebuilds rows and columns from scratch before adding children, so any layout the base
        /// class set up is replaced. Each resource lookup with a (Color) cast throws if the key is
        /// missing from the application resources, while the "as Style" lookups just yield null.
        /// </summary>
        protected override void Init()
        {
            BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["PrimaryColor"];
            Padding = new Xamarin.Forms.Thickness(0, 3, 12, 3);

            // Rows 0 and 1 hold origin and destination, row 3 the date/time line, row 4 the
            // changed settings and row 5 the calculate button; the star rows share leftover height
            // equally.
            RowDefinitions.Clear();
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            // Row 2 gets no child and acts as a fixed 14-unit gap between the destination line and
            // the date/time line.
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(14, GridUnitType.Absolute) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

            // Column 0 (50 wide) holds the labels and the date/time icon, column 1 takes the
            // remaining width for inputs, and column 2 (40 wide) holds the swap and refresh
            // controls.
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Absolute) });
            ColumnDefinitions.Add(new ColumnDefinition());
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(40, GridUnitType.Absolute) });

            Label originLabel = new Label
            {
                Text = I18n.Get("OriginLabel"),
                Margin = MentzThickness.Thickness(16, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = Xamarin.Forms.Application.Current.Resources["LabelSmallStyle"] as Style,
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ToolbarElementColor"],
                LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation
            }
            .SetAutomationProperties($"{_tripType.ToString()}.Label.Origin");
            // No column is set, so the label stays in the default column 0 next to its input in
            // column 1.
            originLabel.SetValue(Grid.RowProperty, 0);

            OriginPointInput = new OdvInputView(OdvInputView.OdvInputType.ORIGIN)
            {
                HeightRequest = 36,
                Margin = MentzThickness.Thickness(12, 0, 4, 0),
                Text = I18n.Get("Origin_Input_Hint"),
                CurrentPositionImageVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            }
            .SetAutomationProperties($"{_tripType.ToString()}.View.OriginInput");
            OriginPointInput.SetValue(Grid.RowProperty, 0);
            OriginPointInput.SetValue(Grid.ColumnProperty, 1);
            // Only the origin input listens for the current-position click; the destination input
            // below subscribes to OnClick alone.
            OriginPointInput.OnClick += OriginInput_OnClick;
            OriginPointInput.OnCurrentPositionClick += OriginInput_OnCurrentPositionClick;

            Xamarin.Forms.Image swap = new Xamarin.Forms.Image
            {
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageHelper.GetImageSource("toolbar_swap"),
            }
                .SetAutomationProperties($"{_tripType.ToString()}.Image.ReturnTrip", description: I18n.Get("Accessibility_ReturnTrip"));
            // Wrapping the image in a ContentView gives the tap gesture a larger hit area that
            // includes the margin around the 20x20 icon.
            ContentView stackSwap = new ContentView
            {
                Margin = MentzThickness.Thickness(6, 0, 8, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Content = swap
            };

            stackSwap.SetValue(Grid.RowProperty, 0);
            // Spanning rows 0 and 1 centres the swap control between the origin and destination
            // lines.
            stackSwap.SetValue(Grid.RowSpanProperty, 2);
            stackSwap.SetValue(Grid.ColumnProperty, 2);

            var swapGestureRecognizer = new TapGestureRecognizer();
            swapGestureRecognizer.Tapped += ReturnTrip_Tapped;
            stackSwap.GestureRecognizers.Add(swapGestureRecognizer);

            Label destinationLabel = new Label
            {
                Text = I18n.Get("DestinationLabel"),
                Margin = MentzThickness.Thickness(16, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = Xamarin.Forms.Application.Current.Resources["LabelSmallStyle"] as Style,
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ToolbarElementColor"],
                LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation
            }
            .SetAutomationProperties($"{_tripType.ToString()}.Label.Destination");
            destinationLabel.SetValue(Grid.RowProperty, 1);

            DestinationPointInput = new OdvInputView(OdvInputView.OdvInputType.DESTINATION)
            {
                HeightRequest = 36,
                Margin = MentzThickness.Thickness(12, 2, 4, 2),
                Text = I18n.Get("Destination_Input_Hint"),
                CurrentPositionImageVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            }
            .SetAutomationProperties($"{_tripType.ToString()}.View.DestinationInput");
            DestinationPointInput.SetValue(Grid.RowProperty, 1);
            DestinationPointInput.SetValue(Grid.ColumnProperty, 1);
            DestinationPointInput.OnClick += DestinationInput_OnClick;

            Xamarin.Forms.Image dateTimeImage = new Xamarin.Forms.Image
            {
                HeightRequest = 24,
                WidthRequest = 24,
                Margin = MentzThickness.Thickness(12, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                Source = ImageHelper.GetImageSource("toolbar_date_time")
            };
            // Sits in row 3, column 0, to the left of the date/time button in column 1.
            dateTimeImage.SetValue(Grid.RowProperty, 3);

            _dateTimeButton = DateTimeButton.CreateInstance();
            _dateTimeButton.Purpose = Com.Evletro.Companion.Template.Page.DateTimePickerPage.Purpose.TRIP_SEARCH;
            _dateTimeButton.Padding = new Thickness(12, 4, 2, 4);
            _dateTimeButton.VerticalOptions = LayoutOptions.FillAndExpand;
            _dateTimeButton.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ToolbarElementColor"];
            _dateTimeButton.AutomationId = $"{_tripType.ToString()}.View.DateTime";
            // The trip search keeps the departure/arrival choice; the app config suppresses it for
            // the departure board only.
            _dateTimeButton.IsDepArrChoiceEnabled = true;
            _dateTimeButton.SetValue(Grid.RowProperty, 3);
            _dateTimeButton.SetValue(Grid.ColumnProperty, 1);

            _changedSettingsView = new ChangedSettingsView
            {
                Margin = MentzThickness.Thickness(18, 8, 18, 0),
                IgnoreEfaSettings = false,
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ToolbarElementColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            }
            .SetAutomationProperties($"{_tripType.ToString()}.View.ChangedSettings");
            _changedSettingsView.SetValue(Grid.RowProperty, 4);
            // Spans all three columns so the settings summary uses the full header width.
            _changedSettingsView.SetValue(Grid.ColumnSpanProperty, 3);
            _changedSettingsView.OnClick += ChangedSettingsView_OnClick;

            MentzButton calculateTripButton = new MentzButton(I18n.Get("CalculateTrip"),
                                                              MentzButton.ButtonShape.BUTTON_CORNER_RADIUS,
                                                              FontAttributes.Bold,
                                                              (Color)Xamarin.Forms.Application.Current.Resources["PrimaryColor"],
                                                              textSize: 16)
            {
                IsTextToUpper = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FillColor = Color.White,
                Margin = MentzThickness.Thickness(17, 5, 5, 5)
            };
            // Clicking search with a missing endpoint opens that endpoint's input instead of
            // searching. For example, with "Origin" set but "Destination" absent or null, the
            // destination handler runs and InvokeSearchClicked is skipped.
            calculateTripButton.Clicked += (sender, e) =>
            {
                // A key that exists with a null value counts as missing, as does a key that was
                // never stored; origin is checked first, so with both missing only the origin
                // input opens.
                if (!GlobalDataManager.Instance.HasGlobalValue("Origin") || GlobalDataManager.Instance.GetGlobalValue("Origin") == null)
                {
                    OriginInput_OnClick(this, new EventArgs());
                    return;
                }
                if (!GlobalDataManager.Instance.HasGlobalValue("Destination") || GlobalDataManager.Instance.GetGlobalValue("Destination") == null)
                {
                    DestinationInput_OnClick(this, new EventArgs());
                    return;
                }
                InvokeSearchClicked();
            };
            calculateTripButton.SetAutomationProperties(description: I18n.Get("CalculateTrip"));
            // Row 5 stays in the layout even when this button is not added, so its star share of
            // the height is still reserved.
            calculateTripButton.SetValue(Grid.RowProperty, 5);
            calculateTripButton.SetValue(Grid.ColumnSpanProperty, 3);

            // The add order sets the drawing order, with later children drawn above earlier ones
            // when cells overlap.
            Children.Add(originLabel);
            Children.Add(OriginPointInput);
            Children.Add(stackSwap);

            Children.Add(destinationLabel);
            Children.Add(DestinationPointInput);
            Children.Add(dateTimeImage);
            Children.Add(_dateTimeButton);

            // The refresh control appears only on the departure board; it takes row 3, column 2,
            // beside the date/time button.
            if (_tripType.Equals(TripPageType.DEPARTURE_BOARD)) Children.Add(GetRefreshView());

            Children.Add(_changedSettingsView);

            // The calculate button appears only on the trip finder, so any other page type shows
            // neither it nor the refresh control.
            if (_tripType.Equals(TripPageType.TRIPFINDER)) Children.Add(calculateTripButton);
        }

        /// <summary>
        /// Builds the tap target that Init adds for the departure board, routing taps to the
        /// inherited Refresh_Tapped handler.
        /// </summary>
        protected override View GetRefreshView()
        {
            Xamarin.Forms.Image refreshImage = new Xamarin.Forms.Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageHelper.GetImageSource("toolbar_reload")
            }
            .SetAutomationProperties($"{_tripType.ToString()}.View.Image.Refresh", description: I18n.Get("Refresh"));

            // The padding widens the tappable area around the 20x20 icon, as the swap wrapper
            // does.
            ContentView refreshView = new ContentView
            {
                Padding = new Thickness(6, 6, 12, 6),
                Content = refreshImage
            };

            var refreshRecognizer = new TapGestureRecognizer();
            refreshRecognizer.Tapped += Refresh_Tapped;
            refreshView.GestureRecognizers.Add(refreshRecognizer);

            // Set here rather than in Init, so the placement in the date/time row's right column
            // is fixed by this method alone.
            refreshView.SetValue(Grid.RowProperty, 3);
            refreshView.SetValue(Grid.ColumnProperty, 2);

            return refreshView;
        }
    }
}
