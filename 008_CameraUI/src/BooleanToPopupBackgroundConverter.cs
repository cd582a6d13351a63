using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace CameraUI
{
    /// <summary>
    /// Turns the streamer-edition flag into the popup background: true gives the streamer
    /// edition's brush, anything else the standard one.
    /// </summary>
    public class BooleanToPopupBackgroundConverter : IValueConverter
    {
        private static readonly SolidColorBrush StreamerBackground = new SolidColorBrush(Color.FromRgb(0x2B, 0x1F, 0x3D));
        private static readonly SolidColorBrush StandardBackground = new SolidColorBrush(Color.FromRgb(0x2D, 0x2D, 0x30));

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? StreamerBackground : StandardBackground;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
