/*
 * Shows one tappable option as a centred, localized label and runs the item's commands when any
 * part of the item is tapped.
 */
using System.Windows.Input;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Views.Point;
using Xamarin.Forms;

namespace BravoVo.Views
{
    public class RALSATOOdvOptionViewItem : OdvOptionViewItem
    {
        public RALSATOOdvOptionViewItem(string tag, ICommand[] commands) : base(tag, commands)
        {
        }

        protected override void InitContent()
        {
            Padding = new Thickness(0, 8, 0, 8);
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            VerticalOptions = LayoutOptions.CenterAndExpand;

            var optionLabel = new Label
            {
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                TextColor = (Color)Application.Current.Resources["OptionTextColor"],
                Text = I18n.Get("OdvDetailOption_" + Tag),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,

            }.SetAutomationProperties("OdvOptionView.View." + Tag + ".Label." + Tag);

            Children.Add(optionLabel);

            var tap = new TapGestureRecognizer();
            // The sender and event arguments are ignored, and every tap calls FireCommands.
            tap.Tapped += (s,e) =>
            {
                FireCommands();
            };
            GestureRecognizers.Add(tap);

        }
    }
}
