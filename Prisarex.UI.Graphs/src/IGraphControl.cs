namespace Prisarex.UI.Graphs
{
    /// <summary>
    /// Implemented by LineGraph, where UpdateUI simply calls BuildUI, so both clear and redraw
    /// everything.
    /// </summary>
    public interface IGraphControl
    {
        /// <summary>
        /// Completely rebuilds the user interface by destroying and rebuilding all UI components.
        /// </summary>
        void BuildUI();
        /// <summary>
        /// Completely rebuilds the user interface by destroying and rebuilding all UI components.
        /// </summary>
        void UpdateUI();
        /// <summary>
        /// Drawing Graph paper
        /// </summary>
        void DrawGrid();
    }
}
