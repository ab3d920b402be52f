/*
 * Lets the user reorder the items of an ItemsControl by dragging them with the left mouse button
 * or by touch. A press records the item under the pointer but does not capture the pointer. Once a
 * move goes more than 5 units from the press point, the drag starts and the item's container is
 * marked: IsDragging is set, opacity is lowered and ZIndex is raised. Each time the pointer enters
 * another item's container, the two items' indices in the IList ItemsSource are passed to
 * ReorderHandler, which does the actual move. Releasing the pointer, or losing the left button,
 * restores the container and clears the fields the three tunnel handlers share.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.VisualTree;
using Avalonia.Xaml.Interactivity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Prisarex.Weather.Controls.AttachedProperties;

public class ItemsControlDragDropBehavior : Behavior<ItemsControl>
{
    #region Attached Property - IsDragging
    /// <summary>
    /// Set to true on the container being dragged and back to false when that container is
    /// restored, so item styles can react to the drag.
    /// </summary>
    public static readonly AttachedProperty<bool> IsDraggingProperty =
        AvaloniaProperty.RegisterAttached<ItemsControlDragDropBehavior, Control, bool>(
            "IsDragging",
            defaultValue: false,
            defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

    public static bool GetIsDragging(Control control) => control.GetValue(IsDraggingProperty);
    public static void SetIsDragging(Control control, bool value) => control.SetValue(IsDraggingProperty, value);
    #endregion

    #region Styled Property - ReorderHandler
    /// <summary>
    /// Receives (draggedIndex, targetIndex) from the source list and must move the item itself,
    /// because this behavior never changes the list; if it is null, containers are still restyled
    /// during the drag but no order changes.
    /// </summary>
    public static readonly StyledProperty<Action<int, int>?> ReorderHandlerProperty =
        AvaloniaProperty.Register<ItemsControlDragDropBehavior, Action<int, int>?>(nameof(ReorderHandler));

    public Action<int, int>? ReorderHandler
    {
        get => GetValue(ReorderHandlerProperty);
        set => SetValue(ReorderHandlerProperty, value);
    }
    #endregion

    /// <summary>
    /// Stored in the ItemsControl's coordinates, matching the positions used for hit testing and
    /// for the drag threshold.
    /// </summary>
    private Point _dragStartPoint;
    /// <summary>
    /// Non-null only between an accepted press and the end of the drag; OnPointerMoved ignores
    /// moves while it is null.
    /// </summary>
    private object? _draggedItem;
    /// <summary>
    /// The item most recently reordered against, kept so that a pointer resting over one item does
    /// not trigger the same reorder on every move.
    /// </summary>
    private object? _dropTargetItem;
    private Control? _draggedContainer;
    private bool _isDragging;

    protected override void OnAttached()
    {
        base.OnAttached();

        if (this.AssociatedObject is null)
        {
            return;
        }

        // Handle at RoutingStrategies.Tunnel to capture events before child controls
        this.AssociatedObject.AddHandler(InputElement.PointerPressedEvent, this.OnPointerPressed, RoutingStrategies.Tunnel);
        this.AssociatedObject.AddHandler(InputElement.PointerMovedEvent, this.OnPointerMoved, RoutingStrategies.Tunnel);
        this.AssociatedObject.AddHandler(InputElement.PointerReleasedEvent, this.OnPointerReleased, RoutingStrategies.Tunnel);
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();

        if (this.AssociatedObject is null)
        {
            return;
        }

        this.AssociatedObject.RemoveHandler(InputElement.PointerPressedEvent, this.OnPointerPressed);
        this.AssociatedObject.RemoveHandler(InputElement.PointerMovedEvent, this.OnPointerMoved);
        this.AssociatedObject.RemoveHandler(InputElement.PointerReleasedEvent, this.OnPointerReleased);
    }

    private void OnPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        if (this.AssociatedObject?.ItemsSource is null)
        {
            return;
        }

        // Positions are taken relative to the ItemsControl, because GetContainerFromPoint hit
        // tests in that control's space.
        PointerPoint point = e.GetCurrentPoint(this.AssociatedObject);

        // Only start drag on left mouse button or touch
        if (!point.Properties.IsLeftButtonPressed && e.Pointer.Type != PointerType.Touch)
        {
            return;
        }

        Control? container = GetContainerFromPoint(this.AssociatedObject, point.Position);

        if (container is null)
        {
            return;
        }

        // Check if the source is an interactive element (button, combobox, etc.)
        if (e.Source is Control sourceControl && IsInteractiveElement(sourceControl))
        {
            // Don't start drag on interactive elements
            return;
        }

        // Track mouse down - DO NOT capture yet (this bypasses Button.Tapped!)
        this._draggedItem = container.DataContext;
        // _isDragging stays false here, so a simple click changes no visuals; StartDrag runs only
        // after the threshold check in OnPointerMoved.
        this._draggedContainer = container;
        this._dragStartPoint = point.Position;
        this._isDragging = false;
    }

    private void OnPointerMoved(object? sender, PointerEventArgs e)
    {
        if (this._draggedItem is null || this.AssociatedObject is null)
        {
            return;
        }

        // Touch pointers skip the button check below because they do not report a left-button
        // state.
        PointerPoint point = e.GetCurrentPoint(this.AssociatedObject);

        // Verify left button is still pressed
        if (!point.Properties.IsLeftButtonPressed && e.Pointer.Type != PointerType.Touch)
        {
            this.ResetDrag();
            return;
        }

        if (!this._isDragging)
        {
            // Straight-line distance from the press point: a move of (3, 4) gives exactly 5 and
            // does not start a drag, while (4, 4) gives about 5.66 and does.
            Vector diff = point.Position - this._dragStartPoint;
            double distance = Math.Sqrt(diff.X * diff.X + diff.Y * diff.Y);

            // Start drag only after threshold
            if (distance > 5.0)
            {
                // Execution then falls through, so the move that crosses the threshold also gets a
                // live reorder check.
                this.StartDrag();
            }
            else
            {
                return;
            }
        }

        // Always reorder live during drag
        if (this.AssociatedObject.ItemsSource is not null)
        {
            this.PerformLiveReorder(point.Position);
        }
    }

    private void OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (this.AssociatedObject is not null && this._isDragging)
        {
            // Only StartDrag changed the cursor, so it is restored only when a drag actually
            // began.
            this.AssociatedObject.Cursor = Cursor.Default;
        }

        this.ResetDrag();
    }

    private void StartDrag()
    {
        this._isDragging = true;

        if (this.AssociatedObject is null)
        {
            return;
        }

        this.AssociatedObject.Cursor = new Cursor(StandardCursorType.Hand);
        this.DragContainer();
    }

    private void PerformLiveReorder(Point pointerPosition)
    {
        if (this._draggedContainer is null || this.AssociatedObject is null)
        {
            return;
        }

        // Temporarily disable hit testing on dragged container to find what's beneath
        this._draggedContainer.IsHitTestVisible = false;
        Control? targetContainer = GetContainerFromPoint(this.AssociatedObject, pointerPosition);
        this._draggedContainer.IsHitTestVisible = true;

        // While the pointer is still over the dragged item's own container, there is nothing to
        // swap with.
        if (targetContainer is null || targetContainer.DataContext == this._draggedItem)
        {
            return;
        }

        object? targetItem = targetContainer.DataContext;

        if (targetItem == this._dropTargetItem)
        {
            return;
        }

        // Remembered before the reorder, so later moves over the same item return early at the
        // check above.
        this._dropTargetItem = targetItem;

        // Perform the reorder immediately
        this.PerformReorder(this.AssociatedObject, this._draggedItem, targetItem);

        // After reorder, find and reapply drag effects to the moved item's new container
        IEnumerable<Control> containers = this.AssociatedObject.GetRealizedContainers();

        // After the handler moves the item, a different realized container may hold it, so the
        // container is found again by DataContext; if none is realized, the result is null and
        // DragContainer does nothing.
        Control? previousContainer = this._draggedContainer;
        this._draggedContainer = containers.FirstOrDefault(c => c.DataContext == this._draggedItem);

        // The old container is restored so it does not stay dimmed and raised once it shows
        // another item.
        if (previousContainer is not null && previousContainer != this._draggedContainer)
        {
            RestoreContainer(previousContainer);
        }

        this.DragContainer();
    }

    private void DragContainer()
    {
        if (this._draggedContainer is null)
        {
            return;
        }

        SetIsDragging(this._draggedContainer, value: true);
        this._draggedContainer.Opacity = 0.65;
        // A high ZIndex draws the dragged container above its siblings.
        this._draggedContainer.ZIndex = 10000;
    }

    private void ResetDrag()
    {
        if (this._draggedContainer is not null)
        {
            RestoreContainer(this._draggedContainer);
            this._draggedContainer = null;
        }

        this._draggedItem = null;
        this._dropTargetItem = null;
        this._isDragging = false;
    }

    /// <summary>
    /// Resets the marked properties to fixed values (opacity 1.0, ZIndex 0) rather than to whatever
    /// they held before the drag.
    /// </summary>
    private static void RestoreContainer(Control container)
    {
        SetIsDragging(container, value: false);
        container.Opacity = 1.0;
        container.RenderTransform = null;
        container.ZIndex = 0;
    }

    /// <summary>
    /// Indices come from IList.IndexOf, so only IList sources can reorder; for example, dragging
    /// the item at index 2 over the item at index 0 calls ReorderHandler(2, 0), and an item not
    /// found in the list (-1) cancels the call.
    /// </summary>
    private void PerformReorder(ItemsControl itemsControl, object? draggedItem, object? targetItem)
    {
        if (targetItem is null || draggedItem == targetItem)
        {
            return;
        }

        if (itemsControl.ItemsSource is not IList list)
        {
            return;
        }

        int draggedIndex = list.IndexOf(draggedItem);
        int targetIndex = list.IndexOf(targetItem);

        if (draggedIndex == -1 || targetIndex == -1 || draggedIndex == targetIndex)
        {
            return;
        }

        this.ReorderHandler?.Invoke(draggedIndex, targetIndex);
    }

    /// <summary>
    /// Hit tests at the point, then walks up the visual parents to the innermost StackPanel that
    /// has its own non-null DataContext, different from the ItemsControl's, and treats it as the
    /// item container; item templates without such a StackPanel cannot be dragged or dropped onto.
    /// </summary>
    private static Control? GetContainerFromPoint(ItemsControl itemsControl, Point point)
    {
        // Hit test to find visual element at point
        Visual? hitVisual = itemsControl.GetVisualAt(point);

        // Walk up the visual tree to find container with proper DataContext
        for (Visual? visual = hitVisual; visual is not null; visual = visual.GetVisualParent())
        {
            if (visual is StackPanel { DataContext: not null } stackPanel && stackPanel.DataContext   != itemsControl.DataContext)
            {
                return stackPanel;
            }
        }

        return null;
    }

    /// <summary>
    /// Checks the element itself and up to four logical parents (five controls in all) for a
    /// Button, TextBox or ComboBox, so deeper nesting inside one of these is not detected.
    /// </summary>
    private static bool IsInteractiveElement(Control element)
    {
        if (element is null)
        {
            return false;
        }

        // Walk up the parent chain to check if we're inside a button or other interactive element
        Control? current = element;

        // Check up to 5 levels of parents
        for (int i = 0; current != null && i < 5; i++)
        {
            if (current is Button or TextBox or ComboBox)
            {
                return true;
            }

            current = current.Parent as Control;
        }

        return false;
    }
}
