using System.Windows.Input;

namespace Prisarex.Extensions.MVVM.V2.Commands;

/// <summary>
/// Implements a command that executes an asynchronous action when invoked.
/// </summary>
public class RelayCommandAsync : ICommand
{
    private readonly Func<Task> _methodToExecute;
    private readonly Func<bool> _canExecuteEvaluator;
    /// <summary>
    /// Execute does not check this flag; only callers that query CanExecute first are held off
    /// during a run.
    /// </summary>
    private bool _isExecuting;

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommandAsync"/> class with a specified action and an evaluator for determining whether the command can execute.
    /// </summary>
    /// <param name="methodToExecute">Method to execute when invoked</param>
    /// <param name="canExecuteEvaluator">Method to evaluate if the action can be executed</param>
    public RelayCommandAsync(Func<Task> methodToExecute, Func<bool> canExecuteEvaluator)
    {
        _methodToExecute = methodToExecute;
        _canExecuteEvaluator = canExecuteEvaluator;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommandAsync"/> class with a specified action.
    /// </summary>
    /// <param name="methodToExecute">Method to execute when invoked</param>
    public RelayCommandAsync(Func<Task> methodToExecute) : this(methodToExecute, () => true)
    {
    }

    /// <summary>
    /// Defines the method that determines whether the command can execute in its current state.
    /// </summary>
    /// <param name="parameter">Dummy parameter</param>
    /// <returns>True if the action can be executed, otherwise false</returns>
    public bool CanExecute(object? parameter)
    {
	    // While an action is running the command reports disabled without consulting the
	    // evaluator.
	    return !_isExecuting && _canExecuteEvaluator.Invoke();
    }

    /// <summary>
    /// Defines the method to be called when the command is invoked.
    /// </summary>
    /// <param name="parameter">Dummy parameter</param>
    public async void Execute(object? parameter)
    {
	    // The flag is set and announced before awaiting, so bound controls disable before the
	    // action starts.
	    _isExecuting = true;
	    RaiseCanExecuteChanged();

	    try
	    {
		    // Execute is async void: the caller cannot await it, and an exception from the action
		    // surfaces through the synchronization context after the finally block runs.
		    await _methodToExecute();
	    }
        finally
        {
	        // Reset in finally so the command becomes usable again even when the action fails.
	        _isExecuting = false;
	        RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Event to notify subscribers that the state of command execution has changed.
    /// </summary>
    public event EventHandler? CanExecuteChanged;

    /// <summary>
    /// Forces the <see cref="RelayCommandAsync.CanExecuteChanged" /> event to be raised on the command.
    /// Normally is called if the command's <see cref="CanExecute(object?)"/> can handle it itself
    /// that his state has changed regardless of his enabled state.
    /// </summary>
    public void RaiseCanExecuteChanged()
    {
        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
