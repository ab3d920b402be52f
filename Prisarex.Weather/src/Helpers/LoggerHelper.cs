using Microsoft.Extensions.Logging;

namespace Prisarex.Weather.Helpers;

/// <summary>
/// Event ids of the log lines written without a LoggerExtensions method.
/// </summary>
public static class LoggerHelper
{
    public static readonly EventId CacheLoadFail = new(4801, nameof(CacheLoadFail));

    public static readonly EventId CacheSaveFail = new(4802, nameof(CacheSaveFail));
}
