/*
 * Builds the contents of a window that either confirms ending a process or lists it, alone or with
 * its child processes. The constructor stores the WMI scope, a snapshot of process data, the
 * handling mode and the grouping. It then chooses the title, message and body style, and fills a
 * one-root tree through ProcessController.ListProcesses. KillProcesses later uses the same scope,
 * pid and grouping to end processes through ProcessOperation.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using System.Windows;

using Prisarex.AstronomyV2.UI.Controls.Processes.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Processes.Models;
using Prisarex.Models.V2.Enums;
using Prisarex.AstronomyV2.WMI.Processes;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels
{
    public class ProcessListViewModel : ModelBase
    {
        private readonly ManagementScope _ms;
        private readonly List<ProcessDataInfo> _procData;
        private readonly ProcessHandling _procHandling;
        private readonly ProcessGrouping _procGrouping;
        private readonly int _pid;
        private ObservableCollection<ProcessHierarchicalModel> _processHierarchicalView;
        private string _title;
        private string _message;
        private string _procCountMessage;
        private Style _bodyStyle;

        public ObservableCollection<ProcessHierarchicalModel> ProcessHierarchicalView
        {
            get { return _processHierarchicalView; }
            set { SetValue(() => ProcessHierarchicalView, ref _processHierarchicalView, ref value); }
        }

        public string Title
        {
            get { return _title; }
            set { SetValue(() => Title, ref _title, ref value); }
        }

        public string Message
        {
            get { return _message; }
            set { SetValue(() => Message, ref _message, ref value); }
        }

        public string ProcCountMessage
        {
            get { return _procCountMessage; }
            set { SetValue(() => ProcCountMessage, ref _procCountMessage, ref value); }
        }

        public Style BodyStyle
        {
            get { return _bodyStyle; }
            set { SetValue(() => BodyStyle, ref _bodyStyle, ref value); }
        }

        /// <summary>
        /// The constructor runs every step, so the view model is complete once constructed and no
        /// further setup call is needed.
        /// </summary>
        public ProcessListViewModel(ManagementScope ms, int pid, List<ProcessDataInfo> procData, ProcessHandling procHandling, ProcessGrouping procGrouping)
        {
            _ms = ms;
            _procData = procData;
            _procHandling = procHandling;
            _procGrouping = procGrouping;
            _pid = pid;
            
            ProcessHierarchicalView = new ObservableCollection<ProcessHierarchicalModel>();
            // SetMessagesAndStyles writes the backing fields directly, so no change notification
            // is raised; this works because it runs inside the constructor.
            SetMessagesAndStyles();
            BuildProcessView();
        }

        private void BuildProcessView()
        {
            var procCount = _procData.Count;
            // The root node is added while still empty and shows "(none)" until ListProcesses
            // fills it in.
            var model = new ProcessHierarchicalModel();

            ProcessHierarchicalView.Add(model);

            // A copy is passed so _procData keeps every entry for KillProcesses; the copy's count
            // after the call is what the total below is measured against.
            var existingProcesses = new List<ProcessDataInfo>(_procData);
            ProcessController.ListProcesses(_pid, _procGrouping, existingProcesses, model);

            // The total is the number of entries the call took out of the copy: 10 entries with 7
            // left afterwards gives "Total Processes: 3".
            procCount -= existingProcesses.Count;

            ProcCountMessage = "Total Processes: " + procCount;
        }

        public void KillProcesses()
        {
            // Looks up the target pid in the snapshot; if it is absent, or its executable path is
            // null or empty, nothing is ended.
            var procs = _procData.Where(p => p.ProcessId == _pid).ToList();

            if (procs.Any())
            {
                string executablePath = procs[0].ExecutablePath;

                if (!string.IsNullOrEmpty(executablePath))
                {
                    if (_procGrouping == ProcessGrouping.WithChildren)
                    {
                        //handle grouping with children manually (different from normal grouping by name without hierarchy)
                        ProcessOperation.KillProcesses(_ms, _pid, ProcessGrouping.Single);
                        ProcessOperation.KillProcesses(_ms, _pid, _procGrouping);
                    }
                    else
                        ProcessOperation.KillProcesses(_ms, _pid, _procGrouping);
                }
            }
        }

        /// <summary>
        /// The handling mode picks the body style: Kill uses the "PropertiesBoxKill" resource and
        /// every other value uses "PropertiesBoxList". WithChildren grouping then switches the
        /// title and message to plural wording. FindResource throws if a key is missing, and the
        /// "as" cast leaves the style null if the resource is not a Style.
        /// </summary>
        private void SetMessagesAndStyles()
        {
            if (_procHandling == ProcessHandling.Kill)
            {
                _bodyStyle = Application.Current.FindResource("PropertiesBoxKill") as Style;

                if (_procGrouping == ProcessGrouping.WithChildren)
                {
                    _title = "End Process and Child Processes";
                    _message = "Are you sure you want to terminate the following processes?";
                }
                else
                {
                    _title = "End Process";
                    _message = "Are you sure you want to terminate the following process?";
                }
            }
            else
            {
                _bodyStyle = Application.Current.FindResource("PropertiesBoxList") as Style;
                if (_procGrouping == ProcessGrouping.WithChildren)
                {
                    _title = "List Process and Child Process(es)";
                    _message = "Current process and related child process(es)";
                }
                else
                {
                    _title = "List Process";
                    _message = "The current process";
                }
            }
        }
    }
}
