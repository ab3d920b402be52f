/*
 * Declares the settings that a line graph control adds on top of IGraphControl: a title, a
 * vertical value range, grid cell counts and colours, a fill flag, a list of data maps, and an
 * optional label and tooltip with their styles.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace Prisarex.UI.Graphs.V2.Models;
public interface ILineGraph : IGraphControl
{
    public string Title { get; set; }
    public double MinY { get; set; }
    public double MaxY { get; set; }
    public int HorizontalCellCount { get; set; }
    public int VerticalCellCount { get; set; }
    public System.Windows.Media.Color GraphBackgroundColor { get; set; }
    public System.Windows.Media.Color VerticalGridLineColor { get; set; }
    public System.Windows.Media.Color GridBorderColor { get; set; }
    public System.Windows.Media.Color HorizontalGridLineColor { get; set; }
    /// <summary>
    /// Unlike its neighbours, this has only a getter, so code that uses the graph through this
    /// interface can read the thickness but not change it.
    /// </summary>
    public double GridLineThickness { get; }
    public bool FillGraph { get; set; }
    public List<IDataMap> DataMaps { get; set; }
    public bool ShowLabel { get; set; }
    public Style GraphLabelStyle { get; set; }
    public string GraphLabel { get; set; }
    public string ToolTipText { get; set; }
    public Style ToolTipTextBlockStyle { get; set; }

}
