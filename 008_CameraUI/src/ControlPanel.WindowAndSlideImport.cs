/*
 * Holds the control panel's window and import plumbing: path helpers, SHA-256 checks of background
 * images against a checksum list embedded in the assembly, window chrome handlers, shutdown
 * cleanup, PowerPoint slide import, avatar creation and the shared Add button. Imports run on
 * BackgroundWorker instances while the Importing* flags and import status fields stay set;
 * ConfirmClose reads those flags and cancels work before the window may close. ImportPowerPoint
 * stores pptExport and importSlidebgw in fields, and PostImportWork clears both once the worker
 * completes or setup fails. ControlPanel_Closing stops the preview, saves settings and deletes
 * temporary folders, and it also closes any pptExport still held.
 */
using Downloader;
using HtmlAgilityPack;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalbeRexProxy;
using psy;
using ElroRia;
using PPTExportLib;
using System;
using System.ComponentModel;
using System.Diagnostics.PerformanceData;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Text;
using NetworkHandler.RemoteHandler;
using NetworkHandler.SettingHandler;
using System.Web;
using RalbeRex;
using YoutubeExplode;
using YoutubeExplode.Videos.Streams;
using System.Net.Http;
using System.ServiceProcess;
using System.Security.Principal;
using System.Timers;
using System.Web.UI;
using Control = System.Windows.Controls.Control;
using System.Windows.Interop;

namespace CameraUI
{
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Resolves fileName against the folder holding the executing assembly. The Uri round trip
        /// turns the combined string into a local path, and GetFullPath collapses segments such as
        /// "..". If fileName is already absolute, Path.Combine returns it unchanged, so the
        /// assembly folder is ignored.
        /// </summary>
        public string GetAbsolutePath(string fileName)
        {
            return System.IO.Path.GetFullPath(new Uri(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName)).LocalPath);
        }

        public string GetAbsolutePathFromAppData(string fileName) {
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // Builds %AppData%\Milerel\ChromaCam\CommercialBg\fileName; the folder is not created
            // here, so callers must handle a missing directory.
            return System.IO.Path.GetFullPath(new Uri(System.IO.Path.Combine(new string[] { appDataPath, "Milerel", "ChromaCam", "CommercialBg", fileName })).LocalPath);
        }

        /// <summary>
        /// Same pattern as GetAbsolutePathFromAppData, but under the AppData subfolder built from
        /// avatarDataFolder and CREATOR_AVATARS_FOLDER. The directory is not checked or created
        /// here.
        /// </summary>
        public string GetRealIdAbsolutePath(string fileName) {
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            return System.IO.Path.GetFullPath(new Uri(System.IO.Path.Combine(new string[] {appDataPath, "Milerel", avatarDataFolder, CREATOR_AVATARS_FOLDER, fileName })).LocalPath);
        }

        /// <summary>
        /// Returns the SHA-256 of the file as 64 uppercase hex characters with BitConverter's
        /// hyphens removed. Any failure, such as a missing or locked file, gives an empty string
        /// instead of an exception, so callers see a mismatch rather than a crash.
        /// </summary>
        private string GetChecksum(String file)
        {
            try
            {
                using (var stream = File.OpenRead(file))
                {
                    SHA256Managed sha = new SHA256Managed();
                    byte[] checksum = sha.ComputeHash(stream);
                    return BitConverter.ToString(checksum).Replace("-", String.Empty);
                }
            }
            catch {
                return "";
                }
        }

        /// <summary>
        /// Checks one file against the embedded checksum list, where each line is "filename
        /// checksum" with an optional third field, separated by single spaces. The first line whose
        /// name matches the file's name, ignoring case, decides the result. A name that is not
        /// listed returns false.
        /// </summary>
        private bool VerifyChecksumImpl(string filename)
        {
            var filenameOnDisk = System.IO.Path.GetFileName(filename); // Filename.Color.jpg
            var actualChecksum = GetChecksum(filename);

            // The resource is read again on every call, so each verification reopens and scans the
            // whole list.
            var checksumStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CameraUI.Resources.BackgroundChecksums.txt");

            using (var reader = new StreamReader(checksumStream))
            {
                string line = reader.ReadLine();

                while (line != null) // linear search in .txt for the given filename
                {
                    var checksumData = line.Split(' ');
                    var expectedFilename = checksumData[0];
                    var expectedChecksum = checksumData[1];

                    // Only the file name is compared, not its folder, so the same listed name
                    // matches wherever the file sits on disk.
                    if (expectedFilename.Equals(filenameOnDisk, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // if the following fails, the given file has been modified somehow
                        return expectedChecksum.Equals(actualChecksum, StringComparison.CurrentCultureIgnoreCase);
                    }

                    line = reader.ReadLine();
                }
            }

            return false;
        }

        /// <summary>
        /// Reports whether the file is listed as paid, meaning its line carries "*" as a third
        /// field. Unlike VerifyChecksumImpl, a line matches only when both the name and the current
        /// checksum agree, so a listed file whose contents changed is reported as not paid.
        /// </summary>
        private bool IsPaidTheme(string filename)
        {
            var filenameOnDisk = System.IO.Path.GetFileName(filename); // Filename.Color.jpg
            var actualChecksum = GetChecksum(filename);

            var checksumStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CameraUI.Resources.BackgroundChecksums.txt");

            using (var reader = new StreamReader(checksumStream))
            {
                string line = reader.ReadLine();

                while (line != null) // linear search in .txt for the given filename
                {
                    var checksumData = line.Split(' ');
                    var expectedFilename = checksumData[0];
                    var expectedChecksum = checksumData[1];
                    string isPaid = "";

                    // Lines with only two fields leave isPaid empty, and such a file is treated as
                    // free.
                    if (checksumData.Count() > 2)
                        isPaid = checksumData[2];

                    if (expectedFilename.Equals(filenameOnDisk, StringComparison.CurrentCultureIgnoreCase)
                        && expectedChecksum.Equals(actualChecksum, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return isPaid.Equals("*");
                    }

                    line = reader.ReadLine();
                }
            }

            return false;
        }

        /// <summary>
        /// Both the standard image and its widescreen companion must pass. For example, "Beach.png"
        /// also needs "Beach_16x9.png" listed with a matching hash. For a path without ".png" the
        /// Replace changes nothing, so the same file is checked twice.
        /// </summary>
        private bool VerifyChecksum(string filePath)
        {
            var mainVersionStatus = VerifyChecksumImpl(filePath);

            string widescreenFile = filePath.Replace(".png", "_16x9.png");

            var widescreenVersionStatus = VerifyChecksumImpl(widescreenFile);

            return mainVersionStatus && widescreenVersionStatus;
        }

        /// <summary>
        /// Restores a minimized window from the tray icon, and Activate brings it to the
        /// foreground.
        /// </summary>
        private void NotifyIconOpenClick(object sender, EventArgs e)
        {
            WindowState = WindowState.Normal;
            Activate();
        }

        /// <summary>
        /// DragMove must run while the left mouse button is down, so this handler is meant for a
        /// MouseLeftButtonDown-style event on the custom title area.
        /// </summary>
        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Minimizing also switches off a running preview. The wasAutoTurnOff flag records that the
        /// app, not the user, turned it off.
        /// </summary>
        private void MinimizeWindow(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;

            // Check if preview is on, this can only happen if hardware is available
            // So turn off preview and set the auto flag
            if (btnEnablePreview.IsChecked == true)
            {
                // In preview-panel-only mode the video position and status are saved first, so
                // playback can resume from the same point later.
                if (GetPreviewPanelOnly())
                {
                    _lastVideoPosition = GetVideoPosition();
                    _lastVideoStatus = mVideoStatus;
                }

                wasAutoTurnOff = true;

                // Turn off the preview window

                this.Dispatcher.Invoke(() =>
                {
                    // The checkbox is cleared before the click is raised, so the click handler
                    // reads the new unchecked state and shuts the preview down.
                    btnEnablePreview.IsChecked = false;
                });

                btnEnablePreview.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        /// <summary>
        /// The window closes only when no import is running or the user agrees to abort it.
        /// </summary>
        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            // Block usage if closing the window will interrupting importing process
            if (ConfirmClose())
            {
                this.Close();
            }
        }

        /// <summary>
        /// This function will return true if not importing any resources or user permit to cancel importing by click yes.
        /// </summary>
        /// <returns></returns>
        private bool ConfirmClose(string messageId = "import_inprogress_warning")
        {
            // Starts out true, so the method returns true when no import or Unsplash download is
            // active and no prompt is shown.
            confirmClose = true;
            if (ImportingTheme || ImportingSlide || ImportingAvatar || (unsplashThemeBackgroundworkerList != null && unsplashThemeBackgroundworkerList.Any()))
            {
                App.bringToFront("ChromaCam");

                // Setting Topmost on and straight off lifts the window above other windows without
                // leaving it pinned there.
                Topmost = true;
                Topmost = false;
                // showingImportingPrompt stays true only while the modal message box is open.
                showingImportingPrompt = true;

                ResourceManager stringTable = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                System.Windows.Forms.DialogResult result = ChromaCamMessageBox.Show(this, stringTable.GetString(messageId), "ChromaCam", MessageBoxButton.YesNo, MessageBoxImage.Warning, 255);
                showingImportingPrompt = false;
                // A dismissed dialog (None) counts the same as No, and the close is refused.
                if (result == System.Windows.Forms.DialogResult.None
                    || result == System.Windows.Forms.DialogResult.No)
                {
                    confirmClose = false;
                    return confirmClose;
                }

                // After a Yes, each active import is cancelled in turn, and the method returns
                // true so the caller may go ahead.
                if (ImportingSlide)
                    CancelImportSlide();

                if (ImportingTheme)
                    CancelImportTheme();

                if (ImportingVideo)
                    CancelImportVideo();

                if (ImportingAvatar) {
                    CancelImportAvatar();
                }

                if (unsplashThemeBackgroundworkerList != null && unsplashThemeBackgroundworkerList.Any())
                    CancelUnsplashTheme();
            }
            return confirmClose;
        }

        private void ControlPanel_Closing(object sender, CancelEventArgs e)
        {
            // The splash screen is suppressed when no video client is present or only the preview
            // panel is in use.
            if (!GetHasVideoClient() || GetPreviewPanelOnly()) {
                IsShowSplashScreen = false;
                mLogger.Log(Severity.Info, $"Off splash screen close panel: {!GetHasVideoClient()} || {GetPreviewPanelOnly()}");
            }

            // The preview is stopped, and further preview window updates are disabled, before any
            // settings are written.
            _previewHandler.StopPreview();
            _needUpdatePreviewWindows = false;

            //check whether app is close or minimize and then stop monitoring
            var app = Application.Current as App;
            if (app != null)
            {
                //then stop monitoring
                app.RemoveHearbeatTimer();
            }

            // Closes an export left over from a PowerPoint import that has not finished.
            if (pptExport != null) {
                pptExport.Close();
            }

            // Slides mode with no slides loaded would reopen to an empty view, so the mode falls
            // back to Backgrounds. Presentation mode for backgrounds stays on only when a
            // non-default theme or an Unsplash theme is selected.
            if (Properties.Settings.Default.ActiveMode == "Slides" && PresentationCollection.Count <= 0)
            {
                Properties.Settings.Default.ActiveMode = "Backgrounds";
                if (Properties.Settings.Default.CurrentThemeIndex == 0 && !CurrentSelecteUnsplashTheme())
                    IsBackgroundPresentationMode = false;
                else
                    IsBackgroundPresentationMode = true;
            }

            // With the Backgrounds tab open, the saved mode becomes Backgrounds unless an AI theme
            // is currently selected.
            if (tiBackgrounds != null && tiBackgrounds.IsSelected)
            {
                if (CurrAiTheme == null || !CurrAiTheme.Selected)
                    Properties.Settings.Default.ActiveMode = "Backgrounds";
            }

            //save the location of the control panel
            Properties.Settings.Default.Top = Top;
            Properties.Settings.Default.Left = Left;

            // if these didnt change, they won't be written
            Properties.Settings.Default.FPS1 = Properties.Settings.Default.FPS1;
            Properties.Settings.Default.BlurLevel1 = Properties.Settings.Default.BlurLevel1;

            // A validation state of 1 hides the create-avatar hint on the next start.
            if (Properties.Settings.Default.AvatarValidationState == 1)
                Properties.Settings.Default.ShowCreateAvtHint = false;

            Properties.Settings.Default.IsSelectedEffectTab = IsSelectedStreamingEffects;

            // Deletes the temporary Unsplash download folder. Because those backgrounds vanish
            // with it, the avatar's custom background or filter is reset, and the current theme
            // path is saved.
            if (_unsplashThemePath != null && Directory.Exists(_unsplashThemePath))
            {
                try
                {
                    Directory.Delete(_unsplashThemePath, true);
                }
                catch (Exception ex)
                {
                    mLogger.Log(Severity.Info, "Delete unsplash temp folder exception: " + ex.Message);
                }
                // Runs even when the delete failed and was only logged.
                ResetDefaultCustomBackgroundOrFilterForAvatar();
                
                if (CurrTheme != null)
                {
                    Properties.Settings.Default.LastThemePath = CurrTheme.URL;
                    Properties.Settings.Default.Save();
                }
            }

            if (_snapshotTempFolderPath != null && Directory.Exists(_snapshotTempFolderPath))
            {
                try
                {
                    Directory.Delete(_snapshotTempFolderPath, true);
                }
                catch (Exception ex)
                {
                    mLogger.Log(Severity.Info, "Delete snapshot temp folder exception: " + ex.Message);
                }
            }

            // The remaining limited-time video count is saved only while a counted video is
            // actually playing.
            if (mTimerCounter > 0 && this.ShowLimitTimeCounter && this.IsVideoPlaying)
            {
                SetVideoBackgroundTimer(mTimerCounter);
            }

            // Video background state is saved on every close, after the timer above has been
            // updated.
            SaveVideoBackgroundState();

            // The idle animation timer is stopped and dropped so it cannot fire after the window
            // closes.
            if (mDefaultIdleAnimationTimer != null && mDefaultIdleAnimationTimer.IsEnabled)
            {
                mDefaultIdleAnimationTimer.Stop();
                mDefaultIdleAnimationTimer = null;
            }

            CancelAvatarInstallation(true);

            // isUERunning starts as true, so if the client call does not complete and assign it,
            // no update check runs.
            bool isUERunning = true;
            ErrorHandledClientCall(delegate
            {
                isUERunning = client.IsUERunning();
            });

            // The update check runs only when the engine process is not running and the panel is
            // set to close automatically.
            if (!isUERunning &&
                Properties.Settings.Default.AutoClosePanel)
            {
                CheckUpdateIfNeeded();
            }

            // An avatar model download that is still in progress is cancelled. The current
            // avatar's index and path are saved so the same avatar is selected on the next start.
            if (this.mIsDownloadingAvatarModel) {
                try {
                    this.AvatarModelSyncCancelToken?.Cancel();
                } catch(Exception ex) {
                    this.mLogger.Log(Severity.Error, "Fail to cancel avatar sync when closing panel: " + ex.Message);
                }

                this.IsSyncModel = false;
                this.mIsDownloadingAvatarModel = false;

                if(this.CurrAvatar != null && this.AvatarsCollection != null) {
                    Properties.Settings.Default.CurrentAvatarIndex = this.AvatarsCollection.IndexOf(this.CurrAvatar);
                    Properties.Settings.Default.CurrentAvatarPath = CurrAvatar.URL;
                    Properties.Settings.Default.Save();
                }

                this.mLogger.Log(Severity.Info, "Stop sync cloud avatar when closing panel");
            }

            // Cleared last, after every setting above has been written.
            this.IsLoggedIn = false;
        }

        //Release previous video background path and loop flag
        //And also reset restore bool to false indicating last set freemium is for preview only which is not supposed to remain after exit
        private void RemoveRestoreVideoBackground()
        {
            SetEnableRestoreVideobackground(false);
            SetRestoreVideoUri(String.Empty);
            SetRestoreVideoLoop(false);
        }

        #region Slide Preview

        /// <summary>
        /// Only acts while the preview overlay is shown. Keyboard focus then goes back to the slide
        /// list.
        /// </summary>
        private void CloseSlidePreview(object sender, RoutedEventArgs e)
        {
            if (grdSlidePreview.Visibility == Visibility.Visible)
            {
                ShowSlidePreview(false);
                PresentationView.Focus();
            }
        }

        #endregion

        #region Import Slides

        /// <summary>
        /// Draws text centred horizontally inside a 20 px margin on each side, with its bottom edge
        /// bottomRowOffset pixels above the canvas bottom. Multi-line mode wraps at the available
        /// width. Single-line mode shrinks the font one point at a time until the measured width
        /// fits. For example, on a 1280 px canvas the text must be narrower than 1240 px.
        /// </summary>
        private void DrawTextOnBitmap(System.Drawing.Bitmap bmpCanvas, string drawText,
            System.Drawing.Color textColor, int initialFontSize, int bottomRowOffset,
            bool allowMultiLine)
        {
            using (var graphics = System.Drawing.Graphics.FromImage(bmpCanvas))
            {
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                int textPadding = 20;
                int fontSize = initialFontSize;
                // The height limit is the canvas height minus bottomRowOffset, so wrapped text
                // cannot be measured taller than the space above the offset.
                System.Drawing.Size proposedSize = new System.Drawing.Size(bmpCanvas.Width - (textPadding * 2), bmpCanvas.Height - bottomRowOffset);

                Font renderFont = new System.Drawing.Font("Hershey", fontSize, System.Drawing.FontStyle.Bold);

                System.Windows.Forms.TextFormatFlags renderFlags = System.Windows.Forms.TextFormatFlags.HorizontalCenter;

                System.Drawing.Size displayedTextSize;

                if (allowMultiLine)
                {
                    // Wrap text since we have enough room for multiple lines.
                    renderFlags |= System.Windows.Forms.TextFormatFlags.WordBreak;
                    displayedTextSize = System.Windows.Forms.TextRenderer.MeasureText(graphics, drawText, renderFont, proposedSize, renderFlags);
                }
                else
                {
                    // Restrict text to one line, possibly making the font smaller if needed
                    displayedTextSize = System.Windows.Forms.TextRenderer.MeasureText(graphics, drawText, renderFont, proposedSize, renderFlags);

                    // Each pass allocates a new Font and measures again. Because the condition
                    // uses >=, text exactly 1240 px wide on a 1280 px canvas still shrinks.
                    while (displayedTextSize.Width >= bmpCanvas.Width - (textPadding * 2))
                    {
                        fontSize--;
                        renderFont = new System.Drawing.Font("Hershey", fontSize, System.Drawing.FontStyle.Bold);
                        displayedTextSize = System.Windows.Forms.TextRenderer.MeasureText(graphics, drawText, renderFont, proposedSize, renderFlags);
                    }
                }

                int textRenderX = textPadding;
                // For example, a 720 px canvas with a 60 px offset and 40 px of measured text
                // gives y = 620, so the text ends at 660.
                int textRenderY = bmpCanvas.Height - bottomRowOffset - displayedTextSize.Height; // must render up instead of up from bottom so that multiple lines work

                System.Drawing.Rectangle textDrawRectangle = new System.Drawing.Rectangle(textRenderX, textRenderY, proposedSize.Width, displayedTextSize.Height);
                System.Windows.Forms.TextRenderer.DrawText(graphics, drawText, renderFont, textDrawRectangle, textColor, renderFlags);
            }
        }

        /// <summary>
        /// Exports the presentation's slides as image files into a new random folder under the
        /// system temp path, then imports them into PresentationCollection on a BackgroundWorker.
        /// When import_entire_ppt is false, at most three slides are loaded. The completed handler
        /// and the outer catch both finish with PostImportWork, which clears the import flags.
        /// </summary>
        private void ImportPowerPoint(string filename, bool import_entire_ppt)
        {
            try
            {
                // These flags let ConfirmClose and the cancel button see that an import is running
                // before the worker even starts.
                ImportingSlide = true;
                importSlideStatus = ImportStatus.RUNNING;
                SlideImportPercentage = 0.0;
                Dispatcher.Invoke(() =>
                {
                    bdrSlidesNotice.Visibility = Visibility.Hidden;
                    bdrSlidesPreviewNotice.Visibility = Visibility.Hidden;
                    IsShowNoSlideUploadedMessage = false;
                });

                // Any previously loaded slides are dropped before the new export begins.
                PresentationCollection.Clear();
                pptExport = new nxPPTExport();
                pptExport.bDoXML = false;
                pptExport.StrPPTFile = filename;

                string tempPath = string.Empty;
                string tempDirName = string.Empty;

                // The temp folder is created on the UI thread, and the export's paths are set
                // before Export runs on the worker.
                Dispatcher.Invoke(() =>
                {
                    tempPath = System.IO.Path.GetTempPath();
                    tempDirName = System.IO.Path.Combine(tempPath, System.IO.Path.GetRandomFileName());
                    System.IO.Directory.CreateDirectory(tempDirName);
                    pptExport.StrTempPath = tempDirName;
                    pptExport.StrOutputFile = "";
                });

                string powerpointVersion = pptExport.GetPptComponentVersion();
                if (this.mLogger != null)
                {
                    this.mLogger.Log(Severity.Info, "Powerpoint version: " + powerpointVersion);
                }

                // The export reports increments rather than totals, so they are added up. Two
                // reports of 0.25 give 0.5.
                System.Action<float> UpdateExportPercentage = (percentage) => {
                    SlideImportPercentage += percentage;
                };

                importSlidebgw = new System.ComponentModel.BackgroundWorker();
                importSlidebgw.WorkerSupportsCancellation = true;
                importSlidebgw.DoWork += (s, args) =>
                {
                    try
                    {
                       pptExport.Export(UpdateExportPercentage);
                       System.IO.DirectoryInfo dirInfo = new DirectoryInfo(System.IO.Path.Combine(new String[] { tempDirName }));
                       System.IO.FileInfo[] files = dirInfo.GetFiles();
                       int nTotalFiles = files.Length;
                       // Every exported file is listed in filenames, but only
                       // numPresentationFilesToLoad of them are passed on for import. For example,
                       // 10 slides with import_entire_ppt false load 3.
                       int numPresentationFilesToLoad = nTotalFiles;

                       // we do NOT have enough budget within Essentials plan
                       // to allow us to upload all user slides
                       this.Dispatcher.Invoke(() =>
                       {
                            if (import_entire_ppt == false)
                            {
                                if (numPresentationFilesToLoad > 3)
                                    numPresentationFilesToLoad = 3;

                                IsShowFreemiumWhyFewSlides = true;
                            }
                            else
                            {
                                IsShowFreemiumWhyFewSlides = false;
                            }
                       });

                        string[] filenames = new String[nTotalFiles];

                        for (int i = 0; i < nTotalFiles; i++)
                        {
                            filenames[i] = files[i].FullName;
                        }

                       ImportImageFiles(filenames, numPresentationFilesToLoad, false, SupportFeature.PRESENTATION, 5);

                       remoteController.SendUpdateSettingMessage(SettingType.UpdateSlideSetting, null);

                        // While the import is paused the worker sleeps in TIME_WAIT_ENUMERATE
                        // steps, and checks for cancellation only once the pause ends.
                        while (importSlideStatus == ImportStatus.PAUSE)
                            Thread.Sleep(TIME_WAIT_ENUMERATE);

                        if (importSlidebgw.CancellationPending)
                            args.Cancel = true;
                        else
                        {
                            // The folder is remembered as the loaded slides only when the import
                            // was not cancelled, so a cancelled import leaves the previous setting
                            // in place.
                            Properties.Settings.Default.LoadedSlides = tempDirName;
                            Properties.Settings.Default.AreSlidesLoaded = true;
                            Properties.Settings.Default.Save();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are logged inside DoWork and rethrown, so ew.Error is set and
                        // the completed handler takes the error branch after a failed export.
                        this.mLogger.Log(Severity.Error, "Import PowerPoint fail, exception: " + ex.ExceptionInfo());
                        throw;
                    }
                };

                importSlidebgw.RunWorkerCompleted += (obj, ew) => {
                    /// check ew and do and import state thing for the slide, I think the Worker should complete properly if it's available
                    /// but if cancellation happen then we need to take care of it
                    this.importSlideStatus = ImportStatus.IDLE;

                    // Cancellation and failure both reload whatever LoadSlides restores, so the
                    // view does not stay cleared after the earlier Clear.
                    if (ew.Cancelled)
                        this.LoadSlides();
                    else if (ew.Error != null)
                    {
                        if (this.mLogger != null)
                            this.mLogger.Log(Severity.Error, "Background Powerpoint import error: " + ew.Error);
                        ChromaCamMessageBox.Show("Unable to import PowerPoint presentation. Ensure that PowerPoint is installed.", "Error importing PowerPoint Presentation", MessageBoxButton.OK, MessageBoxImage.Error);
                        this.LoadSlides();
                    }
                    else
                    {
                        // After a successful import the first slide is selected, but only while
                        // the Presentation tab is active.
                        if (IsSelectedPresentation && PresentationCollection.Count > 0) {
                            PresentationSelect_Click(this.PresentationCollection[0], null);
                            if (Properties.Settings.Default.ShowSlidesNotice)
                            {
                                bdrSlidesNotice.Visibility = Visibility.Visible;
                            }
                            if (Properties.Settings.Default.ShowSlidesPreviewNotice)
                            {
                                bdrSlidesPreviewNotice.Visibility = Visibility.Visible;
                            }
                        }

                        var app = System.Windows.Application.Current as App;
                        app.PostMetric("ChromaCam load slides", null);

                        // The delete button appears when slides arrived. An export that produced
                        // no images shows the no-slides message and hides both notices.
                        if (PresentationCollection.Count > 0)
                        {
                            this.IsShowDeletePresentationButton = true;
                        }
                        else
                        {
                            this.IsShowNoSlideUploadedMessage = true;
                            bdrSlidesNotice.Visibility = Visibility.Hidden;
                            bdrSlidesPreviewNotice.Visibility = Visibility.Hidden;
                        }
                        
                    }
                        

                    this.PostImportWork();
                };
                // RunWorkerAsync returns at once, so the import completes later through
                // RunWorkerCompleted.
                importSlidebgw.RunWorkerAsync();
           
            }
            catch (Exception ex)
            {
                // Reached when setting up the export fails before the worker runs. The state is
                // reset here because the completed handler will not fire.
                if (this.mLogger != null)
                    this.mLogger.Log(Severity.Error, "Powerpoint import error: " + ex.ExceptionInfo());
                ChromaCamMessageBox.Show("Unable to import PowerPoint presentation. Ensure that PowerPoint is installed.", "Error importing PowerPoint Presentation", MessageBoxButton.OK, MessageBoxImage.Error);
                importSlideStatus = ImportStatus.IDLE;
                this.LoadSlides();
                this.PostImportWork();
            }
        }

        /// <summary>
        /// Shared cleanup for every slide import outcome. It clears the flag and the references to
        /// the worker and exporter, shows the slide notices when slides exist and the settings
        /// allow them, and re-enables the cancel button with its localized "Cancel" text.
        /// </summary>
        private void PostImportWork()
        {
            this.ImportingSlide = false;
            if (this.importSlidebgw != null)
                this.importSlidebgw = null;

            if (this.pptExport != null)
                this.pptExport = null;

            this.Dispatcher.Invoke(() =>
            {
                if (PresentationCollection.Count > 0 && Properties.Settings.Default.ShowSlidesNotice)
                {
                    bdrSlidesNotice.Visibility = Visibility.Visible;
                }
                if (PresentationCollection.Count > 0 && Properties.Settings.Default.ShowSlidesPreviewNotice)
                {
                    bdrSlidesPreviewNotice.Visibility = Visibility.Visible;
                }

                if (btnCancelImportSlide != null)
                {
                    btnCancelImportSlide.IsEnabled = true;
                    ResourceManager stringTable = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                    btnCancelImportSlide.Text = stringTable.GetString("Cancel");
                }
            });
        }
        #endregion

        public bool IsShowAvatarCreator { get; set; }

        /// <summary>
        /// The metric is posted before the checks below, so it is counted even when the popup is
        /// not shown. The popup opens only when the panel is loaded, visible and signed in.
        /// </summary>
        private void UpgradeAvatarCreator() {
            (System.Windows.Application.Current as App).PostMetric("Avatar Creator Upgrade Popup", null);

            if (!IsLoaded || (System.Windows.Application.Current as App).m_login == "" || Visibility != Visibility.Visible) {
                return;
            }

            // ShowDialog blocks until the popup closes, so the dark overlay covers exactly the
            // time the modal is open.
            this.Dispatcher.Invoke(() => {
                var upgradePanel = new UpgradeAvatarCreatorPopup(this);

                if (this != null) {
                    upgradePanel.Owner = this;
                    upgradePanel.Top = Top + 36;
                    upgradePanel.Left = Left + 261;
                }

                IsDarkOverlayVisible = true;

                upgradePanel.ShowDialog();

                IsDarkOverlayVisible = false;
            });
        }

        /// <summary>
        /// Reads the Windows camera consent store. A subkey counts as in use when its
        /// LastUsedTimeStop value is zero, negative or not a 64-bit integer, which gives -1.
        /// Desktop apps under NonPackaged are checked first, then the entries directly under the
        /// webcam key, and the first hit returns true.
        /// </summary>
        private bool IsWebCamInUse() {
            using(var cameraKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\webcam\NonPackaged")) {
                foreach(var keyName in cameraKey.GetSubKeyNames()) {
                    using (var key = cameraKey.OpenSubKey(keyName)) {
                        var valueNames = key.GetValueNames();

                        if (valueNames.Contains("LastUsedTimeStop")) {
                            // A QWORD registry value comes back boxed as a long. Any other type
                            // falls back to -1 and so also counts as in use.
                            long value = (key.GetValue("LastUsedTimeStop") is long) ? (long)key.GetValue("LastUsedTimeStop") : -1;

                            if (value <= 0) {
                                return true;
                            }
                        }
                    }
                }
            }

            using(var cameraKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\webcam")) {
                foreach(var keyName in cameraKey.GetSubKeyNames()) {
                    using(var key = cameraKey.OpenSubKey(keyName)) {
                        var valueNames = key.GetValueNames();

                        if (valueNames.Contains("LastUsedTimeStop")) {
                            long value = (key.GetValue("LastUsedTimeStop") is long) ? (long)key.GetValue("LastUsedTimeStop") : -1;

                            if (value <= 0) {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        #region Avatar

        /// <summary>
        /// Free users may create one avatar. The count covers the signed-in email's avatars that
        /// were not imported or removed, and reaching it opens the upgrade popup instead. Paid
        /// users are warned when no cloud slots remain, but the creator still opens.
        /// </summary>
        private void btnCreateAvatar_Click(object sender, RoutedEventArgs e) {
            try {
                var stringTable = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                var app = App.Current as App;

                var createdCreatorAvatarCount = Properties.Settings.Default.CreatorAvatars.Count(x => x.Status != CreatorAvatarStatus.IMPORTED && x.Status != CreatorAvatarStatus.REMOVED && x.Email == app.m_login_result.email);

                if (!AvatarCreatorEnabled && createdCreatorAvatarCount >= 1) {
                    UpgradeAvatarCreator();

                    return;
                }

                if (AvatarCreatorEnabled && (avatarCloudController != null)) {
                    int remainNumber = avatarCloudController.GetRemainSlotNumber();

                    // Remind paid user to delete some avatar if exceed limit.
                    if(remainNumber == 0) {
                        ChromaCamMessageBox.Show(this, stringTable.GetString("avatar_creator_exceeded_limit_for_paid_user_msg"), "ChromaCam", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    } else if(remainNumber == -1) {
                        this.mLogger?.Log(Severity.Error, "Fail to get remain slot number from cloud");
                    }
                }

                // Previews are switched off before the camera check, so the app's own preview is
                // not counted as another user of the camera.
                TurnOffPreviewWindows();

                bool isWebCamInUse = IsWebCamInUse();

                if (isWebCamInUse) {
                    // Let user to confirm close camera if hardware busy.
                    if (ChromaCamMessageBox.ShowUnique(this, stringTable.GetString("avatar_creator_camera_busy_msg"), stringTable.GetString("avatar_creator_camera_busy_title"), MessageBoxButton.YesNo, MessageBoxImage.Warning) != System.Windows.Forms.DialogResult.Yes) {
                        return;
                    }
                }
                
                // When the camera is busy and the user still confirms, the creator opens without
                // being enabled here. When it is free, enabling is tried, and a failed attempt is
                // undone with an explicit disable.
                bool isAvatarCreatorEnabled = true;
                if(!isWebCamInUse) {
                    isAvatarCreatorEnabled = SetEnableAvatarCreator(true);
                }
                
                if (isAvatarCreatorEnabled == false) {
                    SetEnableAvatarCreator(false);
                }

                var panel = new AvatarCreatorPopup();

                IsDarkOverlayVisible = true;
                IsShowAvatarCreator = true;

                // The dialog is modal. Only a true result, such as a confirmed capture, imports
                // the file at panel.Uri as a created avatar.
                var result = panel.ShowDialog();

                if (result == true) {
                    
                    AvatarControlExtraSpaceHeight = 0;

                    string[] filteredFileName = { panel.Uri };

                    // This is the flag for creator avatar, must set before call ImportAvatarModels().
                    _isCreateNewAvatar = true;

                    ImportAvatarModels(filteredFileName, -1, true, CreatorAvatarStatus.CREATED);
                }

                IsShowAvatarCreator = false;
                IsDarkOverlayVisible = false;

                // Disabled after every path that reaches the dialog, whether or not an avatar was
                // made.
                SetEnableAvatarCreator(false);
            } catch(Exception ex) {
                this.mLogger?.Log(Severity.Error, "btnCreateAvatar_Click() Exception error: " + ex.Message);
            }
        }

        /// <summary>
        /// Clicks from senders that are not ThemeButtons, or on buttons still importing, are
        /// ignored. This handler is async void, so exceptions from AvatarSelect_Click are not
        /// returned to the caller.
        /// </summary>
        private async void AvatarSelect_MouseLeftClick(object sender, MouseButtonEventArgs e)
        {
            ThemeButton button = sender as ThemeButton;
            if (button == null)
                return;

            if (button.Importing)
                return;

            await AvatarSelect_Click(sender, e);
        }
        #endregion

        #region Backgrounds Click

        /// <summary>
        /// The Add button's action depends on the active tab. Backgrounds imports images,
        /// Presentation imports PowerPoint slides, and Avatars imports a 3D model. Features not
        /// included in the plan open the upgrade flow instead.
        /// </summary>
        private void btnAddImage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsSelectedBackgrounds)
                {
                    // Any YouTube video load in progress is cancelled before new backgrounds are
                    // added.
                    CancelLoadYoutubeVideo();

                    if (!IsFeatureEnabled(PremiumFeatures.CUSTOM_BACKGROUND))
                    {
                        var app = System.Windows.Application.Current as App;
                        app.PostMetric("ChromaCam Upgrade Popup", null);

                        btnGetFullVersion_Click(null, null);
                        return;
                    }

                    var fileDialog = new Microsoft.Win32.OpenFileDialog();
                    fileDialog.Multiselect = true;
                    fileDialog.Filter = "Images (*.png, *.jpg, *.jpeg, *.bmp)|*.png;*.jpg;*.jpeg;*.bmp";

                    var result = fileDialog.ShowDialog();
                    if (result == true)
                    {
                        ThemeImportPercentage = 0.0;

                        this.ImportingTheme = true;
                        this.importThemeStatus = ImportStatus.RUNNING;

                        // Index 5 is taken as the first slot after the default themes. Its URL is
                        // recorded so that the first new theme can be located after the import.
                        var lastInsertedThemeURL = "";
                        if (ThemesCollection.Count > 5)
                        {
                            lastInsertedThemeURL = ThemesCollection[5].URL;
                        }

                        this.importThemebgw = new System.ComponentModel.BackgroundWorker();
                        this.importThemebgw.WorkerSupportsCancellation = true;

                        // Runs the image import and waits out any pause. Only then is a
                        // cancellation request turned into a cancelled result.
                        this.importThemebgw.DoWork += (object s, System.ComponentModel.DoWorkEventArgs args) =>
                        {
                            this.ImportImageFiles(fileDialog.FileNames, 5, true, SupportFeature.CUSTOMBG, 5);
                            while (this.importThemeStatus == ImportStatus.PAUSE)
                                Thread.Sleep(TIME_WAIT_ENUMERATE);

                            if (this.importThemebgw.CancellationPending)
                                args.Cancel = true;
                        };

                        this.importThemebgw.RunWorkerCompleted += (object s, System.ComponentModel.RunWorkerCompletedEventArgs args) =>
                        {
                            this.importThemeStatus = ImportStatus.IDLE;

                            // After a cancelled import, backgrounds, slides and the virtual
                            // channel are refreshed, and no theme is selected.
                            if (args.Cancelled)
                            {
                                RefreshBackground(true);
                                RefreshSlides();
                                RefreshVirtualChannel();
                            }
                            else
                            {
                                // On success the theme after the recorded slot is selected. For
                                // example, if the recorded URL is now at index 7, the theme at 8
                                // is chosen; with fewer than six themes before the import, index 6
                                // is used.
                                this.PostImport();

                                this.Dispatcher.Invoke(() =>
                                {
                                    // When the URL is found more than once, the last match wins.
                                    // If the collection ends before targetIndex, no theme is
                                    // selected.
                                    int targetIndex = 6; // the first imported theme follows the default themes

                                    if (lastInsertedThemeURL != "")
                                    {
                                        for (var i = 5; i < ThemesCollection.Count; i++)
                                        {
                                            if (ThemesCollection[i].URL == lastInsertedThemeURL)
                                            {
                                                targetIndex = i + 1;
                                            }
                                        }
                                    }

                                    //auto select the first one when pressing add theme
                                    ThemeButton newTheme = targetIndex < ThemesCollection.Count ? ThemesCollection[targetIndex] : null;
                                    // Automatic selection is skipped in background presentation
                                    // mode.
                                    if (!IsBackgroundPresentationMode && newTheme != null)
                                    {
                                        ThemeSelect_CheckBox(sender, e, newTheme);
                                    }
                                });
                            }
                        };
                        this.importThemebgw.RunWorkerAsync();
                    }
                }
                else if (IsSelectedPresentation)
                {
                    CancelLoadYoutubeVideo();

                    this.Dispatcher.Invoke(() =>
                    {
                        // The PowerPoint import is started with an empty file name and permission
                        // to import every slide.
                        ImportPowerPoint(String.Empty, true);
                    });
                }
                else if (IsSelectedAvatars) {
                    if(!IsFeatureEnabled(PremiumFeatures.CUSTOM_AVATAR)) {
                        var app = System.Windows.Application.Current as App;
                        app.PostMetric("ChromaCam Upgrade Popup", null);
                        btnGetFullVersion_Click(null, null);
                        return;
                    }

                    // Multiselect is not set, so FileNames holds one model path.
                    var fileDialog = new Microsoft.Win32.OpenFileDialog();
                    fileDialog.Filter = "3D Models (*.vrm, *.glb)|*.vrm;*.glb";

                    var result = fileDialog.ShowDialog();
                    if (result == true) {
                        AvatarControlExtraSpaceHeight = 0;

                        // -1 and CreatorAvatarStatus.NONE mark this as a user-imported model,
                        // unlike the creator flow, which passes CREATED.
                        ImportAvatarModels(fileDialog.FileNames, -1, false, CreatorAvatarStatus.NONE);
                    }
                }
            }
            catch (Exception ex)
            {
                if(this.mLogger != null)
                    this.mLogger.Log(Severity.Error, "btnAddImage_Click() Exception error: " + ex.Message);
            }
        }
        #endregion
    }
}
