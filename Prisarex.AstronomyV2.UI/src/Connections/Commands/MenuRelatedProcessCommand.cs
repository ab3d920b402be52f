/*
 * A command that ignores its parameter and asks the connection control's view model to navigate to
 * the related process; the view model is fixed at construction.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Connections.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Connections.Commands
{
    public class MenuRelatedProcessCommand : CommandBase
    {
        private readonly ConnectionControlViewModel _vm;

        public MenuRelatedProcessCommand(ConnectionControlViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            _vm.GoToRelatedProcess();
        }
    }
}
