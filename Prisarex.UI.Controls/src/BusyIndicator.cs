/*
 * Wraps whatever content the control was given in a grid that adds a dimming mask and a centred
 * message above an indeterminate progress bar, shown only while IsBusy is true. OnInitialized
 * builds that grid around the existing content and replaces Content with it. The mask and
 * indicator are bound back to this control's message and brush properties. IsBusy changes reach
 * SetBusyStatus through the property callback, which does nothing until OnInitialized has created
 * the mask and indicator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;


namespace Prisarex.UI.Controls
{
    public sealed class BusyIndicator : ContentControl
    {
        private static readonly Color DefaultForegroundColor = Color.FromRgb(255, 255, 255);
        private static readonly Color DefaultMaskBackgroundColor = Color.FromRgb(51, 51, 51);


        /// <summary>
        /// Both stay null until OnInitialized builds the visual tree, and SetBusyStatus uses that
        /// null state to ignore IsBusy changes made earlier.
        /// </summary>
        private Canvas _mask;
        private Grid _indicatorGrid;


        /// <summary>
        /// The empty default is replaced by the constructor, so a new instance starts with the
        /// "Please Wait..." text.
        /// </summary>
        public static readonly DependencyProperty IndicatorMessageProperty =
            DependencyProperty.Register("IndicatorMessage", typeof(string), typeof(BusyIndicator),
                                        new PropertyMetadata(""));

        public string IndicatorMessage
        {
            get { return (string)GetValue(IndicatorMessageProperty); }
            set { SetValue(IndicatorMessageProperty, value); }
        }


        public static readonly DependencyProperty IndicatorMessageForegroundBrushProperty =
            DependencyProperty.Register("IndicatorMessageForegroundBrush", typeof(SolidColorBrush),
                                        typeof(BusyIndicator),
                                        new PropertyMetadata(null));

        public SolidColorBrush IndicatorMessageForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(IndicatorMessageForegroundBrushProperty); }
            set { SetValue(IndicatorMessageForegroundBrushProperty, value); }
        }


        public static readonly DependencyProperty MaskBackgroundBrushProperty =
            DependencyProperty.Register("MaskBackgroundBrush", typeof(SolidColorBrush), typeof(BusyIndicator),
                                        new PropertyMetadata(null));

        public SolidColorBrush MaskBackgroundBrush
        {
            get { return (SolidColorBrush)GetValue(MaskBackgroundBrushProperty); }
            set { SetValue(MaskBackgroundBrushProperty, value); }
        }


        public static readonly DependencyProperty FadeOutTimeProperty =
            DependencyProperty.Register("FadeOutTime", typeof(int), typeof(BusyIndicator), new PropertyMetadata(1000));

        public int FadeOutTime
        {
            get { return (int)GetValue(FadeOutTimeProperty); }
            set { SetValue(FadeOutTimeProperty, value); }
        }


        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof(bool), typeof(BusyIndicator),
                                        new PropertyMetadata(false, IsBusyPropertyChangedCallback));


        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }


        /// <summary>
        /// Forwards the new bool to the instance. Changes made before initialization are dropped
        /// here and reapplied by OnInitialized.
        /// </summary>
        private static void IsBusyPropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                return;
            }

            if (obj is not BusyIndicator busyIndicator)
            {
                return;
            }

            busyIndicator.SetBusyStatus(Convert.ToBoolean(e.NewValue));
        }


        /// <summary>
        /// Brushes are set as local values so each instance gets its own brush objects, which the
        /// bindings in OnInitialized then read.
        /// </summary>
        public BusyIndicator()
        {
            IndicatorMessage = "Please Wait...";
            IndicatorMessageForegroundBrush = new SolidColorBrush(DefaultForegroundColor);
            MaskBackgroundBrush = new SolidColorBrush(DefaultMaskBackgroundColor);
            IsBusy = false;
        }


        /// <summary>
        /// Content must already hold the element to wrap when this runs: it is copied into the
        /// presenter before Content is overwritten with the new grid.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            Grid grid = new();

            // Reads the current Content before it is replaced on the last step, so the original
            // element ends up inside the presenter.
            ContentPresenter contentPresenter = new() { Content = Content };
            grid.Children.Add(contentPresenter);

            _mask = new Canvas { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch };
            // Binding to this control, not a data context, keeps the mask colour tied to
            // MaskBackgroundBrush whatever DataContext the content has.
            Binding brushBinding = new("MaskBackgroundBrush") { Source = this };
            _mask.SetBinding(BackgroundProperty, brushBinding);
            // The mask sits above the presenter and the indicator (991) above the mask, so the
            // message is not dimmed.
            Panel.SetZIndex(_mask, 990);
            grid.Children.Add(_mask);

            _indicatorGrid = new Grid { Width = 160, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, };
            // Row 0 holds the 22-unit message, row 1 is an 8-unit gap, and row 2 takes the rest
            // for the progress bar.
            _indicatorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });
            _indicatorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8) });
            _indicatorGrid.RowDefinitions.Add(new RowDefinition());

            // This local foreground is overwritten by the binding set below, so the text uses
            // IndicatorMessageForegroundBrush.
            TextBlock textBlock = new() { HorizontalAlignment = HorizontalAlignment.Center, Foreground = new SolidColorBrush(DefaultForegroundColor) };
            Binding contentBindGroup = new("IndicatorMessage") { Source = this };
            textBlock.SetBinding(TextBlock.TextProperty, contentBindGroup);
            Binding foregroundBindGroup = new("IndicatorMessageForegroundBrush") { Source = this };
            textBlock.SetBinding(ForegroundProperty, foregroundBindGroup);
            _indicatorGrid.Children.Add(textBlock);
            Grid.SetRow(textBlock, 0);

            ProgressBar progressBar = new() { IsIndeterminate = true, HorizontalAlignment = HorizontalAlignment.Center, Width = 160, Height = 16 };
            _indicatorGrid.Children.Add(progressBar);
            Grid.SetRow(progressBar, 2);

            Panel.SetZIndex(_indicatorGrid, 991);
            grid.Children.Add(_indicatorGrid);

            Content = grid;

            // Applies the current IsBusy explicitly, because IsBusy changes before this point were
            // skipped while the parts were null.
            SetBusyStatus(IsBusy);
        }


        /// <summary>
        /// Busy shows the mask at 0.7 opacity and the indicator fully opaque. Not busy collapses
        /// both, which takes them out of layout and hit testing, so the wrapped content gets input
        /// again.
        /// </summary>
        private void SetBusyStatus(bool isBusy)
        {
            if (_mask == null || _indicatorGrid == null)
            {
                return;
            }

            _mask.Opacity = isBusy ? 0.7 : 0;
            _mask.Visibility = isBusy ? Visibility.Visible : Visibility.Collapsed;

            _indicatorGrid.Opacity = isBusy ? 1.0 : 0;
            _indicatorGrid.Visibility = isBusy ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
