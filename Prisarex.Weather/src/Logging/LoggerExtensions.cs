/*
 * Turns named application events into Microsoft.Extensions.Logging entries, with one static
 * extension method per event, grouped in regions by the view model or service that raises it.
 * Every method takes the same two steps: it asks the logger whether the method's fixed level is
 * enabled and returns at once if not, and otherwise it calls the library's Log overload. That call
 * gets an EventId built from the caller's number and the method's own name, a message template,
 * and the values for its placeholders. Callers choose the numeric ids, and nothing here checks
 * them for uniqueness or range. A few methods take an optional value and pick between two
 * templates depending on whether it was supplied.
 */
using Microsoft.Extensions.Logging;

namespace Prisarex.Weather.Logging;

/// <summary>
/// Extension methods for ILogger to provide type-safe, high-performance logging
/// with guard clauses to avoid expensive string formatting when log level is disabled.
/// </summary>
public static class LoggerExtensions
{
  #region DashboardViewModel Logging

  /// <summary>
  /// Placeholders bind to the trailing arguments by position, not by name, so latitude fills
  /// {Latitude} and longitude fills {Longitude}. Swapping the two arguments at a call site would
  /// swap the logged values without any error. Both coordinates arrive as strings and are logged
  /// exactly as passed.
  /// </summary>
  public static void LocationChanged(
    this ILogger logger,
    int eventId,
    string latitude,
    string longitude)
  {
    // Returning here means no EventId is built and no params object array is allocated. A logger
    // whose minimum level is Warning therefore leaves this method after this single check.
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    // nameof(LocationChanged) gives the EventId the name "LocationChanged", so entries can be
    // filtered by the caller's number or by this name.
    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(LocationChanged)),
      "Location changed to {Latitude},{Longitude}",
      latitude, longitude);
  }

  /// <summary>
  /// Takes nothing but the event id, so the key value itself never reaches this log entry.
  /// </summary>
  public static void ApiKeyChanged(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(ApiKeyChanged)),
      "API key changed, refreshing data");
  }

  /// <summary>
  /// Records only that the preference changed, because the new language is not a parameter.
  /// </summary>
  public static void LanguageChanged(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(LanguageChanged)),
      "Language preference changed, updating data");
  }

  /// <summary>
  /// The new interval is not passed, so the entry cannot show which value took effect.
  /// </summary>
  public static void RefreshIntervalChanged(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(RefreshIntervalChanged)),
      "Refresh interval changed, restarting timer");
  }

  /// <summary>
  /// The message is fixed text. The failure details travel only in ex, which the Log overload
  /// attaches as the entry's exception instead of formatting it into the message, so providers can
  /// render its type, message and stack trace themselves.
  /// </summary>
  public static void LocationChangeFailed(
    this ILogger logger,
    int eventId,
    Exception ex)
  {
    // Error passes more minimum levels than Information does: a logger set to Warning writes this
    // entry but drops LocationChanged.
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(LocationChangeFailed)),
      ex,
      "Failed to refresh after location change");
  }

  /// <summary>
  /// Same shape as LocationChangeFailed, with ex attached separately and fixed text about the timer
  /// interval.
  /// </summary>
  public static void IntervalChangeFailed(
    this ILogger logger,
    int eventId,
    Exception ex)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(IntervalChangeFailed)),
      ex,
      "Failed to update timer interval");
  }

  /// <summary>
  /// Same shape as LocationChangeFailed; the exception is the only variable content in the entry.
  /// </summary>
  public static void ApiKeyChangeFailed(
    this ILogger logger,
    int eventId,
    Exception ex)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(ApiKeyChangeFailed)),
      ex,
      "Failed to refresh after API key change");
  }

  /// <summary>
  /// Same shape as LocationChangeFailed, for a failed refresh after a language change.
  /// </summary>
  public static void LanguageChangeFailed(
    this ILogger logger,
    int eventId,
    Exception ex)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(LanguageChangeFailed)),
      ex,
      "Failed to refresh after language change");
  }

  /// <summary>
  /// distanceKm defaults to null, which selects the "no observation available" template. Any
  /// supplied value, including 0, selects the template that prints the distance.
  /// </summary>
  public static void WeightingConfigurationLoaded(
    this ILogger logger,
    int eventId,
    string configurationName,
    double? distanceKm = null)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    if (distanceKm.HasValue)
    {
      // The F1 format in the placeholder renders the double with one decimal place, so 12.34
      // appears as "12.3" in the message. The value handed to providers as the DistanceKm property
      // is still the unformatted double.
      logger.Log(LogLevel.Information,
        new EventId(eventId, nameof(WeightingConfigurationLoaded)),
        "Loaded {ConfigurationName} (observation distance: {DistanceKm:F1} km)",
        configurationName, distanceKm.Value);
    }
    else
    {
      // This template has no distance placeholder, so only configurationName is passed to fill
      // {ConfigurationName}.
      logger.Log(LogLevel.Information,
        new EventId(eventId, nameof(WeightingConfigurationLoaded)),
        "Loaded {ConfigurationName} (no observation available)",
        configurationName);
    }
  }

  /// <summary>
  /// Fixed Information message; the new interval is not among the arguments.
  /// </summary>
  public static void LoopRestarting(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(LoopRestarting)),
      "Timer loop restarting with new interval");
  }

  /// <summary>
  /// Fixed Information message with no values beyond the event id.
  /// </summary>
  public static void LoopStopped(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(LoopStopped)),
      "Timer loop stopped");
  }

  #endregion

  #region BackgroundService Logging

  /// <summary>
  /// Only writes the entry; skipping startup is left entirely to the caller.
  /// </summary>
  public static void ServiceDisabled(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(ServiceDisabled)),
      "Service is disabled in preferences. Skipping startup.");
  }

  /// <summary>
  /// With port 5000 the message reads "Service starting on port 5000", and with the default null
  /// the port part is left out. Because the test is HasValue, 0 or a negative number still counts
  /// as supplied and is printed.
  /// </summary>
  public static void ServiceStarting(
    this ILogger logger,
    int eventId,
    int? port = null)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    if (port.HasValue)
    {
      logger.Log(LogLevel.Information,
        new EventId(eventId, nameof(ServiceStarting)),
        "Service starting on port {Port}",
        port.Value);
    }
    else
    {
      logger.Log(LogLevel.Information,
        new EventId(eventId, nameof(ServiceStarting)),
        "Service starting");
    }
  }

  public static void ServiceStarted(
    this ILogger logger,
    int eventId,
    int? port = null)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    if (port.HasValue)
    {
      logger.Log(LogLevel.Information,
        new EventId(eventId, nameof(ServiceStarted)),
        "Service started successfully on http://localhost:{Port}",
        port.Value);
    }
    else
    {
      logger.Log(LogLevel.Information,
        new EventId(eventId, nameof(ServiceStarted)),
        "Service started successfully");
    }
  }

  /// <summary>
  /// Error entry with ex attached and a fixed message.
  /// </summary>
  public static void ServiceStartFailed(
    this ILogger logger,
    int eventId,
    Exception ex)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(ServiceStartFailed)),
      ex,
      "Failed to start service");
  }

  /// <summary>
  /// Information entry with fixed text and no values beyond the event id.
  /// </summary>
  public static void ServiceStopping(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(ServiceStopping)),
      "Service stopping");
  }

  /// <summary>
  /// Counterpart of ServiceStopping, also with fixed text only.
  /// </summary>
  public static void ServiceStopped(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(ServiceStopped)),
      "Service stopped");
  }

  /// <summary>
  /// Error entry with ex attached; the message does not say which stage of stopping failed.
  /// </summary>
  public static void ServiceStopFailed(
    this ILogger logger,
    int eventId,
    Exception ex)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(ServiceStopFailed)),
      ex,
      "Error stopping service");
  }

  /// <summary>
  /// Information entry that holds fixed text only.
  /// </summary>
  public static void DisposalCleanExit(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(DisposalCleanExit)),
      "Timer loop exited cleanly on disposal");
  }

  /// <summary>
  /// Error entry with ex attached for a failure while the timer loop stops.
  /// </summary>
  public static void DisposalError(
    this ILogger logger,
    int eventId,
    Exception ex)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(DisposalError)),
      ex,
      "Unexpected error while stopping timer loop");
  }

  #endregion

  #region ForecastViewModel Logging

  /// <summary>
  /// elapsedMs has no format specifier, so a value such as 152.3456 is printed with all its digits.
  /// attempt is printed as given, and cached renders as True or False.
  /// </summary>
  public static void DataUpdated(
    this ILogger logger,
    int eventId,
    double elapsedMs,
    int attempt,
    bool cached)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(DataUpdated)),
      "Data updated successfully in {ElapsedMs}ms (attempt {Attempt}, cached: {Cached})",
      elapsedMs, attempt, cached);
  }

  /// <summary>
  /// Same as DataUpdated but without the cached flag, so the two events can be told apart by
  /// template as well as by name.
  /// </summary>
  public static void FetchCompleted(
    this ILogger logger,
    int eventId,
    double elapsedMs,
    int attempt)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(FetchCompleted)),
      "Fetch completed successfully in {ElapsedMs}ms (attempt {Attempt})",
      elapsedMs, attempt);
  }

  /// <summary>
  /// Fixed Information message for a cache hit.
  /// </summary>
  public static void UsingCache(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(UsingCache)),
      "Using cached data for today");
  }

  /// <summary>
  /// Fixed Information message that pairs with UsingCache for the miss case.
  /// </summary>
  public static void CacheStale(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(CacheStale)),
      "Cache stale or missing — fetching from API");
  }

  /// <summary>
  /// Logs at Error but takes no Exception, so the entry holds only this fixed sentence.
  /// </summary>
  public static void CacheLoadFail(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(CacheLoadFail)),
      "Failed to load cache");
  }

  /// <summary>
  /// Warning level, one step above the Information entries in this region, so it survives a Warning
  /// minimum level.
  /// </summary>
  public static void FetchInProgress(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(FetchInProgress)),
      "Update already in progress, skipping");
  }

  /// <summary>
  /// Warning entry with fixed text; no location data is passed.
  /// </summary>
  public static void NoLocation(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(NoLocation)),
      "No location configured, skipping update");
  }

  /// <summary>
  /// Information entry with fixed text.
  /// </summary>
  public static void ManualRefreshTriggered(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(ManualRefreshTriggered)),
      "Manual refresh triggered by user");
  }

  /// <summary>
  /// seconds fills {Seconds} while ex is attached separately. For example, seconds 30 gives "API
  /// call timeout after 30 seconds". The method prints whatever number the caller passes and does
  /// not relate it to any timeout actually applied.
  /// </summary>
  public static void Timeout(
    this ILogger logger,
    int eventId,
    Exception ex,
    int seconds)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(Timeout)),
      ex,
      "API call timeout after {Seconds} seconds",
      seconds);
  }

  /// <summary>
  /// Error entry with ex attached and fixed text.
  /// </summary>
  public static void NetworkError(
    this ILogger logger,
    int eventId,
    Exception ex)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(NetworkError)),
      ex,
      "Network error during API call");
  }

  /// <summary>
  /// Error entry with ex attached; the text names no specific operation.
  /// </summary>
  public static void UnexpectedError(
    this ILogger logger,
    int eventId,
    Exception ex)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(UnexpectedError)),
      ex,
      "Unexpected error during operation");
  }

  /// <summary>
  /// Critical is the most severe level, so this guard returns only when the logger has disabled
  /// everything for its category, for example with a minimum level of None.
  /// </summary>
  public static void CriticalLoopError(
    this ILogger logger,
    int eventId,
    Exception ex)
  {
    if (!logger.IsEnabled(LogLevel.Critical))
      return;

    logger.Log(LogLevel.Critical,
      new EventId(eventId, nameof(CriticalLoopError)),
      ex,
      "Critical error in timer loop — restarting after backoff");
  }

  /// <summary>
  /// Both values are doubles printed without a format, so seconds 2.5 and errorCount 3 render as
  /// "2.5" and "3" in the Warning message.
  /// </summary>
  public static void Backoff(
    this ILogger logger,
    int eventId,
    double seconds,
    double errorCount)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(Backoff)),
      "Backing off for {Seconds} seconds after error (consecutive errors: {ErrorCount})",
      seconds, errorCount);
  }

  /// <summary>
  /// Fixed Information message for a sunrise/sunset cache hit.
  /// </summary>
  public static void SunriseSunsetCacheHit(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(SunriseSunsetCacheHit)),
      "Using cached sunrise/sunset data for today");
  }

  /// <summary>
  /// Miss counterpart of SunriseSunsetCacheHit.
  /// </summary>
  public static void SunriseSunsetCacheStale(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(SunriseSunsetCacheStale)),
      "Sunrise/sunset cache stale — fetching new data");
  }

  /// <summary>
  /// Fixed Information message for a hit in the cache of yesterday's hourly forecast.
  /// </summary>
  public static void YesterdayHourlyForecastCacheHit(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(YesterdayHourlyForecastCacheHit)),
      "Using cached yesterday's hourly forecast data for today");
  }

  /// <summary>
  /// Miss counterpart of YesterdayHourlyForecastCacheHit.
  /// </summary>
  public static void YesterdayHourlyForecastCacheStale(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(YesterdayHourlyForecastCacheStale)),
      "Yesterday's hourly forecast cache stale — fetching new data");
  }

  /// <summary>
  /// Fixed Information message for a hit in the cache of yesterday's daily forecast.
  /// </summary>
  public static void YesterdayDailyForecastCacheHit(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(YesterdayDailyForecastCacheHit)),
      "Using cached yesterday's daily forecast data for today");
  }

  /// <summary>
  /// Miss counterpart of YesterdayDailyForecastCacheHit.
  /// </summary>
  public static void YesterdayDailyForecastCacheStale(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(YesterdayDailyForecastCacheStale)),
      "Yesterday's daily forecast cache stale — fetching new data");
  }

  #endregion

  #region SideBarViewModel Logging

  /// <summary>
  /// Logs the raw query string as the Query property before any lookup result is known.
  /// </summary>
  public static void LocationUpdateStarted(
    this ILogger logger,
    int eventId,
    string query)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(LocationUpdateStarted)),
      "Updating location with query: {Query}",
      query);
  }

  /// <summary>
  /// Warning entry carrying the query that produced no geocoding results.
  /// </summary>
  public static void GeocodingNoResults(
    this ILogger logger,
    int eventId,
    string query)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(GeocodingNoResults)),
      "Geocoding returned no results for query: {Query}",
      query);
  }

  /// <summary>
  /// city and state fill two placeholders that the template joins into one quoted "City, State"
  /// text, in that order.
  /// </summary>
  public static void LocationUpdatedSuccessfully(
    this ILogger logger,
    int eventId,
    string city,
    string state)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(LocationUpdatedSuccessfully)),
      "Location updated successfully to: '{City}, {State}'",
      city, state);
  }

  /// <summary>
  /// query defaults to null, which selects the template without a query. Any non-null string, even
  /// an empty one, takes the first branch and is printed inside the message.
  /// </summary>
  public static void LocationUpdateFailed(
    this ILogger logger,
    int eventId,
    Exception ex,
    string? query = null)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    if (query != null)
    {
      // ex is passed before the template, so it is attached as the entry's exception, while query
      // alone fills {Query}.
      logger.Log(LogLevel.Error,
        new EventId(eventId, nameof(LocationUpdateFailed)),
        ex,
        "Failed to update location for query: {Query}",
        query);
    }
    else
    {
      logger.Log(LogLevel.Error,
        new EventId(eventId, nameof(LocationUpdateFailed)),
        ex,
        "Failed to update location");
    }
  }

  #endregion

  #region WeatherServiceHost Logging

  /// <summary>
  /// The endpoint list is literal text in the template, so it reflects no runtime configuration and
  /// would need editing by hand if the routes changed.
  /// </summary>
  public static void EndpointsConfigured(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(EndpointsConfigured)),
      "REST API endpoints configured: /health, /isAlive, /location/update");
  }

  /// <summary>
  /// Debug level, so this entry is dropped whenever the minimum level is Information or higher.
  /// </summary>
  public static void HealthCheckRequested(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(HealthCheckRequested)),
      "Health check requested");
  }

  /// <summary>
  /// Debug entry with fixed text, the same shape as HealthCheckRequested.
  /// </summary>
  public static void IsAliveCheckRequested(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(IsAliveCheckRequested)),
      "IsAlive check requested");
  }

  /// <summary>
  /// Debug entry that carries the received query string as the Query property.
  /// </summary>
  public static void GeocodingQueryReceived(
    this ILogger logger,
    int eventId,
    string query)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(GeocodingQueryReceived)),
      "Geocoding query: {Query}",
      query);
  }

  #endregion

  #region WeatherLocationsViewModel Logging

  /// <summary>
  /// Information entry whose only value is the location string as the caller formats it.
  /// </summary>
  public static void LocationAdded(
    this ILogger logger,
    int eventId,
    string location)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(LocationAdded)),
      "Added location: {Location}",
      location);
  }

  /// <summary>
  /// Information entry carrying the deleted location string.
  /// </summary>
  public static void LocationDeleted(
    this ILogger logger,
    int eventId,
    string location)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(LocationDeleted)),
      "Deleted location: {Location}",
      location);
  }

  /// <summary>
  /// Information entry carrying the location being made current.
  /// </summary>
  public static void LocationSelected(
    this ILogger logger,
    int eventId,
    string location)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(LocationSelected)),
      "Setting current location to: {Location}",
      location);
  }

  /// <summary>
  /// Information rather than Warning, so a duplicate add is written at the same level as a
  /// successful one.
  /// </summary>
  public static void LocationAlreadyExists(
    this ILogger logger,
    int eventId,
    string location)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(LocationAlreadyExists)),
      "Location {Location} already exists, skipping add",
      location);
  }

  /// <summary>
  /// Warning entry with fixed text and no location value.
  /// </summary>
  public static void AddLocationNoSelection(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(AddLocationNoSelection)),
      "Add location called but no location selected in modal");
  }

  /// <summary>
  /// Error entry with ex attached; the location that failed to be added is not a parameter.
  /// </summary>
  public static void AddLocationFailed(
    this ILogger logger,
    int eventId,
    Exception ex)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(AddLocationFailed)),
      ex,
      "Failed to add location");
  }

  /// <summary>
  /// Warning entry with fixed text; there is no location to print because the call concerns a null
  /// one.
  /// </summary>
  public static void SetLocationNull(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(SetLocationNull)),
      "Set current location called with null location");
  }

  /// <summary>
  /// Warning entry with fixed text about a null Locations list.
  /// </summary>
  public static void UpdateSelectionNullList(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(UpdateSelectionNullList)),
      "UpdateSelection called but Locations list is null");
  }

  /// <summary>
  /// ex is attached separately, and location fills {Location} in the Error message.
  /// </summary>
  public static void SetLocationFailed(
    this ILogger logger,
    int eventId,
    Exception ex,
    string location)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(SetLocationFailed)),
      ex,
      "Failed to set current location to {Location}",
      location);
  }

  /// <summary>
  /// Warning entry carrying the location whose deletion was refused. The message states the
  /// keep-at-least-one rule, but this method does not enforce it.
  /// </summary>
  public static void DeleteValidationFailed(
    this ILogger logger,
    int eventId,
    string location)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(DeleteValidationFailed)),
      "Cannot delete location {Location}: must keep at least one location",
      location);
  }

  /// <summary>
  /// Warning entry with fixed text about a null list during delete.
  /// </summary>
  public static void DeleteNullList(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(DeleteNullList)),
      "Delete called but Locations list is null");
  }

  /// <summary>
  /// Warning entry carrying the location that was not found.
  /// </summary>
  public static void DeleteNotFound(
    this ILogger logger,
    int eventId,
    string location)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(DeleteNotFound)),
      "Location {Location} not found in list, cannot delete",
      location);
  }

  /// <summary>
  /// Error entry with ex attached and the location filling {Location}.
  /// </summary>
  public static void DeleteLocationFailed(
    this ILogger logger,
    int eventId,
    Exception ex,
    string location)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(DeleteLocationFailed)),
      ex,
      "Unexpected error deleting location {Location}",
      location);
  }

  /// <summary>
  /// Warning entry with fixed text about a null list during add.
  /// </summary>
  public static void AddLocationNullList(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(AddLocationNullList)),
      "Add location called but Locations list is null");
  }

  /// <summary>
  /// Debug level, while SearchCompleted and SearchNoResults log at Information. At an Information
  /// minimum level a search therefore shows its outcome but not its start.
  /// </summary>
  public static void SearchStarted(
    this ILogger logger,
    int eventId,
    string query,
    string country)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(SearchStarted)),
      "Searching for locations with query: '{Query}' in country: '{Country}'",
      query, country);
  }

  /// <summary>
  /// count fills {Count} before query and country, matching the placeholder order. For example, 3,
  /// "york" and "GB" read "Found 3 location(s) for query: 'york' in country: 'GB'".
  /// </summary>
  public static void SearchCompleted(
    this ILogger logger,
    int eventId,
    int count,
    string query,
    string country)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(SearchCompleted)),
      "Found {Count} location(s) for query: '{Query}' in country: '{Country}'",
      count, query, country);
  }

  /// <summary>
  /// Same two values as SearchCompleted without a count, for the empty-result case.
  /// </summary>
  public static void SearchNoResults(
    this ILogger logger,
    int eventId,
    string query,
    string country)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(SearchNoResults)),
      "No location results found for query: '{Query}' in country: '{Country}'",
      query, country);
  }

  /// <summary>
  /// Warning entry with fixed text; it does not say which parameter was missing.
  /// </summary>
  public static void SearchSkipped(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(SearchSkipped)),
      "Location search skipped - missing required parameters");
  }

  /// <summary>
  /// ex is attached separately, and query and country fill the two quoted placeholders in order.
  /// </summary>
  public static void SearchFailed(
    this ILogger logger,
    int eventId,
    Exception ex,
    string query,
    string country)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(SearchFailed)),
      ex,
      "Location search failed for query: '{Query}' in country: '{Country}'",
      query, country);
  }

  /// <summary>
  /// Error entry with ex attached and the button text filling {ButtonText}.
  /// </summary>
  public static void ButtonActionFailed(
    this ILogger logger,
    int eventId,
    Exception ex,
    string buttonText)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(ButtonActionFailed)),
      ex,
      "Error executing modal dialog button '{ButtonText}' action",
      buttonText);
  }

  /// <summary>
  /// Debug entry carrying the clicked button's text.
  /// </summary>
  public static void ButtonClicked(
    this ILogger logger,
    int eventId,
    string buttonText)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(ButtonClicked)),
      "Modal dialog button '{ButtonText}' clicked",
      buttonText);
  }

  #endregion

  #region ViewModelRouter Logging

  /// <summary>
  /// Debug entry with fixed text; no view model type is passed.
  /// </summary>
  public static void NavigationIgnored(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(NavigationIgnored)),
      "Navigation to the same view model instance was ignored");
  }

  /// <summary>
  /// Only logs maxHistory. The disposal and removal that the message describes happen elsewhere,
  /// not in this method.
  /// </summary>
  public static void NavigationHistoryExceeded(
    this ILogger logger,
    int eventId,
    int maxHistory)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(NavigationHistoryExceeded)),
      "Navigation history exceeded MaxHistory={MaxHistory}. Oldest entry disposed and removed",
      maxHistory);
  }

  /// <summary>
  /// viewModelType is a string supplied by the caller and is logged as given.
  /// </summary>
  public static void NavigatedTo(
    this ILogger logger,
    int eventId,
    string viewModelType)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(NavigatedTo)),
      "Navigated to {ViewModelType}",
      viewModelType);
  }

  /// <summary>
  /// Logs at Error without an exception, so the entry holds only the type string and the fixed
  /// text.
  /// </summary>
  public static void ViewModelResolveFailed(
    this ILogger logger,
    int eventId,
    string viewModelType)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(ViewModelResolveFailed)),
      "Failed to resolve view model of type {ViewModelType} from service provider",
      viewModelType);
  }

  /// <summary>
  /// Debug entry with fixed text; the stack size is not passed.
  /// </summary>
  public static void GoBackIgnored(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(GoBackIgnored)),
      "GoBack called but navigation stack has only one or zero entries");
  }

  /// <summary>
  /// Information entry carrying the type that is current after going back.
  /// </summary>
  public static void NavigatedBack(
    this ILogger logger,
    int eventId,
    string viewModelType)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(NavigatedBack)),
      "Navigated back. Current view model is now {ViewModelType}",
      viewModelType);
  }

  /// <summary>
  /// Information entry with fixed text.
  /// </summary>
  public static void NavigationHistoryCleared(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(NavigationHistoryCleared)),
      "Navigation history cleared");
  }

  /// <summary>
  /// Debug entry carrying the type name of the disposed view model.
  /// </summary>
  public static void ViewModelDisposed(
    this ILogger logger,
    int eventId,
    string viewModelType)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(ViewModelDisposed)),
      "Disposed view model of type {ViewModelType}",
      viewModelType);
  }

  /// <summary>
  /// Debug entry whose fixed text says "Router disposed" even though the method name speaks of a
  /// service.
  /// </summary>
  public static void ServiceDisposed(
    this ILogger logger,
    int eventId)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(ServiceDisposed)),
      "Router disposed");
  }

  #endregion

  #region TouchKeyboard Logging

  /// <summary>
  /// behaviorName and textBoxName fill the two placeholders in order, so the behavior name leads
  /// the message.
  /// </summary>
  public static void BehaviorAttached(
    this ILogger logger,
    int eventId,
    string behaviorName,
    string textBoxName)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(BehaviorAttached)),
      "{BehaviorName} attached to TextBox: {TextBoxName}",
      behaviorName, textBoxName);
  }

  /// <summary>
  /// Counterpart of BehaviorAttached with the same two values in the same order.
  /// </summary>
  public static void BehaviorDetached(
    this ILogger logger,
    int eventId,
    string behaviorName,
    string textBoxName)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(BehaviorDetached)),
      "{BehaviorName} detached from TextBox: {TextBoxName}",
      behaviorName, textBoxName);
  }

  /// <summary>
  /// Information entry with the TextBox name in single quotes; it logs the attempt, not its
  /// outcome.
  /// </summary>
  public static void KeyboardShowRequested(
    this ILogger logger,
    int eventId,
    string textBoxName)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(KeyboardShowRequested)),
      "TextBox '{TextBoxName}' received focus. Attempting to show touch keyboard",
      textBoxName);
  }

  /// <summary>
  /// Counterpart of KeyboardShowRequested for losing focus.
  /// </summary>
  public static void KeyboardCloseRequested(
    this ILogger logger,
    int eventId,
    string textBoxName)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(KeyboardCloseRequested)),
      "TextBox '{TextBoxName}' lost focus. Attempting to close touch keyboard",
      textBoxName);
  }

  /// <summary>
  /// Debug entry carrying the keyboard name and the path as the caller passes them.
  /// </summary>
  public static void KeyboardLaunchAttempted(
    this ILogger logger,
    int eventId,
    string keyboardName,
    string path)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(KeyboardLaunchAttempted)),
      "Attempting to start {KeyboardName} at: {Path}",
      keyboardName, path);
  }

  /// <summary>
  /// Information entry confirming a launch for the named keyboard.
  /// </summary>
  public static void KeyboardLaunched(
    this ILogger logger,
    int eventId,
    string keyboardName)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(KeyboardLaunched)),
      "{KeyboardName} launched successfully",
      keyboardName);
  }

  /// <summary>
  /// Error entry with ex attached and the keyboard name filling {KeyboardName}.
  /// </summary>
  public static void KeyboardLaunchFailed(
    this ILogger logger,
    int eventId,
    Exception ex,
    string keyboardName)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(KeyboardLaunchFailed)),
      ex,
      "Failed to launch {KeyboardName} for touch keyboard",
      keyboardName);
  }

  /// <summary>
  /// Logs at Warning, not Error, even though it carries ex, and names both the keyboard that failed
  /// and the one tried next, in that order.
  /// </summary>
  public static void KeyboardFallback(
    this ILogger logger,
    int eventId,
    Exception ex,
    string primaryKeyboard,
    string fallbackKeyboard)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(KeyboardFallback)),
      ex,
      "Failed to launch {PrimaryKeyboard}. Trying {FallbackKeyboard}...",
      primaryKeyboard, fallbackKeyboard);
  }

  /// <summary>
  /// operation is inserted into the sentence as given, so callers pass a word that reads naturally
  /// there.
  /// </summary>
  public static void KeyboardNotSupported(
    this ILogger logger,
    int eventId,
    string operation)
  {
    if (!logger.IsEnabled(LogLevel.Warning))
      return;

    logger.Log(LogLevel.Warning,
      new EventId(eventId, nameof(KeyboardNotSupported)),
      "Touch keyboard {Operation} is not implemented for this OS",
      operation);
  }

  /// <summary>
  /// Three values fill {Operation}, {KeyboardName} and {Platform} strictly in argument order.
  /// </summary>
  public static void KeyboardCloseAttempted(
    this ILogger logger,
    int eventId,
    string operation,
    string keyboardName,
    string platform)
  {
    if (!logger.IsEnabled(LogLevel.Debug))
      return;

    logger.Log(LogLevel.Debug,
      new EventId(eventId, nameof(KeyboardCloseAttempted)),
      "Attempting to {Operation} {KeyboardName} on {Platform}",
      operation, keyboardName, platform);
  }

  /// <summary>
  /// Information entry confirming the named keyboard closed.
  /// </summary>
  public static void KeyboardClosed(
    this ILogger logger,
    int eventId,
    string keyboardName)
  {
    if (!logger.IsEnabled(LogLevel.Information))
      return;

    logger.Log(LogLevel.Information,
      new EventId(eventId, nameof(KeyboardClosed)),
      "{KeyboardName} closed successfully",
      keyboardName);
  }

  /// <summary>
  /// Error entry with ex attached and the keyboard name filling {KeyboardName}.
  /// </summary>
  public static void KeyboardCloseFailed(
    this ILogger logger,
    int eventId,
    Exception ex,
    string keyboardName)
  {
    if (!logger.IsEnabled(LogLevel.Error))
      return;

    logger.Log(LogLevel.Error,
      new EventId(eventId, nameof(KeyboardCloseFailed)),
      ex,
      "Failed to close {KeyboardName} for touch keyboard",
      keyboardName);
  }

  #endregion
}
