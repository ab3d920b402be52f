/*
 * Shows a widget the air quality reading for the location's current hour and switches every figure
 * between the US and EU index fields according to the user's selected AQI type. The constructor
 * gets the stores, copies the hourly points and the selected type, subscribes to changes and runs
 * Update once. A change of type or a new hourly array re-runs Update, while the validity flag only
 * toggles IsDataAvailable. Update picks one point and copies its fields into properties that raise
 * change notifications, so bound views refresh value by value.
 */
using System;
using System.Linq;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models;
using Prisarex.Weather.Models.Implementation.AirQuality;
using Prisarex.Weather.Services;
using Prisarex.Weather.Stores;

namespace Prisarex.Weather.Widgets.Aqi;

public class AqiWidgetViewModel : ModelBase
{
    // Application injected services.
    private readonly WeatherDataStore _weatherDataStore;
    private readonly PreferencesStore _preferencesStore;
    private readonly StatusStore _statusStore;

    // Data.
    private AirQualityPoint[] _hourlyAirQualityPoints;

    // Private ViewModel fields/properties.
    private AqiTypes _aqiType;
    /// <summary>
    /// Holds the whole matched point as well as the individual fields that Update copies from it.
    /// </summary>
    private AirQualityPoint _currentAirQualityPoint;
    private int? _aqi;
    private string _aqiValue;
    private string _aqiDetails;
    private double? _pm25Index;
    private double? _pm10Index;
    private double? _nitrogenDioxideIndex;
    private double? _ozoneIndex;
    private double? _sulphurDioxideIndex;
    private double? _carbonMonoxideIndex;
    private bool _isDataAvailable;

    public AqiTypes AqiType
    {
        get => _aqiType;
        set => NotifyOfChange(value, ref _aqiType);
    }

    public AirQualityPoint CurrentAirQualityPoint
    {
        get => _currentAirQualityPoint;
        set => NotifyOfChange(value, ref _currentAirQualityPoint);
    }

    public int? Aqi
    {
        get => _aqi;
        set => NotifyOfChange(value, ref _aqi);
    }

    public string AqiValue
    {
        get => _aqiValue;
        set => NotifyOfChange(value, ref _aqiValue);
    }

    public string AqiDetails
    {
        get => _aqiDetails;
        set => NotifyOfChange(value, ref _aqiDetails);
    }

    public double? Pm25Index
    {
        get => _pm25Index;
        set => NotifyOfChange(value, ref _pm25Index);
    }

    public double? Pm10Index
    {
        get => _pm10Index;
        set => NotifyOfChange(value, ref _pm10Index);
    }

    public double? NitrogenDioxideIndex
    {
        get => _nitrogenDioxideIndex;
        set => NotifyOfChange(value, ref _nitrogenDioxideIndex);
    }

    public double? OzoneIndex
    {
        get => _ozoneIndex;
        set => NotifyOfChange(value, ref _ozoneIndex);
    }

    public double? SulphurDioxideIndex
    {
        get => _sulphurDioxideIndex;
        set => NotifyOfChange(value, ref _sulphurDioxideIndex);
    }

    public double? CarbonMonoxideIndex
    {
        get => _carbonMonoxideIndex;
        set => NotifyOfChange(value, ref _carbonMonoxideIndex);
    }

    public bool IsDataAvailable
    {
        get => _isDataAvailable;
        set => NotifyOfChange(value, ref _isDataAvailable);
    }

    public AqiWidgetViewModel()
    {
        // Configure the required services.
        _weatherDataStore = ApplicationHelper.GetService<WeatherDataStore>();
        _preferencesStore = ApplicationHelper.GetService<PreferencesStore>();
        _statusStore = ApplicationHelper.GetService<StatusStore>();

        // Populate hourly air quality data.
        _hourlyAirQualityPoints = _weatherDataStore.HourlyAirQualityPoints;

        // Retrieve user preferences.
        AqiType = _preferencesStore.SelectedAqiType;

        // Starts as true, and only the IsAirQualityValid subscription can set it to false later.
        IsDataAvailable = true;

        SetSubscriptions();
        Update();
    }

    private void SetSubscriptions()
    {
        // A type change re-runs Update, which finds the same current-hour point again and reads
        // its other set of fields.
        _preferencesStore.Subscribe(x => x.SelectedAqiType, value =>
        {
            AqiType = value;
            Update();
        });

        _weatherDataStore.Subscribe(x => x.HourlyAirQualityPoints, value =>
        {
            _hourlyAirQualityPoints = value;
            Update();
        });

        // This does not call Update, so the old values stay on the properties while
        // IsDataAvailable is false.
        _weatherDataStore.Subscribe(x => x.IsAirQualityValid, value =>
        {
            IsDataAvailable = value;
        });
    }

    private void Update()
    {
        // A null or empty array keeps every earlier property value rather than clearing it.
        if (_hourlyAirQualityPoints is null || _hourlyAirQualityPoints.Length is 0)
            return;

        // For example, if LocationNow is 14:37 on a given day, only a point dated that day with
        // hour 14 matches. A 13:00 point, or a 14:00 point on another day, does not.
        var now = TimeService.Instance.LocationNow;
        var today = now.Date;

        // Matches the point for the current calendar hour in the location's local time; a point
        // with no DateObject never matches.
        var airQualityPoint = _hourlyAirQualityPoints
            .FirstOrDefault(x => x.DateObject?.Date == today && x.DateObject?.Hour == now.Hour);

        // With no point for the current hour, the values from the last successful match remain
        // shown.
        if (airQualityPoint is null)
            return;

        CurrentAirQualityPoint = airQualityPoint;
        Aqi = AqiType == AqiTypes.US ? airQualityPoint.UsAqi : airQualityPoint.EuAqi;
        // Holds the same selected index as Aqi, in text form for display.
        AqiValue = AqiType == AqiTypes.US ? airQualityPoint.UsAqi.ToString() : airQualityPoint.EuAqi.ToString();
        AqiDetails = AqiType == AqiTypes.US ? airQualityPoint.UsAqiDetails : airQualityPoint.EuAqiDetails;
        Pm25Index = AqiType == AqiTypes.US ? airQualityPoint.UsPm25 : airQualityPoint.EuPm25;
        Pm10Index = AqiType == AqiTypes.US ? airQualityPoint.UsPm10 : airQualityPoint.EuPm10;
        NitrogenDioxideIndex = AqiType == AqiTypes.US ? airQualityPoint.UsNitrogenDioxide : airQualityPoint.EuNitrogenDioxide;
        OzoneIndex = AqiType == AqiTypes.US ? airQualityPoint.UsOzone : airQualityPoint.EuOzone;
        SulphurDioxideIndex = AqiType == AqiTypes.US ? airQualityPoint.UsSulphurDioxide : airQualityPoint.EuSulphurDioxide;
        // The point has one carbon monoxide field, used only for the US type; the EU type gets
        // null here.
        CarbonMonoxideIndex = AqiType == AqiTypes.US ? airQualityPoint.CarbonMonoxide : null;
    }
}
