using System;

namespace PRIRONOR.Certificates.Common.Utils
{
    public static partial class Extensions
    {
        /// <summary>
        /// The last day of the given date's month, one year later (14 March 2024 gives 31 March
        /// 2025; February follows the later year's length). The time of day is dropped.
        /// </summary>
        public static DateTime GetLastDayOfCurrentMonthNextYear(this DateTime date)
        {
            var firstOfMonth = date.Date.AddDays(1 - date.Day);
            return firstOfMonth.AddYears(1).AddMonths(1).AddDays(-1);
        }
    }
}
