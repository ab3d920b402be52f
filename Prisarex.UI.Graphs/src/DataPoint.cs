/*
 * Holds one sample of a series; the graph plots YvaluePercent by the point's index, while CSV
 * export writes Xvalue and Yvalue.
 */
using System;

namespace Prisarex.UI.Graphs
{
	public class DataPoint
	{
		public string Xvalue { get; set; }
		public double Yvalue { get; set; }
		/// <summary>
		/// Scaled against LineGraph.MaxY when plotting.
		/// </summary>
		public double YvaluePercent { get; set; }
		public DateTime TimeStamp { get; set; }

		public DataPoint(string x, double y, double yPercent)
		{
			this.Xvalue = x;
			this.Yvalue = y;
            this.YvaluePercent = yPercent;
		}
        public DataPoint(string x, double y, double yPercent,DateTime stamp)
        {
            this.Xvalue = x;
            this.Yvalue = y;
            this.YvaluePercent = yPercent;
            this.TimeStamp = stamp;
        }

    }
}
