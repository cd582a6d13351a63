/*
 * A WPF toggle button that carries separate text, tooltip and background brushes for its off and
 * on states, with normal, hover and depressed variants of the background. The class only declares
 * and registers these values. Showing them is left to the style found through the type's default
 * style key, which has to bind or trigger on IsChecked, IsMouseOver and IsPressed to pick the
 * right one.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace CameraUI
{
    /// <summary>
    /// 常规 Toggle Button: OFF -> ON
    /// OFF -> Mouse over -> ON
    /// OFF -> Mouse over -> Mouse Down -> ON
    /// 
    /// NOTE:
    /// Mouse over 效果不需要单独设置，控件已经内置了，如需修改该样式可为 HoverOffBackground, HoverOnBackground 属性赋值。
    /// 
    /// Mouse Down 控件已经内置了支持，需要时可为 DepressedOffBackground, DepressedOnBackground 属性赋值。
    /// 如果不需要该样式有一套简易方法：由于 Mouse Down 状态非常快，鼠标按下时切换按键状态，这样不会看到该状态展示效果。
    /// </summary>
    public class TextToggleButton : ToggleButton
    {
        /// <summary>
        /// These fields are assigned in the static constructor rather than inline. The runtime runs
        /// it before any instance or static member is used, so every field is set before a wrapper
        /// reads it.
        /// </summary>
        public static readonly DependencyProperty OffTextProperty;
        public static readonly DependencyProperty OnTextProperty;
        public static readonly DependencyProperty OffToolTipProperty;
        public static readonly DependencyProperty OnToolTipProperty;
        public static readonly DependencyProperty NormalOnBackgroundProperty;
        public static readonly DependencyProperty NormalOffBackgroundProperty;
        public static readonly DependencyProperty DepressedOnBackgroundProperty;
        public static readonly DependencyProperty DepressedOffBackgroundProperty;
        public static readonly DependencyProperty HoverOnBackgroundProperty;
        public static readonly DependencyProperty HoverOffBackgroundProperty;

        /// <summary>
        /// XAML and bindings set dependency properties through the registered field and skip this
        /// wrapper. Any logic added to a getter or setter would therefore run only for code-behind
        /// calls, so change handling belongs in property metadata instead.
        /// </summary>
        public string OffText
        {
            get { return (string)GetValue(OffTextProperty); }
            set { SetValue(OffTextProperty, value); }
        }

        public string OnText
        {
            get { return (string)GetValue(OnTextProperty); }
            set { SetValue(OnTextProperty, value); }
        }

        public string OffToolTip
        {
            get { return (string)GetValue(OffToolTipProperty); }
            set { SetValue(OffToolTipProperty, value); }
        }

        public string OnToolTip
        {
            get { return (string)GetValue(OnToolTipProperty); }
            set { SetValue(OnToolTipProperty, value); }
        }

        /// <summary>
        /// The brush properties are registered as SolidColorBrush, so assigning a gradient or image
        /// brush through SetValue or XAML fails type validation instead of being converted.
        /// </summary>
        public SolidColorBrush NormalOnBackground
        {
            get { return (SolidColorBrush)GetValue(NormalOnBackgroundProperty); }
            set { SetValue(NormalOnBackgroundProperty, value); }
        }

        public SolidColorBrush NormalOffBackground
        {
            get { return (SolidColorBrush)GetValue(NormalOffBackgroundProperty); }
            set { SetValue(NormalOffBackgroundProperty, value); }
        }

        public SolidColorBrush DepressedOnBackground
        {
            get { return (SolidColorBrush)GetValue(DepressedOnBackgroundProperty); }
            set { SetValue(DepressedOnBackgroundProperty, value); }
        }

        public SolidColorBrush DepressedOffBackground
        {
            get { return (SolidColorBrush)GetValue(DepressedOffBackgroundProperty); }
            set { SetValue(DepressedOffBackgroundProperty, value); }
        }

        public SolidColorBrush HoverOnBackground
        {
            get { return (SolidColorBrush)GetValue(HoverOnBackgroundProperty); }
            set { SetValue(HoverOnBackgroundProperty, value); }
        }

        public SolidColorBrush HoverOffBackground
        {
            get { return (SolidColorBrush)GetValue(HoverOffBackgroundProperty); }
            set { SetValue(HoverOffBackgroundProperty, value); }
        }

        /// <summary>
        /// Each registered name must match its CLR wrapper's name, or XAML attributes and bindings
        /// by that name will not resolve to the property.
        /// </summary>
        static TextToggleButton()
        {
            // No metadata is passed, so every property defaults to null and has no change
            // callback. A template that binds to an unset text or brush gets null, which shows no
            // text or a transparent background.
            OffTextProperty = DependencyProperty.Register("OffText", typeof(string), typeof(TextToggleButton));
            OnTextProperty = DependencyProperty.Register("OnText", typeof(string), typeof(TextToggleButton));
            OffToolTipProperty = DependencyProperty.Register("OffToolTip", typeof(string), typeof(TextToggleButton));
            OnToolTipProperty = DependencyProperty.Register("OnToolTip", typeof(string), typeof(TextToggleButton));
            NormalOnBackgroundProperty = DependencyProperty.Register("NormalOnBackground", typeof(SolidColorBrush), typeof(TextToggleButton));
            NormalOffBackgroundProperty = DependencyProperty.Register("NormalOffBackground", typeof(SolidColorBrush), typeof(TextToggleButton));
            DepressedOnBackgroundProperty = DependencyProperty.Register("DepressedOnBackground", typeof(SolidColorBrush), typeof(TextToggleButton));
            DepressedOffBackgroundProperty = DependencyProperty.Register("DepressedOffBackground", typeof(SolidColorBrush), typeof(TextToggleButton));
            HoverOnBackgroundProperty = DependencyProperty.Register("HoverOnBackground", typeof(SolidColorBrush), typeof(TextToggleButton));
            HoverOffBackgroundProperty = DependencyProperty.Register("HoverOffBackground", typeof(SolidColorBrush), typeof(TextToggleButton));
            // Overriding the default style key makes WPF look up a theme style keyed by
            // TextToggleButton instead of the base ToggleButton style. Without a matching style,
            // none of the properties above are shown.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextToggleButton), new FrameworkPropertyMetadata(typeof(TextToggleButton)));
        }
    }
}
