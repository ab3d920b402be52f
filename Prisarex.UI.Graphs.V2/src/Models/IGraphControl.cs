/*
 * Lists the operations a graph view offers: building and redrawing itself, setting size, cursor
 * and margin, drawing its grid, and adding a point to a series chosen by name.
 */
namespace Prisarex.UI.Graphs.V2.Models
{
    using System.Windows;
    using System.Windows.Input;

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
