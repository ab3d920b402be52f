namespace Prisarex.UI.Graphs.V2.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Microsoft.Win32;
    using Models;

    /// <summary>
    /// Interaction logic for LineGraph.xaml
    /// </summary>
    public partial class LineGraph : ILineGraph
    {
        #region Private Members

        /// <summary>
        /// Re-entrancy guard for UpdateUI. It is cleared while a redraw is in progress, so a nested
        /// call returns without touching the canvas.
        /// </summary>
        private bool _canUpdate;

        #endregion

        #region DependencyProperties

        public static readonly DependencyProperty ShowLabelProperty =
            DependencyProperty.Register("ShowLabel", typeof (bool), typeof (LineGraph), new PropertyMetadata(true));

        public static readonly DependencyProperty GraphLabelStyleProperty =
            DependencyProperty.Register("GraphLabelStyle", typeof (Style), typeof (LineGraph),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty GraphLabelProperty =
            DependencyProperty.Register("GraphLabel", typeof (string), typeof (LineGraph),
                                        new PropertyMetadata(""));

        public static readonly DependencyProperty ToolTipTextProperty =
            DependencyProperty.Register("ToolTipText", typeof (string), typeof (LineGraph), new PropertyMetadata(""));

        public static readonly DependencyProperty ToolTipTextBlockStyleProperty =
            DependencyProperty.Register("ToolTipTextBlockStyle", typeof (Style), typeof (LineGraph),
                                        new PropertyMetadata(null));

        #endregion

        #region Public Properties

        public string Title { get; set; }

        /// <summary>
        ///     Gets or sets the minimum Y value.
        /// </summary>
        /// <value>
        ///     The min Y.
        /// </value>
        public double MinY { get; set; }

        /// <summary>
        ///     Gets or sets the max Y.
        /// </summary>
        /// <value>
        ///     The max Y.
        /// </value>
        public double MaxY { get; set; }

        /// <summary>
        ///     Gets or sets the horizantle cell count.
        /// </summary>
        /// <value>
        ///     The horizantle cell count.
        /// </value>
        public int HorizontalCellCount { get; set; }

        /// <summary>
        ///     Gets or sets the vertical cell count.
        /// </summary>
        /// <value>
        ///     The vertical cell count.
        /// </value>
        public int VerticalCellCount { get; set; }

        /// <summary>
        ///     Gets or sets the color of the graph background.
        /// </summary>
        /// <value>
        ///     The color of the graph background.
        /// </value>
        public Color GraphBackgroundColor { get; set; }

        /// <summary>
        ///     Gets or sets the color of the vertical grid line.
        /// </summary>
        /// <value>
        ///     The color of the vertical grid line.
        /// </value>
        public Color VerticalGridLineColor { get; set; }

        /// <summary>
        ///     Gets or sets the color of the grid border.
        /// </summary>
        /// <value>
        ///     The color of the grid border.
        /// </value>
        public Color GridBorderColor { get; set; }

        /// <summary>
        ///     Gets or sets the color of the horizantle grid line.
        /// </summary>
        /// <value>
        ///     The color of the horizantle grid line.
        /// </value>
        public Color HorizontalGridLineColor { get; set; }

        /// <summary>
        ///     Gets the grid line thickness.
        /// </summary>
        /// <value>
        ///     The grid line thickness.
        /// </value>
        public double GridLineThickness { get; }

        /// <summary>
        ///     Gets or sets a value indicating whether [fill graph].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [fill graph]; otherwise, <c>false</c>.
        /// </value>
        public bool FillGraph { get; set; }

        /// <summary>
        ///     Gets or sets the data maps.
        /// </summary>
        /// <value>
        ///     The data maps.
        /// </value>
        public List<IDataMap> DataMaps { get; set; }

        /// <summary>
        /// Shows the label.
        /// </summary>
        public bool ShowLabel
        {
            get { return (bool) GetValue(ShowLabelProperty); }
            set { SetValue(ShowLabelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the graph LB description style.
        /// </summary>
        /// <value>
        /// The graph label style.
        /// </value>
        public Style GraphLabelStyle
        {
            get { return (Style) GetValue(GraphLabelStyleProperty); }
            set { SetValue(GraphLabelStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the graph LB description.
        /// </summary>
        /// <value>
        /// The graph label description.
        /// </value>
        public string GraphLabel
        {
            get { return (string) GetValue(GraphLabelProperty); }
            set { SetValue(GraphLabelProperty, value); }
        }
        /// <summary>
        /// Gets or sets the tool tip description per graph.
        /// </summary>
        /// <value>
        /// The tool tip text.
        /// </value>
        public string ToolTipText
        {
            get { return (string) GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }
        /// <summary>
        /// Gets or sets the tool tip text block style.
        /// </summary>
        /// <value>
        /// The tool tip text block style.
        /// </value>
        public Style ToolTipTextBlockStyle
        {
            get { return (Style) GetValue(ToolTipTextBlockStyleProperty); }
            set { SetValue(ToolTipTextBlockStyleProperty, value); }
        }

        #endregion

        #region Constructor(s)

        /// <summary>
        ///     Initializes a new instance of the <see cref="LineGraph" /> class.
        /// </summary>
        public LineGraph()
        {
            _canUpdate = true;

            DataMaps = new List<IDataMap>();
            // GridLineThickness has no setter, so the value fixed here is the only thickness
            // DrawGrid ever uses.
            GridLineThickness = 1;
            HorizontalGridLineColor = Color.FromArgb((byte) 128, (byte) 0, (byte) 128, (byte) 0);
            GridBorderColor = Color.FromArgb((byte) 128, (byte) 0, (byte) 128, (byte) 0);
            VerticalGridLineColor = Color.FromArgb((byte) 128, (byte) 0, (byte) 128, (byte) 0);
            GraphBackgroundColor = Colors.Black;
            MaxY = 100;
            VerticalCellCount = 20;
            HorizontalCellCount = 30;
            Title = "";
            MinY = 0;
            InitializeComponent();
            Cursor = Cursors.Hand;
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Builds the UI.
        /// </summary>
        public void BuildUI()
        {
            UpdateUI();
        }

        /// <summary>
        ///     Updates the UI.
        /// </summary>
        /// <param name="allowAliasing">if set to <c>true</c> [allow aliasing].</param>
        public void UpdateUI(bool allowAliasing = true)
        {
            try
            {
                // A call made while another redraw is still running is dropped, not queued.
                if (!_canUpdate)
                    return;

                _canUpdate = false;
                // Every redraw starts from an empty canvas. Grid lines and series segments are all
                // recreated on each call.
                Canvas.Children.Clear();

                // DrawGrid must run first. It sizes Canvas from Width and Height, and the
                // Canvas.Width and Canvas.Height passed below are read only after that. Width and
                // Height have to be set explicitly, for example through SetWidth and SetHeight.
                // Left unset they are NaN, and every derived size is NaN too.
                DrawGrid(allowAliasing);

                // The first argument is the control width, not the canvas width. It decides how
                // many points fit in MapDataPoints.
                MapDataPoints(Width, Canvas, Canvas.Width, Canvas.Height);

                _canUpdate = true;
            }
            catch
            {
                _canUpdate = true;

            }       
        }

        /// <summary>
        ///     Sets the width of the control.
        /// </summary>
        /// <param name="width">The width.</param>
        public void SetWidth(double width)
        {
            Width = width;
        }

        /// <summary>
        ///     Sets the height of the control.
        /// </summary>
        /// <param name="height">The height.</param>
        public void SetHeight(double height)
        {
            Height = height;
        }

        /// <summary>
        ///     Sets the cursor.
        /// </summary>
        /// <param name="cursor">The cursor.</param>
        public void SetCursor(Cursor cursor)
        {
            Cursor = cursor;
        }

        /// <summary>
        ///     Sets the margin of the control.
        /// </summary>
        /// <param name="margin">The margin.</param>
        public void SetMargin(Thickness margin)
        {
            Margin = margin;
        }

        /// <summary>
        ///     Draws the grid.
        /// </summary>
        /// <param name="allowAliasing">if set to <c>true</c> [allow aliasing].</param>
        public void DrawGrid(bool allowAliasing = true)
        {
            // Sizes shrink inward twice by the line thickness. With Width 300 and thickness 1, the
            // border is 298 wide and the inner canvas is 296.
            var width = Width - (2* Math.Ceiling(GridLineThickness));
            var height = Height - (2* Math.Ceiling(GridLineThickness));

            CanvasBorder.Width = width;
            CanvasBorder.Height = height;
            Canvas.Width = width - (2* GridLineThickness);
            Canvas.Height = height - (2*GridLineThickness);

            CanvasBorder.BorderBrush = new SolidColorBrush(GridBorderColor);
            CanvasBorder.BorderThickness = new Thickness(GridLineThickness);

            Canvas.Background = new SolidColorBrush(GraphBackgroundColor);


            // Spacing is taken from the border width, not the inner canvas: 298 / 30 cells ≈ 9.93.
            // A count of zero gives an infinite spacing, and the matching loop below draws
            // nothing.
            var verticalGridLines = width/HorizontalCellCount;
            var horizantleGridLines = height/VerticalCellCount;

            // Lines are drawn at indices 0 to count - 1 only. The far edge has no grid line of its
            // own and is closed by the border.
            for (var i = 0; i < HorizontalCellCount; i ++)
            {
                var startPosition = new Point(i*verticalGridLines, 0);
                var endPosition = new Point(i*verticalGridLines, height);
                var gridLine = DrawLine(startPosition, endPosition, new SolidColorBrush(VerticalGridLineColor),GridLineThickness);

                Canvas.Children.Add(gridLine);
                // True gives aliased, hard-edged lines. False leaves the edge mode unspecified, so
                // the default anti-aliasing applies.
                gridLine.SetValue(RenderOptions.EdgeModeProperty, allowAliasing ? EdgeMode.Aliased : EdgeMode.Unspecified);
            }

            for (var i = 0; i < VerticalCellCount; i++)
            {
                var startPosition = new Point(0, i* horizantleGridLines);
                var endPosition = new Point(width, i*horizantleGridLines);
                var gridLine = DrawLine(startPosition, endPosition, new SolidColorBrush(HorizontalGridLineColor), GridLineThickness);

                Canvas.Children.Add(gridLine);
                gridLine.SetValue(RenderOptions.EdgeModeProperty, allowAliasing ? EdgeMode.Aliased : EdgeMode.Unspecified);
            }
        }

        /// <summary>
        ///     Adds the data point.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="dataPoint">The data point.</param>
        public void AddDataPoint(string name, IDataPoint dataPoint)
        {
            // Points for an unknown name are dropped silently. With duplicate names, only the
            // first map receives them.
            var graphDataMap = DataMaps.FirstOrDefault(p => p.Name == name);

            if(graphDataMap == null)
                return;

            var dataPoints = graphDataMap.DataPoints;
            dataPoints.Add(dataPoint);

            // One point goes in and at most one comes out. The oldest point is dropped only when
            // the list goes past MaxPoints, so a list already longer than MaxPoints keeps its
            // length rather than shrinking.
            if(dataPoints.Count <= graphDataMap.MaxPoints)
                return;

            dataPoints.RemoveAt(0);
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///     Maps the data points to the UI
        /// </summary>
        /// <param name="parentWidth">The width.</param>
        /// <param name="canvas">The canvas.</param>
        /// <param name="canvasWidth">Width of the canvas.</param>
        /// <param name="canvasHeight">Height of the canvas.</param>
        private void MapDataPoints(double parentWidth, Panel canvas, double canvasWidth, double canvasHeight)
        {
            // One data point per cell, so adjacent points are cellWidth apart. Example: a canvas
            // 296 wide with 30 cells gives ≈ 9.87.
            var cellWidth = canvasWidth/HorizontalCellCount;

            if (!DataMaps.Any())
                return;

            for(var j = 0; j < DataMaps.Count; j ++)
            {
                var map = DataMaps[j];

                // Z order follows list position from 1000 up. Every series sits above the grid
                // lines (default z 0), and later maps sit above earlier ones. Hidden maps still
                // use up their index.
                var zIndex = 1000 + j;
                var height = canvasHeight;
                var width = canvasWidth;

                if (!map.IsVisible)
                   continue;
                
                // With control width 300 and cellWidth ≈ 9.87: 300 / 9.87 ≈ 30.4, floored to 30,
                // plus one gives 31 points.
                var pointsToShow = Convert.ToInt32(Math.Floor(parentWidth/cellWidth)) + 1; //only show what is seen on the parent canvas/button
                var pointsToHide = 0;
                // This is the index of the newest point, not a count. It is -1 for an empty list.
                var pointsInList = map.DataPoints.Count - 1;

                // hide the remaining 'width'
                if (pointsToShow < pointsInList)
                {
                    // Example: 50 points (last index 49) with 31 to show gives 18. The loop then
                    // stops at index 19, and the leftmost segment ends at 296 - 30 × 9.87 ≈ 0, the
                    // left edge.
                    pointsToHide = pointsInList - pointsToShow;
                }

                // Y is scaled against MaxY upward from the canvas bottom. With height 296 and MaxY
                // 100, a YvaluePercent of 50 lands at 296 - 148 = 148.
                var heightPercent = height/MaxY;
                var mapCellWidth = cellWidth;

                // Walks from newest to oldest, each pass drawing the segment from point i leftward
                // to point i - 1. Fewer than three points draw nothing: the newest index is
                // skipped and the loop stops before index 0.
                for (var i = pointsInList; i > pointsToHide; i--)
                {
                    // The newest point gets no segment of its own. The segment for index last - 1
                    // starts at the right edge.
                    if (i == pointsInList)
                        continue;

                    // For i = last - 1 the X is width - cellWidth + cellWidth = width, the right
                    // edge. Each older index moves one cell left.
                    var startPosition = new Point(width - (cellWidth * (pointsInList - i)) + mapCellWidth,
                                                  height - (map.DataPoints[i].YvaluePercent * heightPercent));

                    // The end sits exactly one cell left of the start.
                    var endPosition = new Point(width - (cellWidth * ((pointsInList - i + 1))) + mapCellWidth,
                                                height - (map.DataPoints[i - 1].YvaluePercent * heightPercent));

                    var line = DrawLine(startPosition, endPosition, new SolidColorBrush(map.GraphLineColor),
                                        map.GraphLineThickness);

                    line.UseLayoutRounding = true;
                    line.SnapsToDevicePixels = true;

                    canvas.Children.Add(line);
                    Panel.SetZIndex(line, zIndex);

                    if(FillGraph)
                    {
                        // The filled area is the trapezoid under the segment down to the canvas
                        // bottom, in the series colour at 40% opacity. It shares the line's
                        // z-index and is added after it, so it paints over the line.
                        var polygon = new Polygon
                        {
                            Points =
                                new PointCollection
                            {
                                new Point(startPosition.X, height),
                                new Point(endPosition.X, height),
                                new Point(endPosition.X, endPosition.Y),
                                new Point(startPosition.X, startPosition.Y),
                                new Point(startPosition.X, height)
                            },
                            Fill = new SolidColorBrush {Color = map.GraphLineColor, Opacity = 0.4}
                        };

                        canvas.Children.Add(polygon);
                        Panel.SetZIndex(polygon, zIndex);
                    }
                }
            }
        }

        /// <summary>
        ///     Draws a line.
        /// </summary>
        /// <param name="startPosition">The start position.</param>
        /// <param name="endPosition">The end position.</param>
        /// <param name="stroke">The stroke.</param>
        /// <param name="thickness">The thickness.</param>
        private static Path DrawLine(Point startPosition, Point endPosition, Brush stroke, double thickness)
        {
            return new Path
            {
                Stroke = stroke,
                StrokeThickness = thickness,
                Data = new LineGeometry {StartPoint = startPosition, EndPoint = endPosition},
                SnapsToDevicePixels = true
            };
        }

        /// <summary>
        ///     Converts the data points to CSV for saving.
        /// </summary>
        /// <returns></returns>
        private string ConvertDataPointsToCSV()
        {
            var csv = new StringBuilder();
            // DefaultIfEmpty makes the row count 0 when there are no maps, instead of Max throwing
            // on an empty sequence.
            var maxCount = DataMaps.Select(t => t.DataPoints.Count).ToList().DefaultIfEmpty().Max();

            foreach (var map in DataMaps)
            {
                // Two columns per map, X then Y, in DataMaps order. Every row, the header
                // included, ends with a trailing comma and is closed by a bare "\n".
                csv.Append($"{map.XaxisLabel},");
                csv.Append($"{map.YaxisLabel},");
            }

            csv.Append("\n");

            // One row per index, up to the longest series.
            for (var i = 0; i < maxCount; i++)
            {
                foreach (var point in DataMaps)
                {
                    // A shorter series pads with an empty pair so later maps stay in their own
                    // columns.
                    if (i >= point.DataPoints.Count)
                    {
                        csv.Append(",,");
                        continue;
                    }

                    var p = point.DataPoints[i];
                    csv.Append($"{p.Xvalue},");
                    csv.Append(FormattableString.Invariant($"{p.Yvalue},"));
                }

                csv.Append("\n");
            }

            return csv.ToString();
        }

        #endregion

        #region Events

        /// <summary>
        ///     Handles the ContextMenuOpening event of the Grid control. Updates the context menu to have meaningful text
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ContextMenuEventArgs" /> instance containing the event data.</param>
        private void GridContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Recomputed every time the menu opens, so a changed Title shows without further
            // wiring. Null or blank titles fall back to the default header.
            var header = "Graph Options";

            if (!string.IsNullOrWhiteSpace(Title))
            {
                header = $"\"{Title.Trim()}\" Options";
            }

            Context_Graph_Header.Header = header;
        }

        /// <summary>
        ///     Handles the Click event of the MenuItem_ToCSV control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void MenuItemToCSVClick(object sender, RoutedEventArgs e)
        {
            var dlg = new SaveFileDialog {Filter = "CSV Format|*.csv", Title = "Save CSV File"};

            // The dialog result is not checked. A cancelled dialog leaves FileName empty, and the
            // check below ends the handler.
            dlg.ShowDialog();

            if (string.IsNullOrEmpty(dlg.FileName))
                return;

            var path = dlg.FileName;

            if (string.IsNullOrEmpty(path))
                return;

            var csv = ConvertDataPointsToCSV();

            if (string.IsNullOrEmpty(csv))
                return;

            try
            {
                // Encoding.UTF8 writes a byte-order mark at the start of the file. Write errors,
                // such as a locked file, are swallowed and nothing is reported.
                System.IO.File.WriteAllText(path, csv, Encoding.UTF8);
            }
            catch
            {
            }
        }

        #endregion
    }
}
