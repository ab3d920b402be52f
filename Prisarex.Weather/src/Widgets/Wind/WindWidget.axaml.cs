using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using System;
using Prisarex.Weather.Models;

namespace Prisarex.Weather.Widgets.Wind;

public partial class WindWidget : UserControl
{
  /// <summary>
  /// Pixels from canvas center to the marker.
  /// </summary>
  private const int Radius = 40;

  public WindWidget()
  {
    ViewModel = new WindWidgetViewModel();
    ViewModel.Updated += (_, _) => { UpdateWindIndicator(); };
    InitializeComponent(true);
  }

  public WindWidgetViewModel ViewModel { get; }

  private void UpdateWindIndicator()
  {
    if (ViewModel?.CurrentCondition?.WindDirection == null) return;

    // CurrentCondition is non-null here because the check above returns early otherwise, so only
    // the nullable Value needs unwrapping.
    var windDirection = (ViewModel?.CurrentCondition.WindDirection)!.Value;
    // Offset the degrees so that north points to the top of the canvas
    var degrees = ((windDirection - 90) % 360);

    // Calculate the polar coordinates based on the radius and degrees
    WindIndicator.IsVisible = false;
    var theta = degrees * Math.PI / 180;
    var canvasWidth = WindIndicatorCanvas.Bounds.Width;
    var canvasHeight = WindIndicatorCanvas.Bounds.Height;

    var iconWidth = WindIndicator.Width;
    var iconHeight = WindIndicator.Height;
    // Center the icon on the given coordinates
    var translateX = (canvasWidth - iconWidth) / 2;
    var translateY = (canvasHeight - iconHeight) / 2;
    // Screen y grows downward, so 0° from north gives theta -90° and Sin(-90°) = -1 puts the
    // marker Radius px above center; 90° (east) gives theta 0, Radius px to the right.
    Canvas.SetLeft(WindIndicator, (Radius * Math.Cos(theta)) + translateX);
    Canvas.SetTop(WindIndicator, (Radius * Math.Sin(theta)) + translateY);

    // Rotate the icon to point in the direction relative to its translated position on the polar coordinates
    WindIndicator.RenderTransform = new RotateTransform(degrees + 225);

    WindIndicator.IsVisible = true;
  }

  /// <summary>
  /// Bounds are zero before layout, so the marker is placed again once the canvas gets its real
  /// size.
  /// </summary>
  private void WindIndicatorCanvas_OnSizeChanged(object? sender, SizeChangedEventArgs e)
  {
    UpdateWindIndicator();
  }
}
