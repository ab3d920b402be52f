/*
 * Holds one named series of data points for a graph, with its line colour, thickness, axis labels
 * and visibility, defaulting to a visible black line of thickness 1.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace Prisarex.UI.Graphs.Models
{
    public class DataMap : IDataMap, IDataPointExtensions
    {
        /// <summary>
        /// Evaluates to 259,200 and applies when no limit is given.
        /// </summary>
        private const long       DefaultMaxPoints               = 3 * 24 * 60 * 60;
        public        long       MaxPoints                      { get; }
        public        IList<IDataPoint> DataPoints               { get; set; }
        public        string            Name                     { get; set; }
        public        Color             GraphLineColor           { get; set; }
        public        double            GraphLineThickness       { get; set; }
        public        string            XaxisLabel               { get; set; }
        public        string            YaxisLabel               { get; set; }
        public        bool              IsVisible                { get; set; }

        public DataMap()
        {
            DataPoints         = new List<IDataPoint>();
            GraphLineColor     = Colors.Black;
            GraphLineThickness = 1;
            IsVisible          = true;
            MaxPoints          = DefaultMaxPoints;
        }

        /// <summary>
        /// Chains to the parameterless constructor so every default is set first. MaxPoints has no
        /// setter, so only these constructors can assign it.
        /// </summary>
        public DataMap(string name, long maxDataPoints = DefaultMaxPoints) : this()
        {
            Name      = name;
            MaxPoints = maxDataPoints;
        }
    }
}
