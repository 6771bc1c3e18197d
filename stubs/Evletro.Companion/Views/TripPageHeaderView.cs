// Stands in for the vendor framework library: the header of the trip search page.
using System;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Template.Page;
using Com.Evletro.Companion.ViewModels.Point;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Views
{
    public enum TripPageType { TRIPFINDER, DEPARTURE_BOARD }

    /// <summary>Origin, destination and date/time of a trip search; the app lays it out in Init.</summary>
    public class TripPageHeaderView : Grid
    {
        protected TripPageType _tripType;
        protected DateTimeButton _dateTimeButton;
        protected ChangedSettingsView _changedSettingsView;
        private readonly string _originHint, _destinationHint;

        public event EventHandler SearchClicked;

        public TripPageHeaderView(TripPageType tripPageType)
        {
            _tripType = tripPageType;
            Init();
            // What the inputs show before a point is chosen.
            _originHint = OriginPointInput.Text;
            _destinationHint = DestinationPointInput.Text;
        }

        /// <summary>The app's header, found by the resolver.</summary>
        public static TripPageHeaderView CreateInstance(TripPageType tripPageType) => InstanceResolver.Create<TripPageHeaderView>(tripPageType);

        public OdvInputView OriginPointInput { get; set; }
        public OdvInputView DestinationPointInput { get; set; }

        /// <summary>The app lays out the header: the point inputs, _dateTimeButton, the swap and search controls.</summary>
        protected virtual void Init() { }

        protected virtual View GetRefreshView() => null;

        /// <summary>Shows the chosen points (kept under "Origin" and "Destination"), else the hints, and the date/time.</summary>
        public void RefreshContent()
        {
            OriginPointInput.Text = PointText("Origin") ?? _originHint;
            DestinationPointInput.Text = PointText("Destination") ?? _destinationHint;
            _dateTimeButton.RefreshButtonContent();
        }

        /// <summary>The chosen point's name as the app's point view model words it.</summary>
        private static string PointText(string key)
        {
            return GlobalDataManager.Instance.GetGlobalValue(key) is Odv point ? OdvViewModel.CreateInstance(point).NameText : null;
        }

        protected void OriginInput_OnClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new OdvSearchPage("Origin"));
        }

        /// <summary>The device's position is not available on this platform, so the origin is chosen by search.</summary>
        protected void OriginInput_OnCurrentPositionClick(object sender, EventArgs e)
        {
            OriginInput_OnClick(sender, e);
        }

        protected void DestinationInput_OnClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new OdvSearchPage("Destination"));
        }

        /// <summary>Swaps origin and destination.</summary>
        protected void ReturnTrip_Tapped(object sender, EventArgs e)
        {
            object origin = GlobalDataManager.Instance.GetGlobalValue("Origin");
            GlobalDataManager.Instance.SetGlobalValue("Origin", GlobalDataManager.Instance.GetGlobalValue("Destination"));
            GlobalDataManager.Instance.SetGlobalValue("Destination", origin);
            RefreshContent();
        }

        /// <summary>The trip settings page is not part of this app; the hint only shows that settings differ.</summary>
        protected void ChangedSettingsView_OnClick(object sender, EventArgs e)
        {
        }

        /// <summary>The trip search has nothing to refresh.</summary>
        protected void Refresh_Tapped(object sender, EventArgs e)
        {
        }

        protected void InvokeSearchClicked() => SearchClicked?.Invoke(this, EventArgs.Empty);
    }
}
