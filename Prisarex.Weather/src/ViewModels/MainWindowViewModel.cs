/*
 * Exposes the preferences store to the main window, routing each assignment through the base
 * class's NotifyOfChange.
 */
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.ViewModels;

public class MainWindowViewModel : ViewModelBase
{
    private Stores.PreferencesStore _preferencesStore;
    public Stores.PreferencesStore PreferencesStore
    {
        get => _preferencesStore;
        set => NotifyOfChange(value, ref _preferencesStore);
    }
}
