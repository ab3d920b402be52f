/*
 * Turns a current forecast point, today's hourly forecast and yesterday's hourly forecast into
 * display text and numbers for a temperature widget. The four input properties (CurrentForecast,
 * HourlyForecast, YesterdaysForecast and TemperatureUnit) pass Update to NotifyOfChange as a
 * callback, while the output properties do not. Update returns early until hourly data and a dated
 * current point exist. After that it fills the current, high, low, feels-like,
 * yesterday-at-this-hour and dew point values, each formatted in the selected unit.
 */
using System;
using System.Globalization;
using System.Linq;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.WeatherForecast;

namespace Prisarex.Weather.Widgets.Temperature;

public class TemperatureWidgetViewModel : ModelBase
{
    public DetailedForecastPoint CurrentForecast
    {
        get;
        set => NotifyOfChange( value,
            ref field,
            Update );
    }

    public HourlyForecastPoint[] HourlyForecast
    {
        get;
        set => NotifyOfChange( value,
            ref field,
            Update );
    }

    public HourlyForecastPoint[] YesterdaysForecast
    {
        get;
        set => NotifyOfChange( value,
            ref field,
            Update );
    }

    public TemperatureUnits? TemperatureUnit
    {
        get;
        set => NotifyOfChange( value,
            ref field,
            Update );
    }

    /// <summary>
    /// Set only by Update: it holds the hourly point from yesterday that has the same hour as the
    /// current point.
    /// </summary>
    public HourlyForecastPoint YesterdayAtCurrentPoint
    {
        get;
        set => NotifyOfChange( value,
            ref field );
    }

    public double CurrentTemperatureComparison
    {
        get;
        set => NotifyOfChange( value,
            ref field );
    }

    public double YesterdayTemperatureComparison
    {
        get;
        set => NotifyOfChange( value,
            ref field );
    }

    public string CurrentTemperatureText
    {
        get;
        set => NotifyOfChange( value,
            ref field );
    }

    public string CurrentForecastValue
    {
        get;
        set => NotifyOfChange( value,
            ref field );
    }

    public string HighTempText
    {
        get;
        set => NotifyOfChange( value,
            ref field );
    }

    public string LowTempText
    {
        get;
        set => NotifyOfChange( value,
            ref field );
    }

    public string FeelsLikeText
    {
        get;
        set => NotifyOfChange( value,
            ref field );
    }

    public string YesterdayText
    {
        get;
        set => NotifyOfChange( value,
            ref field );
    }

    public string DewPointText
    {
        get;
        set => NotifyOfChange( value,
            ref field );
    }

    public bool HasWeatherAlerts
    {
        get;
        set => NotifyOfChange( value,
            ref field );
    }

    public bool IsDataAvailable
    {
        get;
        set => NotifyOfChange( value,
            ref field );
    }

    public void Update()
    {
        // Check if we have any data available
        if ( HourlyForecast == null || CurrentForecast?.DateObject == null )
        {
            // An early return leaves every output property holding whatever it had before.
            return;
        }

        // Get today's hourly forecast
        DateTime ? todayDate = CurrentForecast?.DateObject;
        // Entries match on day of month alone, so any entry whose Day equals the current point's
        // Day counts as today.
        double?[] todayTemps = HourlyForecast.Where( a => a.DateObject.HasValue && a.DateObject.Value.Day == todayDate.Value.Day )
            .Select( b => b.Temperature )
            .ToArray();

        // Only the first temperature is checked. That is enough for the lines below: Max and Min
        // on nullable doubles skip nulls, so one non-null entry means both return a value.
        if ( todayTemps.Length == 0 || !todayTemps[0].HasValue ) return;

        // Current temperature
        CurrentTemperatureText = CurrentForecast?.Temperature.FormatTemperature( TemperatureUnit );
        // A missing current temperature gives 0 for the comparison value.
        CurrentTemperatureComparison = CurrentForecast?.Temperature ?? 0;

        // Weather code description (formatted)
        string weatherCode = CurrentForecast == null ? null : WmoHelper.GetWeatherCodeDescription( CurrentForecast.WeatherCode );
        // A null or blank description is passed through unchanged instead of being shortened.
        CurrentForecastValue = string.IsNullOrWhiteSpace( weatherCode ) ? weatherCode : FormatWeatherCodeValue( weatherCode );

        // High and low temperatures for today
        HighTempText = todayTemps.Max().Value.FormatTemperature( TemperatureUnit );
        LowTempText = todayTemps.Min().Value.FormatTemperature( TemperatureUnit );

        // Feels like (apparent temperature)
        FeelsLikeText = CurrentForecast?.ApparentTemperature.FormatTemperature( TemperatureUnit );

        // Yesterday at the current time
        if ( YesterdaysForecast?.Length != 0 && todayDate != null )
        {
            // When YesterdaysForecast is null, its Length check gives null, which is not 0, so
            // this block still runs; the null check below covers that case.
            DateTime yesterdayDate = todayDate.Value.AddDays( -1 );
            // The key drops the minutes. A current time of 14:37 becomes the previous day's date
            // followed by T14:00, to match an hourly entry's DateValue.
            string targetDateValue = yesterdayDate.ToString( "yyyy-MM-ddTHH:00", CultureInfo.InvariantCulture );
            YesterdayAtCurrentPoint = YesterdaysForecast != null
                ? Array.Find( YesterdaysForecast, x => x.DateValue == targetDateValue )
                : null;

            // If no point matches, YesterdayText and YesterdayTemperatureComparison keep their
            // earlier values.
            if ( YesterdayAtCurrentPoint != null )
            {
                YesterdayText = YesterdayAtCurrentPoint.Temperature.FormatTemperature( TemperatureUnit );
                YesterdayTemperatureComparison = YesterdayAtCurrentPoint.Temperature ?? 0;
            }
        }

        // Dew point
        double ? dewPoint = Array.Find( HourlyForecast, x => x.IsCurrent )
            ?.DewPoint;
        // The dew point comes from the hourly entry flagged IsCurrent, not from CurrentForecast.
        DewPointText = dewPoint.FormatTemperature( TemperatureUnit );
    }

    private static string FormatWeatherCodeValue( string weatherCodeValue )
    {
        string[] parts = weatherCodeValue.Split( " ", StringSplitOptions.RemoveEmptyEntries );
        // Keeps at most the first three words. For example, "Slight rain showers likely today"
        // becomes "Slight rain showers". Repeated spaces collapse to single ones because empty
        // entries are removed.
        return parts.Length > 3 ? string.Join( " ", parts.Take( 3 ) ) : string.Join( " ", parts );
    }
}
