/*
 * Keeps a copy of the weather data store's alerts for the view, sorted by descending severity, and
 * asks the background service for a refresh when the view is activated before any current
 * condition has loaded. The constructor subscribes to store changes first and then copies the
 * alerts already in the store, so both existing and later alerts reach the view.
 */
using Prisarex.Extensions.MVVM.V2.Extensions;
using Microsoft.Extensions.Logging;
using Prisarex.Weather.Models.Implementation.WeatherAlerts;
using Prisarex.Weather.Services;
using Prisarex.Weather.Stores;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.ViewModels;

public class WeatherAlertsViewModel : ActivatableViewModelBase
{
    private readonly WeatherDataStore _weatherDataStore;
    private readonly WeatherBackgroundService _weatherBackgroundService;

    private IReadOnlyList<WeatherAlertItem> _weatherAlerts;
    public IReadOnlyList<WeatherAlertItem> WeatherAlerts
    {
        get => _weatherAlerts;
        set
        {
            NotifyOfChange(value, ref _weatherAlerts);
            // IsDataAvailable is computed from WeatherAlerts, so its change is raised here by hand
            // with every new list.
            UpdateProperty(nameof(IsDataAvailable));
        }
    }

    /// <summary>
    /// A null list and an empty list both give false.
    /// </summary>
    public bool IsDataAvailable => WeatherAlerts?.Count > 0;

    public WeatherAlertsViewModel(WeatherDataStore weatherDataStore,
        WeatherBackgroundService weatherBackgroundService,
        ILogger<WeatherAlertsViewModel> logger)
    {
        ArgumentNullException.ThrowIfNull(logger);
        _weatherDataStore = weatherDataStore ?? throw new ArgumentNullException(nameof(weatherDataStore));
        _weatherBackgroundService = weatherBackgroundService ?? throw new ArgumentNullException(nameof(weatherBackgroundService));
        
        SetSubscriptions();
        SyncFromStore();
    }

    private void SetSubscriptions() =>
        _weatherDataStore.Subscribe(x => x.WeatherAlerts,
            alerts => WeatherAlerts = alerts?.OrderByDescending(a => a.Severity).ToList());

    private void SyncFromStore() =>
        WeatherAlerts = _weatherDataStore.WeatherAlerts?.OrderByDescending(a => a.Severity).ToList();

    protected override void OnActivated()
    {
        base.OnActivated();

        // A refresh starts only while the store has no current condition, and alerts alone don't
        // count. The refresh runs on a thread-pool task that is not awaited, so activation returns
        // at once.
        if (_weatherDataStore.CurrentCondition != null)
        {
            return;
        }

        // On activation, trigger a refresh to populate the UI with the latest data
        _ = Task.Run(() => _weatherBackgroundService.TriggerRefreshAsync());
    }
}
