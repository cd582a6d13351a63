/*
 * Drives the video background: it plays, pauses, seeks, loops, uploads, deletes and restores a
 * video that a service behind `client` renders. `mTimer` ticks into `timer_Tick`, which polls the
 * client for duration, position, end-of-stream and error. It then updates the slider and time text
 * and enforces a preview-time cap when a premium feature is off. Button handlers change the shared
 * state (`mVideoStatus`, `IsVideoPlaying`, `IsVideoLoop`, `mTimerCounter`) and push it to the
 * service through `SetVideoMode`. `SaveVideoBackgroundState` writes that state to application
 * settings. `RestoreVideoBackgroundFromConfigFile` reads it back on a worker thread once the
 * camera reports it is open.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace CameraUI
{
    public partial class ControlPanel : INotifyPropertyChanged
    {
        /// <summary>
        /// Does nothing while `VideoUri` is empty. The steps run in this order: refresh the time
        /// display, enforce the preview cap, handle end of stream, then bring `IsVideoPlaying` in
        /// line with the status the service reports.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(VideoUri))
            {
                // Without a known duration, the slider is disabled and both time fields show
                // placeholders instead of numbers.
                if (mVideoHasDuration)
                {
                    // Update current time when video is playing
                    timeDisplay();
                }
                else
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        sldVideoPosition.IsEnabled = false;
                        tbkVideoDuration.Text = string.Format("{0} / {1}", "--:--", "--:--");
                    }
                    ));
                }
                // The preview cap applies only when `ENTIRE_VIDEO` is not enabled. `mTimerCounter`
                // is advanced by `timeDisplay` once for each tick that sees a new seconds value.
                // When it reaches `LIMIT_PREVIEW_SEC`, playback is stopped.
                if (IsFeatureEnabled(ElroRia.PremiumFeatures.ENTIRE_VIDEO) == false)
                {
                    if (mTimerCounter >= LIMIT_PREVIEW_SEC) //Limited preview time
                    {
                        double prevPosition = 0;
                        // The stop sends STOP at position 0 with looping off, so the service is
                        // reset to the start of the video.
                        IsImportVideoSuccess = false;
                        mVideoStatus = ElroRia.VideoStatus.STOP;
                        SetVideoMode(true, mVideoStatus, prevPosition, false);
                        ShowLimitTimeCounter = false;
                        // With the timer stopped no further ticks arrive until a handler such as
                        // `btnPlay_Click` starts it again.
                        mTimer.Stop();
                        LimitedFeatureText = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("videobg_limited_preview2");
                        // `ShowLimitVideoPreview` set here is the flag `btnPlay_Click` checks to
                        // restart from zero with a fresh counter.
                        ShowLimitVideoPreview = true;
                        IsShowVideoPreview = false;
                        IsVideoPlaying = false;
                        Dispatcher.Invoke(new Action(() =>
                        {
                            sldVideoPosition.Value = 0;
                        }
                        ));
                    }
                    else//Continue counting
                    {
                        // The countdown text is refreshed only before end of stream, formatted as
                        // minutes and seconds; for example, `mTimerCounter` 75 shows "01:15".
                        if (IsVideoEoS() == false)
                        {
                            ShowLimitTimeCounter = true;
                            Dispatcher.Invoke(new Action(() =>
                            {
                                tbkLimitTimeCounter.Text = string.Format("{0}", TimeSpan.FromSeconds(mTimerCounter).ToString(@"mm\:ss"));
                            }));
                        }
                    }
                }

                // Video ended
                if (IsVideoEoS())
                {
                    // `VideoEnded` returns without doing anything when looping is on, so a looping
                    // video is left running by this branch.
                    VideoEnded();
                }
                // If the service reports STOP or PAUSE while the panel still thinks it is playing,
                // the flag is cleared and the rest of this tick is skipped.
                if (GetVideoStatus() == ElroRia.VideoStatus.STOP || GetVideoStatus() == ElroRia.VideoStatus.PAUSE)
                {
                    if (IsVideoPlaying)
                    {
                        if (mLogger != null)
                        {
                            mLogger.Log(psy.Severity.Trace, string.Format("timer_Tick: VideoStatus = {0}, IsVideoPlaying = false", GetVideoStatus()));
                        }
                        IsVideoPlaying = false;
                        return;
                    }
                }
                // The reverse case: the service is playing but the flag is off, so the flag is set
                // to match.
                if (!IsVideoPlaying && GetVideoStatus() == ElroRia.VideoStatus.PLAY)
                {
                    if (mLogger != null)
                    {
                        mLogger.Log(psy.Severity.Trace, string.Format("timer_Tick: VideoStatus = {0}, IsVideoPlaying = false", GetVideoStatus()));
                    }
                    IsVideoPlaying = true;
                }
            }
        }
        /// <summary>
        /// Returns 0 unless the client call run by `ErrorHandledClientCall` assigns a value.
        /// Callers treat the result as milliseconds.
        /// </summary>
        private double GetVideoDuration()
        {
            double dur = 0;
            ErrorHandledClientCall(() =>
            {
                dur = client.GetVideoDuration();
            });
            return dur;
        }
        /// <summary>
        /// Same pattern as `GetVideoDuration`: the position is in milliseconds and stays 0 when the
        /// client call does not assign it.
        /// </summary>
        private double GetVideoPosition()
        {
            double position = 0;
            ErrorHandledClientCall(() =>
            {
                position = client.GetVideoPosition();
            });
            return position;
        }
        /// <summary>
        /// Stays false unless the client call assigns it; `timer_Tick`, `timeDisplay` and the error
        /// check rely on this default.
        /// </summary>
        private bool IsVideoEoS()
        {
            bool eos = false;
            ErrorHandledClientCall(() =>
            {
                eos = client.IsVideoEoS();
            });
            return eos;
        }
        /// <summary>
        /// Stays false unless the client call assigns it; only the YouTube error prompt in
        /// `timeDisplay` reads it.
        /// </summary>
        private bool IsVideoError()
        {
            bool err = false;
            ErrorHandledClientCall(() =>
            {
                err = client.IsVideoError();
            });
            return err;
        }
        /// <summary>
        /// Both times use one format chosen from the total length, so they line up. A total with
        /// days uses dd:hh:mm:ss, a total with hours uses hh:mm:ss, and anything shorter uses
        /// mm:ss. For example, a 90-minute total at 5 minutes gives "00:05:00 / 01:30:00". A
        /// non-positive total gives "--:-- / --:--".
        /// </summary>
        private string GetFormatedDuration(TimeSpan currTime, TimeSpan totalTime)
        {
            string curr = "--:--";
            string total = "--:--";
            if (totalTime.TotalSeconds <= 0)
            {
                return string.Format("{0} / {1}", curr, total);
            }

            if (totalTime.Days > 0)
            {
                curr = currTime.ToString(@"dd\:hh\:mm\:ss");
                total = totalTime.ToString(@"dd\:hh\:mm\:ss");
            }
            else if (totalTime.Hours > 0)
            {
                curr = currTime.ToString(@"hh\:mm\:ss");
                total = totalTime.ToString(@"hh\:mm\:ss");
            }
            else
            {
                curr = currTime.ToString(@"mm\:ss");
                total = totalTime.ToString(@"mm\:ss");
            }
            return string.Format("{0} / {1}", curr, total);
        }
        /// <summary>
        /// Reads the duration (a positive `YoutubeVideoDuration` wins over the client's) and the
        /// position, both in milliseconds. It then moves the slider, writes the "current / total"
        /// text and advances the preview counter. It also ends the video, or asks the user about a
        /// YouTube error, when those cases are detected.
        /// </summary>
        private void timeDisplay()
        {
            double dur = 0;
            double pos = 0;
            dur = (YoutubeVideoDuration > 0) ? YoutubeVideoDuration : GetVideoDuration();
            pos = GetVideoPosition();
            TimeSpan totalTime = TimeSpan.FromMilliseconds(0);
            TimeSpan currTime = TimeSpan.FromMilliseconds(0);
            // `TimeSpan.FromMilliseconds` throws on NaN or on values beyond `TimeSpan`'s range.
            // Any such failure shows a message and ends the video.
            try
            {
                totalTime = TimeSpan.FromMilliseconds(dur);
                currTime = TimeSpan.FromMilliseconds(pos);
            }
            catch
            {
                ResourceManager resManager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                ChromaCamMessageBox.Show(this, resManager.GetString("videobg_fail_to_get_video_link_msg"), "ChromaCam", MessageBoxButton.OK, MessageBoxImage.Hand, 0);
                VideoEnded();
                return;
            }
            // This also catches the case where both reads came back 0, for example when the client
            // calls assigned nothing; the slider is reset and the video is ended.
            if (pos >= dur)	//End this stream
            {
                sldVideoPosition.Value = 0;
                tbkVideoDuration.Text = GetFormatedDuration(TimeSpan.Zero, totalTime);
                VideoEnded();
                return;
            }
            if (sldVideoPosition.IsEnabled == false)
            {
                sldVideoPosition.IsEnabled = true;
            }
            // A second position read, clamped to zero when negative, used only for the
            // restore-from-config display below.
            double restorePos = GetVideoPosition();
            TimeSpan restoreTime = TimeSpan.FromMilliseconds(0);
            try
            {
                restoreTime = (restorePos >= 0) ? TimeSpan.FromMilliseconds(restorePos) : TimeSpan.FromMilliseconds(0);
            }
            catch
            {
                restoreTime = TimeSpan.FromMilliseconds(0);
            }

            // This guards the divisions below. The zero-duration branch is reachable only when the
            // position is negative, because `pos >= dur` has already returned.
            if (totalTime.TotalSeconds > 0)
            {
                // The error prompt is limited to YouTube videos that have not reached the end. Yes
                // retries with PLAY, anything else with STOP, after the mode is reset to NONE.
                if (IsVideoError() && YoutubeVideoDuration > 0 && !IsVideoEoS())
                {
                    ElroRia.VideoStatus stat = ElroRia.VideoStatus.STOP;
                    ResourceManager resManager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                    if (ChromaCamMessageBox.Show(this, resManager.GetString("youtube_video_error"), "ChromaCam", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, 0) == System.Windows.Forms.DialogResult.Yes)
                    {
                        stat = ElroRia.VideoStatus.PLAY;
                    }
                    SetVideoMode(false, ElroRia.VideoStatus.NONE, 0, IsVideoLoop);
                    TryPlayVideoAfterError(stat);
                }
                else
                {
                    // The slider value is the position as a fraction of the total, scaled to
                    // `Maximum`; for example, 30 s of 120 s with `Maximum` 100 gives 25. While a
                    // config restore is pending and the live position is still 0, the restore
                    // position is shown instead.
                    if (currTime.TotalSeconds == 0 && GetEnableRestoreVideobackground() == true && restoreTime.TotalSeconds > 0)
                    {
                        sldVideoPosition.Value = restoreTime.TotalSeconds / totalTime.TotalSeconds * sldVideoPosition.Maximum;
                    }
                    else
                    {
                        double videoIsPlaying = currTime.TotalSeconds / totalTime.TotalSeconds * sldVideoPosition.Maximum;
                        sldVideoPosition.Value = videoIsPlaying;
                    }
                    currOldTime = currTime;
                }    
            }
            else
            {
                sldVideoPosition.Value = 0;
            }
            
            // The same restore rule as for the slider applies to the text, so both show the same
            // time.
            if (currTime.TotalSeconds == 0 && GetEnableRestoreVideobackground() == true && restoreTime.TotalSeconds > 0)
            {
                tbkVideoDuration.Text = GetFormatedDuration(restoreTime,totalTime);
            }
            else
            {
                tbkVideoDuration.Text = GetFormatedDuration(currTime, totalTime);
            }
            

            //Set the limit preview timer
            if (mLastCurrPosition.Seconds != currTime.Seconds)
            {
                mLastCurrPosition = currTime;
                mTimerCounter++;
                //avoid timer slow down
                if (mLastTimerCounter > 0 && _isMinimizeWindow)
                {
                    mLastTimerCounter++;
                }
            }
        }
        void btnVideoPreviewBack_Click(object sender, RoutedEventArgs e)
        {
            IsShowVideoPreview = false;
        }
        /// <summary>
        /// Toggles between play and pause. The position comes from the client, or from the restore
        /// position when a config restore is pending. Using the restore position turns restore off
        /// and clears `_lastVideoPosition`, so it is applied only once.
        /// </summary>
        void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            double videoPosition = GetVideoPosition();
            if (GetEnableRestoreVideobackground() == true && GetRestoreVideoPosition() > 0)
            {
                videoPosition = GetRestoreVideoPosition();
                _lastVideoPosition = -1;
                SetEnableRestoreVideobackground(false);
                mLogger.Log(psy.Severity.Trace, "Disable restore if user click play");
            }

            if (IsVideoPlaying)	//Playing video, so pause it now
            {
                IsVideoPlaying = false;
                // The pause status is recorded before the connection loop, so if the loop gives
                // up, the panel shows paused even though no PAUSE was sent.
                mVideoStatus = ElroRia.VideoStatus.PAUSE;

                // Blocks the UI thread while the connection is retried, up to 10 attempts as in the
                // camera poll. If it never connects, the pause is not sent.
                int retry = 10;
                while (!Connect() || client == null)
                {
                    if (--retry <= 0)
                    {
                        return;
                    }
                    Thread.Sleep(VIDEO_SEEK_DELAY);
                    if (mLogger != null)
                    {
                        mLogger.Log(psy.Severity.Trace, string.Format("btnPlay_Click : isConnected = {0}",isConnected));
                    }
                }
                // Sends PAUSE at the position read at the top, keeping the current loop setting.
                SetVideoMode(true, mVideoStatus, videoPosition, IsVideoLoop);
                if (mLogger != null)
                {
                    mLogger.Log(psy.Severity.Trace, "btnPlay_Click : IsVideoPlaying = false, mVideoStatus = ElroRia.VideoStatus.PAUSE");
                }
            }
            else	//Currently not playing, so play it now
            {
                IsVideoPlaying = true;
                if (mVideoStatus == ElroRia.VideoStatus.NONE || mVideoStatus == ElroRia.VideoStatus.STOP) // ControlPanel not been closed
                {
                    //Re-upload background due to service restart
                    SetVideoBackground(VideoUri);
                    if (mLogger != null)
                    {
                        mLogger.Log(psy.Severity.Trace, string.Format("btnPlay_Click : SetVideoBackground(VideoUri) : VideoStatus = {0}, VideoStatusService = {1}", mVideoStatus, GetVideoStatus()));
                    }
                }
                if (sldVideoPosition.IsEnabled == false)
                {
                    sldVideoPosition.IsEnabled = true;
                }
                // After the preview cap has stopped playback, the next play starts from 0 with the
                // counter reset and looping off, so the preview allowance begins again.
                if (ShowLimitVideoPreview)
                {
                    mTimerCounter = 0;
                    videoPosition = 0;
                    ShowLimitVideoPreview = false;
                    IsVideoLoop = false;
                }
                // The status is set to PLAY only after the background reload, so `SetVideoMode`
                // sends PLAY for the video just loaded.
                mVideoStatus = ElroRia.VideoStatus.PLAY;
                SetVideoMode(true, mVideoStatus, videoPosition, IsVideoLoop);

                // Restarting the timer resumes the polling that `timer_Tick` does; without it the
                // display and preview cap would not update.
                if (mTimer != null)
                {
                    mTimer.Start();
                }
                if (mLogger != null)
                {
                    mLogger.Log(psy.Severity.Trace, "btnPlay_Click : mVideoStatus = ElroRia.VideoStatus.PLAY");
                }
            }
        }
        /// <summary>
        /// Acts only when looping is off and a client is connected. It resets the slider and play
        /// toggle on the UI thread, stops the timer, zeroes the counter, sends STOP at 0 without
        /// loop and hides both limit indicators. It can be reached twice in one tick, from
        /// `timeDisplay` and from `timer_Tick`; the second call repeats the same reset.
        /// </summary>
        private void VideoEnded()
        {
            if (IsVideoLoop == false)
            {
                if (!isConnected || client == null)
                {
                    return;
                }

                if (mLogger != null)
                {
                    mLogger.Log(psy.Severity.Trace, string.Format("VideoEnded, VideoStatus = {0}", GetVideoStatus()));
                }
                Dispatcher.Invoke(new Action(() =>
                {
                    sldVideoPosition.Value = 0;
                    btnPlay.IsChecked = false;
                }
                ));
                mTimer.Stop();
                mTimerCounter = 0;

                IsVideoPlaying = false;
                mVideoStatus = ElroRia.VideoStatus.STOP;
                SetVideoMode(true, mVideoStatus, 0, false);
                ShowLimitVideoPreview = ShowLimitTimeCounter = false;
            }
        }
        /// <summary>
        /// Re-sends the current status and position with the flipped loop flag, so toggling loop
        /// does not move playback.
        /// </summary>
        void btnVideoLoop_Click(object sender, RoutedEventArgs e)
        {
            IsVideoLoop = !IsVideoLoop;
            SetVideoMode(true, mVideoStatus, GetVideoPosition(), IsVideoLoop);
        }
        /// <summary>
        /// Skips 15 s ahead for a YouTube link or 10 s for an imported video; for example, 20000 ms
        /// becomes 35000 ms for a link. If neither flag is set, the same position is re-sent. The
        /// link flag is checked first. The position is not clamped to the duration; if the client
        /// then reports a position at or past the end, the `timeDisplay` call ends the video.
        /// </summary>
        private async void btnFasterForward_Click(object sender, RoutedEventArgs e)
        {
            if (IsCanPlayVideo())
            {
                double currPosition = GetVideoPosition();
                if (IsGetYouTubeLinkSuccess)
                {
                    currPosition += 15 * ONE_SECOND_IN_MS;
                }
                else if (IsImportVideoSuccess)
                {
                    currPosition += 10 * ONE_SECOND_IN_MS;
                }
                // While paused, PLAY is sent at the target first and the handler awaits
                // `VIDEO_SEEK_DELAY`. The second `SetVideoMode` then sends PAUSE at the same
                // position. Because the handler is `async void`, the UI thread is free during the
                // wait.
                if (mVideoStatus == ElroRia.VideoStatus.PAUSE) //When pause state, move video to desired position, then pause immediately
                {
                    SetVideoMode(true, ElroRia.VideoStatus.PLAY, currPosition, IsVideoLoop);
                    await Task.Delay(VIDEO_SEEK_DELAY);//If pause state, delay the seek action, because the pause will stop the seek action
                }
                SetVideoMode(true, mVideoStatus, currPosition, IsVideoLoop);
                timeDisplay();
            }
        }
        /// <summary>
        /// Same as `btnFasterForward_Click` but with smaller jumps: 10 s for a YouTube link and 5 s
        /// for an imported video, with the same pause-then-seek handling.
        /// </summary>
        private async void btnFastForward_Click(object sender, RoutedEventArgs e)
        {
            if (IsCanPlayVideo())
            {
                double currPosition = GetVideoPosition();
                if (IsGetYouTubeLinkSuccess)
                {
                    currPosition += 10 * ONE_SECOND_IN_MS;
                }
                else if (IsImportVideoSuccess)
                {
                    currPosition += 5 * ONE_SECOND_IN_MS;
                }
                if (mVideoStatus == ElroRia.VideoStatus.PAUSE) //When pause state, move video to desired position, then pause immediately
                {
                    SetVideoMode(true, ElroRia.VideoStatus.PLAY, currPosition, IsVideoLoop);
                    await Task.Delay(VIDEO_SEEK_DELAY);//If pause state, delay the seek action, because the pause will stop the seek action
                }
                SetVideoMode(true, mVideoStatus, currPosition, IsVideoLoop);
                timeDisplay();
            }
        }
        /// <summary>
        /// Video restore
        /// </summary>
        private async void RestoreLastVideoPreview()
        {
            // Restores the status and position saved in `_lastVideoStatus` and
            // `_lastVideoPosition`. The timer is restarted only when the saved status was neither
            // STOP nor PAUSE.
            if (mTimer != null)
            {
                if (_lastVideoStatus != ElroRia.VideoStatus.STOP && _lastVideoStatus != ElroRia.VideoStatus.PAUSE)
                {
                    // When coming back from a minimized window, the method waits
                    // `VIDEO_SEEK_DELAY` before copying `mLastTimerCounter` into `mTimerCounter`,
                    // so the preview count continues from the value kept while minimized.
                    if (_isMinimizeWindow)
                    {
                        _isMinimizeWindow = false;
                        await Task.Delay(VIDEO_SEEK_DELAY);//Wait for timerNormal
                        mTimerCounter = mLastTimerCounter;
                    }
                    mTimer.Start();
                }
            }
            // Playing is inferred only from a saved PLAY status. The background is reloaded before
            // the mode is sent so the mode applies to the reloaded video.
            IsVideoPlaying = _lastVideoStatus == ElroRia.VideoStatus.PLAY;
            mVideoStatus = _lastVideoStatus;
            SetVideoBackground(VideoUri);
            SetVideoMode(true, mVideoStatus, _lastVideoPosition, IsVideoLoop);
            // Clearing both saved values makes the first condition in `RestoreLastPreviewState`
            // false until new values are saved.
            _lastVideoPosition = -1;
            _lastVideoStatus = ElroRia.VideoStatus.NONE;
        }
        /// <summary>
        /// Has three outcomes. It returns true after restoring the saved preview. It also returns
        /// true when the preview cap has blocked a selected video, after reloading that video
        /// stopped at the saved position. Otherwise it calls `AutoPlayVideo` and returns false.
        /// </summary>
        public bool RestoreLastPreviewState()
        {
            /* Restore last video to background */
            if (GetPreviewPanelOnly() && _lastVideoStatus != ElroRia.VideoStatus.NONE && _lastVideoPosition != -1 && !ShowLimitVideoPreview)
            {
                // `RestoreLastVideoPreview` is `async void`. When it has to wait after a minimize,
                // this returns true before the status and mode are applied.
                RestoreLastVideoPreview();
                return true;
            }
            if (!IsCanPlayVideo() && ShowLimitVideoPreview && IsSelectedVideo && CurrVideo != null)
            {
                // `Thread.Sleep` blocks the calling thread for `VIDEO_SEEK_DELAY` before the
                // background is reloaded.
                Thread.Sleep(VIDEO_SEEK_DELAY);
                SetVideoBackground(VideoUri);
                SetVideoMode(true, ElroRia.VideoStatus.STOP, _lastVideoPosition, IsVideoLoop);
                return true;
            }

            AutoPlayVideo();
            return false;
        }
        /// <summary>
        /// Runs only until a restore has begun (`mIsInitRestoreVideoBackground`), and only when
        /// settings hold a URI and `EnableVideo` is on. It also runs only when the service says a
        /// restore from config is needed. The wait for the camera happens on a separate thread so
        /// the caller returns at once.
        /// </summary>
        public void RestoreVideoBackgroundFromConfigFile()
        {
            mLogger.Log(psy.Severity.Trace, string.Format("RestoreVideoBackgroundFromConfigFile : mIsInitRestoreVideoBackground = {0}", mIsInitRestoreVideoBackground));
            if (mIsInitRestoreVideoBackground || Properties.Settings.Default.VideoUri == string.Empty || Properties.Settings.Default.EnableVideo == false)
            {
                return;
            }
            bool cameraIsOpened = false;
            bool isNeedRestoreVideoFromConfig = false;

            ErrorHandledClientCall(() =>
            {
                isNeedRestoreVideoFromConfig = client.GetIsNeedRestoreVideoFromConfig();
            });
            if (!isNeedRestoreVideoFromConfig)
            {
                return;
            }

            Thread checkCameraThread = new Thread(() =>
            {
                if (Properties.Settings.Default.VideoUri != string.Empty)
                {
                    // Checks `IsCameraOpened` up to ten times, sleeping `VIDEO_SEEK_DELAY` after
                    // each failed check. If the camera never opens, nothing is restored and the
                    // init flag stays false.
                    int retry = 10;
                    do
                    {
                        ErrorHandledClientCall(() =>
                        {
                            cameraIsOpened = client.IsCameraOpened();
                        });

                        if (cameraIsOpened)
                        {
                            break;
                        }
                        else
                        {
                            if (mLogger != null)
                            {
                                mLogger.Log(psy.Severity.Trace, "RestoreVideoBackgroundFromConfigFile : client == null || !isConnected");
                            }
                            Thread.Sleep(VIDEO_SEEK_DELAY);
                        }
                        retry--;
                    } while (!cameraIsOpened && retry > 0);


                    if (cameraIsOpened)
                    {
                        // Saved `VideoEnable` decides between PLAY and STOP. Loop and position
                        // also come straight from settings.
                        IsVideoPlaying = Properties.Settings.Default.VideoEnable;
                        mVideoStatus = IsVideoPlaying ? ElroRia.VideoStatus.PLAY : ElroRia.VideoStatus.STOP;
                        VideoUri = Properties.Settings.Default.VideoUri;
                        IsVideoLoop = Properties.Settings.Default.VideoLoop;
                        double videoPostion = Properties.Settings.Default.VideoPosition;

                        if (EnablePreview || GetVideoStatus() == ElroRia.VideoStatus.PLAY)
                        {
                            _videoStatus = ElroRia.VideoStatus.PLAY;
                            if (mLogger != null)
                            {
                                mLogger.Log(psy.Severity.Trace, "RestoreVideoBackgroundFromConfigFile : _videoStatus = VideoStatus.PLAY");
                            }
                        }
                        else
                        {
                            _videoStatus = ElroRia.VideoStatus.STOP;
                            if (mLogger != null)
                            {
                                mLogger.Log(psy.Severity.Trace, "RestoreVideoBackgroundFromConfigFile : _videoStatus = VideoStatus.STOP");
                            }
                        }

                        // Two restore routes exist. A URI that maps to a local thumbnail selects
                        // that collection item through `VideoSelect_Click`. Otherwise, a URI
                        // containing "http" is re-added as a YouTube link. If neither matches,
                        // nothing is restored and the init flag is left unset.
                        string thumbnail = SearchThumbnailFromVideo(VideoUri);
                        if (thumbnail != string.Empty)
                        {
                            mIsInitRestoreVideoBackground = true;

                            SetVideoBackgroundTimer(-1);
                            VideoThumbnailUri = thumbnail;
                            SetEnableRestoreVideobackground(true);
                            SetRestoreVideoUri(Properties.Settings.Default.VideoUri);
                            SetRestoreVideoLoop(Properties.Settings.Default.VideoLoop);
                            if (mLogger != null)
                            {
                                mLogger.Log(psy.Severity.Trace, "RestoreVideoBackgroundFromConfigFile : thumbnail != string.Empty");
                            }
                            // `currVideo` is null when no collection item's URL equals the
                            // thumbnail; it is still passed to `VideoSelect_Click`.
                            ThemeButton currVideo = VideosCollection.Where(v => v.URL == thumbnail).FirstOrDefault();
                            // UI work goes through `Dispatcher.Invoke` because this runs on
                            // `checkCameraThread`. `Invoke` waits for completion, so the status
                            // reads below see its effects.
                            Dispatcher.Invoke(new Action(() =>
                            {
                                if (currVideo != null && currVideo.Selected == true)
                                {
                                    currVideo.Selected = false;
                                }

                            }));

                            Dispatcher.Invoke(new Action(() =>
                            {
                                SetVideoMode(true, mVideoStatus, videoPostion, IsVideoLoop);
                                IsSelectedVideo = IsShowVideoPreview = true;
                                VideoSelect_Click(currVideo, null);
                                SetEnableRestoreVideobackground(false);
                            }));
                        }
                        else if (Properties.Settings.Default.VideoUri.Contains("http"))
                        {
                            mIsInitRestoreVideoBackground = true;
                            // `mIsRestoreYouTubeVideo` is true only for the synchronous
                            // `btnAddYoutubeLink_Click` call made through `Dispatcher.Invoke`.
                            mIsRestoreYouTubeVideo = true;
                            SetVideoBackgroundTimer(-1);
                            YouTubeSearchBox = Properties.Settings.Default.VideoUri;
                            Dispatcher.Invoke(new Action(() =>
                            {
                                btnAddYoutubeLink_Click(this, null);
                                SetEnableRestoreVideobackground(false);
                            }));
                            mIsRestoreYouTubeVideo = false;
                        }

                        /* Set video preview panel */
                        ElroRia.VideoStatus videoStatus = GetVideoStatus();
                        double position = GetVideoPosition();

                        // Only a NONE or STOP status together with position 0 triggers the switch
                        // away from the video panel.
                        if (videoStatus == ElroRia.VideoStatus.NONE || videoStatus == ElroRia.VideoStatus.STOP)
                        {
                            if (position == 0 && IsShowVideoPreview == true)
                            {
                                /*Select my backgrounds if no video is shown*/
                                IsSelectedMyBackgrounds = true;
                                IsSelectedVideo = false;
                                IsShowVideoPreview = false;
                            }
                        }
                    }
                }
            });
            checkCameraThread.Start();
        }
        /// <summary>
        /// `FirstThemePath` is saved first on every call. Then at most one branch runs. If the
        /// video is stopped, video state is cleared and the first theme is saved as current,
        /// returning false. With a positive live position and no preview cap, the live state is
        /// saved, returning true. Otherwise a positive restore position saves the restore state,
        /// returning true. For example, PAUSE at 42000 ms takes the second branch.
        /// </summary>
        public bool SaveVideoBackgroundState()
        {
            bool isSaveSettingFile = false;
            try
            {
                double videoPositionMO = GetVideoPosition();
                double videoPositionRestore = GetRestoreVideoPosition();

                Properties.Settings.Default.FirstThemePath = ThemesCollection[GetFirstBackgroundIndex()].URL;
                Properties.Settings.Default.Save();

                if (GetVideoStatus() == ElroRia.VideoStatus.STOP)
                {
                    /* Save Themes video and video to save restore state */
                    SetEnableRestoreVideobackground(false);
                    RemoveVideoBackgroundState();
                    Properties.Settings.Default.CurrentThemeIndex = GetFirstBackgroundIndex();
                    Properties.Settings.Default.LastThemePath = ThemesCollection[GetFirstBackgroundIndex()].URL;
                    mLogger.Log(psy.Severity.Trace, "Save first backgound when video stop and panel close: " + ThemesCollection[GetFirstBackgroundIndex()].URL);

                    Properties.Settings.Default.Save();
                    isSaveSettingFile = false;
                }
                else if (videoPositionMO > 0 && GetVideoStatus() != ElroRia.VideoStatus.NONE && ShowLimitVideoPreview == false)
                {
                    Properties.Settings.Default.VideoEnable = IsVideoPlaying;
                    Properties.Settings.Default.VideoLoop = IsVideoLoop;
                    // With no local thumbnail for the URI, `YouTubeLinkValid` is saved instead.
                    // The restore code then finds no thumbnail and takes its "http" route.
                    if (SearchThumbnailFromVideo(VideoUri) == string.Empty)
                    {
                        Properties.Settings.Default.VideoUri = YouTubeLinkValid;
                    }
                    else
                    {
                        Properties.Settings.Default.VideoUri = VideoUri;
                    }
                    Properties.Settings.Default.VideoPosition = videoPositionMO;
                    Properties.Settings.Default.VideoStatus = (int) GetVideoStatus();
                    Properties.Settings.Default.Save();
                    mLogger.Log(psy.Severity.Trace, "Save video uri: " + Properties.Settings.Default.VideoUri);

                    isSaveSettingFile = true;
                }
                else if (videoPositionRestore > 0 && ShowLimitVideoPreview == false && GetVideoStatus() != ElroRia.VideoStatus.NONE)
                {
                    // The restore branch saves `VideoEnable` as true whatever the current play
                    // flag is, with loop and URI taken from the restore settings.
                    Properties.Settings.Default.VideoEnable = true;
                    Properties.Settings.Default.VideoLoop = GetRestoreVideoLoop();
                    if (SearchThumbnailFromVideo(GetRestoreVideoUri()) == string.Empty)
                    {
                        Properties.Settings.Default.VideoUri = YouTubeLinkValid;
                    }
                    else
                    {
                        Properties.Settings.Default.VideoUri = GetRestoreVideoUri();
                    }
                    Properties.Settings.Default.VideoPosition = videoPositionRestore;
                    Properties.Settings.Default.VideoStatus = (int) GetVideoStatus();
                    Properties.Settings.Default.Save();
                    mLogger.Log(psy.Severity.Trace, "Save retore video uri: " + Properties.Settings.Default.VideoUri);

                    isSaveSettingFile = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the save is logged at Error level and the method returns false.
                App app = Application.Current as App;
                if (app.mLogger != null)
                {
                    app.mLogger.Log(psy.Severity.Error, "SaveVideoBackgroundState failed: " + ex.Message);
                }
            }
            return isSaveSettingFile;
        }
        /// <summary>
        /// Clears the restore data and resets the enable, loop, URI and position settings, then
        /// saves. The `VideoStatus` setting is left as it was.
        /// </summary>
        public void RemoveVideoBackgroundState()
        {
            RemoveRestoreVideoBackground();
            Properties.Settings.Default.VideoEnable = false;
            Properties.Settings.Default.VideoLoop = false;
            Properties.Settings.Default.VideoUri = string.Empty;
            Properties.Settings.Default.VideoPosition = 0;
            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// The file dialog lists only mp4 and avi files. A `BackgroundWorker` runs the import.
        /// `DoWork` keeps the previous thumbnail and URI so they can be put back on cancel or
        /// rejection, then runs `ImportVideo`. It waits while `importVideoStatus` is PAUSE, polling
        /// every `TIME_WAIT_ENUMERATE`.
        /// </summary>
        void btnUploadAnotherVideo_Click(object sender, RoutedEventArgs e)
        {
            var fileDialog = new Microsoft.Win32.OpenFileDialog();
            fileDialog.Filter = "Videos (*.mp4, *.avi)|*.mp4;*.avi";

            if (fileDialog.ShowDialog() == true)
            {
                VideoImportPercentage = 0;
                ImportingVideo = true;
                importVideoStatus = ImportStatus.RUNNING;
                importVideobgw = new BackgroundWorker();
                importVideobgw.WorkerSupportsCancellation = true;
                importVideobgw.DoWork += new DoWorkEventHandler(
                    delegate (object s, DoWorkEventArgs args)
                    {
                        mPrevVideoThumbnailUri = VideoThumbnailUri;
                        mPrevVideoUri = VideoUri;
                        ImportVideo(fileDialog.FileName);
                        while (importVideoStatus == ImportStatus.PAUSE)
                        {
                            System.Threading.Thread.Sleep(TIME_WAIT_ENUMERATE);
                        }
                        // Cancellation is checked only after `ImportVideo` returns and any pause
                        // ends, so it cannot interrupt the import itself.
                        if (importVideobgw.CancellationPending)
                        {
                            args.Cancel = true;
                        }
                    });

                importVideobgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                    delegate (object obj, RunWorkerCompletedEventArgs ew)
                    {
                        importVideoStatus = ImportStatus.IDLE;
                        if (ew.Error != null)
                        {
                            if (mLogger != null)
                                mLogger.Log(psy.Severity.Error, "Video background import error: " + ew.Error);
                        }
                        else if (ew.Cancelled)
                        {
                            // On cancel, the uploaded files are removed and the previous thumbnail
                            // and URI are put back.
                            CleanUploadedVideo(mUploadedVideoPath, mUploadedVideoThumbnail, mUploadedVideoSrcName);
                            IsImportVideoSuccess = true;
                            VideoThumbnailUri = mPrevVideoThumbnailUri;
                            VideoUri = mPrevVideoUri;
                        }
                        else
                        {
                            VideoImportPercentage = 100;
                            // If the service accepts the new URI, playback restarts at 0. The
                            // first collection item becomes current and index 0 is saved as
                            // `CurrentVideoIndex`. If the service rejects it, the previous video
                            // is reloaded and played from 0, the uploaded files are removed and an
                            // error box is shown. In both cases the flags are then set to playing
                            // and the timer restarts with a zero counter.
                            if (IsImportVideoSuccess)
                            {
                                if (SetVideoBackground(VideoUri))
                                {
                                    if (IsVideoPlaying)
                                    {
                                        mTimer.Stop();
                                    }
                                    SetVideoMode(true, mVideoStatus, 0, IsVideoLoop);

                                    if (CurrVideo != null)
                                    {
                                        CurrVideo.Selected = false;
                                    }
                                    CurrVideo = VideosCollection.First();
                                    Properties.Settings.Default.CurrentVideoIndex = 0;
                                    Properties.Settings.Default.Save();
                                    CurrVideo.Selected = true;
                                }
                                else
                                {
                                    VideoUri = mPrevVideoUri;
                                    VideoThumbnailUri = mPrevVideoThumbnailUri;
                                    SetVideoBackground(VideoUri);
                                    SetVideoMode(true, ElroRia.VideoStatus.PLAY, 0, IsVideoLoop);
                                    CleanUploadedVideo(mUploadedVideoPath, mUploadedVideoThumbnail, mUploadedVideoSrcName);
                                    ResourceManager resManager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                                    ChromaCamMessageBox.Show(resManager.GetString("videobg_upload_file_fail_msg"), "ChromaCam", MessageBoxButton.OK, MessageBoxImage.Hand);
                                }
                                IsVideoPlaying = true;
                                mVideoStatus = ElroRia.VideoStatus.PLAY;
                                ShowLimitVideoPreview = false;
                                ShowLimitAvatarPreview = false;
                                mTimerCounter = 0;
                                mTimer.Start();
                                btnPlay.IsEnabled = true;
                                sldVideoPosition.IsEnabled = true;
                                if (mLogger != null)
                                    mLogger.Log(psy.Severity.Trace, "Upload video from path: " + fileDialog.FileName);
                                ((App)Application.Current).PostMetric("Chromacam upload video", null);
                            }
                            else
                            {
                                IsImportVideoSuccess = true;
                            }
                        }

                        // This cleanup runs after every outcome: the worker reference is dropped
                        // and the cancel button is re-enabled with its text reset.
                        ImportingVideo = false;
                        importVideobgw = null;
                        btnCancelImportVideo.IsEnabled = true;
                        btnCancelImportVideo.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("Cancel");
                    });
                importVideobgw.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Removes the current video's thumbnail setting by URL and its `CustomVideos` entry at the
        /// same index it has in `VideosCollection`. The index is bounds-checked first. Playback is
        /// then stopped, the file deleted and the item removed.
        /// </summary>
        void btnDeleteVideo_Click(object sender, RoutedEventArgs e)
        {
            IsShowVideoPreview = false;
            if (CurrVideo != null)
            {
                int index = VideosCollection.IndexOf(CurrVideo);
                Properties.Settings.Default.CustomVideoThumbnails.Remove(CurrVideo.URL);
                if (index >= 0 && index < Properties.Settings.Default.CustomVideos.Count)
                {
                    Properties.Settings.Default.CustomVideos.RemoveAt(index);
                }
                Properties.Settings.Default.Save();

                mTimer.Stop();
                IsVideoPlaying = false;
                SetVideoMode(false, ElroRia.VideoStatus.NONE, 0, false);
                DeleteVideoFile(CurrVideo.URL);
                VideosCollection.Remove(CurrVideo);
                // The item now at the deleted index becomes current, or the last one if the end
                // was removed. For example, deleting index 2 of 3 gives Min(1, 2) = 1. Deleting
                // the only item gives -1, which clears the selection and hides the controls.
                int newCurrIndex = Math.Min(VideosCollection.Count - 1, index);
                Dispatcher.Invoke(new Action(() =>
                {
                    if (newCurrIndex == -1)
                    {
                        CurrVideo = null;
                        IsShowVideoCollection = false;
                        VideoControllerVisible = false;
                        VideoUri = "";
                        VideoThumbnailUri = "";
                    }
                    else
                    {
                        CurrVideo = VideosCollection.ElementAt(newCurrIndex);
                        CurrVideo.Selected = true;
                    }
                }));
                // The new current item's thumbnail URL is mapped back to a video name and sent as
                // UTF-8 bytes. PLAY is sent before the success result is checked; a failure then
                // switches the mode off and shows a read error. Each `return` here exits only the
                // lambda.
                ErrorHandledClientCall(() =>
                {
                    if (CurrVideo == null)
                    {
                        return;
                    }
                    string videoname = SearchVideoFromThumbnail(CurrVideo.URL);
                    bool succ = client.SetBackgroundVideo(UTF8Encoding.UTF8.GetBytes(videoname));

                    client.SetVideoMode(true, ElroRia.VideoStatus.PLAY, 0, false);
                    VideoThumbnailUri = CurrVideo.URL;
                    if (!succ)
                    {
                        client.SetVideoMode(false, ElroRia.VideoStatus.NONE, 0, false);
                        ShowDisplayMessage(ImageStatus.ERROR_READ, "");
                        return;
                    }

                    mTimerCounter = 0;
                    IsVideoPlaying = true;
                    mTimer.Start();
                });
                if (VideosCollection.Count <= 0)
                {
                    IsShowVideoCollection = false;
                }
                ShowLimitVideoPreview = ShowLimitTimeCounter = false;
            }
        }
        /// <summary>
        /// Loads `VideoUri` as a YouTube link video: link success is flagged, the
        /// `YouTubeVideoInfo` thumbnail is shown, and playback starts from 0 without loop, with the
        /// counter reset and the timer started. `isVideoSelecting` is true only while this runs.
        /// </summary>
        private void btnAddVideo_Click(object sender, RoutedEventArgs e)
        {
            isVideoSelecting = true;
            DeselectCurrent();
            Dispatcher.Invoke(new Action(() =>
            {
                if (CurrVideo != null)
                {
                    CurrVideo.Selected = false;
                    CurrVideo = null;
                }
                sldVideoPosition.IsEnabled = true;
            }));
            IsShowImportVideoFailMsg = false;
            IsImportVideoSuccess = false;
            IsGetYouTubeLinkFail = false;
            IsGetYouTubeLinkSuccess = true;
            IsShowVideoPreview = true;
            VideoThumbnailUri = YouTubeVideoInfo.ImageThumbnail;
            IsVideoPlaying = true;
            mVideoStatus = ElroRia.VideoStatus.PLAY;
            IsVideoLoop = false;
            ShowLimitVideoPreview = false;
            ShowLimitAvatarPreview = false;
            SetVideoBackground(VideoUri);
            SetVideoMode(true, mVideoStatus, 0, IsVideoLoop);
            mTimerCounter = 0;
            mTimer.Start();
            isVideoSelecting = false;
        }
        /// <summary>
        /// The link-help popup is open only while the pointer is over the text.
        /// </summary>
        private void tbkYouTube_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            findVideoLinkPopup.IsOpen = true;
        }
        private void tbkYouTube_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            findVideoLinkPopup.IsOpen = false;
        }
    }
}
