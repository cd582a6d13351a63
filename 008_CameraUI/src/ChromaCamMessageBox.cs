using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using psy;

namespace CameraUI
{
	/// <summary>
	/// ChromaCamMessageBox is used to show modal message box.
	/// </summary>
	public static class ChromaCamMessageBox
	{
		/// <summary>
		/// Priority of the message box being shown; a message box with a lower
		/// priority is not shown while it is open. Reset to 0 when it closes.
		/// </summary>
		private static int currentPriority = 0;

		/// <summary>
		/// Creates a ChromaCamMessageBoxFrom and, if its priority is not lower
		/// than the current one, shows it with ShowDialog & returns the result.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="messageBoxText"></param>
		/// <param name="caption"></param>
		/// <param name="button"></param>
		/// <param name="icon"></param>
		/// <param name="priority"></param>
		/// <returns></returns>
		public static DialogResult Show(Window owner, string messageBoxText, string caption = "", MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None, int priority = 0)
		{
			try
			{
				var form = new ChromaCamMessageBoxFrom(messageBoxText, caption, button, icon);

				if (owner == null) {
					owner = Application.Current.MainWindow;
				}

				if (owner != null && owner.IsVisible)
				{
					form.Owner = owner;
					form.Loaded += (sender, e) =>
					{
						// Runs on Loaded, after XAML sizes apply. Example: owner at Left 0, Width
						// 1000, form Width 440 gives Left 280.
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
							var screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(form).Handle);
							// Scales device pixels to WPF units, e.g. 2880 / 1920 = 1.5.
							var factor = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / SystemParameters.PrimaryScreenWidth;

							form.Top = Math.Max(0, (screen.WorkingArea.Height / factor - form.Height) / 2);
							form.Left = Math.Max(0, (screen.WorkingArea.Width / factor - form.Width) / 2);
						}
						catch
						{ // Only in case of errors like missing pinvoke
						}
					};
				}

				// A lower-priority box is created but never shown; it returns None. Because Closed
				// never fires, its instance count stays raised. The priority resets to 0 after
				// closing, not to the value it had before.
				if (priority >= currentPriority)
				{
					currentPriority = priority;
					form.ShowDialog();
					currentPriority = 0;
				}

				// Focus is cleared only when no box is left open, so a box still underneath keeps
				// its focus.
				if (ChromaCamMessageBoxFrom.getInstanceCount() == 0)
					Keyboard.ClearFocus();

				return form.dialogResult;
			}
			catch (Exception ex)
			{
				var app = Application.Current as App;
				if (app?.getControlPanel() != null)
					app.getControlPanel().WriteLog("Failed to show ChromaCamMessageBox w/mess: " + ex.Message, Severity.Error);
				return System.Windows.Forms.DialogResult.None;
			}
		}

		/// <summary>
		/// Same as Show with the default priority, in the form of MessageBox.Show. The form's
		/// Enter key always confirms with OK or Yes, so the default result is not used.
		/// </summary>
		public static DialogResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
		{
			return ChromaCamMessageBox.Show(owner, messageBoxText, caption, button, icon, 0);
		}

		public static DialogResult Show(string messageBoxText, string caption = "", MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None)
		{
			// Uses the default priority of 0.
			return ChromaCamMessageBox.Show(Application.Current.MainWindow, messageBoxText, caption, button, icon);
		}

		static ChromaCamMessageBoxFrom uniqueFrom = null;
		public static DialogResult ShowUnique(Window owner, string messageBoxText, string caption = "", MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None)
		{
			try
			{
				// While one unique box is open, further calls return None without showing
				// anything.
				if (uniqueFrom != null)
					return System.Windows.Forms.DialogResult.None;

				uniqueFrom = new ChromaCamMessageBoxFrom(messageBoxText, caption, button, icon);

				if (owner == null) {
					owner = Application.Current.MainWindow;
				}

				if (owner != null && owner.IsVisible)
				{
					uniqueFrom.Owner = owner;
					uniqueFrom.Loaded += (sender, e) =>
					{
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
							var screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(uniqueFrom).Handle);
							var factor = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / SystemParameters.PrimaryScreenWidth;

							uniqueFrom.Top = Math.Max(0, (screen.WorkingArea.Height / factor - uniqueFrom.Height) / 2);
							uniqueFrom.Left = Math.Max(0, (screen.WorkingArea.Width / factor - uniqueFrom.Width) / 2);
						}
						catch
						{ // Only in case of errors like missing pinvoke
						}
					};
				}

				uniqueFrom.ShowDialog();

				if (ChromaCamMessageBoxFrom.getInstanceCount() == 0)
					Keyboard.ClearFocus();

				DialogResult res = uniqueFrom.dialogResult;
				// Cleared after the dialog closes, and also in the catch block, so a failed show
				// does not block later unique boxes.
				uniqueFrom = null;
				return res;
			}
			catch (Exception ex)
			{
				var app = Application.Current as App;
				if (app?.getControlPanel() != null)
					app.getControlPanel().WriteLog("Failed to show ChromaCamMessageBox w/mess: " + ex.Message, Severity.Error);
				uniqueFrom = null;
				return System.Windows.Forms.DialogResult.None;
			}
		}
		public static DialogResult ShowUnique(string messageBoxText, string caption = "", MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None)
		{
			return ChromaCamMessageBox.ShowUnique(Application.Current.MainWindow, messageBoxText, caption, button, icon);
		}

		public static void CloseUnique()
		{
			// Closing here makes the waiting ShowUnique call return the result stored so far,
			// which is None unless a button was pressed.
			if (uniqueFrom != null)
				uniqueFrom.Close();
		}

	}
}
