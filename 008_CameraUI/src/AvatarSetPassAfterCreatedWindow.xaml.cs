using System.Windows;

namespace CameraUI
{
    /// <summary>
    /// Offers to protect a newly created avatar with a password, typed twice; Skip leaves it open.
    /// </summary>
    public partial class AvatarSetPassAfterCreatedWindow : AvatarPasswordWindow
    {
        public AvatarSetPassAfterCreatedWindow()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (CheckPassword(pwbNewPasswordCtrl, pwbConfirmPasswordCtrl, tblError))
            {
                DialogResult = true;
            }
        }
    }
}
