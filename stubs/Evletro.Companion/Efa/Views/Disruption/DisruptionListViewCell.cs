// Stands in for the vendor framework library: a row of the disruption list.
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Disruption
{
    /// <summary>
    /// A disruption list row bound to the line's disruption item; Init builds the View.
    /// </summary>
    public class DisruptionListViewCell : ViewCell
    {
        public DisruptionListViewCell()
        {
            Init();
        }

        protected virtual void Init()
        {
            var layout = new StackLayout();
            var line = new Label();
            line.SetBinding(Label.TextProperty, "LineNumber");
            var notes = new Label();
            notes.SetBinding(Label.TextProperty, "NoteDisruptionText");
            layout.Children.Add(line);
            layout.Children.Add(notes);
            View = layout;
        }
    }
}
