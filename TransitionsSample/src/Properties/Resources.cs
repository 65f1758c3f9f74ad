/*
 * Hands out the export dialog's images as properties, each built afresh by Placeholder on every
 * read rather than cached. Two reads therefore give two separate bitmaps, and each caller owns,
 * and may dispose, the one it gets. All are 16 by 16 pixels; gradientinverted is filled WhiteSmoke
 * and every other one SteelBlue.
 */
using System.Drawing;

namespace TransitionsSample.Properties
{
    /// <summary>
    /// The export dialog's icons and panel background. The art is missing, so each is a plain
    /// single-colour placeholder.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Only clears the whole bitmap, so the image is one colour from edge to edge.
        /// </summary>
        private static Bitmap Placeholder(Color color)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            // Disposing the Graphics ends its hold on the bitmap, which stays valid and is
            // returned.
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
            }
            return bitmap;
        }

        internal static Bitmap HD { get { return Placeholder(Color.SteelBlue); } }
        internal static Bitmap SonyPS3 { get { return Placeholder(Color.SteelBlue); } }
        internal static Bitmap Wii { get { return Placeholder(Color.SteelBlue); } }
        internal static Bitmap Xbox360 { get { return Placeholder(Color.SteelBlue); } }
        internal static Bitmap avi { get { return Placeholder(Color.SteelBlue); } }
        internal static Bitmap flash { get { return Placeholder(Color.SteelBlue); } }
        internal static Bitmap generic_video { get { return Placeholder(Color.SteelBlue); } }
        internal static Bitmap gradientinverted { get { return Placeholder(Color.WhiteSmoke); } }
        internal static Bitmap h264_icon_ { get { return Placeholder(Color.SteelBlue); } }
        internal static Bitmap iPad { get { return Placeholder(Color.SteelBlue); } }
        internal static Bitmap iPhone { get { return Placeholder(Color.SteelBlue); } }
        internal static Bitmap mobile { get { return Placeholder(Color.SteelBlue); } }
        internal static Bitmap youtube { get { return Placeholder(Color.SteelBlue); } }
    }
}
