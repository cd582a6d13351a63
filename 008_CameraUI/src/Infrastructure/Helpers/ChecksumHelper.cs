using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CameraUI.Infrastructure.Helpers
{
    /// <summary>
    /// Checksums over whole folders, used to check an installed avatar package.
    /// </summary>
    public static class ChecksumHelper
    {
        /// <summary>
        /// One hash over every file under the folder, taken in ordinal order of the relative paths:
        /// each file adds its relative path ('/' separated) and then its bytes. The algorithm is
        /// named as for HashAlgorithm.Create, e.g. "SHA-512".
        /// </summary>
        public static byte[] HashDirectory(string algorithm, DirectoryInfo directory)
        {
            using (var hash = HashAlgorithm.Create(algorithm))
            {
                if (hash == null)
                {
                    throw new ArgumentException("Unknown hash algorithm: " + algorithm, "algorithm");
                }

                string root = directory.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                var files = directory.GetFiles("*", SearchOption.AllDirectories)
                    .Select(f => new { File = f, RelativePath = f.FullName.Substring(root.Length).Replace('\\', '/') })
                    .OrderBy(f => f.RelativePath, StringComparer.Ordinal);

                foreach (var entry in files)
                {
                    byte[] pathBytes = Encoding.UTF8.GetBytes(entry.RelativePath);
                    hash.TransformBlock(pathBytes, 0, pathBytes.Length, null, 0);
                    byte[] contentBytes = File.ReadAllBytes(entry.File.FullName);
                    hash.TransformBlock(contentBytes, 0, contentBytes.Length, null, 0);
                }

                hash.TransformFinalBlock(new byte[0], 0, 0);
                return hash.Hash;
            }
        }
    }
}
