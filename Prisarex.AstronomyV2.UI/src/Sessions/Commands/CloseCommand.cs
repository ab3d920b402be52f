/*
 * Closes the send-message window by calling Close on the SendMessageViewModel it was built with;
 * it does not override CanExecute.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Sessions.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Sessions.Commands
{
    public class CloseCommand:CommandBase
    {
        private readonly SendMessageViewModel _vm;

        public CloseCommand(SendMessageViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            _vm.Close();
        }
    }
}
