using Avalonia;
using Avalonia.Media;

using SkiaSharp;

namespace Prisarex.Weather.Helpers;

/// <summary>
/// Extension methods for converting between Avalonia and SkiaSharp colors and shaders.
/// </summary>
public static class ColorExtensions
{
    /// <summary>
    /// Converts an Avalonia color to a hex color code.
    /// </summary>
    /// <param name="color">The result color.</param>
    /// <returns>Color in hex.</returns>
    public static string ToHex(this Avalonia.Media.Color color)
        => $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}";

    /// <summary>
    /// Drops the alpha channel, so a half-transparent colour formats the same as its opaque form,
    /// for example "#FF8000".
    /// </summary>
    public static string ToHexWithoutAlpha(this Avalonia.Media.Color color)
    => $"#{color.R:X2}{color.G:X2}{color.B:X2}";
    /// <summary>
    /// Converts an Avalonia brush to the SKShader.
    /// </summary>
    /// <param name="brush">The Avalonia brush.</param>
    /// <param name="bounds">The area the shader paints, against which relative points resolve.</param>
    /// <returns>An SK shader.</returns>
    public static SKShader? ToSkiaShader(this IBrush brush, Rect bounds)
    {
        // A solid brush is tried first; any brush that is neither solid nor linear-gradient, such
        // as a radial brush, yields null.
        var shader = GetColorShader(brush) ??
                     GetLinearShader(brush, bounds);

        return shader;
    }

    /// <summary>
    /// Converts an Avalonia brush to the static skia shader.
    /// </summary>
    /// <param name="brush">The Avalonia brush.</param>
    /// <returns>An Skia color shader.</returns>
    public static SKShader? GetColorShader(IBrush brush)
    {
        if (brush is ISolidColorBrush solidBrush)
        {
            // The returned shader is a native Skia object that the caller owns and should dispose.
            return SKShader.CreateColor(solidBrush.Color.ToSkia());
        }

        return null;
    }

    /// <summary>
    /// Converts an Avalonia brush to the linear skia shader.
    /// </summary>
    /// <param name="brush">The Avalonia brush.</param>
    /// <param name="bounds">The area the shader paints, against which relative points resolve.</param>
    /// <returns>An Skia linear shader.</returns>
    public static SKShader? GetLinearShader(IBrush brush, Rect bounds)
    {
        if (brush is not ILinearGradientBrush linearBrush)
        {
            return null;
        }

        // StartPoint and EndPoint are resolved against the bounds, so relative points in the 0-1
        // range become pixels.
        var startPoint = linearBrush.StartPoint.ToSkiaPoint(bounds);
        var endPoint = linearBrush.EndPoint.ToSkiaPoint(bounds);

        // convert the gradient stops
        var gradientStops = linearBrush.GradientStops;
        // Colours and offsets stay index-aligned, one entry per gradient stop.
        var stops = new SKColorF[gradientStops.Count];
        var offsets = new float[gradientStops.Count];

        for (var i = 0; i < gradientStops.Count; i++)
        {
            stops[i] = gradientStops[i].Color.ToSkiaF();
            // Offsets are expected in the 0-1 range, in ascending order.
            offsets[i] = (float)gradientStops[i].Offset;
        }

        // Create the shader
        return SKShader.CreateLinearGradient(
            startPoint,
            endPoint,
            stops,
            SKColorSpace.CreateSrgb(),
            offsets,
            SKShaderTileMode.Clamp
        );
    }

    /// <summary>
    /// Converts an Avalonia.Media.Color to an SkiaSharp.SKColor.
    /// </summary>
    /// <param name="color">The Avalonia color.</param>
    /// <returns>An Skia color.</returns>
    public static SKColor ToSkia(this Avalonia.Media.Color color) => new(color.R, color.G, color.B, color.A);

    /// <summary>
    /// Converts an Avalonia.Media.Color to an SkiaSharp.SKColorF.
    /// </summary>
    /// <param name="color">The Avalonia color.</param>
    /// <returns>An Skia color.</returns>
    public static SKColorF ToSkiaF(this Avalonia.Media.Color color) => new(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);


    /// <summary>
    /// Coverts an Avalonia.RelativePoint to an SkiaSharp.SKPoint.
    /// </summary>
    /// <param name="relativePoint">The relative point.</param>
    /// <param name="bounds">The rectangle a relative point is a fraction of.</param>
    /// <returns>An Skia point.</returns>
    public static SKPoint ToSkiaPoint(this RelativePoint relativePoint, Rect bounds)
    {
        var point = relativePoint.ToPixels(bounds);
        return new((float)point.X, (float)point.Y);
    }
}
