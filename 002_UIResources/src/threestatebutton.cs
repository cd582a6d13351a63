/*
 * Extends Button with three image dependency properties for the normal, depressed and hover
 * states. Each defaults to null and is flagged AffectsRender, so setting one redraws the control.
 * The class has no code of its own; choosing which image appears in which state is left to the
 * theme style the static constructor selects.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UIResources
{
    public class ThreeStateButton : Button
    {
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ThreeStateButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty DepressedImageProperty = DependencyProperty.Register("DepressedImage", typeof(ImageSource), typeof(ThreeStateButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty HoverImageProperty = DependencyProperty.Register("HoverImage", typeof(ImageSource), typeof(ThreeStateButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        
        static ThreeStateButton()
        {
            // Without this override the control would take Button's default style, which reads
            // none of these image properties.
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
