using System.Collections.Concurrent;
using System.Management;

namespace Prisarex.WMI.Framework.V2.Tests;

public class ServiceModel
{
    public string Name { get; set; }
    public string State { get; set; }
    public int ProcessId { get; set; }
    public bool AcceptStop { get; set; }
    public DateTime InstallDate { get; set; }
}

internal sealed class Services : WmiPullModelBase<ServiceModel, ServiceModel>
{
    public Services(ManagementScope ms) : base(ms)
    {
        QueryBuilder = new WmiQueryBuilder<ServiceModel>("Win32_Service")
            .AddProperty(s => s.Name, "Name").AddProperty(s => s.State, "State").AddProperty(s => s.ProcessId, "ProcessId")
            .AddProperty(s => s.AcceptStop, "AcceptStop").AddProperty(s => s.InstallDate, "InstallDate")
            .AddClause("StartMode = 'Auto'");
        Update();
    }
}

internal sealed class ServiceWatch : WmiPushModelBase<ServiceModel, ServiceModel>
{
    public ServiceWatch(ManagementScope ms) : base(ms) =>
        QueryBuilder = new WmiQueryBuilder<ServiceModel>("Win32_Service", true, 1).AddProperty(s => s.Name, "Name").AddProperty(s => s.State, "State");
}

public class FrameworkTests
{
    private static int _count;

    /// <summary>A fresh held machine with two services as Windows answers them.</summary>
    private static ManagementScope Machine(out HeldNamespace cim)
    {
        var m = WmiStandIn.Machine("FW" + Interlocked.Increment(ref _count));
        cim = m[@"root\cimv2"];
        cim.Add("Win32_Service", new { Name = "Spooler", State = "Running", ProcessId = 2044u, AcceptStop = true, StartMode = "Auto", InstallDate = "20230115093000.000000+000" });
        cim.Add("Win32_Service", new { Name = "Fax", State = "Stopped", ProcessId = 0u, AcceptStop = false, StartMode = "Manual", InstallDate = (string)null });
        return new ManagementScope($@"\\{m.Name}\root\cimv2");
    }

    [Fact]
    public void PullModel_MapsTheMatchingInstancesOntoModels()
    {
        using var services = new Services(Machine(out _));
        services.Pull();

        var s = Assert.Single(services.Results);
        Assert.Equal(("Spooler", "Running", 2044, true), (s.Name, s.State, s.ProcessId, s.AcceptStop));
        Assert.Equal(new DateTime(2023, 1, 15, 9, 30, 0, DateTimeKind.Utc), s.InstallDate.ToUniversalTime());
    }

    [Fact]
    public void PullModel_UpdateWithAConfig_SelectsOnlyItsTrueProperties()
    {
        using var services = new Services(Machine(out _));
        services.Update(new { Name = true, State = false, ProcessId = false, AcceptStop = false, InstallDate = false });
        services.Pull();

        Assert.Equal("SELECT Name FROM Win32_Service WHERE (StartMode = 'Auto')", services.Query);
        Assert.Equal(("Spooler", null), (services.Results[0].Name, services.Results[0].State));
    }

    [Fact]
    public void PullModel_OnAnUnreachableMachine_KeepsItsResults()
    {
        using var services = new Services(new ManagementScope(@"\\GONE\root\cimv2"));
        services.Pull();

        Assert.Empty(services.Results);
    }

    [Fact]
    public void QueryBuilder_BuildsPullAndPushQueries()
    {
        var pull = new WmiQueryBuilder<ServiceModel>("Win32_Service").AddProperty(s => s.Name, "Name").AddProperty(s => s.State, "State")
            .AddClause("State = 'Running'").AddClause("StartMode = 'Auto'");

        Assert.Equal("SELECT Name, State FROM Win32_Service WHERE (State = 'Running') AND (StartMode = 'Auto')", pull.Build());
        Assert.Equal("SELECT * FROM __InstanceOperationEvent WITHIN 5 WHERE TargetInstance ISA 'Win32_Service'", new WmiQueryBuilder<ServiceModel>("Win32_Service", true, 5).Build());
        Assert.Throws<Exception>(() => new WmiQueryBuilder<ServiceModel>("Win32_Service", true).Build());
    }

    [Fact]
    public void PushModel_RaisesAddedModifiedAndDeletedFromTheWatcher()
    {
        using var watch = new ServiceWatch(Machine(out var cim));
        var events = new BlockingCollection<string>();
        watch.CreateWatcher(m => watch.Results.FirstOrDefault(r => r.Name == m.Name));
        watch.ItemsAdded += (s, e) => events.Add("added " + s.Name + " " + s.State);
        watch.ItemsModified += (s, e) => events.Add("modified " + s.Name);
        watch.ItemsDeleted += (s, e) => events.Add("deleted " + s.Name);
        watch.Start();

        string Next() => events.TryTake(out var e, 5000) ? e : "nothing";
        var w3svc = cim.Add("Win32_Service", new { Name = "W3SVC", State = "Running" });
        Assert.Equal("added W3SVC Running", Next());
        w3svc["State"] = "Stopped";
        Assert.Equal(("modified W3SVC", "Stopped"), (Next(), watch.Results.Single().State));
        cim.Remove(w3svc);
        Assert.Equal(("deleted W3SVC", 0), (Next(), watch.Results.Length));
    }

    [Fact]
    public void PushModel_UpdateWithAnInterval_RebuildsTheWatcherQueryWithIt()
    {
        using var watch = new ServiceWatch(Machine(out _));
        watch.CreateWatcher(m => watch.Results.FirstOrDefault(r => r.Name == m.Name));

        watch.Update(7);
        Assert.Contains("WITHIN 7 ", watch.QueryBuilder.Query);
        watch.Update(new { Name = true }, 9);
        Assert.Contains("WITHIN 9 ", watch.QueryBuilder.Query);
    }
}
