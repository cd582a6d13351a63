/*
 * Gathers the control panel's theme, splash-screen and slide lists into sync payloads, reacts to
 * remote-control connection changes, checks locally stored creator avatars, and holds small UI and
 * client helpers. The three Load...Data methods share one pattern. Each walks its collection and
 * hashes every thumbnail with SHA-256. It then drops the image bytes of any item whose path and
 * hash, plus type for themes and splash screens, already appear in the pre-sync data, so unchanged
 * images are not resent. Each returns a positional List<object>, so the element order is part of
 * its contract with whoever reads it. The nested AnimationPoseTransition gives a pose pair value
 * equality for key lookups, and the PsyAnimation getters turn lookup misses into empty defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using CameraUI.Properties;
using NetworkHandler.Common;
using NetworkHandler.RemoteHandler;
using NetworkHandler.SettingHandler;
using psy;

namespace CameraUI
{
    /// <summary>
    /// The Milerel Camera's control panel.
    /// </summary>
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared brush table built once per type, so brushes are reused rather than allocated on
        /// each use; callers pick a colour by index, so reordering or removing entries shifts every
        /// later index.
        /// </summary>
        private static readonly SolidColorBrush[] SOLID_COLOR_BRUSH_LIST =
            {
                new SolidColorBrush(Color.FromRgb(200,200,200)),
                new SolidColorBrush(Color.FromRgb(255,255,255)),
                new SolidColorBrush(Color.FromRgb(155,75,110)),
                new SolidColorBrush(Color.FromRgb(205,125,160)),
                new SolidColorBrush(Color.FromRgb(255,175,210)),
                new SolidColorBrush(Color.FromRgb(155,100,155)),
                new SolidColorBrush(Color.FromRgb(205,150,205)),
                new SolidColorBrush(Color.FromRgb(255,200,255)),
                new SolidColorBrush(Color.FromRgb(110,75,155)),
                new SolidColorBrush(Color.FromRgb(160,125,205)),
                new SolidColorBrush(Color.FromRgb(210,175,255)),
                new SolidColorBrush(Color.FromRgb(100,100,155)),
                new SolidColorBrush(Color.FromRgb(150,150,205)),
                new SolidColorBrush(Color.FromRgb(200,200,255)),
                new SolidColorBrush(Color.FromRgb(75,110,155)),
                new SolidColorBrush(Color.FromRgb(125,160,205)),
                new SolidColorBrush(Color.FromRgb(175,210,255)),
                new SolidColorBrush(Color.FromRgb(100,155,155)),
                new SolidColorBrush(Color.FromRgb(150,205,205)),
                new SolidColorBrush(Color.FromRgb(200,255,255)),
                new SolidColorBrush(Color.FromRgb(75,155,110)),
                new SolidColorBrush(Color.FromRgb(125,205,160)),
                new SolidColorBrush(Color.FromRgb(175,255,210)),
                new SolidColorBrush(Color.FromRgb(100,155,100)),
                new SolidColorBrush(Color.FromRgb(150,205,150)),
                new SolidColorBrush(Color.FromRgb(200,255,200)),
                new SolidColorBrush(Color.FromRgb(110,155,75)),
                new SolidColorBrush(Color.FromRgb(160,205,125)),
                new SolidColorBrush(Color.FromRgb(210,255,175)),
                new SolidColorBrush(Color.FromRgb(155,155,100)),
                new SolidColorBrush(Color.FromRgb(205,205,150)),
                new SolidColorBrush(Color.FromRgb(255,255,200)),
                new SolidColorBrush(Color.FromRgb(155,110,75)),
                new SolidColorBrush(Color.FromRgb(205,160,125)),
                new SolidColorBrush(Color.FromRgb(255,210,175)),
                new SolidColorBrush(Color.FromRgb(155,100,100)),
                new SolidColorBrush(Color.FromRgb(205,150,150)),
                new SolidColorBrush(Color.FromRgb(255,200,200)),
                new SolidColorBrush(Color.FromRgb(39,39,39)),
                new SolidColorBrush(Color.FromRgb(115,115,115)),
                new SolidColorBrush(Color.FromRgb(196,196,196)),
                new SolidColorBrush(Color.FromRgb(244,197,73)),
                new SolidColorBrush(Color.FromRgb(245,213,127)),
                new SolidColorBrush(Color.FromRgb(243,225,176))
            };

        /// <summary>
        /// Immutable pose pair compared by value, so two separately created instances with the same
        /// poses find the same dictionary entry. Direction matters: A -&gt; B and B -&gt; A differ
        /// in both Equals and the hash.
        /// </summary>
        public class AnimationPoseTransition
        {
            private readonly PsyAnimationPose CurrentPose;
            private readonly PsyAnimationPose DestPose;

            public AnimationPoseTransition(PsyAnimationPose currentPose, PsyAnimationPose destPose)
            {
                CurrentPose = currentPose;
                DestPose = destPose;
            }

            public override int GetHashCode()
            {
                // Hashes the ordered value tuple of both poses, which stays consistent with Equals
                // because both use the same two fields in the same positions.
                return (CurrentPose, DestPose).GetHashCode();
            }

            public override bool Equals(object obj)
            {
                if (obj is AnimationPoseTransition transition)
                {
                    // Any object that is not an AnimationPoseTransition, including null, falls
                    // through to false.
                    return this.CurrentPose == transition.CurrentPose && this.DestPose == transition.DestPose;
                }
                return false;
            }

            /// <summary>
            /// Text form for logging, built from the poses' own ToString output.
            /// </summary>
            public string TransitionString => $"Transition {CurrentPose} -> {DestPose}";
        }

        public static partial class PsyAnimation
        {
            /// <summary>
            /// Looks the pair up in TransitionMapping; TryGetValue leaves result null on a miss, so
            /// callers get null rather than an empty list.
            /// </summary>
            public static List<string> GetTransitionStates(AnimationPoseTransition transition)
            {
                List<string> result = null;
                TransitionMapping.TryGetValue(transition, out result);
                return result;
            }

            public static string GetAnimationResxId(string animationState)
            {
                // On a miss TryGetValue leaves animInfo null, so reading ResxId throws and the
                // catch turns that into the empty-string fallback below.
                try
                {
                    AnimationInfo animInfo = null;
                    AnimationDict.TryGetValue(animationState, out animInfo);
                    return animInfo.ResxId;
                }
                catch
                {

                }
                return "";
            }

            /// <summary>
            /// Same miss handling as GetAnimationResxId: an unknown state makes animInfo null, the
            /// property read throws, and TimeSpan.Zero is returned.
            /// </summary>
            public static TimeSpan GetAnimatioDuration(string animationState)
            {
                try
                {
                    AnimationInfo animInfo = null;
                    AnimationDict.TryGetValue(animationState, out animInfo);
                    return animInfo.Duration;
                }
                catch
                {

                }
                return TimeSpan.Zero;
            }

            /// <summary>
            /// Unknown states return null, not an empty list, so callers must check for null before
            /// iterating.
            /// </summary>
            public static List<string> GetAnimationCategories(string animationState)
            {
                try
                {
                    AnimationInfo animInfo = null;
                    AnimationDict.TryGetValue(animationState, out animInfo);
                    return animInfo.Categories;
                }
                catch
                {

                }
                return null;
            }
        }

        #region Settings

        /// <summary>
        /// Registered under the name produced by nameof(VersionNumber), with ControlPanel as owner;
        /// the registered name must match the CLR property that WPF bindings target.
        /// </summary>
        public static readonly DependencyProperty VersionProperty = DependencyProperty.Register(
            nameof(VersionNumber), typeof(string), typeof(ControlPanel));

        public static readonly DependencyProperty BuildVersionProperty = DependencyProperty.Register(
            nameof(BuildVersion), typeof(string), typeof(ControlPanel));

        public static readonly DependencyProperty UsernameProperty = DependencyProperty.Register(
            nameof(Username), typeof(string), typeof(ControlPanel));

        public static readonly DependencyProperty CompanyWatermarkProperty = DependencyProperty.Register(
            nameof(CompanyWatermark), typeof(string), typeof(ControlPanel));

        #endregion

        /// <summary>
        /// Static, so one token source is shared by every ControlPanel instance.
        /// </summary>
        private static CancellationTokenSource AnimationTransition_cts = new CancellationTokenSource();

        /// <summary>
        /// Extensions are stored lowercase with the leading dot, the form Path.GetExtension
        /// returns, so comparisons against other casing need normalising first.
        /// </summary>
        public static readonly List<string> _support3DModel = new List<string>
        {
            ".vrm",
            ".glb"
        };

        /// <summary>
        /// Kept as a non-readonly delegate, so the network check can be reassigned while callers
        /// keep invoking it the same way.
        /// </summary>
        private static Func<bool> IsNetworkAvailable = () => NetworkHelper.IsNetworkAvailable();

        //##############################
        //Data Sync
        //##############################
        private object LoadThemeData(SettingData preSettingData)
        {
            // May be null; the ?. on the FindIndex calls below then yields a null index, and null
            // >= 0 is false, so every image is sent in full.
            var settingPreSyncData = SettingTypeHandler.GetSettingItemData<SettingPreSyncData>(preSettingData);
            // Always 0 for themes, unlike -1 in the splash-screen and slide loaders.
            var preSelectedIndex = 0;
            var preAddThemeDataItemList = new List<SettingAddThemeDataItem>();

            // Trailing backslash keeps the leading separator out of the relative path, e.g.
            // "C:\App\bg.png" becomes "bg.png".
            var exePath = $@"{Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)}\";
            var customPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                             CUSTOM_THEMES_SUB_PATH;
            // Path.Combine adds no trailing separator, so relative paths cut from this root keep a
            // leading backslash, e.g. "\x.png".
            var commercialBgPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), 
                "Milerel", "ChromaCam", "CommercialBg");
            var orgPath = _orgThemesPath;

            // One hasher is reused across the loop; ComputeHash starts a fresh hash on each call.
            var sha = new SHA256Managed();
            // Ends as the index of the last selected item, or -1 if none is selected.
            int newSelectedIndex = -1;

            for (int i = 0; i < ThemesCollection.Count; i++)
            {
                ThemeButton item = ThemesCollection[i];
                string path = item.URL;
                bool isLocked = item.IsLocked;
                if (item.Selected)
                {
                    newSelectedIndex = i;
                }
                try
                {
                    ThemeType themeType;
                    string relPath = null;
                    byte[] checkSum = null;
                    // The checksum covers the encoded thumbnail bytes, not the source file, so it
                    // changes whenever the rendered thumbnail does.
                    byte[] rawImage = ConvertBitmapToBytes(item.Thumbnail);
                    using (var ms = new MemoryStream(rawImage))
                        checkSum = sha.ComputeHash(ms);
                    // Only the first two entries are renamed, e.g. "x.png" becomes
                    // "x_thumbnail.png", and the renamed path feeds the location match and
                    // relative path below.
                    if (i == 0 || i == 1)
                        path = path.Replace(".png", "_thumbnail.png");
                    // The checks run in order and the first Contains match wins, so a path under
                    // more than one root is classified by the earliest. Commercial backgrounds are
                    // reported as DEFAULT.
                    if (path.Contains(customPath))
                    {
                        themeType = ThemeType.CUSTOM;
                        relPath = path.Replace(customPath, string.Empty);
                    }
                    else if (path.Contains(exePath))
                    {
                        themeType = ThemeType.DEFAULT;
                        relPath = path.Replace(exePath, string.Empty);
                    }
                    else if (path.Contains(orgPath))
                    {
                        themeType = ThemeType.ORGANIZATION;
                        relPath = path.Replace(orgPath, string.Empty);
                    }
                    else if (path.Contains(commercialBgPath))
                    {
                        themeType = ThemeType.DEFAULT;
                        relPath = path.Replace(commercialBgPath, string.Empty);
                    }
                    else
                    {
                        // The message lists only three of the four accepted roots; the catch below
                        // wraps it again, so the final text repeats the path.
                        throw new Exception($"Error with path {path}: path must be in {exePath}, {customPath}, {orgPath}, not implementation for other location");
                    }
                    // A match needs type, relative path and checksum to all agree with the
                    // pre-sync entry; then the image bytes are dropped and only metadata is sent.
                    var index = settingPreSyncData?.ThemeItems
                        .FindIndex(themeItem => themeItem.Type == themeType && themeItem.RelativePath == relPath && checkSum.SequenceEqual(themeItem.Checksum));
                    if (index >= 0)
                        rawImage = null;
                    preAddThemeDataItemList.Add(new SettingAddThemeDataItem
                    {
                        RelativePath = relPath,
                        Type = themeType,
                        IsLocked = isLocked,
                        RawImage = rawImage
                    });
                }
                catch (Exception ex)
                {
                    // Rewraps with the path, the message and one level of inner message; the
                    // original exception object is not attached, so its stack trace is lost.
                    throw new Exception($"Sync theme occured error with path {path}: {ex.Message}: {ex.InnerException?.Message}");
                }
            }
            // Positional payload: previous selection, new selection, item list; the receiver reads
            // it by index.
            return new List<object>
            {
                preSelectedIndex,
                newSelectedIndex,
                preAddThemeDataItemList
            };
        }

        private object LoadSplashScreenData(SettingData preSettingData)
        {
            var settingPreSyncData = SettingTypeHandler.GetSettingItemData<SettingPreSyncData>(preSettingData);
            var preSelectedIndex = -1;
            var preAddThemeDataItemList = new List<SettingAddThemeDataItem>();

            // Default splash screens are matched under the Assets subfolder, so their relative
            // paths start below Assets.
            var exePath = $@"{Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)}\Assets\";
            var customPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                             CUSTOME_SPLASH_SCREEN_SUB_PATH;

            var sha = new SHA256Managed();
            int newSelectedIndex = -1;

            for (int i = 0; i < SplashScreenCollection.Count; i++)
            {
                ThemeButton item = SplashScreenCollection[i];
                string path = item.URL;
                bool isLocked = item.IsLocked;
                if (item.Selected)
                {
                    newSelectedIndex = i;
                }
                try
                {
                    ThemeType themeType;
                    string relPath = null;
                    byte[] checkSum = null;
                    byte[] rawImage = ConvertBitmapToBytes(item.Thumbnail);
                    using (var ms = new MemoryStream(rawImage))
                        checkSum = sha.ComputeHash(ms);
                    // Only two roots are accepted here; anything else throws and aborts the whole
                    // sync.
                    if (path.Contains(customPath))
                    {
                        themeType = ThemeType.CUSTOM;
                        relPath = path.Replace(customPath, string.Empty);
                    }
                    else if (path.Contains(exePath))
                    {
                        themeType = ThemeType.DEFAULT;
                        relPath = path.Replace(exePath, string.Empty);
                    }
                    else
                    {
                        throw new Exception($"Error with path {path}: path must be in {exePath} or {customPath}, not implementation for other location");
                    }
                    // Same skip rule as themes but against SplashScreenItems: a matching type,
                    // path and checksum drops the image bytes.
                    var index = settingPreSyncData?.SplashScreenItems
                        .FindIndex(themeItem => themeItem.Type == themeType && themeItem.RelativePath == relPath && checkSum.SequenceEqual(themeItem.Checksum));
                    if (index >= 0)
                        rawImage = null;
                    preAddThemeDataItemList.Add(new SettingAddThemeDataItem
                    {
                        RelativePath = relPath,
                        Type = themeType,
                        IsLocked = isLocked,
                        RawImage = rawImage
                    });
                }
                catch (Exception ex)
                {
                    throw new Exception($"Sync SplashScreen occured error with path {path}: {ex.Message}: {ex.InnerException?.Message}");
                }
            }
            // Four elements, with the enable flag first, unlike the three-element theme payload.
            return new List<object>
            {
                EnableSplashScreen,
                preSelectedIndex,
                newSelectedIndex,
                preAddThemeDataItemList
            };
        }

        /// <summary>
        /// Slides are identified by bare file name only; there is no root check, and Type is left
        /// at its default.
        /// </summary>
        private object LoadPresentationData(SettingData preSettingData)
        {
            var settingPreSyncData = SettingTypeHandler.GetSettingItemData<SettingPreSyncData>(preSettingData);
            var preSelectedIndex = -1;
            var preAddThemeDataItemList = new List<SettingAddThemeDataItem>();

            var sha = new SHA256Managed();
            int newSelectedIndex = -1;

            for (int i = 0; i < PresentationCollection.Count; i++)
            {
                ThemeButton item = PresentationCollection[i];
                string path = item.URL;
                bool isLocked = item.IsLocked;
                if (item.Selected)
                {
                    newSelectedIndex = i;
                }
                try
                {
                    string relPath = null;
                    byte[] checkSum = null;
                    byte[] rawImage = ConvertBitmapToBytes(item.Thumbnail);
                    // Dropping the directory means two slides with the same file name in different
                    // folders share one relative path.
                    relPath = Path.GetFileName(path);
                    using (var ms = new MemoryStream(rawImage))
                        checkSum = sha.ComputeHash(ms);
                    // Matches on file name and checksum only, since slides carry no type.
                    var index = settingPreSyncData?.SlideItems
                        .FindIndex(themeItem => themeItem.RelativePath == relPath && checkSum.SequenceEqual(themeItem.Checksum));
                    if (index >= 0)
                        rawImage = null;
                    preAddThemeDataItemList.Add(new SettingAddThemeDataItem
                    {
                        RelativePath = relPath,
                        IsLocked = isLocked,
                        RawImage = rawImage
                    });
                }
                catch (Exception ex)
                {
                    throw new Exception($"Sync SplashScreen occured error with path {path}: {ex.Message}: {ex.InnerException?.Message}");
                }
            }
            // Same four-element layout as the splash-screen payload, led by the slide enable flag.
            return new List<object>
            {
                EnableSlide,
                preSelectedIndex,
                newSelectedIndex,
                preAddThemeDataItemList
            };
        }

        #region Remote Control Events
        /// <summary>
        /// Callback when there is a ConnectInfo changed. (Connect, Reconnect)
        /// </summary>
        /// <param name="connectInfo">new connect info</param>
        /// <param name="msg">Massage on change reason</param>
        private void RemoteConnectionChangedHandle(NetworkHandler.RemoteHandler.ConnectInfo connectInfo, string msg)
        {
            // Logged first, so every notification is recorded, including null ones and ones that
            // are ignored below.
            var logMsg = $"Current ConnectInfo, {msg}";
            if (connectInfo != null)
                logMsg += $": {connectInfo.ToString()}";
            AddRemoteInfoLog(logMsg, NetworkCommand.REMOTE_CONNECTION_STARTED);
			// Nothing is offered unless a live connection exists and new info arrived.
			if (connectInfo == null || remoteController == null || !remoteController.IsConnectionAlive)
				return;
			// SequenceEqual is order-sensitive: the prompt is skipped only when the new IP list
			// matches the local one element by element in the same order.
			if (remoteController.LocalConnectInfo != null &&
				remoteController.LocalConnectInfo.ips.SequenceEqual(connectInfo.ips))
				return;
			var message = string.Format(GetResourceString("RemoteControlChangeConnectionMessage"), connectInfo.pc_id);
			// The prompt and the resulting state change run through ExecuteUpdate, because this
			// callback may arrive off the UI thread.
			ControlExtensions.ExecuteUpdate(() =>
			{
				if (ChromaCamMessageBox.Show(message, "ChromaCam RemoteControl", MessageBoxButton.OKCancel, MessageBoxImage.Question) ==
					System.Windows.Forms.DialogResult.OK)
				{
					// The flag is set before calling the click handler with a null event argument,
					// so that handler sees remote control as enabled.
					IsEnableRemoteControl = true;
					btnRemoteControl_Click(this.btnRemoteControl, null);
				}
			});
		}
        #endregion

        private void ReloadAvatarDataAndSettings()
        {
            LoadAvatarDataAndSettings();
        }

        /// <summary>
        /// Checks the local files of a Creator Avatar and updates its status
        /// </summary>
        /// <param name="creatorAvatar">current avatar</param>
        private bool UpdateCreatorAvatarStatus(CreatorAvatar creatorAvatar)
        {
            // Returns true in the two cleanup branches and otherwise the negation of
            // AddAvatarImagePreview. The checks run in order and the first matching branch
            // returns.
            App app = ((App)System.Windows.Application.Current);
            // Runs before the REMOVED check, so an avatar from another account that was not
            // imported is deleted even if already marked removed. The Real ID setting is also
            // switched off.
            if (app.m_login_result.email.CompareTo(creatorAvatar.Email) != 0 && creatorAvatar.Status != CreatorAvatarStatus.IMPORTED)
            {
                // isn't current login accout, delete avatar
                DeleteFile(creatorAvatar.ModelPath);
                DeleteFile(Path.ChangeExtension(creatorAvatar.ModelPath, "glb"));
                DeleteFile(GetAvatarThumbnailPath(creatorAvatar.ModelPath));
                Settings.Default.IsRealIdEnabled = false;
                return true;
            }
            if (creatorAvatar.Status == CreatorAvatarStatus.REMOVED)
            {
                return false;
            }
            // An avatar imported by a different user keeps its files, but any decrypted copy is
            // removed and the encrypted .glb is restored from the backup folder.
            if (creatorAvatar.Status == CreatorAvatarStatus.IMPORTED && creatorAvatar.ImporterId != app.m_login_result.userId)
            {
                if(creatorAvatar.IsDecryptedLocal)
                {
                    DeleteFile(Path.ChangeExtension(creatorAvatar.ModelPath, "rvrm"));
                    string encryptedLocalPath = Path.Combine(_encryptedAvatarPath, Path.GetFileName(creatorAvatar.ModelPath));
                    encryptedLocalPath = Path.ChangeExtension(encryptedLocalPath, "glb");
                    if (File.Exists(encryptedLocalPath))
                    {
                        // Overwrites the model's .glb with the backup copy; if the backup is
                        // missing, only an error is logged and the flag is still cleared.
                        File.Copy(encryptedLocalPath, Path.ChangeExtension(creatorAvatar.ModelPath, "glb"), true);
                    } else
                    {
                        mLogger.Log(Severity.ERROR_LEVEL_0, "Backup encrypted model is not found: " + encryptedLocalPath);
                    }
                    
                    creatorAvatar.IsDecryptedLocal = false;
                }
                return false;
            }
            // Without the .glb there is nothing to decrypt from, so the model and thumbnail are
            // removed and true is returned.
            if (!File.Exists(Path.ChangeExtension(creatorAvatar.ModelPath, "glb")))
            {
                DeleteFile(creatorAvatar.ModelPath);
                DeleteFile(GetAvatarThumbnailPath(creatorAvatar.ModelPath));
                return true;
            }

            // Whole and fractional days since the last decryption, e.g. a decryption 8.5 days ago
            // gives 8.5, which reaches the 7-day limit below.
            double numberOfDaySinceLastDecrypt = (DateTime.Now.ToLocalTime() - creatorAvatar.LastDecrypteModelDate).TotalDays;
            // Expires the decrypted copy after 7 days; the .glb is kept, so the model can be
            // decrypted again.
            if (creatorAvatar.Encrypted && creatorAvatar.IsDecryptedLocal && numberOfDaySinceLastDecrypt >= 7)
            {
                creatorAvatar.IsDecryptedLocal = false;
                DeleteFile(creatorAvatar.ModelPath);
            }
            // The MD5 hash is computed only when missing and then lowercased, so stored and
            // computed hashes compare in one casing.
            if (String.IsNullOrEmpty(creatorAvatar.ModelHash)) {
                creatorAvatar.ModelHash = avatarEncryptionHelper.GetMD5Hash(Path.ChangeExtension(creatorAvatar.ModelPath, "glb"));
            }
            creatorAvatar.ModelHash = creatorAvatar.ModelHash.ToLower();
            
            // The inverted result of AddAvatarImagePreview becomes this method's return value.
            return !AddAvatarImagePreview(creatorAvatar, 3, true);
        }

        private void ApplyAvatarCameraPosition()
        {
            // Sends the saved X, Y and Z camera coordinates to the client in one call.
            client.SetAvatarCameraPosition(Settings.Default.AvatarCamX, Settings.Default.AvatarCamY, Settings.Default.AvatarCamZ);
        }

        private void ShowAvatar()
        {
            client.SetShowAvatar(true);
        }

        private void HideUpdateButtons()
        {
            // Collapses both update buttons; HideUpdateButtonsWhenUpToDate does the same.
            btnCheckUpdates.Visibility = Visibility.Collapsed;
            upgrade_btn.Visibility = Visibility.Collapsed;
        }

        private void HideUpdateButtonsWhenUpToDate()
        {
            btnCheckUpdates.Visibility = Visibility.Collapsed;
            upgrade_btn.Visibility = Visibility.Collapsed;
        }

        private void ShowSlidePreview()
        {
            grdSlidePreview.Visibility = Visibility.Visible;
            // The tabs are disabled while the preview overlay shows, and HideSlidePreview
            // re-enables them, so the two calls must stay paired.
            tcTabs.IsEnabled = false;
        }

        private void HideSlidePreview()
        {
            grdSlidePreview.Visibility = Visibility.Collapsed;
            tcTabs.IsEnabled = true;
        }

        private void ResetFpsSlider()
        {
            // Moving the slider may raise its ValueChanged handler, if one is attached.
            slFps.Value = DEFAULT_FPS;
        }

        private void ApplyBlurLevel()
        {
            // Reads the BlurLevel1 setting rather than a live control value, so the setting must
            // be saved before this runs.
            client.SetBlurLevel(Settings.Default.BlurLevel1);
        }

        private void ApplyFps()
        {
            // Pushes the stored FPS1 setting, not the slider's current value, to the client.
            client.SetFps(Settings.Default.FPS1);
        }
    }
}
