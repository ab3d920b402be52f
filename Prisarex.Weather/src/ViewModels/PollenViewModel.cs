/*
 * Keeps a daily pollen forecast for the user's current location, loading it from a local cache
 * keyed by coordinates or fetching it from the Atmospore helper, then splitting the day's species
 * into grass, tree and weed groups for binding. A background loop started in the constructor
 * refreshes on a PeriodicTimer whose interval comes from preferences. Preference subscriptions and
 * culture changes trigger extra refreshes, and a new interval restarts the loop. All refresh paths
 * go through UpdateAsync, which a non-blocking semaphore keeps to one fetch at a time.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Threading;
using Microsoft.Extensions.Logging;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Weather.Helpers.Services;
using Prisarex.Weather.Logging;
using Prisarex.Weather.Models.Implementation.Pollen;
using Prisarex.Weather.Services.Caching;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.Stores;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.ViewModels;

public class PollenViewModel : ActivatableViewModelBase {
    /// <summary>
    /// Backoff grows from BaseBackoffSeconds by doubling per consecutive error and is capped at
    /// MaxBackoffSeconds.
    /// </summary>
    private const int MaxBackoffSeconds = 120;
    private const int BaseBackoffSeconds = 30;
    /// <summary>
    /// Upper bound in seconds on waiting for a single forecast fetch.
    /// </summary>
    private const int FetchTimeoutSeconds = 30;

    private const double DefaultRefreshIntervalMinutes = 15;
    private readonly ILogger<PollenViewModel> _logger;
    private readonly PreferencesStore _preferences;
    /// <summary>
    /// The running refresh loop; OnDisposing blocks on it after cancelling.
    /// </summary>
    private readonly Task _timerTask;
    private readonly PollenCacheService _pollenCacheService;
    /// <summary>
    /// Counts failed refreshes since the last successful one; the UI-thread success path resets it.
    /// </summary>
    private int _consecutiveErrors;
    private double _backoffSeconds;

    /// <summary>
    /// Replaced by RestartLoopAsync, so the loop re-reads this field to tell a restart from a
    /// shutdown.
    /// </summary>
    private CancellationTokenSource _loopCts = new();
    /// <summary>
    /// Single permit; UpdateAsync only tries it without waiting, so overlapping refreshes are
    /// dropped, not queued.
    /// </summary>
    private readonly SemaphoreSlim _updateLock = new(1, 1);

    /// <summary>
    /// Starts as an empty entry so bindings never see null before the first load.
    /// </summary>
    public PollenDailyEntry PollenDaily {
        get;
        private set => NotifyOfChange(value, ref field);
    } = new();

    public PollenTypeGroupViewModel GrassGroup {
        get;
        set => NotifyOfChange(value, ref field);
    }

    public PollenTypeGroupViewModel TreeGroup {
        get;
        set => NotifyOfChange(value, ref field);
    }

    public PollenTypeGroupViewModel WeedGroup {
        get;
        set => NotifyOfChange(value, ref field);
    }

    public bool IsDataAvailable {
        get;
        set => NotifyOfChange(value, ref field);
    }

    public bool IsLoading {
        get;
        private set => NotifyOfChange(value, ref field);
    }

    public PollenViewModel(PreferencesStore preferencesStore, ILogger<PollenViewModel> logger) {
        _preferences = preferencesStore ?? throw new ArgumentNullException(nameof(preferencesStore));
        _logger = logger;
        _pollenCacheService = new PollenCacheService("pollen_cache.json",_logger);
        SetSubscriptions();

        // The loop starts as soon as the object is built, so the first fetch runs without any
        // activation call.
        _timerTask = Task.Run(() => RunLoopAsync(_loopCts.Token));
    }

    private void SetSubscriptions() {
        _preferences.Subscribe(
            x => x.CurrentLocation,
            async _ => {
                try {
                    var location = _preferences.CurrentLocation;
                    _logger.LocationChanged(4501, location?.Latitude, location?.Longitude);
                    await UpdateAsync().ConfigureAwait(false);
                }
                catch (Exception ex) { _logger.LocationChangeFailed(4502, ex); }
            }
        );

        _preferences.Subscribe(
            x => x.SelectedRefreshInterval,
            async _ => {
                try {
                    _logger.RefreshIntervalChanged(4503);
                    await RestartLoopAsync().ConfigureAwait(false);
                }
                catch (Exception ex) { _logger.IntervalChangeFailed(4504, ex); }
            }
        );

        _preferences.Subscribe(
            x => x.AtmosporeApiKey,
            async _ => {
                try {
                    _logger.ApiKeyChanged(4505);
                    await UpdateAsync().ConfigureAwait(false);
                }
                catch (Exception ex) { _logger.ApiKeyChangeFailed(4506, ex); }
            }
        );

        // Culture changes refresh the data so it is reloaded under the new language.
        LocalizationService.Instance.PropertyChanged += OnLocalizationChangedAsync;
    }

    /// <summary>
    /// A null interval falls back to 15 minutes.
    /// </summary>
    private double GetIntervalMinutes() {
        return _preferences.SelectedRefreshInterval.HasValue
            ? _preferences.SelectedRefreshInterval.Value
            : DefaultRefreshIntervalMinutes;
    }

    /// <summary>
    /// Runs one immediate update, then waits on a timer and updates on each tick until its token is
    /// cancelled.
    /// </summary>
    private async Task RunLoopAsync(CancellationToken cancellationToken) {
        try {
            await UpdateAsync().ConfigureAwait(false);
        }
        catch (Exception ex) {
            _logger.UnexpectedError(4507, ex);
        }

        var token = cancellationToken;

        while (!token.IsCancellationRequested) {
            // Read on every pass, so a restart picks up a newly chosen interval.
            var delay = TimeSpan.FromMinutes(GetIntervalMinutes());

            try {
                using var timer = new PeriodicTimer(delay);

                while (await timer.WaitForNextTickAsync(token).ConfigureAwait(false)) {
                    await UpdateAsync().ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException) {
                // The catch fired because a token was cancelled; if the current source is still
                // live, RestartLoopAsync swapped it, so the loop continues with the new token and
                // a new timer.
                if (!_loopCts.IsCancellationRequested) {
                    token = _loopCts.Token;
                    _logger.LoopRestarting(4508);
                    continue;
                }

                _logger.LoopStopped(4509);
                break;
            }
            catch (Exception ex) {
                // Any other error is logged, and the outer loop builds a fresh timer and keeps
                // running.
                _logger.CriticalLoopError(4510, ex);
            }
        }
    }

    /// <summary>
    /// The new source is stored before the old one is cancelled, so the loop's check in its
    /// cancellation handler sees a live source and restarts rather than stopping.
    /// </summary>
    private async ValueTask RestartLoopAsync() {
        var old = _loopCts;

        _loopCts = new CancellationTokenSource();

        await old.CancelAsync().ConfigureAwait(false);
        old.Dispose();
    }

    /// <summary>
    /// Returns silently with no API key, when another update holds the lock, or when no location is
    /// set; otherwise uses the cache or fetches, then applies the result on the UI thread.
    /// </summary>
    private async Task UpdateAsync() {
        var pollenApiKey = _preferences.AtmosporeApiKey;
        if (string.IsNullOrWhiteSpace(pollenApiKey))
            return;

        if (!await _updateLock.WaitAsync(0).ConfigureAwait(false)) {
            _logger.FetchInProgress(4511);
            return;
        }

        IsLoading = true;
        var startTime = DateTime.UtcNow;

        try {
            // Returning here still runs the finally block, which clears IsLoading and releases the
            // lock.
            if (_preferences.CurrentLocation is null) {
                _logger.NoLocation(4512);
                return;
            }

            var latitude = _preferences.CurrentLocation.Latitude;
            var longitude = _preferences.CurrentLocation.Longitude;
            // Coordinates joined by a comma, e.g. 52.1 and 4.3 give "52.1,4.3", identify the
            // cached forecast.
            var locationKey = $"{latitude},{longitude}";
            // ─── Try load cache first ─────────────────────────
            var cachedPollen = _pollenCacheService.TryLoad(locationKey);

            Task<PollenInformation?>? pollenTask = null;

            if (cachedPollen != null) {
                _logger.UsingCache(4513);
            }
            else {
                _logger.CacheStale(4514);

                // Invariant culture keeps the date in yyyy-MM-dd form whatever the UI language is.
                var dayStr = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                pollenTask = AtmosporeHelper.BuildPollenForecastAsync(
                    pollenApiKey,
                    latitude,
                    longitude,
                    dayStr,
                    1,
                    _logger);
            }

            // The wait below is bounded by FetchTimeoutSeconds; a failing fetch or wait lands in
            // the catch blocks and raises the error count.
            using var timeoutCts = new CancellationTokenSource(
                TimeSpan.FromSeconds(FetchTimeoutSeconds));

            // On a cache hit there is no fetch task, so a completed null task keeps one await
            // path.
            await (pollenTask ?? Task.FromResult<PollenInformation?>(null))
                .WaitAsync(timeoutCts.Token)
                .ConfigureAwait(false);

            // Posted work runs later on the UI thread. Reading pollenTask.Result there does not
            // block, because the task was awaited above.
            Dispatcher.UIThread.Post(() => {
                // ─── Prefer cache ─────────────────────────────
                var pollen = cachedPollen ?? pollenTask?.Result;

                // ─── Save cache AFTER API success ─────────────
                if (!_pollenCacheService.HasCache) {
                    _pollenCacheService.TrySave(
                        pollenTask?.Result,
                        locationKey);
                }

                // Only the first day is shown; a null or empty result leaves the current data
                // untouched.
                var today = pollen?.Days.FirstOrDefault();
                if (today is null)
                    return;

                PollenDaily = today;
                BuildGroups(today);
                IsDataAvailable = true;

                var duration = DateTime.UtcNow - startTime;
                // The attempt number logged is the failures before this success plus one.
                _logger.DataUpdated(4515, 
                    duration.TotalMilliseconds,
                    _consecutiveErrors + 1,
                    cachedPollen != null);
                _consecutiveErrors = 0;
                _backoffSeconds = 0;
            });
        }
        catch (TimeoutException ex) {
            _logger.Timeout(4516, ex, FetchTimeoutSeconds);
            _consecutiveErrors++;
            UpdateBackoff();
        }
        catch (HttpRequestException ex) {
            _logger.NetworkError(4517, ex);
            _consecutiveErrors++;
            UpdateBackoff();
        }
        catch (Exception ex) {
            _logger.UnexpectedError(4518, ex);
            _consecutiveErrors++;
            UpdateBackoff();
        }
        finally {
            // Runs on every path past the lock, including the early return for a missing location.
            IsLoading = false;
            _updateLock.Release();
        }
    }

    /// <summary>
    /// Categories match case-insensitively; species with any other category appear in no group.
    /// </summary>
    private void BuildGroups(PollenDailyEntry today) {
        // Build grouped view models
        GrassGroup = new PollenTypeGroupViewModel(
            "Grass",
            today.Species.Where(x => string.Equals(x.Category, "GRASS", StringComparison.OrdinalIgnoreCase)));

        WeedGroup = new PollenTypeGroupViewModel(
            "Weed",
            today.Species.Where(x => string.Equals(x.Category, "WEED", StringComparison.OrdinalIgnoreCase)));

        TreeGroup = new PollenTypeGroupViewModel(
            "Tree",
            today.Species.Where(x => string.Equals(x.Category, "TREE", StringComparison.OrdinalIgnoreCase)));
    }

    private void UpdateBackoff() {
        // With 1, 2 and 3 errors this gives 30, 60 and 120 seconds; a fourth error computes 240,
        // which is capped at 120.
        _backoffSeconds = Math.Min(
            BaseBackoffSeconds * Math.Pow(2, _consecutiveErrors - 1),
            MaxBackoffSeconds);

        _logger.Backoff(4519, _backoffSeconds, _consecutiveErrors);
    }

    /// <summary>
    /// Cancelling the current source makes the loop's cancellation handler break instead of
    /// restart.
    /// </summary>
    protected override void OnDisposing() {
        _loopCts.Cancel();

        if (_timerTask != null) {
            try {
                // Blocks until the loop has exited so the sources below are not disposed while it
                // still uses them.
                _timerTask.GetAwaiter().GetResult();
            }
            catch (OperationCanceledException) {
                _logger.DisposalCleanExit(4520);
            }
            catch (Exception ex) {
                _logger.DisposalError(4521, ex);
            }
        }

        _loopCts.Dispose();
        _updateLock.Dispose();

        base.OnDisposing();
    }

    /// <summary>
    /// Async void event handler, so every exception is caught here; otherwise it would escape to
    /// the synchronization context.
    /// </summary>
    private async void OnLocalizationChangedAsync(object? sender, System.ComponentModel.PropertyChangedEventArgs e) {
        try {
            // Only the culture property and the indexer change notification ("Item[]") trigger a
            // reload.
            if (e.PropertyName != "CurrentCulture" && e.PropertyName != "Item[]")
                return;

            _logger.LanguageChanged(4522);
            await UpdateAsync().ConfigureAwait(false);
        }
        catch (Exception ex) {
            _logger.LanguageChangeFailed(4523, ex);
        }
    }    
}
