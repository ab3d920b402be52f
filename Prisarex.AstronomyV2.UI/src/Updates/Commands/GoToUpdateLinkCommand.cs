/*
 * Command bound to an updates view model. Executing it asks that view model to open the selected
 * update's link, and CanExecute stays the inherited always-true.
 */
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Updates.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Updates.Commands
{
    public class GoToUpdateLinkCommand : CommandBase
    {
        private readonly UpdatesControlViewModel _vm;
        public GoToUpdateLinkCommand(UpdatesControlViewModel vm)
        {
            _vm = vm;
        }
        public override void Execute(object parameter)
        {
            _vm.GoToUpdateLink();
        }
    }
}
