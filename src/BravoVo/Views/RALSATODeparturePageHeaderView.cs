/*
 * Lays out the departure page header as a grid filled with the primary color. The rows are an
 * origin row (label and input field), a 12-unit spacer, and a date/time row with an optional
 * action icon. When enabled, a fourth row holds the departure filter layout. The action icon
 * depends on configuration and page type: refresh when departures start automatically, otherwise
 * search on the input page and refresh on the result page. The search tap opens the result page
 * only once a departure point is stored as a global value.
 */
using System;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.Views;
using Com.Evletro.Common.Views.Behaviors;
using Com.Evletro.Companion.ViewModels.Departures;
using Com.Evletro.Companion.Template.Page;
using Com.Evletro.Companion.Views;
using Xamarin.Forms;
using static Com.Evletro.Companion.Views.DeparturePageHeaderView;
using Com.Evletro.Common.Util.Logger;
using System.Runtime.CompilerServices;

namespace BravoVo.Views
{
    public class RALSATODeparturePageHeaderView : DeparturePageHeaderView
    {
        public RALSATODeparturePageHeaderView(DeparturePageType departurePageType, bool enableDepartureFilterLayout) : base(departurePageType, enableDepartureFilterLayout)
        {
        }

        protected override void Init()
        {
            // Only the DepartureInput page gets 18 units of bottom padding; every other page type
            // gets none.
            int paddingBottom = _departurePageType == DeparturePageType.DepartureInput ? 18 : 0;

            BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"];
            Padding = new Thickness(0, 3, 0, paddingBottom);

            // Existing definitions are cleared first so the layout below is the complete one. Rows
            // 0 and 2 share the leftover height, and row 1 is a fixed 12-unit gap.
            RowDefinitions.Clear();
            RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Star)
            });
            RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(12, GridUnitType.Absolute)
            });
            RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Star)
            });

            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Star
            });

            // Grid Children.Add takes column then row, so both views sit in column 0 and row 1
            // stays empty as the gap.
            Children.Add(GetDeparturePointView(), 0, 0);
            Children.Add(GetDateTimeView(), 0, 2);
            if (_enableDepartureFilterLayout)
            {
                // The filter layout is created only when none exists, so an earlier one is reused.
                // The extra row is added only here, which gives it index 3.
                if (DepartureFilterLayout == null) InitDepartureFilterLayout();
                RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(1, GridUnitType.Star)
                });
                Children.Add(DepartureFilterLayout, 0, 3);
            }
        }

        protected override View GetDeparturePointView()
        {
            var departurePointView = new Grid();
            // The 50-unit first column matches the 50-unit icon column of the date/time row, so
            // the origin label and the date icon line up.
            departurePointView.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Absolute) });
            departurePointView.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            var departurePointLabel = new Label()
            {
                Text = I18n.Get("OriginLabel"),
                Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(12, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                TextColor = (Color)Application.Current.Resources["ToolbarElementColor"]
            };
            departurePointLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            departurePointLabel.SetAutomationProperties(_departurePageType.ToString() + ".Label.Origin");

            // Uses the RALSATO input type with the current-position image hidden; the hint text is
            // passed through Text.
            DeparturePointInput = new OdvInputView(OdvInputView.OdvInputType.RALSATO)
            {
                HeightRequest = 36,
                Text = I18n.Get("DeparturePoint_Input_Hint"),
                CurrentPositionImageVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            DeparturePointInput.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            DeparturePointInput.SetAutomationProperties(_departurePageType.ToString() + ".View.OriginInput");
            var departurePointInputLayout = new ContentView
            {
                Padding = new Thickness(12, 4),
                Content = DeparturePointInput
            };
            // Clicks on the input and on its current-position control are routed to
            // DeparturePointInput_OnClick and DeparturePointInput_OnCurrentPositionClick.
            DeparturePointInput.OnClick += DeparturePointInput_OnClick;
            DeparturePointInput.OnCurrentPositionClick += DeparturePointInput_OnCurrentPositionClick;

            departurePointView.Children.Add(departurePointLabel, 0, 0);
            departurePointView.Children.Add(departurePointInputLayout, 1, 0);
            return departurePointView;
        }

        private View GetDateTimeView()
        {
            var dateTimeView = new Grid();
            // The columns are a 50-unit icon column, a star column for the date/time button, and
            // an auto-sized column for the action icon.
            dateTimeView.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Absolute) });
            dateTimeView.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            dateTimeView.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

            var image = new Image()
            {
                HeightRequest = 24,
                WidthRequest = 24,
                HorizontalOptions = LayoutOptions.Center,
                Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(12, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                Source = ImageHelper.GetImageSource("toolbar_date_time")
            };

            _dateTimeButton = DateTimeButton.CreateInstance();
            _dateTimeButton.Purpose = default(DateTimePickerPage.Purpose);
            _dateTimeButton.Padding = new Thickness(12, 4, 2, 4);
            _dateTimeButton.VerticalOptions = LayoutOptions.FillAndExpand;
            _dateTimeButton.TextColor = (Color)Application.Current.Resources["PrimaryTextColor"];
            _dateTimeButton.AutomationId = _departurePageType.ToString() + ".View.DateTime";
            // The departure/arrival choice is offered unless the configuration suppresses it.
            _dateTimeButton.IsDepArrChoiceEnabled = !AppConfig.Instance.Departures_SuppressDepArrChoice;

            dateTimeView.Children.Add(image, 0, 0);
            dateTimeView.Children.Add(_dateTimeButton, 1, 0);

            // Picks the icon for column 2. With automatic start, refresh appears on every page
            // type. Otherwise the input page gets search, the result page gets refresh, and any
            // other page type gets nothing.
            if (AppConfig.Instance.DepartureCalculation_StartAutomatically)
            {
                dateTimeView.Children.Add(GetRefreshView(), 2, 0);
            } else
            {
                if (_departurePageType.Equals(DeparturePageType.DepartureInput))
                {
                    dateTimeView.Children.Add(GetSearchView(), 2, 0);
                }
                else if (_departurePageType.Equals(DeparturePageType.DepartureResult))
                {
                    dateTimeView.Children.Add(GetRefreshView(), 2, 0);
                }
            }

            return dateTimeView;
        }

        private View GetRefreshView()
        {
            var refreshImage = new Image()
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageHelper.GetImageSource("toolbar_reload")
            };

            // The padding around the 20-unit icon enlarges the tappable area, because the tap
            // recognizer sits on this container and not on the image.
            var contentView = new ContentView()
            {
                Content = refreshImage,
                Padding = new Thickness(6, 6, 12, 6)
            };

            var refreshTGR = new TapGestureRecognizer();
            // Taps are routed to Refresh_Tapped.
            refreshTGR.Tapped += Refresh_Tapped;
            contentView.GestureRecognizers.Add(refreshTGR);

            contentView.SetValue(Grid.RowProperty, 3);
            contentView.SetValue(Grid.ColumnProperty, 2);

            return contentView;

        }

        protected override View GetSearchView()
        {
            var searchImage = new Image()
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageHelper.GetImageSource("toolbar_search")
            };

            // The same padded container as the refresh icon, so both action icons have the same
            // tap area.
            var contentView = new ContentView()
            {
                Content = searchImage,
                Padding = new Thickness(6, 6, 12, 6)
            };

            TapGestureRecognizer searchTGR = new TapGestureRecognizer();
            searchTGR.Tapped += (s, e) =>
            {
                // Without a stored "DeparturePoint" global value the tap does nothing. Otherwise
                // the result page is pushed with animation disabled.
                if (GlobalDataManager.Instance.HasGlobalValue("DeparturePoint"))
                {
                    Navigation.PushAsync(new DepartureResultPage(), false);
                }
            };
            contentView.GestureRecognizers.Add(searchTGR);
            contentView.SetValue(Grid.RowProperty, 3);
            contentView.SetValue(Grid.ColumnProperty, 2);

            return contentView;

        }

        /// <summary>
        /// Creates the horizontal wrapping container for filter entries, with stretched children
        /// and a minimum height of 48. Init calls it only while DepartureFilterLayout is still
        /// null.
        /// </summary>
        private void InitDepartureFilterLayout()
        {
            DepartureFilterLayout = new WrapLayout
            {
                MinimumHeightRequest = 48,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                StretchChildren = true,
                Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(0, 5, 0, 0)
            };
            DepartureFilterLayout.SetAutomationProperties(_departurePageType.ToString() + ".View.WrapLayout.DepartureFilterLayout");
        }
    }
}
