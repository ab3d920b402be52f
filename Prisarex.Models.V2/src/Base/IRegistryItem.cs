/*
 * Contract for a registry-sourced entry: key path, hive, icon path, display name and location
 * type.
 */
using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Base
{
    public interface IRegistryItem
    {
        string Path { get; set; }

        string RegistryHive { get; set; }

        string DisplayIcon { get; set; }

        ApplicationRegLocation AppType { get; set; }

        string DisplayName { get; set; }
    }
}
