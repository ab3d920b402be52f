using System.Management;
using System.Numerics;
using Cassia;

namespace Prisarex.AstronomyV2.WMI.Tests;

/// <summary>
/// A fresh held machine per test, holding what a Windows 10 workstation answers, so tests that
/// change it stay apart.
/// </summary>
internal static class Workstation
{
    public const uint Hklm = 0x80000002;
    public const string CurrentVersion = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
    public const string ProductKey = "DRXTK-9JM2B-QHWF7-GY4CP-8V3RT";
    private const ulong Ts = 133_500_000_000_000_000;
    private static int _count;

    public static ManagementScope New(out HeldMachine machine)
    {
        machine = WmiStandIn.Machine("WS" + Interlocked.Increment(ref _count));
        var n = machine.Name;
        var cim = machine[@"root\cimv2"];

        object P(uint pid, uint parent, string name, string path, string owner) => new Dictionary<string, object>
        {
            ["ProcessId"] = pid, ["ParentProcessId"] = parent, ["Name"] = name, ["Handle"] = pid.ToString(), ["ExecutablePath"] = path,
            ["CommandLine"] = path == null ? null : "\"" + path + "\"", ["KernelModeTime"] = 156_250_000ul + pid, ["PageFaults"] = 2048u,
            ["Priority"] = 8u, ["__Owner"] = owner
        };
        cim.Add("Win32_Process", P(0, 0, "System Idle Process", null, null));
        cim.Add("Win32_Process", P(4, 0, "System", null, null));
        cim.Add("Win32_Process", P(3120, 3088, "explorer.exe", @"C:\Windows\explorer.exe", n + @"\ada"));
        cim.Add("Win32_Process", P(4412, 3120, "notepad.exe", @"C:\Windows\System32\notepad.exe", n + @"\ada"));
        cim.Add("Win32_Process", P(5020, 3120, "cmd.exe", @"C:\Windows\System32\cmd.exe", n + @"\ada"));
        cim.Add("Win32_Process", P(5028, 5020, "conhost.exe", @"C:\Windows\System32\conhost.exe", n + @"\ada"));
        cim.Add("Win32_PerfRawData_PerfProc_Process", new
        {
            Name = "explorer", IDProcess = 3120u, HandleCount = 2890u, ThreadCount = 77u, PercentProcessorTime = 31_250_000ul, WorkingSet = 180_224_000ul,
            WorkingSetPrivate = 61_440_000ul, PrivateBytes = 98_304_000ul, ElapsedTime = Ts - 36_000_000_000, Timestamp_Object = Ts, Timestamp_Sys100NS = Ts
        });
        object T(string name, uint pid, uint priority) => new
        {
            Name = name, Caption = (string)null, Description = (string)null, IDProcess = pid, IDThread = pid + 4, PriorityBase = 8u, PriorityCurrent = priority,
            ContextSwitchesPerSec = 48_211u, StartAddress = 140_714_302_423_040ul, ThreadState = 5u, ThreadWaitReason = 6u, PercentPrivilegedTime = 3_000_000ul,
            PercentProcessorTime = 9_000_000ul, PercentUserTime = 6_000_000ul, ElapsedTime = Ts - 1, Timestamp_Object = Ts, Timestamp_Sys100NS = Ts
        };
        cim.Add("Win32_PerfRawData_PerfProc_Thread", T("explorer/0", 3120, 10));
        cim.Add("Win32_PerfRawData_PerfProc_Thread", T("notepad/0", 4412, 8));

        object S(string name, string display, string state, bool stop, bool pause) => new
        {
            Name = name, DisplayName = display, State = state, AcceptStop = stop, AcceptPause = pause, StartMode = "Auto",
            StartName = "LocalSystem", ServiceType = "Share Process", ProcessId = state == "Stopped" ? 0u : 2044u, Description = display + " service"
        };
        cim.Add("Win32_Service", S("Spooler", "Print Spooler", "Running", true, false));
        cim.Add("Win32_Service", S("Fax", "Fax", "Stopped", false, false));
        cim.Add("Win32_Service", S("LanmanServer", "Server", "Running", true, true));
        cim.Add("Win32_DependentService", new { Antecedent = $@"\\{n}\root\cimv2:Win32_Service.Name=""Spooler""", Dependent = $@"\\{n}\root\cimv2:Win32_Service.Name=""Fax""", TypeOfDependency = 0u });

        cim.Add("Win32_ComputerSystem", new { DNSHostName = n, Domain = "contoso.local", DomainRole = (ushort)1, Manufacturer = "Dell Inc.", Model = "OptiPlex 7090", SystemType = "x64-based PC" });
        cim.Add("SoftwareLicensingProduct", new { ApplicationId = "55c92734-d682-4d71-983e-d6ec3f16059f", PartialProductKey = "8V3RT", LicenseStatus = 1u, GracePeriodRemaining = 0u });
        cim.Add("SoftwareLicensingProduct", new { ApplicationId = "55c92734-d682-4d71-983e-d6ec3f16059f", PartialProductKey = (string)null, LicenseStatus = 0u, GracePeriodRemaining = 0u });
        cim.Add("Win32_OperatingSystem", new
        {
            Caption = "Microsoft Windows 10 Pro", Version = "10.0.19045", OSArchitecture = "64-bit", CSDVersion = (string)null, OSLanguage = 1033u,
            InstallDate = "20230115093000.000000+060", LastBootUpTime = "20240301074500.500000+060", TotalVirtualMemorySize = 35_508_052ul,
            TotalVisibleMemorySize = 33_311_668ul, FreePhysicalMemory = 21_004_332ul, FreeVirtualMemory = 20_551_420ul
        });
        cim.Add("Win32_QuickFixEngineering", new { HotFixID = "KB5034441", Description = "Security Update", Caption = "http://support.microsoft.com/?kbid=5034441", InstalledBy = @"NT AUTHORITY\SYSTEM", InstalledOn = "1/10/2024", ServicePackInEffect = "" });

        cim.Add("Win32_Processor", new { Manufacturer = "GenuineIntel", MaxClockSpeed = 2904u, AddressWidth = (ushort)64, Name = "Intel(R) Core(TM) i7-10700 CPU @ 2.90GHz", SocketDesignation = "U3E1", ProcessorId = "BFEBFBFF000A0655", UniqueId = (string)null, NumberOfCores = 8u, NumberOfLogicalProcessors = 16u });
        cim.Add("Win32_PhysicalMemoryArray", new { MaxCapacity = 134_217_728u, MemoryDevices = (ushort)4 });
        cim.Add("Win32_PhysicalMemory", new { Capacity = 17_179_869_184ul, DeviceLocator = "DIMM1", Tag = "Physical Memory 0", Speed = 3200u });
        cim.Add("Win32_PhysicalMemory", new { Capacity = 17_179_869_184ul, DeviceLocator = "DIMM2", Tag = "Physical Memory 1", Speed = 3200u });
        cim.Add("Win32_DiskDrive", new { Index = 0u, Availability = (ushort)3, DeviceID = @"\\.\PHYSICALDRIVE0", SerialNumber = "S4EWNX0N912345", Size = 512_105_932_800ul, Model = "Samsung SSD 980 PRO 512GB", InterfaceType = "SCSI", MediaType = "Fixed hard disk media" });
        cim.Add("Win32_DiskPartition", new { DeviceID = "Disk #0, Partition #0", DiskIndex = 0u, Bootable = true, PrimaryPartition = true, Size = 104_857_600ul, StartingOffset = 1_048_576ul, Type = "GPT: System", Description = "GPT: System" });
        cim.Add("Win32_DiskPartition", new { DeviceID = "Disk #0, Partition #2", DiskIndex = 0u, Bootable = false, PrimaryPartition = true, Size = 511_000_000_000ul, StartingOffset = 122_683_392ul, Type = "GPT: Basic Data", Description = "GPT: Basic Data" });
        cim.Add("Win32_DiskPartition", new { DeviceID = "Disk #1, Partition #0", DiskIndex = 1u, Bootable = false, PrimaryPartition = true, Size = 32_000_000_000ul, StartingOffset = 65_536ul, Type = "Installable File System", Description = "Installable File System" });
        cim.Add("Win32_LogicalDisk", new { DeviceID = "C:", Availability = (ushort?)null, Size = 511_000_000_000ul, StatusInfo = (ushort)3, DriveType = 3u, Description = "Local Fixed Disk", FileSystem = "NTFS", FreeSpace = 201_000_000_000ul, Name = "C:", VolumeName = "Windows" });
        cim.Add("Win32_LogicalDiskToPartition", new { Antecedent = $@"\\{n}\root\cimv2:Win32_DiskPartition.DeviceID=""Disk #0, Partition #2""", Dependent = $@"\\{n}\root\cimv2:Win32_LogicalDisk.DeviceID=""C:""" });
        cim.Add("Win32_PerfRawData_PerfOS_Processor", new { Name = "0", PercentIdleTime = 80_000_000ul, PercentInterruptTime = 100_000ul, PercentPrivilegedTime = 5_000_000ul, PercentProcessorTime = 20_000_000ul, PercentUserTime = 15_000_000ul, Timestamp_Sys100NS = Ts });
        cim.Add("Win32_PerfRawData_PerfOS_Processor", new { Name = "_Total", PercentIdleTime = 160_000_000ul, PercentInterruptTime = 200_000ul, PercentPrivilegedTime = 10_000_000ul, PercentProcessorTime = 40_000_000ul, PercentUserTime = 30_000_000ul, Timestamp_Sys100NS = Ts });
        cim.Add("Win32_PerfRawData_PerfOS_Memory", new
        {
            AvailableBytes = 21_508_435_968ul, CacheBytes = 402_653_184ul, CacheBytesPeak = 536_870_912ul, CommittedBytes = 14_763_950_080ul, CommitLimit = 36_360_245_248ul,
            PoolNonpagedBytes = 503_316_480ul, PoolPagedBytes = 805_306_368ul, PoolPagedResidentBytes = 771_751_936ul, SystemCacheResidentBytes = 402_653_184ul,
            SystemCodeResidentBytes = 0ul, SystemCodeTotalBytes = 0ul, SystemDriverResidentBytes = 20_971_520ul, SystemDriverTotalBytes = 33_554_432ul, Timestamp_Sys100NS = Ts
        });

        const string nic = "Intel(R) Ethernet Connection (11) I219-LM";
        cim.Add("Win32_NetworkAdapter", new { Index = 1u, InterfaceIndex = 12u, AdapterTypeID = (ushort?)0, Availability = (ushort)3, MACAddress = "00:15:5D:01:02:03", Name = nic, NetConnectionID = "Ethernet", NetConnectionStatus = (ushort)2, NetEnabled = true, PhysicalAdapter = true, Speed = 1_000_000_000ul, Status = (string)null });
        cim.Add("Win32_NetworkAdapter", new { Index = 2u, InterfaceIndex = 3u, AdapterTypeID = (ushort?)null, Availability = (ushort)3, MACAddress = (string)null, Name = "WAN Miniport (IP)", NetConnectionID = (string)null, NetConnectionStatus = (ushort?)null, NetEnabled = (bool?)null, PhysicalAdapter = false, Speed = (ulong?)null, Status = (string)null });
        cim.Add("Win32_NetworkAdapterConfiguration", new
        {
            Index = 1u, InterfaceIndex = 12u, DefaultIPGateway = new[] { "192.0.2.1" }, Description = nic, DHCPEnabled = true, DHCPLeaseObtained = "20240301080000.000000+060",
            DHCPLeaseExpires = "20240302080000.000000+060", DHCPServer = "192.0.2.1", DNSDomain = "contoso.local", DNSDomainSuffixSearchOrder = new[] { "contoso.local" },
            DNSHostName = n, DNSServerSearchOrder = new[] { "192.0.2.53", "192.0.2.54" }, IPAddress = new[] { "192.0.2.20", "fe80::1c2d:3e4f:5a6b:7c8d" },
            IPSubnet = new[] { "255.255.255.0", "64" }, MACAddress = "00:15:5D:01:02:03", ServiceName = "e1dexpress"
        });
        cim.Add("Win32_PerfRawData_Tcpip_NetworkInterface", new
        {
            Name = "Intel[R] Ethernet Connection [11] I219-LM", BytesReceivedPerSec = 9_876_543_210ul, BytesSentPerSec = 1_234_567_890ul, BytesTotalPerSec = 11_111_111_100ul,
            OutputQueueLength = 0u, PacketsOutboundDiscarded = 0u, PacketsOutboundErrors = 0u, PacketsPerSec = 12_345_678u, PacketsReceivedDiscarded = 3u, PacketsReceivedErrors = 0u,
            PacketsReceivedNonUnicastPerSec = 45_678u, PacketsReceivedPerSec = 8_000_000u, PacketsReceivedUnicastPerSec = 7_954_322u, PacketsReceivedUnknown = 0u,
            PacketsSentNonUnicastPerSec = 1_234u, PacketsSentPerSec = 4_345_678u, PacketsSentUnicastPerSec = 4_344_444u, Timestamp_Sys100NS = Ts
        });
        machine[@"root\WMI"].Add("MSNdis_LinkSpeed", new { InstanceName = nic, NdisLinkSpeed = 10_000_000u, Active = true });

        // Terminal-services session counters: every property the model names, with the counter's WMI name.
        var counters = typeof(Sessions.SessionPerformanceInfo).GetProperties().Where(p => p.PropertyType == typeof(long))
            .ToDictionary(p => p.Name, p => (object)(uint)p.Name.Length);
        counters["Name"] = "RDP-Tcp 0";
        counters["Timestamp_Sys100NS"] = Ts;
        counters.Remove("TimestampSys100Ns");
        cim.Add("Win32_PerfRawData_TermService_TerminalServicesSession", counters);

        // The registry StdRegProv reads; DigitalProductId holds ProductKey as one base-24 number in bytes 52 to 66.
        var id = new byte[164];
        ProductKey.Replace("-", "").Aggregate(BigInteger.Zero, (a, c) => a * 24 + "BCDFGHJKMPQRTVWXY2346789".IndexOf(c)).ToByteArray().CopyTo(id, 52);
        machine.SetRegistryValue(Hklm, CurrentVersion, "DigitalProductId", id);
        machine.SetRegistryValue(Hklm, CurrentVersion, "ProductName", "Windows 10 Pro");
        machine.SetRegistryValue(Hklm, CurrentVersion, "SystemRoot", @"C:\Windows", expand: true);
        machine.SetRegistryValue(Hklm, CurrentVersion, "InstallDate", 1_673_771_400u);
        machine.SetRegistryValue(Hklm, CurrentVersion, "Languages", new[] { "en-US", "de-DE" });
        machine.SetRegistryValue(Hklm, @"SYSTEM\CurrentControlSet\Control\ContentIndex\Language\English_US", "Locale", 1033u);
        machine.SetRegistryValue(Hklm, @"SYSTEM\CurrentControlSet\Control\ContentIndex\Language\French_Belgian", "Locale", 2060u);

        // Sessions: services (skipped by the listing), console, the RDP listener and one remote user.
        var ts = TerminalServicesStandIn.Server(n);
        ts.Add(new TerminalServicesSession { SessionId = 0, WindowStationName = "Services", ConnectionState = ConnectionState.Disconnected });
        ts.Add(new TerminalServicesSession { SessionId = 1, WindowStationName = "Console", ConnectionState = ConnectionState.Active, UserName = "ada", DomainName = n, ConnectTime = new DateTime(2024, 3, 1, 8, 0, 0) });
        ts.Add(new TerminalServicesSession { SessionId = 65536, WindowStationName = "RDP-Tcp", ConnectionState = ConnectionState.Listening });
        ts.Add(new TerminalServicesSession { SessionId = 2, WindowStationName = "RDP-Tcp#0", ConnectionState = ConnectionState.Active, UserName = "bob", DomainName = "CONTOSO", ClientName = "LAPTOP7", ConnectTime = new DateTime(2024, 3, 1, 9, 30, 0), IdleTime = TimeSpan.FromMinutes(3) });

        return new ManagementScope($@"\\{n}\root\cimv2");
    }
}
