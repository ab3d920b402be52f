/*
 * Describes a named series and its display settings, on top of the point list and cap it inherits.
 */
namespace Prisarex.UI.Graphs.V2.Models
{
    using System.Windows.Media;

    public interface IDataMap : IDataPointExtensions
    {
        string Name { get; set; }
        Color GraphLineColor { get; set; }
        double GraphLineThickness { get; set; }
        string XaxisLabel { get; set; }
        string YaxisLabel { get; set; }
        bool IsVisible { get; set; }
    }
}
