using System.Drawing;
using Xunit;

namespace TransitionsSample.Tests
{
    /// <summary>
    /// The cube that the axis-rotation and Z-axis transitions draw through, and the page fold of
    /// FlipLeftRight.
    /// </summary>
    public class RendererTests
    {
        private static Bitmap Face()
        {
            // A red face with a blue top-left quarter, so a turn or flip of the face can be seen.
            Bitmap face = new Bitmap(160, 120);
            using (Graphics g = Graphics.FromImage(face))
            {
                g.Clear(Color.Red);
                g.FillRectangle(Brushes.Blue, 0, 0, 80, 60);
            }
            return face;
        }

        private static Bitmap Turned(float x, float y)
        {
            Cube cube = new Cube(160, 120, 140);
            cube.RotateX = x;
            cube.RotateY = y;
            // Drawn about (80, 60), the face's centre.
            return cube.drawCubeClockwise(new Point(80, 60), Face());
        }

        private static int Drawn(Bitmap image, int column)
        {
            int count = 0;
            for (int y = 0; y < image.Height; y++)
            {
                // Alpha 0 means nothing was drawn at that pixel.
                if (image.GetPixel(column, y).A != 0)
                {
                    count++;
                }
            }
            return count;
        }

        [Fact]
        public void The_unturned_cube_gives_the_face_in_place()
        {
            Bitmap face = Face();
            Bitmap drawn = Turned(0, 0);

            // Samples every 7th pixel in both directions.
            for (int y = 0; y < 120; y += 7)
            {
                for (int x = 0; x < 160; x += 7)
                {
                    Assert.Equal(face.GetPixel(x, y), drawn.GetPixel(x, y));
                }
            }
        }

        [Theory]
        [InlineData(90)]
        [InlineData(-90)]
        public void Turned_a_quarter_about_Y_the_face_is_edge_on(float angle)
        {
            Bitmap drawn = Turned(0, angle);

            int total = 0;
            for (int x = 0; x < 160; x++)
            {
                total += Drawn(drawn, x);
            }
            // Fewer than 1% of the 19200 pixels, 192: an edge-on face draws no more than a thin
            // line.
            Assert.True(total < 160 * 120 / 100, total + " pixels drawn");
        }

        [Fact]
        public void Half_turned_the_nearer_side_is_taller_than_the_farther()
        {
            Bitmap drawn = Turned(0, 45);

            int left = 0;
            int right = 0;
            for (int x = 0; x < 160; x++)
            {
                int height = Drawn(drawn, x);
                // left takes the height of the first drawn column, right that of the last.
                if (height > 0 && left == 0)
                {
                    left = height;
                }
                if (height > 0)
                {
                    right = height;
                }
            }
            Assert.True(left > 0 && right > 0);
            // At +45° about Y, the right edge is the nearer one. It must be more than 10 px
            // taller.
            Assert.True(right > left + 10, left + " against " + right);
        }

        [Fact]
        public void Turned_about_X_the_face_narrows_toward_its_farther_edge()
        {
            Bitmap drawn = Turned(45, 0);

            int top = 0;
            int bottom = 0;
            for (int y = 0; y < 120; y++)
            {
                int width = 0;
                for (int x = 0; x < 160; x++)
                {
                    if (drawn.GetPixel(x, y).A != 0)
                    {
                        width++;
                    }
                }
                if (width > 0 && top == 0)
                {
                    top = width;
                }
                if (width > 0)
                {
                    bottom = width;
                }
            }
            // Only a difference is asserted; either edge may be the wider.
            Assert.NotEqual(top, bottom);
        }

        [Fact]
        public void The_fold_starts_with_nothing_and_ends_with_the_whole_page()
        {
            Bitmap front = Face();
            Flipping flipping = new Flipping();

            // With the fold at the origin there is no image at all.
            Assert.Null(flipping.FlipImage(front, new Point(0, 0)));
            Bitmap whole = flipping.FlipImage(front, new Point(160, 120));
            for (int y = 0; y < 120; y += 7)
            {
                for (int x = 0; x < 160; x += 7)
                {
                    Assert.Equal(front.GetPixel(x, y), whole.GetPixel(x, y));
                }
            }
        }

        [Fact]
        public void Part_way_the_page_lies_before_the_fold_with_its_reverse_over_it()
        {
            Bitmap front = Face();
            // The fold is three quarters along the diagonal: the quarter beyond it is turned back
            // over the half before it.
            Bitmap folded = new Flipping().FlipImage(front, new Point(120, 90));

            // Beyond the fold, the turned-back quarter leaves the page transparent.
            Assert.Equal(0, folded.GetPixel(150, 110).A);
            Assert.Equal(front.GetPixel(5, 5), folded.GetPixel(5, 5));
            // (70, 50) lies before the fold and outside the flap, so it is the front, unchanged.
            Assert.Equal(front.GetPixel(70, 50), folded.GetPixel(70, 50));
            Color flap = folded.GetPixel(100, 75);
            Assert.Equal(255, flap.A);
            // (100, 75) is under the flap: opaque, but not the front's pixel there.
            Assert.NotEqual(front.GetPixel(100, 75), flap);
        }
    }
}
