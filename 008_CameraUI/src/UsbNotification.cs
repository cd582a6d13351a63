/*
 * Wraps Win32 calls that watch for device-interface arrival and removal notices and that look up
 * devices enumerated under USB. RegisterUsbDeviceNotification stores its handle in a shared static
 * field that UnregisterUsbDeviceNotification later releases, so the two must be called in that
 * order, and registering again overwrites the earlier handle. GetFriendlyName and
 * IsDeviceConnected each build a SetupAPI device list and walk it by index until enumeration
 * fails. They compare each device's instance ID with the caller's value and free the list and
 * their buffer before returning.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace CameraUI
{
    internal static class UsbNotification
    {
        public const int DbtDeviceArrival = 0x8000;
        public const int DbtDeviceRemoveComplete = 0x8004;
        public const int DbtDevtypDeviceinterface = 5;
        public const int WmDevicechange = 0x0219;

        private static readonly Guid GuidDevInterfaceVideoDevice = new Guid("6994ad05-93ef-11d0-a3cc-00a0c9223196");

        /// <summary>
        /// Set only by RegisterUsbDeviceNotification and read by UnregisterUsbDeviceNotification.
        /// It is IntPtr.Zero before the first registration.
        /// </summary>
        private static IntPtr notificationHandle;

        /// <summary>
        /// Mirrors the SetupAPI device info record field by field in sequential layout. Size must
        /// be set to Marshal.SizeOf before each call, as both lookup loops do.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SpDevInfoData
        {
            public Int32 Size;
            public Guid ClassGuid;
            public IntPtr DevInst;
            public IntPtr Reserved;
        }

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInfo(
            IntPtr DeviceInfoSet,
            Int32 MemberIndex,
            ref SpDevInfoData DeviceInterfaceData
            );

        /// <summary>
        /// ClassGuid is declared as Int32, so passing 0 means no class GUID; together with
        /// DIGCF_ALLCLASSES, the list then covers every class.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevs(
            [In] Int32 ClassGuid,
            [MarshalAs(UnmanagedType.LPTStr)] string Enumerator,
            IntPtr hwnd,
            [MarshalAs(UnmanagedType.U4)] UInt32 Flags
            );

        public const UInt32 DIGCF_PRESENT = 0x00000002;
        public const UInt32 DIGCF_ALLCLASSES = 0x00000004;
        public const UInt32 SPDRP_DEVICEDESC = 0x00000000;
        public const UInt32 SPDRP_HARDWAREID = 0x00000001;
        public const UInt32 SPDRP_DRIVER = 0x00000009;
        public const UInt32 SPDRP_FRIENDLYNAME = 0x0000000C;
        /// <summary>
        /// Used both as the StringBuilder capacity in characters and as the byte size of the
        /// unmanaged property buffer.
        /// </summary>
        private const int MAX_STRING_LENGTH = 2048;

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiGetDeviceRegistryProperty(
          IntPtr deviceInfoSet,
          ref SpDevInfoData deviceInfoData,
          UInt32 property,
          out UInt32 propertyRegDataType,
          IntPtr propertyBuffer,
          UInt32 propertyBufferSize,
          out UInt32 requiredSize);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiGetDeviceInstanceId(
            IntPtr deviceInfoSet,
            ref SpDevInfoData deviceInfoData,
            StringBuilder deviceInstanceId,
            int deviceInstanceIdSize,
            out uint RequiredSize
            );

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient,IntPtr notification,int flags);

        [DllImport("user32.dll")]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);

        /// <summary>
        /// Sequential layout with an inline 255-character Name buffer, so Marshal.SizeOf includes
        /// that buffer and the filter has a fixed size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class DevBroadcastDeviceInterface
        {
            internal int Size;
            internal int DeviceType;
            internal int Reserved;
            internal Guid ClassGuid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
            internal string Name;
        }

        /// <summary>
        /// Has the same first three fields as DevBroadcastDeviceInterface, so memory holding either
        /// one can be read as this header to check DeviceType first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class DevBroadcastHdr
        {
            internal int Size;
            internal int DeviceType;
            internal int Reserved;
        }

        public static void RegisterUsbDeviceNotification(IntPtr windowHandle)
        {
            // Limits notices to device interfaces of the single class GuidDevInterfaceVideoDevice.
            DevBroadcastDeviceInterface devBroadcastDeviceInterface = new DevBroadcastDeviceInterface
            {
                DeviceType = DbtDevtypDeviceinterface,
                Reserved = 0,
                ClassGuid = GuidDevInterfaceVideoDevice,
                Name = null
            };
            // Size can only be set after construction, because it is measured from the whole
            // marshaled layout, including the Name buffer.
            devBroadcastDeviceInterface.Size = Marshal.SizeOf(devBroadcastDeviceInterface);

            IntPtr devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(devBroadcastDeviceInterface.Size);
            Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);

            // Flags 0 marks the recipient as a window handle, so notices reach that window as
            // messages with the value in WmDevicechange.
            notificationHandle = RegisterDeviceNotification(windowHandle, devBroadcastDeviceInterfaceBuffer,0);
	    }

	    public static void UnregisterUsbDeviceNotification()
        {
            UnregisterDeviceNotification(notificationHandle);
	    }

        public static string GetFriendlyName(string id,int change)
        {
            string name = "";

            // A change value of 1 adds DIGCF_PRESENT, giving flags 0x6, which list only devices
            // present now. Any other value gives 0x4, which also lists devices no longer attached,
            // so a device that was just removed can still be named.
            uint diFlags = (change == 1 ? DIGCF_PRESENT : 0) + DIGCF_ALLCLASSES;
           
            IntPtr hDevInfo = SetupDiGetClassDevs(0, "USB" , IntPtr.Zero, diFlags);

            // -1 is the invalid handle value SetupDiGetClassDevs returns on failure. In that case
            // nothing is allocated and the empty name is returned.
            if (hDevInfo.ToInt64() != -1)
            {

                IntPtr pDeviceName = IntPtr.Zero;
                pDeviceName = Marshal.AllocHGlobal(MAX_STRING_LENGTH);

                bool success = true;

                // The index runs from 0 until SetupDiEnumDeviceInfo fails, which happens after the
                // last device or on any error.
                for (int iDevInfo = 0; success; iDevInfo++)
                {
                    SpDevInfoData devInfoData = new SpDevInfoData();
                    devInfoData.Size = Marshal.SizeOf(devInfoData);

                    // Get device information for the next device.
                    success = SetupDiEnumDeviceInfo(hDevInfo, iDevInfo, ref devInfoData);
                    if (success)
                    {
		                UInt32 nSize = 0;
                        UInt32 regType = SPDRP_HARDWAREID;
                        
                        StringBuilder deviceInstanceId = new StringBuilder(MAX_STRING_LENGTH);
                        
                        if (SetupDiGetDeviceInstanceId(hDevInfo, ref devInfoData, deviceInstanceId, MAX_STRING_LENGTH, out nSize))
                        {
                            // Both IDs are upper-cased so the comparison ignores case; for
                            // example, usb\vid_1234&pid_abcd\1 equals USB\VID_1234&PID_ABCD\1.
                            string did = deviceInstanceId.ToString().ToUpper();
                            string dId = id.ToUpper();
                            if (did == dId)
                            {
                                // The friendly name is tried first and the device description
                                // second. If both fail the loop continues, so the result stays
                                // empty unless a later device has the same ID.
                                if (SetupDiGetDeviceRegistryProperty(hDevInfo, ref devInfoData, SPDRP_FRIENDLYNAME, out regType, pDeviceName, 2048, out nSize))
                                {
                                    name = Marshal.PtrToStringAuto(pDeviceName);
                                    break;
                                }
                                else
                                {
                                    if (SetupDiGetDeviceRegistryProperty(hDevInfo, ref devInfoData, SPDRP_DEVICEDESC, out regType, pDeviceName, 2048, out nSize))
                                    {
                                        name = Marshal.PtrToStringAuto(pDeviceName);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Reached after a match or after enumeration ends, so the buffer and the device
                // list are freed on both paths.
                Marshal.FreeHGlobal(pDeviceName);
                SetupDiDestroyDeviceInfoList(hDevInfo);

            }

            // Empty when the list could not be built, when no device matched, or when neither
            // property could be read.
            return name;
        }


        public static bool IsDeviceConnected(string vid, string pid)
        {
            UInt32 diFlags = DIGCF_PRESENT + DIGCF_ALLCLASSES;

            // vid and pid are inserted as regex text, and the dot matches any one character, such
            // as the & in VID_1234&PID_ABCD. The pattern is not anchored, so a pid of ABC also
            // matches PID_ABCD.
            Regex pattern = new Regex(string.Format("VID_{0}.PID_{1}", vid, pid), RegexOptions.IgnoreCase);

            IntPtr hDevInfo = SetupDiGetClassDevs(0, "USB", IntPtr.Zero, diFlags);

            if (hDevInfo.ToInt64() != -1)
            {

                IntPtr pDeviceName = IntPtr.Zero;
                pDeviceName = Marshal.AllocHGlobal(MAX_STRING_LENGTH);

                bool success = true;

                for (int iDevInfo = 0; success; iDevInfo++)
                {
                    SpDevInfoData devInfoData = new SpDevInfoData();
                    devInfoData.Size = Marshal.SizeOf(devInfoData);



                    // Get device information for the next device.
                    success = SetupDiEnumDeviceInfo(hDevInfo, iDevInfo, ref devInfoData);
                    if (success)
                    {
                        UInt32 nSize = 0;

                        StringBuilder deviceInstanceId = new StringBuilder(MAX_STRING_LENGTH);

                        if (SetupDiGetDeviceInstanceId(hDevInfo, ref devInfoData, deviceInstanceId, MAX_STRING_LENGTH, out nSize))
                        {
                            string dId = deviceInstanceId.ToString();

                            if (pattern.Match(dId).Success)
                            {
                                // This early return frees the buffer and the device list itself,
                                // because it skips the cleanup after the loop.
                                Marshal.FreeHGlobal(pDeviceName);
                                SetupDiDestroyDeviceInfoList(hDevInfo);
                                return true;
                            }
                        }

                    }
                }

                Marshal.FreeHGlobal(pDeviceName);
                SetupDiDestroyDeviceInfoList(hDevInfo);

            }

            return false;
        }
    }
}
