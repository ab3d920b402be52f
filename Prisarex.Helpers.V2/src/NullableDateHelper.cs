namespace Prisarex.Helpers.V2
{
    public static class NullableDateHelper
    {
        /// <summary>
		/// Returns a formatted date string (e.g. "MM/dd/yyyy" or "hh:mm:ss", etc.).
		/// </summary>
		/// <param name="date">Date instance.</param>
		/// <param name="format">Format string (e.g. "MM/dd/yyyy" or "hh:mm:ss").</param>
		/// <param name="convertToUtc">Converts Local Timezone to Universal Timezone. Default is "false".</param>
		/// <returns></returns>
		public static string FormatDate(this DateTime? date, string format, bool convertToUtc = false)
        {
            // DateTime.MinValue is treated the same as null, both giving "(none)".
            if (date == null || date == DateTime.MinValue)
                return "(none)";

            // ToUniversalTime assumes an Unspecified Kind is local time.
            return !convertToUtc ? Convert.ToDateTime(date).ToString(format) : Convert.ToDateTime(date).ToUniversalTime().ToString(format);
        }

        /// <summary>
        /// Immediate difference between two dates in days.
        /// </summary>
        /// <param name="startDate">Start of the date range.</param>
        /// <param name="endDate">Ending of th date range.</param>
        /// <returns>The total difference of the two provided date instance.</returns>
        public static int GetDurationInDays(this DateTime? startDate, DateTime? endDate)
        {
            if ((startDate == null) || (endDate == null))
                return 0;

            // TotalDays is rounded to the nearest whole day, so 1.5 days gives 2 and an end before
            // the start gives a negative count.
            return Convert.ToInt32(Convert.ToDateTime(endDate).Subtract(Convert.ToDateTime(startDate)).TotalDays);
        }
    }
}
