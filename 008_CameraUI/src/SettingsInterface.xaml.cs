using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infralution.Localization.Wpf;

namespace CameraUI
{
    /// <summary>
    /// Settings window of the trial panel: the language of the program. Closing it by the user
    /// only hides it, so it can be shown again; once hidden, Close really closes it.
    /// </summary>
    public partial class SettingsInterface : Window
    {
        public SettingsInterface()
        {
            InitializeComponent();
            // The stored language is shown without being applied again; only a user's pick is.
            string culture = Properties.Settings.Default.Culture;
            cboLanguage.SelectedItem = cboLanguage.Items.Cast<ComboBoxItem>().FirstOrDefault(i => (string)i.Tag == culture);
            cboLanguage.SelectionChanged += cboLanguage_SelectionChanged;
        }

        private void cboLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = cboLanguage.SelectedItem as ComboBoxItem;
            if (item == null || (string)item.Tag == Properties.Settings.Default.Culture)
            {
                return;
            }
            Properties.Settings.Default.Culture = (string)item.Tag;
            Properties.Settings.Default.Save();
            CultureManager.UICulture = new CultureInfo((string)item.Tag);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (IsVisible)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
