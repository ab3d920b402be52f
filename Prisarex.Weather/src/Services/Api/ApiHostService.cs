/*
 * Runs a small HTTP API inside the application when the backend API preference is on. StartAsync
 * builds a separate WebApplication that listens only on localhost. It registers the shared
 * PreferencesStore and the outer ILoggerFactory, maps the endpoints, and starts RunAsync on a
 * background task without awaiting it. StopAsync cancels that run and disposes the app, through
 * the _app and _cancellationTokenSource fields, which stay null until a start and go back to null
 * after a stop. The location endpoint geocodes a query and writes the first match into
 * PreferencesStore.CurrentLocation, so outside callers can change the application's location.
 */
using Prisarex.Weather.Helpers.Services;
using Prisarex.Weather.Logging;
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.Stores;

namespace Prisarex.Weather.Services.Api;

/// <summary>
/// Hosted service that manages the embedded API web server lifecycle.
/// </summary>
public class ApiHostService : IHostedService
{
    /// <summary>
    /// Passed to ListenLocalhost, so the API binds only to the loopback address on this port; the
    /// start logs also report it.
    /// </summary>
    private const int ApiPort = 37001;

    private readonly ILogger<ApiHostService> _logger;
    private readonly PreferencesStore _preferencesStore;
    /// <summary>
    /// The outer application's container, used only to resolve its ILoggerFactory so the embedded
    /// app logs through the same factory.
    /// </summary>
    private readonly IServiceProvider _serviceProvider;
    /// <summary>
    /// Both fields stay null when the preference disables the API, so a later StopAsync only logs.
    /// </summary>
    private WebApplication? _app;
    private CancellationTokenSource? _cancellationTokenSource;

    public ApiHostService(
        ILogger<ApiHostService> logger,
        PreferencesStore preferencesStore,
        IServiceProvider serviceProvider)
    {
        _logger = logger;
        _preferencesStore = preferencesStore;
        _serviceProvider = serviceProvider;
    }

    /// <inheritdoc />
    public Task StartAsync(CancellationToken cancellationToken)
    {
        try
        {
            // The preference is read only here, so changing it later does not start or stop the
            // server until the hosted service starts again.
            if (!_preferencesStore.UseBackendApi)
            {
                _logger.ServiceDisabled(4601);
                return Task.CompletedTask;
            }

            _logger.ServiceStarting(4614, ApiPort);

            // The embedded app has its own container; only the two singletons registered below are
            // shared with the outer application.
            var builder = WebApplication.CreateBuilder();

            // Configure Kestrel to listen on localhost only
            builder.WebHost.ConfigureKestrel(options => options.ListenLocalhost(ApiPort));

            // Configure Serilog for API logging
            builder.Host.UseSerilog();

            // Add services to container
            builder.Services.AddSingleton(_preferencesStore);
            // Registering the existing instances means the endpoints and the outer app use the
            // same PreferencesStore object.
            builder.Services.AddSingleton(_serviceProvider.GetRequiredService<ILoggerFactory>());

            _app = builder.Build();

            // Configure the HTTP request pipeline
            ConfigureEndpoints(_app);

            // Start the API in the background
            _cancellationTokenSource = new CancellationTokenSource();
            // StartAsync returns without waiting for the run to end. StopAsync cancels the token
            // from _cancellationTokenSource to stop it. Exceptions thrown while the server runs
            // stay in this discarded task and never reach the catch below.
            _ = Task.Run(() => _app.RunAsync(_cancellationTokenSource.Token), cancellationToken);

            _logger.ServiceStarted(4615, ApiPort);

            return Task.CompletedTask;
        }
        catch (Exception ex)
        {
            _logger.ServiceStartFailed(4602, ex);
            // Rethrows after logging so the host sees the failed start.
            throw;
        }
    }

    /// <inheritdoc />
    public async Task StopAsync(CancellationToken cancellationToken)
    {
        try
        {
            _logger.ServiceStopping(4603);

            if (_cancellationTokenSource != null)
            {
                // Cancels first so RunAsync starts shutting down before the app is disposed.
                await _cancellationTokenSource.CancelAsync().ConfigureAwait(false);
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            if (_app != null)
            {
                await _app.DisposeAsync().ConfigureAwait(false);
                _app = null;
            }

            _logger.ServiceStopped(4604);
        }
        catch (Exception ex)
        {
            // Exceptions inside the try are logged and swallowed, so StopAsync does not throw
            // them.
            _logger.ServiceStopFailed(4605, ex);
        }
    }

    /// <summary>
    /// Configures API endpoints using minimal API Source Generator patterns.
    /// </summary>
    [SuppressMessage("Performance", "ASP0019:Use IHeaderDictionary.Append or the indexer to append or set headers", Justification = "<Pending>")]
    private void ConfigureEndpoints(WebApplication app)
    {
        // Health endpoints
        app.MapGet("/api/health", [SuppressMessage("Style", "IDE0039:Use local function", Justification = "<Pending>")] () =>
        {
            _logger.HealthCheckRequested(4606);
            var info = new ApiResponseModels.HealthResponse(
                Status: "alive",
                Application: "OneSky Forecast",
                Version: "1.6.4",
                Timestamp: DateTime.UtcNow);

            return Results.Json(info, ApiJsonSerializerContext.Default.HealthResponse);
        });

        app.MapGet("/api/isalive", [SuppressMessage("Style", "IDE0039:Use local function", Justification = "<Pending>")] () =>
        {
            _logger.IsAliveCheckRequested(4607);
            var response = new ApiResponseModels.IsAliveResponse(Alive: true);

            return Results.Json(response, ApiJsonSerializerContext.Default.IsAliveResponse);
        });

        // Location update endpoint
        app.MapGet("/api/location", [SuppressMessage("Style", "IDE0039:Use local function", Justification = "<Pending>")] async (string query, string? country) =>
        {
            try
            {
                // A trimmed value of "USA" gives "us", any other non-null value gives "ca", and a
                // missing parameter gives null. For example, " USA " yields "us" and "France"
                // yields "ca".
                var countryCodes = country?.Trim() == "USA" ? "us" : country != null ? "ca" : null;

                _logger.LocationUpdateStarted(4608, query);

                // An empty or whitespace query returns 400 before any geocoding call is made.
                if (string.IsNullOrWhiteSpace(query))
                {
                    return Results.Json(
                        new ApiResponseModels.ErrorResponse("Query parameter is required"),
                        ApiJsonSerializerContext.Default.ErrorResponse,
                        statusCode: 400);
                }

                _logger.GeocodingQueryReceived(4609, query);

                // Use the geocoding helper to find the location
                var locale = LocalizationService.Instance.CurrentCulture.Name;
                var locations = await OpenStreetMapHelper
                    .BuildAddressLocationsAsync(query, locale, countryCodes, _logger)
                    .ConfigureAwait(false);

                if (locations == null || locations.Length == 0)
                {
                    _logger.GeocodingNoResults(4610, query);
                    return Results.Json(
                        new ApiResponseModels.LocationNotFoundResponse("Could not find location for the given query", query),
                        ApiJsonSerializerContext.Default.LocationNotFoundResponse,
                        statusCode: 404);
                }

                // Only the first result is used; it is marked selected before being stored as
                // CurrentLocation.
                var foundLocation = locations[0];
                foundLocation.IsSelected = true;
                _preferencesStore.CurrentLocation = foundLocation;
                _logger.LocationUpdatedSuccessfully(4611, foundLocation.City, foundLocation.State);

                return Results.Json(
                    new ApiResponseModels.SuccessResponse(true, "Location updated successfully"),
                    ApiJsonSerializerContext.Default.SuccessResponse);
            }
            catch (Exception ex)
            {
                _logger.LocationUpdateFailed(4612, ex);
                // Any exception in the handler becomes a 500 problem response carrying the
                // exception message.
                return Results.Problem(
                    detail: ex.Message,
                    statusCode: 500,
                    title: "Failed to update location");
            }
        });

        // Logged once, after the three endpoints are mapped.
        _logger.EndpointsConfigured(4613);
    }
}
