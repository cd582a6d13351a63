using System.Windows;

namespace CameraUI
{
    /// <summary>
    /// Asks for the current avatar password and a new one, typed twice.
    /// </summary>
    public partial class AvatarChangePassWindows : AvatarPasswordWindow
    {
        public AvatarChangePassWindows()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (CheckPassword(pwbCurrentPasswordCtrl, null, tblError) && CheckPassword(pwbNewPasswordCtrl, pwbConfirmPasswordCtrl, tblError))
            {
                DialogResult = true;
            }
        }
    }
}
