/*
 * Builds the row layout of a favourite point as a grid and wires each child to the bound view
 * model by property name. Three auto-height rows and four columns hold, from left to right, a
 * point icon, the name with the place name beneath it, the distance and a tappable favourite icon.
 * The third row holds a full-width separator line. The bound names NameText, PlaceNameText and
 * OdvPlaceNameVisible match the properties overridden by the point view model.
 */
using Xamarin.Forms;
using Com.Evletro.Companion.Efa.Views.Point;
using Com.Evletro.Common.Views;
using Com.Evletro.Common.Extensions;

namespace Com.Evletro.Companion.Efa.Views.Point
{
    public class RALSATOFavoriteOdvView : FavoriteOdvView
    {
        public RALSATOFavoriteOdvView() : base()
        { }

        protected override void InitLayout()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.Center;

            BackgroundColor = Color.Transparent;
            // Bottom padding is zero, so the gap below the text comes from the separator's own top
            // margin.
            Padding = new Thickness(12, 10, 12, 0);

            // Resources are read with the indexer, so each style key used here must exist in the
            // application dictionary, and a value that is not a Style becomes null.
            Style = Application.Current.Resources["Xamarin.Forms.Grid"] as Style;

            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            // Only the name column is star-sized, so it takes all the width left after the icon,
            // distance and favourite columns size to their content.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            // The fourth column holds the favourite tap area.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            Image image = new Image
            {
                HeightRequest = 24,
                WidthRequest = 24,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = EvletroThickness.Thickness(0.0, 0.0, 10.0, 0.0)
            };
            // Spanning rows 0 and 1 centres the icon against both the name and the place name.
            image.SetValue(Grid.RowSpanProperty, 2);
            image.SetBinding(Image.SourceProperty, "IconSource");
            image.SetAutomationProperties("FavouriteOdvView.Image.PointImage");

            Children.Add(image);

            Label nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                Margin = EvletroThickness.Thickness(0.0, 0.0, 4.0, 0.0),
                LineBreakMode = LineBreakMode.WordWrap
            };
            // No row is set, so the name sits in row 0.
            nameLabel.SetValue(Grid.ColumnProperty, 1);
            nameLabel.SetBinding(Label.TextProperty, "NameText");
            nameLabel.SetAutomationProperties("FavouriteOdvView.Label.PointName");

            Children.Add(nameLabel);

            Label placeNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = EvletroThickness.Thickness(0.0, 0.0, 4.0, 0.0),
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap
            };
            placeNameLabel.SetValue(Grid.RowProperty, 1);
            placeNameLabel.SetValue(Grid.ColumnProperty, 1);
            placeNameLabel.SetBinding(Label.TextProperty, "PlaceNameText");
            // Visibility has its own binding, so the place name can be hidden even when its text
            // is set.
            placeNameLabel.SetBinding(VisualElement.IsVisibleProperty, "OdvPlaceNameVisible");
            placeNameLabel.SetAutomationProperties("FavouriteOdvView.Label.PlaceName");
            Children.Add(placeNameLabel);

            Label distanceLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "",
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap
            };
            distanceLabel.SetValue(Grid.ColumnProperty, 2);
            distanceLabel.SetValue(Grid.RowProperty, 0);
            distanceLabel.SetValue(Grid.RowSpanProperty, 2);
            distanceLabel.SetBinding(Label.TextProperty, "DistanceFromCurrentPositionText");
            distanceLabel.SetAutomationProperties("FavouriteOdvView.Label.Distance");

            Children.Add(distanceLabel);

            Image favoriteImage = new Image
            {
                WidthRequest = 24,
                HeightRequest = 24,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            favoriteImage.SetBinding(Image.SourceProperty, "FavouriteIconSource");
            favoriteImage.SetAutomationProperties("FavouriteOdvView.Image.Favourite");

            // The icon sits inside a padded grid so the tappable area is larger than the 24 by 24
            // image: with padding of 12 and 5 it is at least 48 by 34.
            Grid favoriteArea = new Grid
            {
                Padding = new Thickness(12, 5, 12, 5),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
            };
            favoriteArea.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            favoriteArea.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            favoriteArea.Children.Add(favoriteImage);
            favoriteArea.SetValue(Grid.RowSpanProperty, 2);
            favoriteArea.SetValue(Grid.ColumnProperty, 3);
            favoriteArea.SetAutomationProperties("FavouriteOdvView.ContentView.Favourite");

            var favoriteImageTapRecognizer = new TapGestureRecognizer();
            favoriteImageTapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "FavouriteClickCommand");
            // The recognizer is on the area rather than the image, so a tap anywhere in its
            // padding runs FavouriteClickCommand.
            favoriteArea.GestureRecognizers.Add(favoriteImageTapRecognizer);
            Children.Add(favoriteArea);

            ContentView separator = new ContentView
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = EvletroThickness.Thickness(0.0, 10.0, 0.0, 0.0),
                Content = GetHorizontalSeparator()
            };
            separator.SetValue(Grid.RowProperty, 2);
            // Spanning all four columns stretches the line across the full row width inside the
            // outer padding.
            separator.SetValue(Grid.ColumnSpanProperty, 4);
            Children.Add(separator);
        }

        /// <summary>
        /// Returns a light grey bar one unit high with no width request, so it stretches to the
        /// width its container gives it.
        /// </summary>
        private View GetHorizontalSeparator()
        {
            return new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.FromHex("#E6E6E6"),
            };
        }
    }
}
