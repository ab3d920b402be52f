using System.Reflection;
using Avalonia;
using Avalonia.Headless;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Themes.Fluent;
using Avalonia.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Prisarex.Weather.Helpers.Services;
using Prisarex.Weather.Services;
using Prisarex.Weather.Services.Localization;
using WeatherServices;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Avalonia.Headless.AvaloniaTestApplication(typeof(Prisarex.Weather.Tests.TestApp))]
// One preferences file, one stand-in and one helper setting for all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prisarex.Weather.Tests;

/// <summary>
/// A headless application holding the program's own resource and style dictionaries (App itself
/// would take the single-instance mutex and start the host).
/// </summary>
public sealed class TestApp : Application
{
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<TestApp>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

    public override void Initialize()
    {
        var baseUri = new Uri("avares://Prisarex.Weather/");
        foreach (var dictionary in new[] { "/Resources/SharedResources.axaml", "/Resources/Converters.axaml", "/Themes/DarkTheme.axaml" })
            Resources.MergedDictionaries.Add(new ResourceInclude(baseUri) { Source = new Uri(dictionary, UriKind.Relative) });
        Styles.Add(new FluentTheme());
        foreach (var styles in new[] { "/Styles/Controls.axaml", "/Styles/Text.axaml", "/Styles/Buttons.axaml", "/Styles/Charts.axaml" })
            Styles.Add(new StyleInclude(baseUri) { Source = new Uri(styles, UriKind.Relative) });
    }
}

/// <summary>
/// The program's DI container as App builds it, with the weather-services stand-in behind the
/// helpers and the settings folder in a temporary directory.
/// </summary>
public static class Weather
{
    public const string PollenKey = "test-pollen-key";
    private static readonly WebApplication StandIn;

    static Weather()
    {
        // Read once, when ApplicationHelper first computes its folders.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("weather-tests").FullName);
        StandIn = WeatherServicesApp.Create(["--urls", "http://127.0.0.1:0", "--PollenKeys", PollenKey]);
        StandIn.StartAsync().GetAwaiter().GetResult();
        WeatherServiceSettings.ServicesUrl = StandIn.Urls.First();
        LocalizationService.Instance.ResourceManager = new CustomResourceManager(typeof(Resources.Strings.Resources));
    }

    /// <summary>
    /// A container is one start of the program; the process-wide localization service starts it
    /// with no listeners, as at a real start (the view models of earlier containers would otherwise
    /// still answer its language changes).
    /// </summary>
    public static ServiceProvider NewContainer()
    {
        typeof(LocalizationService).GetField(nameof(LocalizationService.PropertyChanged), BindingFlags.Instance | BindingFlags.NonPublic)!
            .SetValue(LocalizationService.Instance, null);
        return new ServiceCollection().RegisterCoreServices().RegisterViewModels().BuildServiceProvider();
    }

    /// <summary>
    /// Runs the UI thread's queue until the condition holds, for at most 20 seconds.
    /// </summary>
    public static async Task<bool> WaitForAsync(Func<bool> condition)
    {
        for (var i = 0; i < 400 && !condition(); i++)
        {
            Dispatcher.UIThread.RunJobs();
            await Task.Delay(50);
        }

        Dispatcher.UIThread.RunJobs();
        return condition();
    }
}

/// <summary>
/// Runs the fatal-exception test last: its cleanup stops and disposes the program's host, which
/// the views of the other tests read.
/// </summary>
public sealed class FatalLast : ITestCaseOrderer
{
    public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase =>
        testCases.OrderBy(x => x.TestMethod.Method.Name.StartsWith("Fatal", StringComparison.Ordinal));
}
