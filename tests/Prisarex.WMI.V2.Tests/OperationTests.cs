using System.Management;
using Prisarex.Models.V2.Enums;
using Prisarex.Models.V2.Hardware.Processor;
using Prisarex.WMI.V2.Hardware;
using Prisarex.WMI.V2.Processes;
using Prisarex.WMI.V2.Services;
using Prisarex.WMI.V2.Sessions;
using Prisarex.WMI.V2.SystemInformation;
using Prisarex.WMI.V2.Updates;

namespace Prisarex.WMI.V2.Tests;

public class OperationTests
{
    private static uint[] Pids(HeldNamespace cim) => cim.Instances("Win32_Process").Select(p => (uint)p["ProcessId"]).ToArray();

    [Fact]
    public void Process_OwnerPriorityAndDebugger()
    {
        var ms = Machine.New(out var cim);

        Assert.Equal(("ada", "SYSTEM", ""), (ProcessOperation.GetProcessOwner(ms, 4412), ProcessOperation.GetProcessOwner(ms, 4), ProcessOperation.GetProcessOwner(ms, 9999)));
        ProcessOperation.SetProcessPriority(ms, 4412, SetProcessPriority.High);
        Assert.Equal(13u, cim.Instances("Win32_Process").Single(p => (uint)p["ProcessId"] == 4412)["Priority"]);
        Assert.Equal("The path specified does not exist.", ProcessOperation.AttachDebugger(ms, 4412));
        cim.Machine.SetRegistryValue(0x80000002, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AeDebug", "Debugger", "vsjitdebugger.exe -p %ld");
        Assert.Equal("", ProcessOperation.AttachDebugger(ms, 4412));
    }

    [Fact]
    public void Process_ExecuteStartsTheProgram()
    {
        var ms = Machine.New(out var cim);

        Assert.Equal("ok", ProcessOperation.ExecuteProcess(ms, @"C:\Windows\System32\notepad.exe"));
        Assert.Equal(2, cim.Instances("Win32_Process").Count(p => "notepad.exe".Equals(p["Name"])));
        Assert.Equal("Invalid Parameter", ProcessOperation.ExecuteProcess(ms, ""));
        Assert.Equal("The path provided resulted in an error!", ProcessOperation.ExecuteProcess(new ManagementScope(@"\\GONE\root\cimv2"), "notepad.exe"));
    }

    [Theory]
    [InlineData(4412, ProcessGrouping.Single, new uint[] { 4, 3120, 5020, 5028, 6010, 6014 })]
    // The tree below 3120, not 3120 itself; a child without an executable path ends, its own children are not searched.
    [InlineData(3120, ProcessGrouping.GroupAndSubs, new uint[] { 4, 3120, 6014 })]
    [InlineData(0, ProcessGrouping.GroupAndSubs, new uint[] { 4, 3120, 4412, 5020, 5028, 6010, 6014 })]
    public void Process_KillEndsTheProcessOrTheTreeBelow(int id, ProcessGrouping grouping, uint[] left)
    {
        var ms = Machine.New(out var cim);
        ProcessOperation.KillProcesses(ms, id, grouping);
        Assert.Equal(left, Pids(cim));
    }

    [Fact]
    public void Service_ActionsChangeTheState()
    {
        var ms = Machine.New(out _);
        var states = new List<string>();
        void Then(Action<ManagementScope, string> action, string service)
        {
            action(ms, service);
            states.Add(ServiceOperation.GetServiceState(ms, service));
        }

        Then(ServiceOperation.PauseService, "LanmanServer");
        Then(ServiceOperation.ResumeService, "LanmanServer");
        Then(ServiceOperation.PauseService, "Spooler");
        Then(ServiceOperation.StopService, "Spooler");
        Then(ServiceOperation.StartService, "Fax");
        Then(ServiceOperation.StopService, "Spooler");

        // Spooler does not accept a pause, and stops only once its dependent Fax is stopped.
        Assert.Equal(["Paused", "Running", "Running", "Stopped", "Running", "Stopped"], states);
        Assert.Equal("", ServiceOperation.GetServiceState(ms, "NoSuchService"));
    }

    [Theory]
    [InlineData(0u, 0u, "Unlicensed")]
    [InlineData(1u, 0u, "Licensed")]
    [InlineData(1u, 2880u, "Licensed\nActivation expiration: 2880 minute(s) (2 day(s))")]
    [InlineData(2u, 1439u, "Initial grace period\nTime remaining: 1439 minute(s) (0 day(s))")]
    [InlineData(5u, 0xC004F009u, "Notification\nNotification Reason: 0xC004F009 (grace time expired).")]
    [InlineData(7u, 0u, "Unknown")]
    [InlineData(null, 0u, "Information Unavailable")]
    public void Licensing_StatusText(uint? status, uint grace, string expected)
    {
        var ms = Machine.New(out var cim);
        cim.Add("SoftwareLicensingProduct", new { ApplicationId = "55c92734-d682-4d71-983e-d6ec3f16059f", PartialProductKey = status == null ? null : "8V3RT", LicenseStatus = status ?? 0u, GracePeriodRemaining = grace });
        Assert.Equal(expected, SystemInfoOperation.GetLicensingInfo(ms));
    }

    [Theory]
    [InlineData(6.1, 1, 8, 16, true, "GenuineIntel", "1 processor(s) (8 core(s) w/ HyperThreading)")]
    [InlineData(5.1, 2, 4, 4, true, "GenuineIntel", "2 processor(s) (4 core(s) (or 2 core(s) w/ HyperThreading))")]
    [InlineData(6.1, 1, 8, 8, false, "AuthenticAMD", "1 processor(s) (8 core(s))")]
    [InlineData(5.1, 0, 0, 0, false, "GenuineIntel", "0 processor(s) (0 core(s))")]
    public void Processor_CountText(double os, int count, int cores, int logical, bool ht, string maker, string expected)
    {
        var proc = new ProcessorInfo { Count = count, Cores = cores, LogicalProcessors = logical, IsHyperThreaded = ht, Manufacturer = maker };
        Assert.Equal(expected, HardwareOperation.GetProcessorCount(os, proc));
    }

    [Fact]
    public void Hardware_SpeedsAndHexDates()
    {
        var ms = Machine.New(out _);
        var host = ms.Path.Path.Split('\\')[2];

        Assert.Equal(("800 MHz", "2.90 GHz"), (HardwareOperation.FormatProcessorSpeed(800), HardwareOperation.FormatProcessorSpeed(2904)));
        Assert.Equal((1_000_000_000L, 0L), (HardwareOperation.GetLinkSpeedInfo(ms, host, Machine.Nic), HardwareOperation.GetLinkSpeedInfo(ms, host, "Wi-Fi")));
        Assert.Equal(new DateTime(2024, 1, 10, 0, 0, 0, DateTimeKind.Utc), UpdateInfoOperation.ConvertFileTimeToDateTime("1da4357f4418000"));
    }

    [Fact]
    public void Sessions_ConnectedOrRdpOnes()
    {
        var ms = Machine.New(out _);
        var host = ms.Path.Path.Split('\\')[2];

        var sessions = SessionInfoOperation.GetSessions(ms, host);

        Assert.Equal(["1 Console Active CONTOSO\\ada", "65536 RDP-Tcp Listening "], sessions.Select(s => $"{s.SessionId} {s.WindowStationName} {s.ConnectionState} {s.UserAccount}"));
        Assert.Empty(SessionInfoOperation.GetSessions(ms, "GONE"));
    }
}
