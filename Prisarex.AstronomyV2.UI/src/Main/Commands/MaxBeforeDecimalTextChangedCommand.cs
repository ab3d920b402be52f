/*
 * Validates the view model's MaxBeforeDecimal text, then either stores it as a number in Globals
 * or rolls the text back to the last accepted Globals value and puts the caret at the end.
 */
using System;
using System.Windows.Controls;
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Main.ViewModels;
using Prisarex.AstronomyV2.UI.Helpers;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Commands
{
    public class MaxBeforeDecimalTextChangedCommand : CommandBase
    {
        private readonly MainViewModel _vm;

        public MaxBeforeDecimalTextChangedCommand(MainViewModel vm)
        {
            _vm = vm;
        }
        public override void Execute(object parameter)
        {
            TextBox textBox = parameter as TextBox;
            bool valid = ValidationHelper.NumericOnlyCheck(_vm.MaxBeforeDecimal);
            if (valid)
            {
                // Text that passes the check but is empty leaves Globals unchanged.
                if (!string.IsNullOrEmpty(_vm.MaxBeforeDecimal))
                {
                    _vm.Globals.MaxBeforeDecimal = Convert.ToDouble(_vm.MaxBeforeDecimal);
                }
            }
            else
            {
                // Rejected input is overwritten with the stored number, so Globals and the text
                // agree again.
                _vm.MaxBeforeDecimal = _vm.Globals.MaxBeforeDecimal.ToString();
                if (textBox != null)
                {
                    // Moves the caret to the end of the restored text; skipped when the parameter
                    // is not a TextBox.
                    textBox.SelectionStart = _vm.MaxBeforeDecimal.Length;
                }
            }
        }
    }
}
