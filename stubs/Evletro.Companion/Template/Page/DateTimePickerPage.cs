// Stands in for the vendor framework library: the date/time picker; the choice is kept in the GlobalDataManager under "DateTimeSetting".
using System;
using System.Globalization;
using Com.Evletro.Common.Efa.Content;
using Com.Evletro.Common.Util;
using Xamarin.Forms;
using I18n = Com.Evletro.Common.I18n.I18n;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>Date ("dd.MM.yyyy"), time ("HH:mm") and, when enabled, departure or arrival; OK stores the choice and closes.</summary>
    public class DateTimePickerPage : ContentPage
    {
        /// <summary>Which search the date and time are for.</summary>
        public enum Purpose { DEPARTURE_MONITOR, TRIP_SEARCH }

        private readonly Entry _date;
        private readonly Entry _time;
        private readonly Label _error = new Label { IsVisible = false, AutomationId = "DateTimePicker.Error" };
        private bool _isDeparture;

        public DateTimePickerPage(Purpose purpose, bool isDepArrChoiceEnabled)
        {
            Title = I18n.Get("DateTimePickerPage_Title");
            var setting = GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting") as DateTimeSetting ?? new DateTimeSetting();
            _isDeparture = setting.IsDeparture;
            DateTime shown = setting.DateTime;
            _date = new Entry { Text = shown.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture), AutomationId = "DateTimePicker.Date" };
            _time = new Entry { Text = shown.ToString("HH:mm", CultureInfo.InvariantCulture), AutomationId = "DateTimePicker.Time" };
            var layout = new StackLayout { Padding = 12, Children = { _date, _time } };

            if (isDepArrChoiceEnabled)
            {
                var depArr = new Button { Text = DepArrText(), AutomationId = "DateTimePicker.DepArr" };
                depArr.Clicked += (s, e) =>
                {
                    _isDeparture = !_isDeparture;
                    depArr.Text = DepArrText();
                };
                layout.Children.Add(depArr);
            }

            var now = new Button { Text = I18n.Get("Now"), AutomationId = "DateTimePicker.Now" };
            now.Clicked += (s, e) => Store(new DateTimeSetting { IsDeparture = _isDeparture });
            var ok = new Button { Text = I18n.Get("DateTimePicker_Ok"), AutomationId = "DateTimePicker.Ok" };
            ok.Clicked += (s, e) => Ok();
            layout.Children.Add(_error);
            layout.Children.Add(now);
            layout.Children.Add(ok);
            Content = new ScrollView { Content = layout };
        }

        private string DepArrText() => I18n.Get(_isDeparture ? "DateTime_Departure" : "DateTime_Arrival");

        private void Ok()
        {
            if (!DateTime.TryParseExact(_date.Text?.Trim(), "d.M.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date)
                || !DateTime.TryParseExact(_time.Text?.Trim(), "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time))
            {
                _error.Text = I18n.Get("DateTimePicker_Invalid");
                _error.IsVisible = true;
                return;
            }
            Store(new DateTimeSetting { Date = date, Time = time.TimeOfDay, IsDeparture = _isDeparture });
        }

        private void Store(DateTimeSetting setting)
        {
            GlobalDataManager.Instance.SetGlobalValue("DateTimeSetting", setting);
            Navigation.PopAsync();
        }
    }
}
