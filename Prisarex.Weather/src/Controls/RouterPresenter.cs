using Avalonia;
using Avalonia.Controls;
using Avalonia.Threading;
using Prisarex.Weather.Services.Routing;

namespace Prisarex.Weather.Controls;

/// <summary>
/// Shows the router's current view model through the presenter's data templates, and follows
/// every navigation.
/// </summary>
public class RouterPresenter : ContentControl
{
    public static readonly StyledProperty<IRouter?> RouterProperty =
        AvaloniaProperty.Register<RouterPresenter, IRouter?>(nameof(Router));

    public IRouter? Router
    {
        get => GetValue(RouterProperty);
        set => SetValue(RouterProperty, value);
    }

    protected override Type StyleKeyOverride => typeof(ContentControl);

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);
        if (change.Property != RouterProperty)
            return;

        if (change.OldValue is IRouter oldRouter)
            oldRouter.Navigated -= OnNavigated;

        if (change.NewValue is IRouter newRouter)
            newRouter.Navigated += OnNavigated;

        Content = Router?.Current;
    }

    // The host may dispose the router off the UI thread (crash cleanup); the view follows on the UI thread.
    private void OnNavigated(object? sender, NavigationEventArgs e)
    {
        if (Dispatcher.UIThread.CheckAccess())
            Content = e.Current;
        else
            Dispatcher.UIThread.Post(() => Content = e.Current);
    }
}
