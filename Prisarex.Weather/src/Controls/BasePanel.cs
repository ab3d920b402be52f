using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace Prisarex.Weather.Controls;

/// <summary>
/// A titled panel: an icon (SVG path) and a title above its content; the template is in
/// Styles/Controls.axaml.
/// </summary>
public class BasePanel : ContentControl
{
    public static readonly StyledProperty<string?> TitleProperty =
        AvaloniaProperty.Register<BasePanel, string?>(nameof(Title));

    public static readonly StyledProperty<string?> IconProperty =
        AvaloniaProperty.Register<BasePanel, string?>(nameof(Icon));

    public static readonly StyledProperty<IBrush?> FillProperty =
        AvaloniaProperty.Register<BasePanel, IBrush?>(nameof(Fill));

    public string? Title
    {
        get => GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string? Icon
    {
        get => GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public IBrush? Fill
    {
        get => GetValue(FillProperty);
        set => SetValue(FillProperty, value);
    }
}
