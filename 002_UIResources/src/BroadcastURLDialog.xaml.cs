/*
 * Shows a URL in a draggable dialog whose OK and Cancel buttons set DialogResult. The URL button
 * copies the text to the clipboard and shows a notification border. A one-shot 5-second timer
 * hides that border again. The animating flag is set by StartAnimation and cleared by
 * StopAnimation, so a running notification is not restarted.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace UIResources
{    
    public partial class BroadcastURLDialog : Window
    {
        #region Properties
    
        private System.Timers.Timer animationTimer;
        private bool animating;

        #endregion

        #region Constructors

        public BroadcastURLDialog(string url)
        {            
            InitializeComponent();
                                
            URL.Text = url;

            animationTimer = new System.Timers.Timer();

            animationTimer.Interval = 5000;
            // With AutoReset off, Elapsed fires once per Start, and StartAnimation is the only
            // place that starts it again.
            animationTimer.AutoReset = false;
            animationTimer.Elapsed += animationTimer_Elapsed;
        }

        #endregion

        #region Private Methods

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {                                    
        }

        private void animationTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // No SynchronizingObject is set, so Elapsed runs on a thread-pool thread; the handler
            // re-posts itself to the dispatcher and returns, and that second call passes this
            // check and touches the border on the UI thread.
            if (!Dispatcher.CheckAccess())
            {                
                Dispatcher.BeginInvoke(new Action(() => {
                    animationTimer_Elapsed(sender, e);
                }));
                return;
            }

            StopAnimation();
        }

        private void StopAnimation()
        {
            NotificationBorder.Visibility = Visibility.Hidden;
            animating = false;
        }

        private void StartAnimation()
        {            
            // Clicks while the border is visible still copy, but they neither extend nor restart
            // the 5-second window.
            if (!animating)
            {
                animating = true;
                NotificationBorder.Visibility = Visibility.Visible;
                animationTimer.Start();
            }
        }

        #endregion

        #region Event Handlers

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // When the window was opened with ShowDialog, setting DialogResult closes it and
            // ShowDialog returns this value.
            this.DialogResult = true;
        }

        private void Header_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void CopyURL()
        {
            // Clipboard.SetData can throw while another process holds the clipboard, so it makes
            // up to 10 attempts 10 ms apart; if all fail, the copy is silently dropped.
            for (int i = 0; i < 10; ++i)
            {
                try
                {                                        
                    System.Windows.Clipboard.SetData(DataFormats.UnicodeText, URL.Text);
                    break;
                }
                catch
                {
                }

                System.Threading.Thread.Sleep(10);
            }
        }

        private void UrlButton_Click(object sender, RoutedEventArgs e)
        {
            this.CopyURL();
            // The notification is shown even if every copy attempt failed.
            this.StartAnimation();
        }

        #endregion
    }
}
