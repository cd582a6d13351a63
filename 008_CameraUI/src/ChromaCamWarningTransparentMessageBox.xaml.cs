/*
 * Shows a modal warning with one OK button that names the application involved, and allows only
 * one such warning at a time. ShowUnique builds the window, fills its text from the
 * CameraUI.MidaVik resources and the given appName, centers it when it loads, blocks in
 * ShowDialog, then clears the static uniqueMsb field and returns dialogResult. While uniqueMsb is
 * set, further ShowUnique calls return None. CloseUnique closes the stored window, which ends the
 * waiting ShowDialog. Pressing Enter takes the OK path.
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
	/// Interaction logic for ChromaCamWarningTransparentMessageBox.xaml
	/// </summary>
	public partial class ChromaCamWarningTransparentMessageBox : ChromaCamPopup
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
		/// Count the number of instances of ChromaCamWarningTransparentMessageBox created.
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
		/// Reached through the EnterKeyPressed command; sets the result to OK and closes, just as a
		/// click on OK does.
		/// </summary>
		public void DoEnterKeyPressed()
		{
			if (btnOK != null) {
				btnOK_Click(null, null);
			}
		}

		/// <summary>
		/// Initializes a new instance of the ChromaCamWarningTransparentMessageBox class.
		/// </summary>
		public ChromaCamWarningTransparentMessageBox()
		{
			InitializeComponent();
			ResourceManager m_rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
			Caption = m_rm.GetString("warning_transparent_title");

			ShowInTaskbar = false;
			instanceCount++;

			this.Loaded += ChromaCamMessageBoxFrom_Loaded;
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
				string url = "https://support.vendor.example/s/article/list-app-supported-transparent-background-in-chromacam";
				Process.Start(url);
			}
			catch
			{
				// Do nothing
			}
		}
		/// <summary>
		/// If a warning is already shown, returns None. Otherwise creates
		/// a ChromaCamWarningTransparentMessageBox, then ShowDialog & returns.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="appName"></param>
		/// <returns></returns>
		static ChromaCamWarningTransparentMessageBox uniqueMsb = null;
		public static System.Windows.Forms.DialogResult ShowUnique(Window owner, string appName)
		{
			try
			{
				// Guards against a second window: while one warning is open, the call returns None
				// at once.
				if (uniqueMsb != null)
					return System.Windows.Forms.DialogResult.None;

				ResourceManager m_rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
				uniqueMsb = new ChromaCamWarningTransparentMessageBox();

				// A null or empty appName, or one containing "svchost", shows the
				// "transparent_cannot_detect_app" text in place of a name and empties txtInfo, so
				// "svchost.exe" gets the cannot-detect text. Any other name is shown as given,
				// together with the "warning_transparent_s1" text.
				if (!(String.IsNullOrEmpty(appName)) && !appName.Contains("svchost")) {
					uniqueMsb.txtAppName.Text = appName;
					uniqueMsb.txtInfo.Text = m_rm.GetString("warning_transparent_s1");
				}
				else {
					uniqueMsb.txtAppName.Text = m_rm.GetString("transparent_cannot_detect_app");
					uniqueMsb.txtInfo.Text = String.Empty;
				}
				// The link text is set in both cases; a click on it is handled by
				// tblAttachInfo_click.
				uniqueMsb.txtInfoLink.Text = m_rm.GetString("warning_transparent_s2");
				if (owner == null) {
					owner = Application.Current.MainWindow;
				}

				if (owner != null && owner.IsVisible)
				{
					uniqueMsb.Owner = owner;
					uniqueMsb.Loaded += (sender, e) =>
					{
						// Runs on Loaded, when the size is known, and centers the window over the
						// visible owner; for example owner Left 50, Width 800 and a 400-wide
						// window give Left 250.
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
							// Without a visible owner, the working area of the window's screen is
							// divided by factor, the WinForms primary working-area width over the
							// WPF primary screen width, and the window is centered in the result.
							// For example, factor 1.5 turns a 1920 width into 1280, and a 500-wide
							// window gets Left 390; Math.Max stops negative positions.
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
				// Resetting the field lets the next ShowUnique call open a new warning.
				uniqueMsb = null;
				return res;
			}
			catch (Exception ex)
			{
				// Failures are logged when a control panel exists. uniqueMsb is then reset so the
				// guard does not block later calls, and None is returned.
				var app = Application.Current as App;
				if (app?.getControlPanel() != null)
					app.getControlPanel().WriteLog("Failed to show ChromaCamMessageBox w/mess: " + ex.Message, Severity.Error);
				uniqueMsb = null;
				return System.Windows.Forms.DialogResult.None;
			}
		}
		public static System.Windows.Forms.DialogResult ShowUnique(string appName)
		{
			return ChromaCamWarningTransparentMessageBox.ShowUnique(Application.Current.MainWindow, appName);
		}
		public static void CloseUnique()
		{
			if (ChromaCamWarningTransparentMessageBox.uniqueMsb != null)
				ChromaCamWarningTransparentMessageBox.uniqueMsb.Close();
		}
	}
}
