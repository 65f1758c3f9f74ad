/*
 * Runs the slide transitions of the transitions user control. Each transition is a Transition
 * subclass that guards its state with the shared _sync lock. In SlideForwardZAxis a
 * System.Threading.Timer calls Step on every tick, and Step advances _currentStep, the zoom
 * distance and the fade alpha kept in two color matrices; Draw reads those values to shrink the
 * outgoing image while the incoming one shrinks from double size into the frame. Step only moves
 * on after Draw has counted a painted frame, so the timer and painting pace each other. Every Draw
 * also overlays the first text title and the first animation whose seconds window holds the
 * playback clock istartcurrentms, which the timer moves forward. The rotating transition renders
 * its foreground through a cube object, and each Resize swaps the bitmaps and recomputes the
 * client rectangle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms.VisualStyles;

namespace TransitionsSample
{
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
        #region Trans External Define
        private partial class SlideRotateClockunwiseAxisYTransition : Transition
        {
            /// <summary>
            /// Paints one frame of the rotating transition under _sync in this order: titles, the
            /// faded background, the cube-rendered foreground, an optional trial notice, the titles
            /// again on top, then animations, and finally it counts the frame in iFrame. When no
            /// transition is running it paints the finished front bitmap, or otherwise the back
            /// bitmap, at the origin without scaling.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // Outside recording mode, pending window messages are pumped before
                        // painting so the form keeps responding during the transition; recorded
                        // frames skip this.
                        if (!_recordingmode)
                            Application.DoEvents();

                        Rectangle destRectangle = _clientRectangle;
                        Rectangle srcRectangle = destRectangle;
                        int i_width;
                        int i_height;

                        // Title placement needs the output size. Recording uses the stored
                        // recording size irectw by irecth, and on screen it uses the visible clip
                        // bounds of this Graphics.
                        if (_recordingmode)
                        {
                            i_width = irectw;
                            i_height = irecth;
                        }
                        else
                        {
                            i_width = (int)g.VisibleClipBounds.Width;
                            i_height = (int)g.VisibleClipBounds.Height;
                        }

                        for (int k = 0; k < List_Text_Titles_This.Count; k++)
                        {
                            TextTitleUnit3 t = List_Text_Titles_This.ElementAt(k);
                            // The clock is compared in whole seconds, with the start inclusive and
                            // the end exclusive; 4500 ms counts as second 4, so a title starting
                            // at 4 with duration 1 shows from 4000 to 4999 ms.
                            int icurtimesec = istartcurrentms / 1000;
                            if ((icurtimesec >= t.i_start_in_seconds) && (icurtimesec < (t.i_start_in_seconds + t.i_duration_in_seconds)))
                            {
                                // The brush and font are created for each matching title on each
                                // frame and are disposed once the text is drawn.
                                SolidBrush BlackBrush = new SolidBrush(t.colorText);


                                Font fontCurrent = new Font(t.fontName, t.ifontSize);

                                SizeF textSize = g.MeasureString(t.stext, fontCurrent);
                                int iStringx;
                                int iStringy;
                                iStringx = iStringy = 0;
                                int ipadding = 10;

                                // iposoftext picks a cell of a 3 by 3 grid: 0 to 2 is the top row,
                                // 3 to 5 the middle row and 6 to 8 the bottom row, each going
                                // left, centre, right, with 10 px padding from the edges it
                                // touches. Example with width 800 and text 200 wide: case 1 gives
                                // x 300, case 2 gives x 590 and case 8 gives x 600. Any other
                                // value leaves the text at 0,0.
                                switch (t.iposoftext)
                                {
                                    case 0: iStringx = iStringy = ipadding; break;
                                    case 1: iStringx = (int)((i_width - textSize.Width) / 2); iStringy = ipadding; break;
                                    case 2: iStringx = (int)(i_width - textSize.Width) - ipadding; iStringy = ipadding; break;
                                    case 3: iStringx = ipadding; iStringy = (int)((i_height - textSize.Height) / 2); break;
                                    case 4: iStringx = (int)((i_width - textSize.Width) / 2); iStringy = (int)((i_height - textSize.Height) / 2); break;
                                    case 5: iStringx = (int)(i_width - textSize.Width) - ipadding; iStringy = (int)((i_height - textSize.Height) / 2); break;
                                    case 6: iStringx = ipadding; iStringy = (int)(i_height - textSize.Height) - ipadding; break;
                                    case 7: iStringx = (int)((i_width - textSize.Width) / 2); iStringy = (int)(i_height - textSize.Height) - ipadding; break;
                                    case 8: iStringx = (int)(i_width - textSize.Width); iStringy = (int)(i_height - textSize.Height) - ipadding; break;
                                }


                                // When bPaintBG is set, a box of colorTextBG exactly the measured
                                // text size is filled first, so the text sits on a solid block.
                                if (t.bPaintBG == true)
                                {
                                    Rectangle r = new Rectangle(iStringx, iStringy, (int)textSize.Width, (int)textSize.Height);
                                    SolidBrush blueBrush = new SolidBrush(t.colorTextBG);
                                    g.FillRectangle(blueBrush, r);

                                    blueBrush.Dispose();
                                }

                                g.DrawString(t.stext, fontCurrent, BlackBrush, iStringx, iStringy);

                                fontCurrent.Dispose();
                                BlackBrush.Dispose();
                                // Only the first title whose window holds the clock is drawn;
                                // later titles with overlapping windows are skipped for this
                                // frame.
                                break;
                            }
                        }



                        // The background is drawn through _cmBg, whose alpha entry sets its
                        // opacity. A drawing exception is swallowed and the thread yields with
                        // Sleep(0), so the rest of the frame still paints.
                        ImageAttributes ia = new ImageAttributes();

                        if (_back != null)
                        {
                            ia.SetColorMatrix(_cmBg);
                            try
                            {
                                g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, ia);

                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                        }


                        ia.Dispose();



                        //Position cube

                        cube.RotateX = iangleX;
                        // The Y rotation follows _angle, the transition's own progress value,
                        // while the X and Z rotations take iangleX and iangleZ.
                        cube.RotateY = _angle;
                        cube.RotateZ = iangleZ;

                        //Paint Cube
                        if (_front != null)
                        {
                            // pCenter, the middle of the client area, is the point handed to
                            // drawCubeClockwise together with the frame bitmap.
                            Point pCenter = new Point(_clientRectangle.Width / 2, _clientRectangle.Height / 2);


                            float x = 0; float y = 0; float width = 0; float height = 0;

                            // The original foreground is stretched into a new client-sized bitmap,
                            // scaled to the visible clip size, and that bitmap is what the cube
                            // renders into _imagecube. The temporary bitmap and its Graphics are
                            // disposed right after.
                            Bitmap _frontimage2 = new Bitmap(_clientRectangle.Width, _clientRectangle.Height);
                            Graphics g3 = Graphics.FromImage(_frontimage2);


                            x = 0;
                            width = (int)g.VisibleClipBounds.Width;
                            y = 0;
                            height = (int)g.VisibleClipBounds.Height;
                            g3.DrawImage(_frontorig, x, y, width,
                               height);

                            _imagecube = this.cube.drawCubeClockwise(pCenter, _frontimage2);
                            _frontimage2.Dispose();
                            g3.Dispose();

                            try
                            {
                                // srcRectangle and destRectangle both equal the client rectangle
                                // here, so the cube image is copied one to one.
                                g.DrawImage(_imagecube, srcRectangle, destRectangle, GraphicsUnit.Pixel);

                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                        }

                        // In trial mode a red notice in 20 pt Arial is stamped at the top left,
                        // but only on recorded frames, not on screen.
                        if (_b_Trial == true)
                        {
                            if (_recordingmode == true)
                            {
                                Font myftext = new Font("Arial", 20);
                                SolidBrush opaqueBrush = new SolidBrush(Color.Red);
                                g.DrawString("Photo Slideshow Creator Pro Evaluation Version", myftext, opaqueBrush, 00, 0);
                                opaqueBrush.Dispose();
                                myftext.Dispose();
                            }

                        }




                        // This second title pass uses the same timing and grid rules as the first;
                        // because it runs after the cube is drawn, the title stays above the
                        // foreground.
                        for (int k = 0; k < List_Text_Titles_This.Count; k++)
                        {
                            TextTitleUnit3 t = List_Text_Titles_This.ElementAt(k);
                            int icurtimesec = istartcurrentms / 1000;
                            if ((icurtimesec >= t.i_start_in_seconds) && (icurtimesec < (t.i_start_in_seconds + t.i_duration_in_seconds)))
                            {

                                SolidBrush BlackBrush = new SolidBrush(t.colorText);


                                Font fontCurrent = new Font(t.fontName, t.ifontSize);

                                SizeF textSize = g.MeasureString(t.stext, fontCurrent);
                                int iStringx;
                                int iStringy;
                                iStringx = iStringy = 0;
                                int ipadding = 10;

                                switch (t.iposoftext)
                                {
                                    case 0: iStringx = iStringy = ipadding; break;
                                    case 1: iStringx = (int)((i_width - textSize.Width) / 2); iStringy = ipadding; break;
                                    case 2: iStringx = (int)(i_width - textSize.Width) - ipadding; iStringy = ipadding; break;
                                    case 3: iStringx = ipadding; iStringy = (int)((i_height - textSize.Height) / 2); break;
                                    case 4: iStringx = (int)((i_width - textSize.Width) / 2); iStringy = (int)((i_height - textSize.Height) / 2); break;
                                    case 5: iStringx = (int)(i_width - textSize.Width) - ipadding; iStringy = (int)((i_height - textSize.Height) / 2); break;
                                    case 6: iStringx = ipadding; iStringy = (int)(i_height - textSize.Height) - ipadding; break;
                                    case 7: iStringx = (int)((i_width - textSize.Width) / 2); iStringy = (int)(i_height - textSize.Height) - ipadding; break;
                                    case 8: iStringx = (int)(i_width - textSize.Width); iStringy = (int)(i_height - textSize.Height) - ipadding; break;
                                }


                                if (t.bPaintBG == true)
                                {
                                    Rectangle r = new Rectangle(iStringx, iStringy, (int)textSize.Width, (int)textSize.Height);
                                    SolidBrush blueBrush = new SolidBrush(t.colorTextBG);
                                    g.FillRectangle(blueBrush, r);

                                    blueBrush.Dispose();
                                }


                                g.DrawString(t.stext, fontCurrent, BlackBrush, iStringx, iStringy);
                                fontCurrent.Dispose();
                                BlackBrush.Dispose();
                                break;
                            }
                        }




                        string s_directory = Path.GetDirectoryName(Application.ExecutablePath);
                        // For each animation a picture file next to the executable is chosen by
                        // i_type 0 to 3, then opened with Image.FromFile and disposed. A missing
                        // file makes Image.FromFile throw out of Draw.
                        for (int k = 0; k < List_Animation_Titles.Count; k++)
                        {
                            AnimationUnit3 a = List_Animation_Titles.ElementAt(k);

                            string s_selectedpicture = "";
                            switch (a.i_type)
                            {
                                case 0: s_selectedpicture = string.Format(@"{0}/animation-heart.png", s_directory); break;
                                case 1: s_selectedpicture = string.Format(@"{0}/animation-gift.png", s_directory); break;
                                case 2: s_selectedpicture = string.Format(@"{0}/animation-girlanda.png", s_directory); break;
                                case 3: s_selectedpicture = string.Format(@"{0}/animation-balloon.png", s_directory); break;

                            }

                            Image imageAnimation = Image.FromFile(s_selectedpicture);
                            imageAnimation.Dispose();
                        }


                        // Animations are read in list order. The first one not flagged as loaded
                        // ends the loop, and the first one whose seconds window holds the clock is
                        // drawn, after which the loop also stops.
                        for (int k = 0; k < List_Animation_Titles.Count; k++)
                        {
                            AnimationUnit3 a = List_Animation_Titles.ElementAt(k);

                            if (a.b_Loaded_For_Animation_to_Play == false)
                                break;


                            int icurtimesec = istartcurrentms / 1000;
                            if ((icurtimesec >= a.i_start_in_seconds) && (icurtimesec < (a.i_start_in_seconds + a.i_duration_in_seconds)))
                            {
                                for (int j = 0; j < a.List_Animation_Images.Count; j++)
                                {
                                    AnimationPNGUnit pngimage = a.List_Animation_Images.ElementAt(j);
                                    // Each image swings one degree per frame between -20 and 20.
                                    // Stepping past a bound undoes the step and reverses the
                                    // direction: at 20 going up it moves to 21, returns to 20 and
                                    // turns, so the bound angle shows for two frames.
                                    if (pngimage.b_angle_diminishing)
                                    {
                                        pngimage.iangle--;

                                        if (pngimage.iangle < -20)
                                        {
                                            pngimage.iangle++;
                                            pngimage.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        pngimage.iangle++;
                                        if (pngimage.iangle > 20)
                                        {
                                            pngimage.iangle--;
                                            pngimage.b_angle_diminishing = true;
                                        }
                                    }

                                    // The rotated copy is drawn at x ix with its top fy pixels
                                    // above the bottom edge. fy grows by f_y_step each frame, so
                                    // the image rises, and iy counts the frames drawn.
                                    Image i_n = ucTransitions.RotateImage2(pngimage.imageAnimation, pngimage.iangle);
                                    g.DrawImage(i_n, pngimage.ix, i_height - pngimage.fy);
                                    i_n.Dispose();
                                    pngimage.fy = pngimage.fy + pngimage.f_y_step;
                                    pngimage.iy++;
                                }
                                break;
                            }
                        }

                        // The cube image is released every frame. iFrame counts painted frames for
                        // the step pacing.
                        _imagecube.Dispose();
                        iFrame++;
                    }
                    else
                    {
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
            /// Swaps in new front and back bitmaps under the lock. The client rectangle takes the
            /// back bitmap's size, or the front's when there is no back. RaiseChanged runs after
            /// the lock is released.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;

                    if (_back == null)
                    {
                        _clientRectangle = new Rectangle(0, 0,
                            _front.Width, _front.Height);
                    }
                    else
                    {
                        _clientRectangle = new Rectangle(0, 0,
                            _back.Width, _back.Height);
                    }
                }

                RaiseChanged();
            }
        }
        /// <summary>
        /// Zoom-forward transition. The back image is drawn smaller while it fades out, and the
        /// front image shrinks from double size until it exactly fills the frame while it fades in.
        /// Text titles and the rising, swinging animation images are painted on top.
        /// </summary>
        private class SlideForwardZAxis : Transition
        {
            /// <summary>
            /// Zoom progress in pixels, from 0 at Start up to the client width.
            /// </summary>
            private int _distance;
            private Rectangle _clientRectangle;
            /// <summary>
            /// Thread-pool timer that drives the Timer callback. It is created in Start and is
            /// stopped and disposed in Finish.
            /// </summary>
            private System.Threading.Timer _timer;
            private bool _b_Trial;
            private int _transitionTime;
            private int _stepTime;
            /// <summary>
            /// iFrame counts frames painted by Draw, and iFrameNext is the count that Step waits
            /// for; together they keep Step from advancing more than once per painted frame.
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// Color matrices for the back and front images. Their Matrix33 entry scales alpha, so
            /// 1 draws the image opaque and 0 makes it invisible.
            /// </summary>
            private System.Drawing.Imaging.ColorMatrix _cmBg;
            private System.Drawing.Imaging.ColorMatrix _cmFr;
            private float _fade;
            /// <summary>
            /// Playback clock in milliseconds. It decides which title and animation show, and Timer
            /// moves it forward.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Output size used for placing titles and animations when recording; on screen the
            /// clip bounds are used instead.
            /// </summary>
            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;
            /// <summary>
            /// This transition's own title entries and animation entries, filled by the constructor
            /// from the caller's lists.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }
            /// <summary>
            /// Wraps the arguments in a new AnimationUnit3 and appends it. The image list is stored
            /// by reference, so the caller and this transition hold the same list object.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
            {

                AnimationUnit3 tu3;
                tu3 = new AnimationUnit3();

                tu3.i_start_in_seconds = i_start;
                tu3.i_duration_in_seconds = i_duration;
                tu3.i_x_start_in_image = ixstart;
                tu3.i_x_end_in_image = ixend;
                tu3.i_type = i_type;
                tu3.i_quantity = i_quantity;
                tu3.i_size = i_size;
                tu3.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                tu3.List_Animation_Images = List_Animation_Images;


                List_Animation_Titles.AddLast(tu3);

            }

            /// <summary>
            /// Removes entries from the front one at a time until the list is empty.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }

            /// <summary>
            /// Builds a new TextTitleUnit3 from the arguments and appends it; Draw later matches it
            /// by its seconds window and places it by ipostext.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, String sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {


                TextTitleUnit3 tu3;
                tu3 = new TextTitleUnit3();

                tu3.i_start_in_seconds = i_start;
                tu3.i_duration_in_seconds = i_duration;
                tu3.stext = stext;
                tu3.bPaintBG = bPaintBG;
                tu3.colorText = colorText;
                tu3.iposoftext = ipostext;
                tu3.fontName = sfontName;
                tu3.ifontSize = ifontSize;
                tu3.i_x_start_in_image = ixstart;
                tu3.i_x_end_in_image = ixend;
                tu3.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(tu3);
            }
            /// <summary>
            /// Throws ArgumentNullException when both bitmaps are null. Otherwise it sizes the
            /// client area from bg, or from fg when bg is null, stores the timing and output sizes,
            /// copies the title and animation entries, and creates both color matrices. The fade
            /// values themselves are set in Start.
            /// </summary>
            public SlideForwardZAxis(Bitmap fg, Bitmap bg, 
                Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms,
            LinkedList<TextTitleUnit3> List_Text_Titles,
                int recw, int rech,
                int i_play_width,
                int i_play_height,
                LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                {
                    // The cast to Exception picks the message-plus-inner-exception overload, so
                    // the text becomes the message and there is no inner exception.
                    throw new ArgumentNullException(
                        "Either the foreground or background image must be non-null for fade transition",
                            (Exception)null);
                }
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0,
                        fg.Width, fg.Height);
                }
                else
                {
                    // Reading the background size is retried once a second while the bitmap is in
                    // use elsewhere; any other error propagates out of the constructor.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0,
                             bg.Width, bg.Height);
                            break;
                        }
                        catch (InvalidOperationException)
                        {
                            // MAYBE NEW thumbnail was built
                            System.Threading.Thread.Sleep(1000);
                        }


                    }
                }


                _b_Trial = m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;

                // Starting at 0 and 1 makes the first Step return early until Draw has painted one
                // frame.
                iFrame = 0;
                iFrameNext = 1;

                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;


                EmptyListTextTitles();

                // Each title is copied field by field into a new entry, so later changes to the
                // caller's title objects do not reach this transition.
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 oneitem = List_Text_Titles.ElementAt(i);
                    AddLast(oneitem.i_start_in_seconds, oneitem.i_duration_in_seconds, oneitem.stext, oneitem.bPaintBG, oneitem.colorText, oneitem.iposoftext, oneitem.fontName, oneitem.ifontSize, oneitem.i_x_start_in_image, oneitem.i_x_end_in_image, oneitem.colorTextBG);
                }


                // Animation entries are rebuilt the same way, but each keeps a reference to the
                // caller's image list.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 oneanim = List_Animation_Titles_Orig.ElementAt(i);
                    AddLastAnimation(oneanim.i_start_in_seconds, oneanim.i_duration_in_seconds, oneanim.i_x_start_in_image, oneanim.i_x_end_in_image, oneanim.i_type, oneanim.i_quantity, oneanim.i_size, oneanim.b_Loaded_For_Animation_to_Play, oneanim.List_Animation_Images);
                }


                // A new ColorMatrix is the identity, so both images would draw fully opaque until
                // Start sets the alpha entries.
                _cmBg = new System.Drawing.Imaging.ColorMatrix();
                _cmFr = new System.Drawing.Imaging.ColorMatrix();
            }

            /// <summary>
            /// Timer callback running on a thread-pool thread. While transitioning, unfinished and
            /// unpaused, it calls Step and advances the clock by fSpeedFactor ms in recording mode
            /// or by _stepTime otherwise. The clock moves on every such tick, even when Step
            /// returns early. Any exception is swallowed, so none escapes the timer thread.
            /// </summary>
            private void Timer(Object state)
            {
                try
                {



                    lock (_sync)
                    {
                        if (_transitioning)
                        {
                            if ((!_finished) && !_paused)
                            {
                                // Step takes _sync again; a C# lock can be re-entered by the
                                // thread that holds it, so this nesting does not deadlock.
                                Step();

                                if (_recordingmode)
                                {
                                    istartcurrentms += Properties.Settings.Default.fSpeedFactor;
                                }
                                else
                                {
                                    istartcurrentms += _stepTime;
                                }

                            }
                        }
                    }
                }
                catch
                {
                    //fine 
                }
            }
            /// <summary>
            /// In recording mode the timer first fires after 1 ms and then every 1 ms; otherwise
            /// both the delay and the period are _stepTime. Callbacks that fire early wait on
            /// _sync, which is held here until the distance and alphas are reset: back fully
            /// opaque, front invisible. base.Start is called after the lock is released.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode == true)
                    {
                        _timer = new System.Threading.Timer(
                            new System.Threading.TimerCallback(Timer), this,
                            1,1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(
                            new System.Threading.TimerCallback(Timer), this,
                            _stepTime, _stepTime);
                    }
                    _distance = 0;
                    _cmBg.Matrix33 = 1.0f;
                    _cmFr.Matrix33 = 0.0f;
                }

                base.Start();
            }

            public override void Step()
            {
                lock (_sync)
                {

                    // The gate returns until Draw has raised iFrame to iFrameNext. Each pass that
                    // proceeds raises iFrameNext by one, so there is at most one step per painted
                    // frame.
                    if (iFrame < iFrameNext)
                        return;
                    else
                        iFrameNext++;


                    // When iFrameNext reaches transitionTime / stepTime, _currentStep jumps to
                    // _transitionTime before the increment, so the last step overshoots and the
                    // clamps below pin the distance and the fade. Example: 1000 and 50 give 20; at
                    // that step _currentStep becomes 1050, _distance becomes min(W*1050/1000, W) =
                    // W and the fade becomes 1. Both times must be nonzero, because integer
                    // division by zero throws.
                    if (iFrameNext == (_transitionTime / _stepTime)) _currentStep = _transitionTime;


                    _currentStep += _stepTime;
                    // Worked example with W 800 and _currentStep 250 of 1000: _distance is 200,
                    // the fade is 0.25, the back alpha 0.75 and the front alpha 0.25. The integer
                    // division truncates the distance.
                    _distance =
                        Math.Min(_clientRectangle.Width * _currentStep / _transitionTime,
                            _clientRectangle.Width);

                    _fade = Math.Min(1.0f, (float)_currentStep / _transitionTime);
                    _cmBg.Matrix33 = 1.0f - _fade;
                    _cmFr.Matrix33 = 0.0f + _fade;
                }
                // One-shot pause: the first step that gets here pauses the transition and clears
                // the flag, so Timer stops calling Step until _paused is cleared.
                if (m_b_Pause_After_First_Step == true)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                    base.Step();

            }

            /// <summary>
            /// Stops the timer with Change(Infinite, Infinite), disposes it and clears the field;
            /// the null check lets a repeated Finish skip this part. base.Finish runs outside the
            /// lock.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        _timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                        _timer.Dispose();
                        _timer = null;
                    }
                }

                base.Finish();
            }

            /// <summary>
            /// Paints one frame: the zoomed and faded back image, the zoomed and faded front image,
            /// the trial notice, then the first matching title and animation, and it increments
            /// iFrame so the next Step can proceed. When no transition is running it paints the
            /// finished front bitmap, or otherwise the back bitmap if there is one.
            /// </summary>
            public override void Draw(Graphics g)
            {



                lock (_sync)
                {
                    if (_transitioning)
                    {
                       

                        // The front image will decrease in size causing the area to shrink.
                        // The back image will increase in size causing the area to grow.
                        // The fade begins immediately allowing the background to be hidden by the foreground.

                        // Fade the background image out.

                        // Grow the background image to bridge the gap created by the shrinking 
                        // foreground image.
                        // The foreground and background heights should be maintained as zoom is performed.
                        float ratio = (float)_clientRectangle.Width / (float)_clientRectangle.Height;
                        if(!_recordingmode)
                            Application.DoEvents();

                        float ff;
                        Rectangle destinationRectangle = _clientRectangle;
                        Rectangle sourceRectangle = destinationRectangle;

                        // Worked example with W 800, H 600 (ratio 1.333) and _distance 200:
                        // destinationRectangle becomes 1000 by 750 at -100,-75, a larger region
                        // with the same aspect ratio centred on the image.
                        destinationRectangle.Width = destinationRectangle.Width + _distance;
                        destinationRectangle.X = destinationRectangle.X - (_distance / 2);
                        ff = destinationRectangle.Width / ratio;
                        destinationRectangle.Height = (int)ff;
                        ff = destinationRectangle.X / ratio;
                        destinationRectangle.Y = (int)ff;
                        sourceRectangle.X = 0;

                        //Background painting is highly important, because back is when we have slightly less distance painted than original picture
                        if (_back != null)
                        {
                            ImageAttributes ia = new ImageAttributes();
                            ia.SetColorMatrix(_cmBg);
                            try
                            {
                                // In this DrawImage overload the first rectangle is the
                                // destination and the four numbers are the source region. The
                                // whole client area therefore receives the enlarged region of
                                // _back, so the back image appears smaller as _distance grows,
                                // down to half size at _distance W, with its alpha taken from
                                // _cmBg.
                                g.DrawImage(_back, sourceRectangle, destinationRectangle.X,
                                                 destinationRectangle.Y, destinationRectangle.Width,
                                                  destinationRectangle.Height, GraphicsUnit.Pixel, ia);

                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);

                            }
                            ia.Dispose();
                        }


                        // Shrink the foreground image with a fade applied.
                        // The width and height will be dervied from the width and height of the client area.
                        // The offset will be half the amount the client area has shrunk.
                        destinationRectangle = _clientRectangle;
                        sourceRectangle = destinationRectangle;
                        // The width falls from 2W at distance 0 to W at distance W. Example with W
                        // 800 and H 600: distance 0 gives 1600 by 1200 at -400,-300, and distance
                        // 800 gives 800 by 600 at 0,0.
                        sourceRectangle.Width = _clientRectangle.Width * 2 - _distance;
                        ff = sourceRectangle.Width / ratio;
                        sourceRectangle.Height = (int)ff;
                        sourceRectangle.X = (_clientRectangle.Width - sourceRectangle.Width) / 2;
                        sourceRectangle.Y = (_clientRectangle.Height - sourceRectangle.Height) / 2;

                        if (_front != null)
                        {
                            ImageAttributes ia = new ImageAttributes();
                            ia.SetColorMatrix(_cmFr);
                            try
                            {
                                // Here too the first rectangle is the destination. The whole front
                                // image, given by the client rectangle as the source, is scaled
                                // into sourceRectangle, so the front starts at double size centred
                                // and shrinks to exactly fill the frame while fading in through
                                // _cmFr.
                                g.DrawImage(_front, sourceRectangle, destinationRectangle.X,
                                                             destinationRectangle.Y, destinationRectangle.Width,
                                                              destinationRectangle.Height, GraphicsUnit.Pixel, ia);

                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);

                            }
                        }
                        // The same red trial notice as in the rotating transition, stamped only on
                        // recorded frames.
                        if (_b_Trial == true)
                        {
                            if (_recordingmode == true)
                            {
                                Font myftext = new Font("Arial", 20);
                                SolidBrush opaqueBrush = new SolidBrush(Color.Red);
                                g.DrawString("Photo Slideshow Creator Pro Evaluation Version", myftext, opaqueBrush, 00, 0);
                                opaqueBrush.Dispose();
                                myftext.Dispose();
                            }
                        }

                        int i_width;
                        int i_height;

                        // As in the rotating transition, the recording size is used when recording
                        // and the visible clip bounds are used on screen.
                        if (_recordingmode)
                        {
                            i_width = irectw;
                            i_height = irecth;
                        }
                        else
                        {
                            i_width = (int)g.VisibleClipBounds.Width;
                            i_height = (int)g.VisibleClipBounds.Height;
                        }

                        for (int k = 0; k < List_Text_Titles_This.Count; k++)
                        {
                            TextTitleUnit3 t = List_Text_Titles_This.ElementAt(k);
                            // Whole seconds, start inclusive: a title starting at 2 lasting 3
                            // shows during seconds 2, 3 and 4.
                            int icurtimesec = istartcurrentms / 1000;
                            if ((icurtimesec >= t.i_start_in_seconds) && (icurtimesec < (t.i_start_in_seconds + t.i_duration_in_seconds)))
                            {
                                SolidBrush BlackBrush = new SolidBrush(t.colorText);

                                Font fontCurrent = new Font(t.fontName, t.ifontSize);

                                SizeF textSize = g.MeasureString(t.stext, fontCurrent);
                                int iStringx;
                                int iStringy;
                                iStringx = iStringy = 0;
                                int ipadding = 10;

                                // Same 3 by 3 grid as in the rotating transition. Vertical example
                                // with height 600 and text 40 tall: case 4 gives y 280 and case 7
                                // gives y 550.
                                switch (t.iposoftext)
                                {
                                    case 0: iStringx = iStringy = ipadding; break;
                                    case 1: iStringx = (int)((i_width - textSize.Width) / 2); iStringy = ipadding; break;
                                    case 2: iStringx = (int)(i_width - textSize.Width) - ipadding; iStringy = ipadding; break;
                                    case 3: iStringx = ipadding; iStringy = (int)((i_height - textSize.Height) / 2); break;
                                    case 4: iStringx = (int)((i_width - textSize.Width) / 2); iStringy = (int)((i_height - textSize.Height) / 2); break;
                                    case 5: iStringx = (int)(i_width - textSize.Width) - ipadding; iStringy = (int)((i_height - textSize.Height) / 2); break;
                                    case 6: iStringx = ipadding; iStringy = (int)(i_height - textSize.Height) - ipadding; break;
                                    case 7: iStringx = (int)((i_width - textSize.Width) / 2); iStringy = (int)(i_height - textSize.Height) - ipadding; break;
                                    case 8: iStringx = (int)(i_width - textSize.Width); iStringy = (int)(i_height - textSize.Height) - ipadding; break;
                                }


                                // The optional box of colorTextBG, the size of the measured text,
                                // is filled before the text is drawn.
                                if (t.bPaintBG == true)
                                {
                                    Rectangle r = new Rectangle(iStringx, iStringy, (int)textSize.Width, (int)textSize.Height);
                                    SolidBrush blueBrush = new SolidBrush(t.colorTextBG);
                                    g.FillRectangle(blueBrush, r);

                                    blueBrush.Dispose();
                                }


                                g.DrawString(t.stext, fontCurrent, BlackBrush, iStringx, iStringy);

    

                                fontCurrent.Dispose();
                                BlackBrush.Dispose();
                                // Only the first title whose window matches is drawn on each
                                // frame.
                                break;
                            }
                        }



                        string s_directory = Path.GetDirectoryName(Application.ExecutablePath);
                        // A picture file is chosen by i_type 0 to 3 beside the executable, then
                        // opened and disposed. A missing file makes Image.FromFile throw out of
                        // Draw.
                        for (int k = 0; k < List_Animation_Titles.Count; k++)
                        {
                            AnimationUnit3 a = List_Animation_Titles.ElementAt(k);

                            string s_selectedpicture = "";
                            switch (a.i_type)
                            {
                                case 0: s_selectedpicture = string.Format(@"{0}/animation-heart.png", s_directory); break;
                                case 1: s_selectedpicture = string.Format(@"{0}/animation-gift.png", s_directory); break;
                                case 2: s_selectedpicture = string.Format(@"{0}/animation-girlanda.png", s_directory); break;
                                case 3: s_selectedpicture = string.Format(@"{0}/animation-balloon.png", s_directory); break;

                            }

                            Image imageAnimation = Image.FromFile(s_selectedpicture);
                            imageAnimation.Dispose();
                        }


                        // The loop stops at the first animation not flagged as loaded; otherwise
                        // only the first animation whose seconds window holds the clock is drawn.
                        for (int k = 0; k < List_Animation_Titles.Count; k++)
                        {
                            AnimationUnit3 a = List_Animation_Titles.ElementAt(k);

                            if (a.b_Loaded_For_Animation_to_Play == false)
                                break;


                            int icurtimesec = istartcurrentms / 1000;
                            if ((icurtimesec >= a.i_start_in_seconds) && (icurtimesec < (a.i_start_in_seconds + a.i_duration_in_seconds)))
                            {
                                for (int j = 0; j < a.List_Animation_Images.Count; j++)
                                {
                                    AnimationPNGUnit pngimage = a.List_Animation_Images.ElementAt(j);
                                    // The angle swings by one degree per frame between -20 and 20,
                                    // stepping back and reversing direction at each bound.
                                    if (pngimage.b_angle_diminishing)
                                    {
                                        pngimage.iangle--;

                                        if (pngimage.iangle < -20)
                                        {
                                            pngimage.iangle++;
                                            pngimage.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        pngimage.iangle++;
                                        if (pngimage.iangle > 20)
                                        {
                                            pngimage.iangle--;
                                            pngimage.b_angle_diminishing = true;
                                        }
                                    }

                                    Image i_n = ucTransitions.RotateImage2(pngimage.imageAnimation, pngimage.iangle);
                                    // The image rises by f_y_step pixels per frame from the bottom
                                    // edge of the output area, at a fixed x of ix.
                                    g.DrawImage(i_n, pngimage.ix, i_height - pngimage.fy);
                                    i_n.Dispose();
                                    pngimage.fy = pngimage.fy + pngimage.f_y_step;
                                    pngimage.iy++;
                                }
                                break;
                            }
                        }



                        // Raising iFrame releases the next Step. After the first Draw, iFrame is 1
                        // and equals iFrameNext, so Step goes ahead and moves iFrameNext to 2.
                        iFrame++;
                    }
                    else
                    {
                        // Outside a transition the front image is shown once finished; before that
                        // the back image is shown if it exists. Both are drawn at the origin
                        // without scaling.
                        if (_finished)
                        {
                            g.DrawImage(_front, 0, 0);
                        }
                        else if (_back != null)
                        {
                            g.DrawImage(_back, 0, 0);
                        }
                    }
                }
            }

            /// <summary>
            /// Swaps the bitmaps, sizes the client rectangle from the back, or from the front when
            /// there is no back, and recomputes _distance from the current step so the zoom keeps
            /// its proportion. Example: width 400 at step 250 of 1000 gives a distance of 100.
            /// RaiseChanged runs after the lock is released.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;

                    if (_back == null)
                    {
                        _clientRectangle = new Rectangle(0, 0,
                            _front.Width, _front.Height);
                    }
                    else
                    {
                        _clientRectangle = new Rectangle(0, 0,
                            _back.Width, _back.Height);
                    }

                    _distance = Math.Min(
                        _clientRectangle.Width * _currentStep / _transitionTime,
                            _clientRectangle.Width);
                }

                RaiseChanged();
            }
        }
        private partial class SlideBackwardZAxis : Transition
        {
            /// <summary>
            /// The backward transition's fields play the same roles as in SlideForwardZAxis: zoom
            /// distance, client area, step timer, trial flag, timing, frame pacing, alpha matrices,
            /// clock and output sizes.
            /// </summary>
            private int _distance;
            private Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
            private bool _b_Trial;
            private int _transitionTime;
            private int _stepTime;
            private int iFrame;
            private int iFrameNext;


            private System.Drawing.Imaging.ColorMatrix _cmBg;
            private System.Drawing.Imaging.ColorMatrix _cmFr;
            private float _fade;
            private int istartcurrentms;
            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;

            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }
            /// <summary>
            /// Wraps the arguments in a new AnimationUnit3 and appends it; the image list is kept
            /// by reference, not copied.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
            {

                AnimationUnit3 tu3;
                tu3 = new AnimationUnit3();

                tu3.i_start_in_seconds = i_start;
                tu3.i_duration_in_seconds = i_duration;
                tu3.i_x_start_in_image = ixstart;
                tu3.i_x_end_in_image = ixend;
                tu3.i_type = i_type;
                tu3.i_quantity = i_quantity;
                tu3.i_size = i_size;
                tu3.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;

                tu3.List_Animation_Images = List_Animation_Images;

                List_Animation_Titles.AddLast(tu3);

            }

            /// <summary>
            /// Removes title entries from the front until none remain.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }

            /// <summary>
            /// Builds a new TextTitleUnit3 from the arguments and appends it to the end of this
            /// transition's title list.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, String sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {


                TextTitleUnit3 tu3;
                tu3 = new TextTitleUnit3();

                tu3.i_start_in_seconds = i_start;
                tu3.i_duration_in_seconds = i_duration;
                tu3.stext = stext;
                tu3.bPaintBG = bPaintBG;
                tu3.colorText = colorText;
                tu3.iposoftext = ipostext;
                tu3.fontName = sfontName;
                tu3.ifontSize = ifontSize;
                tu3.i_x_start_in_image = ixstart;
                tu3.i_x_end_in_image = ixend;
                tu3.colorTextBG = colorTextBG;


                List_Text_Titles_This.AddLast(tu3);
            }
           
        }
        #endregion
 
    }
}
