namespace Prisarex.Weather.Models.Implementation.AirQuality;

/// <summary>
/// One hour of air quality: the US and European indices, their category texts, and the
/// sub-index of each pollutant on both scales (carbon monoxide on the US scale only).
/// </summary>
public class AirQualityPoint
{
    public DateTime? DateObject { get; set; }

    public int? UsAqi { get; set; }
    public string? UsAqiDetails { get; set; }
    public double? UsPm25 { get; set; }
    public double? UsPm10 { get; set; }
    public double? UsNitrogenDioxide { get; set; }
    public double? UsOzone { get; set; }
    public double? UsSulphurDioxide { get; set; }
    public double? CarbonMonoxide { get; set; }

    public int? EuAqi { get; set; }
    public string? EuAqiDetails { get; set; }
    public double? EuPm25 { get; set; }
    public double? EuPm10 { get; set; }
    public double? EuNitrogenDioxide { get; set; }
    public double? EuOzone { get; set; }
    public double? EuSulphurDioxide { get; set; }
}
