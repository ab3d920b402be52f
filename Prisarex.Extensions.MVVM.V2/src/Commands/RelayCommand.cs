using System.Windows.Input;

namespace Prisarex.Extensions.MVVM.V2.Commands;

/// <summary>
/// Implements a command that executes a synchronous action when invoked.
/// </summary>
public class RelayCommand : ICommand
{
    private readonly Action _methodToExecute;
    /// <summary>
    /// The one-argument constructor supplies an evaluator that always returns true.
    /// </summary>
    private readonly Func<bool> _canExecuteEvaluator;

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommand"/> class with a specified action and an evaluator for determining whether the command can execute.
    /// </summary>
    /// <param name="methodToExecute">Method to execute when invoked</param>
    /// <param name="canExecuteEvaluator">Method to evaluate if the action can be executed</param>
    public RelayCommand(Action methodToExecute, Func<bool> canExecuteEvaluator)
    {
        _methodToExecute = methodToExecute;
        _canExecuteEvaluator = canExecuteEvaluator;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommand"/> class with a specified action.
    /// </summary>
    /// <param name="methodToExecute">Method to execute when invoked</param>
    public RelayCommand(Action methodToExecute) : this(methodToExecute, () => true)
    {
    }

    /// <summary>
    /// Defines the method that determines whether the command can execute in its current state.
    /// </summary>
    /// <param name="parameter">Dummy parameter</param>
    /// <returns>True if the action can be executed, otherwise false</returns>
    public bool CanExecute(object? parameter)
    {
	    // The parameter is ignored and the evaluator runs on every query. Nothing raises
	    // CanExecuteChanged on its own; call RaiseCanExecuteChanged when the evaluator's inputs
	    // change.
	    return _canExecuteEvaluator.Invoke();
    }

    /// <summary>
    /// Defines the method to be called when the command is invoked.
    /// </summary>
    /// <param name="parameter">Dummy parameter</param>
    public void Execute(object? parameter)
    {
        // CanExecute is not consulted here; a direct call runs the action regardless.
        _methodToExecute.Invoke();
    }

    /// <summary>
    /// Event to notify subscribers that the state of command execution has changed.
    /// </summary>
    public event EventHandler? CanExecuteChanged;

    /// <summary>
    /// Forces the <see cref="RelayCommand.CanExecuteChanged" /> event to be raised on the command.
    /// Normally is called if the command's <see cref="CanExecute(object?)"/> can handle it itself
    /// that his state has changed regardless of his enabled state.
    /// </summary>
    public void RaiseCanExecuteChanged()
    {
        // Handlers run synchronously on the calling thread.
        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
