/*
 * Holds one avatar record that is stored as XML in settings. It is built either from a local model
 * path, which is hashed at construction, or from a cloud Avatar via FromCloudAvatar. That method
 * picks the model and thumbnail entries from the file list, normalizes the model name and reads
 * each modified date from a numeric prefix in the cloud file name. Members marked XmlIgnore hold
 * cloud-only data and are not persisted. Both constructors first stamp all three dates with the
 * current time.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using RalbeRex;
using System.IO;

namespace CameraUI
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class CreatorAvatar
    {
        /// <summary>
        /// Matches a name that starts with 10 digits and then hyphen-separated groups of 13, 4, 4
        /// and 36 word characters; there is no end anchor, so trailing text still matches.
        /// </summary>
        private static readonly Regex _fileNameRegex = new Regex(@"^[\d]{10}-[\d\w]{13}-[\d\w]{4}-[\d\w]{4}-[\d\w]{36}");
        /// <summary>
        /// One helper instance shared by every CreatorAvatar; the local-path constructor uses it to
        /// hash the model file.
        /// </summary>
        private static AvatarEncryptionHelper _avatarEncryptionHelper = new AvatarEncryptionHelper();
        public CreatorAvatar()
        {
            InitDateTime();
        }

        public CreatorAvatar(string id, string filePath, CreatorAvatarStatus status, string thumnail = "", string userName = "", string email = "", bool encrypted = false)
        {
            Id = id;
            ModelPath = filePath;
            // The hash is taken from ModelPath during construction, so the file at filePath is
            // read before the object exists.
            ModelHash = _avatarEncryptionHelper.GetMD5Hash(ModelPath);
            Status = status;
            ThumbnailUri = thumnail;
            UserName = userName;
            Email = email;
            Encrypted = encrypted;
            InitDateTime();
        }

        private void InitDateTime()
        {
            // All three dates receive the same instant, so they compare equal until something
            // updates one of them.
            var dateTimeNow = DateTime.Now.ToLocalTime();
            LastModelModifiedDate = dateTimeNow;
            LastThumbnailModifiedDate = dateTimeNow;
            LastDecrypteModelDate = dateTimeNow;
        }


        private static string GenerateRandomFileName()
        {
            // Builds a 24-character suffix of digits and uppercase letters; the overload
            // lowercases it.
            var random = new Random();
            return GenerateRandomFileName(new string(Enumerable.Repeat("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ", 24)
                            .Select(s => s[random.Next(s.Length)])
                            .ToArray()));
        }

        private static string GenerateRandomFileName(string fileNameStr)
        {
            // A GUID string is 8-4-4-4-12 characters; replacing the first hyphen with a letter
            // gives 13-4-4-12, and a 24-character suffix turns the last group into 36, which is
            // the tail shape _fileNameRegex expects.
            string fileName = Guid.NewGuid().ToString();
            Random r = new Random();
            int index = fileName.IndexOf('-');
            // The upper bound of Random.Next is exclusive, so the letter is 'a' through 'y'.
            char letter = (char)r.Next(97, 122);
            return fileName.Remove(index, 1).Insert(index, letter.ToString()) + fileNameStr.ToLower();
        }

        /// <summary>
        /// If the stem has the timestamp-prefixed shape, only the leading timestamp segment is
        /// removed. Otherwise a fresh name is generated, reusing the stem as the suffix only when
        /// it is exactly 24 characters. The extension, held in filePath, is appended in both cases.
        /// </summary>
        public static string NormalizeFileName(string fileName)
        {
            string outputFileName = string.Empty;
            var sanitizedName = new List<string>();
            var filePath = Path.GetExtension(fileName);
            var fileNameWitoutExtension = Path.GetFileNameWithoutExtension(fileName);

            if (_fileNameRegex.IsMatch(fileNameWitoutExtension))
            {
                // Splitting on '-' and rejoining with '-' keeps every hyphen after the first
                // segment; e.g. "1600000000-aaaa...-b.glb" becomes "aaaa...-b.glb".
                sanitizedName = fileNameWitoutExtension.Split('-').ToList();
                sanitizedName.RemoveAt(0);
                outputFileName = string.Join("-", sanitizedName) + filePath;
            }
            else
            {
                // An empty name has an empty stem and extension, so it yields a random name with
                // no extension.
                outputFileName = (fileNameWitoutExtension.Length != 24 ? GenerateRandomFileName() : GenerateRandomFileName(fileNameWitoutExtension)) + filePath;
            }

            return outputFileName;
        }

        public static CreatorAvatar FromCloudAvatar(Avatar avatar)
        {
            if (avatar == null)
            {
                return null;
            }
            var creatorAvatar = new CreatorAvatar();
            string modelUri = string.Empty;
            string modelFileName = string.Empty;
            string thumbnailUri = string.Empty;
            string thumbnailFileName = string.Empty;
            string hashId = string.Empty;

            // Each non-image entry overwrites the model fields and each image entry overwrites the
            // thumbnail fields, so the last of each kind wins; a missing kind leaves its fields
            // empty. The "image" check is case-sensitive.
            foreach (var file in avatar.Files.AvatarFileList)
            {
                if (!file.FileType.Contains("image"))
                {
                    modelUri = file.Url;
                    modelFileName = file.Name;
                    // A null HashId becomes an empty string, and other values are lowercased.
                    hashId = file.HashId != null ? file.HashId.ToLower() : string.Empty;
                }
                else
                {
                    thumbnailUri = file.Url;
                    thumbnailFileName = file.Name;
                }
            }

            creatorAvatar.Id = avatar.Id;
            creatorAvatar.ModelUri = modelUri;
            creatorAvatar.ModelHash = hashId;
            creatorAvatar.ThumbnailUri = thumbnailUri;
            creatorAvatar.UserName = avatar.UserName;
            creatorAvatar.Email = avatar.Email;
            creatorAvatar.Encrypted = avatar.Encrypted;
            creatorAvatar.ModelName = NormalizeFileName(modelFileName);
            // Dates are read from the original cloud names, because normalization removes the
            // timestamp prefix.
            creatorAvatar.LastModelModifiedDate = GetDateTimeFromFileName(modelFileName);
            creatorAvatar.LastThumbnailModifiedDate = GetDateTimeFromFileName(thumbnailFileName);
            return creatorAvatar;
        }

        private static DateTime GetDateTimeFromFileName(string fileName)
        {
            double unixDateTimeStamp;
            // The first hyphen-separated segment is parsed as seconds since the Unix epoch; a
            // non-numeric or empty prefix falls back to the current time. TryParse uses the
            // current culture.
            if (double.TryParse(fileName.Split('-').FirstOrDefault(), out unixDateTimeStamp))
            {
                return UnixTimeStampToDateTime(unixDateTimeStamp);
            }
            return DateTime.Now.ToLocalTime();
        }

        private static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
        {
            // Unix timestamp is seconds past epoch
            System.DateTime dtDateTime = new DateTime(1970,1,1,0,0,0,0,System.DateTimeKind.Utc);
            // The value is built in UTC and then converted, so the result's Kind is Local.
            dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
            return dtDateTime;
        }

        public override string ToString()
        {
            return string.Format("Id: {0}, FileName: {1}, Type: {2}", Id, ModelPath, Status);
        }

        #region Properties

        public string Id { get; set; }
        public string ModelPath;
        /// <summary>
        /// Swaps only the extension, so the .glb path sits beside ModelPath; a null ModelPath gives
        /// null.
        /// </summary>
        public string ModelPathGLB => ModelPath == null ? null : Path.ChangeExtension(ModelPath, ".glb");
        public string ThumbnailPath { get; set; }
        public bool SyncedAvatar { get; set; }
        public string ModelHash { get; set; }

        /// <summary>
        /// XmlIgnore keeps these cloud-side values out of the saved XML, so they are empty after a
        /// settings reload.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string ModelUri { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string ModelName { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string ThumbnailUri { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Avatar CreatorAvatarModel { get; set; }

        public string UserName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string ImporterId { get; set; }
        public bool Encrypted { get; set; }
        public bool IsDecryptedLocal { get; set; }
        public CreatorAvatarStatus Status { get; set; }
        public DateTime LastModelModifiedDate { get; set; }
        public DateTime LastThumbnailModifiedDate { get; set; }
        public DateTime LastDecrypteModelDate { get; set; }


		#endregion
		}
}
