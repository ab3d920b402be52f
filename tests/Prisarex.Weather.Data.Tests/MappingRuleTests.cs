using System.Text.Json.Nodes;
using Prisarex.Weather.Helpers.Services;
using Prisarex.Weather.Models.Implementation.Condition;
using Prisarex.Weather.Models.Implementation.WeatherAlerts;
using Prisarex.Weather.Models.Services.WeatherAlert.Dwd;

namespace Prisarex.Weather.Data.Tests;

/// <summary>
/// The rules the helpers map the services' answers with.
/// </summary>
public class MappingRuleTests
{
    [Theory]
    [InlineData(null, null, null)]
    [InlineData(50, "Good", "Moderate")]
    [InlineData(51, "Moderate", "Moderate")]
    [InlineData(19, "Good", "Good")]
    [InlineData(20, "Good", "Fair")]
    [InlineData(99, "Moderate", "Very Poor")]
    [InlineData(100, "Moderate", "Extremely Poor")]
    [InlineData(150, "Unhealthy for Sensitive Groups", "Extremely Poor")]
    [InlineData(301, "Hazardous", "Extremely Poor")]
    public void AqiCategories_FollowEachScalesBounds(int? aqi, string? us, string? eu)
    {
        Assert.Equal(us, OpenMeteoHelper.UsAqiCategory(aqi));
        Assert.Equal(eu, OpenMeteoHelper.EuAqiCategory(aqi));
    }

    [Fact]
    public void Metar_IsConvertedToMetricUnits()
    {
        var metar = JsonNode.Parse("""
            {"icaoId":"KXYZ","obsTime":1800000000,"temp":20,"dewp":10,"wdir":"VRB","wspd":10,"wgst":20,
             "visib":"10+","altim":1015.2,"precip":0.1,"cover":"OVC","wxString":null,"lat":40,"lon":-77}
            """)!;
        var observation = WeatherObservationHelper.MapMetar(metar, 40, -77);

        Assert.Equal(18.52, observation.WindSpeedKmh!.Value, 6);
        Assert.Equal(37.04, observation.WindGustKmh!.Value, 6);
        Assert.Null(observation.WindDirectionDegrees);
        Assert.Equal(16.09344, observation.VisibilityKm!.Value, 6);
        Assert.Equal(2.54, observation.PrecipitationLastHourMm!.Value, 6);
        Assert.Equal(52.5, observation.RelativeHumidity!.Value, 0);
        Assert.Equal(0, observation.DistanceKm);
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1800000000), observation.Timestamp);
        Assert.Equal("Cloudy", observation.Conditions);
    }

    [Theory]
    [InlineData("-RA", "Light rain", ThunderStormCondition.None)]
    [InlineData("+SN BR", "Heavy snow", ThunderStormCondition.None)]
    [InlineData("FZDZ", "Moderate freezing drizzle", ThunderStormCondition.None)]
    [InlineData("BR", "Mist", ThunderStormCondition.None)]
    [InlineData("VCTS", "Moderate thunderstorm", ThunderStormCondition.LikelyThunderStorm)]
    [InlineData("TSGR", "Moderate thunderstorm", ThunderStormCondition.ThunderStormWithHail)]
    [InlineData("+TSRA", "Heavy thunderstorm", ThunderStormCondition.ModerateOrGreaterThunderStorm)]
    [InlineData("TSRA", "Moderate thunderstorm", ThunderStormCondition.ThunderStormWithSleetRainSnow)]
    [InlineData("TS", "Moderate thunderstorm", ThunderStormCondition.ThunderStorm)]
    [InlineData("SQ", null, ThunderStormCondition.Squall)]
    [InlineData(null, null, ThunderStormCondition.None)]
    public void PresentWeather_IsPutInWordsAndThunderstormsClassed(string? weather, string? words, ThunderStormCondition storm)
    {
        Assert.Equal(words, WeatherObservationHelper.DescribeWeather(weather));
        Assert.Equal(storm, WeatherObservationHelper.ParseThunderstorm(weather));
    }

    [Theory]
    [InlineData(1, WeatherAlertSeverity.Minor)]
    [InlineData(2, WeatherAlertSeverity.Moderate)]
    [InlineData(3, WeatherAlertSeverity.Severe)]
    [InlineData(4, WeatherAlertSeverity.Extreme)]
    [InlineData(10, WeatherAlertSeverity.Moderate)]
    [InlineData(null, WeatherAlertSeverity.Unknown)]
    public void DwdLevels_MapToSeverity(int? level, WeatherAlertSeverity severity) =>
        Assert.Equal(severity, WeatherAlertHelper.MapDwdWarning(new DwdWarningResponse { Level = level }).Severity);

    [Fact]
    public void DwdTimes_AreGermanWallClockTime()
    {
        // 2026-01-15 12:00 UTC is 13:00 in Germany (winter), 2026-07-15 12:00 UTC is 14:00 (summer).
        var alert = WeatherAlertHelper.MapDwdWarning(new DwdWarningResponse { Start = 1768478400000, End = 1784116800000 });
        Assert.Equal(new DateTime(2026, 1, 15, 13, 0, 0), alert.Onset);
        Assert.Equal(new DateTime(2026, 7, 15, 14, 0, 0), alert.Expires);
        Assert.True(alert.HasTimeRange);
    }

    [Theory]
    [InlineData("Landkreis Göttingen", "Göttingen")]
    [InlineData("Kreis Göttingen", "Göttingen")]
    [InlineData("Stadt München", "München")]
    [InlineData("Berlin", "Berlin")]
    [InlineData(" ", null)]
    public void DistrictNames_LoseTheirKind(string name, string? expected) =>
        Assert.Equal(expected, WeatherAlertHelper.RegionName(name));

    [Fact]
    public void DwdAnswer_IsUnwrappedFromItsScriptCall() =>
        Assert.Equal("""{"time":1}""", WeatherAlertHelper.StripJsonp("""warnWetter.loadWarnings({"time":1});"""));

    [Fact]
    public void Consolidation_MergesOneEventOverOneTimeAndKeepsTheSeverest()
    {
        var onset = new DateTime(2026, 1, 1, 10, 0, 0);
        var alerts = WeatherAlertHelper.Consolidate(
        [
            new WeatherAlertItem { Source = "NWS", Event = "Wind Advisory", Onset = onset, Expires = onset.AddHours(6), Severity = WeatherAlertSeverity.Minor, AreaDescription = "A" },
            new WeatherAlertItem { Source = "NWS", Event = "Wind Advisory", Onset = onset, Expires = onset.AddHours(6), Severity = WeatherAlertSeverity.Moderate, AreaDescription = "B" },
            new WeatherAlertItem { Source = "NWS", Event = "Wind Advisory", Onset = onset.AddDays(1), Expires = onset.AddDays(1), AreaDescription = "A" }
        ]);

        Assert.Equal(2, alerts.Count);
        Assert.Equal(WeatherAlertSeverity.Moderate, alerts[0].Severity);
        Assert.Equal("A; B", alerts[0].AreaDescription);
    }
}
