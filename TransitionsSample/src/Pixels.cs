/*
 * Moves a bitmap's pixels to and from a flat int array, one 32-bit ARGB value per pixel, so that
 * pixel (x, y) sits at y * width + x. Both directions lock the bits as Format32bppArgb and copy
 * one row at a time, because a row in memory takes Stride bytes, which can be more than width * 4.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace TransitionsSample
{
    /// <summary>
    /// A bitmap's pixels as 32-bit ARGB values, row by row, for the renderers that work pixel by
    /// pixel (Cube, Flipping).
    /// </summary>
    internal static class Pixels
    {
        public static int[] Read(Bitmap image)
        {
            // The array has no row padding, unlike the locked bits.
            int[] pixels = new int[image.Width * image.Height];
            // Asking for Format32bppArgb has GDI+ convert a bitmap of another pixel format while
            // it is locked.
            BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < image.Height; y++)
            {
                Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * image.Width, image.Width);
            }
            image.UnlockBits(data);
            return pixels;
        }

        /// <summary>
        /// pixels must hold at least width * height values laid out as Read fills them; fewer make
        /// Marshal.Copy throw.
        /// </summary>
        public static Bitmap ToBitmap(int[] pixels, int width, int height)
        {
            Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
            {
                Marshal.Copy(pixels, y * width, data.Scan0 + y * data.Stride, width);
            }
            image.UnlockBits(data);
            return image;
        }
    }
}
