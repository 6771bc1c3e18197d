// Stands in for the vendor framework library: the filters of the disruption page.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util.Helpers;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Disruption
{
    /// <summary>
    /// A filter of the disruption list that the user switches on and off; ChangeCommand toggles
    /// it, updates its view and raises Changed.
    /// </summary>
    public abstract class DisruptionFilter
    {
        public string Name { get; }
        public bool IsActive { get; private set; }
        public ICommand ChangeCommand { get; }
        public event EventHandler Changed;

        protected DisruptionFilter(string name, bool isActive)
        {
            Name = name;
            IsActive = isActive;
            ChangeCommand = new Command(() =>
            {
                IsActive = !IsActive;
                Refresh();
                Changed?.Invoke(this, EventArgs.Empty);
            });
        }

        public abstract View GetView();

        /// <summary>Shows the current IsActive state in the view.</summary>
        protected abstract void Refresh();
    }

    /// <summary>
    /// Keeps the disruptions valid from within [minValidFrom, maxValidFrom] (stamps: ms of
    /// DateTime.Ticks); shown as its name, underlined while active.
    /// </summary>
    public class DisruptionDateTimeFilter : DisruptionFilter
    {
        public double MinValidFrom { get; }
        public double MaxValidFrom { get; }

        private View _view;
        private Label _label;
        private BoxView _underline;

        public DisruptionDateTimeFilter(string name, double minValidFrom, double maxValidFrom, bool isActive) : base(name, isActive)
        {
            MinValidFrom = minValidFrom;
            MaxValidFrom = maxValidFrom;
        }

        protected virtual Color NormalColor => Color.Default;

        /// <summary>The underline colour; null means the normal colour.</summary>
        protected virtual Color? UnderlineColor => null;

        public bool Matches(Note note)
        {
            if (note?.ValidFrom == null)
                return false;
            long stamp = note.ValidFrom.Value.Ticks / 10000;
            return stamp >= MinValidFrom && stamp <= MaxValidFrom;
        }

        public override View GetView()
        {
            if (_view == null)
            {
                _label = new Label { Text = Name, TextColor = NormalColor, HorizontalOptions = LayoutOptions.Center }
                    .SetAutomationProperties("DisruptionPage.Label.DateTimeFilter." + Name);
                _underline = new BoxView { HeightRequest = 2, Color = UnderlineColor ?? NormalColor };
                var layout = new StackLayout { Spacing = 2, Padding = new Thickness(8, 4) };
                layout.Children.Add(_label);
                layout.Children.Add(_underline);
                layout.GestureRecognizers.Add(new TapGestureRecognizer { Command = ChangeCommand });
                _view = layout;
                Refresh();
            }
            return _view;
        }

        protected override void Refresh()
        {
            if (_view == null)
                return;
            _label.FontAttributes = IsActive ? FontAttributes.Bold : FontAttributes.None;
            _underline.IsVisible = IsActive;
        }
    }

    /// <summary>
    /// Keeps the disruptions of lines whose mode is in filterMOTs; shown as the mode's icon.
    /// </summary>
    public class DisruptionMOTFilter : DisruptionFilter
    {
        protected int _key;
        protected List<int> _filterMOTs;
        protected Image _image;

        public DisruptionMOTFilter(int key, List<int> filterMOTs, string name, bool isActive) : base(name, isActive)
        {
            _key = key;
            _filterMOTs = filterMOTs ?? new List<int>();
            _image = new Image();
        }

        public int Key => _key;

        public bool Matches(Line line) => line != null && _filterMOTs.Contains(line.MotTypeOrCode);

        public override View GetView()
        {
            _image.Source = ImageHelper.GetImageSource(GenerateIconName(), false);
            _image.HeightRequest = 24;
            _image.WidthRequest = 24;
            _image.SetAutomationProperties("DisruptionPage.Image.MotFilter" + _key);
            _image.GestureRecognizers.Add(new TapGestureRecognizer { Command = ChangeCommand });
            return _image;
        }

        /// <summary>"mot_&lt;key&gt;" while active, "mot_&lt;key&gt;_inactive" otherwise.</summary>
        protected string GenerateIconName()
        {
            return "mot_" + _key + (IsActive ? "" : "_inactive");
        }

        protected override void Refresh()
        {
            _image.Source = ImageHelper.GetImageSource(GenerateIconName(), false);
        }
    }
}
