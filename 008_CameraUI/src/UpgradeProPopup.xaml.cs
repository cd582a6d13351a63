/*
 * Shows a window with upgrade and later buttons. Its bindings use the app's control panel, Upgrade
 * calls the overlay upgrade handler on the panel passed to the constructor, and Later closes the
 * window.
 */
using System.Windows;
using UIResources;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for UpgradeProPopup.xaml
    /// </summary>
    public partial class UpgradeProPopup : Window
    {
        private ControlPanel mControlPanel;
        public UpgradeProPopup(ControlPanel controlPanel)
        {
            mControlPanel = controlPanel;
            this.InitializeComponent();
            App lApp = System.Windows.Application.Current as App;
            // Bindings use this panel from the app, which may be a different object from the one
            // stored in mControlPanel.
            ControlPanel lControlPanel = lApp.getControlPanel();
            this.DataContext = lControlPanel;
            ShowInTaskbar = false;
        }

        private void btnUpgrade_Click(object sender, RoutedEventArgs e)
        {
            // Both handler arguments are null, and the popup stays open after the call.
            mControlPanel.btnOverlayUpgrade_Click(null, null);
        }


        private void btnLater_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
