/*
 * Handles the password actions in an avatar card's popup menu: locking a locally decrypted avatar
 * again, removing a password, changing it and setting it. It also builds the preview buttons for
 * animations, streaming effects, movements and transparent backgrounds. Each password flow first
 * marks the card busy through Importing and HideImportingText. Slow file and cloud work runs
 * inside Task.Run. The flow then updates the card's URL, ModelHash and IsDecryptedLocal, copies
 * them into the matching Settings.Default.CreatorAvatars entry and saves. If the avatar is the
 * current one, it is reselected or unlocked. The preview builders load a thumbnail through
 * GetImageStatus, and only on SUCCESS do they create a ThemeButton, attach its handlers and insert
 * it into the matching collection.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using Thrift.Protocol;
using CameraUI.Properties;
using System.Security.Cryptography;
using static CameraUI.AvatarCloudController;

using UIResources;
using System.Windows.Markup;
using System.Web;
using YoutubeExplode;
using YoutubeExplode.Videos.Streams;
using Microsoft.Web.WebView2.Wpf;
using YoutubeExplode.Videos;
using Newtonsoft.Json;

namespace CameraUI
{
    public partial class ControlPanel : Window, INotifyPropertyChanged, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Restores the encrypted .glb form of an avatar whose decrypted copy is on disk. It acts
        /// only when the card is both encrypted and currently decrypted locally. Imported creator
        /// avatars first get their encrypted backup copied back; other statuses go straight to the
        /// file and settings update.
        /// </summary>
        private async void AvatarLockAgain_Click(object sender, RoutedEventArgs e)
        {
            var hyperlink = sender as Hyperlink;
            if (!(hyperlink.DataContext is ThemeButton avatar
                && avatar.IsEncrypted
                && avatar.IsDecryptedLocal)
            ) return;
            // Both busy flags are cleared again on every exit after this point, including the
            // early return when the backup is missing.
            avatar.Importing = true;
            avatar.HideImportingText = true;
            if (avatar.CreatorStatus == CreatorAvatarStatus.IMPORTED)
            {
                // The backup keeps the model's file name but lives under _encryptedAvatarPath with
                // a glb extension. For example, URL C:\A\model.rvrm gives backup
                // <_encryptedAvatarPath>\model.glb, which is then copied over C:\A\model.glb.
                var encryptedFilePath = Path.Combine(_encryptedAvatarPath, Path.GetFileName(avatar.URL));
                encryptedFilePath = Path.ChangeExtension(encryptedFilePath, "glb");
                if (File.Exists(encryptedFilePath))
                {
                    File.Copy(encryptedFilePath, Path.ChangeExtension(avatar.URL, "glb"), true);
                }
                else
                {
                    // Without the backup there is nothing to restore, so the card is left
                    // unchanged apart from clearing the busy flags.
                    mLogger.Log(psy.Severity.Error, "Backup encrypted model is not found: " + encryptedFilePath);
                    ShowErrorMessage("avatar_creator_fail_to_lock");
                    avatar.Importing = false;
                    avatar.HideImportingText = false;
                    return;
                }
            }

            // An rvrm model file is deleted because the card is about to point at the .glb file of
            // the same name. Contains also matches the leading dot returned by GetExtension.
            if (Path.GetExtension(avatar.URL).Contains("rvrm"))
            {
                DeleteFile(avatar.URL);
            }

            // The settings entry is found before ModelHash is recomputed, because this lookup
            // matches on the old hash together with the creator status.
            var avatarInSetting = Settings.Default.CreatorAvatars.Find(x => x.ModelHash == avatar.ModelHash && x.Status == avatar.CreatorStatus);
            avatar.URL = Path.ChangeExtension(avatar.URL, "glb");
            // The hash is recomputed from the .glb file so that later hash-based lookups match the
            // file the card now references.
            avatar.ModelHash = avatarEncryptionHelper.GetMD5Hash(avatar.URL);
            avatar.IsDecryptedLocal = false;
            if (avatarInSetting != null)
            {
                avatarInSetting.ModelPath = avatar.URL;
                avatarInSetting.ModelHash = avatar.ModelHash;
                avatarInSetting.IsDecryptedLocal = false;
                Settings.Default.Save();
            }
            // If the locked avatar is in use, the first entry of AvatarsCollection is selected
            // instead, so the now-locked model is not left selected.
            if (CurrAvatar == avatar)
            {
                await AvatarSelect_Click(AvatarsCollection[0], null);
            }
            avatar.btnMenuPopup.IsOpen = false;
            avatar.Importing = false;
            avatar.HideImportingText = false;
        }

        /// <summary>
        /// Only encrypted avatars qualify. All of the work, including busy flags and settings
        /// updates, happens in HandleAvatarUnLockAndRemovePass, which is called with true.
        /// </summary>
        private async void AvatarRemovePassword_Click(object sender, RoutedEventArgs e)
        {
            var hyperlink = sender as Hyperlink;
            if (!(hyperlink.DataContext is ThemeButton avatar
            && avatar.IsEncrypted)
            ) return;

            await HandleAvatarUnLockAndRemovePass(avatar, true);
        }

        /// <summary>
        /// Re-keys an encrypted avatar. First the current password is checked against the cloud,
        /// which also returns the model key and IV. The model is then decrypted into a temp folder,
        /// re-encrypted and uploaded with the new password through SetAvatarPassword, and copied
        /// back over the .glb file. Nothing happens unless the dialog returns true.
        /// </summary>
        private async void AvatarChangePassword_Click(object sender, RoutedEventArgs e)
        {
            var hyperlink = sender as Hyperlink;
            if (!(hyperlink.DataContext is ThemeButton avatar
            && avatar.IsEncrypted)
            ) return;
            var avatarChangePassWindows = new AvatarChangePassWindows()
            {
                Owner = this
            };
            var ret = avatarChangePassWindows.ShowDialog();
            if (ret == true)
            {
                avatar.Importing = true;
                avatar.HideImportingText = true;
                // res starts as UNKNOWN and is written inside the background lambda; the UI thread
                // reads it only after the await completes.
                AvatarCloudController.ErrorCode res = AvatarCloudController.ErrorCode.UNKNOWN;
                var encryptedModelPath = Path.ChangeExtension(avatar.URL, ".glb");
                await Task.Run(() =>
                {
                string lastPassword = avatarChangePassWindows.pwbCurrentPasswordCtrl.Password;
                    string newPassword = avatarChangePassWindows.pwbNewPasswordCtrl.Password;
                    bool isEncrypted;
                    string key;
                    string iv;
                    string error;
                    // On OK, key and iv are the values DecryptWithKey needs in order to open the
                    // file with the current password. On any other code the decrypt and upload
                    // steps are skipped, and res keeps the code returned here.
                    res = avatarCloudController.GetEncryptedModelInfo(encryptedModelPath, lastPassword, out isEncrypted, out key, out iv, out error);
                    var isNetworkError = false;
                    if (res == AvatarCloudController.ErrorCode.OK)
                    {
                        // A random temp folder name keeps the decrypted copy separate from any
                        // other run. The folder is deleted before this branch ends, whichever way
                        // the inner steps went.
                        var tempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                        var decryptedModelPath = Path.Combine(tempDir, Path.GetFileName(encryptedModelPath));
                        Directory.CreateDirectory(tempDir);

                        ret = avatarEncryptionHelper.DecryptWithKey(encryptedModelPath, decryptedModelPath, lastPassword, key, iv);
                        if (ret == true)
                        {
                            // On success SetAvatarPassword copies its re-encrypted output over
                            // decryptedModelPath. The next copy therefore writes the new encrypted
                            // model, not the plaintext, over encryptedModelPath.
                            ret = SetAvatarPassword(newPassword, decryptedModelPath, avatar.CloudId, ref isNetworkError);
                            if (ret == true)
                            {
                                File.Copy(decryptedModelPath, encryptedModelPath, true);
                            }
                            else
                            {
                                // Failures map to codes as follows: an upload failure becomes
                                // NETWORK_ERROR or EXTERNAL_ERROR, and a decrypt failure becomes
                                // INVALID_ARGUMENT.
                                res = isNetworkError ? AvatarCloudController.ErrorCode.NETWORK_ERROR : AvatarCloudController.ErrorCode.EXTERNAL_ERROR;
                                mLogger.Log(psy.Severity.Error, "Fail to set new password");
                            }
                        }
                        else
                        {
                            mLogger.Log(psy.Severity.Error, "Fail to decrypt password");
                            res = AvatarCloudController.ErrorCode.INVALID_ARGUMENT;
                        }

                        if (Directory.Exists(tempDir))
                        {
                            Directory.Delete(tempDir, true);
                        }
                    }
                    else
                    {
                        mLogger.Log(psy.Severity.Error, String.Format("Fail to validate current password: {0}, {1}", res, error));
                    }
                });

                // Only NETWORK_ERROR gets its own message; every other non-OK code shares the
                // generic change-password failure text.
                if (res != AvatarCloudController.ErrorCode.OK)
                {
                    if (res == AvatarCloudController.ErrorCode.NETWORK_ERROR)
                    {
                        ShowErrorMessage("network_disruption_msg");
                    }
                    else
                    {
                        ShowErrorMessage("avatar_creator_fail_to_change_password");
                    }
                }
                else
                {
                    // On success the card is updated the same way as when locking: any rvrm file
                    // is removed, the card points at the .glb file, the hash is recomputed and
                    // IsDecryptedLocal is cleared.
                    if (Path.GetExtension(avatar.URL).Contains("rvrm"))
                    {
                        DeleteFile(avatar.URL);
                    }
                    avatar.URL = encryptedModelPath;
                    avatar.ModelHash = avatarEncryptionHelper.GetMD5Hash(encryptedModelPath);
                    avatar.IsDecryptedLocal = false;
                    // This lookup matches on CloudId and status, not hash, so it does not depend
                    // on the hash recomputed just above.
                    var avatarInSetting = Settings.Default.CreatorAvatars.Find(x => x.Id == avatar.CloudId && x.Status == avatar.CreatorStatus);
                    if (avatarInSetting != null)
                    {
                        avatarInSetting.LastModelModifiedDate = DateTime.Now.ToLocalTime();
                        avatarInSetting.IsDecryptedLocal = false;
                        avatarInSetting.ModelPath = avatar.URL;
                        avatarInSetting.ModelHash = avatar.ModelHash;
                        Settings.Default.Save();
                    }
                    if (CurrAvatar == avatar)
                    {
                        // The current avatar's model file has just been replaced, so the current
                        // avatar is passed to ForceAvatarUnlock.
                        await ForceAvatarUnlock(avatar);
                    }
                }

                avatar.Importing = false;
                avatar.HideImportingText = false;
            }
        }

        /// <summary>
        /// Looks up resContentKey in the CameraUI.MidaVik resources of the executing assembly and
        /// shows it through ChromaCamMessageBox.ShowUnique, with an empty caption, an OK button and
        /// the error icon.
        /// </summary>
        private void ShowErrorMessage(string resContentKey)
        {
            ChromaCamMessageBox.ShowUnique(new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly())
                .GetString(resContentKey), "", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Encrypts the file at modelPath with password and registers the result with the cloud.
        /// The password is turned into a token, together with condition and verification tokens,
        /// using the GOD_KEY_FOR_AVATAR_PASS constant. The model is encrypted into a temp folder,
        /// which produces its key and IV. Returns true only when the cloud answers OK, and only
        /// then is modelPath overwritten with the encrypted file.
        /// </summary>
        private bool SetAvatarPassword(string password, string modelPath, string cloudId, ref bool isNetworkError)
        {
            var conditionToken = string.Empty;
            var verificationToken = string.Empty;
            // conditionToken and verificationToken start empty and are filled in through ref by
            // the helper; they are sent unchanged to SetAvatarModelPassword.
            var encryptedToken = avatarEncryptionHelper.EncryptWithKey(password, GOD_KEY_FOR_AVATAR_PASS, ref conditionToken, ref verificationToken);
            var modelKey = string.Empty;
            var modelIV = string.Empty;
            var tempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var encryptedModelPath = Path.Combine(tempDir, Path.GetFileName(modelPath));
            Directory.CreateDirectory(tempDir);
            // The encrypted output goes to a temp copy with the same file name, so the original
            // model stays untouched unless the upload succeeds.
            var ret = avatarEncryptionHelper.EncryptWithKey(modelPath, encryptedModelPath, password, ref modelKey, ref modelIV);
            if (ret && !String.IsNullOrEmpty(encryptedToken)) // we will not setting password if token encryption fail
            {
                // The hash sent to the cloud is computed from the encrypted file, which is the
                // same content that ends up at modelPath on success.
                var modelhash = avatarEncryptionHelper.GetMD5Hash(encryptedModelPath);
                AvatarCloudController.ErrorCode res;
                string error;
                res =avatarCloudController.SetAvatarModelPassword(cloudId, modelhash, encryptedModelPath, modelKey, modelIV, encryptedToken,  conditionToken, verificationToken, out error);
                mLogger.Log(psy.Severity.Informational, "SetAvatarModelPassword: " + cloudId + ", " + modelhash +", "+ encryptedModelPath);
                if (res == AvatarCloudController.ErrorCode.OK)
                {
                    ret = true;
                    File.Copy(encryptedModelPath, modelPath, true);
                }
                else
                {
                    mLogger.Log(psy.Severity.Error, String.Format("Fail to SetAvatarPassword: {0}, {1}", res, error));
                    ret = false;
                    // isNetworkError is assigned only on this branch. On the local encryption
                    // failure path it keeps the caller's value, so callers start it at false.
                    isNetworkError = res == AvatarCloudController.ErrorCode.NETWORK_ERROR;
                }
            }
            else
            {
                mLogger.Log(psy.Severity.Error, "Fail to encrypt avatar: \n"+ modelPath + "\n"+ encryptedModelPath);
                ret = false;
            }

            // The temp folder is removed whether the method succeeds or fails, so neither the
            // encrypted copy nor its folder stays behind.
            if (Directory.Exists(tempDir))
            {
                Directory.Delete(tempDir, true);
            }
            return ret;
        }

        /// <summary>
        /// Shows the set-password dialog and, if it is confirmed, encrypts and uploads the avatar's
        /// .glb file in the background. The result maps to SUCCESS, NETWORK_ERROR or UNKNOWN_ERROR;
        /// a dialog that is not confirmed gives CANCEL.
        /// </summary>
        private async Task<SetAvatarPasswordStatus> HandleAvatarSetPassword(ThemeButton avatar)
        {
            var avatarSetPassWindows = new AvatarSetPassWindows()
            {
                Owner = this
            };
            // ShowDialog returns a nullable bool, and only true counts as confirmation; false or
            // null both lead to CANCEL.
            var ret = avatarSetPassWindows.ShowDialog();
            var setPassStatus = SetAvatarPasswordStatus.UNKNOWN_ERROR;
            bool isNetworkError = false;
            if (ret == true)
            {
                await Task.Run(() =>
                {
                    var password = avatarSetPassWindows.pwbCurrentPasswordCtrl.Password;
                    var encryptedModelPath = Path.ChangeExtension(avatar.URL, "glb");
                    // The .glb path is derived from the card URL, so an rvrm URL such as
                    // C:\A\m.rvrm targets C:\A\m.glb.
                    ret = SetAvatarPassword(password, encryptedModelPath, avatar.CloudId, ref isNetworkError);
                });
                // ret now holds SetAvatarPassword's result; on false, isNetworkError decides
                // between NETWORK_ERROR and UNKNOWN_ERROR.
                setPassStatus = ret == true ? SetAvatarPasswordStatus.SUCCESS : (isNetworkError ? SetAvatarPasswordStatus.NETWORK_ERROR : SetAvatarPasswordStatus.UNKNOWN_ERROR);
            }
            else
            {
                setPassStatus = SetAvatarPasswordStatus.CANCEL;
            }

            return setPassStatus;
        }

        /// <summary>
        /// Protects an avatar that has no password yet. The card stays busy during the dialog and
        /// the upload. Settings are updated only on SUCCESS, CANCEL does nothing, and every other
        /// status shows an error.
        /// </summary>
        private async void AvatarSetPassWord_Click(object sender, RoutedEventArgs e)
        {
            var hyperlink = sender as Hyperlink;
            if (!(hyperlink.DataContext is ThemeButton avatar)
            || avatar.IsEncrypted)
            {
                return;
            }
            avatar.Importing = true;
            avatar.HideImportingText = true;
            var ret = await HandleAvatarSetPassword(avatar);
            switch(ret)
            {
                case SetAvatarPasswordStatus.SUCCESS:
                    // Encrypted is set true and IsDecryptedLocal false because the model file on
                    // disk is now the encrypted .glb file.
                    avatar.IsEncrypted = true;
                    avatar.IsDecryptedLocal = false;
                    if (Path.GetExtension(avatar.URL).Contains("rvrm"))
                    {
                        DeleteFile(avatar.URL);
                    }
                    avatar.URL = Path.ChangeExtension(avatar.URL, "glb");
                    avatar.ModelHash = avatarEncryptionHelper.GetMD5Hash(avatar.URL);
                    // The settings entry is matched by CloudId and status, and Encrypted is stored
                    // there too so the lock state is kept after a restart.
                    var avatarInSetting = Settings.Default.CreatorAvatars.Find(x => x.Id == avatar.CloudId && x.Status == avatar.CreatorStatus);
                    if (avatarInSetting != null)
                    {
                        avatarInSetting.ModelPath = avatar.URL;
                        avatarInSetting.ModelHash = avatar.ModelHash;
                        avatarInSetting.Encrypted = true;
                        avatarInSetting.IsDecryptedLocal = false;
                        Settings.Default.Save();
                    }

                    if (CurrAvatar == avatar)
                    {
                        await ForceAvatarUnlock(avatar);
                    }
                    break;
                case SetAvatarPasswordStatus.CANCEL:
                    break;
                default:
                    // NETWORK_ERROR shows the network message; UNKNOWN_ERROR and any other status
                    // show the set-password failure text.
                    var message = ret == SetAvatarPasswordStatus.NETWORK_ERROR ? "network_disruption_msg" : "avatar_creator_fail_to_set_password";
                    ShowErrorMessage(message);
                    break;
            }
            avatar.HideImportingText = false;
            avatar.Importing = false;
        }

        /// <summary>
        /// Toggles the popup menu of the avatar card whose button was clicked; senders that are not
        /// a Button bound to a ThemeButton are ignored.
        /// </summary>
        private void CloudMenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Button button
                && button.DataContext is ThemeButton avatar)
            {
                avatar.btnMenuPopup.IsOpen = !avatar.btnMenuPopup.IsOpen;
            }
        }

        /// <summary>
        /// Builds an animation button from animPath and inserts it at insertIndex (3 by default).
        /// It returns false when the path is null or the thumbnail can't be loaded. The thumbnail
        /// is the .png file next to the animation, so C:\Anim\wave.gif gives C:\Anim\wave.png and
        /// AnimationState wave.
        /// </summary>
        private bool AddAnimationImagePreview(string animPath, int insertIndex = 3, bool enableDelete = false)
        {
            if (animPath is not null)
            {
                var thumbnailPath = GetAvatarThumbnailPath(animPath);
                BitmapImage BitmapImage = new BitmapImage();

                if (GetImageStatus(thumbnailPath, ref BitmapImage, AnimationsCollection) == ImageStatus.SUCCESS)
                {
                    var animBt = new ThemeButton();

                    var animation = Path.GetFileNameWithoutExtension(animPath);
                    animBt.AnimationPath = animPath;
                    animBt.AnimationState = animation;
                    if (!string.IsNullOrEmpty(animation))
                    {
                        // The display name is the localized resource string when PsyAnimation
                        // knows a resource id for this state; otherwise it is the file name
                        // itself.
                        var resId = PsyAnimation.GetAnimationResxId(animation);
                        animBt.AnimationName = string.IsNullOrEmpty(resId) ? animation : GetResourceString(resId);
                        animBt.HasAnimationState = true;
                    }

                    animBt.Thumbnail = BitmapImage;
                    animBt.Margin = _themeButtonMargin;
                    animBt.URL = animPath;
                    animBt.Width = 130;
                    animBt.Height = 100;
                    animBt.EnableDelete = false;

                    // The anim_add.png tile only opens the add-image handler from its background
                    // image. It gets no select, favorite or default-idle handlers.
                    if (animPath.Contains("anim_add.png"))
                    {
                        animBt.BackgroundImage.MouseLeftButtonDown += btnAddImage_Click;
                    }
                    else
                    {
                        animBt.MouseLeftButtonDown += AnimationSelect_Click;
                        animBt.cbxDefaultIdle.Checked += CbxDefaultIdle_Checked;
                        animBt.cbxDefaultIdle.Unchecked += CbxDefaultIdle_Unchecked;
                        animBt.tglIsFavorite.Checked += TglIsFavorite_Checked;
                        animBt.tglIsFavorite.Unchecked += TglIsFavorite_Unchecked;
                        if (animPath.Contains("anim_off.png"))
                        {
                            // The anim_off.png tile clears state, name and path, so selecting it
                            // chooses no animation.
                            animBt.AnimationState = animBt.AnimationName = animBt.AnimationPath = "";
                            animBt.HasAnimationState = false;
                        }
                        else if (animPath.Contains(TYPING_PRESET_STATE))
                        {
                            // The typing preset tile is always a favorite and shows a localized
                            // hint; TglIsFavorite_Unchecked keeps it that way.
                            animBt.AnimationState = TYPING_PRESET_STATE;
                            animBt.MouseLeftButtonDown += AnimationSelect_Click;
                            animBt.IsFavorite = true;
                            animBt.HaveHint = true;
                            animBt.HintContent.Text = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly()).GetString("typing_preset_hint");
                        }
                    }
                    animBt.FreeItem = true;
                    animBt.IsLocked = false;
                    // Categories and saved favorites apply only to real named states, so the off
                    // tile and the typing preset are skipped here.
                    if (animBt.AnimationState != "" && animBt.AnimationState != TYPING_PRESET_STATE)
                    {
                        animBt.AnimationCategories = PsyAnimation.GetAnimationCategories(animBt.AnimationState);
                        if (Settings.Default.FavoritesAnimations.Contains(animBt.AnimationState))
                        {
                            // The check avoids adding the favorites category twice when
                            // PsyAnimation already lists it.
                            if (!animBt.AnimationCategories.Contains("animation_favorites"))
                            {
                                // Add Animation Tab
                                animBt.AnimationCategories.Add("animation_favorites");
                            }

                            animBt.IsFavorite = true;
                        }
                    }
                    AnimationsCollection.Insert(insertIndex, animBt);
                    return true;
                }
                mLogger.Log(psy.Severity.Error, "Missing or invalid Avatar path: '" + thumbnailPath + "'");
            }
            return false;
        }

        /// <summary>
        /// Removes an animation from favorites. The typing preset is forced back to favorite and
        /// left alone. For others the category is removed, the view is refreshed only while the
        /// favorites tab is showing so the item drops out of it, and the state is removed from
        /// settings.
        /// </summary>
        private void TglIsFavorite_Unchecked(object sender, RoutedEventArgs e)
        {
            var animation = (sender as UIResources.CustomToggleButton).DataContext as ThemeButton;
            if (animation.AnimationState == TYPING_PRESET_STATE)
            {
                animation.IsFavorite = true;
                return;
            }
            if (animation.AnimationCategories != null && animation.AnimationCategories.Contains("animation_favorites"))
            {
                animation.AnimationCategories.Remove("animation_favorites");
                if (IsAnimationFavoritesTabSelected)
                {
                    AnimationsCollectionView.Refresh();
                }
                if (!string.IsNullOrEmpty(animation.AnimationState))
                {
                    Settings.Default.FavoritesAnimations.Remove(animation.AnimationState);
                    Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// Adds the favorites category and saves the state to settings. Nothing happens when
        /// AnimationCategories is null or already contains the category, so FavoritesAnimations
        /// gets no duplicates from this handler.
        /// </summary>
        private void TglIsFavorite_Checked(object sender, RoutedEventArgs e)
        {
            var animation = (sender as UIResources.CustomToggleButton).DataContext as ThemeButton;
            if (animation.AnimationCategories != null && !animation.AnimationCategories.Contains("animation_favorites"))
            {
                animation.AnimationCategories.Add("animation_favorites");
                if (!string.IsNullOrEmpty(animation.AnimationState))
                {
                    Settings.Default.FavoritesAnimations.Add(animation.AnimationState);
                    Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// Clears the default idle animation only when the unchecked card is the current default.
        /// The client receives an empty byte array and settings store an empty string.
        /// </summary>
        private void CbxDefaultIdle_Unchecked(object sender, RoutedEventArgs e)
        {
            var animation = (sender as System.Windows.Controls.CheckBox).DataContext as ThemeButton;
            if (DefaultIdleAnimation is not null && animation == DefaultIdleAnimation)
            {
                DefaultIdleAnimation = null;
                ErrorHandledClientCall(() => client.SetDefaultIdleState(System.Text.Encoding.UTF8.GetBytes("")));
                Settings.Default.DefaultIdleAnimation = "";
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Makes the checked card the only default idle animation. A different previous default has
        /// its DefaultIdle cleared before DefaultIdleAnimation is reassigned.
        /// </summary>
        private void CbxDefaultIdle_Checked(object sender, RoutedEventArgs e)
        {
            ThemeButton curr = (sender as System.Windows.Controls.CheckBox).DataContext as ThemeButton;
            if (DefaultIdleAnimation is not null && curr != DefaultIdleAnimation)
            {
                DefaultIdleAnimation.DefaultIdle = false;
            }
            DefaultIdleAnimation = curr;

            mDefaultIdleAnimationTimer.Start();
            // The state name is sent as UTF-8 bytes through ErrorHandledClientCall, and the same
            // name is saved so it can be restored from Settings.Default.DefaultIdleAnimation.
            ErrorHandledClientCall(() => client.SetDefaultIdleState(System.Text.Encoding.UTF8.GetBytes(curr.AnimationState)));
            Settings.Default.DefaultIdleAnimation = curr.AnimationState;
            Settings.Default.Save();
        }

        /// <summary>
        /// Reapplies localized text after a language change. The add-avatar tile is expected at
        /// avatar index 2 and the typing preset at animation index 1; each is updated only if the
        /// URL or state check confirms it. The effect lists and animation names are then rebuilt.
        /// </summary>
        public void UpdateTextTranslation()
        {
            if (AvatarsCollection != null && AvatarsCollection.Count > 2)
            {
                ThemeButton setting = AvatarsCollection[2];
                if (setting.URL.Contains("avt_add.png"))
                {
                    setting.HintContent.Text = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly()).GetString("guide_to_custom_avatar");
                    setting.HintLinkText.Text = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly()).GetString("create_custom_avatar");
                }
            }
            if (AnimationsCollection != null && AnimationsCollection.Count > 2)
            {
                ThemeButton typingPreset = AnimationsCollection[1];
                if (typingPreset.AnimationState == TYPING_PRESET_STATE)
                {
                    typingPreset.HintContent.Text = GetResourceString("typing_preset_hint");
                }
            }
            InitEffectCategoryCollection();
            InitEffectWindDirectionCollection();
            InitEffectWindFrequencyCollection();
            UpdateAnimationNames();
        }

        /// <summary>
        /// Returns the .png file with the same name in the model's folder, so C:\Av\bob.glb gives
        /// C:\Av\bob.png.
        /// </summary>
        private string GetAvatarThumbnailPath(string avatarModelPath)
        {
            var modelName = Path.GetFileNameWithoutExtension(avatarModelPath);
            var avatarsDir = Path.GetDirectoryName(avatarModelPath);
            var thumbnailName = modelName + ".png";
            return Path.Combine(avatarsDir, thumbnailName);
        }

        /// <summary>
        /// Joins the install path, Avatars and fileName, then normalizes the result through
        /// Uri.LocalPath and GetFullPath into one absolute local path.
        /// </summary>
        public string GetDefaultAvatarAbsolutePath(string fileName)
        {
            return Path.GetFullPath(new Uri(Path.Combine(Path.Combine(_avatarInstallPath, "Avatars"), fileName)).LocalPath);
        }

        /// <summary>
        /// Same naming rule as for avatars: C:\Anim\dance.gif gives C:\Anim\dance.png.
        /// </summary>
        private string GetAnimationThumbnailPath(string animationGifPath)
        {
            var gifName = Path.GetFileNameWithoutExtension(animationGifPath);
            var animationDir = Path.GetDirectoryName(animationGifPath);
            var thumbnailName = gifName + ".png";
            return Path.Combine(animationDir, thumbnailName);
        }

        /// <summary>
        /// Same as GetDefaultAvatarAbsolutePath, but under the Animations folder.
        /// </summary>
        public string GetDefaultAnimationAbsolutePath(string fileName)
        {
            return Path.GetFullPath(new Uri(Path.Combine(Path.Combine(_avatarInstallPath, "Animations"), fileName)).LocalPath);
        }

        /// <summary>
        /// Builds a deletable, editable streaming effect button from its thumbnail and its JSON
        /// file, and inserts it at index or appends it. Only a SUCCESS thumbnail produces a button,
        /// and the image status is returned either way.
        /// </summary>
        private ImageStatus StreamingEffectImagePreview(string thumbnailPath, string jsonPath, int? index)
        {
            var bitmap = new BitmapImage();
            ImageStatus retState = GetImageStatus(thumbnailPath, ref bitmap, mActiveCollection);
            if (retState == ImageStatus.SUCCESS)
            {
                // CRLF pairs are removed before parsing, and the parsed object is stored on the
                // button as JsonData for editing.
                EffectJson singleEffectJsonData = JsonConvert.DeserializeObject<EffectJson>(File.ReadAllText(jsonPath).Replace("\r\n", ""));
                ThemeButton streamingEffectBt = new ThemeButton();
                // Freezing makes the bitmap immutable, which WPF requires before an image can be
                // shared across threads.
                bitmap.Freeze();
                streamingEffectBt.Thumbnail = bitmap;
                streamingEffectBt.MainBorder.Background = new SolidColorBrush(Color.FromRgb(Convert.ToByte(187), Convert.ToByte(187), Convert.ToByte(187)));
                streamingEffectBt.Margin = _themeButtonMargin;
                streamingEffectBt.URL = jsonPath;
                streamingEffectBt.Width = 130;
                streamingEffectBt.Height = 80;
                streamingEffectBt.JsonData = singleEffectJsonData;
                streamingEffectBt.FreeItem = true;
                streamingEffectBt.IsLocked = false;
                streamingEffectBt.EnableDelete = true;
                streamingEffectBt.EnableEditEffect = true;
                if (singleEffectJsonData != null)
                {
                    // The tooltip shows the chat command form, so command wave shows as !wave.
                    streamingEffectBt.ToolTip = '!' + singleEffectJsonData.command;
                }
                // When the image file name is empty, does not contain the command, or points to a
                // missing file, it is reset to command.png in a fixed Effects folder under roaming
                // application data and the JSON is rewritten.
                if (singleEffectJsonData != null && (singleEffectJsonData.filename == "" || !singleEffectJsonData.filename.Contains(singleEffectJsonData.command) || !File.Exists(singleEffectJsonData.filename)))
                {
                    singleEffectJsonData.filename = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\milerel\\ChromaCam\\Effects\\" + singleEffectJsonData.command + ".png";
                    SerialWriteNewEffect(jsonPath, singleEffectJsonData);
                }

                streamingEffectBt.MouseLeftButtonDown += VideoEffectSelect_Click;
                streamingEffectBt.EditEffectClicked += btnEditEffect_Click;
                streamingEffectBt.DeleteButton.Click += btnDeleteEffect_Click;

                // Placing it on the browser's collection.
                if (index != null && index < StreamingEffectsCollection.Count)
                {
                    // A null index, or one at or beyond Count, appends the button at the end
                    // instead.
                    StreamingEffectsCollection.Insert(index.Value, streamingEffectBt);
                }
                else
                {
                    StreamingEffectsCollection.Insert(StreamingEffectsCollection.Count, streamingEffectBt);
                }
            }
            return retState;
        }

        /// <summary>
        /// Builds a fixed effect tile with no JSON and an empty URL that cannot be deleted. A name
        /// containing add becomes the add-effect tile; any other name selects through
        /// VideoEffectSelect_Click, which then sends an empty config file name.
        /// </summary>
        private ImageStatus NoEffectImagePreview(string name, int index)
        {
            BitmapImage bitmap = new BitmapImage();
            var state = GetImageStatus(GetAbsolutePath(name), ref bitmap, mActiveCollection);

            if (state == ImageStatus.SUCCESS)
            {
                ThemeButton streamingEffectBt = new ThemeButton();
                bitmap.Freeze();
                streamingEffectBt.Thumbnail = bitmap;
                streamingEffectBt.Margin = _themeButtonMargin;
                streamingEffectBt.URL = "";
                streamingEffectBt.Width = 130;
                streamingEffectBt.Height = 80;
                streamingEffectBt.JsonData = null;
                streamingEffectBt.FreeItem = true;
                streamingEffectBt.IsLocked = false;
                streamingEffectBt.EnableDelete = false;

                if (name.Contains("add"))
                {
                    streamingEffectBt.MouseLeftButtonDown += AddEffectImage_Click;
                }
                else
                {
                    streamingEffectBt.MouseLeftButtonDown += VideoEffectSelect_Click;
                }
                // Placing it on the browser's collection.
                StreamingEffectsCollection.Insert(index, streamingEffectBt);
            }
            return state;
        }

        /// <summary>
        /// Appends a small movement button whose URL is the full image path; SyncEffectData finds
        /// the current movement by comparing against that URL.
        /// </summary>
        private ImageStatus MovementImagePreview(string path)
        {
            BitmapImage bitmap = new BitmapImage();
            var state = GetImageStatus(path, ref bitmap, mActiveCollection);

            if (state == ImageStatus.SUCCESS)
            {
                ThemeButton movementBt = new ThemeButton();
                bitmap.Freeze();
                movementBt.Thumbnail = bitmap;
                movementBt.Margin = new Thickness(4, 0, 4, 4);
                movementBt.URL = path;
                movementBt.Height = 40;
                movementBt.Width = 41;
                movementBt.FreeItem = true;
                movementBt.IsLocked = false;
                movementBt.MouseLeftButtonDown += MovementSelect_Click;
                movementBt.EnableDelete = false;
                // Placing it on the browser's collection.
                EffectMovementCollection.Insert(EffectMovementCollection.Count, movementBt);
            }
            return state;
        }

        /// <summary>
        /// Opens the edit form for the clicked effect on the UI thread. Without the streaming
        /// effects feature, an upgrade metric is posted and btnGetFullVersion_Click is called
        /// instead. Otherwise the previous effect is remembered, the clicked one becomes current,
        /// and newEffect, built from its JsonData, fills the form.
        /// </summary>
        private void btnEditEffect_Click(object sender, RoutedEventArgs e)
        {
            isEditEffect = true;
            this.Dispatcher.Invoke(() =>
            {
                if (!IsFeatureEnabled(ElroRia.PremiumFeatures.STREAMING_EFFECTS))
                {
                    (Application.Current as App).PostMetric("ChromaCam Upgrade Popup", null);
                    btnGetFullVersion_Click(null, null);
                    return;
                }
                PreviousStreamingEffect = CurrStreamingEffect;
                CurrStreamingEffect = (ThemeButton)sender;
                InitEffectCategoryCollection();
                IsShowEffectEditForm = true;
                newEffect = new EffectJson(CurrStreamingEffect.JsonData);
                SyncEffectData(newEffect);
                UpdateEffectAnimation();
            });
        }

        /// <summary>
        /// Copies an effect's JSON values into the edit form's properties. The effect's movement
        /// must match a movement button URL exactly, because First throws when nothing matches.
        /// </summary>
        private void SyncEffectData(EffectJson effect)
        {
            var curr_movement = GetAbsolutePath("") + '\\' + effect.movement + ".png"; 
            CurrMovementEffect = EffectMovementCollection.Where(x => x.URL == curr_movement).First<ThemeButton>();
            EffectName = effect.command;
            EffectNumImages = effect.number;
            EffectSpeed = effect.speed;
            // A timer equal to the fast constant gives 2, the medium constant gives 1, and any
            // other value gives 0.
            EffectFadeSpeed = effect.timer == EFFECT_FADE_TIMER_FAST ? 2 : effect.timer == EFFECT_FADE_TIMER_MEDIUM ? 1 : 0;
            EffectImage = GetEffectImage(effect.filename);
            // Width is shown as a percentage of 500 pixels, so width 250 becomes 50.0.
            EffectSize = (effect.width / 500.0) * 100.0;
            BotResponse = effect.response;
            // An unknown category leaves EffectCategorySelected null.
            EffectCategorySelected = EffectCategoryCollection.Where(x => x.Key == effect.category).FirstOrDefault();

            // out sets IsFadeOuter, in sets IsFadeCenter, and any other value sets IsNoFade; only
            // the matching flag is set here.
            switch (effect.fade)
            {
                case "out":
                    IsFadeOuter = true;
                    break;
                case "in":
                    IsFadeCenter = true;
                    break;
                default:
                    IsNoFade = true;
                    break;
            }
        }

        /// <summary>
        /// Selects a streaming effect only when it is not already selected and the client is
        /// connected. The previous selection is cleared, and the client receives the effect's
        /// config file name. The index and URL are saved so the selection is restored later.
        /// </summary>
        private void VideoEffectSelect_Click(object sender, MouseButtonEventArgs e)
        {
            ThemeButton curr = sender as ThemeButton;
            int newIndex = StreamingEffectsCollection.IndexOf(curr);
            if (!curr.Selected && isConnected)
            {
                DeselectCurrent();
                this.Dispatcher.Invoke(() =>
                {
                    curr.Selected = true;
                    if (CurrStreamingEffect != curr && CurrStreamingEffect != null)
                    {
                        CurrStreamingEffect.Selected = false;
                    }
                });
                CurrStreamingEffect = curr;
                ErrorHandledClientCall(() => client.SetAnimationConfigFileName(curr.URL));
                Settings.Default.CurrentStreamingEffectIndex = newIndex;
                Settings.Default.AnimationConfigFileURL = curr.URL;
                Settings.Default.Save();
                // Streaming effects mode turns on only for index above 0 with a non-empty URL. A
                // no-effect tile at index 0 with URL "" leaves the mode unchanged.
                if (Settings.Default.CurrentStreamingEffectIndex > 0 && Settings.Default.AnimationConfigFileURL != String.Empty)
                {
                    IsStreamingEffectsMode = true;
                }
            }
        }

        /// <summary>
        /// Builds a background button and inserts it at the front of ThemesCollection. For bg1.png
        /// and bg1_blur.png the preview comes from a _thumbnail sibling (bg1.png gives
        /// bg1_thumbnail.png), while the button's URL keeps the original path.
        /// </summary>
        private ImageStatus DisplayTransparentImagePreview(string path)
        {
            BitmapImage bitmap = new BitmapImage();
            var state = ImageStatus.ERROR_TYPE;
            if (path.Contains("bg1.png") || path.Contains("bg1_blur.png"))
            {
                string replaceStr = path.Replace(".png", "_thumbnail.png");
                state = GetImageStatus(replaceStr, ref bitmap, ThemesCollection);
            }
            else
            {
                state = GetImageStatus(path, ref bitmap, ThemesCollection);
            }
            if (state == ImageStatus.SUCCESS)
            {
                ThemeButton transparentBt = new ThemeButton();
                transparentBt.Thumbnail = bitmap;
                transparentBt.Margin = _themeButtonMargin;
                transparentBt.MouseLeftButtonDown += ThemeSelect_Click;
                transparentBt.DeleteButton.Click += ThemeDelete_Click;
                transparentBt.URL = path;
                transparentBt.Height = 80;
                transparentBt.Width = 130;
                transparentBt.EnableDelete = false;
                transparentBt.FreeItem = true;
                transparentBt.IsLocked = false;
                // Both built-in transparent backgrounds get a localized tooltip and hint; other
                // images get neither.
                if (path.Contains("bg1_blur.png"))
                {
                    transparentBt.ToolTip = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly()).GetString("new_blur_btn_tooltip");
                    transparentBt.HintContent.Text = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly()).GetString("new_blur_btn_hint");
                    transparentBt.HaveHint = true;
                }
                else if (path.Contains("bg1.png"))
                {
                    transparentBt.ToolTip = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly()).GetString("new_transparent_btn_tooltip");
                    transparentBt.HintContent.Text = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly()).GetString("new_transparent_btn_hint");
                    transparentBt.HaveHint = true;
                }
                ThemesCollection.Insert(0, transparentBt);
            }
            return state;
        }

        /// <summary>
        /// True when there are at least two themes and the one at index 1 is bg1.png. Because
        /// buttons are inserted at index 0, one more button added after bg1.png pushes it to index
        /// 1.
        /// </summary>
        private bool HasTransparentImage()
        {
            return (ThemesCollection.Count > 1 && ThemesCollection[1].URL.Contains("bg1.png"));
        }
    }
}
