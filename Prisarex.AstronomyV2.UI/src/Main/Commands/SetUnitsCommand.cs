/*
 * Parses the command parameter's text as an Enums.Units value and passes the result to the main
 * view model's SetUnits.
 */
using System;
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Main.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Commands
{
    public class SetUnitsCommand : CommandBase
    {
        private readonly MainViewModel _vm;

        public SetUnitsCommand(MainViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            // Matching is case-sensitive; an unknown name throws, and a null parameter throws on
            // ToString.
            Enums.Units units = (Enums.Units) Enum.Parse(typeof(Enums.Units), parameter.ToString());
            _vm.SetUnits(units);
        }
    }
}
