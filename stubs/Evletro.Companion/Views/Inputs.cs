// Stands in for the vendor framework library: the input field, date/time button and changed-settings hint of the search headers.
using System;
using Com.Evletro.Common.Efa.Content;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Template.Page;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Views
{
    /// <summary>A tappable field that shows a chosen point (or a hint) and opens the matching search.</summary>
    public class OdvInputView : ContentView
    {
        public enum OdvInputType { ORIGIN, DESTINATION, DepartureTime, RALSATO }

        public static readonly BindableProperty InputBackgroundColorProperty = BindableProperty.Create(nameof(InputBackgroundColor), typeof(Color), typeof(OdvInputView), Color.White);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(OdvInputView), Color.Transparent);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(OdvInputView), Color.Black);

        private readonly Label _label = new Label();
        private readonly Image _currentPositionImage = new Image { Source = ImageSource.FromFile("current_position"), IsVisible = false };

        public event EventHandler OnClick;
        public event EventHandler OnCurrentPositionClick;

        public OdvInputView(OdvInputType type)
        {
            Type = type;
            _label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => SendClicked();
            _label.GestureRecognizers.Add(tap);
            var positionTap = new TapGestureRecognizer();
            positionTap.Tapped += (sender, e) => OnCurrentPositionClick?.Invoke(this, EventArgs.Empty);
            _currentPositionImage.GestureRecognizers.Add(positionTap);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _label, _currentPositionImage } };
            SetBinding(BackgroundColorProperty, new Binding(nameof(InputBackgroundColor), source: this));
        }

        public OdvInputType Type { get; }

        public string Text { get => _label.Text; set => _label.Text = value; }

        public bool CurrentPositionImageVisible { get => _currentPositionImage.IsVisible; set => _currentPositionImage.IsVisible = value; }

        public Color InputBackgroundColor { get => (Color)GetValue(InputBackgroundColorProperty); set => SetValue(InputBackgroundColorProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

        public void SendClicked() => OnClick?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Shows the chosen date and time and opens the date/time picker.</summary>
    public class DateTimeButton : ContentView
    {
        protected DateTimeSetting _dts;
        private readonly Label _label;

        public DateTimeButton()
        {
            if (GetType() == typeof(DateTimeButton))
            {
                _label = new Label();
                var tap = new TapGestureRecognizer();
                tap.Tapped += Button_Tapped;
                _label.GestureRecognizers.Add(tap);
            }
            Init();
            RefreshButtonContent();
        }

        /// <summary>The app's date/time button, found by the resolver.</summary>
        public static DateTimeButton CreateInstance() => InstanceResolver.Create<DateTimeButton>();

        public DateTimePickerPage.Purpose Purpose { get; set; }
        public Color TextColor { get; set; }
        public bool IsDepArrChoiceEnabled { get; set; } = true;

        protected virtual void Init()
        {
            Content = _label;
        }

        public virtual void RefreshButtonContent()
        {
            _dts = (DateTimeSetting)GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting");
            _label.Text = GetIsDepartureText() + " " + (_dts?.Date.HasValue == true ? _dts.DateTime.ToString("g", Common.I18n.I18n.CULTURE) : Common.I18n.I18n.Get("Now"));
        }

        /// <summary>"Abfahrt" or "Ankunft", as the setting says.</summary>
        protected string GetIsDepartureText()
        {
            return Common.I18n.I18n.Get(_dts == null || _dts.IsDeparture ? "DateTime_Departure" : "DateTime_Arrival");
        }

        /// <summary>Opens the date/time picker; the button shows the chosen setting when the picker closes.</summary>
        protected void Button_Tapped(object sender, EventArgs e)
        {
            var picker = new DateTimePickerPage(Purpose, IsDepArrChoiceEnabled);
            picker.Disappearing += (s, args) => RefreshButtonContent();
            Navigation.PushAsync(picker);
        }

        public void SendClicked() => Button_Tapped(this, EventArgs.Empty);
    }

    /// <summary>Tells the user that the trip settings differ from the defaults.</summary>
    public class ChangedSettingsView : ContentView
    {
        private readonly Label _label = new Label();

        public event EventHandler OnClick;

        public ChangedSettingsView()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => SendClicked();
            GestureRecognizers.Add(tap);
            Content = _label;
        }

        /// <summary>When set, only the app's own settings count, not the EFA settings.</summary>
        public bool IgnoreEfaSettings { get; set; }

        public Color TextColor { get => _label.TextColor; set => _label.TextColor = value; }

        public void SendClicked() => OnClick?.Invoke(this, EventArgs.Empty);
    }
}
