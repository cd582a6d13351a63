using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace UIResources
{
    /// <summary>
    /// Foreground of a setting's text: dark while the setting is on, the same grey as a setting
    /// that cannot be changed while it is off.
    /// </summary>
    public class BooleanToSettingTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)value)
            {
                return new SolidColorBrush(Color.FromArgb(255, 28, 41, 49));
            }

            return new SolidColorBrush(Color.FromArgb(255, 143, 160, 174));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
