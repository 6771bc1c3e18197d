// Stands in for the vendor framework library: the departure filter button.
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Departures
{
    /// <summary>
    /// The filter button on the departure page; its binding context is the filter view model
    /// with a FilterImageSource.
    /// </summary>
    public class DepartureFilterView : ContentView
    {
        public DepartureFilterView()
        {
            InitContent();
        }

        protected virtual void InitContent()
        {
            var image = new Image { HeightRequest = 24, WidthRequest = 24 };
            image.SetBinding(Image.SourceProperty, "FilterImageSource");
            Content = image;
        }
    }
}
