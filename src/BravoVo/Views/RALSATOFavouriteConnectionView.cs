/*
 * Lays out a favourite connection as a grid built in code. It shows an optional header line,
 * origin, optional via and destination rows, a favourite toggle on the right and a separator at
 * the bottom. Init sets the grid's own sizing and padding, declares three columns and five
 * auto-height rows, then adds each child with its row, column and span set through attached
 * properties. Texts, icons, visibility flags and the favourite command come from bindings on the
 * binding context. The via caption is the exception: it is set directly from a localized string.
 */
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Views;
using Mentz.Companion.Efa.Views.Trips;
using Xamarin.Forms;

namespace BravoVo.Views
{
    public class RALSATOFavouriteConnectionView : FavouriteConnectionView
    {
        public RALSATOFavouriteConnectionView()
        {
        }

        protected override void Init()
        {


            HorizontalOptions = LayoutOptions.FillAndExpand;
            BackgroundColor = Color.Transparent;
            Padding = new Thickness(17, 10, 17, 0);

            // Column 0 is a fixed 34 units for the 24-unit icons and the via caption, column 1
            // takes the remaining width for texts, and column 2 sizes itself to the favourite
            // toggle.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(34, GridUnitType.Absolute) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            // Five auto-height rows: header, origin, via, destination and separator, in that
            // order.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            // NoWrap keeps the header on one line; with no row or column set it sits in row 0,
            // column 0, and the column span of 3 stretches it across all columns.
            var label = new Label { Style = Application.Current.Resources["LabelMediumStyle"] as Style, LineBreakMode = LineBreakMode.NoWrap };
            label.SetValue(ColumnSpanProperty, 3);
            label.SetBinding(Label.TextProperty, "LabelText");
            label.SetBinding(IsVisibleProperty, "IsLabelTextVisible");
            Children.Add(label);

            // Origin icon; it lands in column 0 because only its row is set.
            var imgOrigin = new Image()
            {
                HeightRequest = 24,
                WidthRequest = 24,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = MentzThickness.Thickness(0, 5, 10, 5)
            };
            imgOrigin.SetValue(RowProperty, 1);
            imgOrigin.SetBinding(Image.SourceProperty, "OriginIconSource");
            Children.Add(imgOrigin);

            var lblOrigin = new Label { Style = Application.Current.Resources["LabelMediumStyle"] as Style, HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.WordWrap };
            lblOrigin.SetValue(RowProperty, 1);
            lblOrigin.SetValue(ColumnProperty, 1);
            // The origin, via and destination labels bind FormattedText, so the context must
            // supply formatted strings rather than plain text.
            lblOrigin.SetBinding(Label.FormattedTextProperty, "OriginText");
            Children.Add(lblOrigin);

            var lblViaTitle = new Label { Style = Application.Current.Resources["LabelMediumStyle"] as Style, VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.WordWrap, Margin = MentzThickness.Thickness(4, 0, 0, 6) };
            lblViaTitle.SetValue(RowProperty, 2);
            lblViaTitle.SetValue(ColumnProperty, 0);
            lblViaTitle.SetBinding(IsVisibleProperty, "IsViaVisible");
            // The via caption is looked up once when Init runs and is not bound like the other
            // texts; it shares IsViaVisible with the via text, so both appear or hide together.
            lblViaTitle.Text = I18n.Get("FavouriteConnection_ViaLabel");
            Children.Add(lblViaTitle);

            var lblVia = new Label { Style = Application.Current.Resources["LabelMediumStyle"] as Style, HorizontalOptions = LayoutOptions.Fill, LineBreakMode = LineBreakMode.WordWrap };
            lblVia.SetBinding(IsVisibleProperty, "IsViaVisible");
            lblVia.SetValue(RowProperty, 2);
            lblVia.SetValue(ColumnProperty, 1);
            lblVia.SetBinding(Label.FormattedTextProperty, "ViaText");
            Children.Add(lblVia);

            var imgDestination = new Image()
            {
                HeightRequest = 24,
                WidthRequest = 24,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = MentzThickness.Thickness(0, 5, 10, 5)
            };
            imgDestination.SetValue(RowProperty, 3);
            imgDestination.SetBinding(Image.SourceProperty, "DestinationIconSource");
            Children.Add(imgDestination);

            var lblDestination = new Label { Style = Application.Current.Resources["LabelMediumStyle"] as Style, HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.WordWrap };
            lblDestination.SetValue(RowProperty, 3);
            lblDestination.SetValue(ColumnProperty, 1);
            lblDestination.SetBinding(Label.FormattedTextProperty, "DestinationText");
            Children.Add(lblDestination);

            var imgFav = new Image()
            {
                WidthRequest = 24,
                HeightRequest = 24,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            imgFav.SetBinding(IsVisibleProperty, "IsFavouriteIconVisible");
            imgFav.SetBinding(Image.SourceProperty, "FavouriteIconSource");
            imgFav.SetAutomationProperties("FavouriteConnectionViewCell.Image.Favourite");
            // Wrapping the icon in a view with 12 units of padding enlarges the tap area around
            // the 24-unit image.
            ContentView cv = new ContentView
            {
                Padding = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Content = imgFav
            };
            // No row is set, so the toggle starts at row 0 and spans rows 0 to 3, beside the
            // header through the destination but above the separator.
            cv.SetValue(RowSpanProperty, 4);
            cv.SetValue(ColumnProperty, 2);
            cv.SetAutomationProperties("FavouriteConnectionViewCell.ContentView.Favourite");
            var tap = new TapGestureRecognizer();
            // Tapping runs the bound FavouriteClickCommand with no command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "FavouriteClickCommand");
            cv.GestureRecognizers.Add(tap);
            Children.Add(cv);

            // The separator is wrapped so that the margin belongs to the wrapper and the BoxView
            // keeps its one-unit height; placed in row 4 across all three columns, it draws under
            // the whole entry.
            ContentView cw = new ContentView
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = MentzThickness.Thickness(0, 10, 0, 0),

                Content = GetHorizontalSeparator()
            };
            cw.SetValue(RowProperty, 4);
            cw.SetValue(ColumnSpanProperty, 3);
            Children.Add(cw);
        }

        /// <summary>
        /// A one-unit-high BoxView; its width comes from the wrapper it fills.
        /// </summary>
        private View GetHorizontalSeparator() =>
            new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.FromHex("#E6E6E6")
            };
    }
}
