/*
 * Turns the current weather condition's wind readings into display strings for a wind widget.
 * Speeds are converted into the user's chosen unit, and the bearing becomes a localized compass
 * label. The constructor takes both stores from the service locator, seeds its state from them,
 * subscribes to changes, then runs one Update pass. A change to the condition or to the speed unit
 * reruns Update, which refreshes direction, speed and gust text and then raises Updated. A change
 * to forecast validity only sets IsDataAvailable.
 */
using System;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.Condition;
using Prisarex.Weather.Stores;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Widgets.Wind;

public class WindWidgetViewModel : ModelBase
{
    private readonly WeatherDataStore _weatherDataStore;
    private readonly PreferencesStore _preferencesStore;

    /// <summary>
    /// Cached speed unit, written by the constructor and the preference subscription and read by
    /// every conversion and unit label; when null, GetSpeedText yields an empty label.
    /// </summary>
    private WindSpeedUnits? _windSpeedUnit;

    private CurrentCondition? _currentCondition;
    public CurrentCondition? CurrentCondition
    {
        get => _currentCondition;
        set => NotifyOfChange(value, ref _currentCondition);
    }

    private bool _isDataAvailable;
    public bool IsDataAvailable
    {
        get => _isDataAvailable;
        set => NotifyOfChange(value, ref _isDataAvailable);
    }

    private bool _validDataIsVisible;
    public bool ValidDataIsVisible
    {
        get => _validDataIsVisible;
        set => NotifyOfChange(value, ref _validDataIsVisible);
    }

    private string? _windSpeedText;
    public string? WindSpeedText
    {
        get => _windSpeedText;
        set => NotifyOfChange(value, ref _windSpeedText);
    }

    private string? _windSpeedUnitText;
    public string? WindSpeedUnitText
    {
        get => _windSpeedUnitText;
        set => NotifyOfChange(value, ref _windSpeedUnitText);
    }

    private string? _windGustText;
    public string? WindGustText
    {
        get => _windGustText;
        set => NotifyOfChange(value, ref _windGustText);
    }

    private string? _windDirectionText;
    public string? WindDirectionText
    {
        get => _windDirectionText;
        set => NotifyOfChange(value, ref _windDirectionText);
    }

    public WindWidgetViewModel()
    {
        _weatherDataStore = ApplicationHelper.GetService<WeatherDataStore>();
        _preferencesStore = ApplicationHelper.GetService<PreferencesStore>();

        // Seeding from the stores before subscribing lets the first Update below produce text even
        // if no change notification ever arrives.
        CurrentCondition = _weatherDataStore.CurrentCondition;
            
        _windSpeedUnit = _preferencesStore.SelectedWindSpeedUnit;

        IsDataAvailable = _weatherDataStore.IsCurrentForecastValid;

        SetSubscriptions();
        Update();
    }

    public void Update()
    {
        // Without a condition nothing is rewritten, so earlier text stays on screen and Updated is
        // not raised.
        if (CurrentCondition == null)
        {
            return;
        }

        UpdateWindDirectionLabel();
        UpdateWindSpeedText();
        UpdateWindGustText();

        OnUpdated();
    }

    private void UpdateWindSpeedText()
    {
        if (CurrentCondition == null)
        {
            return;
        }
            
        var value = CurrentCondition.WindSpeed;

        // Visibility follows the wind speed alone; a missing gust or direction does not hide the
        // valid-data view.
        ValidDataIsVisible = value != null;
        // The n1 format gives one decimal with group separators in the current culture, so a
        // converted 12.345 shows as "12.3"; the unit goes into its own property, unlike the gust
        // text.
        WindSpeedText = value != null ? $"{ConversionHelper.ConvertWindSpeed(value, _windSpeedUnit):n1}" : string.Empty;
        WindSpeedUnitText = value != null ? GetSpeedText(_windSpeedUnit) : string.Empty;
    }

    private void UpdateWindGustText()
    {
        if (CurrentCondition == null)
        {
            return;
        }

        var value = CurrentCondition.WindGust;

        // Gust number and unit share one string here, and a missing gust shows the fixed text "No
        // data" rather than an empty string.
        WindGustText = value != null ? $"{ConversionHelper.ConvertWindSpeed(value, _windSpeedUnit):n1} {GetSpeedText(_windSpeedUnit)}" : "No data";
    }

    private void UpdateWindDirectionLabel()
    {
        if (CurrentCondition == null)
        {
            return;
        }

        var direction = CurrentCondition.WindDirection;
        WindDirectionText = GetDirectionText(direction);
    }

    private void SetSubscriptions()
    {
        _preferencesStore.Subscribe(x => x.SelectedWindSpeedUnit, value =>
        {
            _windSpeedUnit = value;
            Update();
        });

        _weatherDataStore.Subscribe(x => x.CurrentCondition, value =>
        {
            CurrentCondition = value;

            Update();
        });
            
        // Validity changes do not call Update, so the text properties keep their last values.
        _weatherDataStore.Subscribe(x => x.IsCurrentForecastValid, value =>
        {
            IsDataAvailable = value;
        });
    }
        
    /// <summary>
    /// Splits the circle into 16 sectors of 22.5 degrees, each centred on a compass point. North
    /// wraps across zero, so 350 (above 348.75) and 5 (at most 11.25) both give North. Any value
    /// above 348.75 or at most 11.25, including a negative one or one above 360, also gives North.
    /// A null direction reaches the discard arm and shows "-".
    /// </summary>
    private static string GetDirectionText(double? direction)
    {
        return direction switch
        {
            > 348.75 or <= 11.25 => LocalizationService.Instance["DirectionNorth"],
            > 11.25 and <= 33.75 => LocalizationService.Instance["DirectionNNE"],
            > 33.75 and <= 56.25 => LocalizationService.Instance["DirectionNortheast"],
            > 56.25 and <= 78.75 => LocalizationService.Instance["DirectionENE"],
            > 78.75 and <= 101.25 => LocalizationService.Instance["DirectionEast"],
            > 101.25 and <= 123.75 => LocalizationService.Instance["DirectionESE"],
            > 123.75 and <= 146.25 => LocalizationService.Instance["DirectionSoutheast"],
            > 146.25 and <= 168.75 => LocalizationService.Instance["DirectionSSE"],
            > 168.75 and <= 191.25 => LocalizationService.Instance["DirectionSouth"],
            > 191.25 and <= 213.75 => LocalizationService.Instance["DirectionSSW"],
            > 213.75 and <= 236.25 => LocalizationService.Instance["DirectionSouthwest"],
            > 236.25 and <= 258.75 => LocalizationService.Instance["DirectionWSW"],
            > 258.75 and <= 281.25 => LocalizationService.Instance["DirectionWest"],
            > 281.25 and <= 303.75 => LocalizationService.Instance["DirectionWNW"],
            > 303.75 and <= 326.25 => LocalizationService.Instance["DirectionNorthwest"],
            > 326.25 and <= 348.75 => LocalizationService.Instance["DirectionNNW"],
            _ => "-"
        };
    }

    /// <summary>
    /// Returns a fixed abbreviation for each listed unit; null or any other enum value gives an
    /// empty string.
    /// </summary>
    private static string GetSpeedText(WindSpeedUnits? unit)
    {
        if (unit == null) return string.Empty;

        switch (unit)
        {
            case WindSpeedUnits.MilePerHour:
                return "MPH";
            case WindSpeedUnits.FtPerSec:
                return "FT/SEC";
            case WindSpeedUnits.KmPerHour:
                return "KPH";
            case WindSpeedUnits.MPerSec:
                return "M/SEC";
            case WindSpeedUnits.Knots:
                return "KNOTS";
        }

        return string.Empty;
    }

    #region [Events]

    /// <summary>
    /// Raised at the end of each Update that finds a condition, after all three text properties are
    /// set.
    /// </summary>
    public event EventHandler? Updated;
    private void OnUpdated() => Updated?.Invoke(this, EventArgs.Empty);

    #endregion
}
