/*
 * Modal message box window with a title, text, optional icon and the button set of a WPF
 * MessageBoxButton value; it records which button closed it in dialogResult. The constructor fills
 * the notifying properties and controls, shows the matching buttons and adds the box to a static
 * counter, which the Closed handler decrements and callers read through getInstanceCount. On load,
 * keyboard focus goes to Yes if it is visible, else to OK. Each button handler stores its
 * DialogResult and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Drawing;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for ChromacamAvatarResetNotificationMessageBox
    /// </summary>
    public partial class ChromacamAvatarResetNotificationMessageBox : ChromaCamPopup
    {

        /// <summary>
        /// Number of boxes constructed and not yet closed, shared by all instances.
        /// </summary>
        private static int instanceCount = 0;
        /// <summary>
        /// Stays DialogResult.None until a button is clicked or the Closed handler fills it in.
        /// </summary>
        public System.Windows.Forms.DialogResult dialogResult;

        private string _messageBoxTittle = "";
        /// <summary>
        /// Each property setter here and below stores the value and calls OnPropertyChanged with
        /// the property's name, so listeners can refresh.
        /// </summary>
        public string MessageBoxTittle
        {
            get
            {
                return _messageBoxTittle;
            }
            set
            {
                _messageBoxTittle = value;
                OnPropertyChanged("MessageBoxTittle");
            }
        }

        private string _messageBoxText = "";
        public string MessageBoxText
        {
            get
            {
                return _messageBoxText;
            }
            set
            {
                _messageBoxText = value;
                OnPropertyChanged("MessageBoxText");
            }
        }

        private string _caption = "";
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
                OnPropertyChanged("Caption");
            }
        }

        private MessageBoxButton _button;
        public MessageBoxButton Button
        {
            get
            {
                return _button;
            }
            set
            {
                _button = value;
                OnPropertyChanged("Button");
            }
        }

        private ICommand _enterKeyPressed = null;
        /// <summary>
        /// The command is created on first read and reused afterwards; it runs DoEnterKeyPressed.
        /// </summary>
        public ICommand EnterKeyPressed
        {
            get
            {
                return _enterKeyPressed ?? (_enterKeyPressed = new RelayCommand(param => DoEnterKeyPressed()));
            }
        }

        /// <summary>
        /// Enter confirms with OK first when OK is visible, then Yes; for Yes only whether the
        /// button exists is checked, not whether it is visible.
        /// </summary>
        public void DoEnterKeyPressed()
        {
            if (btnOK != null && btnOK.Visibility == Visibility.Visible)
            {
                btnOK_Click(null, null);
                return;
            }

            if (btnYes != null)
            {
                btnYes_Click(null, null);
                return;
            }
        }

        public ChromacamAvatarResetNotificationMessageBox(string messageBoxTittle, string messageBoxText, string caption,
             MessageBoxButton button, MessageBoxImage icon): base()
        {
            InitializeComponent();
            MessageBoxTittle = messageBoxTittle;
            MessageBoxText = messageBoxText;
            Caption = caption;
            // The text also goes straight into the msbText control, besides the MessageBoxText
            // property.
            msbText.Text = messageBoxText;
            msbIcon.Source = getMessageBoxIcon(icon);
            Button = button;
            SetMessageButton(button);
            ShowInTaskbar = false;
            // Counted at construction rather than on load, so a constructed box counts as open
            // until its Closed event runs.
            instanceCount++;
            Loaded += ChromacamAvatarResetNotificationMessageBox_Loaded;
            Closed += ChromacamAvatarResetNotificationMessageBox_Closed;
        }

        private void ChromacamAvatarResetNotificationMessageBox_Closed(object sender, EventArgs e)
        {
            // For the OK button set, any close, including the title bar or CloseUnique, reports
            // OK. For the other sets, closing without a button leaves dialogResult as it was.
            instanceCount--;
            if (Button == MessageBoxButton.OK)
                dialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void ChromacamAvatarResetNotificationMessageBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Yes wins over OK when both are visible.
            if (btnYes.Visibility == Visibility.Visible)
                Keyboard.Focus(btnYes);
            else if (btnOK.Visibility == Visibility.Visible)
                Keyboard.Focus(btnOK);
        }
        void SetMessageButton(MessageBoxButton button)
        {
            // Only makes the listed buttons visible; buttons not named keep the visibility they
            // start with.
            switch(button)
            {
                case MessageBoxButton.OK:
                    btnOK.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.OKCancel:
                    btnOK.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.YesNo:
                    btnYes.Visibility = Visibility.Visible;
                    btnNo.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.YesNoCancel:
                    btnYes.Visibility = Visibility.Visible;
                    btnNo.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                    break;
            }
        }

        System.Windows.Media.ImageSource getMessageBoxIcon(MessageBoxImage icon)
        {
            // None gives no icon, and Hand, Exclamation, Question and Asterisk load bundled
            // images. Error, Stop, Warning and Information share those enum values, so they get
            // the same images.
            switch(icon)
            {
                case MessageBoxImage.None:
                    return null;                    
                case MessageBoxImage.Hand:
                    return new BitmapImage(new Uri(@"pack://application:,,,/Milerel ChromaCam;component/Assets/Main/ErrorIcon.png"));
                case MessageBoxImage.Exclamation:
                    return new BitmapImage(new Uri(@"pack://application:,,,/Milerel ChromaCam;component/Assets/Main/ExclamationIcon.png"));
                case MessageBoxImage.Question:
                    return new BitmapImage(new Uri(@"pack://application:,,,/Milerel ChromaCam;component/Assets/Main/QuestionIcon.png"));
                case MessageBoxImage.Asterisk:
                    return new BitmapImage(new Uri(@"pack://application:,,,/Milerel ChromaCam;component/Assets/Main/InformationIcon.png"));
                // Any other value looks up the public static SystemIcons property named after the
                // enum value and converts that icon's handle to a WPF bitmap.
                default:
                    return Imaging.CreateBitmapSourceFromHIcon(
                        ((Icon)typeof(SystemIcons).GetProperty(icon.ToString(),
                                        System.Reflection.BindingFlags.Static |
                                        System.Reflection.BindingFlags.Public).GetValue(null, null)).Handle,
                                        System.Windows.Int32Rect.Empty,
                                        BitmapSizeOptions.FromEmptyOptions());
            }
        }

        /// <summary>
        /// Each button handler sets its own result before calling Close, so the result is already
        /// in place when the Closed handler runs.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            dialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            dialogResult = System.Windows.Forms.DialogResult.No;
            this.Close();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            dialogResult = System.Windows.Forms.DialogResult.Yes;
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            dialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Read by the static helpers after a dialog closes to decide whether to clear keyboard
        /// focus.
        /// </summary>
        public static int getInstanceCount()
        {
            return instanceCount;
        }

    }
}
