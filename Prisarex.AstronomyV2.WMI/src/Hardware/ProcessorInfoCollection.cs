/*
 * Queries Win32_Processor and reduces the results to a single ProcessorInfo through
 * HardwareOperation.GetProcessorInfo, which also receives the OS version. Refresh clears Data and
 * adds that one entry, keeping the same list instance.
 */
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class ProcessorInfoCollection : WmiModelBase<ProcessorInfo, object>
    {
        private double Version { get; set; }

        public ProcessorInfoCollection(ManagementScope ms, double version)
        {
            WmiClass = "Win32_Processor";
            Config = null;
            Version = version;
            Data = new List<ProcessorInfo>();
            string queryStr = "SELECT Manufacturer, MaxClockSpeed, AddressWidth, Name, SocketDesignation, ProcessorID, UniqueID, NumberOfLogicalProcessors, NumberOfCores FROM " + WmiClass;
            // Below version 6.0 the query omits NumberOfLogicalProcessors and NumberOfCores. The
            // text is kept in a local and passed straight to the searcher, so this constructor
            // leaves the Query property unset.
            if (version < 6.0)
                queryStr = "SELECT Manufacturer, MaxClockSpeed, AddressWidth, Name, SocketDesignation, ProcessorID, UniqueID FROM " + WmiClass;
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(queryStr));
        }

        public override void Refresh()
        {
            Data.Clear();
            ProcessorInfo pi = HardwareOperation.GetProcessorInfo(Searcher, Version);
            Data.Add(pi);
        }
    }
}
