using System.Net;
using System.Reflection;
using Avalonia;
using Avalonia.VisualTree;
using Avalonia.Media;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using LiveChartsCore.SkiaSharpView;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Helpers.Services;
using Prisarex.Weather.Models;
using Prisarex.Weather.Models.Implementation.Condition;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.Geocoding;
using Prisarex.Weather.Models.Implementation.WeatherAlerts;
using Prisarex.Weather.Services;
using Prisarex.Weather.Services.Api;
using Prisarex.Weather.Stores;
using Prisarex.Weather.ViewModels;
using Prisarex.Weather.Views;
using Prisarex.Weather.Widgets.AddLocationModal;
using WeatherServices;

namespace Prisarex.Weather.Tests;

/// <summary>
/// Each job of the Weather program through its own view models and stores as its DI container
/// joins them, with the stand-in answering the helpers.
/// </summary>
[TestCaseOrderer("Prisarex.Weather.Tests.FatalLast", "Prisarex.Weather.Tests")]
public class WeatherJobsTests
{
    private static async Task<ServiceProvider> FilledContainerAsync()
    {
        var container = Weather.NewContainer();
        container.GetRequiredService<WeatherBackgroundService>();
        container.GetRequiredService<StatusStore>().RefreshCommand!.Execute(null);
        var data = container.GetRequiredService<WeatherDataStore>();
        Assert.True(await Weather.WaitForAsync(() => data.CurrentCondition != null && data.HourlyForecast is { Length: > 0 }));
        return container;
    }

    [AvaloniaFact]
    public async Task Refresh_button_runs_the_background_refresh_and_fills_every_store()
    {
        using var container = Weather.NewContainer();
        container.GetRequiredService<WeatherBackgroundService>();
        var status = container.GetRequiredService<StatusStore>();
        var data = container.GetRequiredService<WeatherDataStore>();

        status.RefreshCommand!.Execute(null);

        Assert.True(await Weather.WaitForAsync(() => data.CurrentCondition != null && data.HourlyForecast is { Length: > 0 }
            && data.HourlyAirQualityPoints is { Length: > 0 } && data.SunMoonPoint != null && !status.IsLoading));
        Assert.Contains(data.HourlyForecast, x => x.IsCurrent);
    }

    [AvaloniaFact]
    public void Tab_strip_shows_alerts_and_pollen_only_when_present_and_refresh_only_on_the_dashboard()
    {
        using var container = Weather.NewContainer();
        var tabs = container.GetRequiredService<TabViewModel>();
        var data = container.GetRequiredService<WeatherDataStore>();
        var status = container.GetRequiredService<StatusStore>();

        Assert.Equal([typeof(DashboardViewModel), typeof(WeatherAlertsViewModel), typeof(PrecipitationViewModel), typeof(HumidityViewModel),
            typeof(PollenViewModel), typeof(LocationsViewModel), typeof(PreferencesViewModel), typeof(WhatsNewViewModel)],
            tabs.Tabs.Select(x => x.ViewModelType));
        Assert.False(tabs.Tabs[1].IsVisible);
        Assert.False(tabs.Tabs[4].IsVisible);

        data.WeatherAlerts = [new WeatherAlertItem(), new WeatherAlertItem()];
        container.GetRequiredService<PreferencesStore>().IsAtmosporeKeyValid = true;
        Assert.True(tabs.Tabs[1].IsVisible);
        Assert.Equal(2, tabs.Tabs[1].BadgeCount);
        Assert.True(tabs.Tabs[4].IsVisible);

        Assert.True(status.CanRefresh);
        tabs.SelectedItem = tabs.Tabs[2];
        Assert.False(status.CanRefresh);
    }

    [AvaloniaFact]
    public void Dashboard_alert_banner_opens_the_alerts_tab_only_while_there_are_alerts()
    {
        using var container = Weather.NewContainer();
        var tabs = container.GetRequiredService<TabViewModel>();
        var dashboard = (DashboardViewModel)tabs.Tabs[0].Content;
        tabs.SelectedItem = tabs.Tabs[2];

        dashboard.NavigateToWeatherAlertsCommand.Execute(null);
        Assert.Same(tabs.Tabs[2], tabs.SelectedItem);

        container.GetRequiredService<WeatherDataStore>().WeatherAlerts = [new WeatherAlertItem()];
        dashboard.NavigateToWeatherAlertsCommand.Execute(null);
        Assert.Same(tabs.Tabs[1], tabs.SelectedItem);
    }

    [AvaloniaFact]
    public void Weather_alerts_are_listed_most_severe_first()
    {
        using var container = Weather.NewContainer();
        var alerts = container.GetRequiredService<WeatherAlertsViewModel>();

        container.GetRequiredService<WeatherDataStore>().WeatherAlerts =
        [
            new WeatherAlertItem { Severity = WeatherAlertSeverity.Minor },
            new WeatherAlertItem { Severity = WeatherAlertSeverity.Extreme },
            new WeatherAlertItem { Severity = WeatherAlertSeverity.Moderate }
        ];

        Assert.Equal([WeatherAlertSeverity.Extreme, WeatherAlertSeverity.Moderate, WeatherAlertSeverity.Minor],
            alerts.WeatherAlerts.Select(x => x.Severity));
        Assert.True(alerts.IsDataAvailable);
    }

    [AvaloniaFact]
    public async Task Precipitation_and_humidity_screens_build_tiles_and_charts_from_the_forecast()
    {
        using var container = await FilledContainerAsync();
        var precipitation = container.GetRequiredService<PrecipitationViewModel>();
        var humidity = container.GetRequiredService<HumidityViewModel>();

        Assert.NotNull(precipitation.TotalPrecipTile);
        Assert.True(precipitation.ShowDailyGraph);
        var columns = Assert.IsType<ColumnSeries<LiveChartsCore.Defaults.DateTimePoint>>(Assert.Single(precipitation.DailySeries));
        Assert.Same(precipitation.DailyValues, columns.Values);
        Assert.Equal(2, humidity.DailySeries.Length);
        Assert.NotNull(humidity.SmsiTile);
        Assert.NotEmpty(humidity.HourlyYAxes);

        // A point with no date and an hour with no humidity are left out, not a failed update.
        var now = TimeService.Instance.LocationNow;
        container.GetRequiredService<WeatherDataStore>().HourlyForecast = [new() { DateObject = now.Date.AddHours(now.Hour) }, new()];
        Assert.False(humidity.ShowHourlyGraph);
    }

    [AvaloniaFact]
    public async Task Pollen_groups_fill_once_a_valid_key_is_saved_and_are_sorted_by_value()
    {
        using var container = Weather.NewContainer();
        var pollen = container.GetRequiredService<PollenViewModel>();

        container.GetRequiredService<PreferencesStore>().AtmosporeApiKey = Weather.PollenKey;

        Assert.True(await Weather.WaitForAsync(() => pollen.IsDataAvailable));
        foreach (var group in new[] { pollen.TreeGroup, pollen.GrassGroup, pollen.WeedGroup })
            Assert.Equal(group.Plants.OrderByDescending(x => x.Value).Select(x => x.Value), group.Plants.Select(x => x.Value));
        Assert.Contains(pollen.TreeGroup.Plants, x => x.Category == "TREE");
    }

    [AvaloniaFact]
    public async Task Locations_add_refuses_duplicates_and_delete_spares_the_current_and_the_last()
    {
        using var container = Weather.NewContainer();
        var locations = container.GetRequiredService<LocationsViewModel>();
        var preferences = locations.Preferences;
        var current = preferences.CurrentLocation!;

        AddressLocationModel Pick(AddressLocationModel? selection)
        {
            locations.AddLocationCommand.Execute(null);
            var search = (AddLocationModalViewModel)((Control)locations.AddLocationDialog.Content!).DataContext!;
            search.SelectedLocation = selection;
            locations.AddLocationDialog.Buttons.Last().Command.Execute(null);
            Assert.False(locations.AddLocationDialog.IsOpen);
            return selection!;
        }

        Pick(new AddressLocationModel { City = current.City, Key = current.Key });
        Assert.Single(preferences.Locations);
        Assert.False(locations.DeleteLocationCommand.CanExecute(current));

        var other = Pick(new AddressLocationModel { City = "Martinsburg", Latitude = "39.4562", Longitude = "-77.9639", Key = "martinsburg" });
        Assert.Equal(2, locations.LocationItems.Count);
        Assert.False(locations.DeleteLocationCommand.CanExecute(current));
        Assert.True(locations.DeleteLocationCommand.CanExecute(other));

        locations.SetCurrentLocationCommand.Execute(other);
        Assert.Same(other, preferences.CurrentLocation);
        Assert.True(other.IsSelected);
        Assert.False(current.IsSelected);

        locations.ReorderHandler(1, 0);
        Assert.Same(other, preferences.Locations[0]);

        locations.DeleteLocationCommand.Execute(current);
        var confirm = container.GetRequiredService<DialogStore>().ModalDialog;
        Assert.True(await Weather.WaitForAsync(() => confirm.IsOpen));
        confirm.Buttons.Last().Command.Execute(null);
        Assert.True(await Weather.WaitForAsync(() => preferences.Locations.Count == 1));
        Assert.Same(other, Assert.Single(locations.LocationItems).Location);
        Assert.False(locations.DeleteLocationCommand.CanExecute(other));
    }

    [AvaloniaFact]
    public void Dragging_a_location_by_its_handle_reorders_the_saved_list()
    {
        using var container = Weather.NewContainer();
        var martinsburg = new AddressLocationModel { City = "Martinsburg", Latitude = "39.4562", Longitude = "-77.9639", Key = "martinsburg" };
        container.GetRequiredService<PreferencesStore>().Locations.Add(martinsburg);
        var locations = container.GetRequiredService<LocationsViewModel>();
        var window = new Window { Width = 1000, Height = 600, Content = new LocationsView { DataContext = locations } };
        window.Show();
        window.UpdateLayout();
        var handles = window.GetVisualDescendants().OfType<Canvas>().Where(x => x.Name == "DragHandle")
            .Select(x => x.TranslatePoint(new Point(12, 12), window)!.Value).ToArray();

        window.MouseDown(handles[1], Avalonia.Input.MouseButton.Left);
        foreach (var step in new[] { 0.25, 0.5, 0.75, 1.0 })
            window.MouseMove(handles[1] + (handles[0] - handles[1]) * step, Avalonia.Input.RawInputModifiers.LeftMouseButton);
        window.MouseUp(handles[0], Avalonia.Input.MouseButton.Left);

        Assert.Same(martinsburg, locations.Preferences.Locations[0]);
        Assert.Same(martinsburg, locations.LocationItems[0].Location);
        window.Close();
    }

    [AvaloniaFact]
    public async Task Preferences_are_saved_to_preferences_json_and_read_back_at_the_next_start()
    {
        using var container = Weather.NewContainer();
        var preferences = container.GetRequiredService<PreferencesStore>();
        preferences.SetTemperatureUnitCommand.Execute(TemperatureUnits.Fahrenheit);
        preferences.SetDistanceUnitCommand.Execute(DistanceUnits.Imperial);
        preferences.SelectedRefreshInterval = 30;
        preferences.Locations.Add(new AddressLocationModel { City = "Martinsburg", Key = "martinsburg" });
        preferences.CurrentLocation = preferences.Locations[1];
        preferences.SetWindowStyleCommand.Execute(WindowStyleMode.Mica);

        try
        {
            Assert.True(preferences.SavePreferences());
            var restarted = await PreferencesStore.CreateAsync();

            Assert.Equal(TemperatureUnits.Fahrenheit, restarted.SelectedTemperatureUnit);
            Assert.Equal(DistanceUnits.Imperial, restarted.SelectedDistanceUnit);
            Assert.Equal(30, restarted.SelectedRefreshInterval);
            Assert.Equal(["Shepherdstown", "Martinsburg"], restarted.Locations.Select(x => x.City));
            Assert.Equal("Martinsburg", restarted.CurrentLocation?.City);
            Assert.True(restarted.IsTransparencyEnabled);
        }
        finally
        {
            File.Delete(ApplicationHelper.PreferencesFile);
        }
    }

    [AvaloniaFact]
    public void Whats_new_shows_the_markdown_in_the_chosen_language_falling_back_to_english()
    {
        using var container = Weather.NewContainer();
        var whatsNew = container.GetRequiredService<WhatsNewViewModel>();
        var english = whatsNew.Content.Count;
        var preferences = container.GetRequiredService<PreferencesStore>();

        preferences.SetLanguageCommand.Execute(preferences.Languages.First(x => x.Language == Models.Language.Arabic));

        Assert.NotEqual(0, english);
        Assert.Equal("ar-SA", Services.Localization.LocalizationService.Instance.CurrentCulture.Name);
        Assert.Equal(english, whatsNew.Content.Count);
        Assert.Equal(Avalonia.Media.FlowDirection.RightToLeft, whatsNew.Content.OfType<TextBlock>().First().FlowDirection);
    }

    [AvaloniaFact]
    public async Task Local_api_answers_health_and_sets_the_location_with_400_and_404_as_written()
    {
        using var container = Weather.NewContainer();
        var preferences = container.GetRequiredService<PreferencesStore>();
        preferences.UseBackendApi = true;
        var api = container.GetServices<IHostedService>().OfType<ApiHostService>().Single();
        await api.StartAsync(CancellationToken.None);
        try
        {
            using var client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:37001") };
            // The server starts on a task of its own after StartAsync returns.
            HttpResponseMessage? health = null;
            for (var i = 0; i < 100 && health is null; i++)
            {
                try { health = await client.GetAsync("/api/health"); }
                catch (HttpRequestException) { await Task.Delay(100); }
            }
            Assert.Equal(HttpStatusCode.OK, health?.StatusCode);
            Assert.Contains("true", await client.GetStringAsync("/api/isalive"));
            Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("/api/location?query=&country=USA")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/location?query=Nowhereville&country=USA")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/location?query=Martinsburg&country=USA")).StatusCode);
            Assert.Equal("Martinsburg", preferences.CurrentLocation?.City);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/location?query=Shepherdstown")).StatusCode);
        }
        finally
        {
            await api.StopAsync(CancellationToken.None);
        }
    }

    [AvaloniaFact]
    public void Night_tint_covers_the_root_view_while_the_current_condition_is_night()
    {
        using var container = Weather.NewContainer();
        var window = new MainWindowView { DataContext = container.GetRequiredService<RootViewModel>() };
        window.Show();
        var tint = window.GetVisualDescendants().OfType<Avalonia.Controls.Shapes.Rectangle>().Single(x => x.Fill is ISolidColorBrush { Color.A: 0x70 });

        container.GetRequiredService<WeatherDataStore>().CurrentCondition = new CurrentCondition { IsDayTime = true };
        Assert.False(tint.IsVisible);
        container.GetRequiredService<WeatherDataStore>().CurrentCondition = new CurrentCondition { IsDayTime = false };
        Assert.True(tint.IsVisible);
        window.Close();
    }

    [AvaloniaFact]
    public void Main_window_applies_the_window_style_through_the_transparency_setting()
    {
        using var container = Weather.NewContainer();
        var preferences = container.GetRequiredService<PreferencesStore>();
        var window = new MainWindowView { DataContext = container.GetRequiredService<RootViewModel>() };

        Assert.Equal([WindowTransparencyLevel.None], window.TransparencyLevelHint);
        foreach (var (style, first) in new[] { (WindowStyleMode.Acrylic, WindowTransparencyLevel.AcrylicBlur), (WindowStyleMode.Mica, WindowTransparencyLevel.Mica), (WindowStyleMode.Default, WindowTransparencyLevel.None) })
        {
            preferences.SetWindowStyleCommand.Execute(style);
            Assert.Equal(first, window.TransparencyLevelHint[0]);
            Assert.Equal(style != WindowStyleMode.Default, window.Background == Brushes.Transparent);
        }
    }

    [AvaloniaFact]
    public async Task Failed_refresh_keeps_the_stale_data_and_backs_off_from_30_to_120_seconds()
    {
        using var container = await FilledContainerAsync();
        var service = container.GetRequiredService<WeatherBackgroundService>();
        var data = container.GetRequiredService<WeatherDataStore>();
        var (hourly, condition) = (data.HourlyForecast, data.CurrentCondition);
        int Field(string name) => Convert.ToInt32(typeof(WeatherBackgroundService).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(service));
        var url = WeatherServiceSettings.ServicesUrl;
        // Nothing listens there; the sun and moon must be fetched (not cached) for the cycle to fail.
        WeatherServiceSettings.ServicesUrl = "http://127.0.0.1:9";
        try
        {
            foreach (var (errors, backoff) in new[] { (1, 30), (2, 60), (3, 120), (4, 120) })
            {
                File.Delete(Path.Combine(ApplicationHelper.CacheDirectory, "sunrisesunset_cache.json"));
                await service.TriggerRefreshAsync();
                Assert.True(await Weather.WaitForAsync(() => Field("_consecutiveErrors") == errors));
                Assert.Equal(backoff, Field("_backoffSeconds"));
            }
            Assert.Same(hourly, data.HourlyForecast);
            Assert.Same(condition, data.CurrentCondition);
        }
        finally
        {
            WeatherServiceSettings.ServicesUrl = url;
        }

        await service.TriggerRefreshAsync();
        Assert.True(await Weather.WaitForAsync(() => Field("_consecutiveErrors") == 0 && !ReferenceEquals(hourly, data.HourlyForecast)));
    }

    [AvaloniaFact]
    public async Task Refresh_keeps_the_fetched_forecast_when_only_the_sun_times_fail()
    {
        var failing = WeatherServicesApp.Create(["--urls", "http://127.0.0.1:0", "--PollenKeys", Weather.PollenKey]);
        failing.Use(async (context, next) => { if (context.Request.Path == "/json") context.Response.StatusCode = 503; else await next(); });
        await failing.StartAsync();
        var url = WeatherServiceSettings.ServicesUrl;
        WeatherServiceSettings.ServicesUrl = failing.Urls.First();
        try
        {
            using var container = Weather.NewContainer();
            File.Delete(Path.Combine(ApplicationHelper.CacheDirectory, "sunrisesunset_cache.json"));
            await container.GetRequiredService<WeatherBackgroundService>().TriggerRefreshAsync();
            var data = container.GetRequiredService<WeatherDataStore>();
            Assert.True(await Weather.WaitForAsync(() => data.HourlyForecast is { Length: > 0 }));
            Assert.Null(data.SunMoonPoint);
        }
        finally
        {
            WeatherServiceSettings.ServicesUrl = url;
            await failing.StopAsync();
        }
    }

    [AvaloniaFact]
    public async Task Pollen_is_fetched_again_and_cached_for_a_new_current_location()
    {
        using var container = Weather.NewContainer();
        var pollen = container.GetRequiredService<PollenViewModel>();
        var preferences = container.GetRequiredService<PreferencesStore>();
        var cache = Path.Combine(ApplicationHelper.CacheDirectory, "pollen_cache.json");
        preferences.AtmosporeApiKey = Weather.PollenKey;
        Assert.True(await Weather.WaitForAsync(() => pollen.IsDataAvailable && File.Exists(cache)));
        Assert.Contains("\"39.4301,-77.80416\"", File.ReadAllText(cache));

        preferences.CurrentLocation = new AddressLocationModel { City = "Berlin", Latitude = "52.52", Longitude = "13.405", Country = "DE", Key = "berlin" };

        Assert.True(await Weather.WaitForAsync(() => File.Exists(cache) && File.ReadAllText(cache).Contains("\"52.52,13.405\"")));
    }

    [AvaloniaFact]
    public void Fatal_exception_saves_the_preferences_and_writes_a_crash_file()
    {
        using var container = Weather.NewContainer();
        var handler = typeof(App).GetMethod("OnUnhandledException", BindingFlags.Static | BindingFlags.NonPublic)!;
        try
        {
            handler.Invoke(null, [null, new UnhandledExceptionEventArgs(new InvalidOperationException("fatal test fault"), true)]);

            Assert.True(File.Exists(ApplicationHelper.PreferencesFile));
            var crash = Assert.Single(Directory.GetFiles(ApplicationHelper.LogDirectory, "crash-*.txt"));
            Assert.Contains("fatal test fault", File.ReadAllText(crash));
        }
        finally
        {
            File.Delete(ApplicationHelper.PreferencesFile);
            foreach (var crash in Directory.GetFiles(ApplicationHelper.LogDirectory, "crash-*.txt"))
                File.Delete(crash);
        }
    }
}
