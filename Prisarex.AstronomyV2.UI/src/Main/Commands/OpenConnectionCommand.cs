/*
 * Connects through the main view model using the secure password of the PasswordBox passed as the
 * command parameter.
 */
using System.Windows.Controls;
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Main.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Commands
{
    public class OpenConnectionCommand : CommandBase
    {
        private readonly MainViewModel _vm;

        public OpenConnectionCommand(MainViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            PasswordBox passwordBox = parameter as PasswordBox;
            // Any other parameter, including null, makes the command do nothing.
            if (passwordBox != null) _vm.Connect(passwordBox.SecurePassword);
        }
    }
}
