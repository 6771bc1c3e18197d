/*
 * Builds a single-row strip of four equally wide tappable buttons for trip results: first,
 * earlier, later and last. InitLayout prepares the grid's one auto-height row and four star
 * columns, and InitContent then places the views built by the four Get...View methods into columns
 * 0 to 3. Each button is a ContentView holding a horizontal stack of a small arrow image and a
 * localized label, coloured from application resources and wired to a tap handler. All four bind
 * their visibility to AreButtonsVisible on this view itself, so the whole strip shows or hides
 * together.
 */
using Com.Evletro.Companion.Views;
using Com.Evletro.Common.Views;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.Extensions;
using Xamarin.Forms;
using I18n = Com.Evletro.Common.I18n;

namespace BravoVo.Views
{
    /// <summary>
    /// Derives from TripResultOptionView and takes from it the grid, the selection and pull handler
    /// setup and the four tap handlers. Only the layout and the button views are defined here.
    /// </summary>
    public class RALSATOTripResultOptionView : TripResultOptionView
    {
        /// <summary>
        /// Height requested by every button; all four read this field, so one change resizes the
        /// whole strip.
        /// </summary>
        int _viewHeight = 40;
        /// <summary>
        /// Edge length of the square arrow icons, used as both height and width in each button.
        /// </summary>
        int _imageSize = 10;

        public RALSATOTripResultOptionView() : base()
        {

        }

        protected override void InitLayout()
        {
            // Zero spacing lets the four button backgrounds meet edge to edge with no gaps.
            this.RowSpacing = 0;
            this.ColumnSpacing = 0;

            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Four star columns split the width evenly, so each button gets a quarter; the Auto
            // row sizes itself from the children's requested height of 40.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        }



        protected override void InitContent()
        {
            // The base selection and pull handler views are set up before the buttons are added.
            // The column passed with each button fixes its left-to-right order, and all of them go
            // in row 0.
            SetSelectionView();
            SetPullHandlerView();

            Children.Add(GetFirstView(), 0, 0);
            Children.Add(GetEarlierView(), 1, 0);
            Children.Add(GetLaterView(), 2, 0);
            Children.Add(GetLastView(), 3, 0);
        }

        View GetFirstView()
        {
            // The indexer lookups here throw if SecondaryColor is missing, and the cast throws if
            // it is not a Color.
            var view = new ContentView
            {
                HeightRequest = _viewHeight,
                BackgroundColor = (Color)Application.Current.Resources["SecondaryColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            view.SetAutomationProperties("TripResultOptionView.View.First");

            // With the view itself as binding context, the AreButtonsVisible path resolves against
            // this instance and not against any inherited context.
            view.BindingContext = this;
            view.SetBinding(IsVisibleProperty, "AreButtonsVisible");

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            // Prefers the trip-result-specific icon and falls back to the generic arrow_end_left
            // icon when IconExists reports it absent. The margin is set on this first child of the
            // stack.
            var image = new Image
            {
                HeightRequest = _imageSize,
                WidthRequest = _imageSize,
                VerticalOptions = LayoutOptions.Center,
                Margin = MentzThickness.Thickness(0, 0, 8, 0),
                Source = ImageHelper.IconExists("trip_result_arrow_end_left") ? ImageHelper.GetImageSource("trip_result_arrow_end_left", false) : ImageHelper.GetImageSource("arrow_end_left", false)
            };
            image.SetAutomationProperties("TripResultOptionView.Image.First");

            var label = new Label
            {
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                Text = I18n.I18n.Get("TripResult_FirstTrip", null),
                TextColor = (Color)Application.Current.Resources["OptionTextColor"],
                VerticalOptions = LayoutOptions.Center,
            };

            label.SetAutomationProperties("TripResultOptionView.Label.First");

            stackLayout.Children.Add(image);
            stackLayout.Children.Add(label);


            // The tap is attached to the outer ContentView, not to the image or label, so the
            // whole coloured area responds.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += First_Tapped;
            view.GestureRecognizers.Add(tapGestureRecognizer);
            view.Content = stackLayout;

            return view;
        }

        /// <summary>
        /// Overrides the base method and is built like GetFirstView, but with the single left
        /// arrow, the Earlier text and Earlier_Tapped.
        /// </summary>
        protected override View GetEarlierView()
        {
            var view = new ContentView
            {
                HeightRequest = _viewHeight,
                BackgroundColor = (Color)Application.Current.Resources["SecondaryColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            view.SetAutomationProperties("TripResultOptionView.View.Earlier");
            view.BindingContext = this;
            view.SetBinding(IsVisibleProperty, "AreButtonsVisible");

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            var image = new Image
            {
                HeightRequest = _imageSize,
                WidthRequest = _imageSize,
                VerticalOptions = LayoutOptions.Center,
                Margin = MentzThickness.Thickness(0, 0, 8, 0),
                Source = ImageHelper.IconExists("trip_result_arrow_left") ? ImageHelper.GetImageSource("trip_result_arrow_left", false) : ImageHelper.GetImageSource("arrow_left", false)
            };
            image.SetAutomationProperties("TripResultOptionView.Image.Earlier");

            var label = new Label
            {
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                Text = I18n.I18n.Get("Earlier", null),
                TextColor = (Color)Application.Current.Resources["OptionTextColor"],
                VerticalOptions = LayoutOptions.Center,
            };

            label.SetAutomationProperties("TripResultOptionView.Label.Earlier");

            stackLayout.Children.Add(image);
            stackLayout.Children.Add(label);


            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += Earlier_Tapped;
            view.GestureRecognizers.Add(tapGestureRecognizer);
            view.Content = stackLayout;

            return view;
        }

        /// <summary>
        /// Overrides the base method and mirrors the earlier button: the label comes first and the
        /// arrow after it, so the margin moves onto the label.
        /// </summary>
        protected override View GetLaterView()
        {
            var view = new ContentView
            {
                HeightRequest = _viewHeight,
                BackgroundColor = (Color)Application.Current.Resources["SecondaryColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            view.SetAutomationProperties("TripResultOptionView.View.Later");

            view.BindingContext = this;
            view.SetBinding(IsVisibleProperty, "AreButtonsVisible");


            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            var label = new Label
            {
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                Text = I18n.I18n.Get("Later", null),
                TextColor = (Color)Application.Current.Resources["OptionTextColor"],
                Margin = MentzThickness.Thickness(0, 0, 8, 0),
                VerticalOptions = LayoutOptions.Center,
            };
            label.SetAutomationProperties("TripResultOptionView.Label.Later");

            var image = new Image
            {
                HeightRequest = _imageSize,
                WidthRequest = _imageSize,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageHelper.IconExists("trip_result_arrow_right") ? ImageHelper.GetImageSource("trip_result_arrow_right", false) : ImageHelper.GetImageSource("arrow_right", false)
            };
            image.SetAutomationProperties("TripResultOptionView.Image.Later");

            // Adding the label and then the image puts the arrow on the right. If these two lines
            // are swapped, the margin has to move to the image as well.
            stackLayout.Children.Add(label);
            stackLayout.Children.Add(image);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += Later_Tapped;
            view.GestureRecognizers.Add(tapGestureRecognizer);
            view.Content = stackLayout;

            return view;
        }

        /// <summary>
        /// Right-hand end of the strip, built like GetLaterView but with the end-right icon, the
        /// TripResult_LastTrip text and Last_Tapped.
        /// </summary>
        View GetLastView()
        {
            var view = new ContentView
            {
                HeightRequest = _viewHeight,
                BackgroundColor = (Color)Application.Current.Resources["SecondaryColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // Automation ids follow the TripResultOptionView.<part>.<button> pattern across all
            // four buttons, with parts View, Image and Label. Keep that pattern when adding or
            // renaming a button.
            view.SetAutomationProperties("TripResultOptionView.View.Last");

            view.BindingContext = this;
            view.SetBinding(IsVisibleProperty, "AreButtonsVisible");

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            var label = new Label
            {
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                Text = I18n.I18n.Get("TripResult_LastTrip", null),
                TextColor = (Color)Application.Current.Resources["OptionTextColor"],
                VerticalOptions = LayoutOptions.Center,
                Margin = MentzThickness.Thickness(0, 0, 8, 0),
            };
            label.SetAutomationProperties("TripResultOptionView.Label.Last");

            // Falls back to the generic arrow_end_right icon when the trip-result-specific one is
            // absent.
            var image = new Image
            {
                HeightRequest = _imageSize,
                WidthRequest = _imageSize,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageHelper.IconExists("trip_result_arrow_end_right") ? ImageHelper.GetImageSource("trip_result_arrow_end_right", false) : ImageHelper.GetImageSource("arrow_end_right", false)
            };
            image.SetAutomationProperties("TripResultOptionView.Image.Last");

            stackLayout.Children.Add(label);
            stackLayout.Children.Add(image);

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Each button subscribes its own handler. Rebuilding a button through this method
            // creates a new recognizer and subscription rather than reusing the old one.
            tapGestureRecognizer.Tapped += Last_Tapped;
            view.GestureRecognizers.Add(tapGestureRecognizer);
            view.Content = stackLayout;

            return view;
        }
    }
}
