// Stands in for the vendor framework library: the view model of a row of the disruption list.
using System.Collections.Generic;
using System.Windows.Input;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.ViewModels;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Models.Disruption
{
    /// <summary>
    /// A line with its notes and reports (those that passed the page's filters): the mode icon, the line,
    /// the counts, and the favourite toggle, which adds or removes the line from the profile's favourite lines.
    /// </summary>
    public class DisruptionListItemViewModel : ViewModel
    {
        public DisruptionListItemViewModel(Line line, List<Note> notes, List<Note> reports)
        {
            Line = line;
            Notes = notes;
            Reports = reports;
            OnFavouriteClickCommand = new Command(ToggleFavourite);
        }

        public Line Line { get; }
        public List<Note> Notes { get; }
        public List<Note> Reports { get; }

        public string LineNumber => Line.Number;
        public ImageSource IconSource => ImageHelper.GetLineImageSource(Line.Number, Line.Net, Line.MotTypeOrCode, Line.Branch);
        public bool IsIconVisible => ImageHelper.IconExists("mot_" + Line.MotTypeOrCode);
        public string NoteDisruptionText => CountText(Notes.Count, "DisruptionPage_Notes");
        public string ReportDisruptionText => CountText(Reports.Count, "DisruptionPage_Reports");
        public bool IsReportVisible => Reports.Count > 0;
        public string AccessibilityName => LineNumber + ", " + NoteDisruptionText + (IsReportVisible ? ", " + ReportDisruptionText : "");

        public bool IsFavouriteIconVisible => true;
        public ImageSource FavouriteSource => ImageHelper.GetImageSource(ProfileManager.Instance.FavouriteLines.Contains(Line) ? "favourite" : "favourite_off");
        public ICommand OnFavouriteClickCommand { get; }

        private void ToggleFavourite()
        {
            List<Line> lines = ProfileManager.Instance.FavouriteLines;
            if (!lines.Remove(Line))
                lines.Add(Line);
            ProfileManager.Instance.Save();
            OnPropertyChanged(nameof(FavouriteSource));
        }

        /// <summary>"1 Meldung" from the key's "_One" text, else the key's text with -COUNT-.</summary>
        private static string CountText(int count, string key)
        {
            return count == 1 ? Common.I18n.I18n.Get(key + "_One") : Common.I18n.I18n.Get(key + "_TextTemplate").Replace("-COUNT-", count.ToString());
        }
    }
}
