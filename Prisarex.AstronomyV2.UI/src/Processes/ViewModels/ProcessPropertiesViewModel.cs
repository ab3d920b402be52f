/*
 * Sets up the properties window for one process, with the processes tab icon and a title built
 * from its name and id, for example "Properties for notepad.exe (4120)".
 */
using System;

using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Processes.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels
{
    public class ProcessPropertiesViewModel : PropertiesViewModel<ProcessModel>
    {
        public ProcessPropertiesViewModel(ProcessModel currentItem) : base(currentItem)
        {
            WindowIcon = new Uri("/Assets/images/tabs/processes_32.png", UriKind.Relative);
            WindowTitle = string.Format("Properties for {0} ({1})", currentItem.Name, currentItem.IDProcess);
        }
    }
}
