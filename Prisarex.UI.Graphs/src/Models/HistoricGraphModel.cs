/*
 * Bindable state for a historic graph's y axis: three text labels plus the width and visibility of
 * the label column. Each setter passes its backing field by ref to ModelBase's NotifyOfChange.
 */
using Prisarex.Extensions.MVVM.Models;
using System.Windows;

namespace Prisarex.UI.Graphs.Models
{
    public class HistoricGraphModel : ModelBase, IHistoricGraphModel
    {
        private string _maxYValue;
        public string MaxYValue { get => _maxYValue; set => NotifyOfChange(value, ref _maxYValue); }

        private string _medYValue;
        public string MedYValue { get => _medYValue; set => NotifyOfChange(value, ref _medYValue); }

        private string _minYValue;
        public string MinYValue { get => _minYValue; set => NotifyOfChange(value, ref _minYValue); }

        /// <summary>
        /// Converting "0" gives a zero-pixel column, so with the Collapsed default below the label
        /// column starts hidden.
        /// </summary>
        private GridLength _columnYaxisLabelWidth = (GridLength)new GridLengthConverter().ConvertFromString("0");
        public GridLength ColumnYaxisLabelWidth { get => _columnYaxisLabelWidth; set => NotifyOfChange(value, ref _columnYaxisLabelWidth); }

        private Visibility _visibilityYaxis = Visibility.Collapsed;
        public Visibility VisibilityYaxis { get => _visibilityYaxis; set => NotifyOfChange(value, ref _visibilityYaxis); }

        /// <summary>
        /// Writes the backing fields directly rather than through the setters, so these 100%, 50%
        /// and 0% defaults bypass NotifyOfChange.
        /// </summary>
        public HistoricGraphModel()
        {
            _maxYValue = "100%";
            _medYValue = "50%";
            _minYValue = "0%";

        }
    }
}
