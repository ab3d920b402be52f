using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Commands
{
    /// <summary>
    /// Marks the selected process's current priority when the priority submenu opens. The
    /// parameter is ignored.
    /// </summary>
    public class MenuSetPriorityCheckboxesCommand : CommandBase
    {
        private readonly ProcessControlViewModel _vm;

        public MenuSetPriorityCheckboxesCommand(ProcessControlViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            _vm.ContextPriorityCheckBoxes();
        }
    }
}
