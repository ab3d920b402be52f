using System;
using System.Globalization;

namespace Prisarex.AstronomyV2.UI.Helpers
{
    public static class DateHelper
    {
        /// <summary>
        /// Converts WMI date time CIM datetime to date time
        /// </summary>
        /// <param name="dtmDate">WMI CIM DateTime value</param>
        /// <param name="convertTimezone">if true converts to client time</param>
        public static DateTime WmiStringToDate(string dtmDate, bool convertTimezone)
        {
            string strDate;
            if (dtmDate.Substring(4, 1) == "0")
            {
                strDate = dtmDate.Substring(5, 1) + "/";
            }
            else
            {
                strDate = dtmDate.Substring(4, 2) + "/";
            }
            if (dtmDate.Substring(6, 1) == "0")
            {
                strDate += dtmDate.Substring(7, 1) + "/";
            }
            else
            {
                strDate += dtmDate.Substring(6, 2) + "/";
            }
            strDate += dtmDate.Substring(0, 4) + " " + dtmDate.Substring(8, 2) + ":" + dtmDate.Substring(10, 2) + ":" +
                       dtmDate.Substring(12, 2);

            var tempTime = Convert.ToDateTime(strDate, CultureInfo.InvariantCulture);
            DateTime dtDate = tempTime;
            if (convertTimezone)
            {
                dtDate = ConvertTimeZone(tempTime);
            }
            return dtDate;
        }

        public static string ConvertHms(double value)
        {
            //format is dd:hh:mm:ss
            string ret = "00:00:00:00";
            // Zero gives "00:00:00:00". 90061 s gives "01:01:01:01", and more than 99 days widens
            // the day field.
            if (!value.Equals(0))
            {
                var ts = TimeSpan.FromSeconds(value);
                ret = Math.Floor(ts.TotalDays).ToString("00") + ":" + ts.Hours.ToString("00") + ":" +
                      ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
            }
            return ret;
        }

        public static DateTime ConvertTimeZone(DateTime date)
        {
            DateTime convertedDateTime = date;

            int yr = convertedDateTime.Year;
            int mnt = convertedDateTime.Month;
            int day = convertedDateTime.Day;
            int hr = convertedDateTime.Hour;
            int min = convertedDateTime.Minute;
            int sec = convertedDateTime.Second;
            // The Kind is forced to Utc, so ConvertTime accepts it with a UTC source whatever the
            // input Kind. Milliseconds are dropped.
            var newdate = new DateTime(yr, mnt, day, hr, min, sec, DateTimeKind.Utc);
            var src = TimeZoneInfo.Utc;
            // Find the local time zone
            var dest = TimeZoneInfo.Local;

            //Convert it to local time
            convertedDateTime = TimeZoneInfo.ConvertTime(newdate, src, dest);

            return convertedDateTime;
        }
    }
}
