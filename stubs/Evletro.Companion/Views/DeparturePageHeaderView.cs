// Stands in for the vendor framework library: the header of the departure pages.
using System;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Template.Page;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Views
{
    /// <summary>
    /// Departure point and date/time of a departure search (the input page searches, the result
    /// page refreshes and may show the filter row); the app lays it out in Init.
    /// </summary>
    public class DeparturePageHeaderView : Grid
    {
        public enum DeparturePageType { DepartureInput, DepartureResult }

        protected DeparturePageType _departurePageType;
        protected bool _enableDepartureFilterLayout;
        protected DateTimeButton _dateTimeButton;

        /// <summary>The refresh control was tapped; the result page asks again.</summary>
        public event EventHandler RefreshClicked;

        public DeparturePageHeaderView(DeparturePageType departurePageType, bool enableDepartureFilterLayout)
        {
            _departurePageType = departurePageType;
            _enableDepartureFilterLayout = enableDepartureFilterLayout;
            Init();
        }

        /// <summary>The app's header, found by the resolver.</summary>
        public static DeparturePageHeaderView CreateInstance(DeparturePageType departurePageType, bool enableDepartureFilterLayout)
            => InstanceResolver.Create<DeparturePageHeaderView>(departurePageType, enableDepartureFilterLayout);

        /// <summary>Where the result page puts the filters; null unless the app's layout creates it.</summary>
        public WrapLayout DepartureFilterLayout { get; set; }
        public OdvInputView DeparturePointInput { get; set; }

        /// <summary>
        /// The app lays out the header: DeparturePointInput, _dateTimeButton, the search (input page) or refresh
        /// (result page) control and, when enabled, DepartureFilterLayout.
        /// </summary>
        protected virtual void Init() { }

        protected virtual View GetDeparturePointView() => null;

        protected virtual View GetSearchView() => null;

        /// <summary>Shows the chosen departure point (kept under "DeparturePoint") and date/time.</summary>
        public void RefreshContent()
        {
            if (GlobalDataManager.Instance.GetGlobalValue("DeparturePoint") is Odv point)
                DeparturePointInput.Text = point.Name;
            _dateTimeButton.RefreshButtonContent();
        }

        /// <summary>Opens the stop search, which keeps the chosen stop under "DeparturePoint".</summary>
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
}
