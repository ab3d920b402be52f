namespace Prisarex.UI.Graphs.V2.Views
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;


    public partial class ProgressMeterControl
    {
        #region Private Members

        /// <summary>
        /// Set once Build has run, so later Loaded events do not add the same bars a second time.
        /// Loaded is raised again each time the control re-enters the visual tree.
        /// </summary>
        private bool _isLoaded;

        public static readonly DependencyProperty HeaderTitleProperty =
            DependencyProperty.Register("HeaderTitle", typeof (string), typeof (ProgressMeterControl),
                                        new PropertyMetadata("My Meter"));

        public static readonly DependencyProperty ProgressTextProperty =
            DependencyProperty.Register("ProgressText", typeof (string), typeof (ProgressMeterControl),
                                        new PropertyMetadata(""));

        public static readonly DependencyProperty ToolTipTextProperty =
            DependencyProperty.Register("ToolTipText", typeof(string), typeof(ProgressMeterControl), new PropertyMetadata(""));

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the header title.
        /// </summary>
        /// <value>
        /// The header title.
        /// </value>
        public string HeaderTitle
        {
            get { return (string) GetValue(HeaderTitleProperty); }
            set { SetValue(HeaderTitleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the progress text.
        /// </summary>
        /// <value>
        /// The progress text.
        /// </value>
        public string ProgressText
        {
            get { return (string) GetValue(ProgressTextProperty); }
            set { SetValue(ProgressTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the tool tip text.
        /// </summary>
        /// <value>
        /// The tool tip text.
        /// </value>
        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the progress meters.
        /// </summary>
        /// <value>
        /// The progress meters.
        /// </value>
        public List<ProgressBar> ProgressMeters { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressMeterControl" /> class.
        /// </summary>
        public ProgressMeterControl()
        {
            ProgressMeters = new List<ProgressBar>();
            // Subscribed before InitializeComponent. Build runs on the first Loaded only.
            Loaded += (d, e) => { if (!_isLoaded) Build(); };
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the control's progress bars.
        /// </summary>
        public void Build()
        {
            // Bars put into ProgressMeters directly are placed in the grid here. The grid has no
            // rows or columns, so all bars share its single cell and overlap.
            foreach (var progressMeter in ProgressMeters)
            {
                if (!ProgressBarGrid.Children.Contains(progressMeter))
                    ProgressBarGrid.Children.Add(progressMeter);
            }

            _isLoaded = true;
        }

        /// <summary>
        /// Adds the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <param name="template">The template.</param>
        public void Add(string name, double width, double height, double initialValue, ControlTemplate template)
        {
            // The name lives in Tag, and Update and UpdateTemplate find bars by comparing
            // Tag.ToString() with it. Duplicate names are allowed, but lookups only ever reach the
            // first one. Each bar is centred horizontally in the shared cell.
            var p = new ProgressBar
            {
                Tag = name,
                Width = width,
                Height = height,
                Value = initialValue,
                Template = template,
                Orientation = Orientation.Vertical,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Stretch,
                Cursor = Cursors.Hand
            };

            // Add puts the bar in the grid at once, without waiting for Build.
            ProgressBarGrid.Children.Add(p);
            ProgressMeters.Add(p);
        }

        /// <summary>
        /// Updates the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void Update(string name, double value)
        {
            // Unknown names are ignored.
            var meter = ProgressMeters.FirstOrDefault(p => p.Tag != null && (p.Tag.ToString() == name));

            if (meter == null)
                return;

            // Infinite and NaN values are dropped because RangeBase rejects them for Value. Finite values
            // outside Minimum to Maximum (0 to 100 by default) are coerced into that range.
            if (double.IsInfinity(value) || double.IsNaN(value))
                return;

            meter.Value = value;
        }

        /// <summary>
        ///     Updates the Control Template of the given bar if found. If more than one match is found, only the top most match is used.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="template">The template.</param>
        public void UpdateTemplate(string name, ControlTemplate template)
        {
            // An unknown name leaves every bar unchanged.
            var meter = ProgressMeters.FirstOrDefault(p => p.Tag != null && (p.Tag.ToString() == name));

            if (meter == null)
                return;

            meter.Template = template;
        }

        #endregion
    }
}
