using System.Collections.Generic;
using System.Management;
using System.Windows;
using Prisarex.AstronomyV2.UI.Controls.Processes.Views;
using Prisarex.AstronomyV2.WMI.Processes;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels
{
    /// <summary>
    /// Backs the run-a-program window. Tasks is the caller's list of earlier commands, so a command
    /// that starts is offered again the next time the window opens.
    /// </summary>
    public class ExecuteTaskViewModel : ModelBase
    {
        private readonly ExecuteTaskControl _parent;
        private readonly ManagementScope _ms;
        private string _comboBoxText = "";
        private bool _isOkayButtonEnabled;

        public List<string> Tasks { get; private set; }

        public string ComboBoxText
        {
            get { return _comboBoxText; }
            set { SetValue("ComboBoxText", ref _comboBoxText, ref value); }
        }

        public bool IsOkayButtonEnabled
        {
            get { return _isOkayButtonEnabled; }
            set { SetValue("IsOkayButtonEnabled", ref _isOkayButtonEnabled, ref value); }
        }

        public ExecuteTaskViewModel(ExecuteTaskControl parent, ManagementScope ms, ref List<string> tasks)
        {
            _parent = parent;
            _ms = ms;
            if (tasks == null) tasks = new List<string>();
            Tasks = tasks;
        }

        /// <summary>
        /// Starts the command on the target in its own window. On success the command goes to the
        /// top of Tasks and the window closes; otherwise the reason is shown and the window stays.
        /// </summary>
        public void ExecuteProcess()
        {
            string command = (ComboBoxText ?? "").Trim();
            if (command.Length == 0) return;
            string error = ProcessOperation.ExecuteProcess(_ms, command, true);
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(error, "Run", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            Tasks.Remove(command);
            Tasks.Insert(0, command);
            _parent.Close();
        }
    }
}
