using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Base
{
    /// <summary>
    /// Common registry fields shared by InstalledApplicationInfo and ProductUpdate. It has no
    /// DataContract attribute.
    /// </summary>
    public class RegistryItem : IRegistryItem
    {
        /// <summary>
        /// Gets or sets the registry path to the key associated with the registry item.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the registry hive associated with the registry key.
        /// </summary>
        public string RegistryHive { get; set; }

        /// <summary>
        /// Gets or sets the fully qualified path to the native icon.
        /// </summary>
        public string DisplayIcon { get; set; }

        /// <summary>
        /// Gets or sets the application bitness determined by the registry entry.
        /// </summary>
        public ApplicationRegLocation AppType { get; set; }

        /// <summary>
        /// Gets or sets the display name of the registry item.
        /// </summary>
        public string DisplayName { get; set; }
    }
}
