/*
 * Registers the app's view models, stores, logging and hosted services with the dependency
 * container as extension methods on IServiceCollection. Every registration is a singleton, so each
 * view model and store is shared app-wide. Both methods return the collection so calls can be
 * chained.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using Prisarex.Weather.Controls.Modals.ModalContentDialog;
using Prisarex.Weather.Controls.Modals.ModalDialog;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Services.Api;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.Services.Routing;
using Prisarex.Weather.Stores;
using Prisarex.Weather.ViewModels;
using Prisarex.Weather.Widgets.AddLocationModal;

namespace Prisarex.Weather.Services;

public static class ServiceExtensions
{
  public static IServiceCollection RegisterViewModels(this IServiceCollection services)
  {
    services.AddSingleton<RootViewModel>();
    services.AddSingleton<TabViewModel>();
    services.AddSingleton<ModalDialogViewModel>();
    services.AddSingleton<ModalContentDialogViewModel>();
    services.AddSingleton<AddLocationModalViewModel>();
    services.AddSingleton<DashboardViewModel>();
    // Dashboard Widgets
    services.AddSingleton<WeatherAlertsViewModel>();
    services.AddSingleton<PollenViewModel>();
    services.AddSingleton<PrecipitationViewModel>();
    services.AddSingleton<HumidityViewModel>();

    services.AddSingleton<PreferencesViewModel>();
    services.AddSingleton<LocationsViewModel>();
    services.AddSingleton<WhatsNewViewModel>();
    return services;
  }

  public static IServiceCollection RegisterCoreServices(this IServiceCollection services)
  {
    services.AddLogging(loggingBuilder =>
    {
      // Removing the default providers leaves Serilog as the only log sink; dispose: true lets the
      // logging factory dispose Serilog's logger at shutdown.
      loggingBuilder.ClearProviders();
      loggingBuilder.AddSerilog(dispose: true);
    });

    // The factory must be synchronous, so the async creation blocks the first time the store is
    // resolved; Task.Run keeps the work off the caller's context.
    services.AddSingleton(_ => Task.Run(PreferencesStore.CreateAsync).GetAwaiter().GetResult());
    services.AddSingleton<StatusStore>();
    services.AddSingleton<DialogStore>();
    services.AddSingleton<WeatherDataStore>();
    // Hands the container the existing shared instance instead of constructing a new one.
    services.AddSingleton(_ => LocalizationService.Instance);

    services.AddSingleton<IRouter, Router>();

    // Background weather refresh service
    services.AddSingleton<WeatherBackgroundService>();
    // Resolving the registered singleton makes the hosted runner and injected consumers share one
    // instance.
    services.AddHostedService(p => p.GetRequiredService<WeatherBackgroundService>());

    services.AddHostedService<ApiHostService>();

    return services;
  }
}
