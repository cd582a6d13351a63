/*
 * Static helpers that show ChromacamAvatarResetNotificationMessageBox as a modal dialog and return
 * the clicked button as a Windows Forms DialogResult. Show builds a new box on each call, centres
 * it on a visible owner or else on the screen, and displays it only when its priority is at least
 * that of the box already showing. ShowUnique keeps at most one box open through the uniqueFrom
 * field, and CloseUnique closes that box from elsewhere. Any exception is logged through the
 * control panel, when there is one, and becomes DialogResult.None.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Linq;
using CameraUI;
using System.Windows.Input;

namespace CameraUI
{
    public static class ChromacamAvatarResetNotification
    {
        /// <summary>
        /// Priority of the dialog being shown by Show; 0 when none is showing.
        /// </summary>
        static int currentPriority = 0;
        /// <summary>
        /// Box currently shown by ShowUnique, or null; while it is set, further ShowUnique calls
        /// are refused.
        /// </summary>
        static ChromacamAvatarResetNotificationMessageBox uniqueFrom = null;

        public static System.Windows.Forms.DialogResult Show(Window owner, string messageBoxTittle, string messageBoxText, string caption = "",
        MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None,
        int priority = 0)
        {
            try
            {
                ChromacamAvatarResetNotificationMessageBox form
                    = new ChromacamAvatarResetNotificationMessageBox(messageBoxTittle, messageBoxText, caption, button, icon);

                // With no owner given, the main window is used; only a visible owner becomes Owner
                // and the centring reference.
                if (owner == null)
                    owner = System.Windows.Application.Current.MainWindow;

                if (owner != null && owner.IsVisible == true)
                {
                    form.Owner = owner;
                    form.Loaded += (sender, e) =>
                    {
                        // workaround: centers dialog
                        form.Top = owner.Top + (owner.Height - form.Height) / 2;
                        form.Left = owner.Left + (owner.Width - form.Width) / 2;
                    };
                }
                else
                {
                    form.Loaded += (sender, e) =>
                    {
                        try
                        {
                            // Center Dialog (to windows)
                            var screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(form).Handle);
                            // Converts pixels to device-independent units. For a 1920-pixel
                            // working area shown as 1280 units, the factor is 1.5, so a 1040-pixel
                            // screen height becomes about 693 units and a 200-unit-tall box gets
                            // Top = (693 - 200) / 2, about 246. Math.Max keeps a box larger than
                            // the screen at 0.
                            double scalingFactor = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / SystemParameters.PrimaryScreenWidth;
                            form.Top = Math.Max(0, ((screen.WorkingArea.Height / scalingFactor) - form.Height) / 2);
                            form.Left = Math.Max(0, ((screen.WorkingArea.Width / scalingFactor) - form.Width) / 2);
                        }
                        catch { }
                    };
                }

                // While a higher-priority box is open, a lower-priority request is skipped and
                // returns the new box's unset dialogResult, DialogResult.None. currentPriority
                // goes back to 0 once the modal dialog closes.
                if (priority >= currentPriority)
                {
                    currentPriority = priority;
                    form.ShowDialog();
                    currentPriority = 0;
                }

                // Keyboard focus is cleared only when no box of this type is still counted as
                // open.
                if (ChromacamAvatarResetNotificationMessageBox.getInstanceCount() == 0)
                    Keyboard.ClearFocus();

                return form.dialogResult;
            }
            catch (Exception ex)
            {
                App app = (App)System.Windows.Application.Current;
                if (app.getControlPanel() != null)
                {
                    app.getControlPanel().WriteLog("Failed to show ChromaCamMessageBox w/mess: " + ex.Message, psy.Severity.FAILURE_EXIT);
                }

                return System.Windows.Forms.DialogResult.None;
            }
        }
        /// <summary>
        /// Convenience overload that forwards the text, caption, button and icon to
        /// ChromaCamMessageBox.Show, with the main window as owner.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show(string messageBoxText, string caption = "", MessageBoxButton button = MessageBoxButton.OK,
        System.Windows.MessageBoxImage icon = System.Windows.MessageBoxImage.None)
        {
            return ChromaCamMessageBox.Show(System.Windows.Application.Current.MainWindow, messageBoxText, caption, button, icon);
        }

        public static System.Windows.Forms.DialogResult ShowUnique(Window owner, string messageBoxTittle, string messageBoxText, string caption = "",
        MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None)
        {
            try
            {
                // A box is already showing, so this call returns None at once without showing
                // anything.
                if (uniqueFrom != null)
                    return System.Windows.Forms.DialogResult.None;

                uniqueFrom
                    = new ChromacamAvatarResetNotificationMessageBox(messageBoxTittle, messageBoxText, caption, button, icon);

                if (owner == null)
                    owner = System.Windows.Application.Current.MainWindow;

                if (owner != null && owner.IsVisible == true)
                {
                    uniqueFrom.Owner = owner;
                    uniqueFrom.Loaded += (sender, e) =>
                    {
                        // workaround: centers dialog
                        uniqueFrom.Top = owner.Top + (owner.Height - uniqueFrom.Height) / 2;
                        uniqueFrom.Left = owner.Left + (owner.Width - uniqueFrom.Width) / 2;
                    };
                }
                else
                {
                    uniqueFrom.Loaded += (sender, e) =>
                    {
                        try
                        {
                            // Center Dialog (to windows)
                            var screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(uniqueFrom).Handle);
                            double scalingFactor = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / SystemParameters.PrimaryScreenWidth;
                            uniqueFrom.Top = Math.Max(0, ((screen.WorkingArea.Height / scalingFactor) - uniqueFrom.Height) / 2);
                            uniqueFrom.Left = Math.Max(0, ((screen.WorkingArea.Width / scalingFactor) - uniqueFrom.Width) / 2);
                        }
                        catch { }
                    };
                }

                // Blocks until the box closes, whether by a button, by the window closing or by
                // CloseUnique.
                uniqueFrom.ShowDialog();

                if (ChromacamAvatarResetNotificationMessageBox.getInstanceCount() == 0)
                    Keyboard.ClearFocus();

                // The result is read before uniqueFrom is cleared; clearing it lets the next
                // ShowUnique call open a new box.
                var dialogResult = uniqueFrom.dialogResult;

                uniqueFrom = null;

                return dialogResult;
            }
            catch (Exception ex)
            {
                App app = (App)System.Windows.Application.Current;
                if (app.getControlPanel() != null)
                {
                    app.getControlPanel().WriteLog("Failed to show ChromaCamMessageBox w/mess: " + ex.Message, psy.Severity.FAILURE_EXIT);
                }

                // Clearing the field on failure keeps one failed call from blocking every later
                // ShowUnique.
                uniqueFrom = null;

                return System.Windows.Forms.DialogResult.None;
            }
        }

        /// <summary>
        /// Closes the box opened by ShowUnique, if any; the pending ShowUnique call then returns
        /// that box's result.
        /// </summary>
        public static void CloseUnique()
        {
            if (uniqueFrom != null)
                uniqueFrom.Close();
        }
    }
}
