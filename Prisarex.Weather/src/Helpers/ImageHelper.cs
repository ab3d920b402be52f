/*
 * Loads bitmaps from application assets and keeps one instance per URI in a process-wide cache
 * until it is cleared.
 */
using System;
using System.Collections.Concurrent;
using Avalonia.Media.Imaging;
using Avalonia.Platform;

namespace Prisarex.Weather.Helpers;

public static  class ImageHelper
{
    private static readonly ConcurrentDictionary<Uri, Bitmap> _bitmapCache = new();

    public static Bitmap LoadFromResource(Uri resourceUri)
        => _bitmapCache.GetOrAdd(resourceUri, uri =>
            new Bitmap(AssetLoader.Open(uri)));

    /// <summary>
    /// Loads after clearing open the asset again and create new Bitmap instances.
    /// </summary>
    public static void ClearCache() => _bitmapCache.Clear();
}
