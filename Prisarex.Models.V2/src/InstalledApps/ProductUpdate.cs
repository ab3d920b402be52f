/*
 * Registry item for one product update, adding install date, info link, integer state and UAC
 * flag.
 */
using Prisarex.Models.V2.Base;

namespace Prisarex.Models.V2.InstalledApps
{
    public class ProductUpdate : RegistryItem, IProductUpdate
    {
        public string InstallDate { get; set; }

        public string MoreInfoUrl { get; set; }

        public int State { get; set; }

        public bool IsUac { get; set; }
    }
}
