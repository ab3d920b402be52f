using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.Json;

using Prisarex.Weather.Models;
using Prisarex.Weather.Models.DTO;
using Prisarex.Weather.Models.Implementation.Geocoding;
using Prisarex.Weather.Stores;

namespace Prisarex.Weather.Helpers;


public static class PreferencesPersistenceHelper
{
    /// <summary>
    /// Persists the preferences store's current state to the preferences file.
    /// </summary>
    /// <param name="store">The preferences store to save.</param>
    /// <returns>True if the save was successful, false otherwise.</returns>
    public static bool SavePreferences(this PreferencesStore store)
    {
        // Serialisation or write failures of the caught types return false instead of throwing;
        // any other exception, such as an access-denied error, still propagates.
        var success = false;
        var dto = MapToDto(store);

        try
        {
            var json = JsonSerializer.Serialize(dto, PreferencesJsonContext.Default.PreferencesDto);
            var path = ApplicationHelper.PreferencesFile;

            // Creates the settings folder on the first save; the path always has a parent folder
            // because it is built by combining paths.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path)!);

            // Overwrites the whole file; a crash mid-write can leave the file truncated, which the
            // next load treats as invalid JSON and reports as false.
            System.IO.File.WriteAllText(path, json);
            success = true;
        }
        catch (NotSupportedException)
        {
        }
        catch (IOException)
        {
        }

        return success;
    }

    /// <summary>
    /// Loads saved preferences from the preferences file and applies them to the preferences store.
    /// </summary>
    /// <param name="store">The store to apply loaded preferences to.</param>
    /// <returns>True if preferences were successfully loaded and applied, false otherwise.</returns>
    public static bool LoadPreferences(this PreferencesStore store)
    {
        var path = ApplicationHelper.PreferencesFile;

        // A missing file is the normal first-run case and leaves the store unchanged.
        if (!File.Exists(path))
        {
            return false;
        }

        var success = false;

        try
        {
            var json = File.ReadAllText(path);
            var dto = JsonSerializer.Deserialize(json, PreferencesJsonContext.Default.PreferencesDto);

            // A file containing the JSON literal null deserialises to null and is treated as
            // nothing saved.
            if (dto is null)
            {
                return false;
            }

            MapFromDto(dto, store);
            success = true;
        }
        catch (NotSupportedException)
        {
        }
        catch (JsonException)
        {
        }
        catch (IOException)
        {
        }

        return success;
    }

    /// <summary>
    /// Maps the current state of the preferences store to a data transfer object.
    /// </summary>
    /// <param name="store">The preferences store to map from.</param>
    /// <returns>A PreferencesDto populated with the store's current values.</returns>
    private static PreferencesDto MapToDto(PreferencesStore store)
    {
        var dto = new PreferencesDto
        {
            IsDesktopMode = store.IsDesktopMode,
            IsRaspberryPi = store.IsRaspberryPi,
            UseBackendApi = store.UseBackendApi,
            SelectedRefreshInterval = store.SelectedRefreshInterval,
            SelectedAqiType = store.SelectedAqiType,
            SelectedTemperatureUnit = store.SelectedTemperatureUnit,
            SelectedTimeFormatUnit = store.SelectedTimeFormatUnit,
            SelectedDistanceUnit = store.SelectedDistanceUnit,
            SelectedBarometerUnit = store.SelectedBarometerUnit,
            SelectedWindSpeedUnit = store.SelectedWindSpeedUnit,
            SelectedWindowStyle = store.SelectedWindowStyle,
        };

        // A null selection is saved as English, so the saved file always holds a language value.
        dto.SelectedLanguage = store.SelectedLanguage?.Language ?? Language.English;
        // The API key is written into the JSON file as plain text.
        dto.AtmosporeApiKey = store.AtmosporeApiKey;

        // Map collections
        dto.CurrentLocation = store.CurrentLocation is not null
            ? MapLocationToDto(store.CurrentLocation)
            : null;

        // A null store collection is saved as null, and an empty collection as an empty array.
        dto.Locations = store.Locations?.Select(MapLocationToDto).ToArray();

        return dto;
    }

    /// <summary>
    /// Maps the data transfer object to the preferences store, applying loaded values.
    /// </summary>
    /// <param name="dto">The DTO containing preferences data to load.</param>
    /// <param name="store">The preferences store to apply the data to.</param>
    private static void MapFromDto(PreferencesDto dto, PreferencesStore store)
    {
        // Apply values
        store.IsDesktopMode = dto.IsDesktopMode ?? store.IsDesktopMode;
        // Each property missing from the file keeps its current store value, so older files load
        // without resetting defaults.
        store.IsRaspberryPi = dto.IsRaspberryPi ?? store.IsRaspberryPi;
        store.UseBackendApi = dto.UseBackendApi ?? store.UseBackendApi;
        store.SelectedRefreshInterval = dto.SelectedRefreshInterval ?? store.SelectedRefreshInterval;
        store.SelectedAqiType = dto.SelectedAqiType ?? store.SelectedAqiType;
        store.SelectedTemperatureUnit = dto.SelectedTemperatureUnit ?? store.SelectedTemperatureUnit;
        store.SelectedTimeFormatUnit = dto.SelectedTimeFormatUnit ?? store.SelectedTimeFormatUnit;
        store.SelectedDistanceUnit = dto.SelectedDistanceUnit ?? store.SelectedDistanceUnit;
        store.SelectedBarometerUnit = dto.SelectedBarometerUnit ?? store.SelectedBarometerUnit;
        store.SelectedWindSpeedUnit = dto.SelectedWindSpeedUnit ?? store.SelectedWindSpeedUnit;
        store.SelectedWindowStyle = dto.SelectedWindowStyle ?? store.SelectedWindowStyle;
        // A language missing from store.Languages keeps the current selection.
        store.SelectedLanguage = store.Languages
                     .FirstOrDefault(l => l.Language == dto.SelectedLanguage)
                     ?? store.SelectedLanguage;
        store.AtmosporeApiKey = dto.AtmosporeApiKey ?? store.AtmosporeApiKey;

        // Load collections and map them back
        if (dto.CurrentLocation is not null)
        {
            store.CurrentLocation = MapDtoToLocation(dto.CurrentLocation);
        }

        // An empty or missing list keeps the store's existing locations instead of clearing them.
        if (dto.Locations is { Length: > 0 })
        {
            // The collection is replaced rather than filled in place, so anything bound to the old
            // collection must rebind.
            store.Locations = new ObservableCollection<AddressLocationModel>(dto.Locations.Select(MapDtoToLocation));
        }
    }

    /// <summary>
    /// Converts an address location model to a data transfer object.
    /// </summary>
    /// <param name="location">The address location model to convert.</param>
    /// <returns>A LocationDto with the location's data.</returns>
    private static LocationDto MapLocationToDto(AddressLocationModel location) => new()
    {
        City = location.City,
        Zip = location.Zip,
        State = location.State,
        County = location.County,
        Country = location.Country,
        Latitude = location.Latitude,
        Longitude = location.Longitude,
        Key = location.Key,
        IsSelected = location.IsSelected
    };

    /// <summary>
    /// Converts a data transfer object to an address location model.
    /// </summary>
    /// <param name="dto">The location DTO to convert.</param>
    /// <returns>An AddressLocationModel with the location's data.</returns>
    private static AddressLocationModel MapDtoToLocation(LocationDto dto) => new()
    {
        City = dto.City,
        Zip = dto.Zip,
        State = dto.State,
        County = dto.County,
        Country = dto.Country,
        Latitude = dto.Latitude,
        Longitude = dto.Longitude,
        Key = dto.Key,
        IsSelected = dto.IsSelected
    };
}
