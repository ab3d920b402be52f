/*
 * Base class that turns mouse-wheel input on a ScrollViewer into a directional action chosen by a
 * subclass. The constructor subscribes at Tunnel routing, so the handler runs before the
 * ScrollViewer's descendants see the event. Each event goes through ShouldHandleWheelEvent, then
 * GetWheelDirection, then ApplyScrollAction. Disposing removes the subscription.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Prisarex.Weather.Base;

namespace Prisarex.Weather.Controls.AttachedProperties;

public abstract class MouseWheelBehaviorBase : DisposableObject
{
    private readonly ScrollViewer _scrollViewer;

    protected ScrollViewer ScrollViewer => this._scrollViewer;

    protected MouseWheelBehaviorBase(ScrollViewer scrollViewer)
    {
        this._scrollViewer = scrollViewer;
        this._scrollViewer.AddHandler(InputElement.PointerWheelChangedEvent, this.OnPointerWheelChanged, Avalonia.Interactivity.RoutingStrategies.Tunnel);
    }

    private void OnPointerWheelChanged(object? sender, PointerWheelEventArgs e)
    {
        if (sender is null)
        {
            return;
        }

        // Subclasses receive only the delta, and e.Handled is never set here, so the event
        // continues its normal routing after the action.
        if (this.ShouldHandleWheelEvent(e.Delta))
        {
            bool direction = this.GetWheelDirection(e.Delta);

            // Perform action
            this.ApplyScrollAction(direction);
        }
    }

    protected abstract bool ShouldHandleWheelEvent(Avalonia.Vector delta);
    protected abstract void ApplyScrollAction(bool isPositive);
    protected abstract bool GetWheelDirection(Avalonia.Vector delta);

    protected override void OnDisposing()
    {
        base.OnDisposing();

        // Remove scroll event handler
        this._scrollViewer.RemoveHandler(InputElement.PointerWheelChangedEvent, this.OnPointerWheelChanged);
    }
}
