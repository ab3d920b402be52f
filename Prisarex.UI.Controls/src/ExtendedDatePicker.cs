/*
 * Makes Tab, without Shift, open the calendar drop-down and then move focus to the next element
 * once that calendar closes. A flag records that the drop-down was opened by Tab, so closing it in
 * other ways leaves focus where it is. Shift+Tab and other keys pass through untouched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Prisarex.UI.Controls
{
    public class ExtendedDatePicker : DatePicker
    {
        /// <summary>
        /// Set by a forward Tab and cleared on the next calendar close, so only that close moves
        /// focus.
        /// </summary>
        private bool _tabInvoked;


        public ExtendedDatePicker()
        {
            _tabInvoked = false;

            PreviewKeyDown += DatePickerPreviewKeyDown;
            CalendarClosed += DatePickerCalendarClosed;

            IsTabStop = true;
        }


        private void DatePickerPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is not DatePicker datePicker)
            {
                return;
            }

            if (e.Key != Key.Tab || (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                return;
            }

            _tabInvoked = true;

            datePicker.IsDropDownOpen = true;
        }


        private void DatePickerCalendarClosed(object sender, RoutedEventArgs e)
        {
            if (!_tabInvoked)
            {
                return;
            }

            _tabInvoked = false;

            ((UIElement)Keyboard.FocusedElement)?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
    }
}
