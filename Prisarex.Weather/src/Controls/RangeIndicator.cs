using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Prisarex.Weather.Models;

namespace Prisarex.Weather.Controls;

/// <summary>
/// A vertical scale from MinValue (bottom) to MaxValue (top): each range drawn in its brush
/// (looked up by BrushKey), and a pill in PillBrush at Value.
/// </summary>
public class RangeIndicator : Control
{
    private const double BarWidth = 8;
    private const double PillHeight = 6;

    public static readonly StyledProperty<IEnumerable<RangeItem>?> RangesProperty =
        AvaloniaProperty.Register<RangeIndicator, IEnumerable<RangeItem>?>(nameof(Ranges));

    public static readonly StyledProperty<double> MinValueProperty =
        AvaloniaProperty.Register<RangeIndicator, double>(nameof(MinValue));

    public static readonly StyledProperty<double> MaxValueProperty =
        AvaloniaProperty.Register<RangeIndicator, double>(nameof(MaxValue), 100);

    public static readonly StyledProperty<double> ValueProperty =
        AvaloniaProperty.Register<RangeIndicator, double>(nameof(Value));

    public static readonly StyledProperty<IBrush?> PillBrushProperty =
        AvaloniaProperty.Register<RangeIndicator, IBrush?>(nameof(PillBrush));

    static RangeIndicator()
    {
        AffectsRender<RangeIndicator>(RangesProperty, MinValueProperty, MaxValueProperty, ValueProperty, PillBrushProperty);
    }

    public IEnumerable<RangeItem>? Ranges { get => GetValue(RangesProperty); set => SetValue(RangesProperty, value); }

    public double MinValue { get => GetValue(MinValueProperty); set => SetValue(MinValueProperty, value); }

    public double MaxValue { get => GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }

    public double Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

    public IBrush? PillBrush { get => GetValue(PillBrushProperty); set => SetValue(PillBrushProperty, value); }

    protected override Size MeasureOverride(Size availableSize)
        => new(BarWidth * 3, double.IsInfinity(availableSize.Height) ? 120 : Math.Max(availableSize.Height, 60));

    public override void Render(DrawingContext context)
    {
        var height = Bounds.Height;
        var span = MaxValue - MinValue;
        if (height <= 0 || span <= 0)
            return;

        var x = (Bounds.Width - BarWidth) / 2;
        double Y(double v) => height - (Math.Clamp(v, MinValue, MaxValue) - MinValue) / span * height;

        foreach (var range in Ranges ?? [])
        {
            if (range.Range is not { Length: >= 2 } bounds)
                continue;

            var brush = range.BrushKey is not null && this.TryFindResource(range.BrushKey, ActualThemeVariant, out var resource)
                ? resource as IBrush
                : null;
            var top = Y(bounds[1]);
            context.FillRectangle(brush ?? Brushes.Gray, new Rect(x, top, BarWidth, Math.Max(Y(bounds[0]) - top, 1)));
        }

        var pillY = Math.Clamp(Y(Value) - PillHeight / 2, 0, height - PillHeight);
        context.DrawRectangle(PillBrush ?? Brushes.White, new Pen(Brushes.Black, 1),
            new RoundedRect(new Rect(x - BarWidth / 2, pillY, BarWidth * 2, PillHeight), PillHeight / 2));
    }
}
