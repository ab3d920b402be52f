/*
 * A command that ignores its parameter and asks the main view model to re-evaluate its connection
 * properties, so any bound event can trigger that check.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Main.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Commands
{
    public class ConnectionNameTextChangedCommand : CommandBase
    {
        private readonly MainViewModel _vm;

        public ConnectionNameTextChangedCommand(MainViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            _vm.EvaluateConnectionProperties();
        }
    }
}
