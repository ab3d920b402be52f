using System;
using System.IO;
using Microsoft.Extensions.Logging;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.DTO;

namespace Prisarex.Weather.Services;

/// <summary>
/// Provides methods for caching data, ensuring that cached data is valid for
/// a location and based on an expiration time or timestamp.
/// Serves as an abstract base class that can be extended to provide specific caching mechanisms for different types of
/// data models.
/// </summary>
public abstract class CacheService<TModel> where TModel : class {
    /// <summary>
    /// Stores the file path where the cache is persisted on disk.
    /// Ensures that the cached data is consistently read from and written to the correct location.
    /// </summary>
    private static string _cacheFilePath = "";

    /// <summary>
    /// Serializes the data model to a string representation.
    /// </summary>
    protected abstract string Serialize(CacheDto<TModel> dto);

    /// <summary>
    /// Deserializes a JSON-formatted string into a CacheDto object.
    /// </summary>
    protected abstract CacheDto<TModel>? Deserialize(string json);

    /// <summary>
    /// Stores an instance of the logger used to log messages and diagnostic information.
    /// </summary>
    private readonly ILogger _logger;

    /// <summary>
    /// Stores the daily expiration time after which the cache is considered invalid.
    /// </summary>
    private readonly TimeOnly _expirationTime;

    /// <summary>
    /// Holds the cached data that stores the values retrieved or saved during the caching operations.
    /// </summary>
    private TModel? _cache;

    /// <summary>
    /// Stores the time when the cache was last updated. This value is used to determine if the cache is outdated.
    /// </summary>
    private DateTime? _cacheTimestamp;

    /// <summary>
    /// Initializes a new instance of the CacheService class, which provides
    /// caching functionality with a specified cache file name, expiration time,
    /// and logging support.
    /// </summary>
    /// <param name="cacheFileName">The name of the file used to store cached data.</param>
    /// <param name="expirationTime">The daily expiration time as a TimeOnly value.</param>
    /// <param name="logger">The logger for recording cache-related events and errors.</param>
    protected CacheService(
        string cacheFileName,
        TimeOnly expirationTime,
        ILogger logger) {
        // The path is static, so it is shared by every CacheService of the same TModel; the last
        // one constructed sets the file that all of them read and write.
        _cacheFilePath = Path.Combine(ApplicationHelper.CacheDirectory, cacheFileName.Trim());
        _expirationTime = expirationTime;
        _logger = logger;
    }

    /// <summary>
    /// Gets a value indicating whether a non-expired cache is available.
    /// </summary>
    public bool HasCache => _cache is not null && !IsExpired();

    /// <summary>
    /// Attempts to load a cached value for the specified location; if the cache
    /// does not exist or the entry is expired, the cache is cleared and no
    /// value is returned.
    /// </summary>
    /// <param name="location">The identifier for which cached data should be retrieved.</param>
    /// <returns>
    /// The cached value associated with the specified location, or null if
    /// the value is not available or considered expired.
    /// </returns>
    public TModel? TryLoad(string location) {
        try {
            // Read the cache file from disk and ensure there is valid, non-empty data
            if (!File.Exists(_cacheFilePath)) {
                // With no file, the in-memory copy is cleared too, so memory and disk stay in
                // step.
                ClearCache();
                return null;
            }

            // Any read or parse error thrown here is handled by the catch below, which also clears
            // the cache.
            string json = File.ReadAllText(_cacheFilePath);
            CacheDto<TModel>? dto = Deserialize(json);

            // Validate the deserialized DTO and its payload
            if (dto?.Data is null) {
                // An entry with no data counts as absent, and the file is deleted.
                ClearCache();
                return null;
            }

            // Derive the cache timestamp from the stored cache date
            DateTime cacheTimestamp = dto.CacheDate.ToDateTime(TimeOnly.MinValue, DateTimeKind.Local);

            // Invalidate the cache if it was stored for another location
            if (!string.Equals(dto.Location, location, StringComparison.OrdinalIgnoreCase)) {
                // The location match ignores case. An entry for any other location is deleted
                // rather than kept, so the file holds one location at a time.
                ClearCache();
                return null;
            }

            // Ignore the cache if it expired according to the configured expiry time on disk
            if (IsExpiredAtTime(cacheTimestamp)) {
                // Midnight is always earlier than any positive cut-off time, so this day's cut-off
                // is the boundary, not the next day's.
                ClearCache();
                return null;
            }

            // Populate the in-memory cache fields from the stored DTO and return the payload
            _cache = dto.Data;
            _cacheTimestamp = cacheTimestamp;
            return _cache;
        } catch (Exception ex) {
            _logger.LogError(LoggerHelper.CacheLoadFail, ex, "Failed to load cache");
            ClearCache();
            return null;
        }
    }

    /// <summary>
    /// Attempts to save the specified data to the cache for the given location.
    /// </summary>
    /// <param name="data">The data to be cached. Must not be null.</param>
    /// <param name="location">The location associated with the cached data.</param>
    /// <param name="overwriteCache">if set to true that cache is used regardless of whether its maybe exists</param>
    public void TrySave(TModel? data, string location, bool overwriteCache = false) {
        try {
            // Skip persisting if there is no data, or a cache exists and no overwrite is requested
            if (data is null || _cache is not null && !overwriteCache) {
                return;
            }
            
            // Create the cache entry and persist it to the cache file
            DateTime now = DateTime.Now;

            CacheDto<TModel> dto = new() {
                CacheDate = DateOnly.FromDateTime(now),
                Location = location,
                Data = data
            };

            // Ensure the target directory exists before writing the cache file
            string directory = Path.GetDirectoryName(_cacheFilePath)!;
            // CreateDirectory does nothing if the directory already exists.
            Directory.CreateDirectory(directory);

            File.WriteAllText(_cacheFilePath, Serialize(dto));

            // Update the in-memory cache and timestamp
            _cache = data;
            // In memory, the exact save time is kept, but a later TryLoad rebuilds it as midnight.
            // The two can disagree on whether an entry saved after the cut-off has expired.
            _cacheTimestamp = now;
        } catch (Exception ex) {
            _logger.LogError(LoggerHelper.CacheSaveFail, ex, "Failed to save cache");
        }
    }

    /// <summary>
    /// Determines whether the cached value is considered expired based on the cached value's timestamp.
    /// </summary>
    private bool IsExpired() {
        // If there is no valid timestamp assume that the cache is invalid
        if (_cacheTimestamp is null) {
            // No timestamp means nothing has been loaded or saved yet.
            return true;
        }

        bool expired = IsExpiredAtTime(_cacheTimestamp.Value);

        // Clean up expired in-memory caches automatically
        if (expired) {
            // Reading HasCache can therefore delete the cache file as a side effect.
            ClearCache();
        }

        return expired;
    }

    /// <summary>
    /// Determines whether the cached value is considered expired based on the provided timestamp.
    /// </summary>
    private bool IsExpiredAtTime(DateTime cacheTimestamp) {
        DateTime now = DateTime.Now;

        // Always consider the cache expired once more than 24 hours have elapsed
        TimeSpan age = now - cacheTimestamp;
        // For example, an entry from 07:00 yesterday is expired by 07:01 today, whatever the
        // cut-off time.
        if (age.TotalHours > 24) {
            return true;
        }

        // Compute the daily expiration instant for the cache's creation day
        DateOnly cacheDate = DateOnly.FromDateTime(cacheTimestamp);

        // Use the daily expiration time to calculate the threshold timestamp
        DateTime expirationTimestamp = cacheDate.ToDateTime(_expirationTime, DateTimeKind.Local);

        // If the cache was created at or after the expiration time, use the "next day" boundary
        if (expirationTimestamp <= cacheTimestamp) {
            // Example: with a 06:00 cut-off, an entry written at 08:00 expires at 06:00 the next
            // day, while one written at 05:00 expires at 06:00 the same day.
            expirationTimestamp = expirationTimestamp.AddDays(1);
        }

        // Cache is expired if current time has reached the daily expiration time
        return now >= expirationTimestamp;
    }

    /// <summary>
    /// Clears the cached data by setting the cached value to null and invalidating the cache timestamp.
    /// </summary>
    private void ClearCache() {
        // Memory is cleared before the file is deleted, so a failed delete still leaves the
        // in-memory cache empty.
        _cache = null;
        _cacheTimestamp = null;

        try {
            // Remove the cache file from disk if it exists
            if (File.Exists(_cacheFilePath)) {
                File.Delete(_cacheFilePath);
            }
        } catch (Exception ex) {
            // Delete failures are logged and not rethrown, so callers such as TryLoad still return
            // normally.
            _logger.LogWarning(LoggerHelper.CacheSaveFail, ex, "Failed to delete cache file");
        }
    }
}
