/*
 * Builds one trip summary row: the root grid gets a wide content column, a 1-unit separator column
 * and a narrower ticket column, and then the content and ticket parts are placed into them.
 * InitLayout clears every child, row and column of the inherited _rootGrid, so anything
 * InitContent or AddTicketInfo adds before it runs is lost. Every displayed value, colour,
 * visibility and tap command is bound by property name against the binding context, so the view
 * builds only structure and holds no trip data of its own.
 */
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Views.Trips;
using Xamarin.Forms;

namespace BravoVo.Views
{
    public class RALSATOTripView : TripView
    {
        protected override void InitLayout()
        {
            // Clearing first lets the layout be rebuilt from scratch, so a repeated call does not
            // stack duplicate rows, columns or children.
            _rootGrid.Children.Clear();
            _rootGrid.RowDefinitions.Clear();
            _rootGrid.ColumnDefinitions.Clear();

            _rootGrid.Padding = new Thickness(0);
            _rootGrid.Margin = MentzThickness.Thickness(0, 0, 0, 3);
            // A HeightRequest of -1 leaves the height unset, so the row sizes to its content.
            _rootGrid.HeightRequest = -1;
            _rootGrid.HorizontalOptions = LayoutOptions.FillAndExpand;

            _rootGrid.RowSpacing = 0;
            _rootGrid.ColumnSpacing = 2;
            _rootGrid.BackgroundColor = Color.FromHex("ffe6e6e6");

            // The two star columns share the width left after the 1-unit column and two 2-unit
            // spacings in a 4.1 to 1.4 ratio. For example, 360 units leaves 355, giving about 265
            // for the content and about 90 for the tickets.
            _rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4.1, GridUnitType.Star) });
            _rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) });
            _rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.4, GridUnitType.Star) });
            _rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        }
        protected override void InitContent()
        {
            var mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 15, 15, 0)
            };
            _rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            _rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            _rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // A tap anywhere on the content grid runs whatever ViewClickCommand resolves to. The
            // ticket column is a sibling of this grid, not a child, and has its own recognizer.
            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewClickCommand));
            mainGrid.GestureRecognizers.Add(gestureRecognizer);

            // The content grid goes into column 0, row 0 of the root grid.
            _rootGrid.Children.Add(mainGrid, 0, 0);

            var motPanel = new ContentView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            // Each size change measures the panel at its current width with a generous 1000-unit
            // height limit, then fixes its height to the result. This keeps wrapped rows of line
            // icons from being clipped. The height fixed before is dropped first, or the measure
            // would return it.
            motPanel.SizeChanged += (sender, e) =>
            {
                motPanel.HeightRequest = -1;
                var r = motPanel.Measure(motPanel.Width, 1000);
                motPanel.HeightRequest = r.Request.Height;
            };
            // The panel builds none of its content itself. The bound MotLayout value is shown as
            // is, and the height fix above then sizes the panel around it.
            motPanel.SetBinding(ContentView.ContentProperty, nameof(MotLayout));
            // Times go in row 0 and line icons in row 1 of the content grid's single implicit
            // column.
            mainGrid.Children.Add(GetTimeView(), 0, 0);
            mainGrid.Children.Add(motPanel, 0, 1);
            _mainLayout = mainGrid;

            // The ticket part is added last and may add nothing when the app config turns it off,
            // which leaves columns 1 and 2 empty.
            AddTicketInfo();
        }
        protected override View GetTimeView()
        {
            // The star column takes all spare width for departure and arrival. The auto column on
            // the right shrinks to the natural width of the duration and interchange labels.
            var timeGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            timeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            timeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            timeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            timeGrid.Children.Add(GetDepArrView(), 0, 0);
            timeGrid.Children.Add(GetDurationInterchangeView(), 1, 0);

            return timeGrid;
        }
        View GetDepArrView()
        {
            // Two rows (departure, arrival) by four columns: short title, planned time, realtime
            // and date difference. Because the first three columns are auto and shared by both
            // rows, the parts of the two rows line up under each other. The star column takes the
            // rest, so a long date difference truncates at its tail instead of widening the row.
            Grid depArrLayout = new Grid();

            depArrLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            depArrLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            depArrLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            depArrLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            depArrLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            depArrLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // departure label row1
            Label departureTitle = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                Text = I18n.Get("TripView_Departure_Short"),
                Margin = MentzThickness.Thickness(0, 0, 5, 0)
            };
            depArrLayout.Children.Add(departureTitle, 0, 0);

            // departure time row1
            var depTime = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources["LabelLargeStyle"] as Style,
                Margin = MentzThickness.Thickness(0, 0, 5, 0)
            };
            // The planned time has no visibility binding, so it shows in every state, while the
            // realtime and date labels beside it can vanish.
            depTime.SetBinding(Label.TextProperty, nameof(TripDepartureTime));
            depArrLayout.Children.Add(depTime, 1, 0);

            // departure realtime row1
            var depRealTime = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources["LabelMediumStyle"] as Style
            };
            depRealTime.SetBinding(Label.TextProperty, nameof(TripDepartureRealtime));
            depRealTime.SetBinding(Label.TextColorProperty, nameof(TripDepartureDelayColor));
            // Hiding this label frees column 2 only if the arrival realtime in row 1 is hidden
            // too, because both rows share the auto column.
            depRealTime.SetBinding(Label.IsVisibleProperty, nameof(IsTripDepartureDelayVisible));
            depArrLayout.Children.Add(depRealTime, 2, 0);

            // departure date difference row1
            var depDateDifference = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
            };
            depDateDifference.SetBinding(Label.TextProperty, nameof(TripDepartureDateDifference));
            // The date difference shows only when the bound flag is true. The departure time
            // otherwise stands alone, with no gap reserved for it.
            depDateDifference.SetBinding(Label.IsVisibleProperty, nameof(IsTripDepartureDateDifferenceVisible));
            depArrLayout.Children.Add(depDateDifference, 3, 0);

            // arrival label row2
            Label arrivalTitle = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                Text = I18n.Get("TripView_Arrival_Short"),
                Margin = MentzThickness.Thickness(0, 0, 5, 0)
            };
            depArrLayout.Children.Add(arrivalTitle, 0, 1);

            // arrival time row2
            var arrTime = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources["LabelLargeStyle"] as Style,
                Margin = MentzThickness.Thickness(0, 0, 5, 0)
            };
            // Arrival mirrors the departure row with its own bindings, so the two can show delays
            // independently.
            arrTime.SetBinding(Label.TextProperty, nameof(TripArrivalTime));
            depArrLayout.Children.Add(arrTime, 1, 1);

            // arrival realtime row2
            var arrRealTime = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                Margin = MentzThickness.Thickness(0, 0, 5, 0)
            };
            arrRealTime.SetBinding(Label.TextProperty, nameof(TripArrivalRealtime));
            arrRealTime.SetBinding(Label.TextColorProperty, nameof(TripArrivalDelayColor));
            // As with departure, the realtime text, its colour and whether it shows at all are
            // three separate bindings and can change separately.
            arrRealTime.SetBinding(Label.IsVisibleProperty, nameof(IsTripArrivalDelayVisible));
            depArrLayout.Children.Add(arrRealTime, 2, 1);

            // arrival date difference row2
            var arrDateDifference = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
            };
            arrDateDifference.SetBinding(Label.TextProperty, nameof(TripArrivalDateDifference));
            // This flag is separate from the departure one, so a date difference may appear on
            // only one of the two rows.
            arrDateDifference.SetBinding(Label.IsVisibleProperty, nameof(IsTripArrivalDateDifferenceVisible));
            depArrLayout.Children.Add(arrDateDifference, 3, 1);

            return depArrLayout;
        }
        View GetDurationInterchangeView()
        {
            // A one-column, two-row grid: the duration on top and the interchange count below,
            // both right-aligned against the time grid's right edge.
            Grid stack = new Grid();
            stack.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            stack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            stack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var durationLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                Style = Application.Current.Resources["LabelMediumStyle"] as Style
            };
            // The duration text is shown exactly as bound, with no formatting applied here.
            durationLabel.SetBinding(Label.TextProperty, nameof(TripDuration));
            stack.Children.Add(durationLabel, 0, 0);

            var interchangeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                Style = Application.Current.Resources["LabelMediumStyle"] as Style
            };
            interchangeLabel.SetBinding(Label.TextProperty, nameof(TripInterchanges));
            stack.Children.Add(interchangeLabel, 0, 1);

            return stack;
        }
        protected override void AddTicketInfo()
        {
            // When the config flag is off, the method returns before adding anything: no
            // separator, no ticket content and no ticket tap command.
            if (!AppConfig.Instance.TripView_ShowTicketView) return;

            var ticketInfoSeparator = GetTicketInfoSeparator();
            // The separator starts hidden (see GetTicketInfoSeparator) and shows only when
            // ShowTickets is true.
            ticketInfoSeparator.SetBinding(Xamarin.Forms.BoxView.IsVisibleProperty, nameof(ShowTickets));
            // Column 1 is the 1-unit absolute column, so the filling BoxView draws as a 1-unit
            // vertical line.
            _rootGrid.Children.Add(ticketInfoSeparator, 1, 0);

            // The single star column fills the ticket column's width, and the centred content view
            // sits in the middle of it.
            var ticketGrid = new Grid
            {
                RowSpacing = 3,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            ticketGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ticketGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var ticketInfoLayout = new ContentView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            // The same ShowTickets binding drives the separator and this content, so the two
            // appear and disappear together.
            ticketInfoLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(ShowTickets));
            ticketInfoLayout.SetAutomationProperties("TripResultPage.View.TripView.View.TicketInfo");
            ticketInfoLayout.SetBinding(ContentView.ContentProperty, nameof(TicketInfoLayout));

            var gestureRecognizer = new TapGestureRecognizer();
            // A tap on the ticket info runs TicketButtonClickedCommand. This view lies in root
            // column 2, outside the content grid, so the tap does not also reach ViewClickCommand.
            gestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TicketButtonClickedCommand));
            ticketInfoLayout.GestureRecognizers.Add(gestureRecognizer);

            ticketGrid.Children.Add(ticketInfoLayout, 0, 0);

            // Column 2 is the 1.4-star ticket column set up in InitLayout.
            _rootGrid.Children.Add(ticketGrid, 2, 0);
        }

        protected override View GetTicketInfoSeparator()
        {
            // The 15-unit top and bottom margins keep the line shorter than the row. IsVisible
            // starts false so the line stays hidden until a visibility binding turns it on.
            return new BoxView
            {
                BackgroundColor = Color.FromHex("ff797979"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                Margin = MentzThickness.Thickness(0, 15, 0, 15)
            };
        }
    }
}
