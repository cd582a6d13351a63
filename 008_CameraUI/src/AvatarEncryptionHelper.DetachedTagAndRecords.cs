using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using System;
using System.IO;

namespace CameraUI
{
    public partial class AvatarEncryptionHelper
    {
        /// <summary>
        /// AES-GCM decryption of the ciphertext with its separate tag. Throws when the key has the
        /// wrong size or the tag does not match.
        /// </summary>
        public byte[] DecryptWithKey(byte[] encryptedMessage, byte[] key, byte[] nonce, byte[] tag)
        {
            if (!CheckKey(key))
            {
                throw new ArgumentException(String.Format("Key needs to be {0} bit!", _keySize), "key");
            }

            var input = new byte[encryptedMessage.Length + tag.Length];
            Array.Copy(encryptedMessage, input, encryptedMessage.Length);
            Array.Copy(tag, 0, input, encryptedMessage.Length, tag.Length);

            var cipher = new GcmBlockCipher(new AesEngine());
            cipher.Init(false, new AeadParameters(new KeyParameter(key), _macSize, nonce));
            var plainText = new byte[cipher.GetOutputSize(input.Length)];
            var len = cipher.ProcessBytes(input, 0, input.Length, plainText, 0);
            cipher.DoFinal(plainText, len);
            return plainText;
        }

        /// <summary>
        /// AES-GCM encryption with a new random nonce. Returns the ciphertext; the nonce and the tag
        /// come back as hex through the ref arguments.
        /// </summary>
        public byte[] EncryptWithKey(byte[] messageToEncrypt, byte[] key, ref string nonceEncrypted, ref string tagEncrypted)
        {
            if (!CheckKey(key))
            {
                throw new ArgumentException(String.Format("Key needs to be {0} bit!", _keySize), "key");
            }

            var nonce = new byte[_nonceSize / 8];
            _random.NextBytes(nonce, 0, nonce.Length);

            var cipher = new GcmBlockCipher(new AesEngine());
            cipher.Init(true, new AeadParameters(new KeyParameter(key), _macSize, nonce));
            var output = new byte[cipher.GetOutputSize(messageToEncrypt.Length)];
            var len = cipher.ProcessBytes(messageToEncrypt, 0, messageToEncrypt.Length, output, 0);
            cipher.DoFinal(output, len);

            var tagLength = _macSize / 8;
            var cipherText = new byte[output.Length - tagLength];
            var tag = new byte[tagLength];
            Array.Copy(output, cipherText, cipherText.Length);
            Array.Copy(output, cipherText.Length, tag, 0, tagLength);

            nonceEncrypted = ToHexadecimal(nonce);
            tagEncrypted = ToHexadecimal(tag);
            return cipherText;
        }

        /// <summary>
        /// Local records of imported avatars, one XML file per model hash.
        /// </summary>
        private static readonly string _avatarRecordPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Milerel", "AvatarRecords");

        public bool ExistingHash(string modelHash)
        {
            return File.Exists(Path.Combine(_avatarRecordPath, modelHash + ".xml"));
        }

        /// <summary>
        /// Returns null when no record was saved for this hash.
        /// </summary>
        public RalbeRex.AvatarBlob LoadAvatar(string modelHash)
        {
            if (!ExistingHash(modelHash)) return null;
            using (var stream = File.OpenRead(Path.Combine(_avatarRecordPath, modelHash + ".xml")))
            {
                return (RalbeRex.AvatarBlob)new System.Xml.Serialization.XmlSerializer(typeof(RalbeRex.AvatarBlob)).Deserialize(stream);
            }
        }

        public void SaveAvatar(string modelHash, RalbeRex.AvatarBlob avatar)
        {
            Directory.CreateDirectory(_avatarRecordPath);
            using (var stream = File.Create(Path.Combine(_avatarRecordPath, modelHash + ".xml")))
            {
                new System.Xml.Serialization.XmlSerializer(typeof(RalbeRex.AvatarBlob)).Serialize(stream, avatar);
            }
        }
    }
}
