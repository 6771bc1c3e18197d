// Stands in for the vendor framework library: the personal area card for disruptions on favourite lines.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.PersonalArea
{
    /// <summary>
    /// Title, one row per favourite line with disruptions, or a hint. InitLayout builds
    /// _wrapperLayout (the card's content); ShowDisruptions and ShowHint fill it.
    /// </summary>
    public class PersonalAreaDisruption : ContentView
    {
        protected Grid _wrapperLayout;
        protected Grid _disruptionDetailWrapper;
        protected Label _hintLabel;

        public PersonalAreaDisruption()
        {
            InitLayout();
            Content = _wrapperLayout;
        }

        protected virtual void InitLayout()
        {
            InitDisruptionDetailView();
            InitHintLabel();
            _wrapperLayout = new Grid();
            _wrapperLayout.Children.Add(GetTitle(), 0, 0);
            _wrapperLayout.Children.Add(_disruptionDetailWrapper, 0, 1);
            _wrapperLayout.Children.Add(_hintLabel, 0, 1);
        }

        protected virtual void InitDisruptionDetailView()
        {
            _disruptionDetailWrapper = new Grid();
        }

        protected virtual void InitHintLabel()
        {
            _hintLabel = new Label();
        }

        protected virtual View GetTitle()
        {
            return new Label { FontAttributes = FontAttributes.Bold };
        }

        /// <summary>One row per line: its number and its note count.</summary>
        protected virtual void AddDisruptionsToLayout(Dictionary<Line, List<Note>> favouriteLineWithDisruption)
        {
            int row = 0;
            foreach (var element in favouriteLineWithDisruption)
            {
                _disruptionDetailWrapper.Children.Add(new Label { Text = element.Key.Number }, 0, row);
                _disruptionDetailWrapper.Children.Add(new Label { Text = element.Value.Count.ToString() }, 1, row);
                row++;
            }
        }

        /// <summary>Shows the disruptions of the favourite lines in place of the hint.</summary>
        public void ShowDisruptions(Dictionary<Line, List<Note>> favouriteLineWithDisruption)
        {
            _disruptionDetailWrapper.Children.Clear();
            _disruptionDetailWrapper.RowDefinitions.Clear();
            AddDisruptionsToLayout(favouriteLineWithDisruption ?? new Dictionary<Line, List<Note>>());
            _disruptionDetailWrapper.IsVisible = true;
            _hintLabel.IsVisible = false;
        }

        /// <summary>Shows the text in the hint label in place of the disruptions.</summary>
        public void ShowHint(string text)
        {
            _hintLabel.Text = text;
            _hintLabel.IsVisible = true;
            _disruptionDetailWrapper.IsVisible = false;
        }
    }
}
