/*
 * Runs the snapshot capture window: an optional instruction step, a five-second countdown, then a
 * preview of the captured image with Done and Retake. UIStateIndex moves the window between the
 * three SnapshotUIStateIndex views, and the other notifying properties expose the countdown text,
 * button enablement and captured bitmap to listeners. A one-second DispatcherTimer drives the
 * countdown and triggers CaptureSnapshot, which asks the app's control panel to write the image to
 * the path given at construction and then reads it back. Done and a failed capture set the control
 * panel's _captureSnapshotResult before closing; the close button sets no result.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;

namespace CameraUI
{
    public partial class CaptureSnapshotPopup : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Seconds left in the countdown; reset to 5 on each capture request and decremented once
        /// per timer tick.
        /// </summary>
        private int _counter = 5;
        /// <summary>
        /// Created in the constructor and set to null only when closing stops a running countdown.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _CountdownTimer = null;
        public enum SnapshotUIStateIndex {
            UI_Instruction = 0, // Instructions to capture snapshorts.
            UI_Capture = 1,     // Capture snapshot.
            UI_Done = 2,        // Shows the snapshot captured, and allows user to retake snapshot.
        }

        private SnapshotUIStateIndex _UIStateIndex;
        private string _countdownText = "";
        private bool _ableToCapture = true;
        private bool _showInstruction = true;
        private bool _dontShowInstructionChecked = false;
        private bool _previewingSnapshot = false;

        private BitmapSource _capturedSnapshot = null;

        /// <summary>
        /// Where the control panel writes the snapshot and from where it is read back for preview.
        /// </summary>
        private string _snapshotFullPath = null;

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
        private void InitCountdownTimer()
        {
            _CountdownTimer = new System.Windows.Threading.DispatcherTimer();
            _CountdownTimer.Interval = System.TimeSpan.FromSeconds(1);
            _CountdownTimer.Tick += _CountdownTimer_Tick;
        }

        /// <summary>
        /// Each setter here and below stores the value and raises PropertyChanged with the
        /// property's name, so listeners such as bindings can refresh the view.
        /// </summary>
        public SnapshotUIStateIndex UIStateIndex
        {
            set
            {
                _UIStateIndex = value;
                OnPropertyChanged("UIStateIndex");
            }

            get
            {
                return _UIStateIndex;
            }
        }

        public string CountdownText
        {
            set
            {
                _countdownText = value;
                OnPropertyChanged("CountdownText");
            }

            get
            {
                return _countdownText;
            }
        }

        public bool AbleToCapture
        {
            set
            {
                _ableToCapture = value;
                OnPropertyChanged("AbleToCapture");
            }

            get
            {
                return _ableToCapture;
            }
        }

        public bool ShowInstruction
        {
            set
            {
                _showInstruction = value;
                OnPropertyChanged("ShowInstruction");
            }

            get
            {
                return _showInstruction;
            }
        }

        public bool DontShowInstructionChecked
        {
            set
            {
                _dontShowInstructionChecked = value;
                OnPropertyChanged("DontShowInstructionChecked");
            }

            get
            {
                return _dontShowInstructionChecked;
            }
        }

        public bool PreviewingSnapshot
        {
            set
            {
                _previewingSnapshot = value;
                OnPropertyChanged("PreviewingSnapshot");
            }

            get
            {
                return _previewingSnapshot;
            }
        }

        public BitmapSource CapturedSnapshot
        {
            set
            {
                _capturedSnapshot = value;
                OnPropertyChanged("CapturedSnapshot");
            }

            get
            {
                return _capturedSnapshot;
            }
        }

        /// <summary>
        /// Makes the main window the owner and creates the timer before any button can start it.
        /// </summary>
        public CaptureSnapshotPopup(string snapshotFullPath)
        {
            InitializeComponent();

            Owner = System.Windows.Application.Current.MainWindow;

            InitCountdownTimer();

            _snapshotFullPath = snapshotFullPath;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Places the popup at a fixed offset of 232 across and 80 down from the main window's
            // top-left corner.
            this.Top = System.Windows.Application.Current.MainWindow.Top + (80);
            this.Left = System.Windows.Application.Current.MainWindow.Left + (232);

            // UserImage takes the control panel as its data context.
            UserImage.DataContext = ((System.Windows.Application.Current as App).getControlPanel()); 

            // A saved "don't show again" choice skips straight to the capture view; otherwise the
            // window stays in the default state, UI_Instruction, value 0.
            if (CameraUI.Properties.Settings.Default.IsDontShowSnapshotInstructionAgain)
            {
                UIStateIndex = SnapshotUIStateIndex.UI_Capture;
            }

            // ***Must not remove***
            // We need to stop rendering the video when we open the popup so that we can display the popup above the video
            (App.Current as App).getControlPanel().SetPreviewingSnapshot(false);
            // ***Must not remove***
        }

        private void _CountdownTimer_Tick(object sender, System.EventArgs e)
        {
            // Trace after a click: the text shows 5, then the ticks show 4, 3, 2 and 1. The fifth
            // tick reaches 0, stops the timer, clears the text, re-enables capturing and captures,
            // about five seconds after the click.
            _counter--;
            CountdownText = _counter.ToString();
            if (_counter == 0) //stop the countdown when it reaches 0.
            {
                _CountdownTimer.Stop();
                CountdownText = "";
                AbleToCapture = true;

                //UI_Done view
                CaptureSnapshot();
            }
        }


        private void CaptureSnapshot()
        {
            // Success needs both the control panel's report and the file actually being on disk.
            if ((App.Current as App).getControlPanel().CaptureSnapshot(_snapshotFullPath) && File.Exists(_snapshotFullPath))
            {
                SetPreviewingSnapshot(true);

                BitmapImage bitmapImage = new BitmapImage();

                using (FileStream fs = new FileStream(
                    _snapshotFullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    bitmapImage.BeginInit();

                    // Colour profiles embedded in the file are ignored while decoding.
                    bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;

                    // Set the behavior for caching the image. In this case, the cache
                    // will be loaded when EndInit is called.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                    // Set the stream that the image will be loaded from. The stream
                    // must be seekable.
                    bitmapImage.StreamSource = fs;

                    // Close the stream after EndInit is called.
                    bitmapImage.EndInit();
                }

                // Freeze the image to make it accessible cross-thread.
                // The image will be thread-safe after it has been frozen.
                bitmapImage.Freeze();


                // The frozen bitmap is published, and the view moves to the done state that shows
                // it.
                CapturedSnapshot = bitmapImage;
                PreviewingSnapshot = true;
                UIStateIndex = SnapshotUIStateIndex.UI_Done;
            }
            else {
                (System.Windows.Application.Current as App).getControlPanel()._captureSnapshotResult = ControlPanel.ReturnCode.ERROR;
                // ERROR is stored on the control panel before closing, so the outcome is available
                // there after the window is gone.
                this.Close();
            }
        }

        private void BtnLetStart_Click(object sender, RoutedEventArgs e)
        {
            UIStateIndex = SnapshotUIStateIndex.UI_Capture;
        }

        private void BtnCaptureSnapshot_Click(object sender, RoutedEventArgs e)
        {
            // Each click restarts the count at 5 and disables further capture requests until the
            // countdown ends. If a countdown is already running, it keeps ticking from the reset
            // value.
            _counter = 5;
            AbleToCapture = false;
            if (_CountdownTimer == null || _CountdownTimer.IsEnabled == false) {
                CountdownText = _counter.ToString();
                _CountdownTimer.Start();
            }
        }

        private void BtnDone_Click(object sender, RoutedEventArgs e)
        {
            (System.Windows.Application.Current as App).getControlPanel()._captureSnapshotResult = ControlPanel.ReturnCode.SUCCESS;
            // SUCCESS is recorded on the control panel before the window closes.
            this.Close();
        }

        private void BtnRetake_Click(object sender, RoutedEventArgs e)
        {
            UIStateIndex = SnapshotUIStateIndex.UI_Capture;

            // Tells the control panel the preview has ended, then restarts the countdown by
            // calling the capture button handler directly; that handler ignores its arguments, so
            // null is passed.
            SetPreviewingSnapshot(false);

            BtnCaptureSnapshot_Click(null, null);
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A running countdown is stopped, so no tick fires and no capture starts after the
            // window has closed.
            if (_CountdownTimer != null && _CountdownTimer.IsEnabled == true)
            {
                _CountdownTimer.Stop();
                _CountdownTimer = null;
            }

            // Only a checked box is saved, so closing with it unchecked leaves an earlier saved
            // choice untouched.
            if (DontShowInstructionChecked == true)
            {
                CameraUI.Properties.Settings.Default.IsDontShowSnapshotInstructionAgain = this.DontShowInstructionChecked;
                CameraUI.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Forwards the flag to the control panel; called with true once a capture succeeds and
        /// with false on retake.
        /// </summary>
        private void SetPreviewingSnapshot(bool previewingSnapshot)
        {
            // ***Must not remove***
            // We need to stop or resume rendering the video when we open or close the popup so that we can display the popup above the video
            (App.Current as App).getControlPanel().SetPreviewingSnapshot(previewingSnapshot);
            // ***Must not remove***
        }
    }
}
