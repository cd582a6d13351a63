using System.Windows;

namespace CameraUI
{
    /// <summary>
    /// The privacy choices shown to the user: basic usage data, crash reports and the newsletter
    /// subscription. The subscription lives on the cloud account and is read and written there.
    /// </summary>
    public class PrivacyWindow
    {
        private static PrivacyWindow _instance;
        public static PrivacyWindow Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PrivacyWindow();
                }
                return _instance;
            }
        }

        public bool SendBasicUsage { get; set; } = Properties.Settings.Default.SendBasicUsage;

        public bool SendCrashReport { get; set; } = Properties.Settings.Default.SendCrashReport;

        public bool IsSubscribe { get; set; }

        /// <summary>
        /// The account's subscribe setting; false when there is no cloud client or the call fails.
        /// </summary>
        public static bool GetIsSubscribeValue()
        {
            var app = Application.Current as App;
            bool value = false;
            if (app == null || app.m_nxCloud == null || !app.m_nxCloud.GetUserSetting("subscribe", out value))
            {
                return false;
            }
            return value;
        }

        /// <summary>
        /// Stores the account's subscribe setting; on failure errorInfo says why.
        /// </summary>
        public static bool SetIsSubscribeValue(bool value, out string errorInfo)
        {
            errorInfo = null;
            var app = Application.Current as App;
            if (app == null || app.m_nxCloud == null)
            {
                errorInfo = "No cloud connection";
                return false;
            }
            if (!app.m_nxCloud.SetUserSetting("subscribe", value))
            {
                errorInfo = "The server did not accept the setting";
                return false;
            }
            return true;
        }
    }
}
