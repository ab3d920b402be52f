/*
 * Backs the main window. It holds the bound state for the connection header, the progress display,
 * the ribbon menu checks and the title, and it drives connecting to and disconnecting from a
 * target machine. Connect blocks a second request and runs an ordered list of connectivity tests
 * on a BackgroundWorker. Only when no mandatory test fails does it hand the WMI scope and OS
 * values to the tab dispatcher, which builds and loads the tab views. The tests share state
 * through fields and App.GlobalVars: the WMI test sets the management scope that later tests read,
 * and the admin-share test sets the preferred IP that a two-second ping timer checks while
 * connected. Disconnect, window close and a failed ping all pass through TerminateMachineContext,
 * which stops the timer, drops the scope and resets the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Prisarex.AstronomyV2.UI.Controls.Custom.Tabs.Views;
using Prisarex.AstronomyV2.UI.Controls.Main.Commands;
using Prisarex.AstronomyV2.UI.Controls.Main.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Main.Models;
using Prisarex.AstronomyV2.UI.Controls.NetworkPerformance.Controllers;
using Prisarex.AstronomyV2.UI.Helpers;
using Prisarex.AstronomyV2.UI.Properties;
using Prisarex.AstronomyV2.WMI;
using Prisarex.AstronomyV2.WMI.Hardware;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using Prisarex.Extensions;
using Prisarex.Extensions.MVVM.Models;
using Enums = Prisarex.AstronomyV2.UI.Enums;
using System.ComponentModel;
using System.Windows.Controls.Ribbon;

namespace Prisarex.AstronomyV2.UI.Controls.Main.ViewModels
{
    /// <summary>
    /// View model for the main window. Each bindable property stores through SetValue and passes
    /// its own name as a string, so renaming a property means changing that string as well.
    /// Connection state lives in the fields below and in App.GlobalVars, and both are shared with
    /// the test lambdas that run on a worker thread.
    /// </summary>
    public class MainViewModel : ModelBase
    {
        /// <summary>
        /// Redraw callback handed to ApplicationHelper.UpdateStyles on each graphics change; it is
        /// null when the constructor gets no argument.
        /// </summary>
        readonly Action _onRedraw;
        /// <summary>
        /// Ticks every two seconds to ping the target. SetGlobalCheckTimer creates it stopped,
        /// Connect starts it once the tabs load, and disconnect or a ping failure stops it.
        /// </summary>
        private DispatcherTimer _globalCheckTimer;
        /// <summary>
        /// -1 is the starting value for the last seen window position, so the first
        /// CheckWindowPosition call with any other coordinates counts as a move.
        /// </summary>
        private double _topCoordinate = -1;
        private double _leftCoordinate = -1;
        /// <summary>
        /// Recreated on each connection attempt by TestConnectionRequirements; its own handlers
        /// read CancellationPending and call CancelAsync through this field.
        /// </summary>
        private BackgroundWorker _bwConnectionTest;
        /// <summary>
        /// Management scope for the target. It starts as an unconnected scope, the WMI test
        /// replaces it with the connected one, later tests and the tab build read it, and
        /// disconnect sets it to null.
        /// </summary>
        private ManagementScope _ms;
        /// <summary>
        /// Set when a connection request starts and cleared when the attempt ends, whether it
        /// succeeded or failed; while it is set, Connect ignores further requests.
        /// </summary>
        private bool _isConnecting;
        /// <summary>
        /// True once the tabs have loaded after a successful connection; WindowClosed uses it to
        /// decide whether the machine context must be torn down.
        /// </summary>
        private bool _isConnected;
        /// <summary>
        /// Operating-system values read by the Windows Version test and passed to the dispatcher
        /// build; because the field is static, every instance of this class shares it.
        /// </summary>
        private static OperatingSystemStaticInfo _oSstatic;
        /// <summary>
        /// Owns the tab control and the ribbon tab shown in the window; it is built and loaded on
        /// connect and reset on disconnect.
        /// </summary>
        private readonly TabViewDispatcher _dispatcher;
        private string _title;
        private TabControl _dispatcherTabControl;
        private RibbonTab _dispatcherRibbonTabMenuControl;
        private Visibility _connectionInputGroupVisibility;
        private Visibility _connectionViewGroupVisibility;
        private string _connectionUserReadOnly;
        private string _connectionPasswordReadOnly;
        private string _connectionMachineName;
        /// <summary>
        /// Starts empty rather than null, so Connect can trim it even if the user never types a
        /// name.
        /// </summary>
        private string _connectionUser = "";
        private Visibility _controlVisibility;
        private Style _closeButtonStyle;
        private bool _closeButtonEnabled;
        private Style _openButtonStyle;
        private bool _openButtonEnabled;
        private bool _menuUnitsInKb;
        private bool _menuUnitsInMb;
        private bool _menuUnitsInGb;
        private bool _menuPoint0;
        private bool _menuPoint1;
        private bool _menuPoint2;
        private bool _menuPoint3;
        private bool _menuPoint4;
        /// <summary>
        /// Application-wide settings object, taken from App.GlobalVars in the constructor.
        /// </summary>
        private readonly GlobalMembers _globals;
        private string _maxBeforeDecimal;
        private bool _menuGraphicsLow;
        private bool _menuGraphicsMedium;
        private bool _menuGraphicsHigh;
        private string _progressLabel;
        private Visibility _progressLabelVisibility;
        private int _progressValue;
        private bool _showAeroTheme;
        private string _progressTestDialogue;
        private Visibility _connectionTestVisibility;

        /// <summary>
        /// Activity log that receives entries for connection requests, test outcomes, established
        /// connections and disconnects.
        /// </summary>
        public ActivityLogViewModel Log { get; set; }
        public string Title { get { return _title; } set { SetValue("Title", ref _title, ref value); } }
        public TabControl DispatcherTabControl { get { return _dispatcherTabControl; } set { SetValue("DispatcherTabControl", ref _dispatcherTabControl, ref value); } }
        /// <summary>
        /// Ribbon tab of view commands from the dispatcher; Connect makes it visible once the tabs
        /// have loaded.
        /// </summary>
        public RibbonTab DispatcherRibbonTabMenuControl { get { return _dispatcherRibbonTabMenuControl; } set { SetValue("DispatcherRibbonTabMenuControl", ref _dispatcherRibbonTabMenuControl, ref value); } }
        public Visibility ConnectionInputGroupVisibility { get { return _connectionInputGroupVisibility; } set { SetValue("ConnectionInputGroupVisibility", ref _connectionInputGroupVisibility, ref value); } }
        public Visibility ConnectionViewGroupVisibility { get { return _connectionViewGroupVisibility; } set { SetValue("ConnectionViewGroupVisibility", ref _connectionViewGroupVisibility, ref value); } }
        /// <summary>
        /// Shown in the read-only header while connected; EvaluateConnectionProperties fills it
        /// from ConnectionUser.
        /// </summary>
        public string ConnectionUserReadOnly { get { return _connectionUserReadOnly; } set { SetValue("ConnectionUserReadOnly", ref _connectionUserReadOnly, ref value); } }
        public string ConnectionPasswordReadOnly { get { return _connectionPasswordReadOnly; } set { SetValue("ConnectionPasswordReadOnly", ref _connectionPasswordReadOnly, ref value); } }
        public string ConnectionMachineName { get { return _connectionMachineName; } set { SetValue("ConnectionMachineName", ref _connectionMachineName, ref value); } }
        public string ConnectionUser { get { return _connectionUser; } set { SetValue("ConnectionUser", ref _connectionUser, ref value); } }
        public Visibility ControlVisibility { get { return _controlVisibility; } set { SetValue("ControlVisibility", ref _controlVisibility, ref value); } }
        public Style CloseButtonStyle { get { return _closeButtonStyle; } set { SetValue("CloseButtonStyle", ref _closeButtonStyle, ref value); } }
        public bool CloseButtonEnabled { get { return _closeButtonEnabled; } set { SetValue("CloseButtonEnabled", ref _closeButtonEnabled, ref value); } }
        public Style OpenButtonStyle { get { return _openButtonStyle; } set { SetValue("OpenButtonStyle", ref _openButtonStyle, ref value); } }
        public bool OpenButtonEnabled { get { return _openButtonEnabled; } set { SetValue("OpenButtonEnabled", ref _openButtonEnabled, ref value); } }
        public bool MenuUnitsInKb { get { return _menuUnitsInKb; } set { SetValue("MenuUnitsInKb", ref _menuUnitsInKb, ref value); } }
        public bool MenuUnitsInMb { get { return _menuUnitsInMb; } set { SetValue("MenuUnitsInMb", ref _menuUnitsInMb, ref value); } }
        public bool MenuUnitsInGb { get { return _menuUnitsInGb; } set { SetValue("MenuUnitsInGb", ref _menuUnitsInGb, ref value); } }
        public bool MenuPoint0 { get { return _menuPoint0; } set { SetValue("MenuPoint0", ref _menuPoint0, ref value); } }
        public bool MenuPoint1 { get { return _menuPoint1; } set { SetValue("MenuPoint1", ref _menuPoint1, ref value); } }
        public bool MenuPoint2 { get { return _menuPoint2; } set { SetValue("MenuPoint2", ref _menuPoint2, ref value); } }
        public bool MenuPoint3 { get { return _menuPoint3; } set { SetValue("MenuPoint3", ref _menuPoint3, ref value); } }
        public bool MenuPoint4 { get { return _menuPoint4; } set { SetValue("MenuPoint4", ref _menuPoint4, ref value); } }
        public GlobalMembers Globals { get { return _globals; } }
        public string MaxBeforeDecimal
        {
            get { return _maxBeforeDecimal; }
            set
            {
                // The field is stored first, so the check below sees the new text. An empty value
                // is kept for display but leaves the global number unchanged, which lets the box
                // be cleared while typing.
                SetValue("MaxBeforeDecimal", ref _maxBeforeDecimal, ref value);
                if (!string.IsNullOrEmpty(_maxBeforeDecimal))
                {
                    _globals.MaxBeforeDecimal = Convert.ToDouble(value);
                }
            }
        }
        public bool MenuGraphicsLow { get { return _menuGraphicsLow; } set { SetValue("MenuGraphicsLow", ref _menuGraphicsLow, ref value); } }
        public bool MenuGraphicsMedium { get { return _menuGraphicsMedium; } set { SetValue("MenuGraphicsMedium", ref _menuGraphicsMedium, ref value); } }
        public bool MenuGraphicsHigh { get { return _menuGraphicsHigh; } set { SetValue("MenuGraphicsHigh", ref _menuGraphicsHigh, ref value); } }
        public string ProgressLabel { get { return _progressLabel; } set { SetValue("ProgressLabel", ref _progressLabel, ref value); } }
        public Visibility ProgressLabelVisibility { get { return _progressLabelVisibility; } set { SetValue("ProgressLabelVisibility", ref _progressLabelVisibility, ref value); } }
        public int ProgressValue { get { return _progressValue; } set { SetValue("ProgressValue", ref _progressValue, ref value); } }
        public bool ShowAeroTheme { get { return _showAeroTheme; } set { SetValue("ShowAeroTheme", ref _showAeroTheme, ref value); } }
        public string ProgressTestDialogue { get { return _progressTestDialogue; } set { SetValue("ProgressTestDialogue", ref _progressTestDialogue, ref value); } }
        public Visibility ConnectionTestVisibility { get { return _connectionTestVisibility; } set { SetValue("ConnectionTestVisibility", ref _connectionTestVisibility, ref value); } }

        /// <summary>
        /// Each command receives this view model and is created once in the constructor.
        /// </summary>
        public MainWindowClosedCommand MainWindowClosedCmd { get; set; }
        public ConnectionNameTextChangedCommand ConnNameTextChangedCmd { get; set; }
        public SetUnitsCommand SetUnitsCmd { get; set; }
        public SetGraphicsCommand SetGraphicsCmd { get; set; }
        public SetFloatingPointCommand SetFloatingPtCmd { get; set; }
        public CloseConnectionCommand CloseConnCmd { get; set; }
        public OpenConnectionCommand OpenConnCmd { get; set; }
        public MaxBeforeDecimalTextChangedCommand NumericPreviewTextCmd { get; set; }

        /// <summary>
        /// The optional onRedraw is kept for later graphics changes. The order of the steps below
        /// matters: _globals must be assigned before MaxBeforeDecimal is set, because that setter
        /// writes into it, and _dispatcher must exist before its tab control and ribbon tab are
        /// bound.
        /// </summary>
        public MainViewModel(Action onRedraw = null)
        {
            _onRedraw = onRedraw;
            // The log is created first so the start-up entry and every later step can write to it.
            Log = new ActivityLogViewModel();
            Log.AddEntry(Enums.LogEntryType.Information, "Application Initialized", "Astronomy v2.3.0.0 has successfully loaded.", "");

            UpdateApplicationTitleAndRegistration();

            // An empty, unconnected scope until the WMI test replaces it, so the check on
            // _ms.IsConnected has an object to read.
            _ms = new ManagementScope { };
            SetMenuDefaults();
            // The dispatcher is given Disconnect as a callback, so a disconnect started from the
            // tabs shows the confirmation prompt.
            _dispatcher = new TabViewDispatcher(Log, () => Disconnect()) { };
            DispatcherTabControl = _dispatcher.TabControl;
            DispatcherRibbonTabMenuControl = _dispatcher.RibbonTabViewsControl;
            // Follows whether desktop composition is on at start; this class does not read it
            // again later.
            ShowAeroTheme = CompositionHelper.IsCompositionEnabled;
            _globals = App.GlobalVars;
            // Runs after _globals is assigned. The setter writes back into _globals, so this
            // copies the stored setting into the text value without changing it.
            MaxBeforeDecimal = _globals.MaxBeforeDecimal.ToString();
            // The timer is created here but not started; it starts only after a successful
            // connection.
            SetGlobalCheckTimer();
            MainWindowClosedCmd = new MainWindowClosedCommand(this);
            ConnNameTextChangedCmd = new ConnectionNameTextChangedCommand(this);
            SetUnitsCmd = new SetUnitsCommand(this);
            SetGraphicsCmd = new SetGraphicsCommand(this);
            SetFloatingPtCmd = new SetFloatingPointCommand(this);
            CloseConnCmd = new CloseConnectionCommand(this);
            OpenConnCmd = new OpenConnectionCommand(this);
            NumericPreviewTextCmd = new MaxBeforeDecimalTextChangedCommand(this);

            ConnectionInputGroupVisibility = Visibility.Visible;
            ConnectionViewGroupVisibility = Visibility.Collapsed;
            ControlVisibility = Visibility.Collapsed;
            OpenButtonEnabled = true;
            // The machine name starts as this computer's name.
            ConnectionMachineName = Environment.MachineName;
            // Setting the user to empty before the header view is applied makes the read-only user
            // text show {Blank}.
            ConnectionUser = "";

            // Leaves the window in its not-connected state: inputs shown, tab body hidden and
            // progress reset to 0%.
            SetConnectionHeaderView(Enums.ConnectionHeaderState.InputView);
            SetMainBodyView(Enums.ConnectionView.NotConnected);
        }

        /// <summary>
        /// Called from the main window control, this method loads a wait lock on 
        /// updating controls to the main view while window is moving. Doing so 
        /// reduces window lag during a drag operation.
        /// </summary>
        public void CheckWindowPosition(double top, double left)
        {
            // Nothing happens when there is no dispatcher or no selected tab, but the coordinates
            // below are still recorded.
            if (_dispatcher != null && _dispatcher.SelectedItem != null)
            {
                // A position that differs from the last call means the window is moving, so
                // whichever of the Performance or NetworkPerformance tabs is selected gets
                // SetControlFocus(false). A call with the same position as before gives it true
                // again. Example: (100,200) then (105,200) pauses the tab, and a further (105,200)
                // resumes it.
                if (!top.Equals(_topCoordinate) || !left.Equals(_leftCoordinate))
                {
                    if (_dispatcher.SelectedItem.View == Enums.TabViews.Performance)
                    {
                        _dispatcher.SetControlFocus(Enums.TabViews.Performance, false); // Pulse Controller
                    }
                    if (_dispatcher.SelectedItem.View == Enums.TabViews.NetworkPerformance)
                    {
                        _dispatcher.SetControlFocus(Enums.TabViews.NetworkPerformance, false); // Pulse Controller
                    }
                }
                else
                {
                    if (_dispatcher.SelectedItem.View == Enums.TabViews.Performance)
                    {
                        _dispatcher.SetControlFocus(Enums.TabViews.Performance, true); // Pulse Controller
                    }
                    if (_dispatcher.SelectedItem.View == Enums.TabViews.NetworkPerformance)
                    {
                        _dispatcher.SetControlFocus(Enums.TabViews.NetworkPerformance, true); // Pulse Controller
                    }
                }
            }
            // Stored on every call so that the next call compares against this one.
            _topCoordinate = top;
            _leftCoordinate = left;
        }

        /// <summary>
        /// Updates the application title bar and registration atatus.
        /// </summary>
        public void UpdateApplicationTitleAndRegistration()
        {
            // An empty status means the title gets no suffix.
            var regStatus = "";
            var regInfo =
                RegistrationController.SetRegistration("{457A1758-3EED-4641-AE57-50F84D3DA5A2}",
                    "Version 2", false);
            // A null registration result leaves the status empty, and the title shows only its
            // base text.
            if (regInfo != null)
            {
                // A stored name means the product is registered; the company is added in brackets
                // only when one is present.
                if (!string.IsNullOrEmpty(regInfo.Name))
                {
                    regStatus = "Registered to " + regInfo.Name;
                    if (!string.IsNullOrEmpty(regInfo.Company))
                    {
                        regStatus = regStatus + " (" + regInfo.Company + ")";
                    }
                }
                else
                {
                    // Trial days left are 30 minus the whole days since first access. Example: a
                    // first access 12.7 days ago gives Days = 12 and "18 Day(s) Remaining in
                    // Trial". At 30 or more whole days the result is below 1, and the expired text
                    // is shown instead.
                    var days = 30 - DateTime.Now.Subtract(regInfo.FirstAccessDate).Days;
                    regStatus = days < 1 ? "Trial Period Expired, Please Register" : days + " Day(s) Remaining in Trial";
                }
            }
            // The title is rebuilt from its base on each call, so calling this again replaces the
            // status suffix rather than adding a second one.
            Title = "Astronomy v2.3.0.0 by Prisarex Systems, LLC.";
            if (!string.IsNullOrEmpty(regStatus))
            {
                Title = Title + " - " + regStatus;
            }
        }

        /// <summary>
        /// This method is triggered directly from the main window control.
        /// </summary>
        public void WindowClosed()
        {
            // Only an established connection is torn down. During a connection attempt the flag is
            // still false, so nothing is cleaned up here.
            if (_isConnected)
            {
                // Passed null, so none of the header, button or log updates that Disconnect adds
                // are run.
                TerminateMachineContext(null);
            }
        }

        /// <summary>
        /// This method sets the main body view for the software.
        /// </summary>
        private void SetMainBodyView(Enums.ConnectionView setting)
        {
            // NotConnected hides the tab body, shows the connection test panel and resets progress
            // to 0%. Any other value shows the body and hides the test panel.
            switch (setting)
            {
                case Enums.ConnectionView.NotConnected:
                    ControlVisibility = Visibility.Collapsed;
                    ProgressValue = 0;
                    ProgressLabel = "0%";
                    ProgressTestDialogue = "Enter a machine name and credentials.";
                    ConnectionTestVisibility = Visibility.Visible;
                    break;
                default:
                    ControlVisibility = Visibility.Visible;
                    ConnectionTestVisibility = Visibility.Collapsed;
                    break;
            }
        }
        
        /// <summary>
        /// Builds and loads the associated TabViews into a TabControl view.
        /// </summary>
        private void LoadTabViewDispatcher(Action finalActions)
        {
            // Build the views for the dispatcher, to have the tab view load to controls.
            _dispatcher.Build(_ms, _oSstatic);
            // Load receives the closing steps from Connect. Build above must already have run with
            // the scope and OS values set by the WMI and Windows Version tests.
            _dispatcher.Load(finalActions);
        }

        /// <summary>
        /// This method initiates all of the requided connectivity tests and calls the object used to build the views.
        /// </summary>
        public void Connect(SecureString securePass)
        {
           // A second call while a request is still running is ignored. The flag is cleared on
           // each path that ends the attempt: after the tabs load, when the scope is not
           // connected, or when a test fails or throws.
           if (!_isConnecting)
            {
                _isConnecting = true;
                // Both values are trimmed before use, and the trimmed machine name is what the
                // tests and the log entries see.
                var machineName = _connectionMachineName.Trim();
                var user = _connectionUser.Trim();
                var isLocalMachine = NetworkHelper.IsLocalMachine(machineName);
                // A local target is connected by its own machine name. The IsLocalMachine flag
                // makes the PING and RemoteRegistry tests pass without a network check, and makes
                // the link-check timer skip pinging. It is set anew on every request, so a remote
                // target after a local one is tested again.
                App.GlobalVars.IsLocalMachine = isLocalMachine;
                if (isLocalMachine)
                {
                    App.GlobalVars.IsLocalMachine = true;
                    machineName = Environment.MachineName;
                }
                Log.AddEntry(Enums.LogEntryType.Connected, machineName + ": Connection Request",
                    "A connection has been requested to " + machineName + ".", "");
                // The read-only header hides the inputs and disables both buttons until the tests
                // end.
                SetConnectionHeaderView(Enums.ConnectionHeaderState.ReadOnlyView);
                // Checks the scope once more before loading the tabs. If the WMI step did not
                // leave a connected scope, the attempt ends with the inputs restored; if the scope
                // is null, nothing here runs.
                Action onFinally = () =>
                {
                    if (_ms != null)
                    {
                        if (_ms.IsConnected) // WMI Test
                        {
                            Action finalActions = () =>
                            {
                                // These steps run after the dispatcher has loaded the tabs. Close
                                // becomes active, the first tab is selected, the ribbon tab
                                // appears and Processes gets focus; only then is the ping timer
                                // started and the connection marked established.
                                SetConnectionButtonState(Enums.ConnectionState.Closed);
                                SetMainBodyView(Enums.ConnectionView.Connected);
                                DispatcherTabControl.SelectedIndex = 0;
                                DispatcherRibbonTabMenuControl.Visibility = Visibility.Visible;
                                _dispatcher.SetControlFocus(Enums.TabViews.Processes, true);
                                App.GlobalVars.TabViewDispatcher = _dispatcher;
                                _globalCheckTimer.Start();
                                _isConnecting = false;
                                _isConnected = true;
                                Log.AddEntry(Enums.LogEntryType.Connected, machineName + ": Connection Established",
                                    "A connection has been established to " + machineName + ".", "");
                            };
                            // A new session id is created for each successful connection, before
                            // the tabs load.
                            App.GlobalVars.SessionGuid = Guid.NewGuid();
                            // Handed on before the tabs load: their first passes ask the Processes
                            // tab for process names through it.
                            App.GlobalVars.TabViewDispatcher = _dispatcher;
                            LoadTabViewDispatcher(finalActions);
                        }
                        else
                        {
                            // The scope is not connected, so the attempt ends here. The inputs
                            // return, the lock is released and Open is enabled again, and no log
                            // entry is written.
                            SetConnectionHeaderView(Enums.ConnectionHeaderState.InputView);
                            _isConnecting = false;
                            SetConnectionButtonState(Enums.ConnectionState.Open);
                        }
                    }
                };
                // Runs the tests in the background, so Connect returns before any test finishes.
                TestConnectionRequirements(machineName, user, securePass, onFinally);
            }
        }
        
        /// <summary>
        /// Call this method to disconnect from a target machine.
        /// </summary>
        /// <param name="showPrompt">Optionally lock the user into a prompt before disconnecting.</param>
        public void Disconnect(bool showPrompt = true)
        {
            // Logs the request, tears down the context, and then returns the window to its input
            // state with Open enabled.
            Action onConfirmation = () =>
            {
                Log.AddEntry(Enums.LogEntryType.Disconnected,
                    _connectionMachineName + ": Disconnect Request",
                    "A disconnect has been requested from " + _connectionMachineName + ".", "");
                Action onFinally = () =>
                {
                    SetConnectionHeaderView(Enums.ConnectionHeaderState.InputView);
                    SetMainBodyView(Enums.ConnectionView.NotConnected);
                    Log.AddEntry(Enums.LogEntryType.Disconnected,
                        _connectionMachineName + ": Disconnect Successful",
                        "The connection to " + _connectionMachineName + " has been successfully terminated.", "");
                    SetConnectionButtonState(Enums.ConnectionState.Open);
                };
                TerminateMachineContext(onFinally);
                
            };
            // The ping failure handler calls Disconnect(false) after showing its own message.
            // Choosing No leaves the connection as it is.
            if (showPrompt)
            {
                var msg = "  Are you sure you wish to terminate\n\n  Your connection to \"" + _connectionMachineName +
                          "\"?\n";
                var result = MessageBox.Show(msg, "Disconnect from Machine", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    onConfirmation();
                }
            }
            else
            {
                onConfirmation();
            }
        }

        /// <summary>
        /// This method changes the read-only boxes to reflect data in the respective property 
        /// of the form so long as the length is greater than 0 characters; else it sets the 
        /// test to reflect an open input for the properties.
        /// </summary>
        public void EvaluateConnectionProperties()
        {
            // An empty user shows as the literal {Blank} in the read-only view; the read-only
            // password text is not set here.
            ConnectionUserReadOnly = string.IsNullOrEmpty(ConnectionUser) ? "{Blank}" : ConnectionUser;
        }

        /// <summary>
        /// Instantiates a dispatcher timer loaded to execute every two seconds.
        /// </summary>
        private void SetGlobalCheckTimer()
        {
            // A tick pings only when the target is remote and the admin-share test has stored a
            // preferred IP; otherwise it does nothing.
            _globalCheckTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(2000) };
            _globalCheckTimer.Tick += (sender, args) =>
            {
                if (!App.GlobalVars.IsLocalMachine) // Only run PING test if not local machine
                {
                    var target = App.GlobalVars.PreferredMachineIP;
                    if (!string.IsNullOrEmpty(target))
                    {
                        // A reply within the threshold records its round-trip time in the globals.
                        Action<System.Net.NetworkInformation.IPStatus, long> onSuccess = (status, totalMs) =>
                        {
                            App.GlobalVars.PingTime = totalMs;
                        };
                        // The timer is stopped first, so no further ticks fire while the modal
                        // message is open. After OK the connection is dropped without a second
                        // prompt.
                        Action<System.Net.NetworkInformation.IPStatus, long> onFailure = (status, totalMs) =>
                        {
                            _globalCheckTimer.Stop();
                            var msg = "   The remote client is no longer responding!\n\n   Message: " +
                                      NetworkHelper.GetPingStatusDescription(status.ToString());
                            var result = MessageBox.Show(msg, "PING failure", MessageBoxButton.OK, MessageBoxImage.Hand);
                            if (result == MessageBoxResult.OK)
                            {
                                Disconnect(false);
                            }
                        };
                        // No threshold handler is passed, so a reply slower than 30 ms neither
                        // updates the ping time nor ends the connection.
                        PingTestWrapper(target, onSuccess, null, onFailure);
                    }
                }
            };
        }

        /// <summary>
        /// This method provides a generic wrapper to a PING test.
        /// </summary>
        private void PingTestWrapper(string target,
            Action<System.Net.NetworkInformation.IPStatus, long> onSuccess,
            Action<System.Net.NetworkInformation.IPStatus, long> onThresholdExceeded,
            Action<System.Net.NetworkInformation.IPStatus, long> onFailure)
        {
            // An empty target means no ping is sent and no handler is called.
            if (!string.IsNullOrEmpty(target))
            {
                // The 30 ms threshold is checked before the status, so a slow reply goes only to
                // onThresholdExceeded, whatever its status. Example: a successful 12 ms reply
                // calls onSuccess, a 45 ms reply calls onThresholdExceeded, and a 12 ms reply with
                // any other status calls onFailure. Null handlers are skipped.
                Action<System.Net.NetworkInformation.IPStatus, long> onCompletion = (status, totalMs) =>
                {
                    if (totalMs > 30)
                    {
                        if (onThresholdExceeded != null)
                        {
                            onThresholdExceeded(status, totalMs);
                        }
                    }
                    else
                    {
                        if (status == System.Net.NetworkInformation.IPStatus.Success)
                        {
                            if (onSuccess != null)
                            {
                                onSuccess(status, totalMs);
                            }
                        }
                        else
                        {
                            if (onFailure != null)
                            {
                                onFailure(status, totalMs);
                            }
                        }
                    }
                };
                NetworkHelper.PingTest(target, onCompletion, 60);
            }
        }

        /// <summary>
        /// This method subjects the target machine to a battery of tests to determine
        /// its ability to connect to and utilize all functions of Astronomy v2.
        ///
        /// 1) PING
        /// 2) Test RPC(DCOM) ports
        /// 3) Test WMI
        /// 4) Test Windows Version
        /// 5) Verify Credentials to standard share has Admin Rights
        /// 6) Test RemoteRegistry Access
        /// 7) Test SMB Access
        /// </summary>
        private void TestConnectionRequirements(string machineName, string user, SecureString securePass, Action onFinally)
        {
            // The list order is the run order, and it matters. WMI sets _ms, which Windows
            // Version, RemoteRegistry and Admin Access then read, and Admin Access sets the
            // preferred IP and machine name used afterwards. Test names must be unique, because
            // each test finds itself in the list by name.
            var connectivityTests = new List<ConnectionTestViewModel>
            {
                TestPing(machineName), // 1)
                TestRPC(machineName), // 2)
                TestWMI(machineName, user, securePass), // 3)
                TestWindowsVersion(machineName), // 4)
                TestRemoteRegistry(), // 6)
                TestSMB(machineName), // 7)
                TestAdminAccess(machineName, user, securePass) // 5) - This one needs to be done last
            };
            // Published before the worker starts, because each test looks itself up in this list;
            // the results report below also reads it back from here.
            App.GlobalVars.ConnectivityTests = connectivityTests;
            // Shared between the worker and the UI handlers: the worker sets currentTest and
            // counter, and ProgressChanged and RunWorkerCompleted read them.
            var currentTest = new ConnectionTestViewModel();
            // Becomes false on the first failed mandatory test or an exception, and decides
            // whether onFinally runs.
            var finalVerdict = true;
            var totalTests = connectivityTests.Count();
            var counter = 0;
            // Shows the first test's label before the worker starts.
            ProgressTestDialogue = connectivityTests[0].Label;

            _bwConnectionTest = new BackgroundWorker {WorkerReportsProgress = true, WorkerSupportsCancellation = true};
            _bwConnectionTest.DoWork += (sender, eventArgs) =>
            {
                // Reset at the start of the run; ProgressChanged reads it to work out the
                // percentage.
                counter = 0;
                // After cancellation the loop keeps counting to the end but runs no further tests.
                while (counter < connectivityTests.Count)
                {
                    if (!_bwConnectionTest.CancellationPending)
                    {
                        currentTest = connectivityTests[counter];
                        // Each test calls this when it is done. Reporting progress hands the
                        // result to the UI thread, and the 500 ms sleep holds counter and
                        // currentTest on this test while ProgressChanged reads them.
                        Action finishedCurrentTest = () =>
                        {
                            _bwConnectionTest.ReportProgress(0);
                            System.Threading.Thread.Sleep(500);
                        };
                        // The test runs on the worker thread and is given its own name so it can
                        // find its entry in the list.
                        currentTest.TestAction.Invoke(finishedCurrentTest, currentTest.Name);
                    }
                    counter++;
                }
            };
            _bwConnectionTest.ProgressChanged += (sender, eventArgs) =>
            {
                // Passing tests, and optional tests whether they pass or fail, advance the bar;
                // only a failed mandatory test stops the run.
                if ((currentTest.IsTestPassed && currentTest.IsTestMandatory) || !currentTest.IsTestMandatory)
                {
                    // The percentage is rounded up from the number of tests done. Example with 7
                    // tests: after the first, (0+1)*100/7 = 14.29 gives 15%; after the last, 700/7
                    // gives 100%.
                    ProgressValue = Convert.ToInt32(Math.Ceiling((((counter + 1) * 100) / (double)connectivityTests.Count)));
                    ProgressLabel = ProgressValue + "%";
                    // After the last test, the success text is shown instead of a test label.
                    ProgressTestDialogue = (counter + 1) < totalTests ? currentTest.Label : "Connection Successful, Loading Controls...";
                }
                else
                {
                    // Clears the verdict and asks the worker to cancel so it runs no more tests;
                    // the modal message and the UI reset follow.
                    finalVerdict = false;
                    _bwConnectionTest.CancelAsync();
                    ProgressTestDialogue = "The test failed.";
                    var msg = currentTest.ErrorMessage;
                    var result = MessageBox.Show(msg, "The test failed", MessageBoxButton.OK, MessageBoxImage.Hand);
                    if (result == MessageBoxResult.OK)
                    {
                        // The reset waits until the user closes the message; the worker has been
                        // asked to cancel and ends by itself.
                        SetConnectionHeaderView(Enums.ConnectionHeaderState.InputView);
                        SetMainBodyView(Enums.ConnectionView.NotConnected);
                        _isConnecting = false;
                        _isConnected = false;
                        SetConnectionButtonState(Enums.ConnectionState.Open);
                    }
                }
            };
            // Runs once the worker ends, whether the tests passed or failed, and builds a report
            // that lists each test, marking mandatory ones with a star.
            _bwConnectionTest.RunWorkerCompleted += (sender, args) =>
            {
                // A test that threw ends the run as a failed mandatory test does.
                if (finalVerdict && args.Error != null)
                {
                    // Skipped when a failed mandatory test has already reset the UI, so the
                    // message appears only once. currentTest is the test that was running when the
                    // exception was thrown.
                    finalVerdict = false;
                    MessageBox.Show(currentTest.ErrorMessage, "The test failed", MessageBoxButton.OK, MessageBoxImage.Hand);
                    SetConnectionHeaderView(Enums.ConnectionHeaderState.InputView);
                    SetMainBodyView(Enums.ConnectionView.NotConnected);
                    _isConnecting = false;
                    SetConnectionButtonState(Enums.ConnectionState.Open);
                }
                var result = "";
                foreach (var test in App.GlobalVars.ConnectivityTests)
                {
                    // Each line reads like "* WMI: passed" or "   SMB: failed".
                    result += test.IsTestMandatory ? "* " : "   ";
                    var passFail = test.IsTestPassed ? "passed" : "failed";
                    result += test.Name + ": " + passFail + "\n";
                }
                result += "\n* Means the test is mandatory.";
                // onFinally runs only when no mandatory test failed and no test threw. On failure,
                // the UI reset happens in ProgressChanged or above instead.
                if (finalVerdict)
                {
                    // The full report goes into the log entry's detail text; onFinally then checks
                    // the scope and loads the tabs.
                    Log.AddEntry(Enums.LogEntryType.Information, machineName + ": Connectivity Tests Passed", "The requested connection to " + machineName + " was successful.", "The requested connection to " + machineName + " was successful.\n\nTest Results\n\n" + result);
                    onFinally();
                }
                else
                {
                    // No onFinally runs here, so the UI reset already done by ProgressChanged or
                    // the branch above remains in place.
                    Log.AddEntry(Enums.LogEntryType.Error, machineName + ": Connectivity Tests Failed", "The requested connection to " + machineName + " was unsuccessful.", "The requested connection to " + machineName + " was unsuccessful.\n\nTest Results\n\n" + result);
                }
            };
            _bwConnectionTest.RunWorkerAsync();
        }

        /// <summary>
        /// Handles the termination of an authenticated user context from a target machine.
        /// </summary>
        private void TerminateMachineContext(Action onCompleted)
        {
            // Both buttons are disabled while the teardown runs; onCompleted, when given, sets the
            // final button state.
            SetConnectionButtonState(Enums.ConnectionState.Disabled);
            // The link check ends with the connection; the next connection starts it again.
            _globalCheckTimer.Stop();
            // With the scope dropped, the next Connect relies on the WMI test to set a new one.
            _ms = null;
            _dispatcher.Reset();
            // Removes the mapping to the preferred machine name stored by the admin-access test,
            // then deletes the data files, before the connection is marked closed.
            NetworkHelper.KillAdminMapping(App.GlobalVars.PreferredMachineName);
            NetworkHelper.DeleteDataFiles();
            _isConnected = false;
            // Callers that pass null, such as WindowClosed, leave the header and buttons disabled
            // as set above.
            if (onCompleted != null)
            {
                onCompleted();
            }
        }

        /// <summary>
        /// Handles the visibility of the target machine and the user/pass
        /// </summary>
        private void SetConnectionHeaderView(Enums.ConnectionHeaderState state)
        {
            // InputView shows the inputs and refreshes the read-only user text but leaves the
            // button state to the caller. Any other state hides the inputs and disables both
            // buttons.
            if (state == Enums.ConnectionHeaderState.InputView)
            {
                ConnectionInputGroupVisibility = Visibility.Visible;
                EvaluateConnectionProperties();
                ConnectionViewGroupVisibility = Visibility.Collapsed;
            }
            else
            {
                ConnectionInputGroupVisibility = Visibility.Collapsed;
                SetConnectionButtonState(Enums.ConnectionState.Disabled);
                ConnectionViewGroupVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Takes a method call parameter of enum Enums.ConnectionState and sets the button styles accordingly.
        /// </summary>
        private void SetConnectionButtonState(Enums.ConnectionState state)
        {
            // The three styles are looked up in the application resources on each call, and
            // FindResource throws when a key is missing. Disabled greys out both buttons, Open
            // enables only Open, and Closed enables only Close, so at most one button is active.
            var closeDisabled = Application.Current.FindResource("connection_disabled") as Style;
            var openActive = Application.Current.FindResource("connection_connect") as Style;
            var closeActive = Application.Current.FindResource("connection_disconnect") as Style;
            switch (state)
            {
                case Enums.ConnectionState.Disabled:
                    OpenButtonStyle = closeDisabled;
                    OpenButtonEnabled = false;
                    CloseButtonStyle = closeDisabled;
                    CloseButtonEnabled = false;
                    break;
                case Enums.ConnectionState.Open:
                    OpenButtonStyle = openActive;
                    OpenButtonEnabled = true;
                    CloseButtonStyle = closeDisabled;
                    CloseButtonEnabled = false;
                    break;
                case Enums.ConnectionState.Closed:
                    OpenButtonStyle = closeDisabled;
                    OpenButtonEnabled = false;
                    CloseButtonStyle = closeActive;
                    CloseButtonEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// This method represents a single test for PING access.
        /// </summary>
        private ConnectionTestViewModel TestPing(string machineName)
        {
            var test = new ConnectionTestViewModel
            {
                Name = "PING",
                IsTestMandatory = true,
                Label = "Testing PING...",
                ErrorMessage = "The PING test was unsuccessful!" +
                    "\n\nPlease verify that the target machine permits ICMP echo requests." +
                    "\n\nSuggestion(s): " +
                    "\n1) Check your Windows Firewall or 3rd-party firewall for these settings." +
                    "\n2) Check to ensure you do not have IPSec policies in place blocking this access.\n",
                TestAction = (onTestComplete, name) => // 1
                {
                    // The test finds its own entry by name in the published list and writes its
                    // result there; when no entry matches, it only reports completion.
                    var currentTest = App.GlobalVars.ConnectivityTests.Where(p => p.Name.Equals(name)).FirstOrDefault();
                    if (currentTest != null)
                    {
                        // A local target passes at once without a ping.
                        if (!Globals.IsLocalMachine)
                        {
                            if (!string.IsNullOrEmpty(machineName))
                            {
                                Action<string> onCompleted = check =>
                                {
                                    // An empty check string means the test passed. A slow reply
                                    // passes "failed" and any other failure passes a status
                                    // description, so either one fails the test.
                                    currentTest.IsTestPassed = string.IsNullOrEmpty(check);
                                    onTestComplete();
                                };
                                Action<System.Net.NetworkInformation.IPStatus, long> onSuccess = (status, totalMs) =>
                                {
                                    onCompleted("");
                                };
                                Action<System.Net.NetworkInformation.IPStatus, long> onThresholdExceeded = (status, totalMs) =>
                                {
                                    onCompleted("failed");
                                };
                                Action<System.Net.NetworkInformation.IPStatus, long> onFailure = (status, totalMs) =>
                                {
                                    var result = NetworkHelper.GetPingStatusDescription(status.ToString());
                                    onCompleted(result);
                                };
                                // Uses the same 30 ms threshold as the link check, so a reply
                                // slower than that fails this mandatory test.
                                PingTestWrapper(machineName, onSuccess, onThresholdExceeded, onFailure);
                            }
                        }
                        else
                        {
                            currentTest.IsTestPassed = true;
                            onTestComplete();
                        }
                    }
                    else
                    {
                        onTestComplete();
                    }
                }
            };
            return test;
        }

        /// <summary>
        /// This method represents a single test for RPC connectivity.
        /// </summary>
        private static ConnectionTestViewModel TestRPC(string machineName)
        {
            var test = new ConnectionTestViewModel
            {
                Name = "RPC",
                IsTestMandatory = true,
                Label = "Testing RPC connectivity (135)...",
                ErrorMessage = "The RPC test was unsuccessful!" +
                    "\n\nPlease verify that the target machine permits access on port 135." +
                    "\n\nSuggestion(s): " +
                    "\n1) Check your Windows Firewall or 3rd-party firewall for these settings." +
                    "\n2) Check to ensure you do not have IPSec policies in place blocking this port.\n",
                TestAction = (onTestComplete, name) => // 2
                {
                    var currentTest = App.GlobalVars.ConnectivityTests.Where(p => p.Name.Equals(name)).FirstOrDefault();
                    if (currentTest != null)
                    {
                        // TestPort's result is treated as passed only when empty; any text counts
                        // as failure.
                        var availableOnBroadcast = NetworkHelper.TestPort(machineName, 135);
                        currentTest.IsTestPassed = string.IsNullOrEmpty(availableOnBroadcast);
                    }
                    onTestComplete();
                }
            };
            return test;
        }

        /// <summary>
        /// This method represents a single test for WMI connectivity.
        /// </summary>
        private ConnectionTestViewModel TestWMI(string machineName, string user, SecureString securePass)
        {
            var test = new ConnectionTestViewModel
            {
                IsTestMandatory = true,
                Name = "WMI",
                Label = "Testing WMI connectivity...",
                ErrorMessage = "The WMI test was unsuccessful!" +
                               "\n\nPlease verify that the target machine permits access to WMI." +
                               "\n\nSuggestion(s): " +
                               "\n1) Under the Computer Management for the target machine, check the properties of the " +
                               " \"WMI Control\", and verify that the \"General Information\" pane properly populates." +
                               "\n2) Check your Windows Firewall or 3rd-party firewall for these settings." +
                               "\n3) Check to ensure you do not have IPSec policies in place blocking this access." +
                               "\n4) There is a possibility the \"Windows Management Instrumentation\" Service is "+
                               "hung on the target machine. This can commonly occur after a Windows Update is performed.\n",
                TestAction = (onTestComplete, name) => // 3
                {
                    var currentTest = App.GlobalVars.ConnectivityTests.Where(p => p.Name.Equals(name)).FirstOrDefault();
                    if (currentTest != null)
                    {
                        // Connects with the typed user and password. On success the user is
                        // recorded and the connected scope replaces _ms for the tests and tab
                        // build that follow; on failure both _ms and the test result are left
                        // unchanged.
                        var wmiObj = GeneralOperation.Connect(machineName, user, securePass);
                        if (wmiObj.Manage.IsConnected)
                        {
                            currentTest.IsTestPassed = true;
                            App.GlobalVars.ClientUsername = user;
                            _ms = wmiObj.Manage;
                        }
                        onTestComplete();
                    }
                }
            };
            return test;
        }

        /// <summary>
        /// This method represents a single test for Windows Version.
        /// </summary>
        private ConnectionTestViewModel TestWindowsVersion(string machineName)
        {
            var test = new ConnectionTestViewModel
            {
                IsTestMandatory = true,
                Name="Windows Version",
                Label = "Testing Windows Version...",
                ErrorMessage = "Your version of Windows is unsupported!\n\n" +
                               "Please use Astronomy with Windows 2003 or better.",
                TestAction = (onTestComplete, name) => // 4
                {
                    var currentTest = App.GlobalVars.ConnectivityTests.Where(p => p.Name.Equals(name)).FirstOrDefault();
                    if (currentTest != null)
                    {
                        // Reads the OS values through the scope set by the WMI test, so this test
                        // must run after that one.
                        _oSstatic = OperatingSystemOperation.GetStaticOsValues(machineName, _ms);
                        var oSlanguage = _oSstatic.Language;
                        if (string.IsNullOrEmpty(oSlanguage))
                        {
                            System.Threading.Thread.Sleep(500);
                            oSlanguage = _oSstatic.Language; // Some machines take a beat to load results.
                        }
                        // Versions of 5.2 and above pass. Example: 5.1 fails, and because the test
                        // is mandatory the run stops.
                        if (_oSstatic.Version >= 5.2)
                        {
                            currentTest.IsTestPassed = true;
                            // The tabs are built before any first pass, and the Performance tab's
                            // per-CPU graphs and the Processes tab's CPU figures read this count,
                            // so the connected machine's is read here as System Information does.
                            var procInfoCollection = new ProcessorInfoCollection(_ms, _oSstatic.Version);
                            procInfoCollection.Refresh();
                            // Example: Data[0] with 4 logical processors and a Count of 2 stores
                            // 8.
                            App.GlobalVars.LogicalProcessorCount = procInfoCollection.Data[0].LogicalProcessors * procInfoCollection.Data[0].Count;
                        }
                    }
                    onTestComplete();
                }
            };
            return test;
        }

        /// <summary>
        /// This method represents a single test for TCP port 445.
        /// </summary>
        private static ConnectionTestViewModel TestSMB(string machineName)
        {
            var test = new ConnectionTestViewModel
            {
                IsTestMandatory = false,
                Name = "SMB",
                Label = "Testing SMB (Port 445)...",
                ErrorMessage = "The SMB test was unsuccessful!" +
                               "\n\nPlease verify that the target machine permits access on port 445." +
                               "\n\nSuggestion(s): " +
                               "\n1) Check your Windows Firewall or 3rd-party firewall for these settings." +
                               "\n2) Check to ensure you do not have IPSec policies in place blocking this port.\n",
                TestAction = (onTestComplete, name) => // 7
                {
                    var currentTest = App.GlobalVars.ConnectivityTests.Where(p => p.Name.Equals(name)).FirstOrDefault();
                    if (currentTest != null)
                    {
                        // Port 445 is checked the same way as the RPC port, but this test is
                        // optional, so a failure is listed in the report without stopping the
                        // connection.
                        var availableOnBroadcast = NetworkHelper.TestPort(machineName, 445);
                        currentTest.IsTestPassed = string.IsNullOrEmpty(availableOnBroadcast);
                    }
                    onTestComplete();
                }
            };
            return test;
        }

        /// <summary>
        /// This method represents a single test for RemoteRegistry access on the target machine.
        /// </summary>
        private ConnectionTestViewModel TestRemoteRegistry()
        {
            var test = new ConnectionTestViewModel
            {
                IsTestMandatory = false,
                Name = "RemoteRegistry",
                Label = "Testing RemoteRegistry Activity",
                ErrorMessage = "The RemoteRegistry test was unsuccessful!" +
                               "\n\nPlease verify that the RemoteRegistry service is running on " +
                               "\n\nthe target machine.\n",
                TestAction = (onTestComplete, name) => // 6
                {
                    var currentTest = App.GlobalVars.ConnectivityTests.Where(p => p.Name.Equals(name)).FirstOrDefault();
                    if (currentTest != null)
                    {
                        var errorMessage = "";
                        // A local target skips the check and, with an empty message, passes.
                        if (!Globals.IsLocalMachine)
                        {
                            // Uses the scope from the WMI test; a non-empty returned message fails
                            // this optional test.
                            errorMessage = NetworkHelper.TestRemoteRegistry(_ms);
                        }
                        currentTest.IsTestPassed = string.IsNullOrEmpty(errorMessage); 
                    }
                    onTestComplete();
                }
            };
            return test;
        }

        /// <summary>
        /// This method represents a single test for the administrative share access.
        /// </summary>
        private ConnectionTestViewModel TestAdminAccess(string machineName, string user, SecureString securePass)
        {
            var test = new ConnectionTestViewModel
            {
                IsTestMandatory = false,
                Name = "Admin Access",
                Label = "Testing Admin access to remote \"admin$\" share...",
                ErrorMessage = "Admin access was unsuccessful!" +
                               "\n\nPlease verify you are using an account with \"Administrator\" access " +
                               "on the target machine." +
                               "\n\nSuggestion(s): " +
                               "\n1) Check the user account permissions on the target machine." +
                               "\n2) Ensure you do not have other mapped assets to the same server under a different account." +
                               "\n3) Check your \"User Account Control (UAC)\" settings to ensure access is not being blocked. In many " +
                               "cases, you may need to disabled UAC on the target machine.\n",
                TestAction = (onTestComplete, name) => //5 - Testing file share access last to list machine name as prefix.
                {
                    var currentTest = App.GlobalVars.ConnectivityTests.Where(p => p.Name.Equals(name)).FirstOrDefault();
                    if (currentTest != null)
                    {
                        // The address list comes through the WMI scope. Its first entry becomes
                        // the IP the ping timer checks, and the chosen machine name is kept for
                        // the mapping that disconnect removes.
                        var ip = NetworkPerformanceController.GetIPAndDns(machineName, _ms);
                        var prefMachine = NetworkHelper.GetPreferredMachine(ip, machineName, user, securePass);
                        App.GlobalVars.PreferredMachineIP = ip[0];
                        App.GlobalVars.PreferredMachineName = prefMachine;
                        // An empty result means the admin share was reached; only then are the
                        // test and AdminAccessToFS set to true, and nothing in this class sets
                        // that flag back to false.
                        var adminIsSuccessful = NetworkHelper.TestAdminAccess(prefMachine, user, securePass);
                        if (string.IsNullOrEmpty(adminIsSuccessful))
                        {
                            currentTest.IsTestPassed = true;
                            App.GlobalVars.AdminAccessToFS = true;
                        }
                    }
                    onTestComplete();
                }
            };
            return test;
        }
        
        //~ Main Window Control Event Handlers ~//

        /// <summary>
        /// Called from the main window to drag it with the left mouse button.
        /// </summary>
        public void MouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            // DragMove is called only for the main window and only while the left button is down,
            // because WPF throws when DragMove runs without it.
            var control = sender as Main.Views.Main;
            if (control != null && e.LeftButton == MouseButtonState.Pressed)
            { (control).DragMove(); }
        }
        public void FloatingPointPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true drops the typed text, so only input that NumericOnlyCheck
            // accepts reaches the box.
            e.Handled = !ValidationHelper.NumericOnlyCheck(e.Text);
        }

        /// <summary>
        /// Sets only the menu checks, to KB, two decimal places and high graphics; the global
        /// settings are not written here.
        /// </summary>
        private void SetMenuDefaults()
        {
            MenuUnitsInKb = true;
            MenuPoint2 = true;
            MenuGraphicsHigh = true;
        }

        /// <summary>
        /// Clears all three checks and then sets the chosen one, so the menu behaves like a radio
        /// group; the choice is then stored globally.
        /// </summary>
        public void SetUnits(Enums.Units units)
        {
            MenuUnitsInKb = false;
            MenuUnitsInMb = false;
            MenuUnitsInGb = false;
            switch (units)
            {
                case Enums.Units.InKb:
                    MenuUnitsInKb = true;
                    break;
                case Enums.Units.InMb:
                    MenuUnitsInMb = true;
                    break;
                case Enums.Units.InGb:
                    MenuUnitsInGb = true;
                    break;
            }
            App.GlobalVars.MemUnits = units;
        }

        /// <summary>
        /// Only counts 0 to 4 have a menu check. Any other count leaves all five unchecked but is
        /// still stored in FloatingPoint.
        /// </summary>
        public void SetFloatingPoint(int points)
        {
            MenuPoint0 = false;
            MenuPoint1 = false;
            MenuPoint2 = false;
            MenuPoint3 = false;
            MenuPoint4 = false;
            switch (points)
            {
                case 0:
                    MenuPoint0 = true;
                    break;
                case 1:
                    MenuPoint1 = true;
                    break;
                case 2:
                    MenuPoint2 = true;
                    break;
                case 3:
                    MenuPoint3 = true;
                    break;
                case 4:
                    MenuPoint4 = true;
                    break;
            }
            App.GlobalVars.FloatingPoint = points;
        }

        /// <summary>
        /// Each quality both checks its menu item and restyles the application through
        /// UpdateStyles, passing the redraw callback, which may be null.
        /// </summary>
        public void SetGraphics(Enums.GraphicsQuality graphics)
        {
            MenuGraphicsLow = false;
            MenuGraphicsMedium = false;
            MenuGraphicsHigh = false;
            switch (graphics)
            {
                case Enums.GraphicsQuality.Low:
                    MenuGraphicsLow = true;
                    ApplicationHelper.UpdateStyles(Enums.GraphicsQuality.Low, _onRedraw);
                    break;
                case Enums.GraphicsQuality.Medium:
                    MenuGraphicsMedium = true;
                    ApplicationHelper.UpdateStyles(Enums.GraphicsQuality.Medium, _onRedraw);
                    break;
                case Enums.GraphicsQuality.High:
                    MenuGraphicsHigh = true;
                    ApplicationHelper.UpdateStyles(Enums.GraphicsQuality.High, _onRedraw);
                    break;
            }
            App.GlobalVars.GraphicsQuality = graphics;
        }
    }
}
