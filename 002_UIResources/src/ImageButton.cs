/*
 * Declares an image button whose two pictures are dependency properties, so XAML styles, triggers
 * and bindings can set and swap them; the static constructor ties the control to its own default
 * style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UIResources
{
    /// <summary>
    /// Button drawn by its default style as an image: NormalImage, or HoverImage while the mouse is
    /// over it.
    /// </summary>
    public class ImageButton : Button
    {
        /// <summary>
        /// Both images default to null, and AffectsRender redraws the button as soon as either one
        /// is replaced.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ImageButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty HoverImageProperty = DependencyProperty.Register("HoverImage", typeof(ImageSource), typeof(ImageButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        static ImageButton()
        {
            // Without this the control would keep the plain Button template and show neither
            // image.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }

        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        public ImageSource HoverImage
        {
            get { return (ImageSource)GetValue(HoverImageProperty); }
            set { SetValue(HoverImageProperty, value); }
        }
    }
}
