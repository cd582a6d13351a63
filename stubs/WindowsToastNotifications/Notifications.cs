// Stand-in for Windows toast notifications (Windows.UI.Notifications, Windows.Foundation);
// not served for net48 here. Showing a toast writes the app id and its texts to standard output.
using System;
using Windows.Data.Xml.Dom;
using Windows.Foundation;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}

namespace Windows.UI.Notifications
{
    public enum ToastTemplateType
    {
        ToastText02 = 5
    }

    public enum ToastDismissalReason
    {
        UserCanceled = 0,
        ApplicationHidden = 1,
        TimedOut = 2
    }

    public sealed class ToastDismissedEventArgs
    {
        public ToastDismissalReason Reason { get; internal set; }
    }

    public sealed class ToastNotification
    {
        public ToastNotification(XmlDocument content)
        {
            Content = content;
        }

        public XmlDocument Content { get; private set; }

        /// <summary>
        /// Neither event is ever raised in this stub, while Windows raises Activated when the user
        /// clicks the toast and Dismissed when it is closed or times out.
        /// </summary>
        public event TypedEventHandler<ToastNotification, object> Activated;
        public event TypedEventHandler<ToastNotification, ToastDismissedEventArgs> Dismissed;
    }

    public sealed class ToastNotifier
    {
        private readonly string m_ApplicationId;

        internal ToastNotifier(string applicationId)
        {
            m_ApplicationId = applicationId;
        }

        public void Show(ToastNotification notification)
        {
            XmlNodeList texts = notification.Content.GetElementsByTagName("text");
            Console.WriteLine("[toast " + m_ApplicationId + "] " + texts[0].InnerText + " | " + texts[1].InnerText);
        }
    }

    public static class ToastNotificationManager
    {
        public static XmlDocument GetTemplateContent(ToastTemplateType type)
        {
            XmlDocument template = new XmlDocument();
            template.LoadXml("<toast><visual><binding template=\"" + type + "\"><text id=\"1\"></text><text id=\"2\"></text></binding></visual></toast>");
            return template;
        }

        public static ToastNotifier CreateToastNotifier(string applicationId)
        {
            return new ToastNotifier(applicationId);
        }
    }
}
