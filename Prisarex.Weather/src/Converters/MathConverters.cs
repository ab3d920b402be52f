using System.Globalization;
using Avalonia.Data.Converters;

namespace Prisarex.Weather.Converters;

/// <summary>
/// Arithmetic on a bound number, with the other operand as the converter parameter.
/// </summary>
public static class MathConverters
{
    /// <summary>
    /// The bound value minus the parameter (e.g. a panel's width less its margins), never below 0.
    /// </summary>
    public static readonly IValueConverter Subtract = new FuncValueConverter<double, string?, double>(
        (value, parameter) => Math.Max(0, value - double.Parse(parameter ?? "0", CultureInfo.InvariantCulture)));
}
