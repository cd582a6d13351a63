/*
 * Builds a machine fingerprint from WMI data and offers a salted SHA-512 hex digest. GetHardwareID
 * concatenates, without separators, the system product UUID, then the disk drive serial numbers,
 * then the processor IDs. It returns null if any WMI step throws.
 */
using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace IxriRa
{
    public class TelmerioHardwareId
    {
        public string GetHardwareID()
        {
            try
            {
                var scope = new ManagementScope(string.Format("\\\\{0}\\root\\CIMV2", "localhost"), null);
                scope.Connect();

                var query = new ObjectQuery("SELECT UUID FROM Win32_ComputerSystemProduct");
                var searcher = new ManagementObjectSearcher(scope, query);
                var _myHardwareId = "";

                foreach (ManagementObject result in searcher.Get())
                {
                    // Null properties are skipped, so a missing value just shortens the ID rather
                    // than failing.
                    if (result["UUID"] != null)
                        _myHardwareId = _myHardwareId + result["UUID"];
                }

                searcher = new ManagementObjectSearcher("SELECT Capabilities, SerialNumber, DeviceID FROM Win32_DiskDrive");

                foreach (ManagementObject result in searcher.Get())
                {
                    bool shouldContinue = false;
                    // A drive listing capability 7 among its Capabilities contributes no serial
                    // number.
                    if (result["Capabilities"] != null)
                    {
                        ushort[] Capabilities = result["Capabilities"] as ushort[];

                        foreach (var s in Capabilities)
                        {
                            if (s == 7)
                                shouldContinue = true;
                        }
                    }
                    if (!shouldContinue && result["SerialNumber"] != null)
                        _myHardwareId = _myHardwareId + result["SerialNumber"];
                }

                searcher = new ManagementObjectSearcher("SELECT ProcessorID FROM Win32_Processor");
                foreach (ManagementObject result in searcher.Get())
                {
                    if (result["ProcessorID"] != null)
                        _myHardwareId = _myHardwareId + result["ProcessorID"];
                }
                return _myHardwareId;
            }
            catch (Exception)
            {
                // Any failure yields null, never a partially built ID.
                return null;
            }
        }

        public string getSHA512Hash(string input, string salt)
        {
            //Provide Hash
            var myHashAlg = SHA512.Create();
            // Salt is appended before UTF-8 encoding, so input "AB" with salt "C" hashes the same
            // bytes as input "A" with salt "BC".
            var value = myHashAlg.ComputeHash(Encoding.UTF8.GetBytes(input + salt));

            //Convert to String
            var sb = new StringBuilder();
            foreach (var b in value)
            {
                // "X2" writes each byte as two uppercase hex digits, giving a 128-character string
                // for the 64-byte digest.
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

    }
}
