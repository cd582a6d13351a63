using System.Windows;

namespace CameraUI
{
    /// <summary>
    /// Asks for a new avatar password, typed twice. The password is read from pwbCurrentPasswordCtrl.
    /// </summary>
    public partial class AvatarSetPassWindows : AvatarPasswordWindow
    {
        public AvatarSetPassWindows()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (CheckPassword(pwbCurrentPasswordCtrl, pwbConfirmPasswordCtrl, tblError))
            {
                DialogResult = true;
            }
        }
    }
}
