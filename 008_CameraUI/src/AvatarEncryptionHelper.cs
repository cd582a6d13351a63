/*
 * Converts string and file inputs into byte arrays and hands them to the byte-array EncryptWithKey
 * and DecryptWithKey overloads of the same names. A text key becomes a 16-byte array, hex strings
 * become the nonce and tag, and the message is carried as Base64 or as raw file bytes. Key, MAC
 * and nonce sizes default to 128, 128 and 96 bits and are kept alongside a SecureRandom instance.
 * An MD5 file digest in lowercase hex and a key-length check complete the helpers.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CameraUI
{
    public partial class AvatarEncryptionHelper
    {
        private const int DEFAULT_KEY_BIT_SIZE = 128;
        private const int DEFAULT_MAC_BIT_SIZE = 128;
        private const int DEFAULT_NONCE_BIT_SIZE = 96;

        private readonly int _keySize;
        private readonly int _macSize;
        private readonly int _nonceSize;
        private readonly SecureRandom _random;

        public AvatarEncryptionHelper() : this(DEFAULT_KEY_BIT_SIZE, DEFAULT_MAC_BIT_SIZE, DEFAULT_NONCE_BIT_SIZE)
        {
        }

        public AvatarEncryptionHelper(int keyBitSize, int macBitSize, int nonceBitSize)
        {
            _random = new SecureRandom();
            _keySize = keyBitSize;
            _macSize = macBitSize;
            _nonceSize = nonceBitSize;
        }

        /// <summary>
        /// Reads two hex characters per byte: "0aff" gives {0x0A, 0xFF}. An odd trailing character
        /// is ignored, so "abc" gives one byte. Any pair that is not valid hex returns null instead
        /// of throwing.
        /// </summary>
        public byte[] ToByteArray(string hexString)
        {
            var byteCount = hexString.Length / 2;
            var byteValues = new byte[byteCount];

            for (var i = 0; i < byteCount; i++)
            {
                var blockNumber = i * 2;
                if (byte.TryParse(hexString.Substring(blockNumber, 2), System.Globalization.NumberStyles.HexNumber,
                        null, out var parsedByteValue))
                    byteValues[i] = parsedByteValue;
                else
                    return null;
            }

            return byteValues;
        }

        /// <summary>
        /// Writes two lowercase digits per byte, so {0x0A, 0xFF} gives "0aff". This is the inverse
        /// of ToByteArray.
        /// </summary>
        public string ToHexadecimal(byte[] data)
        {
            var hex = new StringBuilder(data.Length * 2);
            foreach (var b in data) hex.AppendFormat("{0:x2}", b);

            return hex.ToString();
        }

        //Decrypt
        public string DecryptWithKey(string encryptedMessage, string key, string nonce, string tag)
        {
            // An empty or null message returns an empty string without touching the key, nonce or
            // tag.
            if (string.IsNullOrEmpty(encryptedMessage)) return string.Empty;

            var k = new byte[16]; //32 bytes will give AES 256
            var keyBytes = Encoding.ASCII.GetBytes(key);
            // Shorter ASCII keys are zero-padded to 16 bytes. A key longer than 16 bytes makes
            // Array.Copy throw ArgumentException.
            Array.Copy(keyBytes, k, keyBytes.Length);
            // hex strings are only valid multiples of two, it will fail if it gets 'NaN'
            var n = ToByteArray(nonce);
            var t = ToByteArray(tag);
            var base64EncodedBytes = Convert.FromBase64String(encryptedMessage);
            var encryptedBytes = DecryptWithKey(base64EncodedBytes, k, n, t);
            // The decrypted bytes are read as UTF-8, matching how EncryptWithKey encodes the
            // message.
            return Encoding.UTF8.GetString(encryptedBytes);
        }

        //Encrypt
        public string EncryptWithKey(string messageToEncrypt, string key, ref string nonceEncrypted,
            ref string tagEncrypted)
        {
            // An empty or null message returns an empty string, and the ref nonce and tag are left
            // unchanged.
            if (string.IsNullOrEmpty(messageToEncrypt)) return string.Empty;

            var keyByteArray = new byte[16];
            var keyBytes = Encoding.ASCII.GetBytes(key);
            Array.Copy(keyBytes, keyByteArray, keyBytes.Length);
            var messageToEncryptBytes = Encoding.UTF8.GetBytes(messageToEncrypt);
            // The nonce and tag strings are passed by ref, so the byte-array overload can hand
            // back the values the caller must keep for decryption.
            var encryptedBytes = EncryptWithKey(messageToEncryptBytes, keyByteArray, ref nonceEncrypted,
                ref tagEncrypted);
            var base64EncryptedBytes = Convert.ToBase64String(encryptedBytes);
            return base64EncryptedBytes;
        }

        /// <summary>
        /// The file form of decryption: any exception, such as a missing file, an overlong key or a
        /// failed decryption, is printed to the console and reported as false.
        /// </summary>
        public bool DecryptWithKey(string inputFilePath, string outputFilePath, string key, string nonce, string tag)
        {
            try
            {
                var k = new byte[16]; //32 bytes will give AES 256
                var keyBytes = Encoding.ASCII.GetBytes(key);
                Array.Copy(keyBytes, k, keyBytes.Length);
                // hex strings are only valid multiples of two, it will fail if it gets 'NaN'
                var n = ToByteArray(nonce);
                var t = ToByteArray(tag);
                var encryptedBytes = File.ReadAllBytes(inputFilePath);
                var decryptedBytes = DecryptWithKey(encryptedBytes, k, n, t);
                File.WriteAllBytes(outputFilePath, decryptedBytes);
            }
            catch (Exception ex)
            {
                Console.WriteLine("DecryptWithKey exception: " + ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mirrors the file decryption path. The whole input file is read into memory, and any
        /// exception, printed as its message only, returns false.
        /// </summary>
        public bool EncryptWithKey(string inputFilePath, string outputFilePath, string key, ref string nonceEncrypted,
            ref string tagEncrypted)
        {
            try
            {
                var messageToEncryptBytes = File.ReadAllBytes(inputFilePath);
                var keyByteArray = new byte[16];
                var keyBytes = Encoding.ASCII.GetBytes(key);
                Array.Copy(keyBytes, keyByteArray, keyBytes.Length);
                var encryptedBytes =
                    EncryptWithKey(messageToEncryptBytes, keyByteArray, ref nonceEncrypted, ref tagEncrypted);
                File.WriteAllBytes(outputFilePath, encryptedBytes);
            }
            catch (Exception ex)
            {
                Console.WriteLine("EncryptWithKey exception: " + ex.Message);
                return false;
            }

            return true;
        }

        public string GetMD5Hash(string fileName)
        {
            try
            {
                using (var md5 = MD5.Create())
                {
                    // BitConverter yields "0A-FF-..."; removing the dashes and lowercasing gives a
                    // 32-character hex string. Any failure, such as a missing file, returns an
                    // empty string.
                    return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(fileName))).Replace("-", "")
                        .ToLower();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Accepts only a non-null key of exactly _keySize / 8 bytes, which is 16 with the default
        /// 128-bit size.
        /// </summary>
        private bool CheckKey(byte[] key)
        {
            if (key == null || key.Length != _keySize / 8)
            {
                return false;
            }

            return true;
        }
    }
}
