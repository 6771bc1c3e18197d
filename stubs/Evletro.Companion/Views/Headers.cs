// Stands in for the vendor framework library: the headers of the trip search and departure pages, and the result option bar.
using System;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Template.Page;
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

        public event EventHandler SearchClicked;
        public event EventHandler RefreshClicked;

        public TripPageHeaderView(TripPageType tripPageType)
        {
            _tripType = tripPageType;
            _dateTimeButton = DateTimeButton.CreateInstance();
            _dateTimeButton.Purpose = DateTimePickerPage.Purpose.TRIP_SEARCH;
            Init();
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

        /// <summary>Shows the chosen points (kept under "Origin" and "Destination") and date/time.</summary>
        public void RefreshContent()
        {
            if (GlobalDataManager.Instance.GetGlobalValue("Origin") is Odv origin)
                OriginPointInput.Text = origin.Name;
            if (GlobalDataManager.Instance.GetGlobalValue("Destination") is Odv destination)
                DestinationPointInput.Text = destination.Name;
            _dateTimeButton.RefreshButtonContent();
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
            string originText = OriginPointInput.Text;
            OriginPointInput.Text = DestinationPointInput.Text;
            DestinationPointInput.Text = originText;
        }

        /// <summary>The trip settings page is not part of this app; the hint only shows that settings differ.</summary>
        protected void ChangedSettingsView_OnClick(object sender, EventArgs e)
        {
        }

        protected void Refresh_Tapped(object sender, EventArgs e) => RefreshClicked?.Invoke(this, EventArgs.Empty);

        protected void InvokeSearchClicked() => SearchClicked?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Departure point and date/time of a departure search; the app lays it out in Init.</summary>
    public class DeparturePageHeaderView : Grid
    {
        public enum DeparturePageType { DepartureInput, DepartureResult }

        protected DeparturePageType _departurePageType;
        protected bool _enableDepartureFilterLayout;
        protected DateTimeButton _dateTimeButton;

        public event EventHandler RefreshClicked;

        public DeparturePageHeaderView(DeparturePageType departurePageType, bool enableDepartureFilterLayout)
        {
            _departurePageType = departurePageType;
            _enableDepartureFilterLayout = enableDepartureFilterLayout;
            _dateTimeButton = DateTimeButton.CreateInstance();
            Init();
        }

        /// <summary>The app's header, found by the resolver.</summary>
        public static DeparturePageHeaderView CreateInstance(DeparturePageType departurePageType, bool enableDepartureFilterLayout)
            => InstanceResolver.Create<DeparturePageHeaderView>(departurePageType, enableDepartureFilterLayout);

        public WrapLayout DepartureFilterLayout { get; set; }
        public OdvInputView DeparturePointInput { get; set; }

        protected virtual void Init()
        {
            Children.Add(GetDeparturePointView(), 0, 0);
            Children.Add(_dateTimeButton, 0, 1);
            Children.Add(GetSearchView(), 1, 1);
        }

        protected virtual View GetDeparturePointView()
        {
            DeparturePointInput = new OdvInputView(OdvInputView.OdvInputType.ORIGIN);
            DeparturePointInput.OnClick += DeparturePointInput_OnClick;
            return DeparturePointInput;
        }

        protected virtual View GetSearchView()
        {
            var search = new Label { Text = "⌕" };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                if (GlobalDataManager.Instance.HasGlobalValue("DeparturePoint"))
                    Navigation.PushAsync(new DepartureResultPage());
            };
            search.GestureRecognizers.Add(tap);
            return search;
        }

        /// <summary>Shows the chosen departure point (kept under "DeparturePoint") and date/time.</summary>
        public void RefreshContent()
        {
            if (GlobalDataManager.Instance.GetGlobalValue("DeparturePoint") is Odv point)
                DeparturePointInput.Text = point.Name;
            _dateTimeButton.RefreshButtonContent();
        }

        protected void DeparturePointInput_OnClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new OdvSearchPage("DeparturePoint"));
        }

        /// <summary>The device's position is not available on this platform, so the point is chosen by search.</summary>
        protected void DeparturePointInput_OnCurrentPositionClick(object sender, EventArgs e)
        {
            DeparturePointInput_OnClick(sender, e);
        }

        protected void Refresh_Tapped(object sender, EventArgs e) => RefreshClicked?.Invoke(this, EventArgs.Empty);
    }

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
