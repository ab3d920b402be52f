using Avalonia;
using Avalonia.Controls;

namespace Prisarex.Weather.Controls.AttachedProperties;

/// <summary>
/// Owner type of the attached switch that pages a horizontal ScrollViewer with the vertical wheel.
/// </summary>
public abstract class HorizontalMouseWheelBehavior : ScrollViewer
{
    public static readonly AttachedProperty<bool> HandleMouseWheelProperty =
        AvaloniaProperty.RegisterAttached<HorizontalMouseWheelBehavior, ScrollViewer, bool>("HandleMouseWheel");

    private static readonly AttachedProperty<HorizontalMouseWheelHandler?> MouseWheelHandlerProperty =
        AvaloniaProperty.RegisterAttached<HorizontalMouseWheelBehavior, ScrollViewer, HorizontalMouseWheelHandler?>("MouseWheelHandler");

    static HorizontalMouseWheelBehavior()
    {
        HandleMouseWheelProperty.Changed.AddClassHandler<ScrollViewer, bool>((sv, args) =>
            sv.SetValue(MouseWheelHandlerProperty, args.NewValue.GetValueOrDefault() ? new HorizontalMouseWheelHandler(sv) : null));
        MouseWheelHandlerProperty.Changed.AddClassHandler<ScrollViewer, HorizontalMouseWheelHandler?>((_, args) =>
        {
            if (args.OldValue.HasValue) args.OldValue.Value?.Dispose();
        });
    }

    public static bool GetHandleMouseWheel(ScrollViewer obj) => obj.GetValue(HandleMouseWheelProperty);

    public static void SetHandleMouseWheel(ScrollViewer obj, bool value) => obj.SetValue(HandleMouseWheelProperty, value);

    private sealed class HorizontalMouseWheelHandler(ScrollViewer scrollViewer) : MouseWheelBehaviorBase(scrollViewer)
    {
        /// <summary>
        /// Only purely vertical wheel input is taken over.
        /// </summary>
        protected override bool ShouldHandleWheelEvent(Vector delta) => delta.X == 0 && delta.Y != 0;

        protected override bool GetWheelDirection(Vector delta) => delta.Y > 0;

        protected override void ApplyScrollAction(bool isPositive)
        {
            if (isPositive)
                ScrollViewer.PageLeft();
            else
                ScrollViewer.PageRight();
        }
    }
}
