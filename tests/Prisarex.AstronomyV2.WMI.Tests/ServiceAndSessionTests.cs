using System.Management;
using Cassia;
using Prisarex.AstronomyV2.WMI.Services;
using Prisarex.AstronomyV2.WMI.Sessions;
using Prisarex.Models.V2.Enums;

namespace Prisarex.AstronomyV2.WMI.Tests;

public class ServiceAndSessionTests
{
    [Theory]
    [InlineData("", ServiceGrouping.All, "Print Spooler,Fax,Server")]
    [InlineData("Print Spooler", ServiceGrouping.All, "Print Spooler")]
    [InlineData("Spooler", ServiceGrouping.Antecedent, "Fax")]
    [InlineData("Fax", ServiceGrouping.Dependent, "Print Spooler")]
    public void ServiceInfoCollection_ListsServicesOrTheirDependents(string name, ServiceGrouping grouping, string expected)
    {
        var services = new ServiceInfoCollection(Workstation.New(out _), name, grouping);
        services.Refresh();

        Assert.Equal(expected, string.Join(",", services.Data.Select(s => s.DisplayName)));
    }

    [Fact]
    public void ServiceInfoCollection_ReadsEveryColumn()
    {
        var services = new ServiceInfoCollection(Workstation.New(out _), "Server");
        services.Refresh();

        var s = Assert.Single(services.Data);
        Assert.Equal((true, true, "Server service", 2044, "Auto", "LocalSystem", "Running", "Share Process"),
            (s.AcceptPause, s.AcceptStop, s.Description, s.ProcessId, s.StartMode, s.StartName, s.State, s.ServiceType));
    }

    [Fact]
    public void ServiceActions_ChangeTheStateThatGetServiceStateReads()
    {
        var ms = Workstation.New(out _);
        var states = new List<string>();
        foreach (var action in new Action<ManagementScope, string>[] { ServiceOperation.PauseService, ServiceOperation.ResumeService, ServiceOperation.StopService, ServiceOperation.StartService })
        {
            action(ms, "Server");
            states.Add(ServiceOperation.GetServiceState(ms, "Server"));
        }

        Assert.Equal(new[] { "Paused", "Running", "Stopped", "Running" }, states);
    }

    [Fact]
    public void ServiceActions_RefusedByTheService_LeaveItsState()
    {
        var ms = Workstation.New(out _);
        ServiceOperation.PauseService(ms, "Print Spooler");
        ServiceOperation.ResumeService(ms, "Fax");

        Assert.Equal(("Running", "Stopped", ""), (ServiceOperation.GetServiceState(ms, "Print Spooler"), ServiceOperation.GetServiceState(ms, "Fax"), ServiceOperation.GetServiceState(ms, "Nothing")));
    }

    [Fact]
    public void GetSessions_ListsUserAndRdpSessions()
    {
        var ms = Workstation.New(out var m);
        var sessions = SessionsOperation.GetSessions(ms, m.Name);

        Assert.Equal(new[] { 1, 65536, 2 }, sessions.Select(s => s.SessionId));
        var bob = sessions[2];
        Assert.Equal(("CONTOSO\\bob", "Active", "LAPTOP7", "RDP-Tcp#0", TimeSpan.FromMinutes(3)), (bob.UserAccount, bob.ConnectionState, bob.ClientName, bob.WindowStationName, bob.IdleTime));
        Assert.Null(sessions[1].UserAccount);
    }

    [Fact]
    public void GetSessions_OnAnUnreachableServer_IsEmpty()
    {
        Assert.Empty(SessionsOperation.GetSessions(Workstation.New(out _), "GONE"));
    }

    [Fact]
    public void SessionPerformanceInfoCollection_ReadsTheSessionCounters()
    {
        var perf = new SessionPerformanceInfoCollection(Workstation.New(out _), "RDP-Tcp 0");
        perf.Refresh();

        var p = Assert.Single(perf.Data);
        Assert.Equal(("RDP-Tcp 0", "OutputBytes".Length, "WorkingSetPeak".Length, 133_500_000_000_000_000UL), (p.Name, p.OutputBytes, p.WorkingSetPeak, p.TimestampSys100Ns));
    }
}
