/*
 * Shows a modal CPU warning box, one at a time through the static ShowUnique, and saves the user's
 * "don't ask again" choice to the application settings when the box closes. ShowUnique creates the
 * box and stores it in uniqueMsb. It positions the box on Loaded, either over the owner or in the
 * middle of its screen, then blocks in ShowDialog, reads dialogResult and clears uniqueMsb.
 * CloseUnique closes that stored box from elsewhere, which ends the ShowDialog wait. The Enter
 * command and the OK button both go through btnOK_Click, which only closes the window.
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
    /// Interaction logic for ChromaCamCPUWarningMessageBox.xaml
    /// </summary>
    public partial class ChromaCamCPUWarningMessageBox : ChromaCamPopup
    {
        public System.Windows.Forms.DialogResult dialogResult;
        private ICommand _enterKeyPressed;
        private static int instanceCount;
        /// <summary>
        /// Holds the box opened by ShowUnique from its creation until ShowDialog returns or fails.
        /// It is both the guard against a second box and the target of CloseUnique.
        /// </summary>
        private static ChromaCamCPUWarningMessageBox uniqueMsb;

        #region prop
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
            if (this.btnOK != null)
                btnOK_Click(null, null);
        }
        #endregion
        #region constructor

        public ChromaCamCPUWarningMessageBox()
        {
            InitializeComponent();
            
            ShowInTaskbar = false;
            instanceCount += 1;
            Loaded += ChromaCamMessageBoxFrom_Loaded;
            Closed += ChromaCamMessageBoxFrom_Closed;
        }

        private void ChromaCamMessageBoxFrom_Closed(object sender, EventArgs e)
        {
            if(cbxDontAskAgain != null)
            {
                // IsChecked is a nullable bool, so checked gives ShowCPUWarning false and
                // unchecked gives true. An indeterminate null also gives false, because null ==
                // false is false. The setting is saved at once so the choice outlives the process.
                Settings.Default.ShowCPUWarning = cbxDontAskAgain.IsChecked == false;
                Settings.Default.Save();
            }
            instanceCount -= 1;
        }

        private void ChromaCamMessageBoxFrom_Loaded(object sender, RoutedEventArgs e)
        {
            if (btnOK.Visibility == Visibility.Visible)
                Keyboard.Focus(btnOK);
        }
        #endregion

        #region method

        public static System.Windows.Forms.DialogResult ShowUnique(Window owner)
        {
            try
            {
                // A second call while a box is open, for example from a handler running inside the
                // dialog's message loop, returns None at once without showing anything.
                if (uniqueMsb != null)
                {
                    return System.Windows.Forms.DialogResult.None;
                }

                uniqueMsb = new ChromaCamCPUWarningMessageBox();
                if (owner == null)
                {
                    // Application is running
                    owner = System.Windows.Application.Current.MainWindow;
                }

                if (owner != null && owner.IsVisible)
                {
                    // Messages should appear on the center of the specified owner
                    uniqueMsb.Owner = owner;
                    uniqueMsb.Loaded += (sender, e) =>
                    {
                        // Example: owner Top 100 and Height 800 with a box Height 200 gives Top
                        // 100 + (800 - 200) / 2 = 400.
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
                            // This is the primary screen's working-area width in device pixels
                            // divided by its width in WPF units, times 100. For example, 1920
                            // pixels over 1280 units gives 150. Dividing pixel sizes by ScreenDpi
                            // / 100 turns them into WPF units.
                            double ScreenDpi = 100 * (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / System.Windows.SystemParameters.PrimaryScreenWidth);
                            // Example: a 1040-pixel working height at 150 is 693.3 units, so a box
                            // of Height 300 gets Top (693.3 - 300) / 2 ≈ 196.7. Math.Max holds Top
                            // and Left at 0 when the box is larger than the area.
                            uniqueMsb.Top = Math.Max(0, (_ScreenInfo.WorkingArea.Height / (ScreenDpi / 100) - uniqueMsb.Height) / 2);
                            uniqueMsb.Left = Math.Max(0, (_ScreenInfo.WorkingArea.Width / (ScreenDpi / 100) - uniqueMsb.Width) / 2);
                        }
                        catch
                        {

                        }
                    };
                }

                uniqueMsb.ShowDialog();

                if (ChromaCamMessageBoxFrom.getInstanceCount() == 0)
                {
                    Keyboard.ClearFocus();
                }
                var result = uniqueMsb.dialogResult;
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
                uniqueMsb.Close();
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
