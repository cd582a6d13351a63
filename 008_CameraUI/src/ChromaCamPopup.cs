using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace CameraUI
{
    /// <summary>
    /// Base window of the program's popups and message boxes. It carries the title and message
    /// texts the popups bind to, the content background, and change notification for the
    /// properties the derived popups add.
    /// </summary>
    public class ChromaCamPopup : Window, INotifyPropertyChanged
    {
        private string _titleText = "";
        private string _informationText = "";

        public event PropertyChangedEventHandler PropertyChanged;

        public string TitleText
        {
            get { return _titleText; }
            set
            {
                _titleText = value;
                OnPropertyChanged("TitleText");
            }
        }

        public string InformationText
        {
            get { return _informationText; }
            set
            {
                _informationText = value;
                OnPropertyChanged("InformationText");
            }
        }

        /// <summary>
        /// Brush behind the popup's content; it is the window background.
        /// </summary>
        public Brush ContentBackground
        {
            get { return Background; }
            set
            {
                Background = value;
                OnPropertyChanged("ContentBackground");
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
