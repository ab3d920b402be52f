/*
 * Gives a replaceable list of points together with a read-only cap on their number.
 */
namespace Prisarex.UI.Graphs.V2.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Data Point Extensions
    /// </summary>
    public interface IDataPointExtensions
    {
        long MaxPoints { get; }
        IList<IDataPoint> DataPoints { get; set; }
    }
}
