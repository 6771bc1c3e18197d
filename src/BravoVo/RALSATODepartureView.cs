/*
 * Builds the visual tree of one departure list entry as a grey, padded Xamarin.Forms grid whose
 * labels and images bind by property name to the entry's binding context. InitContent rebuilds
 * _rootGrid from scratch and, depending on ViewType, lays out either the three-row entry (times,
 * platform, cancellation notice, line footer and hint icon) or the fixed-height More row.
 * GetCanceledView and InitMoreViewLayout are private helpers called from InitContent.
 * MarginEnabeld and InitContent both set the root grid's bottom margin from the same field, so the
 * choice survives a rebuild.
 */
using Com.Evletro.Common.Efa.Content;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Views.Departures;
using Com.Evletro.Companion.ViewModels.Departures;
using Xamarin.Forms;

namespace BravoVo
{
    /// <summary>
    /// Overrides only how content is built; _rootGrid is inherited from DepartureView.
    /// </summary>
    public class RALSATODepartureView : DepartureView
    {
        /// <summary>
        /// Defaults to true, so entries keep their bottom gap unless MarginEnabeld is switched off.
        /// </summary>
        private bool _marginEnabled = true;

        /// <summary>
        /// Whether there is a margin added to the end of the departure view.
        /// </summary>
        public bool MarginEnabeld
        {
            get => _marginEnabled;
            set
            {
                // The field is updated so that a later InitContent applies the same choice, and
                // the grid margin is set here too so that a change after layout shows without a
                // rebuild.
                _marginEnabled = value;
                _rootGrid.Margin = value ? new Thickness(0, 0, 0, 3) : new Thickness(0);
            }
        }

        public RALSATODepartureView()
        {
        }

        protected override void InitContent()
        {
            // Clearing children and definitions first makes InitContent repeatable: a second call
            // replaces the layout instead of appending another set of rows, columns and views.
            _rootGrid.Children.Clear();
            _rootGrid.RowDefinitions.Clear();
            _rootGrid.ColumnDefinitions.Clear();

            // -1 is the Xamarin.Forms value for no explicit size request, so the entry sizes to
            // its Auto rows; InitMoreViewLayout later overrides this with a fixed 60.
            HeightRequest = -1;
            _rootGrid.HeightRequest = -1;
            _rootGrid.HorizontalOptions = LayoutOptions.Fill;
            _rootGrid.RowSpacing = 0;
            // With 15 on every side, a 360-wide entry leaves 330 for the columns.
            _rootGrid.Padding = new Thickness(15, 15, 15, 15);
            // The 3-unit bottom gap follows MarginEnabeld on every init.
            _rootGrid.Margin = _marginEnabled ? MentzThickness.Thickness(0, 0, 0, 3) : new Thickness(0);
            _rootGrid.BackgroundColor = Color.FromHex("ffe6e6e6");

            // ViewType is compared as a string, so it must match the enum member name exactly; the
            // detail header's overview is laid out like a normal entry, any other value leaves the grid empty.
            if (ViewType.Equals(DepartureViewType.Normal.ToString()) || ViewType.Equals(DepartureViewType.RALSATO_DEPARTURE_OVERVIEW.ToString()))
            {
                // Row 0 holds the times, relative time and platform, row 1 the cancellation
                // notice, and row 2 the line footer and hint icon.
                _rootGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)});
                _rootGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)});
                _rootGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)});

                // The two equal star columns share what the fixed 70-unit platform column and the
                // default 6-unit column spacing leave: at a content width of 330, each gets (330 -
                // 70 - 2 × 6) / 2 = 124.
                _rootGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
                _rootGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
                _rootGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(70, GridUnitType.Absolute)});

                // A nested grid keeps planned time, delay and date warning side by side in Auto
                // columns, so each takes only the width of its text inside root column 0.
                Grid timesGrid = new Grid();
                timesGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)});
                timesGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)});

                timesGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});
                timesGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});
                timesGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});
                // No row or column is set, so the times grid sits in the default cell, row 0 and
                // column 0.
                _rootGrid.Children.Add(timesGrid);

                //Departure time
                Label planedLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.End,
                    HeightRequest = 20,
                    LineBreakMode = LineBreakMode.NoWrap,
                    Margin = MentzThickness.Thickness(0, 0, 5, 0),
                    Style = Application.Current.Resources["LabelLargeStyle"] as Style
                };
                planedLabel.SetAutomationProperties("DepartureResultPage.View.DepartureView.Label.DepTime");
                // These Grid.Column and Grid.Row values apply within timesGrid, the parent the
                // label is added to, not within the root grid.
                planedLabel.SetValue(Grid.ColumnProperty, 0);
                planedLabel.SetValue(Grid.RowProperty, 0);
                // Bindings resolve by name against the BindingContext; a misspelled path does not
                // throw, and the label just stays empty.
                planedLabel.SetBinding(Label.TextProperty, "PlannedDepartureTime");
                timesGrid.Children.Add(planedLabel);

                //Delay
                Label delayLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.End,
                    HeightRequest = 20,
                    LineBreakMode = LineBreakMode.NoWrap,
                    Style = Application.Current.Resources["LabelMediumStyle"] as Style
                };
                delayLabel.SetAutomationProperties("DepartureResultPage.View.DepartureView.Label.Delay");
                delayLabel.SetValue(Grid.ColumnProperty, 1);
                delayLabel.SetValue(Grid.RowProperty, 0);
                // Shown only when the context reports a delay; text and colour also come from the
                // context, so the view holds no delay logic of its own.
                delayLabel.SetBinding(IsVisibleProperty, "IsDelayLabelVisible");
                delayLabel.SetBinding(Label.TextProperty, "DelayLabelText");
                delayLabel.SetBinding(Label.TextColorProperty, "DelayLabelTextColor");
                timesGrid.Children.Add(delayLabel);

                //Date warning
                Label dateWarningLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.End,
                    Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                    Margin = MentzThickness.Thickness(5, 0, 0, 0),
                    HeightRequest = 20,
                    LineBreakMode = LineBreakMode.NoWrap
                };
                dateWarningLabel.SetAutomationProperties("DepartureResultPage.View.DepartureView.Label.DateWarning");
                dateWarningLabel.SetValue(Grid.ColumnProperty, 2);
                dateWarningLabel.SetValue(Grid.RowProperty, 0);
                // Visible only while IsDifferentDate is true; otherwise the third column of the
                // times grid collapses to zero width.
                dateWarningLabel.SetBinding(IsVisibleProperty, "IsDifferentDate");
                dateWarningLabel.SetBinding(Label.TextProperty, "DateLabelText");
                timesGrid.Children.Add(dateWarningLabel);

                //Relative departure time
                Label relativeDepartureTimeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.End,
                    Style = Application.Current.Resources["LabelLargeStyle"] as Style, LineBreakMode = LineBreakMode.WordWrap
                };
                relativeDepartureTimeLabel.SetAutomationProperties("DepartureResultPage.View.DepartureView.Label.RelativeDepTime");
                relativeDepartureTimeLabel.SetBinding(Label.TextProperty, "RelativeDepartureTime");
                // Sits in root column 1 of row 0, beside the times grid; WordWrap lets a long
                // relative time grow the row instead of being cut off.
                relativeDepartureTimeLabel.SetValue(Grid.ColumnProperty, 1);
                relativeDepartureTimeLabel.SetValue(Grid.RowProperty, 0);
                _rootGrid.Children.Add(relativeDepartureTimeLabel);

                //Platform
                Label platformLabel = new Label
                {
                    Margin = MentzThickness.Thickness(5, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End,
                    Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                platformLabel.SetAutomationProperties("DepartureResultPage.View.DepartureView.Label.Platform");
                platformLabel.SetBinding(Label.TextProperty, "PlatformText");
                // The platform goes into the 70-unit column 2 and is right-aligned, so longer text
                // wraps within that width.
                platformLabel.SetValue(Grid.RowProperty, 0);
                platformLabel.SetValue(Grid.ColumnProperty, 2);
                _rootGrid.Children.Add(platformLabel);

                //Canceled view
                View canceledView = GetCanceledView();
                // Only the row is set, so the notice stays in column 0 without spanning further.
                canceledView.SetValue(Grid.RowProperty, 1);
                _rootGrid.Children.Add(canceledView);

                // Footer row: two Auto columns for the transport icon and the line and direction
                // text, with 10 units of space above to separate it from rows 0 and 1.
                Grid footerGrid = new Grid
                {
                    Margin = MentzThickness.Thickness(0, 10, 0, 0), ColumnDefinitions = {new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)}, new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)}}
                };
                footerGrid.SetValue(Grid.ColumnProperty, 0);
                footerGrid.SetValue(Grid.RowProperty, 2);
                // Spanning root columns 0 and 1 leaves column 2 free for the hint icon on the same
                // row.
                footerGrid.SetValue(Grid.ColumnSpanProperty, 2);
                _rootGrid.Children.Add(footerGrid);

                Image motImage = new Image
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = MentzThickness.Thickness(0, 0, 10, 0),
                    IsOpaque = true
                };
                motImage.SetAutomationProperties("DepartureResultPage.View.DepartureView.Image.MotIcon");
                motImage.SetBinding(Image.SourceProperty, "MotImageSource");
                motImage.SetValue(Grid.ColumnProperty, 0);
                motImage.SetValue(Grid.RowProperty, 0);
                footerGrid.Children.Add(motImage);

                Label lineNumberAndTowardsLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = MentzThickness.Thickness(0, 0, 4, 0),
                    Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                lineNumberAndTowardsLabel.SetAutomationProperties("DepartureResultPage.View.DepartureView.Label.LineNumber");
                // Binds FormattedText rather than Text, so the context must supply a
                // FormattedString whose spans make up the displayed line and direction.
                lineNumberAndTowardsLabel.SetBinding(Label.FormattedTextProperty, "LineNumberAndTowards");
                lineNumberAndTowardsLabel.SetValue(Grid.ColumnProperty, 1);
                lineNumberAndTowardsLabel.SetValue(Grid.RowProperty, 0);
                footerGrid.Children.Add(lineNumberAndTowardsLabel);

                Image hintImage = new Image
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = MentzThickness.Thickness(0, 10, 0, 0),
                    IsOpaque = true
                };
                hintImage.SetAutomationProperties("DepartureResultPage.View.DepartureView.Grid.HintLayout.Image.HintIcon");
                hintImage.SetBinding(Image.SourceProperty, "NotifyPriorityImageSource");
                // Both source and visibility are bound, so an entry without a hint leaves column 2
                // of row 2 empty.
                hintImage.SetBinding(IsVisibleProperty, "IsHintLayoutVisible");
                // Its 10-unit top margin matches the footer grid's, so the icon and the footer
                // start at the same height in row 2.
                hintImage.SetValue(Grid.ColumnProperty, 2);
                hintImage.SetValue(Grid.RowProperty, 2);
                _rootGrid.Children.Add(hintImage);
            }
            else if (ViewType.Equals(DepartureViewType.More.ToString()))
            {
                InitMoreViewLayout();
            }
        }

        /// <summary>
        /// Builds the cancellation notice: a 20×20 icon and a small label in two Auto columns, 4
        /// units below the row above; it is returned without a row, so the caller places it.
        /// </summary>
        private View GetCanceledView()
        {
            Grid optionalView = new Grid
            {
                Margin = MentzThickness.Thickness(0, 4, 0, 0),
                ColumnDefinitions = {new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)}, new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)}}
            };

            Image img = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.End,
                Margin = MentzThickness.Thickness(0, 0, 0, 0),
                IsOpaque = true
            };
            img.SetAutomationProperties("DepartureView.Grid.CanceledView.Image.Canceled");
            img.SetBinding(Image.SourceProperty, "CanceledImageSource");

            Label label = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.End,
                Margin = MentzThickness.Thickness(4, 0, 0, 0),
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                HeightRequest = 20,
                LineBreakMode = LineBreakMode.NoWrap
            };
            label.SetAutomationProperties("DepartureView.Grid.CanceledView.Label.Canceled");
            label.SetBinding(Label.TextProperty, "CanceledLabelText");
            label.SetBinding(Label.TextColorProperty, "CanceledLabelTextColor");

            // Children.Add(view, column, row) puts the icon in column 0 and the label in column 1
            // of row 0.
            optionalView.Children.Add(img, 0, 0);
            optionalView.Children.Add(label, 1, 0);

            // Binding IsVisible on the container hides the icon and label together when IsCanceled
            // is false.
            optionalView.SetBinding(IsVisibleProperty, "IsCanceled");

            return optionalView;
        }

        /// <summary>
        /// Adds its row and column to the root grid that InitContent has already cleared; without
        /// that clearing they would follow the normal layout's definitions.
        /// </summary>
        private void InitMoreViewLayout()
        {
            // The fixed 60 replaces the -1 that InitContent set earlier, because this method runs
            // after those assignments.
            HeightRequest = 60;
            _rootGrid.HeightRequest = 60;
            // GridLength(60) is an absolute 60-unit row that matches the height requests, and the
            // single star column takes the full width.
            _rootGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(60)});
            _rootGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});

            // A horizontal stack places the arrow icon and the label side by side, and
            // FillAndExpand fills the 60-unit row.
            StackLayout moreViewLayout = new StackLayout {Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.FillAndExpand};
            moreViewLayout.SetAutomationProperties("DepartureResultPage.View.DepartureView.StackLayout.MoreView");

            Image image = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                Margin = MentzThickness.Thickness(0, 5, 10, 0),
                IsOpaque = true
            };
            image.SetBinding(Image.SourceProperty, "MoreViewArrowImageSource");

            moreViewLayout.Children.Add(image);

            Label label = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                Margin = MentzThickness.Thickness(0, 4, 0, 0),
                LineBreakMode = LineBreakMode.WordWrap
            };
            label.SetBinding(Label.TextProperty, "MoreViewLabel");

            moreViewLayout.Children.Add(label);

            moreViewLayout.SetValue(Grid.RowProperty, 0);
            moreViewLayout.SetValue(Grid.ColumnProperty, 0);
            moreViewLayout.SetValue(Grid.ColumnSpanProperty, 3);
            _rootGrid.Children.Add(moreViewLayout);
        }
    }
}
