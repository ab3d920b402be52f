using System.Management;
using Cassia;

namespace Prisarex.WMI.V2.Tests;

/// <summary>
/// A fresh held machine per test, holding what a Windows 10 workstation answers for 021's classes,
/// so tests that change it stay apart.
/// </summary>
internal static class Machine
{
    public const string Nic = "Intel(R) Ethernet Connection (11) I219-LM";
    private const ulong Ts = 133_500_000_000_000_000;
    private static int _count;

    /// <summary>A DMTF time (UTC) some hours before now.</summary>
    public static string HoursAgo(double hours) => DateTime.UtcNow.AddHours(-hours).ToString("yyyyMMddHHmmss.ffffff") + "-000";

    public static ManagementScope New(out HeldNamespace cim)
    {
        var machine = WmiStandIn.Machine("V2WS" + Interlocked.Increment(ref _count));
        var n = machine.Name;
        cim = machine[@"root\cimv2"];

        object P(uint pid, uint parent, string name, string path, string owner) => new Dictionary<string, object>
        {
            ["ProcessId"] = pid, ["ParentProcessId"] = parent, ["Name"] = name, ["Handle"] = pid.ToString(), ["ExecutablePath"] = path,
            ["CommandLine"] = path == null ? null : "\"" + path + "\"", ["KernelModeTime"] = 156_250_000ul, ["Priority"] = 8u, ["__Owner"] = owner
        };
        cim.Add("Win32_Process", P(4, 0, "System", null, null));
        cim.Add("Win32_Process", P(3120, 3088, "explorer.exe", @"C:\Windows\explorer.exe", n + @"\ada"));
        cim.Add("Win32_Process", P(4412, 3120, "notepad.exe", @"C:\Windows\System32\notepad.exe", n + @"\ada"));
        cim.Add("Win32_Process", P(5020, 3120, "cmd.exe", @"C:\Windows\System32\cmd.exe", n + @"\ada"));
        cim.Add("Win32_Process", P(5028, 5020, "conhost.exe", @"C:\Windows\System32\conhost.exe", n + @"\ada"));
        cim.Add("Win32_Process", P(6010, 3120, "Registry", null, null));
        cim.Add("Win32_Process", P(6014, 6010, "smss.exe", @"C:\Windows\System32\smss.exe", null));
        cim.Add("CIM_ProcessExecutable", new
        {
            Antecedent = $@"\\{n}\root\cimv2:CIM_DataFile.Name=""C:\\Windows\\System32\\ntdll.dll""",
            Dependent = $@"\\{n}\root\cimv2:Win32_Process.Handle=""4412""", BaseAddress = 140_714_302_423_040ul
        });

        object E(uint record, string log, double hoursAgo) => new
        {
            RecordNumber = record, Logfile = log, Type = "Error", TimeGenerated = HoursAgo(hoursAgo), EventCode = 7031u,
            InsertionStrings = new[] { "Print Spooler", "1" }, SourceName = "Service Control Manager", Message = "The Print Spooler service terminated unexpectedly."
        };
        cim.Add("Win32_NTLogEvent", E(5, "System", 2));
        cim.Add("Win32_NTLogEvent", E(6, "Application", 30));
        cim.Add("Win32_NTLogEvent", E(7, "Setup", 1));
        cim.Add("Win32_NTLogEvent", E(8, "Security", 23));

        object S(string name, string display, string state, bool pause) => new
        {
            Name = name, DisplayName = display, State = state, AcceptStop = state != "Stopped", AcceptPause = pause, StartMode = "Auto",
            StartName = "LocalSystem", ServiceType = "Share Process", ProcessId = state == "Stopped" ? 0u : 2044u, Description = display + " service"
        };
        cim.Add("Win32_Service", S("Spooler", "Print Spooler", "Running", false));
        cim.Add("Win32_Service", S("Fax", "Fax", "Stopped", false));
        cim.Add("Win32_Service", S("LanmanServer", "Server", "Running", true));
        cim.Add("Win32_DependentService", new { Antecedent = $@"\\{n}\root\cimv2:Win32_Service.Name=""Spooler""", Dependent = $@"\\{n}\root\cimv2:Win32_Service.Name=""Fax""" });

        cim.Add("Win32_ComputerSystem", new { DNSHostName = "WS-ADA", Domain = "contoso.local", DomainRole = (ushort)1, Manufacturer = "Dell Inc.", Model = "OptiPlex 7090", SystemType = "x64-based PC" });
        cim.Add("Win32_BaseBoard", new { Manufacturer = "Dell Inc.", Product = "0K240Y", SerialNumber = "/7XYZ123/CN1234/", Version = "A00" });
        cim.Add("Win32_QuickFixEngineering", new { HotFixID = "KB5034441", Description = "Security Update", Caption = "http://support.microsoft.com/?kbid=5034441", InstalledBy = @"NT AUTHORITY\SYSTEM", InstalledOn = "1/10/2024", ServicePackInEffect = "" });
        cim.Add("Win32_Processor", new { AddressWidth = (ushort)64, L2CacheSize = 2048u, L3CacheSize = 16384u, Manufacturer = "GenuineIntel", MaxClockSpeed = 2904u, Name = "Intel(R) Core(TM) i7-10700 CPU @ 2.90GHz", NumberOfLogicalProcessors = 16u, NumberOfCores = 8u, ProcessorId = "BFEBFBFF000A0655", Revision = (ushort)42501, SocketDesignation = "U3E1", UniqueId = (string)null });
        cim.Add("Win32_PerfRawData_PerfOS_Processor", new { Name = "0", PercentIdleTime = 80_000_000ul, PercentInterruptTime = 100_000ul, PercentPrivilegedTime = 5_000_000ul, PercentProcessorTime = 20_000_000ul, PercentUserTime = 15_000_000ul, Timestamp_Sys100NS = Ts });
        cim.Add("Win32_PerfRawData_PerfOS_Processor", new { Name = "_Total", PercentIdleTime = 160_000_000ul, PercentInterruptTime = 200_000ul, PercentPrivilegedTime = 10_000_000ul, PercentProcessorTime = 40_000_000ul, PercentUserTime = 30_000_000ul, Timestamp_Sys100NS = Ts });
        cim.Add("Win32_PhysicalMemoryArray", new { MaxCapacity = 134_217_728u, MemoryDevices = (ushort)4 });
        cim.Add("Win32_PhysicalMemory", new { BankLabel = "BANK 0", Capacity = 17_179_869_184ul, ConfiguredClockSpeed = 3200u, ConfiguredVoltage = 1200u, DeviceLocator = "DIMM1", Manufacturer = "Samsung", PartNumber = "M378A2K43EB1-CWE", Speed = 3200u, Tag = "Physical Memory 0" });
        cim.Add("Win32_PhysicalMemory", new { BankLabel = "BANK 1", Capacity = 17_179_869_184ul, ConfiguredClockSpeed = 3200u, ConfiguredVoltage = 1200u, DeviceLocator = "DIMM2", Manufacturer = "Samsung", PartNumber = "M378A2K43EB1-CWE", Speed = 3200u, Tag = "Physical Memory 1" });
        cim.Add("Win32_PerfRawData_PerfOS_Memory", new
        {
            AvailableBytes = 21_508_435_968ul, CacheBytes = 402_653_184ul, CacheBytesPeak = 536_870_912ul, CommittedBytes = 14_763_950_080ul, CommitLimit = 36_360_245_248ul,
            PoolNonpagedBytes = 503_316_480ul, PoolPagedBytes = 805_306_368ul, PoolPagedResidentBytes = 771_751_936ul, SystemCacheResidentBytes = 402_653_184ul,
            SystemCodeResidentBytes = 0ul, SystemCodeTotalBytes = 0ul, SystemDriverResidentBytes = 20_971_520ul, SystemDriverTotalBytes = 33_554_432ul, Timestamp_Sys100NS = Ts
        });

        object D(uint index, string model, ulong size) => new { Index = index, Availability = (ushort)3, DeviceID = @"\\.\PHYSICALDRIVE" + index, Size = size, Model = model, SerialNumber = "S4EWNX0N91234" + index, FirmwareRevision = "5B2QGXA7", InterfaceType = "SCSI", MediaType = "Fixed hard disk media" };
        cim.Add("Win32_DiskDrive", D(0, "Samsung SSD 980 PRO 512GB", 512_105_932_800));
        cim.Add("Win32_DiskDrive", D(1, "ST2000DM008-2FR102", 2_000_396_321_280));
        object Part(uint disk, uint index, ulong size, string type) => new { DeviceID = $"Disk #{disk}, Partition #{index}", DiskIndex = disk, Bootable = index == 0, PrimaryPartition = true, Size = size, StartingOffset = 1_048_576ul, Type = type, Description = type };
        cim.Add("Win32_DiskPartition", Part(0, 0, 104_857_600, "GPT: System"));
        cim.Add("Win32_DiskPartition", Part(0, 2, 511_000_000_000, "GPT: Basic Data"));
        cim.Add("Win32_DiskPartition", Part(1, 0, 2_000_396_000_000, "GPT: Basic Data"));
        cim.Add("Win32_LogicalDisk", new { DeviceID = "C:", Availability = (ushort?)null, Size = 511_000_000_000ul, StatusInfo = (ushort)3, DriveType = 3u, Description = "Local Fixed Disk", FileSystem = "NTFS", FreeSpace = 201_000_000_000ul, Name = "C:", VolumeName = "Windows" });
        cim.Add("Win32_LogicalDisk", new { DeviceID = "D:", Availability = (ushort?)null, Size = 2_000_396_000_000ul, StatusInfo = (ushort)3, DriveType = 3u, Description = "Local Fixed Disk", FileSystem = "NTFS", FreeSpace = 1_500_000_000_000ul, Name = "D:", VolumeName = "Data" });
        cim.Add("Win32_LogicalDiskToPartition", new { Antecedent = $@"\\{n}\root\cimv2:Win32_DiskPartition.DeviceID=""Disk #0, Partition #2""", Dependent = $@"\\{n}\root\cimv2:Win32_LogicalDisk.DeviceID=""C:""" });

        cim.Add("Win32_NetworkAdapter", new { Index = 1u, InterfaceIndex = 12u, AdapterTypeID = (ushort?)0, Availability = (ushort)3, MACAddress = "00:15:5D:01:02:03", Name = Nic, NetConnectionID = "Ethernet", NetConnectionStatus = (ushort)2, NetEnabled = true, PhysicalAdapter = true, Speed = 1_000_000_000ul, Status = (string)null });
        cim.Add("Win32_NetworkAdapter", new { Index = 2u, InterfaceIndex = 3u, AdapterTypeID = (ushort?)null, Availability = (ushort)3, MACAddress = (string)null, Name = "WAN Miniport (IP)", NetConnectionID = (string)null, NetConnectionStatus = (ushort?)null, NetEnabled = (bool?)null, PhysicalAdapter = false, Speed = (ulong?)null, Status = (string)null });
        cim.Add("Win32_NetworkAdapterConfiguration", new
        {
            InterfaceIndex = 12u, DefaultIPGateway = new[] { "192.0.2.1" }, Description = Nic, DHCPEnabled = true, DHCPLeaseObtained = "20240301120000.000000+060",
            DHCPLeaseExpires = "20240302120000.000000+060", DHCPServer = "192.0.2.1", DNSDomain = "contoso.local", DNSHostName = "WS-ADA",
            DNSServerSearchOrder = new[] { "192.0.2.53" }, IPAddress = new[] { "192.0.2.20", "fe80::1c2d:3e4f:5a6b:7c8d" }, IPSubnet = new[] { "255.255.255.0", "64" }, MACAddress = "00:15:5D:01:02:03"
        });
        cim.Add("Win32_NetworkAdapterConfiguration", new { InterfaceIndex = 3u, DefaultIPGateway = (string[])null, Description = "WAN Miniport (IP)", DHCPEnabled = false, IPAddress = (string[])null, MACAddress = (string)null });
        cim.Add("Win32_PerfRawData_Tcpip_NetworkInterface", new
        {
            Name = "Intel[R] Ethernet Connection [11] I219-LM", BytesReceivedPerSec = 9_876_543_210ul, BytesSentPerSec = 1_234_567_890ul, BytesTotalPerSec = 11_111_111_100ul,
            PacketsOutboundDiscarded = 0u, PacketsOutboundErrors = 0u, PacketsPerSec = 12_345_678u, PacketsReceivedDiscarded = 3u, PacketsReceivedErrors = 0u,
            PacketsReceivedNonUnicastPerSec = 45_678u, PacketsReceivedPerSec = 8_000_000u, PacketsReceivedUnicastPerSec = 7_954_322u, PacketsReceivedUnknown = 0u,
            PacketsSentNonUnicastPerSec = 1_234u, PacketsSentPerSec = 4_345_678u, PacketsSentUnicastPerSec = 4_344_444u, Timestamp_Sys100NS = Ts
        });
        machine[@"root\WMI"].Add("MSNdis_LinkSpeed", new { InstanceName = Nic, NdisLinkSpeed = 10_000_000u, Active = true });
        cim.Add("Win32_VideoController", new
        {
            AdapterDACType = "Integrated RAMDAC", AdapterRAM = 4_293_918_720u, CurrentBitsPerPixel = 32u, CurrentHorizontalResolution = 1920u, CurrentNumberOfColors = 4_294_967_296ul,
            CurrentRefreshRate = 60u, CurrentScanMode = (ushort)4, CurrentVerticalResolution = 1080u, DeviceID = "VideoController1", DriverDate = "20231108000000.000000-000",
            DriverVersion = "31.0.15.4617", InfFilename = "oem42.inf", InfSection = "Section123", InstalledDisplayDrivers = "nvldumdx.dll", MaxRefreshRate = 144u, MinRefreshRate = 50u, Name = "NVIDIA GeForce GTX 1660 SUPER"
        });
        cim.Add("Win32_PerfRawData_TermService_TerminalServicesSession", new
        {
            Name = "RDP-Tcp 0", HandleCount = 812u, PageFaultsPerSec = 91_234u, PageFileBytes = 61_440_000ul, PageFileBytesPeak = 70_000_000ul, PercentPrivilegedTime = 3_000_000ul,
            PercentProcessorTime = 9_000_000ul, PercentUserTime = 6_000_000ul, PoolNonpagedBytes = 120_000u, PoolPagedBytes = 900_000u, PrivateBytes = 61_440_000ul, ThreadCount = 42u,
            VirtualBytes = 2_199_023_255_552ul, VirtualBytesPeak = 2_199_100_000_000ul, WorkingSet = 98_304_000ul, WorkingSetPeak = 120_000_000ul, Timestamp_Sys100NS = Ts
        });

        var ts = TerminalServicesStandIn.Server(n);
        ts.Add(new TerminalServicesSession { SessionId = 0, WindowStationName = "Services", ConnectionState = ConnectionState.Disconnected });
        ts.Add(new TerminalServicesSession { SessionId = 1, WindowStationName = "Console", ConnectionState = ConnectionState.Active, UserName = "ada", DomainName = "CONTOSO", ConnectTime = new DateTime(2024, 3, 1, 8, 0, 0) });
        ts.Add(new TerminalServicesSession { SessionId = 65536, WindowStationName = "RDP-Tcp", ConnectionState = ConnectionState.Listening });

        return new ManagementScope($@"\\{n}\root\cimv2");
    }
}
