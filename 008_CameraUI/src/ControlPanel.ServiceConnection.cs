/*
 * Keeps the control panel in step with a local background service that it reaches over a Thrift
 * socket on localhost. Connect builds the socket, transport, protocol and client under
 * connectedLock, cleanUpThrift tears them down, and Disconnect tears down, stops the timers and
 * starts reconnecting through establishConnection. Once connected, PostConnect and
 * EnableControlPanel push the saved settings to the service and restore the last chosen mode.
 * Polling through GetCameraStatus compares each reading with the previous one, kept in
 * wasConnected and wasCameraOpened, so messages appear only when a state changes. A repeating
 * timer posts usage metrics, and the splash screen handlers keep the collection, the saved
 * settings and the service path in agreement.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using psy;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace CameraUI
{
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Get camera connecting status
        /// </summary>
        private void GetCameraStatus()
        {
            // Connected and opened start as true, so that if the wrapped calls never assign them
            // no disconnect or camera error is raised from a failed query alone.
            bool isConnected = true;
            bool isOpened = true;
            bool isObsConnected = false;
            bool isNotSupportTransparent = false;

            // The four queries run in one wrapped lambda; if one throws, the ones after it are
            // skipped and their variables keep the starting values above.
            ErrorHandledClientCall(() =>
            {
                isConnected = client.IsCameraConnected();
                isOpened = client.IsCameraOpened();
                isObsConnected = client.IsObsAppConnected();
                isNotSupportTransparent = client.IsShowNoSupportTransparentWarning();
            });

            // Show error disconnected message
            if (!isConnected && wasConnected)
            {
                // Shown only on the connected-to-disconnected edge, so repeated polls while
                // disconnected do not show the message again.
                ShowDisplayMessage(ImageStatus.ERROR_DISCONNECTED);
            }
            else if (isConnected && !wasConnected && _curImageStatus == ImageStatus.ERROR_DISCONNECTED)
            {
                // Hidden only when the message now on screen is the disconnect one, so
                // reconnecting does not clear an unrelated message.
                HideDisplayMessage();
            }
            // Stores this reading so the next poll can detect the next transition.
            wasConnected = isConnected;

            // Each of these three marshals itself onto the UI thread, so GetCameraStatus can be
            // called from any thread.
            UpdateCameraOpenedStatus(isOpened);
            UpdateObsConnected(isObsConnected);
            WarningNotSupportTransparent(isNotSupportTransparent);
        }

        private void UpdateCameraOpenedStatus(bool isOpened)
        {
            // Called off the UI thread, it re-posts itself through the Dispatcher with the same
            // argument and returns; the body below runs only on the UI thread.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    UpdateCameraOpenedStatus(isOpened);
                }));

                return;
            }


            // Don't show the message when control panel minimized
            if (WindowState != WindowState.Minimized)
            {
                // Both branches, and the assignment to wasCameraOpened, run only when the window
                // is not minimized, so a change seen while minimized is still treated as a
                // transition on the first poll after the window is restored.
                if (!isOpened && wasCameraOpened)
                {
                    // As COM maybe in process of switching, only show message after waiting for 2 seconds
                    Thread checkWasCameraOpenedThread = new Thread(() =>
                    {
                        // wasCameraOpened is set to false at once below, and a poll that sees the
                        // camera open again within these 2000 ms sets it back to true. After the
                        // wait the check then fails and no message is shown. The check reads the
                        // field from this background thread.
                        Thread.Sleep(2000);
                        if (!wasCameraOpened)
                        {
                            ErrorHandledClientCall(() =>
                            {
                                // The name of the process holding the camera is kept in a field
                                // and passed into the error message. It stays as it was if the
                                // call fails.
                                processUsingCamera = client.GetProcessUsingCamera();
                            });
                            ShowCameraErrorMessage(processUsingCamera);
                        }
                    });

                    checkWasCameraOpenedThread.Start();
                }
                else if (isOpened && !wasCameraOpened)
                {
                    // Clears the process name kept from the last failure before the error message
                    // is closed.
                    processUsingCamera = "";
                    CloseCameraErrorMessage();
                }
                wasCameraOpened = isOpened;
            }
        }

        private void UpdateObsConnected(bool isConnected)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    UpdateObsConnected(isConnected);
                }));

                return;
            }

            // Registration is sticky: needShowObsDialog stays true until the dialog is actually
            // shown, so a connection seen while minimized is shown after the window is restored.
            if (Properties.Settings.Default.ShowObsMessage && isConnected)
            {
                mLogger.Log(Severity.NOTICE, "OBS dialog registered to show");
                needShowObsDialog = true;
            }

            // Don't show the message when control panel minimized
            if (WindowState != WindowState.Minimized && needShowObsDialog)
            {
                mLogger.Log(Severity.NOTICE, "Showing OBS dialog");
                // The flag is cleared before ShowObsMessage runs, so each registration leads to
                // one dialog.
                needShowObsDialog = false;
                ShowObsMessage();
                mLogger.Log(Severity.NOTICE, "Closed OBS dialog");
            }
        }

        private void WarningNotSupportTransparent(bool isNotSupport)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    WarningNotSupportTransparent(isNotSupport);
                }));

                return;
            }

            // Don't show the message when control panel minimized
            if (isNotSupport && IsTransparentBackground() && WindowState != WindowState.Minimized)
            {
                // Starts empty, so the warning still appears, with an empty name, if the service
                // call fails.
                string appName = "";
                ErrorHandledClientCall(() =>
                {
                    appName = client.GetCallingExe();
                });
                ShowTransparentWarningMessage(appName);
            }
        }

        private bool IsTransparentBackground()
        {
            // Compares by position only: the theme at index 1 of ThemesCollection counts as the
            // transparent background.
            return CurrTheme != null && ThemesCollection.IndexOf(CurrTheme) == 1;
        }

        /// <summary>
        /// Picks the index used as the first background by collection size: with 10 themes it gives
        /// 4, with 3 it gives 1, and with 1 or 0 it gives 0.
        /// </summary>
        private int GetFirstBackgroundIndex()
        {
            if (ThemesCollection.Count > 4)
                return 4;
            else if (ThemesCollection.Count > 1)
                return 1;

            return 0;
        }

        private void cleanUpThrift()
        {
            // The client and protocol references are dropped first, then the transport is closed,
            // disposed and nulled. This lets Connect build a fresh chain on its next attempt.
            client = null;

            protocol = null;

            if (transport != null)
            {
                transport.Close();
                transport.Dispose();
                transport = null;
            }
        }

        private void btnSplashScreenSelect_Click(object sender, MouseButtonEventArgs e)
        {
            // A null event argument means a call from code, such as from the delete handler,
            // rather than a mouse click. This decides between sending a remote update and
            // scrolling the item into view.
            ThemeButton backBoard = sender as ThemeButton;
            int index = SplashScreenCollection.IndexOf(backBoard);
            // Without the custom background feature, only the item at index 1 can be selected; any
            // other index opens the upgrade flow instead.
            if (!IsFeatureEnabled(ElroRia.PremiumFeatures.CUSTOM_BACKGROUND) && index != 1)
            {
                (Application.Current as App).PostMetric("ChromaCam Upgrade Popup");
                btnGetFullVersion_Click(null, null);
                return;
            }
            SelectSplashScreenButton(backBoard);

            if (e != null)
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.SelectSplashScreen, index);

            if (e == null)
            {
                // For selections made from code, the matching list item container is looked up and
                // scrolled into view; it can be null if that item has no generated container.
                FrameworkElement listboxItem = SplashScreenCollectionView.ItemContainerGenerator.ContainerFromItem(backBoard) as FrameworkElement;
                if (listboxItem != null)
                {
                    listboxItem.BringIntoView();
                }
            }
        }

        private void btnSplashScreenDelete_Click(object sender, RoutedEventArgs e)
        {
            ResourceManager resourceManager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            if (resourceManager == null)
            {
                return;
            }
            // Nothing is changed unless the user confirms with Yes.
            System.Windows.Forms.DialogResult delDialogResult = ChromaCamMessageBox.Show(this, resourceManager.GetString("delete_slides_confirm"), "ChromaCam", MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (delDialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    // The item is taken from the clicked button's DataContext, not from sender,
                    // because the delete button sits inside the item template.
                    ThemeButton theme = (sender as System.Windows.Controls.Button).DataContext as ThemeButton;
                    // The index is read before removal; it is sent to the remote side and compared
                    // with the saved current index below.
                    int index = SplashScreenCollection.IndexOf(theme);

                    if (e != null)
                        remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.DeleteSplashScreen, index);

                    SplashScreenCollection.Remove(theme);

                    if (Properties.Settings.Default.CurrentSplashScreenIndex == index)
                    {
                        // When the current item was the one deleted, selection falls back to the
                        // item now at index 1, through the code path (null event) that saves
                        // settings and updates the service.
                        btnSplashScreenSelect_Click(SplashScreenCollection[1], null);
                    }
                    else if (index >= 0 && Properties.Settings.Default.CurrentSplashScreenIndex > index)
                    {
                        // Items after the removed one shift down by one: with current index 5 and
                        // index 2 deleted, the current index becomes 4, so it still points at the
                        // same image.
                        Properties.Settings.Default.CurrentSplashScreenIndex--;
                    }

                    Properties.Settings.Default.CustomSplashScreen.Remove(theme.URL);
                    Properties.Settings.Default.Save();

                    // The service gets the current path again, which after the fallback above is
                    // the new selection's path.
                    ErrorHandledClientCall(() => { client.SetSplashScreenPath(Properties.Settings.Default.CurrentSplashScreenPath); });

                    // The file is deleted last, after settings are saved, so a failing delete is
                    // only logged and leaves the settings already updated.
                    File.Delete(theme.URL);
                }
                catch (Exception ex)
                {
                    // Any failure in the steps above is logged, not rethrown, and only when the
                    // app logger exists.
                    App app = (Application.Current as App);
                    if (app.mLogger != null)
                    {
                        app.mLogger.Log(Severity.ERROR, "Delete splash screen failed: " + ex.Message);
                    }
                }
            }
        }

        private void SelectSplashScreenButton(ThemeButton curr)
        {
            App app = (Application.Current as App);
            // Selection is exclusive: every item is cleared before the chosen one is marked.
            foreach (ThemeButton bg in SplashScreenCollection)
                bg.Selected = false;

            curr.Selected = true;
            var index = SplashScreenCollection.IndexOf(curr);
            // The index and path are saved together so later restarts and deletions find the same
            // item.
            Properties.Settings.Default.CurrentSplashScreenIndex = index;
            Properties.Settings.Default.CurrentSplashScreenPath = curr.URL;
            Properties.Settings.Default.Save();
            // The service learns the new path only while splash screens are enabled; the setting
            // is saved either way.
            if (EnableSplashScreen)
                ErrorHandledClientCall(() => { client.SetSplashScreenPath(curr.URL); });

            app.PostMetric("ChromaCam changed splash screen config");
        }

        private void btnUploadYourSplash_Click(object sender, RoutedEventArgs e)
        {
            // Uploading needs the same custom background feature as selecting; without it the
            // upgrade flow opens.
            if (!IsFeatureEnabled(ElroRia.PremiumFeatures.CUSTOM_BACKGROUND))
            {
                (Application.Current as App).PostMetric("ChromaCam Upgrade Popup");
                btnGetFullVersion_Click(null, null);
                return;
            }

            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
            fileDialog.Multiselect = false;
            fileDialog.Filter = "Images (*.png, *.jpg, *.jpeg, *.bmp)|*.png;*.jpg;*.jpeg;*.bmp";

            if (fileDialog.ShowDialog() == true)
            {
                // The import runs on a BackgroundWorker so the file work does not block the UI
                // thread; the worker is kept in a field.
                importSplashScreenbgw = new BackgroundWorker();
                importSplashScreenbgw.WorkerSupportsCancellation = true;
                importSplashScreenbgw.DoWork += (s, args) =>
                {
                    ImportImageFiles(fileDialog.FileNames, -1, true, SupportFeature.SPLASH_SCREEN, 5);
                    // After the import call returns, the worker keeps polling every
                    // TIME_WAIT_ENUMERATE while importThemeStatus is PAUSE.
                    while (importThemeStatus == ImportStatus.PAUSE)
                    {
                        System.Threading.Thread.Sleep(TIME_WAIT_ENUMERATE);
                    }

                    // A cancellation request is reported as cancelled only after the import and
                    // the pause wait have finished.
                    if (importSplashScreenbgw.CancellationPending)
                    {
                        args.Cancel = true;
                    }
                    // e is captured from the click handler, so the remote update is sent only when
                    // a real click started the import.
                    if (e != null)
                        remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.ImportSplashScreen);

                };
                importSplashScreenbgw.RunWorkerAsync();

            }
        }

        private void PublishSystemMetrics(int start_time)
        {
            App app = (Application.Current as App);
            // Nothing is gathered or sent for enterprise or LMI builds, or when basic usage
            // sending is turned off.
            if (IsEnterpriseEnabled || app.IsLMIVersion() || !Properties.Settings.Default.SendBasicUsage)
            {
                return;
            }

            // The metrics record is built once; later calls only move its end time, so every post
            // repeats the same session id and start time.
            if (mSystemMetrics == null)
            {
                int start = start_time;
                int end = secondsSinceEpoch();
                string os = Environment.OSVersion.VersionString;
                string language = Properties.Settings.Default.Culture;

                string cpu = "";
                try
                {
                    // The first Win32_Processor entry's Name comes from WMI; any failure leaves
                    // cpu empty and does not stop the report.
                    cpu = (string)(from ManagementObject mo in new ManagementObjectSearcher("select * from Win32_Processor").Get() select mo).First()["Name"];
                }
                catch (Exception)
                { }

                string manufacturer = "";
                string oem_platform = "";
                try
                {
                    // Manufacturer and platform come from MS_SystemInformation in the ROOT\WMI
                    // namespace; the platform joins family and product name with a space.
                    ManagementObject oem = (from ManagementObject mo in new ManagementObjectSearcher("ROOT\\WMI", "select * from MS_SystemInformation").Get() select mo).First();
                    manufacturer = (string)oem["SystemManufacturer"];
                    oem_platform = (string)oem["SystemFamily"] + " " + (string)oem["SystemProductName"];
                }
                catch (Exception)
                { }

                // The reported version is that of the entry assembly, not of this one.
                string version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
                string app_type = "ChromaCam";
                if (app.IsLMIVersion())
                {
                    app_type = "ChromaCam_G2M";
                }

                // The calling executable and camera name are read from the service and kept in
                // fields; they stay as before if the call fails.
                ErrorHandledClientCall(() =>
                {
                    mCallingExeName = client.GetCallingExe();
                    mLastCameraName = client.GetCamera();
                });

                // session_id is a new GUID per built record, and uuid is a hash of the hardware id
                // rather than the id itself.
                mSystemMetrics = new SystemMetrics()
                {
                    session_id = Guid.NewGuid().ToString(),
                    uuid = app.getSHA512Hash(app.GetHardwareID(), "MidaVik"),
                    email = app.m_login,
                    calling_exe = mCallingExeName,
                    camera = mLastCameraName,
                    start_time = start,
                    end_time = end,
                    cpu = cpu,
                    language = language,
                    os = os,
                    oem = manufacturer,
                    oem_platform = oem_platform,
                    app = app_type,
                    version = version
                };
            }
            else
            {
                mSystemMetrics.end_time = secondsSinceEpoch();
            }

            // Posting needs a calling executable name. That name is read only while the record is
            // built, so if it was empty then, later timer ticks send nothing.
            if (!String.IsNullOrEmpty(mCallingExeName))
            {
                // A new REST client is made for each post, using the system default proxy with the
                // default credentials.
                var client = new RestSharp.RestClient();
                client.Proxy = System.Net.WebRequest.DefaultWebProxy;
                client.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                client.CookieContainer = new System.Net.CookieContainer();

                var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Resource = "http://metrics.example/metrics/session";
                request.RequestFormat = RestSharp.DataFormat.Json;

                request.AddBody(mSystemMetrics);
                // The request runs synchronously on the caller's thread, and its response is not
                // read.
                client.Execute(request);
                client.Authenticator = null;
            }
        }

        private void StartMetricsTimer()
        {
            // Stopping first also detaches the handler, so repeated starts do not attach
            // PublishMetricsEventHandler more than once.
            StopMetricsTimer();
            //Publish local data in every 120 seconds
            mMetricsTimer.Interval = 120000;
            // AutoReset makes the timer fire every 120 seconds until it is stopped.
            mMetricsTimer.AutoReset = true;
            mMetricsTimer.Elapsed += PublishMetricsEventHandler;
            mMetricsTimer.Start();
        }

        private void StopMetricsTimer()
        {
            mMetricsTimer.Stop();
            mMetricsTimer.Elapsed -= PublishMetricsEventHandler;
        }

        private void PublishMetricsEventHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Each tick reports against the same mStartTime, so the session span grows from that
            // start to the current time.
            PublishSystemMetrics(mStartTime);
        }

        private void Disconnect()
        {
            // The order matters: polling stops first so no timer callback uses the client while
            // cleanUpThrift is tearing it down.
            stopTimer();

            cleanUpThrift();

            StopMetricsTimer();

            // The flag is cleared under connectedLock so Connect sees the disconnect and builds a
            // new connection.
            lock (connectedLock)
            {
                isConnected = false;
            }

            // Reconnection is started again at the end of every Disconnect.
            establishConnection(1000);
        }

        private void stopTimer()
        {
            isConnecting = false;
            isPinging = false;
            thriftTimer.Stop();
            // Handlers are removed with new delegate instances, which works because delegate
            // equality compares target and method; removing a handler that is not attached does
            // nothing.
            thriftTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.pingServer);
            thriftTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.tryConnecting);
        }

        private bool Connect()
        {
            // The whole check and build runs under connectedLock, so concurrent callers cannot
            // open two sockets; a second call while connected returns true at once.
            lock (connectedLock)
            {
                if (isConnected)
                {
                    return true;
                }

                try
                {
                    // Framed transport over a socket to port 9065 on localhost, with binary
                    // protocol, built in that order; transport.Open does the actual connect.
                    socket = new Thrift.Transport.TSocket("localhost", 9065, THRIFT_CLIENT_TIMEOUT_MS);
                    transport = new Thrift.Transport.TFramedTransport(socket);
                    protocol = new Thrift.Protocol.TBinaryProtocol(transport);
                    transport.Open();
                    client = new ElroRia.ElroRiaService.Client(protocol);
                }
                catch (Exception)
                {
                    // Any failure in the chain clears whatever was partly built and reports false,
                    // leaving isConnected false.
                    cleanUpThrift();
                    mLogger.Log(Severity.ERROR, "Failed to connect to filter");
                    return false;
                }

                // Set only after the client exists, so isConnected true always comes with a usable
                // client reference.
                isConnected = true;
            }
            return true;
        }

        /// <summary>
        /// Set UI when application connected to service
        /// </summary>
        private void PostConnect()
        {
            // Flags dismissed earlier are handed to the notifier before any panel is shown.
            mUeNotifier.AlreadySeenFlags = mDismissedUeFlags;

            App app = (Application.Current as App);
            // The first-time panel is shown once: the setting is cleared and saved right away. The
            // normal setup through InitFeatures and EnableControlPanel runs only when that panel
            // is not shown.
            if (!app.m_useTourScreen && Properties.Settings.Default.ShowFirstTimePanel)
            {
                EnableFirstTimePanel();
                Properties.Settings.Default.ShowFirstTimePanel = false;
                Properties.Settings.Default.Save();
            }
            else
            {
                InitFeatures(app.m_login_result.orgSetting);
                EnableControlPanel();
            }
            // Runs InitAdvanceSetting synchronously on the UI thread, after either branch.
            Dispatcher.Invoke(InitAdvanceSetting);
        }

        private void EnableFirstTimePanel()
        {
            App app = (App)Application.Current;
            if (!app.Dispatcher.CheckAccess())
            {
                app.Dispatcher.BeginInvoke(new Action(EnableFirstTimePanel));

                return;
            }

            // The tour starts at step 1, so its Previous button is disabled.
            mFirstTimeTour = 1;
            ShowMainPanel = false;
            ShowLoadingPanel = false;
            grdFirstTimeMainPanel.Visibility = Visibility.Visible;
            btnTourPrevious.IsEnabled = false;
        }

        #region Events

        public void SyncWhenUEStarted()
        {
            //Send Setting FPS to service
            ErrorHandledClientCall(() => { client.SetFps(Properties.Settings.Default.FPS1); });
            // restore twitch bot status
            ErrorHandledClientCall(() => { client.SetTwitchBotActive(IsTwitchBotChecked); });
            ErrorHandledClientCall(() => { client.SetChatBotActive(IsChatBotChecked); });

            // The message is logged only when the app-level logger exists.
            if ((Application.Current as App).mLogger != null)
            {
                mLogger.Log(Severity.INFORMATIONAL, string.Format("Control Panel set fps to service : {0}", Properties.Settings.Default.FPS1));
            }
        }

        public void RequestVideoCapture()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    RequestVideoCapture();
                }));

                return;
            }

            App.bringToFront("ChromaCam");
            // Turning Topmost on and then off raises the window above others without leaving it
            // pinned on top.
            Topmost = true; // important
            Topmost = false; // important

            ResourceManager resourceManager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            string message = (resourceManager != null) ? resourceManager.GetString("finish_snapshot_session") : "";
            // ShowUnique is used for this warning; the message stays empty if no resource text is
            // found.
            ChromaCamMessageBox.ShowUnique(this, message, "", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public void EnableControlPanel()
        {
            App app = (App)Application.Current;
            if (!app.Dispatcher.CheckAccess())
            {
                app.Dispatcher.BeginInvoke(new Action(EnableControlPanel));

                return;
            }
            // Whether to show the splash screen is read from the service only for logged-in users.
            if (IsLoggedIn)
            {
                ErrorHandledClientCall(() => { IsShowSplashScreen = client.GetReplaceInitBg(); });
            }

            // Each saved option is pushed to the service in its own wrapped call, so one failing
            // call does not stop the later ones.
            ErrorHandledClientCall(() => { client.SetSplashScreenPath(Properties.Settings.Default.CurrentSplashScreenPath); });

            ErrorHandledClientCall(() => { client.SetAutoGE(Properties.Settings.Default.IsBacklightCorrection); });

            ErrorHandledClientCall(() => { client.DisableChair(Properties.Settings.Default.IsDisableChair); });

            ErrorHandledClientCall(() => { client.SetAggressive(Properties.Settings.Default.IsRemoveObstacle); });

            ErrorHandledClientCall(() =>
            {
                // The skip flag is sent both as a bool and as 1 or 0.
                int isSkipFrame = Properties.Settings.Default.IsSkipFrame ? 1 : 0;
                client.SetEnablePsySegFrameSkip(Properties.Settings.Default.IsSkipFrame, isSkipFrame);
            });

            ErrorHandledClientCall(() => { client.SetTurnOffPanelAfterEndSession(Properties.Settings.Default.AutoClosePanel); });

            ErrorHandledClientCall(() => { client.SetShowColorBox(Properties.Settings.Default.IsShowEffectBackdrop); });

            ErrorHandledClientCall(() => { client.SetEnableMultiplePerson(Properties.Settings.Default.IsEnableMultiplePersonas); });

            if (app.m_startHidden)
            {
                this.Visibility = Visibility.Hidden;
            }
            if (Properties.Settings.Default.CurrentFilterIndex >= 0 && Properties.Settings.Default.EnableFilter)
            {
                this.Dispatcher.Invoke(() => { CurrFilter = FiltersCollection[Properties.Settings.Default.CurrentFilterIndex]; });
            }

            // An out-of-range saved effect index is reset to 0: with 5 effects, a saved 7 becomes
            // 0 before it is used to index the collection.
            if (Properties.Settings.Default.CurrentStreamingEffectIndex >= StreamingEffectsCollection.Count)
            {
                Properties.Settings.Default.CurrentStreamingEffectIndex = 0;
            }
            if (Properties.Settings.Default.CurrentStreamingEffectIndex >= 0 && Properties.Settings.Default.EnableEffect)
            {
                CurrStreamingEffect = StreamingEffectsCollection[Properties.Settings.Default.CurrentStreamingEffectIndex];
            }

            string commercialBg = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Milerel", "ChromaCam", "CommercialBg");
            if (Properties.Settings.Default.IsDownloadedCustomBg)
            {
                // The downloaded-background flag is cleared and saved when its folder is missing
                // or holds no files, so the setting matches the disk.
                if (!Directory.Exists(commercialBg) || Directory.GetFiles(commercialBg).Length == 0)
                {
                    Properties.Settings.Default.IsDownloadedCustomBg = false;
                    Properties.Settings.Default.Save();
                }
            }
            LoadSlides();

            InitAvatar();

            // The avatar helpers are created only on the first call; later calls reuse them.
            if (avatarCloudController == null)
            {
                avatarCloudController = new AvatarCloudController(app.m_nxCloud);
            }

            if (avatarEncryptionHelper == null)
            {
                avatarEncryptionHelper = new AvatarEncryptionHelper();
            }
            tabAIGen.Visibility = Visibility.Visible;
            // default shares the Backgrounds branch, so an unknown ActiveMode restores
            // backgrounds.
            switch (Properties.Settings.Default.ActiveMode)
            {
                case "Backgrounds":
                default:
                    IsSelectedBackgrounds = true;
                    // Set when the saved effect index lies in 1 to Count-1 and effects are
                    // enabled; index 0 does not count as a selected effect.
                    bool isSelectedStreamingEffects = (Properties.Settings.Default.CurrentStreamingEffectIndex > 0 && Properties.Settings.Default.CurrentStreamingEffectIndex < StreamingEffectsCollection.Count && Properties.Settings.Default.EnableEffect);


                    if (CurrentSelecteUnsplashTheme())
                    {
                        IsBackgroundPresentationMode = true;
                        UnsplashThemeSelect_Click(CurrUnsplashTheme, null);
                        SetPresenterMode(true, BackgroundPresenterOffset, BackgroundPresenterScale);
                    }
                    else if (!IsSelectedVideo && ThemesCollection.Count > 0 && Properties.Settings.Default.CurrentThemeIndex < ThemesCollection.Count)
                    {
                        // Any video still running in the service is switched off before a still
                        // theme is restored.
                        ElroRia.VideoStatus status = GetVideoStatus();
                        if (status != ElroRia.VideoStatus.STOP)
                        {
                            ErrorHandledClientCall(() => { client.SetVideoMode(false, ElroRia.VideoStatus.NONE, 0, false); });
                        }

                        if (GetLastVideoIsStop())
                        {
                            // If the last video state was stopped, the saved theme index and path
                            // move to the first background from GetFirstBackgroundIndex.
                            Properties.Settings.Default.CurrentThemeIndex = GetFirstBackgroundIndex();
                            Properties.Settings.Default.LastThemePath = ThemesCollection[GetFirstBackgroundIndex()].URL;
                            Properties.Settings.Default.Save();

                            mLogger.Log(Severity.INFORMATIONAL, "Select first background if the last state of video is stop");
                        }

                        if (!mIsInitRestoreVideoBackground)
                        {
                            // The saved theme is applied through the click path with a null event;
                            // presenter mode is turned on for every index except 0.
                            ThemeSelect_Click(ThemesCollection[Properties.Settings.Default.CurrentThemeIndex], null);

                            if (Properties.Settings.Default.CurrentThemeIndex != 0)
                            {
                                IsBackgroundPresentationMode = true;
                                SetPresenterMode(true, BackgroundPresenterOffset, BackgroundPresenterScale);
                            }
                            else
                            {
                                SetPresenterMode(false, BackgroundPresenterOffset, BackgroundPresenterScale);
                            }
                        }
                        else if (CurrTheme != null && CurrTheme.Selected)
                        {
                            // While a video background is being restored, the theme is only shown
                            // as unselected and is not applied.
                            CurrTheme.Selected = false;
                        }

                        if (isSelectedStreamingEffects)
                        {
                            // Selected is cleared before the effect click path runs, so that path
                            // starts from an unselected effect.
                            StreamingEffectsCollection[Properties.Settings.Default.CurrentStreamingEffectIndex].Selected = false;
                            VideoEffectSelect_Click(StreamingEffectsCollection[Properties.Settings.Default.CurrentStreamingEffectIndex], null);
                            if (Properties.Settings.Default.IsSelectedEffectTab)
                                IsSelectedStreamingEffects = Properties.Settings.Default.IsSelectedEffectTab;
                        }
                    }
                    break;

                case "Videos":
                    if (GetLastVideoIsStop())
                    {
                        Properties.Settings.Default.CurrentThemeIndex = GetFirstBackgroundIndex();
                        Properties.Settings.Default.LastThemePath = ThemesCollection[GetFirstBackgroundIndex()].URL;
                        Properties.Settings.Default.Save();

                        mLogger.Log(Severity.INFORMATIONAL, "Select first background if the last state of video is stop");
                    }

                    if (CurrTheme != null && CurrTheme.Selected)
                    {
                        CurrTheme.Selected = false;
                    }

                    // In Videos mode the saved effect is applied only when its index is above 0
                    // and effects are enabled.
                    if (Properties.Settings.Default.CurrentStreamingEffectIndex > 0 && Properties.Settings.Default.EnableEffect)
                    {
                        VideoEffectSelect_Click(StreamingEffectsCollection[Properties.Settings.Default.CurrentStreamingEffectIndex], null);
                        if (Properties.Settings.Default.IsSelectedEffectTab)
                            IsSelectedStreamingEffects = Properties.Settings.Default.IsSelectedEffectTab;
                    }
                    break;

                case "Slides":
                    IsSelectedPresentation = true;
                    if (PresentationCollection.Count > 0)
                    {
                        if (Properties.Settings.Default.CurrentStreamingEffectIndex > 0 && Properties.Settings.Default.EnableEffect)
                        {
                            VideoEffectSelect_Click(StreamingEffectsCollection[Properties.Settings.Default.CurrentStreamingEffectIndex], null);
                        }

                        // A saved slide index past the end is reset to 0: with 3 slides, a saved 5
                        // becomes 0.
                        if (Properties.Settings.Default.CurrentSlideIndex >= PresentationCollection.Count)
                        {
                            Properties.Settings.Default.CurrentSlideIndex = 0;
                        }

                        PresentationSelect_Click(PresentationCollection[Properties.Settings.Default.CurrentSlideIndex], null);
                        SetPresenterMode(true, BackgroundPresenterOffset, BackgroundPresenterScale);
                        if (Properties.Settings.Default.IsSelectedEffectTab && IsStreamingEffectsMode)
                            IsSelectedStreamingEffects = Properties.Settings.Default.IsSelectedEffectTab;
                    }
                    break;

                case "Filters":
                    IsSelectedFilters = true;
                    // The saved filter index is used without a range check here.
                    FilterSelect_Click(FiltersCollection[Properties.Settings.Default.CurrentFilterIndex], null);
                    if (Properties.Settings.Default.CurrentStreamingEffectIndex > 0 && Properties.Settings.Default.EnableEffect)
                    {
                        VideoEffectSelect_Click(StreamingEffectsCollection[Properties.Settings.Default.CurrentStreamingEffectIndex], null);
                    }
                    if (Properties.Settings.Default.IsSelectedEffectTab && IsStreamingEffectsMode)
                        IsSelectedStreamingEffects = Properties.Settings.Default.IsSelectedEffectTab;
                    break;
                case "AiBackgrounds":
                    // The AI background is restored only when the saved index lies inside
                    // AiImagesCollection.
                    if (Properties.Settings.Default.CurrentAIThemeIndex >= 0 && AiImagesCollection.Count > Properties.Settings.Default.CurrentAIThemeIndex)
                    {
                        IsSelectedAIGen = true;
                        ThemeAIGenSelect_Click(AiImagesCollection[Properties.Settings.Default.CurrentAIThemeIndex], null);
                        IsBackgroundPresentationMode = true;
                        SetPresenterMode(true, BackgroundPresenterOffset, BackgroundPresenterScale);
                    }
                    break;
            }

            UpdateUIForOfflineActivation();

            if (!String.IsNullOrEmpty(mWatermarkPath))
            {
                WatermarkOpen(mWatermarkPath);
            }

            stkpnlFreemiumLogoInformation.Visibility = Visibility.Collapsed;

            SetTierFeatures();

            // Called with null arguments to apply the watermark state from code, not from a click.
            btnWatermarkEnable_Click(null, null);
            RestoreMainPanelComponents();

            // The main panel replaces the loading panel only after all the restore steps above.
            ShowMainPanel = true;
            ShowLoadingPanel = false;

            ErrorHandledClientCall(() => { client.SetBlurLevel(Properties.Settings.Default.BlurLevel1); });

            // Makes sure the saved effect is marked selected even when the branches above did not
            // set CurrStreamingEffect.
            if (Properties.Settings.Default.CurrentStreamingEffectIndex > 0)
            {
                if (CurrStreamingEffect == null)
                {
                    CurrStreamingEffect = StreamingEffectsCollection[Properties.Settings.Default.CurrentStreamingEffectIndex];
                }
                CurrStreamingEffect.Selected = true;
            }

            // Flip is sent only when on and rotation only when nonzero, so false and 0 leave the
            // service as it is.
            if (Properties.Settings.Default.FlipHorizontal)
            {
                ErrorHandledClientCall(() => { client.SetFlipBackground(Properties.Settings.Default.FlipHorizontal); });
            }

            if (Properties.Settings.Default.RotateAngle != 0)
            {
                ErrorHandledClientCall(() => { client.SetRotateAngle(Properties.Settings.Default.RotateAngle); });
            }

            ErrorHandledClientCall(() => { client.SetFps(Properties.Settings.Default.FPS1); });

            if (btnBackgroundToggle != null)
            {
                IsShowBackground = btnBackgroundToggle.IsChecked;
            }

            if (!mPremiumContentEnabled && mAdsJumboEnabled)
            {
                mLogger.Log(Severity.INFORMATIONAL, "Show ads after login");
                // The last ad time is reset to DateTime.MinValue before the delayed popup is
                // scheduled.
                mLastShowAdsTime = DateTime.MinValue;
                ShowAdsJumboPopupWithDelay(1000);
            }

            if (!IsFeatureEnabled(ElroRia.PremiumFeatures.ENTIRE_VIDEO))
            {
                // The loop and fast forward controls follow the entire-video feature, on or off
                // together.
                IsVideoLoopEnable = FastForwardEnable = FasterForwardEnable = false;
            }
            else
            {
                IsVideoLoopEnable = FastForwardEnable = FasterForwardEnable = true;
            }

            RestoreVideoBackgroundFromConfigFile();

            ShowLimitTimeCounter = ShowLimitVideoPreview = false;

            ResetPreviousResult();

            RemoteLogging = string.Empty;

            if (IsEnterpriseEnabled)
            {
                IsShowRemoteAutoMode = false;
                IsRemoteAutoMode = false;
            }
            else
            {
                // Outside enterprise mode the remote auto mode control is shown, starts off, and
                // then its click handler runs once with the button as sender.
                IsShowRemoteAutoMode = true;
                IsRemoteAutoMode = false;
                btnRemoteAutoMode_Click(btnRemoteAutoMode, null);
            }
        }

        public void InitPreview()
        {
            if (btnEnablePreview != null)
            {
                // Preview is turned on after an install or when it was saved as on; otherwise it
                // is turned off.
                if ((Application.Current as App).m_startFromInstaller || Properties.Settings.Default.EnablePreview)
                {
                    btnEnablePreview.IsChecked = true;
                }
                else
                {
                    btnEnablePreview.IsChecked = false;
                }

                // Raising Click does not change IsChecked, so the state is set above and the event
                // only runs the handler as if the user had clicked.
                btnEnablePreview.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        private void AutoPlayVideo()
        {
            // Playback starts only when the video controls are visible and the service reports the
            // video stopped; the click runs synchronously on the UI thread.
            if (VideoControllerVisible && GetVideoStatus() == ElroRia.VideoStatus.STOP)
            {
                this.Dispatcher.Invoke(() => { btnPlay_Click(null, null); });
            }
        }
        #endregion
    }
}
