/*
 * Turns a session connection-state name into a tooltip sentence for display. The switch matches
 * exactly and is case-sensitive, and it knows ten state names such as "Active", "Disconnected" and
 * "Listening". Any other string falls through and gets the default text assigned before the
 * switch.
 */
using System.Windows;
using Prisarex.AstronomyV2.UI.Controls.Sessions.Models;
using Prisarex.AstronomyV2.UI.Styles;

namespace Prisarex.AstronomyV2.UI.Controls.Sessions.Controllers
{
    public static class SessionController
    {
        public static string GetTooltip(string connectionType)
        {
            string connTypeTooltip = "I am sure this means something, just not sure.";
            // A C# switch on a null string matches no case, so null also returns the default text
            // instead of throwing.
            switch (connectionType)
            {
                case "Active":
                    connTypeTooltip = "A user is logged on to the session.";
                    break;
                case "Connected":
                    connTypeTooltip = "A client is connected to the session.";
                    break;
                case "ConnectQuery":
                    connTypeTooltip = "The session is in the process of connecting to a client.";
                    break;
                case "Shadowing":
                    connTypeTooltip = "This session is shadowing another session.";
                    break;
                case "Disconnected":
                    connTypeTooltip = "The session is active, but the client has disconnected from it.";
                    break;
                case "Idle":
                    connTypeTooltip = "The session is waiting for a client to connect.";
                    break;
                case "Listening":
                    connTypeTooltip = "The session is listening for connections.";
                    break;
                case "Reset":
                    connTypeTooltip = "The session is being reset.";
                    break;
                case "Down":
                    connTypeTooltip = "The session is down due to an error.";
                    break;
                case "Initializing":
                    connTypeTooltip = "The session is initializing.";
                    break;
            }
            return connTypeTooltip;
        }
    }
}
