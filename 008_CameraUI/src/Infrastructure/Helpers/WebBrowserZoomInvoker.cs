using System;
using System.Windows.Input;
using Microsoft.Web.WebView2.Wpf;

namespace CameraUI.Infrastructure.Helpers
{
    /// <summary>
    /// Lets the user zoom a browser page with Ctrl + mouse wheel.
    /// </summary>
    public static class WebBrowserZoomInvoker
    {
        private const double ZoomStep = 0.1;
        private const double MinZoom = 0.25;
        private const double MaxZoom = 5.0;

        /// <summary>
        /// Hooks the browser's mouse wheel. Calling it again for the same browser keeps a single
        /// handler.
        /// </summary>
        public static void AddZoomInvoker(WebView2 webBrowser)
        {
            if (webBrowser == null)
            {
                return;
            }

            webBrowser.PreviewMouseWheel -= WebBrowser_PreviewMouseWheel;
            webBrowser.PreviewMouseWheel += WebBrowser_PreviewMouseWheel;
        }

        private static void WebBrowser_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
            {
                return;
            }

            var webBrowser = (WebView2)sender;
            double zoom = webBrowser.ZoomFactor + (e.Delta > 0 ? ZoomStep : -ZoomStep);
            webBrowser.ZoomFactor = Math.Max(MinZoom, Math.Min(MaxZoom, zoom));
            e.Handled = true;
        }
    }
}
