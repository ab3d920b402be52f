/*
 * Maps numeric event-log type codes to the app's event type enum. It then maps each enum value
 * either to an icon style from application resources or to a relative image path. It also builds a
 * search link for an event on one of three support sites from the event's code and source name,
 * and starts that link as a process. The style lookup needs a running WPF Application with the
 * named resources loaded.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Prisarex.AstronomyV2.UI.Controls.Events.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Events.Controllers
{
    public static class EventController
    {

        /// <summary>
        /// Win32_NTLogEvent EventType: 1 error, 2 warning, 3 information, 4 and 5 audit success and
        /// failure.
        /// </summary>
        public static Enums.EventTypes GetEventType(int eventType)
        {
            // Code 3 has no case of its own and lands in default, as does any unknown code, so
            // both come back as Info. Critical is never returned here.
            switch (eventType)
            {
                case 1:
                    return Enums.EventTypes.Error;
                case 2:
                    return Enums.EventTypes.Warn;
                case 4:
                case 5:
                    return Enums.EventTypes.Audit;
                default:
                    return Enums.EventTypes.Info;
            }
        }

        public static Style GetEventTypeIcon(Enums.EventTypes eventTypes)
        {
            // FindResource throws if a key is missing from the resources. The as-cast gives null
            // when the resource exists but isn't a Style. An enum value without a case gets the
            // blank style.
            switch (eventTypes)
            {
                case Enums.EventTypes.Info:
                    return Application.Current.FindResource("IconStatusBarEvents_Info") as Style;
                case Enums.EventTypes.Warn:
                    return Application.Current.FindResource("IconStatusBarEvents_Warn") as Style;               
                case Enums.EventTypes.Error:
                    return Application.Current.FindResource("IconStatusBarEvents_Error") as Style;
                case Enums.EventTypes.Critical:
                    return Application.Current.FindResource("IconStatusBarEvents_Critical") as Style;
                case Enums.EventTypes.Audit:
                    return Application.Current.FindResource("IconStatusBarEvents_Audit") as Style;
                default:
                    return Application.Current.FindResource("IconStatusBarEvents_Blank") as Style;              
            }
        }

      
        public static Uri GetEventTypeUri(Enums.EventTypes eventTypes)
        {
            switch (eventTypes)
            {
                case Enums.EventTypes.Info:
                    return new Uri("/Assets/images/get_info_16.png", UriKind.Relative);
                case Enums.EventTypes.Warn:
                    return new Uri("/Assets/images/warning_16.png", UriKind.Relative);
                case Enums.EventTypes.Error:
                    return new Uri("/Assets/images/no_16.png", UriKind.Relative);
                // Critical and Audit share the same lock image.
                case Enums.EventTypes.Critical:
                    return new Uri("/Assets/images/lock_16.png", UriKind.Relative);
                case Enums.EventTypes.Audit:
                    return new Uri("/Assets/images/lock_16.png", UriKind.Relative);
                default:
                    return new Uri("/Assets/images/blank.png", UriKind.Relative);
            }
        }

        public static string GetSupportURL(int eventCode, string sourceName, Enums.EventSupportLink type )
        {
            // Starts empty, so a link type without a case returns an empty string.
            string url = "";
            switch (type)
            {
                case Enums.EventSupportLink.MicrosoftSupport:
                    // The source name and code are appended as they are, with no URL encoding, and
                    // joined by a plus sign: source "Disk" with code 7 gives a query of "Disk+7".
                    url = "http://support.microsoft.com/search/default.aspx?query=" + sourceName + "+" + eventCode;
                    break;
                case Enums.EventSupportLink.MicrosoftTechnet:
                    url = "http://social.technet.microsoft.com/Search/en-US?query=" + sourceName + "+" + eventCode;
                    break;
                case Enums.EventSupportLink.EventIDNet:
                    url = "http://www.eventid.net/display.asp?eventid=" + eventCode + "&source=" + sourceName;
                    break;
            }
            return url;
        }

        public static void GetSupportLink(Enums.EventSupportLink supportType, EventsModel view)
        {
            //build and launch link
            string url = GetSupportURL(view.EventCode, view.SourceName, supportType);
            // The URL string is handed straight to Process.Start. Nothing is returned, and any
            // exception from the start propagates to the caller.
            Process.Start(url);
        }


    }
}
