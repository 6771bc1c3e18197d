// Stands in for the vendor framework library: the stop search page; the chosen point is kept in the GlobalDataManager under the given key.
using System.Linq;
using System.Windows.Input;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Server;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Efa.Views.Point;
using Com.Evletro.Companion.ViewModels.Point;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>
    /// Typing asks the stop finder; each result is the app's OdvView bound to the app's OdvViewModel, and tapping
    /// one chooses it for the key and goes back. While nothing is listed, the point already chosen for the key is
    /// shown with its option row (departures from here, save as favourite).
    /// </summary>
    public class OdvSearchPage : ContentPage
    {
        private readonly string _globalKey;
        private readonly ListView _results;
        private readonly StackLayout _chosen = new StackLayout();

        public OdvSearchPage(string globalKey)
        {
            _globalKey = globalKey;
            Title = Common.I18n.I18n.Get("OdvSearchPage_Title");
            var entry = new Entry { Placeholder = Common.I18n.I18n.Get("OdvSearch_Hint"), AutomationId = "OdvSearch.Entry" };
            entry.TextChanged += (s, e) => Search(e.NewTextValue);
            _results = new ListView
            {
                HasUnevenRows = true,
                AutomationId = "OdvSearch.Results",
                ItemTemplate = new DataTemplate(() => new ViewCell { View = InstanceResolver.Create<OdvView>() })
            };
            _results.ItemTapped += (s, e) => Choose(((OdvViewModel)e.Item).Odv);
            ShowChosen();
            Content = new StackLayout { Children = { entry, _chosen, _results } };
        }

        private void Search(string text)
        {
            var found = JourneyServer.Instance.FindStops(text).Select(OdvViewModel.CreateInstance).ToList();
            _results.ItemsSource = found;
            _chosen.IsVisible = found.Count == 0;
        }

        private void Choose(Odv odv)
        {
            GlobalDataManager.Instance.SetGlobalValue(_globalKey, odv);
            Navigation.PopAsync();
        }

        /// <summary>The point chosen for the key, tappable to keep it, with the options under it.</summary>
        private void ShowChosen()
        {
            _chosen.Children.Clear();
            if (!(GlobalDataManager.Instance.GetGlobalValue(_globalKey) is Odv odv))
                return;
            OdvView view = InstanceResolver.Create<OdvView>();
            OdvViewModel model = OdvViewModel.CreateInstance(odv);
            view.BindingContext = model;
            var keep = new TapGestureRecognizer();
            keep.Tapped += (s, e) => Choose(odv);
            view.GestureRecognizers.Add(keep);
            var options = new StackLayout { Orientation = StackOrientation.Horizontal, AutomationId = "OdvSearch.Options" };
            options.Children.Add(Option("departures", new Command(() =>
            {
                GlobalDataManager.Instance.SetGlobalValue("DeparturePoint", odv);
                Navigation.PushAsync(new DepartureResultPage());
            })));
            if (!model.IsFavourite)
            {
                options.Children.Add(Option("favourite", new Command(() =>
                {
                    model.FavouriteClickCommand.Execute(null);
                    ShowChosen();
                })));
            }
            _chosen.Children.Add(view);
            _chosen.Children.Add(options);
        }

        private static OdvOptionViewItem Option(string tag, ICommand command)
        {
            return InstanceResolver.Create<OdvOptionViewItem>(tag, new[] { command });
        }
    }
}
