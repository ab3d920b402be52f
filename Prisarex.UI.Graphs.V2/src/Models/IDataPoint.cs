/*
 * One sample: an x label, a y value, its percent form and a time stamp.
 */
namespace Prisarex.UI.Graphs.V2.Models
{
    using System;

    public interface IDataPoint
    {
        string Xvalue { get; set; }
        double Yvalue { get; set; }
        double YvaluePercent { get; set; }
        DateTime TimeStamp { get; set; }
    }
}
