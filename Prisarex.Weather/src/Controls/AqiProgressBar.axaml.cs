using Avalonia;
using Avalonia.Controls;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models;

namespace Prisarex.Weather.Controls;

/// <inheritdoc />
/// <summary>
/// Control for displaying air quality progress.
/// </summary>
public partial class AqiProgressBar : UserControl
{
    /// <summary>
    /// The gradient offsets in the markup are fractions of these maximums, so changing one means
    /// moving its brush's stops as well.
    /// </summary>
    private const double MaxValueUsAqi = 500;
    private const double MaxValueEuAqi = 300;

    /// <summary>
    /// Defines the <see cref="AqiType"/> property.
    /// </summary>
    public static readonly DirectProperty<AqiProgressBar, AqiTypes?> AqiTypeProperty =
        PropertyExtensions.RegisterDirectProperty<AqiProgressBar, AqiTypes?>(nameof(AqiType));

    /// <summary>
    /// Defines the <see cref="IsUsAqi"/> property.
    /// </summary>
    public static readonly DirectProperty<AqiProgressBar, bool> IsUsAqiProperty =
        PropertyExtensions.RegisterDirectProperty<AqiProgressBar, bool>(nameof(IsUsAqi));

    /// <summary>
    /// Defines the <see cref="IsEuAqi"/> property.
    /// </summary>
    public static readonly DirectProperty<AqiProgressBar, bool> IsEuAqiProperty =
        PropertyExtensions.RegisterDirectProperty<AqiProgressBar, bool>(nameof(IsEuAqi));

    /// <summary>
    /// Defines the <see cref="Value"/> property.
    /// </summary>
    public static readonly DirectProperty<AqiProgressBar, double?> ValueProperty =
        PropertyExtensions.RegisterDirectProperty<AqiProgressBar, double?>(nameof(Value));

    /// <summary>
    /// Defines the <see cref="ScaledValue"/> property.
    /// </summary>
    public static readonly DirectProperty<AqiProgressBar, double?> ScaledValueProperty =
        PropertyExtensions.RegisterDirectProperty<AqiProgressBar, double?>(nameof(ScaledValue));

    private AqiTypes? _aqiType;
    private bool _isUsAqi;
    private bool _isEuAqi;
    private double? _value;
    private double? _scaledValue;

    /// <summary>
    /// Gets or sets the <see cref="AqiTypes"/>.
    /// </summary>
    public AqiTypes? AqiType
    {
        get => _aqiType;
        set
        {
            if (SetAndRaise(AqiTypeProperty, ref _aqiType, value))
            {
                // These flags switch the scale's us-aqi and eu-aqi style classes. A type that is
                // neither leaves both false, so the scale gets no gradient.
                IsUsAqi = value == AqiTypes.US;
                IsEuAqi = value == AqiTypes.EU;

                TryUpdate();
            }
        }
    }

    /// <summary>
    /// Gets whether to use US AQI.
    /// </summary>
    public bool IsUsAqi
    {
        get => _isUsAqi;
        private set => SetAndRaise(IsUsAqiProperty, ref _isUsAqi, value);
    }

    /// <summary>
    /// Gets whether to use EU AQI.
    /// </summary>
    public bool IsEuAqi
    {
        get => _isEuAqi;
        private set => SetAndRaise(IsEuAqiProperty, ref _isEuAqi, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="double"/>.
    /// </summary>
    public double? Value
    {
        get => _value;
        set
        {
            if (SetAndRaise(ValueProperty, ref _value, value))
            {
                TryUpdate();
            }
        }
    }

    /// <summary>
    /// Gets the scaled <see cref="double"/>.
    /// </summary>
    public double? ScaledValue
    {
        get => _scaledValue;
        private set => SetAndRaise(ScaledValueProperty, ref _scaledValue, value);
    }

    public AqiProgressBar()
    {
        InitializeComponent();
    }

    private void TryUpdate()
    {
        // When either input is null, ScaledValue is left as it was, so the marker keeps its last
        // position rather than resetting.
        if (Value == null || AqiType == null)
        {
            return;
        }

        // Any non-null type other than US takes the EU maximum, so a new index kind would be
        // scaled against 300.
        var maxValue = AqiType == AqiTypes.US ? MaxValueUsAqi : MaxValueEuAqi;
        // The reading is turned into a percentage of the index maximum, matching the ProgressBar's
        // default 0–100 range. For example, US 150 gives 150 × 100 / 500 = 30, and EU 60 gives 60
        // × 100 / 300 = 20. Readings above the maximum give more than 100.
        var value = Value * 100;

        ScaledValue = value / maxValue;
    }
}
