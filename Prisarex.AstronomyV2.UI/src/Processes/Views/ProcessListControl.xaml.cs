using System.Collections.Generic;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using Prisarex.AstronomyV2.UI.Controls.Custom.Window;
using Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels;
using Prisarex.Models.V2.Enums;
using Prisarex.AstronomyV2.WMI.Processes;
using Button = System.Windows.Controls.Button;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Views
{
    public partial class ProcessList : CustomWindow
    {
        /// <summary>
        /// Decides which buttons SetControls adds. Kill gives Yes, which kills and then closes, and
        /// No, which only closes. Any other value gives a single OK button that closes without
        /// killing anything.
        /// </summary>
        private readonly ProcessHandling _procHandling;
        private readonly ProcessListViewModel _vm;

        /// <summary>
        /// DataContext may be set before InitializeComponent, since the view model does not depend
        /// on the XAML. SetControls must run after InitializeComponent, because statusBarControls
        /// is created there. In ConfirmEvent, if KillProcesses throws, Close is not reached and the
        /// window stays open.
        /// </summary>
        public ProcessList(ManagementScope ms, int pid, List<ProcessDataInfo> procData, ProcessHandling procHandling, ProcessGrouping procGrouping)
        {
            // Set the process handling
            _procHandling = procHandling;

            // Set the process list view model
            _vm = new ProcessListViewModel(ms, pid, procData, procHandling, procGrouping);

            // Set the data context, since no XAML binding
            DataContext = _vm;

            // Initialize
            InitializeComponent();

            // Set the controls
            SetControls();
        }

        // Set the controls
        private void SetControls()
        {
            // Check that the process handling is kill
            if (_procHandling == ProcessHandling.Kill)
            {
                // Create the confirm button
                var btnConfirm = new Button {Content = "Yes"};

                // Add the click event handler
                btnConfirm.Click += ConfirmEvent;

                // Add to the status bar
                statusBarControls.Items.Add(btnConfirm);

                // Create the cancel button
                var btnCancel = new Button {Content = "No"};

                // Add the click event handler
                btnCancel.Click += CloseEvent;

                // Add to the status bar
                statusBarControls.Items.Add(btnCancel);

            }

            // Otherwise
            else
            {
                // Create the confirm button
                var btnConfirm = new Button {Content = "OK"};

                // Add the click event handler
                btnConfirm.Click += CloseEvent;

                // Add to the status bar
                statusBarControls.Items.Add(btnConfirm);
            }
        }

        // Close event
        private void CloseEvent(object sender, RoutedEventArgs e)
        {
            // Close
            Close();
        }

        // Confirm event
        private void ConfirmEvent(object sender, RoutedEventArgs e)
        {
            // Kill the processes
            _vm.KillProcesses();

            // Close
            Close();
        }
    }
}
