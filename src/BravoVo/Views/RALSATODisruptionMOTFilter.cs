/*
 * Provides the view for one mode-of-transport filter toggle: a 44-unit square grid whose 10-unit
 * padding leaves exactly 24 units for the 24-unit filter icon.
 */
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.Efa.Controller.Disruption;
using Com.Evletro.Companion.Efa.Enums;
using Com.Evletro.Companion.Efa.Models.Disruption;
using Com.Evletro.Companion.Efa.Views.Disruption;
using System.Collections.Generic;
using Xamarin.Forms;
using static Com.Evletro.Common.Util.CommonEnum;

namespace BravoVo.Views
{
    public class RALSATODisruptionMOTFilter :DisruptionMOTFilter
    {

        /// <summary>
        /// All arguments are passed unchanged to the base filter.
        /// </summary>
        public RALSATODisruptionMOTFilter(int key, List<int> filterMOTs, string name, bool isActive) : base(key, filterMOTs, name, isActive)
        {
            
        }

        public override View GetView()
        {
            Grid gridOuter = new Grid()
            {
                HeightRequest = 44,
                WidthRequest = 44,
                Padding = new Thickness(10),
                RowSpacing = 0,
            };

            _image.Source = ImageHelper.GetImageSource(GenerateIconName(), false);
            _image.HorizontalOptions = LayoutOptions.Center;
            _image.HeightRequest = 24;
            _image.WidthRequest = 24;
            // The automation id ends with the filter key, so key 3 gives
            // DisruptionPage.Image.MotFilter3.
            _image.SetAutomationProperties("DisruptionPage.Image.MotFilter" + _key);

            gridOuter.Children.Add(_image, 0, 0);

            // The tap is attached to the image, not the grid, so only the icon itself triggers
            // ChangeCommand and the padding does not.
            TapGestureRecognizer tapped = new TapGestureRecognizer();
            tapped.Command = ChangeCommand;
            _image.GestureRecognizers.Add(tapped);

            return gridOuter;
        }
    }
}
