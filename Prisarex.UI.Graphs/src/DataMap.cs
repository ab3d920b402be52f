/*
 * Describes one plotted series for LineGraph: its points in order, the stroke color and thickness
 * of its segments, axis labels that become CSV headers, and a visibility flag.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace Prisarex.UI.Graphs
{
    public class DataMap
    {
        private List<DataPoint> _dataPoints = new List<DataPoint>();
        public List<DataPoint> DataPoints { get { return _dataPoints; } set { _dataPoints = value; } }

        private Color _graphLineColor = Colors.Black;
        public Color GraphLineColor { get { return _graphLineColor; } set { _graphLineColor = value; } }

        private double _graphLineThickness = 1.0;
        public double GraphLineThickness { get { return _graphLineThickness; } set { _graphLineThickness = value; } }

        public string XaxisLabel { get; set; }
        public string YaxisLabel { get; set; }

        private bool _isVisible = true;
        /// <summary>
        /// Hidden series are skipped when drawing but still exported to CSV.
        /// </summary>
        public bool IsVisible { get { return _isVisible; } set { _isVisible = value; } }

    }
}
