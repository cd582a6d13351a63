/*
 * Adds two string dependency properties, OffText and OnText, to a ToggleButton; both are null
 * until set. The static constructor makes WPF apply the theme style keyed by TextToggleButton
 * instead of ToggleButton's, so that style decides how the texts are shown.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace UIResources
{
    public class TextToggleButton : ToggleButton
    {
        public static readonly DependencyProperty OffTextProperty = DependencyProperty.Register("OffText", typeof(string), typeof(TextToggleButton));
        public static readonly DependencyProperty OnTextProperty = DependencyProperty.Register("OnText", typeof(string), typeof(TextToggleButton));

        static TextToggleButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextToggleButton), new FrameworkPropertyMetadata(typeof(TextToggleButton)));
        }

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

    }
}
