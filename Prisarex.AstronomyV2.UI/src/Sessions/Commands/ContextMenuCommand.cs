/*
 * Routes session context-menu choices to the SessionControlViewModel passed in at construction,
 * using the command parameter as a key string. A parameter that is null, empty or not a known key
 * does nothing. "message", "disconnect" and "logoff" each call their own method. "shutdown",
 * "restart" and "isolate" all call ExecuteShutdownProcedure with a label, a window title, a Cassia
 * ShutdownType and a flag. That flag is true for shutdown and restart and false for isolate.
 */
using Cassia;
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Sessions.ViewModels;
using Prisarex.Extensions;

namespace Prisarex.AstronomyV2.UI.Controls.Sessions.Commands
{
    public class ContextMenuCommand:CommandBase
    {
        private readonly SessionControlViewModel _vm;

        public ContextMenuCommand(SessionControlViewModel vm)
        {
            _vm = vm;
        }

        public override void Execute(object parameter)
        {
            string currentParameter = parameter as string;
            if (!string.IsNullOrEmpty(currentParameter))
            {
                // Matching is exact and case-sensitive, so "Logoff" would be ignored.
                switch (currentParameter)
                {
                    case "message":
                        _vm.TransmitMessage();
                        break;
                    case "disconnect":
                        _vm.Disconnect();
                        break;
                    case "logoff":
                        _vm.Logoff();
                        break;
                    case "shutdown":
                        _vm.ExecuteShutdownProcedure("Shutdown", "Shut Down Remote Server", ShutdownType.Shutdown, true);
                        break;
                    case "restart":
                        _vm.ExecuteShutdownProcedure("Restart", "Restart Remote Server", ShutdownType.Reboot, true);
                        break;
                    case "isolate":
                        _vm.ExecuteShutdownProcedure("Logoff and Isolate", "Logoff and Isolate Remote Server", ShutdownType.LogoffAllSessions, false);
                        break;
                }
            }
        }
    }
}
