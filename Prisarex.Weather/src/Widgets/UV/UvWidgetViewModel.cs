/*
 * Shows the UV index for a weather widget by reading the current condition and hourly forecast
 * from a shared WeatherDataStore and turning them into bindable values. These are the current UV
 * number and text, a localized band label and description, and the UV of the hours just before and
 * after the forecast point flagged as current. The constructor takes the store's current values,
 * builds the fixed band table, subscribes to changes, then runs Update once. Later changes to the
 * condition or hourly forecast rerun Update, while validity changes only set IsDataAvailable.
 */
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models;
using Prisarex.Weather.Models.Implementation.Condition;
using Prisarex.Weather.Models.Implementation.WeatherForecast;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.Stores;

namespace Prisarex.Weather.Widgets.UV;

public class UvWidgetViewModel : ModelBase
{
    private readonly WeatherDataStore _weatherDataStore;
    private CurrentCondition _currentCondition;
    private HourlyForecastPoint[] _hourlyForecastPoints;

    private double? _currentValue;
    private string? _currentValueText;
    private string? _currentStatusText;
    private string? _currentStatusDescriptionText;

    private double? _previousValue;
    private double? _nextValue;

    private string? _previousHourText;
    private string? _nextHourText;

    private List<RangeItem>? _ranges;
    private bool _isDataAvailable;

    public double? CurrentValue
    {
        get => _currentValue;
        set => NotifyOfChange(value, ref _currentValue);
    }

    public string? CurrentValueText
    {
        get => _currentValueText;
        set => NotifyOfChange(value, ref _currentValueText);
    }

    public string? CurrentStatusText
    {
        get => _currentStatusText;
        set => NotifyOfChange(value, ref _currentStatusText);
    }

    public string? CurrentStatusDescriptionText
    {
        get => _currentStatusDescriptionText;
        set => NotifyOfChange(value, ref _currentStatusDescriptionText);
    }

    public double? PreviousValue
    {
        get => _previousValue;
        set => NotifyOfChange(value, ref _previousValue);
    }

    public double? NextValue
    {
        get => _nextValue;
        set => NotifyOfChange(value, ref _nextValue);
    }

    public string? PreviousHourText
    {
        get => _previousHourText;
        set => NotifyOfChange(value, ref _previousHourText);
    }

    public string? NextHourText
    {
        get => _nextHourText;
        set => NotifyOfChange(value, ref _nextHourText);
    }

    public List<RangeItem>? Ranges
    {
        get => _ranges;
        set => NotifyOfChange(value, ref _ranges);
    }

    public bool IsDataAvailable
    {
        get => _isDataAvailable;
        set => NotifyOfChange(value, ref _isDataAvailable);
    }

    public UvWidgetViewModel()
    {
        _weatherDataStore = ApplicationHelper.GetService<WeatherDataStore>();
        _currentCondition = _weatherDataStore.CurrentCondition;
        _hourlyForecastPoints = _weatherDataStore.HourlyForecast;

        IsDataAvailable = _weatherDataStore.IsCurrentForecastValid;
        // Each band is an inclusive [min, max] pair tested in Update, and its label is also the
        // key matched by both localization switches, so a renamed label must be renamed there too.
        Ranges = [
            new RangeItem("Low", [0.0d, 2.99d], "ThemeUvLowBrush"),
            new RangeItem("Moderate", [3.0d, 5.99d], "ThemeUvModerateBrush"),
            new RangeItem("High", [6.0d, 7.99d], "ThemeUvHighBrush"),
            new RangeItem("Very High", [8.0d, 10.99d], "ThemeUvVeryHighBrush"),
            new RangeItem("Extreme", [11.0d, 20.0d], "ThemeUvExtremeBrush")
        ];

        // Ranges must already be assigned here, because Update returns early when the band table
        // is null or empty.
        SetSubscriptions();
        Update();
    }

    private void SetSubscriptions()
    {
        _weatherDataStore.Subscribe(x => x.CurrentCondition, value =>
        {
            _currentCondition = value;
            Update();
        });

        _weatherDataStore.Subscribe(x => x.HourlyForecast, value =>
        {
            _hourlyForecastPoints = value;
            Update();
        });

        // A validity change only flips the flag, and the values already shown are left as they
        // were.
        _weatherDataStore.Subscribe(x => x.IsCurrentForecastValid, value =>
        {
            IsDataAvailable = value;
        });
    }

    private void Update()
    {
        // Returning early leaves any values from an earlier run in place rather than clearing
        // them.
        if (_hourlyForecastPoints == null ||
            _hourlyForecastPoints.Length == 0 ||
            Ranges == null ||
            Ranges.Count == 0)
        {
            return;
        }

        // The flagged point is only used to find its neighbours, and the current value itself
        // comes from the current condition; with no flagged point nothing is refreshed.
        int currentIndex = Array.FindIndex(_hourlyForecastPoints, x => x.IsCurrent);
        if (currentIndex < 0)
        {
            return;
        }

        // Current
        CurrentValue = _currentCondition?.UVIndex ?? 0;
        // The n1 format gives one decimal, so a UV of 5 becomes "5.0" with the culture's decimal
        // separator.
        CurrentValueText = $"{CurrentValue:n1}";

        // This takes the first band whose bounds contain the value, so 7.99 gives High and 8.0
        // gives Very High. When no band matches, the status and neighbour values keep their
        // earlier contents.
        var currentStatus = Ranges.FirstOrDefault(x => CurrentValue >= x.Range[0] && CurrentValue <= x.Range[1]);
        if (currentStatus == null)
        {
            return;
        }

        CurrentStatusText = GetLocalizedStatus(currentStatus.Label);
        CurrentStatusDescriptionText = GetLocalizedStatusDescription(currentStatus.Label);

        // Previous
        HourlyForecastPoint? pastItem = currentIndex > 0 ? _hourlyForecastPoints[currentIndex - 1] : null;
        // At index 0 there is no earlier hour, so PreviousValue becomes null and the text shows
        // "-".
        PreviousValue = pastItem?.UVIndex;
        PreviousHourText = PreviousValue.HasValue
            ? $"{PreviousValue:n1}"
            : "-";

        // Next
        HourlyForecastPoint? nextItem = currentIndex + 1 < _hourlyForecastPoints.Length ? _hourlyForecastPoints[currentIndex + 1] : null;
        // When the flagged point is the last in the array, there is no next hour and the text
        // shows "-".
        NextValue = nextItem?.UVIndex;
        NextHourText = NextValue.HasValue
            ? $"{NextValue:n1}"
            : "-";
    }

    /// <summary>
    /// An unrecognized label is returned as it is, so unknown bands still show readable text.
    /// </summary>
    private static string GetLocalizedStatus(string status)
    {
        return status switch
        {
            "Low" => LocalizationService.Instance["UvLow"],
            "Moderate" => LocalizationService.Instance["UvModerate"],
            "High" => LocalizationService.Instance["UvHigh"],
            "Very High" => LocalizationService.Instance["UvVeryHigh"],
            "Extreme" => LocalizationService.Instance["UvExtreme"],
            _ => status
        };
    }

    /// <summary>
    /// Unlike the status lookup, an unrecognized label maps to a generic localized description
    /// rather than to itself.
    /// </summary>
    private static string GetLocalizedStatusDescription(string status)
    {
        return status switch
        {
            "Low" => LocalizationService.Instance["UvLowDesc"],
            "Moderate" => LocalizationService.Instance["UvModerateDesc"],
            "High" => LocalizationService.Instance["UvHighDesc"],
            "Very High" => LocalizationService.Instance["UvVeryHighDesc"],
            "Extreme" => LocalizationService.Instance["UvExtremeDesc"],
            _ => LocalizationService.Instance["UvUnknownDesc"],
        };
    }
}
