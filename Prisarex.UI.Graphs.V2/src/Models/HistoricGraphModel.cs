namespace Prisarex.UI.Graphs.V2.Models
{
    using System.Windows;
    using Prisarex.Extensions.MVVM.V2.Models;

    /// <summary>
    /// Graph Model class
    /// </summary>
    public class HistoricGraphModel : ModelBase, IHistoricGraphModel
    {
        /// <summary>
        /// Gets and sets the max y value
        /// </summary>
        private string _maxYValue;
        /// <summary>
        /// Gets and Sets the max Y Value
        /// </summary>
        public string MaxYValue
        {
            get => this._maxYValue;
            set => NotifyOfChange(value, ref this._maxYValue);
        }

        /// <summary>
        /// Gets and sets the mid Y value
        /// </summary>
        private string _medYValue;

        /// <summary>
        /// Gets and Sets the Median Y Value
        /// </summary>
        public string MedYValue
        {
            get => this._medYValue;
            set => NotifyOfChange(value, ref this._medYValue);
        }

        /// <summary>
        /// Gets and Sets the Min Y Value
        /// </summary>
        private string _minYValue;

        /// <summary>
        /// Gets and Sets the Min Y Value
        /// </summary>
        public string MinYValue
        {
            get => this._minYValue;
            set => NotifyOfChange(value, ref this._minYValue);
        }

        /// <summary>
        /// Gets and Sets the column of the Y axis value label.
        /// </summary>
        private GridLength _columnYaxisLabelWidth = (GridLength)new GridLengthConverter().ConvertFromString("0");

        /// <summary>
        /// Gets and sets the column of the Y axis value label.
        /// </summary>
        public GridLength ColumnYaxisLabelWidth
        {
            // Starts as a zero-pixel column while the axis starts Collapsed, so Y labels take no
            // space until a caller widens the column and shows the axis.
            get => this._columnYaxisLabelWidth;
            set => NotifyOfChange(value, ref this._columnYaxisLabelWidth);
        }

        /// <summary>
        /// Gets and sets the visibility of the y axis.
        /// </summary>
        private Visibility _visibilityYaxis = Visibility.Collapsed;

        /// <summary>
        /// Gets and Sets the Y Axis Visibility
        /// </summary>
        public Visibility VisibilityYaxis
        {
            get => this._visibilityYaxis;
            set => NotifyOfChange(value, ref this._visibilityYaxis);
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public HistoricGraphModel()
        {
            // Fields are set directly, skipping NotifyOfChange, because nothing is bound yet. The
            // defaults label a percent scale: top 100%, middle 50%, bottom 0%.
            _maxYValue = "100%";
            _medYValue = "50%";
            _minYValue = "0%";
        }
    }
}
