/*
 * A WPF user control that shows a label, a value and an info image whose tooltip style is
 * configurable, with all of these exposed as dependency properties for binding. Two integer width
 * properties drive the widths of the control's label and data grid columns. Their change callbacks
 * turn the number into a GridLength, where zero means star sizing, and write it to columns named
 * in the markup. Change callbacks do not run for default values, so the columns keep their markup
 * widths until a width property is actually set.
 */
namespace Prisarex.AstronomyV2.UI.Controls.Custom.InfoIconAndData.Views
{
    #region [ Using Directives ]
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    #endregion

    public partial class InfoIconAndDataControl : UserControl
    {
        public InfoIconAndDataControl()
        {
            // Builds the markup tree, including the columnLabel and columnData fields that the
            // width callbacks write to.
            this.InitializeComponent();
        }

        #region [ Properties ]

        private const int ColumnLabelWidthDefault = 120;
        /// <summary>
        /// Width for the Label column.
        /// </summary>
        [
            Category("Common Properties"),
            DefaultValue(ColumnLabelWidthDefault),
            Description("Width for the Label column.")
        ]
        public int ColumnLabelWidth
        {
            get
            {
                return (int)this.GetValue(ColumnLabelWidthProperty);
            }
            set
            {
                this.SetValue(ColumnLabelWidthProperty, value);
            }
        }

        /// <summary>
        /// Dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnLabelWidthProperty =
            DependencyProperty.Register(
                "ColumnLabelWidth",
                typeof(int),
                typeof(InfoIconAndDataControl),
                new UIPropertyMetadata(ColumnLabelWidthDefault, ColumnLabelWidthChangedCallback));

        /// <summary>
        /// Runs after ColumnLabelWidth changes and mirrors the new number onto the label column's
        /// width.
        /// </summary>
        private static void ColumnLabelWidthChangedCallback(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // The number is converted through its text form so one GridLengthConverter call
            // handles both pixel and star cases; for example 120 becomes "120", a fixed 120-pixel
            // column.
            string gridLengthValue = e.NewValue.ToString();
            // Zero is mapped to "*", so the column fills the space left over instead of collapsing
            // to nothing.
            if ((int)e.NewValue == 0)
            {
                gridLengthValue = "*";
            }

            // The property is registered only on this type, so the cast normally succeeds; the
            // null check just skips anything else.
            InfoIconAndDataControl label = d as InfoIconAndDataControl;
            if (label != null)
            {
                // The converter returns a boxed GridLength, which is unboxed below only when a
                // value comes back.
                object temp = (new GridLengthConverter()).ConvertFromString(
                    gridLengthValue);

                if (temp != null)
                {
                    label.columnLabel.Width = (GridLength)temp;
                }
            }
        }

        private const int ColumnDataWidthDefault = 160;
        /// <summary>
        /// Width for the Data column.
        /// </summary>
        [
            Category("Common Properties"),
            DefaultValue(ColumnDataWidthDefault),
            Description("Width for the Data column.")
        ]
        public int ColumnDataWidth
        {
            get
            {
                return (int)this.GetValue(ColumnDataWidthProperty);
            }
            set
            {
                this.SetValue(ColumnDataWidthProperty, value);
            }
        }

        /// <summary>
        /// Dependency property.
        /// </summary>
        public static DependencyProperty ColumnDataWidthProperty =
            DependencyProperty.Register(
                "ColumnDataWidth",
                typeof(int),
                typeof(InfoIconAndDataControl),
                new UIPropertyMetadata(ColumnDataWidthDefault, ColumnDataWidthChangedCallback));

        /// <summary>
        /// Same mapping as the label column callback, applied to the data column; 160 gives a
        /// 160-pixel column and 0 gives star sizing.
        /// </summary>
        private static void ColumnDataWidthChangedCallback(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            string gridLengthValue = e.NewValue.ToString();
            if ((int)e.NewValue == 0)
            {
                gridLengthValue = "*";
            }

            InfoIconAndDataControl label = d as InfoIconAndDataControl;
            if (label != null)
            {
                object temp = (new GridLengthConverter()).ConvertFromString(
                    gridLengthValue);

                if (temp != null)
                {
                    label.columnData.Width = (GridLength)temp;
                }
            }
        }

        public Style ImageToolTipStyle
        {
            get
            {
                return (Style)this.GetValue(ImageToolTipStyleProperty);
            }

            set
            {
                this.SetValue(ImageToolTipStyleProperty, value);
            }
        }

        /// <summary>
        /// The default style is looked up once, when the type is first used, so Application.Current
        /// must exist and hold an "imageTip" resource by then; FindResource throws if the key is
        /// missing, and a style that is not a Style becomes null.
        /// </summary>
        public static readonly DependencyProperty ImageToolTipStyleProperty =
            DependencyProperty.Register(
                "ImageToolTipStyle",
                typeof(Style),
                typeof(InfoIconAndDataControl),
                new UIPropertyMetadata(Application.Current.FindResource("imageTip") as Style));

        /// <summary>
        /// Text the markup can show for the info image; it defaults to an empty string.
        /// </summary>
        public string Description
        {
            get
            {
                return (string)this.GetValue(DescriptionProperty);
            }

            set
            {
                this.SetValue(DescriptionProperty, value);
            }
        }

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(
                "Description",
                typeof(string),
                typeof(InfoIconAndDataControl),
                new UIPropertyMetadata(""));

        /// <summary>
        /// Caption text shown beside the value; it defaults to an empty string, not null.
        /// </summary>
        public string Label
        {
            get
            {
                return (string)this.GetValue(LabelProperty);
            }

            set
            {
                this.SetValue(LabelProperty, value);
            }
        }

        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(
                "Label",
                typeof(string),
                typeof(InfoIconAndDataControl),
                new UIPropertyMetadata(""));

        /// <summary>
        /// Data text for the second column; it is stored as a string, so callers format numbers
        /// before setting it.
        /// </summary>
        public string Value
        {
            get
            {
                return (string)this.GetValue(ValueProperty);
            }

            set
            {
                this.SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Like Label and Description, this has no change callback; the markup picks up changes
        /// through binding.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value",
                typeof(string),
                typeof(InfoIconAndDataControl),
                new UIPropertyMetadata(""));

        #endregion [ Properties ]
    }
}
