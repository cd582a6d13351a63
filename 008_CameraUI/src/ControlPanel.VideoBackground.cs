/*
 * Exposes the control panel's video-background state as change-notifying properties and drives
 * playback through a remote client. Each Set/Get helper wraps one client call in
 * ErrorHandledClientCall and starts from a default (false, NONE, 0.0 or empty) that is returned
 * unchanged unless the wrapped call assigns a result. A local import runs on a BackgroundWorker:
 * btnUploadVideo_Click starts it, ImportVideo copies the file into the application-data custom
 * videos folder, makes a thumbnail and records both in Settings, and the completion handler calls
 * PlayVideo to push the URI to the client and start the one-second timer. The shared
 * importVideoStatus field links the worker to the cancel button: PAUSE makes the worker poll while
 * the confirm dialog is open, and STOP makes it return early. mPrevVideoUri and
 * mPrevVideoThumbnailUri hold the video to fall back to when an import or YouTube load fails or is
 * cancelled, and DeselectVideo resets all of this state when the tab is released.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;


using ElroRia;
using psy;

using ThriftTransport = Thrift.Transport;
using ThriftProtocol = Thrift.Protocol;

using Path = System.IO.Path;
using Forms = System.Windows.Forms;
using Permissions = System.Security.Permissions;

using UIResources;

using CameraUI.Properties;

using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Text;
using System.Security.Cryptography;
using System.Net.Http.Headers;
using System.Drawing;
using System.Windows.Forms;
using HtmlAgilityPack;
using System.Windows.Documents.Serialization;
using YoutubeExplode;
using YoutubeExplode.Common;
using YoutubeExplode.Exceptions;
using YoutubeExplode.Videos.Streams;
using System.Security.AccessControl;
using Microsoft.Win32;
using System.Windows.Shell;
using System.ComponentModel;

using File = System.IO.File;
using Microsoft.Web.WebView2.Wpf;
using Microsoft.Web.WebView2.Core;
using PsyLandmarksDisplayHelper;
using System.Windows.Media.Effects;
using System.Security.RightsManagement;
using System.ServiceProcess;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;
using Newtonsoft.Json.Linq;
using System.Media;
using Application = System.Windows.Application;
using Path2 = System.Windows.Shapes.Path;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using System.Windows.Media.TextFormatting;
using Downloader;

namespace CameraUI
{
    // This interaction logic implements the items of the control panel which the user can access
    // during normal operation.
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Set to true by the upload completion handler when PlayVideo could not start the imported
        /// video; a successful play and DeselectVideo clear it.
        /// </summary>
        public bool IsShowImportVideoFailMsg
        {
            get { return mIsShowImportVideoFailMsg; }
            set
            {
                // Returning on an unchanged value keeps PropertyChanged from firing for no-op
                // assignments; every setter in this file uses this guard except YouTubeVideoInfo,
                // VideoImportPercentage, ImportingVideo, VideoThumbnailUri and VideosCollection.
                if (value == mIsShowImportVideoFailMsg) return;

                mIsShowImportVideoFailMsg = value;
                OnPropertyChanged("IsShowImportVideoFailMsg");
            }
        }

        /// <summary>
        /// Any real change of this flag clears IsYoutubeLinkInvalid; turning it off also empties
        /// YouTubeChangeLink, and turning it on sets IsVideoPlaying, whose own setter then switches
        /// IsBackgroundPresentationMode on.
        /// </summary>
        public bool IsGetYouTubeLinkSuccess
        {
            get { return mIsGetYouTubeLinkSuccess; }
            set
            {
                if (value == mIsGetYouTubeLinkSuccess) return;

                if (value == false)
                {
                    // Runs before the backing field changes, so observers see YouTubeChangeLink
                    // emptied before IsGetYouTubeLinkSuccess reports false.
                    YouTubeChangeLink = string.Empty;
                }

                // Either outcome replaces any earlier invalid-link state.
                IsYoutubeLinkInvalid = false;

                mIsGetYouTubeLinkSuccess = value;
                OnPropertyChanged("IsGetYouTubeLinkSuccess");

                // if get valid link video, play white screen
                if (mIsGetYouTubeLinkSuccess)
                {
                    IsVideoPlaying = true;
                }
            }
        }

        public bool IsGetYouTubeLinkFail
        {
            get { return mIsGetYouTubeLinkFail; }
            set
            {
                if (value == mIsGetYouTubeLinkFail) return;
                mIsGetYouTubeLinkFail = value;
                OnPropertyChanged("IsGetYouTubeLinkFail");
            }
        }

        public bool IsYoutubeLinkInvalid
        {
            get { return mIsYoutubeLinkInvalid; }
            set
            {

                if (value == mIsYoutubeLinkInvalid) return;
                mIsYoutubeLinkInvalid = value;
                OnPropertyChanged("IsYoutubeLinkInvalid");
            }
        }

        public string YouTubeChangeLink
        {
            get { return mYouTubeChangeLink; }
            set
            {
                if (value == mYouTubeChangeLink) return;

                mYouTubeChangeLink = value;

                OnPropertyChanged("YouTubeChangeLink");
            }
        }

        /// <summary>
        /// Editing the search text invalidates a link that was already fetched: a success flag that
        /// is still set is cleared first, and through its setter this also empties
        /// YouTubeChangeLink and clears IsYoutubeLinkInvalid.
        /// </summary>
        public string YouTubeSearchBox
        {
            get { return mYouTubeSearchBox; }
            set
            {
                if (value == mYouTubeSearchBox) return;

                if (IsGetYouTubeLinkSuccess)
                {
                    IsGetYouTubeLinkSuccess = false;
                }

                mYouTubeSearchBox = value;
                OnPropertyChanged("YouTubeSearchBox");
            }
        }

        public string YouTubeLinkValid
        {
            get { return mYouTubeLinkValid; }
            set
            {
                if (value == mYouTubeLinkValid) return;
                mYouTubeLinkValid = value;
                OnPropertyChanged("YouTubeLinkValid");
            }
        }


        public bool EnableVideoCollections
        {
            get { return mEnableVideoCollections; }
            set
            {
                if (value == mEnableVideoCollections) return;

                mEnableVideoCollections = value;
                OnPropertyChanged("EnableVideoCollections");
            }
        }

        public bool EnableExpanderDown
        {
            get { return mEnableExpanderDown; }
            set
            {
                if (value == mEnableExpanderDown) return;

                mEnableExpanderDown = value;
                OnPropertyChanged("EnableExpanderDown");
            }
        }

        public bool EnableExpanderUp
        {
            get { return mEnableExpanderUp; }
            set
            {
                if (value == mEnableExpanderUp) return;

                mEnableExpanderUp = value;
                OnPropertyChanged("EnableExpanderUp");
            }
        }

        //Show video thumnail when page load 
        public bool IsShowVideoPreview
        {
            get { return mIsShowVideoPreview; }
            set
            {
                if (value == mIsShowVideoPreview) return;

                mIsShowVideoPreview = value;
                OnPropertyChanged("IsShowVideoPreview");
            }
        }

        //If the selected  video is not availble, select another video , video URI always follow that 
        public string VideoUri
        {
            get { return mVideoUri; }
            set
            {
                if (value == mVideoUri) return;

                mVideoUri = value;
                OnPropertyChanged("VideoUri");
            }
        }

        //After select video, it will play
        public bool IsVideoPlaying
        {
            get { return mIsVideoPlaying; }
            set
            {
                // Presentation mode is set on any real change of this flag, in either direction;
                // assigning the same value again leaves it alone.
                if (value == mIsVideoPlaying) return;

                mIsVideoPlaying = value;
                OnPropertyChanged("IsVideoPlaying");

                // if play video, must enable video presentation mode in Background
                IsBackgroundPresentationMode = true;
            }
        }


        public bool IsVideoLoopEnable
        {
            get { return mIsVideoLoopEnable; }
            set
            {
                if (value == mIsVideoLoopEnable) return;

                mIsVideoLoopEnable = value;
                OnPropertyChanged("IsVideoLoopEnable");
            }
        }

        public bool FastForwardEnable
        {
            get { return mFastForwardEnable; }
            set
            {
                if (value == mFastForwardEnable) return;

                mFastForwardEnable = value;
                OnPropertyChanged("FastForwardEnable");
            }
        }

        public bool FasterForwardEnable
        {
            get { return mFasterForwardEnable; }
            set
            {
                if (value == mFasterForwardEnable) return;

                mFasterForwardEnable = value;
                OnPropertyChanged("FasterForwardEnable");
            }
        }

        //If loop is checked, video will repeat
        public bool IsVideoLoop
        {
            get { return mIsVideoLoop; }
            set
            {
                if (value == mIsVideoLoop) return;

                mIsVideoLoop = value;
                OnPropertyChanged("IsVideoLoop");
            }
        }

        public bool EnableVideo
        {
            get { return mEnableVideo; }
            set
            {
                if (value == mEnableVideo) return;

                mEnableVideo = value;
                OnPropertyChanged("EnableVideo");
            }
        }

        public bool ShowLimitVideoPreview
        {
            get { return mShowLimitVideoPreview; }
            set
            {
                if (value == mShowLimitVideoPreview) return;

                // The backing field is updated first, then SetRestoreVideoLimited sends the new
                // limit to the client, and only after that does PropertyChanged fire, so bindings
                // see the new value after the client call has been made.
                mShowLimitVideoPreview = value;

                // set video limit
                SetRestoreVideoLimited(value);

                OnPropertyChanged("ShowLimitVideoPreview");
            }
        }

        public bool ShowLimitAvatarPreview
        {
            get { return mShowLimitAvatarPreview; }
            set
            {
                if (value == mShowLimitAvatarPreview) return;

                mShowLimitAvatarPreview = value;
                OnPropertyChanged("ShowLimitAvatarPreview");
            }
        }

        public bool ShowLimitTimeCounter
        {
            get { return mShowLimitTimeCounter; }
            set
            {
                if (value == mShowLimitTimeCounter) return;

                mShowLimitTimeCounter = value;
                OnPropertyChanged("ShowLimitTimeCounter");
            }
        }

        public bool IsAvatarLimited
        {
            get { return mIsAvatarLimited; }
            set
            {
                if (value == mIsAvatarLimited) return;

                mIsAvatarLimited = value;
                OnPropertyChanged("IsAvatarLimited");
            }
        }

        /// <summary>
        /// Unlike most properties here, assigning the same VideoInfo again still raises
        /// PropertyChanged.
        /// </summary>
        public VideoInfo YouTubeVideoInfo
        {
            get { return mYouTubeVideoInfo; }
            set
            {
                mYouTubeVideoInfo = value;
                OnPropertyChanged("YouTubeVideoInfo");
            }
        }           

        public bool IsShowVideoCollection
        {
            get { return mIsShowVideoCollection; }
            set
            {
                if (value == mIsShowVideoCollection) return;

                mIsShowVideoCollection = value;
                OnPropertyChanged("IsShowVideoCollection");
            }
        }


        // Call SetVideoMode to Control PanelManage 
        private void SetVideoMode(bool enable, VideoStatus videoStatus, double position, bool loop)
        {
            // Sends the enable flag, play status, start position and loop flag in one call; the
            // calls in this file pass position 0.0 except PlayVideo's restore path, which passes
            // Settings.Default.VideoPosition.
            ErrorHandledClientCall(() => client.SetVideoMode(enable, videoStatus, position, loop));
        }

        /// <summary>
        /// Forwards timerInit to the client inside the same error wrapper.
        /// </summary>
        private void SetVideoBackgroundTimer(int timerInit)
        {
            ErrorHandledClientCall(() => client.SetVideoBackgroundTimer(timerInit));
        }

        /// <summary>
        /// Sends the URI as UTF-8 bytes and returns whether the client accepted it; a null URI is
        /// sent as an empty byte array, and ret stays false if the wrapped call never assigns it.
        /// PlayVideo and TryPlayVideoAfterError branch on this result.
        /// </summary>
        private bool SetVideoBackground(string uri)
        {
            var ret = false;

            ErrorHandledClientCall(() =>
            {
                ret = (uri != null) ?
                    client.SetBackgroundVideo(Encoding.UTF8.GetBytes(uri)) :
                    client.SetBackgroundVideo(Encoding.UTF8.GetBytes(""));
            });

            return ret;
        }

        private void SetEnableRestoreVideobackground(bool enable)
        {
            ErrorHandledClientCall(() => client.SetEnableRestoreVideobackground(enable));
        }

        /// <summary>
        /// Called from the ShowLimitVideoPreview setter each time that flag really changes.
        /// </summary>
        private void SetRestoreVideoLimited(bool isVideoLimited)
        {
            ErrorHandledClientCall(() => client.SetRestoreVideoLimited(isVideoLimited));
        }

        /// <summary>
        /// PlayVideo reads this together with mIsInitRestoreVideoBackground to decide whether to
        /// resume at the saved position.
        /// </summary>
        private bool GetEnableRestoreVideobackground()
        {
            var ret = false;
            ErrorHandledClientCall(() => ret = client.GetEnableRestoreVideobackground());

            return ret;
        }

        /// <summary>
        /// Starts from NONE, so in PlayVideo's fallback an unanswered query counts as not playing
        /// and leads on to the previous-video or stop branch.
        /// </summary>
        private VideoStatus GetVideoStatus()
        {
            var ret = VideoStatus.NONE;
            ErrorHandledClientCall(() => ret = client.GetVideoStatus());

            return ret;
        }

        /// <summary>
        /// The restore getters below follow the same pattern: a local default (false, 0.0 or an
        /// empty string) is captured by the lambda and returned as is unless the client call
        /// assigns it.
        /// </summary>
        private bool GetRestoreVideoLoop()
        {
            var isLoop = false;
            ErrorHandledClientCall(() => isLoop = client.GetRestoreVideoLoop());

            return isLoop;
        }

        private void SetRestoreVideoLoop(bool enable)
        {
            ErrorHandledClientCall(() => client.SetRestoreVideoLoop(enable));
        }

        private double GetRestoreVideoPosition()
        {
            var vPosition = 0.0;
            ErrorHandledClientCall(() => vPosition = client.GetRestoreVideoPosition());

            return vPosition;
        }

        private string GetRestoreVideoUri()
        {
            var vUri = "";
            ErrorHandledClientCall(() => vUri = client.GetRestoreVideoUri());

            return vUri;
        }

        private void SetRestoreVideoUri(string uri)
        {
            ErrorHandledClientCall(() => client.SetRestoreVideoUri(uri));
        }

        private bool GetLastVideoIsStop()
        {
            var vLastVideoIsStop = false;
            ErrorHandledClientCall(() => vLastVideoIsStop = client.GetLastVideoIsStop());

            return vLastVideoIsStop;
        }

        /// <summary>
        /// Creates a fresh one-second DispatcherTimer wired to timer_Tick and zeroes its counter;
        /// PlayVideo and DeselectVideo call Start and Stop on mTimer, so this must run before them.
        /// The counter label is reset to a placeholder on the UI thread through Dispatcher.Invoke.
        /// </summary>
        private void InitTimer()
        {
            mTimer = new DispatcherTimer();
            mTimer.Interval = TimeSpan.FromSeconds(1);
            mTimer.Tick += timer_Tick;
            mTimerCounter = 0;

            ShowLimitTimeCounter = false;
            Dispatcher.Invoke(() => tbkLimitTimeCounter.Text = string.Format("{0}", "--:--"));

            // Without the ENTIRE_VIDEO premium feature both limit indicators are forced off;
            // ShowLimitTimeCounter is already false at this point, so only ShowLimitVideoPreview
            // can change, and if it does its setter also sends the limit to the client.
            if (!IsFeatureEnabled(PremiumFeatures.ENTIRE_VIDEO))
            {
                ShowLimitVideoPreview = ShowLimitTimeCounter = false;
            }
        }

        /// <summary>
        /// Pushes VideoUri to the client and, if it is accepted, marks the import successful,
        /// starts playback from zero or from the saved position and restarts the timer. If the
        /// client refuses the URI there are three cases: when the client already reports PLAY the
        /// UI just takes that state back; otherwise the upload is rolled back with
        /// CleanUploadedVideo and the video in mPrevVideoUri is played again, or, if there is none,
        /// playback is switched off entirely. isFirstImported makes the first entry of
        /// VideosCollection the current video.
        /// </summary>
        private void PlayVideo(bool isFirstImported)
        {
            GetVideoPosition();

            if (SetVideoBackground(VideoUri)) //preview video, only playing when import success , cannot import continue until this upload video finish 
            {
                IsImportVideoSuccess = true;
                // The chained assignment sets the fail flag first and then the success flag, so
                // both end false; if the success flag was set, its setter also empties
                // YouTubeChangeLink.
                IsGetYouTubeLinkSuccess = IsGetYouTubeLinkFail = false;
                IsShowVideoPreview = true;
                // The slider is a UI element, so it is enabled through Dispatcher.Invoke in case
                // PlayVideo runs off the UI thread.
                Dispatcher.Invoke(() => sldVideoPosition.IsEnabled = true);
                mVideoStatus = VideoStatus.PLAY;
                IsVideoPlaying = true;
                if (mLogger != null) mLogger.Log(Severity.INFO, "PlayVideo : true == SetVideoBackground(VideoUri) : mVideoStatus = VideoStatus.PLAY");

                // When first import video, position in 0.0
                if (mIsInitRestoreVideoBackground && GetEnableRestoreVideobackground())
                {
                    // Both conditions must hold for the saved position to be used; because &&
                    // short-circuits, GetEnableRestoreVideobackground asks the client only when
                    // mIsInitRestoreVideoBackground is true.
                    if (mLogger != null) mLogger.Log(Severity.INFO, "PlayVideo : true == SetVideoBackground(VideoUri) : SetVideoMode(true, mVideoStatus, CameraUI.Properties.Settings.Default.VideoPosition, IsVideoLoop)");
                    SetVideoMode(true, mVideoStatus, CameraUI.Properties.Settings.Default.VideoPosition, IsVideoLoop);
                }
                else
                {
                    if (mLogger != null) mLogger.Log(Severity.INFO, "PlayVideo : true == SetVideoBackground(VideoUri) : SetVideoMode(true, mVideoStatus, 0.0, IsVideoLoop)");
                    SetVideoMode(true, mVideoStatus, 0.0, IsVideoLoop);
                }

                // The counter is zeroed before Start so timer_Tick counts from the start of this
                // video.
                mTimerCounter = 0;
                mTimer.Start();

                // set thumbnail to a first default video image
                if (isFirstImported)
                {
                    // The selection change runs on the UI thread: the old current entry is
                    // unselected before the first collection entry becomes current. First() throws
                    // on an empty collection; the one call here that passes true comes after
                    // ImportVideo has reported success.
                    Dispatcher.Invoke(() =>
                    {
                        if (CurrVideo != null)
                        {
                            CurrVideo.Selected = false;
                        }
                        CurrVideo = VideosCollection.First();
                        CurrVideo.Selected = true;

                    });
                    // Index 0 matches the Insert(0, ...) that ImportVideo makes on both Settings
                    // lists.
                    Settings.Default.CurrentVideoIndex = 0;
                    Settings.Default.Save();
                }

                VideoControllerVisible = true;
                IsSelectedVideo = true;
            }
            else
            {
                // Fallback when the client rejects VideoUri: the client's current status decides
                // whether something is still playing.
                if (GetVideoStatus() == VideoStatus.PLAY) // play last video
                {
                    IsImportVideoSuccess = true;
                    IsGetYouTubeLinkSuccess = IsGetYouTubeLinkFail = false;
                    mVideoStatus = VideoStatus.PLAY;
                    IsVideoPlaying = true;
                    mTimerCounter = 0;
                    mTimer.Start();
                    if (mLogger != null) mLogger.Log(Severity.INFO, "PlayVideo : false == SetVideoBackground(VideoUri) : GetVideoStatus() == VideoStatus.PLAY");
                }
                else
                {
                    // play last video status
                    IsImportVideoSuccess = false;
                    // mPrevVideoUri is filled before an import starts or when a YouTube load is
                    // cancelled while a video plays; if it is set, that video and its thumbnail
                    // are pushed again from 0.0 with the position slider disabled.
                    if (!string.IsNullOrEmpty(mPrevVideoUri))
                    {
                        IsVideoPlaying = true;
                        Dispatcher.Invoke(() => sldVideoPosition.IsEnabled = false);
                        mVideoStatus = VideoStatus.PLAY;
                        VideoUri = mPrevVideoUri;
                        VideoThumbnailUri = mPrevVideoThumbnailUri;
                        SetVideoBackground(VideoUri);
                        SetVideoMode(true, mVideoStatus, 0.0, IsVideoLoop);

                        mTimerCounter = 0;
                        mTimer.Start();
                    }
                    else
                    {
                        // With no previous video to return to, playback is switched fully off, the
                        // timer stops and the controller is hidden.
                        IsVideoPlaying = false;
                        Dispatcher.Invoke(() => sldVideoPosition.IsEnabled = false);
                        mVideoStatus = VideoStatus.NONE;
                        SetVideoMode(false, mVideoStatus, 0.0, false);
                        mTimerCounter = 0;
                        mTimer.Stop();
                        VideoControllerVisible = false;
                        if (mLogger != null) mLogger.Log(Severity.INFO, "PlayVideo : false == SetVideoBackground(VideoUri) : SetVideoMode(false, VideoStatus.NONE, 0.0, false)");
                    }

                    // Runs in both sub-branches: the rejected upload's copied file, thumbnail
                    // entry and Settings records are removed, using the paths stored by the last
                    // ImportVideo.
                    CleanUploadedVideo(mUploadedVideoPath, mUploadedVideoThumbnail, mUploadedVideoSrcName);

                    // Hides the collection panel once the rollback leaves it empty.
                    if (VideosCollection.Count <= 0)
                    {
                        IsShowVideoCollection = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sends VideoUri again and, if the client accepts it, restores the given status from
        /// position 0.0; IsVideoPlaying becomes true only for PLAY, and any other status is shown
        /// as not playing. Nothing happens if the client refuses the URI.
        /// </summary>
        private void TryPlayVideoAfterError(VideoStatus videoStatus)
        {
            if (SetVideoBackground(VideoUri))
            {
                IsVideoPlaying = (videoStatus == VideoStatus.PLAY) ? true : false;
                if (mLogger != null) mLogger.Log(Severity.INFO, "TryPlayVideoAfterError");
                SetVideoMode(true, videoStatus, 0.0, IsVideoLoop);
            }
        }

        // When load youtube video progress, and user press cancel button, the progress must stop
        private void CancelLoadYoutubeVideo()
        {
            // Stored background state is removed before the token is checked, so this runs even
            // when no load is in progress.
            RemoveVideoBackgroundState();

            // After cancelling, the fallback for a later PlayVideo is chosen: the video playing
            // now becomes the previous one, otherwise the previous pair is emptied so PlayVideo
            // switches playback off instead.
            if (youtubeCancellationToken != null)
            {
                youtubeCancellationToken.Cancel();
                if (IsVideoPlaying)
                {
                    mPrevVideoUri = VideoUri;
                    mPrevVideoThumbnailUri = VideoThumbnailUri;
                }
                else
                {
                    mPrevVideoUri = string.Empty;
                    mPrevVideoThumbnailUri = string.Empty;
                }
            }
        }

        // When tab ChromaCam is released, restore video to current video status
        private void DeselectVideo()
        {
            // Switch to UI thread if we're not in it already
            if (!Dispatcher.CheckAccess())
            {
                // Re-enters itself on the UI thread and returns, so everything below runs on the
                // dispatcher thread.
                Dispatcher.Invoke(() => DeselectVideo());
                return;
            }

            // Need to do nothing
            if (CurrVideo == null && !mIsYoutubeVideo)
            {
                // With no selected video and no YouTube video, the client is switched out of video
                // mode only when no cancelled load is pending, no video is selected and
                // CheckWithoutVideoTabSelected returns true.
                if (youtubeCancellationToken == null || !youtubeCancellationToken.IsCancellationRequested)
                {
                    if (!IsSelectedVideo && CheckWithoutVideoTabSelected())
                    {
                        if (mLogger != null) mLogger.Log(Severity.INFO, "DeselectVideo : (CurrVideo == null && !mIsYoutubeVideo) || mIsInitRestoreVideoBackground : SetVideoMode(false, VideoStatus.NONE, 0.0, false)");
                        SetVideoMode(false, VideoStatus.NONE, 0.0, false);
                    }
                }
            }
            else
            {
                // A load token that has not been cancelled is only dropped here, and the current
                // video and UI state are left as they are; an absent or cancelled token leads to
                // the full reset below.
                if (youtubeCancellationToken != null && !youtubeCancellationToken.IsCancellationRequested)
                {
                    youtubeCancellationToken = null;
                }
                else
                {
                    // Full reset: every flag and URI goes back to its idle value, the current
                    // selection is cleared, the loop flag is turned off, the timer stops and the
                    // client leaves video mode, and then the stored background state is removed.
                    IsImportVideoSuccess = false;
                    IsShowImportVideoFailMsg = false;
                    IsGetYouTubeLinkSuccess = false;
                    IsGetYouTubeLinkFail = false;
                    IsVideoPlaying = false;
                    ShowLimitVideoPreview = ShowLimitAvatarPreview = false;
                    VideoControllerVisible = false;
                    mIsYoutubeVideo = false;
                    IsWaitingVideo = false;
                    IsSelectedVideo = IsVideoPlaying = ShowLimitVideoPreview = ShowLimitTimeCounter = IsShowVideoPreview = false;
                    YoutubeVideoDuration = 0.0;
                    VideoUri = VideoThumbnailUri = string.Empty;
                    if (CurrVideo != null)
                    {
                        CurrVideo.Selected = false;
                        CurrVideo = null;
                    }
                    mVideoStatus = VideoStatus.NONE;
                    IsVideoLoop = false;
                    mTimer.Stop();
                    SetVideoMode(false, VideoStatus.NONE, 0.0, false);

                    // after deselect : remove background video state
                    RemoveVideoBackgroundState();
                    if (mLogger != null) mLogger.Log(Severity.INFO, "DeselectVideo : SetVideoMode(false, VideoStatus.NONE, 0.0, false);");     
                }
            }
        }           

        /*
         * import local video
         */

        public double VideoImportPercentage
        {
            get { return mVideoImportPercentage; }
            set
            {
                // With no equality guard, every assignment updates the label and notifies.
                // Dispatcher.Invoke lets the import worker call this setter; at 100 or more the
                // cancel button is disabled, and the label shows the value truncated to an
                // integer, e.g. 99.7 is shown as "99 %". Null checks skip controls that are not
                // set.
                mVideoImportPercentage = value;
                this.Dispatcher.Invoke(() =>
                {
                    if (mVideoImportPercentage >= 100.0 && btnCancelImportVideo != null) btnCancelImportVideo.IsEnabled = false;
                    if (tblVideosPercentage != null) tblVideosPercentage.Text = string.Format("{0} %", (int)value);
                });
                OnPropertyChanged("VideoImportPercentage");
            }
        }

        // is importing video flag
        public bool ImportingVideo
        {
            // True from the moment a file is chosen until the worker completes; ImportVideo acts
            // on PAUSE and STOP only while it is true, and a duplicate name clears it early.
            get { return mImportingVideo; }
            set
            {
                mImportingVideo = value;
                OnPropertyChanged("ImportingVideo");
            }
        }

        public string VideoThumbnailUri
        {
            get { return mVideoThumbnailUri; }
            set
            {
                mVideoThumbnailUri = value;
                OnPropertyChanged("VideoThumbnailUri");
            }
        }

        /// <summary>
        /// The setter replaces the collection without raising PropertyChanged, unlike the other
        /// properties here.
        /// </summary>
        public ObservableCollection<ThemeButton> VideosCollection
        {
            get { return mVideosCollection; }
            set
            {
                mVideosCollection = value;
            }
        }

        // Upload video: copy to prepare new path, make a thumbnail and set images to UI
        private void ImportVideo(string path)
        {
            // Runs on the import BackgroundWorker thread. A null path returns at once; a path that
            // does not exist returns after the upload fields below are cleared.
            if (path == null)
            {
                return;
            }

            // Init import video info
            mUploadedVideoPath = "";
            mUploadedVideoThumbnail = "";
            mUploadedVideoSrcName = "";

            if (File.Exists(path))
            {
                string extension = Path.GetExtension(path);
                // A random name keeps copies of sources with the same name from colliding, and the
                // video and thumbnail share the random stem, e.g. clip.mp4 is stored as
                // abcd1234.xyz.mp4 with abcd1234.xyz.jpg beside it.
                string randomFileName = Path.GetRandomFileName();
                string realName = Path.GetFileName(path);

                // Paths are joined by string concatenation, not Path.Combine, so
                // CUSTOM_VIDEOS_SUB_PATH must carry its own separators.
                string dstPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                string destFile = dstPath + CUSTOM_VIDEOS_SUB_PATH + randomFileName + extension;
                string thumbnailFile = dstPath + CUSTOM_VIDEOS_SUB_PATH + randomFileName + ".jpg";

                // Duplicates are found by original file name in Settings.Default.CustomVideos, not
                // by content; a match shows an error dialog on the UI thread and stops before
                // anything is copied.
                if (Settings.Default.CustomVideos.Contains(realName)) // if exist file, error
                {
                    ImportingVideo = false;
                    Dispatcher.Invoke(() =>
                    {
                        ResourceManager resourceManager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                        ChromaCamMessageBox.Show(string.Format("{0}\r\n{1}: \"{2}\"", resourceManager.GetString("videobg_duplicated_upload_msg"), resourceManager.GetString("file_name"), realName), "", MessageBoxButton.OK, MessageBoxImage.Error);
                    });

                    IsImportVideoSuccess = false;
                    return;
                }

                // The true flag lets the copy overwrite any file already at destFile.
                File.Copy(path, destFile, true); //copy from path to destFile

                //Update percentage copy from custom selected path to milerel path recently 
                Dispatcher.Invoke(() =>
                {
                    // Progress jumps from 0 to 90 once the copy finishes; the completion handler
                    // sets the final 100.
                    VideoImportPercentage = 90;
                });

                // Recorded now so that a cancel from this point on can delete the copied file and
                // its Settings entries through CleanUploadedVideo.
                mUploadedVideoPath = destFile;
                mUploadedVideoSrcName = realName;

                // Check import video status before create thumbnail image
                if (ImportingVideo)
                {
                    // STOP from the cancel dialog ends the work before the thumbnail is made;
                    // PAUSE, set while the confirm dialog is open, blocks this thread in sleeps of
                    // TIME_WAIT_ENUMERATE until the user answers.
                    if (importVideoStatus == ImportStatus.STOP)
                    {
                        return;
                    }

                    while (importVideoStatus == ImportStatus.PAUSE)
                    {
                        Thread.Sleep(TIME_WAIT_ENUMERATE);
                    }
                }

                // The thumbnail goes next to the copied video under the same random stem; its path
                // is recorded right after so cleanup can remove it.
                CreateThumbnail(destFile, thumbnailFile); // create thumbnail in images
                mUploadedVideoThumbnail = thumbnailFile;

                // Check import video status after create thumbnail image
                if (ImportingVideo)
                {
                    // Same checkpoint after the thumbnail is made; here a STOP also marks the
                    // import as failed.
                    if (importVideoStatus == ImportStatus.STOP)
                    {
                        IsImportVideoSuccess = false;
                        return;
                    }

                    while (importVideoStatus == ImportStatus.PAUSE)
                    {
                        Thread.Sleep(TIME_WAIT_ENUMERATE);
                    }
                }

                // The URI pair switches to the new files before the preview is checked and is
                // restored from the previous values if the preview fails.
                VideoUri = destFile;
                VideoThumbnailUri = thumbnailFile;

                Dispatcher.Invoke(() =>
                {

                    // Any result other than SUCCESS deletes both new files and restores the
                    // previous URI pair; the return only leaves the lambda, which is also the end
                    // of ImportVideo.
                    if (DisplayImagePreview(thumbnailFile, true, 0, VideosCollection, SupportFeature.VIDEO) != ImageStatus.SUCCESS)
                    {
                        try
                        {
                            File.Delete(destFile);
                            File.Delete(thumbnailFile);
                        }
                        catch (Exception ex)
                        {
                            mLogger.Log(Severity.ERROR, "Fail to remove thumbnail and video file: " + ex.Message);
                        }

                        // recover
                        VideoUri = mPrevVideoUri;
                        VideoThumbnailUri = mPrevVideoThumbnailUri;

                        IsImportVideoSuccess = false;
                        return;
                    }

                    IsImportVideoSuccess = true;
                    IsShowVideoCollection = true;

                    // Loop is turned off for the new video, and the new entries go to index 0 of
                    // both Settings lists so that the thumbnail and the name stay at matching
                    // positions.
                    ShowLimitVideoPreview = IsVideoLoop = false;
                    Settings.Default.CustomVideoThumbnails.Insert(0, thumbnailFile);
                    Settings.Default.CustomVideos.Insert(0, realName);
                    Settings.Default.CurrentVideoIndex = 0;
                    Settings.Default.Save();
                });

            }
        }

        /// <summary>
        /// Setting STOP makes ImportVideo's checkpoints return, and CancelAsync sets
        /// CancellationPending so that DoWork flags the result as cancelled and the completion
        /// handler takes its cleanup branch; the button text changes to the "canceling" resource.
        /// </summary>
        private void CancelImportVideo()
        {
            btnCancelImportVideo.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("canceling");
            importVideoStatus = ImportStatus.STOP;
            if (importVideobgw != null)
            {
                importVideobgw.CancelAsync();
            }
        }

        /// <summary>
        /// During a running local import the worker is paused first, so it waits at its next
        /// checkpoint while the confirmation dialog is shown; Yes stops the import, No resumes it
        /// and restores the button. In every other case the click cancels a YouTube download and
        /// load and resets the progress.
        /// </summary>
        private void btnCancelImportVideo_Click(object sender, RoutedEventArgs e)
        {
            if (ImportingVideo && importVideoStatus == ImportStatus.RUNNING && importVideobgw != null && importVideobgw.IsBusy)
            {
                try
                {
                    importVideoStatus = ImportStatus.PAUSE;

                    Dispatcher.Invoke(() =>
                    {
                        btnCancelImportVideo.IsEnabled = false;

                        if (ChromaCamMessageBox.Show(this, new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("videobg_cancel_import_video_msg"), "ChromaCam", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == Forms.DialogResult.Yes)
                        {
                            CancelImportVideo();
                        }
                        else
                        {
                            importVideoStatus = ImportStatus.RUNNING;
                            btnCancelImportVideo.IsEnabled = true;
                            btnCancelImportVideo.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("Cancel");
                        }
                    });
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // If youtubedl download, it must cancel, else the thumbnail controller progress will still download video from youtube
                if (youtubedlDownloadCancellationToken != null)
                {
                    youtubedlDownloadCancellationToken.Cancel();
                }

                // CancelLoadYoutubeVideo decides the stored fallback video from whether a video is
                // playing.
                CancelLoadYoutubeVideo();
                ImportingVideo = false;
                VideoImportPercentage = 0.0;
            }
        }

        /// <summary>
        /// Undoes what ImportVideo recorded: deletes the copied file, removes the thumbnail from
        /// Settings and the first VideosCollection entry whose URL equals it, removes the original
        /// name from Settings, then resets CurrentVideoIndex to 0 and saves; an empty thumbnail
        /// path or name skips that part.
        /// </summary>
        private void CleanUploadedVideo(string uploadedVideoPath, string uploadedThumbnailPath, string originalVideoName)
        {
            // Remove uploaded video file
            DeleteVideoFile(uploadedVideoPath);

            // Remove thumbnail
            if (!string.IsNullOrEmpty(uploadedThumbnailPath))
            {
                // The index is found first and the entry removed after the loop, because removing
                // inside foreach would invalidate the enumerator.
                var removeIdx = -1;

                Settings.Default.CustomVideoThumbnails.Remove(uploadedThumbnailPath);
                foreach (var videobtnObj in VideosCollection)
                {
                    if (videobtnObj.URL.CompareTo(uploadedThumbnailPath) == 0)
                    {
                        removeIdx = VideosCollection.IndexOf(videobtnObj);
                        break;
                    }
                }
                if (removeIdx >= 0)
                {
                    VideosCollection.RemoveAt(removeIdx);
                }
            }

            // Remove uploaded video
            if (!string.IsNullOrEmpty(originalVideoName))
            {
                Settings.Default.CustomVideos.Remove(originalVideoName);
            }

            Settings.Default.CurrentVideoIndex = 0;
            Settings.Default.Save();
        }

        // Event when button Add video from local clicked
        private void btnUploadVideo_Click(object sender, RoutedEventArgs e)
        {
            // Accepts .mp4 or .avi files, then runs the import on a new BackgroundWorker that
            // supports cancellation; progress is reset to 0 and the status to RUNNING before the
            // worker starts.
            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
            fileDialog.Filter = "Videos (*.mp4, *.avi)|*.mp4;*.avi";

            if (fileDialog.ShowDialog() == true)
            {
                ImportingVideo = true;
                VideoImportPercentage = 0.0;
                importVideoStatus = ImportStatus.RUNNING;
                importVideobgw = new BackgroundWorker();
                importVideobgw.WorkerSupportsCancellation = true;

                importVideobgw.DoWork += (object s, DoWorkEventArgs args) =>
                {
                    // The current video is saved as the fallback before importing, so PlayVideo
                    // and ImportVideo can return to it if the new file fails.
                    mPrevVideoUri = VideoUri;
                    mPrevVideoThumbnailUri = VideoThumbnailUri;

                    ImportVideo(fileDialog.FileName);

                    // Keeps the worker running while the cancel dialog still holds the import
                    // paused, so the CancellationPending check below sees the user's answer.
                    while (importVideoStatus == ImportStatus.PAUSE)
                    {
                        Thread.Sleep(TIME_WAIT_ENUMERATE);
                    }

                    // Cancel is flagged only after ImportVideo has returned; the completion
                    // handler then cleans up whatever was copied.
                    if (importVideobgw.CancellationPending == true)
                    {
                        args.Cancel = true;
                    }
                };

                importVideobgw.RunWorkerCompleted += (object obj, RunWorkerCompletedEventArgs ew) =>
                {
                    // Resetting to IDLE stops further pause and stop handling for this import,
                    // whatever the outcome.
                    importVideoStatus = ImportStatus.IDLE;

                    // An exception thrown during the work is logged here.
                    if (ew.Error != null)
                    {
                        if (mLogger != null)
                        {
                            mLogger.Log(Severity.ERROR, "Video background import error: " + ew.Error);
                        }
                    }
                    else if (ew.Cancelled == true)
                    {
                        // Cancelled import: the partial copy and its records are removed.
                        CleanUploadedVideo(mUploadedVideoPath, mUploadedVideoThumbnail, mUploadedVideoSrcName);
                        IsImportVideoSuccess = false;

                        // Set Show Video list if some video is imported successfully.
                        if (VideosCollection.Count <= 0)
                        {
                            IsShowVideoCollection = false;
                        }
                    }
                    else
                    {
                        // Completing the progress display also disables the cancel button through
                        // the percentage setter.
                        VideoImportPercentage = 100.0;
                        if (IsImportVideoSuccess)
                        {
                            // isVideoSelecting stays true while the current selection is cleared
                            // and the new video is played, and is reset afterwards.
                            isVideoSelecting = true;

                            DeselectCurrent();

                            Dispatcher.Invoke(() =>
                            {
                                // PlayVideo can set IsImportVideoSuccess back to false when the
                                // client refuses the file, and the check below tells the two cases
                                // apart.
                                PlayVideo(true);

                                if (IsImportVideoSuccess)
                                {
                                    YoutubeVideoDuration = 0.0;
                                    IsShowImportVideoFailMsg = false;

                                    // POST Metric upload video
                                    (System.Windows.Application.Current as App).PostMetric("ChromaCam upload video");
                                }
                                else
                                {
                                    // with  playing only, continue play last video
                                    IsShowVideoPreview = false;
                                    IsShowImportVideoFailMsg = true;
                                }
                            });

                            isVideoSelecting = false;

                            if (mLogger != null)
                            {
                                mLogger.Log(Severity.INFO, "Upload video from path: " + fileDialog.FileName);
                            }
                        }
                    }

                    // Reached for every outcome: clearing the importing flag and dropping the
                    // worker reference make a later cancel click take the YouTube branch, and the
                    // button is re-enabled with its normal text.
                    ImportingVideo = false;
                    importVideobgw = null;

                    Dispatcher.Invoke(() =>
                    {
                        btnCancelImportVideo.IsEnabled = true;
                        btnCancelImportVideo.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("Cancel");
                    });
                };

                // Starts the work in the background; the click handler returns at once.
                importVideobgw.RunWorkerAsync();
            }
        }

        
    }
}
