/*
 * Holds the user's preference settings for JSON serialization, mapping each property to a
 * snake_case key through System.Text.Json attributes. Every setting is a nullable value type, so a
 * key missing from the JSON deserializes as null instead of false, zero or the first enum member,
 * and callers can tell an unset preference from an explicit one. Saved locations are nested as
 * LocationDto objects, both as a single current one and as a list.
 */
using System.Text.Json.Serialization;
using Prisarex.Weather.Models.Implementation;

namespace Prisarex.Weather.Models.DTO;

public class PreferencesDto
{
    [JsonPropertyName("is_desktop_mode")] 
    public bool? IsDesktopMode {get; set; }

    [JsonPropertyName("is_raspberry_pi")]
    public bool? IsRaspberryPi {get; set; }

    [JsonPropertyName("use_backend_api")]
    public bool? UseBackendApi {get; set; }
    
    [JsonPropertyName("selected_refresh_interval")]
    public int? SelectedRefreshInterval {get; set; }
    
    [JsonPropertyName("selected_aqi_type")]
    public AqiTypes? SelectedAqiType {get; set; }
    
    [JsonPropertyName("selected_temperature_unit")]
    public TemperatureUnits? SelectedTemperatureUnit {get; set; }
    
    [JsonPropertyName("selected_time_format_unit")]
    public TimeFormatUnits? SelectedTimeFormatUnit {get; set; }

    [JsonPropertyName("selected_distance_unit")]
    public DistanceUnits? SelectedDistanceUnit {get; set; }

    [JsonPropertyName("selected_barometer_unit")]
    public BarometerUnits? SelectedBarometerUnit {get; set; }

    [JsonPropertyName("selected_wind_speed_unit")]
    public WindSpeedUnits? SelectedWindSpeedUnit {get; set; }
    
    [JsonPropertyName("selected_window_style")]
    public WindowStyleMode? SelectedWindowStyle {get; set; }
    
    [JsonPropertyName("selected_language")]
    public Language? SelectedLanguage {get; set; }

    /// <summary>
    /// Unlike the other members this string is not marked nullable, yet it stays null when the key
    /// is absent.
    /// </summary>
    [JsonPropertyName("atmospore_api_key")]
    public string AtmosporeApiKey {get; set; }

    [JsonPropertyName("current_location")] 
    public LocationDto? CurrentLocation {get; set; }

    /// <summary>
    /// Null when the key is absent, which differs from an empty JSON array that yields a
    /// zero-length array.
    /// </summary>
    [JsonPropertyName("locations")]
    public LocationDto[]? Locations {get; set; }
}
