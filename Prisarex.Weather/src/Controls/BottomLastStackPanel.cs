/*
 * Stacks children top to bottom at the panel's full width, keeps the last child pinned near the
 * bottom edge, and places the others from the top. Changing either property triggers a new measure
 * and arrange pass. Measuring reports the widest child's width and the sum of all heights plus
 * gaps.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;

namespace Prisarex.Weather.Controls;

public class BottomLastStackPanel : Panel
{
    public static readonly StyledProperty<double> SpacingProperty = AvaloniaProperty.Register<BottomLastStackPanel, double>(nameof(Spacing), 0);
    public static readonly StyledProperty<double> BottomMarginProperty = AvaloniaProperty.Register<BottomLastStackPanel, double>(nameof(BottomMargin), 8);

    public double Spacing
    {
        get => GetValue(SpacingProperty);
        set => SetValue(SpacingProperty, value);
    }
    
    public double BottomMargin
    {
        get => GetValue(BottomMarginProperty);
        set => SetValue(BottomMarginProperty, value);
    }

    static BottomLastStackPanel()
    {
        AffectsMeasure<BottomLastStackPanel>(SpacingProperty, BottomMarginProperty);
        AffectsArrange<BottomLastStackPanel>(SpacingProperty, BottomMarginProperty);
    }

    protected override Size MeasureOverride(Size availableSize)
    {
        if (Children.Count == 0)
            return new Size(0, 0);

        double totalWidth = 0;
        double totalHeight = 0;

        for (int i = 0; i < Children.Count; i++)
        {
            var child = Children[i];
            child.Measure(availableSize);
            totalWidth = Math.Max(totalWidth, child.DesiredSize.Width);
            totalHeight += child.DesiredSize.Height;

            // Each gap after all but the last two children gets Spacing, and the gap before the
            // last child gets BottomMargin instead. Example: heights 20, 30 and 10 with Spacing 4
            // and BottomMargin 8 give 20+4+30+8+10 = 72.
            if (i < Children.Count - 2)
                totalHeight += Spacing;
            else if (i == Children.Count - 2)
                totalHeight += BottomMargin;
        }

        return new Size(totalWidth, totalHeight);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        if (Children.Count == 0)
            return finalSize;

        var lastChild = Children[Children.Count - 1];
        // Here BottomMargin sits below the last child: with a final height of 100, the child of
        // height 10 above is placed at y 82.
        var lastChildY = finalSize.Height - lastChild.DesiredSize.Height - BottomMargin;
        lastChild.Arrange(new Rect(0, lastChildY, finalSize.Width, lastChild.DesiredSize.Height));

        var y = 0.0;

        // The other children flow down from y 0, so in the example above they sit at 0 and 24.
        for (int i = 0; i < Children.Count - 1; i++)
        {
            var child = Children[i];
            child.Arrange(new Rect(0, y, finalSize.Width, child.DesiredSize.Height));

            y += child.DesiredSize.Height + Spacing;
        }

        return finalSize;
    }
} 
