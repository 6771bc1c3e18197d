// Stands in for the vendor framework library: the page of a line's notes.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>The line (mode icon, number, name), then each of the given notes: its header and its text.</summary>
    public class DisruptionLineDetailPage : ContentPage
    {
        public DisruptionLineDetailPage(List<Note> notes, Line line)
        {
            Title = Common.I18n.I18n.Get("DisruptionLineDetailPage_Title");
            var layout = new StackLayout { Padding = 12, Spacing = 8 };
            if (line != null)
            {
                layout.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Image { Source = ImageHelper.GetLineImageSource(line.Number, line.Net, line.MotTypeOrCode, line.Branch), HeightRequest = 24, WidthRequest = 24 },
                        new Label { Text = line.Number, FontAttributes = FontAttributes.Bold, AutomationId = "DisruptionLineDetailPage.Label.Line" },
                        new Label { Text = line.Name }
                    }
                });
            }
            foreach (Note note in notes ?? new List<Note>())
            {
                if (!string.IsNullOrEmpty(note.Header))
                    layout.Children.Add(new Label { Text = Html.FromHTML(note.Header), FontAttributes = FontAttributes.Bold, AutomationId = "DisruptionLineDetailPage.Label.NoteHeader" });
                layout.Children.Add(new Label { Text = Html.FromHTML(note.Text), LineBreakMode = LineBreakMode.WordWrap, AutomationId = "DisruptionLineDetailPage.Label.NoteText" });
            }
            Content = new ScrollView { Content = layout };
        }
    }
}
