/*
 * Holds one named data series for a graph: its points, line colour and thickness, axis labels,
 * visibility and a cap on the number of points.
 */
namespace Prisarex.UI.Graphs.V2.Models
{
    using System.Collections.Generic;
    using System.Windows.Media;

    /// <summary>
    /// Data Map class
    /// </summary>
    public class DataMap : IDataMap
    {
        /// <summary>
        /// Default Max Points - 3 Days
        /// </summary>
        private const long DefaultMaxPoints = 3 * 24 * 3600;

        /// <summary>
        /// Constructor
        /// </summary>
        public DataMap()
        {
            this.DataPoints = new List<IDataPoint>();
            this.GraphLineColor = Colors.Black;
            this.GraphLineThickness = 1;
            this.IsVisible = true;
            // The default cap is 259,200, which is one point per second for three days.
            this.MaxPoints = DefaultMaxPoints;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="maxDataPoints"></param>
        public DataMap(string name, long maxDataPoints = DefaultMaxPoints)
            : this()
        {
            this.Name = name;
            // Runs after the parameterless constructor, so it replaces only the default cap and
            // keeps the other defaults.
            this.MaxPoints = maxDataPoints;
        }

        public string Name { get; set; }
        public Color GraphLineColor { get; set; }
        public double GraphLineThickness { get; set; }
        public string XaxisLabel { get; set; }
        public string YaxisLabel { get; set; }
        public bool IsVisible { get; set; }
        /// <summary>
        /// The cap is getter-only, so only the constructors can set it.
        /// </summary>
        public long MaxPoints { get; }
        /// <summary>
        /// Starts as an empty list, but the setter can swap in another list.
        /// </summary>
        public IList<IDataPoint> DataPoints { get; set; }
    }
}
