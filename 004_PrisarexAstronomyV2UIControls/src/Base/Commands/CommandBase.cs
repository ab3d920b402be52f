using System;
using System.Windows.Input;
using Prisarex.AstronomyV2.UI.Controls.Base.Views;

namespace Prisarex.AstronomyV2.UI.Controls.Base.Commands
{
    /// <summary>
    /// Base ICommand that is always executable. Execute does nothing unless overridden.
    /// </summary>
    public class CommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;
        public virtual bool CanExecute(object parameter)
        {
            return true;
        }
        public virtual void Execute(object parameter)
        {

        }
    }
}
