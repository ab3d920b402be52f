/*
 * Base ICommand that can always run and does nothing. Subclasses override Execute, and CanExecute
 * when needed. CanExecuteChanged forwards handlers to CommandManager.RequerySuggested, WPF's
 * global requery event.
 */
using System;
using System.Windows.Input;
using Prisarex.AstronomyV2.UI.Controls.Base.Views;

namespace Prisarex.AstronomyV2.UI.Controls.Base.Commands
{
    public class CommandBase : ICommand
    {
        /// <summary>
        /// WPF asks CanExecute again whenever input may have changed it.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        public virtual bool CanExecute(object parameter)
        {
            return true;
        }
        public virtual void Execute(object parameter)
        {

        }
    }
}
