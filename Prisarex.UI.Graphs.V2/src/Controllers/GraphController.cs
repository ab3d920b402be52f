/*
 * Creates a line graph with a fixed starting size of 200 by 100 and chosen colours, and later
 * resizes it so that several graphs share the available area. After resizing it redraws the graph
 * and can then notify the caller.
 */
namespace Prisarex.UI.Graphs.V2.Controllers
{
    using System;
    using Prisarex.UI.Graphs.V2.Models;
    using Prisarex.UI.Graphs.V2.Views;

    public static class GraphController
    {
        public static ILineGraph BuildGraph(string title, double rangeMin, double rangeMax, int horizontalCellCount, int verticalCellCount, System.Windows.Media.Color gridBgColor, System.Windows.Media.Color gridLineColor, bool fillGraph)
        {
            var graph = new LineGraph()
            {
                Title = title,
                Width = 200,
                Height = 100,
                GraphBackgroundColor = gridBgColor,
                HorizontalGridLineColor = gridLineColor,
                VerticalGridLineColor = gridLineColor,
                GridBorderColor = gridLineColor,
                FillGraph = fillGraph,
                HorizontalCellCount = horizontalCellCount,
                VerticalCellCount = verticalCellCount,
                MinY = rangeMin,
                MaxY = rangeMax
            };
            
            return graph;
            
        }

        public static void UpdateGraph(double width, double height, ILineGraph graph, int numOfGraphs, int numOfRows, int maxRowCompressionFactor, int horizontalCellCount, int verticalCellCount, int defaultGraphMargin, bool allowAliasing = true, Action onUpdateComplete = null)
        {
            // Caps the row count at maxRowCompressionFactor: with 6 rows and a factor of 4, each
            // graph gets a quarter of the height.
            int rows = numOfRows > maxRowCompressionFactor ? maxRowCompressionFactor : numOfRows;
            // Takes four times the default margin off each dimension, so a margin of 5 removes 20.
            int margin = (2 * defaultGraphMargin) + (2 * defaultGraphMargin);

            graph.HorizontalCellCount = horizontalCellCount;
            graph.VerticalCellCount = verticalCellCount;

            // The size stays unchanged when there is no width or no graph count. Otherwise a width
            // of 900 shared by 3 graphs with a margin of 20 gives each graph 280. Negative results
            // are clamped to zero.
            if (width > 0 && numOfGraphs > 0)
            {
                graph.SetWidth(Math.Max(0.0, (width / numOfGraphs) - (margin)));
                graph.SetHeight(Math.Max(0.0, (height / rows) - (margin)));
            }

            // Redraws even when the size was left alone, so the new cell counts still apply.
            graph.UpdateUI(allowAliasing);

            if (onUpdateComplete != null)
            {
                onUpdateComplete();
            }
        }
    }
}
