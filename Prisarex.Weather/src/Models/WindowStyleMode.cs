using System.ComponentModel;

namespace Prisarex.Weather.Models;

/// <summary>
/// Defines the visual style applied to the application window.
/// </summary>
public enum WindowStyleMode
{
    /// <summary>
    /// Uses the operating system's default window decorations and background rendering.
    /// </summary>
    [Description( "Default" )] Default,

    /// <summary>
    /// Enables an acrylic blur effect.
    /// </summary>
    [Description( "Acrylic" )] Acrylic,

    /// <summary>
    /// Enables a Mica translucent background effect.
    /// </summary>
    [Description( "Mica" )] Mica
}
