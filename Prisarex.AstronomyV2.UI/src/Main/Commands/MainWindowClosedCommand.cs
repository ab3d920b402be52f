/*
 * A command that forwards to the main view model's WindowClosed handler and ignores its parameter;
 * the view model instance is fixed at construction.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Main.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Commands
{
    public class MainWindowClosedCommand : CommandBase
    {
        private readonly MainViewModel _vm;

        public MainWindowClosedCommand(MainViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            _vm.WindowClosed();
        }
    }
}
