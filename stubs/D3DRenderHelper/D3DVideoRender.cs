// Stand-in for the native Direct3D preview renderer (D3DRenderHelper.D3DVideoRender). There is no
// Direct3D device here: InitScene gives no surface, so the preview keeps to the WPF image path.
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace D3DRenderHelper
{
    public class D3DVideoRender
    {
        private int m_width;
        private int m_height;

        public D3DVideoRender(int width, int height)
        {
            m_width = width;
            m_height = height;
        }

        /// <summary>Returns the scene surface, or IntPtr.Zero when none can be made.</summary>
        public IntPtr InitScene()
        {
            return IntPtr.Zero;
        }

        public void ReleaseScene()
        {
        }

        /// <summary>Returns the drawn area as a Size.</summary>
        public object RenderScene(int flags)
        {
            return new Size(m_width, m_height);
        }

        public void UpdateTextureSize(int width, int height)
        {
            m_width = width;
            m_height = height;
        }

        public void SetUserImage(BitmapSource image)
        {
        }

        public void SetUserImageRawPtr(long pointer, int width, int height)
        {
        }
    }
}
