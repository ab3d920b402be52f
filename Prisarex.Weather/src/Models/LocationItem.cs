/*
 * Bundles one address location with the two commands that act on it and a tooltip flag. This lets
 * each list entry carry its own actions.
 */
using System.Windows.Input;
using Prisarex.Weather.Models.Implementation.Geocoding;

namespace Prisarex.Weather.Models;

public class LocationItem
{
    public AddressLocationModel Location {get; }
    public ICommand SetCurrentLocationCommand {get; }
    public ICommand DeleteLocationCommand {get; }
    
    public bool ShowTextToolTips {get; }

    public LocationItem(AddressLocationModel location, ICommand setCurrentLocationCommand, ICommand deleteLocationCommand, bool showTextToolTips)
    {
        Location = location;
        SetCurrentLocationCommand = setCurrentLocationCommand;
        DeleteLocationCommand = deleteLocationCommand;
        ShowTextToolTips = showTextToolTips;
    }
}
