/*
 * Hosts WebView2 content in a separate overlay window while looking like an ordinary WPF control.
 * The constructor creates one WebBrowserOverlayWindow and never replaces it. The Source and
 * TargetElement properties forward their new values to that window. On Loaded the control
 * subscribes to the window's mWebBrowser events and re-raises them as its own events, and on
 * Unloaded it detaches most of them again. The public methods pass cookie, panel, close and
 * dispose requests on to the same window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;

namespace CameraUI
{  
    public class TransparentWebBrowserControl : Control
    {
        public static readonly DependencyProperty TargetElementProperty;
        public static readonly DependencyProperty SourceProperty;
        public static readonly DependencyProperty BottomRegionTemplateProperty;
        public static readonly DependencyProperty TopRegionTemplateProperty;

        /// <summary>
        /// Every property callback, event hookup and public method acts on this single instance.
        /// </summary>
        private WebBrowserOverlayWindow mWebBrowserOverlayWindow;

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> DocumentCompleted;
        public event EventHandler<CoreWebView2NavigationStartingEventArgs> Navigating;
        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;
        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs> WebMessageReceived;
        public event EventHandler<CoreWebView2PermissionRequestedEventArgs> PermissionRequested;

        /// <summary>
        /// Only Source and TargetElement get change callbacks. A later change to either template
        /// does not reach the overlay until TargetElement changes again, or until Loaded copies the
        /// bottom template.
        /// </summary>
        static TransparentWebBrowserControl()
        {
            
            TargetElementProperty = DependencyProperty.Register("TargetElement",
                                       typeof(FrameworkElement),
                                       typeof(TransparentWebBrowserControl),
                                       new PropertyMetadata (TargetElementPropertyChanged));
            
            SourceProperty = DependencyProperty.Register("Source",
                                        typeof(string),
                                        typeof(TransparentWebBrowserControl),
                                        new PropertyMetadata (SourcePropertyChanged));

            BottomRegionTemplateProperty = DependencyProperty.Register("BottomRegionTemplate",
                typeof(DataTemplate),
                typeof(TransparentWebBrowserControl));
            TopRegionTemplateProperty = DependencyProperty.Register("TopRegionTemplate",
                typeof(DataTemplate),
                typeof(TransparentWebBrowserControl));

            // Tells WPF to look up the default style keyed by this type, so the control's look
            // comes from a theme style rather than from a XAML code-behind pair.
            DefaultStyleKeyProperty.OverrideMetadata (typeof(TransparentWebBrowserControl), new FrameworkPropertyMetadata (typeof(TransparentWebBrowserControl)));
            
        }

        public TransparentWebBrowserControl ()
        {
            mWebBrowserOverlayWindow = new WebBrowserOverlayWindow();

            
            Loaded += TransparentWebBrowserControl_Loaded;
            Unloaded += new RoutedEventHandler(TransparentWebBrowserControl_Unloaded);
        }

        public FrameworkElement TargetElement
        {
            get { return GetValue(TargetElementProperty) as FrameworkElement; }
            set { SetValue (TargetElementProperty, value); }
        }

        public String Source
        {
            get { return GetValue (SourceProperty) as string; }
            set { SetValue (SourceProperty, value); }
        }

        public DataTemplate BottomRegionTemplate
        {
            get { return (DataTemplate)GetValue(BottomRegionTemplateProperty); }
            set { SetValue(BottomRegionTemplateProperty, value); }
        }

        public DataTemplate TopRegionTemplate
        {
            get { return (DataTemplate)GetValue(TopRegionTemplateProperty); }
            set { SetValue(TopRegionTemplateProperty, value); }
        }


        /// <summary>
        /// Returns early when the sender is not this control type or has no overlay. Otherwise it
        /// copies the new string to the overlay, so a null Source is passed on as null.
        /// </summary>
        private static void SourcePropertyChanged (DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var lWebResultsControl = sender as TransparentWebBrowserControl;
            if (lWebResultsControl == null || lWebResultsControl.mWebBrowserOverlayWindow == null)
            {
                return;
            }

            
            lWebResultsControl.mWebBrowserOverlayWindow.Source = args.NewValue as string;
        }

        public void HideTopPanel()
        {
            mWebBrowserOverlayWindow.HideTopRegion();
        }


        /// <summary>
        /// Copies both templates and the DataContext as they are at this moment, then sets the
        /// overlay's target. Setting the templates before TargetElement therefore matters: a
        /// template set afterwards is not copied here.
        /// </summary>
        private static void TargetElementPropertyChanged (DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var lWebResultsControl = sender as TransparentWebBrowserControl;
            if (lWebResultsControl == null || lWebResultsControl.mWebBrowserOverlayWindow == null)
            {
                return;
            }

            lWebResultsControl.mWebBrowserOverlayWindow.TopRegionTemplate = lWebResultsControl.TopRegionTemplate;
            lWebResultsControl.mWebBrowserOverlayWindow.BottomRegionTemplate = lWebResultsControl.BottomRegionTemplate;
            lWebResultsControl.mWebBrowserOverlayWindow.DataContext = lWebResultsControl.DataContext;
            lWebResultsControl.mWebBrowserOverlayWindow.TargetElement = args.NewValue as FrameworkElement;
        }

        /// <summary>
        /// The relay handlers pass on the browser's sender rather than this control, so subscribers
        /// see the WebView2 control as the event source.
        /// </summary>
        void mWebBrowser_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            if (Navigating != null)
            {
                Navigating(sender, e);
            }
        }

        void mWebBrowser_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (DocumentCompleted != null)
            {
                DocumentCompleted(sender, e);
            }
        }

        /// <summary>
        /// Detaches the navigation, initialization and web-message handlers; the permission
        /// handler stays attached. The Loaded/Unloaded hooks stay, so a control that is unloaded
        /// and then reloaded subscribes again.
        /// </summary>
        void TransparentWebBrowserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            mWebBrowserOverlayWindow.mWebBrowser.NavigationCompleted -= mWebBrowser_NavigationCompleted;
            mWebBrowserOverlayWindow.mWebBrowser.NavigationStarting -= mWebBrowser_NavigationStarting;

            mWebBrowserOverlayWindow.mWebBrowser.CoreWebView2InitializationCompleted -= mWebBrowser_CoreWebView2InitializationCompleted;
            mWebBrowserOverlayWindow.mWebBrowser.WebMessageReceived -= mWebBrowser_WebMessageReceived;
        }

        /// <summary>
        /// Subscribes with +=, so each load adds one subscription, and Unloaded's -= removes it
        /// again. BottomRegionTemplate is pushed to the overlay on every load, but
        /// TopRegionTemplate is only pushed when TargetElement changes.
        /// </summary>
        void TransparentWebBrowserControl_Loaded(object sender, RoutedEventArgs e)
        {
            mWebBrowserOverlayWindow.mWebBrowser.NavigationCompleted += new EventHandler<CoreWebView2NavigationCompletedEventArgs>(mWebBrowser_NavigationCompleted);
            mWebBrowserOverlayWindow.mWebBrowser.NavigationStarting += new EventHandler<CoreWebView2NavigationStartingEventArgs>(mWebBrowser_NavigationStarting);

            mWebBrowserOverlayWindow.mWebBrowser.CoreWebView2InitializationCompleted += new EventHandler<CoreWebView2InitializationCompletedEventArgs>(mWebBrowser_CoreWebView2InitializationCompleted);
            mWebBrowserOverlayWindow.mWebBrowser.WebMessageReceived += mWebBrowser_WebMessageReceived;
            // Not awaited, so Loaded finishes before the browser core is ready and the permission
            // handler is attached later.
            RegisterPermissionHandlerAsync();
            
            mWebBrowserOverlayWindow.BottomRegionTemplate = BottomRegionTemplate;
        }

        /// <summary>
        /// The await finishes only after the browser's CoreWebView2 exists, and only then can
        /// PermissionRequested be reached. Removing the handler before adding it keeps a single
        /// subscription, even though Loaded can run this more than once and Unloaded never detaches
        /// it.
        /// </summary>
        private async void RegisterPermissionHandlerAsync() {
            await mWebBrowserOverlayWindow.mWebBrowser.EnsureCoreWebView2Async(null);
            mWebBrowserOverlayWindow.mWebBrowser.CoreWebView2.PermissionRequested -= mWebBrowser_PermissionRequested;
            mWebBrowserOverlayWindow.mWebBrowser.CoreWebView2.PermissionRequested += mWebBrowser_PermissionRequested;
        }

        void mWebBrowser_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (WebMessageReceived != null)
            {
                WebMessageReceived(sender, e);
            }
        }

        void mWebBrowser_CoreWebView2InitializationCompleted (object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (CoreWebView2InitializationCompleted != null)
            {
                CoreWebView2InitializationCompleted (sender, e);
            }
        }

        void mWebBrowser_PermissionRequested(object sender, CoreWebView2PermissionRequestedEventArgs e)
        {
            if (PermissionRequested != null)
            {
                PermissionRequested(sender, e);
            }
        }

        /// <summary>
        /// Closing goes through the window type's static helper, which receives the overlay
        /// instance.
        /// </summary>
        public void returnToMilerelLogin()
        {
            WebBrowserOverlayWindow.CloseWebBrowserOverlayWindow (mWebBrowserOverlayWindow);
        }

        public void clearCookies()
        {
            mWebBrowserOverlayWindow.Clear_Cookies();
        }

        public void SuppressCookiePersistence()
        {
            mWebBrowserOverlayWindow.SuppressCookiePersistence();
        }

        /// <summary>
        /// Only the browser is hidden and disposed; the overlay window object stays in the field.
        /// The control declares no IDisposable, so nothing calls this automatically.
        /// </summary>
        public void Dispose()
        {
            if (mWebBrowserOverlayWindow.mWebBrowser != null)
            {
                mWebBrowserOverlayWindow.mWebBrowser.Visibility = Visibility.Hidden;
                mWebBrowserOverlayWindow.mWebBrowser.Dispose();
            }
        }
    }
}
