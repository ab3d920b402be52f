/*
 * A WPF user control that draws a cell grid and each visible DataMap as line segments on the
 * canvas defined in XAML, and exports every series to CSV from its context menu. BuildUI clears
 * the canvas and calls DrawGrid, which sizes the border and canvas from the control's own Width
 * and Height. Only after that does MapDataPoints read those canvas sizes to place segments, so the
 * order of the two calls matters. Series are right-aligned: newer points sit nearer the right
 * edge, and heights are scaled so that MaxY reaches the top.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;

namespace Prisarex.UI.Graphs
{
    /// <summary>
    /// Interaction logic for LineGraph.xaml
    /// </summary>
    public partial class LineGraph : UserControl, IGraphControl
    {
        public string Title { get; set; }

        public double MinY { get; set; }

        /// <summary>
        /// Sets the YvaluePercent that reaches the top: with MaxY 100 and a 300-pixel canvas, 50
        /// plots 150 pixels up from the bottom.
        /// </summary>
        private double _maxY = 100;
        public double MaxY { get { return _maxY; } set { _maxY = value; } }

        // these are cell counts, not grid counts
        private int _horizontalCellCount = 30;
        /// <summary>
        /// Sets both how many vertical grid lines are drawn and the horizontal spacing between
        /// plotted points, so raising it fits more points into view.
        /// </summary>
        public int HorizontalCellCount { get { return _horizontalCellCount; } set { _horizontalCellCount = value; } }

        private int _verticalCellCount = 20;
        /// <summary>
        /// Sets only how many horizontal grid lines are drawn; it does not change point heights.
        /// </summary>
        public int VerticalCellCount { get { return _verticalCellCount; } set { _verticalCellCount = value; } }

        private Color _graphBackgroundColor = Colors.White;
        public Color GraphBackgroundColor { get { return _graphBackgroundColor; } set { _graphBackgroundColor = value; } }

        private Color _verticalGridLineColor = Colors.Black;
        public Color VerticalGridLineColor { get { return _verticalGridLineColor; } set { _verticalGridLineColor = value; } }

        private Color _gridBorderColor = Colors.Black;
        public Color GridBorderColor { get { return _gridBorderColor; } set { _gridBorderColor = value; } }

        private Color _horizontalGridLineColor = Colors.Black;
        public Color HorizontalGridLineColor
        {
            get
            {
                return _horizontalGridLineColor;
            }
            set
            {
                _horizontalGridLineColor = value;
            }
        }

        private double _gridLineThickness = 0.1;

        /// <summary>
        /// Used as the stroke width of the grid lines and the border, and also as an inset: the
        /// border is two thicknesses smaller than the control, and the canvas two smaller again.
        /// </summary>
        public double GridLineThickness
        {
            get
            {
                return _gridLineThickness;
            }
            set
            {
                _gridLineThickness = value;
            }
        }

        /// <summary>
        /// Initialize a new DataMap
        /// </summary>
        public List<DataMap> DataMaps = new List<DataMap>();

        /// <summary>
        /// InitializeComponent creates canvas, canvasBorder and the context menu header used below;
        /// with an empty Title, that header falls back to "Graph Options".
        /// </summary>
        public LineGraph()
        {
            Title = "";
            MinY = 0;
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds everything from scratch on each call; any exception, including the one
        /// MapDataPoints throws when DataMaps is empty, is swallowed, leaving whatever reached the
        /// canvas before the failure.
        /// </summary>
        public void BuildUI()
        {
            try
            {
                canvas.Children.Clear();
                DrawGrid();
                // The control's Width, not the canvas width, decides how many points fit.
                MapDataPoints(Width, canvas, canvas.Width, canvas.Height);
            }
            catch { }
        }

        public void UpdateUI()
        {
            BuildUI();
        }

        public void DrawGrid()
        {
            // Example: a 400×300 control with thickness 0.1 gives a 399.8×299.8 border and a
            // 399.6×299.6 canvas.
            double parentGridWidth = this.Width - 2 * GridLineThickness;
            double parentGridHeight = this.Height - 2 * GridLineThickness;

            canvasBorder.Width = parentGridWidth;
            canvasBorder.Height = parentGridHeight;

            canvas.Width = parentGridWidth - 2 * GridLineThickness;
            canvas.Height = parentGridHeight - 2 * GridLineThickness;

            canvasBorder.BorderBrush = new SolidColorBrush(GridBorderColor);
            canvasBorder.BorderThickness = new Thickness(GridLineThickness);
            canvas.Background = new SolidColorBrush(GraphBackgroundColor);

            // define horizontal grid line locations
            double horizontalIncrement = parentGridWidth / (double)_horizontalCellCount;
            // Grid spacing comes from the border size, so it is slightly wider than the point
            // spacing MapDataPoints computes from the canvas size.
            double verticalIncrement = parentGridHeight / (double)_verticalCellCount;

            // vertical grid lines
            for (int i = 0; i < _horizontalCellCount; i++)
            {
                // Lines start at offset 0 and stop one cell short of the far edge; the border
                // supplies the right and bottom edges.
                Point start = new Point(i * horizontalIncrement, 0);
                Point end = new Point(i * horizontalIncrement, parentGridHeight);

                System.Windows.Shapes.Path path = DrawLine(start, end, new SolidColorBrush(_verticalGridLineColor), GridLineThickness);
                canvas.Children.Add(path);
            }

            // horizontal grid lines
            for (int i = 0; i < _verticalCellCount; i++)
            {
                Point start = new Point(0, i * verticalIncrement);
                Point end = new Point(parentGridWidth, i * verticalIncrement);

                System.Windows.Shapes.Path path = DrawLine(start, end, new SolidColorBrush(_horizontalGridLineColor), GridLineThickness);
                canvas.Children.Add(path);
            }
        }

        /// <summary>
        /// Hidden maps still count toward the non-empty check, so if every map is hidden no
        /// exception is thrown and only the grid shows.
        /// </summary>
        private void MapDataPoints(double parentWidth, Canvas targetCanvas, double canvasWidth, double canvasHeight)
        {
            double horizontalIncrement = canvasWidth / (double)_horizontalCellCount;
            if (DataMaps.Count > 0)
            {
                foreach (DataMap map in DataMaps)
                {
                    double graphableHeight = canvasHeight;
                    double graphableWidth = canvasWidth;
                    if (map.IsVisible)
                    {
                        // Counts how many points fit: parentWidth 400 with an increment of 13.32
                        // (399.6 / 30) gives floor(30.03) + 1 = 31.
                        int endPointIterator = Convert.ToInt32(Math.Floor(parentWidth / horizontalIncrement)) + 1;
                        int startPointIterator = 0;
                        int maximumPoints = map.DataPoints.Count - 1;
                        // Keeps only the newest points: with 100 points, maximumPoints is 99, and
                        // since 31 fit, the loop stops above index 68.
                        if (endPointIterator < maximumPoints)
                        {
                            startPointIterator = maximumPoints - endPointIterator;
                        }

                        // The first pass (x equal to maximumPoints) draws nothing; each later pass
                        // joins point x, placed (maximumPoints - x - 1) cells left of the right
                        // edge, to point x - 1 one cell further left, so a series needs at least
                        // three points for any segment to appear.
                        for (int x = maximumPoints; x > startPointIterator; x--)
                        {
                            if (x != maximumPoints)
                            {
                                // Height is inverted because canvas y grows downward: a
                                // YvaluePercent of 0 lands on the bottom edge and MaxY on the top.
                                var startPoint = new Point(graphableWidth - (horizontalIncrement * (maximumPoints - x)) + horizontalIncrement, graphableHeight - ((map.DataPoints[x].YvaluePercent * (graphableHeight / MaxY))));
                                var endPoint = new Point(graphableWidth - (horizontalIncrement * (maximumPoints - x + 1)) + horizontalIncrement, graphableHeight - ((map.DataPoints[x - 1].YvaluePercent * (graphableHeight / MaxY))));
                                var path = DrawLine(startPoint, endPoint, new SolidColorBrush(map.GraphLineColor), map.GraphLineThickness);
                                path.UseLayoutRounding = true;
                                targetCanvas.Children.Add(path);
                            }
                        }
                    }
                }
            }

            else
            {
                throw new Exception("You must provide at least one data mapping.");
            }
        }

        /// <summary>
        /// Builds, but does not add, a single straight stroke; callers place it on the canvas.
        /// </summary>
        private System.Windows.Shapes.Path DrawLine(Point startPosition, Point endPosition, Brush stroke, double thickness)
        {
            var myPath = new System.Windows.Shapes.Path
            {
                Stroke = stroke,
                StrokeThickness = thickness,

                Data = new LineGeometry
                {
                    StartPoint = startPosition,
                    EndPoint = endPosition
                }
            };

            return myPath;
        }

        /// <summary>
        /// Exports every DataMap, visible or not, as an X and a Y column side by side, with one row
        /// per index up to the longest series.
        /// </summary>
        private string ConvertDataPointsToCSV()
        {
            StringBuilder CSVBuilder = new StringBuilder();
            List<int> dataFieldCount = DataMaps.Select(t => t.DataPoints.Count).ToList();
            int pointCount = dataFieldCount.Count > 0 ? dataFieldCount.Max() : 0;

            // Append field names
            for (int i = 0; i < DataMaps.Count; i++)
            {
                var map = DataMaps[i];
                // Each field, headers included, is followed by a comma, so every line ends with a
                // trailing one; a null label adds only the comma.
                CSVBuilder.Append(map.XaxisLabel + ",");
                CSVBuilder.Append(map.YaxisLabel + ",");
            }
            CSVBuilder.Append("\n");

            for (int i = 0; i < pointCount; i++)
            {
                for (int j = 0; j < DataMaps.Count; j++)
                {
                    if (i >= DataMaps[j].DataPoints.Count)
                    {
                        // Pads a shorter series with two empty fields so later columns stay
                        // aligned: with series of 3 and 1 points, the second row reads x,y,,,
                        CSVBuilder.Append(",,");
                        continue;
                    }
                    var point = DataMaps[j].DataPoints[i];
                    CSVBuilder.Append(point.Xvalue + ",");
                    // Writes Yvalue, not the plotted YvaluePercent, in the invariant culture so
                    // the decimal separator is always a period.
                    CSVBuilder.Append(Convert.ToString(point.Yvalue, CultureInfo.InvariantCulture) + ",");
                }
                CSVBuilder.Append("\n");
            }

            return CSVBuilder.ToString();
        }

        private void GridContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var header = "Graph Options";
            // A Title of " CPU " is trimmed and quoted, giving the header "CPU" Options.
            if (!string.IsNullOrEmpty(Title))
                header = "\"" + Title.Trim() + "\" Options";
            context_graph_header.Header = header;
        }

        private void MenuItemToCSVClick(object sender, RoutedEventArgs e)
        {
            var saveDialog = new SaveFileDialog
            {
                Filter = "CSV Format|*.csv",
                Title = "Save CSV File",
            };
            // ShowDialog returns a nullable bool, so false or null ends here before any CSV is
            // built.
            if (saveDialog.ShowDialog() != true)
                return;
            var saveFilePath = saveDialog.FileName;
            var contents = ConvertDataPointsToCSV();

            // Any write failure is reported in a message box instead of propagating.
            try
            {
                File.WriteAllText(saveFilePath, contents, Encoding.UTF8);
            }
            catch
            {
                MessageBox.Show("That's not happening right now. Might be that the file is locked.", "Not happening.", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
