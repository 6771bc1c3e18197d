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

        /// <summary>Where the result page puts the filters; null unless the layout creates it.</summary>
        public WrapLayout DepartureFilterLayout { get; set; }
        public OdvInputView DeparturePointInput { get; set; }

        protected virtual void Init()
        {
            _dateTimeButton = DateTimeButton.CreateInstance();
            Children.Add(GetDeparturePointView(), 0, 0);
            Children.Add(_dateTimeButton, 0, 1);
            Children.Add(GetSearchView(), 1, 1);
            if (_enableDepartureFilterLayout)
            {
                DepartureFilterLayout = new WrapLayout();
                Children.Add(DepartureFilterLayout, 0, 2);
            }
        }

        protected virtual View GetDeparturePointView()
        {
            DeparturePointInput = new OdvInputView(OdvInputView.OdvInputType.ORIGIN);
            DeparturePointInput.OnClick += DeparturePointInput_OnClick;
            return DeparturePointInput;
        }

        /// <summary>The search control: opens the results once a departure point is chosen.</summary>
        protected virtual View GetSearchView()
        {
            var search = new Image { Source = ImageSource.FromFile("toolbar_search") };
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
