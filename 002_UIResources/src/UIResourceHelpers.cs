/*
 * Holds small WPF helpers: a clipboard copy that retries, a multi-value converter choosing a
 * foreground from three flags, and a converter that binds an enum property to a group of radio
 * buttons.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace UIResources
{
    /// <summary>
    /// Inside this namespace this class hides System.Windows.Clipboard, which is why the call below
    /// is fully qualified.
    /// </summary>
    class Clipboard
    {
        public static void CopyToClipboard(string text)
        {                        
            // Up to 10 tries 10 ms apart, because the clipboard may be held open elsewhere;
            // failures are swallowed.
            for (int i = 0; i < 10; ++i)
            {
                try
                {
                    System.Windows.Clipboard.SetData(DataFormats.UnicodeText, text);
                    break;
                }
                catch
                {
                }

                System.Threading.Thread.Sleep(10);
            }
        }
    }

    public class MultiBooleanToForegroundConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If any binding is unset, a fixed default brush is returned; otherwise the values are
            // read as [0] global checked, [1] resource checked, [2] inherited, so at least three
            // are expected.
            if (values.FirstOrDefault(v => v == DependencyProperty.UnsetValue) != null)
            {
                return new SolidColorBrush(Color.FromArgb(255, 28, 41, 49));
            }

            BooleanToSettingTextConverter converter = new BooleanToSettingTextConverter();
            bool globalChecked = (bool)values[0];
            bool resourceChecked = (bool)values[1];
            bool isInherited = (bool)values[2];

            // For example, global false, inherited true and resource true is passed on to
            // BooleanToSettingTextConverter with true; global true, or any non-inherited setting,
            // gives the fixed grey brush.
            if (globalChecked || (!isInherited))
            {
                return new SolidColorBrush(Color.FromArgb(255, 143, 160, 174));
            }
            else
            {
                return converter.Convert(resourceChecked, targetType, parameter, culture);
            }
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Binds an enum property to radio buttons; the converter parameter names the enum member a radio button stands for.
    /// </summary>
    public class EnumBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For example, value Mode.Fast with parameter "Fast" gives true and with "Slow" gives
            // false; a missing parameter or an undefined enum value gives UnsetValue.
            string enumString = parameter as string;
            if (enumString == null)
                return DependencyProperty.UnsetValue;

            else if (Enum.IsDefined(value.GetType() , value) == false)
                return DependencyProperty.UnsetValue;

            else
                return Enum.Parse(value.GetType(), enumString).Equals(value);
        }

        /// <summary>
        /// An unchecked button returns UnsetValue, so the source keeps the member set by the
        /// checked button; with no parameter the bool is ignored and "0" is parsed as the numeric
        /// value 0.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string enumString = parameter as string;
            bool boolean = (bool)value;

            if (enumString == null)
            {
                try
                {
                    return Enum.Parse(targetType, "0");
                }
                catch (Exception)
                {
                    return DependencyProperty.UnsetValue;
                }
            }
            else
            {
                if (boolean == false)
                {
                    return DependencyProperty.UnsetValue;
                }

                return Enum.Parse(targetType, enumString);
            }
        }
    }
}
