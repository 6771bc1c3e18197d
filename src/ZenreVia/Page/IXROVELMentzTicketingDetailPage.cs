/*
 * Builds the visual tree of the ticket detail page in one pass, overriding the base page's layout
 * hook. The root absolute layout holds a full-size scroll view and, drawn above it, an upcount
 * view pinned to the top edge. Inside the scroll view, a vertical stack holds the name and price
 * grid, the QR image, a conditions box, two logos, an organisation label, the purchase timestamp
 * and a spacer. Labels, buttons, the image and the upcount view are stored in fields so the page's
 * other code can fill their text and switch their visibility later. The only events wired here are
 * the repurchase click and the tap on the QR image.
 */
using System;
using Xamarin.Forms;
using Com.Evletro.Common.Efa;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Views;
using Mentz.Companion;
using Com.Evletro.Common.Feedback;
using Mentz.Companion.Animation;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.Util;
using Mentz.Companion.Layout.MentzTicketing.Views;
using Mentz.Companion.Template.Page;
using Com.Evletro.Common.Efa.Views;
using Com.Evletro.Common.Efa.MentzTicketing.Views;

namespace ZenreVia.Page
{
    /// <summary>
    /// A Detailpage for a ticket.Displays information like the name and a validity period.
    /// </summary>
    public class IXROVELMentzTicketingDetailPage : MentzTicketingDetailPage
    {
        /// <summary>
        /// Creates the main view for the page.
        /// </summary>
        /// <returns>The content view.</returns>
        protected override View CreatePageLayout()
        {
            // The absolute layout is the root because the upcount view must float above the
            // scrolling content rather than take a slot in the stack.
            var layout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var mainScrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The scroll view is added before the upcount view, so the upcount view, added later,
            // is drawn on top of it.
            layout.Children.Add(mainScrollView);

            // With AbsoluteLayoutFlags.All every value is proportional, so (0, 0, 1, 1) makes the
            // scroll view cover the whole root at any screen size.
            AbsoluteLayout.SetLayoutBounds(mainScrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainScrollView, AbsoluteLayoutFlags.All);

            // All scrollable content goes into this stack, in the order the user sees it from top
            // to bottom.
            var mainStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = MentzThickness.Thickness(12, 54, 12, 0)
            };

            mainScrollView.Content = mainStackLayout;

            // The grid has one row: product details on the left and price with the repurchase
            // button on the right.
            var nameValidUntilGrid = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The Star column takes whatever width the Auto column leaves, so long product names
            // wrap in the left column instead of pushing the price off screen.
            nameValidUntilGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            nameValidUntilGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            nameValidUntilGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            mainStackLayout.Children.Add(nameValidUntilGrid);

            var leftStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            // The cast with "as" yields null when the resource is not a Style, so the label falls
            // back to default styling. The FontSize and FontAttributes set here are local values
            // and win over any setters in the style.
            _productName = new Label
            {
                Style = App.Current.Resources["LabelMediumStyle"] as Style,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = MentzThickness.Thickness(0, 0, 0, 3)
            };
            leftStackLayout.Children.Add(_productName);

            // This and the following detail labels start hidden, so a hidden StackLayout child
            // takes no space until the page sets its text and makes it visible.
            _validFrom = new Label
            {
                Style = App.Current.Resources["LabelSmallStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14,
                IsVisible = false
            };
            leftStackLayout.Children.Add(_validFrom);

            _zoneFrom = new Label
            {
                Style = App.Current.Resources["LabelSmallStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14,
                IsVisible = false
            };
            leftStackLayout.Children.Add(_zoneFrom);

            _zoneTo = new Label
            {
                Style = App.Current.Resources["LabelSmallStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14,
                IsVisible = false
            };
            leftStackLayout.Children.Add(_zoneTo);

            _zoneVia = new Label
            {
                Style = App.Current.Resources["LabelSmallStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14,
                IsVisible = false
            };
            leftStackLayout.Children.Add(_zoneVia);

            _locationInfoPlace = new Label
            {
                Style = App.Current.Resources["LabelSmallStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14,
                IsVisible = false
            };
            leftStackLayout.Children.Add(_locationInfoPlace);

            _locationInfoStop = new Label
            {
                Style = App.Current.Resources["LabelSmallStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14,
                IsVisible = false
            };
            leftStackLayout.Children.Add(_locationInfoStop);

            // Unlike the other detail lines, the validity end is bold and forced to black.
            _validUntil = new Label
            {
                Style = App.Current.Resources["LabelSmallStyle"] as Style,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14,
                IsVisible = false
            };
            leftStackLayout.Children.Add(_validUntil);

            // The ticket holder label is the only detail label here that starts visible.
            _ticketHolder = new Label
            {
                Style = App.Current.Resources["LabelSmallStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14
            };
            leftStackLayout.Children.Add(_ticketHolder);

            // The cancel button starts hidden and gets a 12-unit top margin to separate it from
            // the text lines above.
            _cancelSubscriptionButton = new MentzButton(I18n.Get("MentzTicketing_CancelSubscription_Long"))
            {
                HorizontalOptions = LayoutOptions.Start,
                Margin = MentzThickness.Thickness(0, 12, 0, 0),
                IsVisible = false
            };
            leftStackLayout.Children.Add(_cancelSubscriptionButton);

            // The left stack goes into column 0 and row 0. The right stack goes into column 1 and
            // row 0 further down.
            nameValidUntilGrid.Children.Add(leftStackLayout, 0, 0);

            var rightStackLayout = new StackLayout
            {
                Spacing = 0
            };

            _price = new Label
            {
                Style = App.Current.Resources["LabelMediumStyle"] as Style,
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.End
            };
            rightStackLayout.Children.Add(_price);

            _repurchasebutton = new MentzButton(I18n.Get("MentzTicketing_Repurchase"))
            {
                HorizontalOptions = LayoutOptions.End,
                MentzButtonMargin = 6
            };
            // A click on the button runs Repurchasebutton_Clicked on this page.
            _repurchasebutton.Clicked += Repurchasebutton_Clicked;
            rightStackLayout.Children.Add(_repurchasebutton);

            nameValidUntilGrid.Children.Add(rightStackLayout, 1, 0);

            // Create ticket qrcode, which toggles the displaying of QR code and ticket holder barcode.
            _qrcode = new ScaledImage
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false,
                Margin = MentzThickness.Thickness(13)
            };

            // Each tap on the image calls Flip on the same _qrcode instance. The image starts
            // hidden, so it can only be tapped once other code shows it.
            var tapGestureRecognizerQRCode = new TapGestureRecognizer();
            tapGestureRecognizerQRCode.Tapped += (sender, e) => { _qrcode.Flip(); };
            _qrcode.GestureRecognizers.Add(tapGestureRecognizerQRCode);

            mainStackLayout.Children.Add(_qrcode);

            var labelConditions = new Label
            {
                Style = App.Current.Resources["LabelMediumStyle"] as Style,
                Text = I18n.Get("MentzTicketing_Conditions_Title"),
                Margin = MentzThickness.Thickness(0, 0, 0, 8)
            };
            var labelPolicy = new Label
            {
                Style = App.Current.Resources["LabelMediumStyle"] as Style
            };
            // The separator is the two characters backslash and n, not a real line break, so the
            // translated text uses that literal sequence to mark lines. The option
            // StringSplitOptions.None keeps empty pieces, so a doubled separator produces an empty
            // line.
            var policy = I18n.Get("MentzTicketing_Conditions").Split(new String[] { "\\n" }, StringSplitOptions.None);
            var formatMessage = new FormattedString();
            int index = 0;
            foreach (String w in policy)
            {
                // A newline span goes only between pieces, never before the first or after the
                // last. For example, "A\nB" gives the spans "A", newline, "B". Text with no
                // separator gives one span.
                if (index > 0) { formatMessage.Spans.Add(new Span { Text = System.Environment.NewLine }); }
                formatMessage.Spans.Add(new Span { Text = w});
                index++;
            }
            labelPolicy.FormattedText = formatMessage;

            // _conditions is left empty here. It sits below the fixed policy text inside the same
            // grey box, for text set later.
            _conditions = new Label
            {
                Style = App.Current.Resources["LabelMediumStyle"] as Style
            };

            // The box stacks, in order, the title, the translated policy lines and the _conditions
            // label.
            var conditionsStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(13),
                Margin = MentzThickness.Thickness(0, 13, 0, 0),
                BackgroundColor = Color.FromHex("#ffbfbfbf")
            };
            conditionsStackLayout.Children.Add(labelConditions);
            conditionsStackLayout.Children.Add(labelPolicy);
            conditionsStackLayout.Children.Add(_conditions);
            mainStackLayout.Children.Add(conditionsStackLayout);

            // The horizontal stack with zero spacing puts the two logos side by side. Only the
            // second logo's left margin of 10 separates them.
            var imageStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            var logoImageZENVALOR = new Image
            {
                Margin = MentzThickness.Thickness(0, 16, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 50,
                WidthRequest = 133,
                Source = ImageHelper.GetImageSource("mentzticketing_logo_zenvalor")
            };
            imageStackLayout.Children.Add(logoImageZENVALOR);

            // AspectFill fills the whole 160 by 60 box and crops the image when its proportions
            // differ. The first logo keeps the default aspect.
            var logoImageIXROVEL = new Image
            {
                Margin = MentzThickness.Thickness(10, 16, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 60,
                WidthRequest = 160,
                Aspect = Aspect.AspectFill,
                Source = ImageHelper.GetImageSource("mentzticketing_logo_ixrovel")
            };
            imageStackLayout.Children.Add(logoImageIXROVEL);

            mainStackLayout.Children.Add(imageStackLayout);

            var labelOrganisation = new Label
            {
                Style = App.Current.Resources["LabelLargeStyle"] as Style,
                Text = I18n.Get("MentzTicketing_Organisation"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                Margin = MentzThickness.Thickness(0, 0, 0, 13)
            };
            mainStackLayout.Children.Add(labelOrganisation);

            _purchasedTimestamp = new Label
            {
                Style = App.Current.Resources["LabelMediumStyle"] as Style
            };
            mainStackLayout.Children.Add(_purchasedTimestamp);

            // Invisible dummy grid to create space for the upcount view, because it is located absolute.
            var dummyGrid = new Grid
            {
                HeightRequest = 400
            };
            mainStackLayout.Children.Add(dummyGrid);

            // The instance comes from the CreateInstance factory and is kept in _upcountView for
            // later updates.
            _upcountView = MentzTicketingUpcountView.CreateInstance();
            layout.Children.Add(_upcountView);

            // With only WidthProportional set, the width of 1 means the full width, while x, y and
            // height are absolute units. The view therefore sits at the top-left and is exactly
            // HeightRequest tall. HeightRequest is read at this moment, so a later change does not
            // update these bounds.
            AbsoluteLayout.SetLayoutBounds(_upcountView, new Rectangle(0, 0, 1, _upcountView.HeightRequest));
            AbsoluteLayout.SetLayoutFlags(_upcountView, AbsoluteLayoutFlags.WidthProportional);

            // The caller receives the absolute layout root, not the scroll view.
            return layout;
        }
    }
}
