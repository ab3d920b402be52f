using System.Diagnostics.CodeAnalysis;
using Prisarex.Weather.Helpers;

namespace Prisarex.Weather.Services;

/// <summary>
/// Provides time services including current time, UTC time, and time zone adjustments.
/// Supports replaceable time provider for testing scenarios.
/// </summary>
public sealed class TimeService {
  /// <summary>
  /// Built on first use of Instance. Lazy's default mode runs the factory once, so all callers
  /// share this instance and its Provider.
  /// </summary>
  private static readonly Lazy<TimeService> _instance = new(() => new TimeService());
  /// <summary>
  /// Static and shared. While null, LocationNow and LocationUtcNow equal Now and UtcNow.
  /// UpdateTimeZone stores the identifier unchecked.
  /// </summary>
  private static string? _timezone;

  /// <summary>
  /// Instance is the only way to get the service, so setting Provider changes the clock for every
  /// caller until Reset.
  /// </summary>
  [SuppressMessage("ReSharper", "ConvertToStaticClass")]
  public static TimeService Instance => _instance.Value;

  /// <summary>
  /// Gets or sets the time provider used by this service.
  /// Defaults to <see cref="TimeProvider.System" />. Replace for testing.
  /// </summary>
  public TimeProvider Provider { get; set; } = TimeProvider.System;

  /// <summary>
  /// Now and UtcNow come from DateTimeOffset.DateTime, so their Kind is Unspecified, not Local or
  /// Utc.
  /// </summary>
  private TimeService() {
    // Private constructor to prevent instantiation
  }

  /// <summary>
  /// Gets the current local time.
  /// </summary>
  public DateTime Now => Provider.GetLocalNow().DateTime;

  /// <summary>
  /// Gets the current UTC time.
  /// </summary>
  public DateTime UtcNow => Provider.GetUtcNow().DateTime;

  /// <summary>
  /// Gets the current time adjusted for the location time zone.
  /// </summary>
  public DateTime LocationNow => GetNowFromTimezone();

  /// <summary>
  /// Gets the current UTC time adjusted for the location time zone.
  /// </summary>
  public DateTime LocationUtcNow => GetNowUtcFromTimezone();

  /// <summary>
  /// Resets the time provider to <see cref="TimeProvider.System" />.
  /// </summary>
  public void Reset() => Provider = TimeProvider.System;

  /// <summary>
  /// Updates the time zone used for time calculations.
  /// </summary>
  /// <param name="timezone">The time zone identifier.</param>
  public static void UpdateTimeZone(string timezone) => _timezone = timezone;

  /// <summary>
  /// Gets the current time converted to the configured time zone.
  /// </summary>
  /// <returns>The current time in the configured time zone.</returns>
  private DateTime GetNowFromTimezone() => _timezone is null ? Now : TimeZoneHelper.ConvertFromTimezone(Now, _timezone);

  /// <summary>
  /// Gets the current UTC time converted to the configured time zone.
  /// </summary>
  /// <returns>The current UTC time in the configured time zone.</returns>
  private DateTime GetNowUtcFromTimezone() =>
    _timezone is null ? UtcNow : TimeZoneHelper.ConvertFromTimezoneUtc(UtcNow, _timezone);
}
