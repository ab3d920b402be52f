/*
 * Configures a graph control that holds several series. It covers grid cell counts, margins, the
 * y-axis label and top value, fill, header, tooltip, scroll padding and the row compression cap.
 */
namespace Prisarex.UI.Graphs.V2.Models
{
    using System.Collections.Generic;

    public interface IHistoricGraphControl
    {
        List<IDataMap> DataMaps { get; set; }
        bool CanFillGraph { get; set; }
        string ID { get; set; }
        int HorizontalCellCount { get; set; }
        int VerticalCellCount { get; set; }
        int GraphMargin { get; set; }
        int GraphGridMargin { get; set; }
        bool ShowYaxisLabel { get; set; }
        int MaxRowCompressionFactor { get; set; }
        int ScrollPadding { get; set; }
        string HeaderTitle { get; set; }
        double MaxY { get; set; }
        string ToolTipText { get; set; }
    }
}
