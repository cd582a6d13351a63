/*
 * Shows a modal notice with one OK button and a checkbox whose state is saved to the
 * ShowObsMessage setting, and allows only one such notice at a time. The static ShowUnique keeps
 * the open window in uniqueMsb and returns None while that field is set. Otherwise it centers the
 * window when it loads, blocks in ShowDialog, then clears the field and hands back dialogResult.
 * CloseUnique closes the stored window from elsewhere, which ends the waiting ShowDialog call.
 * Pressing Enter takes the same path as clicking OK.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using psy;
using Forms = System.Windows.Forms;
using System.Security.Policy;

namespace CameraUI
{
	/// <summary>
	/// Interaction logic for ChromaCamObsMessageBox.xaml
	/// </summary>
	public partial class ChromaCamObsMessageBox : ChromaCamPopup
	{
		/// <summary>
		/// The window title
		/// </summary>
		private string _caption = "";

		/// <summary>
		/// Gets the caption.
		/// </summary>
		/// <value>The caption.</value>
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
		/// <summary>
		/// Count the number of instances of ChromaCamObsMessageBox running.
		/// </summary>
		private static int instanceCount = 0;
		public DialogResult dialogResult = new DialogResult();
		private ICommand _enterKeyPressed;

		public ICommand EnterKeyPressed
		{
			get
			{
				if (_enterKeyPressed == null) _enterKeyPressed = new RelayCommand(param => this.DoEnterKeyPressed());
				return _enterKeyPressed;
			}
		}

		/// <summary>
		/// Reached through the EnterKeyPressed command; the OK path records OK as the result before
		/// closing.
		/// </summary>
		public void DoEnterKeyPressed()
		{
			if (btnOK != null) {
				btnOK_Click(null, null);
			}
		}

		/// <summary>
		/// Initializes a new instance of the ChromaCamObsMessageBox class.
		/// </summary>
		public ChromaCamObsMessageBox()
		{
			InitializeComponent();
			ResourceManager m_rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
			Caption = m_rm.GetString("obs_title");

			ShowInTaskbar = false;
			instanceCount++;

			this.Loaded += ChromaCamMessageBoxFrom_Loaded;
			this.Closed += ChromaCamMessageBoxFrom_Closed;
		}
		private void ChromaCamMessageBoxFrom_Closed(object sender, EventArgs e)
		{
			// Runs whenever the window closes, whether by OK, Enter or CloseUnique. Only an
			// unchecked box (IsChecked false) keeps ShowObsMessage true; a checked or
			// indeterminate (null) box stores false, and the setting is saved at once.
			var setting = Properties.Settings.Default;
			if (cbxDontAskAgain != null)
			{
				setting.ShowObsMessage = (cbxDontAskAgain.IsChecked == false);
				Properties.Settings.Default.Save();
			}
			instanceCount--;
		}
		private void ChromaCamMessageBoxFrom_Loaded(object sender, RoutedEventArgs e)
		{
			if (btnOK.Visibility == Visibility.Visible)
			{
				Keyboard.Focus(btnOK);
			}
		}
		/// <summary>
		/// Response to the btnOK being clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			dialogResult = Forms.DialogResult.OK;
			Close();
		}
		private void tblAttachInfo_click(object sender, RoutedEventArgs e)
		{
			// Any exception from starting the link is swallowed, so a failed launch has no visible
			// effect.
			try
			{
				string url = "https://support.vendor.example/s/article/background-blur-and-transparent-backgrounds-enablement-in-obs";
				Process.Start(url);
			}
			catch
			{
				// Do nothing
			}
		}
		/// <summary>
		/// If a message is already shown, returns None. Otherwise creates
		/// a ChromaCamObsMessageBox, then ShowDialog & returns.
		/// </summary>
		/// <param name="owner"></param>
		/// <returns></returns>
		static ChromaCamObsMessageBox uniqueMsb = null;
		public static System.Windows.Forms.DialogResult ShowUnique(Window owner)
		{
			try
			{
				// A second call while a notice is open returns None at once instead of stacking
				// another window.
				if (uniqueMsb != null)
					return System.Windows.Forms.DialogResult.None;

				uniqueMsb = new ChromaCamObsMessageBox();

				if (owner == null) {
					owner = Application.Current.MainWindow;
				}

				if (owner != null && owner.IsVisible)
				{
					uniqueMsb.Owner = owner;
					uniqueMsb.Loaded += (sender, e) =>
					{
						// Runs on Loaded, when the window's size is known, and centers it over the
						// owner; for example owner Top 100, Height 600 and a 200-high window give
						// Top 300.
						uniqueMsb.Top = owner.Top + (owner.Height - uniqueMsb.Height) / 2;
						uniqueMsb.Left = owner.Left + (owner.Width - uniqueMsb.Width) / 2;
					};
				}
				else
				{
					uniqueMsb.Loaded += (sender, e) =>
					{
						try
						{
							// With no visible owner, factor is the WinForms primary working-area
							// width over the WPF primary screen width, and the working area of the
							// window's screen is divided by it. For example 1920 / 1280 gives 1.5,
							// so a 1040-high area becomes about 693 and a 300-high window gets Top
							// about 197. Math.Max keeps Top and Left at 0 or more when the window
							// is larger than the area.
							var screen = Forms.Screen.FromHandle(new WindowInteropHelper(uniqueMsb).Handle);
							var factor = Forms.Screen.PrimaryScreen.WorkingArea.Width / SystemParameters.PrimaryScreenWidth;
							uniqueMsb.Top = Math.Max(0, (screen.WorkingArea.Height / factor - uniqueMsb.Height) / 2);
							uniqueMsb.Left = Math.Max(0, (screen.WorkingArea.Width / factor - uniqueMsb.Width) / 2);
						}
						catch
						{ // Only in case of errors like missing pinvoke
						}
					};
				}

				uniqueMsb.ShowDialog();
				// Keyboard focus is cleared only when no ChromaCamMessageBoxFrom windows remain
				// open.
				if (ChromaCamMessageBoxFrom.getInstanceCount() == 0)
					Keyboard.ClearFocus();
				DialogResult res = uniqueMsb.dialogResult;
				// Clearing the field after ShowDialog returns lets the next ShowUnique call show a
				// new notice.
				uniqueMsb = null;
				return res;
			}
			catch (Exception ex)
			{
				// On any failure the error is logged when a control panel exists, and uniqueMsb is
				// reset so the guard does not block later calls.
				var app = Application.Current as App;
				if (app?.getControlPanel() != null)
					app.getControlPanel().WriteLog("Failed to show ChromaCamMessageBox w/mess: " + ex.Message, Severity.Error);
				uniqueMsb = null;
				return System.Windows.Forms.DialogResult.None;
			}
		}
		public static System.Windows.Forms.DialogResult ShowUnique()
		{
			return ChromaCamObsMessageBox.ShowUnique(Application.Current.MainWindow);
		}
		public static void CloseUnique()
		{
			if (ChromaCamObsMessageBox.uniqueMsb != null)
				ChromaCamObsMessageBox.uniqueMsb.Close();
		}
	}
}
