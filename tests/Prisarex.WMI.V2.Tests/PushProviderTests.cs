using System.Collections.Concurrent;
using Prisarex.Models.V2.Processes;
using Prisarex.WMI.V2.Processes;

namespace Prisarex.WMI.V2.Tests;

public class PushProviderTests
{
    [Fact]
    public void ProcessPush_RaisesAddedModifiedAndDeleted()
    {
        var events = new BlockingCollection<string>();
        using var push = new ProcessDataInfoPushProvider(Machine.New(out var cim), new ProcessDataConfig { Name = true, ProcessId = true }, 1000);
        push.ItemsAdded += (s, e) => events.Add("added " + s.Name);
        push.ItemsModified += (s, e) => events.Add("modified " + s.ProcessId);
        push.ItemsDeleted += (s, e) => events.Add("deleted " + s.ProcessId);
        string Next() => events.TryTake(out var e, 5000) ? e : "nothing";

        var calc = cim.Add("Win32_Process", new Dictionary<string, object> { ["ProcessId"] = 7220u, ["Name"] = "calc.exe", ["ParentProcessId"] = 3120u });
        Assert.Equal(("added calc.exe", 7220), (Next(), push.Results.Single().ProcessId));
        calc["Name"] = "CalculatorApp.exe";
        Assert.Equal(("modified 7220", "CalculatorApp.exe"), (Next(), push.Results.Single().Name));
        cim.Remove(calc);
        Assert.Equal(("deleted 7220", 0), (Next(), push.Results.Length));
    }

    [Fact]
    public void PerfPush_ForOneProcess_RaisesItsEventsOnly()
    {
        var events = new BlockingCollection<string>();
        var config = new ProcessPerfDataConfig { Name = true, IDProcess = true, WorkingSet = true };
        using var push = new ProcessDataPerfInfoPushProvider(Machine.New(out var cim), config, 1000, 4412);
        push.ItemsAdded += (s, e) => events.Add($"added {s.Name} {s.WorkingSet}");
        push.ItemsModified += (s, e) => events.Add("modified " + s.IDProcess);
        push.ItemsDeleted += (s, e) => events.Add("deleted " + s.IDProcess);
        string Next() => events.TryTake(out var e, 5000) ? e : "nothing";

        // The timestamps are always read: the config names them Timestamp_Sys100NS, the model TimestampSys100Ns.
        const ulong ts = 133_500_000_000_000_000;
        var explorer = cim.Add("Win32_PerfRawData_PerfProc_Process", new { Name = "explorer", IDProcess = 3120u, WorkingSet = 180_224_000ul, Timestamp_Sys100NS = ts, Timestamp_Object = ts });
        var notepad = cim.Add("Win32_PerfRawData_PerfProc_Process", new { Name = "notepad", IDProcess = 4412u, WorkingSet = 14_336_000ul, Timestamp_Sys100NS = ts, Timestamp_Object = ts });
        Assert.Equal("added notepad 14336000", Next());
        cim.Remove(explorer);
        notepad["WorkingSet"] = 15_000_000ul;
        Assert.Equal(("modified 4412", 15_000_000L), (Next(), push.Results.Single(r => r.IDProcess == 4412).WorkingSet));
        cim.Remove(notepad);
        Assert.Equal("deleted 4412", Next());
    }
}
