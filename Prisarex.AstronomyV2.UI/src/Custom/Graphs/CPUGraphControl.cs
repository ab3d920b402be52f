/*
 * Displays CPU usage as line graphs, either one graph per logical processor laid out in a wrapping
 * grid or a single graph for all processors combined. The control nests an always-scrollable
 * viewer, an inner grid and a content grid. BuildCPUGraphs creates every graph once, and
 * ResetGridLayout places the set chosen by ShowAllCPUs into the content grid. Update appends one
 * reading per call and can resize the graphs and rewrite their tooltips. Graphs start hidden
 * behind a rendering message until ShowAllGraphs reveals them, and the style, color and count
 * properties are read while graphs are built or drawn, so they must be set before BuildCPUGraphs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.Models;
using Prisarex.AstronomyV2.UI.Controls.Performance.Models;
using Prisarex.UI.Graphs;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Graphs
{
    public class CPUGraphControl : Grid
    {
        /// <summary>
        /// Placeholder until BuildCPUGraphs replaces it with the built combined graph; its Graph
        /// and Grid are null before that call.
        /// </summary>
        private GraphWithGridModel _graphGridCPUAll = new GraphWithGridModel();
        /// <summary>
        /// One entry per logical processor, in processor order; entry i is fed from
        /// logicalProcessors[i] in Update and placed in cell i by ResetGridLayout.
        /// </summary>
        private readonly List<GraphWithGridModel> _graphGridCPUList = new List<GraphWithGridModel>();

        private readonly ScrollViewer _scrollViewer;
        private readonly Grid _mainGrid;
        private readonly Grid _contentGrid;
        /// <summary>
        /// Null until BuildCPUGraphs runs, so ShowAllGraphs and HideAllGraphs need that call first.
        /// </summary>
        private TextBlock _renderText;

        #region Custom Styles

        public Style StyleGridGraphGrid { get; set; }
        public Style StyleGraphLabel { get; set; }
        public Style StyleGraphLabelDark { get; set; }
        public bool ShowAllCPUs { get; set; }
        /// <summary>
        /// Must be positive: ResetGridLayout and Update divide by it and convert the ceiling to
        /// int, and Convert.ToInt32 throws for the infinity or NaN that a zero produces.
        /// </summary>
        public int MaxGraphsPerRow { get; set; }
        /// <summary>
        /// Caps the rows that must fit in the visible height, and once the row count reaches it the
        /// vertical cell count is divided by it, so it must be non-zero for DrawGraph's integer
        /// division.
        /// </summary>
        public int MaxRowCompressionFactor { get; set; }
        /// <summary>
        /// Subtracted from the control's ActualWidth in GraphController.UpdateGraph before that
        /// width is split among the graphs of a row.
        /// </summary>
        public int ScrollPadding { get; set; }
        public int HorizontalCellCount { get; set; }
        public int VerticalCellCount { get; set; }
        public Color GraphLine1Color { get; set; }
        public Color GraphLine2Color { get; set; }
        public int GraphMargin { get; set; }
        public int GraphGridMargin { get; set; }
        public Style ToolTipStyle { get; set; }

        #endregion

        public CPUGraphControl()
        {
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            
            // The vertical scrollbar is always shown, so rows past MaxRowCompressionFactor, which
            // are sized for a taller area than is visible, can be scrolled to.
            _scrollViewer = new ScrollViewer {VerticalScrollBarVisibility = ScrollBarVisibility.Visible};
            Children.Add(_scrollViewer);

            _mainGrid = new Grid {VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Stretch};
            _scrollViewer.Content = _mainGrid;

            _contentGrid = new Grid();
            _mainGrid.Children.Add(_contentGrid);
        }

        /// <summary>
        /// Must run after the properties are set and before Update. Each per-CPU graph is first
        /// drawn as if all processors shared one row, and ResetGridLayout then redraws it with the
        /// real row and column counts.
        /// </summary>
        public void BuildCPUGraphs()
        {
            // create render text first time
            _renderText = new TextBlock {TextAlignment = TextAlignment.Center, Text = "Rendering Graph(s)...", Style = StyleGraphLabelDark, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center};
            Children.Add(_renderText);
            
            // build graph for all cpu's
            for (var i = 0; i < App.GlobalVars.LogicalProcessorCount; i++)
            {
                // Only the per-CPU graphs get a visible name label; the combined graph's label
                // stays empty.
                var gridModel = BuildCPUGraph("CPU " + (i + 1), isShowLabel: true);
                DrawGraph(gridModel, 1, App.GlobalVars.LogicalProcessorCount);
                _graphGridCPUList.Add(gridModel);
            }

            // build graph for all accumulation of all cpu's
            _graphGridCPUAll = BuildCPUGraph("All CPU's");
            DrawGraph(_graphGridCPUAll, 1, 1);
            // reset the layout
            ResetGridLayout();
        }
        
        public void ResetGridLayout()
        {
            // Clearing first detaches the grids placed last time; WPF refuses to add an element
            // that still has a parent, so re-running the layout would otherwise throw.
            _contentGrid.Children.Clear();
            _contentGrid.RowDefinitions.Clear();
            _contentGrid.ColumnDefinitions.Clear();

            if (ShowAllCPUs)
            {
                // there are a total X graphs
                var totalGraphs = _graphGridCPUList.Count;
                // there are X total rows
                var totalRows = Convert.ToInt32(Math.Ceiling((double)totalGraphs / MaxGraphsPerRow));

                // create the rows
                for (var i = 0; i < totalRows; i++)
                {
                    var rowDefinition = new RowDefinition();
                    _contentGrid.RowDefinitions.Add(rowDefinition);
                }
                
                for (var i = 0; i < totalGraphs; i++)
                {
                    // that the row of the graph
                    var row = Convert.ToInt32(Math.Ceiling((i + 1) / (double)MaxGraphsPerRow)) - 1;
                    // that the column of the graph
                    var col = i - row * MaxGraphsPerRow;
                    // the total graphs per row (either the max set by the user, or the total graphs, in which case it's a full row)
                    var totalGraphsPerRow = totalGraphs > MaxGraphsPerRow ? MaxGraphsPerRow : totalGraphs;

                    // create new col (if the index == 0) - no need to add an 'else' since we still need the default col added
                    if (row == 0)
                    {
                        // build col
                        var colDefinition = new ColumnDefinition();
                        _contentGrid.ColumnDefinitions.Add(colDefinition);
                    }

                    // draw graph
                    var gridModel = _graphGridCPUList[i];
                    // Redraws with the final layout so width, height, cell counts and line
                    // thickness match the real row and column counts.
                    DrawGraph(gridModel, totalRows, totalGraphsPerRow);

                    _contentGrid.Children.Add(gridModel.Grid);
                    // SetRow and SetColumn are the inherited static Grid methods; they set
                    // attached values on the child that _contentGrid, its parent, reads.
                    SetRow(gridModel.Grid, row);
                    SetColumn(gridModel.Grid, col);
                }
            }
            else
            {
                // default to first graph
                var gridModel = _graphGridCPUAll;
                // Only the combined graph is placed here; the per-CPU grids stay out of the
                // content grid but still receive data in Update.
                DrawGraph(gridModel, 1, 1);
                _contentGrid.Children.Add(gridModel.Grid);
            }
        }

        private GraphWithGridModel BuildCPUGraph(string graphLabel, bool isShowLabel = false)
        {
            // returned model
            var gridModel = new GraphWithGridModel();

            // construct the graph
            var g = GraphController.BuildGraph(graphLabel, 0.0d, 100.0d, 10, 10, Colors.Transparent, Colors.Green, 0.6d);
            // The graph spans 0 to 100 percent with 10 by 10 cells on a transparent background.
            // The order of DataMaps matters: index 0 is privileged time and index 1 processor time
            // in both UpdateCPUGraphForPerformance and DrawGraph.
            var d = new DataMap
            {
                XaxisLabel = "Timestamp",
                YaxisLabel = "Privileged Time (%)",
                GraphLineColor = GraphLine1Color,
                GraphLineThickness = 1.6d
            };
            g.DataMaps.Add(d);
            
            d = new DataMap
            {
                XaxisLabel = "Timestamp",
                YaxisLabel = "Processor Time (%)",
                GraphLineColor = GraphLine2Color,
                GraphLineThickness = 2.0d
            };
            g.DataMaps.Add(d);

            // assign
            gridModel.Graph = g;
            // apply graph margin
            gridModel.Graph.Margin = new Thickness(GraphMargin);
            // style to display hand cursor
            gridModel.Graph.Cursor = Cursors.Hand;
            // add tooltip (show for 4 hours max)
            var tooltip = new ToolTip();
            gridModel.GraphToolTipText = new TextBlock {Style = ToolTipStyle};
            tooltip.Content = gridModel.GraphToolTipText;
            // 1440000 milliseconds keeps the tooltip open for up to 24 minutes; its text block is
            // filled in by UpdateCPUGraphForPerformance on each redraw.
            ToolTipService.SetShowDuration(gridModel.Graph, 1440000);
            gridModel.Graph.ToolTip = tooltip;

            // add to grid
            gridModel.Grid = new Grid {Visibility = Visibility.Hidden};

            // The label and graph share the grid's single cell; the label is added first, so the
            // graph draws over it.
            var lblName = new TextBlock {Style = StyleGraphLabel, TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Center};
            if (isShowLabel)
            {
                lblName.Text = graphLabel;
            }
            gridModel.Grid.Children.Add(lblName);

            // build graph
            gridModel.Grid.Children.Add(gridModel.Graph);
            gridModel.Grid.Margin = new Thickness(GraphGridMargin);
            gridModel.Grid.Style = StyleGridGraphGrid;

            // returned model
            return gridModel;
        }

        /// <summary>
        /// Call once per sample. Every per-CPU graph gets a point on each call, even when only the
        /// combined graph is shown, so both views keep the same history. logicalProcessors needs at
        /// least one entry per per-CPU graph. Any exception is caught and discarded, which for that
        /// call also skips the combined graph and ShowAllGraphs.
        /// </summary>
        public void Update(LogicalProcessorModel allCPUs, List<LogicalProcessorModel> logicalProcessors, bool redrawGraph)
        {
            try
            {
                // update all cpu's
                var time = DateTime.Now;
                // The short stamp becomes each data point's X label; the long one appears only in
                // the tooltip.
                var shortTimeStamp = time.ToString("MM/dd/yyyy HH:mm:ss:tt");
                var longTimeStamp = DateTime.Now.ToLongDateString() + ", " + DateTime.Now.ToLongTimeString();

                // update all cpus
                for (var i = 0; i < _graphGridCPUList.Count; i++)
                {
                    var gridModel = _graphGridCPUList[i];

                    // update each cpu graph
                    if (logicalProcessors.Any())
                    {
                        // build calculated x and y values
                        // there are a total X graphs
                        var totalGraphs = _graphGridCPUList.Count;
                        // there are X total rows
                        var numOfRows = Convert.ToInt32(Math.Ceiling((double)totalGraphs / MaxGraphsPerRow));
                        // the total graphs per row (either the max set by the user, or the total graphs, in which case it's a full row)
                        var numOfGraphsPerRow = totalGraphs > MaxGraphsPerRow ? MaxGraphsPerRow : totalGraphs;
                        
                        UpdateCPUGraphForPerformance(logicalProcessors[i], gridModel, "CPU #" + (i + 1), shortTimeStamp, longTimeStamp, redrawGraph, numOfRows, numOfGraphsPerRow);
                    }
                }

                // build all cpu's accumulation
                UpdateCPUGraphForPerformance(allCPUs, _graphGridCPUAll, "All CPU's", shortTimeStamp, longTimeStamp, redrawGraph, 1, 1);

                // have all cpu graphs appear complete
                ShowAllGraphs();
            }
            catch {}
        }

        /// <summary>
        /// Adds one point to each line. Only when redrawGraph is true does it resize the graph and
        /// rewrite the tooltip, so the tooltip shows the reading from the last redraw.
        /// </summary>
        private void UpdateCPUGraphForPerformance(LogicalProcessorModel logProcInfo, GraphWithGridModel graphWithGrid, string cpuLabel, string shortTimeStamp, string longTimeStamp, bool redrawGraph, int numOfRows, int numGraphsPerRow)
        {
            // update the data map
            var dm = graphWithGrid.Graph.DataMaps[0];
            dm.DataPoints.Add(new DataPoint(shortTimeStamp, logProcInfo.PercentPrivilegedTime, logProcInfo.PercentPrivilegedTime));

            dm = graphWithGrid.Graph.DataMaps[1];
            dm.DataPoints.Add(new DataPoint(shortTimeStamp, logProcInfo.PercentProcessorTime, logProcInfo.PercentProcessorTime));

            // redraw graph if needed
            if (redrawGraph)
            {
                // draw the graph (sets the line thickness dependent on # of cpu's)
                DrawGraph(graphWithGrid, numOfRows, numGraphsPerRow);

                // tooltip
                var tooltip = "Current Reading (" + cpuLabel + "):\n(" +
                                  longTimeStamp + ")\n\n" +
                                  "Percent Processor Time:  " + logProcInfo.PercentProcessorTimeFormatted + "%\n" +
                                  "Percent Privileged Time:  " + logProcInfo.PercentPrivilegedTimeFormatted + "%";

                // update cpu graph 
                graphWithGrid.GraphToolTipText.Text = tooltip;
            }
        }

        /// <summary>
        /// Cell counts shrink with the layout. A HorizontalCellCount of 10 split over 4 graphs per
        /// row gives ceil(2.5) = 3. A VerticalCellCount of 10 with 2 rows and a
        /// MaxRowCompressionFactor of 2 gives 10 / 2 = 5.
        /// </summary>
        private void DrawGraph(GraphWithGridModel graphWithGrid, int numOfRows, int numGraphsPerRow)
        {
            // determine cell count
            var horizCellCount = Convert.ToInt32(Math.Ceiling((double)HorizontalCellCount / numGraphsPerRow));
            var vertCellCount = numOfRows >= MaxRowCompressionFactor ? VerticalCellCount / MaxRowCompressionFactor : VerticalCellCount;

            // determine line thickness
            double lineThicknessMod = (numOfRows * numGraphsPerRow - 1) * 0.1;

            // adjust line thickness
            var d = graphWithGrid.Graph.DataMaps[0];
            var dmThickness = 1.6 - lineThicknessMod;
            d.GraphLineThickness = dmThickness > 1.0 ? dmThickness : 1.0;

            d = graphWithGrid.Graph.DataMaps[1];
            dmThickness = 2.0 - lineThicknessMod;
            d.GraphLineThickness = dmThickness > 1.4 ? dmThickness : 1.4; 

            // Passes this control, so sizes come from the whole control's actual size. While
            // ActualWidth minus ScrollPadding is not positive, as before layout, only the cell
            // counts and thicknesses change.
            GraphController.UpdateGraph(this, graphWithGrid.Graph, numGraphsPerRow, numOfRows, MaxRowCompressionFactor, horizCellCount, vertCellCount, GraphMargin, ScrollPadding);
        }
        
        /// <summary>
        /// Acts only on the set chosen by ShowAllCPUs; grids of the other set keep their
        /// visibility, but after ResetGridLayout only the chosen set is in the content grid.
        /// </summary>
        public void ShowAllGraphs()
        {
            if (ShowAllCPUs)
            {
                foreach (var gridModel in _graphGridCPUList)
                {
                    gridModel.Grid.Visibility = Visibility.Visible;
                }
            }
            else
            {
                _graphGridCPUAll.Grid.Visibility = Visibility.Visible;
            }

            // hide render text
            _renderText.Visibility = Visibility.Hidden;
        }
        
        /// <summary>
        /// Counterpart of ShowAllGraphs: it hides the chosen set and shows the rendering message
        /// again.
        /// </summary>
        public void HideAllGraphs()
        {
            if (ShowAllCPUs)
            {
                foreach (var gridModel in _graphGridCPUList)
                {
                    gridModel.Grid.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                _graphGridCPUAll.Grid.Visibility = Visibility.Hidden;
            }

            // restore render text
            _renderText.Visibility = Visibility.Visible;
        }
    }
}
