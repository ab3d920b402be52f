namespace Prisarex.Weather.Models.Implementation.Condition;

public enum WeatherTrend
{
    Unknown,
    Developing
}
