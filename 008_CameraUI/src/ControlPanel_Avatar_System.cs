/*
 * Manages the control panel's optional avatar component and its external video-download tool. The
 * public properties feed data binding and push progress and spinner changes to the UI thread.
 * InitAvatar marks the state Validating, loads the embedded build descriptor, creates the data
 * folders, then starts a thread that checks the install and sets Installed or NotInstalled.
 * Downloads go through WebClient into fresh temp folders, and their completion handlers carry on
 * the work. GetSyncedAvatars compares the cloud creator-avatar list with the copy in application
 * settings. IsModelDownloadComplete counts finished model downloads under a lock.
 */
using CameraUI.Infrastructure.Helpers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Newtonsoft;
using System.Net;
using System.Reflection;
using System.Threading;
using psy;
using System.Net.NetworkInformation;
using System.ComponentModel;
using CameraUI.Properties;
using RestSharp;
using System.IO.Compression;
using Newtonsoft.Json;
using RalbeRex;
using System.Diagnostics;
using QRCoder;
using System.Collections.Generic;
using System.Linq;

namespace CameraUI
{
    public partial class ControlPanel : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The setter pushes the value to the percentage text block before raising the change
        /// notification. Because UpdateAvatarInstallProgress moves itself onto the UI thread,
        /// download progress callbacks on any thread can set this.
        /// </summary>
        public double AvatarInstallPercentage
        {
            get
            {
                return _avatarInstallPercentage;
            }

            set
            {
                _avatarInstallPercentage = value;
                UpdateAvatarInstallProgress(value);
                OnPropertyChanged(nameof(AvatarInstallPercentage));
            }
        }

        /// <summary>
        /// Unlike AvatarInstallPercentage, this setter only raises the notification and updates no
        /// control directly.
        /// </summary>
        public double YoutubedlInstallPercentage
        {
            get
            {
                return _youtubedlInstallPercentage;
            }

            set
            {
                _youtubedlInstallPercentage = value;
                OnPropertyChanged(nameof(YoutubedlInstallPercentage));
            }
        }

        /// <summary>
        /// Can be set from the validation thread, so the image's routed events go through the
        /// synchronous Dispatcher.Invoke. Invoke called from the UI thread itself simply runs the
        /// action there.
        /// </summary>
        public AvatarInstallState CurrentAvatarInstallState
        {
            get
            {
                return _avatarInstallState;
            }

            set
            {
                _avatarInstallState = value;
                // Only Installed clears AvatarNotReady. No other state sets it back to true here.
                if (_avatarInstallState == AvatarInstallState.Installed)
                {
                    AvatarNotReady = false;
                }
                // The image gets its Loaded event only while validating and Unloaded for every
                // other state, so handlers on those events follow the validation phase.
                if (_avatarInstallState != AvatarInstallState.Validating)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        LoadingAvtImage.RaiseEvent(new RoutedEventArgs(Image.UnloadedEvent));
                    }));
                }
                else
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        LoadingAvtImage.RaiseEvent(new RoutedEventArgs(Image.LoadedEvent));
                    }));
                }
                OnPropertyChanged(nameof(CurrentAvatarInstallState));
            }
        }

        /// <summary>
        /// Stored as an int in application settings and saved on every write, so the result
        /// survives restarts. Because of this, ValidateAvatarInstall hashes the install only while
        /// the stored state is Unknown.
        /// </summary>
        public AvatarValidationStateEnum AvatarValidationState
        {
            get
            {
                return (AvatarValidationStateEnum)Settings.Default.AvatarValidationState;
            }

            set
            {
                Settings.Default.AvatarValidationState = (int)value;
                Settings.Default.Save();
            }
        }

        public bool AvatarNotReady
        {
            get
            {
                return _avatarNotReady;
            }

            set
            {
                _avatarNotReady = value;
                OnPropertyChanged(nameof(AvatarNotReady));
            }
        }

        /// <summary>
        /// Compares three versions: the latest one reported online, the copy under application
        /// data, and a copy in the working directory. If the local copy is at least the latest and
        /// newer than the installed one, it is copied in and the method returns without asking.
        /// Otherwise, when not restoring a video, the user is prompted to download. Errors are
        /// logged and rethrown.
        /// </summary>
        private async System.Threading.Tasks.Task UpdateVersionYoutubedl()
        {
            try
            {
                // This lookup is synchronous, so the method blocks until it returns before any
                // await.
                var lastVersion = (App.Current as App).GetLastVersionYoutubedl(YoutubedlCheckLastVersionUrl);
                var lastVersionNum = this.ConvertYoutubedlVersionStringToDouble(lastVersion);
                
                youtubedlInstallPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Milerel", "Youtube-dl");
                string installedPath = Path.Combine(youtubedlInstallPath, youtubedlexe);
                string currentPath = Path.Combine(Directory.GetCurrentDirectory(), youtubedlexe);

                FileVersionInfo install_info = null;
                string event_data = string.Empty;
                // With no installed file, install_info stays null and event_data stays empty. That
                // converts to 0, so any parsable latest version counts as newer.
                if (File.Exists(installedPath))
                {
                    install_info = FileVersionInfo.GetVersionInfo(installedPath);
                }
                if (install_info != null)
                {
                    event_data = install_info.FileVersion;
                }
                var installedVersionNum = this.ConvertYoutubedlVersionStringToDouble(event_data);
                
                if (File.Exists(currentPath))
                {
                    string currentFileVersion = FileVersionInfo.GetVersionInfo(currentPath).FileVersion;
                    double currentVersionNum = this.ConvertYoutubedlVersionStringToDouble(currentFileVersion);
                    if (lastVersionNum <= currentVersionNum && currentVersionNum > installedVersionNum)
                    {
                        string directoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Milerel", "Youtube-dl");
                        string destinationPath = Path.Combine(directoryPath, youtubedlexe);
                        // A freshly created directory cannot hold the file. An existing one may,
                        // and File.Copy without overwrite throws if the destination exists, so it
                        // is deleted first.
                        if (!Directory.Exists(directoryPath))
                        {
                            Directory.CreateDirectory(directoryPath);
                        }
                        else if (File.Exists(destinationPath))
                        {
                            File.Delete(destinationPath);
                        }
                        File.Copy(currentPath, destinationPath);
                        return;
                    }
                }
                // While a video is being restored, no prompt is shown and the video controller is
                // hidden instead.
                if (mIsRestoreYouTubeVideo == false)
                {
                    if (lastVersionNum > installedVersionNum)
                    {
                        // Only a Yes answer starts the download, and it is awaited, so exceptions
                        // from setting it up surface here.
                        if (ChromaCamMessageBox.Show(this, new System.Resources.ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("update_youtubedl_version"), "ChromaCam", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == System.Windows.Forms.DialogResult.Yes)
                        {
                            await DownloadLastVersionYoutubedl();
                        }
                    }
                }
                else
                {
                    VideoControllerVisible = false;
                }
            }
            catch (Exception ex)
            {
                mLogger.Log(Severity.ERROR, "UpdateVersionYoutubedl error: " + ex.Message);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Turns a version string into a number that can be compared. Quotes and spaces are
        /// removed. With four or more dot parts, the first four are padded and cut to widths 4, 2,
        /// 2 and 3 before the dots go. For example, "2021.12.17.1" becomes 2021, 12, 17, 001, which
        /// gives 20211217001. "2021.6.30.0" gives 20210630000, which is smaller as expected.
        /// </summary>
        private double ConvertYoutubedlVersionStringToDouble(string sVersion)
        {
            double result = 0;
            var cleanVersion = sVersion.Replace("\"", "").Replace(" ", ""); // remove double quote, and space

            // pad with 0
            string[] versionSplit = cleanVersion.Split('.');
            if (versionSplit.Length >= 4)
            {
                // Substring keeps the leftmost characters, so a part longer than its width is cut.
                // For example, "12345" becomes "1234".
                var part1 = versionSplit[0].PadLeft(4, '0').Substring(0, 4);
                var part2 = versionSplit[1].PadLeft(2, '0').Substring(0, 2);
                var part3 = versionSplit[2].PadLeft(2, '0').Substring(0, 2);
                var part4 = versionSplit[3].PadLeft(3, '0').Substring(0, 3);
                cleanVersion = string.Join(".", part1, part2, part3, part4);
            }

            // With fewer than four parts, the dots are simply removed. For example, "2021.12.17"
            // gives 20211217. Text that fails to parse leaves result at 0.
            sVersion = cleanVersion.Replace(".", "");
            double.TryParse(sVersion, out result);
            return result;
        }

        /// <summary>
        /// Downloads the tool archive into a new random folder under the system temp path. Only the
        /// completion handler continues: on success it extracts the archive, and if cancelled it
        /// deletes the temp folder. Exceptions are logged and swallowed, unlike in
        /// UpdateVersionYoutubedl.
        /// </summary>
        private async System.Threading.Tasks.ValueTask DownloadLastVersionYoutubedl()
        {
            try
            {
                var tempBasePath = Path.GetTempPath();
                youtubedlTempBasePath = Path.Combine(tempBasePath, Path.GetRandomFileName());
                Directory.CreateDirectory(youtubedlTempBasePath);

                youtubedlTempDownloadPath = Path.Combine(youtubedlTempBasePath, "youtube-dl.zip");

                VideoImportPercentage = 0;

                WebClient youtubedlDownloadClient = CreateWebClient();
                // Whatever the outcome, the client is disposed and set to null at the end. The
                // null check makes a repeated call do nothing.
                youtubedlDownloadClient.DownloadFileCompleted += (s, e) =>
                {
                    mLogger.Log(Severity.INFO, string.Format("Downloading youtube-dl Completed, Succeed={0}", !e.Cancelled));
                    if (!e.Cancelled)
                    {
                        ExtractYoutubedlThreadFunc();
                    }
                    else
                    {
                        CleanUpTempDownloadFiles(youtubedlTempBasePath);
                    }
                    if (youtubedlDownloadClient != null)
                    {
                        youtubedlDownloadClient.Dispose();
                        youtubedlDownloadClient = null;
                    }
                };
                youtubedlDownloadClient.DownloadProgressChanged += (s, e) =>
                {
                    // Scaled by 0.99, so progress from the download alone tops out at 99, not 100.
                    // For example, 50 percent shows as 49.5.
                    VideoImportPercentage = (e.ProgressPercentage * 0.99);
                };

                mLogger.Log(Severity.INFO, "Downloading youtube-dl from " + YoutubedlDownloadUrl);
                if (IsNetworkAvailable())
                {
                    // A new token source replaces any earlier one on every download. Registering
                    // CancelAsync means cancelling this token stops the WebClient transfer.
                    if (youtubedlDownloadCancellationToken != null)
                    {
                        youtubedlDownloadCancellationToken = null;
                    }
                    youtubedlDownloadCancellationToken = new CancellationTokenSource();
                    youtubedlDownloadCancellationToken.Token.Register(youtubedlDownloadClient.CancelAsync);
                    await youtubedlDownloadClient.DownloadFileTaskAsync(new Uri(YoutubedlDownloadUrl), youtubedlTempDownloadPath);
                }
                else
                {
                    ChromaCamMessageBox.ShowUnique(new System.Resources.ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("youtube_download_disconnected_msg"), "",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                mLogger.Log(Severity.ERROR, "Download youtube-dl exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true when any of the five current items exists and is selected. A null item
        /// counts as not selected, so all-null gives false.
        /// </summary>
        private bool CheckWithoutVideoTabSelected()
        {
            if (
                (CurrFilter != null && CurrFilter.Selected == true)
                || (CurrSlide != null && CurrSlide.Selected == true)
                || (CurrStreamingEffect != null && CurrStreamingEffect.Selected == true)
                || (CurrTheme != null && CurrTheme.Selected == true)
                || (CurrUnsplashTheme != null && CurrUnsplashTheme.Selected == true)
            )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The local keeps false unless the delegate passed to ErrorHandledClientCall runs and
        /// assigns the client's answer.
        /// </summary>
        private bool GetPreviewPanelOnly()
        {
            var previewpanelonly = false;
            ErrorHandledClientCall(() =>
            {
                previewpanelonly = client.GetPreviewPanelOnly();
            });
            return previewpanelonly;
        }

        /// <summary>
        /// Uses the same pattern as GetPreviewPanelOnly: false stays unless the wrapped client call
        /// assigns a value.
        /// </summary>
        private bool GetHasVideoClient()
        {
            var hasvideoclient = false;
            ErrorHandledClientCall(() =>
            {
                hasvideoclient = client.GetHasVideoClient();
            });
            return hasvideoclient;
        }

        /// <summary>
        /// Enter reuses the change-link button's click handler, which then receives a null sender
        /// and null arguments.
        /// </summary>
        private void tbxYouTubeChangeLink_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Return)
            {
                btnYouTubeChangeLink_Click(null, null);
            }
        }

        private void VideoTimeControlPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Caches the panel's visibility in a field, so other code can read it without touching
            // the element.
            isShowVideoControl = (bool)e.NewValue;
        }

        /// <summary>
        /// From a non-UI thread, the method queues itself on the dispatcher without waiting and
        /// returns. On the UI thread, the cast truncates: 42.9 shows as "42 %". The update is
        /// skipped while the text block is null.
        /// </summary>
        private void UpdateAvatarInstallProgress(double percentage)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    UpdateAvatarInstallProgress(percentage);
                }));
                return;
            }
            if (tblAvatarInstallPercentage != null)
            {
                tblAvatarInstallPercentage.Text = string.Format("{0} %", (int)percentage);
            }
        }

        /// <summary>
        /// The install and data folders sit side by side under one base folder in roaming
        /// application data. The custom and creator folders go under data, and the encrypted folder
        /// under creator. The install folder itself is not created, because its existence is what
        /// ValidateAvatarInstall checks.
        /// </summary>
        private void InitAvatarPaths()
        {
            var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            avatarInstallBasePath = Path.Combine(appDataPath, "Milerel");
            _avatarInstallPath = Path.Combine(avatarInstallBasePath, avatarFolder);
            _avatarDataPath = Path.Combine(avatarInstallBasePath, avatarDataFolder);
            _customAvatarPath = Path.Combine(_avatarDataPath, CUSTOM_AVATARS_FOLDER);
            _creatorAvatarPath = Path.Combine(_avatarDataPath, CREATOR_AVATARS_FOLDER);
            _encryptedAvatarPath = Path.Combine(_creatorAvatarPath, ENCRYPTED_AVATARS_FOLDER);
            if (!Directory.Exists(_customAvatarPath))
            {
                Directory.CreateDirectory(_customAvatarPath);
            }
            if (!Directory.Exists(_creatorAvatarPath))
            {
                Directory.CreateDirectory(_creatorAvatarPath);
            }
            if (!Directory.Exists(_encryptedAvatarPath))
            {
                Directory.CreateDirectory(_encryptedAvatarPath);
            }
            mLogger.Log(Severity.INFO, "Avatar install path: " + _avatarInstallPath);
            mLogger.Log(Severity.INFO, "Avatar data path: " + _avatarDataPath);
            mLogger.Log(Severity.INFO, "Custom avatars path: " + _customAvatarPath);
            mLogger.Log(Severity.INFO, "Creator avatars path: " + _creatorAvatarPath);
            mLogger.Log(Severity.INFO, "Encrypted avatars path: " + _encryptedAvatarPath);
        }

        /// <summary>
        /// The state is set to Validating before the thread starts, so a second call during
        /// validation or installation returns at once. The build info must load first, because
        /// validation fails when it is null.
        /// </summary>
        private void InitAvatar()
        {
            if (CurrentAvatarInstallState == AvatarInstallState.Validating || CurrentAvatarInstallState == AvatarInstallState.Installing)
            {
                return;
            }

            CurrentAvatarInstallState = AvatarInstallState.Validating;
            LoadAvatarBuildInfo();
            InitAvatarPaths();
            avatarValidateThread = new Thread(ValidateAvatarInstallThreadFunc);
            avatarValidateThread.Start();
        }
        /// <summary>
        /// Reads the descriptor embedded in the assembly. A missing resource or bad JSON is logged,
        /// and avatarBuildInfo keeps its earlier value, possibly null.
        /// </summary>
        private void LoadAvatarBuildInfo()
        {
            try
            {
                using (Stream stream = Assembly.GetExecutingAssembly().
            GetManifestResourceStream("CameraUI.Resources.AvatarBuildInfo.json"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    string line = reader.ReadToEnd();
                    avatarBuildInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<AvatarBuildInfo>(line);
                }
            }
            catch (Exception ex)
            {
                mLogger.Log(Severity.ERROR, "LoadAvatarBuildInfo exception: " + ex.Message);
            }
        }

        private void ValidateAvatarInstallThreadFunc()
        {
            // On success the state becomes Installed, and avatar data and microphone devices load
            // on this thread. Creator models sync only when the stored validation is Valid and
            // avatars are selected. On failure the state becomes NotInstalled and the avatar is
            // turned off.
            if (ValidateAvatarInstall())
            {
                mLogger.Log(Severity.INFO, "Avatar installed");
                CurrentAvatarInstallState = AvatarInstallState.Installed;
                LoadAvatarDataAndSettings();
                LoadAvatarMicrophoneDevices();
                if (
                    AvatarValidationState == AvatarValidationStateEnum.Valid
                    && IsSelectedAvatars
                    )
                {
                    SyncCreatorAvatarModels();
                }
            }
            else
            {
                mLogger.Log(Severity.INFO, "Avatar not installed");
                CurrentAvatarInstallState = AvatarInstallState.NotInstalled;
                TurnOffAvatar();
            }

            // In both outcomes the progress border is hidden and the install button shown again,
            // through a synchronous call on the UI thread.
            Dispatcher.Invoke(new Action(() =>
            {
                brdAvatarInstallProgress.Visibility = Visibility.Hidden;
                btnInstallAvatar.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// The result depends on the persisted validation state. Unknown triggers a SHA-512 hash of
        /// the whole install folder, and the outcome is stored, so the hash is computed once. Valid
        /// compares version.txt with the build version. Invalid, a missing folder, or missing build
        /// info all give false without further checks.
        /// </summary>
        private bool ValidateAvatarInstall()
        {
            if (avatarBuildInfo == null)
            {
                return false;
            }
            bool result = false;
            if (Directory.Exists(_avatarInstallPath))
            {
                if (AvatarValidationState == AvatarValidationStateEnum.Unknown)
                {
                    // BitConverter gives uppercase hex pairs joined by dashes, and removing the
                    // dashes leaves uppercase hex. The comparison with checksum is an exact string
                    // comparison, so the checksum must match in case.
                    var hash = BitConverter.ToString(CameraUI.Infrastructure.Helpers.ChecksumHelper.HashDirectory("SHA-512", new DirectoryInfo(_avatarInstallPath))).Replace("-", "");
                    result = (hash == avatarBuildInfo.checksum);
                    mLogger.Log(Severity.INFO, string.Format("Downloaded Avatar hash: '{0}' | Match: {1}", hash, result));
                    if (result)
                    {
                        AvatarValidationState = AvatarValidationStateEnum.Valid;
                    }
                    else
                    {
                        AvatarValidationState = AvatarValidationStateEnum.Invalid;
                        var rm = new System.Resources.ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                        ShowAvatarMessageBox(rm.GetString("avatar_hash_mismatched"), MessageBoxImage.Error);
                    }
                }
                else if (AvatarValidationState == AvatarValidationStateEnum.Valid)
                {
                    string localVersionFilePath = Path.Combine(_avatarInstallPath, "version.txt");
                    if (File.Exists(localVersionFilePath))
                    {
                        try
                        {
                            // The file text is compared exactly, with no trimming, against the
                            // build version. A read error is logged and leaves result false.
                            string localVersion = File.ReadAllText(localVersionFilePath);
                            result = string.Equals(localVersion, avatarBuildInfo.version);
                        }
                        catch (Exception ex)
                        {
                            mLogger.Log(Severity.ERROR, "Read version.txt exception: " + ex.Message);
                        }
                    }
                    if (!result)
                    {
                        // Set when version.txt is missing, unreadable or different, so the install
                        // is reported as not valid for this version.
                        showAvatarNewVersionMsg = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Queues the message on the UI thread without waiting, so the validation thread can call
        /// it. The box appears only if avatars are still selected when the queued action runs.
        /// </summary>
        private void ShowAvatarMessageBox(string errorMsg, MessageBoxImage messageBoxImage)
        {
            Dispatcher.BeginInvoke((Action)delegate ()
            {
                if (mIsSelectedAvatars)
                {
                    ChromaCamMessageBox.ShowUnique(errorMsg, "",
                           MessageBoxButton.OK, messageBoxImage);
                }
            });
        }

        /// <summary>
        /// Each call returns a new WebClient that uses the system proxy, and both the proxy and the
        /// client use the default credentials. The caller must dispose it.
        /// </summary>
        private WebClient CreateWebClient()
        {
            var proxy = WebRequest.GetSystemWebProxy();
            proxy.Credentials = CredentialCache.DefaultCredentials;
            var result = new WebClient();
            result.UseDefaultCredentials = true;
            result.Proxy = proxy;
            return result;
        }

        /// <summary>
        /// Touches controls directly, so it must run on the UI thread. If the build info is still
        /// null after reloading, reading its version throws, and the catch block restores the
        /// install button. The transfer runs asynchronously, and the completion and progress
        /// handlers attached here do the rest.
        /// </summary>
        private void DownloadAvatar()
        {
            if (avatarBuildInfo == null)
            {
                LoadAvatarBuildInfo();
            }
            brdAvatarInstallProgress.Visibility = Visibility.Visible;
            btnInstallAvatar.Visibility = Visibility.Hidden;
            try
            {
                AvatarInstallPercentage = 0;

                var tempBasePath = Path.GetTempPath();
                avatarTempBasePath = Path.Combine(tempBasePath, Path.GetRandomFileName());
                Directory.CreateDirectory(avatarTempBasePath);

                avatarTempDownloadPath = Path.Combine(avatarTempBasePath, "avatar.zip");

                avatarDownloadClient = CreateWebClient();
                avatarDownloadClient.DownloadFileCompleted += AvatarDownloadClient_DownloadFileCompleted;
                avatarDownloadClient.DownloadProgressChanged += AvatarDownloadClient_DownloadProgressChanged;

                var urlBase = Settings.Default.AvatarDownloadUrl;
                var folder = avatarFolder;
                var ext = "zip";
                var version = avatarBuildInfo.version;
                // The settings base URL gets query parameters for the avatar folder, the zip
                // extension and the build version. The values are inserted as they are, with no
                // escaping.
                var fileurl = $"{urlBase}?file={folder}&ext={ext}&version={version}";

                mLogger.Log(Severity.INFO, "Downloading Avatar from " + $"{fileurl}" + " into " + avatarTempDownloadPath);
                if (IsNetworkAvailable())
                {
                    // The metric is posted once the asynchronous download has started, before it
                    // finishes.
                    avatarDownloadClient.DownloadFileAsync(new Uri(fileurl), avatarTempDownloadPath);
                    (App.Current as App).PostMetric("Download avatar");
                }
                else
                {
                    ChromaCamMessageBox.ShowUnique(new System.Resources.ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("avatar_download_disconnected_msg"), "",
                   MessageBoxButton.OK, MessageBoxImage.Error);
                    // With no network, the state returns to NotInstalled and the controls return
                    // to their idle layout.
                    CurrentAvatarInstallState = AvatarInstallState.NotInstalled;
                    brdAvatarInstallProgress.Visibility = Visibility.Hidden;
                    btnInstallAvatar.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // On any setup exception, the controls return to their idle layout and a
                // half-built client is disposed.
                brdAvatarInstallProgress.Visibility = Visibility.Hidden;
                btnInstallAvatar.Visibility = Visibility.Visible;
                mLogger.Log(Severity.ERROR, "DownloadAvatar exception: " + ex.Message);
                if (avatarDownloadClient != null)
                {
                    avatarDownloadClient.Dispose();
                    avatarDownloadClient = null;
                }
            }
        }

        (List<CreatorAvatar>, List<CreatorAvatar>, List<CreatorAvatar>) GetSyncedAvatars()
        {
            // Returns the lists of cloud items to download, local items to delete and cloud items
            // to update. If the cloud list fails to load, a message is shown and all three lists
            // come back empty. If the cloud list is empty, every local entry is marked for
            // deletion. Along the way, user names and emails on local entries and gallery items
            // are refreshed. Dispatcher.Invoke is used, so the method expects to run off the UI
            // thread.
            var app = App.Current as App;
            var downloadList = new List<CreatorAvatar>();
            var deleteList = new List<CreatorAvatar>();
            var updateList = new List<CreatorAvatar>();
            var cloudCreatorAvatars = new List<CreatorAvatar>();
            var avatars = avatarCloudController.ListAvatar(out string error);
            if (avatars == null)
            {
                mLogger?.Log(Severity.WARNING, $"Fail to get avatar list from cloud: {error}");
                Dispatcher.Invoke(new Action(() =>
                {
                    ChromaCamMessageBox.ShowUnique(App.rm.GetString("network_disruption_msg"), "",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                }));
                return (downloadList, deleteList, updateList);
            }
            if (avatars.AvatarList == null || avatars.AvatarList.Length == 0)
            {
                foreach (var item in Settings.Default.CreatorAvatars)
                {
                    deleteList.Add(item);
                }
                return (downloadList, deleteList, updateList);
            }
            mLogger?.Log(Severity.INFO, $"Creator avatar number item: {avatars?.AvatarList?.Length}");
            foreach (var item in avatars.AvatarList)
            {
                cloudCreatorAvatars.Add(CreatorAvatar.FromCloudAvatar(item));
            }
            var cloudIds = cloudCreatorAvatars.Select(x => x.Id).ToList();
            var downloadConditions = new Func<CreatorAvatar, bool>((cloudItem) =>
            {
                // One id can have several local entries, for example an imported copy next to a
                // synced one. A REMOVED or SYNCED entry blocks the download. An IMPORTED entry
                // allows it only when another user did the import. No local entry at all means
                // download.
                var localItems = Settings.Default.CreatorAvatars.FindAll((x) => x.Id == cloudItem.Id);
                if (localItems.Count > 0)
                {
                    if (localItems.Find((x) => x.Status == CreatorAvatarStatus.REMOVED) != null
                        || localItems.Find((x) => x.Status == CreatorAvatarStatus.SYNCED) != null)
                    {
                        return false;
                    }
                    var importedItem = localItems.Find((x) => x.Status == CreatorAvatarStatus.IMPORTED);
                    if (importedItem != null)
                    {
                        if (importedItem.ImporterId != app.m_login_result.userId)
                        {
                            return true;
                        }
                        return false;
                    }

                    return false;
                }
                return true;
            });
            var updateConditions = new Func<CreatorAvatar, bool>((cloudItem) =>
            {
                // Only non-imported, non-removed local entries are considered. An update is listed
                // when the hashes differ, but only if the cloud hash is non-empty or the encrypted
                // flag changed. An empty cloud hash with the same flag is never listed.
                var localItem = Settings.Default.CreatorAvatars.Find((x) => x.Id == cloudItem.Id
                    && x.Status != CreatorAvatarStatus.IMPORTED
                    && x.Status != CreatorAvatarStatus.REMOVED);
                if (localItem != null)
                {
                    if (!string.IsNullOrEmpty(cloudItem.ModelHash) || localItem.Encrypted != cloudItem.Encrypted)
                    {
                        return cloudItem.ModelHash != localItem.ModelHash;
                    }
                }
                return false;
            });
            // Local entries whose id is missing from the cloud list are marked for deletion,
            // whatever their status.
            deleteList = Settings.Default.CreatorAvatars.Where((localItem) => !cloudIds.Contains(localItem.Id)).ToList();
            downloadList = cloudCreatorAvatars.Where((cloudItem) => downloadConditions.Invoke(cloudItem)).ToList();
            updateList = cloudCreatorAvatars.Where((cloudItem) => updateConditions.Invoke(cloudItem)).ToList();
            
            bool needUpdateRealId = false;
            Settings.Default.CreatorAvatars.ForEach((localItem) =>
            {
                bool hasChanged = false;
                // update imported creator avatar itself
                if (localItem.Status == CreatorAvatarStatus.IMPORTED)
                {
                    // Each imported entry costs one cloud request, looked up by its model hash. A
                    // failed lookup is logged and leaves that entry unchanged.
                    var status = avatarCloudController.GetAvatar(localItem.ModelHash, string.Empty, -1, out Avatar avatarItem, out string gerror);
                    if (status == AvatarCloudController.ErrorCode.OK)
                    {
                        if (avatarItem.UserName != localItem.UserName || avatarItem.Email != localItem.Email)
                        {
                            localItem.UserName = avatarItem.UserName;
                            localItem.Email = avatarItem.Email;
                            hasChanged = true;
                        }
                    }
                    else
                    {
                        mLogger.Log(Severity.ERROR, $"Fail to update username/email of imported avatar: {gerror}");
                    }
                }
                else
                {
                    var item = cloudCreatorAvatars.Find(x => x.Id == localItem.Id);
                    if (item != null)
                    {
                        if (localItem.UserName != item.UserName || localItem.Email != item.Email)
                        {
                            localItem.UserName = item.UserName;
                            localItem.Email = item.Email;
                            hasChanged = true;
                        }
                    }
                }

                // update avatar item in gallery
                if (hasChanged)
                {
                    // Invoke blocks until the gallery item is updated, so needUpdateRealId is
                    // final once the loop ends. The gallery item is matched by cloud id and
                    // creator status.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        var themeCurrAvt = AvatarsCollection.Where(x => x.CloudId == localItem.Id && x.CreatorStatus == localItem.Status).FirstOrDefault();
                        if (themeCurrAvt != null)
                        {
                            themeCurrAvt.Username = localItem.UserName;
                            themeCurrAvt.Email = localItem.Email;
                            if (themeCurrAvt == CurrAvatar)
                            {
                                needUpdateRealId = true;
                            }
                        }
                    }));
                }
            });
            // The overlay is refreshed at most once, and only if the current avatar's details
            // changed.
            if (needUpdateRealId == true)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    HandleRealIdOverlay();
                }));
            }
            if (downloadList.Count > 0)
            {
                mLogger?.Log(Severity.INFO, $"There are {downloadList.Count} new avatar models on cloud");
            }
            else
            {
                mLogger?.Log(Severity.INFO, $"There is no new avatar models on cloud");
            }
            return (downloadList, deleteList, updateList);
        }

        /// <summary>
        /// Called once per finished model download. Only the call that brings the counter to the
        /// total returns true and resets the counter, the total and the sync flags. For example,
        /// with a total of 3 the calls return false, false, true. With a total of 0, the first call
        /// already completes.
        /// </summary>
        private bool IsModelDownloadComplete()
        {
            bool isModelDownloaded = false;
            lock (_avtCloudDownloadLock)
            {
                CloudAvatarDownloadedCounter++;
                if (CloudAvatarDownloadedCounter >= CloudAvatarDownloadedTotal)
                {
                    CloudAvatarDownloadedCounter = 0;
                    CloudAvatarDownloadedTotal = 0;
                    IsSyncModel = false;
                    mIsDownloadingAvatarModel = false;
                    isModelDownloaded = true;
                }
                // Any integer modulo 1 is zero, so the group counter advances on every call,
                // inside the same lock.
                if (CloudAvatarDownloadedCounter % 1 == 0)
                {
                    CurrentCloudAvatarGroup++;
                }
            }
            return isModelDownloaded;
        }
    }
}
