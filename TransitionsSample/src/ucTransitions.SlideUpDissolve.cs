/*
 * Two nested transition effects for the user control, a slide-up with fading background and a
 * random pixel dissolve, each drawing timed captions and swaying animation images over the moving
 * picture. Each constructor copies the caller's caption and animation lists into the transition's
 * own lists and records the starting show time. Start creates a System.Threading.Timer whose
 * callback, under the shared _sync lock, advances a millisecond show clock and calls Step. Step
 * and Draw take turns through the iFrame/iFrameNext counters, so a step only advances after Draw
 * has rendered the previous frame. Finish stops and disposes the timer before base.Finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace TransitionsSample
{
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
        private partial class SlideUpTransition : Transition
        {
            // 0 - anchor x and letter top
            // 1 - anchor center of x and letter top
            // 2 - letter right and letter top
            // 3 - anchor y and letter left
            // 4 - anchor center both x and y
            // 5 - letter right and anchor y (center y)
            // 6 - anchor x and letter bottom
            // 7 - anchor center of x and letter bottom
            // 8 - letter right and letter bottom

            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            /// <summary>
            /// This transition's own list of animation units, filled by the constructor through
            /// AddLastAnimation; Draw scans it in order on every frame.
            /// </summary>
            LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Creates a new SlideUpTransition with the given parameters
            /// </summary>
            /// <param name="fg">The foreground image or null</param>
            /// <param name="bg">The background image or null</param>
            /// <param name="transitionTime">The total time the transition should run in milliseconds</param>
            /// <param name="slideTime">The total time the slide transition side run in milliseconds</param>
            /// <param name="stepTime">The amount of time between each step in milliseconds</param>
            /// <param name="currentStep">The current step that should be run on the image</param>
            public SlideUpTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // At least one image is needed because the client rectangle is sized from one of
                // them; with both null the constructor throws before any state is set.
                if (bg == null && fg == null)
                {
                    throw new ArgumentNullException(
                        "Either the foreground or background" +
                        " image must be non-null for fade transition", innerException: null);
                }

                // When there is a background it decides the size; the foreground's size is used
                // only when the background is null.
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(
                        0, 0, fg.Width, fg.Height);
                }
                else
                {
                    // Reading the background size is retried once a second while the bitmap is in
                    // use elsewhere; any other error propagates out of the constructor.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(
                                0, 0, bg.Width, bg.Height);
                        }
                        catch (InvalidOperationException)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }

                }

                _b_Trial = m_b_trial;
                // The color matrix carries the background fade used in Draw; Start sets its alpha
                // scale to 1 and each Step lowers it.
                _cmBg = new ColorMatrix();

                _transitionTime = transitionTime;
                _stepTime = stepTime;

                // iFrame and iFrameNext form a handshake: Step proceeds only when iFrame has
                // reached iFrameNext and then raises iFrameNext, and each transitioning Draw
                // raises iFrame. Starting at 0 and 1 means no step advances until the first frame
                // has been drawn.
                iFrame = 0;
                iFrameNext = 1;
                // Show clock in milliseconds; Draw divides it by 1000 to decide which captions and
                // animations are visible, and the timer callback adds to it.
                istartcurrentms = icurrentms;
                // irectw and irecth are the layout size for captions and animations while
                // recording; on screen Draw uses the visible clip bounds instead.
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // The caption list is rebuilt from the caller's list: cleared first, then every
                // entry re-added in source order through AddLast. An empty source list leaves no
                // captions.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 ttu = List_Text_Titles.ElementAt(i);
                    AddLast(ttu.i_start_in_seconds, ttu.i_duration_in_seconds, ttu.stext, ttu.bPaintBG, ttu.colorText, ttu.iposoftext, ttu.fontName, ttu.ifontSize, ttu.i_x_start_in_image, ttu.i_x_end_in_image, ttu.colorTextBG);
                }
                // Animation units keep the caller's order, which matters because Draw stops
                // scanning at the first unit that is not loaded for playing.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 au = List_Animation_Titles_Orig.ElementAt(i);
                    AddLastAnimation(au.i_start_in_seconds, au.i_duration_in_seconds, au.i_x_start_in_image, au.i_x_end_in_image, au.i_type, au.i_quantity, au.i_size, au.b_Loaded_For_Animation_to_Play, au.List_Animation_Images);

                }


            }

            /// <summary>
            /// Timer callback, run on a thread-pool thread. Under _sync it advances the clock and
            /// calls Step only while transitioning, not finished and not paused. The clock moves
            /// before Step and on every such tick, including ticks where Step returns early waiting
            /// for Draw. In recording mode the increment is the fSpeedFactor setting; otherwise it
            /// is _stepTime. Any exception from a tick is discarded, so the timer keeps firing.
            /// </summary>
            private void Timer(object state)
            {
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            if (_recordingmode) istartcurrentms += Properties.Settings.Default.fSpeedFactor;
                            else istartcurrentms += _stepTime;

                            Step();
                        }
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Creates the timer, then resets the slide offset and background opacity before
            /// base.Start. In recording mode the timer fires every millisecond and each tick can
            /// only advance a step once Draw has produced the previous frame; on screen it fires
            /// every _stepTime milliseconds.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode) _timer = new System.Threading.Timer(Timer, this, 1, 1);
                    else _timer = new System.Threading.Timer(Timer, this, _stepTime, _stepTime);

                    _distance = 0;
                    // Matrix33 is the alpha scale of the color matrix; 1 draws the background
                    // fully opaque.
                    _cmBg.Matrix33 = 1.0f;
                }

                base.Start();
            }


            /// <summary>
            /// Moves the slide on by one step, but only if Draw has rendered since the last step;
            /// otherwise it returns without changing anything and without calling base.Step.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame < iFrameNext) return;
                    iFrameNext++;

                    // On the step numbered transitionTime / stepTime (integer division) the step
                    // jumps to the full time and the += below takes it past it; the Math.Min
                    // clamps then hold distance and fade at their end values. Example: 1000 ms
                    // with 50 ms steps gives 20, so on that step _currentStep becomes 1050,
                    // distance is the full height and fade is 1. stepTime must be nonzero here.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }
                    _currentStep += _stepTime;

                    // Distance is how many rows the slide has moved, proportional to elapsed time
                    // and computed in int before dividing: with height 600 at step 250 of 1000 ms
                    // it is 150.
                    _distance = Math.Min(_clientRectangle.Height *
                        _currentStep / _transitionTime,
                        _clientRectangle.Height);

                    // _fade runs from 0 to 1 and the background alpha is 1 minus it, so at 250 of
                    // 1000 ms the outgoing image draws at 0.75 opacity.
                    _fade = Math.Min(1.0f, (float)(_currentStep) /
                        (float)(_transitionTime));

                    _cmBg.Matrix33 = 1.0f - _fade;
                }

                // The first step that passes the handshake while this flag is set also sets
                // _paused, which stops Timer from calling Step until _paused is cleared; the flag
                // is reset so this happens once.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                // base.Step runs after the lock is released.
                base.Step();
            }

            /// <summary>
            /// Stops and disposes the timer under the lock so no further ticks call Step;
            /// Change(-1, -1) disables it before Dispose. A second call finds _timer null and only
            /// repeats base.Finish.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        _timer.Change(-1, -1);
                        _timer.Dispose();
                        _timer = null;
                    }
                }

                base.Finish();
            }

            /// <summary>
            /// Renders one frame. While transitioning it draws the sliding images, the watermark,
            /// one active caption and the active animation, then raises iFrame so the next Step may
            /// run. Outside the transition it draws the foreground once finished, otherwise the
            /// background.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // Pumps the window message queue when drawing on screen; skipped while
                        // recording.
                        if (!_recordingmode) Application.DoEvents();
                        if (_back != null)
                        {
                            // The background is taken from row _distance downward and placed at
                            // the top, so it moves up by _distance rows. Example: height 600 and
                            // distance 200 draw source rows 200 to 599 at 0 to 399, through the
                            // fading color matrix.
                            Rectangle srcBg = _clientRectangle;
                            srcBg.Y = _distance;
                            srcBg.Height = _clientRectangle.Height - _distance;
                            Rectangle destBg = srcBg;
                            destBg.Y = 0;

                            ImageAttributes attrBg = new ImageAttributes();
                            attrBg.SetColorMatrix(_cmBg);
                            // An exception from this draw is swallowed and the frame carries on
                            // with the foreground.
                            try
                            {
                                g.DrawImage(_back, destBg, srcBg.X, srcBg.Y,
                                    srcBg.Width, srcBg.Height,
                                    GraphicsUnit.Pixel, attrBg);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                            attrBg.Dispose();
                        }
                        // The foreground's top _distance rows fill the bottom of the frame, so it
                        // rises from below: with height 600 and distance 200 its rows 0 to 199
                        // land at 400 to 599. At distance 0 nothing of it shows.
                        Rectangle srcFg = _clientRectangle;
                        srcFg.Height = _distance;
                        Rectangle destFg = srcFg;
                        destFg.Y = _clientRectangle.Height - _distance;

                        if (_front != null)
                        {
                            try
                            {
                                g.DrawImage(_front, destFg, srcFg, GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                        }

                        // The evaluation watermark is drawn at the top left only when recording
                        // with the trial flag set, so it appears in recorded frames but not on
                        // screen.
                        if (_b_Trial && _recordingmode)
                        {
                            Font font = new Font("Arial", 20.0f);
                            SolidBrush drawBrush2 = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", font, drawBrush2, 0f, 0f);

                            drawBrush2.Dispose();
                            font.Dispose();
                        }

                        // Layout size for captions and animations: the given record size while
                        // recording, otherwise the visible clip bounds truncated to whole pixels.
                        int rw, rh;
                        if (_recordingmode)
                        {
                            rw = irectw;
                            rh = irecth;
                        }
                        else
                        {
                            rw = (int)(g.VisibleClipBounds.Width);
                            rh = (int)(g.VisibleClipBounds.Height);
                        }

                        // Only the first caption whose window contains the current second is
                        // drawn; the break ends the scan after it, so overlapping captions never
                        // stack.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 ttu = List_Text_Titles_This.ElementAt(i);
                            int i_current_time_in_seconds = istartcurrentms / 1000;
                            // A caption shows for the whole seconds of its window. For example,
                            // start 2 with duration 3 is visible while istartcurrentms is 2000
                            // to 4999, but not at second 5.
                            if (i_current_time_in_seconds >= ttu.i_start_in_seconds && i_current_time_in_seconds < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                            {
                                SolidBrush drawBrush2 = new SolidBrush(ttu.colorText);
                                Font fonts = new Font(ttu.fontName, (float)ttu.ifontSize);
                                SizeF textSize = g.MeasureString(ttu.stext, fonts);

                                int xposition = 0;
                                int yposition = 0;

                                int ioffsettoedge = 10;

                                // Positions follow the 0 to 8 table above, 10 pixels from the
                                // edge. Example: rw 800 and text width 200 give x 300 for the
                                // centered cases and 590 for cases 2 and 5, while case 8 puts the
                                // text flush with the right edge at 600. Any other value leaves
                                // the text at 0,0.
                                switch (ttu.iposoftext)
                                {
                                    case 0:
                                        xposition = yposition = ioffsettoedge;
                                        break;
                                    case 1:
                                        xposition = (int)((rw - textSize.Width) / 2);
                                        yposition = ioffsettoedge;
                                        break;
                                    case 2:
                                        xposition = (int)(((rw - textSize.Width)) - ioffsettoedge);
                                        yposition = ioffsettoedge;
                                        break;
                                    case 3:
                                        xposition = ioffsettoedge;
                                        yposition = (int)((rh - textSize.Height) / 2);
                                        break;
                                    case 4:
                                        xposition = (int)((rw - textSize.Width) / 2);
                                        yposition = (int)((rh - textSize.Height) / 2);
                                        break;
                                    case 5:
                                        xposition = (int)(((rw - textSize.Width)) - ioffsettoedge);
                                        yposition = (int)((rh - textSize.Height) / 2);
                                        break;
                                    case 6:
                                        xposition = ioffsettoedge;
                                        yposition = (int)((rh - textSize.Height)) - ioffsettoedge;
                                        break;
                                    case 7:
                                        xposition = (int)((rw - textSize.Width) / 2);
                                        yposition = (int)((rh - textSize.Height)) - ioffsettoedge;
                                        break;
                                    case 8:
                                        xposition = (int)(((rw - textSize.Width)));
                                        yposition = (int)((rh - textSize.Height)) - ioffsettoedge;
                                        break;


                                }
                                // The optional box behind the text has exactly the measured text
                                // size at the text position, drawn before the text so the text
                                // stays on top.
                                if (ttu.bPaintBG)
                                {
                                    Rectangle rectangle_Title = new Rectangle(xposition, yposition, (int)textSize.Width, (int)textSize.Height);

                                    SolidBrush drawBrushTextBG = new SolidBrush(ttu.colorTextBG);

                                    g.FillRectangle(drawBrushTextBG, rectangle_Title);
                                    drawBrushTextBG.Dispose();
                                }

                                g.DrawString(ttu.stext, fonts, drawBrush2, xposition, yposition);

                                fonts.Dispose();
                                drawBrush2.Dispose();

                                break;
                            }
                        }

                        for (int li = 0; li < List_Animation_Titles.Count; li++)
                        {
                            AnimationUnit3 au = List_Animation_Titles.ElementAt(li);
                            string sAppPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                            string sAnimateFilename = "";
                            switch (au.i_type)
                            {
                                case 0:
                                    sAnimateFilename = string.Format("{0}/animation-heart.png", sAppPath);
                                    break;
                                case 1:
                                    sAnimateFilename = string.Format("{0}/animation-gift.png", sAppPath);
                                    break;
                                case 2:
                                    sAnimateFilename = string.Format("{0}/animation-girlanda.png", sAppPath);
                                    break;
                                case 3:
                                    sAnimateFilename = string.Format("{0}/animation-balloon.png", sAppPath);
                                    break;

                            }
                            Image imageAnimation;
                            imageAnimation = Image.FromFile(sAnimateFilename);
                            imageAnimation.Dispose();
                        }

                        // Animation pass: the scan stops at the first unit not loaded for playing,
                        // and after the first unit whose window contains the current second has
                        // been drawn.
                        for (int li = 0; li < List_Animation_Titles.Count; li++)
                        {
                            AnimationUnit3 au = List_Animation_Titles.ElementAt(li);

                            if (!au.b_Loaded_For_Animation_to_Play) break;

                            int i_current_time_in_seconds = istartcurrentms / 1000;
                            if (i_current_time_in_seconds >= au.i_start_in_seconds && i_current_time_in_seconds < au.i_start_in_seconds + au.i_duration_in_seconds)
                            {
                                // Each image sways between -20 and 20 degrees, one degree per
                                // drawn frame. On overshoot the step is undone and the direction
                                // flips, so the end angle shows on two frames in a row: -19, -20,
                                // -20, -19.
                                for (int i = 0; i < au.List_Animation_Images.Count; i++)
                                {
                                    AnimationPNGUnit tempau = au.List_Animation_Images.ElementAt(i);

                                    if (tempau.b_angle_diminishing)
                                    {
                                        tempau.iangle--;
                                        if (tempau.iangle < -20)
                                        {
                                            tempau.iangle++;
                                            tempau.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        tempau.iangle++;
                                        if (tempau.iangle > 20)
                                        {
                                            tempau.iangle--;
                                            tempau.b_angle_diminishing = true;
                                        }
                                    }

                                    // The image returned by RotateImage2 for the current angle is
                                    // drawn and then disposed; tempau.imageAnimation itself is
                                    // kept for the next frame.
                                    Image newImage = RotateImage2(tempau.imageAnimation, tempau.iangle);

                                    // The vertical position counts up from the bottom of the
                                    // layout height: with rh 600 and fy 0 the image starts at y
                                    // 600, and since fy grows by f_y_step after each draw, it
                                    // rises by that much per frame.
                                    g.DrawImage(newImage, tempau.ix, rh - tempau.fy);
                                    newImage.Dispose();

                                    tempau.fy += tempau.f_y_step;
                                    tempau.iy++;

                                }
                                break;
                            }
                        }
                        // Only this transitioning branch counts frames; the finished and
                        // not-started branches below leave iFrame alone.
                        iFrame++;
                        return;
                    }
                    // Outside a transition the foreground is shown once finished, otherwise the
                    // background, both unscaled at the origin.
                    if (_finished)
                    {
                        g.DrawImage(_front, 0, 0);
                        return;
                    }
                    g.DrawImage(_back, 0, 0);
                }
            }
            /// <summary>
            /// Swaps in new images under the lock and re-sizes the client rectangle from the
            /// background, or from the foreground when the background is null; with both null
            /// reading _front.Width throws. RaiseChanged runs after the lock is released.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;

                    if (_back == null)
                    {
                        _clientRectangle = new Rectangle(
                            0, 0, _front.Width, _front.Height);
                    }
                    else
                    {
                        _clientRectangle = new Rectangle(
                            0, 0, _back.Width, _back.Height);
                    }
                }
                RaiseChanged();
            }

        } // class SlideUpTransition


        private partial class DissolveTransition : Transition
        {
            /// <summary>
            /// Area the dissolve works on, sized from the background when there is one; Step locks
            /// both bitmaps over exactly this rectangle.
            /// </summary>
            private Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
            /// <summary>
            /// Byte offsets of every pixel in shuffled order, 4 bytes apart for 32-bit pixels; the
            /// first _pixelsDissolved of them have already been copied.
            /// </summary>
            private List<int> _randomPixels;
            /// <summary>
            /// Pixel count of the client rectangle, width times height.
            /// </summary>
            private int _imageSize;
            /// <summary>
            /// How many shuffled offsets have been copied so far; it only grows, up to _imageSize.
            /// </summary>
            private int _pixelsDissolved;
            /// <summary>
            /// Working bitmap shown by Draw: it starts as the background and receives foreground
            /// pixels at random offsets on each step.
            /// </summary>
            private Bitmap _transition;
            private bool _b_Trial;
            private int _transitionTime;
            private int _stepTime;

            /// <summary>
            /// Step/Draw handshake counters: Step proceeds only when iFrame has reached iFrameNext,
            /// and Draw raises iFrame.
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// Show clock in milliseconds that times captions and animations.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Layout size for captions and animations while recording.
            /// </summary>
            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;

            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }

            /// <summary>
            /// Wraps the given values in a new unit and appends it; the image list is stored by
            /// reference, not copied.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity,
int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
            {
                AnimationUnit3 a = new AnimationUnit3();

                a.i_start_in_seconds = i_start;
                a.i_duration_in_seconds = i_duration;
                a.i_x_start_in_image = ixstart;
                a.i_x_end_in_image = ixend;
                a.i_type = i_type;
                a.i_quantity = i_quantity;
                a.i_size = i_size;
                a.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                a.List_Animation_Images = List_Animation_Images;

                List_Animation_Titles.AddLast(a);
            }

            // 0 - anchor x and letter top
            // 1 - anchor center of x and letter top
            // 2 - letter right and letter top
            // 3 - anchor y and letter left
            // 4 - anchor center both x and y
            // 5 - letter right and anchor y (center y)
            // 6 - anchor x and letter bottom
            // 7 - anchor center of x and letter bottom
            // 8 - letter right and letter bottom

            public void EmptyListTextTitles()
            {
                // Removes captions one at a time from the front until none remain; an empty list
                // is left as it is.
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }


            /// <summary>
            /// Builds a new caption unit from the given fields and appends it, so list order is
            /// insertion order, which decides which of several overlapping captions Draw shows.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext,
                string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 a = new TextTitleUnit3();

                a.i_start_in_seconds = i_start;
                a.i_duration_in_seconds = i_duration;
                a.stext = stext;
                a.bPaintBG = bPaintBG;
                a.colorText = colorText;
                a.iposoftext = ipostext;
                a.fontName = sfontName;
                a.ifontSize = ifontSize;
                a.i_x_start_in_image = ixstart;
                a.i_x_end_in_image = ixend;
                a.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(a);
            }


            /// <summary>
            /// Creates a new Dissolve transition with the given parameters
            /// </summary>
            /// <param name="fg">The foreground image or null</param>
            /// <param name="bg">The background image or null</param>
            /// <param name="transitionTime">The total time the transition should run in milliseconds</param>
            /// <param name="slideTime">The total time the slide transition side run in milliseconds</param>
            /// <param name="stepTime">The amount of time between each step in milliseconds</param>
            /// <param name="currentStep">The current step that should be run on the image</param>
            public DissolveTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime,
                int slideTime, int stepTime, int currentStep, bool m_b_trial,
                int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width,
                int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)

                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)

            {
                // Both images null is rejected because the size below comes from one of them.
                if (bg == null && fg == null)
                {
                    throw new ArgumentNullException(
                        "Either the foreground or background" +
                        " image must be non-null for fade transition", innerException: null);
                }

                // Without a background, _back becomes a new blank 32-bit ARGB bitmap of the
                // foreground size.
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(
                        0, 0, fg.Width, fg.Height);

                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height,
                        PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Same retry as the slide transition: it waits a second per failure while the
                    // bitmap is in use elsewhere, and any other error propagates.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(
                                0, 0, bg.Width, bg.Height);
                        }
                        catch (InvalidOperationException)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }

                // Example: a 1920 by 1080 background gives 2,073,600 pixels and as many offsets;
                // the list and its shuffle are built once, here.
                _imageSize = _clientRectangle.Width * _clientRectangle.Height;

                _pixelsDissolved = 0;

                _randomPixels = new List<int>(_imageSize);
                // Offset i*4 is where pixel i starts in a 32-bit bitmap whose rows are width*4
                // bytes, so the row-major index is the byte offset divided by 4.
                for (int i = 0; i < _imageSize; i++)
                    _randomPixels.Add(i * 4);
                // Each position is swapped with a randomly picked one. The three XORs swap the two
                // values without a temporary; the i != r test matters because XOR-swapping an
                // element with itself would set it to 0.
                for (int i = 0; i < _imageSize; i++)
                {
                    int r = Random.Next(_imageSize);
                    if (i != r)
                    {
                        _randomPixels[i] ^= _randomPixels[r];
                        _randomPixels[r] ^= _randomPixels[i];
                        _randomPixels[i] ^= _randomPixels[r];
                    }
                }

                // The working bitmap starts as a copy of the background; when Clone throws, as it
                // does with a null background, a blank bitmap of the client size is used.
                try
                {
                    _transition = (Bitmap)bg.Clone();
                }
                catch
                {
                    _transition = new Bitmap(_clientRectangle.Width, _clientRectangle.Height,
                        PixelFormat.Format32bppArgb);
                }

                _b_Trial = m_b_trial;

                _transitionTime = transitionTime;
                _stepTime = stepTime;

                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // Captions and animation units are copied in through AddLast and AddLastAnimation
                // in source order.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 ttu = List_Text_Titles.ElementAt(i);
                    AddLast(ttu.i_start_in_seconds, ttu.i_duration_in_seconds, ttu.stext, ttu.bPaintBG, ttu.colorText, ttu.iposoftext, ttu.fontName, ttu.ifontSize, ttu.i_x_start_in_image, ttu.i_x_end_in_image, ttu.colorTextBG);
                }
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 au = List_Animation_Titles_Orig.ElementAt(i);
                    AddLastAnimation(au.i_start_in_seconds, au.i_duration_in_seconds, au.i_x_start_in_image, au.i_x_end_in_image, au.i_type, au.i_quantity, au.i_size, au.b_Loaded_For_Animation_to_Play, au.List_Animation_Images);

                }

            }

            /// <summary>
            /// Timer callback with the same gating as the slide, but here Step runs before the
            /// clock advances. The clock still moves on ticks where Step returns early, and any
            /// exception is discarded.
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
                            if (_recordingmode) istartcurrentms += Properties.Settings.Default.fSpeedFactor;
                            else istartcurrentms += _stepTime;
                        }
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Creates the timer before base.Start: every millisecond in recording mode, otherwise
            /// every _stepTime milliseconds.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode) _timer = new System.Threading.Timer(Timer, this, 1, 1);
                    else _timer = new System.Threading.Timer(Timer, this, _stepTime, _stepTime);
                }

                base.Start();
            }


            /// <summary>
            /// Copies the next share of foreground pixels into _transition. It returns at once,
            /// without base.Step, until Draw has shown the previous frame.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame < iFrameNext) return;
                    iFrameNext++;

                    // On the step numbered transitionTime / stepTime the step is pushed past the
                    // full time, and the clamp below then copies every remaining pixel. stepTime
                    // must be nonzero here.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }
                    _currentStep += _stepTime;


                    // Target number of copied pixels, proportional to elapsed time and capped at
                    // the image size. The long cast keeps the product from overflowing int:
                    // 2,073,600 pixels times 2000 ms would. Example: 2,073,600 pixels at step 250
                    // of 1000 ms gives 518,400.
                    int pixelsToDissolve = Math.Min(_imageSize,
                        (int)((long)(_imageSize) * _currentStep /
                        _transitionTime));

                    // Both bitmaps are locked as 32-bit ARGB over the client rectangle, so _front
                    // must be at least as large as that rectangle.
                    BitmapData bdFront = _front.LockBits(_clientRectangle,
                        ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

                    BitmapData bdTransition = _transition.LockBits(_clientRectangle,
                        ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                    // Only offsets between the previous count and the new one are copied, each
                    // read from the foreground and written at the same offset, so no pixel is
                    // copied twice and the last step leaves every pixel taken from the foreground.
                    for (int i = _pixelsDissolved; i < pixelsToDissolve; i++)
                    {
                        Marshal.WriteInt32(bdTransition.Scan0, _randomPixels[i],
                            Marshal.ReadInt32(bdFront.Scan0, _randomPixels[i]));
                    }

                    // Bits are unlocked while the lock is still held, so Draw, which waits on
                    // _sync, never sees a locked bitmap.
                    _transition.UnlockBits(bdTransition);
                    _front.UnlockBits(bdFront);

                    // Remembering the count lets the next step continue where this one stopped.
                    _pixelsDissolved = pixelsToDissolve;
                }
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                base.Step();
            }

            /// <summary>
            /// Stops further ticks under the lock, then calls base.Finish; a second call skips the
            /// timer part.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        _timer.Change(-1, -1);
                        _timer.Dispose();
                        _timer = null;
                    }
                }

                base.Finish();
            }



            /// <summary>
            /// Renders one dissolve frame: the working bitmap, the watermark, one caption and the
            /// active animation, then raises iFrame. Outside the transition it shows the foreground
            /// once finished, otherwise the background.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode) Application.DoEvents();

                        // Layout size: the record size while recording, otherwise the visible clip
                        // bounds.
                        int rw, rh;
                        if (_recordingmode)
                        {
                            rw = irectw;
                            rh = irecth;
                        }
                        else
                        {
                            rw = (int)(g.VisibleClipBounds.Width);
                            rh = (int)(g.VisibleClipBounds.Height);
                        }
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 ttu = List_Text_Titles_This.ElementAt(i);
                            int i_current_time_in_seconds = istartcurrentms / 1000;
                            if (i_current_time_in_seconds >= ttu.i_start_in_seconds && i_current_time_in_seconds < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                            {
                                SolidBrush drawBrush2 = new SolidBrush(ttu.colorText);
                                Font fonts = new Font(ttu.fontName, (float)ttu.ifontSize);
                                SizeF textSize = g.MeasureString(ttu.stext, fonts);

                                int xposition = 0;
                                int yposition = 0;

                                int ioffsettoedge = 10;

                                switch (ttu.iposoftext)
                                {
                                    case 0:
                                        xposition = yposition = ioffsettoedge;
                                        break;
                                    case 1:
                                        xposition = (int)((rw - textSize.Width) / 2);
                                        yposition = ioffsettoedge;
                                        break;
                                    case 2:
                                        xposition = (int)(((rw - textSize.Width)) - ioffsettoedge);
                                        yposition = ioffsettoedge;
                                        break;
                                    case 3:
                                        xposition = ioffsettoedge;
                                        yposition = (int)((rh - textSize.Height) / 2);
                                        break;
                                    case 4:
                                        xposition = (int)((rw - textSize.Width) / 2);
                                        yposition = (int)((rh - textSize.Height) / 2);
                                        break;
                                    case 5:
                                        xposition = (int)(((rw - textSize.Width)) - ioffsettoedge);
                                        yposition = (int)((rh - textSize.Height) / 2);
                                        break;
                                    case 6:
                                        xposition = ioffsettoedge;
                                        yposition = (int)((rh - textSize.Height)) - ioffsettoedge;
                                        break;
                                    case 7:
                                        xposition = (int)((rw - textSize.Width) / 2);
                                        yposition = (int)((rh - textSize.Height)) - ioffsettoedge;
                                        break;
                                    case 8:
                                        xposition = (int)(((rw - textSize.Width)));
                                        yposition = (int)((rh - textSize.Height)) - ioffsettoedge;
                                        break;


                                }
                                if (ttu.bPaintBG)
                                {
                                    Rectangle rectangle_Title = new Rectangle(xposition, yposition, (int)textSize.Width, (int)textSize.Height);
                                    SolidBrush drawBrushTextBG = new SolidBrush(ttu.colorTextBG);

                                    g.FillRectangle(drawBrushTextBG, rectangle_Title);
                                    drawBrushTextBG.Dispose();
                                }

                                g.DrawString(ttu.stext, fonts, drawBrush2, xposition, yposition);
                                fonts.Dispose();
                                drawBrush2.Dispose();

                                break;
                            }
                        }

                        // The working bitmap is drawn 1:1 into the client rectangle at the origin;
                        // _back is drawn only when _transition is null. An exception from the draw
                        // is swallowed.
                        Rectangle DestRect2 = new Rectangle();
                        DestRect2 = _clientRectangle;

                        try
                        {
                            g.DrawImage((_transition ?? _back), DestRect2, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel);
                        }
                        catch
                        {
                            Thread.Sleep(0);
                        }

                        // The watermark appears only in recorded frames with the trial flag set.
                        if (_b_Trial && _recordingmode)
                        {
                            Font font = new Font("Arial", 20.0f);
                            SolidBrush drawBrush2 = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", font, drawBrush2, 0f, 0f);
                            drawBrush2.Dispose();
                            font.Dispose();
                        }




                        // Caption pass drawn over the dissolved image: only the first caption
                        // active in the current second is drawn, and the break ends the scan.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 ttu = List_Text_Titles_This.ElementAt(i);
                            int i_current_time_in_seconds = istartcurrentms / 1000;
                            if (i_current_time_in_seconds >= ttu.i_start_in_seconds && i_current_time_in_seconds < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                            {
                                SolidBrush drawBrush2 = new SolidBrush(ttu.colorText);

                                Font fonts = new Font(ttu.fontName, (float)ttu.ifontSize);

                                SizeF textSize = g.MeasureString(ttu.stext, fonts);

                                int xposition = 0;
                                int yposition = 0;

                                int ioffsettoedge = 10;

                                // Placement follows the 0 to 8 table with a 10-pixel edge offset;
                                // for example case 6 with rh 600 and text height 40 gives x 10 and
                                // y 550.
                                switch (ttu.iposoftext)
                                {
                                    case 0:
                                        xposition = yposition = ioffsettoedge;
                                        break;
                                    case 1:
                                        xposition = (int)((rw - textSize.Width) / 2);
                                        yposition = ioffsettoedge;
                                        break;
                                    case 2:
                                        xposition = (int)(((rw - textSize.Width)) - ioffsettoedge);
                                        yposition = ioffsettoedge;
                                        break;
                                    case 3:
                                        xposition = ioffsettoedge;
                                        yposition = (int)((rh - textSize.Height) / 2);
                                        break;
                                    case 4:
                                        xposition = (int)((rw - textSize.Width) / 2);
                                        yposition = (int)((rh - textSize.Height) / 2);
                                        break;
                                    case 5:
                                        xposition = (int)(((rw - textSize.Width)) - ioffsettoedge);
                                        yposition = (int)((rh - textSize.Height) / 2);
                                        break;
                                    case 6:
                                        xposition = ioffsettoedge;
                                        yposition = (int)((rh - textSize.Height)) - ioffsettoedge;
                                        break;
                                    case 7:
                                        xposition = (int)((rw - textSize.Width) / 2);
                                        yposition = (int)((rh - textSize.Height)) - ioffsettoedge;
                                        break;
                                    case 8:
                                        xposition = (int)(((rw - textSize.Width)));
                                        yposition = (int)((rh - textSize.Height)) - ioffsettoedge;
                                        break;


                                }

                                // The background box matches the measured text size and is filled
                                // before the text is drawn over it.
                                if (ttu.bPaintBG)
                                {
                                    Rectangle rectangle_Title = new Rectangle(xposition, yposition, (int)textSize.Width, (int)textSize.Height);
                                    SolidBrush drawBrushTextBG = new SolidBrush(ttu.colorTextBG);

                                    g.FillRectangle(drawBrushTextBG, rectangle_Title);
                                    drawBrushTextBG.Dispose();
                                }

                                g.DrawString(ttu.stext, fonts, drawBrush2, xposition, yposition);
                                fonts.Dispose();
                                drawBrush2.Dispose();

                                break;
                            }
                        }

                        for (int li = 0; li < List_Animation_Titles.Count; li++)
                        {
                            AnimationUnit3 au = List_Animation_Titles.ElementAt(li);
                            string sAppPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                            string sAnimateFilename = "";
                            switch (au.i_type)
                            {
                                case 0:
                                    sAnimateFilename = string.Format("{0}/animation-heart.png", sAppPath);
                                    break;
                                case 1:
                                    sAnimateFilename = string.Format("{0}/animation-gift.png", sAppPath);
                                    break;
                                case 2:
                                    sAnimateFilename = string.Format("{0}/animation-girlanda.png", sAppPath);
                                    break;
                                case 3:
                                    sAnimateFilename = string.Format("{0}/animation-balloon.png", sAppPath);
                                    break;

                            }
                            Image imageAnimation;
                            imageAnimation = Image.FromFile(sAnimateFilename);
                            imageAnimation.Dispose();
                        }

                        // Animation pass: stops at the first unit not loaded for playing, and
                        // after drawing the first unit whose window contains the current second.
                        for (int li = 0; li < List_Animation_Titles.Count; li++)
                        {
                            AnimationUnit3 au = List_Animation_Titles.ElementAt(li);

                            if (!au.b_Loaded_For_Animation_to_Play) break;

                            int i_current_time_in_seconds = istartcurrentms / 1000;
                            if (i_current_time_in_seconds >= au.i_start_in_seconds && i_current_time_in_seconds < au.i_start_in_seconds + au.i_duration_in_seconds)
                            {
                                // Each image sways one degree per drawn frame between -20 and 20,
                                // holding the end angle for two frames when it turns.
                                for (int i = 0; i < au.List_Animation_Images.Count; i++)
                                {
                                    AnimationPNGUnit tempau = au.List_Animation_Images.ElementAt(i);

                                    if (tempau.b_angle_diminishing)
                                    {
                                        tempau.iangle--;
                                        if (tempau.iangle < -20)
                                        {
                                            tempau.iangle++;
                                            tempau.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        tempau.iangle++;
                                        if (tempau.iangle > 20)
                                        {
                                            tempau.iangle--;
                                            tempau.b_angle_diminishing = true;
                                        }
                                    }

                                    // The rotated image from RotateImage2 is drawn and then
                                    // disposed; the source image stays for later frames.
                                    Image newImage = RotateImage2(tempau.imageAnimation, tempau.iangle);

                                    // The image sits fy above the bottom of the layout height and
                                    // rises by f_y_step each frame: rh 600, fy 10 and step 2 draw
                                    // at y 590, then 588.
                                    g.DrawImage(newImage, tempau.ix, rh - tempau.fy);
                                    newImage.Dispose();

                                    tempau.fy += tempau.f_y_step;
                                    tempau.iy++;

                                }
                                break;
                            }
                        }
                        // Counting the frame lets the next Step pass its handshake.
                        iFrame++;
                        return;
                    }
                    // Outside the transition, the foreground is drawn once finished, otherwise the
                    // background, both at the origin.
                    if (_finished)
                    {
                        g.DrawImage(_front, 0, 0);
                        return;
                    }
                    g.DrawImage(_back, 0, 0);
                }
            }

        } // class DissolveTransition

    }
}
