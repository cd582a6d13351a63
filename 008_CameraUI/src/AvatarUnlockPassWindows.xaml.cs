using System.Windows;

namespace CameraUI
{
    /// <summary>
    /// Asks for the password of a locked avatar; DecryptPass holds it once the dialog is confirmed.
    /// </summary>
    public partial class AvatarUnlockPassWindows : AvatarPasswordWindow
    {
        /// <summary>
        /// Set by the caller; this dialog offers no password reset, so the value is only kept.
        /// </summary>
        public bool IsForgotPassEnabled { get; set; }

        public string DecryptPass { get; private set; }

        public AvatarUnlockPassWindows()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (CheckPassword(pwbCurrentPasswordCtrl, null, tblError))
            {
                DecryptPass = pwbCurrentPasswordCtrl.Password;
                DialogResult = true;
            }
        }
    }
}
