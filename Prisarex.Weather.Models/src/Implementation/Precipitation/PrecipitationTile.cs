namespace Prisarex.Weather.Models.Implementation.Precipitation;

/// <summary>
/// A titled value shown as a tile, with an optional image.
/// </summary>
public class PrecipitationTile
{
    public PrecipitationTile(string title, string value, bool isVisible)
        : this(title, value, null, isVisible)
    {
    }

    public PrecipitationTile(string title, string value, string? imagePath, bool isVisible)
    {
        Title = title;
        Value = value;
        ImagePath = imagePath;
        IsVisible = isVisible;
    }

    public string Title { get; }
    public string Value { get; }
    public string? ImagePath { get; }
    public bool IsVisible { get; }
}
