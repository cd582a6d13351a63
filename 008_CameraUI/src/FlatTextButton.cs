/*
 * Declares a WPF button with a text string and three solid-color brushes, for normal, pressed and
 * hover states, held as dependency properties so XAML styles, triggers and bindings can set them.
 * The class picks no brush itself; switching between states is left to whatever style uses these
 * values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CameraUI
{
    public class FlatTextButton : Button
    {
        /// <summary>
        /// Registered without metadata, so the default is null and a change sets no layout or
        /// render flag; the three brush properties below work the same way.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(FlatTextButton));

        public static readonly DependencyProperty NormalBackgroundProperty =
            DependencyProperty.Register("NormalBackground", typeof(SolidColorBrush), typeof(FlatTextButton));

        public static readonly DependencyProperty DepressedBackgroundProperty =
            DependencyProperty.Register("DepressedBackground", typeof(SolidColorBrush), typeof(FlatTextButton));

        public static readonly DependencyProperty HoverBackgroundProperty =
            DependencyProperty.Register("HoverBackground", typeof(SolidColorBrush), typeof(FlatTextButton));

        static FlatTextButton()
        {
            // Without this override the control would keep resolving Button's default style and
            // ignore any template written for this type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(FlatTextButton), new FrameworkPropertyMetadata(typeof(FlatTextButton)));
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public SolidColorBrush NormalBackground
        {
            get { return (SolidColorBrush)GetValue(NormalBackgroundProperty); }
            set { SetValue(NormalBackgroundProperty, value); }
        }

        public SolidColorBrush DepressedBackground
        {
            get { return (SolidColorBrush)GetValue(DepressedBackgroundProperty); }
            set { SetValue(DepressedBackgroundProperty, value); }
        }

        public SolidColorBrush HoverBackground
        {
            get { return (SolidColorBrush)GetValue(HoverBackgroundProperty); }
            set { SetValue(HoverBackgroundProperty, value); }
        }
    }
}
