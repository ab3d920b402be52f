using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Svg.Skia;
using Svg.Model;

namespace Prisarex.Weather.Controls;

/// <summary>
/// An SVG image (a path in this assembly's resources) recoloured with one brush colour: the fill of
/// every shape with FillEntireSvg, else of the paths only. Each change of path or colour loads a new
/// picture; the previous one is left to the collector, since a frame being drawn may still use it.
/// </summary>
public class ColoredSvg : Control
{
    private static readonly Uri BaseUri = new("avares://Prisarex.Weather/");

    public static readonly StyledProperty<string?> PathProperty =
        AvaloniaProperty.Register<ColoredSvg, string?>(nameof(Path));

    public static readonly StyledProperty<Stretch> StretchProperty =
        AvaloniaProperty.Register<ColoredSvg, Stretch>(nameof(Stretch), Stretch.Uniform);

    public static readonly StyledProperty<IBrush?> FillProperty =
        AvaloniaProperty.Register<ColoredSvg, IBrush?>(nameof(Fill));

    public static readonly StyledProperty<bool> FillEntireSvgProperty =
        AvaloniaProperty.Register<ColoredSvg, bool>(nameof(FillEntireSvg));

    private SvgImage? _image;

    static ColoredSvg()
    {
        AffectsMeasure<ColoredSvg>(PathProperty, StretchProperty);
        AffectsRender<ColoredSvg>(PathProperty, StretchProperty, FillProperty, FillEntireSvgProperty);
    }

    public string? Path { get => GetValue(PathProperty); set => SetValue(PathProperty, value); }

    public Stretch Stretch { get => GetValue(StretchProperty); set => SetValue(StretchProperty, value); }

    public IBrush? Fill { get => GetValue(FillProperty); set => SetValue(FillProperty, value); }

    public bool FillEntireSvg { get => GetValue(FillEntireSvgProperty); set => SetValue(FillEntireSvgProperty, value); }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);
        if (change.Property == PathProperty || change.Property == FillProperty || change.Property == FillEntireSvgProperty)
            Load();
    }

    private void Load()
    {
        _image = null;
        if (string.IsNullOrEmpty(Path))
            return;

        string? css = null;
        if (Fill is ISolidColorBrush brush)
        {
            var color = $"#{brush.Color.R:X2}{brush.Color.G:X2}{brush.Color.B:X2}";
            css = FillEntireSvg ? $"path, circle, ellipse, rect, polygon, polyline {{ fill: {color}; }}" : $"path {{ fill: {color}; }}";
        }

        try
        {
            var source = SvgSource.Load(Path, BaseUri, new SvgParameters(null, css));
            if (source?.Picture is not null)
                _image = new SvgImage { Source = source };
        }
        catch (Exception)
        {
            // A path that names no SVG shows nothing.
        }
    }

    protected override Size MeasureOverride(Size availableSize)
        => _image is null ? default : Stretch.CalculateSize(availableSize, _image.Size);

    protected override Size ArrangeOverride(Size finalSize)
        => _image is null ? default : Stretch.CalculateSize(finalSize, _image.Size);

    public override void Render(DrawingContext context)
    {
        if (_image is null || _image.Size.Width <= 0 || _image.Size.Height <= 0)
            return;

        var viewPort = new Rect(Bounds.Size);
        var scale = Stretch.CalculateScaling(Bounds.Size, _image.Size);
        var destination = viewPort.CenterRect(new Rect(_image.Size * scale)).Intersect(viewPort);
        var source = new Rect(_image.Size).CenterRect(new Rect(destination.Size / scale));
        context.DrawImage(_image, source, destination);
    }
}
