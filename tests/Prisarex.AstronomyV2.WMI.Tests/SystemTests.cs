using System.Management;
using Microsoft.Win32;
using Prisarex.AstronomyV2.WMI.Hardware;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using Prisarex.AstronomyV2.WMI.Registry;
using Prisarex.AstronomyV2.WMI.SystemInformation;
using Prisarex.AstronomyV2.WMI.Updates;
using Prisarex.Models.V2.Enums;

namespace Prisarex.AstronomyV2.WMI.Tests;

public class SystemTests
{
    private static T Refreshed<T>(T collection) where T : IDisposable
    {
        ((dynamic)collection).Refresh();
        return collection;
    }

    [Fact]
    public void ComputerSystemInfoCollection_ReadsTheComputersIdentity()
    {
        var cs = Refreshed(new ComputerSystemInfoCollection(Workstation.New(out var m))).Data.Single();

        Assert.Equal((m.Name, "contoso.local", "Member Workstation", "Dell Inc.", "OptiPlex 7090", "x64-based PC"),
            (cs.DnsHostName, cs.Domain, SystemInfoOperation.GetDomainRole(cs.DomainRole), cs.Manufacturer, cs.Model, cs.SystemType));
    }

    [Theory]
    [InlineData(1u, 0u, "Licensed")]
    [InlineData(1u, 43_200u, "Licensed\nActivation expiration: 43200 minute(s) (30 day(s))")]
    [InlineData(2u, 2_000u, "Initial grace period\nTime remaining: 2000 minute(s) (1 day(s))")]
    [InlineData(5u, 0u, "Notification\nNotification Reason: 0x0.")]
    [InlineData(9u, 0u, "Unknown")]
    public void GetLicensingInfo_DescribesTheKeyedWindowsProduct(uint status, uint grace, string expected)
    {
        var ms = Workstation.New(out var m);
        var product = m[@"root\cimv2"].Instances("SoftwareLicensingProduct")[0];
        product["LicenseStatus"] = status;
        product["GracePeriodRemaining"] = grace;

        Assert.Equal(expected, SystemInfoOperation.GetLicensingInfo(ms));
    }

    [Fact]
    public void GetWindowsKey_DecodesTheDigitalProductId()
    {
        Workstation.New(out var m);

        Assert.Equal((Workstation.ProductKey, ""), (GeneralOperation.GetWindowsKey(m.Name), GeneralOperation.GetWindowsKey("GONE")));
    }

    [Fact]
    public void ProcessorInfoCollection_ReadsCountCoresAndSpeed()
    {
        var p = Refreshed(new ProcessorInfoCollection(Workstation.New(out _), 10.0)).Data.Single();

        Assert.Equal((1, 8, 16, true, "64"), (p.Count, p.Cores, p.LogicalProcessors, p.IsHyperThreaded, p.Architecture));
        Assert.Equal("1 processor(s) (8 core(s) w/ HyperThreading)", HardwareOperation.GetProcessorCount(10.0, p));
        Assert.Equal("0 processor(s) (0 core(s))", HardwareOperation.GetProcessorCount(5.1, new ProcessorInfo { Manufacturer = "GenuineIntel" }));
        Assert.Equal((2.9).ToString("0.00") + " GHz", HardwareOperation.GetProcessorSpeed(p.Speed - 4));
        Assert.Equal("800 MHz", HardwareOperation.GetProcessorSpeed(800));
    }

    [Fact]
    public void MemoryInfoCollection_ReadsTheModules()
    {
        var mem = Refreshed(new MemoryInfoCollection(Workstation.New(out _))).Data.Single();

        Assert.Equal((34_359_738_368L, 4, 134_217_728L, "DIMM1,DIMM2"), (mem.TotalMemory, mem.TotalSlots, mem.MaximumMemory, string.Join(",", mem.Slots.Select(s => s.SocketLabel))));
    }

    [Fact]
    public void DiskCollections_ReadDisksPartitionsAndLogicalDisks()
    {
        var ms = Workstation.New(out _);
        var disk = Refreshed(new DiskDriveInfoCollection(ms, 10.0, -1)).Data.Single();
        var parts = Refreshed(new DiskPartitionInfoCollection(ms, 0)).Data;
        var logical = Refreshed(new LogicalDiskInfoCollection(ms, "C:")).Data.Single();
        var link = Refreshed(new LogicalDiskToPartitionInfoCollection(ms)).Data.Single();

        Assert.Equal((0, DeviceAvailability.Running, "S4EWNX0N912345", 512_105_932_800L), (disk.Index, disk.Availability, disk.SerialNumber, disk.Size));
        Assert.Equal(new[] { "GPT: System", "GPT: Basic Data" }, parts.Select(p => p.Type));
        Assert.Equal((DriveStatusInfo.Enabled, DriveTypes.LocalDisk, 201_000_000_000L, "Windows"), (logical.StatusInfo, logical.DriveType, logical.FreeSpace, logical.VolumeName));
        Assert.Equal(("C:", true), (link.Dependent, link.Antecedent.Contains(parts[1].DeviceID)));
    }

    [Fact]
    public void DiskDriveInfoCollection_BeforeVersion6_ListsDisksWithoutSerialNumber()
    {
        var disk = Refreshed(new DiskDriveInfoCollection(Workstation.New(out _), 5.2)).Data.Single();

        Assert.Equal(("Samsung SSD 980 PRO 512GB", null), (disk.Model, disk.SerialNumber));
    }

    [Fact]
    public void UsageCollections_ReadProcessorAndMemoryCounters()
    {
        var ms = Workstation.New(out _);
        var cpus = Refreshed(new LogicalProcessorInfoCollection(ms)).Data;
        var mem = Refreshed(new MemoryUsageInfoCollection(ms)).Data.Single();

        Assert.Equal(new[] { "0", "_Total" }, cpus.Select(c => c.Name));
        Assert.Equal((160_000_000L, 133_500_000_000_000_000UL), (cpus[1].PercentIdleTime, cpus[1].TimestampSys100Ns));
        Assert.Equal((21_508_435_968L, 36_360_245_248L), (mem.AvailableBytes, mem.CommitLimit));
    }

    [Fact]
    public void NetworkCollections_ReadAdaptersConfigurationStatisticsAndLinkSpeed()
    {
        var ms = Workstation.New(out var m);
        var adapter = Refreshed(new NetworkAdapterInfoCollection(ms, 10.0)).Data.Single();
        var config = Refreshed(new NetworkAdapterConfigInfoCollection(ms, adapter.InterfaceIndex)).Data.Single();
        var stats = Refreshed(new NetworkStatisticInfoCollection(ms, "Intel[R] Ethernet Connection [11] I219-LM")).Data.Single();

        Assert.Equal(("Ethernet", DeviceAvailability.Running, true, 1_000_000_000L), (adapter.NetConnectionID, adapter.Availability, adapter.PhysicalAdapter, adapter.Speed));
        Assert.Equal(("192.0.2.20", "192.0.2.54", new DateTime(2024, 3, 1, 8, 0, 0)), (config.IPAddress[0], config.DnsServerSearchOrder[1], config.DhcpLeaseObtained));
        Assert.Equal((9_876_543_210L, 12_345_678), (stats.BytesReceivedPerSec, stats.PacketsPerSec));
        Assert.Equal(1_000_000_000L, HardwareOperation.GetLinkSpeedInfo(ms, m.Name, adapter.Name));
    }

    [Fact]
    public void GetHotfixes_ReadsTheInstalledUpdates()
    {
        var hotfix = UpdateOperation.GetHotfixes(new ManagementObjectSearcher(Workstation.New(out _), new WqlObjectQuery("SELECT * FROM Win32_QuickFixEngineering"))).Single();

        Assert.Equal(("KB5034441", "Security Update", "1/10/2024"), (hotfix.HotFixID, hotfix.Description, hotfix.InstalledOn));
    }

    [Fact]
    public void OperatingSystem_StaticAndDynamicValues()
    {
        var ms = Workstation.New(out var m);
        var os = OperatingSystemOperation.GetStaticOsValues(m.Name, ms);
        var dyn = Refreshed(new OperatingSystemDynamicCollection(ms)).Data.Single();

        Assert.Equal(("64-bit", "Microsoft Windows 10 Pro", 10.0, "10.0.19045", "English - US", 33_311_668L),
            (os.Architecture, os.Caption, os.Version, os.FullVersion, os.Language, os.TotalPhysicalMemory));
        Assert.Equal(new DateTime(2023, 1, 15, 8, 30, 0, DateTimeKind.Utc), os.InstallDate.ToUniversalTime());
        Assert.Equal((21_004_332L, 20_551_420L), (dyn.FreePhysicalMemory, dyn.FreeVirtualMemory));
    }

    [Fact]
    public void GetStaticOsValues_WithoutOSArchitecture_ReadsTheRest()
    {
        var ms = Workstation.New(out var m);
        var os = m[@"root\cimv2"].Instances("Win32_OperatingSystem")[0];
        var xp = os.Properties.Cast<PropertyData>().Where(p => p.Name != "OSArchitecture").ToDictionary(p => p.Name, p => p.Value);
        (xp["Version"], xp["CSDVersion"]) = ("5.1.2600", "Service Pack 3");
        m[@"root\cimv2"].Remove(os);
        m[@"root\cimv2"].Add("Win32_OperatingSystem", xp);

        var info = OperatingSystemOperation.GetStaticOsValues(m.Name, ms);
        Assert.Equal(("32-bit", 5.1, "Service Pack 3"), (info.Architecture, info.Version, info.ServicePack));
    }

    [Theory]
    [InlineData(1031, "German")]
    [InlineData(2060, "French - Belgian")]
    [InlineData(4096, "")]
    public void GetOsLanguage_KnownCodesThenTheRegistry(int code, string language)
    {
        var ms = Workstation.New(out var m);

        Assert.Equal(language, OperatingSystemOperation.GetOsLanguage(m.Name, ms, code));
    }

    [Fact]
    public void Registry_ListsSubkeysAndValues()
    {
        var ms = Workstation.New(out var m);

        Assert.Equal(new[] { "English_US", "French_Belgian" }, RegistryOperation.GetRegistrySubKeyList(RegistryHive.LocalMachine, @"SYSTEM\CurrentControlSet\Control\ContentIndex\Language", m.Name, ms));
        Assert.Null(RegistryOperation.GetRegistrySubKeyList(RegistryHive.LocalMachine, @"SOFTWARE\Nothing", m.Name, ms));
        var values = RegistryOperation.GetRegistryValueList(RegistryHive.LocalMachine, Workstation.CurrentVersion, m.Name, ms);
        Assert.Equal("ProductName=Windows 10 Pro|SystemRoot=C:\\Windows|InstallDate=1673771400", string.Join("|", values.Skip(1).Take(3).Select(v => v[0] + "=" + v[1])));
    }

    [Theory]
    [InlineData("ProductName", RegType.RegSz, "Windows 10 Pro")]
    [InlineData("SystemRoot", RegType.RegExpandSz, @"C:\Windows")]
    [InlineData("InstallDate", RegType.RegDword, "1673771400")]
    [InlineData("Languages", RegType.RegMultiSz, "en-US, de-DE")]
    [InlineData("ProductName", RegType.RegDword, "Error retrieving value")]
    [InlineData("Missing", RegType.RegSz, "Error retrieving value")]
    public void GetRegistryValue_ReadsEachValueType(string name, RegType type, string expected)
    {
        var ms = Workstation.New(out var m);

        Assert.Equal(expected, RegistryOperation.GetRegistryValue(m.Name, ms, RegistryHive.LocalMachine, Workstation.CurrentVersion, name, type));
    }

    [Fact]
    public void GetRegistryValue_DecodesBinaryAsAscii()
    {
        var ms = Workstation.New(out var m);
        m.SetRegistryValue(Workstation.Hklm, Workstation.CurrentVersion, "Tag", new byte[] { 0x57, 0x53, 0xFF });

        Assert.Equal("WS?", RegistryOperation.GetRegistryValue(m.Name, ms, RegistryHive.LocalMachine, Workstation.CurrentVersion, "Tag", RegType.RegBinary));
    }

    [Fact]
    public void Connect_GivesAConnectedScopeOrTheReason()
    {
        Workstation.New(out var m);
        WmiStandIn.Machine("localhost");
        var password = new System.Security.SecureString();

        var remote = GeneralOperation.Connect(m.Name, @"CONTOSO\ada", password);
        var local = GeneralOperation.Connect("localhost", @"CONTOSO\ada", password);
        var gone = GeneralOperation.Connect("GONE", @"CONTOSO\ada", password);

        Assert.Equal((true, @"CONTOSO\ada", true, (string)null), (remote.Manage.IsConnected, remote.Manage.Options.Username, local.Manage.IsConnected, local.Manage.Options.Username));
        Assert.False(gone.Manage.IsConnected);
        Assert.Contains("RPC server is unavailable", gone.Messages);
    }

    [Fact]
    public void GetFileDescription_ReadsTheVersionResource()
    {
        Assert.Equal(("Prisarex.AstronomyV2.WMI", ""), (GeneralOperation.GetFileDescription(typeof(GeneralOperation).Assembly.Location), GeneralOperation.GetFileDescription("/nowhere/x.exe")));
    }
}
