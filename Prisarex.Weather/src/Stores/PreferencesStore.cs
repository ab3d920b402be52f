using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Prisarex.Extensions.MVVM.V2.Commands;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Helpers.Services;
using Prisarex.Weather.Models;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.Geocoding;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Stores;

/// <summary>
/// Represents the user preferences for the application, including window style, units, language and location settings.
/// </summary>
public class PreferencesStore : ModelBase, IDisposable
{
    /// <summary>
    /// Refreshes intervals in minutes.
    /// </summary>
    public int[] RefreshIntervals { get; } =
    [
        10,
        15,
        30,
        60,
        90
    ];

    /// <summary>
    /// The desktop or raspberry mode.
    /// </summary>
    private bool _isDesktopMode = true;

    public bool IsDesktopMode
    {
        get => _isDesktopMode;
        set
        {
            NotifyOfChange(value, ref _isDesktopMode, null);
            // ShowTextToolTips is derived from this value and has no setter, so its change must be
            // raised here for bindings to update.
            UpdateProperty(nameof(ShowTextToolTips), null);
        }
    }

    private bool _isRaspberryPi;
    public bool IsRaspberryPi
    {
        get => _isRaspberryPi;
        // Like the other plain settings, this only raises a change and has no side effects here.
        set => NotifyOfChange(value, ref _isRaspberryPi, null);
    }

    private bool _useBackendApi;
    public bool UseBackendApi
    {
        get => _useBackendApi;
        set => NotifyOfChange(value, ref _useBackendApi, null);
    }

    /// <summary>
    /// This follows IsDesktopMode exactly, so text tooltips show only in desktop mode.
    /// </summary>
    public bool ShowTextToolTips => IsDesktopMode;

    private int? _selectedRefreshInterval;
    public int? SelectedRefreshInterval
    {
        get => _selectedRefreshInterval;
        set => NotifyOfChange(value, ref _selectedRefreshInterval, null);
    }

    private IReadOnlyList<WindowStyleMode> _windowStyleModes = Enum.GetValues<WindowStyleMode>();

    /// <summary>
    /// Provides a list of available window styling options that can be selected by the user.
    /// </summary>
    public IReadOnlyList<WindowStyleMode> WindowStyleModes
    {
        get => _windowStyleModes;
        private set => NotifyOfChange(value, ref _windowStyleModes, null);
    }

    private WindowStyleMode _selectedWindowStyle;

    /// <summary>
    /// Represents the window style currently selected by the user and updates
    /// the transparency flag accordingly.
    /// </summary>
    public WindowStyleMode SelectedWindowStyle
    {
        get => _selectedWindowStyle;
        set
        {
            NotifyOfChange(value, ref _selectedWindowStyle, null);
            // Any style other than Default turns transparency on, so callers set the style rather
            // than the flag.
            IsTransparencyEnabled = value != WindowStyleMode.Default;
        }
    }

    private bool _isTransparencyEnabled;

    /// <summary>
    /// Indicates whether transparency is enabled for the application window.
    /// </summary>
    public bool IsTransparencyEnabled
    {
        get => _isTransparencyEnabled;
        set => NotifyOfChange(value, ref _isTransparencyEnabled, null);
    }

    /// <summary>
    /// Gets or sets the command for setting the window style.
    /// </summary>
    public ICommand SetWindowStyleCommand { get; init; }

    /// <summary>
    /// Provides a list of localized languages
    /// that can be selected by the user.
    /// </summary>
    public IReadOnlyList<LocalizedLanguage> Languages { get; }

    private LocalizedLanguage _selectedLanguage;

    /// <summary>
    /// Represents the currently selected localized language for the application.
    /// </summary>
    public LocalizedLanguage SelectedLanguage
    {
        get => _selectedLanguage;
        set => NotifyOfChange(value, ref _selectedLanguage, null);
    }

    /// <summary>
    /// Gets or sets the command for setting the user interface language.
    /// </summary>
    public ICommand SetLanguageCommand { get; init; }

    private IReadOnlyList<AqiTypes> _aqiTypes = Enum.GetValues<AqiTypes>();

    /// <summary>
    /// Provides a list of available Air Quality Index types.
    /// </summary>
    public IReadOnlyList<AqiTypes> AqiTypes
    {
        get => _aqiTypes;
        private set => NotifyOfChange(value, ref _aqiTypes, null);
    }

    private AqiTypes _selectedAqiType;

    /// <summary>
    /// Represents the AQI type currently selected by the user.
    /// </summary>
    public AqiTypes SelectedAqiType
    {
        get => _selectedAqiType;
        set => NotifyOfChange(value, ref _selectedAqiType, null);
    }

    /// <summary>
    /// Gets or sets the command for setting the user interface AQI type.
    /// </summary>
    public ICommand SetAqiTypeCommand { get; init; }

    private IReadOnlyList<TemperatureUnits> _temperatureUnits = Enum.GetValues<TemperatureUnits>();

    /// <summary>
    /// Provides a list of available temperature units.
    /// </summary>
    public IReadOnlyList<TemperatureUnits> TemperatureUnits
    {
        get => _temperatureUnits;
        private set => NotifyOfChange(value, ref _temperatureUnits, null);
    }

    private TemperatureUnits _selectedTemperatureUnit;

    /// <summary>
    /// Represents the temperature unit currently selected by the user.
    /// </summary>
    public TemperatureUnits SelectedTemperatureUnit
    {
        get => _selectedTemperatureUnit;
        set => NotifyOfChange(value, ref _selectedTemperatureUnit, null);
    }

    /// <summary>
    /// Gets or sets the command for setting the user interface temperature unit.
    /// </summary>
    public ICommand SetTemperatureUnitCommand { get; init; }

    private IReadOnlyList<TimeFormatUnits> _TimeFormatUnits = Enum.GetValues<TimeFormatUnits>();

    /// <summary>
    /// Provides a list of available time formats.
    /// </summary>
    public IReadOnlyList<TimeFormatUnits> TimeFormatUnits
    {
        get => _TimeFormatUnits;
        private set => NotifyOfChange(value, ref _TimeFormatUnits, null);
    }

    private TimeFormatUnits _selectedTimeFormatUnit;

    /// <summary>
    /// Represents the time format currently selected by the user.
    /// </summary>
    public TimeFormatUnits SelectedTimeFormatUnit
    {
        get => _selectedTimeFormatUnit;
        set => NotifyOfChange(value, ref _selectedTimeFormatUnit, null);
    }

    /// <summary>
    /// Gets or sets the command for setting the user interface time format unit.
    /// </summary>
    public ICommand SetTimeFormatUnitCommand { get; init; }

    private IReadOnlyList<DistanceUnits> _distanceUnits = Enum.GetValues<DistanceUnits>();

    /// <summary>
    /// Provides a list of available distanceunits.
    /// </summary>
    public IReadOnlyList<DistanceUnits> DistanceUnits
    {
        get => _distanceUnits;
        private set => NotifyOfChange(value, ref _distanceUnits, null);
    }

    private DistanceUnits _selectedDistanceUnit;

    /// <summary>
    /// Represents the distanceunits currently selected by the user.
    /// </summary>
    public DistanceUnits SelectedDistanceUnit
    {
        get => _selectedDistanceUnit;
        set => NotifyOfChange(value, ref _selectedDistanceUnit, null);
    }

    /// <summary>
    /// Gets or sets the command for setting the user interface distanceunits.
    /// </summary>
    public ICommand SetDistanceUnitCommand { get; init; }

    private IReadOnlyList<BarometerUnits> _barometerUnits = Enum.GetValues<BarometerUnits>();

    /// <summary>
    /// Provides a list of available barometer units.
    /// </summary>
    public IReadOnlyList<BarometerUnits> BarometerUnits
    {
        get => _barometerUnits;
        private set => NotifyOfChange(value, ref _barometerUnits, null);
    }

    private BarometerUnits _selectedBarometerUnit;

    /// <summary>
    /// Represents the barometer currently selected by the user.
    /// </summary>
    public BarometerUnits SelectedBarometerUnit
    {
        get => _selectedBarometerUnit;
        set => NotifyOfChange(value, ref _selectedBarometerUnit, null);
    }

    /// <summary>
    /// Gets or sets the command for setting the user interface barometer unit.
    /// </summary>
    public ICommand SetBarometerUnitCommand { get; init; }

    private IReadOnlyList<WindSpeedUnits> _windSpeedUnits = Enum.GetValues<WindSpeedUnits>();

    /// <summary>
    /// Provides a list of available windspeedunits.
    /// </summary>
    public IReadOnlyList<WindSpeedUnits> WindSpeedUnits
    {
        get => _windSpeedUnits;
        private set => NotifyOfChange(value, ref _windSpeedUnits, null);
    }

    private WindSpeedUnits _selectedWindSpeedUnit;

    /// <summary>
    /// Represents the windspeed currently selected by the user.
    /// </summary>
    public WindSpeedUnits SelectedWindSpeedUnit
    {
        get => _selectedWindSpeedUnit;
        set => NotifyOfChange(value, ref _selectedWindSpeedUnit, null);
    }

    /// <summary>
    /// Gets or sets the command for setting the user interface windspeedunit.
    /// </summary>
    public ICommand SetWindSpeedUnitCommand { get; init; }

    private string _atmosporeApiKey;

    /// <summary>
    /// Gets or sets the Atmospore API key used for cloud-based pollen and
    /// local air quality queries.
    /// </summary>
    public string AtmosporeApiKey
    {
        get => _atmosporeApiKey;
        set
        {
            NotifyOfChange(value, ref _atmosporeApiKey, null);
            // AtmosporeKeyDisplay is computed from the key, so it is raised again whenever the key
            // changes.
            UpdateProperty(nameof(AtmosporeKeyDisplay), null);
        }
    }

    private bool _isEditingAtmosporeKey;
    public bool IsEditingAtmosporeKey
    {
        get => _isEditingAtmosporeKey;
        set
        {
            NotifyOfChange(value, ref _isEditingAtmosporeKey, null);
            // Toggling edit mode switches the display between the raw and masked key and changes
            // the button label, so both are raised.
            UpdateProperty(nameof(AtmosporeKeyDisplay), null);
            UpdateProperty(nameof(AtmosporeKeyButtonLabel), null);
        }
    }

    private bool _isAtmosporeKeyValid;
    public bool IsAtmosporeKeyValid
    {
        get => _isAtmosporeKeyValid;
        set => NotifyOfChange(value, ref _isAtmosporeKeyValid, null);
    }

    /// <summary>
    /// Display value for the textbox — masked when not in edit mode.
    /// </summary>
    public string AtmosporeKeyDisplay
    {
        // While editing, the raw key is shown, with null turned into an empty string so the
        // textbox never gets null. Outside edit mode, the masked form is shown.
        get => IsEditingAtmosporeKey ? AtmosporeApiKey ?? string.Empty : MaskApiKey(AtmosporeApiKey);
        set => AtmosporeApiKey = value;
    }

    /// <summary>
    /// Button label — localized.
    /// </summary>
    public string AtmosporeKeyButtonLabel
        => IsEditingAtmosporeKey
           ? LocalizationService.Instance["Save"]
           : LocalizationService.Instance["Edit"];

    public string AtmosporeKeyPlaceholder
        => LocalizationService.Instance["AtmosporeKeyPlaceholder"];

    /// <summary>
    /// Gets or sets the command for toggling the edit mode of the Atmospore API key.
    /// </summary>
    public ICommand ToggleEditAtmosporeKeyCommand { get; init; }

    private AddressLocationModel? _currentLocation;
    public AddressLocationModel? CurrentLocation
    {
        get => _currentLocation;
        set => NotifyOfChange(value, ref _currentLocation, null);
    }

    private ObservableCollection<AddressLocationModel> _locations = [];
    public ObservableCollection<AddressLocationModel> Locations
    {
        get => _locations;
        set => NotifyOfChange(value, ref _locations, null);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PreferencesStore"/> class.
    /// </summary>
    public PreferencesStore()
    {
        // One LocalizedLanguage is created per Language enum value, in enum order.
        Languages = Enum.GetValues<Language>().Select(lang => new LocalizedLanguage(lang)).ToArray();

        SetWindowStyleCommand = new RelayCommand<WindowStyleMode>(mode => { SelectedWindowStyle = mode; });

        SetLanguageCommand = new RelayCommand<LocalizedLanguage>(lang =>
        {
            if (lang is null) return;
            ApplyLanguage(lang.Language);
        });

        SetAqiTypeCommand = new RelayCommand<AqiTypes>(type => { SelectedAqiType = type; });

        SetTemperatureUnitCommand = new RelayCommand<TemperatureUnits>(unit => { SelectedTemperatureUnit = unit; });

        SetTimeFormatUnitCommand = new RelayCommand<TimeFormatUnits>(unit => { SelectedTimeFormatUnit = unit; });

        SetDistanceUnitCommand = new RelayCommand<DistanceUnits>(unit => { SelectedDistanceUnit = unit; });

        SetBarometerUnitCommand = new RelayCommand<BarometerUnits>(unit => { SelectedBarometerUnit = unit; });

        SetWindSpeedUnitCommand = new RelayCommand<WindSpeedUnits>(unit => { SelectedWindSpeedUnit = unit; });

        ToggleEditAtmosporeKeyCommand = new RelayCommand(ToggleEditAtmosporeKeyAsync);

        // The subscription is made before Load, so the language change triggered while loading
        // also refreshes the option lists and labels.
        LocalizationService.Instance.PropertyChanged += OnLocalizationChanged;

        Load();
    }

    /// <summary>
    /// The constructor loads settings synchronously but cannot await the key test. A store created
    /// with new rather than CreateAsync keeps IsAtmosporeKeyValid false until the key is saved
    /// through the toggle command.
    /// </summary>
    public static async Task<PreferencesStore> CreateAsync()
    {
        var store = new PreferencesStore();
        await store.InitializeAsync().ConfigureAwait(false);
        return store;
    }

    private async Task InitializeAsync()
    {
        // An empty or null key is marked invalid without calling the service.
        var valid = !string.IsNullOrEmpty(AtmosporeApiKey);
        if (valid)
            valid = await AtmosporeHelper.TestApiKeyAsync(AtmosporeApiKey, null).ConfigureAwait(false);

        IsAtmosporeKeyValid = valid;
    }

    /// <summary>
    /// Loads the preferences from local storage.
    /// </summary>
    private void Load()
    {
        // Defaults are applied first, so any setting absent from storage keeps its default value
        // instead of the enum's zero value.
        LoadDefaults();
        PreferencesPersistenceHelper.LoadPreferences(this);

        // Re-apply now that SelectedLanguage is loaded
        if (SelectedLanguage is not null)
            ApplyLanguage(SelectedLanguage.Language);
    }


    /// <summary>
    /// loads the default preferences.
    /// </summary>
    private void LoadDefaults()
    {
        IsDesktopMode = true;
        IsRaspberryPi = false;
        UseBackendApi = false;
        // 15 is one of the values in RefreshIntervals, so the picker can show it as selected.
        SelectedRefreshInterval = 15;

        SelectedWindowStyle = WindowStyleMode.Default;
        // The lists hold every enum value, so each lookup returns the named value. If a value were
        // missing, FirstOrDefault would give the enum's default instead.
        SelectedAqiType = AqiTypes.FirstOrDefault(x => x == Models.AqiTypes.US);
        SelectedTemperatureUnit = TemperatureUnits.FirstOrDefault(x => x == Models.Implementation.TemperatureUnits.Standard);
        SelectedTimeFormatUnit = TimeFormatUnits.FirstOrDefault(x => x == Models.Implementation.TimeFormatUnits.TwelveHour);
        SelectedDistanceUnit = DistanceUnits.FirstOrDefault(x => x == Models.Implementation.DistanceUnits.Metric);
        SelectedBarometerUnit = BarometerUnits.FirstOrDefault(x => x == Models.Implementation.BarometerUnits.Millibars);
        SelectedWindSpeedUnit = WindSpeedUnits.FirstOrDefault(x => x == Models.Implementation.WindSpeedUnits.KmPerHour);

        SelectedLanguage = Languages.FirstOrDefault(x => x == Language.English);
        // The language is applied at once so the defaults take effect even when no stored
        // preferences exist.
        if (SelectedLanguage is not null) ApplyLanguage(SelectedLanguage.Language);

        CurrentLocation = new AddressLocationModel
        {
            City = "Shepherdstown",
            Zip = "25443",
            State = "WV",
            County = "Jefferson",
            Country = "US",
            Latitude = "39.4301",
            Longitude = "-77.80416",
            Key = "MzkuNDMwMSwtNzcuODA0MTY=",
            IsSelected = true
        };

        // The default location is the only entry and the same instance as CurrentLocation, marked
        // IsSelected.
        Locations = [CurrentLocation];

        // An empty key leaves the service unused until a key is entered, and validation treats it
        // as invalid.
        AtmosporeApiKey = "";
    }

    private static string MaskApiKey(string? key)
    {
        if (string.IsNullOrEmpty(key)) return string.Empty;
        const int visible = 6;
        // Only the last 6 characters stay readable. For example, a 10-character key "abcd123456"
        // shows as "****123456". A key of 6 characters or fewer is shown in full, and null or
        // empty gives an empty string.
        return key.Length <= visible
            ? key
            : new string('*', key.Length - visible) + key[^visible..];
    }

    /// <summary>
    /// This runs as async void from a RelayCommand, so the catch below is the only thing stopping
    /// an exception from escaping to the caller's context.
    /// </summary>
    private async void ToggleEditAtmosporeKeyAsync()
    {
        try
        {
            if (IsEditingAtmosporeKey)
            {
                // Save mode — validate then exit edit mode
                var valid = await AtmosporeHelper.TestApiKeyAsync(AtmosporeApiKey, null).ConfigureAwait(true);
                IsAtmosporeKeyValid = valid;
                // Edit mode closes whether or not the key passed the test. The entered key is kept
                // either way, and only IsAtmosporeKeyValid records the result.
                IsEditingAtmosporeKey = false; // always exits edit mode
            }
            else
            {
                IsEditingAtmosporeKey = true;
            }
        }
        catch (Exception)
        {
            // A failed test call counts as an invalid key, so the flag never keeps a stale true
            // after an error.
            IsAtmosporeKeyValid = false;
            IsEditingAtmosporeKey = false; // also exits edit mode on error
        }

    }

    private void ApplyLanguage(Language language)
    {
        // The guard skips reassigning SelectedLanguage when it already matches. First cannot fail
        // here because Languages holds one entry for every Language value.
        if (SelectedLanguage != language)
            SelectedLanguage = Languages.First(l => l.Language == language);

        // Any language not listed falls back to en-US. PigLatin also uses the en-US culture but
        // passes "pig" as the country code.
        var (culture, countryCode) = language switch
        {
            Language.Spanish => ("es-ES", (string?)null),
            Language.French => ("fr-FR", null),
            Language.German => ("de-DE", null),
            Language.Italian => ("it-IT", null),
            Language.Portuguese => ("pt-BR", null),
            Language.Chinese => ("zh-CN", null),
            Language.Hindi => ("hi-IN", null),
            Language.Arabic => ("ar-SA", null),
            Language.Japanese => ("ja-JP", null),
            Language.Persian => ("fa-IR", null),
            Language.Korean => ("ko-KR", null),
            Language.PigLatin => ("en-US", "pig"),
            _ => ("en-US", null)
        };

        // The service is given ApplyCultureVisuals as a callback for when right-to-left layout
        // changes.
        LocalizationService.Instance.ChangeLanguage(
            culture,
            countryCode,
            onChange: Prisarex.Weather.Helpers.ApplicationHelper.ApplyCultureVisuals
        );
    }

    private void OnLocalizationChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only a culture switch or an indexer refresh matters here, since those are the events
        // that change translated text. Any other property change from the localization service is
        // ignored.
        if (e.PropertyName is not ("CurrentCulture" or "Item[]")) return;

        // Re-enumerate all observable collections so picker items refresh
        WindowStyleModes = Enum.GetValues<WindowStyleMode>();
        AqiTypes = Enum.GetValues<AqiTypes>();
        TemperatureUnits = Enum.GetValues<Models.Implementation.TemperatureUnits>();
        TimeFormatUnits = Enum.GetValues<Models.Implementation.TimeFormatUnits>();
        DistanceUnits = Enum.GetValues<Models.Implementation.DistanceUnits>();
        BarometerUnits = Enum.GetValues<Models.Implementation.BarometerUnits>();
        WindSpeedUnits = Enum.GetValues<Models.Implementation.WindSpeedUnits>();
        UpdateProperty(nameof(AtmosporeKeyButtonLabel), null);
        UpdateProperty(nameof(AtmosporeKeyPlaceholder), null);
    }

    /// <summary>
    /// LocalizationService.Instance is a static singleton that keeps a reference to this handler.
    /// Without unsubscribing, a discarded store stays alive and keeps reacting to language changes.
    /// </summary>
    public void Dispose() =>
        LocalizationService.Instance.PropertyChanged -= OnLocalizationChanged;

}
