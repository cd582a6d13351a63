using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace CameraUI
{
    /// <summary>
    /// Base of the avatar password dialogs: the check that a new password is given and typed
    /// the same twice, and closing with the dialog result.
    /// </summary>
    public class AvatarPasswordWindow : Window
    {
        protected static string GetResourceString(string key)
        {
            return new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString(key);
        }

        /// <summary>
        /// True when the password is not empty and, if a confirmation box is given, matches it;
        /// otherwise the reason is shown in the error text.
        /// </summary>
        protected static bool CheckPassword(PasswordBox password, PasswordBox confirm, TextBlock error)
        {
            string message = null;
            if (string.IsNullOrEmpty(password.Password))
            {
                message = GetResourceString("password_is_required");
            }
            else if (confirm != null && password.Password != confirm.Password)
            {
                message = GetResourceString("password_not_match_msg");
            }

            error.Text = message ?? "";
            error.Visibility = message == null ? Visibility.Collapsed : Visibility.Visible;
            return message == null;
        }

        protected void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
