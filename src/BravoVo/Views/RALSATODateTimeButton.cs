/*
 * Replaces the date/time button's content with a tap-forwarding input view that shows
 * GetIsDepartureText followed by the chosen date and time, read from the global settings store on
 * each refresh.
 */
using Com.Evletro.Common.Efa.Content;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Views;
using Xamarin.Forms;

namespace BravoVo.Views
{
    public class RALSATODateTimeButton : DateTimeButton
    {
        private OdvInputView _fakeDateTimeInputView;

        public RALSATODateTimeButton()
        {
        }

        protected override void Init()
        {
            // Taps on the input view run the base Button_Tapped, so the button's behaviour is
            // kept.
            _fakeDateTimeInputView = new OdvInputView(OdvInputView.OdvInputType.DepartureTime) {HeightRequest = 36, CurrentPositionImageVisible = false};
            _fakeDateTimeInputView.OnClick += Button_Tapped;
            Content = _fakeDateTimeInputView;
        }

        public override void RefreshButtonContent()
        {
            // Read again on every refresh; a null setting falls through to Now.
            _dts = (DateTimeSetting) GlobalDataManager.Instance.GetGlobalValue("DateTimeSetting");
            _fakeDateTimeInputView.Text = GetIsDepartureText() + " " + GetDateTimeText();
        }

        protected string GetDateTimeText()
        {
            string text = "";

            var culture = I18n.CULTURE;
            
            // A date without a time, or a time without a date, also shows Now.
            if (_dts != null && _dts.Date.HasValue && _dts.Time.HasValue)
            {
                var dt = new System.DateTime(_dts.Date.Value.Year, _dts.Date.Value.Month, _dts.Date.Value.Day,
                        _dts.Time.Value.Hours, _dts.Time.Value.Minutes, 0);
                // The dots in dd.MM.yy are literal, while the weekday name and the short time
                // follow I18n.CULTURE.
                text = dt.ToString("ddd", culture) + ", " + dt.ToString("dd.MM.yy", culture) + ", " + dt.ToString("t", culture);
            }
            else
            {
                text = I18n.Get("Now");
            }

            return text;
        }
    }
}
