// Stand-in for Xceed.Wpf.Toolkit.WatermarkTextBox (Extended WPF Toolkit, not served): a TextBox that shows a hint while empty.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register(nameof(Watermark), typeof(object), typeof(WatermarkTextBox),
                                        new PropertyMetadata(null, (d, e) => ((WatermarkTextBox)d).UpdateWatermark()));

        public object Watermark
        {
            get => GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            UpdateWatermark();
        }

        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            UpdateWatermark();
        }

        protected override void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            UpdateWatermark();
        }

        // The hint is painted as the background while the box is empty and has no focus.
        private void UpdateWatermark()
        {
            if (Watermark == null || !string.IsNullOrEmpty(Text) || IsKeyboardFocused)
            {
                ClearValue(BackgroundProperty);
                return;
            }
            var hint = new TextBlock { Text = Watermark.ToString(), Foreground = Brushes.Gray, Margin = new Thickness(3, 1, 3, 1) };
            Background = new VisualBrush(hint) { AlignmentX = AlignmentX.Left, Stretch = Stretch.None };
        }
    }
}
