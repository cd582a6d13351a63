using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace CameraUI
{
    /// <summary>
    /// described the blockage that will be shown on the progress animation control.
    /// </summary>
    public partial class Block : UserControl
    {
        /// <summary>
        /// Block has no logic of its own. LoadingAnimation lays out several of them and animates
        /// them.
        /// </summary>
        public Block()
        {
            InitializeComponent();
        }

    }
}
