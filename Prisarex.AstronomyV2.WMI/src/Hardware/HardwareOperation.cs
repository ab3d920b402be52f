/*
 * Copies WMI query results from searchers the caller supplies into the library's processor,
 * memory, network, disk and performance model objects, and turns a few raw values into display
 * text. Each reader walks the searcher's results and copies only properties that are non-null, so
 * an absent value keeps the model's default. Any exception is swallowed, and the method returns
 * whatever it gathered before the failure. Processor data branches on an OS version number: at 6
 * and above core counts are read directly, and below that they are derived from socket labels by
 * GetLegacyCoreCount. The class holds no state, and only the processor readers and
 * GetLinkSpeedInfo dispose the result collection they enumerate.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    /// <summary>
    /// Contains methods specifically related to hardware.
    /// </summary>
    public static class HardwareOperation
    {
        /// <summary>
        /// Gets the processor info.
        /// </summary>
        /// <param name="searcher">The searcher.</param>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        public static ProcessorInfo GetProcessorInfo(ManagementObjectSearcher searcher, double version)
        {
            // The version threshold picks the reader. For example, 6.1 goes to the modern path,
            // which reads NumberOfCores and NumberOfLogicalProcessors, and 5.2 goes to the legacy
            // path, which infers cores from socket labels and processor IDs.
            var procInfo = version >= 6 ? GetProcessorInfoModern(searcher) : GetProcessorInfoLegacy(searcher);
            return procInfo;
        }

        /// <summary>
        /// Gets the processor info modern.
        /// </summary>
        /// <param name="searcher">The searcher.</param>
        /// <returns></returns>
        private static ProcessorInfo GetProcessorInfoModern(ManagementObjectSearcher searcher)
        {
            // A fresh model is returned even when nothing could be read, so callers get defaults
            // rather than null.
            ProcessorInfo procInfo = new ProcessorInfo();

            // Get() runs before the try block, so a failing query or connection throws to the
            // caller instead of being swallowed like the errors raised while reading properties.
            var collection = searcher.Get();
            try
            {
                // Every result object writes into the same ProcessorInfo, so on a machine with
                // several processor objects each field ends up holding the last non-null value
                // seen, not a sum or a list.
                foreach (var wqlObj in collection)
                {
                    if (wqlObj["Manufacturer"] != null)
                    {
                        procInfo.Manufacturer = wqlObj["Manufacturer"].ToString();
                    }
                    if (wqlObj["MaxClockSpeed"] != null)
                    {
                        // The speed is stored as an int; GetProcessorSpeed later formats it as MHz
                        // or GHz.
                        procInfo.Speed = Convert.ToInt32(wqlObj["MaxClockSpeed"]);
                    }
                    if (wqlObj["AddressWidth"] != null)
                    {
                        // The address width is kept as text, for example "64", rather than as a
                        // number.
                        procInfo.Architecture = wqlObj["AddressWidth"].ToString();
                    }
                    if (wqlObj["Name"] != null)
                    {
                        procInfo.Name = wqlObj["Name"].ToString();
                    }
                    if (wqlObj["NumberOfLogicalProcessors"] != null)
                    {
                        // On a machine with several processor objects this holds the last object's
                        // value, not the total across objects.
                        procInfo.LogicalProcessors = Convert.ToInt32(wqlObj["NumberOfLogicalProcessors"]);
                    }
                    if (wqlObj["NumberOfCores"] != null)
                    {
                        procInfo.Cores = Convert.ToInt32(wqlObj["NumberOfCores"]);
                    }
                }
                // Count is the number of objects the query returned. For example, two result
                // objects give Count = 2, whatever the core counts are.
                procInfo.Count = collection.Count;
                // Both counts must be positive: this guards the division below and skips the check
                // when either property was missing.
                if (procInfo.Cores > 0 && procInfo.LogicalProcessors > 0)
                {
                    // Integer division flags only an exact 2:1 ratio. For example, 8 logical over
                    // 4 cores gives 2 and sets the flag, 12 over 4 gives 3 and leaves it false,
                    // and 6 over 4 gives 1 and leaves it false.
                    var ht = procInfo.LogicalProcessors / procInfo.Cores;
                    if (ht == 2)
                    {
                        procInfo.IsHyperThreaded = true;
                    }
                }
            }
            catch
            {
                //ignored
            }
            finally
            {
                // The finally block disposes the collection on both the normal path and the
                // swallowed-exception path.
                collection.Dispose();
            }

            // After a swallowed exception this may be only partly filled, with any field not yet
            // reached left at its default.
            return procInfo;
        }

        /// <summary>
        /// Gets the processor info legacy.
        /// </summary>
        /// <param name="searcher">The searcher.</param>
        /// <returns></returns>
        private static ProcessorInfo GetProcessorInfoLegacy(ManagementObjectSearcher searcher)
        {
            // Unlike the modern path, this one derives Cores and Count instead of reading them,
            // and it also records socket, processor ID and unique ID.
            ProcessorInfo procInfo = new ProcessorInfo();

            // These three lists are parallel per result object, and GetLegacyCoreCount reads them
            // with one shared index. procIds and uniqueIds always get an entry, but sockets gets
            // one only when SocketDesignation is present. The indexes therefore line up only if
            // every object supplied a socket label.
            var sockets = new List<string>();
            var procIds = new List<string>();
            var uniqueIds = new List<string>();

            // As in the modern path, the query runs outside the try block, so its failure reaches
            // the caller.
            ManagementObjectCollection collection = searcher.Get();
            try
            {
                foreach (var wqlObj in collection)
                {
                    if (wqlObj["Manufacturer"] != null)
                    {
                        procInfo.Manufacturer = wqlObj["Manufacturer"].ToString();
                    }
                    if (wqlObj["MaxClockSpeed"] != null)
                    {
                        procInfo.Speed = Convert.ToInt32(wqlObj["MaxClockSpeed"]);
                    }
                    if (wqlObj["AddressWidth"] != null)
                    {
                        procInfo.Architecture = wqlObj["AddressWidth"].ToString();
                    }
                    if (wqlObj["SocketDesignation"] != null)
                    {
                        procInfo.SocketDesignation = wqlObj["SocketDesignation"].ToString();
                        // The socket label is kept both as the latest value on the model and in
                        // the list used for counting distinct sockets.
                        sockets.Add(procInfo.SocketDesignation);
                    }
                    if (wqlObj["Name"] != null)
                    {
                        procInfo.Name = wqlObj["Name"].ToString();
                    }
                    if (wqlObj["ProcessorID"] != null)
                    {
                        procInfo.ProcessorID = wqlObj["ProcessorID"].ToString();
                        procIds.Add(procInfo.ProcessorID);
                    }
                    else
                    {
                        // The empty placeholder keeps this list aligned with the result order. The
                        // unique-ID comparison in GetLegacyCoreCount ignores empty entries.
                        procIds.Add("");
                    }
                    if (wqlObj["UniqueID"] != null)
                    {
                        procInfo.UniqueID = wqlObj["UniqueID"].ToString();
                        uniqueIds.Add(procInfo.UniqueID);
                    }
                    else
                    {
                        // The same placeholder rule applies here: an empty unique ID never
                        // triggers the "different unique IDs" rule in the core count.
                        uniqueIds.Add("");
                    }
                }

                // On this path every returned object counts as one logical processor. For example,
                // four objects give LogicalProcessors = 4.
                var logicalProcCount = collection.Count;

                // LogicalProcessors must be set before GetLegacyCoreCount, because that method
                // divides it by the counted sockets.
                procInfo.LogicalProcessors = logicalProcCount;
                // If the legacy count finds no socket to count, the division by zero inside it
                // throws here. The catch below then leaves Cores and Count at their defaults.
                GetLegacyCoreCount(sockets, procIds, uniqueIds, ref procInfo);

                if (procInfo.Cores > 0 && procInfo.LogicalProcessors > 0)
                {
                    // Integer division. For example, 4 logical processors with Cores = 2 give
                    // Count = 2, and 3 with Cores = 2 give Count = 1.
                    var procCount = procInfo.LogicalProcessors / procInfo.Cores;
                    procInfo.Count = procCount;
                }
            }
            catch
            {
                //ignored
            }
            finally
            {
                collection.Dispose();
            }

            return procInfo;
        }

        /// <summary>
        /// Gets the number of cores in the legacy Operating System 
        /// and assigns it to the processor
        /// </summary>
        /// <param name="socket">The socket.</param>
        /// <param name="procId">The proc id.</param>
        /// <param name="uniqueId">The unique id.</param>
        /// <param name="processor">The processor.</param>
        private static void GetLegacyCoreCount(List<string> socket, List<string> procId, List<string> uniqueId, ref ProcessorInfo processor)
        {
            // The count covers the entries that survive three rules in order: the last occurrence
            // of each socket label counts; an earlier entry is counted again if any later entry
            // has a different non-empty unique ID; and a processor ID equal to the literal below
            // is never counted. For example, sockets CPU0, CPU0, CPU1, CPU1 with no unique IDs
            // give 2.
            var tempCount = 0;
            for (var i = 0; i < socket.Count; i++)
            {
                var counted = true;

                // An entry is dropped when the same socket label appears again later, so only the
                // last entry per label survives. For example, in CPU0, CPU0 the first entry is
                // dropped and the second is kept.
                for (var j = i + 1; j < socket.Count; j++)
                {
                    if (socket[i] == socket[j])
                    {
                        counted = false;
                        break;
                    }
                }

                // This loop can overturn the socket rule. For example, labels CPU, CPU with unique
                // IDs A, B make entry 0 count again, because a later entry has a different
                // non-empty ID. Entry 1 has no later entries and already counts, so the total is
                // 2.
                for (var k = i + 1; k < socket.Count; k++)
                {
                    if (uniqueId[i] != "" && uniqueId[k] != "" && uniqueId[i] != uniqueId[k])
                    {
                        counted = true;
                        break;
                    }
                }

                // This check runs last, so it overrides both loops above. The ID is trimmed first,
                // so padding does not stop the match.
                if (procId[i].Trim() == "0000000000000000")
                {
                    counted = false;
                }

                if (counted)
                {
                    tempCount++;
                }
            }

            // Integer division. For example, 4 logical processors over 2 counted sockets give 2,
            // and 3 over 2 give 1. If tempCount is 0 this throws DivideByZeroException, which
            // GetProcessorInfoLegacy's catch absorbs.
            var procCores = processor.LogicalProcessors / tempCount;

            processor.Cores = procCores;
        }

        /// <summary>
        /// Gets the memory info.
        /// </summary>
        /// <param name="searcherMemArray">The searcher mem array.</param>
        /// <param name="searcherPhyMemArray">The searcher phy mem array.</param>
        /// <returns></returns>
        public static MemoryInfo GetMemoryInfo(ManagementObjectSearcher searcherMemArray, ManagementObjectSearcher searcherPhyMemArray)
        {
            // Uses two searchers. The first sets the totals: with several results, the last
            // non-null MaxCapacity and MemoryDevices win. The second produces one MemorySlotInfo
            // per result. The sum of slot capacities becomes TotalMemory.
            MemoryInfo memInfo = new MemoryInfo();
            // The running total is a long, because byte counts for several modules exceed the int
            // range.
            long runningTotal = 0;

            try
            {
                // Here Get() runs inside the try block, so a failing query is swallowed too, and
                // the method returns an empty or partial model.
                foreach (ManagementObject wqlObj in searcherMemArray.Get())
                {
                    
                    if (wqlObj["MaxCapacity"] != null)
                    {
                        memInfo.MaximumMemory = Convert.ToInt64(wqlObj["MaxCapacity"]);
                    }
                    if (wqlObj["MemoryDevices"] != null)
                    {
                        memInfo.TotalSlots = Convert.ToInt32(wqlObj["MemoryDevices"]);
                    }
                }

                foreach (ManagementObject wqlObj in searcherPhyMemArray.Get())
                {
                    var slot = new MemorySlotInfo();
                    if (wqlObj["Capacity"] != null)
                    {
                        // A module without a Capacity value adds the slot's default to the running
                        // total below.
                        slot.Capacity = Convert.ToInt64(wqlObj["Capacity"]);
                    }
                    if (wqlObj["DeviceLocator"] != null)
                    {
                        slot.SocketLabel = wqlObj["DeviceLocator"].ToString();
                    }
                    if (wqlObj["Tag"] != null)
                    {
                        slot.Tag = wqlObj["Tag"].ToString();
                    }
                    if (wqlObj["Speed"] != null)
                    {
                        slot.Speed = Convert.ToInt32(wqlObj["Speed"]);
                    }

                    // For example, two 8589934592-byte modules give 17179869184.
                    runningTotal = runningTotal + slot.Capacity;
                    // This needs memInfo.Slots to be a list already. The method only adds to it
                    // and never creates it.
                    memInfo.Slots.Add(slot);
                }

                // TotalMemory is assigned only after both loops complete. An exception part-way
                // leaves it at its default, even though Slots keeps the slots added so far.
                memInfo.TotalMemory = runningTotal;
            }
            catch
            {
                //ignored
            }

            return memInfo;
        }

        /// <summary>
        /// Gets the network information.
        /// </summary>
        /// <param name="searcher">The searcher.</param>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        public static List<NetworkAdapterInfo> GetNetworkInfo(ManagementObjectSearcher searcher, double version)
        {
            // One NetworkAdapterInfo is built per result object. If reading any property throws,
            // that adapter and every later one are lost, but the earlier ones are returned.
            var netAdapInfo = new List<NetworkAdapterInfo>();

            try
            {
                // Get() is inside the try block, so a failing query yields an empty list rather
                // than an exception.
                foreach (ManagementObject wqlObj in searcher.Get())
                {
                    var netInfo = new NetworkAdapterInfo();
                    if (wqlObj["Index"] != null)
                    {
                        netInfo.Index = Convert.ToInt32(wqlObj["Index"]);
                    }
                    if (wqlObj["InterfaceIndex"] != null)
                    {
                        netInfo.InterfaceIndex = Convert.ToInt32(wqlObj["InterfaceIndex"]);
                    }
                    if (wqlObj["Availability"] != null)
                    {
                        // The integer is cast straight to the enum. A value with no matching
                        // member stays as its number instead of failing.
                        netInfo.Availability = (Enums.DeviceAvailability)Convert.ToInt32(wqlObj["Availability"]);
                    }
                    if (wqlObj["MACAddress"] != null)
                    {
                        netInfo.MacAddress = wqlObj["MACAddress"].ToString();
                    }
                    if (wqlObj["Name"] != null)
                    {
                        netInfo.Name = wqlObj["Name"].ToString();
                    }
                    if (wqlObj["NetConnectionID"] != null)
                    {
                        netInfo.NetConnectionID = wqlObj["NetConnectionID"].ToString();
                    }
                    if (wqlObj["NetConnectionStatus"] != null)
                    {
                        netInfo.NetConnectionStatus = Convert.ToInt32(wqlObj["NetConnectionStatus"]);
                    }
                    // Reading a property the result class lacks makes the ManagementBaseObject
                    // indexer throw, which would end the whole loop. These two are therefore read
                    // only when the version is 6.0 or higher, and below that they keep their
                    // defaults.
                    if (version >= 6.0d)
                    {
                        if (wqlObj["NetEnabled"] != null)
                        {
                            netInfo.NetEnabled = Convert.ToBoolean(wqlObj["NetEnabled"]);
                        }
                        if (wqlObj["PhysicalAdapter"] != null)
                            netInfo.PhysicalAdapter = Convert.ToBoolean(wqlObj["PhysicalAdapter"]);
                    }
                    if (wqlObj["Speed"] != null)
                    {
                        // Speed is read as Int64, because adapter speeds in bits per second can
                        // exceed the int range.
                        netInfo.Speed = Convert.ToInt64(wqlObj["Speed"]);
                    }
                    if (wqlObj["Status"] != null)
                    {
                        netInfo.Status = wqlObj["Status"].ToString();
                    }

                    // The adapter is added only after all its properties are read, so a half-read
                    // adapter is never in the list.
                    netAdapInfo.Add(netInfo);
                }
            }
            catch
            {
                //ignored
            }

            return netAdapInfo;
        }

        /// <summary>
        /// Gets the network config information.
        /// </summary>
        /// <param name="searcher">The searcher.</param>
        /// <returns></returns>
        public static List<NetworkAdapterConfigurationInfo> GetNetworkConfigInfo(ManagementObjectSearcher searcher)
        {
            // Fills one configuration entry per result object, with the same null-skipping and
            // swallow-on-error pattern as the adapter reader.
            List<NetworkAdapterConfigurationInfo> netAdapConfigInfo = new List<NetworkAdapterConfigurationInfo>();

            try
            {
                foreach (ManagementObject wqlObj in searcher.Get())
                {
                    NetworkAdapterConfigurationInfo netInfo = new NetworkAdapterConfigurationInfo();
                    if (wqlObj["Index"] != null)
                    {
                        netInfo.Index = Convert.ToInt32(wqlObj["Index"]);
                    }
                    if (wqlObj["InterfaceIndex"] != null)
                    {
                        netInfo.InterfaceIndex = Convert.ToInt32(wqlObj["InterfaceIndex"]);
                    }
                    if (wqlObj["DefaultIPGateway"] != null)
                    {
                        // Array properties are cast directly to string[]. A value of any other
                        // type throws InvalidCastException, which ends enumeration through the
                        // outer catch.
                        netInfo.DefaultIpGateway = (string[])wqlObj["DefaultIPGateway"];
                    }
                    if (wqlObj["Description"] != null)
                    {
                        netInfo.Description = wqlObj["Description"].ToString();
                    }
                    if (wqlObj["DHCPEnabled"] != null)
                    {
                        netInfo.DhcpEnabled = Convert.ToBoolean(wqlObj["DHCPEnabled"]);
                    }
                    if (wqlObj["DHCPLeaseObtained"] != null)
                    {
                        // Lease times arrive as WMI date strings and are converted by
                        // GeneralOperation.WmiStringToDate. Both lease fields use the same false
                        // argument.
                        netInfo.DhcpLeaseObtained = GeneralOperation.WmiStringToDate(wqlObj["DHCPLeaseObtained"].ToString(), false);
                    }
                    if (wqlObj["DHCPLeaseExpires"] != null)
                    {
                        netInfo.DhcpLeaseExpires = GeneralOperation.WmiStringToDate(wqlObj["DHCPLeaseExpires"].ToString(), false);
                    }
                    if (wqlObj["DHCPServer"] != null)
                    {
                        netInfo.DhcpServer = wqlObj["DHCPServer"].ToString();
                    }
                    if (wqlObj["DNSDomain"] != null)
                    {
                        netInfo.DnsDomain = wqlObj["DNSDomain"].ToString();
                    }
                    if (wqlObj["DNSDomainSuffixSearchOrder"] != null)
                    {
                        // The suffix order is kept as the array's order.
                        netInfo.DnsDomainSuffixSearchOrder = (string[])wqlObj["DNSDomainSuffixSearchOrder"];
                    }
                    if (wqlObj["DNSHostName"] != null)
                    {
                        netInfo.DnsHostName = wqlObj["DNSHostName"].ToString();
                    }
                    if (wqlObj["DNSServerSearchOrder"] != null)
                    {
                        netInfo.DnsServerSearchOrder = (string[])wqlObj["DNSServerSearchOrder"];
                    }
                    if (wqlObj["IPAddress"] != null)
                    {
                        netInfo.IPAddress = (string[])wqlObj["IPAddress"];
                    }
                    if (wqlObj["IPSubnet"] != null)
                    {
                        netInfo.IPSubnet = (string[])wqlObj["IPSubnet"];
                    }
                    if (wqlObj["MACAddress"] != null)
                    {
                        netInfo.MACAddress = wqlObj["MACAddress"].ToString();
                    }
                    if (wqlObj["ServiceName"] != null)
                    {
                        netInfo.ServiceName = wqlObj["ServiceName"].ToString();
                    }

                    netAdapConfigInfo.Add(netInfo);
                }
            }
            catch
            {
                //ignored
            }

            return netAdapConfigInfo;
        }

        /// <summary>
        /// Gets the network statistic information.
        /// </summary>
        /// <param name="searcher">The searcher.</param>
        /// <returns></returns>
        public static List<NetworkStatisticInfo> GetNetworkStatisticInformation(ManagementObjectSearcher searcher)
        {
            // Builds one statistics entry per result object. Byte rates use Int64, while packet
            // counts go through Convert.ToInt32, which throws OverflowException above
            // int.MaxValue. That exception would end the loop through the catch.
            List<NetworkStatisticInfo> netAdapStatInfo = new List<NetworkStatisticInfo>();

            try
            {
                foreach (ManagementObject wqlObj in searcher.Get())
                {
                    var netInfo = new NetworkStatisticInfo();
                    if (wqlObj["BytesReceivedPerSec"] != null)
                    {
                        netInfo.BytesReceivedPerSec = Convert.ToInt64(wqlObj["BytesReceivedPerSec"]);
                    }
                    if (wqlObj["BytesSentPerSec"] != null)
                    {
                        netInfo.BytesSentPerSec = Convert.ToInt64(wqlObj["BytesSentPerSec"]);
                    }
                    if (wqlObj["BytesTotalPerSec"] != null)
                    {
                        netInfo.BytesTotalPerSec = Convert.ToInt64(wqlObj["BytesTotalPerSec"]);
                    }
                    if (wqlObj["Name"] != null)
                    {
                        netInfo.Name = wqlObj["Name"].ToString();
                    }
                    if (wqlObj["OutputQueueLength"] != null)
                    {
                        netInfo.OutputQueueLength = Convert.ToInt32(wqlObj["OutputQueueLength"]);
                    }
                    if (wqlObj["PacketsOutboundDiscarded"] != null)
                    {
                        netInfo.PacketsOutboundDiscarded = Convert.ToInt32(wqlObj["PacketsOutboundDiscarded"]);
                    }
                    if (wqlObj["PacketsOutboundErrors"] != null)
                    {
                        netInfo.PacketsOutboundErrors = Convert.ToInt32(wqlObj["PacketsOutboundErrors"]);
                    }
                    if (wqlObj["PacketsPerSec"] != null)
                    {
                        netInfo.PacketsPerSec = Convert.ToInt32(wqlObj["PacketsPerSec"]);
                    }
                    if (wqlObj["PacketsReceivedDiscarded"] != null)
                    {
                        netInfo.PacketsReceivedDiscarded = Convert.ToInt32(wqlObj["PacketsReceivedDiscarded"]);
                    }
                    if (wqlObj["PacketsReceivedErrors"] != null)
                    {
                        netInfo.PacketsReceivedErrors = Convert.ToInt32(wqlObj["PacketsReceivedErrors"]);
                    }
                    if (wqlObj["PacketsReceivedNonUnicastPerSec"] != null)
                    {
                        netInfo.PacketsReceivedNonUnicastPerSec = Convert.ToInt32(wqlObj["PacketsReceivedNonUnicastPerSec"]);
                    }
                    if (wqlObj["PacketsReceivedPerSec"] != null)
                    {
                        netInfo.PacketsReceivedPerSec = Convert.ToInt32(wqlObj["PacketsReceivedPerSec"]);
                    }
                    if (wqlObj["PacketsReceivedUnicastPerSec"] != null)
                    {
                        netInfo.PacketsReceivedUnicastPerSec = Convert.ToInt32(wqlObj["PacketsReceivedUnicastPerSec"]);
                    }
                    if (wqlObj["PacketsReceivedUnknown"] != null)
                    {
                        netInfo.PacketsReceivedUnknown = Convert.ToInt32(wqlObj["PacketsReceivedUnknown"]);
                    }
                    if (wqlObj["PacketsSentNonUnicastPerSec"] != null)
                    {
                        netInfo.PacketsSentNonUnicastPerSec = Convert.ToInt32(wqlObj["PacketsSentNonUnicastPerSec"]);
                    }
                    if (wqlObj["PacketsSentPerSec"] != null)
                    {
                        netInfo.PacketsSentPerSec = Convert.ToInt32(wqlObj["PacketsSentPerSec"]);
                    }
                    if (wqlObj["PacketsSentUnicastPerSec"] != null)
                    {
                        netInfo.PacketsSentUnicastPerSec = Convert.ToInt32(wqlObj["PacketsSentUnicastPerSec"]);
                    }
                    if (wqlObj["Timestamp_Sys100NS"] != null)
                    {
                        // The timestamp is kept as UInt64, because 100-nanosecond tick counts need
                        // the unsigned 64-bit range.
                        netInfo.TimestampSys100Ns = Convert.ToUInt64(wqlObj["Timestamp_Sys100NS"]);
                    }

                    // Each entry is added only after all of its counters are read.
                    netAdapStatInfo.Add(netInfo);
                }
            }
            catch
            {
                //ignored
            }

            return netAdapStatInfo;
        }

        /// <summary>
        /// Gets the link speed information.
        /// </summary>
        /// <param name="managementScope">The management scope.</param>
        /// <param name="computername">The computername.</param>
        /// <param name="adapterName">Name of the adapter.</param>
        /// <returns></returns>
        public static long GetLinkSpeedInfo(ManagementScope managementScope, string computername, string adapterName)
        {
            // Stays 0 when no matching instance exists, when the property is null, or when reading
            // it fails.
            var linkSpeed = 0L;

            // Builds a path to root\WMI on the named computer, because the link speed class is not
            // in the caller's scope. It reuses the caller's connection options.
            var wmiScope = new ManagementScope("\\\\" + computername + "\\root\\WMI", managementScope.Options);
            // Escapes backslashes first and then single quotes, so the name fits in a
            // single-quoted WQL literal. For example, a\b'c becomes a\\b\'c, and a null name
            // becomes an empty match.
            var safeAdapterName = (adapterName ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
            var wqlObjQuery = new WqlObjectQuery("SELECT NdisLinkSpeed FROM MSNdis_LinkSpeed WHERE InstanceName='" + safeAdapterName + "'");
            var searcher = new ManagementObjectSearcher(wmiScope, wqlObjQuery);
            // The query runs before the try block, so connection or query errors propagate to the
            // caller.
            ManagementObjectCollection collection = searcher.Get();
            try
            {
                foreach (var wqlObj in collection)
                {
                    if (wqlObj["NdisLinkSpeed"] != null)
                    {
                        // NDIS reports link speed in units of 100 bits per second, so multiplying
                        // by 100 gives bits per second. For example, 10000000 becomes 1000000000.
                        linkSpeed = Convert.ToInt64(wqlObj["NdisLinkSpeed"]) * 100;
                    }
                }
            }
            catch
            {
                //ignored
            }
            finally
            {
                collection.Dispose();
                // Both objects are created inside this method, so both are disposed here.
                searcher.Dispose();
            }

            return linkSpeed;
        }

        /// <summary>
        /// Gets the processor count info string/message
        /// </summary>
        /// <param name="osver">OS version.</param>
        /// <param name="proc">The processor.</param>
        /// <returns></returns>
        public static string GetProcessorCount(double osver, ProcessorInfo proc)
        {
            // Only formats values already in the model and does no querying. Manufacturer must be
            // non-null, because ToLower is called on it with no catch around it.
            var procCount = proc.Count;
            var procCores = proc.Cores;
            var hyperThread = @"HyperThreading";
            // The match is case-insensitive. For example, "GenuineIntel" keeps "HyperThreading",
            // and any manufacturer text without "intel" switches to "HyperTransport".
            if (proc.Manufacturer.ToLower().IndexOf("intel") == -1)
            {
                hyperThread = @"HyperTransport";
            }

            // For example, Count = 2 gives "2 processor(s)".
            var proc1 = procCount + @" processor(s)";

            string proc2;
            // The modern path trusts the IsHyperThreaded flag set by GetProcessorInfoModern. It
            // appends the fixed "w/ HyperThreading" text whatever the manufacturer is.
            if (osver >= 6)
            {
                // For example, Cores = 8 with IsHyperThreaded true gives "8 core(s) w/
                // HyperThreading".
                proc2 = procCores + @" core(s)";
                if (proc.IsHyperThreaded)
                {
                    proc2 += @" w/ HyperThreading";
                }
            }
            else
            {
                proc2 = procCores + @" core(s)";
                // Integer division: Cores 2 over Count 1 gives 2, so for an Intel part the text
                // becomes "1 processor(s) (2 core(s) (or 1 core(s) w/ HyperThreading))". Count
                // of zero skips the suffix. Because this branch requires Intel, hyperThread always
                // holds "HyperThreading" at this point.
                if (procCount != 0 && procCores / procCount == 2 && proc.Manufacturer.ToLower().IndexOf("intel") != -1)
                {
                    proc2 += @" (or " + procCount + @" core(s) w/ " + hyperThread + @")";
                }
            }

            // For example, osver 6.1, Count 1, Cores 4 and IsHyperThreaded true give "1
            // processor(s) (4 core(s) w/ HyperThreading)".
            var proc3 = proc1 + @" (" + proc2 + @")";

            return proc3;
        }

        /// <summary>
        /// Gets the processor speed info string/message
        /// </summary>
        /// <param name="speed">The speed.</param>
        /// <returns></returns>
        public static string GetProcessorSpeed(int speed)
        {
            // The unit is chosen by digit count, not by value. The input is treated as MHz.
            string procSpeed;
            // Four or more characters select GHz. For example, 2400 gives "2.40 GHz", and 800
            // gives "800 MHz". The minus sign counts as a character, so -100 also takes the GHz
            // branch.
            if ((speed.ToString()).Length >= 4)
            {
                // The "0.00" format rounds to two decimals using the current culture's decimal
                // separator. For example, 3199 becomes "3.20 GHz".
                procSpeed = (Convert.ToDouble(speed) / 1000).ToString(@"0.00") + @" GHz";
            }
            else
            {
                procSpeed = speed + @" MHz";
            }
            return procSpeed;
        }

        #region [ Disk Methods ]

        /// <summary>
        /// Gets the disks.
        /// </summary>
        /// <param name="searcher">The searcher.</param>
        /// <returns></returns>
        public static List<DiskDriveInfo> GetDisks(ManagementObjectSearcher searcher)
        {
            // Builds one DiskDriveInfo per result object, skipping null properties. An outer
            // failure returns the disks read so far.
            List<DiskDriveInfo> diskDrives = new List<DiskDriveInfo>();
            try
            {
                // Get() is inside the try block, so a failing query returns an empty list.
                foreach (ManagementObject wqlObj in searcher.Get())
                {
                    var disk = new DiskDriveInfo();

                    if (wqlObj["Index"] != null)
                    {
                        disk.Index = Convert.ToInt32(wqlObj["Index"]);
                    }
                    if (wqlObj["Availability"] != null)
                    {
                        // The availability code is cast straight to the enum without a range
                        // check.
                        disk.Availability = (Enums.DeviceAvailability)Convert.ToInt32(wqlObj["Availability"]);
                    }
                    if (wqlObj["DeviceID"] != null)
                    {
                        disk.DeviceId = wqlObj["DeviceID"].ToString();
                    }
                    // Reading SerialNumber throws when the result class has no such property. This
                    // inner catch keeps that failure from discarding the disk and every disk after
                    // it, and the disk keeps its default serial.
                    try
                    {
                        if (wqlObj["SerialNumber"] != null)
                        {
                            disk.SerialNumber = wqlObj["SerialNumber"].ToString();
                        }
                    }
                    catch
                    {
                        //not always available...
                    }
                    if (wqlObj["Size"] != null)
                    {
                        // Size is read as Int64, because disk byte counts exceed the int range.
                        disk.Size = Convert.ToInt64(wqlObj["Size"]);
                    }
                    if (wqlObj["Model"] != null)
                    {
                        disk.Model = wqlObj["Model"].ToString();
                    }
                    if (wqlObj["InterfaceType"] != null)
                    {
                        disk.InterfaceType = wqlObj["InterfaceType"].ToString();
                    }
                    if (wqlObj["MediaType"] != null)
                    {
                        disk.MediaType = wqlObj["MediaType"].ToString();
                    }

                    // The disk is added even when its serial number could not be read.
                    diskDrives.Add(disk);
                }
            }
            catch
            {
                //ignored
            }

            return diskDrives;
        }

        /// <summary>
        /// Gets a list of DiskPartition objects based on a WMI search.
        /// </summary>
        /// <param name="searcher">The pre-populated/pre-formatted searcher object.</param>
        /// <returns>A fully populated list of DiskPartition objects.</returns>
        public static List<DiskPartitionInfo> GetDiskPartitions(ManagementObjectSearcher searcher)
        {
            // Builds one DiskPartitionInfo per result object. The order follows the searcher's
            // results, and nothing is sorted or grouped by disk.
            var diskPartitions = new List<DiskPartitionInfo>();

            try
            {
                foreach (ManagementObject wqlObj in searcher.Get())
                {
                    var diskPartition = new DiskPartitionInfo();

                    if (wqlObj["Bootable"] != null)
                    {
                        diskPartition.Bootable = Convert.ToBoolean(wqlObj["Bootable"]);
                    }
                    if (wqlObj["Description"] != null)
                    {
                        diskPartition.Description = wqlObj["Description"].ToString();
                    }
                    if (wqlObj["DeviceID"] != null)
                    {
                        diskPartition.DeviceID = wqlObj["DeviceID"].ToString();
                    }
                    if (wqlObj["DiskIndex"] != null)
                    {
                        // DiskIndex is kept as a plain number. Matching it to a
                        // DiskDriveInfo.Index is left to the caller.
                        diskPartition.DiskIndex = Convert.ToInt32(wqlObj["DiskIndex"]);
                    }
                    if (wqlObj["PrimaryPartition"] != null)
                    {
                        diskPartition.PrimaryPartition = Convert.ToBoolean(wqlObj["PrimaryPartition"]);
                    }
                    if (wqlObj["Size"] != null)
                    {
                        diskPartition.Size = Convert.ToInt64(wqlObj["Size"]);
                    }
                    if (wqlObj["StartingOffset"] != null)
                    {
                        // The offset and size are longs, because byte positions on large disks
                        // exceed the int range.
                        diskPartition.StartingOffset = Convert.ToInt64(wqlObj["StartingOffset"]);
                    }
                    if (wqlObj["Type"] != null)
                    {
                        diskPartition.Type = wqlObj["Type"].ToString();
                    }

                    diskPartitions.Add(diskPartition);
                }
            }
            catch
            {
                //ignored
            }

            return diskPartitions;
        }

        /// <summary>
        /// Gets the logical disk.
        /// </summary>
        /// <param name="searcher">The searcher.</param>
        /// <returns></returns>
        public static List<LogicalDiskInfo> GetLogicalDisks(ManagementObjectSearcher searcher)
        {
            // Reads exactly the ten columns that LogicalDiskInfoCollection selects. A property
            // outside that SELECT list is not present on the result object, so reading it makes
            // the indexer throw and ends the loop. Fields not read, such as SupportsDiskQuotas,
            // keep the LogicalDiskInfo constructor defaults.
            List<LogicalDiskInfo> disks = new List<LogicalDiskInfo>();

            try
            {
                foreach (ManagementObject wqlObj in searcher.Get())
                {
                    var disk = new LogicalDiskInfo();

                    if (wqlObj["DeviceID"] != null)
                    {
                        disk.DeviceID = wqlObj["DeviceID"].ToString();
                    }
                    if (wqlObj["Availability"] != null)
                    {
                        // This overwrites the constructor default of DeviceAvailability.Unknown
                        // only when WMI supplies a value.
                        disk.Availability = (Enums.DeviceAvailability)Convert.ToInt32(wqlObj["Availability"]);
                    }
                    if (wqlObj["Size"] != null)
                    {
                        disk.Size = Convert.ToInt64(wqlObj["Size"]);
                    }
                    if (wqlObj["StatusInfo"] != null)
                    {
                        // When StatusInfo is null, the constructor default of
                        // DriveStatusInfo.Enabled stays in place.
                        disk.StatusInfo = (Enums.DriveStatusInfo)Convert.ToInt32(wqlObj["StatusInfo"]);
                    }
                    if (wqlObj["DriveType"] != null)
                    {
                        // This is cast to the enum here. GetDriveType separately turns the same
                        // integer codes into display text.
                        disk.DriveType = (Enums.DriveTypes)Convert.ToInt32(wqlObj["DriveType"]);
                    }
                    if (wqlObj["Description"] != null)
                    {
                        disk.Description = wqlObj["Description"].ToString();
                    }
                    if (wqlObj["FileSystem"] != null)
                    {
                        disk.FileSystem = wqlObj["FileSystem"].ToString();
                    }
                    if (wqlObj["FreeSpace"] != null)
                    {
                        // FreeSpace and Size stay 0 when absent, for example on a drive with no
                        // media, so percentage calculations by callers must handle a zero size.
                        disk.FreeSpace = Convert.ToInt64(wqlObj["FreeSpace"]);
                    }
                    if (wqlObj["Name"] != null)
                    {
                        disk.Name = wqlObj["Name"].ToString();
                    }
                    if (wqlObj["VolumeName"] != null)
                    {
                        disk.VolumeName = wqlObj["VolumeName"].ToString();
                    }

                    disks.Add(disk);
                }
            }
            catch
            {
                //ignored
            }

            return disks;
        }

        /// <summary>
        /// Gets a list of <see cref="LogicalDiskToPartitionInfo"/> objects based on a WMI search.
        /// </summary>
        /// <param name="searcher">The pre-populated/pre-formatted searcher object.</param>
        /// <returns>A fully populated list of LogicalDiskToPartitionInfo objects.</returns>
        public static List<LogicalDiskToPartitionInfo> GetLogicalDiskToPartition(ManagementObjectSearcher searcher)
        {
            // Builds one link record per result object. Antecedent is stored as the raw reference
            // path, while Dependent is reduced to just its device ID.
            var logicalToPartition = new List<LogicalDiskToPartitionInfo>();

            try
            {
                foreach (ManagementObject wqlObj in searcher.Get())
                {
                    var ldToPart = new LogicalDiskToPartitionInfo();

                    if (wqlObj["Antecedent"] != null)
                    {
                        ldToPart.Antecedent = wqlObj["Antecedent"].ToString();
                    }
                    if (wqlObj["Dependent"] != null)
                    {
                        var data = wqlObj["Dependent"].ToString();
                        // The reference text is split on "DeviceID=", and the quotes are stripped
                        // from the part after it. For example, a path ending in DeviceID="C:"
                        // becomes C:. Text without that marker gives a one-element array, so [1]
                        // throws and the outer catch ends enumeration.
                        ldToPart.Dependent = data.Split(new[] { "DeviceID=" }, StringSplitOptions.None)[1].Replace("\"","");
                    }

                    // Entries missing Antecedent or Dependent are still added, with that field
                    // left null.
                    logicalToPartition.Add(ldToPart);
                }
            }
            catch
            {
                //ignored
            }

            return logicalToPartition;
        }

        /// <summary>
        /// Translates the DriveType property of a LogicalDiskInfo object to a human readable format.
        /// </summary>
        /// <param name="type">The string representation of the drive type.</param>
        /// <returns>A human readable version of the drive type.</returns>
        public static string GetDriveType(int type)
        {
            // The default "{Unknown}" is kept for codes outside 0 to 6 and is distinct from the
            // "Unknown" text for code 0. For example, 7 returns "{Unknown}".
            string driveType = @"{Unknown}";

            switch (type)
            {
                case 0:
                    driveType = @"Unknown";
                    break;

                case 1:
                    driveType = @"No Root Directory";
                    break;

                case 2:
                    driveType = @"Removable Disk";
                    break;

                case 3:
                    driveType = @"Local Disk";
                    break;

                case 4:
                    driveType = @"Network Drive";
                    break;

                case 5:
                    driveType = @"Compact Disc";
                    break;

                case 6:
                    driveType = @"RAM Disk";
                    break;
            }

            return driveType;
        }

        /// <summary>
        /// Translates the MediaType property of a LogicalDiskInfo object to a human readable format.
        /// </summary>
        /// <param name="type">The string representation of the media type.</param>
        /// <returns>A human readable version of the media type.</returns>
        public static string GetMediaType(int type)
        {
            // Codes with no case, including 11, negatives and anything above 22, return the braced
            // "{Unknown}" default. That differs from the text for code 0.
            var mediaType = @"{Unknown}";

            switch (type)
            {
                case 0:
                    mediaType = @"Format is unknown";
                    break;

                case 1:
                    mediaType = @"5 1/4-Inch Floppy Disk - 1.2 MB - 512 bytes/sector";
                    break;

                case 2:
                    mediaType = @"3 1/2-Inch Floppy Disk - 1.44 MB - 512 bytes/sector";
                    break;

                case 3:
                    mediaType = @"3 1/2-Inch Floppy Disk - 2.88 MB - 512 bytes/sector";
                    break;

                case 4:
                    mediaType = @"3 1/2-Inch Floppy Disk - 20.8 MB - 512 bytes/sector";
                    break;

                case 5:
                    mediaType = @"3 1/2-Inch Floppy Disk - 720 KB - 512 bytes/sector";
                    break;

                case 6:
                    mediaType = @"5 1/4-Inch Floppy Disk - 360 KB - 512 bytes/sector";
                    break;

                case 7:
                    mediaType = @"5 1/4-Inch Floppy Disk - 320 KB - 512 bytes/sector";
                    break;

                case 8:
                    mediaType = @"5 1/4-Inch Floppy Disk - 320 KB - 1024 bytes/sector";
                    break;

                case 9:
                    mediaType = @"5 1/4-Inch Floppy Disk - 180 KB - 512 bytes/sector";
                    break;

                case 10:
                    mediaType = @"5 1/4-Inch Floppy Disk - 160 KB - 512 bytes/sector";
                    break;

                case 12:
                    mediaType = @"Fixed hard disk media";
                    break;

                case 13:
                    mediaType = @"3 1/2-Inch Floppy Disk - 120 MB - 512 bytes/sector";
                    break;

                case 14:
                    mediaType = @"3 1/2-Inch Floppy Disk - 640 KB - 512 bytes/sector";
                    break;

                case 15:
                    mediaType = @"5 1/4-Inch Floppy Disk - 640 KB - 512 bytes/sector";
                    break;

                case 16:
                    mediaType = @"5 1/4-Inch Floppy Disk - 720 KB - 512 bytes/sector";
                    break;

                case 17:
                    mediaType = @"3 1/2-Inch Floppy Disk - 1.2 MB - 512 bytes/sector";
                    break;

                case 18:
                    mediaType = @"3 1/2-Inch Floppy Disk - 1.23 MB - 1024 bytes/sector";
                    break;

                case 19:
                    mediaType = @"5 1/4-Inch Floppy Disk - 1.23 MB - 1024 bytes/sector";
                    break;

                case 20:
                    mediaType = @"3 1/2-Inch Floppy Disk - 128 MB - 512 bytes/sector";
                    break;

                case 21:
                    mediaType = @"3 1/2-Inch Floppy Disk - 230 MB - 512 bytes/sector";
                    break;

                case 22:
                    mediaType = @"8-Inch Floppy Disk - 256 KB - 128 bytes/sector";
                    break;
            }

            return mediaType;
        }

        #endregion [ Disk Methods ]

        #region [ Performance Methods ]

        /// <summary>
        /// Gets the memory usage information.
        /// </summary>
        /// <param name="searcher">The searcher.</param>
        /// <returns></returns>
        public static MemoryUsageInfo GetMemoryUsage(ManagementObjectSearcher searcher)
        {
            // The result is one object, not a list. With several result objects, each field keeps
            // the last non-null value.
            var memUsage = new MemoryUsageInfo();

            try
            {
                // Get() is inside the try block, so a failing query returns a model with all
                // defaults.
                foreach (ManagementObject wqlObj in searcher.Get())
                {
                    if (wqlObj["AvailableBytes"] != null)
                    {
                        memUsage.AvailableBytes = Convert.ToInt64(wqlObj["AvailableBytes"]);
                    }
                    if (wqlObj["CacheBytes"] != null)
                    {
                        memUsage.CacheBytes = Convert.ToInt64(wqlObj["CacheBytes"]);
                    }
                    if (wqlObj["CacheBytesPeak"] != null)
                    {
                        memUsage.CacheBytesPeak = Convert.ToInt64(wqlObj["CacheBytesPeak"]);
                    }
                    if (wqlObj["CommittedBytes"] != null)
                    {
                        memUsage.CommittedBytes = Convert.ToInt64(wqlObj["CommittedBytes"]);
                    }
                    if (wqlObj["CommitLimit"] != null)
                    {
                        memUsage.CommitLimit = Convert.ToInt64(wqlObj["CommitLimit"]);
                    }
                    if (wqlObj["PoolNonpagedBytes"] != null)
                    {
                        memUsage.PoolNonpagedBytes = Convert.ToInt64(wqlObj["PoolNonpagedBytes"]);
                    }
                    if (wqlObj["PoolPagedBytes"] != null)
                    {
                        memUsage.PoolPagedBytes = Convert.ToInt64(wqlObj["PoolPagedBytes"]);
                    }
                    if (wqlObj["PoolPagedResidentBytes"] != null)
                    {
                        memUsage.PoolPagedResidentBytes = Convert.ToInt64(wqlObj["PoolPagedResidentBytes"]);
                    }
                    if (wqlObj["SystemCacheResidentBytes"] != null)
                    {
                        memUsage.SystemCacheResidentBytes = Convert.ToInt64(wqlObj["SystemCacheResidentBytes"]);
                    }
                    if (wqlObj["SystemCodeResidentBytes"] != null)
                    {
                        memUsage.SystemCodeResidentBytes = Convert.ToInt64(wqlObj["SystemCodeResidentBytes"]);
                    }
                    if (wqlObj["SystemCodeTotalBytes"] != null)
                    {
                        memUsage.SystemCodeTotalBytes = Convert.ToInt64(wqlObj["SystemCodeTotalBytes"]);
                    }
                    if (wqlObj["SystemDriverResidentBytes"] != null)
                    {
                        memUsage.SystemDriverResidentBytes = Convert.ToInt64(wqlObj["SystemDriverResidentBytes"]);
                    }
                    if (wqlObj["SystemDriverTotalBytes"] != null)
                    {
                        memUsage.SystemDriverTotalBytes = Convert.ToInt64(wqlObj["SystemDriverTotalBytes"]);
                    }
                    if (wqlObj["Timestamp_Sys100NS"] != null)
                    {
                        // The sample timestamp is stored as UInt64, in 100-nanosecond ticks.
                        memUsage.TimestampSys100Ns = Convert.ToUInt64(wqlObj["Timestamp_Sys100NS"]);
                    }
                }
            }
            catch
            {
                //ignored
            }

            return memUsage;
        }

        /// <summary>
        /// Gets the logical processor information.
        /// </summary>
        /// <param name="searcher">The searcher.</param>
        /// <returns></returns>
        public static List<LogicalProcessorInfo> GetLogicalProcessorInfo(ManagementObjectSearcher searcher)
        {
            // Builds one entry per result object, with the same null-skipping and swallow-on-error
            // pattern. The percentages are stored as Int64 exactly as the query returns them.
            var logicProcInfo = new List<LogicalProcessorInfo>();

            try
            {
                foreach (ManagementObject wqlObj in searcher.Get())
                {
                    var info = new LogicalProcessorInfo();

                    if (wqlObj["Name"] != null)
                    {
                        info.Name = wqlObj["Name"].ToString();
                    }
                    if (wqlObj["PercentIdleTime"] != null)
                    {
                        // Values are copied as returned, and no scaling or averaging happens here.
                        info.PercentIdleTime = Convert.ToInt64(wqlObj["PercentIdleTime"]);
                    }
                    if (wqlObj["PercentInterruptTime"] != null)
                    {
                        info.PercentInterruptTime = Convert.ToInt64(wqlObj["PercentInterruptTime"]);
                    }
                    if (wqlObj["PercentPrivilegedTime"] != null)
                    {
                        info.PercentPrivilegedTime = Convert.ToInt64(wqlObj["PercentPrivilegedTime"]);
                    }
                    if (wqlObj["PercentProcessorTime"] != null)
                    {
                        info.PercentProcessorTime = Convert.ToInt64(wqlObj["PercentProcessorTime"]);
                    }
                    if (wqlObj["PercentUserTime"] != null)
                    {
                        info.PercentUserTime = Convert.ToInt64(wqlObj["PercentUserTime"]);
                    }
                    if (wqlObj["Timestamp_Sys100NS"] != null)
                    {
                        info.TimestampSys100Ns = Convert.ToUInt64(wqlObj["Timestamp_Sys100NS"]);
                    }

                    // Entries keep the searcher's result order. If reading any property throws,
                    // the remaining processors are dropped.
                    logicProcInfo.Add(info);
                }
            }
            catch
            {
                //ignored
            }

            return logicProcInfo;
        }

        #endregion [ Performance Methods ]
    }
}
