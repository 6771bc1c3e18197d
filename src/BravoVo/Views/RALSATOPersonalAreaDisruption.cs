/*
 * Builds the personal-area summary of disruptions on favourite lines. It shows an icon column
 * beside a title, a per-line list of disruption counts, and a hint label. InitLayout builds the
 * outer grid, and GetLabelAndDisruptionDetailWrapper calls InitDisruptionDetailView and
 * InitHintLabel so both inherited fields exist before they are placed. The detail grid and the
 * hint label are both put in row 1 of the same inner grid, so they share one cell.
 * AddDisruptionsToLayout fills the detail grid from a dictionary mapping each line to its notes.
 * It shows one row per line until the configured maximum is reached, then adds a "more" hint.
 */
using System;
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.AppConfigService;
using Com.Evletro.Common.Util.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;

namespace BravoVo.Views
{
    public class RALSATOPersonalAreaDisruption : Com.Evletro.Companion.Efa.Views.PersonalArea.PersonalAreaDisruption
    {
        protected override void InitLayout()
        {
            // RowSpacing 0 keeps the single content row free of extra spacing.
            _wrapperLayout = new Grid { RowSpacing = 0 };
            _wrapperLayout.Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(16, 10, 16, 10);
            _wrapperLayout.SetAutomationProperties("MasterPage.PersonalArea.View.PersonalAreaDisruption");
            // An auto-width first column fits the icon, and the star column gives the title and
            // detail list the remaining width.
            _wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto});
            _wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Star});
            _wrapperLayout.Children.Add(GetDisruptionIcon(), 0, 0);
            _wrapperLayout.Children.Add(GetLabelAndDisruptionDetailWrapper(), 1, 0);
        }

        protected override void InitDisruptionDetailView()
        {
            // The left column stretches for the line number, and the auto-width right column fits
            // the count text.
            _disruptionDetailWrapper = new Grid();
            _disruptionDetailWrapper.SetAutomationProperties("PersonalAreaDisruption.View.DisruptionView");
            _disruptionDetailWrapper.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Star});
            _disruptionDetailWrapper.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto});
        }

        protected override void AddDisruptionsToLayout(
            Dictionary<Line, List<Note>> favouriteLineWithDisruption)
        {
            // index is both the number of lines shown so far and the grid row for the next entry.
            var index = 0;
            foreach (var element in favouriteLineWithDisruption)
            {
                // The check runs before a line is added. With a maximum of 3 and 5 lines, rows 0
                // to 2 show lines, row 3 shows the hint, and the last two lines are left out. With
                // a maximum of 0, only the hint appears. With fewer lines than the maximum, no
                // hint is added.
                if (index == AppConfig.Instance.PersonalArea_MaxNumberOfLinesWithDisruptions)
                {
                    var labelHint = new Label
                                    {
                                        Text = I18n.Get("PersonalArea_DisruptionMore"),
                                        Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                                        TextColor = (Color)Application.Current.Resources["PersonalAreaSecondaryTextColor"],
                                        VerticalOptions = LayoutOptions.Center
                                    };
                    labelHint.SetAutomationProperties(
                        "PersonalAreaDisruption.View.DisruptionView.Label.MoreHint");

                    // Columns 0 to 2 and rows index to index + 1 make the hint span both columns
                    // in the row after the last line shown. The loop then ends.
                    _disruptionDetailWrapper.Children.Add(labelHint, 0, 2, index, index + 1);
                    break;
                }


                // Each line gets its number in column 0 and its disruption count in column 1 of
                // the same row.
                _disruptionDetailWrapper.Children.Add(GetLineNumber(element), 0, index);
                _disruptionDetailWrapper.Children.Add(GetNoteCount(element), 1, index);
                _disruptionDetailWrapper.RowDefinitions.Add(new RowDefinition
                                                     {Height = GridLength.Auto});
                index++;
            }
        }

        protected override View GetTitle()
        {
            // The title text comes from the localisation key and is shown bold in the primary text
            // colour.
            var label = new Label
                        {
                            Text = I18n.Get("PersonalArea_DisruptionTitle"),
                            Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                            TextColor = (Color)Application.Current.Resources
                                            ["PersonalAreaPrimaryTextColor"],
                            FontAttributes = FontAttributes.Bold
                        };
            label.SetAutomationProperties("PersonalAreaDisruption.Label.Title");
            return label;
        }

        protected override void InitHintLabel()
        {
            // Only the hint label's style and colour are set here; no text is assigned in this
            // file.
            _hintLabel = new Label
                         {
                             Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                             TextColor = (Color)Application.Current.Resources
                                             ["PersonalAreaSecondaryTextColor"]
                         };
            _hintLabel.SetAutomationProperties("PersonalAreaDisruption.Label.HintLabel");
        }

        /// <summary>
        /// The icon is a fixed 20 by 20 image with a right margin of 20 that separates it from the
        /// text column.
        /// </summary>
        private Image GetDisruptionIcon()
        {
            var icon = new Image
                       {
                           WidthRequest = 20,
                           HeightRequest = 20,
                           Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(0, 0, 20, 0),
                           VerticalOptions = LayoutOptions.Center,
                           Source = ImageHelper.GetImageSource("personal_area_trafficinfo", false)
                       };
            icon.SetAutomationProperties("MasterPage.PersonalArea.Image.DisruptionIcon");
            return icon;
        }

        /// <summary>
        /// Stacks the title in row 0 and, in row 1, both the disruption detail grid and the hint
        /// label.
        /// </summary>
        private Grid GetLabelAndDisruptionDetailWrapper()
        {
            var entireWrapper = new Grid();
            entireWrapper.RowDefinitions.Add(new RowDefinition
                                           {Height = GridLength.Auto});
            entireWrapper.RowDefinitions.Add(new RowDefinition
                                           {Height = GridLength.Auto});
            // These two calls must come before the Add calls below, which place the fields they
            // assign.
            InitDisruptionDetailView();
            InitHintLabel();

            entireWrapper.Children.Add(GetTitle(), 0, 0);
            entireWrapper.Children.Add(_disruptionDetailWrapper, 0, 1);
            entireWrapper.Children.Add(_hintLabel, 0, 1);

            return entireWrapper;
        }

        /// <summary>
        /// Shows the dictionary key's line number in bold as the left cell of a row.
        /// </summary>
        private Label GetLineNumber(KeyValuePair<Line, List<Note>> element)
        {
            var label = new Label
                        {
                            Text = element.Key.Number,
                            Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                            TextColor = (Color)Application.Current.Resources
                                            ["PersonalAreaSecondaryTextColor"],
                            FontAttributes = FontAttributes.Bold,
                            VerticalOptions = LayoutOptions.Center
                        };
            label.SetAutomationProperties(
                            "PersonalAreaDisruption.View.DisruptionView.Label.Number");

            return label;
        }

        private Label GetNoteCount(KeyValuePair<Line, List<Note>> element)
        {
            var disruptionText = I18n.Get("PersonalArea_Disruption_TextTemplate");
            // Replaces every "-COUNT-" marker in the localised template with the note count. For a
            // line with 3 notes, "-COUNT-" becomes "3".
            disruptionText = disruptionText.Replace("-COUNT-",
                element.Value.Count.ToString());
            var label = new Label
                        {
                            Text = disruptionText,
                            Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                            TextColor = (Color)Application.Current.Resources
                                            ["PersonalAreaSecondaryTextColor"],
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.End
                        };
            label.SetAutomationProperties(
                            "PersonalAreaDisruption.View.DisruptionView.Label.Count");

            return label;
        }
    }
}
