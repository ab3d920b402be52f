/*
 * Keeps a list of service rows in step with the services reported through a System.Management
 * scope, and drives the right-click menu for those rows. ProcessDataAsync refreshes one shared
 * ServiceInfoCollection and matches each service to a row by display name. It adds any missing row
 * and passes each row through UpdateServiceView, which sets its state and adds to the shared
 * counters. It then calls DeleteInactiveItems and runs any Action passed in as state. UpdateUI
 * copies RecordCount and the counters into the status-bar strings, so it shows the numbers from
 * the last data pass. Opening the menu re-queries the clicked service to pick which state actions
 * to show, ChangeServiceState carries out the chosen one, and closing the menu schedules a delayed
 * refresh of that one row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Services.Commands;
using Prisarex.AstronomyV2.UI.Controls.Services.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Services.Models;
using Prisarex.AstronomyV2.UI.Extenders;
using Prisarex.Models.V2.Enums;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using Prisarex.AstronomyV2.WMI.Services;

namespace Prisarex.AstronomyV2.UI.Controls.Services.ViewModels
{
    /// <summary>
    /// Each bindable property stores its value through SetValue and passes its own name as the
    /// first argument, so keep that string in step with the property name when renaming.
    /// </summary>
    public class ServiceControlViewModel : TabContentControlViewModelBase<ServiceModel>
    {
        private readonly ServiceInfoCollection _serviceInfoCollection;
        /// <summary>
        /// Counters rebuilt on each data pass. ProcessDataAsync zeroes them, UpdateServiceView
        /// increments them, and UpdateUI reads them. The running count covers both Running and
        /// Paused services. The inactive count covers services whose start mode is Disabled,
        /// whatever state they report.
        /// </summary>
        private long _totalRunningServices;
        private long _totalStoppedServices;
        private long _totalInactiveServices;
        /// <summary>
        /// Starts as a plain header; each menu opening on a service row replaces it with
        /// "Currently: " plus that row's tooltip.
        /// </summary>
        private string _stateHeaderText="State";
        private Style _stateIconStyle;
        private bool _stateIsEnabled;
        /// <summary>
        /// Visibility of each state action in the context menu. Only ContextMenuContextMenuOpening
        /// assigns them, from the clicked service's live state and its AcceptStop and AcceptPause
        /// flags.
        /// </summary>
        private Visibility _menuStateStartVisibility;
        private Visibility _menuStateStopVisibility;
        private Visibility _menuStatePauseVisibility;
        private Visibility _menuStateResumeVisibility;
        private Visibility _menuStateRestartVisibility;
        private bool _menuRelatedProcessIsEnabled;
        private string _statusBarTotalServicesText;
        private string _statusBarRunningServicesText;
        private string _statusBarStoppedServicesText;
        private string _statusBarDisabledServicesText;

        public Style MenuStateIconStyle
        {
            get { return _stateIconStyle; }
            set { SetValue("MenuStateIconStyle", ref _stateIconStyle, ref value, null); }
        }
        public string MenuStateHeaderText
        {
            get { return _stateHeaderText; }
            set { SetValue("MenuStateHeaderText", ref _stateHeaderText, ref value, null); }
        }
        public bool MenuStateIsEnabled
        {
            get { return _stateIsEnabled; }
            set { SetValue("MenuStateIsEnabled", ref _stateIsEnabled, ref value, null); }
        }
        public Visibility MenuStateStartVisibility
        {
            get { return _menuStateStartVisibility; }
            set { SetValue("MenuStateStartVisibility", ref _menuStateStartVisibility, ref value, null); }
        }
        public Visibility MenuStateStopVisibility
        {
            get { return _menuStateStopVisibility; }
            set { SetValue("MenuStateStopVisibility", ref _menuStateStopVisibility, ref value, null); }
        }
        public Visibility MenuStatePauseVisibility
        {
            get { return _menuStatePauseVisibility; }
            set { SetValue("MenuStatePauseVisibility", ref _menuStatePauseVisibility, ref value, null); }
        }
        public Visibility MenuStateResumeVisibility
        {
            get { return _menuStateResumeVisibility; }
            set { SetValue("MenuStateResumeVisibility", ref _menuStateResumeVisibility, ref value, null); }
        }
        public Visibility MenuStateRestartVisibility
        {
            get { return _menuStateRestartVisibility; }
            set { SetValue("MenuStateRestartVisibility", ref _menuStateRestartVisibility, ref value, null); }
        }
        public bool MenuRelatedProcessIsEnabled
        {
            get { return _menuRelatedProcessIsEnabled; }
            set { SetValue("MenuRelatedProcessIsEnabled", ref _menuRelatedProcessIsEnabled, ref value, null); }
        }

        /// <summary>
        /// All three commands are built in the constructor with this view model, so they act on
        /// CurrentViewItem and the scope held here.
        /// </summary>
        public MenuStateCommand MenuStateCmd { get; set; }
        public MenuRelatedProcessCommand MenuRelatedProcessCmd { get; set; }
        public MenuRefreshCommand MenuRefreshCmd { get; set; }

        public string StatusBarTotalServicesText
        {
            get { return _statusBarTotalServicesText; }
            set { SetValue("StatusBarTotalServicesText", ref _statusBarTotalServicesText, ref value, null); }
        }
        public string StatusBarRunningServicesText
        {
            get { return _statusBarRunningServicesText; }
            set { SetValue("StatusBarRunningServicesText", ref _statusBarRunningServicesText, ref value, null); }
        }
        public string StatusBarStoppedServicesText
        {
            get { return _statusBarStoppedServicesText; }
            set { SetValue("StatusBarStoppedServicesText", ref _statusBarStoppedServicesText, ref value, null); }
        }
        public string StatusBarDisabledServicesText
        {
            get { return _statusBarDisabledServicesText; }
            set { SetValue("StatusBarDisabledServicesText", ref _statusBarDisabledServicesText, ref value, null); }
        }

        public ServiceControlViewModel(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            // The status-bar strings start as "0", so the bar shows a number before the first
            // UpdateUI publishes real counts.
            _statusBarDisabledServicesText=_statusBarTotalServicesText=_statusBarRunningServicesText=_statusBarStoppedServicesText="0";
            MScope = ms;
            OSstatic = osstatic;
            MenuStateCmd=new MenuStateCommand(this);
            MenuRelatedProcessCmd = new MenuRelatedProcessCommand(this);
            MenuRefreshCmd=new MenuRefreshCommand(this);
            // Created once and reused by every ProcessDataAsync pass through Refresh.
            // Single-service lookups elsewhere build their own collection, filtered by the row's
            // display name.
            _serviceInfoCollection=new ServiceInfoCollection(MScope, "", ServiceGrouping.All);
        }

        /// <summary>
        /// Does nothing until PrimaryViewItems exists. On the first call it clears the selection
        /// and sets IsFirstLoad to false before raising OnFirstLoad, so a handler that throws
        /// cannot make this branch run again. OnFirstLoadCompleted is raised even if OnFirstLoad
        /// threw. Later calls re-sort only while the control has focus, and every call then
        /// publishes the latest counts.
        /// </summary>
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
                // RecordCount includes every service handled in the last pass, so the total can
                // exceed the three other counts when services are pending. Example: 10 services, 6
                // running, 2 stopped, 1 disabled and 1 start pending show as 10, 6, 2 and 1.
                StatusBarTotalServicesText = RecordCount.ToString();
                StatusBarRunningServicesText = _totalRunningServices.ToString();
                StatusBarStoppedServicesText = _totalStoppedServices.ToString();
                StatusBarDisabledServicesText = _totalInactiveServices.ToString();                
                base.UpdateUI(null);                
                OnUpdated(this, null);
            }
        }

        /// <summary>
        /// Refreshes rows only on the first load or while the control has focus; otherwise the data
        /// is left as it is. If state is an Action, it runs in every case after the refresh, so a
        /// caller can chain the UI update onto the data pass.
        /// </summary>
        public override void ProcessDataAsync(object state)
        {
            if (IsFirstLoad || IsControlInFocus)
            {
                try
                {
                    // Counters are zeroed first because UpdateServiceView only ever increments
                    // them; without this, each pass would add to the previous pass's totals.
                    ResetStatusMarkers();
                    RecordCount = 0;
                    _totalRunningServices = 0;
                    _totalStoppedServices = 0;
                    _totalInactiveServices = 0;
                    _serviceInfoCollection.Refresh();
                    List<ServiceInfo> result = _serviceInfoCollection.Data;
                    foreach (ServiceInfo curService in result)
                    {
                        try
                        {
                            // Rows are matched on DisplayName, and when several rows share one
                            // only the first is updated. A new row gets DisplayName and
                            // Description once, and later passes never rewrite those two fields.
                            List<ServiceModel> newServiceViewList = PrimaryViewItems.Where(service => service.DisplayName == curService.DisplayName).ToList();
                            ServiceModel newServiceView = new ServiceModel();
                            if (!newServiceViewList.Any())
                            {
                                newServiceView.DisplayName = curService.DisplayName;
                                newServiceView.Description = curService.Description;
                                PrimaryViewItems.Add(newServiceView);
                            }
                            else
                            {
                                newServiceView = newServiceViewList[0];
                            }
                            UpdateServiceView(newServiceView, curService);
                            // Reached only when UpdateServiceView did not throw. A service whose
                            // update fails is caught below and is neither counted nor marked
                            // active in this pass.
                            newServiceView.IsActive = true;
                            RecordCount++;
                        }
                        catch
                        {
                        }
                    }
                    // Called once after the loop, when every row that was updated without error
                    // has been marked IsActive.
                    DeleteInactiveItems();
                }
                catch
                {
                    //skip
                }
            }
            // Runs whether or not the refresh branch ran, and after it when it did.
            Action methodRef = state as Action;
            if (methodRef != null) methodRef();
        }

        /// <summary>
        /// Copies the PID, start mode and account from the ServiceInfo into the row, and maps the
        /// state text to an Enums.ServiceStates value. It also increments the shared counters,
        /// including when RefreshServiceView calls it between passes; the next ProcessDataAsync
        /// zeroes them again.
        /// </summary>
        private void UpdateServiceView(ServiceModel currentServiceView, ServiceInfo newService)        
        {
            currentServiceView.PID = newService.ProcessId;            
            // A PID of 0 is shown as "(none)" with no process lookup; any other PID is resolved to
            // a name through ServiceController.GetProcessName.
            currentServiceView.ProcName = (currentServiceView.PID != 0 ? ServiceController.GetProcessName(currentServiceView.PID) : "(none)");
            string startMode = newService.StartMode;
            currentServiceView.StartMode = startMode;
            currentServiceView.Account = newService.StartName;
            string state = newService.State;
            // These defaults are the Disabled result. A Disabled start mode skips the switch and
            // keeps them, whatever state the service reports.
            Enums.ServiceStates serviceCurrentState=Enums.ServiceStates.Disabled;
            string currentStateTooltip="Disabled";
            if (startMode != "Disabled")
            {
                // A state not listed keeps the Disabled enum value but still uses the raw state
                // text as its tooltip. Paused counts as running and pending states count nowhere.
                // Example: start mode "Manual" with state "Paused" gives ServiceStates.Paused,
                // tooltip "Paused", and adds one to _totalRunningServices.
                switch (state)
                {
                    case "Stopped":
                        serviceCurrentState = Enums.ServiceStates.Stopped;
                        _totalStoppedServices++;
                        break;
                    case "Start Pending":
                        serviceCurrentState = Enums.ServiceStates.StartPending;
                        break;
                    case "Stop Pending":
                        serviceCurrentState=Enums.ServiceStates.StopPending;
                        break;
                    case "Running":
                        serviceCurrentState=Enums.ServiceStates.Running;
                        _totalRunningServices++;
                        break;
                    case "Continue Pending":
                        serviceCurrentState=Enums.ServiceStates.ContinuePending;
                        break;
                    case "Pause Pending":
                        serviceCurrentState=Enums.ServiceStates.PausePending;
                        break;
                    case "Paused":
                        serviceCurrentState=Enums.ServiceStates.Paused;
                        _totalRunningServices++;
                        break;
                }
                currentStateTooltip = state;
            }
            else
            {
                _totalInactiveServices++;
            }
            // State holds the enum's integer value, and StateStyle is looked up from the same enum
            // value, so the stored number and the icon always match.
            currentServiceView.State = System.Convert.ToInt32(serviceCurrentState);
            currentServiceView.StateStyle = (ServiceController.GetServiceStateStyle(serviceCurrentState));
            currentServiceView.StateTooltip = currentStateTooltip;
        }

        /// <summary>
        /// Re-queries one service by the row's display name and updates the row in place only when
        /// the query returns a result; an empty result leaves the row unchanged.
        /// </summary>
        private void RefreshServiceView(ServiceModel currentServiceView)
        {
            ServiceInfoCollection si=new ServiceInfoCollection(MScope, currentServiceView.DisplayName, ServiceGrouping.All);
            si.Refresh();
            List<ServiceInfo> result = si.Data;
            if (result.Any())
            {
                UpdateServiceView(currentServiceView, result[0]);
            }
        }

        /// <summary>
        /// Waits two seconds on a new thread and then re-reads the row, so the UI thread is not
        /// blocked by the sleep or the query. CurrentViewItem is read when the sleep ends, not when
        /// the menu closes. Any exception, including one from a null CurrentViewItem, is caught and
        /// ignored.
        /// </summary>
        public void DataGrid1ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            System.Threading.Thread refreshData = new System.Threading.Thread(() =>
            {
            try
            {
            System.Threading.Thread.Sleep(2000);
            RefreshServiceView(CurrentViewItem);
            }
            catch
            {
                //skip
            }
            });
            refreshData.Start();
        }

        /// <summary>
        /// Sends the chosen action for the current row to ServiceOperation by display name. Every
        /// branch reads CurrentViewItem, which ContextMenuContextMenuOpening sets before the menu
        /// can show these actions.
        /// </summary>
        public void ChangeServiceState(Enums.ServiceActions action)
        {
            switch (action)
            {
                case Enums.ServiceActions.Start:
                    ServiceOperation.StartService(MScope, CurrentViewItem.DisplayName);
                    break;
                case Enums.ServiceActions.Stop:
                    ServiceOperation.StopService(MScope, CurrentViewItem.DisplayName);
                    break;
                case Enums.ServiceActions.Pause:
                    ServiceOperation.PauseService(MScope, CurrentViewItem.DisplayName);
                    break;
                case Enums.ServiceActions.Resume:
                    ServiceOperation.ResumeService(MScope, CurrentViewItem.DisplayName);
                    break;
                case Enums.ServiceActions.Restart:
                    {
                        // For a restart, the stop runs on a worker thread that first sets the row
                        // icon to Stopped. The caller waits until that thread ends before calling
                        // StartService, so the start never overlaps the stop call. If the stop
                        // throws, it is caught and the start is still attempted.
                        System.Threading.Thread restart = new System.Threading.Thread(() =>
                        {
                            try
                            {
                            CurrentViewItem.StateStyle = ServiceController.GetServiceStateStyle(Enums.ServiceStates.Stopped);
                            ServiceOperation.StopService(MScope, CurrentViewItem.DisplayName);
                            }
                            catch
                            {
                                //skip
                            }
                        });

                        restart.Start();
                        while (restart.IsAlive) { /*wait*/ }
                        ServiceOperation.StartService(MScope, CurrentViewItem.DisplayName);
                    }
                    break;
            }
        }

        /// <summary>
        /// Asks the Processes tab, through the tab dispatcher, to run "GoToProcess" with the row's
        /// PID. The menu entry is enabled for Running or Paused services and disabled for Stopped
        /// ones or a Disabled start mode.
        /// </summary>
        public void GoToRelatedProcess()
        {
            App.GlobalVars.TabViewDispatcher.CallMethod(UI.Enums.TabViews.Processes, "GoToProcess", CurrentViewItem.PID);
        }

        /// <summary>
        /// Runs as the grid's context menu opens. If the clicked element's DataContext is a
        /// ServiceModel, that row becomes CurrentViewItem. The header and icon come from the row,
        /// while the set of actions comes from a fresh query. Otherwise, or on any exception,
        /// setting e.Handled stops the menu from opening.
        /// </summary>
        public void ContextMenuContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                var obj = ((FrameworkElement)e.OriginalSource).DataContext;
                // The type check is exact, so an instance of a class derived from ServiceModel is
                // treated as a click outside a row.
                if (obj.GetType() == typeof (ServiceModel))
                {
                    CurrentViewItem = (ServiceModel)obj;
                    MenuStateIconStyle = CurrentViewItem.StateStyle;
                    MenuStateHeaderText = "Currently: " + CurrentViewItem.StateTooltip;
                    ServiceInfoCollection serviceCollection=new ServiceInfoCollection(MScope, CurrentViewItem.DisplayName, ServiceGrouping.All);
                    serviceCollection.Refresh();
                    // Takes the first match for the display name. An empty result throws on
                    // indexing, and the catch below then cancels the menu.
                    ServiceInfo service = serviceCollection.Data[0];
                    if (service.StartMode != "Disabled")
                    {
                        MenuStateIsEnabled = true;
                        // Only these three states assign the item visibilities. Any other state
                        // leaves them as the previous opening set them, as does Stop and Restart
                        // for a Running service whose AcceptStop is false. Example: Running with
                        // AcceptStop true and AcceptPause false shows Stop and Restart and hides
                        // Start, Pause and Resume.
                        switch (service.State)
                        {
                            case "Stopped":
                                MenuStateStartVisibility = Visibility.Visible;
                                MenuStateStopVisibility = Visibility.Collapsed;
                                MenuStatePauseVisibility = Visibility.Collapsed;
                                MenuStateResumeVisibility = Visibility.Collapsed;
                                MenuStateRestartVisibility = Visibility.Collapsed;
                                MenuRelatedProcessIsEnabled = false;
                                break;
                            case "Running":
                                MenuStateStartVisibility=Visibility.Collapsed;
                                if (service.AcceptStop)
                                {
                                    MenuStateStopVisibility = Visibility.Visible;
                                    MenuStateRestartVisibility = Visibility.Visible;
                                }
                                if (service.AcceptPause == false)
                                {
                                    MenuStatePauseVisibility = Visibility.Collapsed;
                                    MenuStateResumeVisibility = Visibility.Collapsed;
                                }
                                else
                                {
                                    MenuStatePauseVisibility = Visibility.Visible;
                                    MenuStateResumeVisibility = Visibility.Collapsed;
                                }
                                MenuRelatedProcessIsEnabled = true;
                                break;
                            case "Paused":
                                MenuStateStartVisibility = Visibility.Collapsed;
                                MenuStateStopVisibility = Visibility.Collapsed;
                                // AcceptPause decides both directions: a paused service is offered
                                // Resume only when it accepts pause.
                                if (service.AcceptPause)
                                {
                                    MenuStatePauseVisibility = Visibility.Collapsed;
                                    MenuStateResumeVisibility = Visibility.Visible;
                                }
                                else
                                {
                                    MenuStatePauseVisibility = Visibility.Collapsed;
                                    MenuStateResumeVisibility = Visibility.Collapsed;
                                }
                                MenuStateRestartVisibility = Visibility.Collapsed;
                                MenuRelatedProcessIsEnabled = true;
                                break;
                        }
                    }
                    else
                    {
                        // A Disabled start mode greys out the whole state entry and the
                        // related-process entry, and leaves the item visibilities untouched.
                        MenuStateIsEnabled = false;
                        MenuRelatedProcessIsEnabled = false;
                    }
                }
                else
                {
                    e.Handled = true;
                }
            }
            catch
            {
                e.Handled=true;
            }
        }
    }
}
