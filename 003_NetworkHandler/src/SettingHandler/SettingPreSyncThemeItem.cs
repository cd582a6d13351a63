using System;
using System.IO;
using System.Security.Cryptography;

namespace NetworkHandler.SettingHandler
{
    // Represents a theme item in the pre-sync setting.
    public class SettingPreSyncThemeItem : SettingItemData
    {
        // Implement Type propert
        public ThemeType Type { get; set; }
        // Implement RelativePath property
        public string RelativePath { get; set; }
        // Implement FullPath property
        public string FullPath { get; set; }
        // Implement checksum property
        // Note that it is just a record of checksum for the file contents of the FullPath. If the local file changes, this value should be calculated and updated again.
        // The checksum is calculated lazily only when the property is accessed
        private byte[] checksum { get; set; } = null;
        /// <summary>
        /// Reading this may open and hash the file, so the getter can do disk I/O and throw I/O
        /// exceptions.
        /// </summary>
        public byte[] Checksum
        {
            get
            {
                // With a missing file the hash stays null, so every later read tries to hash the
                // file again.
                if (checksum == null)
                {
                    // Calculate the checksum first
                    ProcessData();
                }
                return checksum;
            }
            set
            {
                checksum = value;
            }
        }

        // Evaluate checksum for the file contents of the FullPath
        public override void ProcessData()
        {
            // Calculate the checksum
            checksum = null;
            // The hash stays null when the path is null or the file does not exist.
            if (FullPath != null && File.Exists(FullPath))
            {
                using (var s = File.OpenRead(FullPath))
                {
                    // SHA256Managed is IDisposable but not disposed here; the result is always 32
                    // bytes.
                    var sha = new SHA256Managed();
                    var sha_checksum = sha.ComputeHash(s);
                    checksum = sha_checksum;
                }
            }
        }

        public override void SetData(object data)
        {
        }
    }
}
