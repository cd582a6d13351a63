/*
 * Runs the control panel window's startup and refresh work. It builds the license message for
 * offline activation, and hooks the window's message loop so that USB device arrivals and removals
 * re-enumerate cameras through `client` and update `cboCameras`. It stores the minimized state
 * under HKCU, restores the language and language selector from `Settings.Default.Culture`, and
 * fills the theme, effect, slide and label collections from user settings and AppData folders.
 * Several methods read and write `CameraUI.Properties.Settings.Default`, and the theme methods
 * depend on its order: `InitDefaultThemes` must rebuild `DefaultThemes` before
 * `InitThemesCollection` indexes into it.
 */
using CameraUI.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QLM;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Annotations.Storage;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Linq;
using Thrift.Transport;
using UeFeedback;
using UIResources;
using YoutubeExplode.Common;
using YoutubeExplode.Exceptions;
using Image = System.Windows.Controls.Image;
using Rectangle = System.Drawing.Rectangle;
using Application = System.Windows.Application;
using Severity = psy.Severity;
using Microsoft.Win32;
using System.Windows.Documents;
using QlmLicenseLib;
using System.Security.Policy;

namespace CameraUI
{
    /// <summary>
    /// MidaVik Control Panel Windows
    /// </summary>
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Sets the license notice text, its colour and the attention icon for offline-activated
        /// enterprise installs. Evaluation licenses get a days-left message, and perpetual licenses
        /// get a fixed message. Nothing changes when the enterprise flag is off or the app returns
        /// no validator.
        /// </summary>
        public void UpdateUIForOfflineActivation()
        {
            // Callers on other threads re-post the call to the dispatcher asynchronously and
            // return at once, so the rest of the body only ever runs on the UI thread, where
            // `tbOfflineLicenseNotification` can be touched.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke((Action)(() => UpdateUIForOfflineActivation()));
                return;
            }

            if (IsEnterpriseWithOfflineActivationEnabled)
            {
                // Cleared first so the icon stays on only when the evaluation branch below sets it
                // again (fewer than 15 days left).
                IsAttentionIconEnabled = false;

                var licenseValidator = (Application.Current as App).GetLicenseValidator();
                if (licenseValidator != null)
                {
                    // Built on each call from the "CameraUI.QLM_Lang" resources of this assembly;
                    // `GetString` looks keys up in the current UI culture.
                    var resourceManager = new ResourceManager("CameraUI.QLM_Lang", Assembly.GetExecutingAssembly());

                    if (licenseValidator.IsEvaluation)
                    {
                        var remainingDays = licenseValidator.EvaluationRemainingDays;
                        // Any count of 1 or less, including 0 or a negative count, uses the
                        // single-day text; 5 days formats the plural text with 5.
                        if (remainingDays <= 1)
                            OfflineLicenseNotificationMsg = resourceManager.GetString("license_will_expire_in_1_day");
                        else
                            OfflineLicenseNotificationMsg = string.Format(resourceManager.GetString("license_will_expire_in_x_days_win"), remainingDays);

                        // Show attention icon when trial expriation is about to come
                        if (remainingDays < 15)
                        {
                            // Below 15 days the text turns red-orange and the icon appears, so 14
                            // days shows the warning colour and 15 days stays black.
                            IsAttentionIconEnabled = true;
                            SolidColorBrush foregroundBrush = new SolidColorBrush(Color.FromRgb(0xff, 0x53, 0x53));
                            tbOfflineLicenseNotification.Foreground = foregroundBrush;
                        }
                        else
                        {
                            SolidColorBrush foregroundBrush = new SolidColorBrush(Colors.Black);
                            tbOfflineLicenseNotification.Foreground = foregroundBrush;
                        }

                        // A dialog is raised only on days 30, 14, 7, 3, 2 and 1. At 30 days the
                        // dialog shows but the text stays black, because 30 is not under 15.
                        if (remainingDays == 7 || remainingDays == 3 || remainingDays == 2 || remainingDays == 1 || remainingDays == 14 || remainingDays == 30)
                        {
                            // The flag stops a second dialog from being started while `ShowUnique`
                            // is still open, and hidden windows never raise it.
                            if (!isTryingToShowExpireWarning && IsVisible)
                            {
                                isTryingToShowExpireWarning = true;
                                ChromaCamMessageBox.ShowUnique(string.Format(resourceManager.GetString("SubscriptionExpireInDay"), remainingDays), "ChromaCam", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                isTryingToShowExpireWarning = false;
                            }
                        }
                    }
                    else
                    {
                        // Perpetual License
                        OfflineLicenseNotificationMsg = string.Format(resourceManager.GetString("perpectual_license_msg_win"), "ChromaCam");
                    }
                }
            }
        }

        /**************************************************************************/
        // OnSourceInitialized:
        /// <summary>
        /// Register window message hooks, the hotkey and USB device notification
        /// </summary>
        /// <param name="e"></param>
        /**************************************************************************/
        protected override void OnSourceInitialized(EventArgs e)
        {
            // Base first, so the window handle exists before the hooks below are attached to it.
            base.OnSourceInitialized(e);

            // `HwndSource` is only available from this point, which is why hook and notification
            // setup lives here and not in the constructor.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            if (source != null)
            {
                // The stored handle is used by `RegisterHotKey` and for USB device notification
                // registration. That registration is what makes `WM_DEVICECHANGE` interface
                // broadcasts reach `HwndHandler`.
                _windowHandle = source.Handle;
                source.AddHook(HwndHandler);
                source.AddHook(WndProc);
                RegisterHotKey();

                /// NOTE [USBNoticification]
                UsbNotification.RegisterUsbDeviceNotification(_windowHandle);
            }
        }

        /// <summary>
        /// Writes the state as a DWORD under HKCU, creating the key if needed. `windowStateLock` is
        /// shared with `GetPersistedWindowState` so a read never overlaps a write.
        /// </summary>
        private void PersistWindowState(WindowState windowState)
        {
            lock (windowStateLock)
            {
                var registryKey = Registry.CurrentUser.CreateSubKey(REGISTRY_CAMERAUI_WINDOW_STATE_KEY_PATH);
                if (registryKey != null)
                {
                    registryKey.SetValue(WINDOW_STATE_KEY_NAME, windowState, RegistryValueKind.DWord);
                }
                else
                {
                    // A null key is only logged and the state is not saved; the method does not
                    // throw.
                    mLogger.Log(Severity.ERROR, "PersistWindowState fail to call Registry.CurrentUser.CreateSubKey for " + REGISTRY_CAMERAUI_WINDOW_STATE_KEY_PATH);
                }
            }
        }

        //Hack: Actual window state = reading WindowState from registry -> fallback default window state
        public WindowState GetPersistedWindowState()
        {
            //Start the window state with "normal" state.
            WindowState persistedWindowState = WindowState.Normal;

            // Only Minimized is honoured. A missing key, a missing value, or any other stored
            // state (Maximized included) yields Normal.
            lock (windowStateLock)
            {
                //Read the state from the registry.
                var registryKey = Registry.CurrentUser.OpenSubKey(REGISTRY_CAMERAUI_WINDOW_STATE_KEY_PATH);
                if (registryKey != null)
                {
                    var windowStateString = registryKey.GetValue(WINDOW_STATE_KEY_NAME, RegistryValueKind.DWord);
                    // The null check covers an absent value before the boxed DWORD is cast back to
                    // `WindowState`.
                    if (windowStateString != null && WindowState.Minimized == (WindowState)windowStateString)
                    {
                        persistedWindowState = WindowState.Minimized;
                    }
                }
            }

            //Return the saved state.
            return persistedWindowState;
        }

        /**************************************************************************/
        // OnStateChanged:
        /// <summary>
        /// Checkes window state of control panel
        /// </summary>
        /// <param name="e"></param>
        /**************************************************************************/
        protected override void OnStateChanged(EventArgs e)
        {
            // With the loading screen on, the first state change swaps in the saved state once,
            // guarded by `m_adjustedPersistedWindowState`. Every change after that is written
            // back, so the next start can reopen minimized.
            if ((App.Current as App).m_useLoadingScreen)
            {
                if (!m_adjustedPersistedWindowState)
                {
                    WindowState = GetPersistedWindowState();
                    m_adjustedPersistedWindowState = true;
                }
                PersistWindowState(WindowState);
            }

            // When the window is restored from minimized, non-premium users with ads enabled get
            // the ads popup after a 1000 ms delay.
            if (WindowState != WindowState.Minimized)
            {
                if (!mPremiumContentEnabled && mAdsJumboEnabled)
                {
                    mLogger.Log(Severity.INFORMATION, "Show ads when window restored");
                    ShowAdsJumboPopupWithDelay(1000);
                }
            }
            else if (IsVideoPlaying)
            {
                // In limited preview mode the remembered position is fixed at 30000 and paused.
                // The method returns early, so `_isMinimizeWindow` stays unset for this case.
                if (ShowLimitVideoPreview)
                {
                    _lastVideoPosition = 30000;
                    _lastVideoStatus = ElroRia.VideoStatus.PAUSE;
                    return;
                }

                // Otherwise the live position, status and timer counter are saved and
                // `_isMinimizeWindow` is flagged, so playback can be resumed from this point
                // later.
                _lastVideoPosition = GetVideoPosition();
                _lastVideoStatus = mVideoStatus;
                mLastTimerCounter = mTimerCounter;
                _isMinimizeWindow = true;
            }
        }

        /**************************************************************************/
        // HwndHandler:
        /// <summary>
        /// Handle devices plug in or plug out
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wparam"></param>
        /// <param name="lparam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        /**************************************************************************/
        private IntPtr HwndHandler(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
        {
            // Left false so that other hooks and default processing still see every message,
            // including device-change messages.
            handled = false;

            // Reacts only to device arrival and remove-complete; every other message falls through
            // to the zero return.
            if (msg == UsbNotification.WmDevicechange)
            {
                int wmDeviceChangedEvent = (int)wparam;
                if (wmDeviceChangedEvent == UsbNotification.DbtDeviceArrival || wmDeviceChangedEvent == UsbNotification.DbtDeviceRemoveComplete)
                {
                    UsbNotification.DevBroadcastHdr dbtHeader = new UsbNotification.DevBroadcastHdr();
                    // The same `lParam` is marshalled twice: once as the generic header to read
                    // the device type, and once as the interface broadcast to read the device
                    // path.
                    Marshal.PtrToStructure(lparam, dbtHeader);
                    UsbNotification.DevBroadcastDeviceInterface dbtDeviceIfce = new UsbNotification.DevBroadcastDeviceInterface();
                    Marshal.PtrToStructure(lparam, dbtDeviceIfce);

                    string deviceName = dbtDeviceIfce.Name;

                    string friendly_name = string.Empty;

                    // A path such as `\\?\USB#VID_x&PID_y#SN#{guid}` splits into four parts. Parts
                    // 0 to 2 are rebuilt as `USB\VID_x&PID_y\SN`, the form passed to
                    // `GetFriendlyName`. Paths with fewer than three parts are used unchanged.
                    string[] nameSubs = dbtDeviceIfce.Name.Split('#');
                    if (nameSubs.Length >= 3)
                    {
                        // Every camera device has a name like: ?\USB#FID_VID&PID#SerialNumber#Guid
                        // where the FID_VID & PID and SerialNumber are those of the device. So, one way
                        // to find out which comes is to enumerate the cameras currently installed and 
                        // use FID_VID&PID#SerailNumber (sub 1 and 2)                  

                        string deviceType = nameSubs[0].Substring(nameSubs[0].IndexOf(@"?\") + 2);

                        string vidPID = nameSubs[1];
                        string SerialNumber = nameSubs[2];

                        deviceName = deviceType + @"\" + vidPID + @"\" + SerialNumber;
                    }

                    // Only device-interface broadcasts drive camera updates; other device types
                    // are ignored.
                    if (dbtHeader.DeviceType == UsbNotification.DbtDevtypDeviceinterface)
                    {
                        if (wmDeviceChangedEvent == UsbNotification.DbtDeviceArrival)
                        {
                            // An arrival looks up the name with direction 1, then re-enumerates
                            // expecting one more camera, with up to 5 retries.
                            friendly_name = UsbNotification.GetFriendlyName(deviceName, 1);
                            PickCameraDuetoUpdatedEvent(1, friendly_name, false, 5);
                        }
                        else if (wmDeviceChangedEvent == UsbNotification.DbtDeviceRemoveComplete)
                        {
                            // A removal passes -1 both for the name lookup and for the expected
                            // change in camera count.
                            friendly_name = UsbNotification.GetFriendlyName(deviceName, -1);
                            PickCameraDuetoUpdatedEvent(-1, friendly_name, false, 5);

                            // Runs synchronously on the UI thread, after the re-enumeration above,
                            // to drop the removed name from the combo's backing list.
                            this.Dispatcher.Invoke((Action)delegate ()
                            {
                                int removedCameraIndex = cboCameras.Items.IndexOf(friendly_name);
                                if (removedCameraIndex != -1)
                                {
                                    int prevIndex = cboCameras.SelectedIndex;
                                    var cameraNames = cboCameras.ItemsSource as List<string>;
                                    cameraNames.Remove(friendly_name);
                                    // An empty list is replaced by null so the combo shows no
                                    // items, and not a stale placeholder.
                                    cboCameras.ItemsSource = (cameraNames.Count > 0 ? cameraNames : null);

                                    // reset camera to the first camera if removed camera is current camera or no camera cased by logi app
                                    if ((prevIndex == removedCameraIndex && cameraNames.Count > 0) || cameraNames.Count == 1)
                                        cboCameras.SelectedIndex = 0;
                                }
                            });
                        }
                        else
                        {
                            PickCameraDuetoUpdatedEvent(0, friendly_name, false, 5);
                        }
                    }
                }
            }
            // Always returns zero; `handled` stays false, so the message is never consumed here.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Fills in the AvatarData folder under roaming AppData when the path field is still empty,
        /// and creates the folder so the watcher has a path to watch. It then watches only
        /// last-write changes to `MicDevices.txt`. Each call builds a new watcher and assigns it to
        /// the field.
        /// </summary>
        public void MonitorMicrophoneAvatarFileWatcher()
        {
            if (_avatarDataPath == string.Empty)
            {
                _avatarDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "personify\\AvatarData");
            }
            if (!Directory.Exists(_avatarDataPath))
            {
                Directory.CreateDirectory(_avatarDataPath);
            }
            microphoneAvatarFileWatcher = new FileSystemWatcher();
            microphoneAvatarFileWatcher.Path = _avatarDataPath;
            microphoneAvatarFileWatcher.NotifyFilter = NotifyFilters.LastWrite;
            microphoneAvatarFileWatcher.Filter = "MicDevices.txt";
            microphoneAvatarFileWatcher.Changed += new FileSystemEventHandler(OnMicrophoneAvatarFileChanged);
            microphoneAvatarFileWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Raised on a watcher thread. It waits `ONE_SECOND_IN_MS` before reloading, because a
        /// change event can arrive while the file is still being written, and a single save may
        /// raise several events.
        /// </summary>
        private void OnMicrophoneAvatarFileChanged(object source, FileSystemEventArgs e)
        {
            Thread.Sleep(ONE_SECOND_IN_MS);

            LoadAvatarMicrophoneDevices();
        }

        /// <summary>
        /// Refreshes `cboCameras` from the camera service and reselects a camera. `numChange` is
        /// the expected change in camera count (1, -1 or 0). `nRetry` bounds each retry loop.
        /// `first_load_panel` chooses the initial camera list call and enables the dummy-camera and
        /// auto-GE checks. The whole body runs synchronously on the dispatcher, so callers on other
        /// threads block until it finishes.
        /// </summary>
        public void PickCameraDuetoUpdatedEvent(int numChange, string cameraName, bool first_load_panel, int nRetry)
        {
            var file_name = GetCameraInfoFilePath();
            bool isDummyCamera = false;
            // The dummy-camera check reads `CameraName.txt` only on first load; later refreshes
            // always try to restore the stored name.
            if (first_load_panel)
            {
                isDummyCamera = IsDummyCamera(file_name);
            }
            List<string> cameras = null;
            int nTry = nRetry;
            this.Dispatcher.Invoke((Action)delegate ()
            {

                // The expected count is the current item count plus the change, floored at 0. With
                // 2 items and a removal it is 1; with 0 items and a removal it stays 0.
                int expectedCameraCount = numChange;
                if (cboCameras != null)
                    expectedCameraCount += cboCameras.Items.Count;

                expectedCameraCount = Math.Max(0, expectedCameraCount);

                // First load asks for all available cameras; later events call `EnumerateCameras`
                // with the changed name and direction.
                if (first_load_panel)
                {
                    //Only executed on first start
                    ErrorHandledClientCall(() =>
                    {
                        cameras = client.GetAvailableCameras();
                    });
                }
                else
                {
                    ErrorHandledClientCall(() =>
                    {
                        cameras = client.EnumerateCameras(cameraName, numChange);
                    });
                }
                // Retries while the call produced nothing, or while a nonzero change has not yet
                // shown up in the count, sleeping `TIME_WAIT_ENUMERATE` between tries. With
                // `nRetry` 5 there are at most five extra calls. A `numChange` of 0 accepts any
                // non-null list.
                while ((cameras == null || (numChange != 0 && cameras.Count != expectedCameraCount)) && nTry > 0)
                {
                    Thread.Sleep(TIME_WAIT_ENUMERATE);
                    if (cameras != null)
                    {
                        mLogger.Log(Severity.INFORMATION, $"Retry EnumerateCameras nTry: {nTry}, cameras.Count: {cameras.Count}, newCameranum: {expectedCameraCount}");
                    }

                    //Enumerate successful if there are changes
                    ErrorHandledClientCall(() =>
                    {
                        cameras = client.EnumerateCameras(cameraName, numChange);
                    });
                    nTry--;
                }
                try
                {
                    bool isNoCameraFound = false;
                    // An empty list gets the localized "No camera found" entry so the combo still
                    // shows a line, and restoring a saved selection is skipped. If `cameras` is
                    // still null after the retries, `Count` throws and the outer catch only logs
                    // it.
                    if (cameras.Count == 0)
                    {
                        ///Prepare No camera found in cameras list
                        isNoCameraFound = true;
                        ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                        string NO_CAMERA_FOUND = rm.GetString("No_camera_found");
                        cameras.Add(NO_CAMERA_FOUND);
                        cboCameras.SelectedIndex = 0;
                    }
                    cboCameras.ItemsSource = cameras;

                    if (!isDummyCamera &&
                        !cboCameras.Items.IsEmpty &&
                        !isNoCameraFound)
                    {
                        int index = -1;
                        string storedCameraName = null;
                        try
                        {
                            // The saved camera name comes from `CameraName.txt` and must match a
                            // combo item exactly to be selected.
                            storedCameraName = File.ReadAllText(file_name);
                            index = cboCameras.Items.IndexOf(storedCameraName);
                            if (index != -1)
                            {
                                cboCameras.SelectedIndex = index;
                            }
                            else
                            {
                                //As first start, the set camera request could be processed before the list of camera has been updated. Should try to send the request again.
                                nTry = nRetry;
                                // Without a match, the service's current camera is polled up to
                                // `nRetry` times. A non-empty answer ends the loop early.
                                string last_used_cameraName = null;
                                do
                                {
                                    ErrorHandledClientCall(() =>
                                    {
                                        last_used_cameraName = client.GetCamera();
                                    });
                                    if (!string.IsNullOrEmpty(last_used_cameraName))
                                    {
                                        break;
                                    }
                                    Thread.Sleep(TIME_WAIT_ENUMERATE);
                                    nTry--;
                                } while (nTry > 0 && cameras.Count > 0);

                                index = -1;
                                if (!string.IsNullOrEmpty(last_used_cameraName))
                                {
                                    index = cboCameras.Items.IndexOf(last_used_cameraName);
                                }
                                if (index != -1)
                                {
                                    cboCameras.SelectedIndex = index;
                                }
                                else
                                {
                                    // When neither the saved name nor the service's camera
                                    // matches, the first camera is selected. `index` is updated so
                                    // the auto-GE check below still runs.
                                    if (cboCameras.Items.Count > 0)
                                    {
                                        cboCameras.SelectedIndex = 0;
                                        index = 0;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A failed file read, such as a missing `CameraName.txt`, also falls
                            // back to the first camera and is logged at information level.
                            if (cboCameras.Items.Count > 0)
                            {
                                cboCameras.SelectedIndex = 0;
                                index = 0;
                            }
                            mLogger.Log(Severity.INFORMATION, String.Format("Exception in set camera with detail: {0}", e.Message));
                        }

                        // Grab if hardware auto ge is enabled/disabled for selected camera
                        if (first_load_panel &&
                            index >= 0 &&
                            index < cboCameras.Items.Count)
                        {
                            ErrorHandledClientCall(() =>
                            {
                                IsHardwareAutoGeEnabled = wasCameraOpened && client.GetHardwareAutoGESupported();
                            });
                        }
                    }
                    else
                    {
                        mLogger.Log(Severity.INFORMATION, "Camera list is empty or dummy camera");
                    }
                    // Runs on every path except an exception, so tier features reflect the new
                    // camera list even when it is empty or a dummy.
                    SetTierFeatures(); //Refresh available features and emit signals based on current tier and available cams
                }
                catch (Exception e)
                {
                    mLogger.Log(Severity.INFORMATION, String.Format("Exception in set camera with detail: {0}", e.Message));
                }
            });
        }

        /// <summary>
        /// Appends the "No camera found" text in the given culture, not the current UI culture, to
        /// the list (creating it when null) and binds that list to the combo.
        /// </summary>
        private void SetLanguageNoCameraFound(CultureInfo cultureInfo, List<string> cameras)
        {
            if (cameras == null)
            {
                cameras = new List<string>();
            }
            ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            string NO_CAMERA_FOUND = rm.GetString("No_camera_found", cultureInfo);
            cameras.Add(NO_CAMERA_FOUND);
            cboCameras.ItemsSource = cameras;
        }

        /// <summary>
        /// Built by string concatenation under roaming AppData; the file holds the name of the last
        /// used camera.
        /// </summary>
        private string GetCameraInfoFilePath()
        {
            var appData_path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string file_name = appData_path + "\\Personify\\ChromaCam" + "\\CameraName.txt";

            return file_name;
        }

        /// <summary>
        /// Returns true only when the file has more than two bytes and its first two bytes equal
        /// `EFFECT_FADE_TIMER_MEDIUM` and `TIME_WAIT_ENUMERATE`. A missing or unreadable file is
        /// logged and counts as not dummy.
        /// </summary>
        private bool IsDummyCamera(string file_name)
        {
            var isDummyCamera = false;
            try
            {
                byte[] allbytes = null;
                allbytes = File.ReadAllBytes(file_name);
                if (allbytes != null && allbytes.Length > 2 &&
                    allbytes[0] == EFFECT_FADE_TIMER_MEDIUM && allbytes[1] == TIME_WAIT_ENUMERATE)
                {
                    isDummyCamera = true;
                }
            }
            catch (Exception e)
            {
                mLogger.Log(Severity.INFORMATION, e.Message);
            }

            return isDummyCamera;
        }

        private void mUeNotifier_FlaggedToastActivated(object sender, FlaggedToastEventArgs e)
        {
            // Brings the window to the front when a flagged toast is clicked, posted to the
            // dispatcher because the event may be raised off the UI thread.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                System.Windows.Window window = System.Windows.Window.GetWindow(this);
                window.Activate();
            }));
        }

        private void mUeNotifier_FlaggedToastDismissed(object sender, FlaggedToastEventArgs e)
        {
            // Dismissed flags accumulate bitwise and are saved, so a dismissed toast stays
            // dismissed across runs. Dismissing flag 1 and then flag 4 stores 5.
            int flag = (int)e.displayedFlag;

            mDismissedUeFlags |= flag;
            CameraUI.Properties.Settings.Default.DismissedUeFlags = mDismissedUeFlags;
            CameraUI.Properties.Settings.Default.Save();
        }

        /**************************************************************************/
        // CultureManager_UICultureChanged:
        /// <summary>
        /// Update any displayed message(s) based on a new language
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /**************************************************************************/
        private void CultureManager_UICultureChanged(object sender, EventArgs e)
        {
            // Re-shows the current image status with empty extra text, so its message is looked up
            // again in the new language.
            ShowDisplayMessage(_curImageStatus, "");
        }

        private int secondsSinceEpoch()
        {
            // Whole seconds since the Unix epoch in UTC, truncated to an `int`.
            return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /**************************************************************************/
        // InitLanguage:
        /// <summary>
        /// Use default culture for display language
        /// </summary>
        /**************************************************************************/
        private void InitLanguage()
        {
            // Uses the saved culture when there is one. Otherwise it takes the OS UI culture, maps
            // zh-HK to zh-TW, and saves the result so later starts use the same language.
            string curLang = CameraUI.Properties.Settings.Default.Culture;
            if (string.IsNullOrEmpty(curLang))
            {
                curLang = CultureInfo.CurrentUICulture.Name;
                if (curLang.Equals("zh-HK"))
                {
                    curLang = "zh-TW";
                }
                CameraUI.Properties.Settings.Default.Culture = curLang;
                CameraUI.Properties.Settings.Default.Save();
            }
            Infralution.Localization.Wpf.CultureManager.UICulture = new CultureInfo(curLang);
        }

        /**************************************************************************/
        // InitLanguageComboBox:
        /// <summary>
        /// Initialize language setting ComboBox values
        /// </summary>
        /**************************************************************************/
        private void InitLanguageComboBox()
        {
            // Selects the language item in three passes. An exact tag match is tried first, for
            // specific cultures only. Then an item whose parent culture matches is tried.
            // Otherwise en-US is used, or index 0 if no item is tagged en-US. With a stored
            // "fr-CA", an item tagged "fr-FR" matches in the second pass because both parents are
            // "fr".
            int index_count = 0;
            int default_index = 0; //fallback index

            // Extract the culture ID from saved settings and attempt to initialize the settings language list box.
            // Settings.Default.Culture values are of the form [2-character ISO 639-1 code] + '-' + [2-character ISO 3166 country codes for my application] (for example "en-US").
            CultureInfo stored_culture = new CultureInfo(CameraUI.Properties.Settings.Default.Culture);
            // Neutral cultures such as "de" can never equal a specific item tag, so they skip
            // straight to the parent comparison.
            if (!stored_culture.IsNeutralCulture)
            {
                //first try exact match
                foreach (ComboBoxItem item in cboLanguage.Items)
                {
                    if ((string)item.Tag == stored_culture.Name)
                    { //matching index found select and return
                        cboLanguage.SelectedIndex = index_count;
                        return;
                    }
                    ++index_count;
                }
            }

            //try matching parent (separate if as the cboLanguage might change between neutral and specific)
            index_count = 0;
            foreach (ComboBoxItem item in cboLanguage.Items)
            {
                string parent_culture_name = new CultureInfo((string)item.Tag).Parent.Name;
                // A neutral stored culture is compared directly with each item's parent; a
                // specific one is compared through its own parent.
                if ((stored_culture.IsNeutralCulture && stored_culture.Name == parent_culture_name) ||
                    (!stored_culture.IsNeutralCulture && stored_culture.Parent.Name == parent_culture_name))
                { //matching index found select and return
                    this.Dispatcher.Invoke((Action)delegate ()
                    {
                        cboLanguage.SelectedIndex = index_count;
                    });
                    return;
                }
                //store default
                if ((string)item.Tag == "en-US")
                    default_index = index_count;
                ++index_count;
            }

            this.Dispatcher.Invoke((Action)delegate ()
            {
                cboLanguage.SelectedIndex = default_index;
            });
        }

        /**************************************************************************/
        // ValidateDefaultThemes:
        /// <summary>
        /// Simple test to check whether the user has an updated and existing set of theme preview paths.
        /// </summary>
        /**************************************************************************/
        private void ValidateDefaultThemes()
        {
            // test to see whether the count is within bounds and whether the first 2 (none and blur) and the last (add theme) match our package theme count (which is set when we re-build).
            // any failures will reset AreThemesSet and UseFactoryThemes so that we are forced to re-set our factory boundled theme paths
            bool areThemesValid = false;
            // Valid only when `DefaultThemes` has at least three entries and no more than
            // `_packageThemes`, and entries 0, 1 and the last contain the package name at the same
            // index. With 6 package names and 6 stored paths, index 5 is compared with package
            // name 5.
            int lastIndexInDefaultThemes = CameraUI.Properties.Settings.Default.DefaultThemes.Count - 1;
            if (lastIndexInDefaultThemes >= 2 && lastIndexInDefaultThemes < _packageThemes.Length
                && CameraUI.Properties.Settings.Default.DefaultThemes[0].Contains(_packageThemes[0])
                && CameraUI.Properties.Settings.Default.DefaultThemes[1].Contains(_packageThemes[1])
                && CameraUI.Properties.Settings.Default.DefaultThemes[lastIndexInDefaultThemes].Contains(_packageThemes[lastIndexInDefaultThemes]))
            {
                areThemesValid = true;
            }
            if (!areThemesValid)
            {
                // Nothing is saved here. The two flags only make the next step of
                // `InitDefaultThemes` rebuild and save the list.
                CameraUI.Properties.Settings.Default.UseFactoryThemes = true; // force replace the factory bundled theme paths
                CameraUI.Properties.Settings.Default.AreThemesSet = false;
            }
        }

        /**************************************************************************/
        // InitDefaultThemes:
        /// <summary>
        /// Fill user settings theme path list (first time only)
        /// </summary>
        /**************************************************************************/
        private void InitDefaultThemes(bool validate = false)
        {
            if (validate)
            {
                ValidateDefaultThemes();
            }
            // Rebuilds the path list in package order. The five listed bundled images resolve with
            // `GetAbsolutePath`; every other name resolves under AppData. Inserting at `Count`
            // appends.
            if (CameraUI.Properties.Settings.Default.UseFactoryThemes && !CameraUI.Properties.Settings.Default.AreThemesSet)
            {
                StringCollection newDefaultThemes = new StringCollection();
                for (int i = 0; i < _packageThemes.Length; i++)
                {
                    string newThemePath = "";
                    //none, blur, stadium, add, and snapshot themes are bundled with the ccui package and are not stored in the appdata folder
                    if (_packageThemes[i] == "bg1.png" || _packageThemes[i] == "bg1_blur.png" || _packageThemes[i] == "bg2.png" || _packageThemes[i] == "snapshot.png" || _packageThemes[i] == "add.png")
                    {
                        newThemePath = GetAbsolutePath(_packageThemes[i]);
                    }
                    else
                    {
                        newThemePath = GetAbsolutePathFromAppData(_packageThemes[i]);
                    }
                    newDefaultThemes.Insert(newDefaultThemes.Count, newThemePath);
                }

                CameraUI.Properties.Settings.Default.DefaultThemes = newDefaultThemes;
                CameraUI.Properties.Settings.Default.AreThemesSet = true;
                CameraUI.Properties.Settings.Default.UseFactoryThemes = false;
                CameraUI.Properties.Settings.Default.Save();
            }

            // Reset Effects
            if (!CameraUI.Properties.Settings.Default.AreEffectMovementsSet)
            {
                StringCollection newDefaultEffectMovements = new StringCollection();
                for (int i = 0; i < _movementImages.Length; i++)
                {
                    string newThemePath = GetAbsolutePath(_movementImages[i]);
                    newDefaultEffectMovements.Insert(newDefaultEffectMovements.Count, newThemePath);
                }

                CameraUI.Properties.Settings.Default.EffectMovements = newDefaultEffectMovements;
                CameraUI.Properties.Settings.Default.AreEffectMovementsSet = true;
                CameraUI.Properties.Settings.Default.Save();
            }
        }

        private bool IsFeatureEnabled(ElroRia.PremiumFeatures feature)
        {
            // Features absent from `_tierFeatures` count as disabled, because `TryGetValue` leaves
            // the default false.
            bool available = false;
            _tierFeatures.TryGetValue(feature, out available);
            return available;
        }

        /**************************************************************************/
        // LoadSlides:
        /// <summary>
        /// Load existing slides into the user settings slide path list
        /// </summary>
        /**************************************************************************/
        private void LoadSlides()
        {
            // Skipped while an import is running, so the collection is not cleared under the
            // importer. Otherwise the collection is rebuilt from the slides folder. Non-premium
            // users are limited to the first 3 files, the notice banners are updated, and the
            // saved slide is reselected.
            if (ImportingSlide && importSlideStatus == ImportStatus.RUNNING)
                return;

            // remove client api presentation from the collection before the reload.
            // when upload slide to App Datafolder again, app data folder already contains api presentation,
            //    that images are also pushed to the collection.
            // so remove api presentation from collection if there is api presentation in the collection.
            PresentationCollection.Clear();
            this.Dispatcher.Invoke((Action)delegate ()
            {
                IsShowFreemiumWhyFewSlides = false;
            });

            if (CameraUI.Properties.Settings.Default.AreSlidesLoaded && Directory.Exists(CameraUI.Properties.Settings.Default.LoadedSlides))
            {
                // `Path.Combine` with one element returns it unchanged, so this is the stored
                // folder itself.
                var dir = new DirectoryInfo(Path.Combine(new String[] { CameraUI.Properties.Settings.Default.LoadedSlides }));
                FileInfo[] fileInfoArray = dir.GetFiles();
                int numPresentationFilesToLoad = fileInfoArray.Length;

                // `Invoke` is synchronous, so the cap to 3 set inside the delegate is already
                // applied when `ImportImageFiles` reads the count below.
                this.Dispatcher.Invoke((Action)delegate ()
                {
                    if (!IsFeatureEnabled(ElroRia.PremiumFeatures.ENTIRE_POWER_POINT))
                    {
                        if (numPresentationFilesToLoad > 3)
                        {
                            numPresentationFilesToLoad = 3;
                        }
                        IsShowFreemiumWhyFewSlides = true;
                    }
                    else
                    {
                        IsShowFreemiumWhyFewSlides = false;
                    }
                });

                var path_list = new string[fileInfoArray.Length];
                for (int i = 0; i < fileInfoArray.Length; ++i)
                {
                    path_list[i] = fileInfoArray[i].FullName;
                }
                // The full path list is passed but only `numPresentationFilesToLoad` entries are
                // imported. Files stay in place (`cloneToLocalApp: false`).
                ImportImageFiles(path_list, numPresentationFilesToLoad, cloneToLocalApp: false, ControlPanel.SupportFeature.PRESENTATION, 5);

                this.Dispatcher.Invoke((Action)delegate ()
                {
                    IsShowNoSlideUploadedMessage = false;
                    if (PresentationCollection.Count > 0)
                    {
                        IsShowDeletePresentationButton = true;
                        if (CameraUI.Properties.Settings.Default.ShowSlidesNotice && !ImportingSlide)
                        {
                            bdrSlidesNotice.Visibility = System.Windows.Visibility.Visible;
                        }
                        if (CameraUI.Properties.Settings.Default.ShowSlidesPreviewNotice && !ImportingSlide)
                        {
                            bdrSlidesPreviewNotice.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                    else
                    {
                        IsShowNoSlideUploadedMessage = true;
                    }

                });

                // Attempt to overwrite the user's active Presentation image but only if the existing value is not invalid
                if (IsSelectedPresentation && CameraUI.Properties.Settings.Default.CurrentSlideIndex < PresentationCollection.Count)
                {
                    PresentationSelect_Click(PresentationCollection[CameraUI.Properties.Settings.Default.CurrentSlideIndex], null);
                }

                // After the reload, the remote controller is sent a delete-all-presentations
                // setting update with no payload.
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.DELETE_ALL_PRESENTATION, null);
            }
            else
            {
                // With no loaded slides folder, the delete button and both notices are hidden and
                // the empty message is shown.
                this.Dispatcher.Invoke((Action)delegate ()
                {
                    IsShowDeletePresentationButton = false;
                    bdrSlidesNotice.Visibility = System.Windows.Visibility.Collapsed;
                    bdrSlidesPreviewNotice.Visibility = System.Windows.Visibility.Collapsed;
                    IsShowNoSlideUploadedMessage = true;
                });
            }
        }

        /**************************************************************************/
        // InitThemesCollection:
        /// <summary>
        /// Build theme preview image list from the user settings theme path list
        /// </summary>
        /**************************************************************************/
        public void InitThemesCollection()
        {
            // validate the default themes we have and reset the factory themes if needed
            InitDefaultThemes(true);

            // Fills `ThemesCollection` in this order: off, blur, the add button, snapshot, the
            // default theme at index 2, the remaining defaults from last to index 3, then custom
            // themes. `default_themes_count` starts at the last index and drops by one for each
            // button consumed, so the loop skips them. With 7 entries ending in snapshot and add,
            // the loop visits indexes 4 and 3.
            IsSelectedBackgrounds = true;
            int default_themes_count = CameraUI.Properties.Settings.Default.DefaultThemes.Count - 1;
            int index = 0;

            // clear the ThemesCollection and build it up again
            ThemesCollection.Clear();

            // first check if the first two user settings themes are the "Off" and "Blur" and are valid
            var paths = GetAbsolutePath(CameraUI.Properties.Settings.Default.DefaultThemes[0]);
            // Off and blur are counted only when their checksum passes and their transparent
            // preview displays.
            if (VerifyChecksum(paths) && DisplayTransparentImagePreview(paths) == ControlPanel.ErrorType.SUCCESS)
            {
                index++;
            }
            paths = GetAbsolutePath(CameraUI.Properties.Settings.Default.DefaultThemes[1]);
            if (VerifyChecksum(paths) && DisplayTransparentImagePreview(paths) == ControlPanel.ErrorType.SUCCESS)
            {
                index++;
            }

            // the bundled 'add theme' image is at the end of the collection and is by default NOT selected when we start
            var path_name = GetAbsolutePath(CameraUI.Properties.Settings.Default.DefaultThemes[default_themes_count]);
            if (path_name.Contains("add.png"))
            {
                // The add button is expected at the end of the list and is detected by file name;
                // only a successful insert consumes that entry.
                if (InitAddThemeButton(path_name, ThemesCollection, index))
                {
                    index++;
                    default_themes_count--;
                }
            }

            var path_snapshot = GetAbsolutePath(CameraUI.Properties.Settings.Default.DefaultThemes[default_themes_count]);
            if (path_snapshot.Contains("snapshot.png"))
            {
                if (InitSnapshotButton(path_snapshot, ThemesCollection, index))
                {
                    index++;
                    default_themes_count--;
                }
            }

            // add path 3 which is the stadium image - this is the default image selected when we start
            paths = GetAbsolutePath(CameraUI.Properties.Settings.Default.DefaultThemes[2]);
            if (VerifyChecksum(paths))
            {
                // A default theme whose preview fails is removed from the settings list; it is not
                // skipped.
                if (DisplayImagePreview(paths, false, index, ThemesCollection) != ControlPanel.ErrorType.SUCCESS)
                {
                    CameraUI.Properties.Settings.Default.DefaultThemes.RemoveAt(2);
                }
                else
                {
                    index++;
                }
            }

            // add the rest of the themes from our stored lists
            for (int i = default_themes_count; i > 2; i--)
            {
                var path_name1 = GetAbsolutePathFromAppData(CameraUI.Properties.Settings.Default.DefaultThemes[i]);
                if (IsFeatureEnabled(ElroRia.PremiumFeatures.CUSTOM_BACKGROUND) || VerifyChecksum(path_name1))
                {
                    if (DisplayImagePreview(path_name1, true, index, ThemesCollection) != ControlPanel.ErrorType.SUCCESS)
                    {
                        CameraUI.Properties.Settings.Default.DefaultThemes.RemoveAt(i);
                    }
                }
            }

            // Custom themes are shown for premium users or while either device identified by the
            // `LOGITECH_VID`/`C922_PID` constants is connected. They are walked in reverse so
            // failed entries can be removed in place.
            if (IsFeatureEnabled(ElroRia.PremiumFeatures.CUSTOM_BACKGROUND) ||
                UsbNotification.IsDeviceConnected(LOGITECH_VID, C922_PID) ||
                UsbNotification.IsDeviceConnected(LOGITECH_VID, C922_PID_2))
            {
                for (int i = CameraUI.Properties.Settings.Default.CustomThemes.Count - 1; i >= 0; i--)
                {
                    var path_name2 = GetAbsolutePath(CameraUI.Properties.Settings.Default.CustomThemes[i]);
                    if (DisplayImagePreview(path_name2, true, index, ThemesCollection) != ControlPanel.ErrorType.SUCCESS)
                    {
                        CameraUI.Properties.Settings.Default.CustomThemes.RemoveAt(i);
                    }
                }
            }
            ValidateCurrentThemeIndex();
        }

        private void ValidateCurrentThemeIndex()
        {
            // Clamps the saved index to the last theme; with 5 themes a saved 9 becomes 4.
            // `ThemesCollection` is assumed to hold at least one entry.
            int themeCount = ThemesCollection.Count() - 1;
            // the user's active backdrop should be preloaded therefore validate the index of this setting and clamp it to the last theme if the setting is out of bounds
            if (CameraUI.Properties.Settings.Default.CurrentThemeIndex > themeCount)
            {
                CameraUI.Properties.Settings.Default.CurrentThemeIndex = themeCount;
            }
            CurrTheme = ThemesCollection[CameraUI.Properties.Settings.Default.CurrentThemeIndex];
            //free user can only use bundled theme
            if (!IsFeatureEnabled(ElroRia.PremiumFeatures.CUSTOM_BACKGROUND) && !CurrTheme.FreeItem)
            {
                CameraUI.Properties.Settings.Default.CurrentThemeIndex = 1;
            }
            CameraUI.Properties.Settings.Default.CurrentThemeIndex = Math.Max(0, CameraUI.Properties.Settings.Default.CurrentThemeIndex);
            CameraUI.Properties.Settings.Default.Save();
        }

        private void InitEffectsCollection()
        {
            // The off and add tiles are always fixed at indexes 0 and 1, even when no downloaded
            // effects exist.
            NoEffectImagePreview("effect_off.png", 0); // load Effect Off (index=0)
            NoEffectImagePreview("effect_add.png", 1); // load Effect Add (index=1)

            string downloadedVFXFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\personify\\ChromaCam\\Effects\\json";
            if (!Directory.Exists(downloadedVFXFolderPath))
                return;

            var filePaths = Directory.EnumerateFileSystemEntries(downloadedVFXFolderPath);
            foreach (var filePath in filePaths)
            {
                if (filePath != null)
                {
                    var filesPreview = filePath;
                    // Each downloaded JSON is paired with a PNG of the same name one folder up.
                    // `...\Effects\json\rain.json` maps to `...\Effects\rain.png`, and pairs
                    // missing either file are skipped.
                    filesPreview = filesPreview.Replace("json\\", "");
                    filesPreview = filesPreview.Replace(".json", ".png");

                    if (File.Exists(filesPreview) && File.Exists(filePath))
                    {
                        StreamingEffectImagePreview(filesPreview, filePath, null);
                    }
                }
            }

            // loaded movement effects from existing path
            for (int i = 0; i < CameraUI.Properties.Settings.Default.EffectMovements.Count; ++i)
            {
                MovementImagePreview(CameraUI.Properties.Settings.Default.EffectMovements[i]);
            }
        }

        private void InitEffectCategoryCollection()
        {
            // Six fixed categories, each keyed by its resource id and labelled in the current UI
            // culture.
            EffectCategoryCollection.Clear();
            EffectCategoryCollection.Add(new KeyValuePair<string, string>("effect_weather", GetResourceString("effect_weather")));
            EffectCategoryCollection.Add(new KeyValuePair<string, string>("effect_gaming", GetResourceString("effect_gaming")));
            EffectCategoryCollection.Add(new KeyValuePair<string, string>("effect_seasonal", GetResourceString("effect_seasonal")));
            EffectCategoryCollection.Add(new KeyValuePair<string, string>("effect_emoji", GetResourceString("effect_emoji")));
            EffectCategoryCollection.Add(new KeyValuePair<string, string>("effect_fun", GetResourceString("effect_fun")));
            EffectCategoryCollection.Add(new KeyValuePair<string, string>("effect_other", GetResourceString("effect_other")));
        }

        private void InitEffectWindDirectionCollection()
        {
            string defaultLabel = GetResourceString("effect_wind_direction_random");
            EffectWindDirectionCollection.Clear();
            // The key is the lower-cased localized label, so these keys change with the UI
            // language.
            EffectWindDirectionCollection.Add(new KeyValuePair<string, string>(defaultLabel.ToLower(), defaultLabel));

            defaultLabel = GetResourceString("effect_wind_direction_left");
            EffectWindDirectionCollection.Add(new KeyValuePair<string, string>(defaultLabel.ToLower(), defaultLabel));

            defaultLabel = GetResourceString("effect_wind_direction_right");
            EffectWindDirectionCollection.Add(new KeyValuePair<string, string>(defaultLabel.ToLower(), defaultLabel));

        }

        private void InitEffectWindFrequencyCollection()
        {
            string defaultLabel = GetResourceString("effect_wind_frequency_slow");
            EffectWindFrequencyCollection.Clear();
            EffectWindFrequencyCollection.Add(new KeyValuePair<string, string>(defaultLabel.ToLower(), defaultLabel));

            defaultLabel = GetResourceString("effect_wind_frequency_medium");
            EffectWindFrequencyCollection.Add(new KeyValuePair<string, string>(defaultLabel.ToLower(), defaultLabel));

            defaultLabel = GetResourceString("effect_wind_frequency_high");
            EffectWindFrequencyCollection.Add(new KeyValuePair<string, string>(defaultLabel.ToLower(), defaultLabel));

        }

        /// <summary>
        /// Relabels each animation that has a state from its resource id, falling back to the raw
        /// state text when no id is mapped.
        /// </summary>
        private void UpdateAnimationNames()
        {
            foreach (var anim in AnimationsCollection)
            {
                if (!string.IsNullOrEmpty(anim.AnimationState))
                {
                    var resxId = PsyAnimation.GetAnimationResxId(anim.AnimationState);
                    anim.AnimationName = string.IsNullOrEmpty(resxId) ? anim.AnimationState : GetResourceString(resxId);
                }
            }
        }


        public string GetResourceString(string name)
        {
            // A new resource manager is built on each call. Lookups use the current UI culture,
            // and `GetString` returns null for a missing key.
            ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            return rm.GetString(name);
        }

        /**************************************************************************/
        // DetermineCustomThemePath:
        /// <summary>
        /// Setup custom theme path
        /// </summary>
        /**************************************************************************/
        private void DetermineCustomThemePath()
        {
            // The custom theme folder is roaming AppData plus `CUSTOM_THEMES_SUB_PATH`, joined by
            // concatenation, so the constant must carry its own leading separator; the folder is
            // created if absent.
            _customThemePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (_customThemePath != null)
            {
                _customThemePath += CUSTOM_THEMES_SUB_PATH;
                if (!Directory.Exists(_customThemePath))
                {
                    Directory.CreateDirectory(_customThemePath);
                }
            }
        }

        private void DetermineCustomSplashScreenPath()
        {
            // Same pattern for splash screens, using `CUSTOME_SPLASH_SCREEN_SUB_PATH`.
            _customSplashScreenPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (_customSplashScreenPath != null)
            {
                _customSplashScreenPath += CUSTOME_SPLASH_SCREEN_SUB_PATH;
                if (!Directory.Exists(_customSplashScreenPath))
                {
                    Directory.CreateDirectory(_customSplashScreenPath);
                }
            }
        }
    }
}
