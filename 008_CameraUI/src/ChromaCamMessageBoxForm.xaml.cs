using System;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using psy;

namespace CameraUI
{
	/// <summary>
	/// Interaction logic for ChromaCamMessageBox.xaml
	/// </summary>
	public partial class ChromaCamMessageBoxFrom : ChromaCamPopup
	{
		/// <summary>
		/// The message text
		/// </summary>
		private string _messageBoxText = "";

		/// <summary>
		/// Gets the message text.
		/// </summary>
		/// <value>The message text.</value>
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
		/// Count the number of instances of ChromaCamMessageBox running.
		/// </summary>
		private static int instanceCount = 0;

		/// <summary>
		/// Stays None, which is zero, when the window closes without a button press.
		/// </summary>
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

		public void DoEnterKeyPressed()
		{
			// btnOK is always created by the XAML, even when collapsed, so visibility decides which
			// button Enter presses.
			if (btnOK != null && btnOK.Visibility == Visibility.Visible)
			{
				btnOK_Click(null, null);
			}
			else if (btnYes != null && btnYes.Visibility == Visibility.Visible)
			{
				btnYes_Click(null, null);
			}
		}

		/// <summary>
		/// Gets the current instance count
		/// </summary>
		/// <returns></returns>
		public static int getInstanceCount()
		{
			// Number of these forms that are constructed but not yet closed. Callers clear
			// keyboard focus once it drops to zero.
			return instanceCount;
		}

		/// <summary>
		/// Initializes a new instance of the ChromaCamMessageBoxFrom class.
		/// </summary>
		/// <param name="messageBoxText"></param>
		/// <param name="caption"></param>
		/// <param name="button"></param>
		/// <param name="icon"></param>
		public ChromaCamMessageBoxFrom(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
		{
			InitializeComponent();

			MessageBoxText = messageBoxText;
			Caption = caption;
			// Set directly as well as through MessageBoxText because the XAML text block has no
			// binding.
			msbText.Text = messageBoxText;
			msbIcon.Source = this.getMessageBoxIcon(icon);

			SetMessageButton(button);

			ShowInTaskbar = false;
			instanceCount++;

			this.Loaded += ChromaCamMessageBoxFrom_Loaded;
			this.Closed += ChromaCamMessageBoxFrom_Closed;
		}

		private void ChromaCamMessageBoxFrom_Closed(object sender, EventArgs e)
		{
			instanceCount--;
		}

		private void ChromaCamMessageBoxFrom_Loaded(object sender, RoutedEventArgs e)
		{
			// Yes takes focus before OK. Only one of them is visible in any button set.
			if (btnYes.Visibility == Visibility.Visible)
			{
				Keyboard.Focus(btnYes);
			}
			else if (btnOK.Visibility == Visibility.Visible)
			{
				Keyboard.Focus(btnOK);
			}
		}


		/// <summary>
		/// Set the message button of message box
		/// </summary>
		/// <param name="button"></param>
		private void SetMessageButton(MessageBoxButton button)
		{
			// Every button starts Collapsed in XAML. A button value not handled here shows no
			// buttons, so only the window's close button can dismiss the dialog.
			switch (button)
			{
				case MessageBoxButton.OK:
					this.btnOK.Visibility = Visibility.Visible;
					break;

				case MessageBoxButton.OKCancel:
					this.btnOK.Visibility = Visibility.Visible;
					this.btnCancel.Visibility = Visibility.Visible;
					break;

				case MessageBoxButton.YesNo:
					this.btnYes.Visibility = Visibility.Visible;
					this.btnNo.Visibility = Visibility.Visible;
					break;

				case MessageBoxButton.YesNoCancel:
					this.btnYes.Visibility = Visibility.Visible;
					this.btnNo.Visibility = Visibility.Visible;
					this.btnCancel.Visibility = Visibility.Visible;
					break;
			}
		}

		/// <summary>
		/// Seta the logo of message box base on <paramref name="icon"/> type
		/// </summary>
		/// <param name="icon"></param>
		/// <returns></returns>
		private ImageSource getMessageBoxIcon(MessageBoxImage icon)
		{
			switch (icon)
			{
				// None leaves the icon empty but keeps its 32-pixel space.
				case MessageBoxImage.None:
					return null;

				case MessageBoxImage.Hand:
					return new BitmapImage(
						   new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/ErrorIcon.png"));

				case MessageBoxImage.Exclamation:
					return new BitmapImage(
						   new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/ExclamationIcon.png"));

				case MessageBoxImage.Question:
					return new BitmapImage(
						   new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/QuestionIcon.png"));

				case MessageBoxImage.Asterisk:
					return new BitmapImage(
						   new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/InformationIcon.png"));

				default:
					// Get other default system information
					var iconInBmp = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
						 ((System.Drawing.Icon)typeof(System.Drawing.SystemIcons).GetProperty(icon.ToString(), BindingFlags.Static | BindingFlags.Public).GetValue(null, null)).Handle,
						 Int32Rect.Empty,
						 System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

					return iconInBmp;
			}
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			dialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		private void btnNo_Click(object sender, RoutedEventArgs e)
		{
			dialogResult = System.Windows.Forms.DialogResult.No;
			Close();
		}

		private void btnYes_Click(object sender, RoutedEventArgs e)
		{
			dialogResult = System.Windows.Forms.DialogResult.Yes;
			Close();
		}

		/// <summary>
		/// Response to the btnOK being clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			dialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
