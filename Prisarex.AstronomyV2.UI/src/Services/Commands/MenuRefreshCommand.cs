/*
 * Ties a refresh menu item to the service view model. It is enabled only while IsUpdatable is
 * true, and running it calls UpdateUIAsync, ignoring any parameter.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Services.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Services.Commands
{
    public class MenuRefreshCommand : CommandBase
    {
        private readonly ServiceControlViewModel _vm;

        public MenuRefreshCommand(ServiceControlViewModel vm)
        {
            _vm = vm;
        }

        public override bool CanExecute(object parameter)
        {
            return _vm.IsUpdatable;
        }

        public override void Execute(object parameter)
        {
            _vm.UpdateUIAsync();
        }
    }
}
