/*
 * Plain value holder for one graph point: an x value as text, a raw y value, the same value as a
 * percentage and an optional time stamp.
 */
using System;

namespace Prisarex.UI.Graphs.Models
{
    public class DataPoint : IDataPoint
    {
        public string   Xvalue         { get; set; }
        public double   Yvalue         { get; set; }
        public double   YvaluePercent  { get; set; }
        public DateTime TimeStamp      { get; set; }

        /// <summary>
        /// TimeStamp stays at default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public DataPoint(string x, double y, double yPercent)
        {
            Xvalue        = x;
            Yvalue        = y;
            YvaluePercent = yPercent;
        }

        public DataPoint(string x, double y, double yPercent, DateTime stamp)
        {
            Xvalue        = x;
            Yvalue        = y;
            YvaluePercent = yPercent;
            TimeStamp     = stamp;
        }
    }
}
