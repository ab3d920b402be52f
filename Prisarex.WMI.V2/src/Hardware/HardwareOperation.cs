/*
 * Static helpers that turn WMI query results into the hardware models. They cover processor
 * details, a readable processor count and clock speed, memory arrays and slots,
 * logical-disk-to-partition links, and a network adapter's link speed. Callers pass in prepared
 * ManagementObjectSearcher instances, except for GetLinkSpeedInfo, which builds its own query
 * against root\WMI on the named computer. GetProcessorInfo picks a modern or legacy reader by OS
 * version, and the legacy reader works out core and socket counts from per-instance socket,
 * processor ID and unique ID values through GetLegacyCoreCount. The loops over query results sit
 * inside catch-all blocks, so a failure part way through returns whatever was gathered before it.
 */
using System.Management;
using Prisarex.Models.V2.Enums;
using Prisarex.Models.V2.Hardware.Disk;
using Prisarex.Models.V2.Hardware.Memory;
using Prisarex.Models.V2.Hardware.Processor;
using Prisarex.WMI.Framework.V2;
using static System.Convert;

namespace Prisarex.WMI.V2.Hardware;

// ReSharper disable once InconsistentNaming

#pragma warning disable CA1307
#pragma warning disable CA1031
public static class HardwareOperation
#pragma warning restore CA1307
#pragma warning restore CA1031
{
    /// <summary>
    ///     Gets the processor information.
    /// </summary>
    /// <param name="searcher">The searcher.</param>
    /// <param name="version">The OS version to attempt to use.</param>
    /// <returns>IProcessorInfo.</returns>
    public static IProcessorInfo GetProcessorInfo(ManagementObjectSearcher searcher, double version)
    {
        // OS version 6 or later takes the reader that maps NumberOfCores and
        // NumberOfLogicalProcessors directly; lower versions work those counts out from the
        // instances. For example, 6.1 goes to the modern reader and 5.1 goes to the legacy one.
        return version >= 6 ? GetProcessorInfoModern(searcher) : GetProcessorInfoLegacy(searcher);
    }

    /// <summary>
    /// Builds text such as "2 processor(s) (8 core(s) w/ HyperThreading)". A Count of zero skips
    /// the cores-per-socket check.
    /// </summary>
    public static string? GetProcessorCount(double osVersion, IProcessorInfo proc)
    {
        int cpuCount = proc.Count; // Number of CPU sockets
        int cpuCores = proc.Cores; // Number of physical cores
        // Uppercasing first makes the vendor match case-insensitive; any manufacturer text without
        // INTEL counts as non-Intel.
        bool isIntel = proc.Manufacturer.ToUpper().Contains("INTEL"); // Track Intel vs AMD
        string hyperWord = isIntel ? "HyperThreading" : "HyperTransport"; // Set "Hyper" word

        // Get "Sockets"
        string procCountSockets = $"{cpuCount} processor(s)";

        // Get "Cores"
        string procCountCores = $"{cpuCores} core(s)";

        // On version 6 or later the IsHyperThreaded flag decides. Otherwise an Intel part whose
        // cores divided by sockets is exactly 2 gets the socket count offered as the alternative
        // core count. The division is integer, so 4/2 and 5/2 both qualify. For example, Count 1
        // and Cores 2 give "1 processor(s) (2 core(s) (or 1 core(s) w/ HyperThreading))".
        if (osVersion >= 6 && proc.IsHyperThreaded)
        {
            procCountCores += " w/ HyperThreading";
        }
        else
        {
            // Check if cpu is "rated" for HyperThreading
            if (cpuCount != 0 && cpuCores / cpuCount == 2 &&
                isIntel)
            {
                // YES - Show "cores"
                procCountCores += $" (or {cpuCount} core(s) w/ {hyperWord})";
            }
        }

        return procCountSockets + " (" + procCountCores + ")";
    }

    /// <summary>
    /// Values under four characters print as MHz, so 800 gives "800 MHz". Longer values are divided
    /// by 1000 and shown with two decimals in the current culture's format, so 3400 gives "3.40
    /// GHz".
    /// </summary>
    public static string FormatProcessorSpeed(int processorSpeed)
    {
        if (processorSpeed.ToString().Length < 4)
        {
            return $"{processorSpeed} MHz";
        }

        double mhz = ToDouble(processorSpeed) / 1000;

        return $"{mhz:0.00} GHz";
    }

    /// <summary>
    ///     Gets the memory information.
    /// </summary>
    /// <param name="searcherMemArray">The memory array searcher.</param>
    /// <param name="searcherPhyMemArray">The physical memory array searcher.</param>
    /// <returns>MemoryInfo.</returns>
    public static IMemoryInfo GetMemoryInfo(ManagementObjectSearcher searcherMemArray,
        ManagementObjectSearcher searcherPhyMemArray)
    {
        // Array-level limits come from the first searcher, then one MemorySlotInfo per module
        // comes from the second, and slot capacities are summed into TotalMemory.
        var mi = new MemoryInfo();
        long totalMemory = 0; // Used for calculating Total Physical Memory
        try
        {
            // Get Memory Information Array 
            foreach (ManagementBaseObject obj in searcherMemArray.Get())
            {
                PropertyOperation.ProcessWmiProperty(mi, obj.GetPropertyValue("MaxCapacity"), "MaximumMemory");
                PropertyOperation.ProcessWmiProperty(mi, obj.GetPropertyValue("MemoryDevices"), "TotalSlots");
            }


            // Slot Information
            foreach (ManagementBaseObject obj in searcherPhyMemArray.Get())
            {
                MemorySlotInfo memSlot = new();
                PropertyOperation.ProcessWmiProperty(memSlot, obj.GetPropertyValue("BankLabel"), "BankLabel");
                PropertyOperation.ProcessWmiProperty(memSlot, obj.GetPropertyValue("Capacity"), "Capacity");
                PropertyOperation.ProcessWmiProperty(memSlot, obj.GetPropertyValue("ConfiguredClockSpeed"),
                    "ConfiguredClockSpeed");
                PropertyOperation.ProcessWmiProperty(memSlot, obj.GetPropertyValue("ConfiguredVoltage"), "ConfiguredVoltage");
                PropertyOperation.ProcessWmiProperty(memSlot, obj.GetPropertyValue("DeviceLocator"), "DeviceLocator");

                PropertyOperation.ProcessWmiProperty(memSlot, obj.GetPropertyValue("Manufacturer"), "Manufacturer");

                PropertyOperation.ProcessWmiProperty(memSlot, obj.GetPropertyValue("PartNumber"), "PartNumber");
                PropertyOperation.ProcessWmiProperty(memSlot, obj.GetPropertyValue("Speed"), "Speed");
                PropertyOperation.ProcessWmiProperty(memSlot, obj.GetPropertyValue("Tag"), "Tag");

                // Capacity is read back after ProcessWmiProperty has set it. The running sum is
                // assigned to TotalMemory only after every slot is done, so an exception leaves
                // TotalMemory unassigned while the slots added before it stay in the list.
                totalMemory += memSlot.Capacity;
                mi.Slots.Add(memSlot);
            }

            mi.TotalMemory = totalMemory;
        }
        catch
        {
            // ignored
        }

        return mi;
    }

    public static ILogicalDiskToPartitionInfo[] GetLogicalDiskToPartition(ManagementObjectSearcher searcher)
    {
        List<ILogicalDiskToPartitionInfo> ss = [];

        try
        {
            foreach (ManagementBaseObject queryObj in searcher.Get())
            {
                var ltp = new LogicalDiskToPartitionInfo();

                // Get the corresponding "DeviceID"
                object? antecedent = queryObj.GetPropertyValue("Antecedent");
                if (antecedent is not null)
                {
                    string propVal = antecedent.ToString()!;

                    // Antecedent and Dependent arrive as WMI object paths ending in DeviceID="…".
                    // The text after the first DeviceID=, with quotes removed, is kept, so a path
                    // ending DeviceID="Disk #0, Partition #1" yields Disk #0, Partition #1. A path
                    // without DeviceID= makes the [1] index throw, and the catch below then ends
                    // the loop early.
                    ltp.DeviceId = propVal.Split(new[] { "DeviceID=" }, StringSplitOptions.None)[1].Replace("\"", "");
                }

                // Get the corresponding "DeviceID"
                object? dependent = queryObj.GetPropertyValue("Dependent");

                if (dependent is not null)
                {
                    string propVal = dependent.ToString()!;

                    // The same extraction applies to the logical disk side, so DeviceID="C:" gives
                    // C:.
                    ltp.Drive = propVal.Split(new[] { "DeviceID=" }, StringSplitOptions.None)[1].Replace("\"", "");
                }

                // An entry is added even when either reference is null, and that field keeps its
                // default.
                ss.Add(ltp);
            }
        }
        catch
        {
            // ignore
        }

        return ss.ToArray();
    }

    public static long GetLinkSpeedInfo(ManagementScope managementScope, string computername, string adapterName)
    {
        long linkSpeedInfo = 0;
        // Link speed is read from the root\WMI namespace rather than the scope passed in. A new
        // scope is therefore built for the named computer, reusing the passed scope's connection
        // options.
        ManagementScope ms = new(@"\\" + computername + @"\root\WMI", managementScope.Options);

        // Escape the adapter name for use inside a WQL string literal
        string escapedAdapterName = (adapterName ?? "").Replace(@"\", @"\\").Replace("'", @"\'");

        // Create query 
        WqlObjectQuery query = new("SELECT NdisLinkSpeed FROM MSNdis_LinkSpeed WHERE InstanceName='" +
                                   escapedAdapterName + "'");
        using ManagementObjectSearcher searcher = new(ms, query);
        try
        {
            foreach (ManagementBaseObject queryObj in searcher.Get())
            {
                object? o = queryObj.GetPropertyValue("NdisLinkSpeed");
                if (o is not null)
                {
                    // Convert to bits per second 
                    long.TryParse(o.ToString(), out long lint);
                    // NdisLinkSpeed counts in units of 100 bps, so 10000000 becomes 1000000000 (1
                    // Gbps). An unparsable value leaves lint at 0 and still ends the loop.
                    linkSpeedInfo = lint * 100L;
                    break; // Only get 1st one -we don't care about the other 
                }
            }
        }
        catch
        {
            // ignore
        }

        // Stays 0 when no instance matches the adapter name or the query throws.
        return linkSpeedInfo;
    }

    private static IProcessorInfo GetProcessorInfoModern(ManagementObjectSearcher searcher)
    {
        var pi = new ProcessorInfo();

        using var mgmtObjCollection = searcher.Get();
        try
        {
            // Every Win32_Processor instance writes into the same pi. Each WMI value is turned
            // into its string form, or an empty string when null, before it is mapped onto the
            // named property.
            foreach (var managementBaseObject in mgmtObjCollection)
            {
                foreach (IWmiQueryItem item in new List<IWmiQueryItem>
                         {
                             new WmiQueryItem("Architecture", "AddressWidth"),
                             new WmiQueryItem("L2CacheSize", "L2CacheSize"),
                             new WmiQueryItem("L3CacheSize", "L3CacheSize"),
                             new WmiQueryItem("Manufacturer", "Manufacturer"),
                             new WmiQueryItem("Speed", "MaxClockSpeed"),
                             new WmiQueryItem("Name", "Name"),
                             new WmiQueryItem("LogicalProcessors", "NumberOfLogicalProcessors"),
                             new WmiQueryItem("Cores", "NumberOfCores"),
                             new WmiQueryItem("ProcessorId", "ProcessorId"),
                             new WmiQueryItem("Revision", "Revision"),
                             new WmiQueryItem("SocketDesignation", "SocketDesignation"),
                             new WmiQueryItem("UniqueId", "UniqueId")
                         })
                {
                    object? tempProp = managementBaseObject.GetPropertyValue(item.WmiPropertyName);
                    string val = tempProp is not null ? tempProp.ToString()! : "";
                    PropertyOperation.ProcessWmiProperty(pi, (object)val, item.PropertyName);
                }
            }

            // Count is the number of instances returned. IsHyperThreaded needs logical processors
            // to be exactly twice the cores by integer division: 8 over 4 gives true, while 12
            // over 4 gives 3 and false.
            pi.Count = mgmtObjCollection.Count;
            pi.IsHyperThreaded = pi.Cores > 0 &&
                                 pi.LogicalProcessors > 0 &&
                                 pi.LogicalProcessors / pi.Cores == 2;
        }
        catch
        {
            // ignored
        }

        return pi;
    }

    private static IProcessorInfo GetProcessorInfoLegacy(ManagementObjectSearcher searcher)
    {
        IProcessorInfo pi = new ProcessorInfo();

        var socket = new List<string>();
        var procId = new List<string>();
        var uniqueId = new List<string>();
        using var mgmtObjCollection = searcher.Get();
        try
        {
            foreach (var managementBaseObject in mgmtObjCollection)
            {
                List<IWmiQueryItem> query =
                [
                    new WmiQueryItem("Manufacturer", "Manufacturer"),
                    new WmiQueryItem("Speed", "MaxClockSpeed"),
                    new WmiQueryItem("Architecture", "AddressWidth"),
                    new WmiQueryItem("SocketDesignation", "SocketDesignation"),
                    new WmiQueryItem("Name", "Name"),
                    new WmiQueryItem("ProcessorId", "ProcessorID"),
                    new WmiQueryItem("UniqueId", "UniqueID")
                ];

                foreach (IWmiQueryItem item in query)
                {
                    PropertyOperation.ProcessWmiProperty(pi, managementBaseObject.GetPropertyValue(item.WmiPropertyName), item.PropertyName);
                }

                // The values just mapped onto pi are read back and recorded per instance, because
                // pi holds only one value for each property. These lists feed GetLegacyCoreCount.
                socket.Add(pi.SocketDesignation ?? "");
                procId.Add(pi.ProcessorId ?? "");
                uniqueId.Add(pi.UniqueId ?? "");
            }

            // Each instance counts as one logical processor here. Count is then logical processors
            // divided by Cores, so 4 instances with Cores 2 gives Count 2.
            pi.LogicalProcessors = mgmtObjCollection.Count;
            GetLegacyCoreCount(socket, procId, uniqueId, ref pi);
            if (pi.Cores > 0 && pi.LogicalProcessors > 0)
            {
                pi.Count = pi.LogicalProcessors / pi.Cores;
            }
        }
        catch
        {
            // ignored
        }

        return pi;
    }
    
    /// <summary>
    /// Counts the instances whose socket name does not recur later in the list, or whose unique ID
    /// differs from a later non-empty one. Instances whose processor ID is sixteen zeros are left
    /// out. Cores becomes LogicalProcessors divided by that count. Example: sockets A, A, B, B with
    /// empty unique IDs and nonzero processor IDs mark only indices 1 and 3, so the count is 2 and
    /// 4 logical processors give Cores 2.
    /// </summary>
    private static void GetLegacyCoreCount(IReadOnlyList<string> socket, IReadOnlyList<string> procId,
        IReadOnlyList<string> uniqueId, ref IProcessorInfo processor)
    {
        int coreCount = 0;
        for (int i = 0; i < socket.Count; i++)
        {
            bool isMulticore = true;
            for (int j = i + 1; j < socket.Count; j++)
            {
                if (socket[i] == socket[j])
                {
                    isMulticore = false;
                    break;
                }
            }

            for (int j = i + 1; j < socket.Count; j++)
            {
                if (string.IsNullOrEmpty(uniqueId[i]) == false &&
                    string.IsNullOrEmpty(uniqueId[j]) == false &&
                    !uniqueId[i].Equals(uniqueId[j]))
                {
                    // A differing non-empty unique ID overrides the shared socket name found by
                    // the loop above.
                    isMulticore = true;
                    break;
                }
            }

            // This check runs last, so an all-zero processor ID excludes the instance whatever the
            // two loops decided.
            if (procId[i].Trim().Equals("0000000000000000"))
            {
                isMulticore = false;
            }

            if (isMulticore)
            {
                coreCount++;
            }
        }

        // A zero count divides by 1, so Cores then equals LogicalProcessors.
        processor.Cores = processor.LogicalProcessors / (coreCount != 0 ? coreCount : 1);
    }
}
