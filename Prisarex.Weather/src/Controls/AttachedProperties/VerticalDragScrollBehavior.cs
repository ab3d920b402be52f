/*
 * Adds an attached EnableDragScroll flag to ScrollViewer. Setting it to true creates a
 * VerticalDragScrollHandler and stores it in a private attached property; setting it to false
 * stores null there. Every change to that private property disposes the previous handler, so each
 * ScrollViewer holds at most one live handler and switching the flag off releases it. The handler
 * applies only the vertical part of each delta it receives.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace Prisarex.Weather.Controls.AttachedProperties;

public static class VerticalDragScrollBehavior
{
    public static readonly AttachedProperty<bool> EnableDragScrollProperty = AvaloniaProperty
        .RegisterAttached<ScrollViewer, bool>(
            "EnableDragScroll",
            typeof(VerticalDragScrollBehavior),
            false,
            defaultBindingMode: Avalonia.Data.BindingMode.OneTime);

    private static readonly AttachedProperty<VerticalDragScrollHandler?> DragScrollHandlerProperty =
        AvaloniaProperty.RegisterAttached<ScrollViewer, VerticalDragScrollHandler?>(
            "DragScrollHandler",
            typeof(VerticalDragScrollBehavior),
            null,
            defaultBindingMode: Avalonia.Data.BindingMode.OneTime);

    public static bool GetEnableDragScroll(ScrollViewer element)
    {
        return element.GetValue(EnableDragScrollProperty);
    }

    public static void SetEnableDragScroll(ScrollViewer element, bool value)
    {
        element.SetValue(EnableDragScrollProperty, value);
    }

    static VerticalDragScrollBehavior()
    {
        EnableDragScrollProperty.Changed.AddClassHandler<ScrollViewer, bool>(OnEnableDragScrollChanged);
        DragScrollHandlerProperty.Changed.AddClassHandler<ScrollViewer, VerticalDragScrollHandler?>(OnDragScrollHandlerChanged);
    }

    private static void OnEnableDragScrollChanged(ScrollViewer sv, AvaloniaPropertyChangedEventArgs<bool> args)
    {
        if (args.NewValue.GetValueOrDefault())
        {
            // Setting true while the flag is already true raises no Changed event, so no second
            // handler is created.
            sv.SetValue(DragScrollHandlerProperty, new VerticalDragScrollHandler(sv));
        }
        else
        {
            sv.SetValue(DragScrollHandlerProperty, null);
        }
    }

    private static void OnDragScrollHandlerChanged(ScrollViewer sv, AvaloniaPropertyChangedEventArgs<VerticalDragScrollHandler?> args)
    {
        // The first assignment replaces the default null, so the null-conditional call skips
        // disposal in that case.
        if (args.OldValue.HasValue)
        {
            args.OldValue.Value?.Dispose();
        }
    }

    private sealed class VerticalDragScrollHandler(ScrollViewer scrollViewer) : DragScrollBehaviorBase(scrollViewer)
    {
        protected override void ApplyScrollDelta(Vector delta)
        {
            // Subtracts the delta from the vertical offset and keeps the horizontal offset: an
            // offset Y of 100 with delta.Y 20 becomes 80.
            this.ScrollViewer.Offset = new Vector(this.ScrollViewer.Offset.X, this.ScrollViewer.Offset.Y - delta.Y);
        }
    }
}
