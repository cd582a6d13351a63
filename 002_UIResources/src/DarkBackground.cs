using System.Windows;

namespace UIResources
{
    /// <summary>
    /// Window that dims what lies behind an image window while that window is shown.
    /// </summary>
    public class DarkBackground : Window
    {
        /// <summary>
        /// Called when the image window closes; the dimming goes with it.
        /// </summary>
        public void closingImageWindow()
        {
            this.Hide();
        }
    }
}
