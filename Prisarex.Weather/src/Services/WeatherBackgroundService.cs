/*
 * Runs two periodic background loops for the selected location. One gathers current, short-term
 * and hourly forecasts, air quality, an observation and sun/moon data, then publishes them to the
 * weather store on the UI thread. The other fetches weather alerts, with a retry inside each
 * fetch. Each loop fetches once at startup, then waits on a PeriodicTimer whose period comes from
 * preferences. An interval change cancels the shared loop token so both loops rebuild their
 * timers, while a location change or the status bar command fires both fetches at once. A null
 * result leaves the previous store value in place, and failed weather cycles raise a shared error
 * count that sets an exponential backoff.
 */
using Avalonia.Threading;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Prisarex.Extensions.MVVM.V2.Commands;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Weather.Configuration;
using Prisarex.Weather.Helpers.Services;
using Prisarex.Weather.Logging;
using Prisarex.Weather.Models.Implementation.AirQuality;
using Prisarex.Weather.Models.Implementation.Condition;
using Prisarex.Weather.Models.Implementation.Observations;
using Prisarex.Weather.Models.Implementation.SunMoon;
using Prisarex.Weather.Models.Implementation.WeatherAlerts;
using Prisarex.Weather.Models.Implementation.WeatherForecast;
using Prisarex.Weather.Services.Caching;
using Prisarex.Weather.Stores;

namespace Prisarex.Weather.Services;

/// <summary>
/// Background service is fully asynchronous.
/// Uses PeriodicTimer for efficient periodic execution without blocking threads.
/// </summary>
public class WeatherBackgroundService : BackgroundService
{
    #region Constants

    /// <summary>
    /// ForecastDays and PastDays are passed to the hourly forecast request; the timeout and backoff
    /// values are in seconds.
    /// </summary>
    private const int ForecastDays = 10;
    private const int PastDays = 3;
    private const int MaxBackoffSeconds = 120;
    private const int BaseBackoffSeconds = 30;
    /// <summary>
    /// One CancellationTokenSource with this timeout covers the sequential current-forecast request
    /// and every request started after it, so time spent on the first request shortens the budget
    /// of the rest.
    /// </summary>
    private const int FetchTimeoutSeconds = 30; // Maximum time for all concurrent fetch operations
    private const int WeatherAlertsTimeoutSeconds = 45; // Longer timeout for state API fallback
    /// <summary>
    /// Used as the total number of attempts: a value of 2 means one first try and one retry.
    /// </summary>
    private const int WeatherAlertsMaxRetries = 2; // Retry weather alerts once before giving up
    private const double DefaultRefreshIntervalMinutes = 15.0;

    #endregion Constants

    #region Fields

    private readonly ILogger<WeatherBackgroundService> _logger;
    private readonly PreferencesStore _preferences;
    private readonly StatusStore _statusStore;
    private readonly WeatherDataStore _weatherDataStore;
    private readonly SunMoonCacheService _sunMoonCacheService;
    /// <summary>
    /// Each semaphore allows one holder and is taken with a zero timeout, so a second weather or
    /// alerts fetch started while one is running returns at once instead of waiting.
    /// </summary>
    private readonly SemaphoreSlim _updateLock = new(1, 1);
    private readonly SemaphoreSlim _alertsLock = new(1, 1);
    /// <summary>
    /// Dispose sets this to 1 once, through Interlocked; the fetches read it atomically before
    /// releasing their semaphores.
    /// </summary>
    private int _disposed;

    // Error tracking for backoff
    private int _consecutiveErrors = 0;
    /// <summary>
    /// Written by FetchAsync's catch blocks on pool threads, by the posted UI block on success or
    /// sun/moon failure, and by the weather loop's general catch; RunLoopAsync reads both before
    /// each tick's fetch.
    /// </summary>
    private double _backoffSeconds = 0;

    // Cancellation for the internal loop (to support restart with new interval)
    private CancellationTokenSource _loopCts = new();

    #endregion Fields

    #region Constructor

    /// <summary>
    /// Wires the status bar refresh command and the preference subscriptions during construction,
    /// so both are live before ExecuteAsync starts the loops.
    /// </summary>
    public WeatherBackgroundService(PreferencesStore preferences,
        StatusStore statusStore,
        WeatherDataStore weatherDataStore,
        ILogger<WeatherBackgroundService> logger)
    {
        _preferences = preferences;
        _statusStore = statusStore;
        _weatherDataStore = weatherDataStore;
        _logger = logger;

        // Initialize helper services
        _sunMoonCacheService = new SunMoonCacheService("sunrisesunset_cache.json", _logger);
        // The status bar's refresh button runs the same refresh as a location change.
        _statusStore.RefreshCommand = new RelayCommandAsync(() => TriggerRefreshAsync().AsTask());
        SetSubscriptions();
    }
    #endregion Constructor

    #region BackgroundService Overrides

    /// <summary>
    /// Both loops start on thread-pool tasks and run in parallel, and each does one fetch
    /// immediately so data appears without waiting a full interval. Passing stoppingToken to
    /// Task.Run only keeps a task from starting if shutdown was already requested. The method
    /// completes when both loops have exited.
    /// </summary>
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        Task weatherTask = Task.Run(async () =>
        {
            await FetchAsync().ConfigureAwait(false);
            await RunLoopAsync(stoppingToken).ConfigureAwait(false);
        }, stoppingToken);

        Task alertsTask = Task.Run(async () =>
        {
            await FetchAlertsAsync().ConfigureAwait(false);
            await RunAlertsLoopAsync(stoppingToken).ConfigureAwait(false);
        }, stoppingToken);

        await Task.WhenAll(weatherTask, alertsTask).ConfigureAwait(false);
    }
    #endregion BackgroundService Overrides

    #region Public Methods

    /// <summary>
    /// Returns a completed ValueTask at once, so callers such as the refresh command finish before
    /// the fetches do. Each fetch runs on the pool and returns early if its semaphore is held, so
    /// repeated triggers during a fetch start no extra requests.
    /// </summary>
    public ValueTask TriggerRefreshAsync()
    {
        // Fire both fetches independently — no WhenAll coupling
        _ = Task.Run(FetchAsync);
        _ = Task.Run(FetchAlertsAsync);
        return ValueTask.CompletedTask;
    }
    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Each subscription callback is an async lambda with its own try/catch, so a failed refresh or
    /// restart is logged instead of escaping into the subscription.
    /// </summary>
    private void SetSubscriptions()
    {
        // Subscribe to location changes
        _preferences.Subscribe(x => x.CurrentLocation, async o =>
        {
            try
            {
                _logger.LocationChanged(4000, _preferences.CurrentLocation?.Latitude, _preferences.CurrentLocation?.Longitude);
                await TriggerRefreshAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LocationChangeFailed(4001, ex);
            }
        });

        // Subscribe to interval changes to restart the loop with new timing
        _preferences.Subscribe(x => x.SelectedRefreshInterval, async _ =>
        {
            try
            {
                _logger.RefreshIntervalChanged(4002);
                await RestartLoopAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.IntervalChangeFailed(4003, ex);
            }
        });
    }

    /// <summary>
    /// Main fetch loop using PeriodicTimer — waits for the next tick before each fetch,
    /// providing proper backpressure and cooperative cancellation.
    /// </summary>
    private async Task RunLoopAsync(CancellationToken stoppingToken)
    {
        // Each pass of the outer loop links the stopping token with the current _loopCts token and
        // rereads the interval, which is how RestartLoopAsync makes a new interval take effect.
        while (!stoppingToken.IsCancellationRequested)
        {
            using var linked = CancellationTokenSource.CreateLinkedTokenSource(stoppingToken, _loopCts.Token);
            var interval = TimeSpan.FromMinutes(GetIntervalMinutes());

            try
            {
                // PeriodicTimer's first tick comes one full interval after creation, so after a
                // restart the next fetch waits the whole new interval. A non-positive interval
                // makes the constructor throw, which the general catch below counts as an error.
                using var timer = new PeriodicTimer(interval);
                while (await timer.WaitForNextTickAsync(linked.Token).ConfigureAwait(false))
                {
                    // Apply backoff delay if there were recent errors
                    if (_consecutiveErrors > 0)
                    {
                        // With two consecutive errors, each tick is followed by 60 seconds of
                        // waiting before the fetch, while the timer keeps its own schedule. The
                        // delay uses the linked token, so a restart or shutdown ends it early.
                        _logger.Backoff(4004, _backoffSeconds, _consecutiveErrors);
                        await Task.Delay(TimeSpan.FromSeconds(_backoffSeconds), linked.Token).ConfigureAwait(false);
                    }

                    // FetchAsync is not given the loop token, so a restart or shutdown does not
                    // cancel a fetch already running; that fetch ends only on its own timeout.
                    await FetchAsync().ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException) when (!stoppingToken.IsCancellationRequested)
            {
                // The internal timer was cancelled (for a restart), but not from the main service shutdown.
                // The while loop will continue and create a new CTS/timer with the updated interval.
                _logger.LoopRestarting(4005);
            }
            catch (OperationCanceledException)
            {
                // Shutdown requested - exit the loop
                _logger.LoopStopped(4006);
                break;
            }
            catch (Exception ex)
            {
                // A general failure, such as the timer constructor throwing, counts as an error
                // and raises the backoff. A shutdown during this delay throws out of the catch
                // block, so the method exits through that exception rather than through the break
                // above.
                _logger.CriticalLoopError(4007, ex);
                _consecutiveErrors++;
                UpdateBackoff();
                await Task.Delay(TimeSpan.FromSeconds(_backoffSeconds), stoppingToken).ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// Fetches weather data asynchronously with proper error handling and timeout protection.
    /// </summary>
    private async Task FetchAsync()
    {
        // Prevent concurrent fetches
        if (!await _updateLock.WaitAsync(0).ConfigureAwait(false))
        {
            // The skipped call leaves IsLoading and the error count untouched, because the running
            // fetch owns them.
            _logger.FetchInProgress(4008);
            return;
        }

        // IsLoading is set only after the semaphore is taken, and the finally clears it on every
        // exit, including the no-location return.
        _statusStore.IsLoading = true;
        DateTime startTime = DateTime.UtcNow;

        try
        {
            if (_preferences.CurrentLocation == null)
            {
                _logger.NoLocation(4009);
                return;
            }

            // Extract location coordinates early so all tasks can use them
            var latitude = _preferences.CurrentLocation.Latitude;
            var longitude = _preferences.CurrentLocation.Longitude;
            // The key is the two coordinate strings joined by a comma, for example "47.6,-122.3",
            // and it selects the per-location sun/moon cache entry.
            string locationKey = $"{latitude},{longitude}";

            // Create master timeout shared by all fetches
            using CancellationTokenSource timeoutCts = new(TimeSpan.FromSeconds(FetchTimeoutSeconds));

            // First fetch the location-dependent timezone so the UI clock doesn't
            // flash the wrong timezone on startup.
            var timeoutCtsDelegate = timeoutCts;
            // The wrapper turns any failure into null, so a null currentForecast means this
            // request failed or timed out. Awaiting it here holds every other request back until
            // it ends.
            DetailedForecastPoint? currentForecast =  await WrapTaskWithErrorHandlingAsync(() =>
                 OpenMeteoHelper.BuildCurrentForecastAsync(latitude, longitude, _logger, timeoutCtsDelegate.Token), "Current Forecast", timeoutCtsDelegate.Token).ConfigureAwait(false);

            // hasTimeZoneData depends only on the forecast being non-null, not on its TimeZone.
            // The zone is pushed to the status store and TimeService even when null, so a failed
            // cycle replaces the previous zone.
            bool hasTimeZoneData = currentForecast != null;
            var timeZone = currentForecast?.TimeZone;
            _statusStore.CurrentTimeZone = timeZone;
            TimeService.UpdateTimeZone(timeZone);

            Task<ShortTermForecastPoint[]?> shortTermForecastTask;
            Task<HourlyForecastPoint[]?> hourlyForecastTask;
            // The short-term and hourly requests run only when a current forecast exists.
            // Otherwise already-completed null tasks are used, so the WhenAll and the store update
            // keep one shape, and the store keeps its old values for both.
            if (hasTimeZoneData)
            {
                // Start the remaining forecast fetches now that the timezone is known
                shortTermForecastTask = WrapTaskWithErrorHandlingAsync(() =>
                    OpenMeteoHelper.BuildShortTermForecastAsync(latitude, longitude, _logger, timeoutCtsDelegate.Token),
                    "Short-Term Forecast", timeoutCtsDelegate.Token);

                hourlyForecastTask = WrapTaskWithErrorHandlingAsync(() =>
                    OpenMeteoHelper.BuildHourlyForecastAsync(latitude, longitude, ForecastDays, PastDays, _logger, timeoutCtsDelegate.Token),
                    "Hourly Forecast", timeoutCtsDelegate.Token);
            }
            else
            {
                shortTermForecastTask = Task.FromResult<ShortTermForecastPoint[]?>(null);
                hourlyForecastTask = Task.FromResult<HourlyForecastPoint[]?>(null);
            }

            // Air quality fetch (may return null if not available)
            var hourlyAirQualityTask = WrapTaskWithErrorHandlingAsync(() =>
                OpenMeteoHelper.BuildHourlyAirQualityAsync(latitude, longitude, 1, 0, _logger, timeoutCtsDelegate.Token),
                "Air Quality", timeoutCtsDelegate.Token);

            // Weather observation fetch (current conditions)
            var weatherObservationTask = WrapTaskWithErrorHandlingAsync(() =>
                WeatherObservationHelper.GetObservationAsync(latitude, longitude, _logger, timeoutCtsDelegate.Token),
                "Weather Observation", timeoutCtsDelegate.Token);

            // Sunrise/sunset fetch with caching
            // Check cache first for location-specific sunrise/sunset data
            SunMoonPoint? cachedSunriseSunset = _sunMoonCacheService.TryLoad(locationKey);
            // A cache hit returns the stored point without a network request, while a null cache
            // result makes BuildSunriseSunsetTaskAsync fetch fresh data. The factory converts the
            // ValueTask to a Task so the generic wrapper can await it.
            var sunriseSunsetTask = WrapTaskWithErrorHandlingAsync<SunMoonPoint>(() =>
                BuildSunriseSunsetTaskAsync(latitude, longitude, cachedSunriseSunset!, timeoutCtsDelegate.Token).AsTask()!,
                "Sunrise/Sunset", timeoutCtsDelegate.Token);

            // Wait for all tasks
            await Task.WhenAll(
                shortTermForecastTask,
                hourlyForecastTask,
                hourlyAirQualityTask,
                weatherObservationTask,
                sunriseSunsetTask
            ).ConfigureAwait(false);

            // Every task has completed by now and none can fault, since the wrapper catches every
            // exception, so these awaits only read results.
            ShortTermForecastPoint[]? shortTermForecast = await shortTermForecastTask;
            HourlyForecastPoint[]? hourlyForecast = await hourlyForecastTask;
            AirQualityPoint[]? hourlyAirQualityPoints = await hourlyAirQualityTask;
            WeatherObservation? weatherObservation = await weatherObservationTask;
            SunMoonPoint? sunMoonResult = await sunriseSunsetTask;

            // Marshall UI updates to UI thread
            Dispatcher.UIThread.Post(() =>
            {
                // Post queues this block and returns at once, so the finally below clears
                // IsLoading and releases the lock before the block runs. Each ?? keeps the
                // previous store value when this cycle's result is null.
                _weatherDataStore.CurrentForecast = currentForecast ?? _weatherDataStore.CurrentForecast;
                _weatherDataStore.ShortTermForecast = shortTermForecast ?? _weatherDataStore.ShortTermForecast;
                _weatherDataStore.HourlyForecast = hourlyForecast ?? _weatherDataStore.HourlyForecast;
                _weatherDataStore.WeatherObservation = weatherObservation ?? _weatherDataStore.WeatherObservation;

                // Must run after the four assignments above, because GetCurrentCondition reads the
                // store, not the local results; reordering would resolve against the previous
                // cycle's data. Without this cycle's time zone it would only rebuild the stale data
                // against the machine clock, so the previous condition is kept.
                _weatherDataStore.CurrentCondition = (hasTimeZoneData ? GetCurrentCondition() : null) ?? _weatherDataStore.CurrentCondition;

                _weatherDataStore.HourlyAirQualityPoints = hourlyAirQualityPoints ?? _weatherDataStore.HourlyAirQualityPoints;

                // A failed sun/moon fetch keeps the data above but still fails the cycle, so the
                // backoff applies as before.
                if (sunMoonResult is null)
                {
                    // Success is judged only by sunMoonResult, so a cycle where just the sun/moon
                    // request succeeds still resets the error count below.
                    _consecutiveErrors++;
                    UpdateBackoff();
                    return;
                }

                // Save new sunrise/sunset data with location key for per-location caching
                _sunMoonCacheService.TrySave(sunMoonResult, locationKey);

                _weatherDataStore.SunMoonPoint = sunMoonResult;

                // LastUpdated uses the machine's local clock, not TimeService's location time.
                _statusStore.LastUpdated = DateTime.Now;

                var duration = DateTime.UtcNow - startTime;
                // The figure logged with the duration is the error count plus one, read before the
                // reset below.
                _logger.FetchCompleted(4010, duration.TotalMilliseconds, _consecutiveErrors + 1);

                // Reset error tracking on success
                _consecutiveErrors = 0;
                _backoffSeconds = 0;
            });
        }
        catch (OperationCanceledException ex) when (ex.CancellationToken.IsCancellationRequested)
        {
            // Reached only by exceptions from code outside the wrapped requests, because the
            // wrapper turns every request failure into null. The filter matches when the
            // exception's own token was cancelled.
            _logger.Timeout(4011, ex, FetchTimeoutSeconds);
            _consecutiveErrors++;
            UpdateBackoff();
        }
        catch (TimeoutException ex)
        {
            _logger.Timeout(4012, ex, FetchTimeoutSeconds);
            _consecutiveErrors++;
            UpdateBackoff();
        }
        catch (HttpRequestException ex)
        {
            _logger.NetworkError(4013, ex);
            _consecutiveErrors++;
            UpdateBackoff();
        }
        catch (Exception ex)
        {
            _logger.UnexpectedError(4014, ex);
            _consecutiveErrors++;
            UpdateBackoff();
        }
        finally
        {
            _statusStore.IsLoading = false;

            // Only release if not disposed
            if (Interlocked.CompareExchange(ref _disposed, 0, 0) == 0)
            {
                // CompareExchange with equal values is an atomic read of _disposed, so after
                // Dispose the semaphore is not released. The ObjectDisposedException catch covers
                // a Dispose that lands between the check and the call.
                try
                {
                    _updateLock.Release();
                }
                catch (ObjectDisposedException)
                {
                    // Ignore if disposed during shutdown
                }
            }
        }
    }

    /// <summary>
    /// Builds a condition from the store's latest values, not the local fetch results. It returns
    /// null when any input is missing or when no matching short-term or hourly point exists, and
    /// the caller then keeps the previous condition.
    /// </summary>
    private CurrentCondition? GetCurrentCondition()
    {
        if (_weatherDataStore.CurrentForecast == null ||
            _weatherDataStore.WeatherObservation == null ||
            _weatherDataStore.ShortTermForecast == null ||
            _weatherDataStore.HourlyForecast == null ||
            _weatherDataStore.HourlyForecast.Length == 0)
        {
            return null;
        }

        var minutelyForecast = _weatherDataStore.CurrentForecast;
        var observation = _weatherDataStore.WeatherObservation;
        var shortForecastPoints = _weatherDataStore.ShortTermForecast;
        var hourlyForecastPoints = _weatherDataStore.HourlyForecast;

        DateTime now = TimeService.Instance.LocationNow;
        var nowOffset = new DateTimeOffset(now);

        // Picks the first point, in array order, whose time is no more than 14 minutes before now;
        // later points also match, since their difference is negative. At 10:20 with points at
        // 10:00, 10:15 and 10:30, the 10:00 point is 20 minutes old and skipped, so 10:15 is used.
        var minuteForecast =
            shortForecastPoints.FirstOrDefault(x => x.DateObject.HasValue &&
                                                    now - x.DateObject.Value <=
                                                    TimeSpan.FromMinutes(14));
        if (minuteForecast is null)
        {
            return null;
        }

        // These writes change the point object held in the store's ShortTermForecast array, so the
        // current forecast's weather code and humidity stay on it after this call.
        minuteForecast.WeatherCode = minutelyForecast.WeatherCode;
        minuteForecast.RelativeHumidity = minutelyForecast.RelativeHumidity;

        // Matches the hourly point with the same calendar date and hour as the location time; at
        // 14:37 it selects the point stamped 14:xx on that day.
        var hourlyForecast =
            hourlyForecastPoints.FirstOrDefault(x => x.DateObject.HasValue &&
                                                     x.DateObject.Value.Date == now.Date &&
                                                     x.DateObject.Value.Hour == now.Hour);
        if (hourlyForecast is null)
        {
            return null;
        }

        // The weighting configuration is chosen from the observation's distance in kilometres. The
        // resolver then combines the observation, the minute point and the hourly point at
        // nowOffset.
        var weightingConfig = ConditionWeightingConfigFactory.CreateForDistance(
            observation.DistanceKm,
            _logger);
        var resolver = new CurrentConditionResolver(config: weightingConfig);
        CurrentCondition condition = resolver.Resolve(observation, minuteForecast, hourlyForecast, nowOffset);
        return condition;
    }

    /// <summary>
    /// The new source is stored before the old one is cancelled, so a loop that wakes from the
    /// cancellation links to the fresh token rather than the cancelled one. Both loops share
    /// _loopCts, so one restart resets both, but a fetch already running is not cancelled.
    /// </summary>
    private async Task RestartLoopAsync()
    {
        CancellationTokenSource old = _loopCts;
        _loopCts = new CancellationTokenSource();
        await old.CancelAsync().ConfigureAwait(false);
        old.Dispose();
    }

    /// <summary>
    /// Returns the cached point synchronously when it exists, and otherwise wraps the helper's
    /// request task; the caller's wrapper handles that request's failures.
    /// </summary>
    private ValueTask<SunMoonPoint> BuildSunriseSunsetTaskAsync(string latitude, string longitude, SunMoonPoint? cachedSunriseSunset, CancellationToken token)
    {
        // Delegate to helper for cache-aware building
        if (cachedSunriseSunset == null)
        {
            _logger.SunriseSunsetCacheStale(4015);
            return new ValueTask<SunMoonPoint>(SunriseSunsetHelper.BuildSunMoonPointAsync(latitude, longitude, _logger, token));
        }

        _logger.SunriseSunsetCacheHit(4016);
        return new ValueTask<SunMoonPoint>(cachedSunriseSunset!);
    }
    /// <summary>
    /// Follows the weather loop's shape but has no backoff: after a general failure it waits a
    /// fixed 30 seconds. It reads the same interval and restart token, so both loops share one
    /// refresh period.
    /// </summary>
    private async Task RunAlertsLoopAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            using var linked = CancellationTokenSource.CreateLinkedTokenSource(stoppingToken, _loopCts.Token);
            var interval = TimeSpan.FromMinutes(GetIntervalMinutes());

            try
            {
                using var timer = new PeriodicTimer(interval);
                while (await timer.WaitForNextTickAsync(linked.Token).ConfigureAwait(false))
                {
                    await FetchAlertsAsync().ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException) when (!stoppingToken.IsCancellationRequested)
            {
                _logger.LogDebug("Weather alerts loop restarting with new interval");
            }
            catch (OperationCanceledException)
            {
                _logger.LogDebug("Weather alerts loop stopped");
                break;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Critical error in weather alerts loop");
                await Task.Delay(TimeSpan.FromSeconds(30), stoppingToken).ConfigureAwait(false);
            }
        }
    }
    /// <summary>
    /// Uses its own semaphore, so an alerts fetch can run alongside a weather fetch but never
    /// alongside another alerts fetch. A missing location, or an empty latitude, longitude or
    /// country, ends the call without a request.
    /// </summary>
    private async Task FetchAlertsAsync()
    {
        if (!await _alertsLock.WaitAsync(0).ConfigureAwait(false))
        {
            _logger.LogDebug("Weather alerts fetch already in progress, skipping");
            return;
        }

        try
        {
            if (_preferences.CurrentLocation is null)
            {
                _logger.LogDebug("No location configured, skipping weather alerts fetch");
                return;
            }

            var latitude = _preferences.CurrentLocation.Latitude;
            var longitude = _preferences.CurrentLocation.Longitude;
            var country = _preferences.CurrentLocation.Country;

            if (string.IsNullOrEmpty(latitude) || string.IsNullOrEmpty(longitude) || string.IsNullOrEmpty(country))
            {
                return;
            }

            _logger.LogInformation("Fetching weather alerts for ({Lat}, {Lon}, {Country})", latitude, longitude, country);

            // Fetch alerts with retry-once, outside the timeout scope
            IReadOnlyList<WeatherAlertItem>? alerts = await FetchWeatherAlertsWithRetryAsync(
                latitude, longitude, country).ConfigureAwait(false);

            // Marshall UI update to UI thread
            Dispatcher.UIThread.Post(() =>
            {
                // A null result means every attempt failed. Any non-null list replaces the stored
                // alerts, even an empty one.
                if (alerts is not null)
                {
                    _weatherDataStore.WeatherAlerts = alerts;
                    _logger.LogInformation("Weather alerts updated: {Count} alert(s)", alerts.Count);
                }
                else
                {
                    _logger.LogInformation("Weather alerts fetch failed, preserving stale alerts (current count: {Count})",
                        _weatherDataStore.WeatherAlerts?.Count ?? 0);
                    // Do NOT set WeatherAlerts = [] — stale data is better than no data
                }
            });
        }
        catch (Exception ex)
        {
            // Alerts failures never touch the shared error count or backoff.
            _logger.LogError(ex, "Unexpected error fetching weather alerts");
        }
        finally
        {
            // Uses the same atomic disposed check as FetchAsync, here guarding the release of the
            // alerts semaphore.
            if (Interlocked.CompareExchange(ref _disposed, 0, 0) == 0)
            {
                try
                {
                    _alertsLock.Release();
                }
                catch (ObjectDisposedException)
                {
                    // Ignore during shutdown
                }
            }
        }
    }

    /// <summary>
    /// Fetches weather alerts with retry-once logic. Weather alerts are the only data type
    /// worth retrying because state API endpoints are intermittently unavailable.
    /// </summary>
    private async Task<IReadOnlyList<WeatherAlertItem>?> FetchWeatherAlertsWithRetryAsync(
        string latitude, string longitude, string country)
    {
        // Each attempt gets a fresh 45-second timeout. With two attempts the worst case is 45 s, a
        // 1 s pause and 45 s again, about 91 s, before null is returned.
        var attempt = 1;
        while (attempt <= WeatherAlertsMaxRetries)
        {
            // Separate timeout for weather alerts — longer than the weather fetch timeout
            // to allow for reliable state API fallback discovery
            using CancellationTokenSource attemptTimeoutCts = new(TimeSpan.FromSeconds(WeatherAlertsTimeoutSeconds));

            try
            {
                IReadOnlyList<WeatherAlertItem> alerts = await WeatherAlertHelper.BuildCombinedAlertsConsolidatedAsync(
                    latitude, longitude, _logger, attemptTimeoutCts.Token,
                    country: country).ConfigureAwait(false);

                _logger.LogInformation("Weather alerts fetch succeeded on attempt {Attempt}/{MaxAttempts} with {Count} alert(s)",
                    attempt, WeatherAlertsMaxRetries, alerts.Count);
                return alerts;
            }
            catch (OperationCanceledException) when (attemptTimeoutCts.Token.IsCancellationRequested)
            {
                // Only cancellation from this attempt's own timeout lands here, and other
                // cancellations fall to the general catch. All three branches go on to the attempt
                // check below.
                _logger.LogWarning("Weather alerts fetch timed out on attempt {Attempt}/{MaxAttempts} (timeout: {Timeout}s)",
                    attempt, WeatherAlertsMaxRetries, WeatherAlertsTimeoutSeconds);
            }
            catch (HttpRequestException ex)
            {
                _logger.LogWarning(ex, "Weather alerts fetch failed due to network error on attempt {Attempt}/{MaxAttempts}",
                    attempt, WeatherAlertsMaxRetries);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Weather alerts fetch failed unexpectedly on attempt {Attempt}/{MaxAttempts}",
                    attempt, WeatherAlertsMaxRetries);
            }

            // After the last attempt the loop ends without a pause.
            if (attempt >= WeatherAlertsMaxRetries)
            {
                break;
            }

            // Backoff before retry: 1s per attempt
            var delayMs = 1000 * attempt;
            _logger.LogInformation("Retrying weather alerts fetch in {DelayMs}ms...", delayMs);
            // The pause grows with the attempt number, 1000 ms after attempt 1. It takes no token,
            // so shutdown does not shorten it.
            await Task.Delay(delayMs).ConfigureAwait(false);
            attempt++;
        }

        _logger.LogWarning("Weather alerts fetch failed after {MaxAttempts} attempts, preserving stale alerts",
            WeatherAlertsMaxRetries);
        return null;
    }

    /// <summary>
    /// A null preference falls back to 15 minutes. The value is read when a loop builds its timer,
    /// not on every tick.
    /// </summary>
    private double GetIntervalMinutes() => _preferences.SelectedRefreshInterval ?? DefaultRefreshIntervalMinutes;

    /// <summary>
    /// Updates backoff duration based on consecutive errors (exponential backoff with cap).
    /// </summary>
    private void UpdateBackoff()
    {
        // Doubles from 30 seconds with each consecutive error and caps at 120, so errors 1, 2, 3
        // and 4 give 30, 60, 120 and 120 seconds. Every caller increments the count first, so the
        // exponent is never negative here.
        _backoffSeconds = Math.Min(BaseBackoffSeconds * Math.Pow(2, _consecutiveErrors - 1), MaxBackoffSeconds);
        _logger.Backoff(4017, _backoffSeconds, _consecutiveErrors);
    }

    /// <summary>
    /// Wraps a task with error handling to ensure other tasks continue even if one fails.
    /// </summary>
    private async Task<T?> WrapTaskWithErrorHandlingAsync<T>(Func<Task<T?>> taskFactory, string serviceName, CancellationToken token)
        where T : class
    {
        // Every exception from creating or awaiting the task becomes a null result and a warning,
        // so one failed request never faults the WhenAll in FetchAsync. A cancellation while the
        // given token is not cancelled is logged as an unexpected failure, not a timeout.
        try
        {
            return await taskFactory().ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
            _logger.LogWarning("{ServiceName} fetch timed out, will retry on next cycle", serviceName);
            return null;
        }
        catch (HttpRequestException ex)
        {
            _logger.LogWarning(ex, "{ServiceName} fetch failed due to network error, will retry on next cycle", serviceName);
            return null;
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "{ServiceName} fetch failed unexpectedly, will retry on next cycle", serviceName);
            return null;
        }
    }

    #endregion  Private Methods

    #region IDisposable Overrides

    /// <summary>
    /// The Interlocked exchange lets only the first call proceed. After a 100 ms pause the two
    /// semaphores and the current loop token source are disposed, and fetches still running then
    /// skip their release through the _disposed check. base.Dispose cancels the service's stopping
    /// token.
    /// </summary>
    public override void Dispose()
    {
        // Prevent multiple disposals
        if (Interlocked.Exchange(ref _disposed, 1) != 0)
        {
            return;
        }

        // Give a moment for any in-flight operations to complete
        Thread.Sleep(100);

        _updateLock.Dispose();
        _alertsLock.Dispose();
        _loopCts.Dispose();

        base.Dispose();
        GC.SuppressFinalize(this);
    }

    #endregion IDisposable Overrides
}
