using System;
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Custom.Menu.ViewModels;
using Prisarex.AstronomyV2.UI.Enums;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Menu.Commands
{
    /// <summary>
    /// The menu item's parameter is its position (0 to 5), which picks the UpdateSpeed value in
    /// the same position; Update then ticks it and hands the milliseconds to the callback.
    /// </summary>
    public class MenuSpeedCommand : CommandBase
    {
        private readonly UpdateSpeedControlViewModel _vm;

        public MenuSpeedCommand(UpdateSpeedControlViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            Array values = Enum.GetValues(typeof(UpdateSpeed));
            _vm.UpdateSpeed = (UpdateSpeed)values.GetValue(Convert.ToInt32(parameter));
            _vm.Update();
        }
    }
}
