/*
 * Gives a registry item settable executable and status paths plus an enabled flag.
 */
using Prisarex.Models.V2.Base;

namespace Prisarex.Models.V2.StartUp;

public interface IStartUpInfo : IRegistryItem
{
    public string ExePath { get; set; }

    public string StatusPath { get; set; }

    public bool IsEnabled { get; set; }
}
