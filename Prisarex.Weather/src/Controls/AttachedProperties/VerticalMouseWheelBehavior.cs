using Avalonia;
using Avalonia.Controls;

namespace Prisarex.Weather.Controls.AttachedProperties;

/// <summary>
/// Abstract only to serve as the owner type for the attached properties; it is never instantiated,
/// and the properties target any ScrollViewer.
/// </summary>
public abstract class VerticalMouseWheelBehavior : ScrollViewer
{
    /// <summary>
    /// Defines the <see cref="HandleMouseWheelProperty"/> property.
    /// </summary>
    public static readonly AttachedProperty<bool> HandleMouseWheelProperty =
        AvaloniaProperty.RegisterAttached<VerticalMouseWheelBehavior, ScrollViewer, bool>(
            "HandleMouseWheel"
        );

    /// <summary>
    /// Defines the <see cref="MouseWheelHandlerProperty"/> property private, we don't want to attach this directly from outside.
    /// </summary>
    private static readonly AttachedProperty<VerticalMouseWheelHandler> MouseWheelHandlerProperty =
        AvaloniaProperty.RegisterAttached<
            VerticalMouseWheelBehavior,
            ScrollViewer,
            VerticalMouseWheelHandler
        >("MouseWheelHandler");

    /// <summary>
    /// Initializes static members of the <see cref="VerticalMouseWheelBehavior"/> class.
    /// </summary>
    static VerticalMouseWheelBehavior()
    {
        // Registered once in the static constructor so that every ScrollViewer reacts when the
        // flag changes, wherever it was set.
        HandleMouseWheelProperty.Changed.AddClassHandler<ScrollViewer, bool>(
            OnHandleMouseWheelPropertyChanged
        );
        // Replacing or clearing the handler runs this callback, which disposes the previous
        // handler so a ScrollViewer never keeps two live handlers.
        MouseWheelHandlerProperty.Changed.AddClassHandler<
            ScrollViewer,
            VerticalMouseWheelHandler
        >(OnMouseWheelHandlerPropertyChanged);
    }

    /// <summary>
    /// Gets the HandleMouseWheel attached property for the specified element.
    /// </summary>
    /// <param name="obj">The element.</param>
    public static bool GetHandleMouseWheel(ScrollViewer obj)
    {
        return obj.GetValue(HandleMouseWheelProperty);
    }

    /// <summary>
    /// Sets the HandleMouseWheel attached property for the specified element.
    /// </summary>
    /// <param name="obj">The element.</param>
    /// <param name="value">The value to set.</param>
    public static void SetHandleMouseWheel(ScrollViewer obj, bool value)
    {
        obj.SetValue(HandleMouseWheelProperty, value);
    }

    /// <summary>
    /// Called when HandleMouseWheel changes on a ScrollViewer.
    /// </summary>
    /// <param name="scrollViewer">The control instance.</param>
    /// <param name="args">The event args.</param>
    private static void OnHandleMouseWheelPropertyChanged(
        ScrollViewer scrollViewer,
        AvaloniaPropertyChangedEventArgs<bool> args
    )
    {
        // create new VerticalMouseWheelHandler
        bool newValue = args.NewValue.GetValueOrDefault();
        // True installs a fresh handler bound to this ScrollViewer; false stores null, which
        // triggers disposal of the old handler through the handler-changed callback.
        scrollViewer.SetValue(
            MouseWheelHandlerProperty,
            newValue ? new(scrollViewer) : null
        );
    }

    /// <summary>
    /// Called when MouseWheel handler changes on a ScrollViewer.
    /// </summary>
    /// <param name="scrollViewer">The control instance.</param>
    /// <param name="args">The event args.</param>
    private static void OnMouseWheelHandlerPropertyChanged(
        ScrollViewer scrollViewer,
        AvaloniaPropertyChangedEventArgs<VerticalMouseWheelHandler> args
    )
    {
        // With no previous value there is nothing to dispose; a null previous value is skipped by
        // the null-conditional call.
        if (!args.OldValue.HasValue) return;
        args.OldValue.Value?.Dispose();
    }

    private sealed class VerticalMouseWheelHandler(ScrollViewer scrollViewer)
        : MouseWheelBehaviorBase(scrollViewer)
    {
        /// <summary>
        /// Only purely horizontal wheel input is taken over, for example delta (2, 0); any vertical
        /// component leaves the event to normal handling.
        /// </summary>
        protected override bool ShouldHandleWheelEvent(Vector delta) =>
            delta.Y == 0 && delta.X != 0;

        /// <summary>
        /// Positive X counts as the positive direction, which maps to PageUp below.
        /// </summary>
        protected override bool GetWheelDirection(Vector delta) =>
            delta.X > 0;

        protected override void ApplyScrollAction(bool isPositive)
        {
            // Each wheel event moves by a whole page rather than by the wheel delta amount.
            if (isPositive)
            {
                ScrollViewer.PageUp();
            }
            else
            {
                ScrollViewer.PageDown();
            }
        }
    }
}
