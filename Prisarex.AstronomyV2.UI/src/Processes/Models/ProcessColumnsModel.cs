/*
 * Describes one column of a process grid as a plain settable record: header text and tooltip, a
 * WPF Binding for cell values, a sort member path, width, element and header styles, and two
 * visibility flags. Its only logic is the default set in its constructor.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using Prisarex.Extensions;
using Prisarex.UI.Graphs.Graphs;
using Prisarex.UI.Graphs.Graphs.UsageEllipse;

using Prisarex.AstronomyV2.WMI;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Models
{
    public class ProcessColumnsModel
    {
        // PROPERTIES
        #region public object DependentObject { get; set; }
        public object DependentObject { get; set; }
        #endregion

        #region public string[] DependentProperties { get; set; }
        public string[] DependentProperties { get; set; }
        #endregion

        #region public string Title { get; set; }
        public string Title { get; set; }
        #endregion

        #region public string Tooltip { get; set; }
        public string Tooltip { get; set; }
        #endregion

        #region public Binding Binding { get; set; }
        /// <summary>
        /// The Binding is stored as given, and nothing in this class sets its path or source, so
        /// the caller must configure it.
        /// </summary>
        public Binding Binding { get; set; }
        #endregion

        #region public string SortMemberPath { get; set; }
        public string SortMemberPath { get; set; }
        #endregion

        #region public int Width { get; set; }
        /// <summary>
        /// Width is an int with no initializer, so a column left unset has width 0.
        /// </summary>
        public int Width { get; set; }
        #endregion

        #region public Style ElementStyle { get; set; }
        public Style ElementStyle { get; set; }
        #endregion

        #region public Style HeaderStyle { get; set; }
        public Style HeaderStyle { get; set; }
        #endregion

        #region public bool IsDefaultViewable { get; set; }
        /// <summary>
        /// The constructor leaves this alone, so it stays false unless the caller sets it.
        /// </summary>
        public bool IsDefaultViewable { get; set; }
        #endregion

        #region public bool CanHide { get; set; }
        public bool CanHide { get; set; }
        #endregion

        // CONSTRUCTOR
        public ProcessColumnsModel()
        {
            // Columns start hideable unless the caller clears this after construction; the other
            // bool property otherwise keeps the default false.
            CanHide = true;
        }
    }
}
