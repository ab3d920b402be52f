using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using Prisarex.AstronomyV2.UI.Controls.Base.Views;
using Prisarex.AstronomyV2.UI.Controls.Connections.Views;
using Prisarex.AstronomyV2.UI.Controls.Custom.Tabs.Models;
using Prisarex.AstronomyV2.UI.Controls.Events.Views;
using Prisarex.AstronomyV2.UI.Controls.Main.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.NetworkPerformance.Views;
using Prisarex.AstronomyV2.UI.Controls.Performance.Views;
using Prisarex.AstronomyV2.UI.Controls.Processes.Views;
using Prisarex.AstronomyV2.UI.Controls.Services.Views;
using Prisarex.AstronomyV2.UI.Controls.Sessions.Views;
using Prisarex.AstronomyV2.UI.Controls.SystemInformation.Views;
using Prisarex.AstronomyV2.UI.Controls.Updates.Views;
using Prisarex.AstronomyV2.UI.Enums;
using Prisarex.AstronomyV2.WMI.OperatingSystem;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Tabs.Views
{
    /// <summary>
    /// Holds the nine tabs of a connection: Build creates their views on a scope, Load starts
    /// them and calls back once every tab has finished its first load, Reset stops and drops them.
    /// Only the selected tab is in focus, so only it refreshes. The "Views" ribbon tab holds a
    /// toggle button per tab that shows or hides it (mandatory tabs stay shown).
    /// </summary>
    public class TabViewDispatcher
    {
        private readonly ActivityLogViewModel _log;
        private readonly Action _onDisconnect;
        private readonly List<TabViewDispatcherItem> _items;

        public TabControl TabControl { get; }
        public RibbonTab RibbonTabViewsControl { get; }
        public TabViewDispatcherItem SelectedItem { get; private set; }

        public TabViewDispatcher(ActivityLogViewModel log, Action onDisconnect)
        {
            _log = log;
            _onDisconnect = onDisconnect;
            TabControl = new TabControl();
            TabControl.SelectionChanged += TabControlSelectionChanged;
            RibbonTabViewsControl = new RibbonTab();
            _items = new List<TabViewDispatcherItem>
            {
                NewItem(TabViews.Processes, "Processes", typeof(ProcessControl), ViewGroup.Monitoring, true, true),
                NewItem(TabViews.Performance, "Performance", typeof(PerformanceControl), ViewGroup.Monitoring, false, false),
                NewItem(TabViews.NetworkPerformance, "Network", typeof(NetPerfControl), ViewGroup.Monitoring, false, false),
                NewItem(TabViews.Services, "Services", typeof(ServiceControl), ViewGroup.Management, true, false),
                NewItem(TabViews.Sessions, "Sessions", typeof(SessionControl), ViewGroup.Management, true, false),
                NewItem(TabViews.SystemInformation, "System Information", typeof(SystemInfoControl), ViewGroup.Information, false, false, 0),
                NewItem(TabViews.Updates, "Updates", typeof(UpdatesControl), ViewGroup.Information, true, false),
                NewItem(TabViews.Events, "Events", typeof(EventsControl), ViewGroup.Information, true, false),
                NewItem(TabViews.Connections, "Connections", typeof(ConnectionControl), ViewGroup.Management, true, false)
            };
            foreach (ViewGroup group in Enum.GetValues(typeof(ViewGroup)))
            {
                var ribbonGroup = new RibbonGroup { Header = group.ToString() };
                foreach (TabViewDispatcherItem item in _items.Where(p => p.ViewGroup == group))
                {
                    ribbonGroup.Items.Add(item.ToggleButton);
                }
                RibbonTabViewsControl.Items.Add(ribbonGroup);
            }
        }

        /// <summary>
        /// Tabs refresh every two seconds, except System Information (refreshInterval 0), which
        /// reads the machine once.
        /// </summary>
        private TabViewDispatcherItem NewItem(TabViews view, string title, Type controlType, ViewGroup group, bool recordCountMatters, bool isMandatory, int refreshInterval = (int)UpdateSpeed.TwoSeconds)
        {
            var item = new TabViewDispatcherItem
            {
                View = view,
                Title = title,
                Header = title,
                ControlType = controlType,
                ViewGroup = group,
                RecordCountMatters = recordCountMatters,
                IsTabMandatory = isMandatory,
                RefreshInterval = refreshInterval,
                Ordinal = (int)view,
                TabToolTipTitle = title,
                TabToolTipDescription = "Shows or hides the " + title + " tab.",
                ToggleButton = new RibbonToggleButton { Label = title, IsChecked = true, IsEnabled = !isMandatory }
            };
            item.ToggleButton.ToolTipTitle = item.TabToolTipTitle;
            item.ToggleButton.ToolTipDescription = item.TabToolTipDescription;
            item.ToggleButton.Click += (s, e) =>
            {
                if (item.TabViewHeader != null)
                {
                    item.TabViewHeader.Visibility = item.ToggleButton.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
                }
            };
            item.OnEndRemoteConnection = () => _onDisconnect?.Invoke();
            item.OnBuildCompleted = () =>
            {
                if (!item.IsLogged)
                {
                    item.IsLogged = true;
                    _log.AddEntry(LogEntryType.Information, item.Title + ": Loaded", "The " + item.Title + " tab has loaded.", "");
                }
            };
            return item;
        }

        /// <summary>
        /// Creates every tab's view on the connected scope; each view's constructor takes
        /// (ManagementScope, OperatingSystemStaticInfo).
        /// </summary>
        public void Build(ManagementScope ms, OperatingSystemStaticInfo osStatic)
        {
            Reset();
            foreach (TabViewDispatcherItem item in _items.OrderBy(p => p.Ordinal))
            {
                item.Control = (ContentControlViewBase)Activator.CreateInstance(item.ControlType, ms, osStatic);
                item.Control.EndRemoteConnection += (s, e) => item.OnEndRemoteConnection?.Invoke();
                item.TabViewHeader = new TabViewHeader
                {
                    Header = item.Header,
                    Content = item.Control,
                    Visibility = item.ToggleButton.IsChecked == true ? Visibility.Visible : Visibility.Collapsed
                };
                TabControl.Items.Add(item.TabViewHeader);
            }
        }

        /// <summary>
        /// Starts every tab; onLoaded runs on the UI thread once all of them have completed their
        /// first load.
        /// </summary>
        public void Load(Action onLoaded)
        {
            List<TabViewDispatcherItem> built = _items.Where(p => p.Control != null).ToList();
            int remaining = built.Count;
            foreach (TabViewDispatcherItem item in built)
            {
                bool completed = false;
                item.Control.BuildCompleted += (s, e) =>
                {
                    item.OnBuildCompleted?.Invoke();
                    if (completed)
                    {
                        return;
                    }
                    completed = true;
                    remaining--;
                    if (remaining == 0)
                    {
                        onLoaded?.Invoke();
                    }
                };
                item.Control.BuildUI(item.RefreshInterval);
            }
        }

        public void Reset()
        {
            foreach (TabViewDispatcherItem item in _items)
            {
                item.Control?.Close();
                item.Control = null;
                item.TabViewHeader = null;
                item.IsLogged = false;
            }
            TabControl.Items.Clear();
            SelectedItem = null;
        }

        public void SetControlFocus(TabViews view, bool isInFocus)
        {
            TabViewDispatcherItem item = GetItem(view);
            if (item?.Control?.ViewModel != null)
            {
                item.Control.ViewModel.IsControlInFocus = isInFocus;
            }
        }

        public void SetTabFocus(TabViews view)
        {
            TabViewDispatcherItem item = GetItem(view);
            if (item?.TabViewHeader != null)
            {
                TabControl.SelectedItem = item.TabViewHeader;
            }
        }

        /// <summary>
        /// Calls a public method of a tab's view model by name, for example the Processes tab's
        /// GetProcessName(pid); null when the tab is not built.
        /// </summary>
        public object CallMethod(TabViews view, string methodName, params object[] parameters)
        {
            object viewModel = GetItem(view)?.Control?.ViewModel;
            return viewModel?.GetType().GetMethod(methodName)?.Invoke(viewModel, parameters);
        }

        private TabViewDispatcherItem GetItem(TabViews view)
        {
            return _items.FirstOrDefault(p => p.View == view);
        }

        private void TabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes of the grids inside the tabs bubble up to here as well.
            if (!ReferenceEquals(e.OriginalSource, TabControl))
            {
                return;
            }
            SelectedItem = _items.FirstOrDefault(p => p.TabViewHeader != null && ReferenceEquals(p.TabViewHeader, TabControl.SelectedItem));
            foreach (TabViewDispatcherItem item in _items.Where(p => p.Control?.ViewModel != null))
            {
                item.Control.ViewModel.IsControlInFocus = ReferenceEquals(item, SelectedItem);
            }
        }
    }
}
