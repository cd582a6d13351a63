/*
 * Keeps a separate window that hosts a WebView2 browser laid exactly over a chosen element of
 * another window, so web content seems to sit inside that window. Setting TargetElement makes the
 * element's window the Owner and subscribes PositionAndResize to owner moves and target layout
 * passes, plus a stored handler that shows or hides the overlay as visibility changes. These
 * subscriptions are removed on the next TargetElement change and in OnClosed. Setting Source
 * navigates the browser, while the constructor starts WebView2 initialization whose environment
 * Clear_Cookies later reuses.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls; 
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Shell;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Diagnostics;  
using psy;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
namespace CameraUI
{ 
    /// <summary>
    /// Interaction logic for WebBrowserOverlayWindow.xaml
    /// </summary>
    public partial class WebBrowserOverlayWindow : Window
    {
        /// <summary>
        /// Created once in InitializeAsync and passed again in Clear_Cookies so both use the same
        /// user-data folder; it stays null until creation finishes, or if it fails.
        /// </summary>
        CoreWebView2Environment Env;
        /// <summary>
        /// Kept so the exact delegate instance can be unsubscribed later, since a new lambda would
        /// be a different delegate and removing it would do nothing.
        /// </summary>
        DependencyPropertyChangedEventHandler mTargetVisibleChangedHandler;
        public WebBrowserOverlayWindow()
        {
            InitializeComponent();
            // Not awaited, so the constructor returns before the browser core is ready; failures
            // are logged inside InitializeAsync rather than thrown here.
            InitializeAsync();
        }

        /// <summary>
        /// The callback runs only when the value actually changes, so assigning the same element
        /// again does not re-attach anything.
        /// </summary>
        public static readonly DependencyProperty TargetElementProperty = DependencyProperty.Register(
            "TargetElement", typeof(FrameworkElement), typeof(WebBrowserOverlayWindow), new PropertyMetadata(TargetElementPropertyChanged)
        );

        public FrameworkElement TargetElement
        {
            get { return GetValue(TargetElementProperty) as FrameworkElement; }

            set { SetValue(TargetElementProperty, value); }
        }
       
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source", typeof(string), typeof(WebBrowserOverlayWindow), new PropertyMetadata(SourcePropertyChanged)
);
        public string Source
        {            
            get { return GetValue(SourceProperty) as string; }

            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Registered without a change callback, so setting this or TopRegionTemplate runs no code
        /// in this class.
        /// </summary>
        public static readonly DependencyProperty BottomRegionTemplateProperty = DependencyProperty.Register(
            "BottomRegionTemplate", typeof(DataTemplate), typeof(WebBrowserOverlayWindow)
        );

        public DataTemplate BottomRegionTemplate
        {
            get { return (DataTemplate)GetValue(BottomRegionTemplateProperty); }
            set { SetValue(BottomRegionTemplateProperty, value); }
        }

        public static readonly DependencyProperty TopRegionTemplateProperty = DependencyProperty.Register(
            "TopRegionTemplate", typeof(DataTemplate), typeof(WebBrowserOverlayWindow)
        );

        public DataTemplate TopRegionTemplate
        {
            get { return (DataTemplate)GetValue(TopRegionTemplateProperty); }
            set { SetValue(TopRegionTemplateProperty, value); }
        }


        /// <summary>
        /// Hide the top region.
        /// </summary>
        public void HideTopRegion ()
        {
            // Hidden keeps the region's layout space, unlike Collapsed, so the rest of the layout
            // does not shift.
            mTopRegion.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Source changed need to call url for the source.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void SourcePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            WebBrowserOverlayWindow browser = sender as WebBrowserOverlayWindow;
            if (browser == null)
            {
                return;
            }         
           
            // Runs on every Source change, including changes to an empty string, before any
            // navigation.
            CameraUI.Infrastructure.Helpers.WebBrowserZoomInvoker.AddZoomInvoker(browser.mWebBrowser);
            browser.mWebBrowser.AllowDrop = false;

            // An empty string leaves the current page loaded; any other value must be an absolute
            // URI or the Uri constructor throws.
            if(args.NewValue.ToString() != String.Empty)
            {
                browser.mWebBrowser.Source = new Uri(args.NewValue.ToString());
            }
        }        

        private static void TargetElementPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            WebBrowserOverlayWindow webBrowser = sender as WebBrowserOverlayWindow;
            if (webBrowser == null)
            {
                return;
            }


            FrameworkElement oldTargetElement = args.OldValue as FrameworkElement;
            if (oldTargetElement != null)
            {
                // Owner is assigned only after a successful attach, so it being set means the old
                // handlers were subscribed.
                if (webBrowser.Owner != null)
                {
                    webBrowser.Owner.LocationChanged -= webBrowser.PositionAndResize;
                    oldTargetElement.LayoutUpdated -= webBrowser.PositionAndResize;
                    if (webBrowser.mTargetVisibleChangedHandler != null)
                    {
                        oldTargetElement.IsVisibleChanged -= webBrowser.mTargetVisibleChangedHandler;
                    }
                    
                }
            }

            FrameworkElement targetElement = args.NewValue as FrameworkElement;
            // With no new target the old handlers are already removed, nothing new is attached and
            // Owner keeps its previous window.
            if (targetElement == null)
            {
                return;
            }

            Window window = Window.GetWindow(targetElement);
            
            if (window == null)
            {
                return;
            }

            // Callers must set TargetElement after the host window has loaded; otherwise the
            // method returns with nothing attached and no later retry happens here.
            if (!window.IsLoaded)
            {
                return;
            }


            // Making the host the owner keeps the overlay above it and minimizes and restores it
            // together with the host.
            webBrowser.Owner = window;
            webBrowser.Owner.LocationChanged += webBrowser.PositionAndResize;
            targetElement.LayoutUpdated += webBrowser.PositionAndResize;
            webBrowser.mTargetVisibleChangedHandler = (x,y) => { ShowOrCloseWebBrowserOverlayWindow(webBrowser); };
            targetElement.IsVisibleChanged += webBrowser.mTargetVisibleChangedHandler;
          
            // Places the overlay once now, because no move or layout event may follow right away.
            webBrowser.PositionAndResize(sender, new EventArgs());
           
            // If either is hidden the overlay stays unshown until the visibility handler sees both
            // become visible.
            if (targetElement.IsVisible && webBrowser.Owner.IsVisible)
            {
                webBrowser.Show();
            }
        }

        /// <summary>
        /// Hides through Visibility instead of closing, so the same window can be shown again when
        /// the target reappears; each missing reference is logged before returning.
        /// </summary>
        private static void ShowOrCloseWebBrowserOverlayWindow(WebBrowserOverlayWindow webBrowser)
        {
            if(webBrowser == null )
            {
                Debug.WriteLine("ShowOrCloseWebBrowserOverlayWindow: webBrowser is null");

            }
            else if (webBrowser.TargetElement == null)
            {
                Debug.WriteLine("ShowOrCloseWebBrowserOverlayWindow: webBrowser.TargetElement is null");
            }
            else if (webBrowser.Owner == null)
            {
                Debug.WriteLine("ShowOrCloseWebBrowserOverlayWindow: webBrowser.Owner is null");
            }
            

            if (webBrowser == null || webBrowser.TargetElement == null || webBrowser.Owner == null)
            {
                return;
            }

            Debug.WriteLine("ShowOrCloseWebBrowserOverlayWindow: is webBrowser.TargetElement visible = " + webBrowser.TargetElement.IsVisible + 
                            ", is webBrowser.Owner visible =" + webBrowser.Owner.IsVisible);

            if (webBrowser.TargetElement.IsVisible && webBrowser.Owner.IsVisible)
            {
                Debug.WriteLine("ShowOrCloseWebBrowserOverlayWindow: Show Web Browser");
                webBrowser.Show();
            }
            else
            {
                Debug.WriteLine("ShowOrCloseWebBrowserOverlayWindow: Hide Web Browser");
                webBrowser.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Only hides the window; it stays open and keeps its subscriptions, so it can be shown
        /// again.
        /// </summary>
        public static void CloseWebBrowserOverlayWindow(WebBrowserOverlayWindow webBrowser)
        {            
            webBrowser.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Unsubscribing stops the owner and target from calling into a closed window and from
        /// keeping it referenced.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (Owner != null)
            {
                Owner.LocationChanged -= PositionAndResize;
            }

            if (TargetElement != null)
            {
                TargetElement.LayoutUpdated -= PositionAndResize;
                if (mTargetVisibleChangedHandler != null)
                {
                    TargetElement.IsVisibleChanged -= mTargetVisibleChangedHandler;
                }
            }
        }
        [DllImport("wininet.dll", EntryPoint = "InternetSetOption", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool InternetSetOption(IntPtr hInternet, int dwOption, ref int flag, int dwBufferLength);
        private const int INTERNET_OPTION_SUPPRESS_BEHAVIOR = 81;
        private const int INTERNET_SUPPRESS_COOKIE_PERSIST = 3;
        private void PositionAndResize(object sender, EventArgs e)
        {
            // Skipped while the target is hidden; the next layout pass or owner move after it
            // reappears repositions the overlay.
            if (TargetElement == null || !TargetElement.IsVisible)
            {
                return;
            }

            // M11 and M22 are device pixels per device-independent unit, so their inverses convert
            // screen pixels back to WPF units.
            Matrix matrix = PresentationSource.FromVisual(TargetElement).CompositionTarget.TransformToDevice;
            double widthDpiFactor = 1 / matrix.M11, heightDpiFactor = 1 / matrix.M22;

            // PointToScreen returns device pixels: at 150% scaling M11 is 1.5, so a target at
            // screen X 300 gives Left = 300 × 0.667 = 200.
            Point targetLocation = TargetElement.PointToScreen(new Point());
            Left = targetLocation.X * widthDpiFactor;
            Top = targetLocation.Y * heightDpiFactor;
            
            // This auto-sizing only works if SizeToCOntent="WidthAndAHeight" but because they use margin on the TargetElement so it will stay visible
            // this code seems to be needed for some cases.
            Height = TargetElement.ActualHeight;
            // ActualWidth and ActualHeight are already in device-independent units, so no DPI
            // factor is applied here.
            Width = TargetElement.ActualWidth;
        }

        /// <summary>
        /// Gets the last page 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BrowseBack_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            mWebBrowser.GoBack();
        }

        /// <summary>
        /// Can we go back?
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BrowseBack_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disables the back command while the browser control is absent or has no history to
            // return to.
            e.CanExecute = mWebBrowser != null && mWebBrowser.CanGoBack;
        }

        /// <summary>
        /// Suppress the cookie persistence by disabling saving cookies by the WinINet
        /// instances by default.
        /// </summary>
        public void SuppressCookiePersistence()
        {
            int option = INTERNET_SUPPRESS_COOKIE_PERSIST;

            // IMPORTANT!
            // This instructs WinINet not to save cookies for this instance so if we manually
            // delete the cookies in the directory it is safe because WinINet will not over-write the deleted
            // cookies with cookies from its stored memory.

            bool Success = InternetSetOption(IntPtr.Zero, INTERNET_OPTION_SUPPRESS_BEHAVIOR, ref option, sizeof(int));

            if (!Success)
            {
                Marshal.GetExceptionForHR(Marshal.GetHRForLastWin32Error());
            }
        }

        public async void Clear_Cookies()
        {
            // Awaits with the same environment so the cookie manager is used only once
            // CoreWebView2 exists.
            await this.mWebBrowser.EnsureCoreWebView2Async(Env);
            this.mWebBrowser.CoreWebView2.CookieManager.DeleteAllCookies();
        }

        public async void InitializeAsync()
        {
            try
            {
                // mWebBrowser is created by InitializeComponent, which the constructor runs before
                // this method.
                if(mWebBrowser != null)
                {
                    // Browser data lives under the user's roaming application-data folder, so
                    // cookies and cache persist between runs for each user.
                    string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Personify\WebView2Data";
                    // The null arguments leave the runtime location and the environment options at
                    // their defaults.
                    Env = await CoreWebView2Environment.CreateAsync(null, appDataFolder, null);
                    await this.mWebBrowser.EnsureCoreWebView2Async(Env);
                }
            }
            catch (Exception e)
            {
                // Only the message is logged; the browser then stays uninitialized, and the cast
                // requires Application.Current to be an App.
                App mApp = (App)Application.Current;
                if (mApp.mLogger != null)
                {
                    mApp.mLogger.Log(Severity.Error, string.Format("Webview2 Exception: {0}", e.Message));
                }
            }
        }
    }
}
