// Stands in for the vendor framework library: date/time, image and main-thread helpers.
using System;
using System.Linq;
using System.Reflection;
using Com.Evletro.Common.I18n;
using Xamarin.Forms;

namespace Com.Evletro.Common.Util.Helpers
{
    /// <summary>A stamp is milliseconds of DateTime.Ticks (Ticks / 10000).</summary>
    public static class DateTimeHelper
    {
        // -1 is the model's "no time" (an unmonitored realtime); like any stamp before the first it means the first moment.
        private static DateTime ToDateTime(long stamp) => new DateTime(Math.Max(0, stamp) * 10000);

        /// <summary>The time of day as "HH:mm"; the app asks for 24 hours only (use24Hours true).</summary>
        public static string GetTimeString(long stamp, bool use24Hours) => GetTimeString(stamp, "HH:mm");

        public static string GetTimeString(long stamp, string format)
        {
            return ToDateTime(stamp).ToString(format, I18n.I18n.CULTURE);
        }

        public static string GetDateString(long stamp, string format = "dd.MM.yyyy")
        {
            return ToDateTime(stamp).ToString(format, I18n.I18n.CULTURE);
        }

        /// <summary>The date as yyyyMMdd.</summary>
        public static int GetDateAsInt(long stamp)
        {
            DateTime d = ToDateTime(stamp);
            return d.Year * 10000 + d.Month * 100 + d.Day;
        }

        /// <summary>The stamp of a date (yyyyMMdd) at a time of day (HHmm).</summary>
        public static long GetStamp(int dateAsInt, int time)
        {
            var d = new DateTime(dateAsInt / 10000, dateAsInt / 100 % 100, dateAsInt % 100, time / 100, time % 100, 0);
            return d.Ticks / 10000;
        }

        public static long GetDays(long durationMs) => durationMs / 86400000;

        public static long GetMinutes(long durationMs) => durationMs / 60000;

        /// <summary>"45 min", or "1:05 h" from an hour on.</summary>
        public static string GetDurationStringFromDuration(long durationMs)
        {
            long minutes = GetMinutes(durationMs);
            return minutes < 60 ? minutes + " min" : (minutes / 60) + ":" + (minutes % 60).ToString("00") + " h";
        }
    }

    /// <summary>Icons are PNG files bundled in the app's assembly under Resources/Icons.</summary>
    public static class ImageHelper
    {
        public static Assembly AppAssembly { get; set; }

        /// <summary>The icon's image source; tinted icons take the text colour on a phone, which this stand-in has no use for.</summary>
        public static ImageSource GetImageSource(string name, bool tinted = false)
        {
            return string.IsNullOrEmpty(name) ? null : ImageSource.FromFile(name);
        }

        public static bool IconExists(string name)
        {
            return AppAssembly != null && AppAssembly.GetManifestResourceNames().Any(n => n.EndsWith(".Icons." + name + ".png"));
        }

        /// <summary>The icon of a line's mode of transport.</summary>
        public static ImageSource GetLineImageSource(string lineNumber, string net, int motTypeOrCode, string branch = null)
        {
            return GetImageSource("mot_" + motTypeOrCode);
        }
    }

    public static class MainThreadHelper
    {
        public static void InvokeOnMainThread(Action action) => Device.BeginInvokeOnMainThread(action);
    }
}
