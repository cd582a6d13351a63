/*
 * Drives the login window: it restores a saved culture and window position, sets up a tray icon,
 * and on load tries an automatic sign-in on a pool thread from whatever credentials the settings
 * hold. Sign-in runs through one of several paths: a stored user name and password, Google,
 * Twitch, Azure, the G2M OAuth flow, or a token returned by the embedded registration page. Each
 * successful path ends by calling App.LoadControlPanel and closing this window, and most also
 * start the heartbeat timer. Network calls run off the UI thread, so UI changes are marshalled
 * through Dispatcher, and results are shared through App fields and Properties.Settings.
 */
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using RalbeRex;
using RalbeRexProxy;
using psy;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Resources;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DataProtection = UIResources.DataProtection;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using Color = System.Windows.Media.Color;
using Image = System.Windows.Controls.Image;
using RoundCornerButton = UIResources.RoundCornerButton;
using Microsoft.Web.WebView2.Wpf;

namespace CameraUI
{
    /// <summary>
    ///     Interaction logic for LoginPanel.xaml
    /// </summary>
    public partial class LoginPanel : Window
    {
        /// <summary>
        /// Created with Visible false; double-click and the Open menu item restore the window, and
        /// the Quit item disposes the icon through Window_Closed.
        /// </summary>
        System.Windows.Forms.NotifyIcon _NotifyIcon;
        /// <summary>
        /// Menu items are held in fields so CultureManager_UICultureChanged can retranslate their
        /// text when the UI culture changes.
        /// </summary>
        private System.Windows.Forms.MenuItem _NotifyCloseItem;
        private System.Windows.Forms.MenuItem _NotifyOpenItem;

        /// <summary>
        /// Set by btnG2MLogin_Click once the OAuth page is requested; the last step of
        /// Window_Loaded reads it and leaves the main login grid hidden, so the grid does not come
        /// back over the OAuth window.
        /// </summary>
        private bool isTryLoginLMI;

        #region PropertyChanged Stuff

        /// <summary>
        /// Raised through OnPropertyChanged by the AutoStart setter, since AutoStart is backed by
        /// application settings rather than a dependency property and would otherwise give bindings
        /// no change notice.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string name)
        {

            // Copying the delegate into a local before the null test means a handler removed on
            // another thread between the test and the call cannot lead to a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        /// <summary>
        ///     Password
        /// </summary>
        public string Password
        {
            // The value lives in the WPF property system through PasswordProperty, so bindings and
            // styles can read and set it.
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        public bool AutoStart
        {
            // Reads straight from the persisted settings each time, so the value survives restarts
            // without a backing field.
            get { return Properties.Settings.Default.AutoStart; }

            set
            {
                // Order matters: the setting is saved first, then the App registers or unregisters
                // the startup entry, then listeners are notified so a bound toggle picks up the
                // new value.
                Properties.Settings.Default.AutoStart = value;
                Properties.Settings.Default.Save();
                (App.Current as App).RegisterInStartup(value);
                OnPropertyChanged("AutoStart");
            }
        }

        /// <summary>
        /// Bound by the login form; PasswordChanged and txtLoginCtrl_TextChanged recompute it so it
        /// is true only while both the user name box and the password box are non-empty.
        /// </summary>
        public bool EnableLogin
        {
            get { return (bool)GetValue(EnableLoginProperty); }
            set
            {
                SetValue(EnableLoginProperty, value);
            }
        }

        /// <summary>
        /// Registered without default metadata, so Password starts as null and EnableLogin as false
        /// until something sets them.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(LoginPanel));

        public static readonly DependencyProperty EnableLoginProperty =
            DependencyProperty.Register("EnableLogin", typeof(bool), typeof(LoginPanel));

        /// <summary>
        /// Shows the watermark text only while the password box is empty, then refreshes
        /// EnableLogin.
        /// </summary>
        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (pwbPasswordCtrl.Password.Length == 0)
                tblPasswordWatermark.Visibility = Visibility.Visible;
            else
                tblPasswordWatermark.Visibility = Visibility.Hidden;

            // The null checks cover the handler running while InitializeComponent is still
            // creating the named controls; SecurePassword.Length gives the length without building
            // a plain string of the password.
            EnableLogin = txtLoginCtrl != null && pwbPasswordCtrl != null && pwbPasswordCtrl.SecurePassword.Length != 0 && txtLoginCtrl.Text.Length != 0;
        }

        /// <summary>
        /// Construction order matters: the culture is applied before InitializeComponent so the
        /// XAML loads with localized resources, and the tray icon exists before the culture handler
        /// is attached, because that handler writes to its menu items.
        /// </summary>
        public LoginPanel()
        {
            InitLanguage();
            this.InitializeComponent();

            InitTrayIcon();

            Infralution.Localization.Wpf.CultureManager.UICultureChanged += CultureManager_UICultureChanged;

            // The LMI version widens the grid, hides the Google, Twitch, password and back
            // controls, and returns early, so the saved user name and password below are not
            // loaded there; every other version hides only the G2M button.
            App _app = App.Current as App;
            if (_app.IsLMIVersion())
            {
                grdMain.Width = 550;
                btnGoogleLogin.Visibility = Visibility.Hidden;
                btnTwitchLogin.Visibility = Visibility.Hidden;
                tblOr.Visibility = Visibility.Hidden;
                stackpnlMilerelLogin.Visibility = Visibility.Hidden;
                btnBack.Visibility = Visibility.Hidden;
                return;
            }
            else
            {
                btnG2MLogin.Visibility = Visibility.Hidden;
            }

            // Seeds the App with the remembered credentials so Window_Loaded can try an automatic
            // password login; the stored encrypted password is decrypted into App.m_password.
            if (!String.IsNullOrWhiteSpace(Properties.Settings.Default.Username))
            {
                _app.m_login = Properties.Settings.Default.Username;
                _app.m_password = DataProtection.DecryptString(Properties.Settings.Default.Password);
            }

        }

        private void CultureManager_UICultureChanged(object sender, EventArgs e)
        {
            // Windows Forms menu items do not follow WPF localization, so their texts are reloaded
            // from the resource set whenever the UI culture changes.
            ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            _NotifyOpenItem.Text = rm.GetString("Open");
            _NotifyCloseItem.Text = rm.GetString("Quit");
        }

        private void InitLanguage()
        {
            // Uses the saved culture when there is one; otherwise takes the operating system UI
            // culture, maps it, and saves it so later starts skip this lookup. Example: an empty
            // setting with an OS culture of zh-HK saves and applies zh-TW.
            String culture = Properties.Settings.Default.Culture;
            if (string.IsNullOrEmpty(culture))
            {
                culture = CultureInfo.CurrentUICulture.Name;
                if (culture.Equals("zh-HK"))
                {
                    culture = "zh-TW"; //zh-HK uses the same file as zh-TW for localization
                }

                Properties.Settings.Default.Culture = culture;
                Properties.Settings.Default.Save();
            }

            // new CultureInfo throws CultureNotFoundException for an unknown name, so an unusable
            // Culture setting surfaces here while the window is being constructed.
            Infralution.Localization.Wpf.CultureManager.UICulture = new CultureInfo(culture);
        }

        private void InitTrayIcon()
        {
            _NotifyIcon = new System.Windows.Forms.NotifyIcon();
            // A failure to load the icon resource is swallowed, leaving the NotifyIcon without an
            // image rather than stopping construction.
            try
            {
                using (System.IO.Stream resourceStream = Application.GetResourceStream(new Uri("pack://application:,,,/Milerel.ico")).Stream)
                {
                    _NotifyIcon.Icon = new System.Drawing.Icon(resourceStream);
                }
            }
            catch (Exception)
            {
            }
            _NotifyIcon.Visible = false;

            _NotifyIcon.MouseDoubleClick += NotifyIconOpenClick;
            _NotifyIcon.ContextMenu = new System.Windows.Forms.ContextMenu();
            ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            // Open restores the window through NotifyIconOpenClick; Quit is wired to
            // Window_Closed, which only disposes the tray icon.
            _NotifyOpenItem = new System.Windows.Forms.MenuItem(rm.GetString("Open"), NotifyIconOpenClick);
            _NotifyCloseItem = new System.Windows.Forms.MenuItem(rm.GetString("Quit"), Window_Closed);
            _NotifyIcon.ContextMenu.MenuItems.Add(_NotifyOpenItem);
            _NotifyIcon.ContextMenu.MenuItems.Add(_NotifyCloseItem);
        }

        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets the user drag the borderless window; it requires the left mouse button
            // to be down when called.
            this.DragMove();
        }

        private void NotifyIconOpenClick(System.Object sender, EventArgs e)
        {
            // Shared by the tray double-click and the Open menu item: un-minimizes the window and
            // brings it forward.
            this.WindowState = WindowState.Normal;
            this.Activate();
        }

        private void SetPanelPosition()
        {
            // Starts from the last saved top-left corner and lets App.ResolvePanelPosition adjust
            // both values through ref, given the window's Width and Height, before they are
            // applied.
            App _app = App.Current as App;

            // Get virtual screen size
            double panelTop = Properties.Settings.Default.LoginPanelTop;
            double panelLeft = Properties.Settings.Default.LoginPanelLeft;
            _app.ResolvePanelPosition(ref panelTop, ref panelLeft, Width, Height);
            this.Top = panelTop;
            this.Left = panelLeft;
        }

        private void Window_Loaded(object sender, EventArgs e)
        {
            // Loaded handler that starts the automatic sign-in. Event hookups for both embedded
            // browsers happen first on the UI thread; the remaining work runs on a pool thread and
            // marshals each UI change back with BeginInvoke, so the window stays responsive during
            // network calls.
            App _app = App.Current as App;
            this.WindowState = WindowState.Normal;

            // When the App was asked to start hidden, the window is hidden now and becomes visible
            // again only through a path below that sets Visibility back to Visible.
            if (_app.m_startHidden)
            {
                Visibility = Visibility.Hidden;
            }

            // Writes 15 and 1 into FPS1 and BlurLevel1 and saves, then puts back the values read
            // just before and saves again, so the stored values end as they began.
            int fps = Properties.Settings.Default.FPS1;
            int blur = Properties.Settings.Default.BlurLevel1;
            Properties.Settings.Default.FPS1 = 15;
            Properties.Settings.Default.BlurLevel1 = 1;
            Properties.Settings.Default.Save();
            Properties.Settings.Default.FPS1 = fps;
            Properties.Settings.Default.BlurLevel1 = blur;
            Properties.Settings.Default.Save();

            SetPanelPosition();

            // Navigating watches for the G2M redirect and DocumentCompleted parses Twitch or
            // Google result pages; TargetElement ties each browser to the panel it is shown in.
            mTransparentWebBrowser.Navigating += mTransparentWebBrowser_Navigating;
            mTransparentWebBrowser.DocumentCompleted += mTransparentWebBrowser_OnDocumentCompleted;
            mTransparentWebBrowser.TargetElement = OAuthLoginWindow;

            mRegistrationWebBrowser.DocumentCompleted += mRegistrationWebBrowser_DocumentCompleted;
            mRegistrationWebBrowser.TargetElement = grdMilerelRegistrationWindow;
            // The registration browser's script and message hook can only be installed once its
            // CoreWebView2 exists, hence the separate initialization event.
            mRegistrationWebBrowser.CoreWebView2InitializationCompleted += mRegistrationWebBrowser_CoreWebView2InitializationCompleted;

            ThreadPool.QueueUserWorkItem(delegate
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Queued first, so the loading panel appears before any login call below
                    // starts waiting on the network.
                    grdLoginPanelMain.Visibility = Visibility.Hidden;
                    grdLoadingPanel.Visibility = Visibility.Visible;
                }));

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Each provider button is collapsed when its Lock setting is true and shown
                    // otherwise.
                    btnTwitchLogin.Visibility = Properties.Settings.Default.LockTwitchLogin == true ? Visibility.Collapsed : Visibility.Visible;
                    btnGoogleLogin.Visibility = Properties.Settings.Default.LockGoogleLogin == true ? Visibility.Collapsed : Visibility.Visible;
                    btnAzureLogin.Visibility = Properties.Settings.Default.LockAzureLogin == true ? Visibility.Collapsed : Visibility.Visible;
                    tblOr.Visibility = Properties.Settings.Default.LockTwitchLogin && Properties.Settings.Default.LockGoogleLogin && Properties.Settings.Default.LockAzureLogin == true ? Visibility.Collapsed : Visibility.Visible;

                }));


                // authSuccess records that an automatic attempt was started, not that it
                // succeeded; only when nothing could be attempted is the window forced visible
                // below.
                bool authSuccess = false;
                if (!_app.IsLMIVersion())
                {
                    // The stored password is tried first when the constructor loaded a user name
                    // and a non-empty password; on success the control panel is opened through the
                    // dispatcher and the heartbeat is started from this pool thread.
                    if (!String.IsNullOrWhiteSpace(_app.m_login) && _app.m_password.Length != 0)
                    {
                        authSuccess = true;
                        if (ChromaCamLogin())
                        {
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                _app.LoadControlPanel();
                                Close();
                            }));
                            ValidateLimitedActiveSession();
                        }
                    }
                    // Independent of the password attempt above, at most one remembered provider
                    // is replayed, checked in the order Google, Twitch, Azure;
                    // GoogleSignInSuccess(null) means reuse the saved Google user name and refresh
                    // token.
                    if (Properties.Settings.Default.GoogleLogin)
                    {
                        authSuccess = true;
                        GoogleSignInSuccess(null);
                    }
                    else if (Properties.Settings.Default.TwitchLogin)
                    {
                        authSuccess = true;
                        TwitchSignInSuccess();
                    }
                    else if (Properties.Settings.Default.IsAzureLogin)
                    {
                        authSuccess = true;
                        AzureSignInSuccess();
                    }

                    if (!authSuccess)
                    {
                        // With no remembered credentials the window must show even if the App
                        // started hidden, and m_startHidden is cleared so the hidden start does
                        // not apply again.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Visibility = Visibility.Visible;
                        }));
                        _app.m_startHidden = false;
                    }
                }
                else
                {
                    // LMI version: the browser's top panel is hidden, then the G2M flow either
                    // refreshes a saved token without user input or opens the OAuth page.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        mTransparentWebBrowser.HideTopPanel();
                    }));
                    if (Properties.Settings.Default.G2MLogin)
                    {
                        // If this user has a previous refresh token, this will be populated with a valid one
                        // If this is a first time login, the refresh token will initially be invalid until first login occurs
                        if (!String.IsNullOrEmpty(Properties.Settings.Default.G2MRefreshToken))
                        {
                            bool isFirstTime = false;

                            if (String.IsNullOrEmpty(Properties.Settings.Default.G2MRefreshToken))
                                isFirstTime = true;

                            // The saved refresh token is exchanged for a new pair; on success the
                            // new access and refresh tokens replace the old ones in G2MOAuth, the
                            // new refresh token is saved, and the account email becomes the App
                            // login before the license check in G2MSignInSuccess.
                            G2MOAuth.Instance.RefreshToken = Properties.Settings.Default.G2MRefreshToken;
                            if (G2MOAuth.Instance.RefreshTokens())
                            {
                                G2MOAuth.Instance.AccessToken = G2MOAuth.Instance.NewAccessToken;
                                G2MOAuth.Instance.RefreshToken = G2MOAuth.Instance.NewRefreshToken;

                                _app.m_login = G2MOAuth.Instance.Email;
                                Properties.Settings.Default.G2MRefreshToken = G2MOAuth.Instance.NewRefreshToken;
                                Properties.Settings.Default.Save();

                                _app.m_nxCloud.SetUser(_app.m_login);
                                G2MSignInSuccess(isFirstTime);
                            }
                        }

                        // First time, we reach here and move to UI 'sign in' button.
                        SignInRefresh();
                    }
                    else
                    {
                        // G2M not enabled yet: show the window and go straight to the OAuth page;
                        // btnG2MLogin_Click marshals itself because this code runs on a pool
                        // thread.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Visibility = Visibility.Visible;
                        }));

                        _app.m_startHidden = false;
                        btnG2MLogin_Click(null, null);
                    }
                }

                // Final step restores the main login grid and hides the loader, unless
                // btnG2MLogin_Click has already switched to the OAuth window during this run.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (!this.isTryLoginLMI)
                    {
                        grdLoginPanelMain.Visibility = Visibility.Visible;
                        grdLoadingPanel.Visibility = Visibility.Hidden;
                    } 
                }));
            });
        }

        /// <summary>
        /// Returns the text between the first opening tag and the first closing tag for element,
        /// with no handling of nesting, attributes or entities. Example: for
        /// "&lt;status&gt;SUCCESS&lt;/status&gt;" and "status", start is 0, the opening tag is 8
        /// characters, end is 15, so Substring(8, 7) gives "SUCCESS". Returns null when either
        /// argument is empty or end is not greater than start, as when both tags are absent and
        /// both indexes are -1.
        /// </summary>
        string getValueOfElement(string xmlText, string element)
        {
            if (String.IsNullOrEmpty(xmlText) || String.IsNullOrEmpty(element))
                return null;

            string value = null;
            string element_start = "<" + element + ">";
            string element_end = "</" + element + ">";
            int start = xmlText.IndexOf(element_start, StringComparison.Ordinal);
            int end = xmlText.IndexOf(element_end, StringComparison.Ordinal);

            if (end > start)
            {
                value = xmlText.Substring(start + element_start.Length, end - start - element_start.Length);
            }

            return (value);
        }

        private async void mRegistrationWebBrowser_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            var web_brower = (WebView2)sender;
            // The script runs in every document the registration browser loads: on any change
            // event from the fields with ids User_email or User_password it posts an object with
            // IdElement and ValueElement to the host, which is how the app learns the credentials
            // typed into the web form.
            string script = "document.addEventListener('change', function (event) {" +
                "if (event.target.id == \"User_email\" || event.target.id == \"User_password\") {" +
                    "let jsonObject ={" +
                        "IdElement: event.target.id, " +
                        "ValueElement: event.target.value" +
                    "};" +
                    "window.chrome.webview.postMessage(jsonObject);" +
                "}" +
                "});";
            // The script is awaited into place before the message handler is attached.
            await web_brower.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);
            web_brower.CoreWebView2.WebMessageReceived += mRegistrationWebBrowser_WebMessageReceived;
        }

        private void mRegistrationWebBrowser_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            // WebMessageAsJson is the JSON of the object posted by the injected script, so the
            // dictionary holds IdElement and ValueElement and ContainsValue matches on the field
            // id. Example: IdElement "User_email" with ValueElement "abc" sets App.m_login to
            // "abc". The captured values are saved only after the registration page reports
            // success.
            var properties = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(e.WebMessageAsJson);
            var _app = App.Current as App;

            try
            {
                string value;
                if (properties.ContainsValue("User_email") && properties.TryGetValue("ValueElement", out value))
                {
                    _app.m_login = value;
                }

                string password;
                if (properties.ContainsValue("User_password") && properties.TryGetValue("ValueElement", out password))
                {
                    // The password is held as a SecureString in App.m_password, the type the
                    // password login reads and disposes.
                    _app.m_password = DataProtection.ToSecureString(password);
                }
            }
            catch (Exception ex)
            {
                // A failure is shown in a message box rather than propagated out of the WebView2
                // event.
                MessageBox.Show(ex.Message);
            }
        }

        private void mTransparentWebBrowser_Navigating(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            // Watches the OAuth browser for the G2M redirect: only non-file pages and redirected
            // navigations whose URI starts with G2M_DEV_REDIRECT_URI are handled, and DoFirstLogin
            // receives the full redirect URI. Exceptions are swallowed so a navigation error
            // cannot escape the event.
            try
            {
                if (!(sender is WebView2))
                    return;

                WebView2 web_browser = (WebView2)sender;

                if (web_browser == null)
                {
                    return;
                }

                if (!web_browser.Source.IsFile)
                {
                    if (e.IsRedirected && e.Uri.StartsWith(G2MOAuth.G2M_DEV_REDIRECT_URI))
                    {
                        bool refreshLogin = true;
                        // On success the account email becomes the App login, the refresh token is
                        // saved so later starts can sign in without the OAuth page, cookies are
                        // cleared and the license check runs; on failure cookies are cleared and
                        // the OAuth page reopens, and SignInRefresh is skipped so that page stays
                        // up.
                        if (G2MOAuth.Instance.DoFirstLogin(new Uri(e.Uri)))
                        {
                            App app = App.Current as App;
                            app.m_login = G2MOAuth.Instance.Email;
                            app.m_nxCloud.SetUser(app.m_login);

                            // isFirstTime is true only when no refresh token had been saved yet;
                            // it is read before the next lines overwrite that setting, and it
                            // decides whether a license warning is flagged for display.
                            bool isFirstTime = false;
                            if (String.IsNullOrEmpty(Properties.Settings.Default.G2MRefreshToken))
                                isFirstTime = true;

                            //This is needed in order to support SSO
                            Properties.Settings.Default.G2MRefreshToken = G2MOAuth.Instance.RefreshToken;
                            Properties.Settings.Default.LoggedInSuccessfully = true;
                            Properties.Settings.Default.Save();

                            mTransparentWebBrowser.clearCookies();
                            G2MSignInSuccess(isFirstTime);
                        }
                        else
                        {
                            mTransparentWebBrowser.clearCookies();
                            btnG2MLogin_Click(null, null);
                            refreshLogin = false;
                        }

                        if (refreshLogin)
                        {
                            SignInRefresh();
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        private async void mRegistrationWebBrowser_DocumentCompleted(object sender, EventArgs e)
        {
            // After each registration page load, reads the page body and looks for a status
            // element; a status starting with SUCCESS carries a login_token that is used for a
            // token login instead of a password.
            try
            {
                var web_browser = (WebView2)sender;
                if (web_browser == null)
                {
                    return;
                }

                // ExecuteScriptAsync returns the result as JSON, so a missing body arrives as the
                // literal null and a present one as a quoted string that is unwrapped below.
                string html = await web_browser.ExecuteScriptAsync("document.body.innerHTML");
                
                if (html == "null")
                {
                    //document.body.innerHTML is not yet available
                    return;
                }

                // Deserializing a JSON string literal yields the plain string, so escape sequences
                // such as \" are gone before the tag search.
                string xml = JsonConvert.DeserializeObject(html).ToString();
                string status = getValueOfElement(xml, "status");
                if (status != null && status.StartsWith("SUCCESS"))
                {
                    string login_token = getValueOfElement(xml, "login_token");
                    string email = getValueOfElement(xml, "email");
                    // If the token login fails the UI goes back to the login grid through
                    // SignInFailure.
                    if (!ChromaCamTokenLogin(login_token))
                    {
                        SignInFailure();
                        return;
                    }

                    var app = App.Current as App;
                    // Credentials captured by mRegistrationWebBrowser_WebMessageReceived are saved
                    // encrypted, so the next start can sign in with the stored password.
                    if (app.m_login != null && app.m_password != null)
                    {
                        Properties.Settings.Default.Username = app.m_login;
                        Properties.Settings.Default.Password = DataProtection.EncryptString(app.m_password);
                        Properties.Settings.Default.Save();

                        // Since we switch back to login page, the WebBrowser needs to be cleared so that
                        // (cached) cookies are not found.
                        mRegistrationWebBrowser.clearCookies();
                    }

                    (App.Current as App).LoadControlPanel();
                    // This handler runs on the UI thread, so Close runs directly, and the
                    // heartbeat starts afterwards.
                    Close();
                    ValidateLimitedActiveSession();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Window_Closed(System.Object sender, EventArgs e)
        {
            // Also bound to the tray Quit item; disposing the NotifyIcon removes it from the
            // notification area.
            if (_NotifyIcon != null)
            {
                _NotifyIcon.Dispose();
            }
        }

        private void MinimizeWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            // Closes this window and shuts the whole application down, whereas a successful login
            // closes only this window after opening the control panel.
            this.Close();
            Application.Current.Shutdown();
        }

        private void lnkForgotPassword_Click(object sender, RoutedEventArgs e)
        {
            // Starts a process for the password reset page, formed by appending "user/resetpass"
            // directly to CloudServerPrefix, so the prefix needs its trailing slash; a failure to
            // start is ignored.
            string user_dashboard_url = Properties.Settings.Default.CloudServerPrefix + "user/resetpass";

            try
            {
                Process.Start(new ProcessStartInfo(user_dashboard_url));
            }
            catch
            {
            }
        }

        private void BuyLicenseLink_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern for the "upgrade" page under CloudServerPrefix, also ignoring any start
            // failure.
            string user_dashboard_url = Properties.Settings.Default.CloudServerPrefix + "upgrade";

            try
            {
                Process.Start(new ProcessStartInfo(user_dashboard_url));
            }
            catch
            {
            }
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            // Password login from the form: credentials are copied into the App and saved
            // encrypted before the attempt, and ChromaCamLogin clears the saved pair again if the
            // server rejects them. The network call runs on a pool thread.
            App _app = App.Current as App;

            _app.m_login = txtLoginCtrl.Text;
            _app.m_password = pwbPasswordCtrl.SecurePassword;

            Properties.Settings.Default.Username = _app.m_login;
            Properties.Settings.Default.Password = DataProtection.EncryptString(pwbPasswordCtrl.SecurePassword);
            Properties.Settings.Default.Save();

            ThreadPool.QueueUserWorkItem(delegate
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    grdLoginPanelMain.Visibility = Visibility.Hidden;
                    grdLoadingPanel.Visibility = Visibility.Visible;
                }));

                // On a pool thread CheckAccess is false, so the BeginInvoke branch is the one
                // taken here; the Google and Twitch flags are reset so the next start replays this
                // password login instead.
                if (ChromaCamLogin())
                {
                    Properties.Settings.Default.LoggedInSuccessfully = true;
                    Properties.Settings.Default.GoogleLogin = false;
                    Properties.Settings.Default.TwitchLogin = false;
                    Properties.Settings.Default.Save();

                    if (!this.Dispatcher.CheckAccess())
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            _app.LoadControlPanel();
                            Close();
                        }));
                    }
                    else
                    {
                        _app.LoadControlPanel();
                        Close();
                    }

                    ValidateLimitedActiveSession();
                }

                // Queued after any success work, so after a failed login the form comes back with
                // the loader hidden.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    grdLoginPanelMain.Visibility = Visibility.Visible;
                    grdLoadingPanel.Visibility = Visibility.Hidden;
                }));
            });
        }

        /// <summary>
        /// Signs in with a one-time login token from the registration page. It creates the cloud
        /// interface on first use, sends a hashed hardware ID with the token, and on success maps
        /// the subscription into App.PRODUCT_OFFER, the avatar creator state, the image quota
        /// settings and the premium flag. Returns false without touching the UI on any failure.
        /// </summary>
        public bool ChromaCamTokenLogin(String loginToken)
        {
            App _app = App.Current as App;

            // initialize RalbeRex
            if (_app.m_nxCloud == null)
            {
                // Created on first use by whichever login runs first; the API prefix is overridden
                // only when CloudServerPrefix is non-empty.
                _app.m_nxCloud = RalbeRexProxy.CloudProxy.GetInterface();
                if (!Properties.Settings.Default.CloudServerPrefix.Equals(""))
                {
                    _app.m_nxCloud.SetApiPrefix(Properties.Settings.Default.CloudServerPrefix);
                }
            }

            // The raw hardware ID is hashed with a fixed second argument; the password, token,
            // Google and Twitch logins all send this same hash.
            String hardwareID = _app.getSHA512Hash(_app.GetHardwareID(), "MidaVik");

            String errMsg = null;
            String accountErrorDesc = null;
            LoginResult loginResult = new LoginResult();
            bool result = _app.m_nxCloud.TokenLogin(hardwareID, loginToken, out loginResult, out errMsg, out accountErrorDesc);
            // Stored before the result is checked, so App.m_login_result holds the server's answer
            // even after a failed attempt.
            _app.m_login_result = loginResult;

            if (!result || loginResult.loginStatus != LoginStatus.Ok)
            {
                return false;
            }

            // Pro gives "Pro", Lifetime gives "Lifetime", and every other status gives "Lite"; the
            // premium flag below follows the same split.
            switch (loginResult.subscriptionStatus)
            {
                case SubscriptionStatus.Pro: _app.PRODUCT_OFFER = "Pro"; break;
                case SubscriptionStatus.Lifetime: _app.PRODUCT_OFFER = "Lifetime"; break;
                default: _app.PRODUCT_OFFER = "Lite"; break;
            }
            _app.SetAvatarCreatorEnabled(loginResult.avatarCreatorSubscriptionStatus);

            Properties.Settings.Default.ImageGenLimit = loginResult.generate_image_max;
            Properties.Settings.Default.ImageGenRemaining = loginResult.generate_image_remaining;
            Properties.Settings.Default.Save();


            if (loginResult.subscriptionStatus == SubscriptionStatus.Pro || loginResult.subscriptionStatus == SubscriptionStatus.Lifetime)
            {
                _app.m_premiumContentEnabled = true;
            }
            else
            {
                _app.m_premiumContentEnabled = false;
            }

            return true;
        }

        public bool ChromaCamLogin()
        {
            // Password login using App.m_login and App.m_password. The SecureString becomes plain
            // text only for the call and is disposed right after, so App.m_password must be set
            // again before another attempt. On failure it picks a localized message by cause,
            // blanks the form and clears the saved user name and password; on success it applies
            // the subscription like the token login. Callers run it on pool threads, so UI work is
            // marshalled.
            App _app = App.Current as App;

            // initialize RalbeRex
            if (_app.m_nxCloud == null)
            {
                _app.m_nxCloud = RalbeRexProxy.CloudProxy.GetInterface();
                if (!Properties.Settings.Default.CloudServerPrefix.Equals(""))
                {
                    _app.m_nxCloud.SetApiPrefix(Properties.Settings.Default.CloudServerPrefix);
                }
            }

            String hardwareID = _app.getSHA512Hash(_app.GetHardwareID(), "MidaVik");

            String errMsg = null;
            String accountErrorDesc = null;
            LoginResult loginResult = new LoginResult();
            bool result = _app.m_nxCloud.Login(hardwareID, _app.m_login, DataProtection.ToInsecureString(_app.m_password), out loginResult, out errMsg, out accountErrorDesc, _app.steamID, _app.STEAM_APP_ID);
            _app.m_password.Dispose();

            _app.m_login_result = loginResult;

            if (!result || loginResult.loginStatus != LoginStatus.Ok)
            {
                System.Resources.ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                string notify_msg;

                // Cause order: a ServerError status shows the no-connection text and logs either a
                // prefix hint or a no-network message depending on NetworkHelper; an activation
                // failure shows its own text; anything else is reported as a wrong password.
                if (loginResult.loginStatus == LoginStatus.ServerError)
                {
                    notify_msg = rm.GetString("NoInternetConnectionDetected");

                    if (NetworkHelper.IsNetworkAvailable())
                    {
                        _app.mLogger?.Log(Severity.err, "Login failed. Please check CloudServerPrefix setting in your app config: " + Properties.Settings.Default.CloudServerPrefix);
                    }
                    else
                    {
                        _app.mLogger?.Log(Severity.err, "Login failed due to no internet connection detected");
                    }
                }
                else if (loginResult.subscriptionStatus == SubscriptionStatus.ActivationFailure)
                {
                    notify_msg = rm.GetString("MilerelActivationFailure");
                }
                else
                {
                    notify_msg = rm.GetString("LoginErrorPassword");
                }

                // Both branches make the same UI changes; the split only decides whether a marshal
                // to the UI thread is needed.
                if (!this.Dispatcher.CheckAccess())
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        tblLoginError.Text = notify_msg;
                        tblLoginError.Visibility = Visibility.Visible;
                        tblOr.Visibility = Visibility.Hidden;
                        txtLoginCtrl.Text = "";
                        pwbPasswordCtrl.Password = "";
                        txtLoginCtrl.Focus();
                    }));
                }
                else
                {
                    tblLoginError.Text = notify_msg;
                    tblLoginError.Visibility = Visibility.Visible;
                    tblOr.Visibility = Visibility.Hidden;
                    txtLoginCtrl.Text = "";
                    pwbPasswordCtrl.Password = "";
                    txtLoginCtrl.Focus();
                }

                // Clearing the stored pair stops the next start from retrying the rejected
                // credentials.
                Properties.Settings.Default.Username = "";
                Properties.Settings.Default.Password = "";
                Properties.Settings.Default.Save();

                return false;
            }

            switch (loginResult.subscriptionStatus)
            {
                case SubscriptionStatus.Pro: _app.PRODUCT_OFFER = "Pro"; break;
                case SubscriptionStatus.Lifetime: _app.PRODUCT_OFFER = "Lifetime"; break;
                default: _app.PRODUCT_OFFER = "Lite"; break;
            }
            _app.SetAvatarCreatorEnabled(loginResult.avatarCreatorSubscriptionStatus);

            Properties.Settings.Default.ImageGenLimit = loginResult.generate_image_max;
            Properties.Settings.Default.ImageGenRemaining = loginResult.generate_image_remaining;
            Properties.Settings.Default.Save();


            if (loginResult.subscriptionStatus == SubscriptionStatus.Pro || loginResult.subscriptionStatus == SubscriptionStatus.Lifetime)
            {
                _app.m_premiumContentEnabled = true;
            }
            else
            {
                _app.m_premiumContentEnabled = false;
            }

            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    tblLoginError.Visibility = Visibility.Hidden;
                }));
            }
            else
            {
                tblLoginError.Visibility = Visibility.Hidden;
            }

            return true;
        }

        public bool GoogleChromaCamLogin(GoogleOAuth.AuthToken tok)
        {
            // Google login against the cloud. With tok null it replays the saved Google user name
            // and refresh token from settings; otherwise it sends the email from
            // GoogleOAuth.GetUserInfo(tok) with tok's refresh token. A failure sets the error text
            // but clears no saved settings.
            App _app = App.Current as App;

            // initialize RalbeRex
            if (_app.m_nxCloud == null)
            {
                _app.m_nxCloud = RalbeRexProxy.CloudProxy.GetInterface();
                if (!Properties.Settings.Default.CloudServerPrefix.Equals(""))
                {
                    _app.m_nxCloud.SetApiPrefix(Properties.Settings.Default.CloudServerPrefix);
                }
            }

            String hardwareID = _app.getSHA512Hash(_app.GetHardwareID(), "MidaVik");

            String errMsg = null;
            String accountErrorDesc = null;
            LoginResult loginResult = new LoginResult();
            bool result;
            if (tok == null)
            {
                result = _app.m_nxCloud.Login(hardwareID, Properties.Settings.Default.GoogleUsername, Properties.Settings.Default.GoogleOAuthRefreshToken, out loginResult, out errMsg, out accountErrorDesc, _app.steamID, _app.STEAM_APP_ID);

            }
            else
            {
                result = _app.m_nxCloud.Login(hardwareID, GoogleOAuth.GetUserInfo(tok).email, tok.refresh_token, out loginResult, out errMsg, out accountErrorDesc, _app.steamID, _app.STEAM_APP_ID);
            }

            _app.m_login_result = loginResult;

            if (!result || loginResult.loginStatus != LoginStatus.Ok)
            {
                System.Resources.ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                string notify_msg;

                if (loginResult.loginStatus == LoginStatus.ServerError)
                {
                    notify_msg = rm.GetString("NoInternetConnectionDetected");

                    if (NetworkHelper.IsNetworkAvailable())
                    {
                        _app.mLogger?.Log(Severity.err, "Login failed. Please check CloudServerPrefix setting in your app config: " + Properties.Settings.Default.CloudServerPrefix);
                    }
                    else
                    {
                        _app.mLogger?.Log(Severity.err, "Login failed due to no internet connection detected");
                    }
                }
                else if (loginResult.httpStatusCode != HttpStatusCode.OK)
                {
                    // A non-OK HTTP status that is not a ServerError is reported as a server
                    // connection problem instead of a credential error.
                    notify_msg = rm.GetString("ProblemConnectingToServer");
                }
                else
                {
                    notify_msg = rm.GetString("LoginErrorPassword");
                }
                if (!this.Dispatcher.CheckAccess())
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        tblLoginError.Text = notify_msg;
                        tblLoginError.Visibility = Visibility.Visible;
                    }));
                }
                else
                {
                    tblLoginError.Text = notify_msg;
                    tblLoginError.Visibility = Visibility.Visible;
                }

                Properties.Settings.Default.Save();

                return false;
            }

            Properties.Settings.Default.ImageGenLimit = loginResult.generate_image_max;
            Properties.Settings.Default.ImageGenRemaining = loginResult.generate_image_remaining;
            Properties.Settings.Default.Save();

            switch (loginResult.subscriptionStatus)
            {
                case SubscriptionStatus.Pro: _app.PRODUCT_OFFER = "Pro"; break;
                case SubscriptionStatus.Lifetime: _app.PRODUCT_OFFER = "Lifetime"; break;
                default: _app.PRODUCT_OFFER = "Lite"; break;
            }
            _app.SetAvatarCreatorEnabled(loginResult.avatarCreatorSubscriptionStatus);

            if (loginResult.subscriptionStatus == SubscriptionStatus.Pro || loginResult.subscriptionStatus == SubscriptionStatus.Lifetime)
            {
                _app.m_premiumContentEnabled = true;
            }
            else
            {
                _app.m_premiumContentEnabled = false;
            }

            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    tblLoginError.Visibility = Visibility.Hidden;
                }));
            }
            else
            {
                tblLoginError.Visibility = Visibility.Hidden;
            }

            return true;
        }

        public bool TwitchChromaCamLogin()
        {
            // Twitch login. The saved OAuth and refresh tokens are joined into one payload with a
            // fixed separator, so tokens "a1" and "r1" give "a1::psy::r1". On success it sets the
            // avatar creator state, the image quota and the premium flag, but not
            // App.PRODUCT_OFFER.
            App _app = App.Current as App;

            // initialize RalbeRex
            if (_app.m_nxCloud == null)
            {
                _app.m_nxCloud = RalbeRexProxy.CloudProxy.GetInterface();
                if (!Properties.Settings.Default.CloudServerPrefix.Equals(""))
                {
                    _app.m_nxCloud.SetApiPrefix(Properties.Settings.Default.CloudServerPrefix);
                }
            }

            String hardwareID = _app.getSHA512Hash(_app.GetHardwareID(), "MidaVik");

            String errMsg = null;
            String accountErrorDesc = null;
            LoginResult loginResult = new LoginResult();

            String twitchLoginPayload = string.Format("{0}::psy::{1}", Properties.Settings.Default.TwitchOauthToken, Properties.Settings.Default.TwitchRefreshToken);
            bool result = _app.m_nxCloud.TwitchLogin(hardwareID, Properties.Settings.Default.TwitchEmail, twitchLoginPayload, out loginResult, out errMsg, out accountErrorDesc, _app.steamID, _app.STEAM_APP_ID);
            _app.m_login_result = loginResult;

            if (!result || loginResult.loginStatus != LoginStatus.Ok)
            {
                System.Resources.ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                string notify_msg;

                if (loginResult.loginStatus == LoginStatus.ServerError)
                {
                    notify_msg = rm.GetString("NoInternetConnectionDetected");

                    if (NetworkHelper.IsNetworkAvailable())
                    {
                        _app.mLogger?.Log(Severity.err, "Login failed. Please check CloudServerPrefix setting in your app config: " + Properties.Settings.Default.CloudServerPrefix);
                    }
                    else
                    {
                        _app.mLogger?.Log(Severity.err, "Login failed due to no internet connection detected");
                    }
                }
                else
                {
                    notify_msg = rm.GetString("LoginErrorPassword");
                }

                if (!this.Dispatcher.CheckAccess())
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        tblLoginError.Text = notify_msg;
                        tblLoginError.Visibility = Visibility.Visible;
                    }));
                }
                else
                {
                    tblLoginError.Text = notify_msg;
                    tblLoginError.Visibility = Visibility.Visible;
                }

                Properties.Settings.Default.Save();

                return false;
            }

            _app.SetAvatarCreatorEnabled(loginResult.avatarCreatorSubscriptionStatus);

            Properties.Settings.Default.ImageGenLimit = loginResult.generate_image_max;
            Properties.Settings.Default.ImageGenRemaining = loginResult.generate_image_remaining;
            Properties.Settings.Default.Save();


            if (loginResult.subscriptionStatus == SubscriptionStatus.Pro || loginResult.subscriptionStatus == SubscriptionStatus.Lifetime)
            {
                _app.m_premiumContentEnabled = true;
            }
            else
            {
                _app.m_premiumContentEnabled = false;
            }

            // Each saved token is replaced only when the server returned a non-blank value, so the
            // next start uses the newest pair; changed skips the settings write when neither came
            // back.
            bool changed = false;

            if (!String.IsNullOrWhiteSpace(loginResult.accessToken))
            {
                Properties.Settings.Default.TwitchOauthToken = loginResult.accessToken;
                changed = true;
            }

            if (!String.IsNullOrWhiteSpace(loginResult.refreshToken))
            {
                Properties.Settings.Default.TwitchRefreshToken = loginResult.refreshToken;
                changed = true;
            }

            if (changed)
            {
                Properties.Settings.Default.Save();
            }

            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    tblLoginError.Visibility = Visibility.Hidden;
                }));
            }
            else
            {
                tblLoginError.Visibility = Visibility.Hidden;
            }

            return true;
        }

        private void btnGoogleLogin_Click(object sender, RoutedEventArgs e)
        {
            //reset error display
            tblLoginError.Visibility = Visibility.Hidden;

            // GoogleOAuth calls onAuthorizeCodeResponse back when the authorization step ends,
            // possibly from another thread.
            GoogleOAuth.Instance.SignIn(onAuthorizeCodeResponse);
        }

        private void onAuthorizeCodeResponse()
        {
            // Re-posts itself to the UI thread when needed, then shows the loader and asks
            // GoogleOAuth for a token. With a token the cloud login runs in a BackgroundWorker;
            // without one the authenticated flag is reset and the failure text is shown.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    onAuthorizeCodeResponse();
                }));
                return;
            }

            grdLoginPanelMain.Visibility = Visibility.Hidden;
            grdLoadingPanel.Visibility = Visibility.Visible;

            App _app = App.Current as App;
            _app.PostMetric("ChromaCam Google Sign In", null);
            App.bringToFront("ChromaCam");

            GoogleOAuth.AuthToken auth_token = GoogleOAuth.Instance.GetOAuthToken();
            if (auth_token != null)
            {
                BackgroundWorker p = new BackgroundWorker();
                // DoWork runs on a pool thread; an exception here arrives as ew.Error in
                // RunWorkerCompleted, which runs on the UI thread because the worker was started
                // there, so that handler can touch tblLoginError directly.
                p.DoWork += (object sender, DoWorkEventArgs e) =>
                {
                    GoogleSignInSuccess(auth_token);
                    // The redirect listener is cleared only after the sign-in call returns; if
                    // that call throws, this line does not run.
                    GoogleOAuth.Instance.ClearRedirectListener();
                };

                p.RunWorkerCompleted += (object obj, RunWorkerCompletedEventArgs ew) =>
                {
                    if (ew.Error != null)
                    {
                        SignInFailure();

                        System.Resources.ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                        tblLoginError.Text = rm.GetString("GoogleSignInFail");
                        tblLoginError.Visibility = Visibility.Visible;

                        App app = App.Current as App;
                        app.getControlPanel().WriteLog(string.Format("Error on Google Login with message: {0}", ew.Error.Message), Severity.err);
                    }
                };

                p.RunWorkerAsync();
            }
            else
            {
                GoogleOAuth.Instance.ResetAuthenticatedFlag();
                SignInFailure();

                System.Resources.ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                tblLoginError.Text = rm.GetString("GoogleSignInFail");
                tblLoginError.Visibility = Visibility.Visible;
            }
        }

        private void TwitchLoginButton_Click(object sender, RoutedEventArgs e)
        {
            // Loads the Twitch authorization page in the OAuth browser and swaps the main grid for
            // that window; the result page is parsed in
            // mTransparentWebBrowser_OnDocumentCompleted.
            String target_uri = TwitchOAuth.GetAuthorizationURL();

            SetUri(target_uri);

            grdLoginPanelMain.Visibility = Visibility.Hidden;
            OAuthLoginWindow.Visibility = Visibility.Visible;
        }

        private void btnSignup_Click(object sender, RoutedEventArgs e)
        {
            // Builds the registration URL from CloudServerPrefix plus api/register, the saved
            // culture and a ui flag; for culture de-DE the query part is "?lang=de-DE&ui=v4". The
            // page loads in the registration browser, whose injected script captures the typed
            // email and password.
            string target_uri = Properties.Settings.Default.CloudServerPrefix;
            target_uri += @"api/register";

            target_uri += "?lang=" + Properties.Settings.Default.Culture;
            target_uri += "&ui=v4";

            SetRegistrationUri(target_uri);

            (Application.Current as App).PostMetric("ChromaCam Milerel Sign Up", null);

            grdLoginPanelMain.Visibility = Visibility.Hidden;
            grdMilerelRegistrationWindow.Visibility = Visibility.Visible;
        }

        private void btnGoBack_Click(object sender, RoutedEventArgs e)
        {
            // Clears cookies in both browsers so the next attempt starts without a session;
            // outside the LMI version it also returns to the main login grid, while in the LMI
            // version the OAuth window stays in front.
            if (mTransparentWebBrowser != null)
            {
                mTransparentWebBrowser.clearCookies();
            }

            if (mRegistrationWebBrowser != null)
            {
                mRegistrationWebBrowser.clearCookies();
            }

            if (!(Application.Current as App).IsLMIVersion())
            {
                this.grdLoginPanelMain.Visibility = Visibility.Visible;
                this.OAuthLoginWindow.Visibility = Visibility.Hidden;
                this.grdMilerelRegistrationWindow.Visibility = Visibility.Hidden;
            }
        }

        private async void mTransparentWebBrowser_OnDocumentCompleted(object sender, EventArgs e)
        {
            // Parses pages loaded in the OAuth browser, skipping file pages. A body containing
            // SUCCESS or FAILURE is handled as a Twitch result; otherwise a body starting with
            // Success is handled as a Google response whose authorization code follows the first
            // equals sign.
            try
            {
                WebView2 web_browser = (WebView2)sender;
                if (web_browser == null)
                {
                    return;
                }

                if (!web_browser.Source.IsFile)
                {
                    bool TwitchHandle = false;
                    string jsresponse_xml = null;

                    // ExecuteScriptAsync returns JSON, so a missing body arrives as the literal
                    // null and ends the handler.
                    jsresponse_xml = await web_browser.ExecuteScriptAsync("document.body.innerHTML");
                    if (jsresponse_xml == "null")
                    {
                        return;
                    }
                    string xml = JsonConvert.DeserializeObject(jsresponse_xml).ToString();

                    if (xml.Contains("SUCCESS"))
                    {
                        if (xml.Contains("<access_token"))
                        {
                            // Split-based extraction: for a body containing
                            // "<access_token>A</access_token><refresh_token>R</refresh_token><email>E</email>",
                            // the first split keeps what follows the access tag and A, R and E are
                            // cut from that remainder, so the refresh token and email must come
                            // after the access token.
                            xml = xml.Split(new string[] { "<access_token>" }, StringSplitOptions.None)[1];
                            string oauth_token = xml.Split(new string[] { "</access_token>" }, StringSplitOptions.None)[0];
                            string refresh_token = xml.Split(new string[] { "<refresh_token>" }, StringSplitOptions.None)[1];
                            refresh_token = refresh_token.Split(new string[] { "</refresh_token>" }, StringSplitOptions.None)[0];
                            string email = xml.Split(new string[] { "<email>" }, StringSplitOptions.None)[1].Split(new string[] { "</email>" }, StringSplitOptions.None)[0];

                            TwitchOAuth.SetLogin(email, oauth_token, refresh_token);

                            mTransparentWebBrowser.clearCookies();
                            TwitchSignInSuccess();
                        }

                        // Set even when SUCCESS arrives without an access_token tag, so such a
                        // page neither logs in nor falls through to the Google check.
                        TwitchHandle = true;
                    }
                    else if (xml.Contains("FAILURE"))
                    {
                        // Only the two known message codes replace the error text; any other
                        // message keeps the text already there when SignInFailure brings the form
                        // back.
                        xml = xml.Split(new string[] { "<message>" }, StringSplitOptions.None)[1];
                        string msg = xml.Split(new string[] { "</message>" }, StringSplitOptions.None)[0];

                        if (msg == "access_token_failed")
                        {
                            tblLoginError.Text = "There was a problem authenticating your account.\nerr:access_token_failed";
                        }
                        else if (msg == "access_denied")
                        {
                            tblLoginError.Text = "User denied access.\nerr:access_denied";
                        }

                        SignInFailure();
                        TwitchHandle = true;
                    }

                    if (!TwitchHandle)
                    {
                        string title = await web_browser.ExecuteScriptAsync("document.title");
                        string responseString = JsonConvert.DeserializeObject(jsresponse_xml).ToString();

                        // Example: a body "Success code=abc" splits at '=' into "Success code" and
                        // "abc", so "abc" is handed to GoogleOAuth; anything after a second '=' is
                        // dropped.
                        if (responseString.StartsWith("Success"))
                        {
                            // This is a special case.  In cases like this the provider (google in this case) returns a title with
                            // details of the request.   The user's browser has been partially loaded at this point with the response 
                            // in the title.   In addition a RedirectUriListener was opened by this app to listen for the request and
                            // given it is buried deep in the browser thread this was designed to gracefuly pick-up the requests when
                            // the provider fails to invoke a redirect.

                            // Extract the code param
                            string code = responseString.Split(new char[] { '=' })[1];
                            // Tell GoogleOAuth that this code is valid
                            GoogleOAuth.Instance.SetAuthorizationCode(code);
                            // Retrieve an IOAuth.Token from Google
                            GoogleOAuth.AuthToken auth_token = GoogleOAuth.Instance.GetOAuthToken();

                            if (auth_token != null)
                            {
                                // When we get a token we are done.
                                GoogleSignInSuccess(auth_token);
                            }
                            else
                            {
                                System.Resources.ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                                tblLoginError.Text = rm.GetString("GoogleSignInFail");

                                SignInFailure();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private Dictionary<string, string> ParseFragment(string queryString, char[] delimeters)
        {
            // Splits queryString on the given delimiters, skipping empty parts, and maps each name
            // to the text after its first '='; "a=1&b=2" with '&' gives a=1 and b=2.
            // Dictionary.Add throws on a repeated name, and a part without '=' throws
            // IndexOutOfRangeException.
            Dictionary<string, string> query = new Dictionary<string, string>();

            foreach (string part in queryString.Split(delimeters, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = part.Split(new char[] { '=' });
                query.Add(pair[0], pair[1]);
            }
            return query;
        }

        private void SetUri(string uri)
        {
            // Used as a catch-all.   If you point WebBrowser to same source it seems to ignore. 
            // Take page to blank first so it has to reload.
            mTransparentWebBrowser.Source = "";
            mTransparentWebBrowser.Source = uri;
        }

        private void SetRegistrationUri(string uri)
        {
            // Used as a catch-all.   If you point WebBrowser to same source it seems to ignore. 
            // Take page to blank first so it has to reload.
            mRegistrationWebBrowser.Source = "";
            mRegistrationWebBrowser.Source = uri;
        }

        private bool UserExists(string email, RalbeRex.AccountType accountType, RalbeRex.CallerAuthentication callerAuth)
        {
            // Returns true only when the existence call succeeds and its exists flag is set, so a
            // failed call reads the same as no account.
            bool accountExists = false;
            App _app = (App)App.Current;
            EmailExistsResult emailExistsResult = new EmailExistsResult();

            if (_app.m_nxCloud.CheckIfEmailAddressExists(email, callerAuth, out emailExistsResult) && emailExistsResult.exists)
            {
                accountExists = true;
            }

            return accountExists;
        }

        private bool GoogleUserExists(string email, string auth_token)
        {
            // Passes the given token as the caller's Google token; GoogleSignInSuccess passes the
            // refresh token here.
            RalbeRex.CallerAuthentication callerAuth = new RalbeRex.CallerAuthentication();
            callerAuth.googleToken = auth_token;
            return UserExists(email,AccountType.Google, callerAuth);
        }

        private bool MilerelUserExists(string email)
        {
            RalbeRex.CallerAuthentication callerAuth = new RalbeRex.CallerAuthentication();
            // A Milerel account check carries no Google token.
            callerAuth.googleToken = null;
            return UserExists(email, AccountType.Milerel, callerAuth);
        }

        private void ShowG2MWarningMessage(string message, bool isShowMessage)
        {
            // Only records the warning text and its show flag on the App; nothing in this window
            // displays it.
            App _app = App.Current as App;

            _app.m_G2MWarningMsg = message;
            _app.m_showWarningDialog = isShowMessage;
        }

        private void G2MSignInSuccess(bool isFirstTime)
        {
            // Finishes a G2M sign-in by validating the license. HTTP 200 with pro features enables
            // premium and sets "Pro"; 200 without them, 403 and any other status keep "Lite" and
            // record a warning; 401 reopens the OAuth page and returns before any setting changes.
            // Otherwise the flags are set so the next start takes the G2M path, and the control
            // panel opens.
            App _app = App.Current as App;

            bool hasProFeatures = false;
            // LicenseValidate fills hasProFeatures through ref and reports the outcome as an HTTP
            // status.
            HttpStatusCode validateLicenseStatus = G2MOAuth.Instance.LicenseValidate(ref hasProFeatures);

            _app.PRODUCT_OFFER = "Lite";

            switch (validateLicenseStatus)
            {
                case HttpStatusCode.OK:
                    if (hasProFeatures)
                    {
                        _app.m_premiumContentEnabled = true;
                        _app.PRODUCT_OFFER = "Pro";
                    }
                    else
                    {
                        _app.m_premiumContentEnabled = false;
                        this.ShowG2MWarningMessage("ChromaCam Pro features are disabled. Please contact your GoToMeeting admin for help.", isFirstTime);
                    }
                    break;
                case HttpStatusCode.Unauthorized:
                    btnG2MLogin_Click(null, null);
                    return;
                case HttpStatusCode.Forbidden:
                    _app.m_premiumContentEnabled = false;
                    this.ShowG2MWarningMessage("ChromaCam Pro features are disabled. Please contact your GoToMeeting admin for help with your license.", isFirstTime);
                    break;
                default:
                    _app.m_premiumContentEnabled = false;
                    // Unlike the 200 and 403 cases, any other status records the warning with its
                    // show flag off, whatever isFirstTime is.
                    this.ShowG2MWarningMessage("ChromaCam Pro features are disabled. Please contact your GoToMeeting admin for help with your license.", false);
                    break;
            }

            Properties.Settings.Default.LoggedInSuccessfully = true;
            Properties.Settings.Default.TwitchLogin = false;
            Properties.Settings.Default.GoogleLogin = false;
            Properties.Settings.Default.G2MLogin = true;
            Properties.Settings.Default.Save();

            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _app.LoadControlPanel();
                    Close();
                }));
            }
            else
            {
                _app.LoadControlPanel();
                Close();
            }
        }

        private void TwitchSignInSuccess()
        {
            // Runs the Twitch cloud login; on success it marks Twitch as the remembered provider,
            // sets the App login to the saved Twitch email and opens the control panel, otherwise
            // it returns to the login form through SignInRefresh.
            App _app = App.Current as App;

            if (TwitchChromaCamLogin())
            {
                Properties.Settings.Default.LoggedInSuccessfully = true;
                Properties.Settings.Default.TwitchLogin = true;
                Properties.Settings.Default.GoogleLogin = false;
                Properties.Settings.Default.G2MLogin = false;
                Properties.Settings.Default.IsAzureLogin = false;
                Properties.Settings.Default.Save();

                _app.m_login = Properties.Settings.Default.TwitchEmail;

                if (!this.Dispatcher.CheckAccess())
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _app.LoadControlPanel();
                        Close();
                    }));
                }
                else
                {
                    _app.LoadControlPanel();
                    Close();
                }
                ValidateLimitedActiveSession();
            }
            else
            {
                SignInRefresh();
            }
        }

        private void GoogleSignInSuccess(GoogleOAuth.AuthToken auth_token)
        {
            // Two modes. With a null token it replays saved Google credentials, as the automatic
            // login in Window_Loaded does. With a token it fetches the user's profile and logs in;
            // if that fails and no account exists for the email, it registers one with the refresh
            // token and calls itself again with the same token.
            App _app = App.Current as App;

            if (auth_token == null)
            {
                if (GoogleChromaCamLogin(auth_token))
                {
                    Properties.Settings.Default.LoggedInSuccessfully = true;
                    Properties.Settings.Default.TwitchLogin = false;
                    Properties.Settings.Default.GoogleLogin = true;
                    Properties.Settings.Default.G2MLogin = false;
                    Properties.Settings.Default.IsAzureLogin = false;
                    Properties.Settings.Default.Save();

                    _app.m_login = Properties.Settings.Default.GoogleUsername;

                    if (!this.Dispatcher.CheckAccess())
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            _app.LoadControlPanel();
                            Close();
                        }));
                    }
                    else
                    {
                        _app.LoadControlPanel();
                        Close();
                    }
                    ValidateLimitedActiveSession();
                }
                else
                {
                    SignInRefresh();
                }
                return;
            }

            GoogleOAuth.UserInfo userInfo = GoogleOAuth.GetUserInfo(auth_token);
            if (userInfo != null)
            {
                if (GoogleChromaCamLogin(auth_token))
                {
                    Properties.Settings.Default.LoggedInSuccessfully = true;
                    Properties.Settings.Default.GoogleUsername = userInfo.email;
                    Properties.Settings.Default.GoogleLogin = true;
                    Properties.Settings.Default.TwitchLogin = false;
                    Properties.Settings.Default.IsAzureLogin = false;
                    Properties.Settings.Default.G2MLogin = false;
                    Properties.Settings.Default.Save();

                    _app.m_login = Properties.Settings.Default.GoogleUsername;

                    if (!this.Dispatcher.CheckAccess())
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            _app.LoadControlPanel();
                            Close();
                        }));
                    }
                    else
                    {
                        _app.LoadControlPanel();
                        Close();
                    }
                    ValidateLimitedActiveSession();
                }
                else
                {
                    if (!GoogleUserExists(userInfo.email, auth_token.refresh_token))
                    {
                        string errMsg = null;
                        RegisterResult registerResult = new RegisterResult();
                        // Registration sends the raw hardware ID, not the hashed one the login
                        // calls use, and passes the refresh token in both credential positions.
                        bool result = _app.m_nxCloud.Register(_app.GetHardwareID(), userInfo.given_name, userInfo.family_name, userInfo.email, auth_token.refresh_token, auth_token.refresh_token, AccountType.Google, out registerResult, out errMsg);
                        if (result && registerResult.registerStatus == RegisterStatus.Ok && string.IsNullOrEmpty(errMsg))
                        {
                            // The recursive call repeats the whole token path against the newly
                            // registered account.
                            GoogleSignInSuccess(auth_token);
                            return;
                        }
                    }
                    SignInFailure();
                }
            }
            else
            {
                System.Resources.ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                if (!this.Dispatcher.CheckAccess())
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        tblLoginError.Text = rm.GetString("GoogleSignInFail");
                    }));
                }
                else
                {
                    tblLoginError.Text = rm.GetString("GoogleSignInFail");
                }

                SignInFailure();
            }
        }

        private void SignInFailure()
        {
            // Returns to the password form after a failed provider login: marshals itself to the
            // UI thread, clears the OAuth browser's cookies, hides the loader and both web panels,
            // and forces the window visible even if the App started hidden.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SignInFailure();
                }));
                return;
            }

            // clearCookies must be called on an event loop where web_browser.IsBusy == false.
            mTransparentWebBrowser.clearCookies();
            mTransparentWebBrowser.returnToMilerelLogin();

            grdLoginPanelMain.Visibility = Visibility.Visible;
            grdLoadingPanel.Visibility = Visibility.Hidden;
            OAuthLoginWindow.Visibility = Visibility.Hidden;
            grdMilerelRegistrationWindow.Visibility = Visibility.Hidden;

            Visibility = Visibility.Visible;
        }

        private void SignInRefresh()
        {
            // Like SignInFailure but leaves cookies and the window's own visibility alone and puts
            // the reverify text into the error block; in the LMI version it hides the main grid
            // and reopens the G2M OAuth page instead.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SignInRefresh();
                }));
                return;
            }
            mTransparentWebBrowser.returnToMilerelLogin();

            grdLoginPanelMain.Visibility = Visibility.Visible;
            OAuthLoginWindow.Visibility = Visibility.Hidden;
            grdMilerelRegistrationWindow.Visibility = Visibility.Hidden;
            grdLoadingPanel.Visibility = Visibility.Hidden;

            if (((Application.Current as App).IsLMIVersion()))
            {
                grdLoginPanelMain.Visibility = Visibility.Hidden;
                btnG2MLogin_Click(null, null);
            }

            System.Resources.ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            tblLoginError.Text = rm.GetString("GoogleReverifyFailure");
        }

        private void RegistrationSuccess(string user_name)
        {
            // Marshals to the UI thread, leaves the registration browser for the login form with
            // the user name filled in, and shows the activation text in the error block.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    RegistrationSuccess(user_name);
                }));
                return;
            }

            mRegistrationWebBrowser.returnToMilerelLogin();

            grdLoginPanelMain.Visibility = Visibility.Visible;
            OAuthLoginWindow.Visibility = Visibility.Hidden;
            grdMilerelRegistrationWindow.Visibility = Visibility.Hidden;

            txtLoginCtrl.Text = user_name;

            tblLoginError.Visibility = Visibility.Visible;
            System.Resources.ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            tblLoginError.Text = rm.GetString("MilerelActivationFailure");
        }

        private void btnG2MLogin_Click(object sender, RoutedEventArgs e)
        {
            // Opens the G2M authorization page in the OAuth browser with cookie persistence
            // suppressed; both branches do the same work. isTryLoginLMI is set before the marshal,
            // so the last step of Window_Loaded sees it even when this is called from a pool
            // thread.
            this.isTryLoginLMI = true;
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    {
                        mTransparentWebBrowser.SuppressCookiePersistence();
                        String target_uri = G2MOAuth.Instance.GetAuthorizationURL();
                        SetUri(target_uri);

                        grdLoginPanelMain.Visibility = Visibility.Hidden;
                        grdLoadingPanel.Visibility = Visibility.Hidden;
                        OAuthLoginWindow.Visibility = Visibility.Visible;
                    }
                }));
                return;
            }

            mTransparentWebBrowser.SuppressCookiePersistence();
            String target_uri2 = G2MOAuth.Instance.GetAuthorizationURL();
            SetUri(target_uri2);

            grdLoginPanelMain.Visibility = Visibility.Hidden;
            grdLoadingPanel.Visibility = Visibility.Hidden;
            OAuthLoginWindow.Visibility = Visibility.Visible;
        }

        
        public void ValidateLimitedActiveSession()
        {
            // Starts the heartbeat timer after a successful login, except in the LMI version; the
            // timer is created on first use and later calls only enable it again. Callers invoke
            // it from both UI and pool threads.
            App _app = App.Current as App;

            if (_app.IsLMIVersion())
            {
                return;
            }

            if (_app.m_heartbeatTimer == null)
            {
                _app.InitHeartbeatTimer();
            }

            _app.m_heartbeatTimer.Enabled = true;
        }

        private void hpStartWithSystem_Click(object sender, RoutedEventArgs e)
        {
            // Flips AutoStart, whose setter saves the setting and updates the startup
            // registration.
            AutoStart = !AutoStart;
        }

        private void RememberMeButton_Click(object sender, RoutedEventArgs e)
        {
            // Flips the RememberPassword setting and saves it at once.
            Properties.Settings.Default.RememberPassword = !Properties.Settings.Default.RememberPassword;
            Properties.Settings.Default.Save();
        }

        private void txtLoginCtrl_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same rule as in PasswordChanged, rerun when the user name changes.
            EnableLogin = txtLoginCtrl != null && pwbPasswordCtrl != null && pwbPasswordCtrl.SecurePassword.Length != 0 && txtLoginCtrl.Text.Length != 0;
        }

        private void btnOpenAppOnStartup_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton toggleButton = sender as ToggleButton;
            if (toggleButton == null)
                return;
            // IsChecked is nullable; comparing with true maps an indeterminate toggle to false.
            AutoStart = toggleButton.IsChecked == true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Records the window's last position in settings for SetPanelPosition to restore on a
            // later start.
            Properties.Settings.Default.LoginPanelTop = Top;
            Properties.Settings.Default.LoginPanelLeft = Left;
        }

        private void BtnAzureLogin_Click(object sender, RoutedEventArgs e)
        {
            // Clears any earlier error, then starts the Azure sign-in with AzureLoginAction as the
            // completion callback.
            tblLoginError.Visibility = Visibility.Hidden;
            AzureOAuth.Instance.SignIn(AzureLoginAction);
        }

        private void AzureLoginAction()
        {
            // Invoke blocks the calling thread until the window is restored and the loader shown;
            // the account work then moves to a task so the UI thread is not held during network
            // calls.
            this.Dispatcher.Invoke(() =>
            {
                this.WindowState = WindowState.Normal;
                grdLoginPanelMain.Visibility = Visibility.Hidden;
                grdLoadingPanel.Visibility = Visibility.Visible;
                Task.Factory.StartNew(() => {AzureSignInSuccess();});
            });
        }
        private void AzureSignInSuccess()
        {
            // Runs off the UI thread. If no account exists for the saved Azure email, one is
            // registered first with the saved access token, and a failed registration returns to
            // the form with the Azure error text. Then AzureLogin signs in, and on success the
            // flags make Azure the remembered provider.
            App _app = App.Current as App;
            this.Dispatcher.Invoke(new Action(() =>
             {
                 OAuthLoginWindow.Visibility = Visibility.Hidden;

             }));
            // Passes an empty caller authentication; since UserExists treats a failed check as a
            // missing account, a lookup error also leads to a registration attempt.
            if (!UserExists(Properties.Settings.Default.AzureEmail, AccountType.Microsoft, new RalbeRex.CallerAuthentication()))
            {
                if  (_app != null) _app.mLogger.Log(Severity.rqt, "Azure login Register user :" + Properties.Settings.Default.AzureEmail);
                string error_msg = null;
                RegisterResult registerResult = new RegisterResult();
                bool result = _app.m_nxCloud.Register(_app.GetUuid(),
                    Properties.Settings.Default.AzureGivenName,
                    Properties.Settings.Default.AzureFamilyName,
                    Properties.Settings.Default.AzureEmail,
                    Properties.Settings.Default.AzureAccrssToken,
                    Properties.Settings.Default.AzureAccrssToken,
                    AccountType.Microsoft, out registerResult, out error_msg);
                if (result && registerResult.registerStatus == RegisterStatus.Ok && string.IsNullOrEmpty(error_msg))
                {
                    if (_app != null) _app.mLogger.Log(Severity.rqt, "Azure login Register user succeed");
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if  (_app != null) _app.mLogger.Log(Severity.rqt, "Azure login Register user failed");
                        SignInRefresh();
                        System.Resources.ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                        tblLoginError.Text = rm.GetString("AzureSignInFail");
                    }));
                    return;
                }
            }

            // AzureLogin itself opens the control panel and starts the heartbeat; this branch only
            // records the remembered provider and the App login.
            if (AzureLogin())
            {
                Properties.Settings.Default.LoggedInSuccessfully = true;
                Properties.Settings.Default.IsAzureLogin = true;
                Properties.Settings.Default.TwitchLogin = false;
                Properties.Settings.Default.GoogleLogin = false;
                Properties.Settings.Default.G2MLogin = false;
                Properties.Settings.Default.Save();

                _app.m_login = Properties.Settings.Default.AzureEmail;
            }
            else
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    SignInRefresh();

                    System.Resources.ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                    tblLoginError.Text = rm.GetString("AzureSignInFail");
                }));
            }
        }

        private bool AzureLogin()
        {
            // Requires a saved Azure email and access token, returning false without any call
            // otherwise. The third out value from the cloud call is stored as AzureAuthToken and
            // sent back on the next login, and a failed login clears that setting in memory. On
            // success it applies the subscription like the other logins and closes this window for
            // the control panel.
            App _app = App.Current as App;
            if (_app != null) _app.mLogger.Log(Severity.rqt, "Azure login start login to milerelinc.com ");
            if (!string.IsNullOrEmpty(Properties.Settings.Default.AzureEmail)
                && !string.IsNullOrEmpty(Properties.Settings.Default.AzureAccrssToken))
            {
                String error_msg = null;
                String accountErrorDesc = null;
                LoginResult loginResult = new LoginResult();
                loginResult.loginStatus = RalbeRex.LoginStatus.ActiveSessionLimitReached;
                loginResult.subscriptionStatus = RalbeRex.SubscriptionStatus.Free;

                bool result = _app.m_nxCloud.AzureLogin(_app.GetUuid(), Properties.Settings.Default.AzureEmail, Properties.Settings.Default.AzureAccrssToken, Properties.Settings.Default.AzureAuthToken, out loginResult, out error_msg, out accountErrorDesc, _app.steamID, _app.STEAM_APP_ID);
                if (!result || loginResult.loginStatus != LoginStatus.Ok)
                {
                    if (_app != null) _app.mLogger.Log(Severity.rqt, "Azure login  login to milerelinc.com failed");
                    Properties.Settings.Default.AzureAuthToken = null;
                    return false;
                }
                else
                {
                    if (_app != null) _app.mLogger.Log(Severity.rqt, "Azure login  login to milerelinc.com succeed");
                }

                Properties.Settings.Default.AzureAuthToken = accountErrorDesc;
                Properties.Settings.Default.Save();

                _app.m_login = Properties.Settings.Default.AzureEmail;
                _app.m_login_result = loginResult;

                switch (loginResult.subscriptionStatus)
                {
                    case SubscriptionStatus.Pro: _app.PRODUCT_OFFER = "Pro"; break;
                    case SubscriptionStatus.Lifetime: _app.PRODUCT_OFFER = "Lifetime"; break;
                    default: _app.PRODUCT_OFFER = "Lite"; break;
                }
                _app.SetAvatarCreatorEnabled(loginResult.avatarCreatorSubscriptionStatus);

                if (loginResult.subscriptionStatus == SubscriptionStatus.Pro || loginResult.subscriptionStatus == SubscriptionStatus.Lifetime)
                {
                    _app.m_premiumContentEnabled = true;
                }
                else
                {
                    _app.m_premiumContentEnabled = false;
                }

                if (!this.Dispatcher.CheckAccess())
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        tblLoginError.Visibility = Visibility.Hidden;
                    }));
                }
                else
                {
                    tblLoginError.Visibility = Visibility.Hidden;
                }

                if (!this.Dispatcher.CheckAccess())
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _app.LoadControlPanel();
                        Close();
                    }));
                }
                else
                {
                    _app.LoadControlPanel();
                    Close();
                }
                ValidateLimitedActiveSession();
                return true;
            }
            return false;
        }
    }
}
