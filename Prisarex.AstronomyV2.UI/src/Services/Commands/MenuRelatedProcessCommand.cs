/*
 * Ties a menu item to the service view model's GoToRelatedProcess, ignoring the command parameter.
 * With no CanExecute override here, whether it is enabled depends on CommandBase.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Services.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Services.Commands
{
    public class MenuRelatedProcessCommand : CommandBase
    {
        private readonly ServiceControlViewModel _vm;

        public MenuRelatedProcessCommand(ServiceControlViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            _vm.GoToRelatedProcess();
        }
    }
}
