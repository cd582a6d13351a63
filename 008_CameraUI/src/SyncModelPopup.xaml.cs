/*
 * User control code-behind that adds a Title dependency property with an empty-string default, so
 * XAML can bind or style the popup's heading.
 */
using System.Windows;
using System.Windows.Controls;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for SyncModelPopup.xaml
    /// </summary>
    public partial class SyncModelPopup : UserControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(SyncModelPopup), new PropertyMetadata(""));
        public SyncModelPopup()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Bindings and styles go straight through GetValue and SetValue, so this wrapper must not
        /// add logic.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }
}
