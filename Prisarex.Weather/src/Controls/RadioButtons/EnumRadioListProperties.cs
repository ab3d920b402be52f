/*
 * Declares four Avalonia attached properties that can be set on any ItemsControl: a control theme,
 * a group name, a command and a selected value. Each is registered with this class as owner and a
 * one-way default binding mode. Each also has a static Set and Get pair that just writes or reads
 * the value on the given ItemsControl.
 */
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Styling;

namespace Prisarex.Weather.Controls.RadioButtons;

/// <summary>
/// Holds only static members; being abstract, it cannot be instantiated directly.
/// </summary>
public abstract class EnumRadioListProperties
{
    /// <summary>
    /// The name and owner type given here identify the property in markup as
    /// EnumRadioListProperties.RadioButtonTheme.
    /// </summary>
    public static readonly AttachedProperty<ControlTheme> RadioButtonThemeProperty = AvaloniaProperty.RegisterAttached<ItemsControl, ControlTheme>(
        "RadioButtonTheme",
        typeof(EnumRadioListProperties),
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// The accessors call into obj directly, so a null control throws NullReferenceException.
    /// </summary>
    public static void SetRadioButtonTheme(ItemsControl obj, ControlTheme value)
    {
        obj.SetValue(RadioButtonThemeProperty, value);
    }

    public static ControlTheme GetRadioButtonTheme(ItemsControl obj)
    {
        return obj.GetValue(RadioButtonThemeProperty);
    }

    public static readonly AttachedProperty<string> GroupNameProperty = AvaloniaProperty.RegisterAttached<ItemsControl, string>(
        "GroupName",
        typeof(EnumRadioListProperties),
        defaultBindingMode: BindingMode.OneWay);

    public static void SetGroupName(ItemsControl obj, string value)
    {
        obj.SetValue(GroupNameProperty, value);
    }

    public static string GetGroupName(ItemsControl obj)
    {
        return obj.GetValue(GroupNameProperty);
    }
    
    public static readonly AttachedProperty<ICommand> SelectionCommandProperty = AvaloniaProperty.RegisterAttached<ItemsControl, ICommand>(
        "SelectionCommand",
        typeof(EnumRadioListProperties),
        defaultBindingMode: BindingMode.OneWay);

    public static void SetSelectionCommand(ItemsControl obj, ICommand value)
    {
        obj.SetValue(SelectionCommandProperty, value);
    }

    public static ICommand GetSelectionCommand(ItemsControl obj)
    {
        return obj.GetValue(SelectionCommandProperty);
    }
    
    /// <summary>
    /// Typed as object, so it can hold any value; by default a binding only pushes source changes
    /// in, unless TwoWay is requested.
    /// </summary>
    public static readonly AttachedProperty<object> SelectedValueProperty = AvaloniaProperty.RegisterAttached<ItemsControl, object>(
        "SelectedValue",
        typeof(EnumRadioListProperties),
        defaultBindingMode: BindingMode.OneWay);

    public static void SetSelectedValue(ItemsControl obj, object value)
    {
        obj.SetValue(SelectedValueProperty, value);
    }

    public static object GetSelectedValue(ItemsControl obj)
    {
        return obj.GetValue(SelectedValueProperty);
    }
}
