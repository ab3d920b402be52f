/*
 * Keeps a pressure widget in step with the weather and preference stores, exposing the current
 * sea-level pressure, its band label and description, and the neighbouring hourly values as
 * change-notifying properties. The constructor takes a snapshot of the store values, subscribes to
 * later changes, and then runs Update once. Every subscription except the validity flag writes its
 * field and re-runs Update, so the display is rebuilt from all three cached inputs on any change.
 * Update leaves earlier values in place whenever an input is missing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.Condition;
using Prisarex.Weather.Models.Implementation.WeatherForecast;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.Stores;

namespace Prisarex.Weather.Widgets.Pressure;

public class PressureWidgetViewModel : ModelBase
{
    /* Stores */
    private readonly WeatherDataStore _weatherDataStore;
    private readonly PreferencesStore _preferencesStore;

    /* Variables */
    private CurrentCondition _currentCondition;
    private HourlyForecastPoint[] _hourlyForecastPoints;
    /// <summary>
    /// Nullable so that Update does nothing until a unit preference is known.
    /// </summary>
    private BarometerUnits? _barometerUnits;

    #region Properties
    
    /* Current pressure value */
    public double? CurrentValue
    {
        get;
        set { NotifyOfChange(value, ref field); }
    }

    /// <summary>
    /// Always formatted in InHg whatever the preference; the preferred unit goes to
    /// CurrentPreferenceText.
    /// </summary>
    public string? CurrentValueText
    {
        get;
        set => NotifyOfChange(value, ref field);
    }

    public string? CurrentStatusText
    {
        get;
        set => NotifyOfChange(value, ref field);
    }

    public string? CurrentStatusDescriptionText
    {
        get;
        set => NotifyOfChange(value, ref field);
    }

    public string? CurrentPreferenceText
    {
        get;
        set => NotifyOfChange(value, ref field);
    }

    /* Previous pressure value */
    public double? PreviousValue
    {
        get;
        set { NotifyOfChange(value, ref field); }
    }

    /* Next pressure value */
    public double? NextValue
    {
        get;
        set { NotifyOfChange(value, ref field); }
    }

    /* Previous pressure text */
    public string? PreviousHourText
    {
        get;
        set { NotifyOfChange(value, ref field); }
    }

    /* Next pressure text */
    public string? NextHourText
    {
        get;
        set { NotifyOfChange(value, ref field); }
    }
    
    /* Ranges */
    public List<RangeItem> Ranges
    {
        get;
        set { NotifyOfChange(value, ref field); }
    }
    
    /* Indicates whether forecast data is available */
    public bool IsDataAvailable
    {
        get;
        set { NotifyOfChange(value, ref field); }
    }
    
    #endregion
    
    /// <summary>
    /// Ranges and the cached fields must be set before Update runs, because Update returns early
    /// while either is empty or unset.
    /// </summary>
    public PressureWidgetViewModel()
    {
        /* Initialize stores */
        _weatherDataStore = ApplicationHelper.GetService<WeatherDataStore>();
        _preferencesStore = ApplicationHelper.GetService<PreferencesStore>();
        
        /* Initialize ranges */
        Ranges =
        [
            new RangeItem("Low", [865, 979.99], "ThemePressureLowBrush"),
            new RangeItem("Mid", [980, 1040.99], "ThemePressureMidBrush"),
            new RangeItem("High", [1041, 1090], "ThemePressureHighBrush")
        ];
        
        /* Initialize current condition */
        _currentCondition = _weatherDataStore.CurrentCondition;
        
        /* Initialize hourly forecast points */
        _hourlyForecastPoints = _weatherDataStore.HourlyForecast;
        
        /* Initialize barometer units */
        _barometerUnits = _preferencesStore.SelectedBarometerUnit;
        
        /* Indicates whether forecast data are available */
        IsDataAvailable = _weatherDataStore.IsCurrentForecastValid;
        
        /* Subscribe to changes */
        SetSubscriptions();
        
        /* Update widget */
        Update();
    }

    /* Subscribe to changes */
    private void SetSubscriptions()
    {
        // Each callback stores the new value before calling Update, because Update reads only the
        // cached fields and not the stores.
        _preferencesStore.Subscribe
        (
            x => x.SelectedBarometerUnit,
            value =>
            {
                _barometerUnits = value;
                
                Update();
            }
        );

        _weatherDataStore.Subscribe
        (
            x => x.CurrentCondition,
            value =>
            {
                _currentCondition = value;
                
                Update();
            }
        );

        _weatherDataStore.Subscribe
        (
            x => x.HourlyForecast,
            value =>
            {
                _hourlyForecastPoints = value;
                
                Update();
            }
        );
        
        // Only toggles availability and does not call Update, so validity changes leave the
        // displayed values as they are.
        _weatherDataStore.Subscribe
        (
            x => x.IsCurrentForecastValid,
            value => IsDataAvailable = value
        );
    }

    /// <summary>
    /// Fills the properties in stages. Each early return keeps whatever the later properties held
    /// from an earlier run, so stale text can outlive a change of input.
    /// </summary>
    private void Update()
    {
        /* Make sure we have everything we need */
        if (_hourlyForecastPoints is not { Length: > 0 } ||
            !_barometerUnits.HasValue ||
            Ranges is not { Count: > 0 })
        {
            return;
        }

        /* Get current forecast point */
        var index = Array.FindIndex(_hourlyForecastPoints, static x => x.IsCurrent);
        
        /* Get is valid */
        if (index < 0)
        {
            // No point is flagged IsCurrent, so no neighbours can be chosen.
            return;
        }

        /* Set pressure */
        CurrentValue = _currentCondition?.PressureMsl;
        
        /* Format value */
        CurrentValueText = _currentCondition?.PressureMsl.FormatPressure(BarometerUnits.InHg);

        /* Format preference */
        var current = _currentCondition?.PressureMsl.FormatPressure(_barometerUnits.Value, true);

        /* Set preference */
        CurrentPreferenceText = current;

        /* Get range */
        var range = Ranges.FirstOrDefault(x =>
            CurrentValue >= x.Range[0] && CurrentValue <= x.Range[1]);
        
        // There is no match when the pressure is null, below 865, above 1090 or in a gap between
        // bands. For example, 979.995 is above Low's 979.99 and below Mid's 980. In that case the
        // status and hour texts keep their old values, while CurrentValue and its texts have
        // already been updated. For 1013, Mid matches.
        if (range is null)
        {
            return;
        }

        /* Set status and description */
        CurrentStatusText = GetLocalizedStatus(range.Label);
        CurrentStatusDescriptionText = GetLocalizedStatusDescription(range.Label);

        /* Set previous pressure */
        var previous = index > 0 ? _hourlyForecastPoints[index - 1] : null;
        
        // The point before the current one, or null when the current point is first (index 0),
        // which then shows "-".
        PreviousValue = previous?.PressureMsl;
        PreviousHourText = PreviousValue.HasValue ? PreviousValue.FormatPressure(BarometerUnits.InHg) : "-";

        /* Set next pressure */
        var next = index + 1 < _hourlyForecastPoints.Length ? _hourlyForecastPoints[index + 1] : null;
        
        // The point after the current one. For 24 points with the current one at index 23, there
        // is no next point and "-" is shown.
        NextValue = next?.PressureMsl;
        NextHourText = NextValue.HasValue ? NextValue.FormatPressure(BarometerUnits.InHg) : "-";
    }
    
    /// <summary>
    /// Maps the three band labels to localized keys. Any other label is returned unchanged as its
    /// own text.
    /// </summary>
    private static string GetLocalizedStatus(string status) => status switch
    {
        "Low"  => LocalizationService.Instance["PressureLow"],
        "Mid"  => LocalizationService.Instance["PressureMid"],
        "High" => LocalizationService.Instance["PressureHigh"],
        _      => status
    };

    /// <summary>
    /// Unlike GetLocalizedStatus, an unrecognised label falls back to a generic unknown-pressure
    /// description rather than the raw label.
    /// </summary>
    private static string GetLocalizedStatusDescription(string status) => status switch
    {
        "Low"  => LocalizationService.Instance["PressureLowDesc"],
        "Mid"  => LocalizationService.Instance["PressureMidDesc"],
        "High" => LocalizationService.Instance["PressureHighDesc"],
        _      => LocalizationService.Instance["PressureUnknownDesc"]
    };
}
