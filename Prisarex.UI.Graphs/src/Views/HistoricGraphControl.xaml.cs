/*
 * A WPF user control hosts one line graph made by GraphController and keeps its series as named
 * data maps that callers append points to. The constructor makes a HistoricGraphModel the
 * DataContext and runs Build on the first Loaded event. Build creates the graph from the
 * dependency property values, puts it in a hidden Grid inside GraphContainer and sizes it once.
 * After that, callers add points, call UpdateGraph to redraw at the container's current size, and
 * use ShowGraph or HideGraph to swap between the graph and a rendering message. Changes to MaxY
 * and ToolTipText reach the model, and the graph once it exists, through property-changed
 * callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Prisarex.UI.Graphs.Controllers;
using Prisarex.UI.Graphs.Models;
using System;

namespace Prisarex.UI.Graphs.Views
{
    public partial class HistoricGraphControl : UserControl, IHistoricGraphControl
    {
        /* Defaults */

        private const string HeaderTitleDefault = "My History";
        /// <summary>
        /// WPF does not run a property-changed callback for a metadata default, so while MaxY keeps
        /// this value UpdateYAxisLabels never fills the model's Y-axis label strings.
        /// </summary>
        private const double MaxYDefault = 100d;
        private const int ScrollPaddingDefault = 18;
        private const int Id = -1;
        /// <summary>
        /// The cell-count defaults go to GraphController.BuildGraph in Build and again to
        /// GraphController.UpdateGraph on every redraw.
        /// </summary>
        private const int HorizontalCellCountDefault = 78;
        private const int VerticalCellCountDefault = 16;
        private const int MaxRowCompressionFactorDefault = 2;
        private const int GraphMarginDefault = 2;
        private const int GraphGridMarginDefault = 2;
        /// <summary>
        /// With the default false, Build gives the Y-label column a width of 0 and collapses it.
        /// </summary>
        private const bool ShowYaxisLabelDefault = false;

        /* Dependency Properties */

        public List<IDataMap> DataMaps { get; set; }
        /// <summary>
        /// A plain CLR property that is read only once, in Build, where it goes to BuildGraph.
        /// Setting it after Build does not change the existing graph.
        /// </summary>
        public bool CanFillGraph { get; set; }

        #region ID

        /// <summary>
        /// ID associated with the control. This must be unique.
        /// </summary>
        [System.ComponentModel.Description("ID associated with the control. This must be unique.")]
        [System.ComponentModel.Category("Pre-Build Properties")]
        public string ID
        {
            get { return (string)GetValue(IDProperty); }
            set { SetValue(IDProperty, value); }
        }
       
        /// <summary>
        /// The default is "0" and there is no change callback, so a later change triggers nothing
        /// in this control.
        /// </summary>
        public static readonly DependencyProperty IDProperty =
            DependencyProperty.Register("ID", typeof(string), typeof(HistoricGraphControl), new UIPropertyMetadata("0"));

        #endregion

        #region HorizontalCellCount

        /// <summary>
        /// Default number of horizontal cells in the graph.
        /// </summary>
        [System.ComponentModel.Description("Default number of horizontal cells in the graph.")]
        [System.ComponentModel.Category("Pre-Build Properties")]
        public int HorizontalCellCount
        {
            get { return (int)GetValue(HorizontalCellCountProperty); }
            set { SetValue(HorizontalCellCountProperty, value); }
        }
       
        /// <summary>
        /// There is no change callback, so a new value does not rebuild the graph; the next
        /// UpdateGraph call passes the new count to GraphController.
        /// </summary>
        public static readonly DependencyProperty HorizontalCellCountProperty =
            DependencyProperty.Register("HorizontalCellCount", typeof(int), typeof(HistoricGraphControl), new UIPropertyMetadata(HorizontalCellCountDefault));

        #endregion

        #region VerticalCellCount

        /// <summary>
        /// Default number of vertical cells in the graph.
        /// </summary>
        [System.ComponentModel.Description("Default number of vertical cells in the graph.")]
        [System.ComponentModel.Category("Pre-Build Properties")]
        public int VerticalCellCount
        {
            get { return (int)GetValue(VerticalCellCountProperty); }
            set { SetValue(VerticalCellCountProperty, value); }
        }
       
        public static readonly DependencyProperty VerticalCellCountProperty =
            DependencyProperty.Register("VerticalCellCount", typeof(int), typeof(HistoricGraphControl), new UIPropertyMetadata(VerticalCellCountDefault));

        #endregion

        #region GraphMargin

        /// <summary>
        /// Default graph margin.
        /// </summary>
        [System.ComponentModel.Description("Default graph margin.")]
        [System.ComponentModel.Category("Pre-Build Properties")]
        public int GraphMargin
        {
            get { return (int)GetValue(GraphMarginProperty); }
            set { SetValue(GraphMarginProperty, value); }
        }
       
        /// <summary>
        /// Goes to GraphController.UpdateGraph on each redraw. GraphGridMargin, by contrast,
        /// becomes the uniform Thickness of the Grid that wraps the graph.
        /// </summary>
        public static readonly DependencyProperty GraphMarginProperty =
            DependencyProperty.Register("GraphMargin", typeof(int), typeof(HistoricGraphControl), new UIPropertyMetadata(GraphMarginDefault));

        #endregion

        #region GraphGridMargin

        /// <summary>
        /// Default GraphGrid margin.
        /// </summary>
        [System.ComponentModel.Description("Default GraphGrid margin.")]
        [System.ComponentModel.Category("Pre-Build Properties")]
        public int GraphGridMargin
        {
            get { return (int)GetValue(GraphGridMarginProperty); }
            set { SetValue(GraphGridMarginProperty, value); }
        }
       
        public static readonly DependencyProperty GraphGridMarginProperty =
            DependencyProperty.Register("GraphGridMargin", typeof(int), typeof(HistoricGraphControl), new UIPropertyMetadata(GraphGridMarginDefault));

        #endregion

        #region ShowYaxisLabel

        /// <summary>
        /// Determines whether to show or hide the Y-axis labelling.
        /// </summary>
        [System.ComponentModel.Description("Determines whether to show or hide the Y-axis labelling.")]
        [System.ComponentModel.Category("Pre-Build Properties")]
        public bool ShowYaxisLabel
        {
            get { return (bool)GetValue(ShowYaxisLabelProperty); }
            set { SetValue(ShowYaxisLabelProperty, value); }
        }
       
        /// <summary>
        /// Read only in Build, so toggling it after the graph exists does not resize the label
        /// column.
        /// </summary>
        public static readonly DependencyProperty ShowYaxisLabelProperty =
            DependencyProperty.Register("ShowYaxisLabel", typeof(bool), typeof(HistoricGraphControl), new UIPropertyMetadata(ShowYaxisLabelDefault));

        #endregion

        #region MaxRowCompressionFactor

        /// <summary>
        /// The maximum number of rows to show in a view before vertically scrolling.
        /// </summary>
        [System.ComponentModel.Description("The maximum number of rows to show in a view before vertically scrolling.")]
        [System.ComponentModel.Category("Pre-Build Properties")]
        public int MaxRowCompressionFactor
        {
            get { return (int)GetValue(MaxRowCompressionFactorProperty); }
            set { SetValue(MaxRowCompressionFactorProperty, value); }
        }
       
        /// <summary>
        /// Passed unchanged to GraphController.UpdateGraph in both Build and UpdateGraph.
        /// </summary>
        public static readonly DependencyProperty MaxRowCompressionFactorProperty =
            DependencyProperty.Register("MaxRowCompressionFactor", typeof(int), typeof(HistoricGraphControl), new UIPropertyMetadata(MaxRowCompressionFactorDefault));

        #endregion

        #region ScrollPadding

        /// <summary>
        /// Right-side padding provided for the scroll-bar to avoid overlapping the graph.
        /// </summary>
        [System.ComponentModel.Description("Right-side padding provided for the scroll-bar to avoid overlapping the graph.")]
        [System.ComponentModel.Category("Pre-Build Properties")]
        public int ScrollPadding
        {
            get { return (int)GetValue(ScrollPaddingProperty); }
            set { SetValue(ScrollPaddingProperty, value); }
        }
       
        /// <summary>
        /// Only UpdateGraph subtracts this value. For example, an 800-wide container with the
        /// default 18 is drawn 782 wide.
        /// </summary>
        public static readonly DependencyProperty ScrollPaddingProperty =
            DependencyProperty.Register("ScrollPadding", typeof(int), typeof(HistoricGraphControl), new UIPropertyMetadata(ScrollPaddingDefault));

        #endregion

        #region HeaderTitle

        /// <summary>
        /// The label affixed to the top of the control.
        /// </summary>
        [System.ComponentModel.Description("The label affixed to the top of the control.")]
        [System.ComponentModel.Category("Common Properties")]
        public string HeaderTitle
        {
            get { return (string)GetValue(HeaderTitleProperty); }
            set { SetValue(HeaderTitleProperty, value); }
        }
       
        /// <summary>
        /// Read once, when Build passes it to BuildGraph as the graph's title.
        /// </summary>
        public static readonly DependencyProperty HeaderTitleProperty =
            DependencyProperty.Register("HeaderTitle", typeof(string), typeof(HistoricGraphControl), new UIPropertyMetadata(HeaderTitleDefault));

        #endregion

        #region MaxY
        /// <summary>
        /// Maximum value to show on Y-axis.
        /// </summary>
        [System.ComponentModel.Description("Maximum value to show on Y-axis.")]
        [System.ComponentModel.Category("Common Properties")]
        public double MaxY
        {
            get { return (double)GetValue(MaxYProperty); }
            set { SetValue(MaxYProperty, value); }
        }
        /// <summary>
        /// UpdateYAxisLabels rewrites the model's three axis strings and, once Build has run, the
        /// graph's MaxY.
        /// </summary>
        public static readonly DependencyProperty MaxYProperty =
            DependencyProperty.Register("MaxY", typeof(double), typeof(HistoricGraphControl), new UIPropertyMetadata(MaxYDefault, new PropertyChangedCallback(UpdateYAxisLabels)));
        #endregion
        #region ToolTipText
        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        /// <summary>
        /// The default is an empty string. The callback forwards each change to the graph after
        /// Build; before that, Build copies the current value itself.
        /// </summary>
        public static readonly DependencyProperty ToolTipTextProperty =
            DependencyProperty.Register(
                "ToolTipText",
                typeof(string),
                typeof(HistoricGraphControl),
                new PropertyMetadata(
                    "",
                    new PropertyChangedCallback(PropertyChangedCallback)
                    )
                );
        #endregion

        /* Member Variables */

        private readonly IHistoricGraphModel _model;
        /// <summary>
        /// Stays null until Build runs. UpdateGraph and the ToolTipText and MaxY callbacks check
        /// for null and skip the graph until then.
        /// </summary>
        private ILineGraph _graph;
        /// <summary>
        /// The Grid that wraps the graph. ShowGraph and HideGraph do nothing until Build has
        /// created it.
        /// </summary>
        private Grid _grid;
        /// <summary>
        /// WPF can raise Loaded more than once, for example when the control is re-parented. This
        /// flag stops the handler from running Build again, which would add a second Grid to
        /// GraphContainer.
        /// </summary>
        private bool _isLoaded;

        /// <summary>
        /// Propertychangedcallback for ToolTipText
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="dependencyPropertyChangedEventArgs"></param>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // The callback is static, so the control instance is taken from the sender; any other
            // type is ignored.
            var control = dependencyObject as HistoricGraphControl;
            if (control == null)
            {
                return;
            }

            // Nothing to update until the graph has been built.
            if (control._graph == null)
            {
                return;
            }

            control._graph.ToolTipText = control.ToolTipText;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public HistoricGraphControl()
        {
            // Created here so AddDataMap works before the control loads. Build later assigns this
            // list to the graph.
            DataMaps = new List<IDataMap>();

            _model = new HistoricGraphModel();
            // Bindings in the control's markup read the Y-axis label text, width and visibility
            // from this model, which Build and UpdateYAxisLabels set.
            this.DataContext = _model;

            // Build is deferred to Loaded because it reads GraphContainer.ActualWidth and
            // ActualHeight, which are still 0 before layout.
            Loaded += (d, e) =>
            {
                if (_isLoaded)
                {
                    return;
                }
                Build();
            };
            InitializeComponent();
        }

        /// <summary>
        /// allowAliasing is only passed on to GraphController.UpdateGraph. The new Grid starts
        /// Hidden, so callers must call ShowGraph to reveal the graph.
        /// </summary>
        public void Build(bool allowAliasing = false)
        {
            // Y-label

            // IF ShowYaxisLabel set show labels and adjust graph width
            int ylabelWidth = 0;
            var visibility = Visibility.Collapsed;
            if (ShowYaxisLabel)
            {
                // A fixed 48-unit column for the Y-axis labels, used only when ShowYaxisLabel is
                // true.
                ylabelWidth = 48;
                visibility = Visibility.Visible;
            }

            // GridLengthConverter turns "0" or "48" into a pixel GridLength. The null check guards
            // the converter's object return type.
            var resultWidth = new GridLengthConverter().ConvertFromString(ylabelWidth.ToString());
            if (resultWidth != null)
            {
                // A width of 0 still collapses the column even if a binding ignores the Visibility
                // value.
                _model.ColumnYaxisLabelWidth = (GridLength)resultWidth;
            }
            _model.VisibilityYaxis = visibility;

            // Graph
            _graph = GraphController.BuildGraph(
                HeaderTitle,
                0, MaxY,
                HorizontalCellCount,
                VerticalCellCount,
                Colors.Transparent,
                Color.FromArgb(128, 0, 128, 0),
                CanFillGraph
                );
            _graph.DataMaps = DataMaps;
            _graph.ToolTipText = ToolTipText;
            // FindResource throws when the key is missing. The "as" cast only yields null when the
            // resource exists but is not a Style.
            _graph.ToolTipTextBlockStyle = Application.Current.FindResource("ToolTipTextBlockStyle") as Style;
            _graph.SetCursor(Cursors.Hand);

            _grid = new Grid()
            {
                Margin = new Thickness((double)GraphGridMargin),
                Visibility = Visibility.Hidden
            };
            // The cast needs the object from GraphController.BuildGraph to also be a UIElement, or
            // adding it to the Grid throws.
            _grid.Children.Add((UIElement)_graph);

            GraphContainer.Children.Add(_grid);

            // This first pass uses the container's full width; UpdateGraph also subtracts
            // ScrollPadding.
            var width = GraphContainer.ActualWidth;
            var height = GraphContainer.ActualHeight;

            // Passes no completion callback, so this first sizing pass notifies no caller.
            GraphController.UpdateGraph(width, height, _graph, 1, 1, MaxRowCompressionFactor,
                HorizontalCellCount, VerticalCellCount, GraphMargin, allowAliasing, null);

            // Set last, so the flag is only set once the whole build has finished and the Loaded
            // handler will not call Build again.
            _isLoaded = true;
        }

        /// <summary>
        /// Add a new runtime DataMap.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="xaxisLabel"></param>
        /// <param name="yaxisLabel"></param>
        /// <param name="lineColor"></param>
        /// <param name="lineThickness"></param>
        public void AddDataMap(
            string name,
            string xaxisLabel,
            string yaxisLabel,
            Color lineColor,
            double lineThickness)
        {
            // Names are not checked for duplicates. AddDataPoint and GetDataPoints use
            // FirstOrDefault, so the first map with a given name gets all lookups.
            DataMaps.Add(new DataMap(name, 259200)
            {
                XaxisLabel = xaxisLabel,
                YaxisLabel = yaxisLabel,
                GraphLineColor = lineColor,
                GraphLineThickness = lineThickness
            });
        }

        /// <summary>
        /// Add a new data point.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dataPoint"></param>
        public void AddDataPoint(string name, IDataPoint dataPoint)
        {
            // Points for an unknown name are dropped without error.
            var dataMap = DataMaps.FirstOrDefault(p => p.Name == name);
            if (dataMap == null)
            {
                return;
            }

            var dataPoints = dataMap.DataPoints;
            dataPoints.Add(dataPoint);
            // Each call adds exactly one point, so removing the oldest one keeps the count at
            // MaxPoints once that limit is reached. For example, with MaxPoints 3, the fourth
            // point pushes out the first.
            if (dataPoints.Count > dataMap.MaxPoints)
            {
                dataPoints.RemoveAt(0);
            }
        }

        /// <summary>
        /// Does nothing before Build. onUpdateComplete goes straight to GraphController, so it is
        /// not called in that early-return case.
        /// </summary>
        public void UpdateGraph(bool allowAliasing = false, Action onUpdateComplete = null)
        {
            // Important to ensure that the graph is initialized.
            if (_graph == null)
            {
                return;
            }
            
            // Unlike Build's first pass, this leaves room for the vertical scroll bar on the
            // right.
            var width = GraphContainer.ActualWidth - (double)ScrollPadding;
            var height = GraphContainer.ActualHeight;

            // Sizes are rounded up to whole units, so a width of 781.4 is passed as 782.
            GraphController.UpdateGraph( 
                Math.Ceiling(width),
                Math.Ceiling(height),
                _graph, 1, 1, MaxRowCompressionFactor,
                HorizontalCellCount,
                VerticalCellCount,
                GraphMargin,
                allowAliasing,
                onUpdateComplete
                );
        }

        // Dependency property callbacks

        private static void UpdateYAxisLabels(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as HistoricGraphControl;
            if (control == null)
            {
                return;
            }
            // The property is registered as double, so NewValue unboxes without a type check.
            var maxValue = (double)e.NewValue;

            // The "0.###" format drops trailing zeros. For example, MaxY 75 gives "75%" for the
            // top label and "37.5%" for the middle one, while the bottom label is fixed at "0%".
            control._model.MaxYValue = maxValue.ToString("0.###") + "%";
            control._model.MedYValue = ((maxValue / 2d)).ToString("0.###") + "%";
            control._model.MinYValue = "0%";

            // Before Build only the model labels change; Build later reads MaxY directly when it
            // creates the graph.
            if (control._graph != null)
            {
                control._graph.MaxY = maxValue;
            }
        }

        /// <summary>
        /// Get a list of DataPoints from a named DataMap.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public IList<IDataPoint> GetDataPoints(string name)
        {
            // Returns the map's DataPoints as they are, or null when no map has that name, so
            // callers must check for null.
            var dataMap = DataMaps.FirstOrDefault(p => p.Name == name);
            return (dataMap != null) ? dataMap.DataPoints : null;
        }

        public void ShowGraph()
        {
            if (_grid == null)
            {
                return;
            }
            _grid.Visibility = Visibility.Visible;
            // The graph and the rendering message are toggled together, so only one of them is
            // shown at a time.
            HideRenderingMessage();
        }

        /// <summary>
        /// The default message matches RenderingMessage, which ShowRenderingMessage uses when
        /// called without an argument.
        /// </summary>
        public void HideGraph(string message = "Rendering Graph...")
        {
            if (_grid == null)
            {
                return;
            }
            _grid.Visibility = Visibility.Hidden;
            ShowRenderingMessage(message);
        }

        private const string RenderingMessage = "Rendering Graph...";
        /// <summary>
        /// Sets the text before making the element visible.
        /// </summary>
        private void ShowRenderingMessage(string message = RenderingMessage)
        {
            RenderingText.Text = message;
            RenderingText.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Hidden rather than Collapsed, so the text block keeps its layout space.
        /// </summary>
        private void HideRenderingMessage()
        {
            RenderingText.Visibility = Visibility.Hidden;
        }
    }
}
