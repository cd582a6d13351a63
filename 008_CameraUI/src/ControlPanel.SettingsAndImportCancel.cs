/*
 * Handles the control panel's settings controls (blur, frame rate, preview, mirror, rotation), the
 * streaming chat effect commands and the Twitch OAuth sign-in, the frame-service reset, the
 * cancelling of slide, theme and avatar imports, and starting image searches. Most handlers follow
 * one pattern: read or write CameraUI.Properties.Settings.Default, push the value to the camera
 * client through ErrorHandledClientCall, echo a change notice to remoteController only when a real
 * event argument is present, then Save the settings. Import cancelling is shared between an
 * ImportStatus field, a BackgroundWorker and, for slides, the pptExport pause and cancel flags.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.ComponentModel;
using psy;
using ElroRia;
using System.Resources;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using NetworkHandler;
using UIResources;
using Microsoft.Web.WebView2.Wpf;

using SettingHandler = NetworkHandler.SettingHandler;
namespace CameraUI
{
    /// <summary>
    /// Interaction logic for ControlPanel.xaml
    /// </summary>
    public partial class ControlPanel : Window
    {
        /// <summary>
        /// Registers each streaming effect's command with the client and writes the same commands,
        /// one per line, to CommandsList.txt in the roaming application data folder.
        /// OpenCommandListButton_Click reads that file back, so both must use the same path.
        /// </summary>
        private void PopulateEffectsList()
        {
            // A new StreamWriter on an existing path overwrites it, so the file only ever holds
            // the current list; the folder must already exist or the constructor throws.
            TextWriter tw = new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\personify\ChromaCam\CommandsList.txt");
            // The loop starts at 1, so the item at index 0 is never registered or written. Null
            // items and items without JsonData are skipped.
            for (int i = 1; i < StreamingEffectsCollection.Count; i++)
            {
                var effectInfo = new ElroRia.EffectInfo();
                var du = StreamingEffectsCollection[i];
                if (du != null)
                {
                    if (du.JsonData != null)
                    {
                        effectInfo.Url = du.URL;
                        effectInfo.Msg = du.JsonData.response;
                        var cmd = du.JsonData.command;

                        // Each line is the command prefixed with "!", e.g. a command "rain" is
                        // written as "!rain".
                        tw.WriteLine("!" + cmd);

                        ErrorHandledClientCall(delegate()
                        {
                            client.AddEffectName(cmd, effectInfo);
                        });
                    }
                }
            }
            // The writer is closed before FinishAddEffect so the file is complete before the list
            // is shown.
            tw.Close();
            
            // FinishAddEffect is sent once, after every AddEffectName call, to end the batch of
            // additions.
            ErrorHandledClientCall(delegate()
            {
                client.FinishAddEffect();
            });
        }

        /// <summary>
        /// Registers one effect with the client and ends the batch at once; cur.JsonData must not
        /// be null, since its response and command are read without a check.
        /// </summary>
        private void UpdateEffectsList(ThemeButton cur)
        {
            var effectInfo = new ElroRia.EffectInfo();
            effectInfo.Url = cur.URL;
            effectInfo.Msg = cur.JsonData.response;
            var commandName = cur.JsonData.command;
            ErrorHandledClientCall(delegate()
            {
                client.AddEffectName(commandName, effectInfo);
            });

            ErrorHandledClientCall(delegate()
            {
                client.FinishAddEffect();
            });

        }

        /// <summary>
        /// Removes a command by name, then sends FinishAddEffect as the other list edits do, ending
        /// that change.
        /// </summary>
        private void RemoveEffectFromList(string name)
        {

            ErrorHandledClientCall(delegate()
            {
                client.RemoveEffectName(name);
            });

            ErrorHandledClientCall(delegate()
            {
                client.FinishAddEffect();
            });

        }

        /// <summary>
        /// Pushes the saved Twitch settings to the client, only when they have been set and the
        /// TWITCH_EVENTS feature is enabled. The calls go in order: effect timer, then channel and
        /// token, then the bot-active flag.
        /// </summary>
        private void LoadUserInfo()
        {
            if ((CameraUI.Properties.Settings.Default.AreTwitchSettingsSet) && (IsFeatureEnabled(PremiumFeatures.TWITCH_EVENTS)))
            {
                string channel = CameraUI.Properties.Settings.Default.TwitchChannelName;
                string oauth = CameraUI.Properties.Settings.Default.TwitchOauthToken;

                // The bot checkbox is cleared before the client calls, so the bot-active state
                // sent below is read from IsTwitchBotChecked after it was cleared.
                IsTwitchBotChecked = false;
                IsTwitchBotEnabled = _twitchBotEnabled;

                ErrorHandledClientCall(delegate()
                {
                    client.SetEffectTimer(CameraUI.Properties.Settings.Default.TwitchEffectTimer);
                });

                ErrorHandledClientCall(delegate()
                {
                    client.SetChannelOauth(channel, oauth);
                });

                ErrorHandledClientCall(delegate()
                {
                    client.SetTwitchBotActive(IsTwitchBotChecked);
                });

            }
        }

        /// <summary>
        /// Reacts to tab changes. Each control is checked for null because the handler can run
        /// before the named tabs and controls exist.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
            if (tiSettings != null)
            {
                if ((tiSettings.IsSelected == true) &&
                    (!IsFeatureEnabled(PremiumFeatures.MAX_FPS_LEVEL)))
                {
                    // Without the MAX_FPS_LEVEL feature, opening the settings tab forces the
                    // frame-rate slider back to DEFAULT_FPS; a Slider raises ValueChanged when the
                    // value actually changes.
                    Dispatcher.Invoke(new System.Action(() =>
                    {
						slFps.Value = DEFAULT_FPS;
                    }));
                }
            }

			if (tiAvatars != null)
			{
				// When the avatars tab is shown while an avatar download is still busy, the
				// progress border is made visible and the install button hidden so another install
				// cannot be started.
				if ((tiAvatars.IsSelected == true) &&
					(avatarDownloadClient != null) &&
					(avatarDownloadClient.IsBusy == true) &&
					(brdAvatarInstallProgress != null) &&
					(btnInstallAvatar != null))
				{
					brdAvatarInstallProgress.Visibility = Visibility.Visible;
					btnInstallAvatar.Visibility = Visibility.Hidden;
				}
			}

            // The bottom-bar notice goes to the remote controller only for real events; calls made
            // from code pass null for e.
            if (e != null)
            {
                remoteController?.SendUpdateSettingMessage(SettingHandler.SettingType.BOTTOM_BAR_MESSAGE, null);

            }
        }

        /// <summary>
        /// Runs after the Twitch sign-in page loads and reads its body text to find a SUCCESS or
        /// FAILURE result. Any exception, including a missing tag that makes an index [1] fail,
        /// ends in a message box showing the exception text.
        /// </summary>
        private async void mTransparentWebBrowserTwitch_OnDocumentCompleted(object sender, EventArgs e)
        {
            try
            {
                var mTransparentWebBrowser = (WebView2)sender;
                if (mTransparentWebBrowser == null)
                {
                    return;
                }
                // ExecuteScriptAsync returns the script result as JSON, so a missing body comes
                // back as the text "null" and a string comes back quoted and escaped.
                String mHTML = await mTransparentWebBrowser.ExecuteScriptAsync(@"document.body.innerHTML");
                if(mHTML == "null")
                {
                    return;
                }
                // Deserializing the JSON string literal undoes the quoting and escaping, giving
                // the raw HTML text.
                string message = JsonConvert.DeserializeObject(mHTML).ToString();
                if (message.Contains("SUCCESS"))
                {
                    // Everything after the first <access_token> tag is kept, and the token,
                    // refresh token and email are then cut out between their opening and closing
                    // tags.
                    message = message.Split(new[] { "<access_token>" }, StringSplitOptions.None)[1];
                    string access_token = message.Split(new[] { "</access_token>" }, StringSplitOptions.None)[0];
                    // If the page holds the token already stored, the login has been handled
                    // before and nothing is redone.
                    if (access_token == CameraUI.Properties.Settings.Default.TwitchOauthToken)
                    {
                        return;
                    }
                    string refresh_token = message.Split(new[] { "<refresh_token>" }, StringSplitOptions.None)[1];
                    refresh_token = refresh_token.Split(new[] { "</refresh_token>" }, StringSplitOptions.None)[0];
                    TwitchOAuth.SetLogin(message.Split(new[] { "<email>" }, StringSplitOptions.None)[1].Split(new[] { "</email>" }, StringSplitOptions.None)[0], access_token, refresh_token);
                    // Cookies are cleared after the token is taken, so the next sign-in does not
                    // reuse the old session.
                    mTransparentWebBrowserTwitch.clearCookies();

                    IsShowOAuthLoginPanel = false;

                    IsTwitchBotEnabled = _twitchBotEnabled;
                    IsTwitchBotChecked = false;

                    // The channel and token sent to the client are read back from settings, and
                    // the bot is reported as not active, matching the cleared checkbox.
                    ErrorHandledClientCall(delegate()
                    {
                        client.SetChannelOauth(CameraUI.Properties.Settings.Default.TwitchChannelName, CameraUI.Properties.Settings.Default.TwitchOauthToken);
                    });

                    ErrorHandledClientCall(delegate()
                    {
                        client.SetTwitchBotActive(false);
                    });

                }
                else if (message.Contains("FAILURE"))
                {
                    // On FAILURE the browser is reset and sent to a fresh authorization URL.
                    // Setting Source to an empty string first means the next assignment is a
                    // change even if the URL matches the current one.
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        mTransparentWebBrowserTwitch.clearCookies();
                        mTransparentWebBrowserTwitch.Source = "";
                        String url = TwitchOAuth.GetAuthorizationURL();
                        mTransparentWebBrowserTwitch.Source = url; ;
                    }));
                }
            }
            catch (Exception buffException)
            {
                ChromaCamMessageBox.Show(buffException.Message, "", MessageBoxButton.OK, MessageBoxImage.None);
            }


        }

        /// <summary>
        /// Toggles the command list box. When it is opening, the command file is rebuilt first so
        /// it shows the current effects; when it is closing, only the label and visibility change.
        /// </summary>
        private void OpenCommandListButton_Click(object sender, RoutedEventArgs e)
        {
            ResourceManager resource_manager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());

            if (CommandListBox.Visibility == Visibility.Collapsed)

            {
                PopulateEffectsList();
                var listPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\personify\ChromaCam\CommandsList.txt";

                Dispatcher.Invoke(new System.Action(() =>
                {
                    if (File.Exists(listPath))
                    {
                        // The RichTextBox document is cleared before the file text is added as one
                        // paragraph, so repeated opens do not stack copies.
                        CommandListBox.Document.Blocks.Clear();
                        String text = File.ReadAllText(listPath);
                        CommandListBox.Document.Blocks.Add(new Paragraph(new Run(text)));
                        CommandListBox.Padding = new Thickness(16, 12, 0, 11);
                    }

                    OpenCommandListButton.Text = resource_manager.GetString("HideList");
                    CommandListBox.Visibility = Visibility.Visible;

                }));
            }
            else
            {
                Dispatcher.Invoke(new System.Action(() =>
                {
                    OpenCommandListButton.Text = resource_manager.GetString("ShowList");
                    CommandListBox.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// Applies the blur level. Without premium content and with the main panel shown, any move
        /// resets the slider to 1.0, tells the remote controller the level is 1, opens the upgrade
        /// prompt and returns without sending a level to the client.
        /// </summary>
        private void BlurLevel_Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (false == mPremiumContentEnabled)
            {
                if (true == ShowMainPanel)
                {

                    Slider slider = sender as Slider;

                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        // Setting slider.Value inside its own ValueChanged handler can raise this
                        // handler again with the new value.
                        slider.Value = 1.0;
                        remoteController?.SendUpdateSettingMessage(SettingHandler.SettingType.BLUR_LEVEL, 1);
                    }));

                    btnGetFullVersion_Click(null, null);


                    return;
                }
            }
            if (null != e)
            {
                remoteController?.SendUpdateSettingMessage(SettingHandler.SettingType.BLUR_LEVEL, null);
            }

            // The level sent is read from the BlurLevel1 setting, not from e.NewValue, so it
            // depends on that setting already holding the new value.
            ErrorHandledClientCall(delegate()
            {
                client.SetBlurLevel(CameraUI.Properties.Settings.Default.BlurLevel1);
            });

            CameraUI.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Applies the frame rate. For non-premium users only values above DEFAULT_FPS are blocked:
        /// the slider snaps back to DEFAULT_FPS and nothing is sent to the client; values at or
        /// below it pass through to SetFps as usual.
        /// </summary>
        private void FPS_Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (false == mPremiumContentEnabled)
            {
                if (true == ShowMainPanel)
                {

                    Slider slider = sender as Slider;
                    var value = (slider.Value);

                    if (value > DEFAULT_FPS)
                    {
                        Dispatcher.Invoke(new System.Action(() =>
                        {
                            slider.Value = DEFAULT_FPS;
                            remoteController?.SendUpdateSettingMessage(SettingHandler.SettingType.FPS, EFFECT_FADE_TIMER_FAST);
                        }));

                        // The upgrade prompt opens only when the blocked value differs from the
                        // stored FPS1, so snapping back to the stored value does not prompt again.
                        if (value != CameraUI.Properties.Settings.Default.FPS1)
                        {
                            btnGetFullVersion_Click(null, null);
                        }

                        return;
                    }
                }
            }
            if (null != e)
            {
                remoteController?.SendUpdateSettingMessage(SettingHandler.SettingType.FPS, null);
            }

            // As with blur, the client gets the value stored in the FPS1 setting, then settings
            // are saved.
            ErrorHandledClientCall(delegate()
            {
                client.SetFps(CameraUI.Properties.Settings.Default.FPS1);
            });
            CameraUI.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Builds the placeholder frame shown while connecting. Rotating by 180 degrees flips both
        /// axes and the later ScaleTransform(-1, 1) flips the horizontal axis back, so the result
        /// is the image mirrored top to bottom.
        /// </summary>
        BitmapSource GetInitFrame()
        {
            BitmapImage image = new BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/Preview_Connecting.png"));

            var rotated = new TransformedBitmap();
            rotated.BeginInit();
            rotated.Source = image;
            var rotation = new RotateTransform(180);
            rotated.Transform = rotation;
            rotated.EndInit();


            var flipped = new TransformedBitmap();
            flipped.BeginInit();
            flipped.Source = rotated;
            var flipping = new ScaleTransform(-1, 1);
            flipped.Transform = flipping;
            flipped.EndInit();

            return flipped;

        }

        /// <summary>
        /// Turns the preview on or off. Before updating it, a video that is marked as playing but
        /// whose status is not PLAY is stopped and marked as stopped, but only when the preview is
        /// being turned off and no background restore is in progress.
        /// </summary>
        private void btnEnablePreview_Click(object sender, RoutedEventArgs e)
        {
            if (null != e)
            {
                remoteController.SendUpdateSettingMessage(SettingHandler.SettingType.PREVIEW, null);
            }


            if ((false == btnEnablePreview.IsChecked) &&
                (false == mIsInitRestoreVideoBackground) &&
                (false == GetEnableRestoreVideobackground()) &&
                (true == IsVideoPlaying) &&
                (GetVideoStatus() != VideoStatus.PLAY))
            {
                if (mLogger != null)
                {
                    mLogger.Log(Severity.WARNING, String.Format("btnEnablePreview_Click : GetEnableRestoreVideobackground() = {0} : GetVideoStatus() = {1} : IsVideoPlaying = false", GetEnableRestoreVideobackground(), GetVideoStatus()));
                }
                IsVideoPlaying = false;
                PlayVideo(false);
            }
            UpdatePreview(btnEnablePreview.IsChecked);

            // After the preview change the bot-active state is sent to the client again from the
            // current checkbox.
            ErrorHandledClientCall(delegate()
            {
                client.SetTwitchBotActive(IsTwitchBotChecked);
            });
        }

        private void btnCloseImageFlipBorder_Click(object sender, RoutedEventArgs e)
        {
            CameraUI.Properties.Settings.Default.ShowFlipHint = false;
            CameraUI.Properties.Settings.Default.Save();
        }

        private void QualityCheck_Changed(object sender, RoutedEventArgs e)
        {


        }

        private void btnGettingStarted_Click(object sender, RoutedEventArgs e)
        {
            GettingStartedWindow gsWindow = new GettingStartedWindow();
            gsWindow.Owner = this;
            gsWindow.ShowDialog();
        }

        /// <summary>
        /// Shows the flip explanation as a modal dialog over the main window. ShowDialog blocks, so
        /// the dark overlay stays up exactly until the dialog closes.
        /// </summary>
        private void btnWhyImageFlip_Click(object sender, RoutedEventArgs e)
        {
            WhyImageFlippedPopup buff = new WhyImageFlippedPopup();
            buff.Owner = Application.Current.MainWindow;
            IsDarkOverlayVisible = true;
            buff.ShowDialog();
            IsDarkOverlayVisible = false;
        }

        /// <summary>
        /// Resets the frame service by running PsyFrameServiceReset.exe beside the entry assembly
        /// with the "runas" verb, which asks for elevation, and waits for it to exit. Exit code 0
        /// counts as success; any other code or any exception shows the failure message.
        /// </summary>
        private void Reset(bool isReloadSetting)
        {
            try
            {
                // Video background state and, when conditions hold, the avatar index are saved
                // before the service is reset.
                SaveVideoBackgroundState();

                if (!IsVideoPlaying && !IsSelectedVideo)
                    this.SetVideoMode(false, VideoStatus.NONE, 0, false);

                // The avatar index is stored only when the current avatar is selected and
                // currAvatarIndex is above 0.
                if ((CurrAvatar != null) &&
                    (CurrAvatar.Selected == true) &&
                    (currAvatarIndex > 0))
                {
                    CameraUI.Properties.Settings.Default.CurrentAvatarIndex = AvatarsCollection.IndexOf(CurrAvatar);
                    CameraUI.Properties.Settings.Default.Save();
                }

                ProcessStartInfo proc = new ProcessStartInfo();
                proc.FileName = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"//PsyFrameServiceReset.exe";
                proc.Verb = "runas";
                Process exeReset = new Process();
                exeReset.StartInfo = proc; exeReset.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                exeReset.Start();
                exeReset.WaitForExit();

                // isConnected is cleared on success because the reset drops the existing service
                // connection.
                if (exeReset.ExitCode == 0)
                {
                    isConnected = false;
                    ChromaCamMessageBox.Show(
                        this
                        , new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("reset_service_successfully")
                        , "ChromaCam"
                        , MessageBoxButton.OK
                        , MessageBoxImage.Information
                        );

                    if (isReloadSetting)
                    {
                        // Reconnects on the calling thread, so no other thread is needed, and
                        // gives up after MAX_NUM_RETRY_TO_WAIT tries, leaving the reconnect to
                        // the connection timer.
                        int retryCount = 0;
                        // Connect runs before the counter test, so with MAX_NUM_RETRY_TO_WAIT = 3
                        // it is tried 4 times with 3 sleeps between them: the counter tests 0, 1
                        // and 2 pass and 3 fails.
                        while (!Connect() && retryCount++ < MAX_NUM_RETRY_TO_WAIT)
                        {
                            Thread.Sleep(TIME_WAIT_ENUMERATE);
                        }
                        (App.Current as App).PostMetric("Reset Chromacam", null);

                        // The metric is posted and the panel re-enabled whether or not a
                        // connection was made.
                        EnableControlPanel();
                    }
                }
                else
                {
                    ChromaCamMessageBox.Show(
                        this
                        , new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("reset_service_fail")
                        , "ChromaCam"
                        , MessageBoxButton.OK
                        , MessageBoxImage.Error
                        );
                }
            }
            catch
            {
                ChromaCamMessageBox.Show(
                    this
                    , new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("reset_service_fail")
                    , "ChromaCam"
                    , MessageBoxButton.OK
                    , MessageBoxImage.Error
                    );
            }
        }

        /// <summary>
        /// Sends the effect timer stored in the TwitchEffectTimer setting, not e.NewValue, so it
        /// relies on that setting already being updated.
        /// </summary>
        private void EffectTimerUpDown_Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            ErrorHandledClientCall(delegate()

            {
                client.SetEffectTimer(CameraUI.Properties.Settings.Default.TwitchEffectTimer);
            });
        }

        /// <summary>
        /// Sets the lock on every theme: with premium content all are unlocked, otherwise a theme
        /// is locked unless it is marked as free.
        /// </summary>
        public void SetPaidBackground()
        {
            foreach (ThemeButton theme in ThemesCollection)
            {
                if (PremiumContentEnabled)
                {
                    theme.IsLocked = false;
                }
                else
                {
                    theme.IsLocked = !theme.FreeItem;
                }
            }
        }

        /// <summary>
        /// Without the MAX_BLUR_LEVEL feature the blur slider is set back to 1.0.
        /// </summary>
        public void SetDefaultSettingValue()
        {
            if (!IsFeatureEnabled(PremiumFeatures.MAX_BLUR_LEVEL))
            {
                Dispatcher.Invoke(new System.Action(() =>
                {
                    slBlurLevel.Value = 1.0;
                }));
            }
        }

        /// <summary>
        /// Mirrors the background: the toggle state is stored, sent to the client, saved and then
        /// reported as a metric, in that order.
        /// </summary>
        private void btnMirorBackground_Click(object sender, RoutedEventArgs e)
        {
            if (null != e)
            {
                remoteController.SendUpdateSettingMessage(SettingHandler.SettingType.FLIP, null);
            }
            // sender must be a FlatMenuToggleButton; anything else throws an InvalidCastException
            // here.
            var fmtb = (FlatMenuToggleButton)sender;

            CameraUI.Properties.Settings.Default.FlipHorizontal = fmtb.IsChecked;
            ErrorHandledClientCall(delegate()
            {
                client.SetFlipBackground(CameraUI.Properties.Settings.Default.FlipHorizontal);
            });

            CameraUI.Properties.Settings.Default.Save();
            (App.Current as App).PostMetric("ChromaCam Mirror Video", null);
        }

        /// <summary>
        /// Advances the stored rotation by EFFECT_FADE_TIMER_SLOW; any result above 270 wraps to 0,
        /// so the stored angle never stays above 270.
        /// </summary>
        private void btnRotateVideo_Click(object sender, RoutedEventArgs e)
        {
            CameraUI.Properties.Settings.Default.RotateAngle += EFFECT_FADE_TIMER_SLOW;
            if (CameraUI.Properties.Settings.Default.RotateAngle > 270)
            {
                CameraUI.Properties.Settings.Default.RotateAngle = 0;
            }
            ErrorHandledClientCall(delegate()
            {
                client.SetRotateAngle(CameraUI.Properties.Settings.Default.RotateAngle);
            });

            CameraUI.Properties.Settings.Default.Save();
            (App.Current as App).PostMetric("ChromaCam Rotate Video", null);
        }

        /// <summary>
        /// Rescales an image file and saves it to dest in the source's own format. Returns true on
        /// success and false, with a logged error, for an empty file or any exception.
        /// </summary>
        private bool ShrinkAndCopy(string path, string dest)
        {
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    if (stream.Length > 0)
                    {
                        stream.Read(headerData, 0, headerData.Length);
                        System.Drawing.Image imgBefore = System.Drawing.Image.FromStream(stream, false, false);
                        int nPixels = imgBefore.Width * imgBefore.Height;
                        // The scale makes the new pixel count about 8847360 whatever the source
                        // size, so small images are enlarged as well. Example: 4000x3000 =
                        // 12,000,000 pixels, scale = sqrt(0.73728) ≈ 0.8587, giving 3435x2576.
                        double scaleVal = Math.Sqrt(8847360d / nPixels);

                        int imgNewW = Convert.ToInt32(imgBefore.Width * scaleVal);
                        int imgNewH = Convert.ToInt32(imgBefore.Height * scaleVal);

                        System.Drawing.Bitmap tempBmp = new System.Drawing.Bitmap(imgNewW, imgNewH);
                        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(tempBmp);
                        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, imgNewW, imgNewH);
                        g.DrawImage(imgBefore, rect);
                        tempBmp.Save(dest, imgBefore.RawFormat);
                        g.Dispose();
                        tempBmp.Dispose();
                        imgBefore.Dispose();
                        return true;
                    }
                    else
                    {
                        mLogger.Log(Severity.ERROR, "Failed to shrink image due to open FileStream with empty");
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                mLogger.Log(Severity.ERROR, "Failed to shrink image to given path w/mess: " + e.Message);
                return false;
            }

        }

        /// <summary>
        /// Logs through mLogger only when it exists, at ERROR severity unless one is given.
        /// </summary>
        public void WriteLog(string message, Severity severity = Severity.ERROR)
        {
            if (mLogger != null) mLogger.Log(severity, message);
        }

        /// <summary>
        /// Shared close handler for both slide notices; sender decides which notice and setting are
        /// used.
        /// </summary>
        private void btnSlidesPopupClose_click(object sender, RoutedEventArgs e)
        {
            if (sender == btnSlidesPopupClose)
            {
                if (cbxDontAskAgain != null)
                {
                    // The notice stays enabled only when the checkbox is unchecked; a checked or
                    // indeterminate (null) box turns it off, since null == false is false.
                    CameraUI.Properties.Settings.Default.ShowSlidesNotice = (cbxDontAskAgain.IsChecked == false);
                    CameraUI.Properties.Settings.Default.Save();
                }

                if (bdrSlidesNotice != null)
                {
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        bdrSlidesNotice.Visibility = Visibility.Collapsed;
                    }));
                }
            }
            else if (sender == btnSlidesPreviewPopupClose)
            {
                if (cbxPreviewDontAskAgain != null)
                {
                    CameraUI.Properties.Settings.Default.ShowSlidesPreviewNotice = (cbxPreviewDontAskAgain.IsChecked == false);
                    CameraUI.Properties.Settings.Default.Save();
                }

                if (bdrSlidesPreviewNotice != null)
                {
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        bdrSlidesPreviewNotice.Visibility = Visibility.Collapsed;
                    }));
                }
            }
        }

        /// <summary>
        /// Asks for confirmation and, on Yes, clears the loaded slides through ShowNoSlideScreen.
        /// </summary>
        private void btnDeletePresentation_Click(object sender, RoutedEventArgs e)
        {
            ResourceManager resource_manager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            if (resource_manager == null)
            {
                return;
            }

            if (ChromaCamMessageBox.Show(
                this
                , resource_manager.GetString("delete_slides_confirm")
                , "ChromaCam"
                , MessageBoxButton.YesNo
                , MessageBoxImage.Question
                ) == System.Windows.Forms.DialogResult.Yes)
            {
                ShowNoSlideScreen();
            }
        }

        /// <summary>
        /// Clears the loaded slides and brings back the background. The saved theme is reselected
        /// when the avatar reset does not apply, then the background is sent to the client and the
        /// remote controller is told about slides and background in one message.
        /// </summary>
        private void ShowNoSlideScreen()
        {
            // The slide settings are written and saved only when slides are marked as loaded.
            if (CameraUI.Properties.Settings.Default.AreSlidesLoaded)
            {
                CameraUI.Properties.Settings.Default.AreSlidesLoaded = false;
                CameraUI.Properties.Settings.Default.LoadedSlides = String.Empty;
                CameraUI.Properties.Settings.Default.Save();
            }
            LoadSlides();

            if (!this.ResetDefaultCustomBackgroundOrFilterForAvatar())
            {
                int CurrIndex = CameraUI.Properties.Settings.Default.CurrentThemeIndex;
                // The saved theme index is used only when it is inside ThemesCollection; otherwise
                // CurrTheme keeps its value.
                if (CurrIndex < ThemesCollection.Count)
                {
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        CurrTheme = ThemesCollection[CurrIndex];
                        CurrTheme.Selected = true;
                    }));
                    IsBackgroundPresentationMode = true;
                }
            }

            ErrorHandledClientCall(delegate ()
            {
                // With the CUSTOM_BACKGROUND feature, or when the theme's checksum verifies, the
                // client gets a path as UTF-8 bytes; otherwise an empty array is sent.
                if (IsFeatureEnabled(PremiumFeatures.CUSTOM_BACKGROUND) || VerifyChecksum(CurrTheme.URL))
                {
                    String path = CurrTheme.URL;
                    try
                    {
                        // LastThemePath replaces the theme URL; if reading it throws, the theme
                        // URL is kept.
                        path = CameraUI.Properties.Settings.Default.LastThemePath;
                    }
                    catch
                    {

                    }
                    client.SetBackgroundImage(System.Text.Encoding.UTF8.GetBytes(path));
                }
                else
                {
                    client.SetBackgroundImage(new byte[0]);
                }
            });

            remoteController.SendUpdateSettingsMessage(
                new SettingHandler.SettingType[2] { SettingHandler.SettingType.SLIDES, SettingHandler.SettingType.BACKGROUND },
                null);
        }

        /// <summary>
        /// Asks before cancelling a running slide import. The import is paused while the dialog is
        /// open; Yes cancels it, No sets the status back to RUNNING, resumes the export and
        /// restores the button.
        /// </summary>
        private void btnCancelImportSlide_Click(object sender, RoutedEventArgs e)
        {
            if (ImportingSlide)
            {
                if (importSlideStatus == ImportStatus.RUNNING)
                {
                    if (importSlidebgw != null)
                    {
                        if (importSlidebgw.IsBusy)
                        {
                            try
                            {
                                // The status is set to PAUSE and the export paused before the
                                // dialog, so no work goes on while the user decides.
                                importSlideStatus = ImportStatus.PAUSE;
                                if (pptExport != null)
                                {
                                    pptExport.pauseExport = true;
                                }
                                Dispatcher.Invoke(new System.Action(() =>
                                {
                                    btnCancelImportSlide.IsEnabled = false;
                                    if (ChromaCamMessageBox.Show(
                                        this
                                        , new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("cancel_import_confirm")
                                        , "ChromaCam"
                                        , MessageBoxButton.YesNo
                                        , MessageBoxImage.Warning
                                        ) == System.Windows.Forms.DialogResult.Yes)
                                    {
                                        CancelImportSlide();

                                    }
                                    else
                                    {
                                        // pptExport is used here without a null check, unlike the
                                        // pause step above.
                                        importSlideStatus = ImportStatus.RUNNING;
                                        pptExport.pauseExport = false;

                                        btnCancelImportSlide.IsEnabled = true;

                                        ResourceManager resource_manager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                                        btnCancelImportSlide.Text = resource_manager.GetString("Cancel");
                                    }
                                }));
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops a slide import: the button shows "canceling", the status becomes STOP, the export
        /// is told to cancel and the worker is asked to cancel.
        /// </summary>
        private void CancelImportSlide()
        {
            if (btnCancelImportSlide != null)
            {
                Dispatcher.Invoke(new System.Action(() =>
                {
                    btnCancelImportSlide.IsEnabled = false;

                    btnCancelImportSlide.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("canceling");
                }));
            }
            importSlideStatus = ImportStatus.STOP;
            if (pptExport != null)
            {
                // pauseExport is cleared along with setting cancelExport, so a paused export is
                // not left waiting and can see the cancel.
                pptExport.cancelExport = true;
                pptExport.pauseExport = false;
            }

            if (importSlidebgw != null)
            {
                // CancelAsync only requests cancellation; the worker must check for it, and it
                // throws if the worker does not support cancellation.
                importSlidebgw.CancelAsync();
            }
        }

        /// <summary>
        /// Same confirm-and-pause flow as the slide import, for themes; there is no export object
        /// to pause here.
        /// </summary>
        private void btnCancelImportTheme_Click(object sender, RoutedEventArgs e)
        {
            if (ImportingTheme)
            {
                if (importThemeStatus == ImportStatus.RUNNING)
                {
                    if (importThemebgw != null)
                    {
                        if (importThemebgw.IsBusy)
                        {
                            try
                            {
                                importThemeStatus = ImportStatus.PAUSE;
                                Dispatcher.Invoke(new System.Action(() =>
                                {
                                    btnCancelImportTheme.IsEnabled = false;
                                    if (ChromaCamMessageBox.Show(
                                        this
                                        , new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("cancel_import_confirm")
                                        , "ChromaCam"
                                        , MessageBoxButton.YesNo
                                        , MessageBoxImage.Warning
                                        ) == System.Windows.Forms.DialogResult.Yes)
                                    {
                                        CancelImportTheme();
                                    }
                                    else
                                    {
                                        importThemeStatus = ImportStatus.RUNNING;

                                        btnCancelImportTheme.IsEnabled = true;

                                        ResourceManager resource_manager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                                        btnCancelImportTheme.Text = resource_manager.GetString("Cancel");
                                    }
                                }));
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops a theme import: relabels the button, sets the status to STOP and asks the worker
        /// to cancel.
        /// </summary>
        private void CancelImportTheme()
        {
            Dispatcher.Invoke(new System.Action(() =>
            {
                btnCancelImportTheme.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("canceling");
            }));
            importThemeStatus = ImportStatus.STOP;

            if (importThemebgw != null)
            {
                importThemebgw.CancelAsync();
            }
        }

        /// <summary>
        /// Sets the button text directly, without Dispatcher.Invoke, so it must be called on the UI
        /// thread.
        /// </summary>
        private void CancelImportAvatar()
        {
            btnCancelImportAvatar.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("canceling");

            importAvatarStatus = ImportStatus.STOP;

            if (importAvatarbgw != null)
            {
                importAvatarbgw.CancelAsync();
            }
        }

        /// <summary>
        /// Requests cancellation of each busy worker in the list; the count is read once and the
        /// list is not cleared.
        /// </summary>
        private void CancelUnsplashTheme()
        {
            var count = unsplashThemeBackgroundworkerList.Count;
            for (var i = 0; i < count; i++)
            {
                var backgroundworker = unsplashThemeBackgroundworkerList[i];

                if (backgroundworker != null)
                {
                    if (backgroundworker.IsBusy)
                    {
                        backgroundworker.CancelAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new image search from the search box text. Empty text does nothing; with no
        /// network an error message is shown once and nothing changes.
        /// </summary>
        private void btnUnsplashSearch_Click(object sender, RoutedEventArgs e)
        {
            var searchText = "";
            if (tbxSearchBox != null)
            {
                searchText = tbxSearchBox.Text;
            }

            if (searchText != "")
            {
                if (false == IsNetworkAvailable())
                {
                    ChromaCamMessageBox.ShowUnique(new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("network_disruption_msg"), "",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Old results are cleared, notices hidden and the view scrolled to the top before
                // the first page is requested.
                UnsplashThemesCollection.Clear();

                IsUnsplashResultNotFound = false;

                IsShowUnspashNotice = false;

                Dispatcher.Invoke(new System.Action(() =>
                {
                    UnsplashScrollViewer.ScrollToTop();
                }));

                // The query and page 1 are stored so later page requests continue the same search.
                _currentUnsplashQueryStr = searchText;
                _currentUnsplashPage = 1;

                LoadingBackground = true;

                GetUnsplashImage(searchText, _currentUnsplashPage);
            }
        }

        /// <summary>
        /// Hides the image-search notice; the setting is changed and saved only when
        /// don't-ask-again is set.
        /// </summary>
        private void btnUnsplashNoticeClose_click(object sender, RoutedEventArgs e)
        {
            IsShowUnspashNotice = false;

            if (IsUnsplashDontAskAgain)
            {
                CameraUI.Properties.Settings.Default.ShowUnsplashNotice = !IsUnsplashDontAskAgain;
                CameraUI.Properties.Settings.Default.Save();
            }
        }

        private void tbxSearchBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Key.Return and Key.Enter are the same enum value, so both tests match the same key;
            // the search runs as a code call with null arguments.
            if(e.Key == Key.Return || e.Key== Key.Enter)
            {
                btnUnsplashSearch_Click(null, null);
                Keyboard.ClearFocus();
            }
        }

        /// <summary>
        /// Fetches one page of results on a new BackgroundWorker each call; the lambdas capture
        /// query and page and pass them to the work and completion handlers.
        /// </summary>
        public void GetUnsplashImage(string query, int page)
        {
            BackgroundWorker unsplashWorker = new BackgroundWorker();
            unsplashWorker.DoWork += (workerSender, args) => UnsplashImage_DoWork(query, page, args);
            unsplashWorker.RunWorkerCompleted += (workerSender, args) => UnsplashImage_RunWorkerCompleted(query, page, args);
            unsplashWorker.RunWorkerAsync();
        }
    }
}
