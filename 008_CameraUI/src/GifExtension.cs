/*
 * Estimates how long an animated GIF plays by adding up its per-frame delays, raising each delay
 * to at least one frame time at the given fps. Returns null for images that are not GIFs or cannot
 * animate.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace CameraUI
{
    public static class GifExtension
    {
        public static TimeSpan? GetGifDuration(string gifPath, int fps = 30)
        {
            using (var image = Image.FromFile(gifPath))
            {
                double frame_duration = (1000.0 / fps);

                if (!image.RawFormat.Equals(ImageFormat.Gif))
                    return null;

                if (!ImageAnimator.CanAnimate(image))
                    return null;

                var frameDimension = new FrameDimension(image.FrameDimensionsList[0]);
                var frameCount = image.GetFrameCount(frameDimension);
                var totalDuration = 0;

                // Sum durations of each frame
                for (int i = 0; i < frameCount; i++)
                {
                    // The property value holds one 32-bit delay per frame, read at byte offset i*4
                    // and multiplied by 10 to give milliseconds. At 30 fps one frame time is 33.3
                    // ms, so delays of 2, 5 and 10 add up to 33 + 50 + 100 = 183 ms.
                    int duration = BitConverter.ToInt32(image.GetPropertyItem(0x5100).Value, i * 4) * 10;
                    totalDuration += duration < frame_duration? (int)frame_duration:duration;
                }

                return TimeSpan.FromMilliseconds(totalDuration);
            }
        }
    }
}
