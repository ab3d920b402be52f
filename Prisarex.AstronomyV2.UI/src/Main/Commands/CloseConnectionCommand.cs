/*
 * Command that ends the current connection through the main view model. Execute ignores its
 * parameter and calls Disconnect with true, and whether it can run is left to the base command.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Main.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Commands
{
    public class CloseConnectionCommand : CommandBase
    {


        #region Fields

        private readonly MainViewModel _vm;

        #endregion

        #region Constructor

        public CloseConnectionCommand(MainViewModel vm)
        {
            _vm = vm;
        }

        #endregion

        #region Overrides

        public override void Execute(object parameter)
        {
            _vm.Disconnect(true);
        }

        #endregion


    }
}
