/*
 * Holds the label texts for the top, middle and bottom y values, and the width and visibility of
 * their column.
 */
namespace Prisarex.UI.Graphs.V2.Models
{
    using System.Windows;

    public interface IHistoricGraphModel
    {
        string MaxYValue { get; set; }
        string MedYValue { get; set; }
        string MinYValue { get; set; }
        GridLength ColumnYaxisLabelWidth { get; set; }
        Visibility VisibilityYaxis { get; set; }
    }
}
