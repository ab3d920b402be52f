/*
 * A zoom command bound to the connection properties view model rather than the control view model;
 * Execute ignores its parameter and calls that model's Zoom.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Connections.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Connections.Commands
{
    public class ZoomCommand : CommandBase
    {
        private readonly ConnectionPropertiesViewModel _vm;

        public ZoomCommand(ConnectionPropertiesViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            _vm.Zoom();
        }
    }
}
