/*
 * Builds the line icon strip for one trip in two passes over its partial trips. The first pass
 * counts how many of them act as separate lines, and that count only decides whether text labels
 * go beside the icons. The second pass adds one horizontal stack per partial trip to a wrapping
 * FlexLayout, with ">" labels between them, so a long chain of lines continues on a new row
 * instead of overflowing.
 */
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Views;
using Xamarin.Forms;

namespace BravoVo.Views
{
    public class RALSATOTripViewCustomizer : TripViewCustomiser
    {

        public override Layout<View> GetMotLayout(Trip trip, bool addMarginToITIcons = false)
        {
            // Skips artificial interchanges and any partial trip whose predecessor has
            // MotTypeOrCode 97. For example, codes [5, 97, 7] give a count of 2, because 7 follows
            // 97.
            var nonMultipleOccurringLinesCount = 0;
            for (var i = 0; i < trip.PartialTripCount; i++)
            {
                if (trip.PartialTrips[i].IsArtificialInterchange)
                    continue;
                // The i > 0 guard keeps the first partial trip from reading index -1.
                if (i > 0 && trip.PartialTrips[i - 1].Line.MotTypeOrCode == 97)
                    continue;
                nonMultipleOccurringLinesCount++;
            }
            var stack = new StackLayout
            {
                Margin = new Thickness(0, 3, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var flexLayout = new FlexLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AlignItems = FlexAlignItems.Start,
                Wrap = FlexWrap.Wrap,
                JustifyContent = FlexJustify.Start,
                VerticalOptions = LayoutOptions.Start,
                AlignContent = FlexAlignContent.Start,
            };

            stack.Children.Add(flexLayout);

            StackLayout partialTripsStack = null;
            Image imageLineMOT = null;
            PartialTrip partialTrip = null;

            for (var k = 0; k < trip.PartialTripCount; k++)
            {
                partialTrip = trip.PartialTrips[k];
                if (partialTrip.IsArtificialInterchange) continue;

                // Sets the upper bound for the icon test below. With 99 for middle trips and 98
                // for the first and last, a code of 99 gets an icon only at either end, codes 96
                // and 98 never get one, 97 always does, and every code below 96 does.
                var mot_Excludes = 99;

                if (k == 0 || k == trip.PartialTripCount - 1)
                {
                    mot_Excludes = 98;
                }

                partialTripsStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(0, 0, 0, 5)
                };

                if (partialTrip.Line.MotTypeOrCode < 96
                    || partialTrip.Line.MotTypeOrCode > mot_Excludes
                    || partialTrip.Line.MotTypeOrCode == 97)
                {
                    // The ">" goes in only when the flex layout already has a child. Every earlier
                    // non-artificial trip adds its stack, even an empty one, so every icon except
                    // one on the first such trip gets a separator.
                    if (flexLayout.Children.Count != 0)
                    {
                        Label lblSymbol = new Label
                        {
                            Text = ">",
                            Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                            VerticalOptions = LayoutOptions.Center,
                            Margin = MentzThickness.Thickness(5, 0, 5, 0)
                        };

                        flexLayout.Children.Add(lblSymbol);

                    }

                    var imageSource = ImageHelper.GetLineImageSource(partialTrip.Line.Number, partialTrip.Line.Net,
                        partialTrip.Line.MotTypeOrCode, partialTrip.Line.Branch);
                    imageLineMOT = new Image
                    {
                        Source = imageSource,
                        HeightRequest = 20,
                        WidthRequest = 20,
                        VerticalOptions = LayoutOptions.Center,
                    };
                    partialTripsStack.Children.Add(imageLineMOT);

                    // When the notes flag a "high" entry, a 10x10 badge is added. Its negative
                    // left and bottom margins pull it over the icon's lower right corner.
                    if (Note.HasNotes(partialTrip.Notes, "high"))
                    {
                        var imagePriotity = new Image
                        {
                            HeightRequest = 10,
                            WidthRequest = 10,
                            VerticalOptions = LayoutOptions.End,
                            Margin = MentzThickness.Thickness(-5, 0, 0, -5)
                        };
                        imagePriotity.Source = ImageHelper.GetImageSource("notify", true);
                        partialTripsStack.Children.Add(imagePriotity);

                    }
                }
                // The lowercased, underscored number is used only to compare against four fixed
                // names, and the label shows the original Number. For example, "A B-C" becomes
                // "a_b_c".
                var partialTripNumber = partialTrip.Line.Number != null ? partialTrip.Line.Number.ToLower() : "";

                partialTripNumber = partialTripNumber.Replace(' ','_');
                partialTripNumber = partialTripNumber.Replace('-', '_');

                if (partialTrip.Line.MotTypeOrCode < 96 ||
                    ("vrnnextbike".Equals(partialTripNumber) || "joecar".Equals(partialTripNumber) || "stadtmobil".Equals(partialTripNumber) || "tier".Equals(partialTripNumber)))
                {
                    var mot = "";
                    if (partialTrip.Line.Number != null)
                    {
                        // A number at least as long as the configured maximum is cut to exactly
                        // that many characters. For example, with a maximum of 5, "Express12"
                        // becomes "Expre", while "S1" stays whole.
                        mot = partialTrip.Line.Number.Length < AppConfig.Instance.TripView_MaxMotDescriptionLength ? partialTrip.Line.Number : partialTrip.Line.Number.Substring(0, AppConfig.Instance.TripView_MaxMotDescriptionLength);
                    }

                    // Text labels are added only when the first pass counted three or fewer lines.
                    // With more lines only icons show, which keeps the strip short.
                    if (nonMultipleOccurringLinesCount <= 3)
                    {
                        Label lblPartialTrip = new Label
                        {
                            Text = mot,
                            Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                            VerticalOptions = LayoutOptions.Center,
                            Margin = MentzThickness.Thickness(4, 0, 0, 0)
                        };
                        partialTripsStack.Children.Add(lblPartialTrip);
                    }
                }

                // The stack is added on every non-artificial pass, even when it ended up empty. It
                // still takes a place in the layout and counts toward the ">" check.
                flexLayout.Children.Add(partialTripsStack);
            }
            return stack;
        }
    }
}
