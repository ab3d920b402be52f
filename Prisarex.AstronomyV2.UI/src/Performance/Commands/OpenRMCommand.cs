/*
 * Command bound to the view model given at construction; executing it ignores its parameter and
 * only asks that view model to open the resource monitor.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Performance.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Performance.Commands
{
    public class OpenRMCommand : CommandBase
    {
        private readonly PerformanceControlViewModel _vm;

        public OpenRMCommand(PerformanceControlViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            _vm.OpenResourceMonitor();
        }
    }
}
