using System.Windows.Input;

namespace Prisarex.Extensions.MVVM.V2.Commands;

/// <summary>
/// Implements a command that executes a synchronous action when invoked.
/// </summary>
/// <typeparam name="T">Type of the object to use when executing the action or evaluating the execution state of the action.</typeparam>
public class RelayCommand<T> : ICommand
{
	private readonly Action<T?> _methodToExecute;
	/// <summary>
	/// The one-argument constructor supplies an evaluator that accepts every parameter.
	/// </summary>
	private readonly Func<T?, bool> _canExecuteEvaluator;

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommand{T}"/> class with a specified action and an evaluator for determining whether the command can execute.
    /// </summary>
    /// <param name="methodToExecute">Method to execute when invoked</param>
    /// <param name="canExecuteEvaluator">Method to evaluate if the action can be executed</param>
    public RelayCommand(Action<T?> methodToExecute, Func<T?, bool> canExecuteEvaluator)
    {
	    _methodToExecute = methodToExecute;
	    _canExecuteEvaluator = canExecuteEvaluator;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommand{T}"/> class with a specified action.
    /// </summary>
    /// <param name="methodToExecute">Method to execute when invoked</param>
    public RelayCommand(Action<T?> methodToExecute) : this(methodToExecute, _ => true)
    {
    }

    /// <summary>
    /// Defines the method that determines whether the command can execute in its current state.
    /// </summary>
    /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
    /// <returns>True if the action can be executed, otherwise false</returns>
    public bool CanExecute(object? parameter)
    {
	    // The parameter is cast to T: a value of another type throws InvalidCastException, and
	    // null throws when T is a non-nullable value type.
	    return _canExecuteEvaluator((T?)parameter);
    }

    /// <summary>
    /// Defines the method to be called when the command is invoked.
    /// </summary>
    /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
    public void Execute(object? parameter)
    {
	    // Same cast as in CanExecute; CanExecute is not consulted, so a direct call runs
	    // regardless of the evaluator.
	    _methodToExecute((T?)parameter);
    }

    /// <summary>
    /// Event to notify subscribers that the state of command execution has changed.
    /// </summary>
    public event EventHandler? CanExecuteChanged;

    /// <summary>
    /// Forces the <see cref="RelayCommand{T}.CanExecuteChanged" /> event to be raised on the command.
    /// Normally is called if the command's <see cref="CanExecute(object?)"/> can handle it itself
    /// that his state has changed regardless of his enabled state.
    /// </summary>
    public void RaiseCanExecuteChanged()
    {
        // Handlers run synchronously on the calling thread. Nothing else raises this event, so
        // call it whenever the evaluator's inputs change.
        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
