using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CameraUI.Properties;
using Infralution.Localization.Wpf;
using Microsoft.Win32;
using psy;
using RalbeRex;

namespace CameraUI
{
    /// <summary>
    /// The application: it owns the session state (logger, cloud client, login result and tiers) and
    /// opens the windows in turn: the offline-activation gate, the login panel, then the control
    /// panel, or the trial panel when the account's licence has expired.
    /// </summary>
    public partial class App : Application
    {
        public static string UPDATE_URL = "https://update.example/chromacam/appcast.xml";
        /// <summary>
        /// Shared lookup for the CameraUI.MidaVik strings. GetString without a culture uses the
        /// current UI culture at the time of the call.
        /// </summary>
        public static ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());

        public WLogger mLogger;
        public IRalbeRex m_nxCloud;
        public LoginResult m_login_result;
        public string m_login = "";
        public SecureString m_password = new SecureString();
        public string PRODUCT_OFFER = "Lite";
        public bool m_premiumContentEnabled;
        public string steamID = "";
        public string STEAM_APP_ID = "";
        public bool m_startHidden;
        public bool m_startMinimized;
        public bool m_startFromInstaller;
        public bool m_useLoadingScreen;
        public bool m_useTourScreen;
        public string m_G2MWarningMsg;
        public bool m_showWarningDialog;
        public Updater mUpdater;
        public System.Timers.Timer m_heartbeatTimer;

        private ControlPanel mControlPanel;
        private LoginPanel mLoginPanel;
        private QLM.LicenseValidator mLicenseValidator;
        private bool mAvatarCreatorEnabled;
        private readonly IxriRa.TelmerioHardwareId mHardwareId = new IxriRa.TelmerioHardwareId();

        private const string RUN_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// The order matters: the logger, culture and cloud client are set up before any window
        /// opens, because the panels read this state through App.Current.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Windows replace one another and every exit path calls Shutdown itself.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;

            mLogger = new WLogger(Path.Combine(Path.GetTempPath(), "ChromaCam", "CameraUI.log"));
            // Set before any window is created, so windows open in the saved or system language.
            CultureManager.UICulture = new CultureInfo(GetCurrentLanguage());

            m_nxCloud = RalbeRexProxy.CloudProxy.GetInterface();
            m_nxCloud.SetProductName("ChromaCam");
            // An empty prefix leaves the client on its default API prefix.
            if (!Settings.Default.CloudServerPrefix.Equals(""))
            {
                m_nxCloud.SetApiPrefix(Settings.Default.CloudServerPrefix);
            }
            m_nxCloud.SetLanguageName(GetCurrentLanguage());

            mUpdater = new Updater(UPDATE_URL, GetCurrentLanguage());

            // The offline-activation gate comes before any other window.
            if (EnterpriseEnable.ENTERPRISE_WITH_OFFLINE_ACTIVATION_ENABLED)
            {
                mLicenseValidator = new QLM.LicenseValidator();
                bool majorExpired = false;
                string errorMsg = "";
                // A valid licence skips the dialog. Otherwise the activation dialog must return
                // true, and closing or cancelling it ends the app. The validator is passed by ref,
                // so the dialog may replace it.
                if (!mLicenseValidator.ValidateLicense(null, null, Environment.MachineName, ref majorExpired, ref errorMsg)
                    && new LicenseActivation(ref mLicenseValidator).ShowDialog() != true)
                {
                    // Shutdown only requests the exit, so the return is needed to keep the panels
                    // below from opening.
                    Shutdown();
                    return;
                }
            }

            // Enterprise builds skip the login panel and go straight to the control panel.
            if (EnterpriseEnable.ENTERPRISE_ENABLED)
            {
                LoadControlPanel();
            }
            else
            {
                LoadLoginPanel();
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // The heartbeat timer is stopped first, so no tick runs against a closing app.
            RemoveHearbeatTimer();
            mUpdater?.ClearUpdater();
            base.OnExit(e);
        }

        public ControlPanel getControlPanel()
        {
            return mControlPanel;
        }

        public QLM.LicenseValidator GetLicenseValidator()
        {
            return mLicenseValidator;
        }

        public bool IsLMIVersion()
        {
            return false;
        }

        public void LoadLoginPanel()
        {
            // A closed window cannot be shown again, and IsLoaded is false after closing, so a new
            // panel is made. The Closed handler clears the field for the next call.
            if (mLoginPanel == null || !mLoginPanel.IsLoaded)
            {
                mLoginPanel = new LoginPanel();
                mLoginPanel.Closed += (s, e) => mLoginPanel = null;
            }
            mLoginPanel.Show();
            mLoginPanel.Activate();
        }

        /// <summary>
        /// Creates the control panel once (or shows it again) and hands it the session state. An
        /// account whose licence has expired gets the trial panel instead.
        /// </summary>
        public void LoadControlPanel()
        {
            // An expired account never reaches the control panel. The trial panel is shown and
            // mControlPanel stays as it was.
            if (m_login_result.subscriptionStatus == SubscriptionStatus.Expired)
            {
                new TrialPanel().Show();
                return;
            }

            // One panel is kept across logins. MainWindow is set because other code finds the
            // panel through App.Current.MainWindow.
            if (mControlPanel == null)
            {
                mControlPanel = new ControlPanel();
            }
            MainWindow = mControlPanel;

            // These values are pushed on every call, so a second login replaces what the first one
            // set.
            mControlPanel.IsLoggedIn = true;
            mControlPanel.Username = m_login;
            mControlPanel.AvatarCreatorEnabled = mAvatarCreatorEnabled;
            mControlPanel.ProvisioningUpgrade(m_premiumContentEnabled);
            if (IsLMIVersion())
            {
                mControlPanel.HandleLMILicense(m_premiumContentEnabled, m_G2MWarningMsg, m_showWarningDialog);
            }

            var org = m_login_result.orgSetting;
            if (org != null)
            {
                mControlPanel.InitOrgThemesCollection(org, org.LockBackground);
                // Guards the index: with 2 logos, only DefaultLogoIndex 0 or 1 sets a watermark.
                // The last argument is true when the logo is not locked.
                if (org.OrgLogos.Count > org.DefaultLogoIndex)
                {
                    mControlPanel.InitOrgWatermark(org.OrgLogos[org.DefaultLogoIndex], !org.LockLogo);
                }
            }

            // A hidden start prepares the panel but leaves it unshown. ResetStartupFlag clears
            // this flag on logout.
            if (!m_startHidden)
            {
                mControlPanel.Show();
                mControlPanel.Activate();
            }
        }

        public void SetAvatarCreatorEnabled(SubscriptionStatus status)
        {
            // Only PRODUCER_AVATARCREATOR enables the avatar creator; any other status disables
            // it.
            mAvatarCreatorEnabled = status == SubscriptionStatus.PRODUCER_AVATARCREATOR;
        }

        public string GetHardwareID()
        {
            return mHardwareId.GetHardwareID();
        }

        public string getSHA512Hash(string input, string salt)
        {
            return mHardwareId.getSHA512Hash(input, salt);
        }

        public string GetUuid()
        {
            // A fixed salt gives the same result on every run for the same hardware id, so
            // heartbeats carry a stable device id.
            return getSHA512Hash(GetHardwareID(), "MidaVik");
        }

        public string GetCurrentLanguage()
        {
            // A saved culture wins. A null or empty setting falls back to the system UI culture.
            return string.IsNullOrEmpty(Settings.Default.Culture) ? CultureInfo.CurrentUICulture.Name : Settings.Default.Culture;
        }

        public void UpdateLanguage(string cultureTag)
        {
            // The choice is saved before the culture is applied, so it survives a restart even if
            // a later step throws.
            Settings.Default.Culture = cultureTag;
            Settings.Default.Save();
            CultureManager.UICulture = new CultureInfo(cultureTag);
            m_nxCloud?.SetLanguageName(cultureTag);
        }

        public void PostMetric(string name, Dictionary<string, string> properties = null)
        {
            // Metrics are dropped when there is no client, in the LMI version, or when the user
            // has turned off basic usage.
            if (m_nxCloud == null || IsLMIVersion() || !Settings.Default.SendBasicUsage)
            {
                return;
            }
            m_nxCloud.PostEvent(name, properties);
        }

        public bool SendReport(ref SendEmailResult result, string topic, string product, string platform, string recipients,
            string title, string content, Dictionary<string, string> attachments, string caseSupport)
        {
            return m_nxCloud.SendReport(ref result, topic, product, platform, recipients, title, content, attachments, caseSupport);
        }

        public bool GetListCaseSupport(string email, ref object items)
        {
            return m_nxCloud.GetListCaseSupport(email, ref items);
        }

        public string GetLastVersionYoutubedl(string url)
        {
            return m_nxCloud.GetLastVersionYoutubedl(url);
        }

        /// <summary>
        /// Generates one image and returns it as base64 PNG; statusCode 0 is success, 2 a quota that
        /// can be raised, any other value a quota reached.
        /// </summary>
        public string GetGenerateImage(string prompt, string fileName, out int statusCode, out string msg)
        {
            GeneratedImageResponse response = null;
            msg = "";
            // Only one 512x512 image is requested. A failed call, a missing result or an empty
            // data list all return null with statusCode 1, and msg keeps what the client wrote.
            if (!m_nxCloud.GenerateImage(prompt, "512x512", 1, ref response, ref msg) || response?.result?.data == null || response.result.data.Count == 0)
            {
                statusCode = 1;
                return null;
            }
            // The download is synchronous and blocks the caller. Only the first image URL is read,
            // and a failed download throws out of this method.
            using (var web = new System.Net.WebClient())
            {
                statusCode = 0;
                return Convert.ToBase64String(web.DownloadData(response.result.data[0].url));
            }
        }

        public void InitHeartbeatTimer()
        {
            // 5 * 60 * 1000 = 300000 ms, so one heartbeat every five minutes. The timer is created
            // stopped, and the caller must start it.
            m_heartbeatTimer = new System.Timers.Timer(5 * 60 * 1000);
            // Elapsed runs on a thread-pool thread, which is why Heartbeat hands its UI work to
            // the dispatcher.
            m_heartbeatTimer.Elapsed += (s, e) => Heartbeat();
        }

        public void RemoveHearbeatTimer()
        {
            if (m_heartbeatTimer != null)
            {
                // Setting the field to null makes repeated calls, such as a logout followed by
                // exit, do nothing.
                m_heartbeatTimer.Stop();
                m_heartbeatTimer.Dispose();
                m_heartbeatTimer = null;
            }
        }

        /// <summary>
        /// The ongoing licence check: the server may force a logout, and tier changes are pushed into
        /// the panel and the camera service.
        /// </summary>
        private void Heartbeat()
        {
            bool forceLogout = false;
            string message = "";
            // The current values go in through the ref arguments, so anything the client leaves
            // untouched keeps its present value.
            SubscriptionStatus subscription = m_login_result.subscriptionStatus;
            DateTime? expiration = null;
            SubscriptionStatus avatarSubscription = m_login_result.avatarCreatorSubscriptionStatus;
            int imageGenLimit = Settings.Default.ImageGenLimit;
            int imageGenRemaining = Settings.Default.ImageGenRemaining;
            m_nxCloud.Heartbeat(GetUuid(), m_login, GetCurrentLanguage(), ref forceLogout, ref message, ref subscription,
                ref expiration, ref avatarSubscription, ref imageGenLimit, ref imageGenRemaining, steamID, STEAM_APP_ID);

            // Settings and the panel belong to the UI thread. Invoke keeps the timer thread
            // waiting until this block finishes.
            Dispatcher.Invoke(() =>
            {
                // The image-generation quota is saved even when the server forces a logout.
                Settings.Default.ImageGenLimit = imageGenLimit;
                Settings.Default.ImageGenRemaining = imageGenRemaining;
                Settings.Default.Save();
                if (forceLogout)
                {
                    mLogger.Log(Severity.INFO, "Forced logout: " + message);
                    mControlPanel?.Logout();
                    // After a forced logout, the tier update below is skipped.
                    return;
                }
                SetAvatarCreatorEnabled(avatarSubscription);
                // Only Pro and Lifetime count as premium.
                bool premium = subscription == SubscriptionStatus.Pro || subscription == SubscriptionStatus.Lifetime;
                // The panel is provisioned again only when something changed, not on every
                // five-minute tick.
                if (subscription != m_login_result.subscriptionStatus || premium != m_premiumContentEnabled)
                {
                    m_login_result.subscriptionStatus = subscription;
                    // Pro gives "Pro", Lifetime gives "Lifetime", and every other status gives
                    // "Lite".
                    PRODUCT_OFFER = subscription == SubscriptionStatus.Pro ? "Pro" : subscription == SubscriptionStatus.Lifetime ? "Lifetime" : "Lite";
                    m_premiumContentEnabled = premium;
                    mControlPanel?.ProvisioningUpgrade(premium);
                }
                if (mControlPanel != null)
                {
                    mControlPanel.AvatarCreatorEnabled = mAvatarCreatorEnabled;
                }
            });
        }

        public void RegisterInStartup(bool enable)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RUN_KEY, true))
            {
                if (enable)
                {
                    // The path is quoted so that a folder with spaces is read as one command.
                    // Values under this key start when the user logs on.
                    key.SetValue("ChromaCam", "\"" + Assembly.GetExecutingAssembly().Location + "\"");
                }
                else
                {
                    // Passing false means no exception is thrown when the value is already absent.
                    key.DeleteValue("ChromaCam", false);
                }
            }
        }

        public void ResetStartupFlag()
        {
            m_startHidden = false;
            m_startMinimized = false;
        }

        /// <summary>
        /// Moves a saved position onto the screen when it would leave the window out of sight.
        /// </summary>
        public void ResolvePanelPosition(ref double top, ref double left, double width, double height)
        {
            // The check uses the virtual screen, which spans all monitors, but the window is
            // re-centred on the primary work area. For example, a window 400 wide in a work area
            // 1920 wide gets left 760.
            if (left + width > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth || left < SystemParameters.VirtualScreenLeft)
            {
                left = (SystemParameters.WorkArea.Width - width) / 2;
            }
            if (top + height > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight || top < SystemParameters.VirtualScreenTop)
            {
                // The same applies to height: a window 600 high in a work area 1040 high gets top
                // 220.
                top = (SystemParameters.WorkArea.Height - height) / 2;
            }
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public static void bringToFront(string windowTitle)
        {
            // Every window with this exact title is brought forward, not just the first one.
            foreach (Window window in Current.Windows)
            {
                if (window.Title == windowTitle)
                {
                    // Show does not restore a minimized window, so the state is reset first.
                    if (window.WindowState == WindowState.Minimized)
                    {
                        window.WindowState = WindowState.Normal;
                    }
                    window.Show();
                    SetForegroundWindow(new WindowInteropHelper(window).Handle);
                }
            }
        }

        public static ImageSource ConvertImage(Bitmap bmp)
        {
            using (var stream = new MemoryStream())
            {
                // PNG keeps the bitmap's transparency.
                bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole stream at EndInit, so the image stays usable after the
                // using block disposes the stream.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                return image;
            }
        }
    }
}
