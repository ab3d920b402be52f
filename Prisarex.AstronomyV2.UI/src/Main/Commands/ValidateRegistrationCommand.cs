/*
 * Command for the registration window that is enabled only while both name and serial are filled
 * in, and that hands validation to the window's view model.
 */
using System.Windows;
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Main.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Main.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Commands
{
    public class ValidateRegistrationCommand : CommandBase
    {


        #region Fields

        private readonly RegistrationWindowViewModel _vm;


        #endregion

        #region Constructor

        public ValidateRegistrationCommand(RegistrationWindowViewModel vm)
        {
            _vm = vm;
        }

        #endregion

        #region Overrides

        public override bool CanExecute(object parameter)
        {
            // Company is not checked, so the command can run with an empty company.
            return (!string.IsNullOrEmpty(_vm.Name) && !string.IsNullOrEmpty(_vm.Serial));
        }

        public override void Execute(object parameter)
        {
            _vm.ValidateRegistrationInformation();
        }

        #endregion

    }
}
