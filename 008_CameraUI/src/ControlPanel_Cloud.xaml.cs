/*
 * Downloads avatar models and their thumbnails from the cloud into temporary folders, checks each
 * model against its expected MD5 hash, imports it on a background worker, adds it to the saved
 * settings and then deletes the temporary files. DownloadAvatarModels walks the avatar list on a
 * pool thread and hands each avatar to DownloadAvatarModel, which chains model download, thumbnail
 * download and import, each started from the previous step's completion handler. Failures in that
 * chain set mHaveDownloadingErrors and call IsModelDownloadComplete, and the shared
 * AvatarModelSyncCancelToken cancels the web clients and the import worker. Network change events
 * stop running downloads through StopAvatarDownload. The rest extracts zipped avatar and youtubedl
 * archives into install folders, fills the lip-sync microphone list from a text file, and drives
 * timers for the free avatar preview limit, the import progress bar and the default idle
 * animation.
 */
namespace CameraUI
{
    using Microsoft.Web.WebView2.Core;
    using Microsoft.Web.WebView2.Wpf;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using ElroRia;
    using psy;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Management;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Reflection;
    using System.Resources;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Interop;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using PsyLandmarksDisplayHelper;
    using System.Web.UI;

    public partial class ControlPanel
    {
        #region Download and Extract Avatar

        /// <summary>
        /// Starts the work for one avatar and returns before the downloads finish. It exits early
        /// on a cancelled sync, on no network, or when the model hash is already loaded. Otherwise
        /// the steps run in callbacks: model completion, hash check, thumbnail download, then
        /// import on a BackgroundWorker.
        /// </summary>
        private bool DownloadAvatarModel(CreatorAvatar avatar)
        {
            // A cancelled sync leaves without setting error flags or calling
            // IsModelDownloadComplete, unlike the other early exits below.
            if (AvatarModelSyncCancelToken.IsCancellationRequested)
            {
                return false;
            }

            // With no network both the general and the network error flag are set before
            // completion is reported for this avatar.
            if (!IsNetworkAvailable())
            {
                mHaveDownloadingErrors = true;
                mHaveNetworkErrors = true;
                IsModelDownloadComplete();
                mLogger.Log(Severity.ERROR, "Fail to download avatar model due to network problem");
                return false;
            }

            bool isDuplicated = false;
            // This method runs on a pool thread started by DownloadAvatarModels, so
            // AvatarsCollection is read on the dispatcher thread; Invoke blocks until the lambda
            // has run, so isDuplicated is final before it is tested.
            this.Dispatcher.Invoke((Action)(() => {
                // Matching is by ModelHash alone: a cloud entry whose model has the same hash as
                // any loaded avatar is rejected even when its Id differs; the Id is only used in
                // the log.
                var sameHashAvatar = AvatarsCollection.Where(x => x.ModelHash == avatar.ModelHash);
                if ((sameHashAvatar != null) && (sameHashAvatar.Count() > 0))
                {
                    isDuplicated = true;
                }
            }));

            if (isDuplicated)
            {
                mHaveDownloadingErrors = true;
                mLogger.Log(Severity.ERROR, "Avatar id: " + avatar.Id + " is duplicated with model hash: " + avatar.ModelHash);
                IsModelDownloadComplete();
                return false;
            }
            else
            {
                WebClient client = CreateWebClient();
                // The temporary paths are captured here because avatar.ModelPath is replaced by
                // the imported location inside the import worker, and these captured values are
                // what the temporary folders are later deleted by.
                string avatarModelTempDownloadPath = avatar.ModelPath;
                string avatarThumbnailTempDownloadPath = GetAvatarThumbnailPath(avatar.ModelPath);
                bool isDownloadThumbnailSuccess = false;
                bool isDownloadModelSuccess = false;

                // Runs when the model transfer ends. If the transfer was cancelled or the sync
                // token is cancelled, the whole body is skipped, including the completion report
                // and the client disposal at the end.
                client.DownloadFileCompleted += (sender, e) =>
                {
                    if (!e.Cancelled && !AvatarModelSyncCancelToken.IsCancellationRequested)
                    {
                        // A transfer error sets both error flags; the success branch below is then
                        // skipped and the else branch reports completion.
                        if (e.Error != null && !e.Cancelled)
                        {
                            mHaveNetworkErrors = true;
                            mHaveDownloadingErrors = true;
                        }

                        if (e.Error == null && !e.Cancelled && !AvatarModelSyncCancelToken.IsCancellationRequested)
                        {
                            // The success flag and log are set only when e.Error is null. The
                            // check that matters is the hash comparison that follows. If the file
                            // is missing, FileInfo.Length throws, and that happens inside this
                            // callback.
                            mLogger.Log(Severity.INFO,
                            String.Format("Downloading Avatar Model Completed.\nPath={0}.", avatar.ModelPath)
                             + String.Format("\nSize: {0:0.##} Mb.", (new FileInfo(avatar.ModelPath).Length / 1024.0 / 1024.0)));
                            isDownloadModelSuccess = true;

                            // The computed MD5 of the downloaded file must equal the expected
                            // ModelHash; an empty or null expected hash skips the check. On a
                            // mismatch the handler returns, so no thumbnail is fetched and no
                            // import runs for this avatar.
                            string md5Hash = avatarEncryptionHelper.GetMD5Hash(avatar.ModelPath);
                            if (!string.IsNullOrEmpty(avatar.ModelHash) && md5Hash != avatar.ModelHash)
                            {
                                mHaveDownloadingErrors = true;
                                IsModelDownloadComplete();
                                mLogger.Log(Severity.ERROR, "Model hash doesn't match: " + md5Hash + " != " + avatar.ModelHash);
                                return;
                            }

                            string modelPath = "";
                            // The extension test is case-sensitive and exact, so "model.glb" gives
                            // true while "model.GLB" gives false.
                            bool isGlb = (Path.GetExtension(avatar.ModelPath) == ".glb");

                            // The import worker is only created here; it is started from the
                            // thumbnail completion handler, so the import never begins before the
                            // thumbnail transfer has ended.
                            BackgroundWorker importModelBgw = new BackgroundWorker();
                            importModelBgw.WorkerSupportsCancellation = true;

                            importModelBgw.DoWork += (s, args) =>
                            {
                                try
                                {
                                    // ImportAvatarModel writes the final model location into
                                    // modelPath through the ref argument; the avatar is updated
                                    // only when it returns true.
                                    if (ImportAvatarModel(avatar.ModelPath, GetAvatarThumbnailPath(avatar.ModelPath), ref modelPath, isGlb, true, avatar.Encrypted, CreatorAvatarStatus.SYNCED, true))
                                    {
                                        // Avatar fields and the settings list are changed on the
                                        // dispatcher thread, the same thread that reads
                                        // AvatarsCollection for the duplicate check.
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            avatar.ModelPath = modelPath;
                                            avatar.ModelHash = avatar.ModelHash;
                                            avatar.Status = CreatorAvatarStatus.SYNCED;
                                            avatar.IsDecryptedLocal = !avatar.Encrypted;
                                            // The avatar is persisted only when its preview was
                                            // added. The write lock keeps other settings writers
                                            // out while the avatar and the current selection,
                                            // taken from CurrAvatar's position in
                                            // AvatarsCollection, are added and saved together.
                                            if (AddAvatarImagePreview(avatar, 3, true))
                                            {
                                            _avtCloudSettingLock.EnterWriteLock();
                                                CameraUI.Properties.Settings.Default.CreatorAvatars.Add(avatar);
                                                CameraUI.Properties.Settings.Default.CurrentAvatarIndex = AvatarsCollection.IndexOf(CurrAvatar);
                                                CameraUI.Properties.Settings.Default.CurrentAvatarPath = CurrAvatar.URL;
                                                CameraUI.Properties.Settings.Default.Save();
                                            _avtCloudSettingLock.ExitWriteLock();
                                        }
                                            else
                                            {
                                                mHaveDownloadingErrors = true;
                                            }

                                        }));
                                    }
                                    else
                                    {
                                        mHaveDownloadingErrors = true;
                                    }

                                    // Both temporary folders are deleted with their contents after
                                    // the import attempt, whether ImportAvatarModel succeeded or
                                    // not; an exception before this point leaves them in place.
                                    string path = Path.GetDirectoryName(avatarModelTempDownloadPath);
                                    if (Directory.Exists(path))
                                    {
                                        Directory.Delete(path, true);
                                    }

                                    path = Path.GetDirectoryName(avatarThumbnailTempDownloadPath);
                                    if (Directory.Exists(path))
                                    {
                                        Directory.Delete(path, true);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    mHaveDownloadingErrors = true;
                                    mLogger.Log(Severity.ERROR, "Import cloud avatar model fail: " + ex.Message);
                                }

                                // Reached after success, failure or a caught exception, so each
                                // import attempt reports completion once from the worker thread.
                                IsModelDownloadComplete();
                            }; // importModelBgw.DoWork

                            // The thumbnail uses a plain WebClient rather than CreateWebClient.
                            var clientThumbnail = new WebClient();
                            clientThumbnail.DownloadFileCompleted += (s1, e1) =>
                            {
                                // The thumbnail's own result is checked, so a failed download's
                                // size is not read. The import worker below starts either way;
                                // without the thumbnail, ImportAvatarModel renders one or drops
                                // the model.
                                if (e1.Error == null && !e1.Cancelled && !AvatarModelSyncCancelToken.IsCancellationRequested)
                                {
                                    mLogger.Log(Severity.INFO,
                                    String.Format("Downloading Avatar Model Completed.\nPath={0}.", avatarThumbnailTempDownloadPath)
                                     + String.Format("\nSize: {0:0.##} Mb.", (new FileInfo(avatarThumbnailTempDownloadPath).Length / 1024.0 / 1024.0)));
                                }
                                isDownloadThumbnailSuccess = true;

                                // The import worker's cancel hook is registered only once the
                                // thumbnail transfer is over; before that, cancellation reaches
                                // the thumbnail client through the registration below.
                                AvatarModelSyncCancelToken.Token.Register(() =>
                                {
                                    importModelBgw?.CancelAsync();
                                });

                                importModelBgw.RunWorkerAsync();
                            };

                            AvatarModelSyncCancelToken.Token.Register(() =>
                            {
                                clientThumbnail?.CancelAsync();
                            });

                            // DownloadFileAsync or the Uri constructor can throw before any
                            // transfer starts, for example on a null or malformed ThumbnailUri;
                            // the import is then never started and completion is reported here
                            // instead.
                            try
                            {
                                clientThumbnail.DownloadFileAsync(new Uri(avatar.ThumbnailUri), avatarThumbnailTempDownloadPath);
                            }
                            catch (Exception e1)
                            {
                                mHaveDownloadingErrors = true;
                                IsModelDownloadComplete();
                                mLogger.Log(Severity.ERROR, "Fail to download avatar thumbnail: " + e1.Message);
                            }
                        }
                        else
                        {
                            IsModelDownloadComplete();
                        }

                        // The model client is disposed once its handler has started the next step;
                        // nulling the captured variable turns the cancel hook registered below
                        // into a no-op through the ?. call.
                        if (client != null)
                        {
                            client.Dispose();
                            client = null;
                            mLogger.Log(Severity.INFO, "Delete avatar model downloader client");
                        }
                    }
                };

                // The lambda captures the local client variable, not its value, so after the
                // handler sets it to null a later cancellation does nothing.
                AvatarModelSyncCancelToken.Token.Register(() =>
                {
                    client?.CancelAsync();
                });

                try
                {
                    // A synchronous failure here, such as a null or malformed ModelUri, is
                    // reported the same way as the thumbnail case: error flag, completion, log.
                    client.DownloadFileAsync(new Uri(avatar.ModelUri), avatarModelTempDownloadPath);
                }
                catch (Exception e)
                {
                    mHaveDownloadingErrors = true;
                    IsModelDownloadComplete();
                    mLogger.Log(Severity.ERROR, "Fail to download avatar model: " + e.Message);
                }

                return isDownloadModelSuccess && isDownloadThumbnailSuccess;
            }
        }

        /// <summary>
        /// Downloads every listed avatar, one group at a time, on a pool thread. An empty list
        /// clears IsSyncModel and returns false; an exception from the awaited task shows an error
        /// box, clears the sync flags and returns false; otherwise it returns true once the group
        /// loop has run out.
        /// </summary>
        private async Task<bool> DownloadAvatarModels(List<CreatorAvatar> avatarResources)
        {
            if (avatarResources.Count == 0)
            {
                mLogger.Log(Severity.INFO, "There is no avatar model to download");
                IsSyncModel = false;
                return false;
            }

            try
            {
                mIsDownloadingAvatarModel = true;
                mLogger.Log(Severity.INFO, string.Format("Number of avatar models: {0}", avatarResources.Count));
                CloudAvatarDownloadedTotal = avatarResources.Count;
                CurrentCloudAvatarGroup = 0;

                // Dividing each index by 1 puts every avatar in its own group: three avatars give
                // [a0], [a1], [a2] and totalGroups 3.
                var avatarGroups = avatarResources.Select((x, i) => new { Index = i, Value = x })
                        .GroupBy(x => x.Index / 1)
                        .Select(x => x.Select(v => v.Value).ToList())
                        .ToList();

                int totalGroups = avatarGroups.Count;

                await Task.Run(async () =>
                {
                    int curGroup = -1;

                    // The loop never advances CurrentCloudAvatarGroup itself. It handles a group
                    // once when the counter takes a new value, then polls every 200 ms until the
                    // counter moves again, and ends when the counter reaches totalGroups. Example:
                    // counter 0 starts a0, then the loop waits until the counter becomes 1.
                    while (CurrentCloudAvatarGroup < totalGroups)
                    {
                        if (curGroup == CurrentCloudAvatarGroup)
                        {
                            await Task.Delay(200);
                            continue;
                        }
                        else
                        {
                            curGroup = CurrentCloudAvatarGroup;
                        }

                        foreach (var avatar in avatarGroups[CurrentCloudAvatarGroup])
                        {
                            // Each avatar gets a fresh randomly named folder under the system temp
                            // path; the shared field avatarTempBasePath is overwritten for every
                            // avatar.
                            string tempPath = Path.GetTempPath();
                            avatarTempBasePath = Path.Combine(tempPath, Path.GetRandomFileName());
                            Directory.CreateDirectory(avatarTempBasePath);

                            string avatarModelDownloadPath = Path.Combine(avatarTempBasePath, avatar.ModelName);
                            // ModelName comes from the cloud list; a name such as "..\\x.glb"
                            // resolves outside the temporary folder and is rejected. The folder is
                            // removed and completion is still reported for this avatar.
                            if (!IsPathInsideFolder(avatarModelDownloadPath, avatarTempBasePath))
                            {
                                mHaveDownloadingErrors = true;
                                mLogger.Log(Severity.ERROR, "Invalid avatar model name: " + avatar.ModelName);
                                CleanUpTempDownloadFiles(avatarTempBasePath);
                                IsModelDownloadComplete();
                                continue;
                            }

                            // DownloadAvatarModel uses this path both as the download target and
                            // to derive the thumbnail path.
                            avatar.ModelPath = avatarModelDownloadPath;

                            mLogger.Log(Severity.INFO, "Downloading Avatar model from " + avatar.ModelUri + " into " + avatar.ModelPath);

                            // The return value is not used; results arrive through the error flags
                            // and IsModelDownloadComplete calls made by the download chain.
                            DownloadAvatarModel(avatar);
                        }
                    }

                    mLogger.Log(Severity.INFO, "Completely download all models from cloud");
                    mIsDownloadingAvatarModel = false;
                    IsSyncModel = false;
                });
            }
            catch (Exception e)
            {
                // Exceptions thrown inside the Task.Run body surface here through the await.
                mLogger.Log(Severity.ERROR, "Download Avatar model exception: " + e.Message);
                this.Dispatcher.Invoke((Action)(() => {
                    ChromaCamMessageBox.ShowUnique(new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("avatar_creator_error_msg"), "", MessageBoxButton.OK, MessageBoxImage.Error);
                }));

                mIsDownloadingAvatarModel = false;
                IsSyncModel = false;
                return false;
        }

            return true;
        }

        /// <summary>
        /// Resolves both paths with GetFullPath, so ".." segments are collapsed before comparing.
        /// The trailing separator stops a prefix match on sibling folders: with folder "C:\\T\\ab",
        /// the path "C:\\T\\abc\\m.glb" fails while "C:\\T\\ab\\m.glb" passes. Case is ignored as
        /// on Windows file systems.
        /// </summary>
        private static bool IsPathInsideFolder(string path, string folder)
        {
            string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        private void AvatarDownloadClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Scaling by 0.99 caps the download part at 99 (100 × 0.99); ExtractAvatarThreadFunc
            // sets 100 once extraction has run.
            AvatarInstallPercentage = e.ProgressPercentage * 0.99;
        }

        /// <summary>
        /// Any transfer that was not cancelled, including one that ended with an error, goes on to
        /// extraction, which checks whether the file exists. The client is disposed and cleared
        /// here, so CancelAvatarInstallation then sees no busy client.
        /// </summary>
        private void AvatarDownloadClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            mLogger.Log(Severity.DEBUG, string.Format("Downloading Avatar Completed, Succeed={0}", !e.Cancelled));
            if (!e.Cancelled)
            {
                avatarExtractThread = new Thread(ExtractAvatarThreadFunc);
                avatarExtractThread.Start();
            }
            else
            {
                CleanUpTempDownloadFiles(avatarTempBasePath);
                CurrentAvatarInstallState = AvatarInstallState.NotInstalled;
                this.Dispatcher.Invoke((Action)(() => {
                    brdAvatarInstallProgress.Visibility = Visibility.Collapsed;
                    btnInstallAvatar.Visibility = Visibility.Visible;
                }));
            }

            if (avatarDownloadClient != null)
            {
                avatarDownloadClient.Dispose();
                avatarDownloadClient = null;
            }
        }

        /// <summary>
        /// Runs on its own thread after the avatar archive download. It deletes the previous
        /// install, extracts the archive, removes the temporary folder, marks the install as
        /// validating and runs validation on this same thread; extraction failure shows an error
        /// box, success only sets the reset notification flag without saving settings.
        /// </summary>
        private void ExtractAvatarThreadFunc()
        {
            bool extractSuccess = false;
            if (File.Exists(avatarTempDownloadPath))
            {
                // The earlier install is removed first because ZipFile.ExtractToDirectory throws
                // when a target file already exists; a failed delete is only logged, and
                // extraction may then fail on the leftover files.
                if (!string.IsNullOrWhiteSpace(_avatarInstallPath) && Directory.Exists(_avatarInstallPath))
                {
                    try
                    {
                        mLogger.Log(Severity.INFO, "Deleting previous avatar install...");
                        Directory.Delete(_avatarInstallPath, true);
                        mLogger.Log(Severity.INFO, "Delete previous avatar completed.");
                    }
                    catch (Exception e)
                    {
                        mLogger.Log(Severity.ERROR, "Delete folder exception: " + e.Message);
                    }
                }

                try
                {
                    mLogger.Log(Severity.INFO, "Extracting Avatar...");
                    // The archive is extracted into avatarInstallBasePath, while the delete above
                    // targets _avatarInstallPath.
                    ZipFile.ExtractToDirectory(avatarTempDownloadPath, avatarInstallBasePath);
                    mLogger.Log(Severity.INFO, "Extract Avatar completed.");
                    extractSuccess = true;
                }
                catch (Exception e)
                {
                    mLogger.Log(Severity.ERROR, "Extract file exception: " + e.Message);
                }

                CleanUpTempDownloadFiles(avatarTempBasePath);
                AvatarInstallPercentage = 100.0;
                CurrentAvatarInstallState = AvatarInstallState.Validating;
                AvatarValidationState = AvatarValidationStateEnum.NotValidated;
                // Validation runs synchronously here, so a blocking CancelAvatarInstallation that
                // joins this thread also waits for validation to finish.
                ValidateAvatarInstallThreadFunc();
            }
            else
            {
                this.Dispatcher.Invoke((Action)(() => {
                    brdAvatarInstallProgress.Visibility = Visibility.Collapsed;
                    btnInstallAvatar.Visibility = Visibility.Visible;
                }));
            }

            // extractSuccess is also false when the downloaded file was missing, so that path
            // shows the error box after the install button is restored.
            if (!extractSuccess)
            {
                ResourceManager resmgr = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                ShowAvatarMessageBox(resmgr.GetString("avatar_hash_mismatched"), MessageBoxImage.Error);
            }
            else
            {
                CameraUI.Properties.Settings.Default.IsShowAvatarResetNotification = true;
            }
        }

        /// <summary>
        /// Extracts the youtubedl archive into youtubedlInstallPath. If the executable is not at
        /// the top level, any first-level subfolder holding it has its files copied up and is then
        /// deleted; an archive laid out as "pkg\\exe" ends with the exe in the install root. Errors
        /// are logged, and the progress is set to 100 either way.
        /// </summary>
        private void ExtractYoutubedlThreadFunc()
        {
            if (File.Exists(youtubedlTempDownloadPath))
            {
                if (!string.IsNullOrWhiteSpace(youtubedlInstallPath) && Directory.Exists(youtubedlInstallPath))
                {
                    try
                    {
                        mLogger.Log(Severity.INFO, "Deleting previous youtubedl install...");
                        Directory.Delete(youtubedlInstallPath, true);
                        mLogger.Log(Severity.INFO, "Delete previous youtubedl completed.");
                    }
                    catch (Exception e)
                    {
                        mLogger.Log(Severity.ERROR, "Delete folder exception: " + e.Message);
                    }
                }

                try
                {
                    mLogger.Log(Severity.INFO, "Extracting youtubedl...");
                    ZipFile.ExtractToDirectory(youtubedlTempDownloadPath, youtubedlInstallPath);
                    if (!File.Exists(Path.Combine(youtubedlInstallPath, youtubedlexe)))
                    {
                        var subdirs = Directory.GetDirectories(youtubedlInstallPath);
                        foreach (var dir in subdirs)
                        {
                            if (File.Exists(Path.Combine(dir, youtubedlexe)))
                            {
                                // Only files are copied, not nested folders; File.Copy without
                                // overwrite throws if a file of that name already exists in the
                                // install root, which ends the loop through the catch below.
                                foreach (var file in Directory.GetFiles(dir))
                                {
                                    File.Copy(file, Path.Combine(youtubedlInstallPath, Path.GetFileName(file)));
                                }

                                Directory.Delete(dir, true);
                            }
                        }
                    }
                    mLogger.Log(Severity.INFO, "Extract youtube-dl completed.");
                }
                catch (Exception e)
                {
                    mLogger.Log(Severity.ERROR, "Extract file exception: " + e.Message);
                }

                CleanUpTempDownloadFiles(youtubedlTempBasePath);
                VideoImportPercentage = 100.0;
            }
        }

        /// <summary>
        /// Deletes the youtubedl temporary folder and its contents; a blank or missing path does
        /// nothing and delete errors are only logged.
        /// </summary>
        private void CleanUpYoutubedlDownloadFiles()
        {
            if (!string.IsNullOrWhiteSpace(youtubedlTempBasePath) && Directory.Exists(youtubedlTempBasePath))
            {
                try
                {
                    mLogger.Log(Severity.INFO, "Cleaning up downloaded files...");
                    Directory.Delete(youtubedlTempBasePath, true);
                    mLogger.Log(Severity.INFO, "Clean up downloaded files completed.");
                }
                catch (Exception e)
                {
                    mLogger.Log(Severity.ERROR, "Delete file exception: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Deletes the given folder recursively; a null, blank or missing path is ignored and
        /// failures are only logged, so callers on error paths can call it without checks.
        /// </summary>
        private void CleanUpTempDownloadFiles(string path)
        {
            if (!string.IsNullOrWhiteSpace(path) && Directory.Exists(path))
            {
                try
                {
                    mLogger.Log(Severity.INFO, "Cleaning up downloaded files...");
                    Directory.Delete(path, true);
                    mLogger.Log(Severity.INFO, "Clean up downloaded files completed.");
                }
                catch (Exception e)
                {
                    mLogger.Log(Severity.ERROR, "Delete file exception: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Acts only while an avatar install is in the Installing state. With blocking set it spins
        /// with Thread.Yield until the client is no longer busy and then joins the extract thread;
        /// the cancel button passes false, so the UI thread does not wait.
        /// </summary>
        private void CancelAvatarInstallation(bool blocking)
        {
            if (CurrentAvatarInstallState == AvatarInstallState.Installing)
            {
                mLogger.Log(Severity.INFO, "Canceling Avatar installation...");
                if (avatarDownloadClient != null && avatarDownloadClient.IsBusy)
                {
                    avatarDownloadClient.CancelAsync();
                    if (blocking)
                    {
                        while (avatarDownloadClient.IsBusy)
                        {
                            Thread.Yield();
                        }
                    }
                }

                if (blocking && avatarExtractThread != null && avatarExtractThread.IsAlive)
                {
                    avatarExtractThread.Join();
                }
            }
        }

        private void YoutubedlDownloadClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The youtubedl transfer reports into AvatarInstallPercentage with the same 0.99
            // scaling as the avatar download.
            AvatarInstallPercentage = e.ProgressPercentage * 0.99;
        }

        /// <summary>
        /// Runs when the youtubedl archive transfer ends; in both branches the sending client is
        /// disposed at the end.
        /// </summary>
        private void YoutubedlDownloadClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            mLogger.Log(Severity.INFO, string.Format("Downloading youtubedl Completed, Succeed={0}", !e.Cancelled));
            if (!e.Cancelled)
            {
                // After a youtube-dl download this starts ExtractYoutubedlThreadFunc on its own
                // thread.
                Thread youtubedlExtractThread = new Thread(ExtractYoutubedlThreadFunc);
                youtubedlExtractThread.Start();
            }
            else
            {
                CleanUpTempDownloadFiles(avatarTempBasePath);
                CurrentAvatarInstallState = AvatarInstallState.NotInstalled;
            }

            (sender as WebClient)?.Dispose();
        }

        /// <summary>
        /// Called from the network change handlers. A busy avatar install download is cancelled
        /// with a message queued through BeginInvoke; a running cloud sync has its flags cleared
        /// and shows its error box through Invoke, which waits until the box is closed.
        /// </summary>
        private void StopAvatarDownload()
        {
            if (avatarDownloadClient != null && avatarDownloadClient.IsBusy)
            {
                this.Dispatcher.BeginInvoke(new Action(() => {
                    ChromaCamMessageBox.ShowUnique(new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("avatar_download_disconnected_msg"), "", MessageBoxButton.OK, MessageBoxImage.Error);
                }));

                avatarDownloadClient.CancelAsync();
            }

            if (IsSyncModel && mIsDownloadingAvatarModel)
            {
                mLogger.Log(Severity.ERROR, "Download Avatar model exception: network disconnect");
                mIsDownloadingAvatarModel = false;
                IsSyncModel = false;

                this.Dispatcher.Invoke((Action)(() => {
                    ChromaCamMessageBox.ShowUnique(new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("avatar_creator_error_msg"), "", MessageBoxButton.OK, MessageBoxImage.Error);
                }));
            }
        }

        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            // Any address change, including a new connection or lease, stops the running
            // downloads, not only a lost connection.
            mLogger?.Log(Severity.INFO, "NetworkAddressChanged");
            StopAvatarDownload();
        }

        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            if (!e.IsAvailable)
            {
                mLogger.Log(Severity.INFO, "NetworkAvailabilityChanged: Disconnected");
                StopAvatarDownload();
            }
        }
        #endregion Download and Extract Avatar

        #region Avatar laod microphone devices
        /// <summary>
        /// Fills the lip-sync microphone box. Entry 0 is the "disable" text and each line of
        /// MicDevices.txt follows, so the saved LipSyncMicIndex is the box index minus one: -1
        /// means disabled and 0 the first device. The file watcher is started on the first call.
        /// </summary>
        private void LoadAvatarMicrophoneDevices()
        {
            if (_avatarDataPath == String.Empty)
            {
                //   Initialize avatar data path
                _avatarDataPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                     @"milerel\AvatarData");
            }

            string microphoneFile = Path.Combine(_avatarDataPath, "MicDevices.txt");
            if (File.Exists(microphoneFile))
            {
                List<string> micDevices = new List<string>();
                micDevices.Add(new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("Disable_Lipsync"));
                try
                {
                    // A read error keeps the lines read so far; the partial list is still applied
                    // below.
                    foreach (string line in System.IO.File.ReadLines(microphoneFile))
                    {
                        micDevices.Add(line);
                    }
                }
                catch (System.Exception ex)
                {
                    mLogger.Log(Severity.ERROR, "LoadAvatarMicrophoneDevices exception: " + ex.Message);
                }

                // The box update is queued on the UI thread without waiting, so this method
                // returns before the list is shown.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    cboLipSyncMic.ItemsSource = micDevices;
                    if (currentMicName != "" && micDevices.Contains(currentMicName))
                    {
                        // When the remembered name is still the selected item, its index is taken
                        // again from the new list and pushed to settings and the client, so the
                        // saved index follows the name if its line moved in the file. If the name
                        // exists but is not selected, nothing changes.
                        if (cboLipSyncMic.SelectedItem != null && cboLipSyncMic.SelectedItem.ToString() == currentMicName)
                        {
                            cboLipSyncMic.SelectedIndex = micDevices.IndexOf(currentMicName);
                            ErrorHandledClientCall(() =>
                            {
                            CameraUI.Properties.Settings.Default.LipSyncMicIndex = cboLipSyncMic.SelectedIndex - 1;
                                CameraUI.Properties.Settings.Default.Save();

                                client.SetLipSyncMicrophoneIndex(CameraUI.Properties.Settings.Default.LipSyncMicIndex);
                            });
                        }
                    }
                    else
                    {
                    // Valid saved values run from -1 to Count - 2. Example: two devices give Count
                    // 3, so saved 1 selects box index 2; saved 2 or -2 falls back to index 0, the
                    // disable entry.
                    if ((CameraUI.Properties.Settings.Default.LipSyncMicIndex >= -1) && (CameraUI.Properties.Settings.Default.LipSyncMicIndex < (micDevices.Count - 1)))
                    {
                        cboLipSyncMic.SelectedIndex = CameraUI.Properties.Settings.Default.LipSyncMicIndex + 1;
                        }
                        else
                        {
                            cboLipSyncMic.SelectedIndex = 0;
                        }
                    }
                }));
            }
            else if (cboLipSyncMic.ItemsSource == null)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    List<string> micDevices = new List<string>();
                    micDevices.Add(new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("Disable_Lipsync"));
                    cboLipSyncMic.ItemsSource = micDevices;
                    cboLipSyncMic.SelectedIndex = 0;
                })); 
            }

            if (microphoneAvatarFileWatcher == null)
            {
                MonitorMicrophoneAvatarFileWatcher();
            }
        }
        #endregion

        #region Avatar
        private void btnInstallAvatar_Click(object sender, RoutedEventArgs e)
        {
            DownloadAvatar();
        }

        private void btnCancelAvatarInstall_Click(object sender, RoutedEventArgs e)
        {
            CancelAvatarInstallation(false);
        }

        private void cboLipSyncMic_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex in LoadAvatarMicrophoneDevices also raises this handler when
            // the index changes, so those paths save the index and update the client too.
            currentMicName = cboLipSyncMic.SelectedItem == null ? "" : cboLipSyncMic.SelectedItem.ToString();
            CameraUI.Properties.Settings.Default.LipSyncMicIndex = cboLipSyncMic.SelectedIndex - 1;
            CameraUI.Properties.Settings.Default.Save();
            ErrorHandledClientCall(() =>
            {
                client.SetLipSyncMicrophoneIndex(CameraUI.Properties.Settings.Default.LipSyncMicIndex);
                mLogger.Log(Severity.INFO,
                    string.Format("Avatar Lip Sync Mic Index: {0}", CameraUI.Properties.Settings.Default.LipSyncMicIndex));
            });

            App app = Application.Current as App;
            int lipSyncIndex = CameraUI.Properties.Settings.Default.LipSyncMicIndex;
            // The metric reports the box position, saved index + 1; 0 means lip sync disabled.
            app.PostMetric("ChromaCam avatar lip sync: " + (lipSyncIndex + 1).ToString());
        }
        #endregion Avatar
        private void btnCancelImportAvatar_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling is offered only while an import worker is busy and running.
            if (ImportingAvatar && importAvatarStatus == ImportStatus.RUNNING && importAvatarbgw != null && importAvatarbgw.IsBusy)
            {
                try
                {
                    // PAUSE stops AvatarImportProgressTimer_Tick from advancing the bar while the
                    // confirmation is open, and disabling the button blocks a second prompt;
                    // answering No restores RUNNING and the button.
                    importAvatarStatus = ImportStatus.PAUSE;
                    btnCancelImportAvatar.IsEnabled = false;
                    if (ChromaCamMessageBox.Show(this, new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("cancel_import_confirm"), "ChromaCam",
                        MessageBoxButton.YesNo, MessageBoxImage.Warning, 0) == System.Windows.Forms.DialogResult.Yes)
                    {
                        CancelImportAvatar();
                    }
                    else
                    {
                        importAvatarStatus = ImportStatus.RUNNING;
                        btnCancelImportAvatar.IsEnabled = true;
                        btnCancelImportAvatar.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("Cancel");
                    }
                }
                catch
                {    
                }
            }
        }

        #region FreeAvatarText
        private void InitFreeAvatarTimer()
        {
            // The timer ticks once per second but is not started here.
            mFreeAvatarTimer = new DispatcherTimer();
            mFreeAvatarTimer.Interval = TimeSpan.FromSeconds(1);
            mFreeAvatarTimer.Tick += new EventHandler(FreeAvatarTimer_Tick);

            // Start the timer later when the plugin was inside the preview region
            mAvatarTimerCounter = 0;
            ShowLimitTimeCounter = false;
            tbkLimitTimeCounter.Text = "--:--";
        }

        private void FreeAvatarTimer_Tick(object sender, EventArgs e)
        {
            // The counter is checked only without the custom avatar feature. When it reaches
            // LIMIT_AVATAR_PREVIEW_SEC the first avatar in AvatarsCollection is selected, the
            // timer stops and the limited preview flags are set.
            if (!IsFeatureEnabled(PremiumFeatures.CUSTOM_AVATAR))
            {
                if (mAvatarTimerCounter >= LIMIT_AVATAR_PREVIEW_SEC)
                {
                    AvatarSelect_Click(AvatarsCollection[0], null);
                    tbkLimitTimeCounter.Text = "--:--";
                    mFreeAvatarTimer.Stop();
                    LimitedFeatureText = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("avatar_limited_preview");
                    IsAvatarLimited = ShowLimitAvatarPreview = true;
                }
                else
                {
                    ShowLimitTimeCounter = true;
                    if ((mTimer != null) && !mTimer.IsEnabled)
                    {
                        // The label shows elapsed seconds as minutes and seconds, for example 75
                        // as "01:15", only when mTimer exists and is not running.
                        tbkLimitTimeCounter.Text = TimeSpan.FromSeconds(mAvatarTimerCounter).ToString(@"mm\:ss");
                    }
                }
            }
            // The counter grows on every tick, also when the feature is enabled.
            mAvatarTimerCounter++;
        }
        #endregion

        public string LimitedFeatureText
        {
            get
            {
                return _limitedFeatureText;
            }
            set
            {
                // Change notification is raised only when the text actually differs.
                if (_limitedFeatureText == value)
                {
                    return;
                }

                _limitedFeatureText = value;
                OnPropertyChanged("LimitedFeatureText");
            }
        }

        public double AvatarControlExtraSpaceHeight
        {
            get
            {
                return _avatarControlExtraSpaceHeight;
            }
            set
            {
                // The comparison is exact, so any different double value raises the notification.
                if (_avatarControlExtraSpaceHeight == value)
                {
                    return;
                }

                _avatarControlExtraSpaceHeight = value;
                OnPropertyChanged("AvatarControlExtraSpaceHeight");
            }
        }

        #region AvatarImportingProgressBar
        private void InitAvatarImportProgressTimer(double tickTime)
        {
            // A running earlier timer is stopped before being replaced, so two timers cannot both
            // advance the percentage; the new timer is not started here.
            if (mAvatarImportProgressTimer != null && mAvatarImportProgressTimer.IsEnabled)
            {
                mAvatarImportProgressTimer.Stop();
            }

            mAvatarImportProgressTimer = new DispatcherTimer();
            mAvatarImportProgressTimer.Interval = TimeSpan.FromMilliseconds(tickTime);
            mAvatarImportProgressTimer.Tick += new EventHandler(AvatarImportProgressTimer_Tick);
        }

        private void AvatarImportProgressTimer_Tick(object sender, EventArgs e)
        {
            // The bar advances only while the import is RUNNING, so the PAUSE set during the
            // cancel prompt freezes it.
            if (importAvatarStatus == ImportStatus.RUNNING)
            {
                if (AvatarImportPercentage < 100.0)
                {
                    // One tick can pass 100, e.g. 98 plus a 5 step gives 103; the next tick sets
                    // it back to 100.
                    AvatarImportPercentage += mEachTickPercentage;
                }
                else
                {
                    AvatarImportPercentage = 100.0;
                }
            }
        }
        #endregion AvatarImportingProgressBar

        #region DefaultIdleAnimation
        private void InitDefaultIdleAnimationTimer()
        {
            mDefaultIdleAnimationTimer = new DispatcherTimer();
            // A zero interval makes the timer tick at the dispatcher's next chance after Start;
            // the handler stops it first, so each Start gives one tick.
            mDefaultIdleAnimationTimer.Interval = TimeSpan.Zero;
            mDefaultIdleAnimationTimer.Tick += new EventHandler(DefaultIdleAnimationTimer_Tick);
        }

        /// <summary>
        /// Applies the idle animation. When both the current and the default animation are in the
        /// sit-down state, the sitting idle animation is chosen and its default checkbox set
        /// instead; without a default, the animation whose URL contains anim_off.png is used.
        /// </summary>
        private void DefaultIdleAnimationTimer_Tick(object sender, EventArgs e)
        {
            mDefaultIdleAnimationTimer.Stop();
            if (DefaultIdleAnimation != null)
            {
                if ((CurrAnimation.AnimationState == SIT_DOWN_STATE) && (DefaultIdleAnimation.AnimationState == SIT_DOWN_STATE))
                {
                    ThemeButton sittingIdle = AnimationsCollection.FirstOrDefault(x => (x.AnimationState == SITTING_IDLE_STATE));
                    if (sittingIdle != null)
                    {
                        sittingIdle.cbxDefaultIdle.IsChecked = true;
                        AnimationSelect_Click(sittingIdle, null);
                    }
                }
                else // use default one
                {
                    AnimationSelect_Click(DefaultIdleAnimation, null);
                }
            }
            else
            {
                ThemeButton standingIdle = AnimationsCollection.FirstOrDefault(x => x.URL.Contains(@"anim_off.png"));
                if (standingIdle != null)
                {
                    AnimationSelect_Click(standingIdle, null);
                }
            }
        }
        #endregion
    }
}
