// Stand-in for Xceed.Wpf.Toolkit.ChildWindow (Extended WPF Toolkit, not served): a window drawn inside a panel of its owner.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public enum WindowStartupLocation
    {
        Center,
        Manual
    }

    /// <summary>
    /// Hidden until Show; Close raises Closing (which may cancel), hides the window and raises Closed.
    /// </summary>
    public class ChildWindow : ContentControl
    {
        private WindowStartupLocation _windowStartupLocation = WindowStartupLocation.Manual;

        public event EventHandler<CancelEventArgs> Closing;
        public event EventHandler Closed;

        public ChildWindow()
        {
            Visibility = Visibility.Collapsed;
            // Drawn as a bordered box over the owner's content.
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, SystemColors.WindowBrush);
            border.SetValue(Border.BorderBrushProperty, SystemColors.ActiveBorderBrush);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            border.SetValue(Border.PaddingProperty, new Thickness(8));
            border.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            Template = new ControlTemplate(typeof(ChildWindow)) { VisualTree = border };
        }

        public WindowStartupLocation WindowStartupLocation
        {
            get => _windowStartupLocation;
            set
            {
                _windowStartupLocation = value;
                bool center = value == WindowStartupLocation.Center;
                HorizontalAlignment = center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
                VerticalAlignment = center ? VerticalAlignment.Center : VerticalAlignment.Top;
            }
        }

        public bool IsOpen => Visibility == Visibility.Visible;

        public void Show()
        {
            Visibility = Visibility.Visible;
            Focus();
        }

        public void Close()
        {
            if (!IsOpen)
            {
                return;
            }
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }
            Visibility = Visibility.Collapsed;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
