/*
 * Handlers for the control panel's background, AI image, filter, video, snapshot and avatar
 * pickers, plus thin wrappers around service client calls. Most select handlers follow the same
 * order: update selection flags on the UI thread, send the choice to the service through `client`
 * inside `ErrorHandledClientCall`, persist indexes and paths in `Settings.Default`, and then post
 * a metric and/or tell `remoteController`. Handlers receive a null event argument when another
 * method calls them directly rather than the user clicking. They use that to scroll the chosen
 * item into view or to skip re-sending a remote update. The shared state includes the current-item
 * properties (`CurrTheme`, `CurrAiTheme`, `CurrFilter`, `CurrVideo`), the index fields and the
 * `is…Selecting` flags.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using RalbeRexProxy;
using psy;
using ElroRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using YoutubeExplode;
using YoutubeExplode.Videos.Streams;
using CameraUI.Properties;

using System.ServiceProcess;
using System.Net.Http;
using System.Collections.Concurrent;
using Microsoft.Web.WebView2.Core;

using UIResources;
namespace CameraUI
{
    /// <summary>
    /// Interaction logic for ControlPanel.xaml
    /// </summary>
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Captures a webcam snapshot through a modal popup and, on success, loads it into slot 5
        /// of the theme list as a background. Capture only proceeds when the custom background
        /// feature is enabled and no other app needs to be closed first.
        /// </summary>
        private void btnAddSnapshot_Click(object sender, RoutedEventArgs e)
        {
            // Without the feature, the user is sent to the upgrade flow instead. The null sender
            // and args mark a programmatic call.
            if (!IsFeatureEnabled(PremiumFeatures.CUSTOM_BACKGROUND))
            {
                var app = Application.Current as App;
                app.PostMetric("ChromaCam Upgrade Popup");
                btnGetFullVersion_Click(null, null);
                return;
            }

            // When the service reports that another app must be closed, a single warning box is
            // shown and nothing is captured.
            if (NeedPromptClosing3rdApp())
            {
                string closePromptText = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("close_3rd_app");
                ChromaCamMessageBox.ShowUnique(this, closePromptText, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The snapshot folder is resolved and previews are turned off before capture.
            // `UpdateSnapshot(true)` and `UpdateSnapshot(false)` bracket the modal dialog.
            DetermineSnapshotPath();
            TurnOffPreviewWindows();
            UpdateSnapshot(true);

            // The name uses the local time as four-digit year, month, day, a literal T, then
            // 24-hour hours, minutes and seconds, for example `snapshot_<yyyyMMdd>T<HHmmss>.png`.
            // Captures taken in different seconds therefore get different files.
            var unixTimestamp = DateTime.Now.ToString("yyyyMMddTHHmmss");
            string snapshotFilename = "snapshot_" + unixTimestamp + ".png";
            string fullPath = System.IO.Path.Combine(_snapshotTempFolderPath, snapshotFilename);
            // The result field is read only after the dialog closes, so it is reset here to keep a
            // result from an earlier capture from being reused. If it is still NONE afterwards,
            // neither branch below runs and no message appears.
            _captureSnapshotResult = ReturnCode.NONE;
            var snapshotWindow = new CaptureSnapshotPopup(fullPath);
            IsDarkOverlayVisible = true;
            // `ShowDialog` blocks until the popup closes. The dark overlay stays visible for the
            // whole capture.
            snapshotWindow.ShowDialog();
            UpdateSnapshot(false);
            IsDarkOverlayVisible = false;

            if (_captureSnapshotResult == ReturnCode.SUCCESS)
            {
                if (File.Exists(fullPath))
                {
                    // The image goes into theme slot 5. On success the inserted-theme list is sent
                    // to the remote controller.
                    if (SetImageFromDiskEx(fullPath, SupportFeature.THEMES, null, 5))
                    {
                        insertedThemeCollection.Clear();
                        insertedThemeCollection?.Insert(0, ThemesCollection[5]);
                        remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.Background_InsertedThemeCollection, insertedThemeCollection);
                    }

                    // The instruction message is shown only when slot 5 now points at this
                    // snapshot file and the user has not opted out of seeing it again.
                    if (ThemesCollection.Count > 5 && ThemesCollection[5].URL.Contains(snapshotFilename))
                    {
                        if (!Settings.Default.IsDontShowSnapshotInstructionAgain)
                        {
                            string msgString = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("photo_added");
                            ChromaCamMessageBox.Show(msgString);
                        }
                    }
                }
            }
            else if (_captureSnapshotResult == ReturnCode.ERROR)
            {
                string msgString = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("unexpected_error");
                ChromaCamMessageBox.Show(msgString);
            }
        }

        /// <summary>
        /// Asks the service whether another app must be closed. Returns false if the wrapped call
        /// never assigns the flag.
        /// </summary>
        public bool NeedPromptClosing3rdApp()
        {
            bool needPrompt = false;
            ErrorHandledClientCall(delegate
            {
                needPrompt = client.GetNeedPromptClosing3rdApp();
            });
            return needPrompt;
        }

        /// <summary>
        /// Forwards the enable flag to the service and returns its answer, or false if the wrapped
        /// call does not assign it.
        /// </summary>
        public bool SetEnableAvatarCreator(bool isEnable)
        {
            bool ret = false;
            ErrorHandledClientCall(delegate
            {
                ret = client.SetEnableAvatarCreator(isEnable);
            });
            return ret;
        }

        /// <summary>
        /// Forwards the avatar lock flag to the service. No result is returned.
        /// </summary>
        public void SetAvatarLockState(bool isLocked)
        {
            ErrorHandledClientCall(delegate
            {
                client.SetAvatarLockState(isLocked);
            });
        }

        /// <summary>
        /// The path is sent to the service as UTF-8 bytes. The result stays false unless the client
        /// call assigns it.
        /// </summary>
        public bool CaptureSnapshot(string fullPath)
        {
            bool isSuccess = false;
            ErrorHandledClientCall(delegate
            {
                isSuccess = client.CaptureSnapshot(Encoding.UTF8.GetBytes(fullPath));
            });
            return isSuccess;
        }

        private void btnUeToggle_Click(object sender, RoutedEventArgs e)
        {
            TextToggleButton btn = sender as TextToggleButton;
            // `show_ue` is true only when `IsChecked` is exactly false. A null (indeterminate)
            // state counts as not false.
            bool show_ue = btn.IsChecked == false;
            ErrorHandledClientCall(delegate
            {
                client.SetShowUe(show_ue);
            });
        }

        /// <summary>
        /// A null event argument marks a programmatic call, which updates local state and the
        /// service without sending a remote setting message.
        /// </summary>
        private void btnBackgroundToggle_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.ColorCorrection_IsShowBackground, null);
            }
            // The sender must be a `FlatMenuToggleButton`, because a direct cast is used. Its
            // checked state drives both `IsShowBackground` and the service call.
            FlatMenuToggleButton tbtn = (FlatMenuToggleButton)sender;
            IsShowBackground = tbtn.IsChecked;
            ErrorHandledClientCall(delegate
            {
                client.SetShowBackground(IsShowBackground);
            });
            // The metric and `DisableUeSettings` run only when the background is turned on.
            if (IsShowBackground)
            {
                var app = Application.Current as App;
                app.PostMetric("ChromaCam Show Background");
                DisableUeSettings();
            }
        }

        /// <summary>
        /// Only user clicks (non-null args) are reported to the remote controller. The handler
        /// itself changes no local state.
        /// </summary>
        private void btnAutoGEToggle_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.ColorCorrection_IsAutoExposureEnabled, null);
            }
        }

        private void AutoGESlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // The slider value is rounded to the nearest integer before being sent as the maximum
            // exposure, so 12.6 becomes 13.
            int max_exposure = Convert.ToInt32(slider.Value);
            App app = Application.Current as App;
            ErrorHandledClientCall(delegate
            {
                client.SetMaxExposure(max_exposure);
            });
        }

        void DisableUeSettings()
        {
        }

        /// <summary>
        /// Applies a background theme from `ThemesCollection`. When the theme is already selected,
        /// only the remote update, metrics and presentation-mode flag at the end run. A null `e`
        /// means a programmatic call, which also scrolls the item into view.
        /// </summary>
        private void ThemeSelect_Click(object sender, MouseButtonEventArgs e)
        {
            ThemeButton curr = sender as ThemeButton;
            // `isThemeSelecting` stays true until the end of the handler. Early returns leave it
            // set.
            isThemeSelecting = true;
            currThemeIndex = ThemesCollection.IndexOf(curr);
            // update service backgound and video
            CancelLoadYoutubeVideo();

            // Tracks whether video was being forwarded to the background for this switch, so the
            // flag can be turned off again once the image has been applied.
            bool mSetForwardVideoToBackground = false;
            // no need to handle if it's already selected
            if (!curr.Selected)
            {
                // This applies when an avatar is active, the first theme (the blur image) is
                // picked, and the avatar is installed.
                if (currAvatarIndex > 0 && currThemeIndex == 0 && curr.URL.Contains("bg1_blur.png") &&
                    CurrentAvatarInstallState == AvatarInstallState.Installed)
                {
                    // Logged-in or enterprise users are asked whether to switch. Yes selects the
                    // first avatar and then continues with the theme. No restores `currThemeIndex`
                    // to the current theme and stops.
                    if ((Username != string.Empty && Settings.Default.LoggedInSuccessfully) || IsEnterpriseEnabled)
                    {
                        if (ChromaCamMessageBox.ShowUnique(new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("avatar_to_blur_msg"),
                            "", MessageBoxButton.YesNo, MessageBoxImage.Information) == System.Windows.Forms.DialogResult.Yes)
                        {
                            if (AvatarsCollection.Count > 0)
                            {
                                AvatarSelect_Click(AvatarsCollection[0], null);
                            }
                        }
                        else
                        {
                            if (CurrTheme != null)
                            {
                                currThemeIndex = ThemesCollection.IndexOf(CurrTheme);
                            }
                            return;
                        }
                    }
                    else
                    {
                        // Other users cannot switch, so the index is restored to the current theme
                        // and nothing else happens.
                        if (CurrTheme != null)
                        {
                            currThemeIndex = ThemesCollection.IndexOf(CurrTheme);
                        }
                        return;
                    }
                }

                // While any video state is active, video is forwarded to the background until the
                // new image has been set.
                if (GetVideoStatus() != VideoStatus.NONE)
                {
                    mSetForwardVideoToBackground = true;
                    client.SetForwardVideoToBackground(mSetForwardVideoToBackground);
                }
                // The previous mode's selection is cleared and the mode is recorded before the
                // premium check. Non-free items without premium content then open the upgrade flow
                // and return.
                DeselectCurrent();
                Settings.Default.ActiveMode = ActiveModeLite = "Backgrounds";

                if (!PremiumContentEnabled && !curr.FreeItem)
                {
                    btnGetFullVersion_Click(null, null);
                    return;
                }

                // Selection flags are changed synchronously on the UI thread. The previous theme
                // is cleared, and an Unsplash selection is cleared too unless it has the same file
                // name as the new theme.
                this.Dispatcher.Invoke(() =>
                {
                    if (CurrTheme != curr && CurrTheme != null)
                    {
                        CurrTheme.Selected = false;
                    }
                    CurrTheme = curr;

                    // we have current image selected on unsplash view
                    if(CurrUnsplashTheme != null && CurrTheme != null)
                    {
                        if (Path.GetFileName(CurrUnsplashTheme.URL) != Path.GetFileName(CurrTheme.URL))
                        {
                            CurrUnsplashTheme.Selected = false;
                        }
                    }
                });
                ErrorHandledClientCall(delegate
                {
                    bool ret = false;
                    // Without the custom background feature, the path is sent only if
                    // `VerifyChecksum` accepts it. Otherwise an empty byte array is sent.
                    if (IsFeatureEnabled(PremiumFeatures.CUSTOM_BACKGROUND) || VerifyChecksum(curr.URL))
                    {
                        ret = client.SetBackgroundImage(Encoding.UTF8.GetBytes(curr.URL));
                    }
                    else
                    {
                        ret = client.SetBackgroundImage(new byte[0]);
                    }

                    // A false result from the service shows a read error and leaves the selection
                    // and settings unchanged. A true result marks the theme selected and persists
                    // its index and path.
                    if (!ret)
                    {
                        ShowDisplayMessage(ImageStatus.ERROR_READ);
                    }
                    else
                    {
                        this.Dispatcher.Invoke(() => { curr.Selected = true; });
                        // Only programmatic selections (null `e`) scroll the item into view. The
                        // container can be null when the item is not realised, and in that case
                        // nothing happens.
                        if (e == null)
                        {
                            FrameworkElement container = ThemesCollectionView.ItemContainerGenerator.ContainerFromItem(curr) as FrameworkElement;
                            if (container != null) 
                            {
                                container.BringIntoView();
                            }
                        }
                        ShowLimitVideoPreview = ShowLimitAvatarPreview = false;
                        Settings.Default.CurrentThemeIndex = ThemesCollection.IndexOf(curr);
                        Settings.Default.LastThemePath = curr.URL;
                        Settings.Default.Save();
                    }
                    // The forwarding flag set before the change is turned back off after the image
                    // call, whether it succeeded or failed.
                    if (mSetForwardVideoToBackground)
                    {
                        mSetForwardVideoToBackground = false;
                        client.SetForwardVideoToBackground(mSetForwardVideoToBackground);
                    }
                });
            }

            // This block runs for every call that gets here, including re-clicks on the selected
            // theme. It reports the persisted index, which may differ from `currThemeIndex` when
            // the service call failed.
            App app = Application.Current as App;
            int curThemeIndex = Settings.Default.CurrentThemeIndex;
            remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.Background_CurrentThemeIndex, curThemeIndex);

            // For the no-background case, index 0 counts as blur and any other index as
            // transparent.
            if (SelectedNoBackgroundTheme())
            {
                if (curThemeIndex == 0)
                    app.PostMetric("ChromaCam blur bg");
                else
                    app.PostMetric("ChromaCam transparent bg");
            }
            else
            {
                // The metric is one-based: persisted index 4 is reported as "5".
                Dictionary<string, string> MetricParam = new Dictionary<string, string> { { "background_index", (curThemeIndex + 1).ToString() } };
                app.PostMetric("ChromaCam bg replace", MetricParam);
            }

            IsBackgroundPresentationMode = !IsBlurBackground();
            isThemeSelecting = false;
        }

        /// <summary>
        /// Applies an AI-generated image as the background, using `AiImagesCollection` and its own
        /// persisted index and path. There is no premium or avatar check. Selecting an AI image
        /// clears the regular and Unsplash selections.
        /// </summary>
        private void ThemeAIGenSelect_Click(object sender, MouseButtonEventArgs e)
        {
            ThemeButton curr = sender as ThemeButton;
            isThemeSelecting = true;
            currThemeIndex = AiImagesCollection.IndexOf(curr);
            // update service backgound and video
            CancelLoadYoutubeVideo();

            bool mSetForwardVideoToBackground = false;
            // no need to handle if it's already selected
            if (!curr.Selected)
            {
                // As for regular themes, video forwarding is turned on for the duration of the
                // image change.
                if (GetVideoStatus() != VideoStatus.NONE)
                {
                    mSetForwardVideoToBackground = true;
                    client.SetForwardVideoToBackground(mSetForwardVideoToBackground);
                }
                DeselectCurrent();
                Settings.Default.ActiveMode = "AiBackgrounds";
                // Only one background source stays marked as selected: the previous AI image, the
                // Unsplash image and the regular theme are all unselected here.
                this.Dispatcher.Invoke(() =>
                {
                    if (CurrAiTheme != curr && CurrAiTheme != null)
                    {
                        CurrAiTheme.Selected = false;
                    }
                    CurrAiTheme = curr;

                    if (CurrUnsplashTheme != null)
                    {
                        CurrUnsplashTheme.Selected = false;
                    }

                    if (CurrTheme != null)
                    {
                        CurrTheme.Selected = false;
                    }

                });
                // On success the UI is updated and the index and path are saved. On failure a read
                // error is shown and the stored index keeps its old value.
                ErrorHandledClientCall(delegate
                {
                    if (!client.SetBackgroundImage(Encoding.UTF8.GetBytes(curr.URL)))
                    {
                        ShowDisplayMessage(ImageStatus.ERROR_READ);
                    }
                    else
                    {
                        this.Dispatcher.Invoke(() => { curr.Selected = true; });
                        if (e == null)
                        {
                            FrameworkElement container = AiImageViewCollectionView.ItemContainerGenerator.ContainerFromItem(curr) as FrameworkElement;
                            if (container != null)
                            {
                                container.BringIntoView();
                            }
                        }
                        ShowLimitVideoPreview = ShowLimitAvatarPreview = false;
                        Settings.Default.CurrentAIThemeIndex = AiImagesCollection.IndexOf(curr);
                        Settings.Default.LastAIThemPath = curr.URL;
                        Settings.Default.Save();
                    }
                    if (mSetForwardVideoToBackground)
                    {
                        mSetForwardVideoToBackground = false;
                        client.SetForwardVideoToBackground(mSetForwardVideoToBackground);
                    }
                });
            }

            // The AI mode is always treated as presentation mode, unlike regular themes, where
            // blur turns it off.
            IsBackgroundPresentationMode = true;
            isThemeSelecting = false;
            Settings.Default.Save();
        }

        /// <summary>
        /// After confirmation, removes an AI image from the list and from settings, and deletes its
        /// file. When the removed image was the active one, the selection moves to a neighbour or
        /// falls back to a regular theme.
        /// </summary>
        private void ThemeAIGenDelete_Click(object sender, RoutedEventArgs e)
        {
            ResourceManager LocMan = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            if (LocMan == null)
            {
                return;
            }
            // Nothing changes unless the user answers Yes.
            if (ChromaCamMessageBox.Show(this, LocMan.GetString("delete_slides_confirm"), "ChromaCam", MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.None) == System.Windows.Forms.DialogResult.Yes)
            {
                if (AiImagesCollection.Count > 0)
                {
                    #region remove from collection
                    // The delete button's `DataContext` is the `ThemeButton` it belongs to. Its
                    // index is taken before removal so a replacement can be chosen.
                    ThemeButton curr = (sender as Button).DataContext as ThemeButton;
                    int currIndex = AiImagesCollection.IndexOf(curr);
                    AiImagesCollection.Remove(curr);
                    #endregion

                    #region update current selected theme if it has been removed
                    // The saved index is kept unless the removed item was current or sat before
                    // the current one.
                    int currThemeIndex = Settings.Default.CurrentAIThemeIndex; // default as orignal index
                    if (CurrAiTheme == curr)
                    {
                        // The next item takes the removed one's place, or the new last item is
                        // used. Example: with 4 items, removing current index 3 leaves 3 items,
                        // and Min(2, 3) gives 2. Removing the only item gives -1.
                        currThemeIndex = Math.Min(AiImagesCollection.Count - 1, currIndex);
                        if (currThemeIndex >= 0)
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                CurrAiTheme = AiImagesCollection.ElementAt(currThemeIndex);
                                CurrAiTheme.Selected = true;
                            });
                            ErrorHandledClientCall(delegate
                            {
                                if (!client.SetBackgroundImage(Encoding.UTF8.GetBytes(CurrAiTheme.URL)))
                                {
                                    ShowDisplayMessage(ImageStatus.ERROR_READ);
                                }
                            });
                        }
                        else
                        {
                            // With no AI images left, the saved regular theme is reselected
                            // programmatically, and a negative saved index is clamped to 0 first.
                            if (Settings.Default.CurrentThemeIndex < 0)
                            {
                                Settings.Default.CurrentThemeIndex = 0;
                            }
                            // The index stored in `CurrentAIThemeIndex` is then -1.
                            ThemeSelect_Click(ThemesCollection[Settings.Default.CurrentThemeIndex], null);
                        }
                    }
                    else if (currIndex < Settings.Default.CurrentAIThemeIndex)
                    {
                        // adjust index if removed item ahead of last selected one
                        currThemeIndex = Settings.Default.CurrentAIThemeIndex - 1;
                    }
                    // Example for a non-current item: current AI index 5 and removed index 2 gives
                    // 4, so the saved index still points at the same image.
                    Settings.Default.CurrentAIThemeIndex = currThemeIndex;
                    #endregion

                    #region update setting
                    // The file is deleted only when its path is listed in the AI settings list. A
                    // failed delete is logged and does not stop the update.
                    if (Settings.Default.AIImageList.Contains(curr.URL))
                    {
                        Settings.Default.AIImageList.Remove(curr.URL);
                        if (File.Exists(curr.URL))
                        {
                            try
                            {
                                File.Delete(curr.URL);
                            }
                            catch (Exception ex)
                            {
                                mLogger.Log(Severity.ERRORS, "Failed to delete custome image to given path w/mess: " + ex.Message);
                            }
                        }
                    }

                    // The list title is hidden once no AI image paths remain.
                    txtAiGenListTitle.Visibility = Settings.Default.AIImageList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    Settings.Default.Save();
                    #endregion
                }
            }
        }

        /// <summary>
        /// Copies an AI image file to a location the user picks, overwriting an existing file.
        /// Errors are logged and not shown.
        /// </summary>
        private void ThemeAIGenDownload_Click(object sender, RoutedEventArgs e)
        {
            ThemeButton theme = (sender as Button).DataContext as ThemeButton;
            try
            {
                if (theme != null)
                {
                    var filename = Path.GetFileName(theme.URL);
                    // The dialog proposes the image's own file name.
                    SaveFileDialog saveFileDialog = new SaveFileDialog() { FileName = filename, Filter = "Image Files | *.jpg" };
                    bool? showDialog = saveFileDialog.ShowDialog();
                    if (showDialog == true)
                    {
                        // `ShowDialog` returns a nullable bool, so only an explicit true copies
                        // the file.
                        File.Copy(theme.URL, saveFileDialog.FileName, true);
                    }
                }
            }
            catch (Exception ex)
            {
                mLogger.Log(Severity.ERRORS, "Download ai image failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies a video filter, with the same avatar check as themes. The video state flags are
        /// cleared on every click, even when the filter was already selected.
        /// </summary>
        private void FilterSelect_Click(object sender, MouseButtonEventArgs e)
        {
            ThemeButton curr = sender as ThemeButton;
            currFilterIndex = FiltersCollection.IndexOf(curr);
            // update service backgound and video
            IsSelectedVideo = IsVideoPlaying = ShowLimitVideoPreview = ShowLimitAvatarPreview = false;
            CancelLoadYoutubeVideo();

            // no need to handle if it's already selected
            if (!curr.Selected)
            {
                // The avatar question applies when the first filter is picked while an installed
                // avatar is active. Yes switches to the first avatar, and No or a logged-out user
                // restores the index and returns.
                if (currAvatarIndex > 0 && currFilterIndex == 0 && CurrentAvatarInstallState == AvatarInstallState.Installed)
                {
                    if ((Username != string.Empty && Settings.Default.LoggedInSuccessfully) || IsEnterpriseEnabled)
                    {
                        if (ChromaCamMessageBox.ShowUnique(new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("avatar_to_blur_msg"),
                            "", MessageBoxButton.YesNo, MessageBoxImage.Information) == System.Windows.Forms.DialogResult.Yes)
                        {
                            if (AvatarsCollection.Count > 0)
                            {
                                AvatarSelect_Click(AvatarsCollection[0], null);
                            }
                        }
                        else
                        {
                            if (CurrFilter != null)
                            {
                                currFilterIndex = FiltersCollection.IndexOf(CurrFilter);
                            }
                            return;
                        }
                    }
                    else
                    {
                        if (CurrFilter != null)
                        {
                            currFilterIndex = FiltersCollection.IndexOf(CurrFilter);
                        }
                        return;
                    }
                }

                DeselectCurrent();
                Settings.Default.ActiveMode = ActiveModeLite = "Filters";

                // The new filter is marked selected before the old one is cleared, on the UI
                // thread.
                this.Dispatcher.Invoke(() =>
                {
                    curr.Selected = true;
                    if (CurrFilter != curr && CurrFilter != null)
                    {
                        CurrFilter.Selected = false;
                    }
                    CurrFilter = curr;
                });
                // The index is saved before the remote message, so the remote side gets the new
                // value.
                Settings.Default.CurrentFilterIndex = FiltersCollection.IndexOf(curr);
                Settings.Default.Save();

                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.Background_CurrentFilterIndex, Settings.Default.CurrentFilterIndex);
                // A null `e` marks a programmatic selection, which scrolls the filter into view
                // when its container exists.
                if (e == null)
                {
                    FrameworkElement container = FiltersCollectionView.ItemContainerGenerator.ContainerFromItem(curr) as FrameworkElement;
                    if (container != null)
                    {
                        container.BringIntoView();
                    }
                }
                ErrorHandledClientCall(delegate
                {
                    // The filter enum is offset by one from the list index: index 0 is sent as
                    // `(Filter)1`.
                    client.SetFilter((Filter)(Settings.Default.CurrentFilterIndex + 1));
                });

                // Blur availability is recomputed from the new state after the filter is applied.
                IsEnableBlur = IsBlurBackground();
            }
        }

        /// <summary>
        /// Finds the video that sits beside a thumbnail: the first file in the same folder with the
        /// same base name whose extension is not exactly ".jpg". Example: for clip.jpg with
        /// clip.mp4 beside it, this returns clip.mp4. Returns "" when there is none.
        /// </summary>
        private string SearchVideoFromThumbnail(string thumbnailPath)
        {
            string ret = "";
            string parentPath = Path.GetDirectoryName(thumbnailPath);
            string videoFileName = Path.GetFileNameWithoutExtension(thumbnailPath);
            DirectoryInfo dictInfo = new DirectoryInfo(parentPath);

            // `GetFiles` with "name.*" lists the thumbnail itself too. The extension test below
            // skips it.
            var query = dictInfo.GetFiles(videoFileName + ".*");

            foreach (FileInfo fileInfo in query)
            {
                // `CompareTo` is case-sensitive here, so an upper-case extension such as ".JPG"
                // counts as a video.
                if (Path.GetExtension(fileInfo.FullName).CompareTo(".jpg") != 0)
                {
                    ret = fileInfo.FullName;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Does the reverse of `SearchVideoFromThumbnail`: it returns the first same-name file with
        /// extension exactly ".jpg", or an empty string when there is none.
        /// </summary>
        private string SearchThumbnailFromVideo(string videoPath)
        {
            try
            {
                string ret = "";
                string parentPath = Path.GetDirectoryName(videoPath);
                string videoFileName = Path.GetFileNameWithoutExtension(videoPath);
                DirectoryInfo dictInfo = new DirectoryInfo(parentPath);

                var query = dictInfo.GetFiles(videoFileName + ".*");

                foreach (FileInfo fileInfo in query)
                {
                    if (Path.GetExtension(fileInfo.FullName).CompareTo(".jpg") == 0)
                    {
                        ret = fileInfo.FullName;
                        break;
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                // Any I/O or path error yields an empty string instead of an exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Selects a local video and starts it paused. A re-click on the selected video restarts a
        /// time-limited preview when the full-video feature is off.
        /// </summary>
        private void VideoSelect_Click(object sender, MouseButtonEventArgs e)
        {
            ThemeButton curr = sender as ThemeButton;
            isVideoSelecting = true;

            // A new selection resets playback status, looping, the timer counter and the running
            // timer before anything else.
            if (curr != null && curr.Selected == false)
            {
                currVideoIndex = VideosCollection.IndexOf(curr);

                mVideoStatus = VideoStatus.NONE;
                IsVideoLoop = false;
                mTimerCounter = 0;

                if (mTimer != null && mTimer.IsEnabled == true)
                {
                    mTimer.Stop();
                }

                // Background while prepare to play new video.
                this.Dispatcher.Invoke(() =>
                {   
                    sldVideoPosition.Value = 0;
                    btnPlay.IsChecked = false;
                    tbkVideoDuration.Text = string.Format("{0} / {1}", "--:--", "--:--");
                });

                // Other modes are deselected and the mode is recorded as Videos. The new item is
                // marked selected on the UI thread before `CurrVideo` changes.
                DeselectCurrent();
                Settings.Default.ActiveMode = "Videos";
                this.Dispatcher.Invoke(() => 
                {
                    curr.Selected = true;
                    if (CurrVideo != curr && CurrVideo != null)
                    {
                        CurrVideo.Selected = false;
                    }
                });
                CurrVideo = curr;
                
                // The index is persisted immediately, before the video is resolved and prepared.
                Settings.Default.CurrentVideoIndex = VideosCollection.IndexOf(curr);
                Settings.Default.Save();
                VideoThumbnailUri = curr.URL;
                // The thumbnail URL is the item's URL, and the playable file is found beside it by
                // base name. An empty result means no video file was found.
                VideoUri = SearchVideoFromThumbnail(curr.URL);
                ShowLimitVideoPreview = ShowLimitAvatarPreview = false;

                // `PlayVideo(false)` prepares the video without starting playback, matching the
                // unchecked play button set above.
                PlayVideo(false);
                YoutubeVideoDuration = 0;

                var app = Application.Current as App;
                app.PostMetric("ChromaCam local video click");
            }
            else
            {
                // This branch handles a click on the already selected video. It only replays when
                // limited preview is active and the full-video feature is missing.
                IsShowVideoPreview = true;
                if (!IsFeatureEnabled(PremiumFeatures.ENTIRE_VIDEO) && ShowLimitVideoPreview == true)
                {
                    VideoThumbnailUri = curr.URL;
                    VideoUri = SearchVideoFromThumbnail(curr.URL);
                    IsVideoPlaying = true;
                    sldVideoPosition.IsEnabled = true;
                    mVideoStatus = VideoStatus.PLAY;
                    ShowLimitTimeCounter = true;
                    ShowLimitVideoPreview = ShowLimitAvatarPreview = false;

                    // Playback is restarted from position 0, and the limit timer restarts from
                    // zero with the time display refreshed.
                    SetVideoMode(true, mVideoStatus, 0, IsVideoLoop);
                    mTimerCounter = 0;
                    mTimer.Start();
                    timeDisplay();
                }
            }
            // The flag is cleared on both paths.
            isVideoSelecting = false;
        }

        /// <summary>
        /// Sends the button's blend shape state to the service as an int and logs it. A metric is
        /// posted for states other than Neutral and None.
        /// </summary>
        private void AvatarBlendShapeSelectionChanged(object sender, RoutedEventArgs e)
        {
            ThemeButton tmp = sender as ThemeButton;
            int blendShape = (int)tmp.BlendShapeState;
            ErrorHandledClientCall(() => {
                client.SetBlendShapeIndex(blendShape);
                mLogger.Log(Severity.INFORMATION, $"Avatar Blend Shape Index: {blendShape}");
            });
            var app = Application.Current as App;
            if (tmp.BlendShapeState != AvatarBlendShapeStates.Neutral && tmp.BlendShapeState != AvatarBlendShapeStates.None)
            {
                app.PostMetric("ChromaCam avatar emotion: " + tmp.BlendShapeState.ToString());
            }
        }

        /// <summary>
        /// Decrypts an avatar model to a temp folder and, unless it is already decrypted locally,
        /// imports it. With `isRemovePass`, it also removes the password in the cloud and
        /// overwrites the local model with the decrypted copy. Results come back through the refs,
        /// and the return value is the overall success.
        /// </summary>
        bool HandleEncryptedAvatar(string decryptPass, string modelPath, string thumbPath, string cloudId, bool isRemovePass, bool isDecryptedLocal, CreatorAvatarStatus status, ref string destModelPath, ref string destModelHash, ref string errMsg, ref bool isNetworkError)
        {
            bool isOkay = false;

            AvatarCloudController.ErrorCode errorCode;
            bool isEncrypted;
            string key = null, iv = null;
            // On success this returns the key and IV for decryption, and it always sets `errMsg`.
            // Any other code skips to the failure branch, which sets `isNetworkError`.
            errorCode = avatarCloudController.GetEncryptedModelInfo(modelPath, decryptPass, out isEncrypted, out key, out iv, out errMsg);
            // The settings record must match both the cloud id and the given status. The fields
            // below are updated through this reference before settings are saved.
            CreatorAvatar avatar = Settings.Default.CreatorAvatars.Find(x => x.Id == cloudId && x.Status == status);
            if (errorCode == AvatarCloudController.ErrorCode.OK)
            {
                // A random folder name under the temp path keeps the decrypted copy apart from
                // other runs. The file keeps the model's name.
                var tmpModelDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                var tmpModelPath = System.IO.Path.Combine(tmpModelDir, System.IO.Path.GetFileName(modelPath));
                System.IO.Directory.CreateDirectory(tmpModelDir);

                // The decrypted file is written to the temp path, and the source model is left
                // unchanged at this step.
                isOkay = avatarEncryptionHelper.DecryptWithKey(modelPath, tmpModelPath, decryptPass, key, iv);
                if (isOkay)
                {
                    destModelPath = string.Empty;
                    string destThumbPath = string.Empty;

                    if (!isDecryptedLocal)
                        isOkay = ImportAvatarModel(tmpModelPath, thumbPath, ref destThumbPath, true, true, false, CreatorAvatarStatus.SYNCED, false);
                    else
                    {
                        // For a locally decrypted model, nothing is imported and the model path
                        // itself is returned.
                        isOkay = true;
                        destThumbPath = modelPath;
                    }
                    // The imported path from `ImportAvatarModel` becomes the returned model path.
                    destModelPath = destThumbPath;

                    if (isOkay)
                    {
                        // A newly imported model updates the record's path and marks it decrypted
                        // locally, clearing the thumbnail URI.
                        if (avatar != null && !isDecryptedLocal)
                        {
                            avatar.ThumbnailUri = string.Empty;
                            avatar.ModelPath = destModelPath;
                            avatar.IsDecryptedLocal = true;
                        }
                    }
                    else
                    {
                        errMsg = "Fail to import avatar";
                        mLogger.Log(Severity.ERRORS, $"{errMsg}: {modelPath}, {destModelPath}");
                    }
                }
                else
                {
                    errMsg = "Fail to decrypt model";
                    mLogger.Log(Severity.ERRORS, $"{errMsg}: {modelPath}");
                }
                DateTime utcNow = DateTime.Now.ToLocalTime();
                // Password removal is tried only when decryption and import succeeded.
                if (isRemovePass && isOkay)
                {
                    errorCode = avatarCloudController.RemoveAvatarModelPassword(modelPath, decryptPass, out errMsg);
                    if (errorCode == AvatarCloudController.ErrorCode.OK)
                    {
                        // sync new unencryted model to local path
                        isOkay = true;
                        // After the cloud accepts the change, the decrypted temp copy replaces the
                        // original model file and the record is marked unencrypted.
                        System.IO.File.Copy(tmpModelPath, modelPath, true);
                        utcNow = DateTime.Now.ToLocalTime();
                        avatar.LastModelModifiedDate = utcNow;
                        avatar.Encrypted = false;
                    }
                    else
                    {
                        // A failed cloud call makes the whole operation fail and flags network
                        // errors for the caller.
                        isOkay = false;
                        isNetworkError = errorCode == AvatarCloudController.ErrorCode.NETWORK_ERROR;
                        mLogger.Log(Severity.ERRORS, $"Fail to remove model password on cloud: {errorCode}, {errMsg}");
                    }
                }

                // The temp folder and decrypted copy are removed after use, whether or not the
                // steps succeeded.
                if (System.IO.Directory.Exists(tmpModelDir))
                    System.IO.Directory.Delete(tmpModelDir, true);

                // The hash is taken from `modelPath`, so after password removal it reflects the
                // decrypted file. It is returned through `destModelHash` and saved with the
                // record.
                avatar.LastDecrypteModelDate = utcNow;
                avatar.ModelHash = avatarEncryptionHelper.GetMD5Hash(modelPath);
                destModelHash = avatar.ModelHash;
                Settings.Default.Save();
            }
            else
            {
                isNetworkError = errorCode == AvatarCloudController.ErrorCode.NETWORK_ERROR;
                mLogger.Log(Severity.ERRORS, $"Fail to validate encrypted model: {errorCode}, {errMsg}");
            }
            // `isNetworkError` is written only on the failure paths. On success it keeps the
            // caller's value.
            return isOkay;
        }
    }
}
