/*
 * Pairs a label and numeric range array with an optional brush key, which defaults to null.
 */
namespace Prisarex.Weather.Models;

public class RangeItem
{
    public string? Label     {get; set; }
    public double[]? Range    {get; set; }
    public string BrushKey {get; set; }

    public RangeItem(string label, double[] range, string brushKey = null)
    {
        Label     = label;
        Range     = range;
        BrushKey = brushKey;
    }
}
