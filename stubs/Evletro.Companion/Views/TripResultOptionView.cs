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

        // The app lays out the bar; its options call the *_Tapped handlers.

        protected virtual void InitLayout() { }

        protected virtual void InitContent() { }

        protected virtual View GetEarlierView() => null;

        protected virtual View GetLaterView() => null;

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
