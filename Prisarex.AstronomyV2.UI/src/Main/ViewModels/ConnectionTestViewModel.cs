/*
 * Describes one connection test: its name, label and error text, a TestAction taking an Action and
 * a string, and pass and mandatory flags that both start false.
 */
using System;

namespace Prisarex.AstronomyV2.UI.Controls.Main.ViewModels
{
    public class ConnectionTestViewModel
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public string ErrorMessage { get; set; }
        
        public bool IsTestMandatory { get; set; } //if false don't cancel connection and just show warning
        public bool IsTestPassed { get; set; }

        public Action<Action, string> TestAction { get; set; }

        public ConnectionTestViewModel()
        {
            IsTestPassed = false;
            IsTestMandatory = false;
        }
    }
}
