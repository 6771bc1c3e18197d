// Stands in for the vendor framework library: the chosen search date and time.
using System;

namespace Com.Evletro.Common.Efa.Content
{
    public class DateTimeSetting
    {
        public DateTime? Date { get; set; }
        public TimeSpan? Time { get; set; }
        public bool IsDeparture { get; set; } = true;

        /// <summary>The chosen moment, or now when nothing is chosen.</summary>
        public DateTime DateTime
        {
            get
            {
                DateTime now = System.DateTime.Now;
                DateTime date = Date.HasValue ? Date.Value.Date : now.Date;
                return Time.HasValue ? date + Time.Value : (Date.HasValue ? date + now.TimeOfDay : now);
            }
        }
    }
}
