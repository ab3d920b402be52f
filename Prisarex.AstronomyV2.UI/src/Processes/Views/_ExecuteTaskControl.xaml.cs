using System;
using System.Collections.Generic;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Prisarex.AstronomyV2.UI.Controls.Custom.Window;
using Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Views
{
    public partial class ExecuteTaskControl : CustomWindow
    {
        /// <summary>
        /// The combo box is filled once from Tasks in the constructor, so later changes to Tasks do
        /// not show up in it. Enter needs only non-empty ComboBoxText to run ExecuteProcess. The OK
        /// button is enabled only when the text is still non-empty after trimming.
        /// </summary>
        private readonly ExecuteTaskViewModel _vm;

        // Constructor
        public ExecuteTaskControl(ManagementScope ms, ref List<string> tasks)
        {
            // Initialize
            InitializeComponent();

            // Initialize the execute task view model
            _vm = new ExecuteTaskViewModel(this, ms, ref tasks);

            // Set data context, since no XAML binding
            DataContext = _vm;

            // Set the combobox values
            SetComboValues();

            // Set the text box to focused when window is activated
            Activated += delegate { cboTasks.Focus(); };

            // Search forward for tasks
            cboTasks.PreviewKeyUp += TasksPreviewKeyUp;

            // OK runs the command as Return does
            btnOkay.Click += delegate { _vm.ExecuteProcess(); };
        }

        // Set the task (process) values
        private void SetComboValues()
        {
            // Clear the task list
            cboTasks.Items.Clear();

            // Add the tasks to the task list
            for (var i = 0; i < _vm.Tasks.Count; i++)
            {
                // New combo box item
                var item = new ComboBoxItem {Content = _vm.Tasks[i]};

                // Add the item
                cboTasks.Items.Add(item);
            }
        }

        // Event fired when the text on the combobox changes
        private void TasksPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Handle the return (Enter key) event
            if ((e.Key != Key.Return) || (String.IsNullOrEmpty(_vm.ComboBoxText))) return;

            // Execute the process
            _vm.ExecuteProcess();
        }

        // Combo box text changed event
        private void CboTasksTextChanged(object sender, TextChangedEventArgs e)
        {
            // End the search
            _vm.IsOkayButtonEnabled = (!String.IsNullOrEmpty(_vm.ComboBoxText.Trim()));
        }
    }
}
