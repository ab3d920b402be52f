using System.ComponentModel;

namespace Prisarex.Weather.Models.Implementation.Geocoding;

/// <summary>
/// A place found by the geocoder. Coordinates stay strings, as the services are called with them.
/// </summary>
public class AddressLocationModel : INotifyPropertyChanged
{
    private bool _isSelected;

    public string? City { get; set; }
    public string? Zip { get; set; }
    public string? State { get; set; }
    public string? County { get; set; }

    /// <summary>
    /// ISO 3166-1 alpha-2 code, e.g. "US".
    /// </summary>
    public string? Country { get; set; }
    public string? Latitude { get; set; }
    public string? Longitude { get; set; }

    /// <summary>
    /// Identifies the place, so the same place found twice is known as one.
    /// </summary>
    public string? Key { get; set; }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            if (_isSelected == value) return;
            _isSelected = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;
}
