/*
 * Maps a log entry type to the path of its icon for data binding; the mapping works one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Models.ValueConverters
{
    public class LogEntryTypeConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The paper icon is the fallback for a null value and for any LogEntryType member not
            // listed below.
            var img = "/Assets/images/icons/paper.ico";
            if (value != null)
            {
                // A non-null value that is not a LogEntryType throws an invalid cast, so the
                // binding must pass the enum itself.
                var val = (Enums.LogEntryType)value;
                switch (val)
                {
                    case Enums.LogEntryType.Connected:
                        img = "/Assets/images/icons/connect-32.png";
                        break;
                    case Enums.LogEntryType.Disconnected:
                        img = "/Assets/images/icons/disconnect-32.png";
                        break;
                    case Enums.LogEntryType.Error:
                        img = "/Assets/images/icons/Actions-flag-red-icon.png";
                        break;
                    case Enums.LogEntryType.Information:
                        img = "/Assets/images/icons/Actions-flag-green-icon.png";
                        break;
                    case Enums.LogEntryType.Warning:
                        img = "/Assets/images/icons/Actions-flag-yellow-icon.png";
                        break;
                }
            }
            return img;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only source-to-target binding is supported; a binding that tries to write back fails
            // here.
            throw new NotSupportedException();
        }
    }
}
