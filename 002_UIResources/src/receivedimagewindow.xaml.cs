/*
 * Shows an image fetched from imageURL in a window that is created visible but with transparent
 * content, and that fades its content in and out through fadeWindow. updateImage downloads the
 * bytes with a single reusable WebClient, places them in a new MainModel set as the DataContext,
 * then runs the completion callback. updateFrame then reads ReceivedImage.Source, sizes the window
 * to the image's aspect ratio and centres it on the primary screen. Both closing paths fade the
 * content out and call closingImageWindow on the DarkBackground given to the constructor. The
 * Closing handler also cancels the real close, so the window object remains.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Net;
using System.IO;
using System.Diagnostics;

namespace UIResources
{
    public partial class ReceivedImageWindow : Window
    {
        public static DependencyProperty MessageTitleProperty = DependencyProperty.Register("MessageTitle", typeof(string), typeof(ReceivedImageWindow));
        public static DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(ReceivedImageWindow));
        public static DependencyProperty ExpirationVisibilityProperty = DependencyProperty.Register("ExpirationVisibility", typeof(Visibility), typeof(ReceivedImageWindow));

        public string MessageTitle
        {
            get { return (string)this.GetValue(MessageTitleProperty); }
            set { this.SetValue(MessageTitleProperty, value); }
        }
        public string Message
        {
            get { return (string)this.GetValue(MessageProperty); }
            set { this.SetValue(MessageProperty, value); }
        }
        public Visibility ExpirationVisibility
        {
            get { return (Visibility)this.GetValue(ExpirationVisibilityProperty); }
            set { this.SetValue(ExpirationVisibilityProperty, value); }
        }

        public DarkBackground darkBackground;
        public Application app;


        /// <summary>
        /// This is set only by Cancel and read through wasCanceled.
        /// </summary>
        private bool _wasCanceled = false;
        public bool wasCanceled
        {
            get { return this._wasCanceled; }
        }

        /// <summary>
        /// One storyboard is shared by every fadeWindow call.
        /// </summary>
        Storyboard sb = new Storyboard();

        /// <summary>
        /// The WebClient is created on the first updateImage call and kept afterwards, so its
        /// completion handler is attached once.
        /// </summary>
        private WebClient webClientForContent = null;
        public bool windowIsClosed;
        public string imageURL;

        public delegate void updateImageComplete();

        /// <summary>
        /// The window is shown during construction with MobileContent at opacity 0, so it appears
        /// empty until a fadeWindow("fadeIn", ...) call.
        /// </summary>
        public ReceivedImageWindow(ref DarkBackground darkBackground)
        {
            InitializeComponent();
            this.Activate();
            this.MobileContent.Opacity = 0;
            this.Show();
            this.darkBackground = darkBackground;
            this.ShowInTaskbar = false;            
            this.windowIsClosed = false;
        }


        /// <summary>
        /// Any fade value other than "fadeIn" fades to opacity 0. time is a duration in
        /// milliseconds, and 0 jumps straight to the target. For example, fadeWindow("fadeIn", 300)
        /// animates to 1 over 300 ms. The animation holds its end value afterwards, overriding the
        /// opacity set in the constructor.
        /// </summary>
        public void fadeWindow(string fade, int time)
        {
            byte opacity = 0;

            if (fade == "fadeIn") { opacity = 1; }

            // Starting from the current opacity lets a fade that interrupts another one continue
            // from where it is instead of jumping.
            DoubleAnimation anim = new DoubleAnimation(this.MobileContent.Opacity, opacity, new Duration(new TimeSpan(0, 0, 0, 0, time)));
            anim.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
            Storyboard.SetTargetName(anim, "MobileContent");
            Storyboard.SetTargetProperty(anim, new PropertyPath(Grid.OpacityProperty));
            // Clearing the children first leaves only the newest animation in the shared
            // storyboard.
            sb.Children.Clear();
            sb.Children.Add(anim);
            sb.Begin(this.MobileContent);
        }

        /// <summary>
        /// The completion handler is attached only when the WebClient is created, so it keeps the
        /// updateComplete passed on that first call. Later calls start a download, but the first
        /// call's callback is the one invoked.
        /// </summary>
        public void updateImage(updateImageComplete updateComplete)
        {
            if (this.imageURL != "")
            {
                if (this.webClientForContent == null)
                {
                    this.webClientForContent = new WebClient();
                    this.webClientForContent.DownloadDataCompleted += (sender, e) =>
                    {
                        try
                        {
                            // e.Result throws if the download failed or was cancelled. Control
                            // then goes to the catch, and updateComplete is not called.
                            byte[] receivedBytes = e.Result;

                            // Each completed download replaces the DataContext with a fresh model
                            // rather than updating the previous one.
                            var model = new MainModel();
                            this.DataContext = model;
                            model.SetImageData(receivedBytes);

                            updateComplete();
                        } catch (Exception){ }
                    };
                }

                // WebClient does not allow overlapping requests, so a call made while a download
                // is running starts nothing new.
                if (!this.webClientForContent.IsBusy)
                {
                    this.webClientForContent.DownloadDataAsync(new Uri(this.imageURL));
                }
            }
        }
        
        public void updateFrame()
        {
            if (this.imageURL != "")
            {                
                //update values based on image            
                double orgWidth = this.ReceivedImage.Source.Width + 14;
                // Both dimensions get 14 units added before the ratio is taken.
                // ReceivedImage.Source must already hold the loaded image when this runs.
                double orgHeight = this.ReceivedImage.Source.Height + 14;

                //max of the screen
                double maxWidth = System.Windows.SystemParameters.PrimaryScreenWidth - 250;
                // The usable area is the primary screen minus 250 units of width and 80 of height.
                double maxHeight = System.Windows.SystemParameters.PrimaryScreenHeight - 80;
                double maxFLoat = (maxWidth / maxHeight);

                // The limiting side is set to its maximum and the other side follows the ratio, so
                // small images are enlarged too. Example on a 1920 by 1080 screen: the maximum is
                // 1670 by 1000, a ratio of 1.67. An 800 by 600 image becomes 814 by 614, a ratio
                // of about 1.326, which is not above 1.67, so Height is 1000 and Width is about
                // 1326.
                double ImageFloat = orgWidth / orgHeight;
                if (ImageFloat > maxFLoat)
                {
                    this.Width = maxWidth;
                    this.Height = maxWidth / ImageFloat;
                }
                else
                {
                    this.Height = maxHeight;
                    this.Width = maxHeight * ImageFloat;
                }

                //reposition
                this.Top = (System.Windows.SystemParameters.PrimaryScreenHeight / 2) - (this.Height / 2);
                // Centring uses the new size. In the example, Top is 540 minus 500, giving 40, and
                // Left is 960 minus about 663, giving about 297.
                this.Left = (System.Windows.SystemParameters.PrimaryScreenWidth / 2) - (this.Width / 2);
            }
        }

        public void Cancel()
        {
            this._wasCanceled = true;
        }

        /// <summary>
        /// Cancelling the close keeps the window object alive. The handler only fades the content
        /// out at once, since a time of 0 jumps straight to the target.
        /// </summary>
        private void ReceivedImageWindow_Closing(object sender, CancelEventArgs e)
        {
            this.fadeWindow("fadeOut", 0);
            darkBackground.closingImageWindow();            
            this.ShowInTaskbar = false;            
            e.Cancel = true;
        }
        
        private void MessageBoxHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Yes, No, Upgrade and Escape all end here. The window itself stays open, with its content
        /// faded to invisible.
        /// </summary>
        private void CloseWindow(bool ret)
        {
            this.fadeWindow("fadeOut", 0);
            darkBackground.closingImageWindow();            
            this.ShowInTaskbar = false;
        }

        private void YesClick(object sender, RoutedEventArgs e)
        {
            this.CloseWindow(true);
        }

        private void NoClick(object sender, RoutedEventArgs e)
        {
            this.CloseWindow(false);
        }

        private void UpgradeClick(object sender, RoutedEventArgs e)
        {
            // Process.Start opens the link, then the window fades out the same way the No button
            // does.
            Process.Start(new ProcessStartInfo("https://vendor.example/pricing"));
            this.CloseWindow(false);
        }
        
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) { this.CloseWindow(false); }
        }
        
    }

    /// <summary>
    /// Holds the decoded image for data binding. Setting ImageSource raises PropertyChanged, so any
    /// bound target refreshes.
    /// </summary>
    class MainModel : INotifyPropertyChanged
    {
        private ImageSource imageSource;
        public event PropertyChangedEventHandler PropertyChanged;

        public void SetImageData(byte[] bytes)
        {
            // The stream must be assigned between BeginInit and EndInit, because a BitmapImage
            // rejects property changes after EndInit.
            var bmp = new BitmapImage();
            bmp.BeginInit();
            bmp.StreamSource = new MemoryStream(bytes);
            bmp.EndInit();
            this.ImageSource = bmp;
        }

        public ImageSource ImageSource
        {
            set { imageSource = value; OnPropertyChanged("ImageSource"); }
            get { return imageSource; }
        }

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local first means a subscriber removed between the null
            // check and the call cannot lead to invoking null.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
