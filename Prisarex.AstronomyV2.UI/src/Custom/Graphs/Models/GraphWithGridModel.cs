/*
 * Bundles a line graph with its tooltip text block and hosting grid, so the CPU control can place,
 * update and show each graph as one unit.
 */
using System.Windows.Controls;
using Prisarex.UI.Graphs;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.Models
{
    public class GraphWithGridModel
    {
        public int Index { get; set; }
        public LineGraph Graph { get; set; }
        public TextBlock GraphToolTipText { get; set; }
        public Grid Grid { get; set; }

        public GraphWithGridModel()
        {
            Index = -1;
        }
    }
}
