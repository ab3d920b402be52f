using Avalonia;
using Avalonia.Media;
using Avalonia.Svg.Skia;

namespace Prisarex.Weather.Controls;

/// <summary>
/// An SVG image recoloured with one brush colour: the shapes' fill (all of it with FillEntireSvg,
/// else the paths only) takes Fill's colour.
/// </summary>
public class ColoredSvg : Avalonia.Svg.Skia.Svg
{
    public static readonly StyledProperty<IBrush?> FillProperty =
        AvaloniaProperty.Register<ColoredSvg, IBrush?>(nameof(Fill));

    public static readonly StyledProperty<bool> FillEntireSvgProperty =
        AvaloniaProperty.Register<ColoredSvg, bool>(nameof(FillEntireSvg));

    public ColoredSvg() : base(new Uri("avares://Prisarex.Weather/"))
    {
    }

    public IBrush? Fill
    {
        get => GetValue(FillProperty);
        set => SetValue(FillProperty, value);
    }

    public bool FillEntireSvg
    {
        get => GetValue(FillEntireSvgProperty);
        set => SetValue(FillEntireSvgProperty, value);
    }

    protected override Type StyleKeyOverride => typeof(Avalonia.Svg.Skia.Svg);

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);
        if (change.Property != FillProperty && change.Property != FillEntireSvgProperty)
            return;

        if (Fill is not ISolidColorBrush brush)
        {
            SetCss(this, null);
            return;
        }

        var color = $"#{brush.Color.R:X2}{brush.Color.G:X2}{brush.Color.B:X2}";
        SetCss(this, FillEntireSvg ? $"* {{ fill: {color}; }}" : $"path {{ fill: {color}; }}");
    }
}
