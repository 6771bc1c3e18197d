// Stands in for the vendor framework library: the date/time picker; the choice is kept in the GlobalDataManager under "DateTimeSetting".
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class DateTimePickerPage : ContentPage
    {
        /// <summary>Which search the date and time are for.</summary>
        public enum Purpose { DEPARTURE_MONITOR, TRIP_SEARCH }

        public DateTimePickerPage(Purpose purpose, bool isDepArrChoiceEnabled)
        {
            Title = Common.I18n.I18n.Get("DateTimePickerPage_Title");
        }
    }
}
