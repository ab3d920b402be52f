/*
 * A WPF control that draws one line graph of historic values, with optional Y-axis labels, a
 * tooltip and a rendering message. The dependency properties hold layout settings. Build reads
 * them to create the graph through GraphController, wraps it in a margin grid and adds that grid
 * to the graphGrid panel. Callers then register named data maps with AddDataMap, append points
 * with UpdateDataMap and redraw with UpdateGraph; the name-to-map list and _graphWithGrid are the
 * shared state. Build must run before the members that dereference _graphWithGrid, because the
 * field stays null until then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.Models;
using Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.ViewModels;
using Prisarex.UI.Graphs;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.Views
{
    public partial class HistoricGraphControl
    {
        #region DependencyProperties

        /// <summary>
        /// Defaults to -1 through the Id constant, so a control whose ID was never set reads as -1.
        /// </summary>
        public static readonly DependencyProperty IDProperty =
            DependencyProperty.Register("ID", typeof(int), typeof(HistoricGraphControl), new UIPropertyMetadata(Id));

        public static readonly DependencyProperty HorizontalCellCountProperty =
            DependencyProperty.Register("HorizontalCellCount", typeof(int), typeof(HistoricGraphControl),
                new UIPropertyMetadata(HorizontalCellCountDefault));

        public static readonly DependencyProperty VerticalCellCountProperty =
            DependencyProperty.Register("VerticalCellCount", typeof(int), typeof(HistoricGraphControl),
                new UIPropertyMetadata(VerticalCellCountDefault));

        public static readonly DependencyProperty GraphMarginProperty =
            DependencyProperty.Register("GraphMargin", typeof(int), typeof(HistoricGraphControl),
                new UIPropertyMetadata(GraphMarginDefault));

        public static readonly DependencyProperty GraphGridMarginProperty =
            DependencyProperty.Register("GraphGridMargin", typeof(int), typeof(HistoricGraphControl),
                new UIPropertyMetadata(GraphGridMarginDefault));

        public static readonly DependencyProperty ShowYaxisLabelProperty = DependencyProperty
            .Register("ShowYaxisLabel", typeof(bool), typeof(HistoricGraphControl),
                new UIPropertyMetadata(ShowYaxisLabelDefault));

        public static readonly DependencyProperty MaxRowCompressionFactorProperty =
            DependencyProperty.Register("MaxRowCompressionFactor", typeof(int), typeof(HistoricGraphControl),
                new UIPropertyMetadata(MaxRowCompressionFactorDefault));

        public static readonly DependencyProperty ScrollPaddingProperty =
            DependencyProperty.Register("ScrollPadding", typeof(int), typeof(HistoricGraphControl),
                new UIPropertyMetadata(ScrollPaddingDefault));

        public static readonly DependencyProperty HeaderTitleProperty =
            DependencyProperty.Register("HeaderTitle", typeof(string), typeof(HistoricGraphControl),
                new UIPropertyMetadata(HeaderTitleDefault));

        /// <summary>
        /// The callback keeps the label texts and the graph's MaxY in step. WPF calls it only when
        /// the value changes, so the default of 100 alone does not fill the label texts.
        /// </summary>
        public static readonly DependencyProperty MaxYProperty
            = DependencyProperty.Register("MaxY", typeof(double), typeof(HistoricGraphControl),
                new UIPropertyMetadata(MaxYDefault, UpdateYAxisLabels));

        #endregion

        #region Class Members

        private const string HeaderTitleDefault = "My History";
        private const double MaxYDefault = 100;
        /// <summary>
        /// Used only by UpdateGraph; Build's first layout pass passes 0 instead.
        /// </summary>
        private const int ScrollPaddingDefault = 18;
        private const int Id = -1;
        private const int HorizontalCellCountDefault = 78;
        private const int VerticalCellCountDefault = 16;
        private const int MaxRowCompressionFactorDefault = 2;
        private const int GraphMarginDefault = 2;
        private const int GraphGridMarginDefault = 2;
        private const bool ShowYaxisLabelDefault = false;

        /// <summary>
        /// Created in the constructor and set as DataContext, so the XAML bindings read the Y-axis
        /// label texts, column width and visibility from it.
        /// </summary>
        private readonly HistoricGraphViewModel _internalVM;
        /// <summary>
        /// Null until Build runs; every member that uses it depends on Build having been called.
        /// </summary>
        private GraphWithGridModel _graphWithGrid;

        #endregion

        #region Properties

        /// <summary>
        /// Properties in this category are read by Build. The cell counts, compression factor and
        /// graph margin are also read again on each UpdateGraph call.
        /// </summary>
        [Category("Pre-Build Properties")]
        [Description("ID associated with the control. This must be unique.")]
        public int ID
        {
            get { return (int)GetValue(IDProperty); }
            set { SetValue(IDProperty, value); }
        }

        [Category("Pre-Build Properties")]
        [Description("Default number of horizontal cells in the graph.")]
        public int HorizontalCellCount
        {
            get { return (int)GetValue(HorizontalCellCountProperty); }
            set { SetValue(HorizontalCellCountProperty, value); }
        }

        [Category("Pre-Build Properties")]
        [Description("Default number of vertical cells in the graph.")]
        public int VerticalCellCount
        {
            get { return (int)GetValue(VerticalCellCountProperty); }
            set { SetValue(VerticalCellCountProperty, value); }
        }

        [Category("Pre-Build Properties")]
        [Description("Default graph margin.")]
        public int GraphMargin
        {
            get { return (int)GetValue(GraphMarginProperty); }
            set { SetValue(GraphMarginProperty, value); }
        }

        [Category("Pre-Build Properties")]
        [Description("Default GraphGrid margin.")]
        public int GraphGridMargin
        {
            get { return (int)GetValue(GraphGridMarginProperty); }
            set { SetValue(GraphGridMarginProperty, value); }
        }

        [Category("Pre-Build Properties")]
        [Description("Determines whether to show or hide the Y-axis labelling.")]
        public bool ShowYaxisLabel
        {
            get { return (bool)GetValue(ShowYaxisLabelProperty); }
            set { SetValue(ShowYaxisLabelProperty, value); }
        }

        [Category("Pre-Build Properties")]
        [Description(
            "The maximum number of rows to show in a view before vertically scrolling."
            )]
        public int MaxRowCompressionFactor
        {
            get { return (int)GetValue(MaxRowCompressionFactorProperty); }
            set { SetValue(MaxRowCompressionFactorProperty, value); }

        }

        [Category("Pre-Build Properties")]
        [Description(
            "Right-side padding provided for the scroll-bar to avoid overlapping the graph."
            )]
        public int ScrollPadding
        {
            get { return (int)GetValue(ScrollPaddingProperty); }
            set { SetValue(ScrollPaddingProperty, value); }
        }

        [Category("Common Properties")]
        [Description("The label affixed to the top of the control.")]
        public string HeaderTitle
        {
            get { return (string)GetValue(HeaderTitleProperty); }
            set { SetValue(HeaderTitleProperty, value); }
        }

        [Category("Common Properties")]
        [Description("Maximum value to show on Y-axis.")]
        public double MaxY
        {
            get { return (double)GetValue(MaxYProperty); }
            set { SetValue(MaxYProperty, value); }
        }

        #endregion 

        public HistoricGraphControl()
        {
            InitializeComponent();
            _internalVM = new HistoricGraphViewModel();
            DataContext = _internalVM;
        }

        /// <summary>
        /// Sizes the Y-axis label column, creates the graph and tooltip, places the graph in a
        /// margin grid inside graphGrid, and runs a first layout pass. Each call creates a new
        /// graph and adds another grid to graphGrid.
        /// </summary>
        public void Build()
        {
            var yaxisWidth = 0;
            var yaxisVisibility = Visibility.Collapsed;

            if (ShowYaxisLabel)
            {
                // When labels are shown the label column gets a fixed 48-pixel width; otherwise it
                // stays 0 and the labels are collapsed.
                yaxisWidth = 48;
                yaxisVisibility = Visibility.Visible;
            }

            // Converting the number string gives a pixel GridLength, for example "48" becomes 48
            // pixels and "0" a zero-width column.
            var gwc = new GridLengthConverter();
            var objGwc = gwc.ConvertFromString(yaxisWidth.ToString());
            if (objGwc != null)
                _internalVM.ColumnYaxisLabelWidth = (GridLength)objGwc;
            _internalVM.VisibilityYaxis = yaxisVisibility;

            // The graph spans 0 to MaxY on the Y axis and uses the current cell counts, so MaxY
            // and the counts should be set before Build.
            _graphWithGrid = new GraphWithGridModel
            {
                Graph = GraphController.BuildGraph(HeaderTitle, 0d, MaxY, HorizontalCellCount, VerticalCellCount,
                    Colors.Transparent, Colors.Green, 0.6d)
            };
            _graphWithGrid.Graph.Cursor = System.Windows.Input.Cursors.Hand;

            var graphToolTip = new ToolTip();
            // FindResource throws if no "ToolTipStyle" resource can be found, so the application
            // resources must define it.
            _graphWithGrid.GraphToolTipText = new TextBlock
            {
                Style = (Style)Application.Current.FindResource("ToolTipStyle")
            };
            graphToolTip.Content = _graphWithGrid.GraphToolTipText;
            // 1,440,000 milliseconds is 24 minutes, so the tooltip stays open while the pointer
            // rests on the graph.
            ToolTipService.SetShowDuration(_graphWithGrid.Graph, 1440000);
            _graphWithGrid.Graph.ToolTip = graphToolTip;

            _graphWithGrid.Grid = new Grid { Margin = new Thickness(GraphGridMargin) };
            _graphWithGrid.Grid.Children.Add(_graphWithGrid.Graph);
            graphGrid.Children.Add(_graphWithGrid.Grid);

            // The first pass passes a scroll padding of 0 and no completion callback; later
            // redraws go through UpdateGraph.
            GraphController.UpdateGraph(
                graphGrid, _graphWithGrid.Graph,
                1, 1, MaxRowCompressionFactor,
                HorizontalCellCount, VerticalCellCount,
                GraphMargin, 0);
            
        }

        /// <summary>
        /// Adds the map both to the graph, which draws it, and to the name list, which the lookups
        /// use. Duplicate names are accepted, but lookups return only the first map added under a
        /// name.
        /// </summary>
        public void AddDataMap(string name, string xaxisLabel, string yaxisLabel, Color lineColor, double lineThickness)
        {
            var dm = new DataMap
            {
                XaxisLabel = xaxisLabel,
                YaxisLabel = yaxisLabel,
                GraphLineColor = lineColor,
                GraphLineThickness = lineThickness
            };

            _graphWithGrid.Graph.DataMaps.Add(dm);
            _dataMaps.Add(new Tuple<string, DataMap>(name, dm));
        }

        /// <summary>
        /// Kept in insertion order; UpdateDataMap and GetDataPoints search it by exact,
        /// case-sensitive name.
        /// </summary>
        private readonly List<Tuple<string, DataMap>> _dataMaps = new List<Tuple<string, DataMap>>();
        /// <summary>
        /// An unknown name is ignored without error. The point is appended but nothing is redrawn
        /// until UpdateGraph is called.
        /// </summary>
        public void UpdateDataMap(string name, DataPoint dp)
        {
            var map = _dataMaps.Where(p => p.Item1 == name).ToList();
            if (!map.Any()) return;

            var dataMap = map[0].Item2;
            dataMap.DataPoints.Add(dp);
        }

        public void UpdateGraph(Action onUpdateComplete = null)
        {

            // Redraws use the same cell counts, compression factor and margin as Build, plus
            // ScrollPadding. onUpdateComplete is passed through unchanged and may be null.
            GraphController.UpdateGraph(
                graphGrid, _graphWithGrid.Graph,
                1, 1, MaxRowCompressionFactor,
                HorizontalCellCount, VerticalCellCount,
                GraphMargin, ScrollPadding, onUpdateComplete);
        }

        /// <summary>
        /// Formats the three Y-axis labels from the new MaxY with at most three decimals. For
        /// example 100 gives "100%", "50%" and "0%", and 12.5 gives "12.5%" and "6.25%". Before
        /// Build the graph is not yet there, so only the label texts change, and Build later reads
        /// MaxY directly.
        /// </summary>
        private static void UpdateYAxisLabels(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as HistoricGraphControl;
            var mxy = (double)e.NewValue;
            if (obj == null) return;
            obj._internalVM.MaxYValue = $@"{mxy:0.###}%";
            obj._internalVM.MedYValue = $@"{mxy/2:0.###}%";
            obj._internalVM.MinYValue = @"0%";
            if (obj._graphWithGrid != null)
                obj._graphWithGrid.Graph.MaxY = mxy;
        }

        /// <summary>
        /// Replaces the text shown in the graph's tooltip; requires Build first.
        /// </summary>
        public void UpdateTooltipContent(string content)
        {
            _graphWithGrid.GraphToolTipText.Text = content;
        }

        /// <summary>
        /// Returns the DataPoints of the first map registered under the name, or null when no map
        /// has that name.
        /// </summary>
        public List<DataPoint> GetDataPoints(string name)
        {
            List<DataPoint> dataPoints = null;
            var map = _dataMaps.Where(p => p.Item1 == name).ToList();
            if (!map.Any()) return dataPoints;

            var dataMap = map[0].Item2;
            dataPoints = dataMap.DataPoints;
            return dataPoints;
        }

        /// <summary>
        /// A null or empty message keeps whatever text the block already shows and only makes it
        /// visible.
        /// </summary>
        public void ShowRenderingMessage(string message = @"Rendering Graph...")
        {
            if (!string.IsNullOrEmpty(message))
                tbkRendering.Text = message;
            tbkRendering.Visibility = Visibility.Visible;
        }
        public void HideRenderingMessage()
        {
            tbkRendering.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows or hides the wrapper grid, which hides the graph and its margin together; requires
        /// Build first.
        /// </summary>
        public void ShowGraph()
        {
            _graphWithGrid.Grid.Visibility = Visibility.Visible;
        }
        public void HideGraph()
        {
            _graphWithGrid.Grid.Visibility = Visibility.Collapsed;
        }
    }
}
