using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;

namespace Prisarex.Weather.Controls.AttachedProperties;

/// <summary>
/// Attached Command that a ComboBox runs with its new selected item each time the selection
/// changes.
/// </summary>
public static class ComboBoxSelectionChangedCommand
{
    public static readonly AttachedProperty<ICommand?> CommandProperty =
        AvaloniaProperty.RegisterAttached<ComboBox, ICommand?>("Command", typeof(ComboBoxSelectionChangedCommand));

    static ComboBoxSelectionChangedCommand() => CommandProperty.Changed.AddClassHandler<ComboBox>(OnCommandChanged);

    public static ICommand? GetCommand(ComboBox obj) => obj.GetValue(CommandProperty);

    public static void SetCommand(ComboBox obj, ICommand? value) => obj.SetValue(CommandProperty, value);

    private static void OnCommandChanged(ComboBox comboBox, AvaloniaPropertyChangedEventArgs args)
    {
        comboBox.SelectionChanged -= OnSelectionChanged;
        if (args.NewValue is not null)
            comboBox.SelectionChanged += OnSelectionChanged;
    }

    private static void OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        if (sender is not ComboBox comboBox || GetCommand(comboBox) is not { } command)
            return;

        if (command.CanExecute(comboBox.SelectedItem))
            command.Execute(comboBox.SelectedItem);
    }
}
