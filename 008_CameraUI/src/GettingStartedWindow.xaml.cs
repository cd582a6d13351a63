using System.Windows;

namespace CameraUI
{
    /// <summary>
    /// Short guide to the first steps with the camera; the button closes it.
    /// </summary>
    public partial class GettingStartedWindow : Window
    {
        public GettingStartedWindow()
        {
            InitializeComponent();
        }
    }
}
