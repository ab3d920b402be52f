using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Prisarex.Weather.Base;

namespace Prisarex.Weather.Controls.AttachedProperties;

/// <summary>
/// Base for dragging a ScrollViewer's content with the pointer; subclasses decide which part of
/// each move (the delta since the last position) moves the offset.
/// </summary>
public abstract class DragScrollBehaviorBase : DisposableObject
{
    private Point? _lastPosition;

    protected ScrollViewer ScrollViewer { get; }

    protected DragScrollBehaviorBase(ScrollViewer scrollViewer)
    {
        ScrollViewer = scrollViewer;
        ScrollViewer.AddHandler(InputElement.PointerPressedEvent, OnPointerPressed, Avalonia.Interactivity.RoutingStrategies.Tunnel);
        ScrollViewer.AddHandler(InputElement.PointerMovedEvent, OnPointerMoved, Avalonia.Interactivity.RoutingStrategies.Tunnel);
        ScrollViewer.AddHandler(InputElement.PointerReleasedEvent, OnPointerReleased, Avalonia.Interactivity.RoutingStrategies.Tunnel);
    }

    protected abstract void ApplyScrollDelta(Vector delta);

    private void OnPointerPressed(object? sender, PointerPressedEventArgs e)
        => _lastPosition = e.GetPosition(ScrollViewer);

    private void OnPointerMoved(object? sender, PointerEventArgs e)
    {
        if (_lastPosition is not { } last)
            return;

        var position = e.GetPosition(ScrollViewer);
        ApplyScrollDelta(position - last);
        _lastPosition = position;
    }

    private void OnPointerReleased(object? sender, PointerReleasedEventArgs e)
        => _lastPosition = null;

    protected override void OnDisposing()
    {
        base.OnDisposing();
        ScrollViewer.RemoveHandler(InputElement.PointerPressedEvent, OnPointerPressed);
        ScrollViewer.RemoveHandler(InputElement.PointerMovedEvent, OnPointerMoved);
        ScrollViewer.RemoveHandler(InputElement.PointerReleasedEvent, OnPointerReleased);
    }
}
