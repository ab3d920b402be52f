/*
 * Contract for a graph series: its name, line styling, axis labels and visibility, with the point
 * list and point limit inherited from IDataPointExtensions.
 */
using System.Windows.Media;

namespace Prisarex.UI.Graphs.Models
{
    public interface IDataMap : IDataPointExtensions
    {
        string Name               { get; set; }
        Color  GraphLineColor     { get; set; }
        double GraphLineThickness { get; set; }
        string XaxisLabel         { get; set; }
        string YaxisLabel         { get; set; }
        bool   IsVisible          { get; set; }
    }
}
