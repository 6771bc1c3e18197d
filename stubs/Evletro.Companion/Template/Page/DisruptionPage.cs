// Stands in for the vendor framework library: the disruption page.
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Server;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Models.Disruption;
using Com.Evletro.Companion.Efa.Views.Disruption;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>
    /// The lines with disruption notes from the journey server: a mode filter per mode of those lines (all on),
    /// the date filters "current" (valid from now or earlier, chosen) and "planned" (valid from later), and a
    /// row per line that has notes passing both, with its notes and reports in the chosen window. Tapping a row
    /// opens the line's notes (then its reports).
    /// </summary>
    public class DisruptionPage : ContentPage
    {
        private readonly Dictionary<Line, List<Note>> _notes;
        private readonly Dictionary<Line, List<Note>> _reports;
        private readonly List<DisruptionMOTFilter> _motFilters = new List<DisruptionMOTFilter>();
        private readonly List<DisruptionDateTimeFilter> _dateFilters = new List<DisruptionDateTimeFilter>();
        private readonly EvletroListView _list;

        public DisruptionPage()
        {
            Title = Common.I18n.I18n.Get("DisruptionPage_Title");
            _notes = JourneyServer.Instance.GetDisruptions();
            _reports = JourneyServer.Instance.GetDisruptionReports();

            var motRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            foreach (int mode in _notes.Keys.Select(l => l.MotTypeOrCode).Distinct().OrderBy(m => m))
            {
                var filter = InstanceResolver.Create<DisruptionMOTFilter>(mode, new List<int> { mode }, "mot_" + mode, true);
                filter.Changed += (sender, e) => ShowLines();
                _motFilters.Add(filter);
                motRow.Children.Add(filter.GetView());
            }

            var dateRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            long now = DateTime.Now.Ticks / 10000;
            AddDateFilter(dateRow, "DisruptionPage_Filter_Current", 0, now, true);
            AddDateFilter(dateRow, "DisruptionPage_Filter_Planned", now + 1, double.MaxValue, false);

            _list = new EvletroListView
            {
                ItemTemplate = new DataTemplate(InstanceResolver.Resolve(typeof(DisruptionListViewCell))),
                AutomationId = "DisruptionPage.View.ListView.Results"
            };
            _list.ItemTapped += async (sender, e) =>
            {
                _list.SelectedItem = null;
                var item = (DisruptionListItemViewModel)e.Item;
                await Navigation.PushAsync(new DisruptionLineDetailPage(item.Notes.Concat(item.Reports).ToList(), item.Line));
            };
            ShowLines();
            Content = new StackLayout { Children = { motRow, dateRow, _list } };
        }

        private void AddDateFilter(StackLayout row, string key, double minValidFrom, double maxValidFrom, bool isActive)
        {
            var filter = InstanceResolver.Create<DisruptionDateTimeFilter>(Common.I18n.I18n.Get(key), minValidFrom, maxValidFrom, isActive);
            filter.Changed += (sender, e) =>
            {
                foreach (var other in _dateFilters.Where(f => f != filter))
                    other.IsActive = false;
                ShowLines();
            };
            _dateFilters.Add(filter);
            row.Children.Add(filter.GetView());
        }

        private void ShowLines()
        {
            var window = _dateFilters.First(f => f.IsActive);
            var items = new List<DisruptionListItemViewModel>();
            foreach (var entry in _notes.Where(e => _motFilters.Any(f => f.IsActive && f.Matches(e.Key))))
            {
                var notes = entry.Value.Where(window.Matches).ToList();
                if (notes.Count == 0)
                    continue;
                var reports = _reports.TryGetValue(entry.Key, out var all) ? all.Where(window.Matches).ToList() : new List<Note>();
                items.Add(new DisruptionListItemViewModel(entry.Key, notes, reports));
            }
            _list.ItemsSource = items;
        }
    }
}
