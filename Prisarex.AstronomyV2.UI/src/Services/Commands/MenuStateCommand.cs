/*
 * Turns a menu item's string parameter into a service action and passes it to ChangeServiceState
 * on the service view model.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Services.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Services.Commands
{
    public class MenuStateCommand : CommandBase
    {
        private readonly ServiceControlViewModel _vm;

        public MenuStateCommand(ServiceControlViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            string param = parameter as string;

            // A null or empty parameter, or one that is not a string, does nothing.
            if (!string.IsNullOrEmpty(param))
            {
                // Matching is exact and case-sensitive: "Stop" or "start " matches no case and is
                // silently ignored.
                switch (param)
                {
                    case "start":
                        _vm.ChangeServiceState(Enums.ServiceActions.Start);
                        break;
                    case "stop":
                        _vm.ChangeServiceState(Enums.ServiceActions.Stop);
                        break;
                    case "pause":
                        _vm.ChangeServiceState(Enums.ServiceActions.Pause);
                        break;
                    case "resume":
                        _vm.ChangeServiceState(Enums.ServiceActions.Resume);
                        break;
                    case "restart":
                        _vm.ChangeServiceState(Enums.ServiceActions.Restart);
                        break;
                }
            }
        }
    }
}
