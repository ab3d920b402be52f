namespace Prisarex.Models.V2.SystemInformation;

/// <summary>
/// Represents base board info.
/// </summary>
public class BaseBoardInfo : IBaseBoardInfo
{
    /// <inheritdoc cref="IBaseBoardInfo.Manufacturer"/>
    public string? Manufacturer { get; set; }

    /// <inheritdoc cref="IBaseBoardInfo.Product"/>
    public string? Product { get; set; }

    /// <inheritdoc cref="IBaseBoardInfo.SerialNumber"/>
    public string? SerialNumber { get; set; }

    /// <inheritdoc cref="IBaseBoardInfo.Version"/>
    public string? Version { get; set; }
}
