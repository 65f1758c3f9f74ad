/*
 * Nested transitions of ucTransitions that blend a back bitmap into a front bitmap over time,
 * while painting at most one timed caption and a set of rising, swaying PNG animation images on
 * top. The block wipe shows the whole cycle. Its constructor copies the caption and animation
 * settings and lays out a 4×4 grid. Start creates a System.Threading.Timer whose callback calls
 * Step and advances a millisecond clock; Step grows a reveal distance and fades the background's
 * alpha, and Draw paints the result. In the block wipe, Timer, Step, Draw, Start, Finish and
 * Resize all take the _sync lock, so stepping and painting never interleave. Draw increments
 * iFrame, and Step advances only once iFrame has caught up with iFrameNext, so progress moves at
 * most one step per painted frame.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Resources;


namespace TransitionsSample
{
    #region Transitions

    /// <summary>
    /// A control that can display images and transition between them using various types of
    /// transitions.
    /// same as ucDisplay with added functionallity in the drawing procedure and color enhancement
    /// </summary>
    public partial class ucTransitions : System.Windows.Forms.UserControl, System.ComponentModel.ICustomTypeDescriptor
    {
        #region SlideWipeVerticalTransition

        private partial class SlideWipeVerticalTransition : Transition
        {
            /// <summary>
            /// Paints one frame of the vertical wipe. The background is faded through _cmBg, then
            /// four strips of the front image are revealed. A caption and animation images go on
            /// top, and finally iFrame is counted up so the next Step may advance.
            /// </summary>
            public override void Draw(Graphics g)
            {
                // Draw holds the same lock that the timer thread takes around Step, so the
                // distance, fade and bitmaps it reads cannot change halfway through a frame.
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // The window message queue is pumped only during live playback; when
                        // recording, frames are drawn without processing other input.
                        if(_recordingmode ==false)
                        Application.DoEvents();

                        Rectangle clientRectangleSrc = _clientRectangle;
                        ImageAttributes imageAttr = null;
                        // The background is drawn through a color matrix whose Matrix33 entry
                        // scales alpha, so it becomes more transparent as the fade grows. With no
                        // background bitmap this layer is skipped.
                        if (_back != null)
                        {
                            imageAttr = new ImageAttributes();
                            imageAttr.SetColorMatrix(_cmBg);
                            try
                            {
                                // A drawing error on the background is swallowed and only yields
                                // the thread, so a failed layer leaves a gap in this frame instead
                                // of ending the paint.
                                g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, imageAttr);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }

                            imageAttr.Dispose();
                            
                        }

                        if (_front != null)
                        {
                            // Each of the four rectangles in _blackRectangle keeps its position
                            // and width but has its height cut to a quarter of _distance. The same
                            // area of the front bitmap is copied onto itself on screen, so the
                            // front image appears in place inside those strips.
                            for (int index = 0; index < 4; index++)
                            {
                                Rectangle rect = new Rectangle();
                                rect = _blackRectangle[index];
                                // The cast binds before the division, so this is integer division.
                                // For example, a _distance of 300 gives strips 75 pixels high, and
                                // 301 also gives 75.
                                rect.Height = (int) _distance/4;
                                try
                                {
                                    g.DrawImage(_front, rect, rect, GraphicsUnit.Pixel);
                                }
                                catch
                                {
                                    Thread.Sleep(0);
                                }
                            }
                        }

                        // The evaluation notice is painted in red at the top-left only when the
                        // trial flag is set and frames are being recorded; live playback never
                        // shows it.
                        if (_b_Trial && _recordingmode)
                        {
                            Font tfont = new Font("Arial", 20);
                            SolidBrush sbrush = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", tfont, sbrush, 0.0F, 0.0F);
                            sbrush.Dispose();
                            tfont.Dispose();
                        }
                       
                        
                        int iw;
                        int ih;

                        // Caption positions are computed against the recording size in recording
                        // mode and against the client rectangle otherwise, so captions land in the
                        // same relative place on the output frame.
                        if (_recordingmode)
                        {
                            iw = irectw;
                            ih = irecth;

                        }
                        else
                        {
                            iw = _clientRectangle.Width;
                            ih = _clientRectangle.Height;
                        }
                            //draw titles
                        int igg;
                        // Captions are scanned in list order, and the break after drawing means
                        // only the first caption whose time window covers the current second is
                        // shown in a frame.
                        for (igg= 0;igg < List_Text_Titles_This.Count;igg++)
                        {
                            
                            TextTitleUnit3 tt = List_Text_Titles_This.ElementAt(igg);
                            // Integer division truncates the clock to whole seconds; for example,
                            // 4999 ms counts as second 4, so a caption starting at 5 is not shown
                            // yet.
                            int icurrentsec = istartcurrentms / 1000;
                            if (icurrentsec >= tt.i_start_in_seconds & icurrentsec < tt.i_start_in_seconds + tt.i_duration_in_seconds)
                            {
                                SolidBrush sbrush = new SolidBrush(tt.colorText);
                                Font tfont = new Font(tt.fontName,tt.ifontSize);
                                SizeF tsizetsize = g.MeasureString(tt.stext, tfont);

                                int ix, iy;
                                ix = iy = 0;
                                int icoefind = 10;
                                // Positions 0 to 8 form a 3×3 grid read row by row from the
                                // top-left, with a 10-pixel margin. For example, with an 800×600
                                // area and a 200×40 text, position 4 gives (300, 280) and position
                                // 6 gives (10, 550). Any other value leaves the text at (0, 0).
                                switch (tt.iposoftext)
                                {
                                    case 0: ix = iy = icoefind;break;
                                    case 1: ix = (int) ((iw - tsizetsize.Width)/2);iy = icoefind;break;
                                    case 2: ix = (int) (iw - tsizetsize.Width) - icoefind;iy = icoefind;break;
                                    case 3: ix = icoefind;iy = (int) ((ih - tsizetsize.Height)/2);break;
                                    case 4: ix = (int) ((iw - tsizetsize.Width)/2);iy = (int) ((ih - tsizetsize.Height)/2);break;
                                    case 5: ix = (int) (iw - tsizetsize.Width) - icoefind;iy = (int) ((ih - tsizetsize.Height)/2);break;
                                    case 6: ix = icoefind;iy = (int) (ih - tsizetsize.Height) - icoefind;break;
                                    case 7: ix = (int) ((iw - tsizetsize.Width)/2);iy = (int) (ih - tsizetsize.Height) - icoefind;break;
                                    case 8: ix = (int) (iw - tsizetsize.Width);iy = (int) (ih - tsizetsize.Height) - icoefind;break;
                                }

                                // The optional background box uses the measured text size at the
                                // same origin, so it sits exactly under the string drawn next.
                                if (tt.bPaintBG)
                                {
                                    Rectangle rc = new Rectangle(ix, iy, (int)tsizetsize.Width, (int)tsizetsize.Height);
                                    SolidBrush sb = new SolidBrush(tt.colorTextBG);
                                    g.FillRectangle(sb, rc);
                                    sb.Dispose();
                                }
                                  g.DrawString(tt.stext, tfont, sbrush, ix, iy);
                                
                                tfont.Dispose();
                                sbrush.Dispose();
                                // Stops after the first matching caption, so overlapping captions
                                // never stack.
                                break;
                            }
                        }
                        //draw animation
                        //to make first paint of animation
                        for (igg = 0; igg < List_Animation_Titles.Count; igg++)
                        {


                            // This first pass maps each animation type 0 to 3 to a PNG beside the
                            // executable and opens it. The image is disposed at once, so this loop
                            // leaves nothing behind for the drawing loop that follows.
                            AnimationUnit3 tt = List_Animation_Titles.ElementAt(igg);
                            string sPath = Path.GetDirectoryName(Application.ExecutablePath);
                            string sFile = "";
                            switch (tt.i_type)
                            {
                                case 0: sFile = string.Format("{0}/animation-heart.png", sPath);
                                    break;
                                case 1: sFile = string.Format("{0}/animation-gift.png", sPath);
                                    break;
                                case 2: sFile = string.Format("{0}/animation-girlanda.png", sPath);
                                    break;
                                case 3: sFile = string.Format("{0}/animation-balloon.png", sPath);
                                    break;
                            }

                            // Image.FromFile keeps the file open until the image is disposed, so
                            // disposing right away releases the file again.
                            Image imageAnimation = Image.FromFile(sFile);
                            imageAnimation.Dispose();

                        }
                        for (igg = 0; igg < List_Animation_Titles.Count; igg++)
                        {
                            AnimationUnit3 tt = List_Animation_Titles.ElementAt(igg);
                            // The break ends the whole scan at the first unit not marked as
                            // loaded, so units later in the list are not drawn in this frame even
                            // if they are loaded.
                            if (tt.b_Loaded_For_Animation_to_Play == false)
                            {
                                break; //do not display if no animation
                            }
                            int icurrentsec = istartcurrentms / 1000;
                            // The start second counts and the end second does not, just as for
                            // captions.
                            if (icurrentsec >= tt.i_start_in_seconds & icurrentsec < tt.i_start_in_seconds + tt.i_duration_in_seconds)
                            {

                                for (int index = 0;index < tt.List_Animation_Images.Count;index++)
                                {
                                    // Each image's angle swings between -20 and 20 by one degree
                                    // per frame. When a move would leave that range it is undone
                                    // and the direction flips, so the end value is drawn twice.
                                    // For example, going up: 19, 20, 20 (21 undone, now going
                                    // down), 19.
                                    AnimationPNGUnit tu = tt.List_Animation_Images.ElementAt(index);
                                    //change angle
                                    if (tu.b_angle_diminishing)
                                    {
                                        tu.iangle--;
                                        if (tu.iangle < -20)
                                        {
                                            tu.iangle++;
                                            tu.b_angle_diminishing = false;

                                        }
                                    }
                                    else
                                    {
                                        tu.iangle++;
                                        if (tu.iangle > 20)
                                        {
                                            tu.iangle--;
                                            tu.b_angle_diminishing = true;

                                        }
                                    }
                                    
                                    // The rotated copy is made fresh for this frame and disposed
                                    // right after it is drawn; only the source image in tu is
                                    // kept.
                                    Image tmp = RotateImage2(tu.imageAnimation,tu.iangle);
                                    // The y coordinate ih − fy places the image fy pixels above
                                    // the bottom edge of the drawing area, at the unit's fixed x.
                                    g.DrawImage(tmp, tu.ix, ih - tu.fy);
                                    tmp.Dispose();

                                    // After drawing, fy advances by the unit's step and iy by one.
                                    // The next frame therefore draws the image f_y_step pixels
                                    // higher when the step is positive.
                                    tu.fy = tu.fy + tu.f_y_step;
                                    tu.iy++;
                                }

                                // Only the first unit whose time window is active is animated in a
                                // frame.
                                break;
                            }
                            
                        }

                        // Counting the painted frame here is what lets the next Step pass its
                        // iFrame < iFrameNext check.
                        iFrame++;

                    }
                    else if (_finished)
                    {
                        // Once the transition has finished, only the front bitmap is shown,
                        // unscaled at the origin.
                        g.DrawImage(_front, 0, 0);
                    }
                    else
                    {
                        // Before the transition starts, only the back bitmap is shown.
                        g.DrawImage(_back, 0, 0);
                    }
                }
            }

            /// <summary>
            /// Swaps in new bitmaps, for example after the control changes size. The client
            /// rectangle is taken from the back bitmap when there is one, and otherwise from the
            /// front.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;

                    if (_back != null)
                        _clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
                    else
                        _clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
                }

                // The change notification is raised after the lock is released, so handlers that
                // repaint can take _sync themselves.
                this.RaiseChanged();
            }
        }

        #endregion

        #region SlideWipeByBlock



        #region SlideWipeByBlockTransition

        /// <summary>
        /// Block wipe: the picture is cut into a 4×4 grid. In cells whose column plus row is even,
        /// the front image grows downward from the cell's top; in cells where it is odd, it grows
        /// upward from the bottom. The background fades out at the same time.
        /// </summary>
        private class SlideWipeByBlockTransition : Transition
        {
            /// <summary>
            /// Height in pixels of the revealed part of each grid cell, recomputed by Step and
            /// reset to 0 by Start.
            /// </summary>
            private int _distance;
            private Rectangle _clientRectangle;
            /// <summary>
            /// The grid cells indexed [column, row], filled in by the constructor from the client
            /// rectangle.
            /// </summary>
            private Rectangle[,] _blackRectangle = new Rectangle[4, 4];

            /// <summary>
            /// The step timer, created by Start and stopped and released by Finish.
            /// </summary>
            System.Threading.Timer _timer;

            /// <summary>
            /// Identity color matrix whose Matrix33 (alpha scale) Step lowers from 1 toward 0 to
            /// fade out the background.
            /// </summary>
            ColorMatrix _cmBg = new ColorMatrix();

            /// <summary>
            /// Fraction of the transition done, clamped to at most 1.
            /// </summary>
            float _fade;

            bool _b_Trial;

            /// <summary>
            /// Total length and tick length in milliseconds; Step uses them to derive the distance
            /// and fade.
            /// </summary>
            int _transitionTime;
            int _stepTime;
            /// <summary>
            /// iFrame counts painted frames and iFrameNext counts steps taken plus one. Step runs
            /// only when iFrame has reached iFrameNext, tying progress to painting.
            /// </summary>
            int iFrame;
            int iFrameNext;
            /// <summary>
            /// Playback clock in milliseconds, used to choose which caption and animation are
            /// active; Timer advances it on every tick.
            /// </summary>
            int istartcurrentms;

            /// <summary>
            /// Frame size used for caption layout while recording.
            /// </summary>
            int irectw, irecth;
            int i_play_width2;
            int i_play_height2;

            /// <summary>
            /// The transition's own copy of the caption settings, filled by the constructor through
            /// AddLast.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// The animation units; each one shares the image list object passed to
            /// AddLastAnimation.
            /// </summary>
            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();
            /// <summary>
            /// Removes all animation units; Draw then draws no animation.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }
            /// <summary>
            /// Appends an animation unit built from the arguments. The image list is stored by
            /// reference, not copied, so the images and their per-frame state are shared with
            /// whoever passed the list in.
            /// </summary>
            public void AddLastAnimation(int i_start,int i_duration,int ixstart,int ixend,int i_type,int i_quantity,int i_size,bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
            {
                AnimationUnit3 tu = new AnimationUnit3();
                tu.i_start_in_seconds = i_start;
                tu.i_duration_in_seconds = i_duration;
                tu.i_x_start_in_image = ixstart;
                tu.i_x_end_in_image = ixend;
                tu.i_type = i_type;
                tu.i_quantity = i_quantity;
                tu.i_size = i_size;
                tu.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                tu.List_Animation_Images = List_Animation_Images;
                List_Animation_Titles.AddLast(tu);

            }

            /// <summary>
            /// Removes the captions one at a time from the front until the list is empty.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }

            /// <summary>
            /// Appends a new caption unit built from the given values; Draw checks captions in the
            /// order they were added.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 tu = new TextTitleUnit3();
                tu.i_start_in_seconds = i_start;
                tu.i_duration_in_seconds = i_duration;
                tu.stext = stext;
                tu.bPaintBG = bPaintBG;
                tu.colorText = colorText;
                tu.iposoftext = ipostext;
                tu.fontName = sfontName;
                tu.ifontSize = ifontSize;
                tu.i_x_start_in_image = ixstart;
                tu.i_x_end_in_image = ixend;
                tu.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(tu);
            }

            /// <summary>
            /// Fixes the drawing area from the background, or from the foreground when there is no
            /// background. It then builds the grid, stores timing and sizes, and copies the caption
            /// and animation settings.
            /// </summary>
            public SlideWipeByBlockTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig) :
                base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {

                // At least one bitmap is needed to size the drawing area; with neither,
                // construction fails.
                if (bg == null && fg == null)
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);

                // Without a background, a blank 32-bit ARGB bitmap of the foreground's size stands
                // in, so Draw always has a back layer to fade.
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Reading the background size is retried once a second while the bitmap is in
                    // use elsewhere; any other error propagates out of the constructor.
                    while (true)
                    try
                    {
                        _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        break;
                    }
                    catch (InvalidOperationException)
                    {
                        Thread.Sleep(1000);
                    }
                }

                // Cell size is a quarter of each side, rounded down. For example, an 800×600 area
                // gives 200×150 cells, and cell [1, 2] starts at X 200, Y 300.
                int iheightltr = _clientRectangle.Height / 4;
                int iwidthltr = _clientRectangle.Width / 4;
                int ii, ij;
                int iy = 0;
                int ix = 0;

                for (ii = 0; ii < 4; ii++)
                {
                    for (ij = 0; ij < 4; ij++)
                    {
                        // The inner loop walks down one column, adding a cell height to Y each
                        // time; the outer loop then moves X one cell width to the right and resets
                        // Y to 0.
                        _blackRectangle[ii, ij].Y = iy;
                        _blackRectangle[ii, ij].Height = iheightltr;
                        _blackRectangle[ii, ij].X = ix;
                        _blackRectangle[ii, ij].Width = iwidthltr;
                        iy += iheightltr;
                        

                    }
                    ix += iwidthltr;
                    iy = 0;
                }

                // A new ColorMatrix is the identity, so until Start and Step change Matrix33 the
                // background draws fully opaque.
                _cmBg = new ColorMatrix();
                _b_Trial = m_b_trial;

                _transitionTime = transitionTime;
                _stepTime = stepTime;

                // Starting iFrame at 0 and iFrameNext at 1 makes the first Step wait until Draw
                // has painted once.
                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;

                irectw = recw;
                irecth = rech;

                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                //Titulos
                EmptyListTextTitles(); 
                // Each caption is rebuilt as a new unit here, so the transition holds its own
                // caption objects. ElementAt walks the linked list from its head on every call.
                TextTitleUnit3 tu;
                for (int index = 0; index < List_Text_Titles.Count; index++)
                {
                    tu = List_Text_Titles.ElementAt(index);
                    AddLast(tu.i_start_in_seconds, tu.i_duration_in_seconds, tu.stext, tu.bPaintBG, tu.colorText, tu.iposoftext, tu.fontName, tu.ifontSize, tu.i_x_start_in_image, tu.i_x_end_in_image, tu.colorTextBG);

                }
                //animation
                AnimationUnit3 tu2;
                // Animation settings are copied into new units, but each one keeps a reference to
                // the original's image list.
                for (int index = 0; index < List_Animation_Titles_Orig.Count;index++)
                {
                    tu2 = List_Animation_Titles_Orig.ElementAt(index);
                    AddLastAnimation(tu2.i_start_in_seconds,tu2.i_duration_in_seconds,tu2.i_x_start_in_image,tu2.i_x_end_in_image,tu2.i_type,tu2.i_quantity,tu2.i_size,tu2.b_Loaded_For_Animation_to_Play,tu2.List_Animation_Images);
                }


            }

            /// <summary>
            /// Called by the system timer at regular intervals.
            /// </summary>
            private void Timer(object state)
            {
                // Every exception in the tick is swallowed; one escaping a thread-pool timer
                // callback would otherwise end the process.
                try
                {
                    lock (_sync)
                    {
                        // Ticks do nothing while the transition is not running, is finished or is
                        // paused, so neither the step nor the clock advances then.
                        if (_transitioning && !_finished && !_paused)
                        {
                            // Step takes _sync again; the lock is reentrant, so calling it while
                            // already holding the lock does not block.
                            Step();
                            // The clock moves forward on every tick, even when Step returned early
                            // because no new frame had been painted yet. In recording mode it
                            // moves by the speed-factor setting; otherwise it moves by the step
                            // time.
                            if (_recordingmode)
                            istartcurrentms = istartcurrentms + TransitionsSample.Properties.Settings.Default.fSpeedFactor;
                            else
                            istartcurrentms = istartcurrentms + _stepTime;

                            
                        }
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Starts the transition by starting the timer that runs as well as calculating
            /// the rectangle that represents the client area.
            /// </summary>
            public override void Start()
            {
                // Creates the timer and resets the reveal to nothing and the background to full
                // opacity, then lets the base class mark the transition as started.
                lock (_sync)
                {
                    // In recording mode the timer fires every millisecond; the frame check in Step
                    // still holds progress to one step per painted frame.
                    if (_recordingmode)
                    {
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1, 1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    }
                    _distance = 0;
                    // Alpha scale 1 shows the background fully opaque at the start.
                    _cmBg.Matrix33 = 1.0f;


                }

                // Called after the lock is released, so the base class runs its own start logic
                // outside _sync.
                base.Start();
            }

            /// <summary>
            /// Advances the transition by one step. It moves the step counter, then derives the
            /// reveal height and background alpha from the share of the transition time that has
            /// passed.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // Returns early when no frame has been painted since the last step. For
                    // example, right after Start a tick returns here; after the first Draw iFrame
                    // is 1, the step runs and iFrameNext becomes 2.
                    if (iFrame < iFrameNext)
                        return;
                    iFrameNext++;

                    // When the step count reaches transitionTime / stepTime (integer division),
                    // the counter jumps to the full time. For example, 2000 ms with 40 ms steps
                    // triggers at step 50, leaving _currentStep at 2040 after the addition below.
                    if ((_transitionTime /_stepTime) == iFrameNext)
                    {
                        _currentStep = _transitionTime;
                    }

                    _currentStep = _currentStep + _stepTime;

                    // The reveal height is a cell height scaled by elapsed over total time and
                    // capped at the client width. For example, a 600-pixel-high area has 150-pixel
                    // cells, and at 1000 of 2000 ms this gives 150 × 1000 / 2000 = 75 pixels.
                    _distance = Math.Min((_clientRectangle.Height /4)*_currentStep/_transitionTime ,_clientRectangle.Width);

                    // The fade is capped at 1, so once the step counter reaches or passes the
                    // transition time the background alpha is 0. For example, 500 of 2000 ms gives
                    // a fade of 0.25 and an alpha of 0.75.
                    _fade = Math.Min(1.0f, (float)_currentStep / (float)_transitionTime);

                    _cmBg.Matrix33 = 1.0f - _fade;

                }

                // When the pause-after-first-step flag is set, it is consumed on this step and the
                // transition pauses, so later ticks stop stepping until the pause is cleared.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }

                // The base class's step logic runs after the lock is released.
                base.Step();
            }

            /// <summary>
            /// Finishes the transition by stopping the timer.
            /// </summary>
            public override void Finish()
            {
                // Stops and disposes the timer under the lock and clears the field, so a second
                // call skips this part; the base class then finishes the transition.
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        _timer.Change(Timeout.Infinite, Timeout.Infinite); // stops the timer
                        _timer.Dispose();
                        _timer = null;
                    }
                }

                base.Finish();
            }

            /// <summary>
            /// Draws the current frame of the transition.
            /// </summary>
            /// <param name="g">Graphics object to use to draw on.</param>
            public override void Draw(Graphics g)
            {
                // Same layering as the vertical wipe: faded background, the revealed front cells,
                // the evaluation notice, one caption and one animation unit, then the frame count
                // that lets Step continue.
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if(_recordingmode==false)
                        {
                            Application.DoEvents();
                        }
                        Rectangle clientRectangleSrc = _clientRectangle;
                        ImageAttributes imageAttr = null;
                        // The background is drawn with alpha scaled by _cmBg, so it fades as Step
                        // lowers Matrix33.
                        if (_back != null)
                        {
                            imageAttr = new ImageAttributes();
                            imageAttr.SetColorMatrix(_cmBg);
                            try
                            {
                                g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, imageAttr);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }

                            imageAttr.Dispose();
                            
                        }

                        if (_front != null)
                        {
                            // Pass 1: cells with an even column and an even row show the front
                            // image from their top edge down to _distance.
                            for (int index1 = 0; index1 < 4; index1 = index1 + 2)
                            {
                                for (int index2 = 0; index2 < 4; index2 = index2 + 2)
                                {
                                    Rectangle rect = new Rectangle();
                                    rect = _blackRectangle[index1,index2];
                                    rect.Height = _distance;
                                    try
                                    {
                                        g.DrawImage(_front, rect, rect, GraphicsUnit.Pixel);
                                    }
                                    catch
                                    {
                                        Thread.Sleep(0);
                                    }

                                }
                            }
                            // Pass 2: with a start of 1, a step of 2 and a limit of 5, these loops
                            // visit columns and rows 1 and 3. Cells with both odd also grow from
                            // the top, which completes the downward half of the checkerboard.
                            for (int index1 = 1; index1 < 5; index1 = index1 + 2)
                            {
                                for (int index2 = 1; index2 < 5; index2 = index2 + 2)
                                {
                                    Rectangle rect = new Rectangle();
                                    rect = _blackRectangle[index1, index2];
                                    rect.Height = _distance;
                                    try
                                    {
                                        g.DrawImage(_front, rect, rect, GraphicsUnit.Pixel);
                                    }
                                    catch
                                    {
                                        Thread.Sleep(0);
                                    }

                                }
                            }
                            // Pass 3: odd columns and even rows are revealed upward from the
                            // cell's bottom edge.
                            for (int index1 = 1; index1 < 5; index1 = index1 + 2)
                            {
                                for (int index2 = 0; index2 < 4; index2 = index2 + 2)
                                {
                                    Rectangle rect = new Rectangle();
                                    rect = _blackRectangle[index1, index2];
                                    // The strip is anchored to the cell's bottom. For example,
                                    // cell [1, 0] at Y 0 with height 150 and a distance of 75
                                    // gives a strip from Y 75 that is 75 high.
                                    rect.Y = _blackRectangle[index1, index2].Y + _blackRectangle[index1, index2].Height - _distance;
                                    rect.Height = _distance;
                                    try
                                    {
                                        g.DrawImage(_front, rect, rect, GraphicsUnit.Pixel);
                                    }
                                    catch
                                    {
                                        Thread.Sleep(0);
                                    }

                                }
                            }
                            // Pass 4: even columns and odd rows are also revealed upward,
                            // finishing the cells whose column plus row is odd.
                            for (int index1 = 0; index1 < 4; index1 = index1 + 2)
                            {
                                for (int index2 = 1; index2 < 5; index2 = index2 + 2)
                                {
                                    Rectangle rect = new Rectangle();
                                    rect = _blackRectangle[index1, index2];
                                    rect.Y = _blackRectangle[index1, index2].Y+ _blackRectangle[index1, index2].Height - _distance ;
                                    rect.Height = _distance;
                                    try
                                    {
                                        g.DrawImage(_front, rect, rect, GraphicsUnit.Pixel);
                                    }
                                    catch
                                    {
                                        Thread.Sleep(0);
                                    }

                                }
                            }
                        }

                        // The red evaluation notice is added only while recording with the trial
                        // flag set.
                        if (_b_Trial && _recordingmode)
                        {
                            Font tfont = new Font("Arial", 20);
                            SolidBrush sbrush = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", tfont, sbrush, 0.0F, 0.0F);
                            sbrush.Dispose();
                            tfont.Dispose();

                        }
                      
                        
                        int iw;
                        int ih;

                        if (_recordingmode)
                        {
                            iw = irectw;
                            ih = irecth;

                        }
                        else
                        {
                            // In live playback the layout area is the visible clip bounds of the
                            // Graphics object instead of the client rectangle.
                            iw = (int) g.VisibleClipBounds.Width;
                            ih = (int)g.VisibleClipBounds.Height;
                        }
                            //draw titles
                        int igg;
                        // Only the first caption whose window covers the current whole second is
                        // drawn.
                        for (igg= 0;igg < List_Text_Titles_This.Count;igg++)
                        {
                            
                            TextTitleUnit3 tt = List_Text_Titles_This.ElementAt(igg);
                            int icurrentsec = istartcurrentms / 1000;
                            // Times are whole seconds; the start counts and the end does not. A
                            // start of 2 and a duration of 3 show the caption while the clock
                            // reads 2000–4999 ms.
                            if (icurrentsec >= tt.i_start_in_seconds & icurrentsec < tt.i_start_in_seconds + tt.i_duration_in_seconds)
                            {
                                SolidBrush sbrush = new SolidBrush(tt.colorText);
                                Font tfont = new Font(tt.fontName,tt.ifontSize);
                                SizeF tsizetsize = g.MeasureString(tt.stext, tfont);

                                int ix, iy;
                                ix = iy = 0;
                                int icoefind = 10;
                                // Positions 0 to 8 are a 3×3 grid from the top-left with a
                                // 10-pixel margin. For example, in an 800×600 area a 200×40 text
                                // at position 1 lands at (300, 10) and at position 5 at (590,
                                // 280).
                                switch (tt.iposoftext)
                                {
                                    case 0: ix = iy = icoefind;break;
                                    case 1: ix = (int) ((iw - tsizetsize.Width)/2);iy = icoefind;break;
                                    case 2: ix = (int) (iw - tsizetsize.Width) - icoefind;iy = icoefind;break;
                                    case 3: ix = icoefind;iy = (int) ((ih - tsizetsize.Height)/2);break;
                                    case 4: ix = (int) ((iw - tsizetsize.Width)/2);iy = (int) ((ih - tsizetsize.Height)/2);break;
                                    case 5: ix = (int) (iw - tsizetsize.Width) - icoefind;iy = (int) ((ih - tsizetsize.Height)/2);break;
                                    case 6: ix = icoefind;iy = (int) (ih - tsizetsize.Height) - icoefind;break;
                                    case 7: ix = (int) ((iw - tsizetsize.Width)/2);iy = (int) (ih - tsizetsize.Height) - icoefind;break;
                                    case 8: ix = (int) (iw - tsizetsize.Width);iy = (int) (ih - tsizetsize.Height) - icoefind;break;
                                }

                                if (tt.bPaintBG)
                                {
                                    Rectangle rc = new Rectangle(ix, iy, (int)tsizetsize.Width, (int)tsizetsize.Height);
                                    SolidBrush sb = new SolidBrush(tt.colorTextBG);
                                    g.FillRectangle(sb, rc);
                                    sb.Dispose();
                                }
                                  g.DrawString(tt.stext, tfont, sbrush, ix, iy);
                                
                                tfont.Dispose();
                                sbrush.Dispose();
                                // Ends the caption scan once one has been drawn.
                                break;
                            }
                        }
                        //draw animation
                        //to make first paint of animation
                        for (igg = 0; igg < List_Animation_Titles.Count; igg++)
                        {


                            // Opens and at once disposes the PNG matching each animation type 0 to
                            // 3 from the executable's folder; nothing from these loads is kept.
                            AnimationUnit3 tt = List_Animation_Titles.ElementAt(igg);
                            string sPath = Path.GetDirectoryName(Application.ExecutablePath);
                            string sFile = "";
                            switch (tt.i_type)
                            {
                                case 0: sFile = string.Format("{0}/animation-heart.png", sPath);
                                    break;
                                case 1: sFile = string.Format("{0}/animation-gift.png", sPath);
                                    break;
                                case 2: sFile = string.Format("{0}/animation-girlanda.png", sPath);
                                    break;
                                case 3: sFile = string.Format("{0}/animation-balloon.png", sPath);
                                    break;
                            }

                            Image imageAnimation = Image.FromFile(sFile);
                            imageAnimation.Dispose();

                        }
                        for (igg = 0; igg < List_Animation_Titles.Count; igg++)
                        {
                            AnimationUnit3 tt = List_Animation_Titles.ElementAt(igg);
                            // The scan stops at the first unit not marked as loaded, so no later
                            // unit is drawn in this frame.
                            if (tt.b_Loaded_For_Animation_to_Play == false)
                            {
                                break; //do not display if no animation
                            }
                            int icurrentsec = istartcurrentms / 1000;
                            if (icurrentsec >= tt.i_start_in_seconds & icurrentsec < tt.i_start_in_seconds + tt.i_duration_in_seconds)
                            {

                                for (int index = 0;index < tt.List_Animation_Images.Count;index++)
                                {
                                    // The angle swings between -20 and 20 one degree per frame,
                                    // repeating each end value once as the direction flips.
                                    AnimationPNGUnit tu = tt.List_Animation_Images.ElementAt(index);
                                    //change angle
                                    if (tu.b_angle_diminishing)
                                    {
                                        tu.iangle--;
                                        if (tu.iangle < -20)
                                        {
                                            tu.iangle++;
                                            tu.b_angle_diminishing = false;

                                        }
                                    }
                                    else
                                    {
                                        tu.iangle++;
                                        if (tu.iangle > 20)
                                        {
                                            tu.iangle--;
                                            tu.b_angle_diminishing = true;

                                        }
                                    }
                                    
                                    Image tmp = RotateImage2(tu.imageAnimation,tu.iangle);
                                    // Each image is rotated into a temporary copy and drawn fy
                                    // pixels above the bottom edge, then the copy is disposed.
                                    g.DrawImage(tmp, tu.ix, ih - tu.fy);
                                    tmp.Dispose();

                                    // After drawing, fy advances by the unit's step and iy by one.
                                    tu.fy = tu.fy + tu.f_y_step;
                                    tu.iy++;
                                }

                                // Only the first active unit is animated per frame.
                                break;
                            }
                            
                        }

                        // Counts this painted frame so the next Step may advance.
                        iFrame++;

                    }
                    else if (_finished)
                    {
                        // After the transition the front bitmap alone is drawn at the origin.
                        g.DrawImage(_front, 0, 0);
                    }
                    else
                    {
                        // Before the transition starts the back bitmap alone is drawn.
                        g.DrawImage(_back, 0, 0);
                    }
                }
            }

            /// <summary>
            /// Replaces both bitmaps under the lock and resizes the drawing area from the
            /// background, or from the foreground when there is none. The change is announced after
            /// the lock is released.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;
                    
                    if (_back != null)
                        _clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
                    else
                        _clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
                }

                this.RaiseChanged();
            }

        }

        #endregion

        #endregion
        #region SlideWipeRotationClockwise

        #region SlideWipeRotationClockwiseTransition

        private partial class SlideWipeRotationClockwiseTransition : Transition
        {
            /// <summary>
            /// Timing, fade, caption and animation fields for the clockwise rotation wipe follow
            /// the same layout as in the block wipe.
            /// </summary>
            private int _distance;
            private Rectangle _clientRectangle;

            System.Threading.Timer _timer;

            ColorMatrix _cmBg = new ColorMatrix();

            float _fade;

            bool _b_Trial;

            int _transitionTime;
            int _stepTime;
            int iFrame;
            int iFrameNext;
            /// <summary>
            /// Rotation angle in degrees: dangle is the current value and danglestep the increment
            /// per step.
            /// </summary>
            double dangle;
            double danglestep;

            /// <summary>
            /// Playback clock in milliseconds that Timer advances on every tick.
            /// </summary>
            int istartcurrentms;

            int irectw, irecth;
            int i_play_width2;
            int i_play_height2;

            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();
            /// <summary>
            /// Removes all animation units.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }
            /// <summary>
            /// Appends an animation unit; the image list object is shared with the caller, not
            /// copied.
            /// </summary>
            public void AddLastAnimation(int i_start,int i_duration,int ixstart,int ixend,int i_type,int i_quantity,int i_size,bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
            {
                AnimationUnit3 tu = new AnimationUnit3();
                tu.i_start_in_seconds = i_start;
                tu.i_duration_in_seconds = i_duration;
                tu.i_x_start_in_image = ixstart;
                tu.i_x_end_in_image = ixend;
                tu.i_type = i_type;
                tu.i_quantity = i_quantity;
                tu.i_size = i_size;
                tu.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                tu.List_Animation_Images = List_Animation_Images;
                List_Animation_Titles.AddLast(tu);

            }

            /// <summary>
            /// Empties the caption list from the front.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }

            /// <summary>
            /// Appends a caption unit built from the given values.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 tu = new TextTitleUnit3();
                tu.i_start_in_seconds = i_start;
                tu.i_duration_in_seconds = i_duration;
                tu.stext = stext;
                tu.bPaintBG = bPaintBG;
                tu.colorText = colorText;
                tu.iposoftext = ipostext;
                tu.fontName = sfontName;
                tu.ifontSize = ifontSize;
                tu.i_x_start_in_image = ixstart;
                tu.i_x_end_in_image = ixend;
                tu.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(tu);
            }

            /// <summary>
            /// Sizes the drawing area from the background, or from the foreground when there is
            /// none. It then copies captions and animations, stores timing and works out the
            /// per-step rotation angle.
            /// </summary>
            public SlideWipeRotationClockwiseTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig) :
                base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {

                // Construction fails when neither bitmap is given.
                if (bg == null && fg == null)
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);

                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    // A blank ARGB bitmap of the foreground's size stands in for a missing
                    // background.
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Reading the background size is retried once a second while it throws
                    // InvalidOperationException; any other exception propagates.
                    while (true)
                    try
                    {
                        _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        break;
                    }
                    catch (InvalidOperationException)
                    {
                        Thread.Sleep(1000);
                    }
                }


                _cmBg = new ColorMatrix();
                _b_Trial = m_b_trial;

                _transitionTime = transitionTime;
                _stepTime = stepTime;

                // iFrame 0 and iFrameNext 1 start the frame counters in the same state as in the
                // block wipe.
                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;

                irectw = recw;
                irecth = rech;

                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                //Titulos
                EmptyListTextTitles(); 
                TextTitleUnit3 tu;
                for (int index = 0; index < List_Text_Titles.Count; index++)
                {
                    tu = List_Text_Titles.ElementAt(index);
                    AddLast(tu.i_start_in_seconds, tu.i_duration_in_seconds, tu.stext, tu.bPaintBG, tu.colorText, tu.iposoftext, tu.fontName, tu.ifontSize, tu.i_x_start_in_image, tu.i_x_end_in_image, tu.colorTextBG);

                }
                //animation
                AnimationUnit3 tu2;
                // Each copied unit keeps a reference to the original unit's image list.
                for (int index = 0; index < List_Animation_Titles_Orig.Count;index++)
                {
                    tu2 = List_Animation_Titles_Orig.ElementAt(index);
                    AddLastAnimation(tu2.i_start_in_seconds,tu2.i_duration_in_seconds,tu2.i_x_start_in_image,tu2.i_x_end_in_image,tu2.i_type,tu2.i_quantity,tu2.i_size,tu2.b_Loaded_For_Animation_to_Play,tu2.List_Animation_Images);
                }

                // The rotation covers 380 degrees over the transition. Example: stepTime 40 and
                // transitionTime 2000 give 15200 / 2000 = 7.6 degrees a step.
                danglestep = (360+20) * stepTime / (double)transitionTime;
                // The angle starts one step in, not at zero.
                dangle = danglestep;


            }

            /// <summary>
            /// Called by the system timer at regular intervals.
            /// </summary>
            private void Timer(object state)
            {
                // Timer tick, as in the block wipe: under _sync it calls Step and advances the
                // playback clock while the transition runs unpaused, and it swallows every
                // exception.
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();
                            if (_recordingmode)
                            istartcurrentms = istartcurrentms + TransitionsSample.Properties.Settings.Default.fSpeedFactor;
                            else
                            istartcurrentms = istartcurrentms + _stepTime;

                            
                        }
                    }
                }
                catch
                {
                }
            }
        }

        #endregion
        #endregion
    }

    #endregion
}
