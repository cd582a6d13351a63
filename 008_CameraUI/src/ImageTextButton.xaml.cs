/*
 * A Button subclass that adds bindable properties for three images, a caption, hover and layout
 * flags and a selection state, plus a plain URL field. The class has no behavior of its own, so
 * every effect of these values comes from the style keyed to this type, which the static
 * constructor selects. Only the three image properties are registered with AffectsRender and
 * re-render the control when changed; the rest use default metadata.
 */
using System.Windows;
using System.Windows.Controls;

namespace CameraUI
{
    public class ImageTextButton : System.Windows.Controls.Button
    {
        /// <summary>
        /// The image properties stay null until they are set in XAML or code.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty =
          DependencyProperty.Register("NormalImage",
                                      typeof(System.Windows.Media.ImageSource),
                                      typeof(ImageTextButton),
                                      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty HoverImageProperty =
           DependencyProperty.Register("HoverImage",
                                       typeof(System.Windows.Media.ImageSource),
                                       typeof(ImageTextButton),
                                       new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty DisabledImageProperty =
           DependencyProperty.Register("DisabledImage",
                                       typeof(System.Windows.Media.ImageSource),
                                       typeof(ImageTextButton),
                                       new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// ImageText defaults to null and the boolean properties below default to false, because
        /// none of them is registered with a default value.
        /// </summary>
        public static readonly DependencyProperty ImageTextProperty =
           DependencyProperty.Register("ImageText",
                                       typeof(string),
                                       typeof(ImageTextButton));

        public static readonly DependencyProperty TextOnHoverProperty =
            DependencyProperty.Register("TextOnHover",
                                        typeof(bool),
                                        typeof(ImageTextButton));

        /// <summary>
        /// Registered under the name ImageOrientation, so bindings, triggers and setters must use
        /// that name. Its default is Horizontal, the enum's zero value.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
        DependencyProperty.Register("ImageOrientation",
                                        typeof(Orientation),
                                        typeof(ImageTextButton));

        public static readonly DependencyProperty ChangeBackgroundProperty =
        DependencyProperty.Register("ChangeBackground",
                                        typeof(bool),
                                        typeof(ImageTextButton));

        /// <summary>
        /// Nothing in this class sets or clears Selected, and clicking the button does not change
        /// it.
        /// </summary>
        public static readonly DependencyProperty SelectedProperty =
        DependencyProperty.Register("Selected",
                                        typeof(bool),
                                        typeof(ImageTextButton));

        /// <summary>
        /// EnableSelect and Selected are separate values; this class does not make one depend on
        /// the other.
        /// </summary>
        public static readonly DependencyProperty EnableSelectProperty =
        DependencyProperty.Register("EnableSelect",
                                        typeof(bool),
                                        typeof(ImageTextButton));

        public static readonly DependencyProperty ChangeCursorProperty =
        DependencyProperty.Register("ChangeCursor",
                                        typeof(bool),
                                        typeof(ImageTextButton));

        public System.Windows.Media.ImageSource NormalImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        public System.Windows.Media.ImageSource HoverImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(HoverImageProperty); }
            set { SetValue(HoverImageProperty, value); }
        }

        public System.Windows.Media.ImageSource DisabledImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }

        public string ImageText
        {
            get { return (string)GetValue(ImageTextProperty); }
            set { SetValue(ImageTextProperty, value); }
        }
        public bool TextOnHover
        {
            get { return (bool)GetValue(TextOnHoverProperty); }
            set { SetValue(TextOnHoverProperty, value); }
        }

        public Orientation ImageOrientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public bool ChangeBackground
        {
            get { return (bool)GetValue(ChangeBackgroundProperty); }
            set { SetValue(ChangeBackgroundProperty, value); }
        }

        public bool Selected
        {
            get { return (bool)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }

        public bool EnableSelect
        {
            get { return (bool)GetValue(EnableSelectProperty); }
            set { SetValue(EnableSelectProperty, value); }
        }
        public bool ChangeCursor
        {
            get { return (bool)GetValue(ChangeCursorProperty); }
            set { SetValue(ChangeCursorProperty, value); }
        }
        /// <summary>
        /// A plain public field, not a dependency property, so it cannot be the target of a
        /// binding, style setter or trigger, and changing it raises no notification. It stays null
        /// until code assigns it.
        /// </summary>
        public string URL;

        static ImageTextButton()
        {
            // Makes the default style lookup use ImageTextButton instead of Button, so the
            // template comes from a style keyed to this type in the theme resources.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageTextButton),
                                                      new FrameworkPropertyMetadata(typeof(ImageTextButton)));
        }
    }
}
