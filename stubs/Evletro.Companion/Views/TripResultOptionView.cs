// Stands in for the vendor framework library: the first / earlier / later / last bar under the trip results.
using System;
using Com.Evletro.Common.Util;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Views
{
    /// <summary>The first / earlier / later / last bar under the trip results.</summary>
    public class TripResultOptionView : Grid
    {
        public enum TripResultOption { First, Earlier, Later, Last }

        private bool _areButtonsVisible = true;

        public event EventHandler<TripResultOption> OptionTapped;

        public TripResultOptionView()
        {
            InitLayout();
            InitContent();
        }

        /// <summary>The app's option bar, found by the resolver.</summary>
        public static TripResultOptionView CreateInstance() => InstanceResolver.Create<TripResultOptionView>();

        public bool AreButtonsVisible
        {
            get => _areButtonsVisible;
            set { _areButtonsVisible = value; OnPropertyChanged(); }
        }

        protected virtual void InitLayout()
        {
        }

        protected virtual void InitContent()
        {
            SetSelectionView();
            SetPullHandlerView();
            Children.Add(GetEarlierView(), 0, 0);
            Children.Add(GetLaterView(), 1, 0);
        }

        protected virtual View GetEarlierView() => OptionLabel("<", Earlier_Tapped);

        protected virtual View GetLaterView() => OptionLabel(">", Later_Tapped);

        private static View OptionLabel(string text, EventHandler tapped)
        {
            var label = new Label { Text = text };
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            label.GestureRecognizers.Add(tap);
            return label;
        }

        /// <summary>On a phone this marks the chosen option; the bar here has no selection state.</summary>
        protected void SetSelectionView()
        {
        }

        /// <summary>On a phone this adds the pull handle for swiping; the bar here is tapped only.</summary>
        protected void SetPullHandlerView()
        {
        }

        protected void First_Tapped(object sender, EventArgs e) => OptionTapped?.Invoke(this, TripResultOption.First);
        protected void Earlier_Tapped(object sender, EventArgs e) => OptionTapped?.Invoke(this, TripResultOption.Earlier);
        protected void Later_Tapped(object sender, EventArgs e) => OptionTapped?.Invoke(this, TripResultOption.Later);
        protected void Last_Tapped(object sender, EventArgs e) => OptionTapped?.Invoke(this, TripResultOption.Last);
    }
}
