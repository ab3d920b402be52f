using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Prisarex.Weather.Converters;
using Prisarex.Weather.Models;

namespace Prisarex.Weather.Controls;

/// <summary>
/// One pollutant of the AQI widget: its title, its value in ValueFormat, and a bar coloured by the
/// band the value falls in for the chosen index (LevelType names the band table, e.g. "Pm25Level").
/// </summary>
public class AqiPollutantIndicator : UserControl
{
    private static readonly AqiValueToBrushConverter BrushConverter = new();

    public static readonly StyledProperty<object?> TitleContentProperty =
        AvaloniaProperty.Register<AqiPollutantIndicator, object?>(nameof(TitleContent));

    public static readonly StyledProperty<double?> PollutantValueProperty =
        AvaloniaProperty.Register<AqiPollutantIndicator, double?>(nameof(PollutantValue));

    public static readonly StyledProperty<AqiTypes?> AqiTypeProperty =
        AvaloniaProperty.Register<AqiPollutantIndicator, AqiTypes?>(nameof(AqiType));

    public static readonly StyledProperty<string?> LevelTypeProperty =
        AvaloniaProperty.Register<AqiPollutantIndicator, string?>(nameof(LevelType));

    public static readonly StyledProperty<string?> ValueFormatProperty =
        AvaloniaProperty.Register<AqiPollutantIndicator, string?>(nameof(ValueFormat));

    private readonly TextBlock _valueText = new() { HorizontalAlignment = HorizontalAlignment.Center };
    private readonly Border _bar = new() { Height = 4, Width = 36, CornerRadius = new CornerRadius(2) };

    public AqiPollutantIndicator()
    {
        _valueText.Classes.Add("dp14");
        _valueText.Classes.Add("semibold");
        var title = new ContentControl { HorizontalAlignment = HorizontalAlignment.Center };
        title.Bind(ContentProperty, this.GetObservable(TitleContentProperty));
        Content = new StackPanel { Spacing = 4, Children = { title, _valueText, _bar } };
    }

    public object? TitleContent { get => GetValue(TitleContentProperty); set => SetValue(TitleContentProperty, value); }

    public double? PollutantValue { get => GetValue(PollutantValueProperty); set => SetValue(PollutantValueProperty, value); }

    public AqiTypes? AqiType { get => GetValue(AqiTypeProperty); set => SetValue(AqiTypeProperty, value); }

    public string? LevelType { get => GetValue(LevelTypeProperty); set => SetValue(LevelTypeProperty, value); }

    public string? ValueFormat { get => GetValue(ValueFormatProperty); set => SetValue(ValueFormatProperty, value); }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);
        if (change.Property != PollutantValueProperty && change.Property != AqiTypeProperty
            && change.Property != LevelTypeProperty && change.Property != ValueFormatProperty)
            return;

        _valueText.Text = PollutantValue?.ToString(ValueFormat, CultureInfo.CurrentCulture) ?? "-";
        _bar.Background = BrushConverter.Convert([PollutantValue, AqiType, LevelType], typeof(IBrush), null,
            CultureInfo.CurrentCulture) as IBrush;
    }
}
