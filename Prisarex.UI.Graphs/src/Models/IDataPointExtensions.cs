/*
 * Contract for a list of points paired with a read-only maximum point count.
 */
using System.Collections.Generic;

namespace Prisarex.UI.Graphs.Models
{
    public interface IDataPointExtensions
    {
        long                        MaxPoints  { get; }
        IList<IDataPoint>           DataPoints { get; set; }
    }
}
