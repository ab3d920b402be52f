using System.Management;
using Prisarex.Models.V2.Enums;
using Prisarex.Models.V2.Processes;
using Prisarex.WMI.Framework.V2;
using Prisarex.WMI.V2.Events;
using Prisarex.WMI.V2.Hardware.Disk;
using Prisarex.WMI.V2.Hardware.Memory;
using Prisarex.WMI.V2.Hardware.Network;
using Prisarex.WMI.V2.Hardware.Processor;
using Prisarex.WMI.V2.Hardware.Video;
using Prisarex.WMI.V2.Processes;
using Prisarex.WMI.V2.Services;
using Prisarex.WMI.V2.Sessions;
using Prisarex.WMI.V2.SystemInformation;
using Prisarex.WMI.V2.Updates;

namespace Prisarex.WMI.V2.Tests;

public class ProviderTests
{
    /// <summary>What the constructor already pulled (Update(UpdateType.Pull)).</summary>
    private static string Held<T>(IWmiPullModelBase<T> p, Func<T, object> show) => string.Join(" | ", p.Results.Select(show));

    /// <summary>What a Refresh pulls (providers whose constructor only sets the query).</summary>
    private static string Pulled<T>(IWmiPullModelBase<T> p, Func<T, object> show)
    {
        p.Refresh();
        return Held(p, show);
    }

    private static string Pull(ManagementScope ms, string provider) => provider switch
    {
        "Processes" => Pulled(new ProcessDataInfoProvider(ms, new ProcessDataConfig { Name = true, ProcessId = true, ExecutablePath = true }, 4412),
            p => $"{p.ProcessId} {p.Name} {p.ExecutablePath} {p.CommandLine ?? "-"}"),
        "Modules" => Pulled(new ModuleInfoProvider(ms), m => $"{m.ProcessId} {m.FilePath} {m.BaseAddress}"),
        "Services" => Pulled(new ServiceInfoProvider(ms, "Print Spooler"), s => $"{s.Name} {s.State} {s.AcceptStop} {s.AcceptPause} {s.ProcessId}"),
        "Dependents" => Pulled(new ServiceInfoProvider(ms, "Spooler", ServiceGrouping.Antecedent), s => $"{s.Name} {s.State}"),
        "SystemInfo" => Pulled(new SystemInfoProvider(ms), s => $"{s.DnsHostName} {s.Domain} {s.DomainRole} {s.Model} {s.SystemType}"),
        "BaseBoard" => Pulled(new BaseBoardProvider(ms), b => $"{b.Manufacturer} {b.Product} {b.SerialNumber}"),
        "Updates" => Pulled(new UpdateInfoProvider(ms), u => $"{u.HotFixId} {u.InstalledOn} {u.InstalledBy}"),
        "Processor" => Pulled(new ProcessorInfoProvider(ms), p => $"{p.Count} {p.Cores} {p.LogicalProcessors} {p.IsHyperThreaded} {p.Architecture} {p.Speed} {p.L3CacheSize}"),
        "LogicalProcessors" => Pulled(new LogicalProcessorInfoProvider(ms), p => $"{p.Name} {p.PercentProcessorTime} {p.TimestampSys100Ns}"),
        "NetworkConfig" => Pulled(new NetworkAdapterConfigurationInfoProvider(ms, 12),
            c => $"{c.InterfaceIndex} {c.DhcpEnabled} {string.Join(",", c.IpAddress)} {c.DhcpLeaseObtained:yyyy-MM-dd} {c.MacAddress}"),
        "Video" => Pulled(new VideoDriverInfoProvider(ms), v => $"{v.Name} {v.CurrentHorizontalResolution}x{v.CurrentVerticalResolution} {v.CurrentScanMode} {v.DriverDate:yyyy-MM-dd}"),
        "SessionPerformance" => Pulled(new SessionPerformanceInfoProvider(ms, "RDP-Tcp 0"), s => $"{s.Name} {s.HandleCount} {s.ThreadCount} {s.WorkingSet}"),
        "Memory" => Held(new MemoryInfoProvider(ms), m => $"{m.MaximumMemory} {m.TotalSlots} {m.TotalMemory} {string.Join(",", m.Slots.Select(s => s.DeviceLocator))}"),
        "MemoryUsage" => Held(new MemoryUsageInfoProvider(ms), m => $"{m.AvailableBytes} {m.CommittedBytes} {m.TimestampSys100Ns}"),
        "DiskDrive" => Held(new DiskDriveInfoProvider(ms, 10.0, 1), d => $"{d.Index} {d.Availability} {d.Size} {d.Model}"),
        "Partitions" => Held(new DiskPartitionInfoProvider(ms, 0), p => $"{p.DeviceId} {p.Bootable}"),
        "LogicalDisk" => Held(new LogicalDiskInfoProvider(ms, "C:"), d => $"{d.DeviceId} {d.DriveType} {d.StatusInfo} {d.FileSystem} {d.FreeSpace}"),
        "DiskToPartition" => Held(new LogicalDiskToPartitionInfoProvider(ms), l => $"{l.DeviceId} -> {l.Drive}"),
        "NetworkAdapters" => Held(new NetworkAdapterInfoProvider(ms), a => $"{a.InterfaceIndex} {a.NetConnectionId} {a.Availability} {a.Speed} {a.PhysicalAdapter}"),
        "NetworkStatistics" => Held(new NetworkStatisticInfoProvider(ms, "Intel[R] Ethernet Connection [11] I219-LM"), s => $"{s.BytesReceivedPerSec} {s.BytesSentPerSec} {s.PacketsReceivedDiscarded}"),
        _ => throw new ArgumentException(provider)
    };

    [Theory]
    [InlineData("Processes", @"4412 notepad.exe C:\Windows\System32\notepad.exe -")]
    [InlineData("Modules", @"4412 C:\Windows\System32\ntdll.dll 140714302423040")]
    [InlineData("Services", "Spooler Running True False 2044")]
    [InlineData("Dependents", "Fax Stopped")]
    [InlineData("SystemInfo", "WS-ADA contoso.local 1 OptiPlex 7090 x64-based PC")]
    [InlineData("BaseBoard", "Dell Inc. 0K240Y /7XYZ123/CN1234/")]
    [InlineData("Updates", @"KB5034441 1/10/2024 NT AUTHORITY\SYSTEM")]
    [InlineData("Processor", "1 8 16 True 64 2904 16384")]
    [InlineData("LogicalProcessors", "0 20000000 133500000000000000 | _Total 40000000 133500000000000000")]
    [InlineData("NetworkConfig", "12 True 192.0.2.20,fe80::1c2d:3e4f:5a6b:7c8d 2024-03-01 00:15:5D:01:02:03")]
    [InlineData("Video", "NVIDIA GeForce GTX 1660 SUPER 1920x1080 Noninterlaced 2023-11-08")]
    [InlineData("SessionPerformance", "RDP-Tcp 0 812 42 98304000")]
    [InlineData("Memory", "134217728 4 34359738368 DIMM1,DIMM2")]
    [InlineData("MemoryUsage", "21508435968 14763950080 133500000000000000")]
    [InlineData("DiskDrive", "1 Running 2000396321280 ST2000DM008-2FR102")]
    [InlineData("Partitions", "Disk #0, Partition #0 True | Disk #0, Partition #2 False")]
    [InlineData("LogicalDisk", "C: LocalDisk Enabled NTFS 201000000000")]
    [InlineData("DiskToPartition", "Disk #0, Partition #2 -> C:")]
    [InlineData("NetworkAdapters", "12 Ethernet Running 1000000000 True")]
    [InlineData("NetworkStatistics", "9876543210 1234567890 3")]
    public void Provider_PullsWhatTheMachineHolds(string provider, string expected)
    {
        Assert.Equal(expected, Pull(Machine.New(out _), provider));
    }

    [Fact]
    public void Events_LastDayOfTheThreeLogs_OrOneRecord()
    {
        var ms = Machine.New(out _);

        var day = new EventInfoProvider(ms);
        Assert.Equal([5, 8], day.Results.Select(e => e.RecordNumber).Order());

        var one = Assert.Single(new EventInfoProvider(ms, 6).Results);
        Assert.Equal(("Application", 7031, "Print Spooler"), (one.LogFile, one.EventCode, one.InsertionStrings[0]));
        Assert.InRange(DateTime.Now - one.TimeGenerated, TimeSpan.FromHours(29.9), TimeSpan.FromHours(30.1));
    }

    [Fact]
    public void DiskDrive_SelectsTheSerialNumberOnceAndOnlyFromVersionSix()
    {
        var ms = Machine.New(out _);

        Assert.DoesNotContain("SerialNumber", new DiskDriveInfoProvider(ms, 5.2).QueryBuilder.Query);
        Assert.Single(new DiskDriveInfoProvider(ms, 10.0).QueryBuilder.Properties, p => p.WmiPropertyName == "SerialNumber");
    }

    [Fact]
    public void Services_AnAssociationGroupingWithoutAName_Throws()
    {
        Assert.Throws<Exception>(() => new ServiceInfoProvider(Machine.New(out _), "", ServiceGrouping.Dependent));
    }
}
