/*
 * Shows a modal Yes/No box about resetting the service and returns which button was pressed,
 * allowing one box at a time through the static ShowUnique. The constructor wires Loaded, which
 * focuses Yes, and Closed, which writes ShowResetServiceMessage from the checkbox and saves the
 * settings. ShowUnique positions the box over its owner or in the middle of the screen and waits
 * in ShowDialog. It then returns the box's dialogResult and clears the static slot so the next
 * call can open a new box. Enter runs the same handler as the Yes button.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CameraUI.Properties;
using System.Resources;
using System.Reflection;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for ChromaCamResetServiceMessageBox.xaml
    /// </summary>
    public partial class ChromaCamResetServiceMessageBox : ChromaCamPopup
    {
        /// <summary>
        /// The Yes and No handlers set this field. A close through the window chrome or CloseUnique
        /// leaves it at its default, None, and ShowUnique then returns that.
        /// </summary>
        public System.Windows.Forms.DialogResult dialogResult;
        private ICommand _enterKeyPressed;
        private static int instanceCount;
        private static ChromaCamResetServiceMessageBox uniqueMsb;
        #region prop
        /// <summary>
        /// The command is created on first read and cached, so every binding gets the same
        /// instance. Its parameter is ignored.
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
        public void DoEnterKeyPressed()
        {
            // The sender and event args are passed as null, and btnYes_Click does not read them.
            if (this.btnYes != null)
                btnYes_Click(null, null);
        }
        #endregion
        #region constructor

        public ChromaCamResetServiceMessageBox()
        {
            InitializeComponent();
            
            ShowInTaskbar = false;
            // The count is raised here and lowered in the Closed handler, so it counts boxes built
            // and not yet closed.
            instanceCount += 1;
            Loaded += ChromaCamMessageBoxFrom_Loaded;
            Closed += ChromaCamMessageBoxFrom_Closed;
        }

        private void ChromaCamMessageBoxFrom_Closed(object sender, EventArgs e)
        {
            if(cbxDontAskAgain != null)
            {
                // The setting is stored as the inverse of the checkbox. Checked gives false, and a
                // null IsChecked also gives false.
                Settings.Default.ShowResetServiceMessage = cbxDontAskAgain.IsChecked == false;
                Settings.Default.Save();
            }
            instanceCount -= 1;
        }

        private void ChromaCamMessageBoxFrom_Loaded(object sender, RoutedEventArgs e)
        {
            if (btnYes.Visibility == Visibility.Visible)
                Keyboard.Focus(btnYes);
        }
        #endregion

        #region method

        public static System.Windows.Forms.DialogResult ShowUnique(Window owner)
        {
            try
            {
                if (uniqueMsb != null)
                {
                    return System.Windows.Forms.DialogResult.None;
                }

                uniqueMsb = new ChromaCamResetServiceMessageBox();
                if (owner == null)
                {
                    // Application is running
                    owner = System.Windows.Application.Current.MainWindow;
                }

                // A hidden owner, or no main window at all, falls through to centring the box on
                // the screen that holds it.
                if (owner != null && owner.IsVisible)
                {
                    // Messages should appear on the center of the specified owner
                    uniqueMsb.Owner = owner;
                    uniqueMsb.Loaded += (sender, e) =>
                    {
                        uniqueMsb.Top = owner.Top + (owner.Height - uniqueMsb.Height) / 2;
                        uniqueMsb.Left = owner.Left + (owner.Width - uniqueMsb.Width) / 2;
                    };
                }
                else
                {
                    // Messages should appear on the center of the current screen
                    uniqueMsb.Loaded += (sender, e) =>
                    {
                        try
                        {
                            var _ScreenInfo = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(uniqueMsb).Handle);
                            double ScreenDpi = 100 * (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / System.Windows.SystemParameters.PrimaryScreenWidth);
                            uniqueMsb.Top = Math.Max(0, (_ScreenInfo.WorkingArea.Height / (ScreenDpi / 100) - uniqueMsb.Height) / 2);
                            uniqueMsb.Left = Math.Max(0, (_ScreenInfo.WorkingArea.Width / (ScreenDpi / 100) - uniqueMsb.Width) / 2);
                        }
                        catch
                        {

                        }
                    };
                }

                // This call blocks until the box is closed by Yes, No, Enter, the window chrome or
                // CloseUnique.
                uniqueMsb.ShowDialog();

                if (ChromaCamMessageBoxFrom.getInstanceCount() == 0)
                {
                    Keyboard.ClearFocus();
                }
                var result = uniqueMsb.dialogResult;
                // The slot is cleared so that the next ShowUnique call can create a new box.
                uniqueMsb = null;

                return result;
            }
            catch (Exception ex)
            {
                App AppInstance = System.Windows.Application.Current as App;
                if (AppInstance.getControlPanel() != null)
                {
                    AppInstance.getControlPanel().WriteLog("Failed to show ChromaCamMessageBox w/mess: " + ex.Message, psy.Severity.kError);
                }

                // The slot is cleared on failure as well. Otherwise every later ShowUnique call
                // would return None without showing anything.
                uniqueMsb = null;
                return System.Windows.Forms.DialogResult.None;
            }
        }

        public static System.Windows.Forms.DialogResult ShowUnique()
        {
            return ShowUnique(Window.GetWindow(Application.Current.MainWindow));
        }

        /// <summary>
        /// Closes the instance made by the ShowUnique method.
        /// </summary>
        public static void CloseUnique()
        {
            if (uniqueMsb != null)
            {
                // Close raises Closed, which saves the checkbox state, and lets the pending
                // ShowDialog in ShowUnique return and clear uniqueMsb.
                uniqueMsb.Close();
            }
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            dialogResult = System.Windows.Forms.DialogResult.Yes;
            this.Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            dialogResult = System.Windows.Forms.DialogResult.No;
            this.Close();
        }

        #endregion
    }
}
