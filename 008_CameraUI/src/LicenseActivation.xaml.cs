/*
 * Runs the offline license activation dialog. Each edit of the activation key is checked with an
 * empty computer key, and a key the validator reports as needing activation, or as past its major
 * version, enables the activate button and the QR step. The QR step encodes a request URL as a QR
 * code. Once a computer key is entered, the activate button validates both keys, stores them on
 * success and shows a localized result, and a further click closes the window with a dialog
 * result. The flags _isActivationKeyGoodToGo and _isActivated are shared by all handlers and
 * decide which inputs are enabled and what the button does, while setActivateInprogress locks the
 * inputs during each check.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Eventing.Reader;
using System.Resources;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;


namespace CameraUI
{
    /// <summary>
    /// Interaction logic for LicenseActivation.xaml
    /// </summary>
    public partial class LicenseActivation : Window
    {
        /// <summary>
        /// Replaced by the localized "activation_error" string in OnLanguageChanged and used as the
        /// title of the error dialogs.
        /// </summary>
        private string messageErrorTitle = "Activation Error";
        /// <summary>
        /// Becomes true when the validator reports the typed activation key as needing activation
        /// or past its major version. It decides whether offline_activation_btn is enabled each
        /// time the inputs are unlocked, and cleanVerificationIndicator(true) resets it.
        /// </summary>
        private bool _isActivationKeyGoodToGo = false;
        /// <summary>
        /// Holds the result of the last two-key validation. Once it is true the activate button
        /// closes the window instead of validating, and CloseWindow passes it out as DialogResult.
        /// </summary>
        private bool _isActivated = false;
        private QLM.LicenseValidator _qlmValidator;

        /// <summary>
        /// Format pattern filled by Scan_QR_Code_Click: {0} the activation key, {1} the computer
        /// name box, {2} the product ID, {3} and {4} the major and minor version, {5} the fixed
        /// "N/A" deactivation code and {6} the machine name.
        /// </summary>
        private string getComputerKeyParttern = "https://licensing.example/QlmCustomerSite/QlmAutoActivation.aspx?is_avkey={0}&is_pcid={1}&is_productid={2}&is_majorversion={3}&is_minorversion={4}&is_deactcode={5}&is_pcname={6}";

        /// <summary>
        /// Language-dependent values are loaded before the XAML is built. Setting the computer name
        /// raises its TextChanged handler, which does nothing here because the key flag is still
        /// false. The indicator reset with changeAK leaves the activate button disabled until a key
        /// is approved.
        /// </summary>
        public LicenseActivation(ref QLM.LicenseValidator qlmValidator)
        {
            OnLanguageChanged();
            InitializeComponent();

            tbComputerName.Text = System.Environment.MachineName;
            _qlmValidator = qlmValidator;

            cleanVerificationIndicator(true);
        }

        /// <summary>
        /// Loads the error title from the language resources and picks the window height by
        /// culture: exactly "ja-jp" gives 705, and any other value gives 682.
        /// </summary>
        public void OnLanguageChanged()
        {
            // Items that need to be refreshed after changing the language need to be handled here.
            ResourceManager resManager = new ResourceManager(
            "CameraUI.QLM_Lang",
            Assembly.GetExecutingAssembly());

            messageErrorTitle = resManager.GetString("activation_error");
            if ("ja-jp".Equals(CameraUI.Properties.Settings.Default.Culture))
            {
                this.Height = 705;
            }
            else
            {
                this.Height = 682;
            }
        }

        /// <summary>
        /// WPF throws InvalidOperationException when DialogResult is set on a window that was not
        /// opened with ShowDialog. The catch lets Close still run in that case.
        /// </summary>
        private void CloseWindow()
        {
            try
            {
                DialogResult = _isActivated;
            }
            catch (InvalidOperationException)
            {
                //ignore
            }

            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Header_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole application with exit code 0, not just this dialog.
            System.Windows.Application.Current.Shutdown(0);
        }

        /// <summary>
        /// After a successful activation, the next click closes the window. Otherwise the inputs
        /// are locked. An empty computer key hands over to the QR flow, which unlocks the inputs
        /// itself, while a filled one validates both keys together.
        /// </summary>
        private void QLM_Active_Click(object sender, RoutedEventArgs e)
        {
            if (_isActivated)
            {
                CloseWindow();
            }
            else
            {
                cleanVerificationIndicator();
                setActivateInprogress(true);

                if (string.IsNullOrWhiteSpace(tbComputerKey.Text))
                {
                    Scan_QR_Code_Click(null, null);
                }
                else
                {
                    bool isMajorVersionExpired = false;
                    string errorMsg = string.Empty;
                    var qlm = _qlmValidator.QlmLicenseObject;
                    // Validation with both keys decides _isActivated, and errorMsg carries the
                    // validator's text on success as well as on failure.
                    _isActivated = _qlmValidator.ValidateLicense(tbActivationKey.Text, tbComputerKey.Text,
                        tbComputerName.Text, ref isMajorVersionExpired, ref errorMsg);
                    if (_isActivated)
                    {
                        // The keys are stored only after this successful validation.
                        qlm.StoreKeys(tbActivationKey.Text, tbComputerKey.Text);
                        iconVerification.Source = new BitmapImage(new Uri(@"pack://application:,,,/Milerel ChromaCam;component/Assets/OfflineActivation/Verified_QLM_Icon.png"));
                        ResourceManager resManager = new ResourceManager(
                                "CameraUI.QLM_Lang",
                                Assembly.GetExecutingAssembly());
                        tbErrorMessageDetail.Text = resManager.GetString("license_active_success");
                        // Japanese cultures append the validator text unchanged and add the
                        // thank-you line only when that text contains neither of two Japanese
                        // fragments. Other cultures try to parse an expiry date out of the English
                        // text.
                        if (CameraUI.Properties.Settings.Default.Culture.Contains("ja"))
                        {
                            tbErrorMessageDetail.Text += errorMsg;
                            if (!errorMsg.Contains("あ") && !errorMsg.Contains("がとう"))
                            {
                                tbErrorMessageDetail.Text += (string.Format(resManager.GetString("msg_thank_you_for_using_the_app"), qlm.ProductName));
                            }
                        }
                        else
                        {
                            if (errorMsg.Contains("Your license expires on"))
                            {
                                // end is the first period anywhere in the message. A missing
                                // phrase or period (index -1), or a phrase at index 0, falls back
                                // to the plain thank-you line.
                                int start = errorMsg.IndexOf("expires on ");
                                int end = errorMsg.IndexOf(".");
                                if (start <= 0 || end <= 0)
                                {
                                    tbErrorMessageDetail.Text += (string.Format(resManager.GetString("msg_thank_you_for_using_the_app"), qlm.ProductName));
                                }
                                else
                                {
                                    int countString = "expires on".Length;
                                    // Example: for "Your license expires on X." start is 13 and
                                    // the first '.' is at 25. The space after "expires on" moves
                                    // start to 24, so Substring(24, 1) yields "X" for the
                                    // thank-you-with-info message.
                                    if (errorMsg[start + countString] == ' ')
                                    {
                                        countString++;
                                        start = start + countString;
                                    }
                                    string expireDate = errorMsg.Substring(start, end - start);
                                    tbErrorMessageDetail.Text += (string.Format(resManager.GetString("msg_thank_you_for_using_the_app_with_info"), qlm.ProductName, expireDate));
                                }
                            }
                            else
                            {
                                tbErrorMessageDetail.Text += (string.Format(resManager.GetString("msg_thank_you_for_using_the_app"), qlm.ProductName));
                            }
                        }


                        // The button now reads OK and is enabled below while the inputs stay
                        // locked, so the next click goes to CloseWindow.
                        offline_activation_btn.Text = resManager.GetString("ok_text");
                        tbFinishGuide.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // The message names the activation key if the validator text mentions it,
                        // and otherwise the computer key. cleanVerificationIndicator emptied the
                        // text above, so the += in effect replaces it.
                        tbErrorMessageDetail.Text += getMessageDetail(errorMsg, errorMsg.Contains(tbActivationKey.Text) ? tbActivationKey.Text : tbComputerKey.Text);
                    }
                    iconVerification.Visibility = Visibility.Visible;
                }
            }

            // On success, the inputs stay locked and only the button is enabled. On failure,
            // everything is unlocked and the button follows _isActivationKeyGoodToGo.
            if (_isActivated)
            {
                offline_activation_btn.IsEnabled = true;
            }
            else
            {
                setActivateInprogress(false);
            }
        }

        /// <summary>
        /// The activate button also calls this directly, with null arguments, when no computer key
        /// was entered.
        /// </summary>
        private void Scan_QR_Code_Click(object sender, RoutedEventArgs e)
        {
            cleanVerificationIndicator();
            setActivateInprogress(true);
            //get computer key
            if (string.IsNullOrWhiteSpace(tbActivationKey.Text))
            {
                // With an empty activation key, getMessageDetail returns the empty-key message, so
                // empty arguments are enough here.
                showErrorCaseWithDialog("", "");
            }
            else
            {
                //Check if the license key is fine
                bool isMajorVersionExpired = false;
                string errorMsg = string.Empty;
                // Checking with an empty computer key only classifies the activation key. A key
                // that needs activation or is past its major version is the only case that goes on
                // to the QR code.
                _qlmValidator.ValidateLicense(tbActivationKey.Text, "", tbComputerName.Text, ref isMajorVersionExpired, ref errorMsg);
                if (isMajorVersionExpired || errorMsg.Contains("needs to be activated"))
                {
                    // The QR window is modal, so the button is enabled only after it closes. The
                    // flag set here keeps the button enabled through setActivateInprogress(false)
                    // below.
                    OfflineActivationQRCode getCodeWindow = new OfflineActivationQRCode(string.Format(getComputerKeyParttern, tbActivationKey.Text, tbComputerName.Text, _qlmValidator.QlmLicenseObject.ProductID, _qlmValidator.QlmLicenseObject.MajorVersion, _qlmValidator.QlmLicenseObject.MinorVersion, "N/A", System.Environment.MachineName));
                    getCodeWindow.ShowDialog();
                    offline_activation_btn.IsEnabled = _isActivationKeyGoodToGo = true;
                }
                else
                {
                    showErrorCaseWithDialog(errorMsg, tbActivationKey.Text);
                }
            }
            setActivateInprogress(false);
        }

        /// <summary>
        /// Maps known English validator texts to localized resources by substring, checked in this
        /// order, and returns any unrecognized text unchanged. An empty activation key box takes
        /// precedence over whatever errorMsg says, and licKey is used only in the invalid-key
        /// message.
        /// </summary>
        private string getMessageDetail(string errorMsg, string licKey)
        {
            ResourceManager resManager = new ResourceManager("CameraUI.QLM_Lang", Assembly.GetExecutingAssembly());
            string msg;
            if (string.IsNullOrWhiteSpace(tbActivationKey.Text))
            {
                msg = resManager.GetString("msg_error_empty_activation_key");
            }
            else
            {
                if (errorMsg.Contains("is invalid. Please enter a valid License key"))
                    msg = string.Format(resManager.GetString("license_active_key_invalid_win"), licKey);
                else if (errorMsg.Contains("The license has already been activated"))
                    msg = resManager.GetString("license_active_online_failed");
                else if (errorMsg.Contains("No license was found on your system."))
                    msg = resManager.GetString("license_file_not_found_on_system");
                else if (errorMsg.Contains("Your license key expired") || errorMsg.Contains("Your license was expired"))
                    msg = resManager.GetString("msg_expired");
                else
                    msg = errorMsg;
            }

            return msg;
        }

        /// <summary>
        /// Shows the same detail both in the window and in a modal message box titled with
        /// messageErrorTitle.
        /// </summary>
        private void showErrorCaseWithDialog(string errorMsg, string licKey)
        {
            showErrorCase(errorMsg, licKey);
            CustomMessageBox customMessageBox = new CustomMessageBox();
            customMessageBox.MessageTitle = messageErrorTitle;
            customMessageBox.MessageDetail = tbErrorMessageDetail.Text;
            customMessageBox.ShowDialog();
        }

        private void showErrorCase(string errorMsg, string licKey)
        {
            tbErrorMessageDetail.Text = getMessageDetail(errorMsg, licKey);

            iconVerification.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Resets the indicator to the hidden failure icon with no text. With changeAK it also
        /// withdraws the key approval and disables the activate button, which callers use when the
        /// activation key itself may have changed.
        /// </summary>
        private void cleanVerificationIndicator(bool changeAK = false)
        {
            tbErrorMessageDetail.Text = "";
            iconVerification.Source = new BitmapImage(new Uri(@"pack://application:,,,/Milerel ChromaCam;component/Assets/OfflineActivation/NG_QLM_Icon.png"));
            iconVerification.Visibility = Visibility.Hidden;
            if (changeAK)
            {
                offline_activation_btn.IsEnabled = _isActivationKeyGoodToGo = false;
            }
        }

        /// <summary>
        /// Runs a validator check on every edit. Unlike Scan_QR_Code_Click, a rejected key shows
        /// its reason inline, without a dialog.
        /// </summary>
        private void tbActivationKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            cleanVerificationIndicator(true);
            bool isMajorVersionExpired = false;
            string errorMsg = string.Empty;
            _qlmValidator.ValidateLicense(tbActivationKey.Text, "", tbComputerName.Text, ref isMajorVersionExpired, ref errorMsg);
            if (!isMajorVersionExpired && !errorMsg.Contains("needs to be activated"))
            {
                showErrorCase(errorMsg, tbActivationKey.Text);
            }
            else
            {
                offline_activation_btn.IsEnabled = _isActivationKeyGoodToGo = true;
            }
        }

        private void tbComputerKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Edits to the other boxes clear the indicator only while the key is approved, so an
            // error about a bad activation key stays visible while they are typed.
            if (_isActivationKeyGoodToGo)
            {
                cleanVerificationIndicator();
            }
        }

        private void tbComputerName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_isActivationKeyGoodToGo)
            {
                cleanVerificationIndicator();
            }
        }

        /// <summary>
        /// Locking disables every input, including the QR button. Unlocking re-enables them all,
        /// except that the activate button is enabled only when the key is approved.
        /// </summary>
        private void setActivateInprogress(bool isInProgress)
        {
            if (isInProgress)
            {
                tbActivationKey.IsEnabled = false;
                tbComputerKey.IsEnabled = false;
                tbComputerName.IsEnabled = false;
                tbScanQRCode.IsEnabled = false;
                offline_activation_btn.IsEnabled = false;
            }
            else
            {
                tbActivationKey.IsEnabled = true;
                tbComputerKey.IsEnabled = true;
                tbComputerName.IsEnabled = true;
                tbScanQRCode.IsEnabled = true;
                offline_activation_btn.IsEnabled = (_isActivationKeyGoodToGo);
            }
        }
    }
}
