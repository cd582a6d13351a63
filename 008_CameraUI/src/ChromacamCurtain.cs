/*
 * Provides a configurable modal message box and a static ChromacamCurtain front end that creates,
 * positions and shows it. The box takes its title, text, caption, don't-show-again text, button
 * set and icon in the constructor, and makes the matching buttons visible. Each button click
 * becomes a DialogResult before the box closes. ChromacamCurtain.Show opens a new box on each
 * call, gated by a static priority level. ShowUnique keeps one box in a static field, refuses a
 * second while it is open, and remembers the box's IsNotShowMessageAgain value for
 * IsNotShowMessageAgain(). CloseUnique closes the stored box, and failures in either show path are
 * logged through the app's control panel and returned as None.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CameraUI
{
    public partial class ChromacamCurtainMessageBox : ChromaCamPopup
    {
        /// <summary>
        /// The button handlers set this, and for OK-only boxes the Closed handler does too.
        /// ChromacamCurtain reads it after ShowDialog returns. It stays None when a box without an
        /// OK-only set is closed any other way.
        /// </summary>
        public System.Windows.Forms.DialogResult dialogResult;
        private string _notShowAgainContent;
        private bool _isNotShowMessageAgain;
        private string _messageBoxTittle = "";
        private string _messageBoxText = "";
        private string _caption = "";
        private MessageBoxButton _button;
        private ICommand _enterKeyPressed;
        /// <summary>
        /// This count is shared by all boxes. It is raised in the constructor, lowered in Closed,
        /// and read through getInstanceCount, so the static Show methods clear keyboard focus only
        /// once no box is left open.
        /// </summary>
        private static int instanceCount;
        
        #region prop
        /// <summary>
        /// Each property setter raises OnPropertyChanged with the property's own name so that
        /// bindings to it refresh.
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
        public string NotShowAgainContent
        {
            get
            {
                return _notShowAgainContent;
            }
            set
            {
                _notShowAgainContent = value;
                OnPropertyChanged("NotShowAgainContent");
            }
        }
         /// <summary>
         /// ShowUnique reads this after the box closes and copies it into ChromacamCurtain's static
         /// flag.
         /// </summary>
         public bool IsNotShowMessageAgain
        {
            get
            {
                return _isNotShowMessageAgain;
            }
            set
            {
                _isNotShowMessageAgain = value;
                OnPropertyChanged("IsNotShowMessageAgain");
            }
        }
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
        /// <summary>
        /// The command is created on first read and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public ICommand EnterKeyPressed
        {
            get
            {
                if (_enterKeyPressed == null)
                {
                    _enterKeyPressed = new RelayCommand(param => this.DoEnterKeyPressed());
                }
                return _enterKeyPressed;
            }
        }
        /// <summary>
        /// Enter chooses Yes when that button is shown, and OK otherwise. Both fields are set by
        /// InitializeComponent, so visibility decides which branch is taken.
        /// </summary>
        public void DoEnterKeyPressed()
        {
            if (this.btnYes != null && this.btnYes.Visibility == Visibility.Visible)
                btnYes_Click(null, null);
            else if (this.btnOK != null)
                btnOK_Click(null, null);
        }
        #endregion
        #region constructor

        public ChromacamCurtainMessageBox(string messageBoxTittle, string messageBoxText, string caption, string notShowAgainContent, MessageBoxButton button, MessageBoxImage icon)
        {
            // InitializeComponent must run first, because msbText, msbIcon and the button fields
            // are only assigned by it.
            InitializeComponent();
            MessageBoxTittle = messageBoxTittle;
            MessageBoxText = messageBoxText;
            Caption = caption;
            msbText.Text = messageBoxText;
            NotShowAgainContent = notShowAgainContent;
            msbIcon.Source = getMessageBoxIcon(icon);
            Button = button;
            // This only makes buttons visible. Any button the chosen set does not name keeps the
            // visibility given in XAML.
            SetMessageButton(button);
            ShowInTaskbar = false;
            instanceCount += 1;
            Loaded += ChromacamCurtainMessageBox_Loaded;
            Closed += ChromacamCurtainMessageBox_Closed;
        }

        private void ChromacamCurtainMessageBox_Closed(object sender, EventArgs e)
        {
            instanceCount -= 1;
            // An OK-only box reports OK however it was closed, including through the window chrome
            // or CloseUnique. Other button sets keep the value from the clicked button, or None.
            if(Button == MessageBoxButton.OK)
            {
                dialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private void ChromacamCurtainMessageBox_Loaded(object sender, RoutedEventArgs eRoutedEventArgs)
        {
            // Yes is tried before OK, so a box with both visible focuses Yes.
            if (btnYes.Visibility == Visibility.Visible)
                Keyboard.Focus(btnYes);
            else if (btnOK.Visibility == Visibility.Visible)
                Keyboard.Focus(btnOK);
        }

        private void SetMessageButton(MessageBoxButton button)
        {
            // A value outside the four cases leaves all buttons as the XAML set them.
            switch (button)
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

        private System.Windows.Media.ImageSource getMessageBoxIcon(MessageBoxImage icon)
        {
            // Warning, Hand, Stop and Asterisk share numeric values with Exclamation, Error and
            // Information, so they take those branches. None returns null, leaving msbIcon empty.
            // The default branch looks up a static SystemIcons property named after the enum value
            // and converts its icon handle into a WPF bitmap.
            switch (icon)
            {
                case MessageBoxImage.Question:
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/QuestionIcon.png"));
                case MessageBoxImage.Exclamation:
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/ExclamationIcon.png"));
                case MessageBoxImage.Error:
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/ErrorIcon.png"));
                case MessageBoxImage.None:
                    return null;
                case MessageBoxImage.Information:
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/InformationIcon.png"));
                default:
                    return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(((System.Drawing.Icon)typeof(System.Drawing.SystemIcons)
                    .GetProperty(icon.ToString(),
                     System.Reflection.BindingFlags.Static
                     | System.Reflection.BindingFlags.Public).GetValue(null, null)).Handle, new System.Windows.Int32Rect(), System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
        }
        #endregion

        #region method
        /// <summary>
        /// Each click handler sets dialogResult before Close, so the value is in place when Closed
        /// runs and when ShowDialog's caller reads it.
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
        public static int getInstanceCount()
        {
            return instanceCount;
        }
        #endregion
    }
    public static class ChromacamCurtain
    {
        /// <summary>
        /// This is the priority of the box Show is now displaying, or 0 when none is showing. It is
        /// shared by all Show calls.
        /// </summary>
        private static int currentPriority;
        private static ChromacamCurtainMessageBox uniqueFrom;
        private static bool _isNotShowMessageAgain;
        public static System.Windows.Forms.DialogResult Show(Window owner, string messageBoxTittle, string messageBoxText, string caption = "", string notShowAgainContent = "", MessageBoxButton button = MessageBoxButton.OK,
                MessageBoxImage icon = MessageBoxImage.None, int priority = 0)
        {
            try
            {
                ChromacamCurtainMessageBox chromaCurtainMsb = new ChromacamCurtainMessageBox(messageBoxTittle, messageBoxText, caption, notShowAgainContent, button, icon);
                // A null owner falls back to the main window. A hidden or missing owner means the
                // box is centred on its screen instead.
                if (owner == null)
                {
                    // Application is running
                    owner = System.Windows.Application.Current.MainWindow;
                }

                if (owner != null && owner.IsVisible)
                {
                    // Messages should appear on the center of the specified owner
                    chromaCurtainMsb.Owner = owner;
                    chromaCurtainMsb.Loaded += (sender, e) =>
                    {
                        // Example: owner Left 50 and Width 1000 with a box Width 400 gives Left 50
                        // + (1000 - 400) / 2 = 350.
                        chromaCurtainMsb.Top = owner.Top + (owner.Height - chromaCurtainMsb.Height) / 2;
                        chromaCurtainMsb.Left = owner.Left + (owner.Width - chromaCurtainMsb.Width) / 2;
                    };
                }
                else
                {
                    // Messages should appear on the center of the current screen
                    chromaCurtainMsb.Loaded += (sender, e) =>
                    {
                        // Positioning errors are swallowed so the box still shows, at the position
                        // WPF gives it.
                        try
                        {
                            var _ScreenInfo = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(chromaCurtainMsb).Handle);
                            // This is the scale factor times 100: at 125%, 1600 pixels over 1280
                            // units gives 125. A 1040-pixel working height then becomes 832 units,
                            // and a box of Height 232 gets Top (832 - 232) / 2 = 300. Math.Max
                            // keeps both coordinates at 0 or above.
                            double ScreenDpi = 100 * (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / System.Windows.SystemParameters.PrimaryScreenWidth);
                            chromaCurtainMsb.Top = Math.Max(0, (_ScreenInfo.WorkingArea.Height / (ScreenDpi / 100) - chromaCurtainMsb.Height) / 2);
                            chromaCurtainMsb.Left = Math.Max(0, (_ScreenInfo.WorkingArea.Width / (ScreenDpi / 100) - chromaCurtainMsb.Width) / 2);
                        }
                        catch
                        {

                        }
                    };
                }

                // A box is shown only when its priority is at least the level now showing.
                // Example: while a priority-2 box is open, a nested call with priority 1 skips
                // ShowDialog and returns the unshown box's dialogResult, None, but a call with
                // priority 3 is shown. After any shown box closes, the level drops back to 0.
                if (priority >= currentPriority)
                {
                    currentPriority = priority;
                    chromaCurtainMsb.ShowDialog();
                    currentPriority = 0;
                }

                // Focus is cleared only when no curtain box remains open, so a box still open
                // underneath keeps its focus.
                if (ChromacamCurtainMessageBox.getInstanceCount() == 0)
                {
                    Keyboard.ClearFocus();
                }
                return chromaCurtainMsb.dialogResult;
            }
            catch (Exception ex)
            {
                // Any exception from construction, positioning setup or display is logged with
                // error severity and reported as None.
                App AppInstance = System.Windows.Application.Current as App;
                if (AppInstance.getControlPanel() != null)
                {
                    AppInstance.getControlPanel().WriteLog("Failed to show ChromaCamMessageBox w/mess: " + ex.Message, psy.Severity.kError);
                }
                return System.Windows.Forms.DialogResult.None;
            }
        }

        public static System.Windows.Forms.DialogResult Show(string messageBoxText, string caption = "", MessageBoxButton button = MessageBoxButton.OK,
                MessageBoxImage icon = MessageBoxImage.None)
        {
            // This forwards to ChromaCamMessageBox.Show with the main window as owner. The title,
            // don't-show-again text and priority of the other overload are not passed on.
            return CameraUI.ChromaCamMessageBox.Show(Window.GetWindow(Application.Current.MainWindow), messageBoxText, caption, button, icon);
        }

        public static System.Windows.Forms.DialogResult ShowUnique(Window owner, string messageBoxTittle, string messageBoxText, string caption = "", string notShowAgainContent = "", MessageBoxButton button = MessageBoxButton.OK,
                MessageBoxImage icon = MessageBoxImage.None)
        {
            try
            {
                // While a unique box is open, further ShowUnique calls return None without showing
                // one. Show is not blocked by this.
                if (uniqueFrom != null)
                {
                    return System.Windows.Forms.DialogResult.None;
                }

                uniqueFrom = new ChromacamCurtainMessageBox(messageBoxTittle, messageBoxText, caption, notShowAgainContent, button, icon);
                if (owner == null)
                {
                    // Application is running
                    owner = System.Windows.Application.Current.MainWindow;
                }

                if (owner != null && owner.IsVisible)
                {
                    // Messages should appear on the center of the specified owner
                    uniqueFrom.Owner = owner;
                    uniqueFrom.Loaded += (sender, e) =>
                    {
                        uniqueFrom.Top = owner.Top + (owner.Height - uniqueFrom.Height) / 2;
                        uniqueFrom.Left = owner.Left + (owner.Width - uniqueFrom.Width) / 2;
                    };
                }
                else
                {
                    // Messages should appear on the center of the current screen
                    uniqueFrom.Loaded += (sender, e) =>
                    {
                        try
                        {
                            var _ScreenInfo = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(uniqueFrom).Handle);
                            double ScreenDpi = 100 * (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / System.Windows.SystemParameters.PrimaryScreenWidth);
                            uniqueFrom.Top = Math.Max(0, (_ScreenInfo.WorkingArea.Height / (ScreenDpi / 100) - uniqueFrom.Height) / 2);
                            uniqueFrom.Left = Math.Max(0, (_ScreenInfo.WorkingArea.Width / (ScreenDpi / 100) - uniqueFrom.Width) / 2);
                        }
                        catch
                        {

                        }
                    };
                }

                uniqueFrom.ShowDialog();

                if (ChromacamCurtainMessageBox.getInstanceCount() == 0)
                {
                    Keyboard.ClearFocus();
                }
                var result = uniqueFrom.dialogResult;
                // The flag is copied before the field is cleared, so IsNotShowMessageAgain() can
                // report the user's choice after this method returns.
                _isNotShowMessageAgain = uniqueFrom.IsNotShowMessageAgain;
                uniqueFrom = null;

                return result;
            }
            catch (Exception ex)
            {
                App AppInstance = System.Windows.Application.Current as App;
                if (AppInstance.getControlPanel() != null)
                {
                    AppInstance.getControlPanel().WriteLog("Failed to show ChromaCamMessageBox w/mess: " + ex.Message, psy.Severity.kError);
                }

                // The field is cleared on failure as well, so a failed attempt does not block
                // later ShowUnique calls.
                uniqueFrom = null;
                return System.Windows.Forms.DialogResult.None;
            }
        }

        /// <summary>
        /// Returns the value from the most recent ShowUnique that completed. It keeps that value
        /// through refused or failed calls, and is false before any call completes.
        /// </summary>
        public static bool IsNotShowMessageAgain()
        {
            return _isNotShowMessageAgain;
        }

        /// <summary>
        /// Closes the instance made by the ShowUnique method.
        /// </summary>
        public static void CloseUnique()
        {
            if (uniqueFrom != null)
            {
                // Close runs the Closed handler and ends the ShowDialog wait in ShowUnique, which
                // then clears uniqueFrom.
                uniqueFrom.Close();
            }
        }
    }
}
