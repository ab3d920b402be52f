/*
 * Holds the y-axis state of a historic graph as bindable properties: three label strings for the
 * top, middle and bottom of the axis, the width of the label column, and whether the axis is
 * shown. Each setter passes its field by reference to SetValue from ModelBase, along with the
 * property's own name as a string, so renaming a property means changing that string too. A new
 * instance starts with percentage labels and a hidden, zero-width label column.
 */
using System.Windows;
using Prisarex.Extensions.MVVM.Commands;
using Prisarex.Extensions.MVVM.Events;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.ViewModels
{
    public class HistoricGraphViewModel : ModelBase
    {

        /// <summary>
        /// Labels default to a 0 to 100 percent scale. Callers may replace them with any text,
        /// which is never parsed here.
        /// </summary>
        public HistoricGraphViewModel()
        {
            this._maxYValue = "100%";
            this._medYValue = "50%";
            this._minYValue = "0%";
        }

        private string _maxYValue;
        private string _medYValue;
        private string _minYValue;
        /// <summary>
        /// Parsed from "0", this is a zero-pixel column, so the labels take no room until a wider
        /// length is set along with VisibilityYaxis.
        /// </summary>
        private GridLength _columnYaxisLabelWidth = (GridLength)new GridLengthConverter().ConvertFromString("0");
        private Visibility _visibilityYaxis = Visibility.Collapsed;


        public string MaxYValue
        {
            get
            {
                return this._maxYValue;
            }
            set
            {
                SetValue("MaxYValue", ref this._maxYValue, ref value);
            }
        }

        public string MedYValue
        {
            get
            {
                return this._medYValue;
            }
            set
            {
                SetValue("MedYValue", ref this._medYValue, ref value);
            }
        }

        public string MinYValue
        {
            get
            {
                return this._minYValue;
            }
            set
            {
                SetValue("MinYValue", ref this._minYValue, ref value);
            }
        }

        public GridLength ColumnYaxisLabelWidth
        {
            get
            {
                return this._columnYaxisLabelWidth;
            }
            set
            {
                SetValue("ColumnYaxisLabelWidth", ref this._columnYaxisLabelWidth, ref value);

            }
        }

        public Visibility VisibilityYaxis
        {
            get
            {
                return this._visibilityYaxis;
            }
            set
            {
                SetValue("VisibilityYaxis", ref this._visibilityYaxis, ref value);
            }
        }  

    }

}
