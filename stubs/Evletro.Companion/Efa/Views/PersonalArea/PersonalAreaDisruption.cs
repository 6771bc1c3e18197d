// Stands in for the vendor framework library: the personal area card for disruptions on favourite lines.
using System.Collections.Generic;
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Server;
using Com.Evletro.Common.Profile;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.PersonalArea
{
    /// <summary>
    /// Title, one row per favourite line with disruptions, or a hint. InitLayout builds
    /// _wrapperLayout (the card's content); Refresh fills it.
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

        // The app builds the card: _wrapperLayout with the title, _disruptionDetailWrapper and _hintLabel.

        protected virtual void InitLayout() { }

        protected virtual void InitDisruptionDetailView() { }

        protected virtual void InitHintLabel() { }

        protected virtual View GetTitle() => null;

        /// <summary>One row per line with its notes.</summary>
        protected virtual void AddDisruptionsToLayout(Dictionary<Line, List<Note>> favouriteLineWithDisruption) { }

        /// <summary>
        /// The favourite lines (in the profile's order) that the journey server reports disruptions
        /// for, with their notes; the hint when none has any.
        /// </summary>
        public void Refresh()
        {
            Dictionary<Line, List<Note>> disruptions = JourneyServer.Instance.GetDisruptions();
            var favouriteLineWithDisruption = new Dictionary<Line, List<Note>>();
            foreach (Line line in ProfileManager.Instance.FavouriteLines.Where(disruptions.ContainsKey).Distinct())
                favouriteLineWithDisruption[line] = disruptions[line];

            _disruptionDetailWrapper.Children.Clear();
            _disruptionDetailWrapper.RowDefinitions.Clear();
            bool any = favouriteLineWithDisruption.Count > 0;
            if (any)
                AddDisruptionsToLayout(favouriteLineWithDisruption);
            else
                _hintLabel.Text = Common.I18n.I18n.Get("PersonalArea_DisruptionNone");
            _disruptionDetailWrapper.IsVisible = any;
            _hintLabel.IsVisible = !any;
        }
    }
}
