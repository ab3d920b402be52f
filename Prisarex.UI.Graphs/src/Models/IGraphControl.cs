/*
 * Operations a graph control offers: building and redrawing its UI, setting size, cursor and
 * margin, drawing its grid, and adding a point to a named series.
 */
using System.Windows;
using System.Windows.Input;

namespace Prisarex.UI.Graphs.Models
{
    public interface IGraphControl
    {
        void BuildUI();
        void UpdateUI(bool allowAliasing = true);
        void SetWidth(double width);
        void SetHeight(double height);
        void SetCursor(Cursor cursor);
        void SetMargin(Thickness margin);
        void DrawGrid(bool allowAliasing = true);
        void AddDataPoint(string name, IDataPoint dataPoint);
    }
}
