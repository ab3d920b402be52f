using System.Management;
using Prisarex.AstronomyV2.WMI.Processes;
using Prisarex.Models.V2.Enums;

namespace Prisarex.AstronomyV2.WMI.Tests;

public class ProcessTests
{
    private static uint[] Pids(HeldMachine m) =>
        m[@"root\cimv2"].Instances("Win32_Process").Select(p => (uint)p["ProcessId"]).ToArray();

    [Fact]
    public void ProcessDataCollection_ListsTheSelectedColumnsOfEveryProcess()
    {
        var config = new ProcessDataConfig { Name = true, ProcessId = true, ParentProcessId = true, ExecutablePath = true, KernelModeTime = true };
        var list = new ProcessDataCollection(Workstation.New(out _), config);
        list.Refresh();

        Assert.Equal(6, list.Data.Count);
        var explorer = list.Data.Single(p => p.ProcessId == 3120);
        Assert.Equal(("explorer.exe", 3088, @"C:\Windows\explorer.exe", 156_253_120L), (explorer.Name, explorer.ParentProcessId, explorer.ExecutablePath, explorer.KernelModeTime));
        Assert.Null(explorer.CommandLine);
    }

    [Fact]
    public void ProcessDataCollection_WithAPid_ListsThatProcessOnly()
    {
        var list = new ProcessDataCollection(Workstation.New(out _), new ProcessDataConfig { Name = true }, 4412);
        list.Refresh();

        Assert.Equal("notepad.exe", Assert.Single(list.Data).Name);
    }

    [Theory]
    [InlineData(3120, "ada")]
    [InlineData(4, "SYSTEM")]
    [InlineData(9999, "")]
    public void GetProcessOwner_GivesTheUserOrSystemOrNothing(int pid, string owner)
    {
        Assert.Equal(owner, ProcessOperation.GetProcessOwner(Workstation.New(out _), pid));
    }

    [Fact]
    public void SetProcessPriority_ChangesTheProcessPriority()
    {
        var ms = Workstation.New(out var m);
        ProcessOperation.SetProcessPriority(ms, 4412, SetProcessPriority.High);

        Assert.Equal(13u, m[@"root\cimv2"].Instances("Win32_Process").Single(p => (uint)p["ProcessId"] == 4412)["Priority"]);
    }

    [Fact]
    public void AttachDebugger_ReportsTheMethodsFailureCode()
    {
        var ms = Workstation.New(out var m);
        Assert.Equal("The path specified does not exist.", ProcessOperation.AttachDebugger(ms, 4412));

        m.SetRegistryValue(Workstation.Hklm, Workstation.CurrentVersion + @"\AeDebug", "Debugger", @"C:\Windows\System32\vsjitdebugger.exe -p %ld -e %ld");
        Assert.Equal("", ProcessOperation.AttachDebugger(ms, 4412));
    }

    [Fact]
    public void KillProcesses_EndsOneProcessOrTheChildrenTree()
    {
        var ms = Workstation.New(out var m);
        ProcessOperation.KillProcesses(ms, 4412, ProcessGrouping.Single);
        Assert.Equal(new uint[] { 0, 4, 3120, 5020, 5028 }, Pids(m));

        ProcessOperation.KillProcesses(ms, 3120, ProcessGrouping.WithChildren);
        Assert.Equal(new uint[] { 0, 4, 3120 }, Pids(m));
    }

    [Theory]
    [InlineData(@"C:\Windows\System32\calc.exe", false, "", @"C:\Windows\System32\calc.exe")]
    [InlineData("calc.exe", true, "", "cmd /c \"start calc.exe\"")]
    [InlineData("", false, "Invalid Parameter", null)]
    public void ExecuteProcess_StartsTheProgramOrReportsTheReturnCode(string path, bool newWindow, string message, string commandLine)
    {
        var ms = Workstation.New(out var m);

        Assert.Equal(message, ProcessOperation.ExecuteProcess(ms, path, newWindow));
        Assert.Equal(commandLine, m[@"root\cimv2"].Instances("Win32_Process").Skip(6).SingleOrDefault()?["CommandLine"]);
    }

    [Fact]
    public void ExecuteProcess_OnAnUnreachableMachine_SaysSo()
    {
        Assert.Equal("The path provided resulted in an error!", ProcessOperation.ExecuteProcess(new ManagementScope(@"\\GONE\root\cimv2"), "calc.exe", false));
    }

    [Fact]
    public void ProcessPerfDataCollection_ReadsTheRawCountersOfOneProcess()
    {
        var config = new ProcessPerfDataConfig { Name = true, IDProcess = true, PercentProcessorTime = true, WorkingSetPrivate = true, ThreadCount = true, Timestamp_Sys100NS = true };
        var perf = new ProcessPerfDataCollection(Workstation.New(out _), config, 10.0, 3120);
        perf.Refresh();

        var p = Assert.Single(perf.Data);
        Assert.Equal(("explorer", 31_250_000L, 61_440_000L, 77, 133_500_000_000_000_000UL), (p.Name, p.PercentProcessorTime, p.WorkingSetPrivate, p.ThreadCount, p.TimestampSys100Ns));
    }

    [Fact]
    public void ThreadInfoCollection_ListsTheThreadsOfOneProcess()
    {
        var threads = new ThreadInfoCollection(Workstation.New(out _), idProcess: "3120");
        threads.Refresh();

        var t = Assert.Single(threads.Data);
        Assert.Equal((3124L, 10, 5, 9_000_000L), (t.IDThread, t.PriorityCurrent, t.ThreadState, t.PercentProcessorTime));
    }

    [Theory]
    [InlineData(15_000_000, 10_000_000, 5_000_000, 0, 1, 0)]
    [InlineData(15_000_000, 20_000_000, 10_000_000, 10_000_000, 2, 25)]
    [InlineData(5_000_000, 20_000_000, 10_000_000, 10_000_000, 1, 0)]
    public void CalculatePerf100NsecTimer_IsTheBusyShareOfAllProcessors(long n2, ulong d2, long n1, ulong d1, int processors, double percent)
    {
        Assert.Equal(percent, MSPerformanceAlgorithms.CalculatePerf100NsecTimer(n2, d2, n1, d1, processors));
    }

    [Fact]
    public void PerformanceAlgorithms_GiveIdleInverseRateAndElapsedSeconds()
    {
        Assert.Equal(80, MSPerformanceAlgorithms.CalculatePerf100NsecTimerInv(4_000_000, 20_000_000, 2_000_000, 10_000_000), 6);
        Assert.Equal(250, MSPerformanceAlgorithms.CalculatePerfCounter(1_500, 30_000_000, 1_000, 10_000_000, 10_000_000));
        Assert.Equal(3600UL, MSPerformanceAlgorithms.CalculatePerfElapsedTime(36_000_000_000, 0, 10_000_000));
        Assert.Equal(0UL, MSPerformanceAlgorithms.CalculatePerfElapsedTime(1, 0, 0));
    }
}
