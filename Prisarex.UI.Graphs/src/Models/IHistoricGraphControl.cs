/*
 * Settings for a historic graph control: its series, fill flag, identifier, grid cell counts,
 * margins, y-axis label switch, row compression cap, scroll padding, header text, maximum y value
 * and tooltip text.
 */
using System.Collections.Generic;

namespace Prisarex.UI.Graphs.Models
{
    public interface IHistoricGraphControl
    {
        List<IDataMap> DataMaps               { get; set; }
        bool           CanFillGraph           { get; set; }
        string         ID                     { get; set; }
        int            HorizontalCellCount    { get; set; }
        int            VerticalCellCount      { get; set; }
        int            GraphMargin            { get; set; }
        int            GraphGridMargin        { get; set; }
        bool           ShowYaxisLabel         { get; set; }
        /// <summary>
        /// Shares its name with the cap that GraphController.UpdateGraph places on the row count.
        /// </summary>
        int            MaxRowCompressionFactor{ get; set; }
        int            ScrollPadding          { get; set; }
        string         HeaderTitle            { get; set; }
        double         MaxY                   { get; set; }
        string         ToolTipText            { get; set; }
    }
}
