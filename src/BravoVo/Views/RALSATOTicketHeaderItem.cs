using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Xamarin.Forms;

namespace BravoVo.Views
{
    /// <summary>
    /// One section title in the ticket list's header bar. Tapping it activates it: its command
    /// shows the section's tickets, then the title is highlighted.
    /// </summary>
    public class RALSATOTicketHeaderItem : ContentView
    {
        private readonly Label _titleLabel;
        private readonly Command _command;

        public RALSATOTicketHeaderItem(string sectionTitle, Command command)
        {
            _command = command;
            _titleLabel = new Label
            {
                Text = I18n.Get(sectionTitle),
                Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            }
            .SetAutomationProperties("RALSATOTicketHeaderItem.Label." + sectionTitle);
            VerticalOptions = LayoutOptions.FillAndExpand;
            Content = _titleLabel;

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) => ActivateView();
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// The command runs first, because it unhighlights every header of the bar; the title is
        /// highlighted after it.
        /// </summary>
        public void ActivateView()
        {
            _command.Execute(null);
            _titleLabel.FontAttributes = FontAttributes.Bold;
            _titleLabel.TextColor = (Color)Application.Current.Resources["PrimaryColor"];
        }

        public void UnHighlightLabel()
        {
            _titleLabel.FontAttributes = FontAttributes.None;
            _titleLabel.TextColor = Color.White;
        }
    }
}
