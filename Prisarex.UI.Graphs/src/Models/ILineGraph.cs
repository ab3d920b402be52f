/*
 * Contract for a line graph: the IGraphControl operations plus a title, y range, grid cell counts
 * and colours, a fill flag, its series, and label and tooltip text with their styles.
 * GraphController.BuildGraph sets many of these members, and UpdateGraph later calls SetWidth,
 * SetHeight and UpdateUI.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Prisarex.UI.Graphs.Models
{
    public interface ILineGraph : IGraphControl
    {
        string          Title                   { get; set; }
        double          MinY                    { get; set; }
        double          MaxY                    { get; set; }
        int             HorizontalCellCount     { get; set; }
        int             VerticalCellCount       { get; set; }
        Color           GraphBackgroundColor    { get; set; }
        Color           VerticalGridLineColor   { get; set; }
        Color           GridBorderColor         { get; set; }
        Color           HorizontalGridLineColor { get; set; }
        /// <summary>
        /// The only member here with no setter, so grid line thickness cannot be changed through
        /// this interface.
        /// </summary>
        double          GridLineThickness       { get; }
        bool            FillGraph               { get; set; }
        List<IDataMap>  DataMaps                { get; set; }
        bool            ShowLabel               { get; set; }
        Style           GraphLabelStyle         { get; set; }
        string          GraphLabel              { get; set; }
        string          ToolTipText             { get; set; }
        Style           ToolTipTextBlockStyle   { get; set; }
    }
}
