using System.Windows;

namespace Prisarex.UI.Graphs.Models
{
    /// <summary>
    /// Y-axis label texts, plus the column width and visibility used to show them.
    /// </summary>
    public interface IHistoricGraphModel
    {
        string MaxYValue { get; set; }
        string MedYValue { get; set; }
        string MinYValue { get; set; }

        GridLength ColumnYaxisLabelWidth { get; set; }
        Visibility VisibilityYaxis { get; set; }
    }
}
