/*
 * Paints three animated changes from a back bitmap to a front bitmap inside ucTransitions: a
 * rotation that renders the front through a cube object, a forward zoom and a backward zoom. The
 * two zoom classes cross-fade with colour matrices and are driven by a System.Threading timer
 * whose callback, Timer, takes _sync, calls Step to advance _currentStep, _distance and the fade,
 * then moves a millisecond clock used for text titles. Draw, under the same lock, paints the back,
 * the front, an optional trial notice and the first title whose time window covers that clock,
 * then increments iFrame, which Step waits on before advancing again. Resize swaps the bitmaps and
 * resizes the client rectangle, and Finish stops the timer.
 */
namespace Transitions
{
    using Illumination.Testing;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Windows.Forms;
    using Timer = System.Threading.Timer;
    /// <summary>
    /// A user control that provides for display of a background image
    /// with transitional effects
    /// </summary>
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
        #region SlideRotateClockunwiseAxisYTransition Transition


        private partial class SlideRotateClockunwiseAxisYTransition : Transition
        {
            /// <summary>
            /// While _transitioning, paints one frame: titles, the back bitmap through _cmBg, the
            /// front rendered by cube at the current angles, the trial notice, then titles again;
            /// it then disposes _imagecube and increments iFrame. Outside a transition it paints
            /// _front unscaled once _finished is set, and _back otherwise.
            /// </summary>
            public override void Draw(Graphics g)
            {
                // Holding _sync for the whole frame keeps Resize, which takes the same lock, from
                // swapping the bitmaps or the client rectangle halfway through painting.
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                        {
                            // Pumps pending window messages before painting; recording mode skips
                            // this.
                            Application.DoEvents();
                        }

                        // Source and destination are the same client rectangle, so the cube image
                        // is later copied at 1:1 scale.
                        var Panzoom1280r = _clientRectangle;
                        var rSource = Panzoom1280r;


                      
                        //fixing the text module.
                        for (int ii = 0; ii < List_Text_Titles_This.Count; ii++)
                        {
                            // Titles are checked in list order and the loop breaks after the first
                            // one whose window covers the current time, so at most one title is
                            // painted per pass.
                            var x = List_Text_Titles_This.ElementAt(ii);
                            // istartcurrentms holds milliseconds; dividing by 1000 gives whole
                            // seconds to compare with the title's start and duration, both in
                            // seconds.
                            int ici100ms = istartcurrentms / 1000;
                            if (ici100ms >= x.i_start_in_seconds && ici100ms < x.i_start_in_seconds + x.i_duration_in_seconds)
                            {
                                var fg1 = new SolidBrush(x.colorText);

                                var fff1 = new Font(x.fontName, x.ifontSize);
                                var sz1 = g.MeasureString(x.stext, fff1);
                                int x1, y1;
                                x1 = y1 = 0;
                                // Margin in pixels kept between the text and the edge for every
                                // edge position.
                                int iBorder1 = 10;

                                int iw2, ih2;
                                // In recording mode titles are laid out against the recording size
                                // irectw by irecth; on screen they use the visible clip area of
                                // the target graphics.
                                if (_recordingmode)
                                {
                                    iw2 = irectw;
                                    ih2 = irecth;
                                }
                                else
                                {
                                    iw2 = (int)g.VisibleClipBounds.Width;
                                    ih2 = (int)g.VisibleClipBounds.Height;
                                }

                                // iposoftext picks a cell of a 3 by 3 grid, row by row from the
                                // top-left; any other value leaves the text at 0,0. Example: width
                                // 1280 and text 200 wide give x1 540 for the middle column and
                                // 1070 for the right column, or 1080 for case 8, which subtracts
                                // no margin.
                                switch (x.iposoftext)
                                {
                                    case 0: // left top
                                        x1 = y1 = iBorder1;
                                        break;
                                    case 1: // middle top
                                        x1 = (int)((iw2 - sz1.Width) / 2.0f);
                                        y1 = iBorder1;
                                        break;
                                    case 2: // right top
                                        x1 = ((int)(iw2 - sz1.Width)) - iBorder1;
                                        y1 = iBorder1;
                                        break;
                                    case 3: // left middle
                                        x1 = iBorder1;
                                        y1 = (int)((ih2 - sz1.Height) / 2.0f);
                                        break;
                                    case 4: // middle
                                        x1 = (int)((iw2 - sz1.Width) / 2.0f);
                                        y1 = (int)((ih2 - sz1.Height) / 2.0f);
                                        break;
                                    case 5: // right middle
                                        x1 = ((int)(iw2 - sz1.Width)) - iBorder1;
                                        y1 = (int)((ih2 - sz1.Height) / 2.0f);
                                        break;
                                    case 6: // left bottom
                                        x1 = iBorder1;
                                        y1 = ((int)(ih2 - sz1.Height)) - iBorder1;
                                        break;
                                    case 7: // middle bottom
                                        x1 = (int)((iw2 - sz1.Width) / 2.0f);
                                        y1 = ((int)(ih2 - sz1.Height)) - iBorder1;
                                        break;
                                    case 8: // right bottom
                                        x1 = ((int)(iw2 - sz1.Width));
                                        y1 = ((int)(ih2 - sz1.Height)) - iBorder1;
                                        break;
                                }

                                // The optional backing box covers exactly the measured text size
                                // at the text origin, and is filled before the string so the text
                                // sits on top of it.
                                if (x.bPaintBG)
                                {
                                    //paint background
                                    var rectpaintbg = new Rectangle(x1, y1, (int)sz1.Width, (int)sz1.Height);

                                    var fgb4 = new SolidBrush(x.colorTextBG);
                                    g.FillRectangle(fgb4, rectpaintbg);
                                    fgb4.Dispose();
                                }

                                g.DrawString(x.stext, fff1, fg1, x1, y1);


                                // Font and brush are created for each title on each frame and
                                // released here.
                                fff1.Dispose(); fg1.Dispose();
                                break;
                            }
                        }
                        //fixing the end of text module



                        //back image
                        var attrBg = new ImageAttributes();
                        // With no back bitmap nothing is painted beneath the front; otherwise
                        // _cmBg sets the alpha the back is drawn with.
                        if (_back != null)
                        {
                            attrBg.SetColorMatrix(_cmBg);

                                // A failing DrawImage is swallowed so the frame still completes;
                                // Thread.Sleep(0) only yields the thread.
                                try
                                {
                                    g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel,
                                        attrBg);
                                }
                                catch
                                {
                                    Thread.Sleep(0);
                                }
                            
                        }
                        attrBg.Dispose();

                        
                        //front image
                        cube.RotateX = iangleX;
                        // The cube takes its X, Y and Z rotation from iangleX, _angle and iangleZ
                        // before it renders the front.
                        cube.RotateY = _angle;
                        cube.RotateZ = iangleZ;
                        if (_front != null)
                        {
                            var pointF5 = new Point(_clientRectangle.Width/2, _clientRectangle.Height/2);



                            float ixorig5 = 0.0F;
                            float iyorig5 = 0.0F;

                            float iWidth5 = 0.0F;
                            float iHeight5 = 0.0F;

                            // The untouched _frontorig is stretched onto a fresh client-sized
                            // bitmap, which is passed with the client centre to
                            // cube.drawCubeClockwise; the returned image is kept in _imagecube for
                            // this frame.
                            var bitmap5 = new Bitmap(_clientRectangle.Width, _clientRectangle.Height);
                            var g5 = Graphics.FromImage(bitmap5);
                            ixorig5 = 0;
                            // The stretch size comes from the visible clip bounds of the target
                            // graphics, not from the client rectangle.
                            iWidth5 = (int) g.VisibleClipBounds.Width;
                            iyorig5 = 0;
                            iHeight5 = (int) g.VisibleClipBounds.Height;
                            g5.DrawImage(_frontorig, ixorig5, iyorig5, iWidth5, iHeight5);

                            _imagecube = cube.drawCubeClockwise(pointF5, bitmap5);

                            // The scratch bitmap and its graphics are released as soon as the cube
                            // image has been built.
                            bitmap5.Dispose();
                            g5.Dispose();

                            try
                            {
                                g.DrawImage(_imagecube, rSource, Panzoom1280r, GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                           
                        }
                        // In trial recording mode a fixed red notice in 20-point Arial is stamped
                        // at the top-left corner of every frame.
                        if (_b_Trial && _recordingmode)
                        {
                            var fff2 = new Font("Arial", 20);
                            var fg2 = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", fff2, fg2, 0, 0);
                            fg2.Dispose();
                            fff2.Dispose();
                        }


                        // The titles pass runs again after the images, so the matching title is
                        // drawn over them.
                        for (int ii = 0; ii < List_Text_Titles_This.Count; ii++)
                        {
                            var x = List_Text_Titles_This.ElementAt(ii);
                            int ici100ms = istartcurrentms / 1000;
                            if (ici100ms >= x.i_start_in_seconds && ici100ms < x.i_start_in_seconds + x.i_duration_in_seconds)
                            {
                                var fg1 = new SolidBrush(x.colorText);

                                var fff1 = new Font(x.fontName, x.ifontSize);
                                var sz1 = g.MeasureString(x.stext, fff1);
                                int x1, y1;
                                x1 = y1 = 0;
                                int iBorder1 = 10;

                                int iw2, ih2;
                                if (_recordingmode)
                                {
                                    iw2 = irectw;
                                    ih2 = irecth;
                                }
                                else
                                {
                                    iw2 = (int)g.VisibleClipBounds.Width;
                                    ih2 = (int)g.VisibleClipBounds.Height;
                                }

                                switch (x.iposoftext)
                                {
                                    case 0: // left top
                                        x1 = y1 = iBorder1;
                                        break;
                                    case 1: // middle top
                                        x1 = (int)((iw2 - sz1.Width) / 2.0f);
                                        y1 = iBorder1;
                                        break;
                                    case 2: // right top
                                        x1 = ((int)(iw2 - sz1.Width)) - iBorder1;
                                        y1 = iBorder1;
                                        break;
                                    case 3: // left middle
                                        x1 = iBorder1;
                                        y1 = (int)((ih2 - sz1.Height) / 2.0f);
                                        break;
                                    case 4: // middle
                                        x1 = (int)((iw2 - sz1.Width) / 2.0f);
                                        y1 = (int)((ih2 - sz1.Height) / 2.0f);
                                        break;
                                    case 5: // right middle
                                        x1 = ((int)(iw2 - sz1.Width)) - iBorder1;
                                        y1 = (int)((ih2 - sz1.Height) / 2.0f);
                                        break;
                                    case 6: // left bottom
                                        x1 = iBorder1;
                                        y1 = ((int)(ih2 - sz1.Height)) - iBorder1;
                                        break;
                                    case 7: // middle bottom
                                        x1 = (int)((iw2 - sz1.Width) / 2.0f);
                                        y1 = ((int)(ih2 - sz1.Height)) - iBorder1;
                                        break;
                                    case 8: // right bottom
                                        x1 = ((int)(iw2 - sz1.Width));
                                        y1 = ((int)(ih2 - sz1.Height)) - iBorder1;
                                        break;
                                }


                                if (x.bPaintBG)
                                {
                                    //paint background
                                    var rectpaintbg = new Rectangle(x1, y1, (int)sz1.Width, (int)sz1.Height);

                                    var fgb4 = new SolidBrush(x.colorTextBG);
                                    g.FillRectangle(fgb4, rectpaintbg);
                                    fgb4.Dispose();
                                }

                                g.DrawString(x.stext, fff1, fg1, x1, y1);


                                fff1.Dispose(); fg1.Dispose();
                                break;
                            }
                        }

                        // Releases _imagecube, and counting the frame in iFrame lets the next step
                        // proceed.
                        _imagecube.Dispose();
                        iFrame++;
                        return;
                    }

                    // Once finished, the front bitmap is drawn unscaled at the origin; before a
                    // transition starts, the back bitmap is.
                    if (_finished)
                    {
                        g.DrawImage(_front, 0, 0);
                        return;
                    }

                    g.DrawImage(_back, 0, 0);
                }
            }

            /// <summary>
            /// Swaps in new bitmaps under _sync and sizes the client rectangle from the back
            /// bitmap, or from the front when there is no back; RaiseChanged is called after the
            /// lock is released.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;

                    if (_back == null)
                        _clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
                    else
                        _clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
                }
                RaiseChanged();
            }
        }
        #endregion


        #region SlideForwardZAxis Transition

        /// <summary>
        /// Zooms the outgoing image away from the viewer while the incoming image shrinks from
        /// double size into place, cross-fading the two as _distance and the fade grow with each
        /// step.
        /// </summary>
        private class SlideForwardZAxis : Transition
        {
            /// <summary>
            /// Pixels added to the zoom widths, 0 after Start and at most the client width,
            /// computed as width × _currentStep / _transitionTime.
            /// </summary>
            int _distance;
            /// <summary>
            /// Origin-anchored rectangle the size of the back bitmap, or of the front when there is
            /// no back; every zoom rectangle in Draw is derived from it.
            /// </summary>
            Rectangle _clientRectangle;
            Timer _timer;

            bool _b_Trial;
            /// <summary>
            /// _transitionTime and _stepTime share one unit; their integer quotient is the frame at
            /// which Step jumps to the end.
            /// </summary>
            int _transitionTime;
            int _stepTime;
            /// <summary>
            /// iFrame counts frames painted by Draw and iFrameNext is the count Step waits for, so
            /// the animation advances at most one step per painted frame.
            /// </summary>
            int iFrame;
            int iFrameNext;


            /// <summary>
            /// Matrix33 of each colour matrix scales alpha: _cmBg fades the back bitmap out and
            /// _cmFr fades the front in.
            /// </summary>
            ColorMatrix _cmBg;
            ColorMatrix _cmFr;
            
            
            /// <summary>
            /// Fraction of the transition done, clamped to at most 1.
            /// </summary>
            float _fade;


            /// <summary>
            /// Millisecond clock for titles, starting at the constructor's icurrentms and advanced
            /// by every active timer tick.
            /// </summary>
            int istartcurrentms;

            /// <summary>
            /// Recording frame size used to place titles in recording mode.
            /// </summary>
            int irectw;
            int irecth;


            int i_play_width2;
            int i_play_height2;


            /// <summary>
            /// Removes every title from this transition's own list.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }

            /// <summary>
            /// Copies the given values into a new TextTitleUnit3 and appends it; since Draw stops
            /// at the first match, an earlier title wins over a later one whose window overlaps it.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend,Color colorTextBG)
            {
                var mm3 = new TextTitleUnit3();
                mm3.i_start_in_seconds = i_start;
                mm3.i_duration_in_seconds = i_duration;
                mm3.stext = stext;
                mm3.bPaintBG = bPaintBG;
                mm3.colorText = colorText;
                mm3.iposoftext = ipostext;
                mm3.fontName = sfontName;
                mm3.ifontSize = ifontSize;
                mm3.i_x_start_in_image = ixstart;
                mm3.i_x_end_in_image = ixend;
                mm3.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(mm3);
            }

            /// <summary>
            /// Titles owned by this transition, filled from the caller's list in the constructor.
            /// </summary>
            private  LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            
            public SlideForwardZAxis(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height) : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // Throws only when both bitmaps are null; otherwise the client size comes from bg,
                // or from fg when bg is null.
                if (bg == null && fg == null) throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);

                //if the background is null, use the forground size instead
                if (bg == null)
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                else
                {
                    // Reading the size of bg is retried once a second until it succeeds, so the
                    // constructor blocks for as long as that read keeps throwing.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                            break;
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                        }
                    }
                }
                _b_Trial = m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                // iFrame 0 with iFrameNext 1 makes the first Step wait until Draw has painted one
                // frame.
                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;

                irectw = recw;
                irecth = rech;


                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // Each caller title is copied into a new unit, so changes to the caller's list
                // after construction do not reach this transition.
                EmptyListTextTitles();
                //fixing the text module
                for (int ii = 0; ii < List_Text_Titles.Count; ii++)
                {
                    var x = List_Text_Titles.ElementAt(ii);
                    AddLast(x.i_start_in_seconds, x.i_duration_in_seconds, x.stext, x.bPaintBG, x.colorText, x.iposoftext,
                        x.fontName, x.ifontSize, x.i_x_start_in_image, x.i_x_end_in_image, x.colorTextBG);
                }
                //fixing the end of text module
               

                _cmBg = new ColorMatrix();
                // A new ColorMatrix is the identity; Start then sets the alpha entries of both.
                _cmFr = new ColorMatrix();
            }
           
            /// <summary>
            /// Timer callback: under _sync it steps only while transitioning, unfinished and not
            /// paused, then advances the title clock. The clock moves on every such tick even when
            /// Step returns early while waiting for a frame. Exceptions are caught and dropped so
            /// none leave the callback.
            /// </summary>
            void Timer(object state)
            {
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();
                            if (_recordingmode)
                            {
                                // Recording advances the clock by the configured fSpeedFactor per
                                // tick instead of by real time, so title timing follows the number
                                // of ticks.
                                istartcurrentms += Transitions.Properties.Settings.Default.fSpeedFactor;
                            }
                            else
                            {
                                // On screen ticks are _stepTime apart, so adding _stepTime keeps
                                // the clock close to real time.
                                istartcurrentms += _stepTime;
                            }
                        }
                    }
                }
                catch
                {
                   
                }
            }

            /// <summary>
            /// Creates the timer, then resets the zoom to 0 and the alphas to a fully shown back
            /// and a hidden front, so the first frame shows only the back bitmap. The callback
            /// needs _sync too, so it cannot run its body before this block releases the lock.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        // Recording mode ticks every millisecond, so steps follow as fast as Draw
                        // produces frames.
                        _timer = new Timer(Timer, this, 1, 1);
                    }
                    else
                    {
                        _timer = new Timer(Timer, this, _stepTime, _stepTime);
                    }
                    _distance = 0;
                    _cmBg.Matrix33 = 1;
                    _cmFr.Matrix33 = 0;
                }
                base.Start();
            }
            /// <summary>
            /// Advances _currentStep by _stepTime and recomputes _distance and the fade from it.
            /// Example: width 1280, _transitionTime 1000, _stepTime 50 and _currentStep 500 give
            /// _distance 640 and fade 0.5.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // No frame has been painted since the last step, so this tick does nothing.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }
                    iFrameNext++;

                    //to fix the bug at end where it starts second time unneccesarily
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        // Reached at frame _transitionTime / _stepTime, 20 for 1000 and 50:
                        // _currentStep jumps to the end, the next line takes it past
                        // _transitionTime, and both clamps pin _distance to the width and the fade
                        // to 1.
                        _currentStep = _transitionTime;
                    }

                    // Width × step is multiplied before the integer division, so 1280 × 500 / 1000
                    // gives 640 rather than 0.
                    _currentStep += _stepTime; _distance = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
                    _fade = Math.Min(1, ((float)_currentStep) / _transitionTime);
                    // Back alpha falls as front alpha rises; at fade 0.25 the back is drawn at
                    // 0.75 and the front at 0.25.
                    _cmBg.Matrix33 = 1 - _fade;
                    _cmFr.Matrix33 = 0 + _fade;
                }
                // When m_b_Pause_After_First_Step is set, the first step past the frame check sets
                // _paused, which keeps the timer callback from stepping again, and clears the flag
                // so this happens once.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                base.Step();
            }
            /// <summary>
            /// Stops and disposes the timer under _sync and clears the field, so a second Finish
            /// skips that part, then defers to the base.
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
            /// While _transitioning, paints the shrinking back, the front zooming down into place,
            /// the trial notice and the current title, then counts the frame; otherwise paints
            /// _front once finished, else _back.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // Width over height; heights are derived from widths with it, so both zoom
                        // rectangles keep the client aspect.
                        var ratio = ((float)_clientRectangle.Width) / _clientRectangle.Height;

                        if (!_recordingmode)
                        {
                            Application.DoEvents();
                        }

                        int newheight;
                        var rect = _clientRectangle;

                        //left
                        var rLeft = rect;
                        var rSource = rLeft;
                        // The source region for the back grows by _distance and moves left by half
                        // of it to stay centred. Because X equals (client width − new width) / 2,
                        // X / ratio gives the matching centred Y. Example: 1280 by 720 with
                        // _distance 640 gives a source of 1920 by 1080 at -320, -180.
                        rLeft.Width += _distance;
                        rLeft.X -= _distance / 2;
                        newheight = (int)(rLeft.Width / ratio);

                        rLeft.Height = newheight;

                        newheight = (int)((rLeft.X) / ratio);
                        rLeft.Y = newheight;
                        rSource.X = 0;

                        if (_back != null)
                        {
                            var attrBg = new ImageAttributes();
                            attrBg.SetColorMatrix(_cmBg);

                            try
                            {
                                // The back is drawn into the full client rectangle from that
                                // larger source region, so it appears to shrink toward the centre,
                                // down to half size when _distance reaches the width.
                                g.DrawImage(_back, rSource, rLeft.X, rLeft.Y, rLeft.Width, rLeft.Height, GraphicsUnit.Pixel, attrBg);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                            attrBg.Dispose();
                        }

                        //right
                        var rRight = rect;
                        rSource = rRight;

                        // The front's destination shrinks from twice the client width at _distance
                        // 0 to exactly the client width at the end, centred on the client.
                        // Example: 1280 by 720 with _distance 640 gives 1920 by 1080 at -320,
                        // -180.
                        rSource.Width = _clientRectangle.Width * 2 - _distance;
                        newheight = (int)(rSource.Width / ratio);
                        rSource.Height = newheight;
                        rSource.X = (_clientRectangle.Width - rSource.Width) / 2;
                        rSource.Y = (_clientRectangle.Height - rSource.Height) / 2;
                        if (_front != null)
                        {
                            var attrFr = new ImageAttributes();
                            attrFr.SetColorMatrix(_cmFr);

                            try
                            {
                                // The whole front bitmap is drawn into that destination through
                                // _cmFr, so it zooms down from double size into place while fading
                                // in.
                                g.DrawImage(_front, rSource, rRight.X, rRight.Y, rRight.Width, rRight.Height, GraphicsUnit.Pixel, attrFr);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                        }

                        // Trial recording frames carry the red notice at the top-left corner.
                        if (_b_Trial && _recordingmode)
                        {
                            var fff2 = new Font("Arial", 20);
                            var fg2 = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", fff2, fg2, 0, 0);
                            fg2.Dispose();
                            fff2.Dispose();
                        }


                        // Titles are painted last so they sit above both images.
                        for (int ii = 0; ii < List_Text_Titles_This.Count; ii++)
                        {
                            var x = List_Text_Titles_This.ElementAt(ii);
                            // Seconds are truncated; the start counts and the end does not.
                            // Example: start 3 with duration 2 is visible from 3000 to 4999 ms.
                            int ici100ms = istartcurrentms / 1000;
                            if (ici100ms >= x.i_start_in_seconds && ici100ms < x.i_start_in_seconds + x.i_duration_in_seconds)
                            {
                                var fg1 = new SolidBrush(x.colorText);

                                var fff1 = new Font(x.fontName, x.ifontSize);
                                var sz1 = g.MeasureString(x.stext, fff1);
                                int x1, y1;
                                x1 = y1 = 0;
                                int iBorder1 = 10;

                                int iw2, ih2;
                                if (_recordingmode)
                                {
                                    iw2 = irectw;
                                    ih2 = irecth;
                                }
                                else
                                {
                                    iw2 = (int)g.VisibleClipBounds.Width;
                                    ih2 = (int)g.VisibleClipBounds.Height;
                                }

                                // Same 3 by 3 grid of positions as the other passes; case 8 alone
                                // leaves out the right margin, so its text ends flush with the
                                // right edge.
                                switch (x.iposoftext)
                                {
                                    case 0: // left top
                                        x1 = y1 = iBorder1;
                                        break;
                                    case 1: // middle top
                                        x1 = (int)((iw2 - sz1.Width) / 2.0f);
                                        y1 = iBorder1;
                                        break;
                                    case 2: // right top
                                        x1 = ((int)(iw2 - sz1.Width)) - iBorder1;
                                        y1 = iBorder1;
                                        break;
                                    case 3: // left middle
                                        x1 = iBorder1;
                                        y1 = (int)((ih2 - sz1.Height) / 2.0f);
                                        break;
                                    case 4: // middle
                                        x1 = (int)((iw2 - sz1.Width) / 2.0f);
                                        y1 = (int)((ih2 - sz1.Height) / 2.0f);
                                        break;
                                    case 5: // right middle
                                        x1 = ((int)(iw2 - sz1.Width)) - iBorder1;
                                        y1 = (int)((ih2 - sz1.Height) / 2.0f);
                                        break;
                                    case 6: // left bottom
                                        x1 = iBorder1;
                                        y1 = ((int)(ih2 - sz1.Height)) - iBorder1;
                                        break;
                                    case 7: // middle bottom
                                        x1 = (int)((iw2 - sz1.Width) / 2.0f);
                                        y1 = ((int)(ih2 - sz1.Height)) - iBorder1;
                                        break;
                                    case 8: // right bottom
                                        x1 = ((int)(iw2 - sz1.Width));
                                        y1 = ((int)(ih2 - sz1.Height)) - iBorder1;
                                        break;
                                }




                                if (x.bPaintBG)
                                {
                                    //paint background
                                    var rectpaintbg = new Rectangle(x1, y1, (int)sz1.Width, (int)sz1.Height);

                                    var fgb4 = new SolidBrush(x.colorTextBG);
                                    g.FillRectangle(fgb4, rectpaintbg);
                                    fgb4.Dispose();
                                }

                                g.DrawString(x.stext, fff1, fg1, x1, y1);


                                fff1.Dispose(); fg1.Dispose();
                                // Only the first matching title is painted.
                                break;
                            }
                        }

                        // Counting the painted frame releases the next Step.
                        iFrame++;
                        return;
                    }

                    // After the transition the front is shown unscaled; before it starts, the back
                    // is.
                    if (_finished)
                    {
                        g.DrawImage(_front, 0, 0);
                        return;
                    }

                    g.DrawImage(_back, 0, 0);
                }
            }

            /// <summary>
            /// Besides swapping the bitmaps, recomputes _distance for the new width so the zoom
            /// keeps its progress. Example: _currentStep 500 of 1000 after resizing to 1920 wide
            /// gives 960.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;

                    if (_back == null)
                        _clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
                    else
                        _clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);

                    _distance = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
                }
                RaiseChanged();
            }
        }
        #endregion






        #region SlideBackwardZAxis Transition

        private partial class SlideBackwardZAxis : Transition
        {
            /// <summary>
            /// The reverse zoom: the back bitmap enlarges from full to double size while the front
            /// grows from a thirtieth of the client size to just past full size, cross-fading as
            /// they go. _distance drives both, from 0 up to the client width.
            /// </summary>
            int _distance;
            Rectangle _clientRectangle;
            Timer _timer;

            bool _b_Trial;
            int _transitionTime;
            int _stepTime;
            /// <summary>
            /// Frame gate shared with Draw: Step advances only after Draw has raised iFrame to
            /// iFrameNext.
            /// </summary>
            int iFrame;
            int iFrameNext;


            /// <summary>
            /// Alpha matrices; Start sets back 1 and front 0, and Step moves them apart by the
            /// fade.
            /// </summary>
            ColorMatrix _cmBg;
            ColorMatrix _cmFr;
            
            
            float _fade;


            /// <summary>
            /// Title clock in milliseconds, moved by each active timer tick.
            /// </summary>
            int istartcurrentms;

            int irectw;
            int irecth;


            int i_play_width2;
            int i_play_height2;


            /// <summary>
            /// Clears this transition's title list before the constructor refills it.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }

            /// <summary>
            /// Builds a new TextTitleUnit3 from the arguments and appends it at the end of the
            /// list.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend,Color colorTextBG)
            {
                var mm3 = new TextTitleUnit3();
                mm3.i_start_in_seconds = i_start;
                mm3.i_duration_in_seconds = i_duration;
                mm3.stext = stext;
                mm3.bPaintBG = bPaintBG;
                mm3.colorText = colorText;
                mm3.iposoftext = ipostext;
                mm3.fontName = sfontName;
                mm3.ifontSize = ifontSize;
                mm3.i_x_start_in_image = ixstart;
                mm3.i_x_end_in_image = ixend;
                mm3.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(mm3);
            }

            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            
            public SlideBackwardZAxis(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height) : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // Rejects only the case where both bitmaps are null; the client size follows bg
                // when present, otherwise fg.
                if (bg == null && fg == null) throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);

                //if the background is null, use the forground size instead
                if (bg == null)
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                else
                {
                    // Keeps retrying the size read each second until it succeeds.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                            break;
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                        }
                    }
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

                // The caller's titles are copied as new units into this transition's own list.
                EmptyListTextTitles();
                //fixing the text module
                for (int ii = 0; ii < List_Text_Titles.Count; ii++)
                {
                    var x = List_Text_Titles.ElementAt(ii);
                    AddLast(x.i_start_in_seconds, x.i_duration_in_seconds, x.stext, x.bPaintBG, x.colorText, x.iposoftext,
                        x.fontName, x.ifontSize, x.i_x_start_in_image, x.i_x_end_in_image, x.colorTextBG);
                }
                //fixing the end of text module

                _cmFr = new ColorMatrix();
                // Both matrices start as identity until Start sets their alpha.
                _cmBg = new ColorMatrix();
            }
           
            /// <summary>
            /// Same tick as the forward zoom: steps while active, then advances the title clock by
            /// fSpeedFactor when recording or by _stepTime on screen; exceptions are dropped.
            /// </summary>
            void Timer(object state)
            {
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();
                            if (_recordingmode)
                            {
                                istartcurrentms += Transitions.Properties.Settings.Default.fSpeedFactor;
                            }
                            else
                            {
                                istartcurrentms += _stepTime;
                            }
                        }
                    }
                }
                catch
                {
                   
                }
            }

            /// <summary>
            /// Creates the timer, 1 ms when recording and _stepTime otherwise, and resets the zoom
            /// and alphas so the first frame shows only the back.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        _timer = new Timer(Timer, this, 1, 1);
                    }
                    else
                    {
                        _timer = new Timer(Timer, this, _stepTime, _stepTime);
                    }
                    _distance = 0;
                    _cmBg.Matrix33 = 1;
                    _cmFr.Matrix33 = 0;
                }
                base.Start();
            }
            /// <summary>
            /// Same stepping as the forward zoom: waits for a painted frame, jumps to the end at
            /// frame _transitionTime / _stepTime, and clamps _distance and the fade.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }
                    iFrameNext++;

                    //to fix the bug at end where it starts second time unneccesarily
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        // Jumping here makes the following addition pass _transitionTime, so
                        // _distance and fade reach their clamped maximums.
                        _currentStep = _transitionTime;
                    }

                    _currentStep += _stepTime; _distance = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
                    _fade = Math.Min(1, ((float)_currentStep) / _transitionTime);
                    _cmBg.Matrix33 = 1 - _fade;
                    _cmFr.Matrix33 = 0 + _fade;
                }
                // A one-time pause after the first real step, cleared as soon as it is taken.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                base.Step();
            }
            /// <summary>
            /// Stops and releases the timer, then lets the base finish.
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
            /// While _transitioning, paints the enlarging back, the growing front, the trial notice
            /// and the current title, then counts the frame; otherwise paints _front once finished,
            /// else _back.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        var ratio = ((float)_clientRectangle.Width) / _clientRectangle.Height;

                        if (!_recordingmode)
                        {
                            Application.DoEvents();
                        }

                        int newheight;
                        var rect = _clientRectangle;

                        //left
                        var rSource = rect;
                        // The back's destination widens by _distance and stays centred, so the
                        // back enlarges from full to double size. Example: 1280 by 720 with
                        // _distance 640 gives 1920 by 1080 at -320, -180.
                        rSource.Width = _clientRectangle.Width + _distance;
                        newheight = (int)(rSource.Width / ratio);

                        rSource.Height = newheight;
                        rSource.X = (_clientRectangle.Width - rSource.Width) / 2;
                        rSource.Y = (_clientRectangle.Height - rSource.Height) / 2;

                        if (_back != null)
                        {
                            var attrBg = new ImageAttributes();
                            attrBg.SetColorMatrix(_cmBg);

                            try
                            {
                                // The whole back bitmap is drawn into that destination through
                                // _cmBg, so it grows toward the viewer while fading out.
                                g.DrawImage(_back, rSource, rect.X, rect.Y, rect.Width, rect.Height, GraphicsUnit.Pixel,
                                    attrBg);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                            attrBg.Dispose();
                        }

                        //right
                        var rRight = rect;
                        // The front starts at a thirtieth of the client size, centred: 1280 by 720
                        // gives 42 by 24 at 619, 348.
                        rRight.Width /= 30;
                        rRight.Height /= 30;
                        rRight.X = (rect.Width - rRight.Width) / 2;
                        rRight.Y = (rect.Height - rRight.Height) / 2;
                        // It then widens by _distance and moves left by half of it; height and Y
                        // are recomputed from width and X through ratio, which keeps it centred.
                        // With _distance 640 it is 682 by 383 at 299, 168; at the full 1280 it is
                        // 1322 by 743 at -21, -11.
                        rRight.Width += _distance;
                        rRight.X -= _distance / 2;

                        newheight = (int)(rRight.Width / ratio);
                        rRight.Height = newheight;
                        newheight = (int)(rRight.X / ratio);
                        rRight.Y = newheight;


                        if (_front != null)
                        {
                            var attrFr = new ImageAttributes();
                            attrFr.SetColorMatrix(_cmFr);

                            try
                            {
                                // The whole front is drawn into the growing rectangle through
                                // _cmFr, so it fades in as it approaches.
                                g.DrawImage(_front, rRight, rect.X, rect.Y, rect.Width, rect.Height, GraphicsUnit.Pixel,
                                    attrFr);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                        }

                        if (_b_Trial && _recordingmode)
                        {
                            var fff2 = new Font("Arial", 20);
                            var fg2 = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", fff2, fg2, 0, 0);
                            fg2.Dispose();
                            fff2.Dispose();
                        }


                        // As in the other transitions, at most one title per frame is painted, the
                        // first whose window covers the clock.
                        for (int ii = 0; ii < List_Text_Titles_This.Count; ii++)
                        {
                            var x = List_Text_Titles_This.ElementAt(ii);
                            int ici100ms = istartcurrentms / 1000;
                            if (ici100ms >= x.i_start_in_seconds && ici100ms < x.i_start_in_seconds + x.i_duration_in_seconds)
                            {
                                var fg1 = new SolidBrush(x.colorText);

                                var fff1 = new Font(x.fontName, x.ifontSize);
                                var sz1 = g.MeasureString(x.stext, fff1);
                                int x1, y1;
                                x1 = y1 = 0;
                                int iBorder1 = 10;

                                int iw2, ih2;
                                if (_recordingmode)
                                {
                                    iw2 = irectw;
                                    ih2 = irecth;
                                }
                                else
                                {
                                    iw2 = (int)g.VisibleClipBounds.Width;
                                    ih2 = (int)g.VisibleClipBounds.Height;
                                }

                                switch (x.iposoftext)
                                {
                                    case 0: // left top
                                        x1 = y1 = iBorder1;
                                        break;
                                    case 1: // middle top
                                        x1 = (int)((iw2 - sz1.Width) / 2.0f);
                                        y1 = iBorder1;
                                        break;
                                    case 2: // right top
                                        x1 = ((int)(iw2 - sz1.Width)) - iBorder1;
                                        y1 = iBorder1;
                                        break;
                                    case 3: // left middle
                                        x1 = iBorder1;
                                        y1 = (int)((ih2 - sz1.Height) / 2.0f);
                                        break;
                                    case 4: // middle
                                        x1 = (int)((iw2 - sz1.Width) / 2.0f);
                                        y1 = (int)((ih2 - sz1.Height) / 2.0f);
                                        break;
                                    case 5: // right middle
                                        x1 = ((int)(iw2 - sz1.Width)) - iBorder1;
                                        y1 = (int)((ih2 - sz1.Height) / 2.0f);
                                        break;
                                    case 6: // left bottom
                                        x1 = iBorder1;
                                        y1 = ((int)(ih2 - sz1.Height)) - iBorder1;
                                        break;
                                    case 7: // middle bottom
                                        x1 = (int)((iw2 - sz1.Width) / 2.0f);
                                        y1 = ((int)(ih2 - sz1.Height)) - iBorder1;
                                        break;
                                    case 8: // right bottom
                                        x1 = ((int)(iw2 - sz1.Width));
                                        y1 = ((int)(ih2 - sz1.Height)) - iBorder1;
                                        break;
                                }




                                if (x.bPaintBG)
                                {
                                    //paint background
                                    var rectpaintbg = new Rectangle(x1, y1, (int)sz1.Width, (int)sz1.Height);

                                    var fgb4 = new SolidBrush(x.colorTextBG);
                                    g.FillRectangle(fgb4, rectpaintbg);
                                    fgb4.Dispose();
                                }

                                g.DrawString(x.stext, fff1, fg1, x1, y1);


                                fff1.Dispose(); fg1.Dispose();
                                break;
                            }
                        }

                        // Counting the frame lets the timer's next Step advance the zoom.
                        iFrame++;
                        return;
                    }

                    // After the transition the front is shown unscaled; before it starts, the back
                    // is.
                    if (_finished)
                    {
                        g.DrawImage(_front, 0, 0);
                        return;
                    }

                    g.DrawImage(_back, 0, 0);
                }
            }
        }
        #endregion


    }
}
