/*
 * Creates line graphs with fixed grid styling and resizes them to share their parent's space.
 * BuildGraph returns a graph with a 200 by 100 starting size. UpdateGraph sets the cell counts,
 * and when the parent has positive usable width it splits that width across the graphs of a row
 * and the height across at most maxRowCompressionFactor rows. It then refreshes the graph and runs
 * the optional callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Prisarex.UI.Graphs;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.Controllers
{
    public static class GraphController
    {
        public static LineGraph BuildGraph(string title, double rangeMin, double rangeMax, int horizontalCellCount, int verticalCellCount, Color gridBgColor, Color gridLineColor, double gridLineThickness)
        {
            var graph = new LineGraph
            {
                Title = title,
                Width = 200,
                Height = 100,
                GraphBackgroundColor = gridBgColor,
                GridLineThickness = gridLineThickness,
                HorizontalGridLineColor = gridLineColor,
                VerticalGridLineColor = gridLineColor,
                GridBorderColor = gridLineColor,
                HorizontalCellCount = horizontalCellCount,
                VerticalCellCount = verticalCellCount,
                MinY = rangeMin,
                MaxY = rangeMax
            };
            
            return graph;
        }

        public static void UpdateGraph(Grid parentGrid, LineGraph graph, int numOfGraphs, int numOfRows, int maxRowCompressionFactor, int horizCellCount, int vertCellCount, int defaultGraphMargin, int scrollPadding, Action onUpdateComplete = null)
        {
            // the grid events actualwidth/height are different than window width/height since they account for margins
            var actWidth = parentGrid.ActualWidth - scrollPadding;
            var actHeight = parentGrid.ActualHeight;
            
            // Caps the rows that must fit on screen: 3 rows with a factor of 2 size each graph to
            // half the height, so the third row lies below the visible area.
            var rowCount = numOfRows > maxRowCompressionFactor ? maxRowCompressionFactor : numOfRows;
            
            const int amtToShrinkGraphWidth = 0;
            // Reserves four times the margin in each direction. With a margin of 5, a usable width
            // of 800 and 4 graphs per row, each graph is 800 / 4 - 20 = 180 wide.
            var graphMargins = (defaultGraphMargin * 2 + 2 * defaultGraphMargin);

            // set cell count
            graph.HorizontalCellCount = horizCellCount;
            graph.VerticalCellCount = vertCellCount;

            // set width/height
            if (actWidth > 0 && numOfGraphs > 0)
            {
                // Math.Max keeps a parent that is too small from producing negative sizes.
                graph.Width = Math.Max(0.0, (actWidth / numOfGraphs) - amtToShrinkGraphWidth - graphMargins);
                graph.Height = Math.Max(0.0, (actHeight / rowCount) - graphMargins);
            }

            graph.UpdateUI();

            // invoke update callback
            if (onUpdateComplete != null)
            {
                onUpdateComplete();
            }
        }
    }
}
