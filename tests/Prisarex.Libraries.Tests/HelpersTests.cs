using Prisarex.Helpers.V2;

namespace Prisarex.Libraries.Tests;

public class HelpersTests
{
    private class Source
    {
        public string? Name { get; set; }
        public int Age { get; set; }
        public List<string>? Tags { get; set; }
        public List<Source>? Children { get; set; }
    }

    private class Target
    {
        public string? Name { get; set; }
        public string? Age { get; set; }
        public List<string>? Tags { get; set; }
        public List<Target>? Children { get; set; }
    }

    private static DateTime D(int year, int month, int day) => new(year, month, day);

    [Fact]
    public void Convert_CopiesPropertiesByName_SkippingTypesThatDoNotFit()
    {
        var source = new Source { Name = "Ada", Age = 36, Tags = new List<string> { "x" }, Children = [new Source { Name = "Bo" }] };

        var target = new[] { source }.Convert<Source, Target>().Single();

        Assert.Equal("Ada", target.Name);
        Assert.Null(target.Age);
        Assert.Same(source.Tags, target.Tags);
        Assert.Equal("Bo", Assert.Single(target.Children!).Name);
    }

    [Theory]
    [InlineData(0, "00:00:00:00")]
    [InlineData(90061, "01:01:01:01")]
    [InlineData(864000, "10:00:00:00")]
    public void ConvertHms_GivesDaysHoursMinutesSeconds(double seconds, string expected)
    {
        Assert.Equal(expected, seconds.ConvertHms());
    }

    [Fact]
    public void ConvertTimeZoneToLocal_ReadsTheDateAsUtc()
    {
        var utc = new DateTime(2024, 7, 1, 12, 0, 0, DateTimeKind.Utc);

        Assert.Equal(utc.ToLocalTime(), utc.ConvertTimeZoneToLocal());
    }

    [Fact]
    public void ExceptionBuilder_ListsTheChainOutermostFirst()
    {
        var text = new Exception("outer", new Exception("inner")).ExceptionBuilder();

        Assert.True(text.IndexOf("Message: outer") < text.IndexOf("Message: inner"));
        Assert.Equal("", ((Exception)null!).ExceptionBuilder());
    }

    [Theory]
    [InlineData(null, "(none)")]
    [InlineData("0001-01-01", "(none)")]
    [InlineData("2024-03-05", "2024/03/05")]
    public void FormatDate_FormatsADate_OrSaysNone(string? date, string expected)
    {
        DateTime? value = date is null ? null : DateTime.Parse(date);

        Assert.Equal(expected, value.FormatDate("yyyy'/'MM'/'dd"));
    }

    [Theory]
    [InlineData(36, 2)]
    [InlineData(-48, -2)]
    [InlineData(null, 0)]
    public void GetDurationInDays_RoundsToWholeDays(int? hours, int expected)
    {
        DateTime? start = D(2024, 1, 1);

        Assert.Equal(expected, start.GetDurationInDays(hours is null ? null : start.Value.AddHours(hours.Value)));
    }

    [Theory]
    [InlineData(34.21234, 2, "34.21")]
    [InlineData(2.5, 0, "2")]
    [InlineData(3.5, 0, "4")]
    public void FormatPrecision_RoundsHalfToEven(double number, int precision, string expected)
    {
        Assert.Equal(expected, number.FormatPrecision(precision));
    }

    [Fact]
    public void GetValidDaysBySchedule_StepsThroughTheRangeInclusively()
    {
        Assert.Equal(new[] { D(2024, 1, 1), D(2024, 1, 4), D(2024, 1, 7) },
            ScheduleHelper.GetValidDaysBySchedule(D(2024, 1, 1), D(2024, 1, 7), 3));
        Assert.Empty(ScheduleHelper.GetValidDaysBySchedule(D(2024, 1, 7), D(2024, 1, 1), 3));
    }

    [Theory]
    [InlineData(10, 5)]
    [InlineData(100, 4)]
    public void GetValidDaysByOccurrence_StopsAtTheCountOrTheYearCap(int step, int expected)
    {
        Assert.Equal(expected, ScheduleHelper.GetValidDaysByOccurrence(D(2024, 1, 1), step, 5).Length);
    }

    [Fact]
    public void GetValidWeeks_TakeTheSelectedDaysOfEveryNthWeekFromTheStartDay()
    {
        var days = new[] { DaysOfTheWeek.Monday, DaysOfTheWeek.Wednesday };
        var expected = new[] { D(2024, 1, 3), D(2024, 1, 8), D(2024, 1, 17), D(2024, 1, 22) };

        Assert.Equal(expected, ScheduleHelper.GetValidWeeksBySchedule(D(2024, 1, 3), D(2024, 1, 23), 2, days));
        Assert.Equal(expected[..3], ScheduleHelper.GetValidWeeksByOccurrence(D(2024, 1, 3), 2, days, 3));
        Assert.Empty(ScheduleHelper.GetValidWeeksBySchedule(D(2024, 1, 3), D(2024, 1, 23), 2, []));
    }

    [Fact]
    public void GetValidMonths_KeepTheRequestedDayAfterAShortMonth()
    {
        Assert.Equal(new[] { D(2024, 1, 31), D(2024, 2, 29), D(2024, 3, 31), D(2024, 4, 30) },
            ScheduleHelper.GetValidMonthsBySchedule(D(2024, 1, 15), D(2024, 4, 30), 1, 31));
        Assert.Equal(new[] { D(2024, 3, 10), D(2024, 5, 10), D(2024, 7, 10) },
            ScheduleHelper.GetValidMonthsByOccurrence(D(2024, 1, 15), 2, 10, 3));
        Assert.Equal(new[] { D(2024, 2, 29), D(2024, 3, 31), D(2024, 4, 30) },
            ScheduleHelper.GetValidMonthsBySchedule(D(2024, 2, 1), D(2024, 4, 30), 1, 31));
        Assert.Equal(new[] { D(2024, 4, 30), D(2024, 5, 31) }, ScheduleHelper.GetValidMonthsByOccurrence(D(2024, 4, 1), 1, 31, 2));
    }

    [Fact]
    public void GetValidYears_MoveALeapDayToTheTwentyEighth()
    {
        Assert.Equal(new[] { D(2025, 2, 28), D(2026, 2, 28) },
            ScheduleHelper.GetValidYearsBySchedule(D(2024, 6, 1), D(2026, 12, 31), 1, 2, 29));
        Assert.Equal(new[] { D(2026, 3, 1), D(2028, 3, 1) },
            ScheduleHelper.GetValidYearsByOccurrence(D(2024, 6, 1), 2, 3, 1, 2));
        Assert.Throws<ArgumentOutOfRangeException>(() => ScheduleHelper.GetValidYearsByOccurrence(D(2023, 6, 1), 1, 2, 29));
    }

    [Theory]
    [InlineData(9, 2023)]
    [InlineData(10, 2024)]
    [InlineData(12, 2024)]
    public void GetFiscalYear_StartsInOctober(int month, int expected)
    {
        Assert.Equal(expected, D(2023, month, 15).GetFiscalYear());
    }
}
