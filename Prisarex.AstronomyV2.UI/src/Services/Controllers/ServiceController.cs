/*
 * Maps a service state to an icon Style found in the running application's resources, and asks the
 * processes tab for a process name by id. Both static methods rely on Application.Current, and on
 * its resources or the global tab dispatcher, being set up before they are called.
 */
using Prisarex.AstronomyV2.UI.Controls.Services.Enums;

namespace Prisarex.AstronomyV2.UI.Controls.Services.Controllers
{
    public static class ServiceController
    {
        public static System.Windows.Style GetServiceStateStyle(ServiceStates state)
        {
            // The blank icon is the fallback, so any state the switch does not list returns it.
            // FindResource throws if a key is missing, and the as cast yields null when the
            // resource is not a Style.
            System.Windows.Style result =
                System.Windows.Application.Current.FindResource("Icons_Blank") as System.Windows.Style;

            switch (state)
            {
                case ServiceStates.Disabled:
                    result =
                        System.Windows.Application.Current.FindResource("IconService_Disabled") as System.Windows.Style;
                    break;
                case ServiceStates.Stopped:
                    result =
                        System.Windows.Application.Current.FindResource("IconService_Stopped") as System.Windows.Style;
                    break;
                case ServiceStates.Paused:
                    result = System.Windows.Application.Current.FindResource("IconService_Paused") as System.Windows.Style;
                    break;
                case ServiceStates.Running:
                    result = System.Windows.Application.Current.FindResource("IconService_OK") as System.Windows.Style;
                    break;
                // The continue, pause, start and stop pending states all share the same pending
                // icon.
                case ServiceStates.ContinuePending:
                    result = System.Windows.Application.Current.FindResource("IconService_Pending") as System.Windows.Style;
                    break;
                case ServiceStates.PausePending:
                    result = System.Windows.Application.Current.FindResource("IconService_Pending") as System.Windows.Style;
                    break;
                case ServiceStates.StartPending:
                    result = System.Windows.Application.Current.FindResource("IconService_Pending") as System.Windows.Style;
                    break;
                case ServiceStates.StopPending:
                    result = System.Windows.Application.Current.FindResource("IconService_Pending") as System.Windows.Style;
                    break;                
            }

            return result;
        }

        public static string GetProcessName(int pid)
        {
            // Forwards the pid to the Processes tab view's GetProcessName method through the
            // dispatcher and casts the result to string. A null result stays null, while a
            // non-string result would throw InvalidCastException.
            string name =
                (string) App.GlobalVars.TabViewDispatcher.CallMethod(UI.Enums.TabViews.Processes, "GetProcessName", new object[]
                                   {
                                       pid
                                   });

            return name;
        }
    }
}
