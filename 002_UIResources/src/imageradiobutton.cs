/*
 * Declares a radio button that exposes its whole look as dependency properties for a default style
 * to read: images for the normal, checked, disabled and hovered states, image size and stretch,
 * caption text with margin, wrapping and width limit, and border brushes, backgrounds and corner
 * radius for active and inactive states. The class has no logic of its own. The static constructor
 * points the control at the theme style keyed by its own type, and each CLR property only forwards
 * to GetValue and SetValue. Checking and grouping behaviour comes unchanged from RadioButton.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UIResources
{
    public class ImageRadioButton : RadioButton
    {
        /// <summary>
        /// The default is 0.91. AffectsRender means any change invalidates the control's rendering,
        /// so it redraws with the new value without further code.
        /// </summary>
        public static readonly DependencyProperty HoverBackgroundOpacityProperty = DependencyProperty.Register("HoverBackgroundOpacity", typeof(double), typeof(ImageRadioButton), new FrameworkPropertyMetadata(0.91, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// The default is one Transparent SolidColorBrush, created when the class is first used.
        /// Because it is a metadata default, that same instance is the value on every
        /// ImageRadioButton that does not set its own brush.
        /// </summary>
        public static readonly DependencyProperty BackgroundHoverInactiveProperty = DependencyProperty.Register("BackgroundHoverInactive", typeof(Brush), typeof(ImageRadioButton), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Transparent), FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Stretch.None keeps image content at its own pixel size wherever the style applies this
        /// value, until a caller or style picks another mode.
        /// </summary>
        public static readonly DependencyProperty ImageStretchProperty = DependencyProperty.Register("ImageStretch", typeof(Stretch), typeof(ImageRadioButton), new FrameworkPropertyMetadata(Stretch.None, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// This wrapper, like every one below it, only forwards to the dependency property. XAML,
        /// bindings, styles and animations set the value through the property system directly, so
        /// code added to these accessors would not run for them.
        /// </summary>
        public double HoverBackgroundOpacity
        {
            get { return (double)GetValue(HoverBackgroundOpacityProperty); }
            set { SetValue(HoverBackgroundOpacityProperty, value); }
        }
        public Brush BackgroundHoverInactive
        {
            get { return (Brush)GetValue(BackgroundHoverInactiveProperty); }
            set { SetValue(BackgroundHoverInactiveProperty, value); }
        }
        public Stretch ImageStretch
        {
            get { return (Stretch)GetValue(ImageStretchProperty); }
            set { SetValue(ImageStretchProperty, value); }
        }
        /// <summary>
        /// Image size defaults to 24 by 24 device-independent units. The literals are written as
        /// 24.0 because a default must match the registered type double; an int default would make
        /// registration throw.
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight", typeof(double), typeof(ImageRadioButton), new FrameworkPropertyMetadata(24.0, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth", typeof(double), typeof(ImageRadioButton), new FrameworkPropertyMetadata(24.0, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// The default is false. Nothing in this class sets it, so it changes only when a caller,
        /// binding or style trigger does.
        /// </summary>
        public static readonly DependencyProperty IsStillMouseOverProperty = DependencyProperty.Register("IsStillMouseOver", typeof(bool), typeof(ImageRadioButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// These are the hover images for the unchecked and checked states. Both default to null,
        /// so until they are supplied there is no hover image to show.
        /// </summary>
        public static readonly DependencyProperty HoverImageUnCheckedProperty = DependencyProperty.Register("HoverImageUnChecked", typeof(ImageSource), typeof(ImageRadioButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty HoverImageCheckedProperty = DependencyProperty.Register("HoverImageChecked", typeof(ImageSource), typeof(ImageRadioButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        
        /// <summary>
        /// The properties from here through BorderBrushActiveProperty are registered without
        /// metadata. They start at their type defaults (a zero Thickness, a zero CornerRadius and
        /// null brushes), and changing them does not carry the AffectsRender flag.
        /// </summary>
        public static readonly DependencyProperty ImageMarginProperty = DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(ImageRadioButton));
        public static readonly DependencyProperty TextMarginProperty = DependencyProperty.Register("TextMargin", typeof(Thickness), typeof(ImageRadioButton));
        public static readonly DependencyProperty BorderThicknessValueProperty = DependencyProperty.Register("BorderThicknessValue", typeof(Thickness), typeof(ImageRadioButton));
        public static readonly DependencyProperty CornerRadiusValueProperty = DependencyProperty.Register("CornerRadiusValue", typeof(CornerRadius), typeof(ImageRadioButton));
        public static readonly DependencyProperty BorderBackgroundInactiveProperty = DependencyProperty.Register("BorderBackgroundInactive", typeof(Brush), typeof(ImageRadioButton));
        public static readonly DependencyProperty BorderBackgroundActiveProperty = DependencyProperty.Register("BorderBackgroundActive", typeof(Brush), typeof(ImageRadioButton));
        public static readonly DependencyProperty BorderBrushInactiveProperty = DependencyProperty.Register("BorderBrushInactive", typeof(Brush), typeof(ImageRadioButton));
        public static readonly DependencyProperty BorderBrushActiveProperty = DependencyProperty.Register("BorderBrushActive", typeof(Brush), typeof(ImageRadioButton));

        /// <summary>
        /// These are the images for the normal, checked and disabled states. Each is null until set
        /// and, like the hover images, requests a redraw when changed.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ImageRadioButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty CheckedImageProperty = DependencyProperty.Register("CheckedImage", typeof(ImageSource), typeof(ImageRadioButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty DisabledImageProperty = DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(ImageRadioButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// This is registered without metadata, so the caption text is null until set.
        /// </summary>
        public static readonly DependencyProperty ImageTextProperty = DependencyProperty.Register("ImageText", typeof(string), typeof(ImageRadioButton));
        /// <summary>
        /// The field is named OrientationProperty, but the property is registered under the name
        /// ImageOrientation to match the CLR wrapper below. XAML attributes, bindings and triggers
        /// must use ImageOrientation. With no metadata the default is Orientation.Horizontal, the
        /// enum's zero value.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("ImageOrientation", typeof(Orientation), typeof(ImageRadioButton));
        /// <summary>
        /// Overriding the default style key makes WPF look up the theme style keyed by
        /// ImageRadioButton instead of inheriting RadioButton's. Without it the control would
        /// render with the plain RadioButton template, which reads none of the properties declared
        /// here.
        /// </summary>
        static ImageRadioButton()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageRadioButton), new FrameworkPropertyMetadata(typeof(ImageRadioButton)));
        }

        public double ImageHeight
        {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        public double ImageWidth
        {
            get { return (double)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        /// <summary>
        /// This is the flag read by whatever style or trigger uses it. Setting it through this
        /// wrapper or through SetValue has the same effect.
        /// </summary>
        public bool IsStillMouseOver
        {
            get { return (bool)GetValue(IsStillMouseOverProperty); }
            set { SetValue(IsStillMouseOverProperty, value); }
        }


        public ImageSource HoverImageUnChecked
        {
            get { return (ImageSource)GetValue(HoverImageUnCheckedProperty); }
            set { SetValue(HoverImageUnCheckedProperty, value); }
        }

        public ImageSource HoverImageChecked
        {
            get { return (ImageSource)GetValue(HoverImageCheckedProperty); }
            set { SetValue(HoverImageCheckedProperty, value); }
        }

        public Thickness ImageMargin
        {
            get { return (Thickness)GetValue(ImageMarginProperty); }
            set { SetValue(ImageMarginProperty, value); }
        }

        public Thickness TextMargin
        {
            get { return (Thickness)GetValue(TextMarginProperty); }
            set { SetValue(TextMarginProperty, value); }
        }

        public Thickness BorderThicknessValue
        {
            get { return (Thickness)GetValue(BorderThicknessValueProperty); }
            set { SetValue(BorderThicknessValueProperty, value); }
        }

        public CornerRadius CornerRadiusValue
        {
            get { return (CornerRadius)GetValue(CornerRadiusValueProperty); }
            set { SetValue(CornerRadiusValueProperty, value); }
        }

        public Brush BorderBackgroundInactive
        {
            get { return (Brush)GetValue(BorderBackgroundInactiveProperty); }
            set { SetValue(BorderBackgroundInactiveProperty, value); }
        }

        public Brush BorderBackgroundActive
        {
            get { return (Brush)GetValue(BorderBackgroundActiveProperty); }
            set { SetValue(BorderBackgroundActiveProperty, value); }
        }

        public Brush BorderBrushInactive
        {
            get { return (Brush)GetValue(BorderBrushInactiveProperty); }
            set { SetValue(BorderBrushInactiveProperty, value); }
        }

        public Brush BorderBrushActive
        {
            get { return (Brush)GetValue(BorderBrushActiveProperty); }
            set { SetValue(BorderBrushActiveProperty, value); }
        }

        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        public ImageSource CheckedImage
        {
            get { return (ImageSource)GetValue(CheckedImageProperty); }
            set { SetValue(CheckedImageProperty, value); }
        }

        public ImageSource DisabledImage
        {
            get { return (ImageSource)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }

        public string ImageText
        {
            get { return (string)GetValue(ImageTextProperty); }
            set { SetValue(ImageTextProperty, value); }
        }

        /// <summary>
        /// The wrapper reads and writes OrientationProperty, whose registered name is
        /// ImageOrientation. The CLR property name and the registered name therefore agree, even
        /// though the field name differs.
        /// </summary>
        public Orientation ImageOrientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
        
        /// <summary>
        /// This is registered without metadata, so the checked-state background is null until set.
        /// </summary>
        public static DependencyProperty CheckedBackgroundProperty = DependencyProperty.Register("CheckedBackground", typeof(Brush), typeof(ImageRadioButton));
        public Brush CheckedBackground
        {
            get { return (Brush)GetValue(CheckedBackgroundProperty); }
            set { SetValue(CheckedBackgroundProperty, value); }
        }


        /// <summary>
        /// With no metadata the default is 0.0, the type default for double. A limit other than
        /// zero takes effect only once a value is set.
        /// </summary>
        public static DependencyProperty TextMaxWidthProperty = DependencyProperty.Register("TextMaxWidth", typeof(double), typeof(ImageRadioButton));
        public double TextMaxWidth
        {
            get { return (double)GetValue(TextMaxWidthProperty); }
            set { SetValue(TextMaxWidthProperty, value); }
        }
        
        /// <summary>
        /// With no metadata the default is false.
        /// </summary>
        public static readonly DependencyProperty IsWrapTextProperty =
            DependencyProperty.Register("IsWrapText", typeof(bool), typeof(ImageRadioButton));
        public bool IsWrapText
        {
            get { return (bool)GetValue(IsWrapTextProperty); }
            set { SetValue(IsWrapTextProperty, value); }
        }

    }
}
