#region using

using System;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Events.Commands;
using Prisarex.AstronomyV2.UI.Controls.Events.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Events.Models;

#endregion

namespace Prisarex.AstronomyV2.UI.Controls.Events.ViewModels
{
    /// <summary>
    /// Properties window for one event, for example "Event 7036 from Service Control Manager".
    /// </summary>
    public class EventPropertiesViewModel : PropertiesViewModel<EventsModel>
    {
        public SupportLinkCommand SupportLinkCmd { get; set; }

        public EventPropertiesViewModel(EventsModel currentItem) : base(currentItem)
        {
            SupportLinkCmd = new SupportLinkCommand(this);
            WindowIcon = EventController.GetEventTypeUri(EventController.GetEventType(currentItem.Type));
            WindowTitle = string.Format("Event {0} from {1}", currentItem.EventCode, currentItem.SourceName);
        }

        /// <summary>
        /// Opens the chosen support site's search for this event's source and code.
        /// </summary>
        public void OpenSupportLink(Enums.EventSupportLink type)
        {
            EventController.GetSupportLink(type, CurrentItem);
        }
    }
}
