/*
 * Declares a rounded button whose look is set through dependency properties that its default style
 * reads: corner radius, two texts, image size, font and a dimming layer. Each CLR property only
 * wraps GetValue and SetValue, so values from styles, bindings and animations pass through
 * unchanged. The static constructor switches the default style key to this type. The metadata
 * flags tell WPF whether a change needs only a redraw or a new layout pass.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UIResources
{
    /// <summary>
    /// Button drawn by its default style with rounded corners; shows its Content, Text and
    /// BtnText side by side. IsChecked is a plain flag that callers set; a click does not change it.
    /// </summary>
    public class RoundCornerButton : Button
    {
        /// <summary>
        /// No metadata is given, so Text defaults to null and a change requests neither a redraw
        /// nor a new layout pass.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(RoundCornerButton));
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(RoundCornerButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Defaults to a uniform radius of 10 on all four corners; AffectsRender redraws the button
        /// when it changes.
        /// </summary>
        public static readonly DependencyProperty ButtonRoundCornerRadiusProperty = DependencyProperty.Register("ButtonRoundCornerRadius", typeof(CornerRadius), typeof(RoundCornerButton), new FrameworkPropertyMetadata(new CornerRadius(10), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty BtnTextProperty = DependencyProperty.Register("BtnText", typeof(string), typeof(RoundCornerButton));
        /// <summary>
        /// NaN is WPF's value for Auto, so the default sets no explicit size; AffectsMeasure makes
        /// a change trigger a new layout pass.
        /// </summary>
        public static readonly DependencyProperty BtnImageWidthProperty = DependencyProperty.Register("BtnImageWidth", typeof(double), typeof(RoundCornerButton), new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public static readonly DependencyProperty BtnImageHeightProperty = DependencyProperty.Register("BtnImageHeight", typeof(double), typeof(RoundCornerButton), new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure));
        /// <summary>
        /// The system message font and, below, its size are read once when the class is first used,
        /// so a later change of the Windows font setting does not alter these defaults.
        /// </summary>
        public static readonly DependencyProperty BtnFontStyleProperty = DependencyProperty.Register("BtnFontStyle", typeof(FontFamily), typeof(RoundCornerButton), new FrameworkPropertyMetadata(SystemFonts.MessageFontFamily, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public static readonly DependencyProperty BtnFontWeightProperty = DependencyProperty.Register("BtnFontWeight", typeof(FontWeight), typeof(RoundCornerButton), new FrameworkPropertyMetadata(FontWeights.Normal, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public static readonly DependencyProperty BtnFontSizeProperty = DependencyProperty.Register("BtnFontSize", typeof(double), typeof(RoundCornerButton), new FrameworkPropertyMetadata(SystemFonts.MessageFontSize, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Opacity of a dark layer laid over the button by the default style; 0 leaves the button as it
        /// is.
        /// </summary>
        public static readonly DependencyProperty TransparentLayerProperty = DependencyProperty.Register("TransparentLayer", typeof(double), typeof(RoundCornerButton), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        static RoundCornerButton()
        {
            // Makes WPF look up the style keyed by this type in the theme dictionary; without it
            // the plain Button template would be used.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RoundCornerButton), new FrameworkPropertyMetadata(typeof(RoundCornerButton)));
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsChecked
        {
            // The cast cannot fail because the property is registered as bool with a false
            // default.
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public CornerRadius ButtonRoundCornerRadius
        {
            get { return (CornerRadius)GetValue(ButtonRoundCornerRadiusProperty); }
            set { SetValue(ButtonRoundCornerRadiusProperty, value); }
        }

        public string BtnText
        {
            get { return (string)GetValue(BtnTextProperty); }
            set { SetValue(BtnTextProperty, value); }
        }

        public double BtnImageWidth
        {
            get { return (double)GetValue(BtnImageWidthProperty); }
            set { SetValue(BtnImageWidthProperty, value); }
        }

        public double BtnImageHeight
        {
            get { return (double)GetValue(BtnImageHeightProperty); }
            set { SetValue(BtnImageHeightProperty, value); }
        }

        public FontFamily BtnFontStyle
        {
            get { return (FontFamily)GetValue(BtnFontStyleProperty); }
            set { SetValue(BtnFontStyleProperty, value); }
        }

        public FontWeight BtnFontWeight
        {
            get { return (FontWeight)GetValue(BtnFontWeightProperty); }
            set { SetValue(BtnFontWeightProperty, value); }
        }

        public double BtnFontSize
        {
            get { return (double)GetValue(BtnFontSizeProperty); }
            set { SetValue(BtnFontSizeProperty, value); }
        }

        public double TransparentLayer
        {
            // The default above must stay the double literal 0.0, because an int default would
            // make registration of a double property throw.
            get { return (double)GetValue(TransparentLayerProperty); }
            set { SetValue(TransparentLayerProperty, value); }
        }
    }
}
