/*
 * Hosts a set of named vertical progress bars under a header, with a text line and one shared
 * tooltip. Meters are added with Add, and BuildUI then applies the header and text and attaches
 * the tooltip to the meter added last. After that, Update and UpdateTemplate change a meter by
 * name, and UpdateDisplayText and UpdateTooltipContent replace the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.Views
{
    public partial class ProgressMeterControl : UserControl
    {
        /// <summary>
        /// Name and bar pairs in the order added. Names are not checked for uniqueness, and lookups
        /// use the first match.
        /// </summary>
        private readonly List<Tuple<string, ProgressBar>> _progressMeters;
        private readonly TextBlock _tbkTooltip;
        
        #region Header Properties

        public string HeaderTitle { get; set; }
        public string InitialText { get; set; }

        #endregion

        public ProgressMeterControl()
        {
            InitializeComponent();
            _progressMeters = new List<Tuple<string, ProgressBar>>();
            _tbkTooltip = new TextBlock();
        }

        public void BuildUI()
        {
            // assign header title
            if (!string.IsNullOrEmpty(HeaderTitle))
            {
                grpParent.Header = HeaderTitle;
            }

            // assign initial text
            tbkPrgText.Text = InitialText;

            // add tooltip default
            if (_progressMeters.Any())
            {
                // Only the most recently added meter gets the tooltip. Its content is the shared
                // _tbkTooltip, so UpdateTooltipContent can change it later without rebuilding.
                // FindResource throws if no ToolTipStyle resource is found.
                var pm = _progressMeters[_progressMeters.Count - 1].Item2;
                ToolTipService.SetShowDuration(pm, 1440000);
                _tbkTooltip.Style = (Style)Application.Current.FindResource("ToolTipStyle");
                var tooltip = new ToolTip {Content = _tbkTooltip};
                pm.ToolTip = tooltip;
            }
            else
            {
                // At least one Add call must come before BuildUI.
                throw new Exception("ProgressMeterControl must have at least one Progress Meter added!");
            }
        }
        
        public void Add(string name, double width, double height, double initialValue, ControlTemplate template)
        {
            var pm = new ProgressBar
            {
                Width = width,
                Height = height,
                Value = initialValue,
                Template = template,
                Orientation = Orientation.Vertical,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Stretch,
                Cursor = Cursors.Hand
            };

            ParentGrid.Children.Add(pm);
            // Every meter is placed in row 1 of ParentGrid.
            Grid.SetRow(pm, 1);
            _progressMeters.Add(new Tuple<string, ProgressBar>(name, pm));
        }
        
        public void Update(string name, double value)
        {
            // lookup in list
            var meters = _progressMeters.Where(p => p.Item1 == name).ToList();
            // Unknown names are ignored silently.
            if (meters.Any())
            {
                // fetch control
                var pm = meters[0].Item2;
                // assign value
                if (double.IsNaN(value) || double.IsInfinity(value)) return;
                // NaN and infinite values are dropped above and leave the previous value. Add sets
                // no Minimum or Maximum, so other values are coerced into the bar's default 0 to
                // 100 range.
                pm.Value = value;
            }
        }

        public void UpdateTemplate(string name, ControlTemplate template)
        {
            // lookup in list
            var meters = _progressMeters.Where(p => p.Item1 == name).ToList();
            if (meters.Any())
            {
                // fetch control
                var pm = meters[0].Item2;
                // assign template
                pm.Template = template;
            }
        }

        public void UpdateDisplayText(string content)
        {
            tbkPrgText.Text = content;
        }

        public void UpdateTooltipContent(string content)
        {
            _tbkTooltip.Text = content;
        }
    }
}
