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
    /// A filter of the disruption list. ChangeCommand (the tap on its view) calls OnChange and raises
    /// Changed; setting IsActive updates the view.
    /// </summary>
    public abstract class DisruptionFilter
    {
        private bool _isActive;

        public string Name { get; }
        public ICommand ChangeCommand { get; }
        public event EventHandler Changed;

        protected DisruptionFilter(string name, bool isActive)
        {
            Name = name;
            _isActive = isActive;
            ChangeCommand = new Command(() =>
            {
                OnChange();
                Changed?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsActive
        {
            get => _isActive;
            set
            {
                _isActive = value;
                Refresh();
            }
        }

        public abstract View GetView();

        /// <summary>What a tap does: switches the filter on or off.</summary>
        protected virtual void OnChange()
        {
            IsActive = !IsActive;
        }

        /// <summary>Shows the current IsActive state in the view.</summary>
        protected abstract void Refresh();
    }

    /// <summary>
    /// Keeps the notes valid from within [minValidFrom, maxValidFrom] (stamps: ms of DateTime.Ticks; a note
    /// without a start counts as valid from stamp 0). Shown as its name in NormalColor, underlined while
    /// active; a tap selects it (the page deselects the other date filters).
    /// </summary>
    public class DisruptionDateTimeFilter : DisruptionFilter
    {
        private readonly double _minValidFrom;
        private readonly double _maxValidFrom;
        private View _view;
        private Label _label;
        private BoxView _underline;

        public DisruptionDateTimeFilter(string name, double minValidFrom, double maxValidFrom, bool isActive) : base(name, isActive)
        {
            _minValidFrom = minValidFrom;
            _maxValidFrom = maxValidFrom;
        }

        protected virtual Color NormalColor => Color.Default;

        /// <summary>The underline colour; null means the normal colour.</summary>
        protected virtual Color? UnderlineColor => null;

        public bool Matches(Note note)
        {
            long stamp = note.ValidFrom.HasValue ? note.ValidFrom.Value.Ticks / 10000 : 0;
            return stamp >= _minValidFrom && stamp <= _maxValidFrom;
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

        protected override void OnChange()
        {
            IsActive = true;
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
    /// Keeps the lines whose mode is in filterMOTs; shown as the icon GenerateIconName names, which the
    /// filter swaps when it is switched.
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

        public bool Matches(Line line) => _filterMOTs.Contains(line.MotTypeOrCode);

        /// <summary>The app's view: _image (GenerateIconName, tap runs ChangeCommand) in its frame.</summary>
        public override View GetView() => null;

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
