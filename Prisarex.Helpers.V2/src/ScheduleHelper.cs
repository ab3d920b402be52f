namespace Prisarex.Helpers.V2
{
    public enum DaysOfTheWeek
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday
    }

    public static class ScheduleHelper
    {
        #region Days

        /// <summary>
        /// Get list of date by provided date range and number of days input.
        /// </summary>
        /// <param name="startDate">Start of the date range</param>
        /// <param name="endDate">End of the date range</param>
        /// <param name="numberOfDays">Number of days per each occurrence</param>
        /// <returns>List of dates (DateTime) within the provided date rage.</returns>
        public static DateTime[] GetValidDaysBySchedule(DateTime startDate, DateTime endDate, int numberOfDays)
        {
            var validDates = new List<DateTime>();
            var tempStartDate = startDate;

            // A default date on either side, or an end before the start, returns an empty array.
            if (startDate == default(DateTime) || endDate == default(DateTime) || endDate < startDate)
                return validDates.ToArray();

            // The end date is inclusive, time of day included; a non-positive step never advances
            // and the loop does not end.
            while (endDate.Subtract(tempStartDate).TotalDays >= 0)
            {
                validDates.Add(tempStartDate);
                tempStartDate = tempStartDate.AddDays(numberOfDays);
            }

            return validDates.ToArray();
        }

        public static DateTime[] GetValidDaysByOccurrence(DateTime startDate, int numberOfDays, int numberOfOccurrences = 1, int maximumYearsAllowed = 1)
        {
            // List of valid dates for the day frequency.
            var validDates = new List<DateTime>();
            var tempStartDate = startDate;

            // With zero or fewer occurrences requested the result is empty.
            if (startDate == default(DateTime) || validDates.Count >= numberOfOccurrences)
                return validDates.ToArray();

            // The year cap bounds the loop; the default here is one year while the other
            // occurrence methods default to ten.
            DateTime maxAllowableDate = startDate.AddYears(maximumYearsAllowed);
            while ((validDates.Count < numberOfOccurrences) && (maxAllowableDate >= tempStartDate))
            {
                validDates.Add(tempStartDate);
                tempStartDate = tempStartDate.AddDays(numberOfDays);
            }

            return validDates.ToArray();
        }
        #endregion Days

        #region Weeks

        /// <summary>
        /// Get list of date by provided date range (start and end date), number of weeks per occurrence, and the days of the weeks gathered.
        /// </summary>
        /// <param name="startDate">Start of the date range</param>
        /// <param name="endDate">End of the date range</param>
        /// <param name="numberOfWeeks">Number of weeks per each occurrence</param>
        /// <param name="selectedDays">The days of the week to be gathered</param>
        /// <returns>List of dates (DateTime) within the provided date rage.</returns>
        public static DateTime[] GetValidWeeksBySchedule(DateTime startDate, DateTime endDate, int numberOfWeeks, DaysOfTheWeek[] selectedDays)
        {
            var validDates = new List<DateTime>();

            // The weekday of the start date marks where each cycle begins; it is not necessarily
            // Sunday.
            int endOfWeek = (int)startDate.DayOfWeek;
            DateTime temStartDate = startDate;
            var days = selectedDays.Select(x => (int)x).ToArray();

            // An empty selection returns an empty array; a null selection throws in Select above.
            if (!days.Any())
                return validDates.ToArray();

            if (startDate == default(DateTime) || endDate == default(DateTime) || endDate < startDate)
                return validDates.ToArray();

            while (endDate.Subtract(temStartDate).TotalDays >= 0)
            {
                // Check if the temp start date falls within the selected list of days.
                int tempStartOfWeek = (int)temStartDate.DayOfWeek;
                if (days.Contains(tempStartOfWeek))
                {
                    validDates.Add(temStartDate);
                }

                // Dates are stepped one day at a time; when the next day starts a new cycle, the
                // gap weeks are skipped. With a Wednesday start and two weeks, days run Wednesday
                // to Tuesday, then jump seven days ahead.
                DateTime dayBeforeLastDay = temStartDate.AddDays(1);

                if ((int)dayBeforeLastDay.DayOfWeek == endOfWeek && numberOfWeeks > 1)
                {
                    int daysToAdd = 7 * (numberOfWeeks - 1);
                    temStartDate = dayBeforeLastDay.AddDays(daysToAdd);
                }
                else
                {
                    temStartDate = dayBeforeLastDay;
                }
            }

            return validDates.ToArray();
        }

        /// <summary>
        /// Get list of date by provided date range (start and end date), number of weeks per occurrence, and the days of the weeks gathered.
        /// </summary>
        /// <param name="startDate">Start of the date range</param>
        /// <param name="numberOfWeeks">Number of weeks per each occurrence</param>
        /// <param name="selectedDays">The days of the week to be gathered</param>
        /// <param name="numberOfOccurrences">Number of occurrences per schedule</param>
        /// <param name="maximumYearsAllowed">The number of years allowed for the schedule</param>
        /// <returns>List of dates (DateTime) within the provided date rage.</returns>
        public static DateTime[] GetValidWeeksByOccurrence(DateTime startDate , int numberOfWeeks, DaysOfTheWeek[] selectedDays,
                                                            int numberOfOccurrences = 1, int maximumYearsAllowed = 10)
        {
            var validDates = new List<DateTime>();

            // As with the range version, cycles begin on the start date's weekday, and the count
            // stops as soon as enough selected days are collected.
            int endOfWeek = (int)startDate.DayOfWeek;
            DateTime temStartDate = startDate;
            var days = selectedDays.Select(x => (int)x).ToArray();

            if (!days.Any())
                return validDates.ToArray();

            if (startDate == default(DateTime) || validDates.Count >= numberOfOccurrences)
                return validDates.ToArray();

            DateTime maxAllowableDate = startDate.AddYears(maximumYearsAllowed);
            // Occurrences are counted only for matching days, so the year cap is what ends the
            // loop if too few days match.
            while ((validDates.Count < numberOfOccurrences) && (maxAllowableDate >= temStartDate))
            {
                // Check if the temp start date falls within the selected list of days.
                int tempStartOfWeek = (int)temStartDate.DayOfWeek;
                if (days.Contains(tempStartOfWeek))
                {
                    validDates.Add(temStartDate);
                }

                DateTime dayBeforeLastDay = temStartDate.AddDays(1);

                if ((int)dayBeforeLastDay.DayOfWeek == endOfWeek && numberOfWeeks > 1)
                {
                    int daysToAdd = 7 * (numberOfWeeks - 1);
                    temStartDate = dayBeforeLastDay.AddDays(daysToAdd);
                }
                else
                {
                    temStartDate = dayBeforeLastDay;
                }
            }

            return validDates.ToArray();
        }

        #endregion Weeks

        #region Months

        /// <summary>
        /// Get list of date by provided date range (start and end date), number of months per occurrence, and the day of the month that will be gathered.
        /// </summary>
        /// <param name="startDate">Start of the date range</param>
        /// <param name="endDate">End of the date range</param>
        /// <param name="numberOfMonths">Number of months per each reoccurance</param>
        /// <param name="dayOfMonth">Day per each occurrence</param>
        /// <returns>List of dates (DateTime) within the provided date rage.</returns>
        public static DateTime[] GetValidMonthsBySchedule(DateTime startDate, DateTime endDate, int numberOfMonths, int dayOfMonth)
        {
            var validDates = new List<DateTime>();
            // A day beyond the start month's length takes its last day, as the loop does; a first
            // date that falls before startDate is skipped.
            var tempStartDate = new DateTime(startDate.Year, startDate.Month,
                Math.Min(dayOfMonth, DateTime.DaysInMonth(startDate.Year, startDate.Month)));

            if (startDate == default(DateTime) || endDate == default(DateTime) || endDate < startDate)
                return validDates.ToArray();

            while (endDate.Subtract(tempStartDate).TotalDays >= 0)
            {
                if (tempStartDate >= startDate.Date)
                    validDates.Add(tempStartDate);
                // AddMonths clamps to the month's last day; the requested day is restored when the
                // month allows it: starting January 31 monthly gives February 28, then March 31.
                tempStartDate = tempStartDate.AddMonths(numberOfMonths);
                tempStartDate = new DateTime(tempStartDate.Year, tempStartDate.Month,
                    Math.Min(dayOfMonth, DateTime.DaysInMonth(tempStartDate.Year, tempStartDate.Month)));
            }

            return validDates.ToArray();
        }

        /// <summary>
        /// Get list of date by provided date range (start and end date), number of months per occurrence, and the day of the month that will be gathered.
        /// </summary>
        /// <param name="startDate">Start of the date range</param>
        /// <param name="numberOfMonths">Number of months per each reoccurance</param>
        /// <param name="dayOfMonth">Day per each occurrence</param>
        /// <param name="numberOfOccurrences">Number of occurrences per schedule</param>
        /// <param name="maximumYearsAllowed">Maximum number of years allowed for the occurance</param>
        /// <returns>List of dates (DateTime) within the provided date rage.</returns>
        public static DateTime[] GetValidMonthsByOccurrence(DateTime startDate, int numberOfMonths, int dayOfMonth, 
                                                            int numberOfOccurrences = 1, int maximumYearsAllowed = 10) {
            var validDates = new List<DateTime>();
            // Same construction as the range version; a day too large for the start month takes
            // its last day, and a date earlier than startDate is skipped.
            var tempStartDate = new DateTime(startDate.Year, startDate.Month,
                Math.Min(dayOfMonth, DateTime.DaysInMonth(startDate.Year, startDate.Month)));

            if (startDate == default(DateTime) || validDates.Count >= numberOfOccurrences)
                return validDates.ToArray();

            DateTime maxAllowableDate = startDate.AddYears(maximumYearsAllowed);
            while ((validDates.Count < numberOfOccurrences) && (maxAllowableDate >= tempStartDate))
            {
                if (tempStartDate >= startDate.Date)
                    validDates.Add(tempStartDate);
                tempStartDate = tempStartDate.AddMonths(numberOfMonths);
                tempStartDate = new DateTime(tempStartDate.Year, tempStartDate.Month,
                    Math.Min(dayOfMonth, DateTime.DaysInMonth(tempStartDate.Year, tempStartDate.Month)));
            }

            return validDates.ToArray();
        }

        #endregion Month

        #region Years

        /// <summary>
        /// Get list of date by provided date range (start and end date), number of years per occurrence, and the month and day (date) of the year that will be gathered.
        /// </summary>
        /// <param name="startDate">Start of the date range</param>
        /// <param name="endDate">End of the date range</param>
        /// <param name="numberOfYears">Number of months per each reoccurance</param>
        /// <param name="month">Month per each occurrence</param>
        /// <param name="day">The day per each occurrence</param>
        /// <returns>List of dates (DateTime) within the provided date rage.</returns>
        public static DateTime[] GetValidYearsBySchedule(DateTime startDate, DateTime endDate, int numberOfYears, int month, int day)
        {
            var validDates = new List<DateTime>();
            // February 29 in a non-leap start year throws; from a leap year AddYears then moves it
            // to February 28, which carries forward.
            var tempStartDate = new DateTime(startDate.Year, month, day);

            if (startDate == default(DateTime) || endDate == default(DateTime) || endDate < startDate)
                return validDates.ToArray();

            while (endDate.Subtract(tempStartDate).TotalDays >= 0)
            {
                if (tempStartDate >= startDate.Date)
                    validDates.Add(tempStartDate);
                tempStartDate = tempStartDate.AddYears(numberOfYears);
            }

            return validDates.ToArray();
        }

        /// <summary>
        /// Get list of date by provided date range (start and end date), number of years per occurrence, and the month and day (date) of the year that will be gathered.
        /// </summary>
        /// <param name="startDate">Start of the date range</param>
        /// <param name="numberOfYears">Number of months per each reoccurance</param>
        /// <param name="month">Month per each occurrence</param>
        /// <param name="day">The day per each occurrence</param>
        /// <param name="numberOfOccurrences">Number of occurrences per schedule</param>
        /// <param name="maximumYearsAllowed">Maximum number of years allowed for the occurance</param>
        /// <returns>List of dates (DateTime) within the provided date rage.</returns>
        public static DateTime[] GetValidYearsByOccurrence(DateTime startDate, int numberOfYears, int month, int day,
                                                            int numberOfOccurrences = 1, int maximumYearsAllowed = 10)
        {
            var validDates = new List<DateTime>();
            // The first occurrence takes startDate's year; one that precedes startDate is skipped.
            var tempStartDate = new DateTime(startDate.Year, month, day);

            if (startDate == default(DateTime) || validDates.Count >= numberOfOccurrences)
                return validDates.ToArray();

            DateTime maxAllowableDate = startDate.AddYears(maximumYearsAllowed);
            while ((validDates.Count < numberOfOccurrences) && (maxAllowableDate >= tempStartDate))
            {
                if (tempStartDate >= startDate.Date)
                    validDates.Add(tempStartDate);
                tempStartDate = tempStartDate.AddYears(numberOfYears);
            }
        
            return validDates.ToArray();
        }
        #endregion Years

        /// <summary>
        /// Converts or returns the fiscal year of the provided date time instance.
        /// </summary>
        /// <param name="date">The provided date time instance.</param>
        /// <returns>The fiscal year.</returns>
        public static int GetFiscalYear(this DateTime date)
        {
            int month = date.Month, year = date.Year;
            // October through December belong to the next fiscal year: 15 November 2023 gives
            // 2024, 15 September 2023 gives 2023.
            if (new int[] { 10, 11, 12}.Contains(month))
                year++;

            return year;
        }
    }
}
