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
        /// The bound departure view model's view type as its enum member name ("Normal", "More",
        /// or an app-defined type), "" while no departure view model is bound.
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

        /// <summary>The app builds the entry for the ViewType.</summary>
        protected virtual void InitContent() { }

        private static string GetViewType(object bindingContext)
        {
            return bindingContext is DepartureViewModelSimple model ? model.ViewType.ToString() : "";
        }
    }
}
