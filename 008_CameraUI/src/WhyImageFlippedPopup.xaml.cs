using System.Windows;
using System.Windows.Controls;

namespace CameraUI
{
    /// <summary>
    /// Prompts the user to explain why image is flipped (text not readable as before).
    /// </summary>
    public partial class WhyImageFlippedPopup : Window
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WhyImageFlippedPopup()
        {
            InitializeComponent();

            // Keeps the popup from adding its own taskbar entry next to the main window.
            this.ShowInTaskbar = false;
        }

        #region WindowEvents

        /// <summary>
        /// Close the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnGotIt_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Move the popup a bit lower to cover the message at its position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Positions against the application's main window rather than the Owner used by
            // CenterOwner; this overrides that startup placement once loaded.
            Window mainWindow = Application.Current.MainWindow;
            if (mainWindow != null)
            {
                // 26 - caption height, 10 - desired offset
                Top = mainWindow.Top + 26 + 10;
                // Center horizontally
                Left = mainWindow.Left + (mainWindow.Width - Width) / 2;
            }
        }

        #endregion WindowEvents
    }
}
