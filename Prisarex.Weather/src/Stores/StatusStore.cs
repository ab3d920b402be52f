using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Prisarex.Extensions.MVVM.V2.Commands;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Services;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Stores;

/// <summary>
/// Manages and tracks the current status of weather data operations and user interface state.
/// </summary>
public class StatusStore : ModelBase {
    /// <summary>
    /// Stores the timestamp indicating the most recent update of the weather data.
    /// </summary>
    private DateTime _lastUpdated = DateTime.Now;

    /// <summary>
    /// Gets or sets the timestamp indicating the most recent update of the weather data.
    /// </summary>
    public DateTime LastUpdated {
        get => _lastUpdated;
        // A default or unset value (DateTime.MinValue) is replaced with the current time, so the
        // timestamp never shows the minimum date.
        set => NotifyOfChange(value > DateTime.MinValue ? value : DateTime.Now, ref _lastUpdated);
    }

    /// <summary>
    /// Indicates whether a data refresh operation is currently in progress.
    /// </summary>
    private bool _isLoading;

    /// <summary>
    /// Gets or sets a value indicating whether a data refresh operation is currently in progress.
    /// </summary>
    public bool IsLoading {
        get => _isLoading;
        set => NotifyOfChange(value, ref _isLoading);
    }

    /// <summary>
    /// Indicates whether a new refresh can be executed.
    /// </summary>
    private bool _canRefresh;

    /// <summary>
    /// Gets or sets a value indicating whether a new data refresh operation can be executed.
    /// </summary>
    public bool CanRefresh {
        get => _canRefresh;
        set => NotifyOfChange(value, ref _canRefresh);
    }

    /// <summary>
    /// Command associated with triggering the refresh operation.
    /// </summary>
    private ICommand? _refreshCommand;

    /// <summary>
    /// Gets or sets the command associated with triggering the refresh operation.
    /// </summary>
    public ICommand? RefreshCommand {
        get => _refreshCommand;
        set => NotifyOfChange(value, ref _refreshCommand);
    }

    /// <summary>
    /// Holds the current time zone.
    /// </summary>
    private string? _currentTimeZone;

    /// <summary>
    /// Gets or sets the current time zone.
    /// </summary>
    public string? CurrentTimeZone {
        get => _currentTimeZone;
        set => NotifyOfChange(value, ref _currentTimeZone);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StatusStore"/> class and sets the timestamp of the last update to the current
    /// date and time.
    /// </summary>
    public StatusStore() {
        // A placeholder command that does nothing, so RefreshCommand is never null until a real
        // command is assigned.
        RefreshCommand = new RelayCommandAsync(() => Task.CompletedTask);

        // Re-evaluate the LastUpdated label whenever the user changes the UI language.
        LocalizationService.Instance.PropertyChanged += OnLocalizationChanged;
    }
    
    /// <summary>
    /// PropertyChanged subscriber that fires LastUpdated notifications when the
    /// application culture changes, so that culture-dependent displays of it are refreshed.
    /// </summary>
    private void OnLocalizationChanged(
        object? sender,
        PropertyChangedEventArgs e) {
        // Only react to actual culture changes (CurrentCulture) or string lookup changes (Item[]).
        if (e.PropertyName is not "CurrentCulture" and not "Item[]") {
            // Other localization property changes leave the LastUpdated display untouched.
            return;
        }

        // Trigger change for LastUpdated since the formatted string depends on culture
        UpdateProperty(nameof(LastUpdated));
    }
}
