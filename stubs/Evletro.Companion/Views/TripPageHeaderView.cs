// Stands in for the vendor framework library: the header of the trip search page.
using System;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Views;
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
        public event EventHandler RefreshClicked;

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

        protected virtual void Init()
        {
            OriginPointInput = new OdvInputView(OdvInputView.OdvInputType.ORIGIN);
            OriginPointInput.OnClick += OriginInput_OnClick;
            DestinationPointInput = new OdvInputView(OdvInputView.OdvInputType.DESTINATION);
            DestinationPointInput.OnClick += DestinationInput_OnClick;
            Children.Add(OriginPointInput, 0, 0);
            Children.Add(DestinationPointInput, 0, 1);
            _dateTimeButton = DateTimeButton.CreateInstance();
            _dateTimeButton.Purpose = DateTimePickerPage.Purpose.TRIP_SEARCH;
            Children.Add(_dateTimeButton, 0, 2);
        }

        protected virtual View GetRefreshView()
        {
            var refresh = new Label { Text = "⟳" };
            var tap = new TapGestureRecognizer();
            tap.Tapped += Refresh_Tapped;
            refresh.GestureRecognizers.Add(tap);
            return refresh;
        }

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
            if (!(GlobalDataManager.Instance.GetGlobalValue(key) is Odv point))
                return null;
            OdvViewModel viewModel = InstanceResolver.Create<OdvViewModel>();
            viewModel.Odv = point;
            return viewModel.NameText;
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

        protected void Refresh_Tapped(object sender, EventArgs e) => RefreshClicked?.Invoke(this, EventArgs.Empty);

        protected void InvokeSearchClicked() => SearchClicked?.Invoke(this, EventArgs.Empty);
    }
}
