using System;
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Events.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Events.Commands
{
    public class SupportLinkCommand : CommandBase
    {
        private readonly EventPropertiesViewModel _vm;

        public SupportLinkCommand(EventPropertiesViewModel vm)
        {
            _vm = vm;
        }

        /// <summary>
        /// The parameter is an EventSupportLink member name, such as "EventIDNet".
        /// </summary>
        public override void Execute(object parameter)
        {
            _vm.OpenSupportLink((Enums.EventSupportLink)Enum.Parse(typeof(Enums.EventSupportLink), parameter.ToString()));
        }
    }
}
