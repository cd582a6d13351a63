/*
 * Declares a WPF button that holds three images, for normal, pressed and hover states, as
 * dependency properties for a style or template to show. The static constructor points
 * default-style lookup at this type, so the button takes its look from a style keyed to
 * ThreeStateButton instead of Button's. The class contains no logic that chooses which image is
 * shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CameraUI
{
    public class ThreeStateButton : Button
    {
        /// <summary>
        /// Each of the three images defaults to null, and AffectsRender makes WPF re-render the
        /// button whenever one is replaced.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ThreeStateButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty DepressedImageProperty = DependencyProperty.Register("DepressedImage", typeof(ImageSource), typeof(ThreeStateButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty HoverImageProperty = DependencyProperty.Register("HoverImage", typeof(ImageSource), typeof(ThreeStateButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        static ThreeStateButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ThreeStateButton), new FrameworkPropertyMetadata(typeof(ThreeStateButton)));
        }

        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        public ImageSource DepressedImage
        {
            get { return (ImageSource)GetValue(DepressedImageProperty); }
            set { SetValue(DepressedImageProperty, value); }
        }

        public ImageSource HoverImage
        {
            get { return (ImageSource)GetValue(HoverImageProperty); }
            set { SetValue(HoverImageProperty, value); }
        }
    }
}
