/*
 * Adds an attached Command property that runs an ICommand when its control is tapped. The static
 * constructor registers a change handler. Setting a non-null command subscribes to Tapped, and
 * clearing or replacing the command unsubscribes first, so replacing one command with another
 * still leaves exactly one subscription.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using System.Windows.Input;

namespace Prisarex.Weather.Controls.AttachedProperties;

public static class TappedCommandBehavior
{
    public static readonly AttachedProperty<ICommand> CommandProperty = AvaloniaProperty
        .RegisterAttached<Control, ICommand>(
            name: "Command",
            ownerType: typeof(TappedCommandBehavior),
            defaultValue: null,
            inherits: false,
            defaultBindingMode: Avalonia.Data.BindingMode.OneTime);

    public static ICommand GetCommand(Control obj) => obj.GetValue(CommandProperty);

    public static void SetCommand(Control obj, ICommand value) => obj.SetValue(CommandProperty, value);

    static TappedCommandBehavior() => CommandProperty.Changed.AddClassHandler<Control>(OnCommandChanged);

    private static void OnCommandChanged(Control control, AvaloniaPropertyChangedEventArgs args)
    {
        ICommand? oldCommand = args.OldValue as ICommand;
        ICommand? newCommand = args.NewValue as ICommand;

        if (oldCommand is not null)
        {
            control.Tapped -= OnTapped;
        }

        if (newCommand is not null)
        {
            control.Tapped += OnTapped;
        }
    }

    /// <summary>
    /// Reads the command at tap time, so the current value is used, and executes it with a null
    /// parameter only when CanExecute(null) returns true.
    /// </summary>
    private static void OnTapped(object? sender, TappedEventArgs e)
    {
        if (sender is not Control control)
        {
            return;
        }

        ICommand? command = GetCommand(control);

        if (command is not null && command.CanExecute(null))
        {
            command.Execute(null);
        }
    }
}
