/*
 * Hosts a line graph of named data series in a WPF control, with Y-axis labels and visibility
 * pushed to its own model, which serves as the DataContext. Callers set the pre-build properties
 * and add series through AddDataMap before Build runs, either when called directly or on the first
 * Loaded event. Build creates the graph through GraphController, passes it DataMaps, wraps it in a
 * hidden Grid inside GraphContainer and marks the control as loaded. Later, AddDataPoint appends
 * to a series and UpdateGraph lays the graph out again at the container's current size. ShowGraph
 * and HideGraph swap the grid with the rendering message.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prisarex.UI.Graphs.V2.Controllers;
using Prisarex.UI.Graphs.V2.Models;

#endregion

namespace Prisarex.UI.Graphs.V2.Views
{
    public partial class HistoricGraphControl : IHistoricGraphControl
    {
        #region Private Members

        /// <summary>
        /// Default text shown while the graph is hidden, used by HideGraph and
        /// ShowRenderingMessage.
        /// </summary>
        private const string RenderingMessage = "Rendering Graph...";
        private const string HeaderTitleDefault = "My History";
        private const double MaxYDefault = 100;
        private const int ScrollPaddingDefault = 18;
        private const int Id = -1;
        private const int HorizontalCellCountDefault = 78;
        private const int VerticalCellCountDefault = 16;
        private const int MaxRowCompressionFactorDefault = 2;
        private const int GraphMarginDefault = 2;
        private const int GraphGridMarginDefault = 2;
        private const bool ShowYaxisLabelDefault = false;
        /// <summary>
        /// Created in the constructor and set as DataContext, so the label strings and Y-axis
        /// settings written to it reach anything bound to the control's data.
        /// </summary>
        private readonly IHistoricGraphModel _model;
        /// <summary>
        /// Null until Build runs, so UpdateGraph and both property callbacks check it before
        /// touching the graph.
        /// </summary>
        private ILineGraph _graph;
        /// <summary>
        /// Null until Build runs, which makes ShowGraph and HideGraph do nothing before then.
        /// </summary>
        private Grid _grid;
        /// <summary>
        /// Set at the end of Build, so a later Loaded event does not build a second graph, even
        /// when Build was called directly first.
        /// </summary>
        private bool _isLoaded;

        #endregion

        #region Public Properties

        /// <summary>
        /// Series are looked up by Name with the first match winning, so a duplicate name never
        /// receives points or returns its own list.
        /// </summary>
        public List<IDataMap> DataMaps { get; set; }
        /// <summary>
        /// Read only inside Build, so changing it afterwards has no effect on an existing graph.
        /// </summary>
        public bool CanFillGraph { get; set; }

        #region Pre-Build Properties

        //---------------------------------------------------
        //---PRE-BUILD PROPERTIES--------------------------
        //---------------------------------------------------

        [Description("ID associated with the control. This must be unique.")]
        [Category("Pre-Build Properties")]
        public string ID
        {
            get => (string)GetValue(IdProperty);
            set => SetValue(IdProperty, value);
        }

        /// <summary>
        /// The two cell counts are passed both when the graph is built and on every UpdateGraph
        /// call.
        /// </summary>
        [Description("Default number of horizontal cells in the graph.")]
        [Category("Pre-Build Properties")]
        public int HorizontalCellCount
        {
            get => (int)GetValue(HorizontalCellCountProperty);
            set => SetValue(HorizontalCellCountProperty, value);
        }

        [Description("Default number of vertical cells in the graph.")]
        [Category("Pre-Build Properties")]
        public int VerticalCellCount
        {
            get => (int)GetValue(VerticalCellCountProperty);
            set => SetValue(VerticalCellCountProperty, value);
        }

        [Description("Default graph margin.")]
        [Category("Pre-Build Properties")]
        public int GraphMargin
        {
            get => (int)GetValue(GraphMarginProperty);
            set => SetValue(GraphMarginProperty, value);
        }

        [Description("Default GraphGrid margin.")]
        [Category("Pre-Build Properties")]
        public int GraphGridMargin
        {
            get => (int)GetValue(GraphGridMarginProperty);
            set => SetValue(GraphGridMarginProperty, value);
        }

        /// <summary>
        /// Read only in Build, where it sets the Y-axis label column to 48 wide and visible, or to
        /// 0 wide and collapsed.
        /// </summary>
        [Description("Determines whether to show or hide the Y-axis labelling.")]
        [Category("Pre-Build Properties")]
        public bool ShowYaxisLabel
        {
            get => (bool)GetValue(ShowYaxisLabelProperty);
            set => SetValue(ShowYaxisLabelProperty, value);
        }

        /// <summary>
        /// Forwarded unchanged to GraphController.UpdateGraph at build time and on each update.
        /// </summary>
        [Description("The maximum number of rows to show in a view before vertically scrolling.")]
        [Category("Pre-Build Properties")]
        public int MaxRowCompressionFactor
        {
            get => (int)GetValue(MaxRowCompressionFactorProperty);
            set => SetValue(MaxRowCompressionFactorProperty, value);
        }

        /// <summary>
        /// Subtracted from the container width only in UpdateGraph, not in the first layout done by
        /// Build.
        /// </summary>
        [Description("Right-side padding provided for the scroll-bar to avoid overlapping the graph.")]
        [Category("Pre-Build Properties")]
        public int ScrollPadding
        {
            get => (int)GetValue(ScrollPaddingProperty);
            set => SetValue(ScrollPaddingProperty, value);
        }

        #endregion

        #region Common Properties

        //---------------------------------------------------
        //---COMMON PROPERTIES-----------------------------
        //---------------------------------------------------

        [Description("The label affixed to the top of the control.")]
        [Category("Common Properties")]
        public string HeaderTitle
        {
            get => (string)GetValue(HeaderTitleProperty);
            set => SetValue(HeaderTitleProperty, value);
        }

        /// <summary>
        /// Setting this runs UpdateYAxisLabels, which rewrites the label strings and, once built,
        /// the graph's MaxY; Build also reads it to create the graph.
        /// </summary>
        [Description("Maximum value to show on Y-axis.")]
        [Category("Common Properties")]
        public double MaxY
        {
            get => (double)GetValue(MaxYProperty);
            set => SetValue(MaxYProperty, value);
        }

        /// <summary>
        /// Copied to the graph in Build and forwarded again by PropertyChangedCallback whenever it
        /// changes afterwards.
        /// </summary>
        public string ToolTipText
        {
            get => (string)GetValue(ToolTipTextProperty);
            set => SetValue(ToolTipTextProperty, value);
        }

        #endregion

        #endregion

        #region Dependency Properties

        //---------------------------------------------------
        //---DEPENDENCY PROPERTIES-------------------------
        //---------------------------------------------------

        public static readonly DependencyProperty IdProperty = DependencyProperty.Register(
            nameof(ID), typeof(string), typeof(HistoricGraphControl), new UIPropertyMetadata("0"));

        public static readonly DependencyProperty HorizontalCellCountProperty = DependencyProperty.Register(
            nameof(HorizontalCellCount), typeof(int), typeof(HistoricGraphControl),
            new UIPropertyMetadata(HorizontalCellCountDefault));

        public static readonly DependencyProperty VerticalCellCountProperty = DependencyProperty.Register(
            nameof(VerticalCellCount), typeof(int), typeof(HistoricGraphControl),
            new UIPropertyMetadata(VerticalCellCountDefault));

        public static readonly DependencyProperty GraphMarginProperty = DependencyProperty.Register(
            nameof(GraphMargin), typeof(int), typeof(HistoricGraphControl),
            new UIPropertyMetadata(GraphMarginDefault));

        public static readonly DependencyProperty GraphGridMarginProperty = DependencyProperty.Register(
            nameof(GraphGridMargin), typeof(int), typeof(HistoricGraphControl),
            new UIPropertyMetadata(GraphGridMarginDefault));

        public static readonly DependencyProperty ShowYaxisLabelProperty = DependencyProperty.Register(
            nameof(ShowYaxisLabel), typeof(bool), typeof(HistoricGraphControl),
            new UIPropertyMetadata(ShowYaxisLabelDefault));

        public static readonly DependencyProperty MaxRowCompressionFactorProperty = DependencyProperty.Register(
            nameof(MaxRowCompressionFactor), typeof(int), typeof(HistoricGraphControl),
            new UIPropertyMetadata(MaxRowCompressionFactorDefault));

        public static readonly DependencyProperty ScrollPaddingProperty = DependencyProperty.Register(
            nameof(ScrollPadding), typeof(int), typeof(HistoricGraphControl),
            new UIPropertyMetadata(ScrollPaddingDefault));

        public static readonly DependencyProperty HeaderTitleProperty = DependencyProperty.Register(
            nameof(HeaderTitle), typeof(string), typeof(HistoricGraphControl),
            new UIPropertyMetadata(HeaderTitleDefault));

        /// <summary>
        /// WPF calls UpdateYAxisLabels only when the value actually changes, so the default of 100
        /// by itself does not write label strings to the model.
        /// </summary>
        public static readonly DependencyProperty MaxYProperty = DependencyProperty.Register(
            nameof(MaxY), typeof(double), typeof(HistoricGraphControl),
            new UIPropertyMetadata(MaxYDefault, UpdateYAxisLabels));

        public static readonly DependencyProperty ToolTipTextProperty = DependencyProperty.Register(
            nameof(ToolTipText), typeof(string), typeof(HistoricGraphControl),
            new PropertyMetadata("", PropertyChangedCallback));

        private static void PropertyChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Before Build the value just stays on the property; Build copies it to the new graph.
            if (dependencyObject is not HistoricGraphControl control || control._graph == null) return;
            control._graph.ToolTipText = control.ToolTipText;
        }

        #endregion

        #region Constructors

        //---------------------------------------------------
        //---CONSTRUCTORS----------------------------------
        //---------------------------------------------------

        public HistoricGraphControl()
        {
            // DataMaps and the model exist before InitializeComponent, so setters and bindings
            // applied during it find them.
            DataMaps = new List<IDataMap>();
            _model = new HistoricGraphModel();
            DataContext = _model;
            Loaded += (d, e) =>
            {
                // Loaded can fire more than once for a control that is removed and added to the
                // tree again.
                if (_isLoaded) return;
                Build();
            };
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each call creates a new graph and grid and adds the grid to GraphContainer;
        /// allowAliasing is passed through to the first layout.
        /// </summary>
        public void Build(bool allowAliasing = false)
        {
            double yAxisColWidth = 0;
            var visibilityYaxis = Visibility.Collapsed;

            if (ShowYaxisLabel)
            {
                // With ShowYaxisLabel true the string "48" converts to a 48-pixel GridLength;
                // otherwise "0" gives a zero-width column.
                yAxisColWidth = 48;
                visibilityYaxis = Visibility.Visible;
            }

            if (new GridLengthConverter().ConvertFromString(yAxisColWidth.ToString()) is GridLength width)
                _model.ColumnYaxisLabelWidth = width;

            _model.VisibilityYaxis = visibilityYaxis;

            // Build the components of the control
            _graph = GraphController.BuildGraph(HeaderTitle, 0, MaxY, HorizontalCellCount, VerticalCellCount,
                System.Windows.Media.Colors.Transparent, System.Windows.Media.Color.FromArgb(100, 0, 128, 0),
                CanFillGraph);

            _graph.DataMaps = DataMaps;
            _graph.ToolTipText = ToolTipText;
            // FindResource throws when the key is not found, and the as-cast yields null when the
            // resource is not a Style.
            _graph.ToolTipTextBlockStyle = Application.Current.FindResource("ToolTipTextBlockStyle") as Style;
            _graph.SetCursor(System.Windows.Input.Cursors.Hand);

            // The grid starts hidden, so the graph stays invisible until ShowGraph is called.
            _grid = new Grid {Margin = new Thickness(GraphGridMargin), Visibility = Visibility.Hidden};
            _grid.Children.Add((UIElement)_graph);

            // After the grid is in the container, the graph is laid out at the container's full
            // ActualWidth and ActualHeight, with no ScrollPadding taken off.
            GraphContainer.Children.Add(_grid);

            // Update/build the graph
            GraphController.UpdateGraph(GraphContainer.ActualWidth, GraphContainer.ActualHeight, _graph, 1, 1,
                MaxRowCompressionFactor, HorizontalCellCount, VerticalCellCount, GraphMargin, allowAliasing);

            _isLoaded = true;
        }

        public void AddDataMap(string name, string xaxisLabel, string yaxisLabel,
            System.Windows.Media.Color lineColor, double lineThickness)
        {
            // No check for an existing name is made, so adding a name twice leaves the second map
            // unreachable by name.
            DataMaps.Add(new DataMap(name, 259200)
            {
                XaxisLabel = xaxisLabel,
                YaxisLabel = yaxisLabel,
                GraphLineColor = lineColor,
                GraphLineThickness = lineThickness
            });
        }

        public void AddDataPoint(string name, IDataPoint dataPoint)
        {
            // An unknown name makes the call return without doing anything.
            var dataMap = DataMaps.FirstOrDefault(p => p.Name == name);

            if (dataMap == null) return;

            var points = dataMap.DataPoints;
            points.Add(dataPoint);

            // Keeps a rolling window of the newest points: with MaxPoints 3 and points a, b, c,
            // adding d gives a count of 4, so a is removed, leaving b, c, d. Only one point is
            // removed per call.
            if (points.Count <= dataMap.MaxPoints) return;

            // If we've reached our max points, delete
            // the first point
            points.RemoveAt(0);
        }

        /// <summary>
        /// Before Build this returns at once, and onUpdateComplete is then never invoked.
        /// </summary>
        public void UpdateGraph(bool allowAliasing = false, Action onUpdateComplete = null)
        {
            if (_graph == null) return;

            // The width is rounded up after the scroll-bar padding is taken off: an ActualWidth of
            // 600.4 with ScrollPadding 18 gives 582.4, then 583.
            var width = Math.Ceiling(GraphContainer.ActualWidth - ScrollPadding);
            var height = Math.Ceiling(GraphContainer.ActualHeight);

            GraphController.UpdateGraph(width, height, _graph, 1, 1, MaxRowCompressionFactor, HorizontalCellCount,
                VerticalCellCount, GraphMargin, allowAliasing, onUpdateComplete);
        }

        private static void UpdateYAxisLabels(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not HistoricGraphControl historicGraphControl) return;

            // The cast works because the property is registered as double.
            var newValue = (double) e.NewValue;

            // Values are shown with up to three decimals: a MaxY of 75.12345 gives "75.123%", the
            // middle label "37.562%", and the bottom label is always "0%".
            historicGraphControl._model.MaxYValue = $"{newValue:0.###}%";
            historicGraphControl._model.MedYValue = $"{newValue / 2:0.###}%";
            historicGraphControl._model.MinYValue = $"{0}%";

            // Before Build only the model's strings change; Build later reads MaxY directly.
            if (historicGraphControl._graph != null)
                historicGraphControl._graph.MaxY = newValue;
        }

        public IList<IDataPoint> GetDataPoints(string name)
        {
            // Returns null when no series has this name, so callers must check before using the
            // result.
            return DataMaps.FirstOrDefault(p => p.Name == name)?.DataPoints;
        }

        public void ShowGraph()
        {
            // Before Build there is no grid, and the rendering message is also left as it is.
            if (_grid == null) return;

            _grid.Visibility = Visibility.Visible;
            HideRenderingMessage();
        }

        /// <summary>
        /// The message defaults to the rendering text, but callers can pass their own text to show
        /// in place of the graph.
        /// </summary>
        public void HideGraph(string message = RenderingMessage)
        {
            if (_grid == null) return;

            _grid.Visibility = Visibility.Hidden;
            ShowRenderingMessage(message);
        }

        private void ShowRenderingMessage(string message = RenderingMessage)
        {
            // Only the text and visibility change here; the grid's own visibility is handled by
            // HideGraph.
            RenderingText.Text = message;
            RenderingText.Visibility = Visibility.Visible;
        }

        private void HideRenderingMessage()
        {
            // Hidden rather than collapsed, so the text block keeps its space in the layout.
            RenderingText.Visibility = Visibility.Hidden;
        }

        #endregion
    }
}
