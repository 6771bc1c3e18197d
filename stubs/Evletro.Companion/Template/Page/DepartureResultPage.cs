// Stands in for the vendor framework library: the departure results page.
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Content;
using Com.Evletro.Common.Efa.Server;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Views.Departures;
using Com.Evletro.Companion.ViewModels.Departures;
using Com.Evletro.Companion.Views;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>
    /// The departures at the chosen departure point ("DeparturePoint") from the chosen time
    /// ("DateTimeSetting", else now): the app's header with its filter row, then the app's
    /// departure rows and a last row that loads more. Tapping a departure opens its detail.
    /// </summary>
    public class DepartureResultPage : ContentPage
    {
        /// <summary>Departures asked for at first and added by each "more".</summary>
        public const int PageSize = 10;

        private readonly DeparturePageHeaderView _header;
        private readonly ListView _list;
        private readonly HashSet<int> _hiddenModes = new HashSet<int>();
        private List<Departure> _departures = new List<Departure>();
        private Odv _point;
        private int _count = PageSize;

        public DepartureResultPage()
        {
            Title = Common.I18n.I18n.Get("DepartureResultPage_Title");
            _header = DeparturePageHeaderView.CreateInstance(DeparturePageHeaderView.DeparturePageType.DepartureResult, true);
            _header.RefreshClicked += (s, e) => Load(PageSize);
            _list = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() => new ViewCell { View = InstanceResolver.Create<DepartureView>() })
            };
            _list.ItemTapped += List_ItemTapped;
            _list.AutomationId = "DepartureResultPage.ListView";
            Content = new StackLayout { Spacing = 0, Children = { _header, _list } };
            Load(PageSize);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _header.RefreshContent();
            // A departure point chosen anew through the header's stop search is asked for at once.
            if (GlobalDataManager.Instance.GetGlobalValue("DeparturePoint") != _point)
                Load(PageSize);
        }

        /// <summary>Asks the journey server for the first count departures and shows them.</summary>
        private void Load(int count)
        {
            _count = count;
            _point = GlobalDataManager.Instance.GetGlobalValue("DeparturePoint") as Odv;
            var dts = GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting") as DateTimeSetting;
            _departures = JourneyServer.Instance.GetDepartures(_point, dts?.DateTime ?? DateTime.Now, count);
            FillFilters();
            FillList();
        }

        /// <summary>One filter per mode of transport among the departures; a tap shows or hides that mode.</summary>
        private void FillFilters()
        {
            WrapLayout layout = _header.DepartureFilterLayout;
            if (layout == null)
                return;
            layout.Children.Clear();
            foreach (int mode in _departures.Select(d => d.Line.MotTypeOrCode).Distinct().OrderBy(m => m))
            {
                var item = new DepartureFilterItem(mode) { IsActive = !_hiddenModes.Contains(mode) };
                var filter = InstanceResolver.Create<DepartureFilterView>();
                filter.BindingContext = item;
                filter.AutomationId = "DepartureResultPage.DepartureFilter." + mode;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) =>
                {
                    item.IsActive = !item.IsActive;
                    if (item.IsActive)
                        _hiddenModes.Remove(mode);
                    else
                        _hiddenModes.Add(mode);
                    FillList();
                };
                filter.GestureRecognizers.Add(tap);
                layout.Children.Add(filter);
            }
        }

        private void FillList()
        {
            var rows = _departures.Where(d => !_hiddenModes.Contains(d.Line.MotTypeOrCode))
                .Select(d => DepartureViewModel.CreateInstance(DepartureViewType.Normal, d)).ToList();
            rows.Add(DepartureViewModel.CreateInstance(DepartureViewType.More, null));
            _list.ItemsSource = rows;
        }

        private void List_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            _list.SelectedItem = null;
            var row = e.Item as DepartureViewModel;
            if (row == null)
                return;
            if (row.ViewType == DepartureViewType.More)
                Load(_count + PageSize);
            else
                Navigation.PushAsync(new DepartureDetailPage(row.Departure));
        }
    }
}
