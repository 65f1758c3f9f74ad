/*
 * Three slide transitions that move or squeeze a foreground bitmap over a fading background
 * bitmap, with timed text captions drawn on top. Start creates a thread-pool timer whose callback
 * calls Step and moves a millisecond caption clock forward. Step derives the slide offsets and the
 * background alpha from _currentStep over _transitionTime. Draw paints the faded background, then
 * the moving or stretched foreground, then an optional trial notice and at most one caption. Step
 * and Draw take turns through the iFrame and iFrameNext counters, so the animation moves on only
 * after a frame has been painted. Shared state is read and written under _sync, and Finish stops
 * and disposes the timer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;

namespace Transitions
{
    public partial class ucTransitions : System.Windows.Forms.UserControl, ICustomTypeDescriptor
    {
       

         

        private partial class SlideBottomRightToTopLeftTransition : ucTransitions.Transition
        {
            /// <summary>
            /// Captions that Draw checks on every frame; the constructor fills this list from the
            /// caller's list.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Needs at least one of fg and bg, and the client rectangle takes bg's size when bg is
            /// present, otherwise fg's. It also seeds the frame counters, starts the caption clock
            /// at icurrentms, stores the recording size recw by rech and copies the captions.
            /// slideTime, currentStep and fgorig are only passed on to the base constructor here.
            /// </summary>
            public SlideBottomRightToTopLeftTransition(System.Drawing.Bitmap fg, System.Drawing.Bitmap bg,
                System.Drawing.Bitmap fgorig,
                int transitionTime, int slideTime, int stepTime, int currentStep,
                bool m_b_trial, int icurrentms,
                LinkedList<TextTitleUnit3> List_Text_Titles,
                int recw, int rech,
                int i_play_width, int i_play_height)

                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // With both images null there is nothing to size the transition from, so
                // construction stops with ArgumentNullException.
                if (((((bg == null)) && (fg == null))))
                {
                    throw new System.ArgumentNullException("Either the foreground or background image must be non-null for fade transition", ((System.Exception)(null)));
                }
                if ((bg == null))
                {
                    // With no background, the foreground's size defines the area the slide covers.
                    this._clientRectangle = new System.Drawing.Rectangle(0, 0, fg.Width, fg.Height);
                }
                else
                {
                    // Reading bg's size is retried once a second until it succeeds. While the read
                    // keeps throwing, the constructor does not return.
                    while (true)
                    {
                        try
                        {
                            this._clientRectangle = new System.Drawing.Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }
                this._b_Trial = m_b_trial;
                // A new ColorMatrix is the identity, so the background starts fully opaque until
                // Step lowers Matrix33, the alpha scale.
                this._cmBg = new System.Drawing.Imaging.ColorMatrix();
                this._transitionTime = transitionTime;
                this._stepTime = stepTime;

                // iFrame counts painted frames and iFrameNext is the frame count Step waits for.
                // Starting at 0 and 1 makes the first Step wait until Draw has run once.
                iFrame = 0;
                iFrameNext = 1;

                // The caption clock in milliseconds starts at the slideshow position passed in,
                // and Timer moves it forward on each tick.
                istartcurrentms = icurrentms;

                // Frame size used to place captions in recording mode, where the Graphics clip
                // bounds are not consulted.
                irectw = recw;
                irecth = rech;

                 i_play_width2 = i_play_width;
                 i_play_height2 = i_play_height;

                // Clears any earlier captions, then copies each of the caller's entries through
                // AddLast in list order.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 cur = List_Text_Titles.ElementAt(i);
                    AddLast(cur.i_start_in_seconds, cur.i_duration_in_seconds, cur.stext,
                        cur.bPaintBG, cur.colorText, cur.iposoftext, cur.fontName, cur.ifontSize,
                        cur.i_x_start_in_image, cur.i_x_end_in_image, cur.colorTextBG);
                }
            }

            /// <summary>
            /// Thread-pool callback. Under _sync it calls Step only while transitioning, not
            /// finished and not paused, then advances the caption clock: by
            /// Settings.Default.fSpeedFactor in recording mode, otherwise by one step period. The
            /// clock advances on every such tick, even when Step returns early because Draw has not
            /// caught up. Any exception is swallowed, since an unhandled exception on a thread-pool
            /// thread ends the process.
            /// </summary>
            private void Timer(object state)
            {
                try
                {
                    lock (_sync)
                    {
                        if (((_transitioning && !_finished) && !_paused))
                        {
                            this.Step();
                            if (_recordingmode)
                            {
                                istartcurrentms += Transitions.Properties.Settings.Default.fSpeedFactor;
                            }
                            else
                            {
                                this.istartcurrentms += this._stepTime;
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Creates the step timer and resets the slide to its starting state, with zero offsets
            /// and an opaque background. In recording mode the timer fires every millisecond;
            /// otherwise it first waits _stepTime ms and then repeats every _stepTime ms. The
            /// callback locks _sync, so creating the timer inside the lock keeps any callback from
            /// running Step before these fields are reset. base.Start runs after the lock is
            /// released.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        this._timer = new System.Threading.Timer(new System.Threading.TimerCallback(this.Timer), this, 1, 1);
                    }
                    else
                    {
                        this._timer = new System.Threading.Timer(new System.Threading.TimerCallback(this.Timer), this, _stepTime, _stepTime);
                    }
                    this._distanceX = 0;
                    this._distanceY = 0;
                    this._cmBg.Matrix33 = 1f;
                }
                base.Start();
            }

            /// <summary>
            /// Advances the animation by one step, but only once Draw has painted the previous
            /// frame. The offsets and the fade all come from _currentStep divided by
            /// _transitionTime, so they move linearly and clamp at full size and full fade.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // Draw raises iFrame once per painted frame, and until iFrame reaches
                    // iFrameNext this call changes nothing. Example: with iFrame 0 and iFrameNext
                    // 1 the call returns at once; after one Draw, iFrame is 1, so the step runs
                    // and iFrameNext becomes 2.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }
                    iFrameNext++;

                    // On the step where iFrameNext equals _transitionTime / _stepTime,
                    // _currentStep jumps to the full time, and the next line pushes it past the
                    // end so every value below clamps. Example: 1000 ms in 50 ms steps gives 20,
                    // and on that step _currentStep becomes 1050, the fade is 1 and both offsets
                    // are full. iFrameNext is already 2 on the first step that advances, so a
                    // ratio below 2 never matches.
                    if (this.iFrameNext == (this._transitionTime / this._stepTime))
                    {
                        this._currentStep = this._transitionTime;
                    }

                    this._currentStep += this._stepTime;

                    // The offsets grow in proportion to elapsed time and stop at the full width
                    // and height. Example: an 800×600 area at 250 of 1000 ms gives 200 and 150.
                    // The multiplication runs before the integer division, so only the pixel
                    // result is truncated.
                    this._distanceX = System.Math.Min(this._clientRectangle.Width * this._currentStep / this._transitionTime, this._clientRectangle.Width);
                    this._distanceY = System.Math.Min(this._clientRectangle.Height * this._currentStep / this._transitionTime, this._clientRectangle.Height);

                    // The fade runs from 0 to 1 across the transition. Matrix33 scales the
                    // background's alpha, so at a fade of 0.25 the background is drawn at 75%
                    // opacity.
                    this._fade = System.Math.Min(1f, ((float)(this._currentStep)) / ((float)(this._transitionTime)));
                    this._cmBg.Matrix33 = 1f - this._fade;
                }
                // Only a step that actually advanced gets here. The one-shot flag therefore pauses
                // the transition right after its first real step and is then cleared.
                if (m_b_Pause_After_First_Step)
                {
                    this._paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                base.Step();
            }

            /// <summary>
            /// Stops the timer before disposing it so no further ticks are scheduled, and nulls the
            /// field so a second Finish skips this block. base.Finish runs outside the lock.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if ((this._timer != null))
                    {
                        this._timer.Change(-1, -1);
                        this._timer.Dispose();
                        this._timer = null;
                    }
                }
                base.Finish();
            }

            /// <summary>
            /// Paints one frame under _sync. While transitioning it draws the fading background
            /// moving up-left, the foreground entering from the bottom-right corner, the trial
            /// notice in recording mode and at most one caption. It then counts the frame so Step
            /// may advance. Outside a transition it paints the foreground at the origin once
            /// finished, and the background before that.
            /// </summary>
            public override void Draw(System.Drawing.Graphics g)
            {
                lock (_sync)
                {
                    if (this._transitioning)
                    {
                        // When not recording, pending window messages are pumped before painting,
                        // and this runs while _sync is still held.
                        if (!_recordingmode)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        System.Drawing.Rectangle r0 = new System.Drawing.Rectangle();
                        System.Drawing.Rectangle r1 = new System.Drawing.Rectangle();
                        // r0 is the source area: the whole image from its top-left corner.
                        r0 = this._clientRectangle;
                        r0.X = 0;
                        r0.Y = 0;
                        r0.Width = this._clientRectangle.Width;
                        r0.Height = this._clientRectangle.Height;

                        // The background's destination is shifted up and left by the current
                        // offsets, so the background leaves through the top-left corner. Example:
                        // offsets 200 and 150 place it at (-200, -150).
                        r1 = r0;
                        r1.X = (-1 * this._distanceX);
                        r1.Y = (-1 * this._distanceY);

                        if ((this._back != null))
                        {
                            // ImageAttributes carries the alpha-scaling matrix. It is disposed
                            // right after the draw, whether or not the draw threw.
                            System.Drawing.Imaging.ImageAttributes it = new System.Drawing.Imaging.ImageAttributes();
                            it.SetColorMatrix(this._cmBg);
                            try
                            {
                                // A failed draw is swallowed and the frame continues without the
                                // background.
                                g.DrawImage(this._back, r1, r0.X, r0.Y, r0.Width, r0.Height, System.Drawing.GraphicsUnit.Pixel, it);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                            it.Dispose();
                        }

                        r0 = this._clientRectangle;
                        r0.X = 0;
                        r0.Y = 0;
                        r0.Width = this._clientRectangle.Width;
                        r0.Height = this._clientRectangle.Height;

                        // The foreground starts one full size right of and below the visible area
                        // and moves in by the same offsets. Example: 800×600 with offsets 200 and
                        // 150 places it at (600, 450), and with full offsets it reaches (0, 0).
                        r1.X = this._clientRectangle.Width - this._distanceX;
                        r1.Y = this._clientRectangle.Height - this._distanceY;
                        r1.Width = this._clientRectangle.Width;
                        r1.Height = this._clientRectangle.Height;

                        if ((this._front != null))
                        {
                            try
                            {
                                // Source and destination are the same size, so the foreground is
                                // drawn unscaled; a failure is swallowed as for the background.
                                g.DrawImage(this._front, r1, r0, System.Drawing.GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                        }

                        // In trial and recording mode a red notice in a 20-point font is drawn at
                        // the top-left of each frame. It comes after the images so it stays above
                        // them, and before the captions so a caption can cover it.
                        if (((_b_Trial) && (_recordingmode)))
                        {
                            Font tmpfont = new Font("Arial", 20);
                            SolidBrush mybrush = new SolidBrush(System.Drawing.Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", tmpfont, mybrush, 0, 0);
                            mybrush.Dispose();
                            tmpfont.Dispose();
                        }

                        // Captions are checked in list order, and the loop breaks after drawing
                        // the first one whose window covers the current second. At most one
                        // caption shows per frame, even when windows overlap.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 cur = List_Text_Titles_This.ElementAt(i);
                            int icurrentseconds = istartcurrentms / 1000;
                            // The caption window uses whole seconds, including the start second
                            // and excluding the end. Example: start 2 with duration 3 shows the
                            // caption while the clock reads 2, 3 or 4 seconds, that is from 2000
                            // to 4999 ms. A duration of 0 or less is never shown.
                            if (icurrentseconds >= cur.i_start_in_seconds && icurrentseconds < (cur.i_start_in_seconds + cur.i_duration_in_seconds))
                            {
                                // Brush and font are built each frame from the caption's settings
                                // and disposed after drawing. MeasureString gives the box used
                                // both for placement and for the background fill.
                                SolidBrush tmpbrushtext = new SolidBrush(cur.colorText);
                                Font tmpfont = new Font(cur.fontName, (float)cur.ifontSize);
                                SizeF myfsize = g.MeasureString(cur.stext, tmpfont);
                                int ix = 0;
                                int iy = 0;
                                // Fixed 10-pixel margin from the edges, used by most positions.
                                int ispacing = 10;
                                // iposoftext picks a cell of a 3×3 grid: 0 to 2 is the top row
                                // from left to right, 3 to 5 the middle row and 6 to 8 the bottom
                                // row. Any other value leaves the text at (0, 0).
                                switch (cur.iposoftext)
                                {
                                    // Top-left, 10 pixels in from both edges.
                                    case 0:
                                        ix = iy = ispacing;
                                        break;
                                    case 1:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            // The frame size is the recording size in recording
                                            // mode and the Graphics visible clip bounds when
                                            // drawing on screen.
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)g.VisibleClipBounds.Width;
                                                iheight = (int)g.VisibleClipBounds.Height;
                                            }
                                            // Centred horizontally at the top. Example: width 800
                                            // and text 200 wide give x 300 and y 10. Text wider
                                            // than the frame gets a negative x.
                                            ix = (int)((iwidth - myfsize.Width) / 2);
                                            iy = ispacing;

                                        }
                                        break;
                                    case 2:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)g.VisibleClipBounds.Width;
                                                iheight = (int)g.VisibleClipBounds.Height;
                                            }
                                            // Top-right with a 10-pixel margin. Example: width 800
                                            // and text 200 wide give x 590.
                                            ix = (int)((iwidth - myfsize.Width)) - ispacing;
                                            iy = ispacing;

                                        }
                                        break;
                                    case 3:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }
                                            ix = ispacing;
                                            // Vertically centred at the left edge. Example: height
                                            // 600 and text 40 high give y 280.
                                            iy = (int)(((iheight - myfsize.Height) / 2));

                                        }
                                        break;
                                    case 4:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);

                                            }
                                            // Centred in both directions. Example: 800×600 with
                                            // 200×40 text gives (300, 280).
                                            ix = (int)(((iwidth - myfsize.Width) / 2));

                                            iy = (int)(((iheight - myfsize.Height) / 2));

                                        }
                                        break;
                                    case 5:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }

                                            // Vertically centred, 10 pixels in from the right
                                            // edge.
                                            ix = (int)((iwidth - myfsize.Width) - ispacing);
                                            iy = (int)(((iheight - myfsize.Height) / 2));

                                        }
                                        break;
                                    case 6:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }
                                            ix = ispacing;
                                            // Bottom-left. y is the height less the text height
                                            // less the margin, for example 600 − 40 − 10 = 550.
                                            iy = (int)((iheight - myfsize.Height) - ispacing);

                                        }
                                        break;
                                    case 7:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }

                                            // Horizontally centred, 10 pixels above the bottom
                                            // edge.
                                            ix = (int)((iwidth - myfsize.Width) / 2);
                                            iy = (int)((iheight - myfsize.Height) - ispacing);

                                        }
                                        break;
                                    case 8:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }

                                            // Bottom-right with no horizontal margin, so the text
                                            // touches the right edge. Example: width 800 and text
                                            // 200 wide give x 600.
                                            ix = (int)((iwidth - myfsize.Width));
                                            iy = (int)((iheight - myfsize.Height) - ispacing);

                                        }
                                        break;
                                }
                                // The optional backing box is filled first, at the text's measured
                                // size, so the text is drawn on top of it.
                                if (cur.bPaintBG)
                                {
                                    Rectangle rectbg = new Rectangle(ix, iy, (int)myfsize.Width, (int)myfsize.Height);
                                    SolidBrush mybrusbg = new SolidBrush(cur.colorTextBG);
                                    g.FillRectangle(mybrusbg, rectbg);
                                    mybrusbg.Dispose();
                                }
                                g.DrawString(cur.stext, tmpfont, tmpbrushtext, (float)ix, (float)iy);
                                tmpfont.Dispose();
                                tmpbrushtext.Dispose();
                                break;
                            }
                        }
                        // Counts this painted frame; Step compares the count with iFrameNext to
                        // decide whether to advance.
                        iFrame++;
                        return;
                    }
                    // Once finished, the foreground is shown alone; before the transition has
                    // started, only the background is shown.
                    if (this._finished)
                    {
                        g.DrawImage(this._front, 0, 0);
                        return;
                    }
                    g.DrawImage(this._back, 0, 0);
                }
            }

            /// <summary>
            /// Swaps in the new images and recomputes the client rectangle from the background, or
            /// from the foreground when there is none. The offsets keep their pixel values until
            /// the next Step recomputes them. RaiseChanged is called after the lock is released.
            /// </summary>
            public override void Resize(System.Drawing.Bitmap newFront, System.Drawing.Bitmap newBack)
            {
                lock (_sync)
                {
                    this._front = newFront;
                    this._back = newBack;
                    // When newBack is null, newFront must be non-null, because its size is read
                    // here.
                    if ((this._back == null))
                    {
                        this._clientRectangle = new System.Drawing.Rectangle(0, 0, this._front.Width, this._front.Height);
                    }
                    else
                    {
                        this._clientRectangle = new System.Drawing.Rectangle(0, 0, this._back.Width, this._back.Height);
                    }
                }
                this.RaiseChanged();
            }

        }

        /// <summary>
        /// Same timer, frame pacing and caption drawing as the slide above. Here the background
        /// leaves through the top-right corner and the foreground enters from the bottom-left.
        /// </summary>
        private class SlideBottomLeftToTopRightTransition : ucTransitions.Transition
        {

            /// <summary>
            /// Captions filled by the constructor and scanned by Draw on every frame.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Removes nodes from the front until the list is empty; an already empty list is left
            /// as it is.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }
            /// <summary>
            /// Stores a new TextTitleUnit3 built from the arguments at the end of the list. Later
            /// changes to the caller's own entries therefore do not reach this list.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, System.Drawing.Color colorText,
               int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, System.Drawing.Color colorTextBG)
            {
                TextTitleUnit3 cur = new TextTitleUnit3();
                cur.i_start_in_seconds = i_start;
                cur.i_duration_in_seconds = i_duration;
                cur.stext = stext;
                cur.bPaintBG = bPaintBG;
                cur.colorText = colorText;
                cur.iposoftext = ipostext;
                cur.fontName = sfontName;
                cur.ifontSize = ifontSize;
                cur.i_x_start_in_image = ixstart;
                cur.i_x_end_in_image = ixend;
                cur.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(cur);
            }

            /// <summary>
            /// Like the other corner slide's constructor: one of bg and fg must be non-null, bg's
            /// size is used when present, and the captions are rebuilt from List_Text_Titles in
            /// order.
            /// </summary>
            public SlideBottomLeftToTopRightTransition(System.Drawing.Bitmap fg, System.Drawing.Bitmap bg,
                System.Drawing.Bitmap fgorig,
                  int transitionTime, int slideTime, int stepTime, int currentStep,
                bool m_b_trial, int icurrentms,
                LinkedList<TextTitleUnit3> List_Text_Titles,
                int recw, int rech,
                int i_play_width, int i_play_height)

                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // Both images null leaves no size to work from, so construction throws.
                if (((((bg == null)) && (fg == null))))
                {
                    throw new System.ArgumentNullException("Either the foreground or background image must be non-null for fade transition", ((System.Exception)(null)));
                }
                if ((bg == null))
                {
                    // Without a background, the foreground's size sets the slide area.
                    this._clientRectangle = new System.Drawing.Rectangle(0, 0, fg.Width, fg.Height);
                }
                else
                {
                    // bg's size is read again once a second until the read succeeds, and
                    // construction blocks for as long as it keeps failing.
                    while (true)
                    {
                        try
                        {
                            this._clientRectangle = new System.Drawing.Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }
                this._b_Trial = m_b_trial;
                // Identity matrix, so the background is opaque until the first step.
                this._cmBg = new System.Drawing.Imaging.ColorMatrix();
                this._transitionTime = transitionTime;
                this._stepTime = stepTime;

                // Draw has painted no frame yet, and Step waits for the first one.
                iFrame = 0;
                iFrameNext = 1;

                // Starting caption clock, in ms.
                istartcurrentms = icurrentms;

                // Caption placement size for recording mode.
                irectw = recw;
                irecth = rech;

                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // Clear, then copy every caller caption in order.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 cur = List_Text_Titles.ElementAt(i);
                    AddLast(cur.i_start_in_seconds, cur.i_duration_in_seconds, cur.stext,
                        cur.bPaintBG, cur.colorText, cur.iposoftext, cur.fontName, cur.ifontSize,
                        cur.i_x_start_in_image, cur.i_x_end_in_image, cur.colorTextBG);
                }
            }
            /// <summary>
            /// Count of painted frames, raised by Draw, and the frame Step waits for. Together they
            /// let Step advance at most once per drawn frame.
            /// </summary>
            int iFrame;
            int iFrameNext;

            /// <summary>
            /// Caption clock in milliseconds, compared against whole-second caption windows.
            /// </summary>
            int istartcurrentms;

            /// <summary>
            /// Recording frame size, used for caption placement only in recording mode.
            /// </summary>
            int irectw;
            int irecth;
            int i_play_width2;
            int i_play_height2;




            /// <summary>
            /// Current slide offsets in pixels, from 0 up to the client width and height.
            /// </summary>
            private int _distanceX;
            private int _distanceY;

            /// <summary>
            /// Area the slide covers. It is always at (0, 0) and sized from the background, or from
            /// the foreground when there is no background.
            /// </summary>
            private System.Drawing.Rectangle _clientRectangle;
            /// <summary>
            /// Step timer, created by Start and stopped and nulled by Finish.
            /// </summary>
            private System.Threading.Timer _timer;
            private bool _b_Trial;
            /// <summary>
            /// Identity except Matrix33, which Step sets to 1 − _fade to fade the background's
            /// alpha.
            /// </summary>
            private System.Drawing.Imaging.ColorMatrix _cmBg;
            /// <summary>
            /// Share of the transition elapsed, from 0 to 1.
            /// </summary>
            private float _fade;
            private int _transitionTime;
            private int _stepTime;

            /// <summary>
            /// Tick handler: calls Step while the transition is running and not paused, then moves
            /// the caption clock forward even if Step did nothing. Any exception is swallowed so it
            /// cannot escape the thread-pool thread.
            /// </summary>
            private void Timer(object state)
            {
                try
                {
                    lock (_sync)
                    {
                        if (((_transitioning && !_finished) && !_paused))
                        {
                            this.Step();
                            if (_recordingmode)
                            {
                                istartcurrentms += Transitions.Properties.Settings.Default.fSpeedFactor;
                            }
                            else
                            {
                                this.istartcurrentms += this._stepTime;
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Starts the step timer, firing every 1 ms when recording and every _stepTime ms
            /// otherwise. It resets the offsets and alpha under _sync so the first tick sees the
            /// start state.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        this._timer = new System.Threading.Timer(new System.Threading.TimerCallback(this.Timer), this, 1, 1);
                    }
                    else
                    {
                        this._timer = new System.Threading.Timer(new System.Threading.TimerCallback(this.Timer), this, _stepTime, _stepTime);
                    }
                    this._distanceX = 0;
                    this._distanceY = 0;
                    this._cmBg.Matrix33 = 1f;
                }
                base.Start();
            }

            /// <summary>
            /// Advances only after Draw has painted the last frame, then derives the offsets and
            /// fade from _currentStep.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // No new painted frame since the last advance, so nothing moves.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }
                    iFrameNext++;

                    // When iFrameNext reaches the step count, _currentStep is set to the full
                    // time; the addition below then carries it past the end, so the values clamp
                    // to full.
                    if (this.iFrameNext == (this._transitionTime / this._stepTime))
                    {
                        this._currentStep = this._transitionTime;
                    }

                    this._currentStep += this._stepTime;

                    // Example: a 1024×768 area at half time gives offsets of 512 and 384.
                    this._distanceX = System.Math.Min(this._clientRectangle.Width * this._currentStep / this._transitionTime, this._clientRectangle.Width);
                    this._distanceY = System.Math.Min(this._clientRectangle.Height * this._currentStep / this._transitionTime, this._clientRectangle.Height);

                    // The background alpha drops from 1 to 0 as the fade rises.
                    this._fade = System.Math.Min(1f, ((float)(this._currentStep)) / ((float)(this._transitionTime)));
                    this._cmBg.Matrix33 = 1f - this._fade;
                }
                // Pause once after the first step that actually advanced, then clear the request.
                if (m_b_Pause_After_First_Step)
                {
                    this._paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                base.Step();
            }

            /// <summary>
            /// Disables and disposes the timer once; later calls find it null and go straight to
            /// base.Finish.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if ((this._timer != null))
                    {
                        this._timer.Change(-1, -1);
                        this._timer.Dispose();
                        this._timer = null;
                    }
                }
                base.Finish();
            }

            /// <summary>
            /// Paints the background sliding up-right with fading alpha, the foreground entering
            /// from the bottom-left, the trial notice and the first matching caption, then counts
            /// the frame. Outside a transition it paints the foreground at the origin once
            /// finished, otherwise the background.
            /// </summary>
            public override void Draw(System.Drawing.Graphics g)
            {
                lock (_sync)
                {
                    if (this._transitioning)
                    {
                        if (!_recordingmode)
                        {
                            // Window messages are pumped only when not recording, while _sync is
                            // held.
                            System.Windows.Forms.Application.DoEvents();
                        }

                        System.Drawing.Rectangle r0 = new System.Drawing.Rectangle();
                        System.Drawing.Rectangle r1 = new System.Drawing.Rectangle();
                        // _clientRectangle is always built at (0, 0), so r0 covers the whole
                        // source image without X and Y being set here.
                        r0 = this._clientRectangle;
                        r0.Height = this._clientRectangle.Height;
                        r0.Width = this._clientRectangle.Width;
                        r1 = r0;
                        // The background moves right and up. Example: offsets 200 and 150 place it
                        // at (200, -150).
                        r1.X = (this._distanceX);
                        r1.Y = (-1 * this._distanceY);

                        if ((this._back != null))
                        {
                            System.Drawing.Imaging.ImageAttributes it = new System.Drawing.Imaging.ImageAttributes();
                            it.SetColorMatrix(this._cmBg);
                            try
                            {
                                // A failed draw is swallowed and the frame goes on.
                                g.DrawImage(this._back, r1, r0.X, r0.Y, r0.Width, r0.Height, System.Drawing.GraphicsUnit.Pixel, it);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                            it.Dispose();
                        }
                        r0 = this._clientRectangle;
                        r0.X = 0;
                        r0.Y = 0;
                        r0.Width = this._clientRectangle.Width;
                        r0.Height = this._clientRectangle.Height;

                        // The foreground starts one width to the left and one height below, then
                        // moves right and up. Example: 800×600 with offsets 200 and 150 gives
                        // (-600, 450), and full offsets give (0, 0).
                        r1.X = -1 * this._clientRectangle.Width + this._distanceX;
                        r1.Y = this._clientRectangle.Height - this._distanceY;
                        r1.Width = this._clientRectangle.Width;
                        r1.Height = this._clientRectangle.Height;

                        if ((this._front != null))
                        {
                            try
                            {
                                // Same-size source and destination, so no scaling takes place.
                                g.DrawImage(this._front, r1, r0, System.Drawing.GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                        }


                        // The red notice appears only when both the trial flag and recording mode
                        // are set, and captions drawn below can overlap it.
                        if (((_b_Trial) && (_recordingmode)))
                        {
                            Font tmpfont = new Font("Arial", 20);
                            SolidBrush mybrush = new SolidBrush(System.Drawing.Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", tmpfont, mybrush, 0, 0);
                            mybrush.Dispose();
                             
                            tmpfont.Dispose(); 
                        }

                        // The first caption in list order whose window holds the current second is
                        // drawn, and the loop then stops.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 cur = List_Text_Titles_This.ElementAt(i);
                            int icurrentseconds = istartcurrentms / 1000;
                            // Whole-second window, the start included; a duration of 0 or less
                            // never shows.
                            if (icurrentseconds >= cur.i_start_in_seconds && icurrentseconds < (cur.i_start_in_seconds + cur.i_duration_in_seconds))
                            {
                                // Disposable drawing objects are created per caption and released
                                // after DrawString.
                                SolidBrush tmpbrushtext = new SolidBrush(cur.colorText);
                                Font tmpfont = new Font(cur.fontName, (float)cur.ifontSize);
                                SizeF myfsize = g.MeasureString(cur.stext, tmpfont);
                                int ix = 0;
                                int iy = 0;
                                int ispacing = 10;
                                // Grid position from 0 (top-left) to 8 (bottom-right), row by row;
                                // unknown values draw at (0, 0).
                                switch (cur.iposoftext)
                                {
                                    case 0:
                                        ix = iy = ispacing;
                                        break;
                                    case 1:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            // Recording uses the stored frame size; on-screen
                                            // drawing uses the visible clip bounds.
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)g.VisibleClipBounds.Width;
                                                iheight = (int)g.VisibleClipBounds.Height;
                                            }
                                            // Top centre. Example: width 640 and text 100 wide
                                            // give x 270.
                                            ix = (int)((iwidth - myfsize.Width) / 2);
                                            iy = ispacing;

                                        }
                                        break;
                                    case 2:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)g.VisibleClipBounds.Width;
                                                iheight = (int)g.VisibleClipBounds.Height;
                                            }
                                            // Top-right with a 10-pixel margin.
                                            ix = (int)((iwidth - myfsize.Width)) - ispacing;
                                            iy = ispacing;

                                        }
                                        break;
                                    case 3:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }
                                            ix = ispacing;
                                            // Left edge, vertically centred.
                                            iy = (int)(((iheight - myfsize.Height) / 2));

                                        }
                                        break;
                                    case 4:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);

                                            }
                                            // Dead centre of the frame.
                                            ix = (int)(((iwidth - myfsize.Width) / 2));

                                            iy = (int)(((iheight - myfsize.Height) / 2));

                                        }
                                        break;
                                    case 5:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }

                                            // Right edge with a margin, vertically centred.
                                            ix = (int)((iwidth - myfsize.Width) - ispacing);
                                            iy = (int)(((iheight - myfsize.Height) / 2));

                                        }
                                        break;
                                    case 6:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }
                                            ix = ispacing;
                                            // Bottom-left, 10 pixels in from the left and from the
                                            // bottom.
                                            iy = (int)((iheight - myfsize.Height) - ispacing);

                                        }
                                        break;
                                    case 7:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }

                                            // Bottom centre, 10 pixels above the bottom.
                                            ix = (int)((iwidth - myfsize.Width) / 2);
                                            iy = (int)((iheight - myfsize.Height) - ispacing);

                                        }
                                        break;
                                    case 8:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }

                                            // Bottom-right, flush with the right edge and 10
                                            // pixels above the bottom.
                                            ix = (int)((iwidth - myfsize.Width));
                                            iy = (int)((iheight - myfsize.Height) - ispacing);

                                        }
                                        break;
                                }
                                // The backing box matches the measured text size and is painted
                                // before the text.
                                if (cur.bPaintBG)
                                {
                                    Rectangle rectbg = new Rectangle(ix, iy, (int)myfsize.Width, (int)myfsize.Height);
                                    SolidBrush mybrusbg = new SolidBrush(cur.colorTextBG);
                                    g.FillRectangle(mybrusbg, rectbg);
                                    mybrusbg.Dispose();
                                }
                                g.DrawString(cur.stext, tmpfont, tmpbrushtext, (float)ix, (float)iy);
                                tmpfont.Dispose();
                                tmpbrushtext.Dispose();
                                break;
                            }
                        }
                        // Lets the next Step advance.
                        iFrame++;
                        return;
                    }
                    // After the transition only the foreground is shown; before it, only the
                    // background.
                    if (this._finished)
                    {
                        g.DrawImage(this._front, 0, 0);
                        return;
                    }
                    g.DrawImage(this._back, 0, 0);
                }
            }

            /// <summary>
            /// Replaces both images and resizes the client rectangle, preferring the background's
            /// size. Offsets are not rescaled until Step runs again.
            /// </summary>
            public override void Resize(System.Drawing.Bitmap newFront, System.Drawing.Bitmap newBack)
            {
                lock (_sync)
                {
                    this._front = newFront;
                    this._back = newBack;
                    if ((this._back == null))
                    {
                        this._clientRectangle = new Rectangle(0, 0, this._front.Width, this._front.Height);
                    }
                    else
                    {
                        this._clientRectangle = new Rectangle(0, 0, this._back.Width, this._back.Height);
                    }
                }
                this.RaiseChanged();
            }

        }



        private partial class SlideStretchHorizontalTransition : ucTransitions.Transition
        {

            /// <summary>
            /// Captions read by Draw on every frame, filled by the constructor.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Empties the caption list by removing from the front until none remain.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count>0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }
            /// <summary>
            /// Appends a newly built caption, keeping the caller's order when called in a loop.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, System.Drawing.Color colorText,
               int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, System.Drawing.Color colorTextBG)
            {
                TextTitleUnit3 cur = new TextTitleUnit3();
                cur.i_start_in_seconds = i_start;
                cur.i_duration_in_seconds = i_duration;
                cur.stext = stext;
                cur.bPaintBG = bPaintBG;
                cur.colorText = colorText;
                cur.iposoftext = ipostext;
                cur.fontName = sfontName;
                cur.ifontSize = ifontSize;
                cur.i_x_start_in_image = ixstart;
                cur.i_x_end_in_image = ixend;
                cur.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(cur);
            }

            /// <summary>
            /// One of bg and fg must be non-null. When bg is missing, a blank background of the
            /// foreground's size is made, so the background draw always has an image. The captions
            /// are copied in order.
            /// </summary>
            public SlideStretchHorizontalTransition(System.Drawing.Bitmap fg, System.Drawing.Bitmap bg,
                System.Drawing.Bitmap fgorig,
             int transitionTime, int slideTime, int stepTime, int currentStep,
                bool m_b_trial, int icurrentms, 
                LinkedList<TextTitleUnit3> List_Text_Titles, 
                int recw, int rech,
                int i_play_width, int i_play_height)

                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // No image at all gives no size to work with, so construction throws.
                if (((((bg == null)) && (fg == null))))
                {
                    throw new System.ArgumentNullException("Either the foreground or background image must be non-null for fade transition", ((System.Exception)(null)));
                }
                if ((bg == null))
                {
                    this._clientRectangle = new System.Drawing.Rectangle(0, 0, fg.Width, fg.Height);
                    // The new 32-bit ARGB bitmap is stored in _back, so Draw paints it instead of
                    // skipping the background.
                    this._back = new Bitmap(this._clientRectangle.Width, this._clientRectangle.Height,
                        System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                }
                else
                {
                    // bg's size is read in a loop, sleeping a second after each failure, and the
                    // constructor stays here until a read succeeds.
                    while (true)
                    {
                        try
                        {
                            this._clientRectangle = new System.Drawing.Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }
                // Identity colour matrix, so the background starts opaque.
                this._cmBg = new System.Drawing.Imaging.ColorMatrix();
                this._b_Trial = m_b_trial;
                this._transitionTime = transitionTime;
                this._stepTime = stepTime;

                // Step waits for Draw's first frame before advancing.
                iFrame = 0;
                iFrameNext = 1;

                // Caption clock starts at the given slideshow position in ms.
                istartcurrentms = icurrentms;

                // Frame size used for caption placement while recording.
                irectw = recw;
                irecth = rech;

                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // Existing captions are cleared, then the caller's are copied in order.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 cur = List_Text_Titles.ElementAt(i);
                    AddLast(cur.i_start_in_seconds, cur.i_duration_in_seconds, cur.stext,
                        cur.bPaintBG, cur.colorText, cur.iposoftext, cur.fontName, cur.ifontSize,
                        cur.i_x_start_in_image, cur.i_x_end_in_image, cur.colorTextBG);
                }
            }
            /// <summary>
            /// Draw raises iFrame once per frame; Step advances only when iFrame has reached
            /// iFrameNext.
            /// </summary>
            int iFrame;
            int iFrameNext;

            /// <summary>
            /// Millisecond caption clock advanced by Timer.
            /// </summary>
            int istartcurrentms;

            /// <summary>
            /// Recording output size, used for caption placement.
            /// </summary>
            int irectw;
            int irecth;
            int i_play_width2;
            int i_play_height2;




            /// <summary>
            /// Width of the foreground strip in pixels, from 0 to the client width.
            /// </summary>
            private int _distance;

            /// <summary>
            /// Area covered by the transition, always at (0, 0).
            /// </summary>
            private System.Drawing.Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
            /// <summary>
            /// Matrix33 holds the background's alpha scale, 1 − _fade.
            /// </summary>
            private System.Drawing.Imaging.ColorMatrix _cmBg;
            private float _fade;
            private bool _b_Trial;
            private int _transitionTime;
            private int _stepTime;

            /// <summary>
            /// Tick handler: steps while running and not paused, then adds one tick to the caption
            /// clock. Errors are swallowed inside the thread-pool callback.
            /// </summary>
            private void Timer(object state)
            {
                try
                {
                    lock (_sync)
                    {
                        if (((_transitioning && !_finished) && !_paused))
                        {
                            this.Step();
                            if (_recordingmode)
                            {
                                istartcurrentms += Transitions.Properties.Settings.Default.fSpeedFactor;
                            }
                            else
                            {
                                this.istartcurrentms += this._stepTime;
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Creates the timer (1 ms when recording, otherwise _stepTime) and resets the strip to
            /// zero width with an opaque background before base.Start.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        this._timer = new System.Threading.Timer(new System.Threading.TimerCallback(this.Timer), this, 1, 1);
                    }
                    else
                    {
                        this._timer = new System.Threading.Timer(new System.Threading.TimerCallback(this.Timer), this, _stepTime, _stepTime);
                    }
                    this._cmBg.Matrix33 = 1f;
                    this._distance = 0;
                }
                base.Start();
            }

            /// <summary>
            /// Advances once per painted frame, widening the strip and fading the background in
            /// step with _currentStep.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // Draw has not painted since the last advance, so nothing moves.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }
                    iFrameNext++;

                    // At the final step count, _currentStep jumps to the full time so the strip
                    // and fade clamp to their ends after the addition below.
                    if (this.iFrameNext == (this._transitionTime / this._stepTime))
                    {
                        this._currentStep = this._transitionTime;
                    }

                    this._currentStep += this._stepTime;

                    // The strip widens linearly. Example: an area 800 wide at 250 of 1000 ms gives
                    // 200.
                    this._distance = System.Math.Min(this._clientRectangle.Width * this._currentStep / this._transitionTime, this._clientRectangle.Width);
 
                    // A fade of 0.5 draws the background at half opacity.
                    this._fade = System.Math.Min(1f, ((float)(this._currentStep)) / ((float)(this._transitionTime)));

                    this._cmBg.Matrix33 = 1f - this._fade;
                }
                // One-shot pause after the first step that advanced.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    this._paused = true;
                }
                base.Step();
            }

            /// <summary>
            /// Disables, disposes and nulls the timer under the lock, so a repeated call only
            /// reaches base.Finish.
            /// </summary>
            public override void Finish()
            {

                lock (_sync)
                {
                    if ((this._timer != null))
                    {
                        this._timer.Change(-1, -1);
                        this._timer.Dispose();
                        this._timer = null;
                    }
                }
                base.Finish();
            }


            /// <summary>
            /// While transitioning, the background is drawn in place at full size with fading
            /// alpha. The whole foreground is then squeezed into a centred strip _distance wide at
            /// full height, which widens until it fills the area. Outside a transition the
            /// foreground or background is drawn at the origin.
            /// </summary>
            public override void Draw(System.Drawing.Graphics g)
            {
                lock (_sync)
                {
                    if (this._transitioning)
                    {
                        if (!_recordingmode)
                        {
                            // Messages are pumped only on screen, while _sync is held.
                            System.Windows.Forms.Application.DoEvents();
                        }

                        System.Drawing.Rectangle r0 = this._clientRectangle;
                        System.Drawing.Rectangle r1 = r0;
                        // One ImageAttributes for the background draw, disposed even when there is
                        // no background.
                        System.Drawing.Imaging.ImageAttributes it = new System.Drawing.Imaging.ImageAttributes();

                        if ((this._back != null))
                        {
                            it.SetColorMatrix(this._cmBg);

                            try
                            {
                                // The background is not moved, only faded; a failed draw is
                                // swallowed.
                                g.DrawImage(this._back, this._clientRectangle, 0, 0, this._clientRectangle.Width, this._clientRectangle.Height, System.Drawing.GraphicsUnit.Pixel, it);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                        }
                        it.Dispose();

                        // Centres the strip. Example: width 800 and distance 200 give x 300 and
                        // width 200; at distance 800 the strip starts at 0 and is full width.
                        r1.X = (this._clientRectangle.Width / 2) - (this._distance / 2);
                        r1.Width = this._distance;

                        if ((this._front != null))
                        {
                            try
                            {
                                // The source is the whole foreground and the destination is the
                                // strip, so the image is scaled horizontally rather than cropped.
                                g.DrawImage(this._front, r1, r0, System.Drawing.GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                        }


                        // The red notice is drawn only when both trial and recording are on, above
                        // the images and below any caption.
                        if (((_b_Trial) && (_recordingmode)))
                        {
                            Font tmpfont = new Font("Arial", 20);
                            SolidBrush mybrush = new SolidBrush(System.Drawing.Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", tmpfont, mybrush, 0, 0);
                            mybrush.Dispose();
                             
                            tmpfont.Dispose(); 
                        }

                        // Captions are scanned in order, and only the first one whose window
                        // covers the current second is drawn.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 cur = List_Text_Titles_This.ElementAt(i);
                            int icurrentseconds = istartcurrentms / 1000;
                            // Whole-second window, the start included. A caption starting at 2
                            // for 3 seconds shows from 2000 to 4999 ms.
                            if (icurrentseconds >= cur.i_start_in_seconds && icurrentseconds < (cur.i_start_in_seconds + cur.i_duration_in_seconds))
                            {
                                // The text brush and font come from the caption and are disposed
                                // once it is drawn.
                                SolidBrush tmpbrushtext = new SolidBrush(cur.colorText);
                                Font tmpfont = new Font(cur.fontName, (float)cur.ifontSize);
                                SizeF myfsize = g.MeasureString(cur.stext, tmpfont);
                                int ix = 0;
                                int iy = 0;
                                int ispacing = 10;
                                // A 3×3 grid position from 0 to 8, row by row from the top-left;
                                // other values keep (0, 0).
                                switch (cur.iposoftext)
                                {
                                    case 0:
                                        ix = iy = ispacing;
                                        break;
                                    case 1:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            // Recording uses the stored output size; on screen the
                                            // clip bounds give the size.
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)g.VisibleClipBounds.Width;
                                                iheight = (int)g.VisibleClipBounds.Height;
                                            }
                                            // Top centre. Example: width 1280 and text 300 wide
                                            // give x 490.
                                            ix = (int)((iwidth - myfsize.Width) / 2);
                                            iy = ispacing;

                                        }
                                        break;
                                    case 2:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)g.VisibleClipBounds.Width;
                                                iheight = (int)g.VisibleClipBounds.Height;
                                            }
                                            // Top-right, 10 pixels in from the right edge.
                                            ix = (int)((iwidth - myfsize.Width)) - ispacing;
                                            iy = ispacing;

                                        }
                                        break;
                                    case 3:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }
                                            ix = ispacing;
                                            // Left edge, vertically centred.
                                            iy = (int)(((iheight - myfsize.Height) / 2));

                                        }
                                        break;
                                    case 4:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);

                                            }
                                            // Centred both ways.
                                            ix = (int)(((iwidth - myfsize.Width) / 2));

                                            iy = (int)(((iheight - myfsize.Height) / 2));

                                        }
                                        break;
                                    case 5:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }

                                            // Right edge with margin, vertically centred.
                                            ix = (int)((iwidth - myfsize.Width) - ispacing);
                                            iy = (int)(((iheight - myfsize.Height) / 2));

                                        }
                                        break;
                                    case 6:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }
                                            ix = ispacing;
                                            // Bottom-left with a 10-pixel margin on both sides.
                                            iy = (int)((iheight - myfsize.Height) - ispacing);

                                        }
                                        break;
                                    case 7:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }

                                            // Bottom centre, 10 pixels above the bottom edge.
                                            ix = (int)((iwidth - myfsize.Width) / 2);
                                            iy = (int)((iheight - myfsize.Height) - ispacing);

                                        }
                                        break;
                                    case 8:
                                        {
                                            int iwidth = 0;
                                            int iheight = 0;
                                            if (_recordingmode)
                                            {
                                                iwidth = irectw;
                                                iheight = irecth;
                                            }
                                            else
                                            {
                                                iwidth = (int)(g.VisibleClipBounds.Width);
                                                iheight = (int)(g.VisibleClipBounds.Height);
                                            }

                                            // Bottom-right, flush right and 10 pixels above the
                                            // bottom.
                                            ix = (int)((iwidth - myfsize.Width));
                                            iy = (int)((iheight - myfsize.Height) - ispacing);

                                        }
                                        break;
                                }
                                // The backing rectangle at the measured text size is painted
                                // before the text.
                                if (cur.bPaintBG)
                                {
                                    Rectangle rectbg = new Rectangle(ix, iy, (int)myfsize.Width, (int)myfsize.Height);
                                    SolidBrush mybrusbg = new SolidBrush(cur.colorTextBG);
                                    g.FillRectangle(mybrusbg, rectbg);
                                    mybrusbg.Dispose();
                                }
                                g.DrawString(cur.stext, tmpfont, tmpbrushtext, (float)ix, (float)iy);
                                tmpfont.Dispose();
                                tmpbrushtext.Dispose();
                                break;
                            }
                        }
                        // Counts this frame so the next Step can advance.
                        iFrame++;
                        return;
                    }
                    // Finished shows the foreground; not yet started shows the background.
                    if (this._finished)
                    {
                        g.DrawImage(this._front, 0, 0);
                        return;
                    }
                    g.DrawImage(this._back, 0, 0);
                }
            }
        }
    }
}
