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

        public event EventHandler OnClick;

        /// <summary>The device's position is not available on this platform (the app hides its image), so this never fires.</summary>
        public event EventHandler OnCurrentPositionClick { add { } remove { } }

        public OdvInputView(OdvInputType type)
        {
            _label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => SendClicked();
            _label.GestureRecognizers.Add(tap);
            Content = _label;
            SetBinding(BackgroundColorProperty, new Binding(nameof(InputBackgroundColor), source: this));
        }

        public string Text { get => _label.Text; set => _label.Text = value; }

        /// <summary>Whether the current-position image shows; the app always hides it.</summary>
        public bool CurrentPositionImageVisible { get; set; }

        public Color InputBackgroundColor { get => (Color)GetValue(InputBackgroundColorProperty); set => SetValue(InputBackgroundColorProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

        public void SendClicked() => OnClick?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Shows the chosen date and time and opens the date/time picker.</summary>
    public class DateTimeButton : ContentView
    {
        protected DateTimeSetting _dts;

        public DateTimeButton()
        {
            Init();
            RefreshButtonContent();
        }

        /// <summary>The app's date/time button, found by the resolver.</summary>
        public static DateTimeButton CreateInstance() => InstanceResolver.Create<DateTimeButton>();

        public DateTimePickerPage.Purpose Purpose { get; set; }
        public Color TextColor { get; set; }
        public bool IsDepArrChoiceEnabled { get; set; } = true;

        // The app builds the button (its tap calls Button_Tapped) and shows the setting ("DateTimeSetting") in it.

        protected virtual void Init() { }

        public virtual void RefreshButtonContent() { }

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
