using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace CameraUI
{
    /// <summary>
    /// Creates a loading animation using several Blocks defined in Block.xaml.
    /// </summary>
    public partial class LoadingAnimation : UserControl
    {
        /// <summary>
        /// create the object that manages the loading animation of the main form.
        /// </summary>
        public LoadingAnimation()
        {
            // The XAML starts the ProgressAnimation storyboard on Loaded, so the animation runs
            // whenever the control is shown.
            InitializeComponent();
        }

    }
}
