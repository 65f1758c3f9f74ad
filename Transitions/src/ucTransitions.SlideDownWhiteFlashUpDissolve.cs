/*
 * Implements three timer-driven transitions between a background and a foreground bitmap (slide
 * down, white flash and slide up), and declares the fields of a dissolve transition. Each
 * transition's constructor sizes the drawing area and copies the caller's text titles. Start
 * creates a thread-pool timer whose callback calls Step under _sync and advances a millisecond
 * title clock. Step advances the animation only after Draw has painted the previous frame, so
 * stepping stays in lockstep with painting. Draw composites the two images through colour matrices
 * and overlays an optional watermark and at most one active title. Finish stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Threading;
using Timer = System.Threading.Timer;

namespace Transitions
{
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
        #region SlideDown

        private partial class SlideDownTransition : Transition
        {
            /// <summary>
            /// This transition's own copy of the caller's titles, refilled by the constructor. Draw
            /// shows at most one entry per frame: the first whose time window contains the current
            /// second.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Takes the drawing area from bg when it is present, else from fg, and stores the
            /// timing values and the recording output size. Each caller title is copied into a new
            /// unit, so later edits to the caller's list do not reach this transition. icurrentms
            /// seeds the title clock, so title windows are measured on that same timeline rather
            /// than from zero.
            /// </summary>
            public SlideDownTransition(Bitmap fg, Bitmap bg,
                Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles,
                int recw, int rech, int i_play_width, int i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // At least one bitmap is required because the client rectangle is taken from one
                // of them.
                if (bg == null && fg == null)
                    throw new ArgumentNullException(
                       "Either the foreground or background image must be non-null for fade transition", innerException: null);
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                }
                else
                    do
                    {
                        // Reading bg's size is retried once a second until it succeeds. The loop
                        // is left only through the break that follows a successful read.
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                            break;
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                        }
                    } while (true);
                _b_Trial = m_b_trial;
                _cmBg = new ColorMatrix();
                _transitionTime = transitionTime;
                _stepTime = stepTime;

                // iFrame starts one behind iFrameNext, so Step does nothing until Draw has painted
                // one frame.
                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;
                // Clearing first means the stored list holds exactly the titles passed in, in
                // their original order.
                EmptyListTextTitles();
                for (int k = 0; k < List_Text_Titles.Count; k++)
                {
                    TextTitleUnit3 pu = List_Text_Titles.ElementAt(k);
                    AddLast(pu.i_start_in_seconds, pu.i_duration_in_seconds, pu.stext, pu.bPaintBG, pu.colorText, pu.iposoftext, pu.fontName, pu.ifontSize, pu.i_x_start_in_image, pu.i_x_end_in_image, pu.colorTextBG);
                }

            }

            /// <summary>
            /// Thread-pool callback. It runs under _sync, so a step never interleaves with Draw or
            /// Resize. Exceptions are swallowed so a failing tick does not escape onto the pool
            /// thread. Step takes _sync again, which works because Monitor locks are reentrant on
            /// the same thread.
            /// </summary>
            private void Timer(Object state)
            {
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished)
                            if (!_paused)
                            {
                                Step();
                                // The title clock moves on every unpaused tick, even when Step
                                // returned early at the frame gate. In recording mode it moves by
                                // the fSpeedFactor setting. Otherwise it moves by _stepTime, which
                                // equals the timer period, so it tracks elapsed milliseconds.
                                if (_recordingmode)
                                    istartcurrentms += Properties.Settings.Default.fSpeedFactor;
                                else
                                    istartcurrentms += _stepTime;
                            }
                    }
                }
                catch { }
            }

            /// <summary>
            /// The timer is created before base.Start. Timer only steps while _transitioning is set
            /// and _finished is not, so any tick that arrives before the transition is marked
            /// running does nothing.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                    {

                    if (_recordingmode)
                    {



                          // In recording mode the timer fires every millisecond. Pacing then comes
                          // from the frame gate in Step, which waits for each Draw, rather than
                          // from the timer period.
                          _timer = new Timer(new TimerCallback(Timer), this, 1, 1);
                    }
                    else
                        _timer = new Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);

                    // Resetting the distance and background alpha makes the first frame show the
                    // whole background, unmoved and opaque.
                    _distance = 0;
                    _cmBg.Matrix33 = 1f;
                }
                base.Start();
            }
             

            /// <summary>
            /// Advances one _stepTime increment and derives the slide distance and the fade from
            /// _currentStep. Draw reads both values.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // This is the frame gate. Draw increments iFrame after each painted frame, so
                    // Step advances at most once per frame. With iFrame 0 and iFrameNext 1 it
                    // returns at once. After one Draw, iFrame is 1, so the step runs and
                    // iFrameNext becomes 2.
                    if (iFrame < iFrameNext)
                        return;

                    iFrameNext++;

                    // On the step where iFrameNext reaches transitionTime/stepTime, _currentStep
                    // jumps to the full transition time, so the next lines clamp to the end state.
                    // Example: 1000/50 gives 20. When iFrameNext becomes 20, _currentStep becomes
                    // 1000 and then 1050, which gives the full height and a fade of 1. _stepTime
                    // must be nonzero for this integer division.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }

                    _currentStep += _stepTime;
                    // Multiplying before dividing keeps integer precision. Height 600 at step 250
                    // of 1000 gives 600*250/1000 = 150 pixels, and Math.Min caps the result at the
                    // height.
                    _distance = Math.Min((_clientRectangle.Height * _currentStep / _transitionTime), _clientRectangle.Height);
                    _fade = Math.Min(1f, (float)_currentStep / _transitionTime);
                    // Matrix33 scales alpha, so the background goes from opaque at fade 0 to
                    // invisible at fade 1. Step 250 of 1000 gives fade 0.25 and alpha 0.75.
                    _cmBg.Matrix33 = 1f - _fade;
                }

                // Only an advancing step reaches this point. So when the flag is set, exactly one
                // step is taken before the transition pauses, and clearing the flag keeps this
                // from repeating.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }

                base.Step();
            }

            /// <summary>
            /// Change(Infinite) stops further callbacks before the timer is disposed. Nulling the
            /// field makes a second Finish skip the block. base.Finish runs after the lock is
            /// released.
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
            /// Paints one frame under _sync. While transitioning, it composites the sliding images,
            /// the optional watermark and one title, then increments iFrame so Step can advance.
            /// Outside a transition, it paints the foreground if finished, otherwise the
            /// background, at the origin and at full size.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                        {
                            // Live playback pumps the UI message queue while drawing. Recording
                            // skips this.
                            Application.DoEvents();
                        }


                        // Background source rows 0 to Height-distance are drawn shifted down by
                        // distance, so the old image slides downward. With height 600 and distance
                        // 150, rows 0–449 land at y 150–599.
                        Rectangle top = _clientRectangle;
                        top.Height = _clientRectangle.Height - _distance;
                        Rectangle topDest = top;
                        topDest.Y = _distance;
                        // The background is drawn through _cmBg, so its alpha is 1 - fade while it
                        // moves.
                        if (_back != null)
                        {
                            ImageAttributes ia = new ImageAttributes();
                            ia.SetColorMatrix(_cmBg);
                            try
                            {
                                // A failing draw is swallowed, so the frame simply lacks this
                                // layer and the transition continues.
                                g.DrawImage(_back, topDest, top.X, top.Y, top.Width, top.Height, GraphicsUnit.Pixel, ia);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                            ia.Dispose();
                        }

                        // The foreground's bottom strip, distance pixels high, is drawn at the
                        // top, so the new image enters from above. With height 600 and distance
                        // 150, source rows 450–599 land at y 0–149. At distance 0 the strip is
                        // empty.
                        Rectangle bottom = _clientRectangle;
                        bottom.Y = _clientRectangle.Height - _distance;
                        bottom.Height = _distance;
                        Rectangle bottomDest = bottom;
                        bottomDest.Y = 0;
                        if (_front != null)
                        {
                            try
                            {
                                g.DrawImage(_front, bottomDest, bottom, GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                        }
                        // Red text is drawn in the top-left corner only when the trial flag is set
                        // and the frame is being recorded. The font and brush are created and
                        // disposed on each frame.
                        if (_b_Trial && _recordingmode)
                        {

                            Font myfont = new Font("Arial", 20);
                            SolidBrush brush = new SolidBrush(Color.Red);

                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version",
                                myfont, brush, new PointF(0, 0));
                            brush.Dispose();
                            myfont.Dispose();
                        }
						// Because of the break after a match, overlapping titles do not stack. The
						// earliest one in list order wins.
						for (int k = 0; k < List_Text_Titles_This.Count; k++)
						{
							TextTitleUnit3 pu = List_Text_Titles_This.ElementAt(k);
							// Milliseconds are truncated to whole seconds; the window includes its
							// start second and excludes its end. Start 3 with duration 2 shows
							// during 3000–4999 ms.
							int istartms = istartcurrentms / 1000;
							if (istartms >= pu.i_start_in_seconds && istartms < pu.i_start_in_seconds + pu.i_duration_in_seconds)
							{
								SolidBrush mybrush = new SolidBrush(pu.colorText);
								Font myfont = new Font(pu.fontName, pu.ifontSize);
								SizeF sizef1 = g.MeasureString(pu.stext, myfont);
								int x, y;
								x = 0;
								y = 0;
								int marginfortext = 10;
								int irectwv;
								int irecthv;
								// Recording lays titles out in the stored output size. Live
								// playback uses the visible clip bounds of the target Graphics.
								if (_recordingmode)
								{
									irectwv = irectw;
									irecthv = irecth;
								}
								else
								{
									irectwv = (int)g.VisibleClipBounds.Width;
									irecthv = (int)g.VisibleClipBounds.Height;

								}
								// iposoftext selects a cell of a 3x3 grid: 0–2 is the top row, 3–5
								// the middle and 6–8 the bottom, each as left, centre, right. Any
								// other value leaves the text at 0,0. Example: width 800 and text
								// width 200 give a centre x of 300, and case 2 gives 800-200-10 =
								// 590.
								switch (pu.iposoftext)
								{
									case 0:
										{
											x = y = marginfortext;
											break;
										}
									case 1:
										{
											x = (int)(((float)irectwv - (float)sizef1.Width) / 2);
											y = marginfortext;
											break;
										}
									case 2:
										{
											x = (int)(irectwv - sizef1.Width) - marginfortext;
											y = marginfortext;
											break;
										}
									case 3:
										{
											x = marginfortext;
											// Vertical centring is computed in float and then
											// truncated. Height 600 and text height 40 give y =
											// 280.
											y = (int)(((float)irecthv - (float)sizef1.Height) / 2);
											break;
										}
									case 4:
										{
											x = (int)(((float)irectwv - (float)sizef1.Width) / 2);
											y = (int)(((float)irecthv - (float)sizef1.Height) / 2);
											break;
										}
									case 5:
										{
											x = (int)(irectwv - sizef1.Width) - marginfortext;
											y = (int)(((float)irecthv - (float)sizef1.Height) / 2);
											break;
										}
									case 6:
										{
											x = marginfortext;
											// Bottom row: height 600 and text height 40 give y =
											// 600-40-10 = 550.
											y = (int)(irecthv - sizef1.Height) - marginfortext;
											break;
										}
									case 7:
										{
											x = (int)(((float)irectwv - (float)sizef1.Width) / 2);
											y = (int)(irecthv - sizef1.Height) - marginfortext;
											break;
										}
									case 8:
										{
											//  Bottom Right
											x = (int)(irectwv - sizef1.Width);
											y = (int)(irecthv - sizef1.Height) - marginfortext;
											break;
										}
								}

								// The optional backing box matches the measured text size and is
								// painted before the text, so the text lies on top of it.
								if (pu.bPaintBG == true)
								{
									Rectangle myrect = new Rectangle(x, y, (int)sizef1.Width, (int)sizef1.Height);
									SolidBrush mybrushbg = new SolidBrush(pu.colorTextBG);
									g.FillRectangle(mybrushbg, myrect);
									mybrushbg.Dispose();
								}

								g.DrawString(pu.stext, myfont, mybrush, new PointF(x, y));
								myfont.Dispose();
								mybrush.Dispose();

								break;
							}
						}

                        // Marks this frame as painted, which lets the next Step advance.
                        iFrame++;
                    }
                    else if (_finished)
                        g.DrawImage(_front, 0, 0);
                    else
                        g.DrawImage(_back, 0, 0);
                }
            }

            /// <summary>
            /// Replaces both bitmaps and recomputes the drawing area from the background when it is
            /// present, else from the foreground. RaiseChanged is called after the lock is
            /// released.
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

        #endregion SlideDown

        #region SlideWhiteFlash

        /// <summary>
        /// The background fades out under _cmBg. Over it, the foreground is drawn in full and then
        /// covered by a whitened copy of itself whose opacity falls as fade rises. The new image
        /// emerges from white, and nothing moves.
        /// </summary>
        private class SlideWhiteFlashTransition : Transition
        {
            Rectangle _clientRectangle;
            Timer _timer;
            bool _b_Trial;

            ColorMatrix _cmBg;
            /// <summary>
            /// Fraction of the transition completed, 0 to 1. It drives both the background alpha
            /// and the whitened layer's alpha.
            /// </summary>
            float _fade;
            int _transitionTime;
            int _stepTime;

            /// <summary>
            /// iFrame counts painted frames and iFrameNext is the frame the next Step waits for.
            /// Together they hold Step to one advance per Draw.
            /// </summary>
            int iFrame;
            int iFrameNext;
            /// <summary>
            /// Title clock in milliseconds. It is seeded from icurrentms and advanced by Timer on
            /// each unpaused tick.
            /// </summary>
            int istartcurrentms;
            /// <summary>
            /// Output size used for title layout in recording mode.
            /// </summary>
            int irectw;
            int irecth;
            int i_play_width2;
            int i_play_height2;
            /// <summary>
            /// Removes entries from the front until the list is empty.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }
            /// <summary>
            /// Builds a new unit from the given values and appends it. The list keeps insertion
            /// order, and that order decides which of several overlapping titles Draw shows.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 pu = new TextTitleUnit3();
                pu.i_start_in_seconds = i_start;
                pu.i_duration_in_seconds = i_duration;
                pu.stext = stext;
                pu.bPaintBG = bPaintBG;
                pu.colorText = colorText;
                pu.iposoftext = ipostext;
                pu.fontName = sfontName;
                pu.ifontSize = ifontSize;
                pu.i_x_start_in_image = ixstart;
                pu.i_x_end_in_image = ixend;
                pu.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(pu);
            }
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Same setup as the slide-down constructor: area from bg else fg, a once-a-second
            /// retry while reading bg's size, and a copied title list.
            /// </summary>
            public SlideWhiteFlashTransition(Bitmap fg, Bitmap bg,
                Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles,
                int recw, int rech, int i_play_width, int i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                    throw new ArgumentNullException(
                       "Either the foreground or background image must be non-null for fade transition", innerException: null);
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                }
                else
                    do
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
                    } while (true);
                _b_Trial = m_b_trial;
                _cmBg = new ColorMatrix();
                _transitionTime = transitionTime;
                _stepTime = stepTime;

                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;
                EmptyListTextTitles();
                for (int k = 0; k < List_Text_Titles.Count; k++)
                {
                    TextTitleUnit3 pu = List_Text_Titles.ElementAt(k);
                    AddLast(pu.i_start_in_seconds, pu.i_duration_in_seconds, pu.stext, pu.bPaintBG, pu.colorText, pu.iposoftext, pu.fontName, pu.ifontSize, pu.i_x_start_in_image, pu.i_x_end_in_image, pu.colorTextBG);
                }

            }

            /// <summary>
            /// Steps first, then advances the title clock, all under _sync. Exceptions are
            /// swallowed.
            /// </summary>
            private void Timer(Object state)
            {
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished)
                            if (!_paused)
                            {
                                Step();
                                if (_recordingmode)
                                    istartcurrentms += Properties.Settings.Default.fSpeedFactor;
                                else
                                    istartcurrentms += _stepTime;
                            }
                    }
                }
                catch { }
            }

            /// <summary>
            /// The timer period is 1 ms when recording and _stepTime otherwise. Only the background
            /// alpha is reset, because this transition keeps no distance.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                    {

                    if (_recordingmode)
                        _timer = new Timer(new TimerCallback(Timer), this, 1, 1);
                    else
                        _timer = new Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);

                    _cmBg.Matrix33 = 1f;
                }
                base.Start();
            }

            /// <summary>
            /// Uses the same frame gate and end-of-transition jump as the slide transitions, but
            /// derives only the fade. Example: with transitionTime 800 and _currentStep 200 after a
            /// step, fade is 0.25 and background alpha 0.75.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame < iFrameNext)
                        return;

                    iFrameNext++;

                    // With 800/40 the jump happens when iFrameNext reaches 20. _currentStep
                    // becomes 840 and fade clamps to 1.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }

                    _currentStep += _stepTime;
                    _fade = Math.Min(1f, (float)_currentStep / _transitionTime);
                    _cmBg.Matrix33 = 1f - _fade;
                }

                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;

                    m_b_Pause_After_First_Step = false;
                }
                base.Step();
            }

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
            /// Three layers in order: the faded background, the full foreground, then a whitened
            /// foreground copy. The flash is strongest at the start and gone at the end.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                        {
                            Application.DoEvents();
                        }

                        // Source and destination are the whole area, so nothing slides in this
                        // transition.
                        Rectangle top = _clientRectangle;
                        Rectangle topDest = top;
                        if (_back != null)
                        {
                            ImageAttributes ia = new ImageAttributes();
                            ia.SetColorMatrix(_cmBg);
                            try
                            {
                                g.DrawImage(_back, topDest, top.X, top.Y, top.Width, top.Height, GraphicsUnit.Pixel, ia);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                            ia.Dispose();
                        }
                        Rectangle bottom = _clientRectangle;
                        Rectangle bottomDest = bottom;
                        bottomDest.Y = 0;
                        if (_front != null)
                        {

                            try
                            {
                                g.DrawImage(_front, bottomDest, bottom, GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }

                            // Working bitmap built from _front for the whitened pass. It is
                            // disposed once drawn.
                            Bitmap b3 = new Bitmap(_front);

                            // Each output colour channel is the source R+G+B plus a 0.2 offset, so
                            // most pixels saturate to white. Pure black becomes a 20% grey, and
                            // mid grey, 1.5+0.2 clamped, becomes white.
                            ColorMatrix cmf = new ColorMatrix(
                                new float[][]
                {
                    new float[] {1, 1, 1, 0, 0},
                    new float[] {1, 1, 1, 0, 0},
                    new float[] {1, 1, 1, 0, 0},
                    new float[] {0, 0, 0, 1, 0},
                    new float[] {0.2f, 0.2f, 0.2f, 0, 1}

                });
                            // Sets the whitened layer's alpha. Fade 0.25 leaves it at 0.75 over
                            // the foreground, and at fade 1 it vanishes, leaving the plain
                            // foreground.
                            cmf.Matrix33 = 1f - _fade;

                            ImageAttributes iaf = new ImageAttributes();
                            iaf.SetColorMatrix(cmf);
                            try
                            {
                                g.DrawImage(b3, bottomDest, bottom.X, bottom.Y, bottom.Width, bottom.Height, GraphicsUnit.Pixel, iaf);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                            b3.Dispose();

                        }
                        if (_b_Trial && _recordingmode)
                        {

                            Font myfont = new Font("Arial", 20);
                            SolidBrush brush = new SolidBrush(Color.Red);

                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version",
                                myfont, brush, new PointF(0, 0));
                            brush.Dispose();
                            myfont.Dispose();
                        }
						// Same title selection as the slide-down transition: istartcurrentms is
						// truncated to whole seconds and only the first match is drawn.
						for (int k = 0; k < List_Text_Titles_This.Count; k++)
						{
							TextTitleUnit3 pu = List_Text_Titles_This.ElementAt(k);
							int istartms = istartcurrentms / 1000;
							if (istartms >= pu.i_start_in_seconds && istartms < pu.i_start_in_seconds + pu.i_duration_in_seconds)
							{
								SolidBrush mybrush = new SolidBrush(pu.colorText);

								Font myfont = new Font(pu.fontName, pu.ifontSize);
								SizeF sizef1 = g.MeasureString(pu.stext, myfont);
								int x, y;
								x = 0;
								y = 0;
								int irectwv;
								int irecthv;
								int marginfortext = 10;
								// Recording lays titles out in the stored size. Live playback uses
								// the Graphics' visible clip bounds.
								if (_recordingmode)
								{
									irectwv = irectw;
									irecthv = irecth;
								}
								else
								{
									irectwv = (int)g.VisibleClipBounds.Width;
									irecthv = (int)g.VisibleClipBounds.Height;

								}

								// Same 3x3 position grid. Middle-left with height 600 and text
								// height 40 gives x = 10 and y = 280.
								switch (pu.iposoftext)
								{
									case 0:
										{
											x = y = marginfortext;
											break;
										}
									case 1:
										{
											x = (int)(((float)irectwv - (float)sizef1.Width) / 2);
											y = marginfortext;
											break;
										}
									case 2:
										{
											x = (int)(irectwv - sizef1.Width) - marginfortext;
											y = marginfortext;
											break;
										}
									case 3:
										{
											x = marginfortext;
											y = (int)(((float)irecthv - (float)sizef1.Height) / 2);
											break;
										}
									case 4:
										{
											x = (int)(((float)irectwv - (float)sizef1.Width) / 2);
											y = (int)(((float)irecthv - (float)sizef1.Height) / 2);
											break;
										}
									case 5:
										{
											x = (int)(irectwv - sizef1.Width) - marginfortext;
											y = (int)(((float)irecthv - (float)sizef1.Height) / 2);
											break;
										}
									case 6:
										{
											x = marginfortext;
											y = (int)(irecthv - sizef1.Height) - marginfortext;
											break;
										}
									case 7:
										{
											x = (int)(((float)irectwv - (float)sizef1.Width) / 2);
											y = (int)(irecthv - sizef1.Height) - marginfortext;
											break;
										}
									case 8:
										{
											//  Bottom Right
											x = (int)(irectwv - sizef1.Width);
											y = (int)(irecthv - sizef1.Height) - marginfortext;
											break;
										}
								}

								// The backing box, if enabled, goes under the text and matches its
								// measured size.
								if (pu.bPaintBG == true)
								{
									Rectangle myrect = new Rectangle(x, y, (int)sizef1.Width, (int)sizef1.Height);
									SolidBrush mybrushbg = new SolidBrush(pu.colorTextBG);
									g.FillRectangle(mybrushbg, myrect);
									mybrushbg.Dispose();
								}

								g.DrawString(pu.stext, myfont, mybrush, new PointF(x, y));
								myfont.Dispose();
								mybrush.Dispose();

								break;
							}
						}
                        // Counts this frame as painted so the next Step may advance.
                        iFrame++;
                    }
                    else if (_finished)
                        g.DrawImage(_front, 0, 0);
                    else
                        g.DrawImage(_back, 0, 0);
                }
            }

            /// <summary>
            /// Same as the other transitions: new bitmaps, area from the background when present,
            /// then RaiseChanged after the lock.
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

        #endregion SlideWhiteFlash

        #region SlideUp

        /// <summary>
        /// The background moves up and out while fading, and the foreground rises from the bottom
        /// edge.
        /// </summary>
        private class SlideUpTransition : Transition
        {
            /// <summary>
            /// Slide offset in pixels, from 0 to the client height. Step sets it and Draw reads it.
            /// </summary>
            int _distance;
            Rectangle _clientRectangle;
            Timer _timer;
            bool _b_Trial;

            ColorMatrix _cmBg;
            float _fade;
            int _transitionTime;
            int _stepTime;
            /// <summary>
            /// Frame gate counters, as in the other transitions.
            /// </summary>
            int iFrame;
            int iFrameNext;
            int istartcurrentms;
            int irectw;
            int irecth;
            int i_play_width2;
            int i_play_height2;
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 pu = new TextTitleUnit3();
                pu.i_start_in_seconds = i_start;
                pu.i_duration_in_seconds = i_duration;
                pu.stext = stext;
                pu.bPaintBG = bPaintBG;
                pu.colorText = colorText;
                pu.iposoftext = ipostext;
                pu.fontName = sfontName;
                pu.ifontSize = ifontSize;
                pu.i_x_start_in_image = ixstart;
                pu.i_x_end_in_image = ixend;
                pu.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(pu);
            }
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            public SlideUpTransition(Bitmap fg, Bitmap bg,
                Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles,
                int recw, int rech, int i_play_width, int i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                    throw new ArgumentNullException(
                       "Either the foreground or background image must be non-null for fade transition", innerException: null);
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                }
                else
                    do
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
                    } while (true);
                _b_Trial = m_b_trial;
                _cmBg = new ColorMatrix();
                _transitionTime = transitionTime;
                _stepTime = stepTime;

                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;
                EmptyListTextTitles();
                for (int k = 0; k < List_Text_Titles.Count; k++)
                {
                    TextTitleUnit3 pu = List_Text_Titles.ElementAt(k);
                    AddLast(pu.i_start_in_seconds, pu.i_duration_in_seconds, pu.stext, pu.bPaintBG, pu.colorText, pu.iposoftext, pu.fontName, pu.ifontSize, pu.i_x_start_in_image, pu.i_x_end_in_image, pu.colorTextBG);
                }

            }

            /// <summary>
            /// Advances the title clock before calling Step. As in the other transitions, the clock
            /// moves on every unpaused tick whether or not the frame gate lets Step advance.
            /// </summary>
            private void Timer(Object state)
            {
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished)
                        {
                            if (!_paused)
                            {
                                if (_recordingmode)
                                    istartcurrentms += Properties.Settings.Default.fSpeedFactor;
                                else
                                    istartcurrentms += _stepTime;

                                Step();
                            }
                        }
                    }
                }
                catch { }
            }

            public override void Start()
            {
                lock (_sync)
                {
                    // A 1 ms period while recording lets the frame gate pace the transition. Live
                    // playback ticks every _stepTime.
                    if (_recordingmode)
                        _timer = new Timer(new TimerCallback(Timer), this, 1, 1);
                    else
                        _timer = new Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);

                    _distance = 0;
                    _cmBg.Matrix33 = 1f;
                }
                base.Start();
            }

            /// <summary>
            /// Same gate and end jump. Example: height 480, transitionTime 2000, stepTime 100 gives
            /// a jump when iFrameNext reaches 20. At _currentStep 500, distance is 480*500/2000 =
            /// 120.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame < iFrameNext)
                        return;

                    iFrameNext++;
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }

                    _currentStep += _stepTime;
                    _distance = Math.Min((_clientRectangle.Height * _currentStep / _transitionTime), _clientRectangle.Height);
                    _fade = Math.Min(1f, (float)_currentStep / _transitionTime);
                    _cmBg.Matrix33 = 1f - _fade;
                }

                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                base.Step();
            }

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
            /// Paints one frame. The same rules apply as in the slide-down transition, with the
            /// direction reversed.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                        {
                            Application.DoEvents();
                        }

                        Rectangle top;
                        Rectangle topDest;

                        // Background source rows from distance to the bottom are drawn at y 0, so
                        // the old image moves up. With height 600 and distance 150, rows 150–599
                        // land at y 0–449.
                        if (_back != null)
                        {
                            top = _clientRectangle;
                            top.Y = _distance;
                            top.Height = _clientRectangle.Height - _distance;
                            topDest = top;
                            topDest.Y = 0;

                            ImageAttributes ia = new ImageAttributes();
                            ia.SetColorMatrix(_cmBg);
                            try
                            {
                                g.DrawImage(_back, topDest, top.X, top.Y, top.Width, top.Height, GraphicsUnit.Pixel, ia);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                            ia.Dispose();
                        }

                        // The foreground's top strip, rows 0 to distance-1, is drawn at the bottom
                        // edge. With distance 150 in 600, those rows land at y 450–599, so the new
                        // image rises as distance grows.
                        Rectangle bottom = _clientRectangle;
                        bottom.Height = _distance;
                        Rectangle bottomDest = bottom;
                        bottomDest.Y = _clientRectangle.Height - _distance;
                        if (_front != null)
                        {
                            try
                            {
                                g.DrawImage(_front, bottomDest, bottom, GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                        }
                        // Watermark text appears only when the trial flag and recording mode are
                        // both set.
                        if (_b_Trial && _recordingmode) {
                            Font myfont = new Font("Arial", 20);
                            SolidBrush brush = new SolidBrush(Color.Red);

                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version",
                                myfont, brush, new PointF(0, 0));
                            brush.Dispose();
                            myfont.Dispose();
                        }
						// Same title selection: the current whole second must fall in [start,
						// start+duration), and only the first match in list order is drawn.
						for (int k = 0; k < List_Text_Titles_This.Count; k++)
						{
							TextTitleUnit3 pu = List_Text_Titles_This.ElementAt(k);
							int istartms = istartcurrentms / 1000;
							if (istartms >= pu.i_start_in_seconds && istartms < pu.i_start_in_seconds + pu.i_duration_in_seconds)
							{
								SolidBrush mybrush = new SolidBrush(pu.colorText);
								Font myfont = new Font(pu.fontName, pu.ifontSize);
								SizeF sizef1 = g.MeasureString(pu.stext, myfont);
								int x, y;
								x = 0;
								y = 0;
								int marginfortext = 10;
								int irectwv;
								int irecthv;
								if (_recordingmode)
								{
									irectwv = irectw;
									irecthv = irecth;
								}
								else
								{
									irectwv = (int)g.VisibleClipBounds.Width;
									irecthv = (int)g.VisibleClipBounds.Height;

								}
								// Same 3x3 grid. Top-centre with width 1024 and text width 300
								// gives x = 362 and y = 10.
								switch (pu.iposoftext)
								{
									case 0:
										{
											x = y = marginfortext;
											break;
										}
									case 1:
										{
											x = (int)(((float)irectwv - (float)sizef1.Width) / 2);
											y = marginfortext;
											break;
										}
									case 2:
										{
											x = (int)(irectwv - sizef1.Width) - marginfortext;
											y = marginfortext;
											break;
										}
									case 3:
										{
											x = marginfortext;
											y = (int)(((float)irecthv - (float)sizef1.Height) / 2);
											break;
										}
									case 4:
										{
											x = (int)(((float)irectwv - (float)sizef1.Width) / 2);
											y = (int)(((float)irecthv - (float)sizef1.Height) / 2);
											break;
										}
									case 5:
										{
											x = (int)(irectwv - sizef1.Width) - marginfortext;
											y = (int)(((float)irecthv - (float)sizef1.Height) / 2);
											break;
										}
									case 6:
										{
											x = marginfortext;
											y = (int)(irecthv - sizef1.Height) - marginfortext;
											break;
										}
									case 7:
										{
											x = (int)(((float)irectwv - (float)sizef1.Width) / 2);
											y = (int)(irecthv - sizef1.Height) - marginfortext;
											break;
										}
									case 8:
										{
											//  Bottom Right
											x = (int)(irectwv - sizef1.Width);
											y = (int)(irecthv - sizef1.Height) - marginfortext;
											break;
										}
								}


								if (pu.bPaintBG == true)
								{
									Rectangle myrect = new Rectangle(x, y, (int)sizef1.Width, (int)sizef1.Height);
									SolidBrush mybrushbg = new SolidBrush(pu.colorTextBG);
									g.FillRectangle(mybrushbg, myrect);
									mybrushbg.Dispose();
								}

								g.DrawString(pu.stext, myfont, mybrush, new PointF(x, y));
								myfont.Dispose();
								mybrush.Dispose();

								break;
							}
						}
                        // Frees the frame gate for the next Step.
                        iFrame++;
                    }
                    else if (_finished)
                    {
                        // After finishing, only the foreground is drawn, at the origin and at its
                        // own size.
                        g.DrawImage(_front, 0, 0);
                    }
                    else
                    {
                        g.DrawImage(_back, 0, 0);
                    }
                }
            }

            /// <summary>
            /// Replaces the bitmaps and resizes the area from the background when present, else
            /// from the foreground, then raises Changed after the lock.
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

        #endregion SlideUp


        #region Dissolve

        private partial class DissolveTransition : Transition
        {
            /// <summary>
            /// Holds the same client rectangle, timer, trial flag, step timing, frame-gate,
            /// title-clock and recording-size fields as the slide transitions. It adds a
            /// List&lt;int&gt;, two int fields and a Bitmap of its own.
            /// </summary>
            Rectangle _clientRectangle;
            Timer _timer;
            List<int> _randomPixels;
            int _imageSize;
            int _pixelsDissolved;
            Bitmap _transition;
            bool _b_Trial;

            int _transitionTime;
            int _stepTime;
            int iFrame;
            int iFrameNext;
            int istartcurrentms;
            int irectw;
            int irecth;
            int i_play_width2;
            int i_play_height2;
        }

        #endregion Dissolve
    }
}
