/*
 * Shows Windows toast notifications for camera feedback conditions, each given as a bit flag,
 * using header and body strings looked up in embedded resources. UpdateFeedbackFlags compares
 * incoming flags with the mask of flags already seen, so each condition produces a toast only once
 * until the mask is changed. DisplayToastNotification builds and shows each toast, then turns user
 * activation or cancellation into events that carry the flag that caused it.
 */
using System;
using System.Resources;
using System.Reflection;
using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;

namespace UeFeedback
{    
    public class UeFeedbackToastNotifier
    {
        /// <summary>
        /// Bitmask of flags that have already produced a toast. UpdateFeedbackFlags only adds bits,
        /// and callers can reset it through AlreadySeenFlags.
        /// </summary>
        int mAlreadySeenFlags;

        public int AlreadySeenFlags
        {
            set { mAlreadySeenFlags = value; }
            get { return mAlreadySeenFlags; }
        }   
        
        ResourceManager resManager = new ResourceManager("UeFeedback.UeFeedback", Assembly.GetExecutingAssembly());
        
        string mAppId="";

        /// <summary>
        /// A non-zero seenFlags suppresses toasts for conditions the caller marks as already shown.
        /// </summary>
        public UeFeedbackToastNotifier (string appID, int seenFlags = 0)
        {
            mAppId = appID;
            AlreadySeenFlags = seenFlags;
        }

        public void UpdateFeedbackFlags(int flags)
        {
            // Example: seen mask 0x02 and flags 0x83 give unshown 0x81, so the backlight and
            // sunlight toasts appear and the mask becomes 0x83.
            int unshownFlags = flags & ~AlreadySeenFlags;
            if (unshownFlags == 0)
            {
                return;
            }

            // All passed bits are recorded, including bits that match no enum value, which never
            // produce a toast.
            AlreadySeenFlags |= flags;
       
            // The checks are independent, so one call can show several toasts, always in this
            // order whatever the bit values.
            if ((unshownFlags & (int)UeFeedbackFlag.LOW_LIGHT) > 0)
            {
                string localHeaderText = resManager.GetString("lowLightHeader");
                string localBodyText = resManager.GetString("lowLightBody");
                DisplayToastNotification(localHeaderText, localBodyText, UeFeedbackFlag.LOW_LIGHT);
            }

            if ((unshownFlags & (int)UeFeedbackFlag.STRONG_SUNLIGHT) > 0)
            {
                string localHeaderText = resManager.GetString("strongSunlightHeader");
                string localBodyText = resManager.GetString("strongSunlightBody");   
                DisplayToastNotification(localHeaderText, localBodyText, UeFeedbackFlag.STRONG_SUNLIGHT);
            }
  
            if ((unshownFlags & (int)UeFeedbackFlag.STRONG_BACKLIGHT) > 0)
            {
                string localHeaderText = resManager.GetString("strongBacklightHeader");
                string localBodyText = resManager.GetString("strongBacklightBody");
                DisplayToastNotification(localHeaderText, localBodyText, UeFeedbackFlag.STRONG_BACKLIGHT);
            }

            if ((unshownFlags & (int)UeFeedbackFlag.IR_ABSORBING_CLOTHING) > 0)
            {
                string localHeaderText = resManager.GetString("IRAbsorbingClothingHeader");
                string localBodyText = resManager.GetString("IRAbsorbingClothingBody");
                DisplayToastNotification(localHeaderText, localBodyText, UeFeedbackFlag.IR_ABSORBING_CLOTHING);
            }
        }

        /// <summary>
        /// ToastText02 provides two text elements, filled here with the header and the body. The
        /// default flag 0 matches no condition.
        /// </summary>
        public void DisplayToastNotification (string headerText, string bodyText, UeFeedbackFlag displayedFlag = (UeFeedbackFlag)0)
        {
            XmlDocument toastXml = ToastNotificationManager.GetTemplateContent(Windows.UI.Notifications.ToastTemplateType.ToastText02);
            XmlNodeList toastTextElements = toastXml.GetElementsByTagName("text");
            toastTextElements[0].AppendChild(toastXml.CreateTextNode(headerText));
            toastTextElements[1].AppendChild(toastXml.CreateTextNode(bodyText));
            ToastNotification toast = new ToastNotification(toastXml);

            // The same args instance is captured by both handlers, so either event reports the
            // flag this toast was shown for.
            FlaggedToastEventArgs args = new FlaggedToastEventArgs();     
            args.displayedFlag = displayedFlag;

            toast.Activated += (sender, eventArgs) => {
                OnToastActivated(args);
            };

            toast.Dismissed += (sender, eventArgs) => {
                // Timeouts and application-hidden dismissals raise no event.
                if (eventArgs.Reason == Windows.UI.Notifications.ToastDismissalReason.UserCanceled)
                {
                    OnToastDismissed(args);
                }
            };

            ToastNotifier notifier = ToastNotificationManager.CreateToastNotifier(mAppId);
            notifier.Show(toast);
        }
        private void OnToastActivated(FlaggedToastEventArgs e)
        {
            // Copying to a local means an unsubscribe between the null check and the call cannot
            // cause a null reference.
            var handler = FlaggedToastActivated;
            if (handler != null)
                handler(this, e);
        }

        private void OnToastDismissed(FlaggedToastEventArgs e)
        {
            var handler = FlaggedToastDismissed;
            if (handler != null)
                handler(this, e);
        }
        public event EventHandler<FlaggedToastEventArgs> FlaggedToastActivated;
        public event EventHandler<FlaggedToastEventArgs> FlaggedToastDismissed;

    }

    public class FlaggedToastEventArgs : EventArgs
    {
        public UeFeedbackFlag displayedFlag{
            set;
            get;
        }
        public FlaggedToastEventArgs ()
        {
        }

    }

    /// <summary>
    /// Each value is a separate bit, so conditions can be combined in one int mask.
    /// </summary>
    public enum UeFeedbackFlag : int
    {
        STRONG_BACKLIGHT = 0x01,
        LOW_LIGHT = 0x02,
        STRONG_SUNLIGHT = 0x80,
        IR_ABSORBING_CLOTHING = 0x100
    }
}
