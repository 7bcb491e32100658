using System;

namespace DraveRix.Utils
{
    /// <summary>
    /// Turns a date string into month text and "M-d to M-d" ranges. If a string fails to parse,
    /// DateTime.MinValue (January of year 1) is used.
    /// </summary>
    public class DateManager
    {
        public DateManager()
        {
        }

        /// <summary>
        /// 获取月份的全称
        /// </summary>
        /// <param name="dateStr"></param>
        /// <returns>month:8</returns>
        public static string MonthFullName(string dateStr)
        {
            // The value is replaced by TryParse. On failure it becomes MinValue, so no exception
            // is thrown.
            DateTime datetime = new DateTime();
            DateTime.TryParse(dateStr, out datetime);
            // The full month name depends on the current culture, for example "August".
            // The month name is returned as is, with no day part to cut.
            return datetime.ToString("MMMM");
        }

        /// <summary>
        /// 获取日期中的月份
        /// </summary>
        /// <param name="dateStr"></param>
        /// <returns>int</returns>
        public static int Month(string dateStr)
        {
            // An unparsable string returns 1, because MinValue is in January.
            DateTime datetime = new DateTime();
            DateTime.TryParse(dateStr, out datetime);
            return datetime.Month;

        }

        /// <summary>
        ///获取日期中的月份的第一天和最后一天
        /// </summary>
        /// <param name="dateStr"></param>
        /// <returns>1-1 to 1-31</returns>
        public static string MonthStartAndEndDay(string dateStr)
        {
            // The end day accounts for the year. "2024-02-10" gives "2-01 to 2-29".
            DateTime datetime = new DateTime();
            DateTime.TryParse(dateStr, out datetime);
            // The month has no padding but the first day does. August gives "8-01".
            var firstDay = datetime.Month + "-01";
            var endDay = datetime.Month + "-" + DateTime.DaysInMonth(datetime.Year, datetime.Month);

            return firstDay + " to " + endDay;


        }

        /// <summary>
        ///获取日期中的月份的第一天,到当前时间
        /// </summary>
        /// <param name="dateStr"></param>
        /// <returns>1-1 to 1-31</returns>
        public static string MonthStartAndCurrentDay(string dateStr)
        {
            // Ends at the parsed day rather than today. "2024-08-15" gives "8-01 to 8-15", while
            // the day stays unpadded, so "8-5".
            DateTime datetime = new DateTime();
            DateTime.TryParse(dateStr, out datetime);
            var firstDay = datetime.Month + "-01";
            var endDay = datetime.Month + "-" + datetime.Day;

            return firstDay + " to " + endDay;


        }

    }
}
