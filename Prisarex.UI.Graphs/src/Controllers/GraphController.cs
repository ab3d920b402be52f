/*
 * Creates line graphs with preset styling and later resizes them to share an available area.
 * BuildGraph returns a new graph at a fixed starting size; UpdateGraph sets its cell counts, sizes
 * it, redraws it through UpdateUI and then runs an optional callback.
 */
using System;
using Prisarex.UI.Graphs.Models;
using Prisarex.UI.Graphs.Views;
using System.Windows.Media;

namespace Prisarex.UI.Graphs.Controllers
{
    public static class GraphController
    {
        public static ILineGraph BuildGraph(string title,
            double rangeMin,
            double rangeMax,
            int    horizontalCellCount,
            int    verticalCellCount,
            Color  gridBgColor,
            Color  gridLineColor,
            bool   fillGraph)
        {
            // The 200 by 100 size is only a starting point, since UpdateGraph replaces it through
            // SetWidth and SetHeight. One gridLineColor is used for both grid directions and the
            // border.
            var result = new LineGraph
            {
                Title                   = title,
                Width                   = 200,
                Height                  = 100,
                GraphBackgroundColor    = gridBgColor,
                HorizontalGridLineColor = gridLineColor,
                VerticalGridLineColor   = gridLineColor,
                GridBorderColor         = gridLineColor,
                FillGraph               = fillGraph,
                HorizontalCellCount     = horizontalCellCount,
                VerticalCellCount       = verticalCellCount,
                MinY                    = rangeMin,
                MaxY                    = rangeMax
            };
            return result;
        }

        public static void UpdateGraph(double width,
            double height,
            ILineGraph               graph,
            int                      numOfGraphs,
            int                      numOfRows,
            int                      maxRowCompressionFactor,
            int                      horizCellCount,
            int                      vertCellCount,
            int                      defaultGraphMargin,
            bool                     allowAliasing     = true,
            Action                   onUpdateComplete = null)
        {
            // Caps the rows used to divide the height: 6 rows with a factor of 4 gives 4.
            int rows       = numOfRows > maxRowCompressionFactor ? maxRowCompressionFactor : numOfRows;
            // Four margins come off each dimension: with a margin of 5 this is 20, so width 800
            // over 2 graphs gives 800 / 2 - 20 = 380.
            int defMargins = 2 * defaultGraphMargin + 2 * defaultGraphMargin;

            graph.HorizontalCellCount = horizCellCount;
            graph.VerticalCellCount   = vertCellCount;

            // Without a positive width and graph count the size is left unchanged, but the cell
            // counts are still applied and UpdateUI still runs.
            if (width > 0 && numOfGraphs > 0)
            {
                graph.SetWidth(width  / numOfGraphs - defMargins);
                graph.SetHeight(height / rows       - defMargins);
            }

            graph.UpdateUI(allowAliasing);

            onUpdateComplete?.Invoke();
        }
    }
}
