using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace Prisarex.Weather.Controls.AttachedProperties;

/// <summary>
/// Attached switch that lets a ScrollViewer scroll horizontally when its content is dragged.
/// </summary>
public static class HorizontalDragScrollBehavior
{
    public static readonly AttachedProperty<bool> EnableDragScrollProperty = AvaloniaProperty
        .RegisterAttached<ScrollViewer, bool>(
            "EnableDragScroll",
            typeof(HorizontalDragScrollBehavior),
            false,
            defaultBindingMode: Avalonia.Data.BindingMode.OneTime);

    private static readonly AttachedProperty<HorizontalDragScrollHandler?> DragScrollHandlerProperty =
        AvaloniaProperty.RegisterAttached<ScrollViewer, HorizontalDragScrollHandler?>(
            "DragScrollHandler",
            typeof(HorizontalDragScrollBehavior),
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

    static HorizontalDragScrollBehavior()
    {
        EnableDragScrollProperty.Changed.AddClassHandler<ScrollViewer, bool>(OnEnableDragScrollChanged);
        DragScrollHandlerProperty.Changed.AddClassHandler<ScrollViewer, HorizontalDragScrollHandler?>(OnDragScrollHandlerChanged);
    }

    /// <summary>
    /// Setting true again creates a new handler; the previous one is then disposed.
    /// </summary>
    private static void OnEnableDragScrollChanged(ScrollViewer sv, AvaloniaPropertyChangedEventArgs<bool> args)
    {
        if (args.NewValue.GetValueOrDefault())
        {
            sv.SetValue(DragScrollHandlerProperty, new HorizontalDragScrollHandler(sv));
        }
        else
        {
            sv.SetValue(DragScrollHandlerProperty, null);
        }
    }

    private static void OnDragScrollHandlerChanged(ScrollViewer sv, AvaloniaPropertyChangedEventArgs<HorizontalDragScrollHandler?> args)
    {
        if (args.OldValue.HasValue)
        {
            args.OldValue.Value?.Dispose();
        }
    }

    private sealed class HorizontalDragScrollHandler(ScrollViewer scrollViewer) : DragScrollBehaviorBase(scrollViewer)
    {
        protected override void ApplyScrollDelta(Vector delta)
        {
            // The offset moves against the drag; Y is kept as it is.
            this.ScrollViewer.Offset = new Vector(this.ScrollViewer.Offset.X - delta.X, this.ScrollViewer.Offset.Y);
        }
    }
}
