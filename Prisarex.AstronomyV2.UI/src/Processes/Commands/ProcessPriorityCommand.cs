using System;
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels;
using Prisarex.Models.V2.Enums;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Commands
{
    /// <summary>
    /// Sets the selected process's priority. The parameter is a SetProcessPriority member name,
    /// such as "AboveNormal"; anything else does nothing.
    /// </summary>
    public class ProcessPriorityCommand : CommandBase
    {
        private readonly ProcessControlViewModel _vm;

        public ProcessPriorityCommand(ProcessControlViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            SetProcessPriority priority;
            if (parameter != null && Enum.TryParse(parameter.ToString(), out priority))
            {
                _vm.SetProcessPriority(priority);
            }
        }
    }
}
