/*
 * Shows the request URL passed in as a QR code in a window that is dragged by its header and
 * closed by its button.
 */
using System.Windows;
using CameraUI.Properties;
using System.Resources;
using System.Windows.Controls;
using System.Windows.Input;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for OfflineActivationQRCode.xaml
    /// </summary>
    public partial class OfflineActivationQRCode : Window
    {
        public OfflineActivationQRCode(string requestURL)
        {
            InitializeComponent();

            ShowInTaskbar = false;
            // Error correction level Q keeps the code readable with roughly a quarter of it
            // damaged. GetGraphic(20) draws each module 20 pixels wide before the bitmap is
            // converted for the image control.
            QRCoder.QRCodeData qrCode = new QRCoder.QRCodeGenerator().CreateQrCode(requestURL, QRCoder.QRCodeGenerator.ECCLevel.Q);
            QRCoder.QRCode qrCodeImage = new QRCoder.QRCode(qrCode);
            QRCode.Source = CameraUI.App.ConvertImage(qrCodeImage.GetGraphic(20));
        }

        private void HeaderBorder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging starts only on a left-button press, so other buttons are ignored.
            if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
