/*
 * Converts the command parameter to an int and hands it to the main view model's SetFloatingPoint.
 */
using System;
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Main.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Commands
{
    public class SetFloatingPointCommand : CommandBase
    {
        private readonly MainViewModel _vm;

        public SetFloatingPointCommand(MainViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            // Convert.ToInt32 accepts numeric strings such as "3"; a null parameter becomes 0.
            _vm.SetFloatingPoint(Convert.ToInt32(parameter));
        }
    }
}
