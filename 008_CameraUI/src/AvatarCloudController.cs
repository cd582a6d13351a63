/*
 * Wraps the cloud client given at construction with avatar operations: counting free slots,
 * listing and paging models, fetching, uploading and deleting them, and setting, checking,
 * removing and resetting model passwords. Most methods make one client call, treat it as
 * successful only when the call returns true and the response status is OK, and turn anything else
 * into an ErrorCode through GetErrorCode plus an out message. Password methods first hash the
 * model file with MD5 and encrypt the password with a fixed key through the helper. SaveModel
 * uploads a model the cloud lacks, and SaveModelSuccess later confirms the cloud copy has a
 * thumbnail.
 */
using System;
using System.Linq;
using System.Net;
using System.IO;
using RalbeRex;

namespace CameraUI
{
    // A class  to handle operation for avatar client
    class AvatarCloudController
    {
        /// <summary>
        /// UNKNOWN is pinned to 0, so a defaulted ErrorCode reads as UNKNOWN. The members after OK
        /// take the values 2 through 8 in order.
        /// </summary>
        public enum ErrorCode
        {
            UNKNOWN = 0,
            OK = 1,
            FILE_TYPE_NOT_SUPPORTED,
            EXCEED_LIMIT,
            INVALID_ARGUMENT,
            NETWORK_ERROR,
            INTERNAL_SERVER_ERROR,
            NOT_FOUND,
            EXTERNAL_ERROR
        }
        /// <summary>
        /// Every request goes through this client, which is set once in the constructor.
        /// </summary>
        readonly IRalbeRex _nxCloud;
        /// <summary>
        /// Upload compares the response's ErrorCode with this text ordinally, so case matters.
        /// </summary>
        const string CREATOR_EXCEED_LIMIT_CODE = "avatar_out_of_limit";
        /// <summary>
        /// Key that EncryptWithKey uses on a user's password before the password is sent to the
        /// server.
        /// </summary>
        internal const string GOD_KEY_FOR_AVATAR_PASS = "<AVATAR_PASSWORD_KEY>";
        /// <summary>
        /// Supplies the MD5 hash of a model file, which identifies the model to the server, and the
        /// keyed password encryption.
        /// </summary>
        private AvatarEncryptionHelper _avatarEncryptionHelper;

        /// <summary>
        /// Maps a failed status. Zero or anything from 502 up gives NETWORK_ERROR, and 400 gives
        /// INVALID_ARGUMENT. Every other status, such as 401, 404 or 500, gives
        /// INTERNAL_SERVER_ERROR, so this method never returns UNKNOWN.
        /// </summary>
        private ErrorCode GetErrorCode(HttpStatusCode code)
        {
            ErrorCode errCode = ErrorCode.UNKNOWN;
            if (code == 0 || code >= HttpStatusCode.BadGateway)
            {
                errCode = ErrorCode.NETWORK_ERROR;
            }
            else if (code == HttpStatusCode.BadRequest)
            {
                errCode = ErrorCode.INVALID_ARGUMENT;
            }
            else
            {
                errCode = ErrorCode.INTERNAL_SERVER_ERROR;
            }
            return errCode;
        }
        public AvatarCloudController(IRalbeRex nxCloud)
        {
            _nxCloud = nxCloud;
            _avatarEncryptionHelper = new AvatarEncryptionHelper();
        }

        // Get remaining number of avatar slot created
        public int GetRemainSlotNumber()
        {
            // -1 marks a failed call or a non-OK status, so callers can tell failure apart from
            // zero free slots. For example, Limit 10 and Count 7 give 3.
            int remainingSlotNumber = -1;
            AvatarCountResponse res;
            bool result = _nxCloud.CountAvatar(out res);
            if (result && res.StatusCode == HttpStatusCode.OK)
            {
                remainingSlotNumber = res.Limit - res.Count;
            }
            return remainingSlotNumber;
        }

        // Get a list of avatar creator from server
        public Avatars ListAvatar(out string message)
        {
            Avatars avatars;
            bool res = _nxCloud.ListAvatar(out avatars);
            message = string.Empty;
            // A null response or a non-OK status returns null before the call's bool is looked at,
            // and message stays empty.
            if (avatars == null || avatars.StatusCode != HttpStatusCode.OK) return null;
            // With an OK status but a false call result, the server's message is returned and the
            // list is left unfiltered.
            if (!res)
            {
                message = avatars.Message;
            }
            else
            {
                // Keeps only avatars with at least one file whose FileType lacks "image", so an
                // entry holding only thumbnails is dropped. A null AvatarList stays null.
                avatars.AvatarList = avatars.AvatarList?.Where(c => Array.Exists(c.Files.AvatarFileList, x => !x.FileType.Contains("image"))).ToArray();
            }
            return avatars;
        }

        // Delete a avatar creator by avatar creator Id
        public ErrorCode DeleteAvatar(string id, out string message)
        {
            ErrorCode errorCode = ErrorCode.UNKNOWN;
            AvatarDeleteResponse response;
            bool requestResult = _nxCloud.DeleteAvatar(id, out response);
            // Both the call result and an OK status are needed. The success message comes from the
            // nested status content and may be null, while a failure gets a fixed text.
            if (requestResult && response.StatusCode == HttpStatusCode.OK)
            {
                message = response?.Status?.Content?.Message;
                errorCode = ErrorCode.OK;
            }
            else
            {
                errorCode = GetErrorCode(response.StatusCode);
                message = "Fail to delete avatar creator";
            }
            return errorCode;
        }

        /// <summary>
        /// Both files must exist before any request is made. The model's MD5 goes with the upload,
        /// and on success modelName is the name of the first file the response lists.
        /// </summary>
        public ErrorCode UploadAvatar(string modelPath, string thumbnailPath, out string modelId, out string modelName, out string errorMessage)
        {
            modelId = string.Empty;
            modelName = string.Empty;
            errorMessage = string.Empty;
            if (!File.Exists(modelPath))
            {
                errorMessage = "Model doesn't exist: " + modelPath;
                return ErrorCode.INVALID_ARGUMENT;
            }

            if (!File.Exists(thumbnailPath))
            {
                errorMessage = "Thumbnail doesn't exist: " + thumbnailPath;
                return ErrorCode.INVALID_ARGUMENT;
            }

            var md5 = _avatarEncryptionHelper.GetMD5Hash(modelPath);

            AvatarUploadResponse res;
            bool result = _nxCloud.UploadAvatar(modelPath, thumbnailPath, md5, out res);
            ErrorCode errorCode = ErrorCode.UNKNOWN;
            if (result && res?.StatusCode == HttpStatusCode.OK)
            {
                modelId = res.Id;
                modelName = res.Files?.AvatarFileList?.FirstOrDefault().Name;
                errorCode = ErrorCode.OK;
            }
            else
            {
                errorCode = GetErrorCode(res.StatusCode);
                // A 500 first maps to INTERNAL_SERVER_ERROR and becomes EXCEED_LIMIT only when
                // ErrorCode matches CREATOR_EXCEED_LIMIT_CODE exactly. A 500 with any other code
                // stays INTERNAL_SERVER_ERROR.
                if (res?.StatusCode == HttpStatusCode.InternalServerError && string.CompareOrdinal(res.ErrorCode, CREATOR_EXCEED_LIMIT_CODE) == 0)
                {
                    errorCode = ErrorCode.EXCEED_LIMIT;
                }
                errorMessage = string.Format("Fail to upload avatar creator: {0}, {1}", res?.StatusCode, res?.Message);
            }
            return errorCode;
        }

        /// <summary>
        /// Builds the same request as ValidateAndGetEncryptionInfo from a file path and a plain
        /// password, then delegates to it.
        /// </summary>
        public ErrorCode GetEncryptedModelInfo(string encryptedModelPath, string password, out bool isValid, out string iv, out string tag, out string errMsg)
        {
            // These start empty because they are passed by ref. EncryptWithKey fills them with the
            // IV and tag that must travel with the ciphertext.
            string iv_pass = string.Empty, tag_pass = string.Empty;
            string encryptedPass = _avatarEncryptionHelper.EncryptWithKey(password, GOD_KEY_FOR_AVATAR_PASS, ref iv_pass, ref tag_pass);
            var modelHash = _avatarEncryptionHelper.GetMD5Hash(encryptedModelPath);
            return ValidateAndGetEncryptionInfo(modelHash, encryptedPass, iv_pass, tag_pass, out isValid, out iv, out tag, out errMsg);
        }

        /// <summary>
        /// The out values are reset first, so a failure leaves false and empty strings apart from
        /// errMessage. encryptedModel receives the encrypted password from GetEncryptedModelInfo.
        /// </summary>
        public ErrorCode ValidateAndGetEncryptionInfo(string modelHashID, string encryptedModel, string ivPass, string tagPass, out bool isValid, out string iv, out string tag, out string errMessage)
        {
            ErrorCode errorCode = ErrorCode.UNKNOWN;
            iv = string.Empty;
            tag = string.Empty;
            isValid = false;
            errMessage = string.Empty;

            AvatarVerifyModelPasswordResponse res;
            var requestResult = _nxCloud.ValidateModelPassword(modelHashID, encryptedModel, ivPass, tagPass, out res);
            if (requestResult && res?.StatusCode == HttpStatusCode.OK)
            {
                // Only the exact text "YES" counts as valid, so "yes" or "Y" gives false. The
                // server's iv and tag are returned even when the password is not valid.
                isValid = res.Valid == "YES";
                iv = res.Iv;
                tag = res.Tag;
                errorCode = ErrorCode.OK;
            }
            else
            {
                errorCode = GetErrorCode(res.StatusCode);
                isValid = false;
                errMessage = res.Message;
            }

            return errorCode;
        }

        /// <summary>
        /// Prepares the hash and the encrypted password with its IV and tag exactly as
        /// GetEncryptedModelInfo does, then calls the overload below.
        /// </summary>
        public ErrorCode RemoveAvatarModelPassword(string modelPath, string password, out string errMessage)
        {
            string iv_pass = string.Empty, tag_pass = string.Empty;
            string encryptedPass = _avatarEncryptionHelper.EncryptWithKey(password, GOD_KEY_FOR_AVATAR_PASS, ref iv_pass, ref tag_pass);
            var modelHash = _avatarEncryptionHelper.GetMD5Hash(modelPath);
            return RemoveAvatarModelPassword(modelHash, encryptedPass, iv_pass, tag_pass, out errMessage);
        }

        /// <summary>
        /// The password arrives already encrypted, with its ivPass and tagPass, and is sent as
        /// given.
        /// </summary>
        public ErrorCode RemoveAvatarModelPassword(string modelHashID, string password, string ivPass, string tagPass, out string errMessage)
        {
            ErrorCode errorCode = ErrorCode.UNKNOWN;
            errMessage = string.Empty;
            AvatarModelRemovePasswordResponse res;
            bool requestResult = _nxCloud.RemoveModelPassword(modelHashID, password, ivPass, tagPass, out res);
            if (requestResult && res?.StatusCode == HttpStatusCode.OK)
            {
                var success = res.success == "YES";
                errorCode = ErrorCode.OK;
            }
            else
            {
                errorCode = GetErrorCode(res.StatusCode);
            }
            // errMessage comes from the response on both success and failure.
            errMessage = res.Message;
            return errorCode;
        }
        /// <summary>
        /// Forwards the avatar ID, the hash, the model path and both IV/tag pairs to the client
        /// unchanged. Only the call result and status decide the code.
        /// </summary>
        public ErrorCode SetAvatarModelPassword(string avatarID, string avatarHashID, string encryptedModelPath, string iv_model, string tag_model, string password, string iv_pass, string tag_pass, out string errMessage)
        {
            ErrorCode errorCode = ErrorCode.UNKNOWN;
            errMessage = string.Empty;
            AvatarUploadResponse res;
            bool requestResult = _nxCloud.SetAvatarModelPassword(avatarID, avatarHashID, encryptedModelPath, iv_model, tag_model, password, iv_pass, tag_pass, out res);
            if (requestResult && res?.StatusCode == HttpStatusCode.OK)
            {
                errorCode = ErrorCode.OK;
            }
            else
            {
                errorCode = GetErrorCode(res.StatusCode);
                errMessage = res?.Message;
            }
            return errorCode;
        }

        /// <summary>
        /// Asks the server to issue a reset code for the model identified by its hash.
        /// </summary>
        public ErrorCode RequestResetPassModelOTP(string modelHashId, out string errMessage)
        {
            ErrorCode errorCode = ErrorCode.UNKNOWN;
            errMessage = string.Empty;

            AvatarModelResetPassResponse res;
            bool requestResult = _nxCloud.RequestResetPassModelOTP(modelHashId, out res);
            if (requestResult && res?.StatusCode == HttpStatusCode.OK)
            {
                errorCode = ErrorCode.OK;
            }
            else
            {
                errorCode = GetErrorCode(res.StatusCode);
                // Formatting the enum gives its name, so a 400 reads "BadRequest: <server
                // message>".
                errMessage = string.Format("{0}: {1}", res?.StatusCode, res?.Message);
            }
            return errorCode;
        }

        /// <summary>
        /// Sends the code the user received. On success it hands back the response's
        /// NonEncryptedAvatar.
        /// </summary>
        public ErrorCode SubmitResetPassModelOTP(string modelHashId, string otpCode, out Avatar nonEncryptedAvatar, out string errMessage)
        {
            ErrorCode errorCode = ErrorCode.UNKNOWN;
            errMessage = string.Empty;
            nonEncryptedAvatar = null;
            AvatarSubmitOTPResponse res;
            bool requestResult = _nxCloud.RequestSubmitPassModelOTP(modelHashId, otpCode, out res);
            if (requestResult && res?.StatusCode == HttpStatusCode.OK)
            {
                errorCode = ErrorCode.OK;
                nonEncryptedAvatar = res.NonEncryptedAvatar;
            }
            else
            {
                errorCode = GetErrorCode(res.StatusCode);
                errMessage = string.Format("{0}: {1}", res?.StatusCode, res?.Message);
            }
            return errorCode;
        }

        public ErrorCode GetAvatar(string modelHashId, string avatarId, int getEncrypted, out Avatar avatar, out string errMessage)
        {
            ErrorCode errorCode = ErrorCode.UNKNOWN;
            errMessage = string.Empty;
            avatar = null;
            // The request is refused only when both identifiers are empty; either one alone is
            // enough.
            if (string.IsNullOrEmpty(modelHashId) && string.IsNullOrEmpty(avatarId))
            {
                errMessage = "Model hash ID or avatar ID must be not null";
                return ErrorCode.INVALID_ARGUMENT;
            }

            AvatarDetail res;
            bool requestResult = _nxCloud.GetAvatar(modelHashId, avatarId, getEncrypted, out res);
            if (requestResult && res?.StatusCode == HttpStatusCode.OK)
            {
                errorCode = ErrorCode.OK;
                // Copies five fields into a new Avatar. Fields such as ModelHash keep their
                // defaults until SaveModel fills them.
                avatar = new Avatar
                {
                    Id = res.Id,
                    UserName = res.UserName,
                    Email = res.Email,
                    Encrypted = res.Encrypted,
                    Files = res.Files,
                };
            }
            else
            {
                errorCode = GetErrorCode(res.StatusCode);
                errMessage = string.Format("{0}: {1}", res?.StatusCode, res?.Message);
            }
            return errorCode;
        }

        /// <summary>
        /// Looks the model up in the cloud by its MD5 hash; a model the cloud does not have yet is
        /// uploaded with the .png thumbnail beside it. OK with a null avatar means the upload was
        /// taken and the caller asks again.
        /// </summary>
        public ErrorCode SaveModel(string modelPath, out Avatar avatar, LoginResult loginResult)
        {
            string message, modelId, modelName;
            var modelHash = _avatarEncryptionHelper.GetMD5Hash(modelPath);
            // Any failed lookup, not just a missing model, leads to an upload.
            if (GetAvatar(modelHash, string.Empty, -1, out avatar, out message) != ErrorCode.OK)
            {
                avatar = null;
                // The thumbnail is the model path with its extension swapped, so "models/head.glb"
                // becomes "models/head.png". The upload's code is returned with avatar null.
                return UploadAvatar(modelPath, Path.ChangeExtension(modelPath, ".png"), out modelId, out modelName, out message);
            }
            // The model name and the URIs come from the CreatorAvatar built from the fetched
            // avatar.
            var creatorAvatar = CreatorAvatar.FromCloudAvatar(avatar);
            // ModelHash must be set before ConvertAvatarModelToCreatorBlob runs, or that method
            // returns null.
            avatar.UserId = loginResult.userId;
            avatar.ModelHash = modelHash;
            avatar.ModelName = creatorAvatar.ModelName;
            avatar.ModelUri = creatorAvatar.ModelUri;
            avatar.PreviewUri = creatorAvatar.ThumbnailUri;
            // An encrypted model keeps the blob it is saved with.
            if (avatar.Encrypted) avatar.AvatarBlob = ConvertAvatarModelToCreatorBlob(avatar, loginResult.userId);
            return ErrorCode.OK;
        }

        /// <summary>
        /// Returns null for an avatar without a model hash.
        /// </summary>
        public AvatarBlob ConvertAvatarModelToCreatorBlob(Avatar avatar, string userId)
        {
            if (string.IsNullOrEmpty(avatar?.ModelHash)) return null;
            var blob = avatar.ToAvatarObj();
            // The given user ID replaces whatever ToAvatarObj put in the blob.
            blob.UserId = userId;
            return blob;
        }

        /// <summary>
        /// Checks that the cloud holds the saved model together with its thumbnail; NOT_FOUND when
        /// the thumbnail is missing.
        /// </summary>
        public ErrorCode SaveModelSuccess(AvatarBlob avatarBlob, out string message)
        {
            Avatar avatar;
            var errorCode = GetAvatar(avatarBlob.ModelHash, string.Empty, -1, out avatar, out message);
            // A failed lookup passes its own code through unchanged. A null file list counts as
            // empty, so it also yields NOT_FOUND.
            if (errorCode == ErrorCode.OK && !Array.Exists(avatar.Files?.AvatarFileList ?? new AvatarFile[0], x => x.FileType.Contains("image")))
            {
                errorCode = ErrorCode.NOT_FOUND;
                message = "Thumbnail not found: " + avatarBlob.ModelHash;
            }
            return errorCode;
        }

        /// <summary>
        /// The list is already filtered to model-bearing avatars by ListAvatar. Only a null list
        /// gives NOT_FOUND, so an empty array is OK.
        /// </summary>
        public ErrorCode GetAllSyncedModels(out Avatar[] avatars)
        {
            string message;
            avatars = ListAvatar(out message)?.AvatarList;
            return avatars == null ? ErrorCode.NOT_FOUND : ErrorCode.OK;
        }

        /// <summary>
        /// Created models are those where IsMyCreationAvatar is true.
        /// </summary>
        public ErrorCode GetAllCreatedModels(int offset, int count, out Avatar[] avatars, out string message)
        {
            return GetModels(offset, count, true, out avatars, out message);
        }

        /// <summary>
        /// Imported models are those where IsMyCreationAvatar is false.
        /// </summary>
        public ErrorCode GetAllImportedModels(int offset, int count, out Avatar[] avatars, out string message)
        {
            return GetModels(offset, count, false, out avatars, out message);
        }

        /// <summary>
        /// One page of the cloud list, of the user's own creations or of the imported ones.
        /// </summary>
        private ErrorCode GetModels(int offset, int count, bool myCreation, out Avatar[] avatars, out string message)
        {
            // The whole list is fetched, filtered, and then paged in memory. With offset 10 and
            // count 5, the 11th to 15th matching avatars are returned, and an offset past the end
            // gives an empty array with OK.
            avatars = ListAvatar(out message)?.AvatarList?.Where(x => x.IsMyCreationAvatar() == myCreation).Skip(offset).Take(count).ToArray();
            return avatars == null ? ErrorCode.NOT_FOUND : ErrorCode.OK;
        }
    }
}
