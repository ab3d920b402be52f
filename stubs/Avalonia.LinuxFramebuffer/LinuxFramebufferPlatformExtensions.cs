// Stand-in for Avalonia.LinuxFramebuffer's StartLinuxDrm: no DRM device is opened; the single view is shown full screen in a window of the running window system.
using System.Reflection;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;

namespace Avalonia;

public static class LinuxFramebufferPlatformExtensions
{
    /// <summary>
    /// Starts the application with a single-view lifetime (as on a DRM card) and runs until the
    /// view's window closes. The card path is only shown in the window title.
    /// </summary>
    public static int StartLinuxDrm(this AppBuilder builder, string[] args, string? card = null, double scaling = 1)
    {
        // Avalonia keeps its lifetime interfaces closed to user classes; a proxy implements this one.
        var lifetime = DispatchProxy.Create<ISingleViewApplicationLifetime, SingleViewLifetime>();
        builder.SetupWithLifetime(lifetime);

        using var cts = new CancellationTokenSource();
        var window = new Window
        {
            Title = card ?? "drm",
            Content = lifetime.MainView,
            WindowState = WindowState.FullScreen,
            RenderTransform = scaling == 1 ? null : new Media.ScaleTransform(scaling, scaling)
        };
        window.Closed += (_, _) => cts.Cancel();
        window.Show();
        Dispatcher.UIThread.MainLoop(cts.Token);
        return 0;
    }

    /// <summary>
    /// Holds the one member the lifetime has: MainView.
    /// </summary>
    public class SingleViewLifetime : DispatchProxy
    {
        private object? _mainView;

        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
        {
            if (targetMethod?.Name == "set_MainView")
                _mainView = args![0];
            return targetMethod?.Name == "get_MainView" ? _mainView : null;
        }
    }
}
