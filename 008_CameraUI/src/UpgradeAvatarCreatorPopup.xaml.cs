/*
 * Shows a window with upgrade and later buttons for the avatar creator. Its bindings read the
 * control panel that the app returns, Upgrade forwards to the panel passed in, and Later closes
 * the window.
 */
using System.Windows;
using UIResources;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for UpgradeAvatarCreatorPopup.xaml
    /// </summary>
    public partial class UpgradeAvatarCreatorPopup : Window
    {
        private ControlPanel mControlPanel;
        public UpgradeAvatarCreatorPopup(ControlPanel controlPanel)
        {
            mControlPanel = controlPanel;
            this.InitializeComponent();
            App lApp = System.Windows.Application.Current as App;
            ControlPanel lControlPanel = lApp.getControlPanel();
            this.DataContext = lControlPanel;
            ShowInTaskbar = false;
        }

        private void btnUpgrade_Click(object sender, RoutedEventArgs e)
        {
            // Passes null for both the sender and the event args, and leaves this window open.
            mControlPanel.btnAvatarCreatorOverlayUpgrade_Click(null, null);
        }

        private void btnLater_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
