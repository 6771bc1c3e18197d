// Stands in for the vendor framework library: the departure board entry view.
using Com.Evletro.Companion.ViewModels.Departures;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Departures
{
    /// <summary>
    /// One departure board entry. The layout is built by InitContent, from the constructor and
    /// again whenever the binding context (a departure view model) changes, since the view model
    /// decides the ViewType.
    /// </summary>
    public class DepartureView : ContentView
    {
        protected Grid _rootGrid;

        /// <summary>
        /// "More" for the entry that loads more departures, "Normal" for any other departure view
        /// model, "" while no departure view model is bound.
        /// </summary>
        public string ViewType { get; private set; } = "";

        public DepartureView()
        {
            _rootGrid = new Grid();
            Content = _rootGrid;
            InitContent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ViewType = GetViewType(BindingContext);
            InitContent();
        }

        /// <summary>
        /// The framework's own entry: planned time and line text. Apps replace it.
        /// </summary>
        protected virtual void InitContent()
        {
            _rootGrid.Children.Clear();
            if (ViewType == "")
                return;
            var label = new Label();
            label.SetBinding(Label.TextProperty, ViewType == DepartureViewType.More.ToString() ? "MoreViewLabel" : "PlannedDepartureTime");
            _rootGrid.Children.Add(label);
        }

        private static string GetViewType(object bindingContext)
        {
            DepartureViewType? type = null;
            if (bindingContext is DepartureViewModel model)
                type = model.ViewType;
            else if (bindingContext is DepartureViewModelSimple simple)
                type = simple.ViewType;
            if (type == null)
                return "";
            // App-defined view types (such as an overview) are drawn like a normal entry.
            return type == DepartureViewType.More ? DepartureViewType.More.ToString() : DepartureViewType.Normal.ToString();
        }
    }
}
