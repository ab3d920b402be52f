using Avalonia;
using Avalonia.Controls.Primitives;

namespace Prisarex.Weather.Controls;

/// <summary>
/// A coloured pill holding a short text; the template is in Styles/Controls.axaml.
/// </summary>
public class StatusIndicator : TemplatedControl
{
    public static readonly StyledProperty<string?> TextProperty =
        AvaloniaProperty.Register<StatusIndicator, string?>(nameof(Text));

    public string? Text
    {
        get => GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
}
