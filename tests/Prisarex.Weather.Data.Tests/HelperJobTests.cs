using System.Globalization;
using Prisarex.Weather.Helpers.Services;
using Prisarex.Weather.Models.Implementation.WeatherAlerts;

namespace Prisarex.Weather.Data.Tests;

/// <summary>
/// Each helper job against the stand-in: what the helper returns is what the service answered for
/// the place asked, mapped to the model.
/// </summary>
public class HelperJobTests : IClassFixture<StandIn>
{
    private const string Lat = "39.4301", Lon = "-77.80416"; // Shepherdstown, the program's default place
    private readonly StandIn _standIn;

    public HelperJobTests(StandIn standIn)
    {
        _standIn = standIn;
        standIn.PointHelpersHere();
    }

    private static DateTime NowIn(string zone) => TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById(zone));

    [Fact]
    public async Task CurrentForecast_HasTheLocationsTimeZoneAndConditions()
    {
        var point = await OpenMeteoHelper.BuildCurrentForecastAsync(Lat, Lon, null);
        var raw = (await _standIn.RawAsync($"/v1/forecast?latitude={Lat}&longitude={Lon}&current=temperature_2m,weather_code&timezone=auto"))["current"]!;

        Assert.Equal("America/New_York", point!.TimeZone);
        Assert.InRange((NowIn("America/New_York") - point.DateObject!.Value).TotalMinutes, 0, 15);
        Assert.Equal(raw["temperature_2m"]!.GetValue<double>(), point.Temperature);
        Assert.Equal(raw["weather_code"]!.GetValue<int>(), point.WeatherCode);
    }

    [Fact]
    public async Task ShortTermForecast_Is24HoursOfQuarterHoursFromNow()
    {
        var points = await OpenMeteoHelper.BuildShortTermForecastAsync(Lat, Lon, null);

        Assert.Equal(96, points!.Length);
        Assert.InRange((NowIn("America/New_York") - points[0].DateObject!.Value).TotalMinutes, 0, 15);
        Assert.Equal(TimeSpan.FromMinutes(15), points[1].DateObject - points[0].DateObject);
        Assert.All(points, p => Assert.NotNull(p.TemperatureCelsius));
    }

    [Theory]
    [InlineData("39.4301", "-77.80416", "America/New_York")]
    [InlineData("35.6762", "139.6503", "Asia/Tokyo")]
    [InlineData("-33.8688", "151.2093", "Australia/Sydney")]
    public async Task HourlyForecast_MarksTheLocationsCurrentHour(string lat, string lon, string zone)
    {
        var points = await OpenMeteoHelper.BuildHourlyForecastAsync(lat, lon, 3, 1, null);
        var raw = (await _standIn.RawAsync($"/v1/forecast?latitude={lat}&longitude={lon}&hourly=visibility,weather_code&forecast_days=3&past_days=1&timezone=auto"))["hourly"]!;

        Assert.Equal(96, points!.Length);
        var current = Assert.Single(points, p => p.IsCurrent);
        DateTime now = NowIn(zone);
        Assert.Equal(now.Date.AddHours(now.Hour), current.DateObject);
        Assert.Equal(current.DateObject!.Value.ToString("yyyy-MM-dd'T'HH:00", CultureInfo.InvariantCulture), current.DateValue);
        int i = Array.IndexOf(points, current);
        Assert.Equal(raw["visibility"]![i]!.GetValue<double>() / 1000, current.Visibility);
        Assert.Equal(raw["weather_code"]![i]!.GetValue<int>(), current.WeatherCode);
    }

    [Fact]
    public async Task AirQuality_GivesBothIndicesWithTheirCategories()
    {
        var points = await OpenMeteoHelper.BuildHourlyAirQualityAsync(Lat, Lon, 1, 0, null);
        var raw = (await _standIn.RawAsync($"/v1/air-quality?latitude={Lat}&longitude={Lon}&hourly=us_aqi,european_aqi&forecast_days=1&timezone=auto"))["hourly"]!;

        Assert.Equal(24, points!.Length);
        Assert.Equal(raw["us_aqi"]![5]!.GetValue<int>(), points[5].UsAqi);
        Assert.Equal(raw["european_aqi"]![5]!.GetValue<int>(), points[5].EuAqi);
        Assert.All(points, p => Assert.Equal(OpenMeteoHelper.UsAqiCategory(p.UsAqi), p.UsAqiDetails));
    }

    [Fact]
    public async Task Observation_ComesFromTheNearestStationInMetricUnits()
    {
        var observation = await WeatherObservationHelper.GetObservationAsync(Lat, Lon, null);
        var raw = (await _standIn.RawAsync("/api/data/metar?bbox=38.4301,-78.80416,40.4301,-76.80416&format=json"))
            .AsArray().Single(x => x!["icaoId"]!.GetValue<string>() == "KMRB")!;

        Assert.Equal("KMRB", observation!.StationId);
        Assert.InRange(observation.DistanceKm!.Value, 0.1, 15);
        Assert.Equal(raw["temp"]!.GetValue<double>(), observation.TemperatureCelsius);
        Assert.Equal(raw["wspd"]!.GetValue<double>() * 1.852, observation.WindSpeedKmh!.Value, 6);
        Assert.Equal(raw["altim"]!.GetValue<double>(), observation.PressureHpa);
    }

    [Fact]
    public async Task SunMoon_HasTodaysSunAndMoonTimes()
    {
        var point = await SunriseSunsetHelper.BuildSunMoonPointAsync(Lat, Lon, null);
        var sun = (await _standIn.RawAsync($"/json?lat={Lat}&lng={Lon}&time_format=24"))["results"]!;
        var moon = (await _standIn.RawAsync($"/v2/astronomy?lat={Lat}&long={Lon}"))["astronomy"]!;

        Assert.Equal(sun["sunrise"]!.GetValue<string>(), point.Sunrise);
        Assert.Equal(sun["golden_hour"]!.GetValue<string>(), point.GoldenHour);
        Assert.Equal(moon["moonrise"]!.GetValue<string>(), point.Moonrise);
        Assert.Equal(moon["moon_phase"]!.GetValue<string>(), point.MoonPhase);
        Assert.True(TimeSpan.TryParse(point.DayLength, CultureInfo.InvariantCulture, out TimeSpan length) && length > TimeSpan.FromHours(8));
    }

    [Fact]
    public async Task Alerts_AreTheCountrysWarningsForThePlace()
    {
        var us = await WeatherAlertHelper.BuildCombinedAlertsConsolidatedAsync(Lat, Lon, null, country: "US");
        var nws = (await _standIn.RawAsync($"/alerts/active?point={Lat},{Lon}"))["features"]!.AsArray();
        Assert.Equal(nws.Select(x => x!["properties"]!["event"]!.GetValue<string>()).Order(), us.Select(x => x.Event).Order());
        Assert.All(us, x => Assert.Equal("NWS", x.Source));

        var de = await WeatherAlertHelper.BuildCombinedAlertsConsolidatedAsync("51.5413", "9.9158", null, country: "DE");
        var dwd = (await _standIn.RawAsync("/DWD/warnungen/warnapp/json/warnings.json"))["warnings"]!.AsObject()
            .SelectMany(x => x.Value!.AsObject()).Where(x => x.Value!["regionName"]!.GetValue<string>() == "Kreis Göttingen");
        Assert.Equal(dwd.Select(x => x.Value!["event"]!.GetValue<string>()).Order(), de.Select(x => x.Event).Order());

        Assert.Empty(await WeatherAlertHelper.BuildCombinedAlertsConsolidatedAsync("48.8566", "2.3522", null, country: "FR"));
    }

    [Fact]
    public async Task Geocoding_FindsEveryMatchingPlaceAndNothingForAnUnknownOne()
    {
        var found = await OpenStreetMapHelper.BuildAddressLocationsAsync("Springfield", "en-US", null, null);

        Assert.Equal(2, found!.Length);
        Assert.Equal(2, found.Select(x => x.Key).Distinct().Count());
        Assert.All(found, x => Assert.Equal("US", x.Country));
        Assert.Contains(found, x => x.State == "Missouri" && x.Latitude == "37.209");
        Assert.Empty((await OpenStreetMapHelper.BuildAddressLocationsAsync("Springfield", "en-US", "ca", null))!);
        Assert.Empty((await OpenStreetMapHelper.BuildAddressLocationsAsync("Atlantis", "en-US", null, null))!);
    }

    [Fact]
    public async Task Pollen_NeedsAValidKeyAndGroupsBySpeciesCategory()
    {
        Assert.True(await AtmosporeHelper.TestApiKeyAsync(StandIn.PollenKey, null));
        Assert.False(await AtmosporeHelper.TestApiKeyAsync("not-a-key", null));

        var pollen = await AtmosporeHelper.BuildPollenForecastAsync(StandIn.PollenKey, Lat, Lon, "2026-05-01", 3, null);
        var raw = (await _standIn.RawAsync($"/v1/pollen?lat={Lat}&lon={Lon}&dt=2026-05-01&forecast_days=3", StandIn.PollenKey))["data"]!;

        Assert.Equal([new DateOnly(2026, 5, 1), new DateOnly(2026, 5, 2), new DateOnly(2026, 5, 3)], pollen!.Days.Select(x => x.Date!.Value));
        var birch = pollen.Days[0].Species.Single(x => x.Species == "birch");
        Assert.Equal("TREE", birch.Category);
        Assert.Equal(raw[0]!["species"]!["birch"]!["value"]!.GetValue<double>(), birch.Value);
        Assert.Equal(["GRASS", "TREE", "WEED"], pollen.Days[0].Species.Select(x => x.Category).Distinct().Order());
        await Assert.ThrowsAsync<HttpRequestException>(() => AtmosporeHelper.BuildPollenForecastAsync("not-a-key", Lat, Lon, "2026-05-01", 1, null));
    }

    [Fact]
    public async Task AServiceThatAnswers500_FailsTheFetchOrGivesNoResult()
    {
        await using var failing = await StandIn.StartFailingServerAsync();
        WeatherServiceSettings.ServicesUrl = failing.Urls.First();

        var error = await Assert.ThrowsAsync<HttpRequestException>(() => OpenMeteoHelper.BuildHourlyForecastAsync(Lat, Lon, 1, 0, null));
        Assert.Equal(System.Net.HttpStatusCode.InternalServerError, error.StatusCode);
        await Assert.ThrowsAsync<HttpRequestException>(() => SunriseSunsetHelper.BuildSunMoonPointAsync(Lat, Lon, null));
        await Assert.ThrowsAsync<HttpRequestException>(() => WeatherAlertHelper.BuildCombinedAlertsConsolidatedAsync(Lat, Lon, null, country: "US"));
        Assert.Null(await OpenStreetMapHelper.BuildAddressLocationsAsync("Springfield", "en", null, null));
        Assert.False(await AtmosporeHelper.TestApiKeyAsync(StandIn.PollenKey, null));
    }

    [Fact]
    public async Task APlaceWithNoStationOrDistrict_HasNoObservationAndNoWarnings()
    {
        Assert.Null(await WeatherObservationHelper.GetObservationAsync("0", "-150", null));
        Assert.Empty(await WeatherAlertHelper.BuildCombinedAlertsConsolidatedAsync("54.5", "7.5", null, country: "DE"));
    }
}
