/*
 * Turns a menu command's parameter into a layout ID and, for IDs 0 through 5, calls SetCPULayout
 * on the view model it was built with, passing the ID, a flag and a count fixed per case.
 */
using System;

using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Performance.ViewModels;


namespace Prisarex.AstronomyV2.UI.Controls.Performance.Commands
{
    public class MenuLayoutCommand : CommandBase
    {
        private readonly PerformanceControlViewModel _vm;

        public MenuLayoutCommand(PerformanceControlViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            // A null parameter converts to 0 and so selects layout 0, while a string that is not a
            // whole number throws here instead of being ignored.
            int layoutID = Convert.ToInt32(parameter);

            // Negative IDs, and IDs above 5 that match no case, leave the layout unchanged.
            if(layoutID >= 0)
            {
                switch(layoutID)
                {
                    case 0:
                        // Layout 0 is the only case passing false; the others pass true with
                        // counts 12, 1, 2, 4 and 8.
                        _vm.SetCPULayout(0, false, 1);
                        break;

                    case 1:
                        _vm.SetCPULayout(1, true, 12);
                        break;

                    case 2:
                        _vm.SetCPULayout(2, true, 1);
                        break;

                    case 3:
                        _vm.SetCPULayout(3, true, 2);
                        break;

                    case 4:
                        _vm.SetCPULayout(4, true, 4);
                        break;

                    case 5:
                        _vm.SetCPULayout(5, true, 8);
                        break;
                }
            }
        }
    }
}
