using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using AForge.Video.VFW;

namespace Transitions
{
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
     
        #region Slide Wipe Vertical

       
        /// <summary>
        /// Provides a vertical slide wipe transition
        /// </summary>
        private partial class SlideWipeVerticalTransition : Transition
        {
            public override void Draw(Graphics g)
            {
                // Paints one frame under _sync so it never interleaves with Step on the timer
                // thread. While transitioning, it layers the fading background, the revealed
                // strips of the foreground, the evaluation banner and at most one caption, then
                // counts the frame. Before the transition starts it shows only the background;
                // once it has finished it shows only the foreground.
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                        {
                            // Outside recording mode, pending window messages are pumped before
                            // drawing, so the control keeps responding while frames are produced.
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (_back != null)
                        {
                            // The colour matrix comes from _cmBg, whose alpha term Step sets to 1
                            // minus the fade. The background is therefore drawn fully opaque at
                            // first and fades toward transparent as the transition advances.
                            ImageAttributes att = new ImageAttributes();
                            att.SetColorMatrix(_cmBg);
                            try
                            {
                                g.DrawImage(_back,
                                            _clientRectangle,
                                            0,
                                            0,
                                            _clientRectangle.Width,
                                            _clientRectangle.Height,
                                            GraphicsUnit.Pixel,
                                            att);
                            }
                            catch
                            {
                                // A failed draw is swallowed and the thread only yields, so the
                                // rest of the frame is still painted.
                                System.Threading.Thread.Sleep(0);
                            }
                            att.Dispose();
                        }

                        if (_front != null)
                        {
                            // Each of the four rectangles in _blackRectangle is cut down to a
                            // quarter of _distance in height. The same region of _front is then
                            // copied onto the same place, so the foreground shows through in four
                            // strips that lengthen as _distance grows.
                            for (int i = 0; i < 4; i++)
                            {
                                
                                    Rectangle rectangle = new Rectangle();
                                    rectangle = _blackRectangle[i];
                                    
                                        // Integer division. With _distance at 100, each strip is
                                        // 25 pixels tall; with _distance at 3, each strip is 0
                                        // pixels tall and nothing is copied.
                                        rectangle.Height = _distance / 4;
                                    
                                    try
                                    {
                                        g.DrawImage(_front, rectangle, rectangle, GraphicsUnit.Pixel);



                                    }
                                    catch
                                    {
                                        System.Threading.Thread.Sleep(0);
                                    }
                                
                            }
                        }
                        // The red banner is drawn at the top-left corner only when the trial flag
                        // is set and frames are being recorded, so it appears in recorded output
                        // but not in on-screen playback.
                        if (_b_Trial)
                            if (_recordingmode == true)
                            {
                                Font font = new Font("Arial", 20);
                                SolidBrush solidBrush = new SolidBrush(Color.Red);
                                g.DrawString("Photo Slideshow Creator Pro Evaluation Version", font, solidBrush, 0, 0);

                                solidBrush.Dispose();
                                font.Dispose();
                            }
                        // Captions are tested in list order against the current playback time. The
                        // first one whose time window contains that time is drawn, and the break
                        // at the end stops the search, so overlapping captions never stack.
                        for (int i5 = 0; i5 < List_Text_Titles_This.Count; i5++)
                        {
                            TextTitleUnit3 textTitleUnit_0 = List_Text_Titles_This.ElementAt(i5);


                            // Truncates milliseconds to whole seconds; for example, 7999 becomes
                            // 7.
                            int i3 = istartcurrentms / 1000;

                            // Captions use whole seconds. With a start of 5 and
                            // a duration of 3, the caption shows from 5000 to 7999 ms.
                            if (i3 >= textTitleUnit_0.i_start_in_seconds && i3 < textTitleUnit_0.i_start_in_seconds + textTitleUnit_0.i_duration_in_seconds)
                            {
                                SolidBrush brush = new SolidBrush(textTitleUnit_0.colorText);
                                Font font = new Font(textTitleUnit_0.fontName, (float)(textTitleUnit_0.ifontSize));
                                SizeF sss = g.MeasureString(textTitleUnit_0.stext, font);

                                // Each placement case overwrites these zeros. A position code
                                // outside 0 to 8 matches no case and leaves the caption at the
                                // top-left corner with no margin.
                                int ixstart, iystart; ixstart = iystart = 0;
                                // A 10-pixel margin keeps edge-aligned captions off the border.
                                int ioffset = 10;

                                int iwidtharea, iheightarea;
                                // When recording, captions are placed against the recording size
                                // held in irectw and irecth; on screen they are placed against the
                                // transition's own bounds.
                                if (_recordingmode == true)
                                {
                                    iwidtharea = irectw; iheightarea = irecth;
                                }
                                else
                                {
                                    iwidtharea = _clientRectangle.Width;
                                    iheightarea = _clientRectangle.Height;
                                }

                                // Positions form a 3-by-3 grid of codes 0 to 8. Example of a
                                // centred axis with an area width of 800 and a measured text width
                                // of 200: (800 - 200) / 2 gives x = 300.
                                switch (textTitleUnit_0.iposoftext)
                                {
                                    case 0: //"Upper Left")
                                        ixstart = iystart = ioffset;
                                        break;

                                    case 1: //"Upper Center")
                                        ixstart = (int)(((float)(iwidtharea - sss.Width)) / 2.0f);
                                        iystart = ioffset;
                                        break;

                                    case 2:// "Upper Right")
                                        ixstart = (int)(iwidtharea - sss.Width) - ioffset;
                                        iystart = ioffset;
                                        break;

                                    case 3:// "Center Left")
                                        ixstart = ioffset;
                                        iystart = (int)(((float)(iheightarea - sss.Height)) / 2.0f);
                                        break;

                                    case 4:// "Exactly Center")
                                        ixstart = (int)(((float)(iwidtharea - sss.Width)) / 2.0f);
                                        iystart = (int)(((float)(iheightarea - sss.Height)) / 2.0f);
                                        break;

                                    case 5:// "Center Right")
                                        ixstart = (int)(iwidtharea - sss.Width) - ioffset;
                                        iystart = (int)(((float)(iheightarea - sss.Height)) / 2.0f);
                                        break;

                                    case 6:// "Lower Left")
                                        ixstart = ioffset;
                                        iystart = (int)(iheightarea - sss.Height) - ioffset;
                                        break;

                                    case 7:// "Lower Center")
                                        ixstart = (int)(((float)(iwidtharea - sss.Width)) / 2.0f);
                                        iystart = (int)(iheightarea - sss.Height) - ioffset;
                                        break;

                                    case 8:// "Lower Right")
                                        // Unlike code 2, code 8 applies no horizontal margin. With
                                        // width 800 and text width 200, code 2 gives x = 590,
                                        // while this case gives x = 600.
                                        ixstart = (int)(iwidtharea - sss.Width);
                                        iystart = (int)(iheightarea - sss.Height) - ioffset;
                                        break;
                                }
                                // The background box uses the measured text size at the same
                                // origin, so it sits exactly under the text drawn next.
                                if (textTitleUnit_0.bPaintBG)
                                {
                                    Rectangle rectangle = new Rectangle(ixstart, iystart, (int)sss.Width, (int)sss.Height);
                                    SolidBrush myBrush1 = new SolidBrush(textTitleUnit_0.colorTextBG);
                                    g.FillRectangle(myBrush1, rectangle);
                                    myBrush1.Dispose();
                                }

                                g.DrawString(textTitleUnit_0.stext, font, brush, (float)(ixstart), (float)(iystart));

                                font.Dispose();
                                brush.Dispose();
                                // The break ends the caption loop after the first match.
                                break;
                            }
                        }

                        // Counting the drawn frame is what lets the next Step proceed, because
                        // Step returns early until iFrame has caught up with iFrameNext.
                        iFrame++;
                    }
                    else if (_finished)
                    {
                        // Once finished, the foreground is drawn unscaled at the origin.
                        g.DrawImage(_front, 0, 0);
                    }
                    else
                    {
                        // Before the transition starts, the background is drawn unscaled at the
                        // origin.
                        g.DrawImage(_back, 0, 0);
                    }
                }
            }

            /// <summary>
            /// Swaps in new images under the lock and resizes the bounds to the background, or to
            /// the foreground when there is no background. If both are null, reading _front.Width
            /// throws. RaiseChanged is called after the lock is released.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;

                    // Determine the bounds of the transition
                    if (_back == null)
                        _clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
                    else
                        _clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
                }
                // Update the window, only if we are actually rolling
                RaiseChanged();
            }

        }
        #endregion
        #region Slide Wipe By Block
        /// <summary>
        /// Provides a slide wipe by block transition the solid part moves up or down
        /// </summary>
        private class SlideWipeByBlockTransition : Transition
        {
            /// <summary>
            /// Height in pixels of the revealed part of each block. Start resets it to 0 and Step
            /// recomputes it.
            /// </summary>
            private int _distance;
            private Rectangle _clientRectangle;

            /// <summary>
            /// Drives Step from a thread-pool thread. Start creates it and Finish stops and
            /// releases it.
            /// </summary>
            private System.Threading.Timer _timer;
            /// <summary>
            /// The alpha scale for the background is kept in Matrix33: Start sets it to 1, and Step
            /// sets it to 1 minus _fade.
            /// </summary>
            private ColorMatrix _cmBg;
            private float _fade;
            /// <summary>
            /// A 4-by-4 grid of blocks. The first index picks the column and the second picks the
            /// row.
            /// </summary>
            private Rectangle[,] _blackRectangle = new Rectangle[4, 4];
            private bool _b_Trial;

            // This makes the process of playing at a given framerate the most difficult
            // aspect of this whole project
            private int _transitionTime;
            /// <summary>
            /// Milliseconds per step. It sets the on-screen timer period, the caption clock
            /// increment outside recording, and the number of steps computed in Step.
            /// </summary>
            private int _stepTime;
            /// <summary>
            /// iFrame counts drawn frames and iFrameNext is the frame count Step waits for.
            /// Together they hold the animation to at most one step per painted frame.
            /// </summary>
            int iFrame; int iFrameNext;
            /// <summary>
            /// A private copy of the captions, filled by the constructor through AddLast and read
            /// by Draw.
            /// </summary>
            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            /// <summary>
            /// Empties the private caption list one node at a time. The constructor calls it before
            /// copying in the caller's captions.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }
            /// <summary>
            /// Builds a new caption entry from the given values and appends it. Captions are then
            /// tested in this order when drawn, so an earlier entry wins when time windows overlap.
            /// </summary>
            public void AddLast(int i_start, int i_duration,
                string stext,
                bool bPaintBG,
                Color colorText,
                int ipostext,
                string sfontName, int ifontSize,
                int ixstart,
                int ixend,
                Color colorTextBG)
            {
                TextTitleUnit3 ttu = new TextTitleUnit3();
                ttu.i_start_in_seconds = i_start;
                ttu.i_duration_in_seconds = i_duration;
                ttu.stext = stext;
                ttu.bPaintBG = bPaintBG;
                ttu.colorText = colorText;
                ttu.iposoftext = ipostext;
                ttu.fontName=   sfontName;
                ttu.ifontSize = ifontSize;
                ttu.i_x_start_in_image = ixstart;
                ttu.i_x_end_in_image = ixend;
                ttu.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(ttu);
            }
            /// <summary>
            /// The current playback position in milliseconds. It starts at the constructor's
            /// icurrentms and is advanced by Timer after each step; captions are shown against it.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// The recording frame size, used to place captions in recording mode.
            /// </summary>
            int irectw; int irecth;
            int i_play_width2;
            int i_play_height2;

            /// <summary>
            /// Sets the bounds from the background, or from the foreground when there is no
            /// background. It then lays out the block grid, copies the timing values and makes a
            /// private copy of the captions. The transition does not move until Start is called.
            /// </summary>
            public SlideWipeByBlockTransition(Bitmap fg,
                                              Bitmap bg,
                                               Bitmap fgorig,
                                                int transitionTime,
                                                int slideTime,
                                                int stepTime,
                                                int currentStep,
                                                bool m_b_trial,
                                                int icurrentms,
                 LinkedList<TextTitleUnit3> List_Text_Titles,
            int recw, int rech, int i_play_width, int i_play_height)
                : base(fg,
                       bg,
                        fgorig,
                       transitionTime,
                       slideTime,
                       stepTime,
                       currentStep,
                       m_b_trial)
            {

                // At least one image is required, because the bounds are taken from one of them.
                if ((bg == null) && (fg == null))
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", innerException: null);

                // With no background, a transparent 32-bit ARGB bitmap the size of the foreground
                // stands in as the background, so Draw always has something to fade.
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    _back = new Bitmap(_clientRectangle.Width,
                        _clientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Reading the background's size is retried once a second until it succeeds.
                    // There is no retry limit, so the constructor blocks until the size can be
                    // read.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch
                        {
                            // probably objec was trasferred from one thread to another and can not be resolved
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }

                // Integer block sizes. For a 1000-by-750 image each block is 250 by 187, so the
                // bottom 2 rows of pixels (750 - 4 × 187) belong to no block and are never
                // revealed.
                int i7 = _clientRectangle.Height / 4;
                int i8 = _clientRectangle.Width / 4;

                //Create the black rectangle 
                int i1, i2;

                int ipos1 = 0;
                int ipos2 = 0;
                // Builds the grid column by column. ipos2 steps across by one block width per
                // column, while ipos1 steps down within the column and is reset to 0 for the next
                // one.
                for (i1 = 0; i1 < 4; i1++)
                {
                    for (i2 = 0; i2 < 4; i2++)
                    {
                        _blackRectangle[i1, i2].Y = ipos1;
                        _blackRectangle[i1, i2].Height = i7;
                        _blackRectangle[i1, i2].X = ipos2;
                        _blackRectangle[i1, i2].Width = i8;
                        ipos1 += i7;


                    }
                    ipos2 += i8;
                    ipos1 = 0;
                }
                // A new ColorMatrix is the identity, so the background would be drawn unchanged
                // until Start and Step set its alpha.
                _cmBg = new System.Drawing.Imaging.ColorMatrix();

                _b_Trial = m_b_trial;
                this._transitionTime = transitionTime;
                this._stepTime = stepTime;
                iFrame = 0;
                iFrameNext = 1;
                // The caption clock starts at the playback position passed in, so captions line up
                // with the slideshow's overall timeline rather than the start of this transition.
                istartcurrentms = icurrentms;
                irectw = recw; irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;
                EmptyListTextTitles();

                #region Text Title Units
                // Each caller caption is copied field by field into a new entry through AddLast,
                // so the list this transition reads is its own.
                for (int i3 = 0; i3 < List_Text_Titles.Count; i3++)
                {
                    TextTitleUnit3 textTitleUnit_0 = List_Text_Titles.ElementAt(i3);

                    AddLast(textTitleUnit_0.i_start_in_seconds, textTitleUnit_0.i_duration_in_seconds, textTitleUnit_0.stext, textTitleUnit_0.bPaintBG, textTitleUnit_0.colorText, textTitleUnit_0.iposoftext, textTitleUnit_0.fontName, textTitleUnit_0.ifontSize, textTitleUnit_0.i_x_start_in_image, textTitleUnit_0.i_x_end_in_image, textTitleUnit_0.colorTextBG);
                }
                #endregion
             }
            /// <summary>
            /// The timer callback. Under _sync, it advances one step and the caption clock while
            /// the transition is running, not finished and not paused. Any exception is swallowed
            /// so it cannot escape onto the thread-pool thread.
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
                            if (_recordingmode == true)
                            {
                                // In recording mode the caption clock advances by the configured
                                // speed factor per tick instead of by real step time.
                                istartcurrentms = istartcurrentms + Transitions.Properties.Settings.Default.fSpeedFactor;
                            }
                            else
                            {
                                istartcurrentms = istartcurrentms + _stepTime;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            /// <summary>
            /// Creates the step timer and resets the reveal distance and background alpha under the
            /// lock. It then calls the base Start outside the lock.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    System.Threading.TimerCallback timerDelegate =
                        new System.Threading.TimerCallback(Timer);

                    if (_recordingmode == true)
                    {
                        // Recording ticks every 1 ms. Since Step waits for each frame to be drawn,
                        // recording in practice runs as fast as frames are produced.
                        _timer = new System.Threading.Timer(timerDelegate,
                            this,
                            (int)1,
                            (int)1);
                    }
                    else
                    {
                        // On screen, the first tick comes after one step time and later ticks
                        // follow every step time.
                        _timer = new System.Threading.Timer(timerDelegate,
                            this,
                            _stepTime,
                            _stepTime);
                    }
                    // Starting with nothing revealed and an opaque background means the first
                    // frame shows only the background.
                    _distance = 0;
                    _cmBg.Matrix33 = 1;
                }
                base.Start();
            }

            /// <summary>
            /// Advances the animation by one step, but only once the previous step's frame has been
            /// drawn. It updates the reveal distance and the background fade, may pause after the
            /// first step, and then calls the base Step.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // Draw increments iFrame, so this holds the animation until a frame has
                    // actually been painted, however fast the timer ticks.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }
                    iFrameNext++; 
                    // On the step whose count reaches transitionTime / stepTime, the position
                    // jumps straight to the full time and then adds one more step. With 1000 and
                    // 40, step 25 sets _currentStep to 1040, and both distance and fade reach
                    // their end values.
                    if (iFrameNext == (_transitionTime / _stepTime))
                    {
                        _currentStep = (int)_transitionTime;
                    }
                    _currentStep += _stepTime;

                    // Reveal height grows linearly to a quarter of the bounds' height and is
                    // capped at the bounds' width. With a height of 400, a transition time of 1000
                    // and a current step of 500: 100 × 500 / 1000 = 50 pixels.
                    _distance = Math.Min((_clientRectangle.Height / 4) * _currentStep / _transitionTime, _clientRectangle.Width);
                    _fade = Math.Min(1, (float)(_currentStep) / (float)(_transitionTime));
                    // _fade is capped at 1, so alpha never goes below 0 even after _currentStep
                    // passes the transition time.
                    _cmBg.Matrix33 = 1 - _fade;
                }
                // A one-shot request: after the first completed step the flag is cleared and the
                // transition pauses, so Timer stops stepping until the pause is lifted.
                if (m_b_Pause_After_First_Step == true)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }

                base.Step();
            }

            /// <summary>
            /// Stops the timer from firing again and then disposes of it under the lock. The base
            /// Finish is called outside the lock. A second call finds _timer null and skips
            /// straight to the base Finish.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        _timer.Change(
                            System.Threading.Timeout.Infinite,
                            System.Threading.Timeout.Infinite);
                        _timer.Dispose();
                        _timer = null;
                    }
                }
                base.Finish();
            }

            /// <summary>
            /// Paints one frame under _sync. It draws the fading background, then reveals the
            /// foreground block by block in a checkerboard: blocks whose column and row indexes sum
            /// to an even number grow downward from their top edge, and the others grow upward from
            /// their bottom edge. It then adds the banner and one caption and counts the frame.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (_back != null)
                        {
                            ImageAttributes att = new ImageAttributes();
                            att.SetColorMatrix(_cmBg);
                            try
                            {
                                g.DrawImage(_back,
                                            _clientRectangle,
                                            0,
                                            0,
                                            _clientRectangle.Width,
                                            _clientRectangle.Height,
                                            GraphicsUnit.Pixel,
                                            att);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                            att.Dispose();
                        }

                        if (_front != null)
                        {
                                // Even column with even row: the revealed part starts at the
                                // block's top and is _distance pixels tall. The same rectangle is
                                // used as source and destination, so the foreground shows through
                                // in place.
                                for (int i = 0; i < 4; i += 2)
                                {
                                    for (int j = 0; j < 4; j += 2)
                                    {
                                        Rectangle rectangle = new Rectangle();
                                        rectangle = _blackRectangle[i, j];
                                        rectangle.Height = _distance;
                                        try
                                        {
                                            g.DrawImage(_front, rectangle, rectangle, GraphicsUnit.Pixel);



                                        }
                                        catch
                                        {
                                            System.Threading.Thread.Sleep(0);
                                        }
                                    }
                                }
                           
                           
                            {
                                // Odd column with odd row grows downward from the top, like the
                                // even-even blocks; indexes 1 and 3 stay inside the 4-by-4 grid.
                                for (int i = 1; i < 5; i += 2)
                                {
                                    for (int j = 1; j < 5; j += 2)
                                    {
                                        Rectangle rectangle = new Rectangle();
                                        rectangle = _blackRectangle[i, j];
                                        rectangle.Height = _distance;
                                        try
                                        {
                                            g.DrawImage(_front, rectangle, rectangle, GraphicsUnit.Pixel);



                                        }
                                        catch
                                        {
                                            System.Threading.Thread.Sleep(0);
                                        }
                                    }
                                }
                            }
                           
                            {
                                // Odd column with even row grows upward from the bottom edge.
                                for (int i = 1; i < 5; i += 2)
                                {
                                    for (int j = 0; j < 4; j += 2)
                                    {
                                        Rectangle rectangle = new Rectangle();
                                        rectangle = _blackRectangle[i, j];
                                        // The top is moved up from the block's bottom by
                                        // _distance. For a block at Y = 0 with height 187 and
                                        // _distance 50, the revealed band is Y = 137 to 186.
                                        rectangle.Y = _blackRectangle[i, j].Y + _blackRectangle[i, j].Height - _distance;
                                        rectangle.Height = _distance;
                                        try
                                        {
                                            g.DrawImage(_front, rectangle, rectangle, GraphicsUnit.Pixel);



                                        }
                                        catch
                                        {
                                            System.Threading.Thread.Sleep(0);
                                        }
                                    }
                                }
                            }

                           
                          
                            {
                                // Even column with odd row also grows upward from the bottom edge,
                                // completing the checkerboard.
                                for (int i = 0; i < 4; i += 2)
                                {
                                    for (int j = 1; j < 5; j += 2)
                                    {
                                        Rectangle rectangle = new Rectangle();
                                        rectangle = _blackRectangle[i, j];
                                        rectangle.Y = _blackRectangle[i, j].Y + _blackRectangle[i, j].Height - _distance;
                                        rectangle.Height = _distance;
                                        try
                                        {
                                            g.DrawImage(_front, rectangle, rectangle, GraphicsUnit.Pixel);



                                        }
                                        catch
                                        {
                                            System.Threading.Thread.Sleep(0);
                                        }
                                    }
                                }
                            }

                        }
                        if (_b_Trial)
                            if (_recordingmode == true)
                            {
                                Font font = new Font("Arial", 20);
                                SolidBrush solidBrush = new SolidBrush(Color.Red); 
                                g.DrawString("Photo Slideshow Creator Pro Evaluation Version", font, solidBrush, 0, 0);

                                solidBrush.Dispose();
                                font.Dispose();
                            }
                        // Same caption rules as the vertical wipe: whole seconds, the first
                        // matching caption only, and the position code picks a cell of a 3-by-3
                        // grid with a 10-pixel margin.
                        for (int i5 = 0; i5 < List_Text_Titles_This.Count; i5++)
                        {
                            TextTitleUnit3 textTitleUnit_0 = List_Text_Titles_This.ElementAt(i5);


                            int i3 = istartcurrentms / 1000;

                            // Times are compared in whole seconds. With a start of 5 and a
                            // duration of 3, the caption shows while istartcurrentms is
                            // between 5000 and 7999.
                            if (i3 >= textTitleUnit_0.i_start_in_seconds && i3 < textTitleUnit_0.i_start_in_seconds + textTitleUnit_0.i_duration_in_seconds)
                            {
                                SolidBrush brush = new SolidBrush(textTitleUnit_0.colorText);
                                Font font = new Font(textTitleUnit_0.fontName, (float)(textTitleUnit_0.ifontSize));
                                SizeF sss = g.MeasureString(textTitleUnit_0.stext, font);

                                int ixstart, iystart; ixstart = iystart = 0;
                                int ioffset = 10;

                                int iwidtharea, iheightarea;
                                if (_recordingmode == true)
                                {
                                    iwidtharea = irectw; iheightarea = irecth;
                                }
                                else
                                {
                                    // On screen, this class places captions against the graphics
                                    // object's visible clip bounds rather than the transition's
                                    // bounds.
                                    iwidtharea = (int)g.VisibleClipBounds.Width;  
                                    iheightarea = (int)g.VisibleClipBounds.Height;
                                    
                                }

                                switch (textTitleUnit_0.iposoftext)
                                {
                                    case 0: //"Upper Left")
                                        ixstart = iystart = ioffset;
                                        break;

                                    case 1: //"Upper Center")
                                        ixstart = (int)(((float)(iwidtharea - sss.Width)) / 2.0f);
                                        iystart = ioffset;
                                        break;

                                    case 2:// "Upper Right")
                                        ixstart = (int)(iwidtharea - sss.Width) - ioffset;
                                        iystart = ioffset;
                                        break;

                                    case 3:// "Center Left")
                                        ixstart = ioffset;
                                        iystart =  (int)(((float)(iheightarea - sss.Height)) / 2.0f);
                                        break;

                                    case 4:// "Exactly Center")
                                        ixstart = (int)(((float)(iwidtharea - sss.Width)) / 2.0f);
                                        iystart = (int)(((float)(iheightarea - sss.Height)) / 2.0f);
                                        break;

                                    case 5:// "Center Right")
                                        ixstart = (int)(iwidtharea - sss.Width) - ioffset;
                                        iystart = (int)(((float)(iheightarea - sss.Height)) / 2.0f);
                                        break;

                                    case 6:// "Lower Left")
                                        ixstart = ioffset;
                                        iystart =  (int)(iheightarea - sss.Height) - ioffset;
                                        break;

                                    case 7:// "Lower Center")
                                        ixstart = (int)(((float)(iwidtharea - sss.Width)) / 2.0f);
                                        iystart =  (int)(iheightarea - sss.Height) - ioffset;
                                        break;

                                    case 8:// "Lower Right")
                                        // Code 8 applies no horizontal margin, so the text's right
                                        // edge sits on the area's right edge.
                                        ixstart =  (int)(iwidtharea - sss.Width );
                                        iystart =  (int)(iheightarea - sss.Height) - ioffset;
                                        break;
                                }

                                if (textTitleUnit_0.bPaintBG)
                                {
                                    Rectangle rectangle = new Rectangle(ixstart, iystart, (int)sss.Width, (int)sss.Height);
                                    SolidBrush myBrush1 = new SolidBrush(textTitleUnit_0.colorTextBG);
                                    g.FillRectangle(myBrush1, rectangle);
                                    myBrush1.Dispose();
                                }
                                g.DrawString(textTitleUnit_0.stext, font, brush, 
                                    (float)(ixstart),
                                    (float)(iystart));
                                font.Dispose();
                                brush.Dispose();
                                break;
                            }
                        }

                       
                        // Counting the frame here releases the next Step.
                        iFrame++;
                    }
                    else if (_finished)
                    {
                        g.DrawImage(_front, 0, 0);
                    }
                    else
                    {
                        g.DrawImage(_back, 0, 0);
                    }
                }
            }

            /// <summary>
            /// Swaps in new images under the lock and sets the bounds from the background, or from
            /// the foreground when there is no background. The block grid keeps the sizes computed
            /// in the constructor. RaiseChanged runs outside the lock.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;

                    // Determine the bounds of the transition
                    if (_back == null)
                        _clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
                    else
                        _clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
                }
                // Update the window, only if we are actually rolling
                RaiseChanged();
            }
        }
        #endregion 
        #region RotationClockwise
        /// <summary>
        /// Provides a slide wipe transition that rotates clockwise 
        /// </summary>
        private partial class SlideWipeRotationClockwiseTransition : Transition
        {
            /// <summary>
            /// Reset by nothing in this class, unlike the block wipe; the rotation is driven by
            /// dangle instead.
            /// </summary>
            private int _distance;
            private Rectangle _clientRectangle;

            private System.Threading.Timer _timer;
            private ColorMatrix _cmBg;
            private float _fade;
            private bool _b_Trial; 
            // This makes the process of playing at a given framerate the most difficult
            // aspect of this whole project
            private int _transitionTime;
            private int _stepTime;
            int iFrame; int iFrameNext;
            /// <summary>
            /// The current rotation angle. It starts at one step's worth and grows by danglestep on
            /// every step.
            /// </summary>
            private double dangle;
            private double danglestep;
            private int istartcurrentms;
            int irectw; int irecth;
            int i_play_width2;
            int i_play_height2;
            /// <summary>
            /// A private copy of the captions, filled by the constructor through AddLast.
            /// </summary>
            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            /// <summary>
            /// Empties the private caption list before the constructor copies in the caller's
            /// captions.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }
            /// <summary>
            /// Builds a new caption entry from the given values and appends it; list order decides
            /// which caption wins when time windows overlap.
            /// </summary>
            public void AddLast(int i_start, int i_duration,
                             string stext,
                             bool bPaintBG,
                             Color colorText,
                             int ipostext,
                             string sfontName, int ifontSize,
                             int ixstart,
                             int ixend,
                             Color colorTextBG)
            {
                TextTitleUnit3 ttu = new TextTitleUnit3();
                ttu.i_start_in_seconds = i_start;
                ttu.i_duration_in_seconds = i_duration;
                ttu.stext = stext;
                ttu.bPaintBG = bPaintBG;
                ttu.colorText = colorText;
                ttu.iposoftext = ipostext;
                ttu.fontName = sfontName;
                ttu.ifontSize = ifontSize;
                ttu.i_x_start_in_image = ixstart;
                ttu.i_x_end_in_image = ixend;
                ttu.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(ttu);
            }
            public SlideWipeRotationClockwiseTransition(
                Bitmap fg,
                Bitmap bg,
                Bitmap fgorig,
                int transitionTime,
                int slideTime,
                int stepTime,
                int currentStep,
                bool m_b_trial,
                 int icurrentms,
                 LinkedList<TextTitleUnit3> List_Text_Titles,
            int recw, int rech, int i_play_width, int i_play_height)
                : base(fg,
                    bg,
                    fgorig,
                    transitionTime,
                    slideTime,
                    stepTime,
                    currentStep,
                    m_b_trial)
            {

                if ((bg == null) && (fg == null))
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", innerException: null);

                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);  
                    _back = new Bitmap(_clientRectangle.Width,
                        _clientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Reading the background's size is retried once a second with no limit, so the
                    // constructor blocks until the size can be read.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch
                        {
                            // probably objec was trasferred from one thread to another and can not be resolved
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                
                }

               
                _cmBg = new System.Drawing.Imaging.ColorMatrix();

                _b_Trial = m_b_trial;
                this._transitionTime = transitionTime;
                this._stepTime = stepTime;
                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw; irecth = rech;
                i_play_width2 = i_play_width; i_play_height2 = i_play_height;
                EmptyListTextTitles();

                #region Text Title Units
                for (int i3 = 0; i3 < List_Text_Titles.Count; i3++)
                {
                    TextTitleUnit3 textTitleUnit_0 = List_Text_Titles.ElementAt(i3);
                    AddLast(textTitleUnit_0.i_start_in_seconds, textTitleUnit_0.i_duration_in_seconds, textTitleUnit_0.stext, textTitleUnit_0.bPaintBG, textTitleUnit_0.colorText, textTitleUnit_0.iposoftext, textTitleUnit_0.fontName, textTitleUnit_0.ifontSize, textTitleUnit_0.i_x_start_in_image, textTitleUnit_0.i_x_end_in_image, textTitleUnit_0.colorTextBG);
                }

                // With stepTime 40 and transitionTime 1000: 380 * 40 / 1000 = 15.2 degrees a step.
                // A zero transitionTime gives an infinite step.
                danglestep = 380 * stepTime / (double)transitionTime;
                // The angle starts at one step rather than 0.
                dangle = danglestep;
                #endregion
            }
            /// <summary>
            /// The timer callback. Under _sync, it steps and advances the caption clock only while
            /// the transition is running, not finished and not paused, and it swallows any
            /// exception.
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
                            if (_recordingmode == true)
                            {
                                // When recording, the caption clock moves by the configured speed
                                // factor per tick.
                                istartcurrentms = istartcurrentms + Transitions.Properties.Settings.Default.fSpeedFactor;
                            }
                            else
                            {
                                istartcurrentms = istartcurrentms + _stepTime;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            /// <summary>
            /// Creates the timer, with a 1 ms period in recording mode and the step time otherwise,
            /// and makes the background opaque. The base Start is called outside the lock.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    System.Threading.TimerCallback timerDelegate =
                        new System.Threading.TimerCallback(Timer);

                    if (_recordingmode == true)
                    {
                        _timer = new System.Threading.Timer(timerDelegate,
                            this,
                            (int)1,
                            (int)1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(timerDelegate,
                            this,
                            _stepTime,
                            _stepTime);
                    }
                    _cmBg.Matrix33 = 1;
                }
                base.Start();
            }

            /// <summary>
            /// Waits until the previous step's frame has been drawn, then advances time, angle and
            /// background fade. It may pause after the first step, then calls the base Step.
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
                    // On the step whose count reaches transitionTime / stepTime, time jumps to the
                    // full length plus one step, so the fade completes.
                    if (iFrameNext == (_transitionTime / _stepTime))
                    {
                        _currentStep = (int)_transitionTime;
                    }
                    _currentStep += _stepTime;
                    // The angle keeps growing by the same amount every step and has no cap here,
                    // unlike the fade, which is capped at 1.
                    dangle += danglestep;

                    _fade = Math.Min(1, (float)(_currentStep) / (float)(_transitionTime));

                    _cmBg.Matrix33 = 1 - _fade;
                }

                // A one-shot pause after the first completed step; the flag is cleared so it fires
                // only once.
                if (m_b_Pause_After_First_Step == true)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }

                base.Step();
            }

            /// <summary>
            /// Stops and disposes of the timer under the lock, so that a repeated call is harmless,
            /// and then calls the base Finish outside the lock.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        _timer.Change(
                            System.Threading.Timeout.Infinite,
                            System.Threading.Timeout.Infinite);
                        _timer.Dispose();
                        _timer = null;
                    }
                }
                base.Finish();
            }

        }
        #endregion
    }
}
