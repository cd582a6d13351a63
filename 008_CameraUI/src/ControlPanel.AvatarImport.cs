/*
 * Brings avatar model files into the control panel and also hosts a set of other window handlers.
 * ImportAvatarModels starts progress tracking and a BackgroundWorker that walks the given paths.
 * Creator files are uploaded or matched to the creator list through avatarCloudController, staged
 * in a per-hash datastore folder and finished by ImportAvatarModel; other files go straight to
 * ImportAvatarModel. ImportAvatarModel writes the model into the custom or creator folder,
 * converting unencrypted GLB files with ConvertGLB2VRM, then copies a given thumbnail or renders
 * one with GenerateAvatarThumbnail. The worker queues results into mAvatarsBuffer and the
 * RunWorkerCompleted handler commits them to the avatar grid, reading the currCreatorAvatar,
 * saveModelStatus and importAvatarStatus fields the worker leaves behind; HandleAvatarImport
 * prepares an encrypted cloud avatar found by its MD5 hash.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Net;
using System.Threading;
using System.ComponentModel;
using ElroRia;
using psy;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Diagnostics;
using NetworkHandler.SettingHandler;
using System.Text;
using Encoder = System.Drawing.Imaging.Encoder;
using System.Windows.Interop;
using System.Collections.Generic;
using System.Linq;
using NetworkHandler.RemoteHandler;
using System.Web;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using System.Linq.Expressions;
using System.Globalization;
using Infralution.Localization.Wpf;
using System.Windows.Media.Animation;
using RestSharp;
using System.Diagnostics.Eventing.Reader;
using static NetworkHandler.SettingHandler.SettingData;
using RestSharp.Deserializers;
using System.Windows.Media.Effects;
using System.Windows.Documents;
using Microsoft.Web.WebView2.Core;

using RalbeRex;
using RalbeRexProxy;
using Avatar = RalbeRex.Avatar;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for ControlPanel.xaml
    /// </summary>
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Looks up a local model in the cloud by its MD5 hash and, when the cloud record is
        /// encrypted, turns it into an imported creator avatar: it copies the model into the
        /// creator folder, downloads the thumbnail, waits while the import is paused, then asks for
        /// the unlock password and decrypts the GLB in place. It returns null when the lookup
        /// fails, the record is not encrypted, the thumbnail download throws, or importAvatarbgw is
        /// cancelling. Because it sleeps and does its UI work through Dispatcher.Invoke, running it
        /// on the UI thread would freeze the window for as long as the import stays paused.
        /// </summary>
        private CreatorAvatar HandleAvatarImport(string modelPath)
        {
            // This starting value never reaches the caller: the success branch replaces it with
            // the cloud record, and every other path returns null.
            CreatorAvatar creatorAvatar = new CreatorAvatar()
            {
                Status = CreatorAvatarStatus.NONE,
                Encrypted = false
            };
            App app = App.Current as App;
            // The same hash is the cloud lookup key and is stored on the result at the ModelHash
            // assignment below.
            var modelHash = avatarEncryptionHelper.GetMD5Hash(modelPath);
            Avatar cloudAvatar;
            string message;
            // Both a non-OK code and an OK code with a null avatar go to the else branch at the
            // bottom, which logs the hash with the returned message and returns null.
            var getAvatarResponse = avatarCloudController.GetAvatar(modelHash, string.Empty, -1, out cloudAvatar, out message);
            if (getAvatarResponse == AvatarCloudController.ErrorCode.OK && cloudAvatar != null) {
                creatorAvatar = CreatorAvatar.FromCloudAvatar(cloudAvatar);
                creatorAvatar.Status = CreatorAvatarStatus.IMPORTED;
                // The current login's user id becomes the importer and is also built into the
                // local file name below.
                creatorAvatar.ImporterId = app.m_login_result.userId;

                // Only encrypted records continue past this point. A plain record is logged and
                // null is returned, so none of the files below are created for it.
                if (!creatorAvatar.Encrypted)
                {
                    mLogger?.Log(Severity.INFORMATIONAL,
                        $"Non-encrypted avatar => Import as normal avatar: {creatorAvatar.Id}, {creatorAvatar.Email}");
                    return null;
                }
                var name = Path.GetFileNameWithoutExtension(creatorAvatar.ModelName);
                var extension = Path.GetExtension(creatorAvatar.ModelName);
                // The importer id keeps files from different users apart. For example, ModelName
                // "hero.glb" with ImporterId 42 gives "<creator folder>\hero-42.glb".
                creatorAvatar.ModelPath = Path.Combine(_creatorAvatarPath, name + "-" + creatorAvatar.ImporterId + extension);
                creatorAvatar.ModelHash = modelHash;
                // Overwrites any earlier copy with the same name, so importing the same model
                // again for the same user replaces the file.
                File.Copy(modelPath, creatorAvatar.ModelPath, true);
                // The thumbnail path is derived from the copied model path, so it follows the
                // "-<importer id>" naming above.
                string thumbnailPath = GetAvatarThumbnailPath(creatorAvatar.ModelPath);
                WebClient wc = CreateWebClient();
                wc.DownloadFileCompleted += (s, e) =>
                {
                    // A failure is logged only when the transfer was not cancelled. A cancelled
                    // transfer logs nothing in either branch.
                    if (e.Error != null && !e.Cancelled)
                    {
                        mLogger?.Log(Severity.CRITICAL, "Fail to download thumbnail: " + e.Error.Message);
                        return;
                    }
                    if (!e.Cancelled)
                    {
                        // Size in megabytes is bytes / 1024 / 1024 shown with up to two decimals.
                        // For example, 1,572,864 bytes prints "1.5 Mb".
                        mLogger?.Log(Severity.INFORMATIONAL, "Downloading Avatar Thumbnail Completed.\n"
                            + $"Path: {thumbnailPath}." +
                            ($"\nSize: {new FileInfo(thumbnailPath).Length * 1.0 / 1024 / 1024:0.##} Mb.")); ;
                    }
                };
                try
                {
                    // Synchronous download. If it throws, the method logs and returns null, and
                    // the model already copied into the creator folder stays there.
                    wc.DownloadFile(creatorAvatar.ThumbnailUri, thumbnailPath);
                }
                catch (Exception ex)
                {
                    mLogger?.Log(Severity.CRITICAL, "Fail to download thumbnail: " + ex.Message);
                    return null;
                }
                // From here until the password step the user can no longer cancel through the
                // cancel button.
                Dispatcher.Invoke(() =>
                {
                    btnCancelImportAvatar.IsEnabled = false;
                });
                // Polls importAvatarStatus with Thread.Sleep while the import is paused.
                // Thread.Sleep treats LIMIT_AVATAR_PREVIEW_SEC as milliseconds.
                while (importAvatarStatus == ImportStatus.PAUSE)
                {
                    Thread.Sleep(LIMIT_AVATAR_PREVIEW_SEC);
                }
                // Once the pause ends, a cancellation requested in the meantime stops the import
                // before the password dialog opens.
                if (importAvatarbgw.CancellationPending)
                {
                    return null;
                }

                // Invoke blocks this thread until the dialog closes and decryption has finished,
                // so the returned avatar already carries the final IsDecryptedLocal value.
                Dispatcher.Invoke(() =>
                {
                    AvatarUnlockPassWindows windows = new AvatarUnlockPassWindows()
                    {
                        Owner = this,
                        IsForgotPassEnabled = false
                    };
                    // The .glb sibling of the copied model. When ModelName was not a .glb, this
                    // file must already exist, or File.Copy on the next line throws out of the
                    // Invoke.
                    string glbModelPath = Path.ChangeExtension(creatorAvatar.ModelPath, ".glb");
                    // Keeps a copy of the still-encrypted GLB in the encrypted folder before the
                    // working copy is overwritten with decrypted content further down.
                    File.Copy(glbModelPath, Path.Combine(_encryptedAvatarPath, Path.GetFileName(glbModelPath)), true);
                    // The progress timer is held while the modal dialog is open so the bar does
                    // not advance while the user types, and it restarts afterwards.
                    mAvatarImportProgressTimer?.Stop();
                    var passResult = windows.ShowDialog();
                    mAvatarImportProgressTimer?.Start();
                    // ShowDialog returns a nullable bool, and only an explicit true goes on. If
                    // the dialog is closed any other way, the avatar is still returned, with
                    // IsDecryptedLocal left false.
                    if (passResult == true)
                    {
                        string pass = windows.DecryptPass;
                        bool isValidPass;
                        string salt;
                        string iv;
                        string key;
                        // One call both checks the password and returns the salt and IV. The
                        // decrypt step runs only when the call succeeds and reports the password
                        // as valid.
                        var ret = avatarCloudController.GetEncryptedModelInfo(glbModelPath, pass, out isValidPass, out salt, out iv, out key);
                        if (ret == AvatarCloudController.ErrorCode.OK && isValidPass)
                        {
                            // A random folder name under the system temp path keeps repeated
                            // imports from sharing a temp location.
                            string tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                            string tempPath = Path.Combine(tempFolder, Path.GetFileName(glbModelPath));
                            Directory.CreateDirectory(tempFolder);
                            // Decrypting into the temp file first means a failed decryption leaves
                            // the encrypted GLB on disk untouched. Only a successful result is
                            // copied over it.
                            if (avatarEncryptionHelper.DecryptWithKey(glbModelPath, tempPath, pass, salt, iv))
                            {
                                File.Copy(tempPath, glbModelPath, true);
                                // Marks that the GLB in the creator folder now holds decrypted
                                // content.
                                creatorAvatar.IsDecryptedLocal = true;
                            }
                            else
                            {
                                mLogger.Log(Severity.CRITICAL, "Fail to decrypt password");
                                ShowErrorMessage("avatar_creator_fail_to_unlock_password");
                            }
                            // The temp folder is removed recursively after both a successful and a
                            // failed decryption.
                            if (Directory.Exists(tempFolder))
                            {
                                Directory.Delete(tempFolder, true);
                            }
                        }
                        else
                        {
                            mLogger.Log(Severity.CRITICAL, "Fail to get encrypted model info");
                            ShowErrorMessage("avatar_creator_fail_to_unlock_password");
                        }
                    }
                });
            } else
            {
                // The message comes from GetAvatar and is logged together with the hash that was
                // looked up.
                mLogger?.Log(Severity.CRITICAL, $"Fail to get model {modelHash} info: {message}");
                return null;
            }
            // Also reached when the password was refused or decryption failed. In those cases the
            // returned avatar is IMPORTED but IsDecryptedLocal is still false.
            return creatorAvatar;
        }

        /// <summary>
        /// Imports the given model files on a BackgroundWorker and returns as soon as the worker
        /// starts. isCreator chooses between the cloud-backed creator path and the plain local
        /// path, and creatorStatus is the starting status for every file. Before starting, the
        /// method resets the progress values, records the URL of an existing grid entry for
        /// CommitAvatarQueue, and sets up the progress timer from the file count.
        /// </summary>
        private void ImportAvatarModels(string[] paths, int numImagesToLoad = -1, bool isCreator = false, CreatorAvatarStatus creatorStatus = CreatorAvatarStatus.NONE)
        {
            // General behavior, each model is 100/total_files
            App app = App.Current as App;
            // Both percentage values start at zero for every import run. The progress timer then
            // moves them forward by mEachTickPercentage per tick.
            mCurTargetImportPercentage = 0;
            AvatarImportPercentage = 0;
            ImportingAvatar = true;
            // RUNNING is the state that HandleAvatarImport's pause loop and the completion handler
            // test against PAUSE and FINISH.
            importAvatarStatus = ImportStatus.RUNNING;

            // Passed to CommitAvatarQueue when the worker completes. It stays empty when the
            // collection holds three entries or fewer.
            string lastInsertedAvatarURL = "";
            if (AvatarsCollection.Count > 3) {
                if (!isCreator)
                {
                    // 3 default avatars added at the beginning
                    int defaultAvatarCounter = 3;

                    // Number of imported avatars
                    defaultAvatarCounter += AvatarsCollection.Count(x => x.IsCreatorAvatar);
                    // With 3 defaults and 2 creator avatars the index is 5. This relies on creator
                    // avatars sitting directly after the defaults. Without an entry at that index
                    // the URL stays empty.
                    if (defaultAvatarCounter < AvatarsCollection.Count)
                    {
                        lastInsertedAvatarURL = AvatarsCollection[defaultAvatarCounter].URL;
                    }
                } else
                {
                    // A creator import always takes the entry right after the three defaults.
                    lastInsertedAvatarURL = AvatarsCollection[3].URL;
                }
            }
            
            // Estimated total time scales with the file count. For example, 4 files with
            // mAvgAvatarImportTimeMs 5000 give 4 * 5000 / 100 = 200.
            double TotaltimeMs = paths.Count() * mAvgAvatarImportTimeMs / 100;
            InitAvatarImportProgressTimer(TotaltimeMs);
            // A single file advances 1.5 per timer tick; several files advance 1.2.
            mEachTickPercentage = paths.Count() == 1 ? 1.5f : 1.2f;
            mAvatarImportProgressTimer.Start();

            // A new worker is created on every call and replaces the field. HandleAvatarImport and
            // the completion handler read CancellationPending from whichever worker was created
            // last.
            importAvatarbgw = new BackgroundWorker();
            importAvatarbgw.WorkerSupportsCancellation = true;
            importAvatarbgw.DoWork += (s, e) =>
            {
                try
                {
                    // Counts files that completed the creator path, starting at 1. It is raised
                    // only after a non-synced creator avatar is queued, and the retry loop uses it
                    // to estimate the remaining files.
                    var fileCounter = 1;
                    // creatorStatus is a captured parameter that the loop may set to SYNCED, so
                    // each file resets it to this starting value.
                    var initialCreatorStatus = creatorStatus;

                    Dispatcher.Invoke(new Action(() =>
                    {
                        // Cancelling is offered only when more than one file is being imported.
                        btnCancelImportAvatar.IsEnabled = (paths.Count() > 1);
                    }));
                    foreach (string filePath in paths)
                    {
                        creatorStatus = initialCreatorStatus;
                        string modelPath = filePath;
                        // One record per file. This is the object later wrapped and queued into
                        // mAvatarsBuffer for the grid.
                        CreatorAvatar avatar = new CreatorAvatar();
                        avatar.ModelPath = modelPath;
                        avatar.Status = creatorStatus;
                        FileInfo modelFileInfo = new FileInfo(modelPath);
                        string extension = Path.GetExtension(modelPath);
                        string message = string.Empty;
                        Avatar creatorAvatarModel = null;
                        if (isCreator)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                // Matches the file against the creator list by full GLB path. The
                                // list is read on the UI thread, and the match goes into the
                                // shared currCreatorAvatar field, so after the loop it holds the
                                // last file's match.
                                currCreatorAvatar = (mCreatorAvatarList ?? new List<CreatorAvatar>()).FirstOrDefault(x => x.ModelPathGLB != null && Path.GetFullPath(x.ModelPathGLB) == Path.GetFullPath(modelPath));
                            });
                            // A file that is already in the creator list keeps that entry's
                            // encryption flag.
                            if (currCreatorAvatar != null) { avatar.Encrypted = currCreatorAvatar.Encrypted; }

                            bool imported = false;
                            // Files with no list entry, or whose entry is IMPORTED, are uploaded
                            // with SaveModel. Other entries skip the upload and continue only when
                            // their status is SYNCED.
                            if (currCreatorAvatar == null || currCreatorAvatar.Status == CreatorAvatarStatus.IMPORTED)
                            {
                                var errorCode = avatarCloudController.SaveModel(modelPath, out creatorAvatarModel, app.m_login_result);
                                bool placeholderQueued = false;
                                // An OK code with no model means the upload is not ready yet, so
                                // SaveModel is called again every five seconds until it returns a
                                // model or a non-OK code. This loop has no retry limit.
                                while (errorCode == AvatarCloudController.ErrorCode.OK && creatorAvatarModel == null)
                                {
                                    Thread.Sleep(5000); // wait for 5 secs before retrying
                                    errorCode = avatarCloudController.SaveModel(modelPath, out creatorAvatarModel, app.m_login_result);
                                    System.Windows.Application.Current?.Dispatcher.Invoke(() =>
                                    {
                                        // While a non-synced file waits, the progress estimate is
                                        // rebuilt for the remaining files. For example, with 3
                                        // paths at fileCounter 1 the total becomes 5 + 2 *
                                        // mAvgAvatarImportTimeMs / 100.
                                        if (creatorStatus != CreatorAvatarStatus.SYNCED)
                                        {
                                            mAvatarImportProgressTimer?.Stop();
                                            TotaltimeMs = 5 + (paths.Count() - fileCounter) * mAvgAvatarImportTimeMs / 100;
                                            InitAvatarImportProgressTimer(TotaltimeMs);
                                            mEachTickPercentage = (paths.Count() - fileCounter) == 0 ? 1.5f : 1.2f;
                                            mAvatarImportProgressTimer?.Start();
                                            // The timer is rebuilt on every retry, but the
                                            // placeholder tile and the retry message are produced
                                            // only on the first retry for each file.
                                            if (placeholderQueued) { return; }
                                            placeholderQueued = true;
                                            // The placeholder uses the file name, the login's
                                            // small logo as thumbnail and IMPORTING status, so the
                                            // grid shows the file while the upload is pending.
                                            avatar.ModelName = modelFileInfo.Name;
                                            avatar.ThumbnailUri = app.m_login_result.smalLogoUrl;
                                            avatar.Status = CreatorAvatarStatus.IMPORTING;

                                            mAvatarsBuffer?.Enqueue(new AvatarInformationWrapper(avatar, ImportStatus.RUNNING));

                                            var errMessage = $"Failed to upload non-imported avatar: {creatorAvatarModel?.Email}({creatorAvatarModel?.Id})";
                                            System.Diagnostics.Trace.WriteLine(errMessage);
                                            if (creatorStatus != CreatorAvatarStatus.SYNCED)
                                            {
                                                mLogger.Log(Severity.INFORMATIONAL, errMessage);
                                                // Shows the translated "co_to_try_again" text to the
                                                // user during the wait.
                                                ShowMessage(GetControlPanelTranslation("co_to_try_again"));
                                            }
                                            else
                                            {
                                                mLogger?.Log(Severity.INFORMATIONAL, errMessage);
                                            }
                                        }
                                    });
                                }
                            }

                            // Goes on only when the upload produced a model or the matching list
                            // entry is already SYNCED. Otherwise the file is skipped, and only the
                            // end-of-file flag below is set.
                            if (creatorAvatarModel != null || (currCreatorAvatar != null && currCreatorAvatar.Status == CreatorAvatarStatus.SYNCED)) {
                                // Shared flag that stays false while this file is being processed.
                                // It is set back to true at the end of each creator file and again
                                // when the worker completes.
                                isCreatorAvatarImportEnded = false;
                                var datatype = Path.GetExtension(modelPath);

                                mLogger?.Log(Severity.INFORMATIONAL,
                                    $"Import {modelPath} {(currCreatorAvatar != null ? $"=> Update {datatype} type ava {currCreatorAvatar.Email}({currCreatorAvatar.Id})" : $"=> Save {datatype} type ava: {creatorAvatarModel.Email}({creatorAvatarModel.Id})")}");

                                // For a file that matches a list entry, an Avatar is rebuilt from
                                // that entry so the rest of the loop works with a single type, and
                                // the file is treated as SYNCED from here on.
                                if (currCreatorAvatar != null) // Downloaded cloud ava
                                {
                                    creatorAvatarModel = new Avatar();
                                    creatorAvatarModel.UserId = currCreatorAvatar.ImporterId;
                                    creatorAvatarModel.ModelHash = currCreatorAvatar.ModelHash;
                                    creatorAvatarModel.PreviewUri = currCreatorAvatar.ThumbnailUri;
                                    creatorAvatarModel.Encrypted = currCreatorAvatar.Encrypted;
                                    creatorAvatarModel.ModelName = currCreatorAvatar.ModelName;
                                    creatorAvatarModel.ModelUri = currCreatorAvatar.ModelUri;
                                    creatorAvatarModel.Id = currCreatorAvatar.Id;
                                    creatorAvatarModel.AvatarOrigin = (int)AvatarOrigin.USER_CREATOR_LIB;
                                    creatorStatus = CreatorAvatarStatus.SYNCED;
                                }

                                // The restricted check applies only to hashes the encryption
                                // helper already knows.
                                if (avatarEncryptionHelper.ExistingHash(creatorAvatarModel.ModelHash))
                                {
                                    // Probably, this would make the file collided.
                                    if (creatorStatus != CreatorAvatarStatus.IMPORTED || (creatorAvatarModel.AvatarOrigin != (int)AvatarOrigin.USER_CREATOR_LIB && creatorAvatarModel.IsMyCreationAvatar()))
                                    {
                                        // The stored avatar object is checked when the status is
                                        // not IMPORTED, or when the model is the user's own
                                        // creation and not from the creator library.
                                        var avatarObj = avatarEncryptionHelper.LoadAvatar(creatorAvatarModel.ModelHash);
                                        // A restricted avatar is refused: the model and its .json
                                        // sibling are deleted, an error is shown and the loop
                                        // moves to the next file.
                                        if (avatarObj != null && avatarObj.Restricted)
                                        {
                                            mLogger?.Log(Severity.INFORMATIONAL, "Do not import restricted avatar: " + creatorAvatarModel.ModelHash);
                                            File.Delete(modelPath);
                                            // Every occurrence of the extension text in the path
                                            // is replaced. For example, "C:\a\hero.vrm" with
                                            // datatype ".vrm" becomes "C:\a\hero.json".
                                            File.Delete(modelPath.Replace(datatype, ".json"));
                                            ShowDisplayMessage(ImageStatus.ERROR_AVATAR_IMPORT_RESRTICTED, creatorAvatarModel.ModelName);
                                            continue;
                                        }
                                    }
                                    else if (creatorAvatarModel.AvatarOrigin != (int)AvatarOrigin.USER_CREATOR_LIB)
                                    {
                                        // An already known hash from another origin is only
                                        // logged, and the import goes on.
                                        mLogger?.Log(Severity.INFORMATIONAL, "Avatar is already imported: " + creatorAvatarModel.ModelHash);
                                    }
                                }

                                // Encrypted models carry their own blob. Other models are
                                // converted by the cloud controller for the current user, and a
                                // null result skips the file.
                                var avatarBlob = creatorAvatarModel.Encrypted ? creatorAvatarModel.AvatarBlob :
                                    avatarCloudController.ConvertAvatarModelToCreatorBlob(creatorAvatarModel as Avatar, app.m_login_result.userId);
                                if (avatarBlob == null)
                                {
                                    continue;
                                }
                                // The blob's origin becomes USER_CREATOR_LIB for IMPORTED files
                                // and otherwise keeps the model's origin.
                                avatarBlob.IsMyCreationAvatar = creatorAvatarModel.IsMyCreationAvatar();
                                avatarBlob.AvatarOrigin = creatorStatus == CreatorAvatarStatus.IMPORTED ? (int)AvatarOrigin.USER_CREATOR_LIB : creatorAvatarModel.AvatarOrigin;
                                // When a list entry exists, the thumbnail path is derived from
                                // that entry's model path rather than from the incoming file.
                                var thumbnailPath = GetAvatarThumbnailPath(currCreatorAvatar?.ModelPath ?? modelPath);
                                // Local copy of the model for the lambdas below.
                                var model = creatorAvatarModel;
                                Dispatcher.Invoke(() =>
                                {
                                    // The old list entry for this GLB path is removed before it is
                                    // re-added. When nothing matches, Remove is called with null
                                    // and the list is left unchanged.
                                    mCreatorAvatarList?.Remove(mCreatorAvatarList.FirstOrDefault(x => x.ModelPathGLB != null && Path.GetFullPath(x.ModelPathGLB) == Path.GetFullPath(modelPath)));
                                    if (currCreatorAvatar != null)
                                    {
                                        var location = string.Empty;
                                        // A SYNCING entry keeps its place in the list: the rebuilt
                                        // entry is inserted before the first remaining SYNCING
                                        // entry. When there is no such entry, it is appended at
                                        // the end.
                                        if (currCreatorAvatar.Status == CreatorAvatarStatus.SYNCING)
                                        {
                                            var index = mCreatorAvatarList.FindIndex(x => x.Status == CreatorAvatarStatus.SYNCING);
                                            if (index >= 0)
                                            {
                                                location = mCreatorAvatarList[index].Id;
                                            }
                                        }
                                        var creatorAvatar = CreatorAvatar.FromCloudAvatar(model);
                                        if (!string.IsNullOrEmpty(location))
                                        {
                                            mCreatorAvatarList.Insert(mCreatorAvatarList.FindIndex(x => x.Id == location), creatorAvatar);
                                        }
                                        else
                                        {
                                            mCreatorAvatarList.Add(creatorAvatar);
                                        }
                                    }
                                });

                                // Confirms the save with the cloud. The code is stored in the
                                // saveModelStatus field, which the completion handler checks again
                                // for the last file.
                                saveModelStatus = avatarCloudController.SaveModelSuccess(avatarBlob, out message);
                                if (saveModelStatus == AvatarCloudController.ErrorCode.NOT_FOUND)
                                {
                                    Trace.WriteLine("Thumbnail not found (" + currCreatorAvatar?.Id);
                                    // This return leaves the whole DoWork lambda, so files after
                                    // this one are not processed. The completion handler still
                                    // runs.
                                    return;
                                }
                                else if (saveModelStatus != AvatarCloudController.ErrorCode.OK)
                                {
                                    var errMessage = $"Failed to save ava {currCreatorAvatar?.Email}({currCreatorAvatar?.Id}) success: {message}";

                                    mLogger?.Log(Severity.INFORMATIONAL, errMessage);
                                    App.Current?.Dispatcher.Invoke(() =>
                                    {
                                        // The error is shown only when neither the current file
                                        // nor its list entry is SYNCED, so failures during
                                        // background syncing stay silent.
                                        if (creatorStatus != CreatorAvatarStatus.SYNCED && (currCreatorAvatar == null || currCreatorAvatar.Status != CreatorAvatarStatus.SYNCED))
                                        {
                                            ShowDisplayMessage(ImageStatus.ERROR_AVATAR_IMPORT, avatar?.ModelName ?? Path.GetFileName(avatar?.ModelPath));
                                        }
                                    });
                                    // After a failed save the next file is taken. Nothing has been
                                    // staged for this file at this point.
                                    continue;
                                }

                                Dispatcher.Invoke(() =>
                                {
                                    if (currCreatorAvatar != null)
                                    {
                                        // Sets the second item of avatarUpdateStatus to true and
                                        // keeps the first item as it was.
                                        avatarUpdateStatus = Tuple.Create(avatarUpdateStatus.Item1, true);
                                        mLogger?.Log(Severity.INFORMATIONAL, "Avatar synced: " + currCreatorAvatar.Id);
                                    }
                                });

                                // A newly uploaded file is staged in a folder named after its
                                // hash, imported from there, and the folder is then cleaned up.
                                if (currCreatorAvatar == null)
                                {
                                    // The trailing "/" is there because file names are appended by
                                    // plain concatenation. For example, hash "abc" with model
                                    // "hero.vrm" gives "<datastore>\abc/hero.vrm".
                                    var datastoreDirectory = Path.Combine(_dataStorePath, avatarBlob.ModelHash) + "/";
                                    if (!Directory.Exists(datastoreDirectory))
                                    {
                                        Directory.CreateDirectory(datastoreDirectory);
                                    }
                                    // A model decrypted locally is copied and the original stays
                                    // in place. Otherwise the model is moved and modelPath follows
                                    // it into the staging folder.
                                    if (creatorAvatarModel.IsDecryptedLocal)
                                    {
                                        File.Copy(modelPath, datastoreDirectory + avatarBlob.ModelName, true);
                                    }
                                    else
                                    {
                                        File.Move(modelPath, datastoreDirectory + avatarBlob.ModelName);
                                        modelPath = datastoreDirectory + avatarBlob.ModelName;
                                    }
                                    string glbSourcePath = Path.ChangeExtension(modelPath, ".glb");
                                    string glbTargetPath = datastoreDirectory + Path.ChangeExtension(avatarBlob.ModelName, ".glb");
                                    // The GLB sibling is moved next to the staged model unless it
                                    // is already there. An existing target is deleted first
                                    // because File.Move does not overwrite.
                                    if (glbSourcePath != glbTargetPath)
                                    {
                                        if (File.Exists(glbTargetPath))
                                        {
                                            File.Delete(glbTargetPath);
                                        }
                                        File.Move(glbSourcePath, glbTargetPath);
                                    }
                                    // isFirstTimeImport makes ImportAvatarModel also keep a GLB
                                    // copy in the creator folder. avatar.ModelPath is passed by
                                    // ref and comes back as the installed destination path.
                                    ImportAvatarModel(datastoreDirectory + avatarBlob.ModelName, thumbnailPath, ref avatar.ModelPath, extension.EndsWith("glb"), isCreator, avatarBlob.Encrypted, avatar.Status, isFirstTimeImport: true);
                                    // The user's original location, used for the copy back and for
                                    // the cleanup below.
                                    var targetPath = filePath;
                                    if (!creatorAvatarModel.IsDecryptedLocal)
                                    {
                                        // The model was moved into the staging folder above, so a
                                        // copy goes back to where the user had it. The staged copy
                                        // is deleted below.
                                        File.Copy(datastoreDirectory + avatarBlob.ModelName, targetPath, true);
                                    }
                                    Dispatcher.Invoke(() =>
                                    {
                                        // The flag is copied only when the list has an entry with
                                        // this id.
                                        var creatorListEntry = mCreatorAvatarList.Find(x => x.Id == creatorAvatarModel?.Id);
                                        if (creatorListEntry != null)
                                        {
                                            creatorListEntry.IsDecryptedLocal = creatorAvatarModel.IsDecryptedLocal;
                                        }
                                        // The avatar object is saved only once per hash. It is
                                        // marked restricted when the login has no subscription,
                                        // and it copies the blob's Paid flag.
                                        var savedAvatarObj = avatarEncryptionHelper.LoadAvatar(creatorAvatarModel.ModelHash);
                                        if (savedAvatarObj == null)
                                        {
                                            savedAvatarObj = creatorAvatarModel.ToAvatarObj();
                                            savedAvatarObj.Restricted = app.m_login_result.subscriptionStatus == SubscriptionStatus.NONE;
                                            savedAvatarObj.Paid = avatarBlob.Paid;
                                            avatarEncryptionHelper.SaveAvatar(creatorAvatarModel.ModelHash, savedAvatarObj);
                                        }
                                    });
                                    // For a locally decrypted model the user's original file is
                                    // deleted and the staged copy stays. Otherwise the staged file
                                    // is deleted, because a copy was already written back to the
                                    // user's path.
                                    if (creatorAvatarModel.IsDecryptedLocal)
                                    {
                                        File.Delete(targetPath);
                                    }
                                    else
                                    {
                                        File.Delete(datastoreDirectory + avatarBlob.ModelName);
                                    }
                                    // A non-recursive delete succeeds only on an empty folder.
                                    // Anything left in it raises an IOException, which the catch
                                    // below logs, and that ends the loop for the remaining files.
                                    Directory.Delete(datastoreDirectory);
                                }
                                else
                                {
                                    Dispatcher.Invoke(() =>
                                    {
                                        // For a synced file, the list entry with this id takes the
                                        // local-decryption flag of the matched entry.
                                        mCreatorAvatarList.Find(x => x.Id == creatorAvatarModel?.Id).IsDecryptedLocal = currCreatorAvatar.IsDecryptedLocal;
                                    });
                                    // A synced file is installed from where it already is, with
                                    // its list entry's status. With isFirstTimeImport false no
                                    // extra GLB copy is kept.
                                    ImportAvatarModel(modelPath, thumbnailPath, ref avatar.ModelPath, extension.EndsWith("glb"), isCreator, avatarBlob.Encrypted, currCreatorAvatar.Status, isFirstTimeImport: false);
                                }
                                System.Windows.Application.Current?.Dispatcher.Invoke(() =>
                                {
                                    // SYNCED files end here without being queued and without
                                    // raising fileCounter.
                                    if (creatorStatus != CreatorAvatarStatus.SYNCED)
                                    {
                                        // The installed path is given .glb for encrypted models
                                        // and .vrm otherwise. For example, "<folder>\hero.rvrm"
                                        // becomes "<folder>\hero.vrm".
                                        avatar.ModelPath = Path.ChangeExtension(avatar.ModelPath, creatorAvatarModel.Encrypted ? ".glb" : ".vrm");
                                        // A thumbnail whose path no longer matches the renamed
                                        // model is deleted. When it does match and the file is
                                        // IMPORTED, the path is rewritten instead.
                                        if (thumbnailPath != GetAvatarThumbnailPath(avatar.ModelPath))
                                        {
                                            File.Delete(thumbnailPath);
                                        }
                                        else if (avatar.Status == CreatorAvatarStatus.IMPORTED)
                                        {
                                            // Only the extension part is changed: "_1" becomes
                                            // "_3" there. An extension without "_1" stays the
                                            // same.
                                            thumbnailPath = Path.ChangeExtension(thumbnailPath, Path.GetExtension(thumbnailPath).Replace("_1", "_3"));
                                        }
                                        avatar.ThumbnailUri = app.m_login_result.smalLogoUrl;
                                        avatar.ModelName = Path.GetFileName(avatar.ModelPath);
                                        avatar.ThumbnailPath = thumbnailPath;
                                        avatar.SyncedAvatar = false;
                                        avatar.ModelHash = creatorAvatarModel.ModelHash;
                                        avatar.Encrypted = creatorAvatarModel.Encrypted;
                                        // For IMPORTED avatars the model URI is pointed at the
                                        // local installed path.
                                        if (avatar.Status == CreatorAvatarStatus.IMPORTED) creatorAvatarModel.ModelUri = avatar.ModelPath;
                                        avatar.CreatorAvatarModel = creatorAvatarModel;
                                        App.Current?.Dispatcher.Invoke(() =>
                                        {
                                            // This nested Invoke already runs on the UI thread, so
                                            // it executes right away. IMPORTED avatars go to the
                                            // imported list and load the importer profile; all
                                            // others are added to the creator list.
                                            if (avatar.Status == CreatorAvatarStatus.IMPORTED)
                                            {
                                                mImportedAvatarList?.Add(creatorAvatarModel);
                                                (App.Current.MainWindow as ControlPanel).LoadImporterProfile(creatorAvatarModel);
                                            }
                                            else
                                            {
                                                mCreatorAvatarList?.Add(CreatorAvatar.FromCloudAvatar(creatorAvatarModel));
                                            }
                                            // The avatar is queued with the current import status,
                                            // and the grid picks it up when the queue is
                                            // committed.
                                            mAvatarsBuffer?.Enqueue(new AvatarInformationWrapper(avatar, importAvatarStatus));
                                        });
                                        fileCounter++;
                                    }
                                });
                            }
                            // Set after every creator file, including files that were skipped.
                            isCreatorAvatarImportEnded = true;
                        }
                        else
                        {
                            // The plain path passes no thumbnail, so ImportAvatarModel renders
                            // one. A false result skips the file without queuing anything.
                            if (!ImportAvatarModel(modelPath, "", ref avatar.ModelPath, extension.EndsWith("glb"), isCreator, avatar.Encrypted, avatar.Status))
                            {
                                continue;
                            }
                            avatar.CreatorAvatarModel = creatorAvatarModel;
                            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
                            {
                                mAvatarsBuffer?.Enqueue(new AvatarInformationWrapper(avatar, importAvatarStatus));
                            });
                        }
                    }
                }
                catch (IOException ex)
                {
                    // Any exception ends the loop for the remaining files and is only logged. The
                    // completion handler runs in every case.
                    mLogger?.Log(Severity.CRITICAL, "Error: " + ex);
                }
                catch (Exception ex)
                {
                    mLogger?.Log(Severity.CRITICAL, "Error: " + ex);
                }
            };
            // The handler touches controls directly, so it needs the UI thread. BackgroundWorker
            // raises this event on the synchronization context captured by RunWorkerAsync.
            importAvatarbgw.RunWorkerCompleted += (s, e) =>
            {
                mAvatarImportProgressTimer?.Stop();

                (App.Current.MainWindow as ControlPanel).Dispatcher.Invoke(() =>
                {
                    // Runs on every completion, including paused or cancelled runs, and reports
                    // the number of files passed in.
                    TenorPage.AddGifImportedFromFilesWidget(paths);
                    PostMetric(BACKAGROUND_METRIC, new Dictionary<string, object>()
                    {
                        { "Action", "Import"},
                        { "NumFiles", paths.Length}
                    });
                });
                AvatarImportPercentage = 0;
                btnAddAvatar.IsEnabled = true;
                btnAddAvatarIcon.IsEnabled = true;
                spinner.Visibility = System.Windows.Visibility.Collapsed;
                // Removes duplicate entries and then drops every entry still at NONE status.
                mCreatorAvatarList = mCreatorAvatarList.Distinct().ToList();
                mCreatorAvatarList = mCreatorAvatarList.Where(x => x.Status != CreatorAvatarStatus.NONE).ToList();
                // currCreatorAvatar and saveModelStatus describe the last file processed. A failed
                // save removes that entry from the creator list.
                if (currCreatorAvatar != null)
                {
                    if (saveModelStatus != AvatarCloudController.ErrorCode.OK)
                    {
                        var failedAvatar = mCreatorAvatarList.FirstOrDefault(x => currCreatorAvatar.Id == x.Id);
                        if (failedAvatar != null)
                        {
                            mCreatorAvatarList.Remove(failedAvatar);
                        }
                    }
                } else if (mCreatorAvatarList.Count == 0 && mImportedAvatarList.Count == 0 && mSyncedAvatarList.Count == 0)
                {
                    // When every avatar list is empty after the import, the first pages of
                    // imported and created models and the synced models are fetched again. The
                    // outputs are discarded here.
                    avatarCloudController?.GetAllImportedModels(0, 9, out _, out _);
                    avatarCloudController?.GetAllCreatedModels(0, 9, out _, out _);
                    avatarCloudController?.GetAllSyncedModels(out _);
                }
                (App.Current.MainWindow as ControlPanel).Dispatcher.Invoke(() =>
                {
                    encodingWidget.ToggleProcessingIndicator(false, false);
                });
                // A paused or cancelled run clears the grid, unless the unified progress bar is
                // busy, and returns before the queue is committed.
                if (importAvatarStatus == ImportStatus.PAUSE || importAvatarbgw.CancellationPending)
                {
                    if (!UnifiedProgressBarWidget.IsProgressing)
                    {
                        btnRemoveAll_Click();
                    }
                    return;
                }

                System.Windows.Application.Current?.Dispatcher.Invoke(() =>
                {
                    // Pending blob buffers are flushed before the import is marked finished.
                    if (avatarBlobBuffers != null) {
                        avatarBlobBuffers.FlushWithLambda(null);
                    }
                    isCreatorAvatarImportEnded = true;
                    importAvatarStatus = ImportStatus.FINISH;

                    // Queued avatars are committed relative to the anchor URL captured at the
                    // start, and the grid is scrolled to the slider position. An empty collection
                    // clears everything instead.
                    if (AvatarsCollection.Count > 0) {
                        CommitAvatarQueue(lastInsertedAvatarURL);
                        DragAvatarGrid.UpdateLayout();
                        DragAvatarGrid.Arrange(DragAvatarGrid.SliderComp.RectCoordinates);
                        DragAvatarGrid.SetScrollViewerHorizontalOffset(DragAvatarGrid.SliderComp.RectCoordinates.X);
                        DragAvatarGrid.SliderComp.End();
                    } else {
                        btnRemoveAll_Click();
                    }

                    ImportingAvatar = false;
                    // Only the last thumbnail path dispatched during the run is sent to the remote
                    // controller.
                    if (mLastDispatchedAvatarThumbnailPath != null)
                    {
                        remoteController.SendUpdateSettingMessage(SettingType.CUSTOM_AVATAR, mLastDispatchedAvatarThumbnailPath);
                    }

                    HandleAvatarNotification();
                    LoadAvatarMicrophoneDevices();
                    AreAvatarsAddedInSession = true;

                    if (isCreator)
                    {
                        // Selected ids are a comma-separated string from enterprise settings or
                        // user settings, and empty parts are dropped. For example, "a,,b" gives
                        // ["a", "b"].
                        var selectedIds = (IsEnterpriseEnabled ?
                                mEnterpriseSelectedAvatarIds :
                                Properties.Settings.Default.SelectedAvatars)
                            .Split(',')
                            .Where(x => !string.IsNullOrEmpty(x))
                            .ToList();
                        // After a creator import, the last creator avatar in the collection
                        // becomes the only selected one.
                        var lastAddedAvatar = AvatarsCollection?.LastOrDefault(x => x.IsCreatorAvatar == true);
                        if (lastAddedAvatar != null && AvatarsCollection?.Select(x => x.URL).Contains(lastAddedAvatar.URL) == true)
                        {
                            foreach (var avatar in AvatarsCollection)
                            {
                                avatar.Selected = avatar.URL == lastAddedAvatar.URL;
                            }
                            // The stored id is the file name without its extension. For example, a
                            // URL ending "\hero-42.vrm" adds "hero-42".
                            selectedIds.Add(System.IO.Path.GetFileNameWithoutExtension(lastAddedAvatar.URL));
                            if (IsEnterpriseEnabled)
                            {
                                mEnterpriseSelectedAvatarIds = string.Join(",", selectedIds);
                                SaveEnterpriseSettings();
                            }
                            else
                            {
                                Properties.Settings.Default.SelectedAvatars = string.Join(",", selectedIds);
                            }
                        }
                        // The selection widget gets the IMPORTED creator avatars that have a URL,
                        // and is then reset when it provides a reset callback.
                        if (mCreatorAvatarSelectionWidget != null)
                        {
                            mCreatorAvatarSelectionWidget.Avatars = importAvatarStatus == ImportStatus.FINISH ? AvatarsCollection?.Where(x => (x.CreatorStatus == CreatorAvatarStatus.IMPORTED) && !string.IsNullOrEmpty(x.URL)).Select(x => x.CreatorAvatarModel).ToList() ?? new List<Avatar>() : new List<Avatar>();
                            if (mCreatorAvatarSelectionWidget.ForceResetStart != null) App.Current.Dispatcher.Invoke(() => mCreatorAvatarSelectionWidget.ForceResetStart());
                        }
                    }
                });
                // During an active meeting, a flag is set so the enterprise prompt appears once
                // the session ends.
                if (isMeetingActive)
                {
                    mEnterpriseAppPromptWhenSessionEnded = true;
                    return;
                }
            };
            importAvatarbgw.RunWorkerAsync();
        }

        /// <summary>
        /// Runs the avatar executable hidden in batch mode to render a thumbnail for modelPath,
        /// over backgroundPath when that file exists. It waits for the process within a bounded
        /// number of waits and judges success only by whether thumbnailPath exists afterwards.
        /// </summary>
        private bool GenerateAvatarThumbnail(string modelPath, string thumbnailPath = "", string backgroundPath = "")
        {
            ProcessStartInfo pInfo = new ProcessStartInfo();
            pInfo.FileName = Path.Combine(_avatarInstallPath, avatarExe);
            // A background path that is empty or points to a missing file is left out of the
            // arguments.
            if (!String.IsNullOrEmpty(backgroundPath) && File.Exists(backgroundPath))
            {
                pInfo.Arguments = string.Format(" -createThumbnail 1 -inModelPath \"{0}\" -inBackgroundPath \"{1}\" -outThumbnailPath \"{2}\" -batchMode", modelPath, backgroundPath, thumbnailPath);
            }
            else
            {
                pInfo.Arguments = string.Format(" -createThumbnail 1 -inModelPath \"{0}\" -outThumbnailPath \"{1}\" -batchMode", modelPath, thumbnailPath);
            }
            Process p = new Process();
            p.StartInfo = pInfo;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.Start();

            // Each WaitForExit waits up to VIDEO_LOCAL_FAST_FORWARD milliseconds, and after
            // MAX_NUM_RETRY_TO_WAIT waits the loop gives up without stopping the process. A
            // process that exits during the first wait leaves wait_count at 1.
            int wait_count = 0;
            do
            {
                if (p.HasExited || wait_count >= MAX_NUM_RETRY_TO_WAIT) { break; }
                wait_count++;
            } while (!p.WaitForExit(VIDEO_LOCAL_FAST_FORWARD));

            mLogger.Log(Severity.INFORMATIONAL, $"Create thumbnail retry: {wait_count}");
            // The exit code is not read. An existing thumbnail file counts as success.
            if (File.Exists(thumbnailPath))
            {
                return true;
            }
            else
            {
                mLogger.Log(Severity.CRITICAL, "Error occured when importing " + modelPath);
                // The error popup appears only when no background was passed. ImportAvatarModel
                // passes an empty background for non-creator imports.
                if (String.IsNullOrEmpty(backgroundPath))
                {
                    ShowDisplayMessage(ImageStatus.ERROR_AVATAR_IMPORT, Path.GetFileName(modelPath));
                }
                return false;
            }
        }

        /// <summary>
        /// Converts a GLB model to VRM with the external converter, using the pipeline and config
        /// files named in the arguments. It returns true only when the converter exits within the
        /// wait budget with code 0 and destModel exists.
        /// </summary>
        private bool ConvertGLB2VRM(string sourceModel, string destModel)
        {
            ProcessStartInfo pInfo = new ProcessStartInfo();
            // The converter runs from its own folder, so the config file names in the arguments
            // are resolved relative to that folder.
            pInfo.WorkingDirectory = Path.Combine(_avatarInstallPath, _modelConverter);
            pInfo.UseShellExecute = true;
            pInfo.WindowStyle = ProcessWindowStyle.Hidden;
            pInfo.CreateNoWindow = true;
            pInfo.FileName = _modelConverterExe;
            pInfo.Arguments = " --pipeline glb2vrm0_T_pose_optimize.json --output_config output.vrm0.json --input_config input.readyplayerme.json -i \"" + sourceModel + "\" -o \"" + destModel + "\"";
            Process p = new Process();
            p.StartInfo = pInfo;
            p.Start();
            // Same bounded wait as GenerateAvatarThumbnail: up to MAX_NUM_RETRY_TO_WAIT waits of
            // VIDEO_LOCAL_FAST_FORWARD milliseconds each.
            int wait_count = 0;
            do
            {
                if (p.HasExited || wait_count >= MAX_NUM_RETRY_TO_WAIT) { break; }
                wait_count++;
            } while (!p.WaitForExit(VIDEO_LOCAL_FAST_FORWARD));

            mLogger.Log(Severity.INFORMATIONAL, $"Convert glb retry: {wait_count}");
            // wait_count reaches the limit both when the last wait timed out and when the process
            // exited during that last wait, and both cases return false. The check has to come
            // before ExitCode, which throws for a process that is still running.
            if (wait_count >= MAX_NUM_RETRY_TO_WAIT) { return false; }
            return p.ExitCode == 0 && File.Exists(destModel);
        }

        /// <summary>
        /// Answers on the UI thread. Called from another thread, it calls itself once through
        /// Dispatcher.Invoke and returns the value that call set.
        /// </summary>
        private bool IsNewAvatar(string modelPath)
        {
            bool ret = false;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    ret = IsNewAvatar(modelPath);
                }));
                return ret;
            }
            // The check itself is done by the overload against AvatarsCollection.
            ret = IsNewAvatar(modelPath, AvatarsCollection);
            return ret;
        }

        /// <summary>
        /// Installs one model file into the custom folder, or into the creator folder when
        /// isCreator is set, and then provides its thumbnail. It returns false when the source is
        /// missing, GLB conversion fails, or no thumbnail can be produced; in the thumbnail case
        /// the installed model is deleted again. destModelPath is always rewritten when the source
        /// exists, so callers get the installed path back by ref.
        /// </summary>
        private bool ImportAvatarModel(string modelPath, string thumbnailPath, ref string destModelPath, bool isGLB = false, bool isCreator = false, bool isEncrypted = false, CreatorAvatarStatus creatorStatus = CreatorAvatarStatus.NONE, bool isFirstTimeImport = false)
        {
            bool ret = false;

            if (File.Exists(modelPath))
            {
                // Encrypted files keep their own extension, unencrypted GLB gets ".rvrm" and
                // anything else ".vrm". For example, unencrypted "C:\x\hero.glb" with isCreator
                // false gives "<custom folder>\hero.rvrm".
                String extension = isEncrypted ? Path.GetExtension(modelPath) :
                                   (isGLB ? ".rvrm" : ".vrm");
                destModelPath = Path.Combine(!isCreator ? _customAvatarPath : _creatorAvatarPath, Path.GetFileNameWithoutExtension(modelPath) + extension);
                // File.Copy with overwrite fails on a read-only destination, so the read-only
                // attribute is cleared on an existing file first.
                if (File.Exists(destModelPath)) // For icons with the same name
                {
                    var attributes = File.GetAttributes(destModelPath);
                    File.SetAttributes(destModelPath, attributes & ~FileAttributes.ReadOnly);
                    // If file is found, it will override after using File.Copy
                }

                if (isGLB)
                {
                    // On a first creator import the source GLB is also kept next to the
                    // destination. For an encrypted GLB this copy is the destination file itself,
                    // because the extension stayed ".glb".
                    if (isCreator && isFirstTimeImport)
                    {
                        var glbModelPath = Path.ChangeExtension(destModelPath, "glb");
                        File.Copy(modelPath, glbModelPath, true);
                    }
                    // Encrypted GLBs are not converted. Apart from the copy above, nothing else is
                    // written to the destination for them.
                    if (!isEncrypted)
                    {
                        // The converter works on fixed names inside a fresh random folder under
                        // ProgramData. Success also needs the "temp.LOD2.vrm" output, and that
                        // file is what gets installed.
                        String tempFolder = @"C:\ProgramData\" + "glbConvert_" + Path.GetRandomFileName();
                        Directory.CreateDirectory(tempFolder);
                        string sourceModel = Path.Combine(tempFolder, "temp.glb");
                        string destModel = Path.Combine(tempFolder, "temp.vrm");
                        string destLocalModel = Path.Combine(tempFolder, "temp.LOD2.vrm");
                        File.Copy(modelPath, sourceModel, true);

                        if (!ConvertGLB2VRM(sourceModel, destModel) || !File.Exists(destLocalModel))
                        {
                            mLogger.Log(Severity.CRITICAL, "Error occured when converting " + sourceModel);
                            if (creatorStatus != CreatorAvatarStatus.SYNCED)
                            {
                                ShowDisplayMessage(ImageStatus.ERROR_AVATAR_IMPORT, Path.GetFileName(modelPath));
                            }
                            // The temp folder is removed recursively on both the failure and the
                            // success path.
                            Directory.Delete(tempFolder, true);
                            return false;
                        }
                        File.Copy(destLocalModel, destModelPath, true);
                        Directory.Delete(tempFolder, true);
                    }
                }
                else
                {
                    // Copy vrm file
                    File.Copy(modelPath, destModelPath, true);
                }

                // Copy/Gen thumbnail file
                string destThumbnailPath = GetAvatarThumbnailPath(destModelPath);
                // An empty or missing thumbnailPath means the thumbnail must be rendered. An
                // encrypted model cannot be rendered, so the result is false.
                if (!File.Exists(thumbnailPath))
                {
                    if (!isEncrypted)
                    {
                        // Creator models render over the imported or creator background picture.
                        // Plain imports pass an empty background, which also lets
                        // GenerateAvatarThumbnail show its own error popup.
                        string bgFilePath = isCreator
                            ? (creatorStatus == CreatorAvatarStatus.IMPORTED
                                ? GetAbsolutePath(IMPORTED_AVATAR_BG_THUMBNAIL)
                                : GetAbsolutePath(CREATOR_AVATAR_BG_THUMBNAIL))
                            : "";
                        ret = GenerateAvatarThumbnail(destModelPath, destThumbnailPath, bgFilePath);
                    } else
                    {
                        ret = false;
                    }
                    // A model without a thumbnail is not left installed.
                    if (!ret && File.Exists(destModelPath))
                    {
                        File.Delete(destModelPath);
                    }
                }
                else
                {
                    mLogger.Log(Severity.WARNING, "Copy cloud thumbnail: " + thumbnailPath + ", " + destThumbnailPath);
                    try
                    {
                        // A given thumbnail is copied next to the installed model unless it is
                        // already there. A copy failure is logged and makes the whole import
                        // return false.
                        if (thumbnailPath != destThumbnailPath)
                        {
                            File.Copy(thumbnailPath, destThumbnailPath, true);
                        }
                        ret = true;
                    }
                    catch (Exception e)
                    {
                        ret = false;
                        mLogger.Log(Severity.CRITICAL, "Fail to copy cloud thumbnail: " + e.Message);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Drops are ignored while the error grid shows. Without the custom-background feature the
        /// upgrade popup opens instead.
        /// </summary>
        private void grdMain_Drop(object sender, System.Windows.DragEventArgs e)
        {
            if (ErrorGrid.Visibility == Visibility.Visible)
            {
                return;
            }

            if (!IsFeatureEnabled(PremiumFeatures.CUSTOM_BACKGROUND))
            {
                (App.Current as App).PostMetric("ChromaCam Upgrade Popup", null);
                btnGetFullVersion_Click(null, null);
                return;
            }

            // An HTML drop is treated as an image from a web page. A file drop is handled by the
            // selected tab, and other tabs ignore it.
            if (e.Data.GetDataPresent(DataFormats.Html))
            {
                GetImageHtml((string)e.Data.GetData(DataFormats.Html));
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop);

                // PPT 
                if (IsSelectedPresentation)
                {
                    // The presentation tab accepts exactly one file, and only with a .ppt, .pptx,
                    // .pptm or .ppsx extension in any letter case.
                    string extension = Path.GetExtension(paths[0]);
                    if (paths.Length == 1 && (extension.Equals(".ppt", StringComparison.InvariantCultureIgnoreCase) || extension.Equals(".pptx", StringComparison.InvariantCultureIgnoreCase) || extension.Equals(".pptm", StringComparison.InvariantCultureIgnoreCase) || extension.Equals(".ppsx", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        ImportPowerPoint(paths[0], IsFeatureEnabled(PremiumFeatures.ENTIRE_POWER_POINT));
                    }
                }
                // Background 
                else if (IsSelectedBackgrounds)
                {
                    // After background images are imported, the remote controller is told that
                    // backgrounds and avatars changed.
                    ImportImageFiles(paths, -1, true, SupportFeature.THEMES, 5);
                    remoteController.SendUpdateSettingMessage(SettingType.BACKGROUNDS_AND_AVATAR, null);
                }
            }
        }

        /// <summary>
        /// With _setFPS on, the rate goes to the service client at once, wrapped in error handling.
        /// Otherwise it is only stored in _FPS.
        /// </summary>
        public void SetFps(int fps)
        {
            if (_setFPS)
            {
                // Call service interface
                ErrorHandledClientCall(delegate ()
                {
                    client.SetFps(fps);
                });
            }
            else
            {
                _FPS = fps;
            }
        }

        // Slider value changed
        private void PerformanceSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Convert.ToInt32 rounds half to even: a slider value of 29.5 gives 30 and 30.5 also
            // gives 30.
            int fps = Convert.ToInt32((sender as Slider).Value);
            mPerformanceSliderValueChanged = true;

            App app = App.Current as App;
            // The rate is applied through the app's control panel instance, and nothing happens
            // when that instance is null.
            ControlPanel cpWindow = app.getControlPanel();
            if (cpWindow != null)
            {
                cpWindow.SetFps(fps);
            }
        }

        private void UserSizeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void LangSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a call with real event arguments notifies the remote controller. A call with
            // null arguments skips that message.
            if (e != null)
            {
                remoteController?.SendUpdateSettingMessage(SettingType.LANGUAGE, null);
            }
            string languageTag = (string)(cboLanguage.SelectedItem as ComboBoxItem).Tag;
            // When the camera box shows the "no camera" text in the current UI culture, that
            // message is localized again for the new language. The comparison has to run before
            // UpdateLanguage switches the culture.
            if (!cboCameras.Items.IsEmpty && cboCameras.SelectedValue.ToString() == new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("No_camera_found", CultureManager.UICulture))
            {
                CultureInfo culture = new CultureInfo(languageTag);
                SetLanguageNoCameraFound(culture, null);
            }
            (App.Current as App).UpdateLanguage(languageTag);

            // Tooltips and hints are refreshed for theme entries 0 and 1, and for entry 3 when it
            // exists. The count checks guard against a collection too short for these indexes.
            if (ThemesCollection.Count > 1)
            {
                ThemesCollection[0].ToolTip = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("new_blur_btn_tooltip");
                ThemesCollection[1].ToolTip = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("new_transparent_btn_tooltip");
                ThemesCollection[0].HintContent.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("new_blur_btn_hint");
                ThemesCollection[1].HintContent.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("new_transparent_btn_hint");
            }

            if (ThemesCollection.Count > 3)
            {
                ThemesCollection[3].ToolTip = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("new_snapshot_btn_tooltip");
                ThemesCollection[3].HintContent.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("new_snapshot_btn_hint");
            }

            // The transparency warning names the calling program, which is read from the service
            // client.
            if (IsTransparentBackgroundNotSupport)
            {
                string appName = string.Empty;
                ErrorHandledClientCall(delegate ()
                {
                    appName = client.GetCallingExe();
                });
                UpdateTransparentWarningMessageText(appName);
            }

            ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            // The image generation hint depends on the subscription: monthly and lifetime have
            // their own texts, and every other status uses the free text.
            switch (((App)Application.Current).m_login_result.subscriptionStatus)
            {
                case SubscriptionStatus.MONTHLY:
                    GenerateImageHint = rm.GetString("Ai_GenerateImageHint_Pro");
                    break;
                case SubscriptionStatus.LIFETIME:
                    GenerateImageHint = rm.GetString("Ai_GenerateImageHint_LifeTime");
                    break;
                default:
                    GenerateImageHint = rm.GetString("Ai_GenerateImageHint_Free");
                    break;
            }
            remoteController?.SendUpdateSettingMessage(SettingType.AI_BACKGROUND_MODE, null);

            UpdateUIForOfflineActivation();
            LoadAvatarMicrophoneDevices();
            this.UpdateTextTranslation();

            SetRemoteControlNotifyMessage();
        }

        // UpdateClick of the help context menu item
        private void UpdateClick(object sender, RoutedEventArgs e)
        {
            // Does nothing when the app has no updater.
            App app = App.Current as App;
            if (app.mUpdater != null)
            {
                app.mUpdater.GetUpdates();
            }
        }

        // HelpClick of the help context menu item
        private void HelpClick(object sender, RoutedEventArgs e)
        {
            (App.Current as App).PostMetric("ChromaCam click help", null);
            string helpUrl = @"http://help.videoapp.example";
            try
            {
                // The help link opens through the shell's default handler. Any failure to start it
                // is swallowed.
                ProcessStartInfo sInfo = new ProcessStartInfo(helpUrl);
                Process.Start(sInfo);
            }
            catch { }
        }

        private void btnBugReport_Click(object sender, RoutedEventArgs e)
        {
            // Always runs on the UI thread; from another thread it re-invokes itself there and
            // returns.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action(delegate ()
                {
                    btnBugReport_Click(sender, e);
                }));
                return;
            }
            // One popup instance is reused until it closes. The Closed handler clears the field,
            // so the next click creates a new one.
            if (bugReportPopup == null)
            {
                bugReportPopup = new BugReport();
                bugReportPopup.Owner = System.Windows.Application.Current.MainWindow;
                bugReportPopup.Top = System.Windows.Application.Current.MainWindow.Top + 24;
                bugReportPopup.Left = System.Windows.Application.Current.MainWindow.Left + 328;
                bugReportPopup.IsHideSendingReportChanged += (obj, ew) =>
                {
                    IsHideSendingReport = (bool)obj;
                };

                bugReportPopup.Closed += (obj, ew) =>
                {
                    bugReportPopup = null;
                };
            }
            else if (bugReportPopup.IsHideSendingReport)
            {
                // A reused popup that was hiding its sending state shows it again.
                bugReportPopup.IsHideSendingReport = false;
            }

            // The dark overlay stays visible only while the modal dialog is open.
            IsDarkOverlayVisible = true;
            bugReportPopup.ShowDialog();
            IsDarkOverlayVisible = false;
        }

        private void LogoutClick(object sender, RoutedEventArgs e)
        {
            Logout();
        }

        /// <summary>
        /// Logs the user out: it stops remote hosting, then, unless enterprise mode is on or the
        /// user declines the import warning, clears previews, watermark, premium timers,
        /// third-party sign-ins and saved credentials. It then shows the login panel and hides this
        /// window. If an avatar sync is in progress, it also cancels the sync and saves the current
        /// avatar position.
        /// </summary>
        public void Logout()
        {
            // Remote control shutdown is requested before the enterprise and confirmation checks,
            // so it happens even when logout stops at either of them.
            ControlExtensions.ExecuteUpdate(async () =>
            {
                btnRemoteControl.IsChecked = false;

                await StopHost();
                RemoteAddress = string.Empty;

                RemoteLogging = string.Empty;
                DisplayRemoteLog = false;

                ShowRemoteControlSettings = false;
            });
            // In enterprise mode only the remote shutdown above takes place.
            if (IsEnterpriseEnabled) return;
            // A false answer from the confirmation dialog cancels the logout.
            if (!ConfirmClose("logout_when_importing_warning"))
            {
                return;
            }

            App app = (App)Application.Current;
            app.ResetStartupFlag();

            if (!this.GetHasVideoClient() || GetPreviewPanelOnly())
            {
                // Note that we need to disable the splash screen as well.
                // In case when the app is opened on Mac or Windows 8.
                IsShowSplashScreen = false;
                mLogger.Log(Severity.INFORMATIONAL, $"Off splash screen logout: {!this.GetHasVideoClient()} || {GetPreviewPanelOnly()}");
            }

            // Then, turn off VC anyway since we do not allow profile change anyway.
            UpdatePreview(false);

            // Remove watermark
            String watermarkLocation = (cboWatermarkLocation.SelectedItem as ComboBoxItem).Tag as String;
            // Clearing the image path removes the watermark while keeping the selected location
            // and scale.
            SetWatermarkImage(
                "",
                watermarkLocation,
                sldWatermarkScale.Value
             );

            if (Properties.Settings.Default.UnsplashAvailable)
            {
                UnsplashAvailable = true;
            }

            EnableVideo = true;
            EnableUnsplash = true;
            // Resets the organization themes flag and the avatar limit flag together.
            IsOrgThemes = IsAvatarLimited = false;

            // The free-avatar timer is stopped and its preview and counter flags hidden only when
            // the timer exists.
            if (mFreeAvatarTimer != null)
            {
                mFreeAvatarTimer.Stop();
                ShowLimitVideoPreview = ShowLimitTimeCounter = false;
                ShowLimitTimeCounter = false;
            }

            LockWatermark = false;
            // The watermark path goes back to the file name saved in settings.
            mWatermarkPath = Properties.Settings.Default.WatermarkFilename;
            StopFreemiumLogoFunctionality();

            btnTwitchLogout_Click(null, null);

            IsSelectedStreamingTab = false;
            if (app.IsLMIVersion())
            {
                G2MOAuth.Instance.DoLogout();
            }

            GoogleOAuth.Instance.Reset();
            Properties.Settings.Default.IsWatermarkEnabled = false;
            ResetBackgroundLayout();

            // Reet properties
            Properties.Settings.Default.GoogleLogin = false;
            // All sign-in, credential, video and effect settings are cleared and written with a
            // single Save call.
            Properties.Settings.Default.TwitchLogin = false;
            Properties.Settings.Default.G2MLogin = false;
            Properties.Settings.Default.AreTwitchSettingsSet = false;
            Properties.Settings.Default.GoogleOAuthRefreshToken = "";
            Properties.Settings.Default.GoogleUsername = "";
            Properties.Settings.Default.TwitchChannelName = "";
            Properties.Settings.Default.TwitchEmail = "";
            Properties.Settings.Default.TwitchOauthToken = "";
            Properties.Settings.Default.TwitchRefreshToken = "";
            Properties.Settings.Default.G2MRefreshToken = "";
            Properties.Settings.Default.Username = "";
            Properties.Settings.Default.Password = "";
            Properties.Settings.Default.RememberPassword = false;
            Properties.Settings.Default.IsAzureLogin = false;
            Properties.Settings.Default.AzureEmail = string.Empty;
            Properties.Settings.Default.AzureAccrssToken = string.Empty;
            Properties.Settings.Default.AzureFamilyName = string.Empty;
            Properties.Settings.Default.AzureGivenName = string.Empty;
            Properties.Settings.Default.AzureAuthToken = null;
            Properties.Settings.Default.VideoEnable = false;
            Properties.Settings.Default.VideoUri = string.Empty;
            Properties.Settings.Default.VideoLoop = false;
            Properties.Settings.Default.VideoPosition = 0;
            Properties.Settings.Default.CurrentStreamingEffectIndex = 0;
            Properties.Settings.Default.IsRealIdEnabled = false;
            Properties.Settings.Default.Save();

            // An empty m_login is what btnGetFullVersion_Click checks before it shows its popup.
            app.m_login = "";
            app.m_login_result = new LoginResult();
            // The cloud session is logged out only when one exists.
            if (app.m_nxCloud != null)
            {
                app.m_nxCloud.Logout();
            }

            // The freemium watermark timer is stopped and its labels hidden on the UI thread, and
            // the label text is reset to the preview interval string.
            if (mWatermarkEnableFreemiumTimer != null)
            {
                Dispatcher.Invoke(() =>
                {
                    mWatermarkEnableFreemiumTimer.Stop();
                    btnWatermarkEnableFreemiumLabel.Visibility = Visibility.Collapsed;
                    stkpnlFreemiumLogoInformation.Visibility = Visibility.Collapsed;
                    btnWatermarkEnableFreemiumLabel.Text = PREVIEW_INTERVAL_STRING;
                }
                );
            }

            // A selected About tab is switched to the backgrounds tab, so the next login does not
            // open on About.
            Dispatcher.Invoke(() =>
            {
                if (tiAbout.IsSelected)
                {
                    tiBackgrounds.IsSelected = true;
                    tiAbout.IsSelected = false;
                }
            });


            // The login panel is shown first and this window is then hidden.
            app.LoadLoginPanel();         // Show the log-in panel
            app.getControlPanel().Hide(); // Hide the main window

            app.RemoveHearbeatTimer(); // Remove the heart beat timer as well.
            // When the effects grid is not visible, the temporary effect JSON in the roaming
            // application data folder is deleted, ignoring errors, and effect editing is
            // cancelled.
            if (grdEffects.Visibility != Visibility.Visible)
            {
                string tempFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\personify\ChromaCam\Effects\json\_temp.json";
                if (File.Exists(tempFilePath))
                {
                    try
                    {
                        File.Delete(tempFilePath);
                    }
                    catch { }
                }
                CancelEffectEditing_Click(null, null);
            }
            PremiumContentEnabled = false;

            // A cloud avatar download in progress is cancelled, and failures to cancel are logged.
            // The sync flags are reset either way.
            if (mIsDownloadingAvatarModel)
            {
                try
                {
                    AvatarModelSyncCancelToken?.Cancel();
                }
                catch (Exception e)
                {
                    mLogger.Log(Severity.CRITICAL, "Fail to cancel avatar sync when logout: " + e.Message);
                }
                IsSyncModel = false;
                mIsDownloadingAvatarModel = false;
                // The current avatar's index and URL are saved so they can be restored after the
                // next login.
                if (CurrAvatar != null && AvatarsCollection != null)
                {
                    Properties.Settings.Default.CurrentAvatarIndex = AvatarsCollection.IndexOf(CurrAvatar);
                    Properties.Settings.Default.CurrentAvatarPath = CurrAvatar.URL;
                    Properties.Settings.Default.Save();
                }
                mLogger.Log(Severity.INFORMATIONAL, "Stop sync cloud avatar when logout");
            }
            // The overlay is refreshed before the logged-in and creator flags are cleared below.
            HandleRealIdOverlay();

            IsLoggedIn = false;
            AvatarCreatorEnabled = false;
        }

        /// <summary>
        /// Shows the upgrade popup next to this window, but only while the window is loaded and
        /// visible and a user is logged in. The metric is posted even when the popup is not shown.
        /// </summary>
        private void btnGetFullVersion_Click(object sender, RoutedEventArgs e)
        {

            (Application.Current as App).PostMetric("ChromaCam Upgrade Popup", null);
            // An empty m_login, set by Logout, means no user is signed in.
            if (!IsLoaded || (App.Current as App).m_login == "" || Visibility != Visibility.Visible)
            {
                return;
            }

            Dispatcher.Invoke(() =>
            {
                UpgradeProPopup popup = new UpgradeProPopup(this);
                if (this != null)
                {
                    popup.Owner = this;
                    popup.Top = Top + 36;
                    popup.Left = Left + 261;
                }
                IsDarkOverlayVisible = true;
                popup.ShowDialog();
                IsDarkOverlayVisible = false;
            });
            // After the popup closes, a streaming overlay left open without the Twitch events
            // feature is closed.
            if (IsSelectedStreamingTab && !IsFeatureEnabled(PremiumFeatures.TWITCH_EVENTS))
            {
                btnThemesOverlayClose_Click(null, null);
            }
        }

        /// <summary>
        /// Deletes a streaming effect after the user confirms. The confirmation runs later through
        /// BeginInvoke, and without the streaming-effects feature the upgrade popup opens instead.
        /// </summary>
        private void btnDeleteEffect_Click(object sender, RoutedEventArgs e)
        {
            if (!IsFeatureEnabled(PremiumFeatures.STREAMING_EFFECTS))
            {
                (Application.Current as App).PostMetric("ChromaCam Upgrade Popup", null);
                btnGetFullVersion_Click(null, null);
                return;
            }
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
                if (ChromaCamMessageBox.Show(rm.GetString("ConfirmDelEffect"), rm.GetString("DelEffect"), MessageBoxButton.YesNo,
                        MessageBoxImage.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    // The effect to delete is the data context of the clicked button.
                    ThemeButton item = (sender as Button).DataContext as ThemeButton;
                    // The index is read before removal because it is compared with the saved
                    // current index below.
                    int index = StreamingEffectsCollection.IndexOf(item);
                    StreamingEffectsCollection.Remove(item);
                    string jsonPath = item.JsonData.filename;
                    string effectPath = item.URL;
                    // File deletion errors are only logged. The effect is still removed from the
                    // list and from the command list.
                    try
                    {
                        File.Delete(effectPath);
                        File.Delete(jsonPath);
                    }
                    catch (Exception exception)
                    {
                        if (mLogger != null)
                        {
                            mLogger.Log(Severity.CRITICAL, "btnDeleteEffect_Click delete exception: " + exception.Message);
                        }
                    }
                    // The effect's command is removed from the effect list.
                    RemoveEffectFromList(item.JsonData.command);
                    // Deleting the effect that was selected switches the selection to entry 0. For
                    // example, with [none, A, B] and B selected at index 2, deleting B selects
                    // entry 0.
                    if (Properties.Settings.Default.CurrentStreamingEffectIndex == index)
                    {
                        DeselectEffect();
                        if (CurrStreamingEffect != null)
                        {
                            CurrStreamingEffect.Selected = false;
                        }
                        CurrStreamingEffect = StreamingEffectsCollection[0]; // Select none
                        CurrStreamingEffect.Selected = true;
                    }
                    // The saved index is recomputed because removal shifts later entries. For
                    // example, with [none, A, B], B selected and A deleted, B moves to index 1 and
                    // 1 is saved.
                    Properties.Settings.Default.CurrentStreamingEffectIndex = StreamingEffectsCollection.IndexOf(CurrStreamingEffect);
                    Properties.Settings.Default.Save();
                }
            }));

        }
    }
}
