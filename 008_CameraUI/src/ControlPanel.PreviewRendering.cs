/*
 * Drives the camera preview and snapshot displays and builds the thumbnail buttons shown in the
 * theme, video, filter, splash and avatar lists. Enabling preview or snapshot starts a background
 * loop that polls a frame handler at the current frame rate. Each pass publishes either a WPF
 * bitmap or, when DirectX rendering is active, a pinned frame pointer that a D3DImage scene
 * redraws on CompositionTarget.Rendering. The _frameToSkip counters make each loop show
 * _initPreviewBitmap for a number of frames before live output. Disabling clears the loop flag,
 * joins the thread, shows a paused image and keeps retrying Connect on a separate thread, while
 * the message helpers re-post themselves onto the dispatcher before touching UI.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Text;
using System.Windows.Threading;
using System.Web.Script.Serialization;
using System.Reflection;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using Thrift.Transport;
using Thrift.Protocol;
using ElroRia;
using PsyLandmarksDisplayHelper;
using D3DRenderHelper;
using psy;
using System.Collections.ObjectModel;
using System.Windows.Resources;
using System.Management;
using NetworkHandler;
using RestSharp;
using CameraUI.Properties;
using QlmLicenseLib;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System.Resources;
using System.Net.Http;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using UeFeedback;
using System.Web;
using System.Windows.Forms;
using Xceed.Wpf.Toolkit;
using Newtonsoft.Json;
using UIResources;
using System.Windows.Shell;
using System.Windows.Media.Animation;
using System.Resources;
using System.Text;
using System.Runtime.CompilerServices;
using Application = System.Windows.Application;
using System.ServiceProcess; 
using YoutubeExplode;
using YoutubeExplode.Videos.Streams;
using Downloader;
using System.Buffers;
using System.Security.AccessControl;

namespace CameraUI
{
    public partial class ControlPanel : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Starts or stops the preview loop. The enable branch only acts when no loop thread is
        /// alive, so repeated calls do not spawn a second poller, while the disable branch runs
        /// even if nothing was started.
        /// </summary>
        void UpdatePreview(bool enable)
        {
            if(enable)
            {
                if (_updatePreviewWindows == null || !_updatePreviewWindows.IsAlive)
                {
                    // Handler initialization happens once; later enables reuse the already
                    // initialized handler.
                    if (!_previewHandler.IsInitialized())
                    {
                        _previewHandler.Initialize();
                    }
                    // DirectX setup runs before the thread starts, so the loop's first pass
                    // already sees the final _DXInit value and picks the DirectX or bitmap path
                    // from it.
                    InitDirectx();
                    _previewHandler.StartPreview();
                    _updatePreviewWindows = new Thread(UpdatePreviewWindows);
                    // The flag must be true before Start, otherwise the loop's while test could
                    // fail on its first check and the thread would exit at once.
                    _needUpdatePreviewWindows = true;
                    // Arms the countdown so the first frames show _initPreviewBitmap instead of
                    // whatever the handler returns right after starting.
                    _frameToSkip = EFFECT_FADE_TIMER_FAST;
                    _updatePreviewWindows.Start();
                    Connect();
                    wasCameraOpened = true;
                }
            }
            else
            {
                // Stopping the handler and clearing the flag lets the loop leave its while at the
                // next check; Join then blocks until that happens, which can take up to one sleep
                // interval plus one frame pass, so no late loop pass can overwrite the paused
                // image set below.
                _previewHandler.StopPreview();
                _needUpdatePreviewWindows = false;
                // Zero means no placeholder countdown, so the next enable must re-arm it, which it
                // does.
                _frameToSkip = 0;
                if (_updatePreviewWindows != null && _updatePreviewWindows.IsAlive)
                {
                    _updatePreviewWindows.Join();
                }                
                var pauseBitmapThumnail = new BitmapImage(
                    new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/Preview_Off.png"));


                // Rotating 180 degrees and then mirroring horizontally with a scale of -1 on X
                // nets a vertical flip: a pixel at (x, y) moves to (w-x, h-y) after the rotation
                // and back to (x, h-y) after the mirror.
                TransformedBitmap transformedPausedBm = new TransformedBitmap();
                transformedPausedBm.BeginInit();
                    transformedPausedBm.Source = pauseBitmapThumnail;
                    RotateTransform rotation = new RotateTransform(180f);
                    transformedPausedBm.Transform = rotation;
                transformedPausedBm.EndInit();

                TransformedBitmap transformedPausedBmFlipped = new TransformedBitmap();
                transformedPausedBmFlipped.BeginInit();
                    transformedPausedBmFlipped.Source = transformedPausedBm;
                    ScaleTransform flip = new ScaleTransform(-1, 1);
                    transformedPausedBmFlipped.Transform = flip;
                transformedPausedBmFlipped.EndInit();

                // The bitmap path shows DisplayedImage, while the DirectX path has UserImage
                // pointing at the D3DImage, which is why UserImage.Source is swapped again below.
                DisplayedImage = transformedPausedBmFlipped;
                
                //pause
                if (_DXInit)
                {
                    // Cleared synchronously so the loop and InitDirectx treat DirectX as off right
                    // away, while the scene teardown is queued onto the UI thread, where the
                    // D3DImage and CompositionTarget must be touched.
                    _DXInit = false;
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        // _scene is zero when StopRenderingScene already ran, for example after a
                        // front-buffer loss, so the release is not repeated.
                        if (_scene != IntPtr.Zero)
                        {
                            StopRenderingScene();
                        }
                        if (_di != null)
                        {
                            // Removing with a new delegate instance works because delegate
                            // equality compares the target and the method.
                            _di.IsFrontBufferAvailableChanged -= new DependencyPropertyChangedEventHandler(OnIsFrontBufferAvailableChanged);
                        }
                        UserImage.Source = DisplayedImage;
                    }));
                }
                // Connect reports success as a bool; this thread calls it until the first true,
                // sleeping VIDEO_SEEK_DELAY milliseconds between attempts, so the caller is never
                // blocked by reconnecting.
                Thread retryConnect = new Thread(() =>
                {
                    while (Connect() == false)
                    {
                        Thread.Sleep(VIDEO_SEEK_DELAY);
                    }
                });
                retryConnect.Start();
            }
        }
        
        /// <summary>
        /// Decides whether to use D3DImage rendering from the UeRender setting: "ForceWpf" turns it
        /// off, "ForceDirectX" tries it regardless of hardware, and any other value tries it only
        /// on render tier 2. In both trying cases an already initialized scene is kept.
        /// </summary>
        void InitDirectx()
        {
            switch (Settings.Default.UeRender)
            {
                case "ForceWpf":
                    _DXInit = false;
                    break;
                case "ForceDirectX":
                    if (!_DXInit)
                    {
                        // Sets the OnRendering throttle before the scene starts receiving
                        // Rendering events.
                        DirtyRectRefreshTime = 67;
                        _DXInit = InitDirectXRendering();
                    }
                    break;
                default:
                    // RenderCapability.Tier keeps the tier in its high word, so shifting by 16
                    // yields 0, 1 or 2; only 2, full hardware acceleration, qualifies here.
                    if (!(System.Windows.Media.RenderCapability.Tier >> 16 == 2) || _DXInit)
                        break;
                    DirtyRectRefreshTime = 67;
                    _DXInit = InitDirectXRendering();
                    break;
            }
        }
        /// <summary>
        /// Body of the preview thread: each pass renders one frame, reconnects if needed and sleeps
        /// for one frame period. The render path is chosen again on every pass, so a changed
        /// UeRender setting or a lost DirectX scene (_DXInit false) falls back to bitmaps without
        /// restarting the thread.
        /// </summary>
        void UpdatePreviewWindows()
        {
            var app = Application.Current;
            while (_needUpdatePreviewWindows)
            {
                switch (Settings.Default.UeRender)
                {
                    case "ForceWpf":
                        DisplayedImageBitmap();
                        break;
                    case "ForceDirectX":
                        if (_DXInit)
                        {
                            DisplayedImageDirectx();
                        }
                        else
                        {
                            DisplayedImageBitmap();
                        }
                        break;
                    default:
                        if (System.Windows.Media.RenderCapability.Tier >> 16 == 2 && _DXInit)
                        {
                            DisplayedImageDirectx();
                        }
                        else
                        {
                            DisplayedImageBitmap();
                        }
                        break;
                }

                // isConnected is checked on every pass, so a dropped connection is retried at
                // frame rate for as long as the loop runs.
                if (!isConnected)
                {
                    Connect();
                }
                // The sleep is a full frame period and does not subtract the time spent rendering;
                // if ONE_SECOND_IN_MS is 1000 and _realFrameFPS is 30, integer division gives 33
                // ms per pass on top of the work.
                Thread.Sleep(ONE_SECOND_IN_MS / _realFrameFPS);
            }
        }
        /// <summary>
        /// Publishes the latest preview frame as a bitmap, or _initPreviewBitmap while no frame is
        /// available or the countdown runs. The countdown drops by one per call whether or not a
        /// frame arrived, and a negative count is never decremented, so it keeps the placeholder
        /// up.
        /// </summary>
        private void DisplayedImageBitmap()
        {
            var tempImage = _previewHandler.GetFrame();
            if (tempImage == null || _frameToSkip != 0)
            {
                tempImage = _initPreviewBitmap;
                if (_frameToSkip > 0)
                {
                    _frameToSkip -= 1;
                }
            }
            DisplayedImage = tempImage;
        }
        /// <summary>
        /// Snapshot counterpart of DisplayedImageBitmap. Here the countdown only drops when a real
        /// frame was returned, so null frames do not use up the placeholder period.
        /// </summary>
        private void DisplayedSnapshotImageBitmap()
        {
            var tempImage = _snapshotHandler.GetFrame();
            if (tempImage == null || _snapshotFrameToSkip != 0)
            {
                if (tempImage != null && _snapshotFrameToSkip > 0)
                {
                    _snapshotFrameToSkip -= 1;
                }
                tempImage = _initPreviewBitmap;
            }
            SnapshotDisplayedImage = tempImage;
        }
        /// <summary>
        /// One DirectX step: refreshes the frame rate, runs the placeholder countdown, and only
        /// once it is over hands the frame's pixel address to DisplayedImageRawPtr.
        /// </summary>
        private void DisplayedImageDirectx()
        {
            var frame = _previewHandler.GetFramePtr();
            // A zero fps from the handler is ignored, so _realFrameFPS, which both loops divide
            // by, is not set to zero here.
            if (_realFrameFPS != frame.fps && frame.fps != 0)
            {
                _realFrameFPS = frame.fps;
            }

            // A zero-height frame carries no image, so the countdown is re-armed and the
            // placeholder stays up until real frames have arrived for the whole countdown.
            if (frame.frameHeight == 0)
            {
                _frameToSkip = EFFECT_FADE_TIMER_FAST;
            }

            // Example with a countdown of 3: the first two calls decrement to 2 and 1 and show
            // _initPreviewBitmap, the third reaches 0 and switches UserImage to the D3DImage, and
            // only from the fourth call on are frame pointers published. The return keeps frame
            // data from being pushed during the countdown.
            if (_frameToSkip != 0)
            {

                if (_frameToSkip > 0)
                {
                    _frameToSkip -= 1;
                }
                if (_frameToSkip == 0)
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        UserImage.Source = _di;
                    }));

                }
                else
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        UserImage.Source = _initPreviewBitmap;
                    }));
                }
                return;
            }

            // Only ARGB32 frames are handed over; other media types leave the last published
            // pointer and size unchanged.
            if (frame.mediaType == PreviewHandler.MediaType.ARGB32)
            {
                // The byte array is pinned just long enough to read its address. Width and height
                // are assigned before DisplayedImageRawPtr, so they already describe this frame
                // when that property's setter runs.
                var handle = GCHandle.Alloc(frame.frameData, GCHandleType.Pinned);
                IntPtr ptr = handle.AddrOfPinnedObject();
                _frameWidth = frame.frameWidth;
                _frameHeight = frame.frameHeight;
                DisplayedImageRawPtr = ptr.ToInt64();
                handle.Free();
            }
        }
        /// <summary>
        /// Snapshot loop: like the preview loop but always bitmap-based, and it subtracts the time
        /// spent fetching the frame from the sleep to hold the frame rate.
        /// </summary>
        void UpdateSnapshotWindows()
        {
            var app = Application.Current;
            // One stopwatch is reused: Start and Stop bracket the frame fetch, then Reset makes
            // the next pass measure from zero.
            var stopWatch = new Stopwatch();
            while (_needUpdateSnapshotWindows)
            {
                stopWatch.Start();
                DisplayedSnapshotImageBitmap();
                stopWatch.Stop();
                var elapsedTime = (int)stopWatch.ElapsedMilliseconds;
                stopWatch.Reset();
                if (!isConnected)
                {
                    Connect();
                }
                // Math.Max keeps the argument non-negative, since Thread.Sleep rejects negative
                // values other than -1; a 33 ms period with 40 ms of work sleeps 0 and the next
                // pass starts at once.
                Thread.Sleep(Math.Max(0, ONE_SECOND_IN_MS / _realFrameFPS - elapsedTime));
            }
        }
        /// <summary>
        /// Starts or stops the snapshot loop in the same order as UpdatePreview but without DirectX
        /// setup; on disable it shows _initPreviewBitmap instead of a paused image.
        /// </summary>
        void UpdateSnapshot(bool enable)
        {
            if (enable)
            {
                if (_updateSnapshotWindows == null || !_updateSnapshotWindows.IsAlive)
                {
                    if (!_snapshotHandler.IsInitialized())
                    {
                        _snapshotHandler.Initialize();
                    }
                    _snapshotHandler.StartSnapshot();
                    _updateSnapshotWindows = new Thread(UpdateSnapshotWindows);
                    _needUpdateSnapshotWindows = true;
                    // Armed before the thread starts, so the first real snapshot frames are
                    // replaced by the placeholder.
                    _snapshotFrameToSkip = EFFECT_FADE_TIMER_FAST;
                    _updateSnapshotWindows.Start();
                    Connect();
                    wasCameraOpened = true;
                }
            }
            else
            {
                _snapshotHandler.StopSnapshot();
                _needUpdateSnapshotWindows = false;
                _snapshotFrameToSkip = 0;
                // Joining before the placeholder is assigned ensures a final loop pass cannot
                // overwrite it.
                if (_updateSnapshotWindows != null && _updateSnapshotWindows.IsAlive)
                {
                    _updateSnapshotWindows.Join();
                }
                SnapshotDisplayedImage = _initPreviewBitmap;
                // Same background reconnect retry as in UpdatePreview.
                Thread retryConnect = new Thread(() =>
                {
                    while (Connect() == false)
                    {
                        Thread.Sleep(VIDEO_SEEK_DELAY);
                    }
                });
                retryConnect.Start();
            }
        }
        //if value < 15 => dirty rect is about 30 fps.
        //if value == 0 => dirty rect is about 60fps.
        //Note: 67 => dirty rect is about 15fps.
        public int DirtyRectRefreshTime
        {
            // OnRendering reads this as the minimum gap in milliseconds between redraws;
            // InitDirectx sets it to 67 before starting a scene.
            get;
            set;
        }
        #region For Directx
        /// <summary>
        /// Creates the D3DImage and renderer at preview size and starts the scene; the stopwatch
        /// created here drives the throttle in OnRendering. On failure each field it set is reset
        /// to null and the handler removed, so the caller gets false and InitDirectx can try again
        /// on a later enable.
        /// </summary>
        bool InitDirectXRendering()
        {
            _di = new D3DImage();
            _d3Render = new D3DVideoRender(_previewWidth, _previewHeight);

            stopWatch = new Stopwatch();
            stopWatch.Start();

            // Subscribed before BeginRenderingScene so a front-buffer change right after creation
            // is already handled.
            _di.IsFrontBufferAvailableChanged += new DependencyPropertyChangedEventHandler(OnIsFrontBufferAvailableChanged);
            if (!BeginRenderingScene(_previewWidth, _previewHeight))
            {
                _d3Render = null;
                stopWatch = null;
                // ... and unsubscribe ...
                _di.IsFrontBufferAvailableChanged -= new DependencyPropertyChangedEventHandler(OnIsFrontBufferAvailableChanged);
                _di = null;
                return false;
            }

            return true;
        }
        /// <summary>
        /// D3DImage raises this when its front buffer becomes unavailable or returns. _DXInit
        /// follows the outcome, so the preview loop falls back to bitmaps while the scene is
        /// stopped.
        /// </summary>
        void OnIsFrontBufferAvailableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_di.IsFrontBufferAvailable)
            {
                // If the front buffer is available, then we should start rendering
                // to the scene.
                _DXInit = BeginRenderingScene(_previewWidth, _previewWidth);
            }
            else
            {
                // If the front buffer is no longer available, then we should stop
                // rendering (if we were previously).
                StopRenderingScene();
                _DXInit = false;
            }
        }
        /// <summary>
        /// Returns false before subscribing anything when the front buffer is unavailable or
        /// InitScene yields a null surface. On success it binds the surface and adds one
        /// OnRendering subscription, which StopRenderingScene removes.
        /// </summary>
        bool BeginRenderingScene(int cameraWidth, int cameraHeight)
        {
            if (_di.IsFrontBufferAvailable == false)
                return false;
            // Attempt to initialize a D3D scene
            _scene = _d3Render.InitScene();

            if (_scene == IntPtr.Zero)
                return false;

            // D3DImage requires SetBackBuffer to be called between Lock and Unlock.
            _di.Lock();
            // Use the D3D scene as the back buffer for the D3DImage.
            _di.SetBackBuffer(D3DResourceType.IDirect3DSurface9, _scene);
            _di.Unlock();
            // We will also subscribe to the Rendering event from CompositionTarget
            // in order to accomplish rendering specific to D3DImage.
            CompositionTarget.Rendering += new EventHandler(OnRendering);

            return true;
        }
        /// <summary>
        /// Unsubscribes before releasing so OnRendering cannot render into a released scene;
        /// zeroing _scene makes later checks skip it.
        /// </summary>
        void StopRenderingScene()
        {
            CompositionTarget.Rendering -= new EventHandler(OnRendering);
            _d3Render.ReleaseScene();
            _scene = IntPtr.Zero;
        }
        /// <summary>
        /// Runs once per WPF composition frame on the UI thread and redraws only when more than
        /// DirtyRectRefreshTime ms passed since the last redraw; with 67 on a 60 Hz display that is
        /// at most every fourth or fifth composition frame.
        /// </summary>
        void OnRendering(object sender, EventArgs e)
        {
            if (stopWatch != null && stopWatch.ElapsedMilliseconds > DirtyRectRefreshTime)
            {
                // Locking before the availability check keeps the buffer from changing between the
                // test and the render; Unlock below runs whenever this Lock ran.
                _di.Lock();

                if (_di.IsFrontBufferAvailable && _scene != IntPtr.Zero)
                {
                    // Redraw scene
                    stopWatch.Reset();
                    // The interval is measured from the start of this redraw, not its end.
                    stopWatch.Start();

                    // The dirty rect uses the size RenderScene reports, so only that area,
                    // anchored at the top-left corner, is marked for refresh.
                    var rederedRect = (Size)_d3Render.RenderScene(0);

                    // Tell D3DImage the dirty rect that need to be refresh.
                    _di.AddDirtyRect(new Int32Rect(
                        0,
                        0,
                        (int)rederedRect.Width,
                        (int)rederedRect.Height));
                }

                _di.Unlock();
            }
        }

        #endregion

        #region Action
        /// <summary>
        /// Hides the main panel and shows the loading panel when the app enables it; calls from
        /// other threads are re-posted to the application dispatcher and return immediately.
        /// </summary>
        void DisableControlPanel()
        {
            App app = (App)Application.Current;
            if (!app.Dispatcher.CheckAccess())
            {
                app.Dispatcher.BeginInvoke(new Action(DisableControlPanel));
                return;
            }

            ShowMainPanel = false;
            if ((Application.Current as App).m_useLoadingScreen)
            {
                ShowLoadingPanel = true;
            }
        }
        /// <summary>
        /// Restores panel state from the client. Returns quietly when no App exists, otherwise
        /// marshals to the UI thread before reading or setting anything.
        /// </summary>
        void RestoreMainPanelComponents()
        {
            App app = (App)Application.Current;
            if (app == null)
                return;

            if (!app.Dispatcher.CheckAccess())
            {
                app.Dispatcher.BeginInvoke(new Action(RestoreMainPanelComponents));
                return;
            }

            Dispatcher.Invoke(new Action(() =>
            {
                ErrorHandledClientCall(() =>
                {
                    client.SetFps(Properties.Settings.Default.FPS1);  
                });
            }));

            // Defaults used if the client call does not assign them: background off, UE shown.
            bool filterShowingBackground = false;
            bool filterShowingUe = true;
            ErrorHandledClientCall(() =>
            {
                filterShowingBackground = client.GetShowBackground();
                filterShowingUe = client.GetShowUe();
            });


            // A filter already showing a background checks the toggle and disables the UE settings
            // to match.
            if (filterShowingBackground == true)
            {
                btnBackgroundToggle.IsChecked = true;
                DisableUeSettings();
            }
            if (filterShowingUe == false)
            {
                isShowUE = false;
            }
            // _setFPS is cleared before SetFps(_FPS) reapplies a stored rate; zero means no stored
            // rate to reapply.
            _setFPS = false;
            if (_FPS != 0)
            {
                SetFps(_FPS);
            }
        }
        #endregion
        /// <summary>
        /// Shows a localized error for a non-OK image status after marshalling to the UI thread.
        /// With a file name the message is the status text, a line break, the localized "file_name"
        /// label and just the file's name in quotes, so "C:\pics\a.png" shows as "a.png". The box
        /// only appears while the window is visible, but _curImageStatus is reset to OK either way.
        /// </summary>
        private void ShowDisplayMessage(ImageStatus sts, string fileName = "")
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowDisplayMessage(sts, fileName);
                }));
                return;
            }

            if (sts == ImageStatus.OK)
            {
                return;
            }
            if (fileName != "")
            {
                ErrorMsg = string.Format("{0}\r\n{1}: \"{2}\"", Infralution.Localization.Wpf.ResourceEnumConverter.ConvertToString(sts), new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("file_name"), Path.GetFileName(fileName));
            }
            else
            {
                ErrorMsg = Infralution.Localization.Wpf.ResourceEnumConverter.ConvertToString(sts);
            }
            
            if ( this.IsVisible)
                ChromaCamMessageBox.Show(ErrorMsg, "", MessageBoxButton.OK, MessageBoxImage.Error);

            _curImageStatus = ImageStatus.OK;
        }

        /// <summary>
        /// Builds the "camera not available" message with the selected camera's name, left empty
        /// when nothing is selected, and appends the process holding the camera when one is given.
        /// isShowingCameraErrorMsg stays true from before ShowUnique until it returns.
        /// </summary>
        private void ShowCameraErrorMessage(string processName = "")
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowCameraErrorMessage(processName);
                }));
                return;
            }
            isShowingCameraErrorMsg = true;

            ResourceManager resources = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            if (resources == null)
                return;
            string selectedCameraName = "";
            if (this.cboCameras.SelectedIndex >= 0)
                selectedCameraName = this.cboCameras.Items.GetItemAt(this.cboCameras.SelectedIndex).ToString();
            ErrorMsg = string.Format(resources.GetString("camera_not_available_msg2"), selectedCameraName);

            if (processName != "")
            {
                var processNameExtracted = Path.GetFileName(processName);
                // svchost.exe is the shared Windows service host and does not say which app holds
                // the camera, so it is not named.
                if (processNameExtracted != "svchost.exe")
                {
                    var processNameMsg = string.Format(resources.GetString("camera_used_by"), processNameExtracted);
                    ErrorMsg += "\n\r";
                    ErrorMsg += processNameMsg;
                }
                
            }

            ChromaCamMessageBox.ShowUnique(ErrorMsg, resources.GetString("camera_not_available_title"), MessageBoxButton.OK, MessageBoxImage.Hand);
            isShowingCameraErrorMsg = false;
        }

        /// <summary>
        /// Marshals to the UI thread and shows the single-instance OBS message box.
        /// </summary>
        private void ShowObsMessage()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowObsMessage();
                }));
                return;
            }

            ChromaCamObsMessageBox.ShowUnique();
        }

        /// <summary>
        /// Raises the transparent-background warning at most once while it is active: skipped when
        /// the user opted out or IsTransparentBackgroundNotSupport is already set. The text is
        /// filled in before the flag is raised.
        /// </summary>
        private void ShowTransparentWarningMessage(string appName)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowTransparentWarningMessage(appName);
                }));
                return;
            }
                        
            if (Settings.Default.IsDontAskNotSupportTranparentAgain)
            {
                return;
            }
            if (IsTransparentBackgroundNotSupport)
            {
                return;
            }

            UpdateTransparentWarningMessageText(appName);
            IsTransparentBackgroundNotSupport = true;
        }

        /// <summary>
        /// Fills both warning strings; the app name prefixes the message unless it is empty or
        /// contains "svchost", in which case the generic "cannot detect app" text is used.
        /// </summary>
        private void UpdateTransparentWarningMessageText(string appName )
        {
            ResourceManager resources = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            ClickHereToLearnMore = resources.GetString("warning_transparent_s2");
            if (!string.IsNullOrEmpty(appName) && !appName.Contains("svchost"))
            {
                TransparentBackgroundNotSupportMessage = appName + " " + resources.GetString("warning_transparent_s1");
            }
            else
            {
                TransparentBackgroundNotSupportMessage = resources.GetString("transparent_cannot_detect_app");
            }
        }

        /// <summary>
        /// Marshals to the UI thread and closes the single-instance camera message box.
        /// </summary>
        private void CloseCameraErrorMessage()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CloseCameraErrorMessage();
                }));
                return;
            }

            ChromaCamMessageBox.CloseUnique();
        }

        void CloseMessageClick(object sender, RoutedEventArgs e)
        {
            HideDisplayMessage();
        }

        /// <summary>
        /// Resets the image status and collapses ErrorGrid on the UI thread; the close button's
        /// click handler routes here.
        /// </summary>
        void HideDisplayMessage()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    HideDisplayMessage();
                }));
                return;
            }

            _curImageStatus = ImageStatus.OK;
            ErrorGrid.Visibility = Visibility.Collapsed;
        }
        
        /// <summary>
        /// Inserts the "add theme" tile at insertIndex when its image loads, otherwise shows the
        /// status message and returns false. Freezing the loaded bitmap makes it immutable and
        /// usable from any thread.
        /// </summary>
        bool InitAddThemeButton(string path, ObservableCollection<ThemeButton> collection, int insertIndex)
        {
            BitmapImage bmThumbnail = new BitmapImage();
           
            ImageStatus status = GetImageStatus(path, ref bmThumbnail, collection, false, false);
            if (status == ImageStatus.OK)
            {
                ThemeButton Thumbnail = new ThemeButton();

                bmThumbnail.Freeze();
                Thumbnail.Thumbnail = bmThumbnail;
                Thumbnail.Margin = _themeButtonMargin;
                Thumbnail.MouseLeftButtonDown += new MouseButtonEventHandler(btnAddImage_Click);
                Thumbnail.URL = path;
                Thumbnail.Height = 80d;
                Thumbnail.Width = 130d;
                Thumbnail.EnableDelete = false;
                Thumbnail.Name = "btnAddTheme";
                Thumbnail.FreeItem = true;
                Thumbnail.IsLocked = false;

                collection.Insert(insertIndex, Thumbnail);
                return true;
            }
            else
            {
                ShowDisplayMessage(status);
                return false;
            }
        }
        /// <summary>
        /// Same as InitAddThemeButton for the snapshot tile, plus a tooltip and hint text taken
        /// from the localized resources.
        /// </summary>
        bool InitSnapshotButton(string path, ObservableCollection<ThemeButton> collection, int insertIndex)
        {
            BitmapImage bmThumbnail = new BitmapImage();

            ImageStatus status = GetImageStatus(path, ref bmThumbnail, collection, false, false);
            if (status == ImageStatus.OK)
            {
                ThemeButton Thumbnail = new ThemeButton();

                bmThumbnail.Freeze();
                Thumbnail.Thumbnail = bmThumbnail;
                Thumbnail.Margin = _themeButtonMargin;
                Thumbnail.MouseLeftButtonDown += new MouseButtonEventHandler(btnAddSnapshot_Click);
                Thumbnail.URL = path;
                Thumbnail.Height = 80d;
                Thumbnail.Width = 130d;
                Thumbnail.EnableDelete = false;
                Thumbnail.Name = "btnSnapshot";
                Thumbnail.FreeItem = true;
                Thumbnail.IsLocked = false;
                Thumbnail.HaveHint = true;

                ResourceManager resources = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                Thumbnail.ToolTip = resources.GetString("new_snapshot_btn_tooltip");
                Thumbnail.HintContent.Text = resources.GetString("new_snapshot_btn_hint");


                collection.Insert(insertIndex, Thumbnail);
                return true;
            }
            else
            {
                ShowDisplayMessage(status);
                return false;
            }
        }

        /// <summary>
        /// Loads a thumbnail from path and inserts a tile wired for the given feature. The
        /// collection argument, or mActiveCollection when it is null, is only passed to
        /// GetImageStatus; the destination list is fixed per feature. The status is returned as is
        /// and no message is shown here.
        /// </summary>
        private ImageStatus DisplayImagePreview(string path, bool enableDelete = true, int insertIndex = 5, 
            ObservableCollection<ThemeButton> collection = null, SupportFeature FeatureToImport = SupportFeature.THEMES, 
            UnsplashResult.UnsplashItem unsplashInfo = null)
        {
            if (collection == null)
            {
                collection = mActiveCollection;
            }
            // Splash screens are checked against SplashScreenCollection whatever collection was
            // passed.
            if (FeatureToImport == SupportFeature.SPLASH_SCREEN)
            {
                collection = SplashScreenCollection;
            }

            BitmapImage bmThumbnail = new BitmapImage();
            ImageStatus status = GetImageStatus(path, ref bmThumbnail, collection, false, false);
            if (status == ImageStatus.OK)
            {
                bmThumbnail.Freeze();
                ThemeButton Thumbnail = new ThemeButton();
                Thumbnail.Thumbnail = bmThumbnail;
                Thumbnail.Margin = _themeButtonMargin;
                Thumbnail.URL = path;
                Thumbnail.Height = 80d;
                Thumbnail.Width = 130d;
                // FreeItem follows IsPaidTheme(path); the splash branch overrides it to false.
                Thumbnail.FreeItem = !this.IsPaidTheme(path);
                Thumbnail.IsLocked = false;

                if (FeatureToImport == SupportFeature.THEMES)
                {
                    Thumbnail.MouseLeftButtonDown += new MouseButtonEventHandler(ThemeSelect_Click);
                    Thumbnail.DeleteButton.Click += new RoutedEventHandler(ThemeDelete_Click);
                    Thumbnail.EnableDelete = enableDelete;
                    
                    // insertIndex must lie between 0 and the list's count or Insert throws
                    // ArgumentOutOfRangeException; the default 5 assumes at least five entries.
                    ThemesCollection.Insert(insertIndex, Thumbnail);
                }
                else if(FeatureToImport == SupportFeature.PRESENTATION)
                {
                    Thumbnail.MouseDoubleClick += new MouseButtonEventHandler(Presentation_DoubleClick);
                    Thumbnail.MouseLeftButtonDown += new MouseButtonEventHandler(PresentationSelect_Click);
                    Thumbnail.DeleteButton.Click += new RoutedEventHandler(PresentationDelete_Click);
                    Thumbnail.BackgroundImage.Stroke = System.Windows.Media.Brushes.LightGray;
                    Thumbnail.BackgroundImage.StrokeThickness = 0.5;
                    Thumbnail.EnableDelete = enableDelete;
                    // Presentations always go to the front, ignoring insertIndex.
                    PresentationCollection.Insert(0, Thumbnail);
                }
                else if(FeatureToImport == SupportFeature.UNSPLASH)
                {
                    Thumbnail.MouseLeftButtonDown += new MouseButtonEventHandler(UnsplashThemeSelect_Click);
                    Thumbnail.DeleteButton.Click += new RoutedEventHandler(UnsplashThemeAdd_Click);
                    Thumbnail.EnableDelete = PremiumContentEnabled ? true : false;
                    if(unsplashInfo != null)
                    {
                        Thumbnail.UnsplashInfo = unsplashInfo;
                    }
                    // Unsplash results are appended in arrival order; the delete button is wired
                    // to the add handler and enabled only when premium content is enabled.
                    UnsplashThemesCollection.Insert(UnsplashThemesCollection.Count, Thumbnail);
                }
                else if(FeatureToImport == SupportFeature.VIDEO)
                {
                    Thumbnail.Margin = new Thickness(0,0,8,0);
                    Thumbnail.MouseLeftButtonDown += new MouseButtonEventHandler(VideoSelect_Click);
                    Thumbnail.DeleteButton.Click += new RoutedEventHandler(VideoDelete_Click);
                    Thumbnail.EnableDelete = enableDelete;
                    VideosCollection.Insert(insertIndex, Thumbnail);
                }
                else if(FeatureToImport == SupportFeature.SPLASH_SCREEN)
                {
                    Thumbnail.EnableDelete = true;
                    Thumbnail.MouseLeftButtonDown += new MouseButtonEventHandler(btnSplashScreenSelect_Click);
                    Thumbnail.DeleteButton.Click += new RoutedEventHandler(btnSplashScreenDelete_Click);
                    
                    Thumbnail.FreeItem = false;
                    Thumbnail.IsLocked = false;

                    // New splash screens go to position 2, which needs at least two existing
                    // entries, and are selected at once by calling the click handler with null
                    // event args.
                    SplashScreenCollection.Insert(2, Thumbnail);
                    btnSplashScreenSelect_Click(SplashScreenCollection[2], null);
                } else if (FeatureToImport == SupportFeature.AI_IMAGE)
                {
                    Thumbnail.MouseLeftButtonDown += new MouseButtonEventHandler(ThemeAIGenSelect_Click);
                    Thumbnail.DeleteButton.Click += new RoutedEventHandler(ThemeAIGenDelete_Click);
                    Thumbnail.DownloadButton.Click += new RoutedEventHandler(ThemeAIGenDownload_Click);
                    Thumbnail.EnableDelete = true;
                    Thumbnail.EnableDownload = true;

                    // AI images additionally get a download button.
                    AiImagesCollection.Insert(insertIndex, Thumbnail);
                }
                
            }
            // Feature values without a branch above build the tile but insert it nowhere; the
            // status is still returned.
            return status;
        }
        /// <summary>
        /// Appends a filter tile to FiltersCollection. The colour overlay is always applied, so a
        /// null path or a thumbnail that fails to load still yields a plain coloured tile.
        /// </summary>
        private void FiltersImagePreview(string thumbnailPath, Brush color)
        {
            ThemeButton Thumbnail = new ThemeButton();

            if (thumbnailPath != null)
            {
                BitmapImage bmThumbnail = new BitmapImage();
                ImageStatus thumbnailStatus = GetImageStatus(thumbnailPath, ref bmThumbnail, mActiveCollection, false, false);
                if (thumbnailStatus == ImageStatus.OK)
                    Thumbnail.Thumbnail = bmThumbnail;
            }

            Thumbnail.BackgroundOverlay.Fill = color;            
            Thumbnail.BackgroundOverlay.Stroke = System.Windows.Media.Brushes.LightGray;
            Thumbnail.BackgroundOverlay.StrokeThickness = 0.5;

            Thumbnail.Margin = _themeButtonMargin;
            Thumbnail.URL = thumbnailPath;
            Thumbnail.Width = 130d;
            Thumbnail.Height = 80d;
            Thumbnail.MouseLeftButtonDown += new MouseButtonEventHandler(FilterSelect_Click);
            Thumbnail.EnableDelete = false;
            Thumbnail.FreeItem = true;
            Thumbnail.IsLocked = false;
            FiltersCollection.Add(Thumbnail);
        }

        /// <summary>
        /// Adds an avatar tile and returns true on insert; it returns false for an empty ModelPath,
        /// without logging, or when the thumbnail fails to load, which is logged.
        /// </summary>
        private bool AddAvatarImagePreview(CreatorAvatar avatar, int insertIndex = 3, bool enableDelete = false)
        {
            if (!string.IsNullOrEmpty(avatar.ModelPath))
            {
                var imagePath = GetAvatarThumbnailPath(avatar.ModelPath);
                BitmapImage bmThumbnail = new BitmapImage();
                // Any status other than LOCAL counts as a creator avatar, so IMPORTED ones are
                // creator avatars too.
                var isCreatorAvatar = avatar.Status != CreatorAvatarStatus.LOCAL;
                var isImported = avatar.Status == CreatorAvatarStatus.IMPORTED;
                ImageStatus status = GetImageStatus(imagePath, ref bmThumbnail, AvatarsCollection, isCreatorAvatar, isImported);
                if (status == ImageStatus.OK)
                {
                    ThemeButton Thumbnail = new ThemeButton();

                    Thumbnail.Thumbnail = bmThumbnail;
                    Thumbnail.Margin = _themeButtonMargin;
                    Thumbnail.URL = avatar.ModelPath;
                    Thumbnail.Width = 130d;
                    Thumbnail.Height = 80d;
                    Thumbnail.EnableDelete = enableDelete;

                    // Special tiles are recognised by file name: the add and create entries react
                    // on their background image only and cannot be deleted, while avt_off.png is
                    // selectable like an avatar but also not deletable.
                    if (avatar.ModelPath.Contains("avt_add.png"))
                    {
                        Thumbnail.BackgroundImage.MouseLeftButtonDown += new MouseButtonEventHandler(btnAddImage_Click);
                        Thumbnail.EnableDelete = false;
                        Thumbnail.HaveHint = true;
                        Thumbnail.IsHaveLinkInHint = true;

                        ResourceManager resources = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                        Thumbnail.HintContent.Text = resources.GetString("guide_to_custom_avatar");
                        Thumbnail.HintLinkText.Text = resources.GetString("create_custom_avatar");

                        Thumbnail.HintLink.Click += new RoutedEventHandler(CreateCustomAvatar_Click);
                    }
                    else if (avatar.ModelPath.Contains("avt_create.png"))
                    {
                        Thumbnail.BackgroundImage.MouseLeftButtonDown += new MouseButtonEventHandler(btnCreateAvatar_Click);
                        Thumbnail.EnableDelete = false;
                    }
                    else
                    {
                        Thumbnail.MouseLeftButtonDown += new MouseButtonEventHandler(AvatarSelect_MouseLeftClick);
                        Thumbnail.BlendShapeSelectionChanged += new RoutedEventHandler(AvatarBlendShapeSelectionChanged);
                        if (avatar.ModelPath.Contains("avt_off.png"))
                        {
                            Thumbnail.EnableDelete = false;
                        }
                    }

                    Thumbnail.DeleteButton.Click += new RoutedEventHandler(AvatarDelete_Click);

                    Thumbnail.FreeItem = true;
                    Thumbnail.IsLocked = false;
                    Thumbnail.IsCreatorAvatar = isCreatorAvatar;
                    Thumbnail.CreatorStatus = avatar.Status;
                    Thumbnail.CloudId = avatar.Id;
                    Thumbnail.ModelHash = avatar.ModelHash;
                    Thumbnail.CreatorAvatarModel = avatar.CreatorAvatarModel;

                    if(isCreatorAvatar)
                    {
                        Thumbnail.CloudMenuButton.Click += new RoutedEventHandler(CloudMenuButton_Click);
                        Thumbnail.btnDownload.Click += new RoutedEventHandler(AvatarDownload_Click);

                        Thumbnail.IsEncrypted = avatar.Encrypted;
                        Thumbnail.IsDecryptedLocal = avatar.IsDecryptedLocal;
                        Thumbnail.btnSetPassWord.Click += new RoutedEventHandler(AvatarSetPassWord_Click);
                        Thumbnail.btnChangePassword.Click += new RoutedEventHandler(AvatarChangePassword_Click);
                        Thumbnail.btnRemovePassword.Click += new RoutedEventHandler(AvatarRemovePassword_Click);
                        Thumbnail.btnLockAgain.Click += new RoutedEventHandler(AvatarLockAgain_Click);
                        // The cloud menu is enabled for synced avatars and for imported avatars
                        // that are encrypted.
                        Thumbnail.EnableCloudMenu = avatar.Status == CreatorAvatarStatus.SYNCED || (avatar.Status == CreatorAvatarStatus.IMPORTED && avatar.Encrypted);
                        if (avatar.Status == CreatorAvatarStatus.IMPORTED)
                        {
                            Thumbnail.IsLockOnly = true;
                        }

                        Thumbnail.Username = avatar.UserName;
                        Thumbnail.Email = avatar.Email;
                    }

                    // The lock keeps counting and inserting together, so callers sharing
                    // insertAvatarLock never compute offsets from the same stale count. With
                    // insertIndex 3 and two creator tiles present, a local avatar lands at 5,
                    // after them; an imported one skips past CREATED and SYNCED tiles, and created
                    // or synced ones use insertIndex unchanged.
                    lock (insertAvatarLock)
                    {
                        if (!isCreatorAvatar)
                        {
                            insertIndex += AvatarsCollection.Count(x => x.IsCreatorAvatar == true);
                        }
                        else if (avatar.Status == CreatorAvatarStatus.IMPORTED)
                        {
                            insertIndex += AvatarsCollection.Count(x => x.CreatorStatus == CreatorAvatarStatus.CREATED || x.CreatorStatus == CreatorAvatarStatus.SYNCED);
                        }
                        AvatarsCollection.Insert(insertIndex, Thumbnail);
                        // While a new avatar is being created, the inserted tile is remembered in
                        // _createdAvatar.
                        if (_isCreateNewAvatar)
                        {
                            _createdAvatar = Thumbnail;
                        }
                    }
                    return true;
                }
                else
                {
                    mLogger.Log(Severity.Error, "Missing or invalid Avatar path: '" + imagePath + "'");
                }
                
            }            
            return false;
        }
    }
}
