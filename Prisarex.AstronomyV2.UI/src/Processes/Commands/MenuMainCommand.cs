/*
 * Routes a string parameter from the UI to one of the process-control view model's menu or context
 * handlers. Execute matches the parameter against seven fixed keys and calls the matching method
 * on the view model held since construction.
 */
using System;
using System.Windows;
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Commands
{
    public class MenuMainCommand : CommandBase
    {
        /// <summary>
        /// Every key forwards to this view model, which is set once in the constructor and never
        /// replaced.
        /// </summary>
        private readonly ProcessControlViewModel _vm;

        public MenuMainCommand(ProcessControlViewModel vm)
        {
            this._vm = vm;
        }

        public override void Execute(Object parameter)
        {
            // A parameter that is not a string becomes null here, so it is ignored just like an
            // empty string.
            string cmd = parameter as String;
            if (!String.IsNullOrEmpty(cmd))
            {
                // Matching is exact and case-sensitive, with "OFL" in capitals and the other keys
                // in lowercase. An unknown key falls through without any call or error.
                switch (cmd)
                {
                    case "execute":
                        {
                            this._vm.MenuExecuteClick();
                            break;
                        }
                    case "OFL":
                        {
                            this._vm.ContextOflClick();
                            break;
                        }
                    case "list":
                        {
                            this._vm.ContextListClick();
                            break;
                        }
                    case "end":
                        {
                            this._vm.ContextEndClick();
                            break;
                        }
                    case "endTree":
                        {
                            this._vm.ContextEndTreeClick();
                            break;
                        }
                    case "debug":
                        {
                            this._vm.ContextDebugClick();
                            break;
                        }
                    case "prop":
                        {
                            this._vm.ContextPropClick();
                            break;
                        }
                }
            }
        }
    }
}
