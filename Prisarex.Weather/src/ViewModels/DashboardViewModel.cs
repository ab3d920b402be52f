using System.Windows.Input;
using Prisarex.Extensions.MVVM.V2.Commands;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.WeatherForecast;
using Prisarex.Weather.Stores;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.ViewModels;

/// <summary>
/// The dashboard of widgets. Each widget reads the stores itself; the dashboard hands on what the
/// widgets take as properties (the hourly forecast and the distance unit of the precipitation
/// widget, the data flags), and asks for the alerts tab when the alert banner is tapped.
/// </summary>
public class DashboardViewModel : ActivatableViewModelBase
{
    public event EventHandler? NavigateToWeatherAlertsRequested;

    public ICommand NavigateToWeatherAlertsCommand { get; }

    public HourlyForecastPoint[] HourlyForecast { get => field; set => NotifyOfChange(value, ref field); }

    public DistanceUnits DistanceUnit { get => field; set => NotifyOfChange(value, ref field); }

    public bool IsCurrentForecastValid { get => field; set => NotifyOfChange(value, ref field); }

    public bool IsHourlyForecastValid { get => field; set => NotifyOfChange(value, ref field); }

    public DashboardViewModel(WeatherDataStore weatherDataStore, PreferencesStore preferencesStore)
    {
        NavigateToWeatherAlertsCommand = new RelayCommand(
            () => NavigateToWeatherAlertsRequested?.Invoke(this, EventArgs.Empty));

        HourlyForecast = weatherDataStore.HourlyForecast;
        DistanceUnit = preferencesStore.SelectedDistanceUnit;
        IsCurrentForecastValid = weatherDataStore.IsCurrentForecastValid;
        IsHourlyForecastValid = weatherDataStore.IsHourlyForecastValid;

        weatherDataStore.Subscribe(x => x.HourlyForecast, value => HourlyForecast = value);
        weatherDataStore.Subscribe(x => x.IsCurrentForecastValid, value => IsCurrentForecastValid = value);
        weatherDataStore.Subscribe(x => x.IsHourlyForecastValid, value => IsHourlyForecastValid = value);
        preferencesStore.Subscribe(x => x.SelectedDistanceUnit, value => DistanceUnit = value);
    }
}
