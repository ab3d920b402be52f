namespace Prisarex.UI.Graphs.V2.Models
{
    using System;

    /// <summary>
    /// Data Point class
    /// </summary>
    public class DataPoint : IDataPoint
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataPoint(string x, double y, double yPercent)
        {
            // This constructor leaves TimeStamp at default(DateTime), DateTime.MinValue.
            this.Xvalue = x;
            this.Yvalue = y;
            // The percent is stored as passed, not derived from y, so the caller keeps the two
            // consistent.
            this.YvaluePercent = yPercent;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DataPoint(string x, double y, double yPercent, DateTime stamp)
        {
            this.Xvalue = x;
            this.Yvalue = y;
            this.YvaluePercent = yPercent;
            // Use this constructor when the point must carry its own creation time.
            this.TimeStamp = stamp;
        }

        /// <summary>
        /// Gets and Sets the X value
        /// </summary>
        public string Xvalue { get; set; }

        /// <summary>
        /// Gets and Sets the Y value
        /// </summary>
        public double Yvalue { get; set; }

        /// <summary>
        /// Gets and Sets the Y value percent
        /// </summary>
        public double YvaluePercent { get; set; }

        /// <summary>
        /// Gets and Sets the time of creation
        /// </summary>
        public DateTime TimeStamp { get; set; }
    }
}
