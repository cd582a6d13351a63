/*
 * Code-behind for a simple message window whose title and detail text are bindable properties
 * raising PropertyChanged. The fields start with activation-error text, which shows until a caller
 * assigns other values. The header border can be dragged to move the window, and the close button
 * closes it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for CustomMessageBox.xaml
    /// </summary>
    public partial class CustomMessageBox : Window, INotifyPropertyChanged
    {
        #region Member Variables
        private string _messageTitle = "Activation Error";
        private string _messageDetail = "The Activation Key cannot be empty!";
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
		#endregion

		#region Properties
		public string MessageTitle
		{
			get { return _messageTitle; }

			set
			{
				_messageTitle = value;
				OnPropertyChanged("MessageTitle");
			}

		}

		public string MessageDetail
		{
			get { return _messageDetail; }

			set
			{
				_messageDetail = value;
				OnPropertyChanged("MessageDetail");
			}

		}
		#endregion


		public CustomMessageBox()
        {
            InitializeComponent();
            // The window is left out of the taskbar, so it is reached only through the app's own
            // windows.
            this.ShowInTaskbar = false;

        }


        private void HeaderBorder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Window.DragMove throws unless the left button is down, so both the changed button
            // and its current state are checked.
            if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        private void _closeButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

    }
}
