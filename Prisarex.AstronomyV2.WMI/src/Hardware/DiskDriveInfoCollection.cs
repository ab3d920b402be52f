using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class DiskDriveInfoCollection : WmiModelBase<DiskDriveInfo, object>
    {
        public DiskDriveInfoCollection(ManagementScope ms, double osVersion, int index = -1)
        {
            WmiClass = "Win32_DiskDrive";
            Config = null;
            Data = new List<DiskDriveInfo>();
            // SerialNumber exists from OS version 6 on; before that it is not selected, and
            // GetDisks leaves it unset.
            Query = "SELECT Index, Availability, DeviceID, " + (osVersion >= 6.0 ? "SerialNumber, " : "") +
                "Size, Model, InterfaceType, MediaType FROM " + WmiClass;
            // -1 lists every disk; another value selects the disk with that Index.
            if (index != -1)
                Query += " WHERE Index=" + index;
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        public override void Refresh()
        {
            Data = HardwareOperation.GetDisks(Searcher);
        }
    }
}
