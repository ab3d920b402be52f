/*
 * Contract for one graph point: a text x value, a y value, its percentage form and a time stamp.
 */
using System;

namespace Prisarex.UI.Graphs.Models
{
    public interface IDataPoint
    {
        string   Xvalue        { get; set; }
        double   Yvalue        { get; set; }
        double   YvaluePercent { get; set; }
        DateTime TimeStamp     { get; set; }
    }
}
