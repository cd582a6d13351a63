/*
 * Handles the remote-control side of the window: a host is started or stopped from a toggle, with
 * retries driven by a timer. Commands from the peer are sent through one dispatcher that updates
 * addresses, settings and status text, and each received command is added to a text log. Status
 * text is shown for a time and then cleared by background tasks that share a counter and a keep
 * flag. The rest of the file holds collection filters, preview on/off handling around minimize and
 * restore, selection clearing across the content tabs, and change-notifying properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;
using ElroRia;
using UIResources;
using YoutubeExplode.Common;

namespace CameraUI
{
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Callback given to the host in RemoteInitializeConnection, so it can run for any command
        /// the peer sends. Each case reads RealData with an "as" cast, so data of the wrong type
        /// becomes null rather than throwing. Commands with no case still reach the log call at the
        /// end.
        /// </summary>
        private void ProcessRemoteCommand(object sender, NetworkHandler.Common.NetworkEventArgs args)
        {
            var command = args.ReceiveValue.Command;
            switch (command)
            {
                case NetworkHandler.Common.NetworkCommand.Sync:
                    {
                        // Applies the setting data the peer sent; this is the receiving half of
                        // the exchange whose sending half is the RequestHostSetting case.
                        remoteController.UpdateSettings(args.ReceiveValue.RealData as NetworkHandler.SettingHandler.SettingData);
                        break;
                    }
                case NetworkHandler.Common.NetworkCommand.OnStop:
                    SetRemoteControlStatusMessage(GetRemoteControlStatusMessage(NetworkHandler.RemoteHandler.StatusMessageType.SyncSuccess), 10000, false);
                    break;
                case NetworkHandler.Common.NetworkCommand.OnConnect:
                    {
                        // Only the first address is used; a null or empty list leaves
                        // RemoteConnectedAddress as it was.
                        var clientAddressList = args.ReceiveValue.RealData as List<string>;
                        if (clientAddressList != null && clientAddressList.Count > 0)
                        {
                            RemoteConnectedAddress = clientAddressList[0];
                        }
                    }
                    break;
                case NetworkHandler.Common.NetworkCommand.Disconnected:
                    RemoteConnectedAddress = string.Empty;
                    break;
                case NetworkHandler.Common.NetworkCommand.ConnectionRefused:
                    {
                        // The dialog is opened from a pool task through ExecuteUpdate, so the
                        // callback returns while the warning box is still open.
                        Task.Run(() =>
                        {
                            NetworkHandler.RemoteHandler.ControlExtensions.ExecuteUpdate(() =>
                            {
                                string message = GetRemoteControlStatusMessage(NetworkHandler.RemoteHandler.StatusMessageType.Disconnected);
                                SetRemoteControlStatusMessage(message, 10000, false);
                                ChromaCamMessageBox.ShowUnique(message, "ChromaCam RemoteControl", MessageBoxButton.OK, MessageBoxImage.Warning);
                            });
                        });
                        break;
                    }
                case NetworkHandler.Common.NetworkCommand.Refused:
                    // Unchecks the toggle and runs its click handler directly, so the same path a
                    // user click takes decides, from IsEnableRemoteControl, whether the host is
                    // stopped.
                    NetworkHandler.RemoteHandler.ControlExtensions.ExecuteUpdate(() =>
                    {
                        btnRemoteControl.IsChecked = false;
                        btnRemoteControl_Click(btnRemoteControl, null);
                    });
                    break;
                case NetworkHandler.Common.NetworkCommand.RequestHostSetting:
                    // Passing true keeps this text shown until a later message replaces it,
                    // because the wait time is skipped for kept messages.
                    SetRemoteControlStatusMessage(GetRemoteControlStatusMessage(NetworkHandler.RemoteHandler.StatusMessageType.WaitingForSetting), VIDEO_LOCAL_FAST_FORWARD, true);
                    // Setting ResponseValue is how the reply goes back to the peer: the settings
                    // of the RemoteSyncSettingTypes list, built with the peer's setting data
                    // passed in.
                    args.ResponseValue = remoteController.GetSettings(NetworkHandler.SettingHandler.SettingTypeHandler.RemoteSyncSettingTypes.ToArray(),
                        args.ReceiveValue.RealData as NetworkHandler.SettingHandler.SettingData);
                    break;
                case NetworkHandler.Common.NetworkCommand.Error:
                    {
                        var exc = args.ReceiveValue.RealData as NetworkHandler.Common.RemoteException;
                        // Only a failed setting sync is turned into a status message; other errors
                        // are only logged by the call after the switch.
                        if (exc != null && exc.ErrorType == NetworkHandler.Common.RemoteResultType.SyncSettingDataFailed)
                        {
                            string remainingItems = "remote host";
                            if (exc.ErrorParamaters.ContainsKey(NetworkHandler.Common.RemoteErrorDataKey.RemoteSettingUnsupportedItems))
                            {
                                remainingItems = exc.ErrorParamaters[NetworkHandler.Common.RemoteErrorDataKey.RemoteSettingUnsupportedItems];
                            }
                            // The mismatch text is used as a format string, and the unsupported
                            // item list (or the fallback "remote host") fills its first
                            // placeholder.
                            SetRemoteControlStatusMessage(
                                    string.Format(GetRemoteControlStatusMessage(NetworkHandler.RemoteHandler.StatusMessageType.ClientMismached), remainingItems),
                                    10000,
                                    false
                                );
                        }
                    }
                    break;
            }
            // Runs for every command, so passing the command picks error severity for Error and
            // info severity for the rest.
            AddRemoteInfoLog(args.ReceiveValue.ToString(), args.ReceiveValue.Command);
        }

        private void btnRemoteClose_Click(object sender, RoutedEventArgs e)
        {
            ShowRemoteControlSettings = false;
        }

        /// <summary>
        /// Writes to the file logger only when one exists, but always appends to RemoteLogging, so
        /// the on-screen log keeps growing until Ctrl+D clears it.
        /// </summary>
        private void AddRemoteInfoLog(string log, NetworkHandler.Common.NetworkCommand command = NetworkHandler.Common.NetworkCommand.Info)
        {
            if (mLogger != null)
            {
                if (command == NetworkHandler.Common.NetworkCommand.Error)
                {
                    mLogger.Log(psy.Severity.Error, log);
                }
                else
                {
                    mLogger.Log(psy.Severity.Info, log);
                }
            }
            RemoteLogging += log + Environment.NewLine;
        }

        /// <summary>
        /// With showMessage true the text is logged as an error and shown in a modal box through
        /// ExecuteUpdate; with false it is only logged at info level.
        /// </summary>
        private void SetRemoteInfoNotification(string message, bool showMessage = false)
        {
            if (showMessage)
            {
                AddRemoteInfoLog(message, NetworkHandler.Common.NetworkCommand.Error);
                NetworkHandler.RemoteHandler.ControlExtensions.ExecuteUpdate(() =>
                {
                    ChromaCamMessageBox.Show(message, "ChromaCam RemoteControl", MessageBoxButton.OK, MessageBoxImage.Error);
                });
            }
            else
            {
                AddRemoteInfoLog(message, NetworkHandler.Common.NetworkCommand.Info);
            }
        }

        /// <summary>
        /// Tick handler of remoteRetryConnectTimer. A tick that lands while a host is being set up
        /// is skipped, and once the connection is alive the timer switches itself off.
        /// </summary>
        private async void RemoteRetryConnectTimerEslapsed(object sender, ElapsedEventArgs e)
        {
            if (isInitializingHost)
            {
                return;
            }
            if (remoteController != null && remoteController.IsConnectionAlive)
            {
                remoteRetryConnectTimer.Enabled = false;
                return;
            }
            AddRemoteInfoLog("Retry to initialize host...");
            try
            {
                // RemoteInitializeConnection returns its failure instead of throwing it;
                // rethrowing here sends both kinds of failure into the one catch below.
                Exception rEx = await RemoteInitializeConnection();
                if (rEx != null)
                {
                    throw rEx;
                }
                SetRemoteControlStatusMessage(GetRemoteControlStatusMessage(NetworkHandler.RemoteHandler.StatusMessageType.RetryConnectSuccess), VIDEO_LOCAL_FAST_FORWARD, false);
            }
            catch (Exception ex)
            {
                AddRemoteInfoLog($"Retry connect error: {ex.Message}", NetworkHandler.Common.NetworkCommand.Error);
                SetRemoteControlStatusMessage(GetRemoteControlStatusMessage(NetworkHandler.RemoteHandler.StatusMessageType.RetryConnectFailed), VIDEO_LOCAL_FAST_FORWARD, false);
            }
        }

        /// <summary>
        /// Stops any running host, then starts a new one with the certificate, app info and check
        /// list, and returns the exception instead of throwing it. isInitializingHost is raised
        /// first and lowered on both exits, so timer ticks and StopHost can see that a setup is in
        /// progress.
        /// </summary>
        private async Task<Exception> RemoteInitializeConnection()
        {
            try
            {
                isInitializingHost = true;
                await remoteController.StopHost();
                // The certificate file name comes from settings and is resolved against the folder
                // of the running assembly, not the working directory.
                string rFullCertPath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), Properties.Settings.Default.RemoteControlCert);
                string rMainCertPass = Properties.Settings.Default.RemoteControlCertPass;
                string versionNumber = string.Empty;
                // The version is read through ExecuteUpdate, the helper this file uses for work on
                // UI objects, before it is placed in both app info records.
                NetworkHandler.RemoteHandler.ControlExtensions.ExecuteUpdate(() => { versionNumber = VersionNumber; });
                List<NetworkHandler.Common.RemoteCheckCriteria> rCustomCheck = new List<NetworkHandler.Common.RemoteCheckCriteria> {
                        new NetworkHandler.Common.RemoteCheckCriteria()
                        {
                            AppType = "ChromaCam RemoteControl",
                            AppVersion = versionNumber
                        }};

                // The lambda routes every command of the new host into ProcessRemoteCommand.
                await remoteController.InitializeHost(RemoteAddress,
                    rFullCertPath, rMainCertPass,
                    (ctrl, rArg) => ProcessRemoteCommand(ctrl, rArg),
                    new NetworkHandler.Common.LocalAppInfo
                    {
                        AppType = "Milerel ChromaCam",
                        AppVersion = versionNumber,
                        Culture = Properties.Settings.Default.Culture
                    }, 
                    rCustomCheck
                );
                // A successful start ends any retry cycle that the toggle handler started.
                remoteRetryConnectTimer.Enabled = false;
                AddRemoteInfoLog("Host started successfully", NetworkHandler.Common.NetworkCommand.Info);
                SetRemoteControlStatusMessage(GetRemoteControlStatusMessage(NetworkHandler.RemoteHandler.StatusMessageType.Connecting), VIDEO_LOCAL_FAST_FORWARD, false);
            }
            catch (Exception ex)
            {
                AddRemoteInfoLog($"Starting host error: {ex.Message}", NetworkHandler.Common.NetworkCommand.Error);
                // Cleanup after a failed start has its own try, so an error while stopping is
                // logged and the addresses and flag are still reset.
                try
                {
                    await remoteController.StopHost();
                }
                catch (Exception ex2)
                {
                    AddRemoteInfoLog($"Try stopping host error: {ex2.Message}", NetworkHandler.Common.NetworkCommand.Error);
                }
                RemoteLocalAddress = string.Empty;
                RemoteConnectedAddress = string.Empty;
                isInitializingHost = false;
                return ex;
            }
            // The shown addresses are taken back from the controller after start, so they show
            // what the host actually uses rather than what was asked for.
            RemoteLocalAddress = remoteController.HostName;
            RemoteAddress = remoteController.HostAddress;
            isInitializingHost = false;
            IsRemoteControlInitializing = false;
            return null;
        }

        /// <summary>
        /// Returns the exception instead of throwing, matching RemoteInitializeConnection so the
        /// toggle handler treats both the same way.
        /// </summary>
        private async Task<Exception> StopHost()
        {
            try
            {
                // The retry timer is switched off first, so a tick cannot start the host again
                // while it is being stopped.
                remoteRetryConnectTimer.Enabled = false;
                // Read before stopping, so the Disconnected message below is shown only when a
                // live connection is actually ended.
                bool isAliveState = remoteController.IsConnectionAlive;
                await remoteController.StopHost();
                // When a setup is still running, IsRemoteControlInitializing is raised again so
                // the UI keeps its busy state until that setup finishes.
                if (isInitializingHost)
                {
                    IsRemoteControlInitializing = true;
                    AddRemoteInfoLog("Host is initializing, stop after finished initializing", NetworkHandler.Common.NetworkCommand.Info);
                }
                else
                {
                    AddRemoteInfoLog("Host stopped successfully", NetworkHandler.Common.NetworkCommand.Info);
                }
                if (isAliveState)
                {
                    SetRemoteControlStatusMessage(GetRemoteControlStatusMessage(NetworkHandler.RemoteHandler.StatusMessageType.Disconnected), VIDEO_LOCAL_FAST_FORWARD, false);
                }
                RemoteLocalAddress = string.Empty;
                RemoteConnectedAddress = string.Empty;
            }
            catch (Exception ex)
            {
                AddRemoteInfoLog($"Stopping host error: {ex.Message}", NetworkHandler.Common.NetworkCommand.Error);
                RemoteLocalAddress = string.Empty;
                RemoteConnectedAddress = string.Empty;
                return ex;
            }
            return null;
        }

        /// <summary>
        /// IsRemoteControlInitializing is raised on the UI thread before the work moves to a pool
        /// task, and the finally block lowers it whatever the outcome. The handler branches on
        /// IsEnableRemoteControl, not on the sender, so code can call it with a null event.
        /// </summary>
        private void btnRemoteControl_Click(object sender, RoutedEventArgs e)
        {
            IsRemoteControlInitializing = true;
            Task.Run(async () =>
            {
                try
                {
                    if (IsEnableRemoteControl)
                    {
                        Exception ex = await RemoteInitializeConnection();
                        if (ex != null)
                        {
                            // A failure the controller marks as recoverable starts the timer,
                            // whose ticks call RemoteRetryConnectTimerEslapsed until a start
                            // succeeds.
                            if (!remoteController.InitializeHostUnrecoverableError)
                            {
                                AddRemoteInfoLog($"Initialize host error, start retrying to initialize with interval {remoteRetryConnectTimer.Interval}ms", NetworkHandler.Common.NetworkCommand.Error);
                                remoteRetryConnectTimer.Enabled = true;
                                SetRemoteControlStatusMessage(GetRemoteControlStatusMessage(NetworkHandler.RemoteHandler.StatusMessageType.ConnectionFailed), VIDEO_LOCAL_FAST_FORWARD, false);
                                // The interval is shown in whole seconds, truncated by the int
                                // cast: for example an interval of 12500 with a divisor of 1000
                                // shows 12. This second message reaches the screen 1500 ms after
                                // the first, because SetRemoteControlStatusMessage delays while
                                // another message is active.
                                SetRemoteControlStatusMessage(string.Format(GetRemoteControlStatusMessage(NetworkHandler.RemoteHandler.StatusMessageType.RetryToConnect), 
                                    (int)(remoteRetryConnectTimer.Interval / ONE_SECOND_IN_MS)), VIDEO_LOCAL_FAST_FORWARD, false);
                            }
                            else
                            {
                                AddRemoteInfoLog($"Initialize host unrecoverable error:{ex.Message}", NetworkHandler.Common.NetworkCommand.Error);
                                remoteRetryConnectTimer.Enabled = false;
                                // Switching the feature off after an unrecoverable error keeps
                                // later retries from starting.
                                IsEnableRemoteControl = false;
                            }
                            // Rethrown so the shared catch clears the addresses and logs the error
                            // for both branches.
                            throw ex;
                        }
                    }
                    else
                    {
                        Exception ex = await StopHost();
                        if (ex != null)
                        {
                            throw ex;
                        }
                    }

                }
                catch(Exception ex)
                {
                    RemoteLocalAddress = string.Empty;
                    RemoteConnectedAddress = string.Empty;
                    AddRemoteInfoLog($"Error occured: {ex.Message}", NetworkHandler.Common.NetworkCommand.Error);
                }
                finally
                {
                    IsRemoteControlInitializing = false;
                }
            });
        }

        /// <summary>
        /// Turns cloud mode on or off to match the toggle. If the sender is not a
        /// FlatMenuToggleButton the cast throws, the error is logged and nothing else happens.
        /// </summary>
        private void btnRemoteAutoMode_Click(object sender, RoutedEventArgs e)
        {
            UIResources.FlatMenuToggleButton rSender;
            try
            {
                rSender = (FlatMenuToggleButton)sender;
            }
            catch (Exception ex)
            {
                AddRemoteInfoLog($"Error occured: {ex.Message}", NetworkHandler.Common.NetworkCommand.Error);
                return;
            }
            try
            {
                if (rSender.IsChecked == true)
                {
                    var rApp = Application.Current as App;
                    // The callback runs for each connect-info report, and each report is logged
                    // whether or not it is acted on.
                    remoteController?.ProcessCloudModeEnable(rApp.m_nxCloud,
                        Properties.Settings.Default.RemoteControlCloudHeartBeatInverval,
                        (connectInfo, msg) => {
                            string showMessage = $"Current ConnectInfo, {msg}";
                            if (connectInfo != null)
                            {
                                showMessage += $": {connectInfo}";
                            }
                            AddRemoteInfoLog(showMessage, NetworkHandler.Common.NetworkCommand.Info);

                            if (connectInfo != null && remoteController != null && remoteController.IsConnectionAlive)
                            {
                                // SequenceEqual compares the address lists in order, so the same
                                // addresses in another order count as a change and lead to the
                                // prompt.
                                if (remoteController.LocalConnectInfo != null && remoteController.LocalConnectInfo.ips.SequenceEqual(connectInfo.ips))
                                {
                                    return;
                                }
                                string message = string.Format(GetResourceString("RemoteControlChangeConnectionMessage"), connectInfo.pc_id);
                                NetworkHandler.RemoteHandler.ControlExtensions.ExecuteUpdate(() =>
                                {
                                    var result = ChromaCamMessageBox.Show(message, "ChromaCam RemoteControl", MessageBoxButton.OKCancel, MessageBoxImage.Question);
                                    if (result == System.Windows.Forms.DialogResult.OK)
                                    {
                                        // Accepting the prompt sets the enable flag and runs the
                                        // toggle handler, which restarts the host through
                                        // RemoteInitializeConnection.
                                        IsEnableRemoteControl = true;
                                        btnRemoteControl_Click(btnRemoteControl, null);
                                    }
                                });
                            }
                        }    
                    );
                }
                else
                {
                    remoteController?.ProcessCloudModeDisable();
                }
            }
            catch (Exception ex)
            {
                // On any failure cloud mode is turned off and the toggle unchecked, so the button
                // does not show a mode that failed to start.
                remoteController?.ProcessCloudModeDisable();
                rSender.IsChecked = false;
                AddRemoteInfoLog($"Error occured: {ex.Message}", NetworkHandler.Common.NetworkCommand.Error);
                // Called without showMessage, so this only writes an info-level log line and shows
                // no dialog.
                SetRemoteInfoNotification($"Can't start cloud mode: {ex.Message}");
            }
        }

        /// <summary>
        /// Each call shows its text from a pool task. If another message is active the task first
        /// waits 1500 ms, then it raises the shared counter and shows its text, and unless kept it
        /// waits durationMs and lowers the counter. Text is cleared only when the counter reaches
        /// zero and neither the shared keep flag nor this call's own flag is set. Example: A (5000
        /// ms) then B at once: A shows, B waits 1500 ms and shows, A ends with the counter at 1 and
        /// leaves B, and B clears the text when it ends.
        /// </summary>
        private void SetRemoteControlStatusMessage(string message, int durationMs = 5000, bool isKeepMessage = false) {
            // Set on the caller's thread before the task starts, so the newest call decides
            // whether older tasks may clear the text when they end.
            isKeepRemoteControlStatusMessage = isKeepMessage;
            Task.Run(() =>
            {
                if (setRemoteControlStatusMessageCounter > 0)
                {
                    System.Threading.Thread.Sleep(1500);
                }
                setRemoteControlStatusMessageCounter++;
                RemoteControlStatusMessage = message;
                if (!isKeepMessage)
                {
                    System.Threading.Thread.Sleep(durationMs);
                }
                setRemoteControlStatusMessageCounter--;
                if (setRemoteControlStatusMessageCounter <= 0 && !isKeepRemoteControlStatusMessage && !isKeepMessage)
                {
                    RemoteControlStatusMessage = string.Empty;
                }
            });
        }

        /// <summary>
        /// Ctrl+D clears the remote log box; other keys pass through.
        /// </summary>
        private void tbxRemoteLogging_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.D && (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
            {
                RemoteLogging = string.Empty;
            }
        }

        /// <summary>
        /// Registers localized text for five notify types so the remote layer can show these errors
        /// in the user's language.
        /// </summary>
        private void SetRemoteControlNotifyMessage()
        {
            NetworkHandler.RemoteHandler.RemoteNotityMessage.SetNotifyMessage(
                NetworkHandler.RemoteHandler.NotifyMessageType.RemoteControlServerNotTrusted,
                GetResourceString("RemoteControlCertErrorMessage")
            );

            NetworkHandler.RemoteHandler.RemoteNotityMessage.SetNotifyMessage(
                NetworkHandler.RemoteHandler.NotifyMessageType.RemoteControlPortInUse,
                GetResourceString("RemoteControlPortErrorMessage")
            );

            NetworkHandler.RemoteHandler.RemoteNotityMessage.SetNotifyMessage(
                NetworkHandler.RemoteHandler.NotifyMessageType.IPAddressInvalid,
                GetResourceString("RemoteControlIPErrorMessage")
            );
            NetworkHandler.RemoteHandler.RemoteNotityMessage.SetNotifyMessage(
                NetworkHandler.RemoteHandler.NotifyMessageType.HostTypeInvalid,
                GetResourceString("RemoteControlHostTypeErrorMessage")
            );
            NetworkHandler.RemoteHandler.RemoteNotityMessage.SetNotifyMessage(
               NetworkHandler.RemoteHandler.NotifyMessageType.MismatchedAppVersion,
               GetResourceString("RemoteControlAppVersionMismatchedErrorMessage")
           );
        }

        /// <summary>
        /// Maps a status type to its localized resource text; types without a case give an empty
        /// string, so the status line shows nothing for them.
        /// </summary>
        private string GetRemoteControlStatusMessage(NetworkHandler.RemoteHandler.StatusMessageType type) {
            switch (type)
            {
                case NetworkHandler.RemoteHandler.StatusMessageType.ConnectionFailed:
                    return GetResourceString("RemoteControlMessageCantConnect");
                case NetworkHandler.RemoteHandler.StatusMessageType.Connecting:
                    return GetResourceString("RemoteControlMessageConnected");
                case NetworkHandler.RemoteHandler.StatusMessageType.Disconnected:
                    return GetResourceString("RemoteControlDisconnectedMessage");
                case NetworkHandler.RemoteHandler.StatusMessageType.ClientMismached:
                    return GetResourceString("RemoteControlConnectionRefusedMismatchedVersion");
                case NetworkHandler.RemoteHandler.StatusMessageType.RetryToConnect:
                    return GetResourceString("RemoteControlMessageStartRetryConnect");
                case NetworkHandler.RemoteHandler.StatusMessageType.RetryConnectSuccess:
                    return GetResourceString("RemoteControlMessageRetryConnectSuccess");
                case NetworkHandler.RemoteHandler.StatusMessageType.RetryConnectFailed:
                    return GetResourceString("RemoteControlMessageRetryConnectUnsuccess");
                case NetworkHandler.RemoteHandler.StatusMessageType.RefusedClientMismached:
                    return GetResourceString("RemoteControlRefusedConnectionMismatchedVersion");
                case NetworkHandler.RemoteHandler.StatusMessageType.SyncSuccess:
                    return GetResourceString("RemoteControlMessageSyncCompleted");
                case NetworkHandler.RemoteHandler.StatusMessageType.WaitingForSetting:
                    return GetResourceString("RemoteControlMessageSyncWaiting");
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// The e != null check means only real clicks send the update; code that calls the handler
        /// with a null event changes the setting without telling the peer.
        /// </summary>
        private void btnAutoLaunchPanel_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.IsAutoEnlargeButtonAutoPanel, null);
            }
        }
        private void btnAutoClosePanel_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.IsClosedButtonAutoPanel, null);
            }
        }

        private void BtnEnableMultiplePersonas_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.IsMultiplePersonasDisabled, null);
            }
        }

        private void BtnDisableChair_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.IsChairDisabled, null);
            }
        }
        private void btnIsShowSplashScreen_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.IsShowSplash, null);
            }
        }

        private void btnRemoteControlSettings_Click(object sender, RoutedEventArgs e)
        {
            ShowRemoteControlSettings = true;
        }

        /// <summary>
        /// Filter predicate for the streaming effects view. Objects that are not a ThemeButton are
        /// hidden, items with no category data are always shown, and with no tab selected every
        /// button is shown.
        /// </summary>
        bool FilterStreamingEffects(object obj)
        {
            if (obj is ThemeButton m)
            {
                if (m.JsonData == null || (m.JsonData != null && m.JsonData.category == null) || EffectCategoryTabSelected == string.Empty || EffectCategoryTabSelected == null)
                {
                    return true;
                }
                else
                {
                    return m.JsonData.category.Contains(EffectCategoryTabSelected);
                }
            }
            return false;
        }

        /// <summary>
        /// Filter predicate for the animations view, working like FilterStreamingEffects but on
        /// AnimationCategories: a button stays if any entry matches the selected tab through
        /// Contains.
        /// </summary>
        bool FilterAnimations(object obj)
        {
            if (obj is ThemeButton m)
            {
                if (m.AnimationCategories == null || AnimationCategoryTabSelected == string.Empty || AnimationCategoryTabSelected == null)
                {
                    return true;
                }
                else
                {
                    return m.AnimationCategories.Any(x => x.Contains(AnimationCategoryTabSelected));
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the not-found, notice and failure flags of the last image search, link lookup and
        /// video import, so an old error is not shown for the next attempt.
        /// </summary>
        private void ResetPreviousResult()
        {
            IsUnsplashResultNotFound = false;
            IsShowUnspashNotice = false;
            IsGetYouTubeLinkFail = false;
            IsShowImportVideoFailMsg = false;
        }

        /// <summary>
        /// Reads the private static field behind SystemParameters.MenuDropAlignment by reflection
        /// and forces it to false when it is true, so menus and popups drop with left alignment.
        /// The check runs again on every static property change, so if the value turns true again
        /// it is set back to false; when the field is not found nothing is changed.
        /// </summary>
        private void PopupSetting()
        {
            //Get private static field reference
            var MenuDropAlignmentField = typeof(SystemParameters).GetField("_menuDropAlignment", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

            System.Action SetAlignmentValue = () =>
            {
                if (SystemParameters.MenuDropAlignment && MenuDropAlignmentField != null)
                    MenuDropAlignmentField.SetValue(null, false);
            };

            SetAlignmentValue();
            SystemParameters.StaticPropertyChanged += (sender, e) =>
            {
                SetAlignmentValue();
            };
        }

        /// <summary>
        /// The key binding is added to the window's InputBindings at once, but the returned
        /// CommandBinding must still be added to CommandBindings by the caller, or the key gesture
        /// runs no handler.
        /// </summary>
        System.Windows.Input.CommandBinding MakeCommandBinding(System.Windows.Input.ExecutedRoutedEventHandler executed, System.Windows.Input.Key key, System.Windows.Input.ModifierKeys modifier = System.Windows.Input.ModifierKeys.None)
        {
            var command = new System.Windows.Input.RoutedCommand();
            var keyGesture = new System.Windows.Input.KeyBinding
            {
                Command = command,
                Key = key,
                Modifiers = modifier
            };
            InputBindings.Add(keyGesture);
            var commandbinding = new System.Windows.Input.CommandBinding(command, executed);
            return commandbinding;
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            // Turns the preview back on if a minimize switched it off, for the case where content
            // is rendered again before a restore message is handled.
            if (btnEnablePreview.IsChecked == false && wasAutoTurnOff == true)
            {
                wasAutoTurnOff = false;
                btnEnablePreview.IsChecked = true;
                btnEnablePreview.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        /// <summary>
        /// Hooks the window procedure so HandleMessages sees raw system commands; the HwndSource
        /// exists only once the source is initialized.
        /// </summary>
        private void OnSourceInitialized(object sender, EventArgs e)
        {
            System.Windows.Interop.HwndSource source = (System.Windows.Interop.HwndSource)PresentationSource.FromVisual(this);
            source.AddHook(HandleMessages);
        }

        /// <summary>
        /// Handle window minimize/restore commands.
        /// These commands caused the preview window to become detached from the control panel.
        /// Turn off the preview when minimizing and turn it back on when restoring so this doesn't happen.
        /// 
        /// SC_MINIMIZE = 0xF020
        /// SC_RESTORE = 0xF120
        /// </summary>
        System.IntPtr HandleMessages(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
        {
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_MINIMIZE = 0xF020;
            const int SC_RESTORE = 0xF120;

            // The 0xFFF0 mask drops the low four bits of wParam, which Windows uses internally, so
            // the command compares equal whatever those bits hold.
            if (msg == WM_SYSCOMMAND && ((int)wParam & 0xFFF0) == SC_RESTORE)
            {
                if (btnEnablePreview.IsChecked == false && wasAutoTurnOff == true)
                {
                    wasAutoTurnOff = false;
                    // The check state is changed before the Click event is raised, so the preview
                    // click handler sees the new state. The flag is cleared first so the restore
                    // is done only once.
                    Dispatcher.Invoke(() => { btnEnablePreview.IsChecked = true; });
                    btnEnablePreview.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }
            }
            if (msg == WM_SYSCOMMAND && ((int)wParam & 0xFFF0) == SC_MINIMIZE)
            {
                if (btnEnablePreview.IsChecked == true)
                {
                    wasAutoTurnOff = true;
                    Dispatcher.Invoke(() => { btnEnablePreview.IsChecked = false; });
                    btnEnablePreview.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }
            }
            // handled is left false and zero returned, so the window still minimizes or restores
            // as normal.
            return System.IntPtr.Zero;
        }
        /// <summary>
        /// Only the non-premium case does anything: the upgrade panel is hidden and the message
        /// shown inline, with an optional modal box. A premium call leaves the panels as they are.
        /// </summary>
        public void HandleLMILicense(bool isPremium, string message, bool isShowMessage)
        {
            if (!isPremium)
            {
                this.Dispatcher.Invoke(() =>
                {
                    splUpgrade.Visibility = Visibility.Collapsed;
                    splG2MInfo.Visibility = Visibility.Visible;
                    txtG2MInfo.Text = message;
                    if (isShowMessage)
                    {
                        //show msg
                        System.Windows.Forms.MessageBox.Show(message, "Pro features are disabled", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                });
            }
        }

        /// <summary>
        /// Calls from another thread are queued to the app dispatcher and return at once.
        /// wasAutoTurnOff is cleared so neither a restore nor OnContentRendered turns the preview
        /// back on.
        /// </summary>
        public void TurnOffPreviewWindows()
        {
            App rApp = Application.Current as App;

            if (!rApp.Dispatcher.CheckAccess())
            {
                rApp.Dispatcher.BeginInvoke(new Action(TurnOffPreviewWindows));
                return;
            }

            if (btnEnablePreview.IsChecked == true)
            {
                wasAutoTurnOff = false;
                Dispatcher.Invoke(() => { btnEnablePreview.IsChecked = false; });
                btnEnablePreview.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        public void CheckUpdateIfNeeded()
        {
            if (_previewHandler != null)
            {
                _previewHandler.SetUpdateRequest();
            }
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the window. Removing a newly built delegate
        /// works because delegates compare equal by target and method, so the handlers added with
        /// the same methods are detached before both timers are disposed.
        /// </summary>
        ~ControlPanel()
        {
            mUeNotifier.FlaggedToastActivated -= new EventHandler<UeFeedback.FlaggedToastEventArgs>(mUeNotifier_FlaggedToastActivated);
            mUeNotifier.FlaggedToastDismissed -= new EventHandler<UeFeedback.FlaggedToastEventArgs>(mUeNotifier_FlaggedToastDismissed);

            thriftTimer.Dispose();
            mMetricsTimer.Dispose();
        }

        /// <summary>
        /// Runs on the UI thread, marshalling itself there with a blocking Invoke when needed, then
        /// clears the filter's selected mark and sets the client filter to NONE through
        /// ErrorHandledClientCall.
        /// </summary>
        private void DeselectFilter()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => DeselectFilter());
                return;
            }

            if (CurrFilter != null)
            {
                CurrFilter.Selected = false;
            }

            ErrorHandledClientCall(() => client.SetFilter(Filter.NONE));
        }

        /// <summary>
        /// Clears the selection of the other content types, depending on which tab is open, before
        /// a new item is applied. On the backgrounds or avatars tab the current theme index is
        /// saved and a selected video is kept rather than removed; presentation and filter tabs
        /// each clear their own set. Streaming effects and the AI theme are handled outside the tab
        /// branches, and the peer is always told that a setting changed.
        /// </summary>
        private void DeselectCurrent() // Dispatch guaranteed
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => DeselectCurrent());
                return;
            }

            if (IsSelectedBackgrounds || IsSelectedAvatars)
            {
                previousThemeIndex = Properties.Settings.Default.CurrentThemeIndex;

                if (CurrSlide != null)
                {
                    CurrSlide.Selected = false;
                }

                // With a video selected, the video stays active and the other background types are
                // deselected; the preview is shown only when ShowLimitVideoPreview is off and a
                // current video exists.
                if (IsSelectedVideo)
                {
                    IsSelectedFilters = false;

                    if (!ShowLimitVideoPreview && CurrVideo != null)
                    {
                        IsShowVideoPreview = true;
                    }

                    if (CurrTheme != null)
                    {
                        CurrTheme.Selected = false;
                    }

                    if (CurrUnsplashTheme != null)
                    {
                        CurrUnsplashTheme.Selected = false;
                    }

                    if (CurrFilter != null)
                    {
                        CurrFilter.Selected = false;
                    }
                }
                else
                {
                    DeselectVideo();
                }

                // Background presentation mode stays on if any background source is still active:
                // the backgrounds tab, a selected image-search theme or a video.
                IsBackgroundPresentationMode = IsSelectedBackgrounds ||
                                               CurrentSelecteUnsplashTheme() ||
                                               IsSelectedVideo;

                DeselectFilter();
            }
            else if (IsSelectedPresentation)
            {
                if (CurrTheme != null)
                {
                    CurrTheme.Selected = false;
                }
                if (CurrUnsplashTheme != null)
                {
                    CurrUnsplashTheme.Selected = false;
                }
                IsBackgroundPresentationMode = true;
                DeselectFilter();
                DeselectVideo();
            }
            else if (IsSelectedFilters)
            {
                if (CurrTheme != null)
                {
                    CurrTheme.Selected = false;
                }

                if (CurrUnsplashTheme != null)
                {
                    CurrUnsplashTheme.Selected = false;
                }

                if (CurrSlide != null)
                {
                    CurrSlide.Selected = false;
                }

                // The filter tab turns presentation mode off and stops the video, but does not
                // call DeselectFilter, so the current filter stays applied.
                IsBackgroundPresentationMode = false;
                DeselectVideo();
            }

            if (IsSelectedStreamingEffects)
            {
                IsStreamingEffectsMode = true;
                // Saved so the effect that was active before the change can be found again.
                previousEffectIndex = Properties.Settings.Default.CurrentStreamingEffectIndex;
            }

            if (CurrAiTheme != null && CurrAiTheme.Selected)
            {
                CurrAiTheme.Selected = false;
            }

            remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.IsSettingChanged, true);
        }

        public String ProductOffer
        {
            get { return mProductOffer; }
            set
            {
                if (value == mProductOffer)
                    return;

                mProductOffer = value;
                OnPropertyChanged("ProductOffer");
            }
        }

        /// <summary>
        /// A change is written to settings and saved to disk straight away; setting the same value
        /// does neither.
        /// </summary>
        public Boolean StreamerEdition
        {
            get { return mStreamerEdition; }
            set
            {
                if (value == mStreamerEdition) return;

                mStreamerEdition = value;
                Properties.Settings.Default.StreamerEdition = mStreamerEdition;
                OnPropertyChanged("StreamerEdition");
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Selecting the tab makes ThemesCollection the active collection and hides the upgrade
        /// overlay; deselecting leaves the active collection as it was, so the next tab selected
        /// sets it.
        /// </summary>
        public bool IsSelectedBackgrounds
        {
            get { return mIsSelectedBackgrounds; }
            set
            {
                if (value == mIsSelectedBackgrounds)
                    return;

                if (value)
                {
                    mActiveCollection = ThemesCollection;

                    Dispatcher.Invoke(() =>
                    {
                        UpgradeOverlay.Visibility = Visibility.Hidden;
                    });
                }

                mIsSelectedBackgrounds = value;
                OnPropertyChanged("IsSelectedBackgrounds");
            }
        }

        public bool IsVisibleFilters
        {
            get { return mIsVisibleFilters; }
            set
            {
                if (value == mIsVisibleFilters)
                    return;

                mIsVisibleFilters = value;
                OnPropertyChanged("IsVisibleFilters");
            }
        }
        /// <summary>
        /// Works like IsSelectedBackgrounds but makes FiltersCollection the active collection.
        /// </summary>
        public bool IsSelectedFilters
        {
            get { return mIsSelectedFilters; }
            set
            {
                if (value == mIsSelectedFilters)
                    return;

                if (value)
                {
                    mActiveCollection = FiltersCollection;

                    Dispatcher.Invoke(() =>
                    {
                        UpgradeOverlay.Visibility = Visibility.Hidden;
                    });
                }

                mIsSelectedFilters = value;
                OnPropertyChanged("IsSelectedFilters");
            }
        }

        public bool IsSelectedSplashScreen
        {
            get { return mIsSelectedSplashScreen; }
            set
            {
                if (value == mIsSelectedSplashScreen)
                    return;

                mIsSelectedSplashScreen = value;
                OnPropertyChanged("IsSelectedSplashScreen");
            }
        }
    }
}
