using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using Cassia;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Sessions.Commands;
using Prisarex.AstronomyV2.UI.Controls.Sessions.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Sessions.Models;
using Prisarex.AstronomyV2.UI.Helpers;
using Prisarex.AstronomyV2.WMI;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using Prisarex.AstronomyV2.WMI.Sessions;

namespace Prisarex.AstronomyV2.UI.Controls.Sessions.ViewModels
{
    /// <summary>
    /// Sessions tab view model. Sessions come from Terminal Services on the target (one row per
    /// session id), their counters from Win32_PerfRawData_TermService_TerminalServicesSession,
    /// whose instance names are the window station names with '#' written as a space.
    /// </summary>
    public class SessionControlViewModel : TabContentControlViewModelBase<SessionModel>
    {
        private readonly SessionPerformanceInfoCollection _sessionPerfCollection;
        private Dictionary<string, SessionPerformanceInfo> _previousPerf = new Dictionary<string, SessionPerformanceInfo>();
        private string _statusBarTotalSessionsText = "0";

        public event EventHandler EndRemoteConnection;
        public event EventHandler SendMessage;

        public string StatusBarTotalSessionsText
        {
            get { return _statusBarTotalSessionsText; }
            set { SetValue("StatusBarTotalSessionsText", ref _statusBarTotalSessionsText, ref value, null); }
        }

        public ContextMenuCommand ContextMenuCmd { get; set; }

        /// <summary>
        /// The machine name that passed the admin-share test during connection.
        /// </summary>
        private static string Machine
        {
            get { return App.GlobalVars.PreferredMachineName; }
        }

        public SessionControlViewModel(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            MScope = ms;
            OSstatic = osstatic;
            ContextMenuCmd = new ContextMenuCommand(this);
            _sessionPerfCollection = new SessionPerformanceInfoCollection(MScope);
        }

        public override void UpdateUI(object state)
        {
            if (PrimaryViewItems != null)
            {
                if (IsFirstLoad)
                {
                    try
                    {
                        CurrentViewItem = null;
                        IsFirstLoad = false;
                        OnFirstLoad(this, null);
                    }
                    catch
                    {
                        //skip
                    }
                    OnFirstLoadCompleted(this, null);
                }
                else if (IsControlInFocus)
                {
                    UpdateSort();
                }
                StatusBarTotalSessionsText = RecordCount.ToString();
                base.UpdateUI(null);
                OnUpdated(this, null);
            }
        }

        public override void ProcessDataAsync(object state)
        {
            if (IsFirstLoad || IsControlInFocus)
            {
                try
                {
                    ResetStatusMarkers();
                    RecordCount = 0;
                    List<SessionInfo> sessions = SessionsOperation.GetSessions(MScope, Machine);
                    _sessionPerfCollection.Refresh();
                    var perf = new Dictionary<string, SessionPerformanceInfo>();
                    foreach (SessionPerformanceInfo p in _sessionPerfCollection.Data)
                        if (p.Name != null) perf[p.Name.ToLower()] = p;
                    foreach (SessionInfo session in sessions)
                    {
                        try
                        {
                            SessionModel row = PrimaryViewItems.FirstOrDefault(s => s.SessionId == session.SessionId);
                            if (row == null)
                            {
                                row = new SessionModel { SessionId = session.SessionId };
                                PrimaryViewItems.Add(row);
                            }
                            row.UserAccount = session.UserAccount;
                            row.ClientName = session.ClientName;
                            row.WindowStationName = session.WindowStationName;
                            row.ClientIP = Machine;
                            row.ConnectionState = session.ConnectionState;
                            row.ConnectionStateTooltip = SessionController.GetTooltip(session.ConnectionState);
                            row.ConnectTime = session.ConnectTime.HasValue ? session.ConnectTime.Value.ToString() : "(none)";
                            row.IdleTime = DateHelper.ConvertHms(session.IdleTime.TotalSeconds);
                            SessionPerformanceInfo current;
                            string perfName = (session.WindowStationName ?? "").Replace('#', ' ').ToLower();
                            if (perf.TryGetValue(perfName, out current))
                            {
                                SessionPerformanceInfo previous;
                                row.CPU = _previousPerf.TryGetValue(perfName, out previous)
                                    ? MSPerformanceAlgorithms.CalculatePerf100NsecTimer(current.PercentProcessorTime, current.TimestampSys100Ns,
                                        previous.PercentProcessorTime, previous.TimestampSys100Ns, Math.Max(1, App.GlobalVars.LogicalProcessorCount))
                                    : 0;
                                row.WorkingSet = StringHelper.FormatUnitValue(current.WorkingSet, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                                row.HandleCount = current.HandleCount;
                                row.ThreadCount = current.ThreadCount;
                            }
                            row.IsActive = true;
                            RecordCount++;
                        }
                        catch
                        {
                        }
                    }
                    _previousPerf = perf;
                    DeleteInactiveItems();
                }
                catch
                {
                    //skip
                }
            }
            Action methodRef = state as Action;
            if (methodRef != null) methodRef();
        }

        /// <summary>
        /// Opens the send-message window for the selected session.
        /// </summary>
        public void TransmitMessage()
        {
            if (SendMessage != null && CurrentViewItem != null) SendMessage(this, EventArgs.Empty);
        }

        public void Disconnect()
        {
            WithSelectedSession("disconnect", session => session.Disconnect());
        }

        public void Logoff()
        {
            WithSelectedSession("log off", session => session.Logoff());
        }

        /// <summary>
        /// Asks first, then disconnects or logs off the selected session on its server.
        /// </summary>
        private void WithSelectedSession(string action, Action<ITerminalServicesSession> act)
        {
            SessionModel current = CurrentViewItem;
            if (current == null) return;
            var result = MessageBox.Show("Are you sure you wish to " + action + " session " + current.SessionId + " (" + current.UserAccount + ")?",
                "Session", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes) return;
            try
            {
                var manager = new TerminalServicesManager();
                using (ITerminalServer server = manager.GetRemoteServer(current.ClientIP))
                {
                    server.Open();
                    act(server.GetSession(current.SessionId));
                    server.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Session", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            UpdateUIAsync();
        }

        /// <summary>
        /// Asks first, then shuts down, restarts or logs off the whole server. When endConnection
        /// is true the machine goes away, so the tab asks its container to end the connection.
        /// </summary>
        public void ExecuteShutdownProcedure(string action, string title, ShutdownType type, bool endConnection)
        {
            var result = MessageBox.Show("Are you sure you wish to " + action.ToLower() + " \"" + Machine + "\"?", title,
                MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (result != MessageBoxResult.Yes) return;
            try
            {
                var manager = new TerminalServicesManager();
                using (ITerminalServer server = manager.GetRemoteServer(Machine))
                {
                    server.Open();
                    server.Shutdown(type);
                    server.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (endConnection && EndRemoteConnection != null) EndRemoteConnection(this, EventArgs.Empty);
        }

        public void ContextMenuContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                var row = ((FrameworkElement)e.OriginalSource).DataContext as SessionModel;
                if (row != null)
                    CurrentViewItem = row;
                else
                    e.Handled = true;
            }
            catch
            {
                e.Handled = true;
            }
        }
    }
}
