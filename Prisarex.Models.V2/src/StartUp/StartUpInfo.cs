using Prisarex.Models.V2.Base;

namespace Prisarex.Models.V2.StartUp;

/// <summary>
/// Represents startup Info object.
/// </summary>
public class StartUpInfo : RegistryItem, IStartUpInfo
{
    /// <inheritdoc cref="IStartUpInfo.ExePath"/>
    public string? ExePath { get; set; }

    /// <inheritdoc cref="IStartUpInfo.StatusPath"/>
    public string? StatusPath { get; set; }

    /// <inheritdoc cref="IStartUpInfo.IsEnabled"/>
    public bool IsEnabled { get; set; }
}
