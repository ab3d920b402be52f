/*
 * Marks the view model in DataContext active while this control is in the visual tree: loading
 * sets IsActive true, unloading sets it false, and any other DataContext is ignored.
 */
using Avalonia.Interactivity;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.Controls;

public abstract class AsyncUserControl : Avalonia.Controls.UserControl
{
    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        ((this.DataContext as IActivatableViewModel))?.IsActive = true;
    }

    protected override void OnUnloaded(RoutedEventArgs e)
    {
        base.OnUnloaded(e);
        ((this.DataContext as IActivatableViewModel))?.IsActive = false;
    }
} 
