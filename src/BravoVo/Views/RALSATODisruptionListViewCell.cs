/*
 * Builds the row for one entry in a disruption list in code, and every shown value comes from
 * bindings against the row's binding context. Init creates a grid with three columns and two rows.
 * It fills the first row from three helpers: line icon and name, disruption texts, and the
 * favourite toggle. It then lays a full-width separator across the second row. The two size fields
 * are shared by Init and the helpers, so the fixed third column and the icon sizes stay in step
 * when either one is changed.
 */
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.ViewModels;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Controller.Disruption;
using Com.Evletro.Companion.Efa.Models.Disruption;
using Com.Evletro.Companion.Efa.Views.Disruption;
using Com.Evletro.Companion.Menu.Controller;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BravoVo.Views
{
    public class RALSATODisruptionListViewCell : DisruptionListViewCell
    {
        /// <summary>
        /// Extra space beside an icon: it is used in the line icon's margin and is part of the
        /// fixed third column's width.
        /// </summary>
        private int favIconHorizontalPadding = 20;
        /// <summary>
        /// Edge length of both the line icon and the favourite icon; 24 plus the 20 of padding
        /// gives the 44-unit third column.
        /// </summary>
        private int favouriteIconSize = 24;

        protected override void Init()
        {
            var gridMain = new Grid
            {
                VerticalOptions = LayoutOptions.Center
            };
            gridMain.SetAccessibilityNameBinding("AccessibilityName");
            // The first two columns share the width left after the fixed third column in a 5:2
            // ratio; for a 394-unit row, 394 - 44 = 350, which splits into 250 and 100.
            gridMain.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            gridMain.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            gridMain.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = favouriteIconSize + favIconHorizontalPadding
            });
            gridMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Row 0 holds the three content blocks, one per column, from left to right.
            gridMain.Children.Add(GetIconDescription(), 0, 0);
            gridMain.Children.Add(GetDisruptionTextView(), 1, 0);
            gridMain.Children.Add(GetFavouriteView(), 2, 0);
            // The arguments are left, right, top, bottom, so the separator spans columns 0 up to
            // 3, which is all three, in row 1 only.
            gridMain.Children.Add(GetHorizontalSeparator(), 0, 3, 1, 2);
            View = gridMain;
            // The row height comes from an application resource that must exist and hold a boxed
            // int; a missing key or another type throws here. The same resource also sets the icon
            // block's height.
            View.HeightRequest = (int)Application.Current.Resources["DisruptionListViewRowHeight"];
        }

        /// <summary>
        /// Left block: an auto-width column for the line icon and a star column that takes the rest
        /// of the width for the wrapping line name.
        /// </summary>
        private View GetIconDescription()
        {
            var gridImage = new Grid()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = (int)Application.Current.Resources["DisruptionListViewRowHeight"],
            };
            gridImage.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto});
            gridImage.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Star});
            gridImage.RowDefinitions.Add(new RowDefinition {Height = GridLength.Star});

            var image = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = favouriteIconSize,
                WidthRequest = favouriteIconSize,
                Margin = MentzThickness.Thickness(favIconHorizontalPadding, 0, 0, 0)
            }.SetAutomationProperties("DisruptionPage.View.ListView.Results.Image.Icon");
               image.SetBinding(Image.SourceProperty,
               "IconSource");
            // Each item can hide its icon through IsIconVisible while the line name stays bound.
            image.SetBinding(VisualElement.IsVisibleProperty,
                "IsIconVisible");

            var lineNameLabel = new Label
            {
                Margin = MentzThickness.Thickness(20, 0, 0, 0),
                Style = Application.Current.Resources["LabelLargeStyle"] as Style,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.WordWrap
            }.SetAutomationProperties("DisruptionPage.View.ListView.Results.Label.LineName");
            lineNameLabel.SetBinding(Label.TextProperty, "LineNumber");

            gridImage.Children.Add(image, 0, 0);
            gridImage.Children.Add(lineNameLabel, 1, 0);

            return gridImage;
        }

        /// <summary>
        /// Middle block: notes text above report text in a vertical stack; the report line shows
        /// only while IsReportVisible is true.
        /// </summary>
        private View GetDisruptionTextView()
        {
            var stackLayoutContent = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center
            };
            var notesLabel = new Label
            {
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center
            }.SetAutomationProperties("DisruptionPage.View.ListView.Results.Label.Notes");
            notesLabel.SetBinding(Label.TextProperty, "NoteDisruptionText");

            var reportsLabel = new Label
            {
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start
            }.SetAutomationProperties("DisruptionPage.View.ListView.Results.Label.Reports");
            reportsLabel.SetBinding(Label.TextProperty, "ReportDisruptionText");
            reportsLabel.SetBinding(VisualElement.IsVisibleProperty, "IsReportVisible");

            stackLayoutContent.Children.Add(notesLabel);
            stackLayoutContent.Children.Add(reportsLabel);

            return stackLayoutContent;
        }

        /// <summary>
        /// Right block: a padded grid that takes the tap over its whole area, padding included, so
        /// the touch target is larger than the 24-unit icon.
        /// </summary>
        private View GetFavouriteView()
        {
            var gridFavourite = new Grid { Padding = new Thickness(12, 12, 12, 12), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            gridFavourite.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gridFavourite.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var image = new Image() { WidthRequest = favouriteIconSize, HeightRequest = favouriteIconSize, VerticalOptions = LayoutOptions.Center }.SetAutomationProperties("DisruptionPage.View.ListView.Results.Image.Favourite");
            image.SetBinding(VisualElement.IsVisibleProperty, "IsFavouriteIconVisible");
            image.SetBinding(Image.SourceProperty, "FavouriteSource");
            gridFavourite.Children.Add(image);
            var tap = new TapGestureRecognizer();
            // The command is bound from the item and no command parameter is set, so it runs with
            // a null parameter.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "OnFavouriteClickCommand");
            gridFavourite.GestureRecognizers.Add(tap);

            return gridFavourite;
        }

        /// <summary>
        /// A one-unit-high line pinned to the bottom of its cell and inset by 12 units through the
        /// thickness helper.
        /// </summary>
        private View GetHorizontalSeparator() =>
                    new BoxView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.End,
                        HeightRequest = 1,
                        BackgroundColor = Color.FromHex("#E6E6E6"),
                        Margin = MentzThickness.Thickness(12,0, 12, 0)
                    };
    }
}
