/*
 * Shows one slide image at a time in a double-buffered control. While a transition runs, the
 * current effect object draws the whole frame. Otherwise the control draws the background, then at
 * most one timed text title and the swaying, rising image particles of at most one active
 * animation unit, with timing taken from m_i_current_second_ms. The bPaintStaticImage flag makes
 * the next paint a one-off pass inside a try block, after which painting falls back to the normal
 * path. A size change rescales the background and foreground, swaps them in under _imageLock and
 * passes them to the active effect. A factory maps each TransitionEffects value to a concrete
 * transition object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TransitionsSample
{
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
        /// <summary>
        /// Hands out one Random per thread through a ThreadLocal. Each thread's Random is created
        /// the first time that thread reads Instance, and is seeded from a shared counter that is
        /// atomically incremented, so threads that start at the same moment still get different
        /// seeds.
        /// </summary>
        public class StaticRandom
        {
            /// <summary>
            /// Shared by every instance and every thread. The constructor overwrites it, and each
            /// lazy Random creation advances it by one through Interlocked.Increment.
            /// </summary>
            private static int seed;

            public StaticRandom()
            {
                // Resets the shared seed each time an instance is constructed. A thread that
                // already has its Random keeps it, so the new seed only affects threads that have
                // not yet read Instance.
                seed = Environment.TickCount;
            }

            /// <summary>
            /// The factory runs once per thread, on that thread's first read of Value.
            /// Interlocked.Increment returns the new value, so with seed 1000 the first thread gets
            /// new Random(1001) and the next thread gets new Random(1002).
            /// </summary>
            private static ThreadLocal<Random> threadLocal = new ThreadLocal<Random>(() =>
                new Random(Interlocked.Increment(ref seed)));

            // All threads share the same instance of this property
            public Random Instance { get { return threadLocal.Value; } }
        }

        /// <summary>
        /// Stateless helpers for rotating points in degrees and finding the axis-aligned bounds of
        /// a point set.
        /// </summary>
        public static class PointMath
        {
            /// <summary>
            /// Converts from degrees to radians.
            /// </summary>
            private static double DegreeToRadian(double angle)
            {
                // Degrees times pi over 180, e.g. 90 gives about 1.5708 and 180 gives pi. Math.Sin
                // and Math.Cos below take radians.
                return Math.PI * angle / 180.0;
            }

            /// <summary>
            /// Rotates one point around another
            /// </summary>
            public static PointF RotatePoint(PointF pnt, double degreeAngle)
            {
                // Rotates around (0,0). In screen coordinates, where Y grows downward, a positive
                // angle turns the point clockwise on screen: (1,0) at 90 degrees becomes about
                // (0,1), which is straight down.
                return RotatePoint(pnt, new PointF(0, 0), degreeAngle);
            }

            /// <summary>
            /// Rotates one point around another
            /// </summary>
            /// <param name="pnt">The point to rotate.</param>
            /// <param name="origin">The center point of rotation.</param>
            /// <param name="degreeAngle">The rotation angle in degrees.</param>
            /// <returns>Rotated point</returns>
            public static PointF RotatePoint(PointF pnt, PointF origin, double degreeAngle)
            {
                // The angle is converted once and reused for all four trig calls.
                double angle = DegreeToRadian(degreeAngle);

                PointF pntRet = new PointF();

                // Moves the point so the origin sits at (0,0), applies the standard 2D rotation
                // matrix, then adds the origin back.
                double tx = pnt.X - origin.X;
                double ty = pnt.Y - origin.Y;

                // Worked example: pnt (2,1), origin (1,1), 90 degrees gives tx 1, ty 0, so X = 1 +
                // (0·1 − 1·0) = 1 and Y = 1 + (1·1 + 0·0) = 2, i.e. (1,2). Math.Cos of pi/2 is not
                // exactly zero in double, so results carry tiny errors before the cast to float.
                pntRet.X = (float)(origin.X + (Math.Cos(angle) * tx - Math.Sin(angle) * ty));
                pntRet.Y = (float)(origin.Y + (Math.Sin(angle) * tx + Math.Cos(angle) * ty));

                return pntRet;
            }

            /// <summary>
            /// Rotates in place: each element of the caller's array is replaced. An empty array
            /// leaves nothing to change.
            /// </summary>
            public static void RotatePoints(PointF[] pnts, double degreeAngle)
            {
                for (int i = 0; i < pnts.Length; i++)
                {
                    pnts[i] = RotatePoint(pnts[i], degreeAngle);
                }
            }

            /// <summary>
            /// Same in-place rotation, but around the given origin instead of (0,0).
            /// </summary>
            public static void RotatePoints(PointF[] pnts, PointF origin, double degreeAngle)
            {
                for (int i = 0; i < pnts.Length; i++)
                {
                    pnts[i] = RotatePoint(pnts[i], origin, degreeAngle);
                }
            }

            /// <summary>
            /// Rounds left, top, width and height separately. Math.Round's default rounds midpoints
            /// to even (2.5 becomes 2, 3.5 becomes 4), so the integer right edge can sit one pixel
            /// away from the rounded float right edge.
            /// </summary>
            public static Rectangle GetBounds(PointF[] pnts)
            {
                RectangleF rectfret = GetBoundsF(pnts);
                return new Rectangle(
                    (int)Math.Round(rectfret.Left), (int)Math.Round(rectfret.Top),
                    (int)Math.Round(rectfret.Width), (int)Math.Round(rectfret.Height));
            }

            /// <summary>
            /// Needs at least one point, since the first element seeds all four extremes; an empty
            /// array throws IndexOutOfRangeException. A single point gives a zero-size rectangle at
            /// that point.
            /// </summary>
            public static RectangleF GetBoundsF(PointF[] pnts)
            {
                float minx = pnts[0].X;
                float maxx = pnts[0].X;
                float miny = pnts[0].Y;
                float maxy = pnts[0].Y;

                for (int i = 1; i < pnts.Length; i++)
                {
                    // The else-if is sufficient because minx never exceeds maxx, so a value below
                    // the minimum cannot also be above the maximum; the same holds for Y below.
                    if (pnts[i].X < minx) { minx = pnts[i].X; }
                    else if (pnts[i].X > maxx) { maxx = pnts[i].X; }

                    if (pnts[i].Y < miny) { miny = pnts[i].Y; }
                    else if (pnts[i].Y > maxy) { maxy = pnts[i].Y; }
                }

                // Example: points (2,5), (−1,3) and (4,8) give minx −1, maxx 4, miny 3 and maxy 8,
                // so the result is RectangleF(−1, 3, 5, 5).
                return new RectangleF(minx, miny, Math.Abs(maxx - minx), Math.Abs(maxy - miny));
            }
        }

        #region drawing

        /// <summary>
        /// Has two paths. When bPaintStaticImage is set, one guarded pass draws the background, the
        /// first active title and the animation particles, then clears the flag. Otherwise it draws
        /// the running effect, or the same overlays on the background. Each paint advances the
        /// particle motion by one step, so on-screen speed follows how often the control repaints.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // One-shot path: whatever happens inside, the flag is cleared before the method
            // returns.
            if (bPaintStaticImage)
            {
                // The one-shot pass draws only when a background exists and recording mode is off;
                // otherwise this paint draws nothing, but the flag is still cleared.
                if (_background != null && (m_b_Recording_Mode == false))
                {
                    // Draw the background
                    try
                    {
                        // Drawn at its own pixel size from the top-left corner.
                        // OnClientSizeChanged keeps _background scaled to the control.
                        e.Graphics.DrawImage(_background, 0, 0);

                        // Draw all titles on picture
                        int i_play_width;
                        // Titles and particles are laid out in the recording size in recording
                        // mode. Otherwise they use the visible clip bounds, which match the client
                        // area only when the whole control is being repainted.
                        int i_play_height;
                        if (m_b_Recording_Mode)
                        {
                            i_play_width = rec_width;
                            i_play_height = rec_height;
                        }
                        else
                        {
                            i_play_width = (int)e.Graphics.VisibleClipBounds.Width;
                            i_play_height = (int)e.Graphics.VisibleClipBounds.Height;
                        }


                        // Titles are checked in list order. The break after a drawn title means
                        // only the first title whose window contains the current second appears,
                        // even if later titles overlap it in time.
                        for (int j = 0; j < List_Text_Titles.Count; j++)
                        {
                            // ElementAt on a LinkedList walks from the head on every call, so each
                            // lookup costs time proportional to j.
                            TextTitleUnit3 tt3 = List_Text_Titles.ElementAt(j);

                            // Integer division floors milliseconds to whole seconds, e.g. 7999 ms
                            // is second 7 and 8000 ms is second 8.
                            int i_current_second = m_i_current_second_ms / 1000;

                            // The start second counts and the end does not. A title with start 5
                            // and duration 3 shows at seconds 5, 6 and 7.
                            if (i_current_second >= tt3.i_start_in_seconds &&
                                        i_current_second < tt3.i_start_in_seconds + tt3.i_duration_in_seconds)
                            {
                                // The brush and font are built from the title's settings on every
                                // paint and disposed right after DrawString.
                                System.Drawing.SolidBrush myBrush1 = new System.Drawing.SolidBrush(tt3.colorText);
                                System.Drawing.Font drawFont = new System.Drawing.Font(tt3.fontName, tt3.ifontSize);

                                // The measured size, in pixels, is used to centre or right-align
                                // the text. It is fractional, and the int casts below truncate it.
                                SizeF sizeString = e.Graphics.MeasureString(tt3.stext, drawFont);

                                int istartx;
                                int istarty;

                                istartx = istarty = 0;
                                int ioffset = 10;

                                // The position code selects one of nine anchors on a 3×3 grid,
                                // read row by row from top-left (0) to bottom-right (8). Any other
                                // value leaves the text at (0,0).
                                switch (tt3.iposoftext)
                                {
                                    // leftup
                                    case 0:
                                        istartx = istarty = ioffset;
                                        break;
                                    // up
                                    case 1:
                                        // Horizontal centring, e.g. a 640 px play width and 200 px
                                        // of text give x = 220.
                                        istartx = (int)((i_play_width - sizeString.Width) / 2.0f);
                                        istarty = ioffset;
                                        break;
                                    // right up
                                    case 2:
                                        // Right-aligned with a 10 px margin, e.g. 640 − 200 − 10 =
                                        // 430.
                                        istartx = (int)(i_play_width - sizeString.Width) - ioffset;
                                        istarty = ioffset;
                                        break;
                                    // left
                                    case 3:
                                        istartx = ioffset;
                                        // Vertical centring, e.g. a 480 px play height and 30 px
                                        // text height give y = 225.
                                        istarty = (int)((i_play_height - sizeString.Height) / 2.0f);
                                        break;
                                    // center
                                    case 4:
                                        istartx = (int)((i_play_width - sizeString.Width) / 2.0f);
                                        istarty = (int)((i_play_height - sizeString.Height) / 2.0f);
                                        break;
                                    // right
                                    case 5:
                                        istartx = (int)(i_play_width - sizeString.Width) - ioffset;
                                        istarty = (int)((i_play_height - sizeString.Height) / 2.0f);
                                        break;
                                    // left down
                                    case 6:
                                        istartx = ioffset;
                                        // Bottom-aligned with the 10 px margin, e.g. 480 − 30 − 10
                                        // = 440.
                                        istarty = (int)(i_play_height - sizeString.Height) - ioffset;
                                        break;
                                    // down
                                    case 7:
                                        istartx = (int)((i_play_width - sizeString.Width) / 2.0f);
                                        istarty = (int)(i_play_height - sizeString.Height) - ioffset;
                                        break;
                                    // right down
                                    case 8:
                                        // Here x has no margin, so the text's right edge touches
                                        // the play area's right edge (640 − 200 = 440), while y
                                        // keeps the 10 px bottom margin.
                                        istartx = (int)(i_play_width - sizeString.Width);
                                        istarty = (int)(i_play_height - sizeString.Height) - ioffset;
                                        break;

                                    default:
                                        break;
                                }

                                // The filled box has exactly the measured text size at the text
                                // origin. It is painted before the string, so the text appears on
                                // top of it.
                                if (tt3.bPaintBG == true)
                                {
                                    // Create rectangle.
                                    Rectangle rect1 = new Rectangle(istartx, istarty,
                                        (int)sizeString.Width, (int)sizeString.Height);

                                    System.Drawing.SolidBrush myBrush2 = new System.Drawing.SolidBrush(tt3.colorTextBG);
                                    e.Graphics.FillRectangle(myBrush2, rect1);
                                    myBrush2.Dispose();
                                }

                                e.Graphics.DrawString(tt3.stext, drawFont, myBrush1, istartx, istarty);

                                drawFont.Dispose();
                                myBrush1.Dispose();

                                // Leaves the title loop after the first title that was drawn.
                                break;
                            }

                        } // for

                        // Draw all animations on picture
                        for (int j = 0; j < List_Animation_Titles.Count; j++)
                        {
                            // This first animation loop prepares every unit on every paint,
                            // whether or not its time window is active, so particles exist before
                            // a unit first appears.
                            AnimationUnit3 au3 = List_Animation_Titles.ElementAt(j);

                            Image imageAnimation = null;

                            // heart
                            string bat_folder_full_filename = System.IO.Path.GetDirectoryName
                                (System.Windows.Forms.Application.ExecutablePath);

                            // The file name comes from the unit type and the executable's folder.
                            // Only types 0 to 3 have a file. Any other type leaves the name empty,
                            // Image.FromFile throws, and the catch below ends the rest of this
                            // pass.
                            string animation_filename = "";
                            switch (au3.i_type)
                            {
                                // heart
                                case 0:
                                    animation_filename = String.Format(@"{0}/animation-heart.png", bat_folder_full_filename);
                                    break;
                                // gift
                                case 1:
                                    animation_filename = String.Format(@"{0}/animation-gift.png", bat_folder_full_filename);
                                    break;
                                // girlanda
                                case 2:
                                    animation_filename = String.Format(@"{0}/animation-girlanda.png", bat_folder_full_filename);
                                    break;
                                // shar
                                case 3:
                                    animation_filename = String.Format(@"{0}/animation-balloon.png", bat_folder_full_filename);
                                    break;

                                default:
                                    break;
                            }

                            // The source file is opened on every paint for every unit, even a unit
                            // already built, and is disposed at the end of the iteration.
                            imageAnimation = Image.FromFile(animation_filename);

                            // The loaded flag limits particle creation to once per unit. The unit
                            // is built again only when the flag goes back to false.
                            if (au3.b_Loaded_For_Animation_to_Play == false)
                            {
                                // The list is created on first use; otherwise it is cleared, so
                                // rebuilding replaces the old particles instead of adding to them.
                                if (au3.List_Animation_Images == null)
                                {
                                    au3.List_Animation_Images = new LinkedList<AnimationPNGUnit>();
                                }
                                else
                                {
                                    au3.List_Animation_Images.Clear();
                                }

                                // One particle is made per unit of i_quantity; zero or a negative
                                // quantity creates none.
                                for (int k = 0; k < au3.i_quantity; k++)
                                {
                                    // створюється копія 
                                    int new_width = 256 * au3.i_size / 100;

                                    // The next line's size is i_size percent of 256 px with
                                    // integer division, e.g. 50 gives 128 and 33 gives 84. The
                                    // image is resized to a square, so a non-square source is
                                    // stretched.
                                    AnimationPNGUnit apiu = new AnimationPNGUnit();

                                    StaticRandom rnd = new StaticRandom();
                                    // Next(1, 20) returns 1 through 19; the upper bound is
                                    // exclusive.
                                    int angle = rnd.Instance.Next(1, 20);

                                    // random direction
                                    StaticRandom rnd2 = new StaticRandom();
                                    // Next(1, 3) returns 1 or 2. A 2 makes the starting angle
                                    // negative, so the start tilt ranges from −19 to −1 or from 1
                                    // to 19 degrees.
                                    int i_left_if_0_right_if_1 = rnd2.Instance.Next(1, 3);

                                    // The cast relies on Image.FromFile returning a Bitmap, which
                                    // it does for PNG files.
                                    Image imageHeart3 = this.ResizeImage(
                                        (System.Drawing.Bitmap)imageAnimation,
                                        new_width,
                                        new_width);

                                    // in the left direction
                                    if (i_left_if_0_right_if_1 == 2)
                                    {
                                        angle *= -1;
                                    }

                                    apiu.imageAnimation = imageHeart3;

                                    // create heart for animation, if it will be from new taken picture...
                                    StaticRandom rnd3 = new StaticRandom();
                                    // The x position ranges from 1 to width − 1, and the hidden
                                    // start depth ranges from 1 to height − 1, so particles start
                                    // at staggered heights and enter the view at different times.
                                    int heart_x = rnd3.Instance.Next(1, i_play_width);
                                    StaticRandom rnd4 = new StaticRandom();
                                    int heart_y = rnd4.Instance.Next(1, i_play_height);

                                    // fy starts negative, so the drawn y (play height − fy) lies
                                    // below the bottom edge. For example, height 480 and heart_y
                                    // 100 give fy −100 and a drawn y of 580, out of sight until
                                    // enough steps have passed.
                                    apiu.ix = heart_x;
                                    apiu.iy = 0 - heart_y;
                                    apiu.fy = apiu.iy;

                                    if (m_b_Recording_Mode)
                                    {
                                        // Sets the step so a particle rises one play height over
                                        // the unit's duration at 24 paints per second. For
                                        // example, height 480 and 10 s give 2 px per paint. A zero
                                        // duration divides by 0f and gives positive infinity
                                        // rather than an exception.
                                        apiu.f_y_step = i_play_height / (float)(au3.i_duration_in_seconds * 24);
                                    }
                                    else
                                    {
                                        // Outside recording mode the step assumes 12 paints per
                                        // second, so the same 480 px and 10 s give 4 px per paint.
                                        apiu.f_y_step = i_play_height / (float)(au3.i_duration_in_seconds * 12);
                                    }

                                    apiu.iangle = angle;

                                    // Sets the swing direction: a negative or zero start angle
                                    // keeps decreasing first, and a positive one keeps increasing.
                                    if (angle <= 0)
                                    {
                                        apiu.b_angle_diminishing = true;
                                    }
                                    else
                                    {
                                        apiu.b_angle_diminishing = false;
                                    }

                                    // AddLast keeps particles in creation order, which is also
                                    // their drawing order, so later particles paint over earlier
                                    // ones.
                                    au3.List_Animation_Images.AddLast(apiu);
                                } // for

                                au3.b_Loaded_For_Animation_to_Play = true;
                            } // if

                            // Only the source file image is released; each particle keeps the
                            // image ResizeImage returned for it.
                            imageAnimation.Dispose();
                        } // for

                        // This second loop animates and draws. Its break means only the first unit
                        // whose window contains the current second moves and shows on each paint,
                        // even if several windows overlap.
                        for (int j = 0; j < List_Animation_Titles.Count; j++)
                        {
                            AnimationUnit3 au3 = List_Animation_Titles.ElementAt(j);

                            int i_current_second = m_i_current_second_ms / 1000;

                            // Same time window as the titles.
                            if (i_current_second >= au3.i_start_in_seconds &&
                                        i_current_second < au3.i_start_in_seconds + au3.i_duration_in_seconds)
                            {
                                // скакать немного
                                for (int k = 0; k < au3.List_Animation_Images.Count; k++)
                                {
                                    AnimationPNGUnit apiu = au3.List_Animation_Images.ElementAt(k);

                                    // Swings the tilt one degree per paint within −20 to 20.
                                    // Stepping past a limit undoes the step and reverses
                                    // direction: at −20 going down, the angle goes to −21, back to
                                    // −20, and rises to −19 on the next paint.
                                    if (apiu.b_angle_diminishing)
                                    {
                                        apiu.iangle--;

                                        if (apiu.iangle < -20)
                                        {
                                            apiu.iangle++;
                                            apiu.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        apiu.iangle++;

                                        if (apiu.iangle > 20)
                                        {
                                            apiu.iangle--;
                                            apiu.b_angle_diminishing = true;
                                        }
                                    }

                                    // Copied original image
                                    Image imageHeart = RotateImage2(apiu.imageAnimation, apiu.iangle);

                                    // x stays fixed while y is play height minus fy, so the
                                    // particle rises as fy grows.
                                    e.Graphics.DrawImage(imageHeart, (float)apiu.ix, i_play_height - apiu.fy);
                                    imageHeart.Dispose();

                                    // fy carries the fractional rise; iy only counts paints by one
                                    // and does not feed the drawn position.
                                    apiu.fy += apiu.f_y_step;
                                    apiu.iy++;
                                } // for
                                // Leaves the animation loop after the first active unit.
                                break;
                            }
                        } // for
                    }
                    catch
                    {
                    }
                }

                // Cleared whether or not anything was drawn, so the next paint takes the normal
                // path.
                bPaintStaticImage = false;
            }
            else
            {
                // While a transition runs, the effect draws the entire frame, and this control
                // adds no titles or particles.
                if (this._effect != null && this._transitioning)
                {
                    this._effect.Draw(e.Graphics);
                }
                else if (this._background != null)
                {
                    // Only a failure while drawing the background is absorbed here; titles and
                    // particles are still drawn afterwards.
                    try
                    {
                        // Draw the background
                        e.Graphics.DrawImage(_background, 0, 0);
                    }
                    catch
                    {
                    }

                    // Draw all titles on picture
                    int i_play_width;
                    int i_play_height;
                    // The same choice of layout size as in the one-shot pass.
                    if (m_b_Recording_Mode)
                    {
                        i_play_width = rec_width;
                        i_play_height = rec_height;
                    }
                    else
                    {
                        i_play_width = (int)e.Graphics.VisibleClipBounds.Width;
                        i_play_height = (int)e.Graphics.VisibleClipBounds.Height;
                    }


                    // Same title rules as the static pass: the same time window, 10 px margin,
                    // and only the first active title drawn.
                    for (int j = 0; j < List_Text_Titles.Count; j++)
                    {
                        TextTitleUnit3 tt3 = List_Text_Titles.ElementAt(j);

                        int i_current_second = m_i_current_second_ms / 1000;

                        // A title shows from its start second up to, but not including, start plus
                        // duration.
                        if (i_current_second >= tt3.i_start_in_seconds &&
                                    i_current_second < tt3.i_start_in_seconds + tt3.i_duration_in_seconds)
                        {
                            System.Drawing.SolidBrush myBrush1 = new System.Drawing.SolidBrush(tt3.colorText);
                            System.Drawing.Font drawFont = new System.Drawing.Font(tt3.fontName, tt3.ifontSize);

                            SizeF sizeString = e.Graphics.MeasureString(tt3.stext, drawFont);

                            int istartx;
                            int istarty;

                            istartx = istarty = 0;
                            int ioffset = 10;

                            // The same nine-anchor grid as the one-shot pass, with the right-down
                            // anchor also flush with the right edge.
                            switch (tt3.iposoftext)
                            {
                                // leftup
                                case 0:
                                    istartx = istarty = ioffset;
                                    break;
                                // up
                                case 1:
                                    istartx = (int)((i_play_width - sizeString.Width) / 2.0f);
                                    istarty = ioffset;
                                    break;
                                // right up
                                case 2:
                                    istartx = (int)(i_play_width - sizeString.Width) - ioffset;
                                    istarty = ioffset;
                                    break;
                                // left
                                case 3:
                                    istartx = ioffset;
                                    istarty = (int)((i_play_height - sizeString.Height) / 2.0f);
                                    break;
                                // center
                                case 4:
                                    istartx = (int)((i_play_width - sizeString.Width) / 2.0f);
                                    istarty = (int)((i_play_height - sizeString.Height) / 2.0f);
                                    break;
                                // right
                                case 5:
                                    istartx = (int)(i_play_width - sizeString.Width) - ioffset;
                                    istarty = (int)((i_play_height - sizeString.Height) / 2.0f);
                                    break;
                                // left down
                                case 6:
                                    istartx = ioffset;
                                    istarty = (int)(i_play_height - sizeString.Height) - ioffset;
                                    break;
                                // down
                                case 7:
                                    istartx = (int)((i_play_width - sizeString.Width) / 2.0f);
                                    istarty = (int)(i_play_height - sizeString.Height) - ioffset;
                                    break;
                                // right down
                                case 8:
                                    istartx = (int)(i_play_width - sizeString.Width);
                                    istarty = (int)(i_play_height - sizeString.Height) - ioffset;
                                    break;

                                default:
                                    break;
                            }

                            // The background box is painted before the text so the text sits on
                            // it.
                            if (tt3.bPaintBG == true)
                            {
                                // Create rectangle.
                                Rectangle rect1 = new Rectangle(istartx, istarty,
                                    (int)sizeString.Width, (int)sizeString.Height);

                                System.Drawing.SolidBrush myBrush2 = new System.Drawing.SolidBrush(tt3.colorTextBG);
                                e.Graphics.FillRectangle(myBrush2, rect1);
                                myBrush2.Dispose();
                            }

                            e.Graphics.DrawString(tt3.stext, drawFont, myBrush1, istartx, istarty);

                            drawFont.Dispose();
                            myBrush1.Dispose();

                            break;
                        }

                    } // for

                    // Draw all animations on picture
                    for (int j = 0; j < List_Animation_Titles.Count; j++)
                    {
                        // Prepares particles for every unit, as in the one-shot pass. This loop is
                        // not inside a try block, so an exception from loading or resizing the
                        // file leaves OnPaint.
                        AnimationUnit3 au3 = List_Animation_Titles.ElementAt(j);

                        Image imageAnimation = null;

                        // heart
                        string bat_folder_full_filename = System.IO.Path.GetDirectoryName
                            (System.Windows.Forms.Application.ExecutablePath);

                        // An unknown type leaves this name empty, and Image.FromFile then throws.
                        string animation_filename="";
                        switch (au3.i_type)
                        {
                            // heart
                            case 0:
                                animation_filename = String.Format(@"{0}/animation-heart.png", bat_folder_full_filename);
                                break;
                            // gift
                            case 1:
                                animation_filename = String.Format(@"{0}/animation-gift.png", bat_folder_full_filename);
                                break;
                            // girlanda
                            case 2:
                                animation_filename = String.Format(@"{0}/animation-girlanda.png", bat_folder_full_filename);
                                break;
                            // shar
                            case 3:
                                animation_filename = String.Format(@"{0}/animation-balloon.png", bat_folder_full_filename);
                                break;

                            default:
                                break;
                        }

                        imageAnimation = Image.FromFile(animation_filename);

                        // Particles are built once per unit until the flag is reset.
                        if (au3.b_Loaded_For_Animation_to_Play == false)
                        {
                            if (au3.List_Animation_Images == null)
                            {
                                au3.List_Animation_Images = new LinkedList<AnimationPNGUnit>();
                            }
                            else
                            {
                                au3.List_Animation_Images.Clear();
                            }

                            for (int k = 0; k < au3.i_quantity; k++)
                            {
                                // створюється копія 
                                int new_width = 256 * au3.i_size / 100;

                                AnimationPNGUnit apiu = new AnimationPNGUnit();

                                StaticRandom rnd = new StaticRandom();
                                int angle = rnd.Instance.Next(1, 20);

                                // random direction
                                StaticRandom rnd2 = new StaticRandom();
                                // A result of 2 flips the starting tilt to the left (negative).
                                int i_left_if_0_right_if_1 = rnd2.Instance.Next(1, 3);

                                Image imageHeart3 = this.ResizeImage(
                                    (System.Drawing.Bitmap)imageAnimation,
                                    new_width,
                                    new_width);

                                // in the left direction
                                if (i_left_if_0_right_if_1 == 2)
                                {
                                    angle *= -1;
                                }

                                apiu.imageAnimation = imageHeart3;

                                // create animation for animation, if it will be from new taken picture...
                                StaticRandom rnd3 = new StaticRandom();
                                // Random start column and hidden depth below the bottom edge, as
                                // in the one-shot pass.
                                int heart_x = rnd3.Instance.Next(1, i_play_width);
                                StaticRandom rnd4 = new StaticRandom();
                                int heart_y = rnd4.Instance.Next(1, i_play_height);

                                apiu.ix = heart_x;
                                apiu.iy = 0 - heart_y;
                                // fy keeps the fractional position, and iy keeps an integer copy
                                // that later only counts paints.
                                apiu.fy = apiu.iy;

                                if (m_b_Recording_Mode)
                                {
                                    // 24 paints per second when recording, 12 otherwise, so one
                                    // play height is covered in the unit's duration.
                                    apiu.f_y_step = i_play_height / (float)(au3.i_duration_in_seconds * 24);
                                }
                                else
                                {
                                    apiu.f_y_step = i_play_height / (float)(au3.i_duration_in_seconds * 12);
                                }

                                apiu.iangle = angle;

                                if (angle <= 0)
                                {
                                    apiu.b_angle_diminishing = true;
                                }
                                else
                                {
                                    apiu.b_angle_diminishing = false;
                                }

                                au3.List_Animation_Images.AddLast(apiu);
                            } // for

                            // Marks the unit as built so later paints reuse its particles.
                            au3.b_Loaded_For_Animation_to_Play = true;
                        } // if

                        // Releases the file image loaded on this paint.
                        imageAnimation.Dispose();
                    } // for

                    // Only the first active unit animates, because of the break below.
                    for (int j = 0; j < List_Animation_Titles.Count; j++)
                    {
                        AnimationUnit3 au3 = List_Animation_Titles.ElementAt(j);

                        int i_current_second = m_i_current_second_ms / 1000;

                        if (i_current_second >= au3.i_start_in_seconds &&
                                    i_current_second < au3.i_start_in_seconds + au3.i_duration_in_seconds)
                        {
                            // скакать немного
                            for (int k = 0; k < au3.List_Animation_Images.Count; k++)
                            {
                                AnimationPNGUnit apiu = au3.List_Animation_Images.ElementAt(k);

                                // Tilt bounces between −20 and 20 degrees, one degree per paint.
                                if (apiu.b_angle_diminishing)
                                {
                                    apiu.iangle--;

                                    if (apiu.iangle < -20)
                                    {
                                        apiu.iangle++;
                                        apiu.b_angle_diminishing = false;
                                    }
                                }
                                else
                                {
                                    apiu.iangle++;

                                    if (apiu.iangle > 20)
                                    {
                                        apiu.iangle--;
                                        apiu.b_angle_diminishing = true;
                                    }
                                }

                                // Copied original image
                                Image imageHeart = RotateImage2(apiu.imageAnimation, apiu.iangle);

                                // Drawn at a fixed column, rising as fy grows.
                                e.Graphics.DrawImage(imageHeart, (float)apiu.ix, i_play_height - apiu.fy);
                                imageHeart.Dispose();

                                // Advances the rise by one step per paint; speed follows the
                                // repaint rate.
                                apiu.fy += apiu.f_y_step;
                                apiu.iy++;
                            } // for
                            break;
                        }
                    } // for
                }
            }

            return;

        }
        #endregion


        #region overrides

        /// <summary>
        /// Rescales the images to the new size, swaps them in and repaints at once.
        /// </summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);

            // Scaling runs outside the lock, so only the quick reference swap holds _imageLock.
            Bitmap b = this.ResizeImageToFit(this._backgroundIndex);
            Bitmap f = this.ResizeImageToFit(this._foregroundIndex);
            lock (_imageLock)
            {
                this._background = b;
                this._foreground = f;

                // The effect receives the new pair while the lock is still held, so it gets the
                // same images the fields now refer to.
                if (this._effect != null)
                {
                    this._effect.Resize(this._foreground, this._background);
                }
            }

            // Refresh invalidates the control and repaints it at once rather than waiting for a
            // later paint message.
            this.Refresh(); // repaint the panel with the new images
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns the two timers created in InitializeComponent; the
            // background worker is not added to it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region methods

        /// <summary>
        /// Creates two timers with default settings (100 ms interval, not enabled), so they run
        /// only once started elsewhere. It also creates a background worker for loading
        /// transitions, wires their handlers and turns on double buffering.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerDelay = new System.Windows.Forms.Timer(this.components);
            this.timerPosition = new System.Windows.Forms.Timer(this.components);
            this.bgLoadTransition = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // timerDelay
            // 
            this.timerDelay.Tick += new System.EventHandler(this.timerDelay_Tick);
            // 
            // timerPosition
            // 
            this.timerPosition.Tick += new System.EventHandler(this.timerPosition_Tick);
            // 
            // bgLoadTransition
            // 
            this.bgLoadTransition.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgLoadTransition_DoWork);
            this.bgLoadTransition.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgLoadTransition_RunWorkerCompleted);
            // 
            // ucImageShow
            // 
            this.DoubleBuffered = true;
            this.Name = "ucImageShow";
            this.Size = new System.Drawing.Size(165, 192);
            this.Load += new System.EventHandler(this.ucImageShow_Load);
            this.ResumeLayout(false);

        }

        #endregion

        #region Static

        static ucTransitions()
        {
        }
        #endregion

        #region Transition (all the possible variations) 

        private abstract partial class Transition
        {
            /// <summary>
            /// Public flags and bitmaps are set directly by the control; the protected fields hold
            /// timing and progress for subclasses.
            /// </summary>
            public bool m_b_Pause_After_First_Step = false;
            public Bitmap _back;
            public Bitmap _front;
            public Bitmap _frontorig;
            protected int _transitionTime;
            protected int _slideTime;
            protected int _stepTime;
            protected int _currentStep;

            protected bool _transitioning;
            protected bool _finished;
            public bool _paused;
            public bool _recordingmode;
            /// <summary>
            /// A lock object available to subclasses for coordinating access to their state.
            /// </summary>
            protected Object _sync;

            public int icurrentmilliseconds;

            /// <summary>
            /// Paints the current frame of the effect; OnPaint calls it while a transition runs.
            /// </summary>
            public abstract void Draw(Graphics g);

            /// <summary>
            /// Receives the rescaled front and back after the control's client size changes; it is
            /// called while _imageLock is held.
            /// </summary>
            public abstract void Resize(Bitmap newFront, Bitmap newBack);

            /// <summary>
            /// Maps an effect value to a new transition object, passing through the images, timing,
            /// start second, titles, recording size, play size and animation units.
            /// </summary>
            public static Transition CreateTransitionPaused(
                TransitionEffects effect,
                Bitmap front,
                Bitmap back,
                Bitmap frontorig,
                int transitionTime,
                int slideTime,
                int stepTime,
                int currentStep,
                Boolean m_b_trial, // if false - start
                int istartsecond,
                LinkedList<TextTitleUnit3> List_Text_Titles,
                int recw,
                int recth,
                int i_play_width,
                int i_play_height,
                LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
            {
                switch (effect)
                {
                    // These cases pass transitionTime before slideTime; the diagonal, stretch,
                    // wipe and rotate cases below pass them in the reverse order.
                    case TransitionEffects.ZoomIn:
                        return new ZoomInTransition(front, back, frontorig,
                            transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.ZoomOut:
                        return new ZoomOutTransition(front, back, frontorig,
                            transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    // Fade
                    case TransitionEffects.Fade:
                        return new FadeTransition(front, back, frontorig,
                            transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);
                    // Dissolve

                    case TransitionEffects.Dissolve:
                        return new DissolveTransition(front, back, frontorig,
                            transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideDown:
                        return new SlideDownTransition(front, back, frontorig,
                            transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideWhiteFlash:
                        return new SlideWhiteFlashTransition(front, back, frontorig,
                            transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideUp:
                        return new SlideUpTransition(front, back, frontorig,
                            transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideRight:
                        return new SlideRightTransition(front, back, frontorig,
                            transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideLeft:
                        return new SlideLeftTransition(front, back, frontorig,
                            transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideTopLeftToBottomRight:
                        // Passes slideTime before transitionTime; keep this order matched to these
                        // constructors' parameter lists when editing.
                        return new SlideTopLeftToBottomRightTransition(front, back, frontorig,
                                                                       slideTime, transitionTime,
                                                                       stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideTopRightToBottomLeft:
                        return new SlideTopRightToBottomLeftTransition(front, back, frontorig,
                                                                       slideTime, transitionTime,
                                                                       stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideBottomLeftToTopRight:
                        return new SlideBottomLeftToTopRightTransition(front, back, frontorig,
                                                                       slideTime, transitionTime,
                                                                       stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideBottomRightToTopLeft:
                        return new SlideBottomRightToTopLeftTransition(front, back, frontorig,
                                                                       slideTime, transitionTime,
                                                                       stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideStretchHorizontal:
                        return new SlideStretchHorizontalTransition(front, back, frontorig,
                                                                    slideTime, transitionTime,
                                                                    stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideStretchVertical:
                        return new SlideStretchVerticalTransition(front, back, frontorig,
                                                                  slideTime, transitionTime,
                                                                  stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideWipeHorizontal:
                        return new SlideWipeHorizontalTransition(front, back, frontorig,
                                                                 slideTime, transitionTime,
                                                                 stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideWipeVertical:
                        return new SlideWipeVerticalTransition(front, back, frontorig,
                                                               slideTime, transitionTime,
                                                               stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideWipeByBlock:
                        return new SlideWipeByBlockTransition(front, back, frontorig,
                                                              slideTime, transitionTime,
                                                              stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideWipeRotationClockwise:
                        return new SlideWipeRotationClockwiseTransition(front, back, frontorig,
                                                                        slideTime, transitionTime,
                                                                        stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideWipeRotationClockunwise:
                        return new SlideWipeRotationClockunwiseTransition(front, back, frontorig,
                                                                          slideTime, transitionTime,
                                                                          stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideRotateSpiralling:
                        return new SlideRotateSpirallingTransition(front, back, frontorig,
                                                                   slideTime, transitionTime,
                                                                   stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideRotateClockwiseAxisX:
                        return new SlideRotateClockwiseAxisXTransition(front, back, frontorig,
                                                                       slideTime, transitionTime,
                                                                       stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideRotateClockunwiseAxisX:
                        return new SlideRotateClockunwiseAxisXTransition(front, back, frontorig,
                                                                         slideTime, transitionTime,
                                                                         stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideRotateClockwiseAxisY:
                        return new SlideRotateClockwiseAxisYTransition(front, back, frontorig,
                                                                       slideTime, transitionTime,
                                                                       stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideRotateClockunwiseAxisY:
                        return new SlideRotateClockunwiseAxisYTransition(front, back, frontorig,
                                                                         slideTime, transitionTime,
                                                                         stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideForwardZAxis:
                        // The Z-axis cases go back to passing transitionTime first.
                        return new SlideForwardZAxis(front, back, frontorig,
                                                     transitionTime, slideTime,
                                                     stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.SlideBackwardZAxis:
                        return new SlideBackwardZAxis(front, back, frontorig,
                                                      transitionTime, slideTime,
                                                      stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    case TransitionEffects.FlipLeftRight:
                        // Quintuples the step duration for this effect, e.g. a step time of 40
                        // becomes 200.
                        return new FlipLeftRightTransition(front, back, frontorig,
                                                           transitionTime, slideTime,
                                                           stepTime * 5, currentStep, m_b_trial, istartsecond, List_Text_Titles,
                            recw, recth,
                            i_play_width, i_play_height,
                            List_Animation_Titles_Orig);

                    default:
                        // Unknown effects get a NoTransition built from the front image alone;
                        // every other argument is ignored.
                        return new NoTransition(front);
                }
            }
        } // Transition
        #endregion
    }

}
