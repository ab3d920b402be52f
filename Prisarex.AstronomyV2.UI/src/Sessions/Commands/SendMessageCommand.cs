/*
 * Sends the message typed into a SendMessageViewModel. CanExecute is false while the message is
 * null or empty, so sending is unavailable until text is entered; text made only of spaces still
 * counts as entered.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Sessions.ViewModels;
using Prisarex.Extensions;

namespace Prisarex.AstronomyV2.UI.Controls.Sessions.Commands
{
    public class SendMessageCommand:CommandBase
    {
        private readonly SendMessageViewModel _vm;

        public SendMessageCommand(SendMessageViewModel vm)
        {
            _vm = vm;
        }

        public override bool CanExecute(object parameter)
        {
            return !string.IsNullOrEmpty(_vm.Message);
        }

        public override void Execute(object parameter)
        {
            _vm.SendMessageToRecipient();
        }
    }
}
