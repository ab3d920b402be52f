// Stand-in for Avalonia.Skia.Lottie's Lottie control: it renders no animation and takes no space beyond its set size (no Lottie renderer is served).
using Avalonia.Controls;
using Avalonia.Media;

namespace Avalonia.Skia.Lottie;

public class Lottie : Control
{
    public static readonly StyledProperty<string?> PathProperty =
        AvaloniaProperty.Register<Lottie, string?>(nameof(Path));

    public static readonly StyledProperty<Stretch> StretchProperty =
        AvaloniaProperty.Register<Lottie, Stretch>(nameof(Stretch), Stretch.Uniform);

    public string? Path
    {
        get => GetValue(PathProperty);
        set => SetValue(PathProperty, value);
    }

    public Stretch Stretch
    {
        get => GetValue(StretchProperty);
        set => SetValue(StretchProperty, value);
    }
}
