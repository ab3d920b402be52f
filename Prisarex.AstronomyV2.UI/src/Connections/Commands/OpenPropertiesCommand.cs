/*
 * A command that ignores its parameter and forwards to the connection control view model, which
 * opens the properties dialogue; only Execute is overridden here.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Connections.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Connections.Commands
{
    public class OpenPropertiesCommand : CommandBase
    {
        private readonly ConnectionControlViewModel _vm;

        public OpenPropertiesCommand(ConnectionControlViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            _vm.OpenPropertiesDialogue();
        }
    }
}
