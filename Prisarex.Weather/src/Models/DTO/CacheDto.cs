using System.Text.Json.Serialization;

namespace Prisarex.Weather.Models.DTO;

/// <summary>
/// A cache file: the day it was saved, the location key it was saved for, and its data.
/// </summary>
public class CacheDto<T>
{
    [JsonPropertyName("cache_date")]
    public DateOnly CacheDate { get; set; }

    [JsonPropertyName("location")]
    public string Location { get; set; }

    [JsonPropertyName("data")]
    public T Data { get; set; }
}
