/*
 * Builds a point row as a grid of three auto-height rows and two columns, filled entirely from
 * bindings to the row's binding context. An icon fills the narrow left column across the first two
 * rows. The point name and place name sit one above the other in the wide right column. A
 * separator spans both columns in the third row. InitLayout overrides the inherited layout hook
 * and creates every child, using GetHorizontalSeparator only to build the separator.
 */
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util.AppConfigService;
using Xamarin.Forms;

namespace BravoVo.Views
{
    public class RALSATOOdvView : Com.Evletro.Companion.Efa.Views.Point.OdvView
    {
        protected override void InitLayout()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            BackgroundColor = Color.Transparent;
            Padding = new Thickness(12, 10, 12, 10);
            // The as-cast leaves Style null if the resource entry exists but is not a Style.
            Style = Application.Current.Resources["Xamarin.Forms.Grid"] as Style;

            // row definition
            RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto,
            });

            // row definition
            RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto,
            });

            // row definition
            RowDefinitions.Add(new RowDefinition
			{
				Height = GridLength.Auto,
            });

            // column definition
            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Auto
            });

            // column definition
            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star
            });

			// No column or row is set, so the icon defaults to column 0, row 0. The row span of 2
			// keeps it centred beside both the name line and the place name line.
			var image = new Image
            {
                HeightRequest = 24,
	            WidthRequest = 24,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(0, 0, 10, 0)
			};
			image.SetAutomationProperties("OdvView.Image.PointImage");
			image.SetValue(Grid.RowSpanProperty, 2);
			// The icon image comes only from the bound IconSource property, so nothing appears
			// until the binding context supplies it.
			image.SetBinding(Image.SourceProperty, "IconSource");
			Children.Add(image);

            var nameText = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // The name's margin is bound rather than fixed, so the binding context controls the
            // spacing around the name.
            nameText.SetBinding(View.MarginProperty, "NameTextMargin");
            nameText.SetBinding(Label.TextProperty, "NameText");
            nameText.SetAutomationProperties("OdvView.Label.PointName");
            // Children.Add(view, column, row) puts the name in column 1, row 0, to the right of
            // the icon.
            Children.Add(nameText, 1, 0);
            
            var placeNameText = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(0, 0, 4, 0),
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
            };
            placeNameText.SetBinding(Label.TextProperty, "PlaceNameText");
            // Visibility is bound, so the binding context decides whether the second line shows a
            // place name.
            placeNameText.SetBinding(VisualElement.IsVisibleProperty, "OdvPlaceNameVisible");
            placeNameText.SetAutomationProperties("OdvView.Label.PlaceName");
            Children.Add(placeNameText, 1, 1);

			var separator = GetHorizontalSeparator();
			separator.SetBinding(VisualElement.IsVisibleProperty, "ShowHorizontalSeparator");
			// The four-argument Add takes left, right, top and bottom. Columns 0 to 2 and rows 2
			// to 3 make the separator span both columns in row 2 only.
			Children.Add(separator, 0, 2, 2, 3);
		}

		/// <summary>
		/// Wraps a 1-unit-high grey BoxView in a ContentView with a top margin of 10. Because the
		/// visibility binding is set on the wrapper, hiding it removes that margin as well as the
		/// line.
		/// </summary>
		private View GetHorizontalSeparator()
		{
			var separator = new BoxView
			{
				HeightRequest = 1,
				BackgroundColor = Color.FromHex("#E6E6E6")
			};

			var wrapper = new ContentView
			{
				VerticalOptions = LayoutOptions.Center,
				Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(0, 10, 0, 0),
				Content = separator
			};

			return wrapper;
		}
	}
}
