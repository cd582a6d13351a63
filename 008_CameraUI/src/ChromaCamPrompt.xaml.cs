/*
 * Code-behind for a two-button prompt window built on ChromaCamPopup. The constructor fills the
 * bound title, message and button-label properties, then reads the app's control panel to copy its
 * StreamerEdition flag and turn that flag into the content background brush. It then makes the
 * main window its owner and centres itself over it once loaded. Both click handlers only call
 * Close.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Media;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for ChromaCamPrompt.xaml
    /// </summary>
	public partial class ChromaCamPrompt : ChromaCamPopup
	{
		#region Member Variables

		private bool _streamerEdition;
		private string _leftMostBtnText = "";
		private string _rightMostBtnText = "";

		#endregion

		#region Properties
		public bool StreamerEdition
		{
			get { return _streamerEdition; }

			set
			{
				_streamerEdition = value;
				// The name passed must match the property name exactly, or XAML bindings on this
				// property will not refresh.
				OnPropertyChanged("StreamerEdition");
			}

		}

		public string LeftMostBtnText
		{
			get { return _leftMostBtnText; }

			set
			{
                _leftMostBtnText = value;
                OnPropertyChanged("LeftMostBtnText");
			}

		}

		public string RightMostBtnText
		{
			get { return _rightMostBtnText; }

            set
			{
                _rightMostBtnText = value;
                OnPropertyChanged("RightMostBtnText");
			}

		}
		#endregion
		#region Event Handlers

		public ChromaCamPrompt(string title, string messageText, string leftButtonText, string rightButtonText)
		{
			InitializeComponent();

			TitleText = title;
			InformationText = messageText;
			LeftMostBtnText = leftButtonText;
			RightMostBtnText = rightButtonText;

            var controlPanel = (Application.Current as App).getControlPanel();
			// With no control panel, StreamerEdition stays false and ContentBackground keeps
			// whatever the base class or XAML gave it.
			if(controlPanel != null)
			{
				StreamerEdition = controlPanel.StreamerEdition;
				var brushConv = new BooleanToPopupBackgroundConverter();
				// The converter is called directly with no target type, parameter or culture; the
				// `as` cast gives null if it returns anything other than a SolidColorBrush.
				ContentBackground = brushConv.Convert(controlPanel.StreamerEdition, null, null, null) as SolidColorBrush;
            }

            var owner = Application.Current.MainWindow as Window;

            if (owner != null)
            {
                this.Owner = owner;
                // Centring waits for Loaded so it uses this window's final size; e.g. owner Top
                // 100, Height 800, prompt Height 200 gives Top = 100 + (800 - 200) / 2 = 400.
                this.Loaded += (sender, e) => {
                    Top = owner.Top + (owner.Height - Height) / 2;
                    Left = owner.Left + (owner.Width - Width) / 2;
                };
            }

            ShowInTaskbar = false;
        }

        private void LeftMostBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void RightMostBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();

        }		
		#endregion
	}
}
