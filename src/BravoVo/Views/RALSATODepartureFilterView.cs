/*
 * Replaces the base filter content with a single 24-unit image whose source is bound to
 * FilterImageSource on the binding context, so the icon follows that property.
 */
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.Efa.Views.Departures;
using Com.Evletro.Companion.Extensions;
using Com.Evletro.Companion.ViewModels.Departures;
using Xamarin.Forms;
using Com.Evletro.Common.Views.Behaviors;

namespace BravoVo.Views
{
    public class RALSATODepartureFilterView : DepartureFilterView
    {
        protected override void InitContent()
        {
            var imgFilter = new Image()
            {
                HeightRequest = 24,
                WidthRequest = 24,
                Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(12, 8, 12, 8)
            };
            imgFilter.SetBinding(Image.SourceProperty, "FilterImageSource");
            Content = imgFilter;
        }
    }
}
