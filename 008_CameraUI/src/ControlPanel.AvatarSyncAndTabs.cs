/*
 * Holds part of the ControlPanel window: bindable properties that switch tabs and feature flags,
 * and the avatar creator sync that matches locally created avatars with their cloud copies.
 * Selecting the avatars tab either shows a validation or version message or, when the avatar
 * package is valid and installed, calls SyncCreatorAvatarModels. That method runs a background
 * task that uploads CREATED avatars through UploadAvatar, deletes and updates avatars according to
 * GetSyncedAvatars, downloads new ones, then reports errors and saves settings. DeleteAvatar and
 * ForceAvatarUnlock keep the saved current avatar index pointing at a usable tile. Many setters
 * ignore an unchanged value, store it in an m-prefixed field and raise OnPropertyChanged; some
 * also push the value through remoteController or client, or save Properties.Settings.Default.
 */
using Downloader;
using HtmlAgilityPack;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalbeRex;
using psy;
using QRCoder;
using RestSharp;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.IO.Pipes;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Resources;
using System.Security;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using UIResources;
using Thrift.Transport;
using YoutubeExplode;
using YoutubeExplode.Common;
using YoutubeExplode.Videos.ClosedCaptions;
using YoutubeExplode.Videos.Streams;
using File = System.IO.File;
using WpfApp = System.Windows.Application;
using MediaColor = System.Windows.Media.Color;
using RalbeRex.Controllers.Response;
using System.Security.Policy;


namespace CameraUI
{
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        #region AI Gen
        /// <summary>
        /// Selecting the avatars tab makes AvatarsCollection the active collection and hides the
        /// upgrade overlay. It then takes at most one follow-up: an error when validation is
        /// Invalid, a one-time version notice, or a cloud sync when the package is Valid and
        /// Installed. Deselecting only updates the flags.
        /// </summary>
        public bool IsSelectedAvatars
        {
            get
            {
                return mIsSelectedAvatars; 
            }
            set
            {
                if (value == mIsSelectedAvatars)
                    return;

                // This is computed before the branch below, so the sync indicator stays on only
                // while a model download is running and the tab is being selected; deselecting the
                // tab always turns it off.
                IsSyncModel = mIsDownloadingAvatarModel && value;
                if (value)
                {
                    mActiveCollection = AvatarsCollection;
                    UpgradeOverlay.Visibility = Visibility.Hidden;

                    if (AvatarValidationState == AvatarValidationStateEnum.Invalid)
                    {
                        // Message text is looked up by key in the CameraUI.MidaVik resources of
                        // this assembly; the same lookup pattern is used for every message box in
                        // this file.
                        ResourceManager rm = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());
                        ShowAvatarMessageBox(rm.GetString("avatar_hash_mismatched"), MessageBoxImage.Error);
                    }
                    else if (showAvatarNewVersionMsg)
                    {
                        // The flag is cleared before the notice is shown, so the notice appears
                        // once. Later selections fall through to the sync branch, which means the
                        // selection that shows the notice does not sync.
                        showAvatarNewVersionMsg = false;
                        ResourceManager rm = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());
                        ShowAvatarMessageBox(rm.GetString("avatar_version_mismatched"), MessageBoxImage.Information);
                    }
                    else if (AvatarValidationState == AvatarValidationStateEnum.Valid && CurrentAvatarInstallState == AvatarInstallState.Installed)
                    {
                        // Sync starts only when both conditions hold; an Invalid state or a
                        // pending version notice on this selection prevents it.
                        SyncCreatorAvatarModels();
                    }
                }

                // The field is assigned after the side effects, so code run inside those branches
                // still reads the previous value through the getter.
                mIsSelectedAvatars = value; 
                OnPropertyChanged("IsSelectedAvatars");
            }
        }

        /// <summary>
        /// Sync-in-progress flag for binding. SyncCreatorAvatarModels sets it from its background
        /// task as well as from UI-thread setters, and each change raises one notification.
        /// </summary>
        public bool IsSyncModel
        {
            get
            {
                return mIsSyncModel;
            }
            set
            {
                if (value == mIsSyncModel)
                    return;
                mIsSyncModel = value;
                OnPropertyChanged("IsSyncModel");
            }
        }

        /// <summary>
        /// Removes a tile, moves the saved current index to a valid tile, updates or drops the
        /// matching creator record, deletes the local model and thumbnail, then saves settings. It
        /// always returns true, so callers cannot tell whether any files were deleted.
        /// </summary>
        private async Task<bool> DeleteAvatar(ThemeButton avatar)
        {
            // The position is captured before removal because the tile that follows it slides into
            // that position and becomes the candidate for the new selection.
            int index = AvatarsCollection.IndexOf(avatar);
            AvatarsCollection.Remove(avatar);

            int newCurrIndex = Properties.Settings.Default.CurrentAvatarIndex;
            if (CurrAvatar == avatar)
            {
                // Clamped to the last remaining tile. Example: with 4 tiles left (0..3), deleting
                // the current avatar at index 4 gives min(3, 4) = 3. Deleting it at index 1 gives
                // 1, the tile that moved up into its place.
                newCurrIndex = Math.Min(AvatarsCollection.Count - 1, index);
                // A candidate at index 2 whose URL contains "avt_add" is not used; the selection
                // goes to the first tile instead.
                if (newCurrIndex == 2 && AvatarsCollection[2].URL.Contains("avt_add"))
                {
                    newCurrIndex = 0;
                }
                // The candidate must be selectable through ForceAvatarUnlock. If it is not, the
                // saved index becomes 0, matching the first tile that ForceAvatarUnlock selects on
                // failure.
                if (!await ForceAvatarUnlock(AvatarsCollection[newCurrIndex]))
                    newCurrIndex = 0;
            }
            else if (index < Properties.Settings.Default.CurrentAvatarIndex)
                newCurrIndex = Properties.Settings.Default.CurrentAvatarIndex - 1;
            // When a non-current tile before the current one is deleted, the current index drops
            // by one so it still names the same avatar. Example: deleting index 2 while current is
            // 5 stores 4. Deleting a tile after the current one leaves the index unchanged.
            Properties.Settings.Default.CurrentAvatarIndex = newCurrIndex;

            // A record must match both the model hash and the tile's creator status. A tile
            // without such a record is only removed from the collection, and its files stay on
            // disk.
            CreatorAvatar ca = Properties.Settings.Default.CreatorAvatars.Find(x => x.ModelHash == avatar.ModelHash && x.Status == avatar.CreatorStatus);
            if (ca != null)
            {
                // A SYNCED record is kept and marked REMOVED. SyncCreatorAvatarModels drops
                // REMOVED records from settings when GetSyncedAvatars lists them as removable. A
                // record that never reached the cloud is dropped at once.
                if (ca.Status == CreatorAvatarStatus.SYNCED)
                {
                    ca.Status = CreatorAvatarStatus.REMOVED;
                }
                else
                {
                    Properties.Settings.Default.CreatorAvatars.Remove(ca);
                }

                if (System.IO.File.Exists(avatar.URL))
                {
                    // The thumbnail path is derived from the model URL. It is deleted only after
                    // the model delete succeeds, because an exception from the first Delete jumps
                    // straight to the log.
                    string thumbPath = GetAvatarThumbnailPath(avatar.URL);
                    try
                    {
                        System.IO.File.Delete(avatar.URL);
                        if (System.IO.File.Exists(thumbPath))
                        {
                            System.IO.File.Delete(thumbPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        mLogger.Log(Severity.Error, "Failed to delete custome image to given path w/mess: " + ex.Message);
                    }
                }
            }
            
            // Saves even when no record matched, so the index change is persisted in every case.
            Properties.Settings.Default.Save();
            return true;
        }

        /// <summary>
        /// Uploads one creator avatar and, on success, turns it into a cloud-synced tile. It runs
        /// synchronously on the sync background task, so all UI changes go through the dispatcher.
        /// If no record has the avatar's hash it does nothing, and isExceed stays false.
        /// </summary>
        private void UploadAvatar(ThemeButton avatar, out bool isExceed)
        {
            isExceed = false;
            int index = Properties.Settings.Default.CreatorAvatars.FindIndex(x => x.ModelHash == avatar.ModelHash);
            // FindIndex returns -1 when no record matches, and that case skips the upload
            // entirely.
            if (index >= 0 && index < Properties.Settings.Default.CreatorAvatars.Count)
            {
                // The upload sends the .glb file next to the tile's URL together with its
                // thumbnail; the controller returns the cloud id and an error message through out
                // parameters.
                string modelPath = System.IO.Path.ChangeExtension(avatar.URL, "glb");
                string thumbPath = GetAvatarThumbnailPath(avatar.URL);
                AvatarCloudController.ErrorCode result = avatarCloudController.UploadAvatar(modelPath, thumbPath, out string modelId, out string newModelHash, out string errMsg);
                if (result == AvatarCloudController.ErrorCode.OK)
                {
                    // The tile's URL is set to the record's stored ModelPath, which is written
                    // back to the record unchanged.
                    string newModelPath = Properties.Settings.Default.CreatorAvatars[index].ModelPath;

                    Properties.Settings.Default.CreatorAvatars[index].Id = modelId;
                    Properties.Settings.Default.CreatorAvatars[index].Status = CreatorAvatarStatus.SYNCED;
                    Properties.Settings.Default.CreatorAvatars[index].ModelPath = newModelPath;

                    // The tile's bound properties are changed on the UI thread because this method
                    // runs on a worker thread during sync.
                    Dispatcher.Invoke(() => {
                        avatar.CreatorStatus = CreatorAvatarStatus.SYNCED;
                        avatar.CloudId = modelId;
                        avatar.URL = newModelPath;
                        avatar.EnableCloudMenu = true;
                        });

                    // After a successful upload the local .glb and thumbnail are removed; the
                    // record is now SYNCED with a cloud id.
                    DeleteFile(modelPath);
                    DeleteFile(thumbPath);

                    mLogger.Log(Severity.Debug, "Upload model success: " + modelPath);
                    return;
                }

                mLogger.Log(Severity.Error, "Fail to upload avatar to cloud: " + errMsg);
                // For INVALID_ARGUMENT the avatar is removed from the panel and its local files
                // are deleted. Other failures leave the record CREATED, so the upload loop in a
                // later sync tries it again.
                if (result == AvatarCloudController.ErrorCode.INVALID_ARGUMENT)
                {
                    // Invoke hands back the Task from DeleteAvatar, and this synchronous method
                    // does not wait on it before deleting the files itself.
                    Dispatcher.Invoke<Task>(async () => await DeleteAvatar(avatar));
                    DeleteFile(modelPath);
                    DeleteFile(thumbPath);
                }
                // Only EXCEED_LIMIT sets the flag; SyncCreatorAvatarModels then skips the
                // remaining uploads.
                isExceed = result == AvatarCloudController.ErrorCode.EXCEED_LIMIT;
                // Every failure shows one dialog. EXCEED_LIMIT shows the paid-limit text with a
                // warning icon, NETWORK_ERROR shows the network text with an error icon, and all
                // other codes show the generic upload failure.
                Dispatcher.Invoke(() =>
                {
                    ResourceManager rm = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());
                    MessageBoxImage icon = MessageBoxImage.Error;
                    string msg = rm.GetString("avatar_creator_fail_to_upload");
                    if (result == AvatarCloudController.ErrorCode.EXCEED_LIMIT)
                    {
                        msg = rm.GetString("avatar_creator_exceeded_limit_for_paid_user_msg");
                        icon = MessageBoxImage.Warning;
                    }
                    else if (result == AvatarCloudController.ErrorCode.NETWORK_ERROR)
                    {
                        msg = rm.GetString("network_disruption_msg");
                    }
                    ChromaCamMessageBox.ShowUnique(msg, "ChromaCam",
                        MessageBoxButton.OK, icon);
                });
            }
        }

        /// <summary>
        /// Deletes a folder recursively. A missing folder does nothing, and any exception is logged
        /// rather than thrown, so callers can use it for cleanup in any path.
        /// </summary>
        private void DeleteFolder(string folderPath)
        {
            try
            {
                if (Directory.Exists(folderPath))
                {
                    Directory.Delete(folderPath, true);
                }
            }
            catch (Exception e)
            {
                mLogger.Log(Severity.Error, "Fail to delete folder: " + e.Message);
            }
        }


        /// <summary>
        /// Selects an avatar with the avatar lock state set and returns whether that selection
        /// succeeded. A null avatar returns false. On failure it selects the first tile instead.
        /// The tile shows an importing state without text during the call.
        /// </summary>
        private async Task<bool> ForceAvatarUnlock(ThemeButton avatar)
        {
            if (avatar == null)
                return false;
            avatar.Importing = true;
            avatar.HideImportingText = true;
            bool ret = false;
            try
            {
                SetAvatarLockState(true);
                // AvatarSelect_Click is called directly with a null event argument; its boolean
                // result decides whether the fallback runs.
                ret = await AvatarSelect_Click(avatar, null);
                SetAvatarLockState(false);
                if (!ret)
                {
                    // The fallback's result is ignored, so ret stays false and callers such as
                    // DeleteAvatar use index 0.
                    await AvatarSelect_Click(AvatarsCollection[0], null);
                }

            }
            catch (Exception e)
            {
                // Exceptions are logged, not rethrown; the method then returns the ret value at
                // that point, which is false unless the first selection had already succeeded.
                mLogger.Log(Severity.Error, "Fail to force unlock avatar: " + e.ToString());
            }
            // The importing flags are cleared after the try/catch, so they reset on success,
            // failure and exception alike.
            avatar.Importing = false;
            avatar.HideImportingText = false;
            return ret;
        }

        /// <summary>
        /// Reconciles creator avatars with the cloud in one background run: network check, upload
        /// CREATED avatars, apply removals, update changed models, download new ones, report
        /// errors, save settings. It returns at once when the creator feature is off. While
        /// mIsDownloadingAvatarModel is set it only logs and does not queue another run.
        /// </summary>
        private void SyncCreatorAvatarModels()
        {
            if (!AvatarCreatorEnabled)
            {
                return;
            }
            if (!mIsDownloadingAvatarModel)
            {
                // Task.Run is not awaited. This catch therefore sees only failures in starting the
                // task; exceptions thrown inside the lambda stay on the returned task.
                try
                {
                    Task.Run(async () =>
                    {
                        // check if network is available
                        if (!IsNetworkAvailable()) 
                        {
                            Dispatcher.Invoke(() =>
                            {
                                ResourceManager rm = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());
                                ChromaCamMessageBox.ShowUnique(rm.GetString("network_disruption_msg"), "",
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                            });
                            // Clears the download flag so a later selection of the avatars tab can
                            // start a new sync.
                            mIsDownloadingAvatarModel = false;
                            return;
                        }

                        // upload local created models
                        foreach (ThemeButton avt in AvatarsCollection.ToList())
                        {
                            if (avt.IsCreatorAvatar && avt.CreatorStatus == CreatorAvatarStatus.CREATED)
                            {
                                IsSyncModel = true;
                                UploadAvatar(avt, out bool isExceed);
                                if (isExceed)
                                {
                                    // After EXCEED_LIMIT the other CREATED avatars keep their
                                    // status and are tried again in a later run.
                                    break;  // no need to upload remainning
                                }
                            }
                        }

                        // get available creator avatars from cloud
                        (List<CreatorAvatar> downloadableAvatars, List<CreatorAvatar> removableAvatars, List<CreatorAvatar> updatableAvatars)
                            = GetSyncedAvatars();
                        // GetSyncedAvatars splits cloud state into three lists: avatars to
                        // download, to remove and to update. The indicator shows only while the
                        // matching phase has work.
                        IsSyncModel = removableAvatars.Count > 0;
                        foreach (var avt in removableAvatars)
                        {
                            // A cloud record is matched to a tile by cloud id. Tiles still CREATED
                            // or IMPORTED are never deleted here; a tile without a cloud id match
                            // is simply skipped.
                            ThemeButton deleteAvatar = AvatarsCollection.Where(x => x.IsCreatorAvatar && avt.Id == x.CloudId).FirstOrDefault();
                            if (deleteAvatar != null && deleteAvatar.CreatorStatus != CreatorAvatarStatus.CREATED
                                && deleteAvatar.CreatorStatus != CreatorAvatarStatus.IMPORTED)
                            {
                                // DeleteAvatar changes UI collections, so it runs on the
                                // dispatcher. The task it returns is awaited here, so deletions
                                // happen one at a time.
                                await Dispatcher.Invoke(async () => await DeleteAvatar(deleteAvatar));
                            }

                            // Only records marked REMOVED are dropped from settings here; other
                            // removable records stay in the list.
                            if (avt.Status == CreatorAvatarStatus.REMOVED)
                            {
                                Properties.Settings.Default.CreatorAvatars.Remove(avt);
                            }
                        }

                        // update avatar files
                        IsSyncModel = updatableAvatars.Count > 0;
                        // Both error flags are reset here, set by the download completion handlers
                        // below, and read after DownloadAvatarModels to pick the final message.
                        mHaveDownloadingErrors = false;
                        mHaveNetworkErrors = false;
                        foreach (var avt in updatableAvatars)
                        {
                            // Updates apply only to cloud avatars that have a local record with
                            // the same model hash; the rest are skipped.
                            var local = Properties.Settings.Default.CreatorAvatars.Find(x => avt.ModelHash == x.ModelHash);
                            if (local == null)
                            {
                                continue;
                            }

                            // The new model goes to the .glb beside the record's ModelPath. It is
                            // downloaded first into a fresh random temp folder, so a failed or
                            // invalid download never overwrites the existing local model.
                            string glbFile = System.IO.Path.ChangeExtension(local.ModelPath, "glb");
                            string tempDownloadPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                            string tempModelPath = System.IO.Path.Combine(tempDownloadPath, System.IO.Path.GetFileName(glbFile));
                            Directory.CreateDirectory(tempDownloadPath);

                            mLogger.Log(Severity.Information, "Update avatar model: " + avt.Id + ", " + avt.ModelUri + ", "
                                + avt.ModelHash + ", " + glbFile);
                            
                            var downloader = CreateDownloadService();
                            // The completion handler handles both outcomes. On error it deletes
                            // the temp file and sets the download error flag, and also the network
                            // flag when the message matches the send-failure text. On success it
                            // parses and hash-checks the payload before writing the files.
                            downloader.DownloadFileCompleted += (s, a) => {
                                if (a.Error != null)
                                {
                                    mLogger.Log(Severity.Warning, "Fail to download avatar, " + glbFile + ", " + a.Error.Message);
                                    try
                                    {
                                        File.Delete(tempModelPath);
                                    }
                                    catch (Exception e)
                                    {
                                        mLogger.Log(Severity.Debug, "Fail to delete model file: " + e.Message);
                                    }
                                    mHaveDownloadingErrors = true;
                                    // A network failure is detected only by this exact message
                                    // text; any other error wording counts as a plain download
                                    // error.
                                    if (a.Error.Message.Contains("An error occurred while sending the request."))
                                    {
                                        mHaveNetworkErrors = true;
                                    }
                                }
                                else
                                {
                                    // An empty or missing temp file is treated as a failed
                                    // download, just like an error reported by the downloader.
                                    if (File.Exists(tempModelPath) && File.ReadAllBytes(tempModelPath).Length > 0)
                                    {
                                        // ParseResponse, given _cryptoKey and the raw downloaded
                                        // bytes, yields a pair: Item1 holds the model bytes that
                                        // are hashed and written as .glb, and Item2 holds the
                                        // thumbnail bytes.
                                        var content = Parse.ParseResponse(_cryptoKey, File.ReadAllBytes(tempModelPath));
                                        string newHash = GetSHA1(new MemoryStream(content.Item1.ToArray()));
                                        // The SHA-1 of the parsed model must equal the cloud
                                        // record's ModelHash. On a mismatch the temp file is
                                        // discarded and the existing local model and thumbnail
                                        // stay unchanged.
                                        if (avt.ModelHash != newHash)
                                        { 
                                            mLogger.Log(Severity.Warning, "Fail to sync avatar (mismatched model hash), " + avt.Id);
                                            File.Delete(tempModelPath); // model file is invalid
                                            mHaveDownloadingErrors = true;
                                        }
                                        else
                                        {
                                            // The model and thumbnail are written only after the
                                            // hash check passes; the thumbnail path comes from
                                            // GetAvatarThumbnailPath applied to the .glb path.
                                            File.WriteAllBytes(glbFile, content.Item1.ToArray());
                                            string thumbPath = GetAvatarThumbnailPath(glbFile);
                                            File.WriteAllBytes(thumbPath, content.Item2);
                                            mLogger.Log(Severity.Information, "Updated avatar: " + local.Id);
                                        }
                                    }
                                    else
                                    {
                                        mLogger.Log(Severity.Warning, "Fail to download avatar, " + glbFile);
                                        try
                                        {
                                            File.Delete(tempModelPath);
                                        }
                                        catch (Exception e)
                                        {
                                            mLogger.Log(Severity.Debug, "Fail to delete model file: " + e.Message);
                                        }
                                        mHaveDownloadingErrors = true;
                                    }
                                }

                                // The temp folder is removed in every completion path, and the
                                // indicator is cleared after each download.
                                DeleteFolder(tempDownloadPath);
                                IsSyncModel = false;
                            };
                            // Each update is awaited before the next starts. Each uses its own
                            // download service, which is disposed afterwards.
                            await downloader.DownloadFileTaskAsync(avt.ModelUri, tempModelPath);
                            downloader?.Dispose();
                            downloader = null;
                        }

                        // New avatars are downloaded only after all updates have finished; the
                        // indicator stays on only while DownloadAvatarModels runs.
                        IsSyncModel = false;
                        if (downloadableAvatars.Count > 0)
                        {
                            IsSyncModel = true;
                            await DownloadAvatarModels(downloadableAvatars);
                        }

                        // One dialog covers the whole run. It shows the network text if any
                        // failure matched a network error, and the generic creator error
                        // otherwise.
                        if (mHaveDownloadingErrors)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                ResourceManager rm = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());
                                string errMsg = rm.GetString("avatar_creator_error_msg");
                                if (mHaveNetworkErrors)
                                {
                                    errMsg = rm.GetString("network_disruption_msg");
                                }
                                ChromaCamMessageBox.ShowUnique(errMsg, "",
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                            });
                        }

                        // Saves status, id and removal changes to creator records made during the
                        // run. A run that returns early on the network check does not reach this
                        // save.
                        Properties.Settings.Default.Save();
                    });
                }
                catch (Exception e)
                {
                    mLogger.Log(Severity.Information, "Sync creator error: " + e.Message);
                    mIsDownloadingAvatarModel = false;
                    IsSyncModel = false;
                }
            }
            else
            {
                // A sync request during an active model download is only logged and then dropped.
                mLogger.Log(Severity.Debug, "Waiting for downloading avatar model");
            }
        }
        #endregion // AI Gen

        #region Enable Filters
        /// <summary>
        /// This and the four flags below only store the value and raise change notification when
        /// the value changes; they push nothing to the client or remote side.
        /// </summary>
        public bool EnableAvatar
        {
            get
            {
                return mEnableAvatar;
            }
            set
            {
                if (value == mEnableAvatar)
                    return;

                mEnableAvatar = value;
                OnPropertyChanged("EnableAvatar");
            }
        }
        public bool EnableSplashScreen
        {
            get
            {
                return mEnableSplashScreen;
            }
            set
            {
                if (value == mEnableSplashScreen)
                    return;

                mEnableSplashScreen = value;
                OnPropertyChanged("EnableSplashScreen");
            }
        }
        public bool EnableFilter
        {
            get
            {
                return mEnableFilter;
            }
            set
            {
                if (value == mEnableFilter)
                    return;

                mEnableFilter = value;
                OnPropertyChanged("EnableFilter");
            }
        }
        
        public bool EnableSlide
        {
            get
            {
                return mEnableSlide;
            }
            set
            {
                if (value == mEnableSlide)
                    return;

                mEnableSlide = value;
                OnPropertyChanged("EnableSlide");
            }
        }

        public bool EnableEffect
        {
            get
            {
                return mEnableEffect;
            }
            set
            {
                if (value == mEnableEffect)
                    return;

                mEnableEffect = value;
                OnPropertyChanged("EnableEffect");
            }
        }
        #endregion

        #region Background Presentation
        /// <summary>
        /// Besides notifying bindings, each real change is sent through remoteController; an
        /// unchanged value sends nothing.
        /// </summary>
        public bool IsEnablePresenterScale
        {
            get
            {
                return mIsEnablePresenterScale;
            }
            set
            {
                if (value == mIsEnablePresenterScale)
                    return;

                mIsEnablePresenterScale = value;
                OnPropertyChanged("IsEnablePresenterScale");
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.EnablePresenterScale, IsEnablePresenterScale);
            }
        }

        /// <summary>
        /// Follows the same pattern as the scale flag, with the EnablePresenterOffset setting type.
        /// </summary>
        public bool IsEnablePresenterOffset
        {
            get
            {
                return mIsEnablePresenterOffset;
            }
            set
            {
                if (value == mIsEnablePresenterOffset)
                    return;

                mIsEnablePresenterOffset = value;
                OnPropertyChanged("IsEnablePresenterOffset");
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.EnablePresenterOffset, IsEnablePresenterOffset);
            }
        }

        /// <summary>
        /// Set from IsBackgroundPresentationMode based on IsBlurBackground, and a real change is
        /// sent to the remote side.
        /// </summary>
        public bool IsEnableBlur
        {
            get
            {
                return mIsEnableBlur;
            }
            set
            {
                if (value == mIsEnableBlur)
                    return;

                mIsEnableBlur = value;
                OnPropertyChanged("IsEnableBlur");
                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.EnableBlur, IsEnableBlur);
            }
        }

        /// <summary>
        /// Selecting the presentation tab makes PresentationCollection active. The overlay is
        /// hidden through Dispatcher.Invoke, which runs directly when already on the UI thread.
        /// </summary>
        public bool IsSelectedPresentation
        {
            get
            {
                return mIsSelectedPresentation;
            }
            set
            {
                if (value == mIsSelectedPresentation)
                    return;
                if (value)
                {
                    mActiveCollection = PresentationCollection;
                    Dispatcher.Invoke(() =>
                    {
                        UpgradeOverlay.Visibility = Visibility.Hidden;
                    });
                }
                mIsSelectedPresentation = value;
                OnPropertyChanged("IsSelectedPresentation");
            }
        }

        /// <summary>
        /// There is no equality check, so every assignment recalculates the blur, presenter scale
        /// and offset, and mirror flags, then calls SetPresenterMode. IsEnableBlur is updated first
        /// because the presenter decision reads it.
        /// </summary>
        public bool IsBackgroundPresentationMode
        {
            get
            {
                return mIsBackgroundPresentationMode;
            }
            set
            {
                mIsBackgroundPresentationMode = value;
                OnPropertyChanged("IsBackgroundPresentationMode");
                IsEnableBlur = IsBlurBackground();
                // Example: mode on, background not shown and blur off gives true, so scale and
                // offset are both enabled. With blur on, both are turned off even though the mode
                // is on.
                bool enablePresenter = value && !IsShowBackground && !IsEnableBlur;
                IsEnablePresenterScale = IsEnablePresenterOffset = enablePresenter;
                // The mirror needs presenter mode plus at least one of these: the selected theme
                // is not the no-background one, the backgrounds tab is not selected, an Unsplash
                // theme is selected, or a video is playing.
                IsShowMirror = enablePresenter && (!SelectedNoBackgroundTheme() || !IsSelectedBackgrounds || CurrentSelecteUnsplashTheme() || IsVideoPlaying);
                SetPresenterMode(mIsBackgroundPresentationMode, BackgroundPresenterOffset, BackgroundPresenterScale);
            }
        }
        #endregion

        #region Streaming Effects 
        /// <summary>
        /// Selecting the streaming effects tab makes StreamingEffectsCollection active and hides
        /// the overlay through the dispatcher; the getter is used here for the equality check.
        /// </summary>
        public bool IsSelectedStreamingEffects
        {
            get
            {
                return mIsSelectedStreamingEffects;
            }
            set
            {
                if (value == IsSelectedStreamingEffects)
                    return;

                if (value)
                {
                    mActiveCollection = StreamingEffectsCollection;
                    Dispatcher.Invoke(() =>
                    {
                        UpgradeOverlay.Visibility = Visibility.Hidden;
                    });
                }
                mIsSelectedStreamingEffects = value;
                OnPropertyChanged("IsSelectedStreamingEffects");
            }
        }

        /// <summary>
        /// Cached command, built on first access and reused afterwards; executing it calls
        /// StreamingTabSelectedCommand and ignores the parameter.
        /// </summary>
        private ICommand _selectedStreamingTabCommand;
        public ICommand SelectedStreamingTabCommand
        {
            get
            {
                if (_selectedStreamingTabCommand == null)
                {
                    _selectedStreamingTabCommand = new RelayCommand(param => StreamingTabSelectedCommand());
                }
                return _selectedStreamingTabCommand;
            }
        }

        public bool IsSelectedStreamingTab
        {
            get
            {
                return mIsSelectedStreamingTab;
            }
            set
            {
                // Selecting the tab is refused unless the TWITCH_EVENTS premium feature is
                // enabled; deselecting is always allowed.
                if (value == mIsSelectedStreamingTab || (value && !IsFeatureEnabled(ElroRia.PremiumFeatures.TWITCH_EVENTS)))
                    return;

                mIsSelectedStreamingTab = value;
                OnPropertyChanged("IsSelectedStreamingTab");
            }
        }

        /// <summary>
        /// A change to offset or scale resends the full presenter state with the current mode, so
        /// it is sent even while the mode is off. Values are compared by exact double equality.
        /// </summary>
        public double BackgroundPresenterOffset
        {
            get
            {
                return mBackgroundPresenterOffset;
            }
            set
            {
                if (value == mBackgroundPresenterOffset)
                    return;

                mBackgroundPresenterOffset = value;
                OnPropertyChanged("BackgroundPresenterOffset");
                SetPresenterMode(IsBackgroundPresentationMode, BackgroundPresenterOffset, BackgroundPresenterScale);
            }
        }
        /// <summary>
        /// Follows the same rule as the offset: any different value, however small, triggers a
        /// SetPresenterMode call.
        /// </summary>
        public double BackgroundPresenterScale
        {
            get
            {
                return mBackgroundPresenterScale;
            }
            set
            {
                if (value == mBackgroundPresenterScale)
                    return;

                mBackgroundPresenterScale = value;
                OnPropertyChanged("BackgroundPresenterScale");
                SetPresenterMode(IsBackgroundPresentationMode, BackgroundPresenterOffset, BackgroundPresenterScale);
            }
        }

        /// <summary>
        /// Entering streaming effects mode posts a metric, fills the effects list, loads user info,
        /// starts the animation and shows the color box according to the saved backdrop setting.
        /// Leaving it stops the animation and always hides the color box. Client calls go through
        /// ErrorHandledClientCall.
        /// </summary>
        public bool IsStreamingEffectsMode
        {
            get
            {
                return mIsStreamingEffectsMode;
            }
            set
            {
                if (value == mIsStreamingEffectsMode)
                    return;

                if (value)
                {
                    (WpfApp.Current as App).PostMetric("ChromaCam Streaming Mode", null);
                    PopulateEffectsList();
                    LoadUserInfo();
                    ErrorHandledClientCall(() =>
                    {
                        client.SetRunAnimation(true);
                        client.SetShowColorBox(Properties.Settings.Default.IsShowEffectBackdrop);
                    });
                }
                else
                {
                    // turn off animation
                    ErrorHandledClientCall(() =>
                    {
                        client.SetRunAnimation(false);
                        client.SetShowColorBox(false);
                    });
                }

                // The field changes after the client calls, so a failing call still leaves the
                // mode switched.
                mIsStreamingEffectsMode = value;
                OnPropertyChanged("IsStreamingEffectsMode");
            }
        }
        #endregion

        /// <summary>
        /// Selecting this tab hides the overlay directly rather than through the dispatcher. Like
        /// any WPF element access, that requires the UI thread.
        /// </summary>
        public bool IsSelectedLogo
        {
            get
            {
                return mIsSelectedLogo;
            }
            set
            {
                if (value == mIsSelectedLogo)
                    return;
                if (value)
                    UpgradeOverlay.Visibility = Visibility.Hidden;
                mIsSelectedLogo = value;
                OnPropertyChanged("IsSelectedLogo");
            }
        }

        /// <summary>
        /// Follows the same pattern as the logo tab: selecting hides the overlay directly,
        /// deselecting changes only the flag.
        /// </summary>
        public bool IsSelectedSettings
        {
            get
            {
                return mIsSelectedSettings;
            }
            set
            {
                if (value == mIsSelectedSettings)
                    return;
                if (value)
                    UpgradeOverlay.Visibility = Visibility.Hidden;
                mIsSelectedSettings = value;
                OnPropertyChanged("IsSelectedSettings");
            }
        }

        /// <summary>
        /// Follows the same pattern as the settings tab.
        /// </summary>
        public bool IsSelectedAbout
        {
            get
            {
                return mIsSelectedAbout;
            }
            set
            {
                if (value == mIsSelectedAbout)
                    return;
                if (value)
                    UpgradeOverlay.Visibility = Visibility.Hidden;
                mIsSelectedAbout = value;
                OnPropertyChanged("IsSelectedAbout");
            }
        }

        /// <summary>
        /// There is no equality check, so every assignment raises a notification even when the
        /// value is unchanged.
        /// </summary>
        public bool IsDarkOverlayVisible
        {
            get
            {
                return mIsDarkOverlayVisible;
            }

            set
            {
                mIsDarkOverlayVisible = value;
                OnPropertyChanged("IsDarkOverlayVisible");
            }
        }

        public bool IsSelectedMyBackgrounds
        {
            get
            {
                return mIsSelectedMyBackgrounds;
            }
            set
            {
                if (value == mIsSelectedMyBackgrounds)
                    return;

                mIsSelectedMyBackgrounds = value;
                OnPropertyChanged("IsSelectedMyBackgrounds");

                // The custom-background download prompt shows only while this tab is selected, the
                // custom background has not been downloaded, enterprise mode is off and local
                // backgrounds are allowed.
                IsDownloadCustomBgVisible = value && !Properties.Settings.Default.IsDownloadedCustomBg && !IsEnterpriseEnabled && IsAllowLocalBg;

            }
        }

        public bool IsSelectedAIGen
        {
            get
            {
                return mIsSelectedAIGen;
            }
            set
            {
                if (value == mIsSelectedAIGen)
                    return;

                mIsSelectedAIGen = value;
                OnPropertyChanged("IsSelectedAIGen");
            }
        }


        public bool IsSelectedUnsplash
        {
            get
            {
                return mIsSelectedUnsplash;
            }
            set
            {
                if (value == mIsSelectedUnsplash)
                    return;

                mIsSelectedUnsplash = value;
                OnPropertyChanged("IsSelectedUnsplash");
            }
        }
        public bool IsOrgThemes
        {
            get
            {
                return mIsOrgThemes;
            }
            set
            {
                if (value == mIsOrgThemes)
                    return;

                mIsOrgThemes = value;
                OnPropertyChanged("IsOrgThemes");
            }
        }

        public bool ShowUnsplashSearchResult
        {
            get
            {
                return mShowUnsplashSearchResult;
            }
            set
            {
                if (value == mShowUnsplashSearchResult)
                    return;

                mShowUnsplashSearchResult = value;
                OnPropertyChanged("ShowUnsplashSearchResult");
            }
        }
        
        public bool LoadingBackground
        {
            get
            {
                return mLoadingBackground;
            }
            set
            {
                if (value == mLoadingBackground)
                    return;

                mLoadingBackground = value;
                OnPropertyChanged("LoadingBackground");
            }
        }
        
        public bool GeneratingBackground
        {
            get
            {
                return mGeneratingBackground;
            }
            set
            {
                if (value == mGeneratingBackground)
                    return;

                mGeneratingBackground = value;
                OnPropertyChanged("GeneratingBackground");
            }
        }
        public double YoutubeVideoDuration
        {
            get
            {
                return mYoutubeVideoDuration;
            }
            set
            {
                if (value == mYoutubeVideoDuration)
                    return;

                mYoutubeVideoDuration = value;
                OnPropertyChanged("YoutubeVideoDuration");
            }
        }
        
        public bool EnableUnsplash
        {
            get
            {
                return mEnableUnsplash;
            }
            set
            {
                if (value == mEnableUnsplash)
                    return;

                mEnableUnsplash = value;
                OnPropertyChanged("EnableUnsplash");
            }
        }

        public bool UnsplashAvailable
        {
            get
            {
                return mUnsplashAvailable;
            }
            set
            {
                if (value == mUnsplashAvailable)
                    return;

                mUnsplashAvailable = value;
                OnPropertyChanged("UnsplashAvailable");
            }
        }

        /// <summary>
        /// Showing the loading panel collapses the upgrade overlay, removing it from layout, while
        /// the tab setters only hide it. Hiding the panel leaves the overlay as it is.
        /// </summary>
        public bool ShowLoadingPanel
        {
            get
            {
                return mShowLoadingPanel;
            }
            set
            {
                if (value == mShowLoadingPanel)
                    return;
                if (value) {
                    UpgradeOverlay.Visibility = Visibility.Collapsed;
                        
                }
                mShowLoadingPanel = value;
                OnPropertyChanged("ShowLoadingPanel");
            }
        }

        public bool ShowMainPanel
        {
            get
            {
                return mShowMainPanel;
            }
            set
            {
                if (value == mShowMainPanel)
                    return;

                mShowMainPanel = value;
                OnPropertyChanged("ShowMainPanel");
            }
        }

        /// <summary>
        /// There is no equality check. Turning premium off unchecks the watermark button on the UI
        /// thread, and every assignment reapplies tier features and the paid background.
        /// </summary>
        public bool PremiumContentEnabled
        {
            get
            {
                return mPremiumContentEnabled;
            }
            set
            {
                mPremiumContentEnabled = value;
                if (!mPremiumContentEnabled)
                {
                    Dispatcher.Invoke(() =>
                    {
                        btnWatermarkEnable.IsChecked = false;
                    });
                }
                OnPropertyChanged("PremiumContentEnabled");

                SetTierFeatures();
                SetPaidBackground();
            }
        }

        /// <summary>
        /// Raises no change notification; SyncCreatorAvatarModels reads it to decide whether to
        /// sync at all.
        /// </summary>
        public bool AvatarCreatorEnabled
        {
            get
            {
                return mAvatarCreatorEnabled;
            }
            set
            {
                if (value == mAvatarCreatorEnabled)
                    return;

                mAvatarCreatorEnabled = value;
            }
        }

        /// <summary>
        /// Raises a notification on every assignment, including unchanged values.
        /// </summary>
        public bool IsWaitingVideo
		{
			get
			{
                return mIsWaitingVideo;
			}
            set
            {
                mIsWaitingVideo = value;
                OnPropertyChanged("IsWaitingVideo");
            }
		}

        #region switches

        /// <summary>
        /// Stored in the user settings rather than a field; every assignment saves the settings and
        /// notifies bindings.
        /// </summary>
        public bool EnablePreview
        {
            get { return Properties.Settings.Default.EnablePreview; }
            set 
            { 
                Properties.Settings.Default.EnablePreview = value;
                Properties.Settings.Default.Save();
                OnPropertyChanged("EnablePreview");
            }
        }

        /// <summary>
        /// Turning this on sends the replace-init-background value to the client before storing it.
        /// If the user has not opted out, it also tells the remote side a curtain is showing and
        /// queues the curtain dialog.
        /// </summary>
        public bool IsShowSplashScreen
        {
            get
            {
                return mIsShowSplashScreen;
            }
            set
            {
                if (mIsShowSplashScreen == value)
                {
                    return;
                }
                ErrorHandledClientCall(() =>
                {
                    client.SetReplaceInitBg(value);
                });
                mIsShowSplashScreen = value;
                OnPropertyChanged("IsShowSplashScreen");

                if (value && !Properties.Settings.Default.IsNotShowMessageAgain)
                {
                    // show message
                    ResourceManager rm = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());
                    string title = rm.GetString("Chroma_curtain_title");
                    string msg = rm.GetString("Chroma_curtain_msg");
                    string notshowagain = rm.GetString("dont_show_msg_again");
                    remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.IsShowingUAChromaCurtain, true);
                    // InvokeAsync queues the dialog, so the setter returns before the dialog
                    // appears. Only an OK result saves the opt-out choice, reports it to the
                    // remote side and closes the curtain.
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        if (ChromacamCurtain.ShowUnique(this, title, msg, "", notshowagain, MessageBoxButton.OK, MessageBoxImage.None) == System.Windows.Forms.DialogResult.OK)
                        {
                            if (ChromacamCurtain.IsNotShowMessageAgain())
                            {
                                Properties.Settings.Default.IsNotShowMessageAgain = true;
                                Properties.Settings.Default.Save();

                            }
                            remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.IsNotShowMessageAgain, ChromacamCurtain.IsNotShowMessageAgain());
                            ChromacamCurtain.CloseUnique();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Writes the setting, sends the stored value to the client, then saves; no change
        /// notification is raised.
        /// </summary>
        public bool EnableTypingPreset
        {
            get { return Properties.Settings.Default.EnableTypingPreset; }
            set 
            { 
                Properties.Settings.Default.EnableTypingPreset = value;
                ErrorHandledClientCall(() => client.SetEnableTypingPreset(Properties.Settings.Default.EnableTypingPreset));
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Follows the same order as the typing preset: settings value, then client call, then
        /// save.
        /// </summary>
        public bool EnableHandTracker
        {
            get { return Properties.Settings.Default.EnableHandTracker; }
            set
            {
                Properties.Settings.Default.EnableHandTracker = value;
                ErrorHandledClientCall(() => client.SetEnableHandTracker(Properties.Settings.Default.EnableHandTracker));
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Only persisted; nothing is sent to the client and no notification is raised.
        /// </summary>
        public bool AutoAvatarHeightZoom
        {
            get { return Properties.Settings.Default.AutoAvatarHeightZoom; }
            set
            {
                Properties.Settings.Default.AutoAvatarHeightZoom = value;
                Properties.Settings.Default.Save();
            }
        }
        #endregion

        /// <summary>
        /// Parses the selected option text case-insensitively into the enum. Text that does not
        /// parse logs a warning and returns RANDOM, so callers always get a value.
        /// </summary>
        public ElroRia.WindDirection EffectWindDirection
        {
            get
            {
                ElroRia.WindDirection direction;
                if (!Enum.TryParse(EffectWindDirectionSelected.Value, true, out direction))
                {
                    mLogger?.Log(Severity.Warning, "Invalid effect wind direction: " + EffectWindDirectionSelected.Value + ". Use default value: " + ElroRia.WindDirection.RANDOM.ToString());
                    direction = ElroRia.WindDirection.RANDOM;
                }
                return direction;
            }
        }

        /// <summary>
        /// Parsed the same way as the direction; text that does not parse returns SLOW.
        /// </summary>
        public ElroRia.WindFrequency EffectWindFrequency
        {
            get
            {
                ElroRia.WindFrequency frequency;
                if (!Enum.TryParse(EffectWindFrequencySelected.Value, true, out frequency))
                {
                    mLogger?.Log(Severity.Warning, "Invalid effect wind direction: " + EffectWindFrequencySelected.Value + ". Use default value: " + ElroRia.WindFrequency.SLOW.ToString());
                    frequency = ElroRia.WindFrequency.SLOW;
                }
                return frequency;
            }
        }
    }
}
