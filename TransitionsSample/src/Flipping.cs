using System;
using System.Drawing;

namespace TransitionsSample
{
    /// <summary>
    /// Lays a picture down like a turning page, from its top-left corner toward its bottom-right.
    /// </summary>
    internal class Flipping
    {
        /// <summary>
        /// The front picture laid down as far as the fold through vertex, square to the diagonal:
        /// the part before the fold lies flat, the rest of the page is folded back over it and
        /// shows its paler reverse, and beyond the fold the bitmap is transparent. Null while the
        /// fold has not yet reached into the picture; at the bottom-right corner the whole picture
        /// lies flat.
        /// </summary>
        public Bitmap FlipImage(Bitmap front, Point vertex)
        {
            int w = front.Width;
            int h = front.Height;
            double length = Math.Sqrt((double)w * w + (double)h * h);
            double ax = w / length;
            double ay = h / length;
            double fold = vertex.X * ax + vertex.Y * ay;
            if (fold <= 0)
            {
                return null;
            }
            int[] source = Pixels.Read(front);
            int[] target = new int[w * h];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    double beyond = (x + 0.5) * ax + (y + 0.5) * ay - fold;
                    if (beyond > 0)
                    {
                        continue;
                    }
                    // The page point that the fold has turned over onto this pixel.
                    int fx = (int)(x + 0.5 - 2 * beyond * ax);
                    int fy = (int)(y + 0.5 - 2 * beyond * ay);
                    if (fx < w && fy < h)
                    {
                        int pixel = source[fy * w + fx];
                        target[y * w + x] = unchecked((int)0xFF000000) | (((pixel & 0xFEFEFE) >> 1) + 0x7F7F7F);
                    }
                    else
                    {
                        target[y * w + x] = source[y * w + x];
                    }
                }
            }
            return Pixels.ToBitmap(target, w, h);
        }
    }
}
