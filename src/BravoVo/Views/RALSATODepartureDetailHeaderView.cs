/*
 * Customizes the header of a departure detail screen. The departure summary is a disabled
 * RALSATODepartureView bound to a RALSATO_DEPARTURE_OVERVIEW view model built from the same
 * departure. Notes collapse into a single tappable bar that previews only the first note and shows
 * how many there are. Tapping it opens a disruption page with all notes and the departure's line.
 */
using System;
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.Util.Logger;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Views.Departures;
using Com.Evletro.Companion.Efa.Views.Trips;
using Com.Evletro.Companion.Extensions;
using Com.Evletro.Companion.Template.Page;
using Com.Evletro.Companion.ViewModels.Departures;
using Xamarin.Forms;

namespace BravoVo.Views
{
    public class RALSATODepartureDetailHeaderView : DepartureDetailHeaderView
    {
        public RALSATODepartureDetailHeaderView(Com.Evletro.Common.Efa.Basic.Departure departure) : base(departure)
        {
        }

        public RALSATODepartureDetailHeaderView(Com.Evletro.Common.Efa.Basic.Departure departure, DepartureViewModelSimple departureViewModel) : base(departure, departureViewModel)
        {
        }

        protected override View GetDepartureView()
        {
            var viewModel = DepartureViewModelSimple.CreateInstance(DepartureViewType.RALSATO_DEPARTURE_OVERVIEW, _departure);
            // With IsEnabled false, the embedded summary is display-only inside the header.
            var departureView = new RALSATODepartureView()
            {
                IsEnabled = false
            };
            departureView.SetAutomationProperties("DepartureDetailHeaderView.View.DepartureOverview");
            departureView.BindingContext = viewModel;
            departureView.MarginEnabeld = false;
            return departureView;
        }

        protected override Layout GetNotesAndReportsView()
        {
            // With no departure, a null notes list or an empty one, an empty Grid is returned, so
            // the header still receives a layout.
            if (_departure == null || _departure.Notes == null || _departure.Notes.Count == 0)
            {
                return new Grid();
            }

            // Text is gray by default and switches to red when Note.HasNotes finds notes for the
            // "high" key. The color is chosen before the labels below are created, since they copy
            // it.
            _notesTextColor = Color.FromHex("#ff797979");
            if (Note.HasNotes(_departure.Notes, "high"))
            {
                _notesTextColor = Color.Red;
            }

            _notesLayoutBackgoundColor = Color.FromHex("e6e6e6");

            // Only the first note is previewed; the others are reached through the tap handler.
            var note = _departure.Notes[0];

            var notesLayout = new Grid()
            {
                Padding = 8,
                BackgroundColor = _notesLayoutBackgoundColor
            };
            // The bar has three columns: an auto-sized priority icon, a star column that gives the
            // text all remaining width, and an auto-sized counter.
            notesLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            notesLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            notesLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

            var importanceImage = new Image()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 20,
                WidthRequest = 20,
                Source = GetNotifyPriorityImageSource(),
                Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(7, 0, 16, 0)
            };
            notesLayout.Children.Add(importanceImage, 0, 0);

            // The HTML note text is reduced to plain text and capped at 120 characters. A
            // 150-character note shows its first 120 characters followed by " ...".
            var plainNote = Html.FromHTML(note.Text);
            if (plainNote.Length > 120)
            {
                plainNote = plainNote.Substring(0, 120) + " ...";
            }

            var textLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = _notesTextColor,
                Text = plainNote
            };
            notesLayout.Children.Add(textLabel, 1, 0);

            // The counter always reads 1 over the total, e.g. "1/3" for three notes, because only
            // the first note is shown.
            string numbering = "1/" + _departure.Notes.Count();

            var quantityLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                Text = numbering,
                TextColor = _notesTextColor,
                Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(16, 0, 8, 0)
            };
            notesLayout.Children.Add(quantityLabel, 2, 0);

            var tgrNotesLayout = new TapGestureRecognizer();
            // Tapping anywhere on the bar pushes the disruption page with the full notes list and
            // the departure's line.
            tgrNotesLayout.Tapped += (o2, e2) =>
            {
                Navigation.PushAsync(new DisruptionLineDetailPage(_departure.Notes, _departure.Line));
            };
            notesLayout.GestureRecognizers.Add(tgrNotesLayout);

            return notesLayout;
        }
    }
}
