using System.Windows.Input;

namespace Prisarex.Extensions.MVVM.V2.Commands;

/// <summary>
/// Implements a command that executes an asynchronous action when invoked.
/// </summary>
/// <typeparam name="T">Type of the object to use when executing the action or evaluating the execution state of the action.</typeparam>
public class RelayCommandAsync<T> : ICommand
{
    private readonly Func<T?, Task> _methodToExecute;
    private readonly Func<T?, bool> _canExecuteEvaluator;
    /// <summary>
    /// Not checked by Execute; it only holds off callers that query CanExecute first.
    /// </summary>
    private bool _isExecuting;

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommandAsync{T}"/> class with a specified action and an evaluator for determining whether the command can execute.
    /// </summary>
    /// <param name="methodToExecute">Method to execute when invoked</param>
    /// <param name="canExecuteEvaluator">Method to evaluate if the action can be executed</param>
    public RelayCommandAsync(Func<T?, Task> methodToExecute, Func<T?, bool> canExecuteEvaluator)
    {
        _methodToExecute = methodToExecute;
        _canExecuteEvaluator = canExecuteEvaluator;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommandAsync{T}"/> class with a specified action.
    /// </summary>
    /// <param name="methodToExecute">Method to execute when invoked</param>
    public RelayCommandAsync(Func<T?, Task> methodToExecute) : this(methodToExecute, _ => true)
    {
    }

    /// <summary>
    /// Defines the method that determines whether the command can execute in its current state.
    /// </summary>
    /// <param name="parameter">Dummy parameter</param>
    /// <returns>True if the action can be executed, otherwise false</returns>
    public bool CanExecute(object? parameter)
    {
	    // The parameter is cast to T: a value of another type throws InvalidCastException, and
	    // null throws when T is a non-nullable value type.
	    return !_isExecuting && _canExecuteEvaluator.Invoke((T?)parameter);
    }

    /// <summary>
    /// Defines the method to be called when the command is invoked.
    /// </summary>
    /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
    public async void Execute(object? parameter)
    {
	    // Announced before awaiting so bound controls disable before the action starts.
	    _isExecuting = true;
	    RaiseCanExecuteChanged();

	    try
	    {
		    // async void: the caller cannot await this, and an exception from the action surfaces
		    // through the synchronization context after the finally block.
		    await _methodToExecute((T?)parameter);
        }
	    finally
	    {
		    // Reset in finally so the command re-enables even when the action fails.
		    _isExecuting = false;
		    RaiseCanExecuteChanged();
	    }
    }

    /// <summary>
    /// Event to notify subscribers that the state of command execution has changed.
    /// </summary>
    public event EventHandler? CanExecuteChanged;

    /// <summary>
    /// Forces the <see cref="RelayCommandAsync{T}.CanExecuteChanged" /> event to be raised on the command.
    /// Normally is called if the command's <see cref="CanExecute(object?)"/> can handle it itself
    /// that his state has changed regardless of his enabled state.
    /// </summary>
    public void RaiseCanExecuteChanged()
    {
        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
