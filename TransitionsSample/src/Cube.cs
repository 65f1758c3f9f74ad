using System;
using System.Drawing;

namespace TransitionsSample
{
    /// <summary>
    /// A box of width x height x depth whose front side holds a picture. Unturned, the front side
    /// lies on the screen and fills it; the box turns about its own middle, which stands depth / 2
    /// behind the screen at the given centre, and the eye looks at it from depth in front of the
    /// screen, so the nearer edge of a turned side looks longer than the farther one.
    /// </summary>
    internal class Cube
    {
        private readonly int width;
        private readonly int height;
        private readonly int depth;

        public Cube(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        /// <summary>
        /// Turn about the horizontal axis in degrees; turns are made about X, then Y, then Z.
        /// </summary>
        public float RotateX { get; set; }

        public float RotateY { get; set; }

        public float RotateZ { get; set; }

        /// <summary>
        /// Both directions draw the turn that the signed angles give: the transitions choose the
        /// way the box turns by their angles (90 down to 0 comes in from one side, -90 or 270 up
        /// to 0 or 360 from the other), so the two names share one renderer.
        /// </summary>
        public Bitmap drawCubeClockwise(Point center, Bitmap face)
        {
            return DrawFront(center, face);
        }

        public Bitmap drawCubeClockunwise(Point center, Bitmap face)
        {
            return DrawFront(center, face);
        }

        /// <summary>
        /// A new bitmap of the face's size: the front side as the eye sees it, transparent where
        /// it is not, and wholly transparent while the front side faces away.
        /// </summary>
        private Bitmap DrawFront(Point center, Bitmap face)
        {
            int w = face.Width;
            int h = face.Height;
            int[] source = Pixels.Read(face);
            int[] target = new int[w * h];

            double[] u = Turn(1, 0, 0);
            double[] v = Turn(0, 1, 0);
            double[] normal = Turn(0, 0, -1);
            // The eye, and where the front side's top-left corner has turned to, from the eye.
            double eyeZ = -depth;
            double[] corner = Turn(-center.X, -center.Y, -depth / 2.0);
            double ox = corner[0];
            double oy = corner[1];
            double oz = corner[2] + depth / 2.0 - eyeZ;
            double facing = ox * normal[0] + oy * normal[1] + oz * normal[2];
            if (facing < 0)
            {
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        // The ray from the eye through this pixel meets the front side's plane.
                        double dx = x + 0.5 - center.X;
                        double dy = y + 0.5 - center.Y;
                        double dz = -eyeZ;
                        double along = dx * normal[0] + dy * normal[1] + dz * normal[2];
                        if (along >= 0)
                        {
                            continue;
                        }
                        double t = facing / along;
                        double px = t * dx - ox;
                        double py = t * dy - oy;
                        double pz = t * dz - oz;
                        double fu = (px * u[0] + py * u[1] + pz * u[2]) * w / width;
                        double fv = (px * v[0] + py * v[1] + pz * v[2]) * h / height;
                        if (fu >= 0 && fu < w && fv >= 0 && fv < h)
                        {
                            target[y * w + x] = source[(int)fv * w + (int)fu];
                        }
                    }
                }
            }
            return Pixels.ToBitmap(target, w, h);
        }

        /// <summary>
        /// Turns a vector about X, then Y, then Z by the angles; with y pointing down, a positive
        /// turn about Z is clockwise on the screen.
        /// </summary>
        private double[] Turn(double x, double y, double z)
        {
            double a = RotateX * Math.PI / 180;
            double y1 = y * Math.Cos(a) - z * Math.Sin(a);
            double z1 = y * Math.Sin(a) + z * Math.Cos(a);
            double b = RotateY * Math.PI / 180;
            double x2 = x * Math.Cos(b) + z1 * Math.Sin(b);
            double z2 = -x * Math.Sin(b) + z1 * Math.Cos(b);
            double c = RotateZ * Math.PI / 180;
            return new[] { x2 * Math.Cos(c) - y1 * Math.Sin(c), x2 * Math.Sin(c) + y1 * Math.Cos(c), z2 };
        }
    }
}
