/*
 * Handles the control panel's global hotkeys and its slider, button and tab events for
 * segmentation quality, presenter and avatar layout, the streaming tab, the background pack
 * download and AI image generation. Most handlers follow one pattern: pass the new value to the
 * engine through `client` inside ErrorHandledClientCall, persist Properties.Settings.Default, and
 * post a usage metric through App.PostMetric. Slider drag-completed handlers also notify
 * remoteController. Slow work (the zip download and extraction, the AI image request) runs off the
 * UI thread and returns to it through Dispatcher.Invoke before touching collections or controls.
 * The avatar grid handlers keep AvatarControlExtraSpaceHeight in step with row heights worked out
 * from 80-pixel items laid out three per row.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using NetworkHandler;
using Newtonsoft.Json;
using RalbeRex;
using Path = System.IO.Path;
using ElroRiaService = ElroRia.ElroRiaService;
using psy;
using RestSharp;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UIResources;
using Application = System.Windows.Application;
using Binding = System.Windows.Data.Binding;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using ComboBoxItem = System.Windows.Controls.ComboBoxItem;
using Image = System.Windows.Controls.Image;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using NameValueCollection = System.Collections.Specialized.NameValueCollection;
using Point = System.Windows.Point;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
using Size = System.Drawing.Size;
using Thread = System.Threading.Thread;


namespace CameraUI
{
    /// <summary>
    /// Interaction logic for ControlPanel.xaml
    /// </summary>
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Win32 RegisterHotKey binds a system-wide key combination to this window; the id comes
        /// back in the WM_HOTKEY message, so each id must be distinct for the window, and the call
        /// returns false if the combination is already taken.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern bool RegisterHotKey([In] IntPtr hWnd, [In] int id, [In] uint fsModifiers, [In] uint vk);
        /// <summary>
        /// Releases a hotkey that was registered with the same window handle and id.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern bool UnregisterHotKey([In] IntPtr hWnd, [In] int id);

        /// <summary>
        /// Releases the global hotkeys as the window closes, then lets the base class raise Closed.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // Calls the parameterless wrapper below, not the native overload.
            UnregisterHotKey();
            base.OnClosed(e);
        }

        /// <summary>
        /// The fsModifiers values are Win32 bit flags: Alt is 1, Control is 2 and Shift is 4. So 7
        /// means Ctrl+Alt+Shift and 3 means Ctrl+Alt. The vk values are the virtual-key codes of
        /// the uppercase letters.
        /// </summary>
        private void RegisterHotKey()
        {
            // WindowInteropHelper.Handle is zero until the window's HWND exists, so this must run
            // after the window has been shown or its source initialized.
            var interop = new System.Windows.Interop.WindowInteropHelper(this);
            RegisterHotKey(interop.Handle, AVATAR_DEBUG_LANDMARKS_VIRTUAL_KEY_INSTANCE, 7, 84); //CTRL+ALT+SHIFT+T
            RegisterHotKey(interop.Handle, AVATAR_DEBUG_BATCHMODE_VIRTUAL_KEY_INSTANCE, 7, 66); //CTRL+ALT+SHIFT+B
            RegisterHotKey(interop.Handle, AVATAR_DEBUG_EDITORTRACKING_VIRTUAL_KEY_INSTANCE, 7, 69); //CTRL+ALT+SHIFT+E
            RegisterHotKey(interop.Handle, RESET_VIRTUAL_KEY_INSTANCE, 3, 82); //CTRL+ALT+R -> Reset
            // B appears twice, with modifiers 7 and 3; the two registrations stay distinct because
            // their modifier sets differ.
            RegisterHotKey(interop.Handle, TURN_ON_OFF_BACKDROP_KEY_INSTANCE, 3, 66); //CTRL+ALT+B -> Turn on off backdrop
        }

        /// <summary>
        /// The ids here must match those passed in RegisterHotKey, or the bindings stay registered.
        /// </summary>
        private void UnregisterHotKey()
        {
            var interop = new System.Windows.Interop.WindowInteropHelper(this);

            UnregisterHotKey(interop.Handle, AVATAR_DEBUG_LANDMARKS_VIRTUAL_KEY_INSTANCE);
            UnregisterHotKey(interop.Handle, AVATAR_DEBUG_BATCHMODE_VIRTUAL_KEY_INSTANCE);
            UnregisterHotKey(interop.Handle, AVATAR_DEBUG_EDITORTRACKING_VIRTUAL_KEY_INSTANCE);
            UnregisterHotKey(interop.Handle, RESET_VIRTUAL_KEY_INSTANCE);
            UnregisterHotKey(interop.Handle, TURN_ON_OFF_BACKDROP_KEY_INSTANCE);
        }

        /// <summary>
        /// Dismisses the transparency-not-supported notice.
        /// </summary>
        private void btnTransparentBackgroundNotSupportClose_click(object sender, RoutedEventArgs e)
        {
            IsTransparentBackgroundNotSupport = false;

            // The "don't ask again" flag is saved only when the checkbox is ticked. An unticked or
            // indeterminate (null) box leaves the stored setting as it was.
            if (IsNotSupportTranparentDontAskAgain.HasValue)
            {
                if (IsNotSupportTranparentDontAskAgain.Value)
                {
                    Properties.Settings.Default.IsDontAskNotSupportTranparentAgain = IsNotSupportTranparentDontAskAgain.Value;
                    Properties.Settings.Default.Save();
                }
            }
        }

        private void tblClickHereToLearnMore_click(object sender, RoutedEventArgs e)
        {
            // Opens the help article through the shell's default browser. Any exception from
            // Process.Start, such as a missing URL handler, is swallowed so the click cannot crash
            // the window.
            try
            {
                Process.Start("https://support.vendor.example/s/article/list-app-supported-transparent-background-in-chromacam");
            }
            catch
            {
            }
        }
        
        #region AI

        /// <summary>
        /// Opens the avatar help article and then closes the popup of the ThemeButton that is the
        /// hyperlink's DataContext. If the sender is not a Hyperlink, or its DataContext is not a
        /// ThemeButton, the null dereference is caught and the popup stays open.
        /// </summary>
        private void CreateCustomAvatar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo("https://support.vendor.example/s/article/avatar-model?language=en_US"));
                ((sender as System.Windows.Documents.Hyperlink).DataContext as ThemeButton).PART_Popup.IsOpen = false;
            }
            catch { }
        }

        /// <summary>
        /// Hidden rather than Collapsed, so the warning keeps its layout space and the rest of the
        /// panel does not shift.
        /// </summary>
        private void BtnCloseAvatarPefWarning_Click(object sender, RoutedEventArgs e)
        {
            bdrWarningAvatar.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Uses async void because this is an event handler. The cast truncates the slider value,
        /// so 1.7 becomes 1 and selects the Normal branch.
        /// </summary>
        private async void sldSegmentationQuality_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            await SegmentationQuality((int)slSegmentationQuality.Value);
        }

        /// <summary>
        /// Maps the slider position to engine modes. 0 (Light) enables frame skipping, 2
        /// (Aggressive) enables aggressive segmentation, and any other value (Normal) turns both
        /// off. The Light and Aggressive branches each change only their own option; only the
        /// Normal branch resets both flags.
        /// </summary>
        private async Task SegmentationQuality(int segmentationQualityValue)
        {
            App app = Application.Current as App;
            if (segmentationQualityValue == 0)
            {
                Properties.Settings.Default.IsSkipFrame = true;
                // The engine call runs on the thread pool so the UI stays responsive. The await
                // resumes on the UI context before PostMetric and Save run.
                await Task.Run(() =>
                {
                    this.ErrorHandledClientCall(() =>
                    {
                        // Frame skipping is switched on with a second argument of 1; the Normal
                        // branch switches it off with 0.
                        this.client.SetEnablePsySegFrameSkip(true, 1);
                    });
                });

                app.PostMetric("ChromaCam UE mode: Light");

            }
            else if (segmentationQualityValue == 2)
            {
                Properties.Settings.Default.IsRemoveObstacle = true;
                await Task.Run(() =>
                {
                    this.ErrorHandledClientCall(() =>
                    {
                        this.client.SetAggressive(true);
                    });
                });

                app.PostMetric("ChromaCam UE mode: Aggressive");

            }
            else
            {
                Properties.Settings.Default.IsRemoveObstacle = false;
                Properties.Settings.Default.IsSkipFrame = false;
                await Task.Run(() =>
                {
                    this.ErrorHandledClientCall(() =>
                    {
                        this.client.SetEnablePsySegFrameSkip(false, 0);
                    });
                });
                // Awaited one after the other, so the frame-skip reset completes before the
                // aggressive-mode reset is sent.
                await Task.Run(() =>
                {
                    this.ErrorHandledClientCall(() =>
                    {
                        this.client.SetAggressive(false);
                    });
                });

                app.PostMetric("ChromaCam UE mode: Normal");
            }
            // A single save after whichever branch ran persists the flags that branch changed.
            Properties.Settings.Default.Save();
        }

        private void BtnLearnMoreQuality_Click(object sender, RoutedEventArgs e)
        {
            const string url = @"https://support.vendor.example/s/article/quality-setting?language=en_US";
            try
            {
                Process.Start(new ProcessStartInfo(url));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Public entry for telling the engine whether a snapshot is being previewed. It runs
        /// synchronously on the caller's thread.
        /// </summary>
        public void SetPreviewingSnapshot(bool previewingSnapshot)
        {
            this.ErrorHandledClientCall(() => this.client.SetPreviewingSnapshot(previewingSnapshot));
        }

        /// <summary>
        /// The null check on e lets code call this handler directly with null to post only the
        /// metric, without broadcasting the setting to the remote side. The background offset sends
        /// the same PresenterOffsetY setting type as the slide offset handler below.
        /// </summary>
        private void sldBackgroundPresenterOffset_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (e != null)
            {
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.PresenterOffsetY);
            }
            App app = Application.Current as App;
            Dictionary<string, string> metric_values = new Dictionary<string, string>();
            metric_values.Add("Persona_background_offset", sldBackgroundPresenterOffset.Value.ToString());
            app.PostMetric("ChromaCam persona background offset", metric_values);
        }

        /// <summary>
        /// Same pattern as the offset handler: a real drag broadcasts PresenterScale, and every
        /// call posts the slider value as a metric.
        /// </summary>
        private void sldBackgroundPresenterScale_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (e != null)
            {
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.PresenterScale);
            }
            App app = Application.Current as App;
            Dictionary<string, string> metric_values = new Dictionary<string, string>();
            metric_values.Add("Persona_background_scale", sldBackgroundPresenterScale.Value.ToString());
            app.PostMetric("ChromaCam persona background scale", metric_values);
        }

        /// <summary>
        /// Slide-view counterpart of the background offset handler, with the same null-e behaviour
        /// and the same setting type.
        /// </summary>
        private void sldPresenterOffset_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (e != null)
            {
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.PresenterOffsetY);
            }
            App app = Application.Current as App;
            Dictionary<string, string> metric_values = new Dictionary<string, string>();
            metric_values.Add("Persona_offset", sldPresenterOffset.Value.ToString());
            app.PostMetric("ChromaCam persona slide offset", metric_values);
        }

        /// <summary>
        /// Slide-view counterpart of the background scale handler.
        /// </summary>
        private void sldPresenterScale_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (e != null)
            {
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.PresenterScale);
            }
            App app = Application.Current as App;
            Dictionary<string, string> metric_values = new Dictionary<string, string>();
            metric_values.Add("Persona_scale", sldPresenterScale.Value.ToString());
            app.PostMetric("ChromaCam persona slide scale", metric_values);
        }

        /// <summary>
        /// Saves settings once when the drag ends instead of on every value tick, then posts a
        /// metric.
        /// </summary>
        private void sldAvtCamY_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Properties.Settings.Default.Save();
            App app = Application.Current as App;
            Dictionary<string, string> metric_values = new Dictionary<string, string>();
            metric_values.Add("avatar_height", sldAvtCamZ.Value.ToString());
            app.PostMetric("ChromaCam avatar camera height", metric_values);
        }

        /// <summary>
        /// Same as the height handler: one save and one metric per drag of the zoom slider.
        /// </summary>
        private void sldAvtCamZ_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Properties.Settings.Default.Save();
            App app = Application.Current as App;
            Dictionary<string, string> metric_values = new Dictionary<string, string>();
            metric_values.Add("avatar_zoom", sldAvtCamZ.Value.ToString());
            app.PostMetric("ChromaCam avatar camera zoom", metric_values);
        }

        /// <summary>
        /// Double-clicking the splitter toggles the control row (row 2). Below its MaxHeight it
        /// expands rows 1 and 2 to their maximums, row 0 takes the remaining star space, and the
        /// extra space is cleared. At exactly MaxHeight it shrinks row 2 to MinHeight and works out
        /// how much spare room the avatar list leaves. A height above MaxHeight matches neither
        /// branch, and nothing changes.
        /// </summary>
        private void GrdSlrAvatarControl_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (grdAvatarAndControls.RowDefinitions[2].Height.Value < grdAvatarAndControls.RowDefinitions[2].MaxHeight)
            {
                //auto size avatar grouping and avatar controls height
                //max auto size
                grdAvatarAndControls.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                grdAvatarAndControls.RowDefinitions[1].Height = new GridLength(grdAvatarAndControls.RowDefinitions[1].MaxHeight, GridUnitType.Pixel);
                grdAvatarAndControls.RowDefinitions[2].Height = new GridLength(grdAvatarAndControls.RowDefinitions[2].MaxHeight, GridUnitType.Pixel);
                AvatarControlExtraSpaceHeight = 0;
            }
            else if (grdAvatarAndControls.RowDefinitions[2].Height.Value == grdAvatarAndControls.RowDefinitions[2].MaxHeight)
            {
                //auto size avatar grouping and avatar controls height
                //min auto size
                grdAvatarAndControls.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                grdAvatarAndControls.RowDefinitions[1].Height = new GridLength(grdAvatarAndControls.RowDefinitions[1].MaxHeight, GridUnitType.Pixel);
                grdAvatarAndControls.RowDefinitions[2].Height = new GridLength(grdAvatarAndControls.RowDefinitions[2].MinHeight, GridUnitType.Pixel);

                // One avatar row is 80 pixels plus the theme button's top and bottom margins, and
                // the cap is six rows. With margins of 5 and 5, a row is 90 and the cap is 540.
                double itemsMaxHeight = 6 * (80 + _themeButtonMargin.Bottom + _themeButtonMargin.Top);
                // Count / 3 is integer division, so Math.Floor changes nothing; adding 1 for any
                // remainder gives the ceiling. For example, 7 avatars give 2 + 1 = 3 rows, which
                // is 270 pixels with 90-pixel rows.
                double itemsNeededHeight = ((Math.Floor((double)(AvatarsCollection.Count / 3))
                     + ((AvatarsCollection.Count % 3) > 0 ? 1 : 0))
                     * (80 + _themeButtonMargin.Bottom + _themeButtonMargin.Top));

                // Spare space is handed to the controls only when every row fits under the six-row
                // cap and inside the scroll viewer's current height. Otherwise the extra space is
                // zero.
                if (itemsNeededHeight < itemsMaxHeight
                    && AvatarsScrollViewer.ActualHeight >= itemsNeededHeight)
                {
                    double avatarTitleHeight = (sprAvatarsTab.ActualHeight + sprAvatarsTab.Margin.Top + sprAvatarsTab.Margin.Bottom);

                    double avatarControlHeight = (stplAvatarHint.ActualHeight + stplAvatarHint.ActualHeight + stplAvatarHint.Margin.Top + stplAvatarHint.Margin.Bottom);

                    double avatarsScrollViewerHeight = (AvatarsScrollViewer.ActualHeight + AvatarsScrollViewer.Margin.Top + AvatarsScrollViewer.Margin.Bottom);
                    // The spare space is the grid height minus the scroll viewer, the tab title
                    // and the hint panel, each counted with its margins. For example, a 600 grid
                    // with a 300 viewer, a 40 title and a 60 hint leaves 200.
                    double revertHeight = grdAvatarAndControls.ActualHeight - avatarsScrollViewerHeight - avatarTitleHeight - avatarControlHeight;
                    AvatarControlExtraSpaceHeight = revertHeight;
                }
                else
                {
                    AvatarControlExtraSpaceHeight = 0;
                }
            }
        }

        /// <summary>
        /// A splitter drag only adjusts the extra space while all avatars fit in fewer than six
        /// rows; otherwise the extra space is forced to 0.
        /// </summary>
        private void GrdSlrAvatarControl_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double avatarItemsMaximumHeight = 6 * (80 + _themeButtonMargin.Bottom + _themeButtonMargin.Top);

            // Math.Ceiling of the real quotient gives the same row count as the
            // floor-plus-remainder form in the double-click handler.
            double avatarItemsCurrentHeight = (Math.Ceiling((double)AvatarsCollection.Count / 3))
                * (80 + _themeButtonMargin.Bottom + _themeButtonMargin.Top);

            if (avatarItemsCurrentHeight < avatarItemsMaximumHeight)
            {
                // The proposed extra space is the current value plus the drag distance; a positive
                // VerticalChange means dragging down.
                double drgHeiht = AvatarControlExtraSpaceHeight + e.VerticalChange;
                if (e.VerticalChange > 0)
                {
                    // Growth is allowed only while the scroll viewer already shows every row, so
                    // the list is never squeezed into scrolling by this drag.
                    if (AvatarsScrollViewer.ActualHeight >= avatarItemsCurrentHeight)
                    {
                        double avatarTitleHeight = (sprAvatarsTab.ActualHeight + sprAvatarsTab.Margin.Top + sprAvatarsTab.Margin.Bottom);

                        double avatarControlHeight = (stplAvatarHint.ActualHeight + stplAvatarHint.ActualHeight + stplAvatarHint.Margin.Top + stplAvatarHint.Margin.Bottom);

                        double avatarsScrollViewerHeight = (AvatarsScrollViewer.ActualHeight + AvatarsScrollViewer.Margin.Top + AvatarsScrollViewer.Margin.Bottom);
                        double revertHeight = grdAvatarAndControls.ActualHeight - avatarsScrollViewerHeight - avatarTitleHeight - avatarControlHeight;
                        AvatarControlExtraSpaceHeight = revertHeight;
                        // Growth is capped at the spare space and rounded to whole pixels. For
                        // example, extra 150 plus a change of 30 gives 180; with 170 spare the
                        // result is 170.
                        AvatarControlExtraSpaceHeight = Math.Round(Math.Min(drgHeiht, revertHeight));
                    }
                }
                else if (e.VerticalChange < 0)
                {
                    // Dragging up shrinks the extra space but never below zero. For example, extra
                    // 50 with a change of -80 gives max(-30, 0) = 0.
                    AvatarControlExtraSpaceHeight = Math.Max(drgHeiht, 0);
                }
            }
            else
            {
                AvatarControlExtraSpaceHeight = 0;
            }
        }

        /// <summary>
        /// Selecting the streaming tab is gated by the TWITCH_EVENTS premium feature.
        /// </summary>
        private void StreamingTabSelectedCommand()
        {
            if (!IsFeatureEnabled(ElroRia.PremiumFeatures.TWITCH_EVENTS))
            {
                // Without the feature, the tab is deselected, an upgrade metric is posted, and the
                // purchase flow is queued with BeginInvoke so it runs after the current selection
                // change finishes.
                IsSelectedStreamingTab = false;
                (Application.Current as App).PostMetric("ChromaCam Upgrade Popup");
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    btnGetFullVersion_Click(null, null);
                }));
            }
            else
            {
                IsSelectedStreamingTab = true;
                // Without saved credentials, the OAuth login panel is shown and the authorization
                // URL is loaded. With saved credentials, the stored channel name and token are
                // passed to the engine.
                if (!Properties.Settings.Default.AreTwitchSettingsSet)
                {
                    IsShowOAuthLoginPanel = true;
                    string authUri = TwitchOAuth.GetAuthorizationURL();
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Clearing Source first makes the next assignment a real change, even when
                        // authUri equals the previous value.
                        mTransparentWebBrowserTwitch.Source = "";
                        mTransparentWebBrowserTwitch.Source = authUri;
                    }));
                }
                else
                {
                    IsShowOAuthLoginPanel = false;
                    IsTwitchBotEnabled = _twitchBotEnabled;
                    this.ErrorHandledClientCall(() =>
                    {
                        this.client.SetChannelOauth(Properties.Settings.Default.TwitchChannelName, Properties.Settings.Default.TwitchOauthToken);
                    });
                }
                // The effects list is rebuilt on every entry to the tab, and the commands text
                // file under roaming AppData is reloaded if it exists.
                PopulateEffectsList();
                var listpath = Environment.GetFolderPath(
Environment.SpecialFolder.ApplicationData) + @"\personify\ChromaCam\CommandsList.txt";
                if (File.Exists(listpath))
                {
                    // Dispatcher.Invoke is synchronous, so the rich text box holds the file
                    // contents before this method returns.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        CommandListBox.Document.Blocks.Clear();
                        string text = File.ReadAllText(listpath);
                        // The whole file goes into the box as one paragraph with a single Run,
                        // replacing the blocks cleared above.
                        CommandListBox.Document.Blocks.Add(new System.Windows.Documents.Paragraph(new Run(text)));
                    }));
                }
            }
        }

        private void AvatarsTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Pushes smoothing to the engine on every value tick. The value sent is read from
        /// Properties.Settings.Default.MouthSmoothing, not from e.NewValue.
        /// </summary>
        private void sldMouthSensitivity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            SetAvatarMouthSmoothing();
        }

        /// <summary>
        /// Posts the metric only when the drag ends, giving one metric per drag rather than one per
        /// tick.
        /// </summary>
        private void sldMouthSensitivity_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            App app = Application.Current as App;
            Dictionary<string, string> metric_values = new Dictionary<string, string>();
            metric_values.Add("avatar_mouth_sensetivity", sldAvtMouthSensitivity.Value.ToString());
            app.PostMetric("ChromaCam avatar mouth sensitivity", metric_values);
        }

        /// <summary>
        /// Sends the stored smoothing value to the engine and then saves settings; ValueChanged
        /// calls this on every tick.
        /// </summary>
        private void SetAvatarMouthSmoothing()
        {
            this.ErrorHandledClientCall(() =>
            {
                this.client.SetAvatarMouthSmoothing(
                    Properties.Settings.Default.MouthSmoothing
                    );
            });

            Properties.Settings.Default.Save();
        }

        private void BtnMultiplePersonas_Click(object sender, RoutedEventArgs e)
        {
            // The direct cast throws if the sender is not a ToggleButton. Comparing IsChecked to
            // true treats an indeterminate (null) state as false.
            ToggleButton btn = (ToggleButton)sender;
            bool enableMultiple = btn.IsChecked == true;

            this.ErrorHandledClientCall(() => this.client.SetEnableMultiplePerson(enableMultiple));
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Returns true when a non-default look is already active: a background at index 4 or
        /// higher in Backgrounds mode, or a filter above index 0 in Filters mode. It also returns
        /// true when a non-first avatar is selected and the method moves the selection off the
        /// first item. Otherwise it returns false.
        /// </summary>
        private bool ResetDefaultCustomBackgroundOrFilterForAvatar()
        {
            if (Properties.Settings.Default.ActiveMode == "Backgrounds"
                && CurrTheme != null && ThemesCollection.IndexOf(CurrTheme) >= 4
                ||
                Properties.Settings.Default.ActiveMode == "Filters"
                && CurrFilter != null && FiltersCollection.IndexOf(CurrFilter) > 0)
            {
                return true;
            }
            else if (CurrAvatar != null && AvatarsCollection.IndexOf(CurrAvatar) > 0)
            {
                // This branch reads ActiveModeLite, while the first test reads
                // Properties.Settings.Default.ActiveMode. A first-item filter is replaced by
                // FiltersCollection[1].
                if (ActiveModeLite == "Filters"
                    && FiltersCollection.Any()
                    && CurrFilter != null && FiltersCollection.IndexOf(CurrFilter) == 0)
                {
                    FilterSelect_Click(FiltersCollection[1], null);
                    return true;
                }
                else if (ThemesCollection.Any()
                    && CurrTheme != null && ThemesCollection.IndexOf(CurrTheme) == 0)
                {
                    // For example, with 6 themes it switches to ThemesCollection[4], and with 3
                    // themes to ThemesCollection[1]. With a single theme nothing is switched, yet
                    // the method still returns true.
                    if (ThemesCollection.Count > 4)
                    {
                        ThemeSelect_Click(ThemesCollection[4], null);
                    }
                    else if (ThemesCollection.Count > 1)
                    {
                        ThemeSelect_Click(ThemesCollection[1], null);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Swaps the download button for the progress border before starting the download, so the
        /// user cannot start a second one from this button.
        /// </summary>
        private void BtnDownloadPresetBg_Click(object sender, RoutedEventArgs e)
        {
            btnDownloadPresetBg.Visibility = Visibility.Collapsed;
            brdDownloadBgProgress.Visibility = Visibility.Visible;
            DownloadCustomBg();
        }

        /// <summary>
        /// Resets progress, creates a uniquely named temp folder, and stores the zip path in
        /// tempDownloadPath, the field that ExtractCustomBgThreadFunc later reads.
        /// </summary>
        private void DownloadCustomBg()
        {
            CustomBgDownloadPercentage = 0;
            string tempOutPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempOutPath);
            tempDownloadPath = Path.Combine(tempOutPath, "Images.zip");

            // A fresh WebClient is created for each download, with its progress and completion
            // handlers attached before the request starts.
            WebClient client = CreateWebClient();
            client.DownloadFileCompleted += DownloadCustomBgClient_DownloadFileCompleted;
            client.DownloadProgressChanged += DownloadCustomBgClient_DownloadProgressChanged;

            string baseUrl = @"https://www.vendor.example/site/downloadFile";
            string file = @"Images";
            string ext = @"zip";

            string downloadUrl = baseUrl + "?file=" + file + "&ext=" + ext;

            mLogger.Log(Severity.INFO, "Downloading images from " + downloadUrl + " into " + tempOutPath);

            // With no network, only an error box is shown and no download starts.
            if (IsNetworkAvailable())
            {
                // When started from the UI thread, WebClient raises its progress and completion
                // events on that thread's synchronization context.
                client.DownloadFileAsync(new Uri(downloadUrl), tempDownloadPath);
            }
            else
            {
                var resourcesMngr = new System.Resources.ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                ChromaCamMessageBox.ShowUnique("Download failed", "", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        /// <summary>
        /// Scaled by 0.99 so the bar stops at 99 until extraction sets it to 100. For example, 50
        /// percent downloaded shows 49.5.
        /// </summary>
        private void DownloadCustomBgClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            CustomBgDownloadPercentage = e.ProgressPercentage * 0.99;
        }
        /// <summary>
        /// Cancelled or failed downloads stop here. A successful one is unzipped on a new thread so
        /// extraction does not block the UI, and any exception is logged.
        /// </summary>
        private void DownloadCustomBgClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Error == null)
            {
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        ExtractCustomBgThreadFunc();
                    }
                    catch (Exception ex)
                    {
                        mLogger.Log(Severity.INFO, "Extracting downloaded images failed: " + ex.Message);
                    }
                });
                thread.Start();
            }

        }

        /// <summary>
        /// Replaces the background folder under roaming AppData with the downloaded archive, then
        /// refreshes the UI.
        /// </summary>
        private void ExtractCustomBgThreadFunc()
        {
            string appDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string path = Path.Combine(appDataPath, "Milerel", "ChromaCam", "CommercialBg");
            // The existing folder is deleted first because ZipFile.ExtractToDirectory throws when
            // a target file already exists.
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            ZipFile.ExtractToDirectory(tempDownloadPath, path);
            // Only the zip file is removed; the random temp folder that held it stays.
            File.Delete(tempDownloadPath);

            // Settings and collections are updated on the UI thread. The downloaded flag is saved
            // and broadcast only after extraction has succeeded.
            this.Dispatcher.Invoke(() =>
            {
                InitThemesCollection();
                SetPaidBackground();
                CustomBgDownloadPercentage = 100;
                IsDownloadCustomBgVisible = false;
                Properties.Settings.Default.IsDownloadedCustomBg = true;
                Properties.Settings.Default.Save();
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.IsDownloadedCustomBg);
            });
        }

        /// <summary>
        /// Toggles the download panel between collapsed (30 pixels, "show" icon) and expanded (160
        /// pixels, "close" icon). The normal and hover images are set to the same pack URI.
        /// </summary>
        private void RdbtnShowHideDownloadBg_Click(object sender, RoutedEventArgs e)
        {

            if (this.pnlDownloadBG.IsVisible)
            {
                rdbtnShowHideDownloadBg.NormalImage = new BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/up_show_bg_dl.png"));
                rdbtnShowHideDownloadBg.HoverImage = new BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/up_show_bg_dl.png"));
                pnlDownloadBG.Visibility = Visibility.Collapsed;
                pnlDownloadCustomBg.Height = 30;
            }
            else
            {
                rdbtnShowHideDownloadBg.NormalImage = new BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/cross_hide_bg_dl.png"));
                rdbtnShowHideDownloadBg.HoverImage = new BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/cross_hide_bg_dl.png"));
                pnlDownloadBG.Visibility = Visibility.Visible;
                pnlDownloadCustomBg.Height = 160;
            }
        }

        private void BtnEnableEyeTracking_Click(object sender, RoutedEventArgs e)
        {
            var bntEnableEyeTacking = sender as ToggleButton;
            // A null IsChecked counts as false. The engine is told first, and then the setting is
            // stored and saved.
            bool isEnable = bntEnableEyeTacking.IsChecked.HasValue ? bntEnableEyeTacking.IsChecked.Value : false;
            this.ErrorHandledClientCall(() => this.client.SetEnableEyeTracking(isEnable));
            Properties.Settings.Default.EnableEyeTracking = isEnable;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Requires the selection to be a ComboBoxItem whose Tag is a string. A cleared selection
        /// makes item null, and reading Tag then throws.
        /// </summary>
        private void CboStartupState_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem item = cboStartupState.SelectedItem as ComboBoxItem;
            var startupState = (string)item.Tag;

            // The engine receives the tag text as UTF-8 bytes, and the same text is stored as
            // StartupAnimation.
            this.ErrorHandledClientCall(() => this.client.SetStartupState(System.Text.Encoding.UTF8.GetBytes(startupState)));
            Properties.Settings.Default.StartupAnimation = startupState;
            Properties.Settings.Default.Save();
        }

        private void BtnGenerateImage_Click(object sender, RoutedEventArgs e)
        {
            App app = Application.Current as App;
            System.Resources.ResourceManager resourcesMngr = new System.Resources.ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());

            string prompt = txtPrompt.Text;
            // IsNullOrWhiteSpace already covers the empty case, so a prompt of only spaces is
            // rejected too.
            if (string.IsNullOrEmpty(prompt) || string.IsNullOrWhiteSpace(prompt))
            {
                string prompt_empty = resourcesMngr.GetString("Ai_Image_Gen_Prompt_Empty");
                ChromaCamMessageBox.Show(this,
                    "Prompt cannot be empty.",
                    "ChromaCam",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning,
                    MessageBoxResult.None);
                return;
            }

            // Users whose subscription has reached its lifetime limit are stopped before any
            // request is sent.
            if (app.m_login_result.subscriptionStatus == SubscriptionStatus.LifetimeLimitReached)
            {
                string limitConsumed = resourcesMngr.GetString("Ai_Err_Limit_LifeTime");
                ChromaCamMessageBox.Show(this,
                    limitConsumed,
                    "ChromaCam",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning,
                    MessageBoxResult.None);
                return;
            }

            // The generation request runs on a dedicated thread; file writes and collection
            // updates are marshalled back to the UI thread.
            Thread aiImgGenThread = new Thread(() =>
                {
                    // The file name is the trimmed prompt, lowercased and cut to 100 characters,
                    // plus a file-time stamp. Prompt characters that are not allowed in file names
                    // are replaced when the image is saved.
                    string fileName = prompt.Trim().Substring(0, Math.Min(100, prompt.Trim().Length)).ToLower() + "_" + DateTime.Now.ToFileTime() + ".png";
                    int statusCode = 0;
                    string msg = "";
                    // A statusCode of 0 means success. Any other code shows a limit message: code
                    // 2 gets its own "how to fix" text, and all other codes get the generic text.
                    string base64Image = app.GetGenerateImage(prompt, fileName, out statusCode, out msg);
                    string pngPath = "";

                    if (statusCode == 0)
                    {
                        // Runs on the UI thread because AiImagesCollection, the settings list and
                        // the title text belong to it. A failure in any step shows one error box.
                        this.Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                string appDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                                if (!Directory.Exists(Path.Combine(appDataPath, "Milerel", "ChromaCam", "data", "aigen")))
                                {
                                    Directory.CreateDirectory(Path.Combine(appDataPath, "Milerel", "ChromaCam", "data", "aigen"));
                                }

                                // Each invalid file-name character becomes "_". For example,
                                // "a/b?.png" splits on '/' and '?' into "a", "b" and ".png",
                                // giving "a_b_.png".
                                pngPath = Path.Combine(appDataPath, "Milerel", "ChromaCam", "data", "aigen", string.Join("_", fileName.Split(Path.GetInvalidFileNameChars())));
                                // Convert.FromBase64String throws FormatException on malformed
                                // data, and the catch below reports it as a failed generation.
                                var bytes = Convert.FromBase64String(base64Image);
                                using (var ms = new MemoryStream(bytes))
                                {
                                    var img = System.Drawing.Image.FromStream(ms);
                                    img.Save(pngPath);
                                }

                                // The StringCollection setting is null until the first image is
                                // saved, so it is created on demand.
                                if (CameraUI.Properties.Settings.Default.AIImageList == null)
                                {
                                    CameraUI.Properties.Settings.Default.AIImageList = new System.Collections.Specialized.StringCollection();
                                }
                                CameraUI.Properties.Settings.Default.AIImageList.Add(pngPath);

                                if (File.Exists(pngPath))
                                {
                                    // The preview goes in at index Count, and the last item in the
                                    // collection then gets its delete button shown.
                                    DisplayImagePreview(pngPath, true, AiImagesCollection.Count, AiImagesCollection, SupportFeature.AI_IMAGE, null);
                                    AiImagesCollection[AiImagesCollection.Count - 1].HasUserImageDelBtn = Visibility.Visible;
                                }

                                CameraUI.Properties.Settings.Default.Save();
                                // This code is already on the UI thread, so Dispatcher.Invoke runs
                                // the delegate inline.
                                Dispatcher.Invoke(() =>
                                {
                                    txtAiGenListTitle.Visibility = Properties.Settings.Default.AIImageList.Count > 0 ? Visibility.Visible : Visibility.Hidden;
                                });
                            }
                            catch
                            {
                                ChromaCamMessageBox.Show(this,
                                    resourcesMngr.GetString("Ai_Err_Genreated_Image_Failed"),
                                    "ChromaCam",
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Warning,
                                    MessageBoxResult.None);
                                return;
                            }
                        });
                    }
                    else
                    {
                        string errorMsg = resourcesMngr.GetString("Ai_Gen_Limit_reached");
                        if (statusCode == 2)
                        {
                            errorMsg = resourcesMngr.GetString("Ai_Err_Limit_Exceeded_How_to_Fix");
                        }
                        // Shown from the worker thread; no dispatcher hop is used for the error
                        // path.
                        ChromaCamMessageBox.Show(this,
                                errorMsg,
                                "ChromaCam",
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning,
                                MessageBoxResult.None);
                    }

                }
                );

            aiImgGenThread.Start();
        }

        /// <summary>
        /// Rebuilds the AI image list from the stored paths, pruning entries whose preview fails to
        /// load.
        /// </summary>
        public void InitAiImageList()
        {
            var layerIndex = 0;
            AiImagesCollection.Clear();
            if (CameraUI.Properties.Settings.Default.AIImageList != null && CameraUI.Properties.Settings.Default.AIImageList.Count > 0)
            {
                var fileList = CameraUI.Properties.Settings.Default.AIImageList;
                for (int i = 0; i < fileList.Count; i++)
                {
                    // A nonzero return from DisplayImagePreview drops the path from the stored
                    // list. Decrementing i re-examines the same index, which now holds the next
                    // entry. For example, with [a, b, c] where b fails, i=1 removes b, i drops
                    // back to 0, and the next pass at i=1 reads c.
                    int returnCode = (int)DisplayImagePreview(fileList[i], true, layerIndex, AiImagesCollection, SupportFeature.AI_IMAGE, null);
                    if (returnCode != 0)
                    {
                        fileList.RemoveAt(i);
                        i--;
                    }
                    layerIndex++;
                }
            }
            // Saves so the pruned list persists, even when nothing was removed.
            CameraUI.Properties.Settings.Default.Save();
            // A null AIImageList counts as empty here, since the guard above covers only the loop.
            txtAiGenListTitle.Visibility = Properties.Settings.Default.AIImageList != null && Properties.Settings.Default.AIImageList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
    #endregion
}
