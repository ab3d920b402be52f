using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Connections.Commands;
using Prisarex.AstronomyV2.UI.Controls.Connections.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Connections.Models;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using Prisarex.AstronomyV2.WMI.Processes;

namespace Prisarex.AstronomyV2.UI.Controls.Connections.ViewModels
{
    /// <summary>
    /// Connections tab view model. Each pass runs netstat -ano on the target through WMI, which
    /// writes C:\&lt;SessionGuid&gt;astronomy-netstat-temp.txt there; the file is read back over the
    /// C$ share and deleted (NetworkHelper.DeleteDataFiles removes any left at disconnect).
    /// </summary>
    public class ConnectionControlViewModel : TabContentControlViewModelBase<ConnectionModel>
    {
        private string _statusBarTotalConnectionsText = "0";

        public string StatusBarTotalConnectionsText
        {
            get { return _statusBarTotalConnectionsText; }
            set { SetValue("StatusBarTotalConnectionsText", ref _statusBarTotalConnectionsText, ref value, null); }
        }

        public MenuRelatedProcessCommand MenuRelatedProcessCmd { get; set; }
        public OpenPropertiesCommand OpenPropertiesCmd { get; set; }

        public ConnectionControlViewModel(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            MScope = ms;
            OSstatic = osstatic;
            MenuRelatedProcessCmd = new MenuRelatedProcessCommand(this);
            OpenPropertiesCmd = new OpenPropertiesCommand(this);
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
                StatusBarTotalConnectionsText = RecordCount.ToString();
                base.UpdateUI(null);
                OnUpdated(this, null);
            }
        }

        /// <summary>
        /// Reloads the connection list on first load or while the tab has focus; the Action passed
        /// as state is invoked in every case.
        /// </summary>
        public override void ProcessDataAsync(object state)
        {
            if (IsFirstLoad || IsControlInFocus)
            {
                try
                {
                    List<string> lines = ReadNetstat();
                    if (lines != null)
                    {
                        ResetStatusMarkers();
                        RecordCount = 0;
                        foreach (string[] f in ConnectionController.ParseNetstat(lines))
                        {
                            try
                            {
                                string localAddress, localPort, foreignAddress, foreignPort;
                                ConnectionController.SplitEndpoint(f[1], out localAddress, out localPort);
                                ConnectionController.SplitEndpoint(f[2], out foreignAddress, out foreignPort);
                                int pid = Convert.ToInt32(f[4]);
                                // Rows are matched by protocol, both endpoints and PID.
                                ConnectionModel row = PrimaryViewItems.FirstOrDefault(c => c.Protocol == f[0] && c.LocalAddress == localAddress
                                    && c.LocalPort.ToString() == localPort && c.ForeignAddress == foreignAddress && c.ForeignPort == foreignPort && c.PID == pid);
                                if (row == null)
                                {
                                    row = new ConnectionModel
                                    {
                                        Protocol = f[0],
                                        LocalAddress = localAddress,
                                        LocalPort = Convert.ToInt32(localPort),
                                        ForeignAddress = foreignAddress,
                                        ForeignPort = foreignPort,
                                        PID = pid
                                    };
                                    PrimaryViewItems.Add(row);
                                }
                                row.State = f[3];
                                if (string.IsNullOrEmpty(row.ProcName))
                                    row.ProcName = pid != 0 ? GetProcessName(pid) : "System Idle Process";
                                row.IsActive = true;
                                RecordCount++;
                            }
                            catch
                            {
                            }
                        }
                        DeleteInactiveItems();
                    }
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
        /// Starts netstat on the target and waits (up to 30 s) until its output can be read back
        /// over the admin share. Null when the command could not be started or no file came back.
        /// </summary>
        private List<string> ReadNetstat()
        {
            string dataFile = App.GlobalVars.SessionGuid + "astronomy-netstat-temp.txt";
            string loc = @"\\" + App.GlobalVars.PreferredMachineName + @"\C$\" + dataFile;
            string error = ProcessOperation.ExecuteProcess(MScope, @"cmd /c netstat -ano > C:\" + dataFile, false);
            if (!string.IsNullOrEmpty(error)) return null;
            for (int i = 0; i < 60; i++)
            {
                System.Threading.Thread.Sleep(500);
                try
                {
                    // netstat holds the file open while it writes, so the exclusive open fails
                    // until it has finished.
                    List<string> lines = new List<string>();
                    using (var reader = new StreamReader(new FileStream(loc, FileMode.Open, FileAccess.Read, FileShare.None)))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null) lines.Add(line);
                    }
                    File.Delete(loc);
                    return lines;
                }
                catch (IOException)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// The Processes tab's name for the PID; "" until that tab has it, so the next pass asks
        /// again.
        /// </summary>
        private static string GetProcessName(int pid)
        {
            var dispatcher = App.GlobalVars.TabViewDispatcher;
            return dispatcher == null ? "" : dispatcher.CallMethod(Enums.TabViews.Processes, "GetProcessName", new object[] { pid }) as string;
        }

        /// <summary>
        /// Asks the Processes tab to select the process that owns the selected connection.
        /// </summary>
        public void GoToRelatedProcess()
        {
            if (CurrentViewItem != null)
                App.GlobalVars.TabViewDispatcher.CallMethod(Enums.TabViews.Processes, "GoToProcess", CurrentViewItem.PID);
        }

        /// <summary>
        /// The menu opens only over a connection row, which becomes the current item.
        /// </summary>
        public void ContextMenuContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                var row = ((FrameworkElement)e.OriginalSource).DataContext as ConnectionModel;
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

        public void DataGrid1MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var element = e.OriginalSource as FrameworkElement;
            var row = element != null ? element.DataContext as ConnectionModel : null;
            if (row != null)
            {
                CurrentViewItem = row;
                OpenPropertiesDialogue();
            }
        }
    }
}
