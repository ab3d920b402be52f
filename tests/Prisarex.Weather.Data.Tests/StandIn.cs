using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Prisarex.Weather.Helpers.Services;
using WeatherServices;

// The helpers read one static setting, so the tests that move it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prisarex.Weather.Data.Tests;

/// <summary>
/// The weather-services stand-in on a free port of 127.0.0.1, with the helpers pointed at it.
/// </summary>
public sealed class StandIn : IAsyncLifetime
{
    public const string PollenKey = "test-pollen-key";
    private WebApplication? _app;
    public string Url { get; private set; } = "";

    public async Task InitializeAsync()
    {
        _app = WeatherServicesApp.Create(["--urls", "http://127.0.0.1:0", "--PollenKeys", PollenKey]);
        await _app.StartAsync();
        Url = _app.Urls.First();
    }

    public async Task DisposeAsync() => await _app!.DisposeAsync();

    public void PointHelpersHere() => WeatherServiceSettings.ServicesUrl = Url;

    /// <summary>
    /// The stand-in's own answer to a request, to compare a helper's mapping with.
    /// </summary>
    public async Task<JsonNode> RawAsync(string pathAndQuery, string? pollenKey = null)
    {
        using var client = new HttpClient();
        if (pollenKey != null) client.DefaultRequestHeaders.Add("x-api-key", pollenKey);
        string text = await client.GetStringAsync(Url + pathAndQuery);
        return JsonNode.Parse(text[text.IndexOf(text.TrimStart()[0] == '[' ? '[' : '{')..].TrimEnd(';', ')'))!;
    }

    /// <summary>
    /// A server that answers every request with 500, to point the helpers at.
    /// </summary>
    public static async Task<WebApplication> StartFailingServerAsync()
    {
        var builder = WebApplication.CreateSlimBuilder(["--urls", "http://127.0.0.1:0"]);
        var app = builder.Build();
        app.Run(context => { context.Response.StatusCode = StatusCodes.Status500InternalServerError; return Task.CompletedTask; });
        await app.StartAsync();
        return app;
    }
}
