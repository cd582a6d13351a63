// Stand-in for the camera service's preview and snapshot frame bridge (D3DRenderHelper.PreviewHandler,
// SnapshotHandler). No camera service runs here, so no frame ever arrives: GetFrame gives null and
// GetFramePtr an empty frame. The Win32 event wrappers call kernel32.
using System;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace D3DRenderHelper
{
    public class PreviewHandler
    {
        public enum MediaType
        {
            ARGB32
        }

        /// <summary>One raw frame: pixels, size, format and the camera's frame rate.</summary>
        public class Frame
        {
            public byte[] frameData = new byte[0];
            public int frameWidth;
            public int frameHeight;
            public int fps;
            public MediaType mediaType;
        }

        private bool m_initialized;

        public bool IsInitialized()
        {
            return m_initialized;
        }

        public void Initialize()
        {
            m_initialized = true;
        }

        public void StartPreview()
        {
        }

        public void StopPreview()
        {
        }

        public void SetUpdateRequest()
        {
        }

        public BitmapSource GetFrame()
        {
            return null;
        }

        public Frame GetFramePtr()
        {
            return new Frame();
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);
    }

    public class SnapshotHandler
    {
        private bool m_initialized;

        public bool IsInitialized()
        {
            return m_initialized;
        }

        public void Initialize()
        {
            m_initialized = true;
        }

        public void StartSnapshot()
        {
        }

        public void StopSnapshot()
        {
        }

        public BitmapSource GetFrame()
        {
            return null;
        }
    }
}
