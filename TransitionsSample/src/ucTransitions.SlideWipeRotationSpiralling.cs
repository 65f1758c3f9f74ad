/*
 * Reveals the foreground image through a pie-shaped wedge centred on the frame, while the
 * background fades out underneath; one wipe widens its wedge clockwise from 0 degrees and the
 * other widens it from 360 degrees down. A System.Threading.Timer calls Step, which moves the
 * wedge angle and the background's alpha. Draw paints the frame in this order: a caption, the
 * faded background, the clipped foreground, an optional trial banner, the caption again and
 * rocking animation sprites. Step and Draw take turns through the iFrame and iFrameNext counters,
 * so the angle never runs ahead of what has been painted. Shared state is read and written under
 * the inherited _sync lock, and the playback clock istartcurrentms selects the caption and
 * animation that are shown.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Threading;

namespace TransitionsSample
{
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
        #region Transition Objects


        private partial class SlideWipeRotationClockwiseTransition : Transition
        {
            /// <summary>
            /// Creates the step timer and makes the background fully opaque, then lets base.Start
            /// run after the lock is released. In recording mode the timer fires every millisecond,
            /// so the pace is set mostly by how often Draw lets Step through; otherwise it fires
            /// every _stepTime milliseconds.
            /// </summary>
            public override void Start()
            {


                // Step takes _sync too, so a tick that arrives early cannot change Matrix33 until
                // this block has reset it.
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        _timer = new System.Threading.Timer(Timer, this, 1, 1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(Timer, this, _stepTime, _stepTime);
                    }
                    // Matrix33 scales the alpha channel when the background is drawn; 1 draws it
                    // fully opaque at the start.
                    _cmBg.Matrix33 = 1;
                }

                base.Start();
            }

            /// <summary>
            /// Advances the wipe by one step, but only after Draw has painted the previous frame.
            /// Each step moves dangle by danglestep and recomputes the background fade from
            /// _currentStep.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // A step is allowed only while the Draw count iFrame has reached iFrameNext,
                    // which is one more than the steps taken so far; otherwise the tick is
                    // dropped.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }
                    iFrameNext++;
                    // Integer division gives the step count of the transition. When iFrameNext
                    // reaches it, _currentStep jumps to the full time, so the fade completes
                    // however far it had got. With 1000 and 40 the target is 25, reached on the
                    // 24th step.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }

                    _currentStep += _stepTime;
                    // Adding danglestep widens the wedge that Draw sweeps from 0 degrees.
                    dangle += danglestep;


                    // The fade is clamped to 1 so Matrix33 never goes below 0. Example:
                    // _currentStep 520 of 1000 gives fade 0.52 and a background alpha of 0.48.
                    _fade = Math.Min(1, (float)_currentStep / (float)_transitionTime);
                    _cmBg.Matrix33 = 1 - _fade;
                }
                // One-shot pause: the first step after the flag is raised clears it and sets
                // _paused, outside the lock.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;

                }
                base.Step();
            }

            /// <summary>
            /// Stops and releases the timer, then calls base.Finish outside the lock. Change to
            /// Infinite halts further ticks before Dispose, and nulling _timer makes a second
            /// Finish skip the block.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        _timer.Change(Timeout.Infinite, Timeout.Infinite);
                        _timer.Dispose();
                        _timer = null;
                    }
                }

                base.Finish();
            }


            /// <summary>
            /// Paints one frame while the transition runs, and raises iFrame at the end so Step may
            /// advance. When no transition is running it paints only the foreground if finished, or
            /// the background otherwise.
            /// </summary>
            public override void Draw(System.Drawing.Graphics g)
            {

                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // DoEvents processes queued window messages on this thread while _sync is
                        // still held, so a timer tick waiting for the lock also waits for it.
                        if (!_recordingmode)
                        {
                            Application.DoEvents();
                        }

                        System.Drawing.Rectangle rec = _clientRectangle;
                        int recw, rech;
                        // Captions are placed in the recording frame size irectw by irecth when
                        // recording, and in the current bitmap size otherwise.
                        if (_recordingmode)
                        {
                            recw = irectw;
                            rech = irecth;
                        }
                        else
                        {
                            recw = _clientRectangle.Width;
                            rech = _clientRectangle.Height;
                        }
                        // Only the first caption whose whole-second window contains
                        // istartcurrentms is painted; the break ends the search, so a later
                        // overlapping caption is not shown.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 ttu = List_Text_Titles_This.ElementAt(i);

                            if (istartcurrentms / 1000 >= ttu.i_start_in_seconds &&
                                istartcurrentms / 1000 < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                            {
                                SolidBrush drawBrush1 = new SolidBrush(ttu.colorText);
                                Font font = new Font(ttu.fontName, ttu.ifontSize);
                                SizeF strSize = g.MeasureString(ttu.stext, font);
                                int xstext = 0;
                                int ystext = 0;
                                // ixy is the margin in pixels kept from the frame edges.
                                int ixy = 10;
                                // iposoftext picks a cell of a 3 by 3 grid, with 0 to 2 along the
                                // top, 3 to 5 across the middle and 6 to 8 along the bottom, each
                                // row running left to right. Any other value leaves the text at
                                // 0,0. Example: recw 800, rech 600 and a 200 by 40 text at
                                // position 4 give x 300 and y 280.
                                switch (ttu.iposoftext)
                                {
                                    case 0: xstext = ystext = ixy; break;
                                    case 1: xstext = (int)((recw - strSize.Width) / 2);
                                        ystext = ixy;
                                        break;
                                    case 2: xstext = (int)(recw - strSize.Width) - ixy;
                                        ystext = ixy;
                                        break;
                                    case 3: xstext = ixy;
                                        ystext = (int)((rech - strSize.Height) / 2);
                                        break;
                                    case 4: xstext = (int)((recw - strSize.Width) / 2);
                                        ystext = (int)((rech - strSize.Height) / 2);
                                        break;
                                    case 5: xstext = (int)(recw - strSize.Width) - ixy;
                                        ystext = (int)((rech - strSize.Height) / 2); break;
                                    case 6: xstext = ixy;
                                        ystext = (int)(rech - strSize.Height) - ixy; break;
                                    case 7: xstext = (int)((recw - strSize.Width) / 2);
                                        ystext = (int)(rech - strSize.Height) - ixy; break;
                                    case 8: xstext = (int)(recw - strSize.Width);
                                        ystext = (int)(rech - strSize.Height) - ixy; break;
                                }
                                // The box has the measured text size at the same origin and is
                                // filled before the text, so the text sits on top of it.
                                if (ttu.bPaintBG)
                                {


                                    System.Drawing.Rectangle tmp_rec = new Rectangle(xstext, ystext, (int)strSize.Width, (int)strSize.Height);
                                    SolidBrush drawBrushTextBG = new SolidBrush(ttu.colorTextBG);
                                    g.FillRectangle(drawBrushTextBG, tmp_rec);
                                    drawBrushTextBG.Dispose();

                                }
                                // The font and brushes are created again for every caption on
                                // every frame and disposed right after use.
                                g.DrawString(ttu.stext, font, drawBrush1, xstext, ystext);
                                font.Dispose();
                                drawBrush1.Dispose();
                                break;
                            }
                        }




                        // The background is drawn through _cmBg, whose Matrix33 Step lowers
                        // towards 0. A drawing exception is swallowed and the frame goes on.
                        if (_back != null)
                        {
                            ImageAttributes attribs = new ImageAttributes();
                            attribs.SetColorMatrix(_cmBg);
                            try
                            {
                                g.DrawImage(_back, _clientRectangle, 0, 0,
                                _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, attribs);
                            }
                            catch { System.Threading.Thread.Sleep(0); }
                            attribs.Dispose();
                        }

                        // The foreground appears only inside a wedge: a polygon running from the
                        // frame centre out to a circle of radius max(width, height). That radius
                        // is longer than the half-diagonal, so once the wedge spans 360 degrees it
                        // covers every corner.
                        if (_front != null)
                        {
                            GraphicsPath _tpath_start = new GraphicsPath();

                            List<Point> points = new List<Point>();

                            double radmax = Math.Max(_clientRectangle.Width, _clientRectangle.Height);

                            points.Add(new Point(_clientRectangle.Width / 2,
                                        _clientRectangle.Height / 2));

                            // Rim points are taken every 0.1 degree from 0 up to dangle, capped at
                            // 360. Because y grows downwards, rising angles turn clockwise from
                            // the 3 o'clock direction. Example: dangle 90 gives about 900 rim
                            // points covering the lower right quarter.
                            for (double f0 = 0; f0 < Math.Min(dangle, 360); f0 += 0.1)
                            {
                                double angle = f0 * System.Math.PI / 180;
                                int x = (int)((_clientRectangle.Width / 2) + (radmax) * Math.Cos(angle));
                                int y = (int)((_clientRectangle.Height / 2) + (radmax) * Math.Sin(angle));
                                points.Add(new Point(x, y));
                            }
                            // your polygon points
                            Point[] polypoints = points.ToArray();

                            // CloseAllFigures joins the last rim point back to the centre. SetClip
                            // then limits the following DrawImage to the wedge.
                            _tpath_start.AddLines(polypoints);
                            _tpath_start.CloseAllFigures();
                            g.SetClip(_tpath_start);
                            try
                            {
                                // The foreground is drawn unscaled at the origin, and a failure is
                                // swallowed.
                                g.DrawImage(_front, new Point(0, 0));
                            }
                            catch { System.Threading.Thread.Sleep(0); }

                        }
                        // The banner needs both the trial flag and recording mode, so it is not
                        // painted while _recordingmode is false.
                        if (_b_Trial)
                        {
                            if (_recordingmode)
                            {
                                System.Drawing.Font drawFont = new System.Drawing.Font("Arial", 20);
                                SolidBrush drawBrush = new SolidBrush(Color.Red);
                                g.DrawString("Photo Slideshow Creator Pro Evaluation Version", drawFont, drawBrush, 0, 0);
                                drawBrush.Dispose();
                                drawFont.Dispose();
                            }
                        }
                        // This second caption pass puts the active caption above both images. The
                        // first pass lies beneath the background and shows through only as the
                        // background fades.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 ttu = List_Text_Titles_This.ElementAt(i);

                            if (istartcurrentms / 1000 >= ttu.i_start_in_seconds &&
                                istartcurrentms / 1000 < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                            {
                                SolidBrush drawBrush1 = new SolidBrush(ttu.colorText);
                                Font font = new Font(ttu.fontName, ttu.ifontSize);
                                SizeF strSize = g.MeasureString(ttu.stext, font);
                                int xstext = 0;
                                int ystext = 0;
                                int ixy = 10;
                                switch (ttu.iposoftext)
                                {
                                    case 0: xstext = ystext = ixy; break;
                                    case 1: xstext = (int)((recw - strSize.Width) / 2);
                                        ystext = ixy;
                                        break;
                                    case 2: xstext = (int)(recw - strSize.Width) - ixy;
                                        ystext = ixy;
                                        break;
                                    case 3: xstext = ixy;
                                        ystext = (int)((rech - strSize.Height) / 2);
                                        break;
                                    case 4: xstext = (int)((recw - strSize.Width) / 2);
                                        ystext = (int)((rech - strSize.Height) / 2);
                                        break;
                                    case 5: xstext = (int)(recw - strSize.Width) - ixy;
                                        ystext = (int)((rech - strSize.Height) / 2); break;
                                    case 6: xstext = ixy;
                                        ystext = (int)(rech - strSize.Height) - ixy; break;
                                    case 7: xstext = (int)((recw - strSize.Width) / 2);
                                        ystext = (int)(rech - strSize.Height) - ixy; break;
                                    case 8: xstext = (int)(recw - strSize.Width);
                                        ystext = (int)(rech - strSize.Height) - ixy; break;
                                }



                                if (ttu.bPaintBG)
                                {


                                    System.Drawing.Rectangle tmp_rec = new Rectangle(xstext, ystext, (int)strSize.Width, (int)strSize.Height);
                                    SolidBrush drawBrushTextBG = new SolidBrush(ttu.colorTextBG);
                                    g.FillRectangle(drawBrushTextBG, tmp_rec);
                                    drawBrushTextBG.Dispose();

                                }

                                g.DrawString(ttu.stext, font, drawBrush1, xstext, ystext);
                                font.Dispose();
                                drawBrush1.Dispose();
                                break;
                            }
                        }


                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 ttu = List_Animation_Titles.ElementAt(i);

                            string spath_framework = Path.GetDirectoryName(Application.ExecutablePath);
                            string simage_path = "";

                            switch (ttu.i_type)
                            {
                                case 0: simage_path = string.Format("{0}/animation-heart.png", spath_framework); break;
                                case 1: simage_path = string.Format("{0}/animation-gift.png", spath_framework); break;
                                case 2: simage_path = string.Format("{0}/animation-girlanda.png", spath_framework); break;
                                case 3: simage_path = string.Format("{0}/animation-balloon.png", spath_framework); break;
                            }
                            Image tmp_img = Image.FromFile(simage_path);
                            tmp_img.Dispose();

                        }
                        // Animation entries are scanned in list order, and the scan stops at the
                        // first entry that is not marked loaded. Of the loaded entries before it,
                        // only the first one whose whole-second window is active is drawn.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 ttu = List_Animation_Titles.ElementAt(i);
                            if (!ttu.b_Loaded_For_Animation_to_Play)
                            {
                                break;
                            }

                            if (istartcurrentms / 1000 >= ttu.i_start_in_seconds &&
                                istartcurrentms / 1000 < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                            {
                                for (int i1 = 0; i1 < ttu.List_Animation_Images.Count; i1++)
                                {
                                    AnimationPNGUnit pu = ttu.List_Animation_Images.ElementAt(i1);
                                    // Each sprite rocks by one degree per frame between -20 and
                                    // 20. Overshooting a limit undoes the step and reverses
                                    // direction, so the limit shows on two frames in a row.
                                    // Example: at 20 while rising, the next frame tries 21, goes
                                    // back to 20 and turns; the frame after that shows 19.
                                    if (pu.b_angle_diminishing)
                                    {
                                        pu.iangle--;
                                        if (pu.iangle < -20)
                                        {
                                            pu.iangle++;
                                            pu.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        pu.iangle++;
                                        if (pu.iangle >20)
                                        {
                                            pu.iangle--;
                                            pu.b_angle_diminishing = true;
                                        }
                                    }
                                    // The rotated copy is drawn with its top at rech - fy, so
                                    // adding f_y_step to fy each frame lifts the sprite up the
                                    // frame. The copy is disposed at once, while pu carries the
                                    // angle and height to the next frame.
                                    Image img = ucTransitions.RotateImage2(pu.imageAnimation, pu.iangle);
                                    g.DrawImage(img, pu.ix, (rech) - pu.fy);
                                    img.Dispose();
                                    pu.fy += pu.f_y_step;
                                    pu.iy++;
                                }
                                break;
                            }
                        }


                        // Counting this frame lets the next Step proceed.
                        iFrame++;
                    }
                    else
                    {
                        // No clip, fade or captions apply here; the finished state shows the
                        // foreground and any other state shows the background.
                        if (_finished)
                        {
                            g.DrawImage(_front, 0, 0);
                        }
                        else
                        {
                            g.DrawImage(_back, 0, 0);
                        }
                    }
                }
            }

            /// <summary>
            /// Replaces both bitmaps and sizes the frame to the new background, or to the new
            /// foreground when no background is given; RaiseChanged runs after the lock is
            /// released. If both are null, reading _front.Width throws.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;
                    if (_back != null)
                    {
                        _clientRectangle = new System.Drawing.Rectangle(0, 0, _back.Width, _back.Height);
                    }
                    else
                    {
                        _clientRectangle = new System.Drawing.Rectangle(0, 0, _front.Width, _front.Height);
                    }
                }
                RaiseChanged();
            }
        }





        /// <summary>
        /// Wipe whose wedge opens from 360 degrees downwards, uncovering the foreground in the
        /// opposite direction to the clockwise wipe. It keeps its own caption and animation lists,
        /// timer and fade matrix, and uses the same handshake between Step and Draw.
        /// </summary>
        private class SlideWipeRotationClockunwiseTransition : Transition
        {
            private int _distance;

            private System.Drawing.Rectangle _clientRectangle;

            private System.Threading.Timer _timer;
            /// <summary>
            /// Starts as the identity matrix; only Matrix33, the alpha scale applied to the
            /// background, is changed: it is 1 at Start and falls towards 0 as Step runs.
            /// </summary>
            private ColorMatrix _cmBg;
            /// <summary>
            /// Fraction of the transition that is done, kept between 0 and 1 by Step.
            /// </summary>
            private float _fade;

            /// <summary>
            /// Together with recording mode, decides whether Draw paints the evaluation banner.
            /// </summary>
            private bool _b_Trial;


            /// <summary>
            /// Transition length and timer period, both in milliseconds; their ratio is the step
            /// count at which the fade is forced to complete.
            /// </summary>
            private int _transitionTime;
            private int _stepTime;

            /// <summary>
            /// iFrame counts Draw calls during the transition, and iFrameNext is one more than the
            /// steps taken; Step proceeds only while iFrame is at least iFrameNext.
            /// </summary>
            private int iFrame;
            private int iFrameNext;

            /// <summary>
            /// dangle is the lower bound of the wedge in degrees, and Draw sweeps from 360 down to
            /// it; danglestep is subtracted from dangle once per step.
            /// </summary>
            private double dangle;
            private double danglestep;
            /// <summary>
            /// Playback position in milliseconds, advanced on every timer tick and compared in
            /// whole seconds with the caption and animation windows.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Frame size used to place captions and sprites in recording mode.
            /// </summary>
            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;


            /// <summary>
            /// Private copies of the caption and animation entries, filled by the constructor.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();
            /// <summary>
            /// Removes every animation entry and leaves the captions as they are.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }
            /// <summary>
            /// Appends a new AnimationUnit3 built from the arguments. The List_Animation_Images
            /// object is stored as given rather than copied, so this entry and the caller share the
            /// sprite list.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart,
                int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play,
                LinkedList<AnimationPNGUnit> List_Animation_Images
                )
            {
                AnimationUnit3 tunit = new AnimationUnit3();
                tunit.i_start_in_seconds = i_start;
                tunit.i_duration_in_seconds = i_duration;
                tunit.i_x_start_in_image = ixstart;
                tunit.i_x_end_in_image = ixend;
                tunit.i_type = i_type;
                tunit.i_quantity = i_quantity;
                tunit.i_size = i_size;
                tunit.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                tunit.List_Animation_Images = List_Animation_Images;

                List_Animation_Titles.AddLast(tunit);
            }
            /// <summary>
            /// Removes captions from the front one at a time until none remain.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }
            /// <summary>
            /// Appends a caption built from the arguments; ipostext is the grid position that Draw
            /// uses to place it.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext,
                bool bPaintBG,
                System.Drawing.Color colorText,
                int ipostext, string sfontName, int ifontSize, int ixstart,
                int ixend, System.Drawing.Color colorTextBG
                )
            {
                TextTitleUnit3 tunit = new TextTitleUnit3();
                tunit.i_start_in_seconds = i_start;
                tunit.i_duration_in_seconds = i_duration;
                tunit.stext = stext;
                tunit.bPaintBG = bPaintBG;
                tunit.colorText = colorText;
                tunit.iposoftext = ipostext;
                tunit.fontName = sfontName;
                tunit.ifontSize = ifontSize;
                tunit.i_x_start_in_image = ixstart;
                tunit.i_x_end_in_image = ixend;
                tunit.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(tunit);
            }




            /// <summary>
            /// Builds the wipe from the foreground and background bitmaps, copies the caption and
            /// animation lists, and sets up the wedge angle. The base constructor runs first with
            /// the same bitmaps and timing values. Throws ArgumentNullException when both bitmaps
            /// are null.
            /// </summary>
            public SlideWipeRotationClockunwiseTransition(System.Drawing.Bitmap fg, System.Drawing.Bitmap bg,
                System.Drawing.Bitmap fgorig,
                int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial,
                int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles,
                int recw, int rech, int i_play_width, int i_play_height,
                LinkedList<AnimationUnit3> List_Animation_Titles_Orig
                )
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                {
                    throw new System.ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (System.Exception)null);
                }
                // Without a background the frame takes the foreground size, and _back becomes a
                // new blank 32-bit ARGB bitmap of that size, so Draw always has a background to
                // fade.
                if (bg == null)
                {
                    _clientRectangle = new System.Drawing.Rectangle(0, 0, fg.Width, fg.Height);
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Reading the background size is retried once a second while the bitmap is in
                    // use elsewhere; any other error propagates out of the constructor.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new System.Drawing.Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch (InvalidOperationException)
                        {
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }

                }
                // A new ColorMatrix is the identity, so Matrix33 is already 1 before Start sets it
                // again.
                this._cmBg = new System.Drawing.Imaging.ColorMatrix();

                _b_Trial = m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;

                // With iFrame 0 and iFrameNext 1, Step is held back until Draw has painted the
                // first frame.
                iFrame = 0;
                iFrameNext = 1;

                this.istartcurrentms = icurrentms;
                this.irectw = recw;
                this.irecth = rech;
                this.i_play_width2 = i_play_width;
                this.i_play_height2 = i_play_height;


                // The list is emptied and refilled with new TextTitleUnit3 objects that copy each
                // field, so later changes to the caller's caption objects do not reach this
                // transition.
                this.EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 ttu = List_Text_Titles.ElementAt(i);
                    this.AddLast(ttu.i_start_in_seconds, ttu.i_duration_in_seconds, ttu.stext,
                        ttu.bPaintBG,
                        ttu.colorText,
                        ttu.iposoftext, ttu.fontName, ttu.ifontSize, ttu.i_x_start_in_image,
                ttu.i_x_end_in_image, ttu.colorTextBG);
                }

                // Animation entries are rebuilt the same way through AddLastAnimation, which keeps
                // the caller's sprite list by reference.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 ttu = List_Animation_Titles_Orig.ElementAt(i);
                    this.AddLastAnimation(ttu.i_start_in_seconds, ttu.i_duration_in_seconds,
                                        ttu.i_x_start_in_image, ttu.i_x_end_in_image, ttu.i_type, ttu.i_quantity, ttu.i_size,
                                        ttu.b_Loaded_For_Animation_to_Play,
                                        ttu.List_Animation_Images);

                }

                // transitionTime 1000 and stepTime 40 give 380 * 40 / 1000 = 15.2 degrees a step.
                // A transitionTime of 0 gives an infinite step.
                danglestep = 380 * stepTime / (double)transitionTime;
                // The sweep budget is 380 degrees, not 360. With a step of 15.2, dangle starts at
                // 364.8, which draws no wedge. It is 349.6 after the first Step and 0 after the
                // 24th, when Draw's loop spans 360 down to 0 and the circle is closed.
                dangle = 380 - danglestep;
            }


            /// <summary>
            /// Timer callback on a thread-pool thread. Under _sync it takes one Step when the
            /// transition is running and neither finished nor paused, then advances the playback
            /// clock. Step locks _sync again, which succeeds because the lock can be re-entered by
            /// the thread that holds it. Every exception is swallowed, so none escapes the timer
            /// thread.
            /// </summary>
            private void Timer(object state)
            {
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();
                            // In recording mode the clock advances by the fSpeedFactor setting on
                            // each tick rather than by real time; otherwise it advances by
                            // _stepTime. It advances even when Step returned early because no Draw
                            // had happened yet.
                            if (_recordingmode)
                            {
                                istartcurrentms += TransitionsSample.Properties.Settings.Default.fSpeedFactor;
                            }
                            else
                            {
                                istartcurrentms += _stepTime;
                            }
                        }
                    }
                }
                catch
                { }
            }

            /// <summary>
            /// Same setup as the clockwise wipe: a 1 ms timer when recording and a _stepTime one
            /// otherwise, and an opaque background, all before base.Start.
            /// </summary>
            public override void Start()
            {

                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        _timer = new System.Threading.Timer(Timer, this, 1, 1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(Timer, this, _stepTime, _stepTime);
                    }
                    _cmBg.Matrix33 = 1;
                }

                base.Start();
            }

            /// <summary>
            /// Same pacing and fade as the clockwise wipe, but each step subtracts danglestep from
            /// dangle, which widens the wedge Draw sweeps down from 360 degrees. Example: with 1000
            /// and 40, dangle goes 364.8, 349.6, 334.4 and so on.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // Steps are taken only while Draw calls outnumber the steps taken so far; a
                    // tick that comes too early is dropped, though Timer still advances the clock.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }
                    iFrameNext++;
                    // On the step where iFrameNext reaches _transitionTime / _stepTime, the fade
                    // is forced to finish; with 1000 and 40 that is the 24th step, the same step
                    // on which dangle reaches 0.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }

                    _currentStep += _stepTime;
                    dangle -= danglestep;


                    // Clamped to 1, so the background alpha stops at 0 rather than going negative.
                    _fade = Math.Min(1, (float)_currentStep / (float)_transitionTime);
                    _cmBg.Matrix33 = 1 - _fade;
                }
                // Timer skips Step while _paused is set, so this one-shot flag freezes the wipe
                // after a single step.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;

                }
                base.Step();


            }

            /// <summary>
            /// Halts and disposes the timer once; a repeated call finds _timer null and only runs
            /// base.Finish.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        _timer.Change(Timeout.Infinite, Timeout.Infinite);
                        _timer.Dispose();
                        _timer = null;
                    }
                }

                base.Finish();
            }


            /// <summary>
            /// Paints one frame with the same layering as the clockwise wipe; only the foreground
            /// wedge differs, running from 360 degrees down to dangle.
            /// </summary>
            public override void Draw(System.Drawing.Graphics g)
            {

                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                        {
                            Application.DoEvents();
                        }

                        System.Drawing.Rectangle rec = _clientRectangle;
                        int recw, rech;
                        // Captions use the recording frame size when recording and the bitmap size
                        // otherwise.
                        if (_recordingmode)
                        {
                            recw = irectw;
                            rech = irecth;
                        }
                        else
                        {
                            recw = _clientRectangle.Width;
                            rech = _clientRectangle.Height;
                        }
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 ttu = List_Text_Titles_This.ElementAt(i);

                            // The check uses whole seconds, from the start second up to the end
                            // second. A caption with start 2 and duration 3 shows while
                            // istartcurrentms is 2000 to 4999.
                            if (istartcurrentms / 1000 >= ttu.i_start_in_seconds &&
                                istartcurrentms / 1000 < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                            {
                                SolidBrush drawBrush1 = new SolidBrush(ttu.colorText);
                                Font font = new Font(ttu.fontName, ttu.ifontSize);
                                SizeF strSize = g.MeasureString(ttu.stext, font);
                                int xstext = 0;
                                int ystext = 0;
                                int ixy = 10;
                                // Grid position: 0 to 2 top row, 3 to 5 middle row, 6 to 8 bottom
                                // row, each left to right; other values keep 0,0. Example:
                                // position 1 with recw 640 and text width 240 gives x 200 and y
                                // 10.
                                switch (ttu.iposoftext)
                                {
                                    case 0: xstext = ystext = ixy; break;
                                    case 1: xstext = (int)((recw - strSize.Width) / 2);
                                        ystext = ixy;
                                        break;
                                    case 2: xstext = (int)(recw - strSize.Width) - ixy;
                                        ystext = ixy;
                                        break;
                                    case 3: xstext = ixy;
                                        ystext = (int)((rech - strSize.Height) / 2);
                                        break;
                                    case 4: xstext = (int)((recw - strSize.Width) / 2);
                                        ystext = (int)((rech - strSize.Height) / 2);
                                        break;
                                    case 5: xstext = (int)(recw - strSize.Width) - ixy;
                                        ystext = (int)((rech - strSize.Height) / 2); break;
                                    case 6: xstext = ixy;
                                        ystext = (int)(rech - strSize.Height) - ixy; break;
                                    case 7: xstext = (int)((recw - strSize.Width) / 2);
                                        ystext = (int)(rech - strSize.Height) - ixy; break;
                                    case 8: xstext = (int)(recw - strSize.Width);
                                        ystext = (int)(rech - strSize.Height) - ixy; break;
                                }
                                if (ttu.bPaintBG)
                                {


                                    System.Drawing.Rectangle tmp_rec = new Rectangle(xstext, ystext, (int)strSize.Width, (int)strSize.Height);
                                    SolidBrush drawBrushTextBG = new SolidBrush(ttu.colorTextBG);
                                    g.FillRectangle(drawBrushTextBG, tmp_rec);
                                    drawBrushTextBG.Dispose();

                                }
                                g.DrawString(ttu.stext, font, drawBrush1, xstext, ystext);
                                font.Dispose();
                                drawBrush1.Dispose();
                                break;
                            }
                        }




                        // The background is drawn with the fade matrix, whose alpha falls as the
                        // steps go on; exceptions are swallowed.
                        if (_back != null)
                        {
                            ImageAttributes attribs = new ImageAttributes();
                            attribs.SetColorMatrix(_cmBg);
                            try
                            {
                                g.DrawImage(_back, _clientRectangle, 0, 0,
                                _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, attribs);
                            }
                            catch { System.Threading.Thread.Sleep(0); }
                            attribs.Dispose();
                        }

                        if (_front != null)
                        {
                            GraphicsPath _tpath_start = new GraphicsPath();

                            List<Point> points = new List<Point>();

                            // A radius of max(width, height) places the rim beyond every corner,
                            // so a full turn covers the whole frame.
                            double radmax = Math.Max(_clientRectangle.Width, _clientRectangle.Height);

                            points.Add(new Point(_clientRectangle.Width / 2,
                                        _clientRectangle.Height / 2));

                            // Rim points run from 360 degrees down to dangle, capped at 360, in
                            // 0.1 degree steps. While dangle is 360 or more no rim point is added
                            // and the wedge has no area; at dangle 270 it covers the upper right
                            // quarter.
                            for (double f0 = 360; f0 > Math.Min(dangle, 360); f0 -= 0.1)
                            {
                                double angle = f0 * System.Math.PI / 180;
                                int x = (int)((_clientRectangle.Width / 2) + (radmax) * Math.Cos(angle));
                                int y = (int)((_clientRectangle.Height / 2) + (radmax) * Math.Sin(angle));
                                points.Add(new Point(x, y));
                            }
                            // your polygon points
                            Point[] polypoints = points.ToArray();

                            // Closing the figure links the last rim point back to the centre; the
                            // clip then limits the foreground to the wedge.
                            _tpath_start.AddLines(polypoints);
                            _tpath_start.CloseAllFigures();
                            g.SetClip(_tpath_start);
                            try
                            {
                                g.DrawImage(_front, new Point(0, 0));
                            }
                            catch { System.Threading.Thread.Sleep(0); }

                        }
                        // The banner appears only in recording mode with the trial flag set.
                        if (_b_Trial)
                        {
                            if (_recordingmode)
                            {
                                System.Drawing.Font drawFont = new System.Drawing.Font("Arial", 20);
                                SolidBrush drawBrush = new SolidBrush(Color.Red);
                                g.DrawString("Photo Slideshow Creator Pro Evaluation Version", drawFont, drawBrush, 0, 0);
                                drawBrush.Dispose();
                                drawFont.Dispose();
                            }
                        }
                        // The caption is painted again so that it lies above both images.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 ttu = List_Text_Titles_This.ElementAt(i);

                            if (istartcurrentms / 1000 >= ttu.i_start_in_seconds &&
                                istartcurrentms / 1000 < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                            {
                                SolidBrush drawBrush1 = new SolidBrush(ttu.colorText);
                                Font font = new Font(ttu.fontName, ttu.ifontSize);
                                SizeF strSize = g.MeasureString(ttu.stext, font);
                                int xstext = 0;
                                int ystext = 0;
                                int ixy = 10;
                                switch (ttu.iposoftext)
                                {
                                    case 0: xstext = ystext = ixy; break;
                                    case 1: xstext = (int)((recw - strSize.Width) / 2);
                                        ystext = ixy;
                                        break;
                                    case 2: xstext = (int)(recw - strSize.Width) - ixy;
                                        ystext = ixy;
                                        break;
                                    case 3: xstext = ixy;
                                        ystext = (int)((rech - strSize.Height) / 2);
                                        break;
                                    case 4: xstext = (int)((recw - strSize.Width) / 2);
                                        ystext = (int)((rech - strSize.Height) / 2);
                                        break;
                                    case 5: xstext = (int)(recw - strSize.Width) - ixy;
                                        ystext = (int)((rech - strSize.Height) / 2); break;
                                    case 6: xstext = ixy;
                                        ystext = (int)(rech - strSize.Height) - ixy; break;
                                    case 7: xstext = (int)((recw - strSize.Width) / 2);
                                        ystext = (int)(rech - strSize.Height) - ixy; break;
                                    case 8: xstext = (int)(recw - strSize.Width);
                                        ystext = (int)(rech - strSize.Height) - ixy; break;
                                }



                                if (ttu.bPaintBG)
                                {


                                    System.Drawing.Rectangle tmp_rec = new Rectangle(xstext, ystext, (int)strSize.Width, (int)strSize.Height);
                                    SolidBrush drawBrushTextBG = new SolidBrush(ttu.colorTextBG);
                                    g.FillRectangle(drawBrushTextBG, tmp_rec);
                                    drawBrushTextBG.Dispose();

                                }

                                g.DrawString(ttu.stext, font, drawBrush1, xstext, ystext);
                                font.Dispose();
                                drawBrush1.Dispose();
                                break;
                            }
                        }


                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 ttu = List_Animation_Titles.ElementAt(i);

                            string spath_framework = Path.GetDirectoryName(Application.ExecutablePath);
                            string simage_path = "";

                            switch (ttu.i_type)
                            {
                                case 0: simage_path = string.Format("{0}/animation-heart.png", spath_framework); break;
                                case 1: simage_path = string.Format("{0}/animation-gift.png", spath_framework); break;
                                case 2: simage_path = string.Format("{0}/animation-girlanda.png", spath_framework); break;
                                case 3: simage_path = string.Format("{0}/animation-balloon.png", spath_framework); break;
                            }
                            Image tmp_img = Image.FromFile(simage_path);
                            tmp_img.Dispose();

                        }
                        // The scan stops at the first animation entry that is not loaded; only the
                        // first active loaded entry is drawn.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 ttu = List_Animation_Titles.ElementAt(i);
                            if (!ttu.b_Loaded_For_Animation_to_Play)
                            {
                                break;
                            }

                            if (istartcurrentms / 1000 >= ttu.i_start_in_seconds &&
                                istartcurrentms / 1000 < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                            {
                                for (int i1 = 0; i1 < ttu.List_Animation_Images.Count; i1++)
                                {
                                    AnimationPNGUnit pu = ttu.List_Animation_Images.ElementAt(i1);
                                    // The angle swings one degree per frame between -20 and 20,
                                    // and the limit value repeats on the frame where the direction
                                    // turns.
                                    if (pu.b_angle_diminishing)
                                    {
                                        pu.iangle--;
                                        if (pu.iangle < -20)
                                        {
                                            pu.iangle++;
                                            pu.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        pu.iangle++;
                                        if (pu.iangle >20)
                                        {
                                            pu.iangle--;
                                            pu.b_angle_diminishing = true;
                                        }
                                    }
                                    // The sprite is drawn rech - fy from the top, rising by
                                    // f_y_step each frame; the rotated copy is disposed straight
                                    // after drawing.
                                    Image img = ucTransitions.RotateImage2(pu.imageAnimation, pu.iangle);
                                    g.DrawImage(img, pu.ix, (rech) - pu.fy);
                                    img.Dispose();
                                    pu.fy += pu.f_y_step;
                                    pu.iy++;
                                }
                                break;
                            }
                        }


                        // Raising iFrame lets the next Step go ahead.
                        iFrame++;
                    }
                    else
                    {
                        // Outside a transition the frame is the plain foreground once finished, or
                        // the plain background before that.
                        if (_finished)
                        {
                            g.DrawImage(_front, 0, 0);
                        }
                        else
                        {
                            g.DrawImage(_back, 0, 0);
                        }
                    }
                }
            }

            /// <summary>
            /// Swaps in the new bitmaps and takes the frame size from the background, or from the
            /// foreground when there is no background, then raises Changed outside the lock.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;
                    if (_back != null)
                    {
                        _clientRectangle = new System.Drawing.Rectangle(0, 0, _back.Width, _back.Height);
                    }
                    else
                    {
                        _clientRectangle = new System.Drawing.Rectangle(0, 0, _front.Width, _front.Height);
                    }
                }
                RaiseChanged();
            }

        }

        private partial class SlideRotateSpirallingTransition : Transition
        {
            private int _distanceX;
            private int _distanceY;
            private float _angle;

            private System.Drawing.Rectangle _clientRectangle;

            private System.Threading.Timer _timer;
            private Bitmap _transition;
            private ColorMatrix _cmBg;
            private float _fade;

            private bool _b_Trial;


            private int _transitionTime;
            private int _stepTime;

            private int iFrame;
            private int iFrameNext;
            private int istartcurrentms;
            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;


            /// <summary>
            /// Removes every entry from List_Animation_Titles; captions are left untouched.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }
        }

        #endregion // Transition Objects
    }
}
