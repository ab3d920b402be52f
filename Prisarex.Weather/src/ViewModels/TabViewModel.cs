using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Weather.Services.Routing;
using Prisarex.Weather.Stores;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.ViewModels;

public class TabViewModel : ActivatableViewModelBase, IRouted
{
    private readonly IServiceProvider _serviceProvider;
    private readonly StatusStore _statusStore;
    private readonly PreferencesStore _preferencesStore;
    private readonly WeatherDataStore _weatherDataStore;

    private TabItemViewModel _selectedItem;
    /// <summary>
    /// Gets or sets the currently selected tab item within the tab view model.
    /// Changes to the selected tab item may trigger additional behavior, such as updating the status store.
    /// </summary>
    public TabItemViewModel SelectedItem
    {
        get => _selectedItem;
        set
        {
            // The CanRefresh update runs after NotifyOfChange, so it follows every assignment,
            // including null, which turns refreshing off.
            NotifyOfChange(value, ref _selectedItem);

            // Refresh is allowed only while the dashboard tab is selected; any other tab or no
            // selection disables it.
            _statusStore.CanRefresh = value?.ViewModelType != null && value?.ViewModelType == typeof(DashboardViewModel);
        }
    }

    private List<TabItemViewModel> _tabs;
    /// <summary>
    /// Provides a list of tab item view models. The <c>Tabs</c> property is a read-write property,
    /// allowing updates to its value which triggers notifications to reflect changes in the UI.
    /// Each item within the list represents a tab's view model, containing data such as its
    /// title, icon, and the associated content type to be displayed.
    /// </summary>
    public List<TabItemViewModel> Tabs
    {
        get => _tabs;
        set => NotifyOfChange(value, ref _tabs);
    }

    /// <inheritdoc />
    public IRouter Router { get; set; }

    /// <summary>
    /// Represents a view model associated with managing tab items.
    /// </summary>
    /// <remarks>
    /// The TabViewModel serves as the view model for managing a collection of tab items and
    /// controls their content visibility based on the selected tab.
    /// It maintains a list of tabs with associated view models and supports dependency injection.
    /// </remarks>
    public TabViewModel(
        IServiceProvider serviceProvider,
        StatusStore statusStore,
        PreferencesStore preferencesStore,
        WeatherDataStore weatherDataStore)
    {
        _serviceProvider = serviceProvider;
        _statusStore = statusStore;
        _preferencesStore = preferencesStore;
        _weatherDataStore = weatherDataStore;
        Initialize();
    }

    /// <summary>
    /// Represents a view model associated with managing tab items.
    /// </summary>
    /// <remarks>
    /// The TabViewModel serves as the view model for managing a collection of tab items and
    /// controls their content visibility based on the selected tab.
    /// It maintains a list of tabs with associated view models and supports dependency injection.
    /// </remarks>
    public TabViewModel(
        IServiceProvider serviceProvider,
        StatusStore statusStore,
        PreferencesStore preferencesStore,
        WeatherDataStore weatherDataStore,
        Type initialViewModelType)
    {
        _serviceProvider = serviceProvider;
        _statusStore = statusStore;
        _preferencesStore = preferencesStore;
        _weatherDataStore = weatherDataStore;
        Initialize(initialViewModelType);
    }

    /// <summary>
    /// Tab order here is the order shown in the navigation. An initial type that matches no tab
    /// leaves SelectedItem null rather than falling back to the first tab.
    /// </summary>
    private void Initialize(Type initialViewModelType = null)
    {
        Tabs =
        [
            new("DashboardHeader",
                CreateViewModel,
                typeof(DashboardViewModel),
                "/Resources/Main_Menu/sun.svg",
                _preferencesStore.ShowTextToolTips, isVisible: true),
            BuildWeatherAlertsTabView(),
            new("PrecipitationHeader",
                CreateViewModel,
                typeof(PrecipitationViewModel),
                "/Resources/Main_Menu/umbrella.svg",
                _preferencesStore.ShowTextToolTips, isVisible: true),
            new("HumidityHeader",
                CreateViewModel,
                typeof(HumidityViewModel),
                "/Resources/Main_Menu/rain-drop.svg",
                _preferencesStore.ShowTextToolTips, true),
            BuildPollenTabView(fillSvg: true),
            new ("LocationsHeader",
                CreateViewModel,
                typeof(LocationsViewModel),
                "/Resources/Main_Menu/map.svg",
                _preferencesStore.ShowTextToolTips, isVisible: true),
            new ("PreferencesHeader",
                CreateViewModel,
                typeof(PreferencesViewModel),
                "/Resources/Main_Menu/settings.svg",
                _preferencesStore.ShowTextToolTips, isVisible: true),
            new ("AboutHeader",
                CreateViewModel,
                typeof(WhatsNewViewModel),
                "/Resources/Main_Menu/info-circle.svg",
                _preferencesStore.ShowTextToolTips, isVisible: true),
        ];

        // If a specific view model is specified, select it; otherwise, select the first tab
        SelectedItem = initialViewModelType != null
            ? Tabs.FirstOrDefault(x => x.ViewModelType == initialViewModelType)
            : Tabs.FirstOrDefault();
    }

    private TabItemViewModel BuildWeatherAlertsTabView(bool fillSvg = false)
    {
        // Initial visibility comes from HasWeatherAlerts, so the tab starts hidden when no alerts
        // exist.
        var weatherAlertsTabView = new TabItemViewModel("WeatherAlertsHeader",
            CreateViewModel,
            typeof(WeatherAlertsViewModel),
            "/Resources/Main_Menu/warning.svg",
            _preferencesStore.ShowTextToolTips,
            fillSvg,
            _weatherDataStore.HasWeatherAlerts);

        // The subscription keeps visibility and the badge in step with the store. The badge is
        // re-read from WeatherAlerts on each change, so a null list shows a count of zero.
        _weatherDataStore.Subscribe(x => x.HasWeatherAlerts,
            _ =>
            {
                weatherAlertsTabView.IsVisible = _;
                weatherAlertsTabView.BadgeCount = _weatherDataStore.WeatherAlerts?.Count ?? 0;
            });

        return weatherAlertsTabView;
    }

    private TabItemViewModel BuildPollenTabView(bool fillSvg = false)
    {
        var pollenTabView = new TabItemViewModel("PollenHeader",
            CreateViewModel,
            typeof(PollenViewModel),
            "/Resources/Main_Menu/leaf-thick.svg",
            _preferencesStore.ShowTextToolTips,
            fillSvg,
            _preferencesStore.IsAtmosporeKeyValid);

        // Pollen visibility tracks whether the key is valid, so the tab appears or disappears as
        // that preference changes.
        _preferencesStore.Subscribe(x => x.IsAtmosporeKeyValid,
            _ => pollenTabView.IsVisible = _);

        return pollenTabView;
    }

    /// <summary>
    /// This is the factory every tab uses to build its content. A type the container cannot
    /// resolve, or one that is not a ViewModelBase, yields null.
    /// </summary>
    private ViewModelBase CreateViewModel(Type type)
    {
        if (type == null)
        {
            return null;
        }

        var viewModel = _serviceProvider.GetService(type) as ViewModelBase;
        if (viewModel is not DashboardViewModel dashboardViewModel)
        {
            return viewModel;
        }

        // When the dashboard requests the alerts view, switch to the weather alerts tab
        dashboardViewModel.NavigateToWeatherAlertsRequested += OnNavigateToWeatherAlertsRequested;

        return viewModel;
    }

    private void OnNavigateToWeatherAlertsRequested(object sender, EventArgs e)
    {
        var weatherAlertsTabItem = Tabs?.FirstOrDefault(t =>
            t.ViewModelType == typeof(WeatherAlertsViewModel));

        // The request is ignored when the alerts tab is missing or hidden, so navigation never
        // lands on an empty tab.
        if (weatherAlertsTabItem is not { IsVisible: true })
        {
            return;
        }

        SelectedItem = weatherAlertsTabItem;
    }
}
