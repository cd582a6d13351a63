/*
 * Handles YouTube links for a video background: it checks a link, fetches title, author, view
 * count, upload age, thumbnail and a playable MP4 stream URL, and hands the URL to the video
 * player. GetYoutubeInfo first calls GetVideoInfo under a LIMIT_PREVIEW_SEC time limit. On any
 * failure it updates a command-line downloader and parses that tool's --dump-json output instead,
 * under a 60-second limit. The click handlers share youtubeCancellationToken with that fallback so
 * they can tell a cancelled fetch from a bad link. The file also grabs a thumbnail from a local
 * video with a MediaPlayer on two worker threads, seeks from slider drags, and formats counts and
 * relative dates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using psy;
using ElroRia;

namespace CameraUI
{
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Picks the widest thumbnail whose URL contains ".jpg". Because the comparison is strict,
        /// the first of several equal widths wins. With widths 120 (jpg), 480 (webp) and 320 (jpg),
        /// the result is the 320 URL. An empty list, or one with no jpg entries, returns "".
        /// </summary>
        string GetBestYouTubeThumbnail(IReadOnlyList<YoutubeExplode.Common.Thumbnail> thumbnails)
        {
            int maxWidth = 0;
            string bestThumb = "";
            foreach (var thumb in thumbnails)
            {
                if (maxWidth < thumb.Resolution.Width && thumb.Url.Contains(".jpg"))
                {
                    maxWidth = thumb.Resolution.Width;
                    bestThumb = thumb.Url;
                }
            }
            return bestThumb;
        }

        /// <summary>
        /// Runs the downloader executable with --dump-json, parses the last JSON line it prints,
        /// and fills a VideoInfo and its VideoStreamInfo from that object. Cancelling the token
        /// kills the process, so a hung download cannot block the worker forever.
        /// </summary>
        async Task<VideoInfo> GetYouTubeVideoInfoFromCmdAsync(string url, CancellationToken cancellationToken)
        {
            var YouTubeVideoInfo = new VideoInfo();
            var videoStreamInfo = new VideoStreamInfo();

            // The executable is looked up in a fixed folder under the roaming application-data
            // directory.
            string youtubedlPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Milerel\Youtube-dl");
            string youtubedlAppdataPath = Path.Combine(youtubedlPath, youtubedlexe);
            // Starts as the raw URL so that, if parsing fails below, the original string is still
            // passed to the tool.
            string cleanUrl = url;
            try
            {
                Uri uri = new Uri(url);
                string q = HttpUtility.ParseQueryString(uri.Query).Get("v");
                cleanUrl = uri.GetLeftPart(UriPartial.Path) + "?v=" + q;
            }
            catch (Exception e)
            {
                mLogger.Log(Severity.Error, "Fail to clean youtube video url: " + e.Message);
            }
            Process proc = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = youtubedlAppdataPath,
                    Arguments = $"--dump-json -- \"{cleanUrl.Replace("\"", "%22")}\"",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                }
            };
            try
            {
                await Task.Run(() =>
                {
                    // Waits up to ten times VIDEO_SEEK_DELAY for the executable to exist, for
                    // example while an update is still writing it. After that it starts the
                    // process anyway, and Start throws if the file is still missing.
                    for (int i = 0; i < 10; i++)
                    {
                        if (File.Exists(youtubedlAppdataPath)) break;
                        Thread.Sleep(VIDEO_SEEK_DELAY);
                    }
                    proc.Start();
                    JObject o = null;
                    // Killing the process on cancel closes its output, so the blocking ReadLine
                    // loop reaches end of stream. Disposing the registration after the loop stops
                    // a late cancel from killing anything. Errors from Kill, such as the process
                    // having just exited, are ignored.
                    using (cancellationToken.Register(() =>
                    {
                        try
                        {
                            if (!proc.HasExited) proc.Kill();
                        }
                        catch
                        {
                        }
                    }))
                    {
                        // Every output line is parsed as JSON and only the last object is kept. A
                        // line that is not JSON throws and ends the task with that exception.
                        while (!proc.StandardOutput.EndOfStream)
                        {
                            string line = proc.StandardOutput.ReadLine();
                            cancellationToken.ThrowIfCancellationRequested();
                            o = JObject.Parse(line);
                        }
                    }
                    // Checked again after reading, because a process killed by the cancel callback
                    // ends its output normally rather than throwing.
                    cancellationToken.ThrowIfCancellationRequested();
                    if (o != null)
                    {
                        YouTubeVideoInfo.Title = o["title"].ToString();
                        YouTubeVideoInfo.Description = o["description"].ToString();
                        YouTubeVideoInfo.Author = o["uploader"].ToString();
                        // view_count goes through FormatLargeNumber, so 1234567 becomes "1.2M
                        // views".
                        YouTubeVideoInfo.Views = FormatLargeNumber((decimal)o["view_count"]) + " views";
                        // upload_date arrives as an eight-digit yyyyMMdd string. It is parsed as
                        // midnight of that day and turned into text such as "3 days ago".
                        YouTubeVideoInfo.UploadedTime = GetRelativeDate(DateTime.ParseExact(o["upload_date"].ToString(), "yyyyMMdd", CultureInfo.InvariantCulture));

                        var thumbnails = o["thumbnails"];
                        int bestWidth = 0;
                        var bestThumb = "";
                        foreach(var thumb in thumbnails)
                        {
                            // A thumbnail without a width counts as -1. Since bestWidth starts at
                            // 0, such an entry can never be chosen.
                            var width = thumb.Value<int?>("width") ?? -1;
                            if (bestWidth < width && thumb["url"].ToString().Contains(".jpg"))
                            {
                                bestWidth = width;
                                bestThumb = thumb["url"].ToString();
                            }
                        }
                        YouTubeVideoInfo.ImageThumbnail = bestThumb;

                        // Keeps the tallest MP4, non-AV1 format whose height and width are both
                        // below 1080. Among MP4 formats of 640x360, 854x480 and 1280x720, 854x480
                        // wins, because 1280 is not below 1080. Formats without height or width,
                        // such as audio-only ones, count as 0 and never win.
                        var formats = o["formats"];
                        int best_height = 0, best_width = 0;
                        string best_url = "";
                        foreach (var format in formats)
                        {
                            int height = format.Value<int?>("height") ?? 0, width = format.Value<int?>("width") ?? 0;
                            string ext = format["ext"].ToString(), url_f = format["url"].ToString(), vcodec = format["vcodec"].ToString();

                            if (best_height < height && height < 1080 && width < 1080 && ext == "mp4" && !vcodec.Contains("av01"))
                            {
                                best_height = height;
                                best_width = width;
                                best_url = url_f;
                            }
                        }

                        // When no format qualifies, this exception ends the task and reaches the
                        // outer catch, like any parse error.
                        if (string.IsNullOrEmpty(best_url)) throw new Exception("Cannot find suitable video url");
                        videoStreamInfo.Url = best_url;
                        videoStreamInfo.Width = best_width;
                        videoStreamInfo.Height = best_height;

                        YouTubeVideoInfo.StreamInfo = videoStreamInfo;
                    }
                }, cancellationToken);
                // Reached only after the worker task has completed without throwing.
                if(mLogger != null)
                {
                    mLogger.Log(Severity.Information, "Downloadable YouTube url: " + YouTubeVideoInfo.StreamInfo.Url);
                }
                
            }
            catch (Exception e)
            {
                // The exception is rethrown only when a logger exists. Without one it is dropped
                // and the partly filled VideoInfo is returned.
                if( mLogger != null)
                {
                    mLogger.Log(Severity.Information, "Cannot get video info from url: " + url + "\n" + e.Message);
                    throw e;
                }
            }
            return YouTubeVideoInfo;
        }

        /// <summary>
        /// Turns an elapsed time into short English text. The thresholds compare the absolute
        /// number of seconds, while the printed number is the matching component of the time span.
        /// Examples: 10 days gives "10 days ago"; 100 days gives floor(100/30) = 3, "3 months ago";
        /// from 360 days on, floor(days/365) is used, and values of 0 or 1 both print "1 year ago".
        /// </summary>
        string GetRelativeDate(DateTime date)
        {
            var deltaTime = new TimeSpan(DateTime.UtcNow.Ticks - date.Ticks);
            var deltaSecond = Math.Abs(deltaTime.TotalSeconds);

            // Spans of 45 to 89 minutes round to "1 hour ago", and spans of 24 to 47 hours round
            // to "1 day ago".
            if (deltaSecond < 60)
                return deltaTime.Seconds == 1 ? "1 second ago" : deltaTime.Seconds + " seconds ago";
            if (deltaSecond < 2 * 60)
                return "1 minute ago";
            if (deltaSecond < 45 * 60)
                return deltaTime.Minutes + " minutes ago";
            if (deltaSecond < 90 * 60)
                return "1 hour ago";
            if (deltaSecond < 24 * 3600)
                return deltaTime.Hours + " hours ago";
            if (deltaSecond < 48 * 3600)
                return "1 day ago";
            if (deltaSecond < 30 * 86400)
                return deltaTime.Days + " days ago";
            if (deltaSecond < 12 * 30 * 86400)
            {
                // Days 30 to 59 give months = 1, which prints the singular form.
                int months = Convert.ToInt32(Math.Floor(deltaTime.Days / 30.0));
                return months <= 1 ? "1 month ago" : months + " months ago";
            }
            else
            {
                int years = Convert.ToInt32(Math.Floor(deltaTime.Days / 365.0));
                return years <= 1 ? "1 year ago" : years + " years ago";
            }
        }

        /// <summary>
        /// Shortens a number using custom format strings. Each comma placed right before the
        /// decimal point divides by 1000, and ".#" keeps at most one rounded decimal. So 2500
        /// becomes "2.5K", 1000 becomes "1K", 1500000000 becomes "1.5B", and 999 stays "999".
        /// InvariantCulture keeps the decimal point a dot in every locale.
        /// </summary>
        string FormatLargeNumber(decimal num)
        {
            if (num > 999999999 || num < -999999999)
            {
                return num.ToString("0,,,.#B", CultureInfo.InvariantCulture);
            }
            else if (num > 999999 || num < -999999)
            {
                return num.ToString("0,,.#M", CultureInfo.InvariantCulture);
            }
            else if (num > 999 || num < -999)
            {
                return num.ToString("0,.#K", CultureInfo.InvariantCulture);
            }
            else
            {
                return num.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Any key press clears the success state, so the success message hides once the user edits
        /// the box. Return with a non-empty box runs the add handler directly, passing null sender
        /// and args.
        /// </summary>
        private void tbxYouTubeSearchBox_KeyDown(object sender, KeyEventArgs e)
        {

            if (IsGetYouTubeLinkSuccess)
            {
                IsGetYouTubeLinkSuccess = false;
            }
            
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                if (string.IsNullOrEmpty(YouTubeSearchBox))
                {
                    return;
                }
                 btnAddYoutubeLink_Click(null, null);
            }
        }

        /// <summary>
        /// Collapses the video collection and swaps which expander button is enabled.
        /// </summary>
        private void btnExpanderUp_Click(object sender, RoutedEventArgs e)
        {
            EnableExpanderUp = false;
            EnableExpanderDown = true;
            IsShowVideoCollection = false;
        }

        /// <summary>
        /// Re-expands the collection only when it holds at least one video, so an empty strip stays
        /// hidden.
        /// </summary>
        private void btnExpanderDown_Click(object sender, RoutedEventArgs e)
        {
            EnableExpanderUp = true;
            EnableExpanderDown = false;
            if (VideosCollection.Count > 0)
            {
                IsShowVideoCollection = true;
            }
        }

        /// <summary>
        /// Blocks the caller until a thumbnail is written to thumbnailPath. Two threads run one
        /// after the other, each joined. The first opens mPlayer and waits until it reports opened
        /// or failed. The second samples frames, keeps the largest JPEG and cleans up. Both threads
        /// call Dispatcher.Invoke, so this must not be called from the UI thread: the Join would
        /// block the thread that Invoke waits for.
        /// </summary>
        void GetBestThumbnail(string videoPath, string thumbnailPath)
        {
            Thread waitVideoOpen = new Thread(new ThreadStart(() =>
            {
                // The flags are reset before opening, so values left from an earlier run cannot
                // end this wait early.
                mIsPlayerOpen = false;
                mIsPlayerFail = false;

                try
                {
                    Dispatcher.Invoke(() =>
                    {
                        // The player is created on the UI thread, which owns it, and is used only
                        // through the Dispatcher from then on. Volume 0 keeps decoding silent.
                        // ScrubbingEnabled makes a position change render that frame even while
                        // paused.
                        mPlayer = new MediaPlayer { Volume = 0, ScrubbingEnabled = true };
                        mPlayer.MediaOpened += (s, e) =>
                        {
                            mIsPlayerOpen = true;
                            mIsPlayerFail = false;
                        };

                        // A failure also sets mIsPlayerOpen, so the wait loop below ends, and
                        // mIsPlayerFail lets it break out.
                        mPlayer.MediaFailed += (s, e) =>
                        {
                            mIsPlayerOpen = true;
                            mIsPlayerFail = true;
                        };

                        mPlayer.Open(new Uri(videoPath));
                        mPlayer.Pause();
                    });
                }
                catch(Exception e)
                {
                    if (mLogger != null)
                    {
                        mLogger.Log(Severity.Error, "GetBestThumbnail => waitVideoOpen thread exception: " + e.ExceptionInfo());
                    }
                }

                // Polls every TIME_WAIT_ENUMERATE until the media opens or fails. STOP ends the
                // thread, and PAUSE holds the loop until the status changes.
                while (!mIsPlayerOpen)
                {
                    if (importVideoStatus == ImportStatus.STOP)
                    {
                        return;
                    }
                    while (importVideoStatus == ImportStatus.PAUSE)
                    {
                        Thread.Sleep(TIME_WAIT_ENUMERATE);
                    }
                    if (mIsPlayerFail) break;
                    Thread.Sleep(TIME_WAIT_ENUMERATE);
                }
            }));
            waitVideoOpen.Start();
            waitVideoOpen.Join();

            // A stop requested during the wait skips the whole sampling pass.
            if (importVideoStatus == ImportStatus.STOP)
            {
                return;
            }

            Thread tryCreateThumbnail = new Thread(new ThreadStart(() =>
            {
                BitmapFrame bestFrame = null;
                long bestThumbnailSize = -1;
                string bestThumbnailPath = "";
                // At most five frames, one per whole second from 0, capped by the duration. A 3.7
                // s clip gives 3 samples, so the percentage starts at 96 and rises once per saved
                // frame to 99. A clip under one second takes no samples and writes no thumbnail.
                int maxTryNum = 5;
                List<string> ThumbnailList = new List<string>();

                try
                {
                    Dispatcher.Invoke(() =>
                    {
                        if (mPlayer.NaturalDuration.HasTimeSpan)
                        {
                            var videoTimeSpan = (int)mPlayer.NaturalDuration.TimeSpan.TotalSeconds;
                            if (maxTryNum > videoTimeSpan)
                                maxTryNum = videoTimeSpan;
                        }
                        VideoImportPercentage = 99 - maxTryNum;
                    });
                }
                catch(Exception e)
                {
                    if (mLogger != null)
                    {
                        mLogger.Log(Severity.Error, "GetBestThumbnail => tryCreateThumbnail thread exception: " + e.ExceptionInfo());
                    }
                }

                string tempPath = string.Empty;

                for (int i = 0; i < maxTryNum; i++)
                {
                    if (importVideoStatus == ImportStatus.STOP)
                    {
                        break;
                    }
                    while (importVideoStatus == ImportStatus.PAUSE)
                    {
                        Thread.Sleep(TIME_WAIT_ENUMERATE);
                    }
                    try
                    {
                        Dispatcher.Invoke(() =>
                        {
                            // The seek happens on the UI thread. The sleep that follows gives the
                            // player time to present the new frame before it is drawn.
                            mPlayer.Position = TimeSpan.FromSeconds(i);
                        });
                        Thread.Sleep(TIME_WAIT_ENUMERATE);
                        Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                int width = VIDEO_THUMBNAIL_WIDTH;
                                int height = VIDEO_THUMBNAIL_HEIGHT;
                                if (mPlayer.NaturalVideoHeight > 0 && mPlayer.NaturalVideoWidth > 0)
                                {
                                    // Scales so the longer side is 640 pixels while keeping the
                                    // aspect ratio. 1920x1080 gives a ratio of 3, so 640x360. An
                                    // unknown size falls back to the VIDEO_THUMBNAIL_WIDTH and
                                    // VIDEO_THUMBNAIL_HEIGHT constants.
                                    var ratio = 1f * Math.Max(mPlayer.NaturalVideoHeight, mPlayer.NaturalVideoWidth) / 640;
                                    height = (int)(mPlayer.NaturalVideoHeight / ratio);
                                    width = (int)(mPlayer.NaturalVideoWidth / ratio);
                                }

                                // At 96 DPI the bitmap's pixel size equals the size of the
                                // rectangle the video is drawn into.
                                RenderTargetBitmap renderBmp = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                                DrawingVisual dv = new DrawingVisual();

                                using (DrawingContext dc = dv.RenderOpen())
                                {
                                    dc.DrawVideo(mPlayer, new Rect(0, 0, width, height));
                                }
                                renderBmp.Render(dv);

                                // Freezing makes the frame usable from this worker thread, where
                                // the JPEG encoder runs outside the Dispatcher.
                                bestFrame = (BitmapFrame.Create(renderBmp).GetCurrentValueAsFrozen() as BitmapFrame);
                            }
                            catch (Exception e)
                            {
                                mLogger.Log(Severity.Error, $"Create bitmap frame from video fail : " + e.Message);
                            }

                        });

                        // For thumbnailPath "C:\t\clip.jpg" and i = 2, the temporary file is
                        // "C:\t\clip_2.jpg".
                        tempPath = Path.Combine(Path.GetDirectoryName(thumbnailPath),
                                                       $"{Path.GetFileNameWithoutExtension(thumbnailPath)}_{i}{Path.GetExtension(thumbnailPath)}");

                        var encoder = new JpegBitmapEncoder();
                        // If rendering failed on this pass, bestFrame still holds the frame from
                        // the previous pass.
                        encoder.Frames.Add(bestFrame);
                        var file = new FileStream(tempPath, FileMode.Create);
                        encoder.Save(file);

                        // After Save, Length is the size of the encoded JPEG, and the largest file
                        // is taken as the best frame. The strict comparison keeps the earliest
                        // file on a tie.
                        if (bestThumbnailSize < file.Length)
                        {
                            bestThumbnailSize = file.Length;
                            bestThumbnailPath = tempPath;
                        }
                        // Every temporary file written is recorded, so the finally block deletes
                        // all of them, including the best one once it has been copied.
                        ThumbnailList.Insert(0, tempPath);

                        file.Close();
                        VideoImportPercentage++;
                    }
                    catch(Exception e)
                    {
                        mLogger.Log(Severity.Error, $"Fail to create temporal thumbnail image: {tempPath}.\nDetail error:{e.Message}");
                    }
                }
                try
                {
                    if (File.Exists(bestThumbnailPath))
                    {
                        // Copy does not overwrite, so an existing thumbnailPath throws here. That
                        // error is logged, and the temporary files are still deleted.
                        File.Copy(bestThumbnailPath, thumbnailPath);
                        if (mLogger != null)
                        {
                            mLogger.Log(Severity.Information, "Best thumbnail is: " + bestThumbnailPath + " with size: " + bestThumbnailSize / 1024 + " KB");
                        }
                    }
                }
                catch (Exception e)
                {
                    if (mLogger != null)
                    {
                        mLogger.Log(Severity.Error, "GetBestThumbnail => copy thumbnail exception: " + e.ExceptionInfo());
                    }
                }
                finally
                {
                    foreach (string thumbnail in ThumbnailList)
                    {
                        File.Delete(thumbnail);
                    }
                }

                try
                {
                    Dispatcher.Invoke(() =>
                    {
                        // Closed through the Dispatcher because the player belongs to the UI
                        // thread that created it.
                        mPlayer.Close();
                    });
                }
                catch(Exception e)
                {
                    if (mLogger != null)
                    {
                        mLogger.Log(Severity.Error, "GetBestThumbnail => mPlayer.Close() exception: " + e.ExceptionInfo());
                    }
                }
            }));
            tryCreateThumbnail.Start();
            tryCreateThumbnail.Join();
        }

        /// <summary>
        /// Runs GetBestThumbnail and logs, rather than passes on, any exception thrown on the
        /// calling thread.
        /// </summary>
        void CreateThumbnail(string videoPath, string thumbnailPath)
        {
            try
            {

                GetBestThumbnail(videoPath, thumbnailPath);

            }
            catch (Exception e)
            {
                mLogger.Log(Severity.Error, "Fail to get thumbnail from file: " + videoPath + "\n" + e.Message);
            }
        }

        void DetermineCustomVideoPath()
        {
            // The subfolder is appended by string concatenation, so CUSTOM_VIDEOS_SUB_PATH must
            // start with its own path separator. The folder is created if missing.
            mCustomVideoPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            if (mCustomVideoPath != null)
            {
                mCustomVideoPath += CUSTOM_VIDEOS_SUB_PATH;

                if (!Directory.Exists(mCustomVideoPath))
                {
                    Directory.CreateDirectory(mCustomVideoPath);
                }
            }
        }

        /// <summary>
        /// Remembers whether the video was playing when the drag began, stops the progress timer,
        /// and holds the player paused at its current position while the thumb moves.
        /// </summary>
        private void sldVideoPosition_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            if (sldVideoPosition.IsEnabled && IsCanPlayVideo())
            {
                var currentTime = GetVideoPosition();
                IsVideoPlaying = false;
                if (mTimer != null)
                {
                    mTimer.Stop();
                }
                mVideoStatusDragStatred = GetVideoStatus();
                mVideoStatus = VideoStatus.PAUSE;
                SetVideoMode(true, VideoStatus.PAUSE, currentTime, IsVideoLoop);
            }
        }

        private void sldVideoPosition_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            if (sldVideoPosition.IsEnabled && IsCanPlayVideo())
            {
                // A positive YoutubeVideoDuration takes priority over the player's own duration,
                // in milliseconds.
                var totalTime = YoutubeVideoDuration > 0 ? YoutubeVideoDuration : GetVideoDuration();
                // Maps the slider's fraction to milliseconds. With value 25, maximum 100 and a
                // 200000 ms video, the target is 50000 ms.
                var toMillis = (sldVideoPosition.Value / sldVideoPosition.Maximum) * totalTime;

                // A video that was playing before the drag resumes playing at the target position.
                if (mVideoStatusDragStatred != VideoStatus.PAUSE)
                {
                    IsVideoPlaying = true;
                    if (mTimer != null)
                    {
                        mTimer.Start();
                    }
                    mVideoStatus = VideoStatus.PLAY;
                    SetVideoMode(true, VideoStatus.PLAY, toMillis, IsVideoLoop);
                }
                else
                {
                    // A paused video is briefly played at the target, so the frame there is shown.
                    // This timer re-pauses it 200 ms later at the position reached. Any pending
                    // timer is stopped first, so two quick drags do not both fire.
                    if (mDragCompletedTimer != null)
                    {
                        mDragCompletedTimer.Stop();
                    }
                    mDragCompletedTimer = new DispatcherTimer();
                    mDragCompletedTimer.Tick += (s, args) =>
                    {
                        SetVideoMode(true, VideoStatus.PAUSE, GetVideoPosition(), IsVideoLoop);
                        mDragCompletedTimer.Stop();
                    };
                    mDragCompletedTimer.Interval = TimeSpan.FromMilliseconds(200);
                    SetVideoMode(true, VideoStatus.PLAY, toMillis, IsVideoLoop);
                    mDragCompletedTimer.Start();
                }
                // Resets the remembered status so the next drag starts fresh.
                mVideoStatusDragStatred = VideoStatus.NONE;
            }
        }

        /// <summary>
        /// While dragging, only the time label is updated. The actual seek waits for DragCompleted.
        /// </summary>
        private void sldVideoPosition_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            var totalTime = YoutubeVideoDuration > 0 ? YoutubeVideoDuration : GetVideoDuration();
            var toMillis = (sldVideoPosition.Value / sldVideoPosition.Maximum) * totalTime;
            var currTime = TimeSpan.FromMilliseconds(toMillis);
            var durationTime = TimeSpan.FromMilliseconds(totalTime);

            Dispatcher.Invoke(() =>
            {
                tbkVideoDuration.Text = GetFormatedDuration(currTime, durationTime);
            });
        }

        /// <summary>
        /// Turns the mouse wheel into horizontal scrolling: wheel up scrolls left. Marking the
        /// event handled stops the default vertical scroll. The cast assumes the handler is
        /// attached to a ScrollViewer.
        /// </summary>
        private void VideoCollectionView_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            if (e.Delta > 0)
                scrollViewer.LineLeft();
            else
                scrollViewer.LineRight();
            e.Handled = true;
        }

        /// <summary>
        /// Replaces the current YouTube background with the link typed in the change box. An empty
        /// box or unusable stream info marks the link invalid. If the new stream cannot be set as
        /// the background, the previous video and thumbnail are restored.
        /// </summary>
        private async void btnYouTubeChangeLink_Click(object sender, RoutedEventArgs e)
        {
            IsWaitingVideo = true;
            IsYoutubeLinkInvalid = false;

            if (string.IsNullOrEmpty(YouTubeChangeLink))
            {
                IsWaitingVideo = false;
                IsYoutubeLinkInvalid = true;
                return;
            }

            if (!IsNetworkAvailable())
            {
                // The message text is read from the assembly's embedded resource table by key.
                ChromaCamMessageBox.ShowUnique(new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("network_disruption_msg"), "", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            try
            {
                mLogger.Log(Severity.Information, "Starting downloading youtube video link: " + YouTubeChangeLink);

                var youtubeVideo = await GetYoutubeInfo(YouTubeChangeLink);

                var videoStreamInfo = youtubeVideo.StreamInfo;
                // A stream with no URL or no positive size counts as a bad link. This also covers
                // a link that GetYoutubeInfo rejected before fetching.
                if (string.IsNullOrEmpty(videoStreamInfo.Url) || videoStreamInfo.Height <= 0 || videoStreamInfo.Width <= 0)
                {
                    IsYoutubeLinkInvalid = true;
                    youtubeCancellationToken = null;
                    mLogger.Log(Severity.Warning, "Fail to change YouTube link: " + YouTubeChangeLink);
                    IsWaitingVideo = LoadingBackground = false;
                    return;
                }

                // The current URIs are saved so the else branch below can roll back to them.
                mPrevVideoUri = VideoUri;
                mPrevVideoThumbnailUri = VideoThumbnailUri;
                VideoThumbnailUri = youtubeVideo.ImageThumbnail;
                VideoUri = youtubeVideo.StreamInfo.Url;

                mVideoStatus = VideoStatus.PLAY;
                IsVideoPlaying = true;
                IsVideoLoop = false;

                if (SetVideoBackground(VideoUri))
                {
                    SetVideoMode(true, mVideoStatus, 0, IsVideoLoop);
                    mTimer.Start();
                }
                else
                {
                    VideoUri = mPrevVideoUri;
                    VideoThumbnailUri = mPrevVideoThumbnailUri;
                    SetVideoBackground(VideoUri);
                    SetVideoMode(true, VideoStatus.PLAY, 0, IsVideoLoop);
                }

                // Whichever branch ran, the video is now treated as a YouTube video and the
                // progress timer restarts from a zero count.
                mIsYoutubeVideo = true;
                ShowLimitVideoPreview = ShowLimitAvatarPreview = false;
                mTimerCounter = 0;
                mTimer.Start();
                // The link that worked is recorded as the valid one and the input box is cleared.
                YouTubeLinkValid = YouTubeChangeLink;
                YouTubeChangeLink = string.Empty;
                IsWaitingVideo = LoadingBackground = false;

                (Application.Current as App).PostMetric("ChromaCam change youtube video", null);
            }
            catch (Exception ex)
            {
                IsWaitingVideo = LoadingBackground = false;
                // The field is non-null only when the command-line fallback ran. A fetch that was
                // cancelled does not mark the link invalid; any other failure does.
                if (youtubeCancellationToken != null)
                {
                    if (!youtubeCancellationToken.IsCancellationRequested)
                    {
                        IsYoutubeLinkInvalid = true;
                    }
                    youtubeCancellationToken = null;
                }
                if (mLogger != null)
                {
                    mLogger.Log(Severity.Information, "btnYouTubeChangeLink_Click() exception " + ex.Message);
                }
            }
        }

        private void btnShowVideoPreview_Click(object sender, RoutedEventArgs e)
        {
            if (!IsShowVideoPreview)
            {
                IsShowVideoPreview = true;
            }

            // A URI containing "http" is taken to be an online video, so the link-success state is
            // shown again.
            if (VideoUri.Contains("http"))
            {
                IsGetYouTubeLinkSuccess = true;
            }
        }

        /// <summary>
        /// Loads the link from the search box as the background video. On success it deselects any
        /// local video, shows the preview and starts playback. On failure it sets the fail flag,
        /// and exceptions reset the loading state.
        /// </summary>
        private async void btnAddYoutubeLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!IsNetworkAvailable())
                {
                    ChromaCamMessageBox.ShowUnique(new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("network_disruption_msg"), "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                if (YouTubeSearchBox != null)
                {
                    // Clearing keyboard focus takes the caret out of the search box while the link
                    // loads.
                    Keyboard.ClearFocus();
                }
                LoadingBackground = true;
                IsShowImportVideoFailMsg = false;

                mLogger.Log(Severity.Information, "Starting downloading youtube video link: " + YouTubeSearchBox);

                var youtubeVideo = await GetYoutubeInfo(YouTubeSearchBox);

                var videoStreamInfo = youtubeVideo.StreamInfo;
                if (string.IsNullOrEmpty(videoStreamInfo.Url) || videoStreamInfo.Height <= 0 || videoStreamInfo.Width <= 0)
                {
                    IsGetYouTubeLinkSuccess = false;
                    IsGetYouTubeLinkFail = true;
                }
                else
                {
                    VideoUri = videoStreamInfo.Url;
                    IsGetYouTubeLinkSuccess = true;
                    IsGetYouTubeLinkFail = false;

                    EnableExpanderDown = true;
                    EnableExpanderUp = false;
                    IsShowVideoCollection = false;
                }
                LoadingBackground = false;
                if (!IsGetYouTubeLinkFail)
                {
                    // isVideoSelecting is set for the duration of the switch and cleared once
                    // playback is configured.
                    isVideoSelecting = true;
                    DeselectCurrent();
                    // The current local video is deselected on the UI thread.
                    Dispatcher.Invoke(() =>
                    {
                        if (CurrVideo != null)
                        {
                            CurrVideo.Selected = false;
                            CurrVideo = null;
                        }
                    });
                    IsImportVideoSuccess = false;

                    IsGetYouTubeLinkFail = false;
                    IsGetYouTubeLinkSuccess = true;
                    IsShowVideoPreview = true;
                    ShowLimitVideoPreview = ShowLimitAvatarPreview = false;

                    mIsYoutubeVideo = true;

                    IsSelectedVideo = true;
                    VideoThumbnailUri = youtubeVideo.ImageThumbnail;

                    SetVideoBackground(VideoUri);

                    // When this is the link saved in settings and the startup restore is in
                    // progress, the saved position, play state and loop setting are reapplied. Any
                    // other link plays from the start with looping off.
                    if (YouTubeSearchBox == Properties.Settings.Default.VideoUri && mIsInitRestoreVideoBackground)
                    {
                        IsVideoPlaying = Properties.Settings.Default.VideoEnable;
                        mVideoStatus = VideoStatus.PLAY;
                        IsVideoLoop = Properties.Settings.Default.VideoLoop;
                        SetVideoMode(true, mVideoStatus, Properties.Settings.Default.VideoPosition, IsVideoLoop);
                        mLogger.Log(Severity.Information, $"Restore YouTube video: {IsVideoPlaying}, {mVideoStatus}");
                    }
                    else
                    {
                        IsVideoPlaying = true;
                        mVideoStatus = VideoStatus.PLAY;
                        IsVideoLoop = false;
                        SetVideoMode(true, mVideoStatus, 0, IsVideoLoop);
                    }

                    mTimerCounter = 0;
                    mTimer.Start();
                    YouTubeLinkValid = YouTubeSearchBox;
                    isVideoSelecting = false;

                    (Application.Current as App).PostMetric("ChromaCam add youtube video", null);
                }

                // The fallback token is dropped after a successful load so a later error is not
                // mistaken for this request's cancellation.
                if (youtubeCancellationToken != null)
                {
                    youtubeCancellationToken = null;
                }
            }
            catch (Exception ex)
            {
                // As in the change handler, a cancelled fallback fetch does not show the failure
                // message.
                if (youtubeCancellationToken != null)
                {
                    if (!youtubeCancellationToken.IsCancellationRequested)
                    {
                        IsGetYouTubeLinkSuccess = false;
                        IsGetYouTubeLinkFail = true;
                    }
                    youtubeCancellationToken = null;
                }

                // A video already in STOP state is shown as not playing once loading is abandoned.
                if (mVideoStatus == VideoStatus.STOP)
                {
                    IsVideoPlaying = false;
                }

                LoadingBackground = false;
                IsSelectedVideo = true;

                ImportingVideo = false;
                if (mLogger != null)
                {
                    mLogger.Log(Severity.Information, "btnAddYoutubeLink_Click() error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Get the information and video stream portion for the giving YouTube link
        /// also display the waiting animation
        /// </summary>
        /// <param name="youtubeURL"> YouTube URL </param>
        /// <returns></returns>
        async Task<VideoInfo> GetYoutubeInfo(string youtubeURL)
        {
            VideoInfo YouTubeVideoInfo = new VideoInfo();
            bool isValidYouTubeLink = false;
            try
            {
                Uri uri = new Uri(youtubeURL);
                var query = HttpUtility.ParseQueryString(uri.Query);
                if (uri.GetLeftPart(UriPartial.Authority).Contains("youtube"))
                {
                    // A host-only URL has no second segment. The exception that results is
                    // swallowed below, and the link stays invalid.
                    if (uri.Segments.ElementAtOrDefault(1).Contains("embed"))
                    {
                        // "/embed/abc" has the segments "/", "embed/" and "abc", so at least three
                        // are needed for an id to be present.
                        if (uri.Segments.Count() >= 3)
                        {
                            isValidYouTubeLink = true;
                        }
                    }
                    else if (uri.Segments.ElementAtOrDefault(1).Contains("watch") && !string.IsNullOrEmpty(query.Get("v")))
                    {
                        isValidYouTubeLink = true;
                    }
                }
                else if (uri.GetLeftPart(UriPartial.Authority).Contains("youtu.be") && uri.Segments.Count() >= 2)
                {
                    isValidYouTubeLink = true;
                }
            }
            catch
            {
            }
            if (!isValidYouTubeLink)
            {
                return YouTubeVideoInfo;
            }

            try
            {
                // The first attempt goes through GetVideoInfo and is cancelled after
                // LIMIT_PREVIEW_SEC seconds.
                youtubeExplodeCancellationToken = new CancellationTokenSource();
                youtubeExplodeCancellationToken.CancelAfter(new TimeSpan(0, 0, LIMIT_PREVIEW_SEC));
                YouTubeVideoInfo = await GetVideoInfo(youtubeURL, youtubeExplodeCancellationToken.Token);
            }
            catch
            {
                // Any failure, including that timeout, cancels and drops the first token before
                // falling back to the command-line tool.
                if (youtubeExplodeCancellationToken != null)
                {
                    youtubeExplodeCancellationToken.Cancel();
                    youtubeExplodeCancellationToken = null;
                }

                // While the downloader updates, the importing state is shown in place of the
                // loading spinner. The two are then swapped back for the fetch.
                ImportingVideo = true;
                LoadingBackground = false;
                await UpdateVersionYoutubedl().ConfigureAwait(false);
                ImportingVideo = false;
                LoadingBackground = true;

                // Stored in a field so the click handlers' catch blocks can check whether this
                // fallback was cancelled.
                youtubeCancellationToken = new CancellationTokenSource();
                youtubeCancellationToken.CancelAfter(new TimeSpan(0, 0, 60));

                YouTubeVideoInfo = await GetYouTubeVideoInfoFromCmdAsync(youtubeURL, youtubeCancellationToken.Token).ConfigureAwait(false);

                // Reached when the fallback returned despite hitting its 60-second limit. The
                // loading state is cleared and the token dropped.
                if (youtubeCancellationToken != null && youtubeCancellationToken.IsCancellationRequested)
                {
                    LoadingBackground = false;
                    IsSelectedVideo = true;
                    youtubeCancellationToken = null;
                }
            }
            return YouTubeVideoInfo;
        }
    }
}
