using System.Windows;

namespace CameraUI
{
    public partial class ThemeButton
    {
        public static readonly DependencyProperty HasUserImageDelBtnProperty = DependencyProperty.Register("HasUserImageDelBtn", typeof(Visibility), typeof(ThemeButton), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Visible for the user's own images (such as generated ones), which can always be deleted.
        /// </summary>
        public Visibility HasUserImageDelBtn
        {
            get { return (Visibility)GetValue(HasUserImageDelBtnProperty); }
            set { SetValue(HasUserImageDelBtnProperty, value); }
        }
    }
}
