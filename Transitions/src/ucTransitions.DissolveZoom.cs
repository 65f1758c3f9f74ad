/*
 * Implements three slide transitions: a random pixel dissolve and two elliptical zooms. They share
 * the base Transition's lock, images and step counters. Each constructor copies the caller's
 * caption entries into a private list. Start arms a System.Threading.Timer whose callback calls
 * Step and advances a millisecond caption clock, and Draw paints the current frame plus the first
 * caption whose whole-second window contains that clock. Step and Draw are paired through iFrame
 * and iFrameNext: a step runs only after the previous one has been painted, so steps never get
 * ahead of painting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Transitions.Properties;
using Timer = System.Threading.Timer;

namespace Transitions
{
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {


        private partial class DissolveTransition : Transition
        {
            /// <summary>
            /// This class keeps its own copies of the caption entries, filled by the constructor
            /// through AddLast. Draw scans this list on every paint while transitioning.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Removes entries one at a time from the front until the list is empty. On an empty
            /// list it does nothing.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }

            }

            /// <summary>
            /// Builds a new TextTitleUnit3 from the given values and appends it, so this list holds
            /// its own objects rather than the caller's items. Start and duration are whole
            /// seconds, compared against the caption clock in Draw. ipostext selects one of the
            /// placement cases 0 to 8 used there.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, String sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 item = new TextTitleUnit3();

                item.i_start_in_seconds = i_start;
                item.i_duration_in_seconds = i_duration;

                item.stext = stext;
                item.bPaintBG = bPaintBG;


                item.colorText = colorText;
                item.iposoftext = ipostext;
                item.fontName = sfontName;
                item.ifontSize = ifontSize;

                item.i_x_start_in_image = ixstart;
                item.i_x_end_in_image = ixend;

                item.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(item);


            }




            /// <summary>
            /// Throws only when both images are null. Otherwise the frame size comes from bg, or
            /// from fg when bg is null. In that case _back becomes a blank 32bpp bitmap of fg's
            /// size, so the dissolve starts from an empty frame.
            /// </summary>
            public DissolveTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms,
                LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {

                if (bg == null && fg == null)
                {
                    throw (new ArgumentNullException("Either the foreground or background image must be non-null for fade transition"));
                }

                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);

                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);

                }
                else
                {
                    // Reading bg's size is retried once a second until it no longer throws. The
                    // constructor does not return before that happens.
                    bool b_Done = false;
                    while (b_Done == false)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                            b_Done = true;
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                        }
                    }
                }

                // _imageSize is the pixel count of the frame, for example 800 × 600 = 480,000. It
                // sizes both the offset list and the per-step pixel quota.
                _imageSize = _clientRectangle.Width * _clientRectangle.Height;
                _pixelsDissolved = 0;
                // Each entry is the byte offset of one pixel: i * 4, because a Format32bppArgb
                // pixel is four bytes and rows of that format carry no padding. For a 3×2 frame
                // the list starts as 0, 4, 8, 12, 16, 20.
                _randomPixels = new List<int>(_imageSize);
                for (int i = 0; i < _imageSize; i++)
                    _randomPixels.Add(i * 4);
                // Each slot is swapped with a random slot n below _imageSize, giving the random
                // order in which Step copies pixels. The swap uses XOR, which would zero a value
                // swapped with itself, so the case i == n is skipped.
                for (int i = 0; i < _imageSize; i++)
                {
                    int n = Random.Next(_imageSize);
                    if (i != n)
                    {
                        _randomPixels[i] ^= _randomPixels[n];
                        _randomPixels[n] ^= _randomPixels[i];
                        _randomPixels[i] ^= _randomPixels[n];
                    }
                }
                try
                {
                    // _transition starts as a copy of the back image, and Step then writes front
                    // pixels into it. When bg is null, Clone throws, and the catch supplies a
                    // blank bitmap of the frame size instead.
                    _transition = (Bitmap)bg.Clone();
                }
                catch
                {
                    _transition = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                }



                _b_Trial = m_b_trial;

                _transitionTime = transitionTime;
                _stepTime = stepTime;
                // iFrame counts frames painted during the transition, and iFrameNext is the count
                // that Step waits for. With 0 and 1, the first Step does nothing until Draw has
                // run once.
                iFrame = 0;
                iFrameNext = 1;
                // istartcurrentms is the millisecond clock that captions are timed against. It
                // starts at the caller's position, and Timer advances it on every tick that calls
                // Step.
                istartcurrentms = icurrentms;


                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // The private list is cleared before copying, so only the given captions remain.
                // List_Text_Titles must not be null, since its Count is read.
                EmptyListTextTitles();

                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 item = List_Text_Titles.ElementAt(i);

                    AddLast(item.i_start_in_seconds, item.i_duration_in_seconds, item.stext, item.bPaintBG, item.colorText, item.iposoftext, item.fontName, item.ifontSize, item.i_x_start_in_image, item.i_x_end_in_image, item.colorTextBG);

                }


            }


            /// <summary>
            /// Timer callback, run on a thread-pool thread. Under _sync it calls Step only while
            /// transitioning, not finished and not paused. It then moves the caption clock by
            /// Settings.Default.fSpeedFactor in recording mode, or by _stepTime otherwise. The
            /// clock moves even when Step returned early because the last step was not yet painted.
            /// Any exception is swallowed, so a failed tick cannot escape onto the pool thread.
            /// </summary>
            private void Timer(Object state)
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
                                istartcurrentms += Settings.Default.fSpeedFactor;

                            }
                            else
                            {
                                istartcurrentms += _stepTime;
                            }

                        }
                    }

                }
                catch { }

            }
            /// <summary>
            /// In recording mode the timer fires every millisecond, starting after 1 ms. Otherwise
            /// it fires every _stepTime ms, starting after _stepTime. The timer is created under
            /// _sync, and base.Start runs after the lock is released.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode == true)
                    {
                        _timer = new Timer(Timer, this, 1, 1);
                    }
                    else
                    {
                        _timer = new Timer(Timer, this, _stepTime, _stepTime);
                    }

                }
                base.Start();
            }
            /// <summary>
            /// Advances the dissolve by one step and copies the newly due front pixels into the
            /// transition image.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // Until Draw has raised iFrame to iFrameNext, the method returns at once and
                    // skips the pause check and base.Step as well. Each step that does run raises
                    // iFrameNext, so the next one waits for one more painted frame.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }
                    else
                    {
                        iFrameNext++;
                    }

                    // On the step where iFrameNext reaches _transitionTime / _stepTime (integer
                    // division), _currentStep is forced to the full time so the last frame is
                    // complete. With 1000 and 50 this is the 19th step that runs. _currentStep
                    // becomes 1000, then 1050 below, and Math.Min clamps the pixel count to
                    // _imageSize. _stepTime must not be zero.
                    if (iFrameNext == (_transitionTime / _stepTime))
                    {
                        _currentStep = _transitionTime;


                    }

                    _currentStep += _stepTime;
                    // The count of pixels due so far is _imageSize * _currentStep /
                    // _transitionTime, computed in long because the product can overflow int. A
                    // 1920×1080 frame has 2,073,600 pixels, and times 1050 that gives
                    // 2,177,280,000, above int.MaxValue.
                    var dissolveSpot = Math.Min(_imageSize, (int)((long)_imageSize * _currentStep / _transitionTime));
                    // Both bitmaps are locked as 32bpp over _clientRectangle, which must fit
                    // inside each of them. _front is only read and _transition only written.
                    var frontBits = _front.LockBits(_clientRectangle, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    var transitionBits = _transition.LockBits(_clientRectangle, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                    // Only entries from _pixelsDissolved up to dissolveSpot are copied, so each
                    // step adds just the newly due pixels. For example, with 10,000 pixels, a 1000
                    // ms transition and _currentStep going from 300 to 400, entries 3000 to 3999
                    // are copied. Each copy moves one 32-bit value to the same byte offset in the
                    // transition image.
                    for (int i = _pixelsDissolved; i < dissolveSpot; i++)
                    {
                        Marshal.WriteInt32(transitionBits.Scan0, _randomPixels[i], Marshal.ReadInt32(frontBits.Scan0, _randomPixels[i]));
                    }
                    _transition.UnlockBits(transitionBits);
                    _front.UnlockBits(frontBits);
                    // Records how many shuffled entries are applied, so the next step continues
                    // from here and Resize can replay them.
                    _pixelsDissolved = dissolveSpot;
                }

                // When the flag is set, the first step that actually runs pauses the transition
                // and clears the flag, so this happens once. Timer then stops calling Step because
                // _paused is true.
                if (m_b_Pause_After_First_Step == true)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }

                base.Step();
            }
            /// <summary>
            /// Stops and disposes the timer under _sync so no further ticks are scheduled. The
            /// field is nulled so a repeated call skips this. base.Finish runs after the lock is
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
            /// Paints under _sync, so it never overlaps a Step or a Timer tick. While transitioning
            /// it draws the frame image, the trial watermark and at most one caption, then counts
            /// the frame. Otherwise it draws the finished or waiting image.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {


                    if (_transitioning)
                    {

                        if (_recordingmode == false)
                        {
                            // Outside recording mode, pending window messages are processed here
                            // while _sync is still held.
                            Application.DoEvents();

                        }


                        // First caption pass, drawn before the frame image. The image drawn
                        // afterwards over _clientRectangle lies on top of whatever part of the
                        // caption it covers.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {


                            TextTitleUnit3 item = List_Text_Titles_This.ElementAt(i);

                            int i_current_second;
                            i_current_second = istartcurrentms / 1000;

                            // Times are whole seconds; the start counts and the end does not. A
                            // caption with start 2 and duration 3 shows while the second is 2, 3
                            // or 4, i.e. istartcurrentms 2000 to 4999. A caption with a duration
                            // of 0 or less never shows.
                            if (i_current_second >= item.i_start_in_seconds && i_current_second < (item.i_start_in_seconds + item.i_duration_in_seconds))
                            {
                                SolidBrush rectBrush_Text = new SolidBrush(item.colorText);


                                Font stringFont = new Font(item.fontName, item.ifontSize);



                                // The measured text size drives both the placement below and the
                                // optional background box.
                                SizeF stingSizeToPaint = g.MeasureString(item.stext, stringFont);

                                int ipostx, iposty;
                                ipostx = iposty = 0;

                                int ibordersize = 10;

                                int iWidthToUse, iHeightToUse;

                                // In recording mode, placement uses the recording size irectw ×
                                // irecth. Otherwise it uses the visible clip bounds of g.
                                if (_recordingmode == true)
                                {
                                    iWidthToUse = irectw;
                                    iHeightToUse = irecth;
                                }
                                else
                                {
                                    iWidthToUse = (int)g.VisibleClipBounds.Width;
                                    iHeightToUse = (int)g.VisibleClipBounds.Height;

                                }


                                // iposoftext picks a cell of a 3×3 grid: 0–2 top, 3–5 middle, 6–8
                                // bottom, each row going left, centre, right, with a 10-pixel
                                // margin. Case 8 uses x = width − text width. For example, with
                                // width 800 and text 200 wide, x is 300 for centre, 590 for cases
                                // 2 and 5, and 600 for case 8. Any other value leaves the text at
                                // 0,0.
                                switch (item.iposoftext)
                                {
                                    case 0:

                                        ipostx = iposty = ibordersize;

                                        break;
                                    case 1:

                                        ipostx = (int)((iWidthToUse - stingSizeToPaint.Width) / 2);
                                        iposty = ibordersize;

                                        break;
                                    case 2:

                                        ipostx = (int)(iWidthToUse - (stingSizeToPaint.Width)) - ibordersize;
                                        iposty = ibordersize;

                                        break;
                                    case 3:

                                        ipostx = ibordersize;
                                        iposty = (int)((iHeightToUse - stingSizeToPaint.Height) / 2);

                                        break;
                                    case 4:

                                        ipostx = (int)((iWidthToUse - stingSizeToPaint.Width) / 2);
                                        iposty = (int)((iHeightToUse - stingSizeToPaint.Height) / 2);

                                        break;
                                    case 5:

                                        ipostx = (int)(iWidthToUse - (stingSizeToPaint.Width)) - ibordersize;
                                        iposty = (int)((iHeightToUse - stingSizeToPaint.Height) / 2);

                                        break;

                                    case 6:

                                        ipostx = ibordersize;
                                        iposty = (int)(iHeightToUse - (stingSizeToPaint.Height)) - ibordersize;

                                        break;
                                    case 7:

                                        ipostx = (int)((iWidthToUse - stingSizeToPaint.Width) / 2);
                                        iposty = (int)(iHeightToUse - (stingSizeToPaint.Height)) - ibordersize;

                                        break;
                                    case 8:

                                        ipostx = (int)((iWidthToUse - stingSizeToPaint.Width));
                                        iposty = (int)(iHeightToUse - (stingSizeToPaint.Height)) - ibordersize;

                                        break;
                                    default:
                                        break;

                                }


                                // With bPaintBG set, a box of the measured text size is filled in
                                // colorTextBG behind the text, at the same origin.
                                if (item.bPaintBG == true)
                                {
                                    Rectangle rectToPaintBG = new Rectangle(ipostx, iposty, (int)stingSizeToPaint.Width, (int)stingSizeToPaint.Height);
                                    SolidBrush rectBrush_BG = new SolidBrush(item.colorTextBG);
                                    g.FillRectangle((System.Drawing.Brush)rectBrush_BG, rectToPaintBG);
                                    rectBrush_BG.Dispose();
                                }




                                g.DrawString(item.stext, stringFont, (System.Drawing.Brush)rectBrush_Text, ipostx, iposty);
                                stringFont.Dispose();


                                rectBrush_Text.Dispose();

                                // Only the first caption whose window contains the current second
                                // is drawn, and later matching entries are skipped.
                                break;
                            }
                        }


                        Rectangle destRectangle = new Rectangle();

                        destRectangle = _clientRectangle;
                        try
                        {
                            // Shows _transition, or _back when that is null, at its own size with
                            // no scaling. An exception here is swallowed and the image is left
                            // undrawn for this paint. Thread.Sleep(0) only yields the thread.
                            g.DrawImage(_transition ?? _back, destRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel);
                        }
                        catch
                        {
                            Thread.Sleep(0);
                        }





                        // The evaluation watermark is drawn only for a trial in recording mode, in
                        // 20-point red Arial at the top-left corner.
                        if (_b_Trial == true && _recordingmode == true)
                        {
                            Font drawFont = new Font("Arial", 20);
                            SolidBrush drawBrush = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", drawFont, drawBrush, 0, 0);
                            // Clean up.
                            drawBrush.Dispose();
                            drawFont.Dispose();


                        }


                        // Second caption pass, after the frame image, so this copy lies on top.
                        // Timing, placement and the first-match rule are the same as in the first
                        // pass.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {


                            TextTitleUnit3 item = List_Text_Titles_This.ElementAt(i);

                            int i_current_second;
                            i_current_second = istartcurrentms / 1000;

                            if (i_current_second >= item.i_start_in_seconds && i_current_second < (item.i_start_in_seconds + item.i_duration_in_seconds))
                            {
                                SolidBrush rectBrush_Text = new SolidBrush(item.colorText);


                                Font stringFont = new Font(item.fontName, item.ifontSize);



                                SizeF stingSizeToPaint = g.MeasureString(item.stext, stringFont);

                                int ipostx, iposty;
                                ipostx = iposty = 0;

                                int ibordersize = 10;

                                int iWidthToUse, iHeightToUse;

                                if (_recordingmode == true)
                                {
                                    iWidthToUse = irectw;
                                    iHeightToUse = irecth;
                                }
                                else
                                {
                                    iWidthToUse = (int)g.VisibleClipBounds.Width;
                                    iHeightToUse = (int)g.VisibleClipBounds.Height;

                                }


                                switch (item.iposoftext)
                                {
                                    case 0:

                                        ipostx = iposty = ibordersize;

                                        break;
                                    case 1:

                                        ipostx = (int)((iWidthToUse - stingSizeToPaint.Width) / 2);
                                        iposty = ibordersize;

                                        break;
                                    case 2:

                                        ipostx = (int)(iWidthToUse - (stingSizeToPaint.Width)) - ibordersize;
                                        iposty = ibordersize;

                                        break;
                                    case 3:

                                        ipostx = ibordersize;
                                        iposty = (int)((iHeightToUse - stingSizeToPaint.Height) / 2);

                                        break;
                                    case 4:

                                        ipostx = (int)((iWidthToUse - stingSizeToPaint.Width) / 2);
                                        iposty = (int)((iHeightToUse - stingSizeToPaint.Height) / 2);

                                        break;
                                    case 5:

                                        ipostx = (int)(iWidthToUse - (stingSizeToPaint.Width)) - ibordersize;
                                        iposty = (int)((iHeightToUse - stingSizeToPaint.Height) / 2);

                                        break;

                                    case 6:

                                        ipostx = ibordersize;
                                        iposty = (int)(iHeightToUse - (stingSizeToPaint.Height)) - ibordersize;

                                        break;
                                    case 7:

                                        ipostx = (int)((iWidthToUse - stingSizeToPaint.Width) / 2);
                                        iposty = (int)(iHeightToUse - (stingSizeToPaint.Height)) - ibordersize;

                                        break;
                                    case 8:

                                        ipostx = (int)((iWidthToUse - stingSizeToPaint.Width));
                                        iposty = (int)(iHeightToUse - (stingSizeToPaint.Height)) - ibordersize;

                                        break;
                                    default:
                                        break;

                                }


                                if (item.bPaintBG == true)
                                {
                                    Rectangle rectToPaintBG = new Rectangle(ipostx, iposty, (int)stingSizeToPaint.Width, (int)stingSizeToPaint.Height);
                                    SolidBrush rectBrush_BG = new SolidBrush(item.colorTextBG);
                                    g.FillRectangle((System.Drawing.Brush)rectBrush_BG, rectToPaintBG);
                                    rectBrush_BG.Dispose();
                                }




                                g.DrawString(item.stext, stringFont, (System.Drawing.Brush)rectBrush_Text, ipostx, iposty);
                                stringFont.Dispose();


                                rectBrush_Text.Dispose();

                                break;
                            }
                        }





                        // Counting this painted frame lets the next Step pass its iFrame check.
                        iFrame++;

                        return;
                    }

                    // Outside a transition, the finished state shows the front image and any other
                    // state shows the back image, unscaled at the origin.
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
            /// <summary>
            /// Swaps in new bitmaps, rebuilds the transition image and brings the pixel order to
            /// the new size before replaying the current progress.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    // The previous bitmaps are not disposed here. The frame size follows the back
                    // image, or the front one when there is no back image.
                    _front = newFront;
                    _back = newBack;
                    if (_back == null)
                        _clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
                    else
                        _clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
                    // The transition image is rebuilt from the new back image, or blank when there
                    // is none, and every dissolved pixel is replayed below, because the old bitmap
                    // has the old size.
                    _transition.Dispose();
                    _transition = _back != null ? (Bitmap)_back.Clone() : new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                    int newImageSize = _clientRectangle.Width * _clientRectangle.Height;
                    // When the frame grows, offsets for the new pixels are appended. Each new slot
                    // is swapped with a random slot among the old ones, since Random.Next still
                    // uses the old _imageSize. Here i is never below the old size and n always is,
                    // so the i != n check always passes.
                    if (newImageSize > _imageSize)
                    {
                        _randomPixels.Capacity = newImageSize;
                        for (int i = _imageSize; i < newImageSize; i++)
                            _randomPixels.Add(i * 4);
                        for (int i = _imageSize; i < newImageSize; i++)
                        {
                            int n = Random.Next(_imageSize);
                            if (i != n)
                            {
                                _randomPixels[i] ^= _randomPixels[n];
                                _randomPixels[n] ^= _randomPixels[i];
                                _randomPixels[i] ^= _randomPixels[n];
                            }
                        }
                    }
                    else if (newImageSize < _imageSize)
                    {
                        int maxPoint = (newImageSize - 1) * 4;
                        _randomPixels.RemoveAll(i => i > maxPoint);
                        _randomPixels.TrimExcess();
                    }
                    _imageSize = newImageSize;
                    // The due count is recomputed for the new size from the unchanged
                    // _currentStep. All due entries are copied from index 0, because the rebuilt
                    // transition image holds none of them yet.
                    int dissolveSpot = Math.Min(_imageSize, (int)((long)_imageSize * _currentStep / _transitionTime));
                    var frontBits = _front.LockBits(_clientRectangle, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    var transitionBits = _transition.LockBits(_clientRectangle, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                    for (int i = 0; i < dissolveSpot; i++)
                    {
                        Marshal.WriteInt32(transitionBits.Scan0, _randomPixels[i], Marshal.ReadInt32(frontBits.Scan0, _randomPixels[i]));
                    }
                    _transition.UnlockBits(transitionBits);
                    _front.UnlockBits(frontBits);
                    _pixelsDissolved = dissolveSpot;
                }
                // Listeners are notified after the lock is released.
                RaiseChanged();
            }
        }
        /// <summary>
        /// Shows the back image inside an ellipse that shrinks toward the centre as _currentStep
        /// grows, with the front image around it. Once the ellipse has no width or height, Draw
        /// shows the front image alone. Stepping, caption timing and the Step/Draw pairing follow
        /// the same scheme as the dissolve.
        /// </summary>
        private class ZoomInTransition : Transition
        {
            private Rectangle _clientRectangle;
            private Timer _timer;
            /// <summary>
            /// The frame enlarged by a fifth of its width and height on each side. The ellipse
            /// starts inscribed in this rectangle and shrinks from it.
            /// </summary>
            private Rectangle _zoomRectangle;
            /// <summary>
            /// Current composed frame, rebuilt by each step. It is null once the ellipse has
            /// vanished or after Finish.
            /// </summary>
            private Bitmap _transition;

            private bool _b_Trial;

            private int _transitionTime;
            private int _stepTime;

            /// <summary>
            /// iFrame counts painted frames and iFrameNext is the count Step waits for, so each
            /// step follows a paint.
            /// </summary>
            private int iFrame;
            private int iFrameNext;

            /// <summary>
            /// Caption clock in milliseconds, advanced by Timer after each tick that calls Step.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Frame size used for caption placement in recording mode.
            /// </summary>
            private int irectw;
            private int irecth;

            private int i_play_width2;
            private int i_play_height2;


            /// <summary>
            /// Private copies of the caption entries, read by Draw.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Removes every entry from the front. An empty list is left as it is.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }

            }

            /// <summary>
            /// Appends a new TextTitleUnit3 built from the given values, so the list never shares
            /// the caller's objects.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, String sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 item = new TextTitleUnit3();

                item.i_start_in_seconds = i_start;
                item.i_duration_in_seconds = i_duration;

                item.stext = stext;
                item.bPaintBG = bPaintBG;


                item.colorText = colorText;
                item.iposoftext = ipostext;
                item.fontName = sfontName;
                item.ifontSize = ifontSize;

                item.i_x_start_in_image = ixstart;
                item.i_x_end_in_image = ixend;

                item.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(item);


            }


            /// <summary>
            /// Throws when both images are null. Otherwise the frame size is taken from bg, or from
            /// fg when bg is null. The zoom rectangle is not set here; Start sets it.
            /// </summary>
            public ZoomInTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms,
                LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {

                if (bg == null && fg == null)
                {
                    throw (new ArgumentNullException("Either the foreground or background image must be non-null for fade transition"));
                }
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);

                }
                else
                {
                    // Reading bg's size is retried once a second until it no longer throws.
                    bool b_Done = false;
                    while (b_Done == false)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                            b_Done = true;
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                        }
                    }
                }


                // Trial flag, timing values and the frame counters 0 and 1 are set as in the
                // dissolve, so the first Step waits for one paint.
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
                // Clears the private list, then copies each given caption into it.
                // List_Text_Titles must not be null.
                EmptyListTextTitles();

                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 item = List_Text_Titles.ElementAt(i);

                    AddLast(item.i_start_in_seconds, item.i_duration_in_seconds, item.stext, item.bPaintBG, item.colorText, item.iposoftext, item.fontName, item.ifontSize, item.i_x_start_in_image, item.i_x_end_in_image, item.colorTextBG);

                }


            }


            /// <summary>
            /// Same callback as the dissolve's. Under _sync it steps only while active and
            /// unpaused, then advances the caption clock by fSpeedFactor in recording mode or
            /// _stepTime otherwise. Exceptions are swallowed.
            /// </summary>
            private void Timer(Object state)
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
                                istartcurrentms += Settings.Default.fSpeedFactor;

                            }
                            else
                            {
                                istartcurrentms += _stepTime;
                            }
                        }
                    }

                }
                catch { }

            }
            /// <summary>
            /// Besides arming the timer, it sets the zoom rectangle and builds the first frame
            /// inside the lock, so a tick never composes a frame before the rectangle exists.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode == true)
                    {
                        _timer = new Timer(Timer, this, 1, 1);
                    }
                    else
                    {
                        _timer = new Timer(Timer, this, _stepTime, _stepTime);
                    }
                    // For an 800×600 frame the inflation is 160 and 120 per side, giving (-160,
                    // -120, 1120, 840).
                    _zoomRectangle = Rectangle.Inflate(_clientRectangle, _clientRectangle.Width / 5, _clientRectangle.Height / 5);
                    CreateTransitionImage();
                }
                base.Start();
            }

            /// <summary>
            /// Callers hold _sync. Disposes the previous frame, then shrinks the zoom rectangle by
            /// a spread that grows with _currentStep. Integer arithmetic runs left to right. At 500
            /// of 1000 ms on the 1120×840 rectangle, xSpread = 560 * 500 / 1000 = 280 and ySpread =
            /// 210, leaving a centred 560×420 ellipse. Once _currentStep reaches _transitionTime,
            /// the width becomes zero or less and the frame is set to null.
            /// </summary>
            private void CreateTransitionImage()
            {
                if (_transition != null)
                    _transition.Dispose();
                int xSpread = _zoomRectangle.Width / 2 * _currentStep / _transitionTime;
                int ySpread = _zoomRectangle.Height / 2 * _currentStep / _transitionTime;
                Rectangle unzoomedRectangle = _zoomRectangle;
                unzoomedRectangle.Inflate(-xSpread, -ySpread);
                if (unzoomedRectangle.Width > 0 && unzoomedRectangle.Height > 0)
                {
                    _transition = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                    var shape = new GraphicsPath();
                    shape.AddEllipse(unzoomedRectangle);
                    using (var g = Graphics.FromImage(_transition))
                    {
                        // The back image is drawn only inside the ellipse. XORing the clip with
                        // _zoomRectangle then leaves the part of that rectangle outside the
                        // ellipse, where the front image is drawn. Both images are drawn unscaled
                        // at the origin.
                        g.SetClip(shape);
                        g.DrawImage(_back, 0, 0);
                        g.SetClip(_zoomRectangle, CombineMode.Xor);
                        g.DrawImage(_front, 0, 0);
                        g.ResetClip();
                        g.Dispose();
                    }
                }
                else
                    _transition = null;
            }
            /// <summary>
            /// Advances the zoom by one step and rebuilds the frame for the new _currentStep.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // Returns early, skipping the pause check and base.Step, until Draw has raised
                    // iFrame to iFrameNext.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }
                    else
                    {
                        iFrameNext++;
                    }

                    // On the step where iFrameNext reaches _transitionTime / _stepTime,
                    // _currentStep is forced to the full time. The += below then pushes it past
                    // that time, so CreateTransitionImage yields null and the front image alone is
                    // shown.
                    if (iFrameNext == (_transitionTime / _stepTime))
                    {
                        _currentStep = _transitionTime;


                    }

                    _currentStep += _stepTime;

                    CreateTransitionImage();
                }

                // When the flag is set, the first step that runs pauses the transition and clears
                // the flag.
                if (m_b_Pause_After_First_Step == true)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }


                base.Step();
            }
            /// <summary>
            /// Stops and disposes the timer, then disposes the frame so that Draw falls back to
            /// _front. Both fields are nulled so a repeated call skips them.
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
                    if (_transition != null)
                    {
                        _transition.Dispose();
                        _transition = null;
                    }
                }
                base.Finish();
            }


            /// <summary>
            /// Paints under _sync. While transitioning it draws the frame, the trial watermark and
            /// at most one caption on top, then counts the frame. Otherwise it draws the front
            /// image if finished, or the back image.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {

                        if (_recordingmode == false)
                        {
                            // Outside recording mode, pending window messages are processed while
                            // _sync is held.
                            Application.DoEvents();

                        }

                        Rectangle destRectangle = new Rectangle();

                        destRectangle = _clientRectangle;
                        try
                        {
                            // When the ellipse has vanished or the frame was released, the front
                            // image is drawn instead. Exceptions from drawing are swallowed.
                            g.DrawImage(_transition ?? _front, destRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel);
                        }
                        catch
                        {
                            Thread.Sleep(0);
                        }

                        // The watermark appears only for a trial in recording mode.
                        if (_b_Trial == true && _recordingmode == true)
                        {
                            Font drawFont = new Font("Arial", 20);
                            SolidBrush drawBrush = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", drawFont, drawBrush, 0, 0);
                            // Clean up.
                            drawBrush.Dispose();
                            drawFont.Dispose();


                        }


                        // Captions are drawn after the frame, so they lie on top. The placement
                        // grid and 10-pixel margin match the dissolve's.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {


                            TextTitleUnit3 item = List_Text_Titles_This.ElementAt(i);

                            int i_current_second;
                            i_current_second = istartcurrentms / 1000;

                            if (i_current_second >= item.i_start_in_seconds && i_current_second < (item.i_start_in_seconds + item.i_duration_in_seconds))
                            {
                                SolidBrush rectBrush_Text = new SolidBrush(item.colorText);


                                Font stringFont = new Font(item.fontName, item.ifontSize);



                                SizeF stingSizeToPaint = g.MeasureString(item.stext, stringFont);

                                int ipostx, iposty;
                                ipostx = iposty = 0;

                                int ibordersize = 10;


                                int iWidthToUse, iHeightToUse;

                                if (_recordingmode == true)
                                {
                                    iWidthToUse = irectw;
                                    iHeightToUse = irecth;
                                }
                                else
                                {
                                    iWidthToUse = (int)g.VisibleClipBounds.Width;
                                    iHeightToUse = (int)g.VisibleClipBounds.Height;

                                }


                                // Same nine-cell grid as the dissolve: 0–2 top, 3–5 middle, 6–8
                                // bottom, each left, centre, right. Any other value leaves the
                                // text at 0,0.
                                switch (item.iposoftext)
                                {
                                    case 0:

                                        ipostx = iposty = ibordersize;

                                        break;
                                    case 1:

                                        ipostx = (int)((iWidthToUse - stingSizeToPaint.Width) / 2);
                                        iposty = ibordersize;

                                        break;
                                    case 2:

                                        ipostx = (int)(iWidthToUse - (stingSizeToPaint.Width)) - ibordersize;
                                        iposty = ibordersize;

                                        break;
                                    case 3:

                                        ipostx = ibordersize;
                                        iposty = (int)((iHeightToUse - stingSizeToPaint.Height) / 2);

                                        break;
                                    case 4:

                                        ipostx = (int)((iWidthToUse - stingSizeToPaint.Width) / 2);
                                        iposty = (int)((iHeightToUse - stingSizeToPaint.Height) / 2);

                                        break;
                                    case 5:

                                        ipostx = (int)(iWidthToUse - (stingSizeToPaint.Width)) - ibordersize;
                                        iposty = (int)((iHeightToUse - stingSizeToPaint.Height) / 2);

                                        break;

                                    case 6:

                                        ipostx = ibordersize;
                                        iposty = (int)(iHeightToUse - (stingSizeToPaint.Height)) - ibordersize;

                                        break;
                                    case 7:

                                        ipostx = (int)((iWidthToUse - stingSizeToPaint.Width) / 2);
                                        iposty = (int)(iHeightToUse - (stingSizeToPaint.Height)) - ibordersize;

                                        break;
                                    case 8:

                                        ipostx = (int)((iWidthToUse - stingSizeToPaint.Width));
                                        iposty = (int)(iHeightToUse - (stingSizeToPaint.Height)) - ibordersize;

                                        break;
                                    default:
                                        break;

                                }


                                if (item.bPaintBG == true)
                                {
                                    Rectangle rectToPaintBG = new Rectangle(ipostx, iposty, (int)stingSizeToPaint.Width, (int)stingSizeToPaint.Height);
                                    SolidBrush rectBrush_BG = new SolidBrush(item.colorTextBG);
                                    g.FillRectangle((System.Drawing.Brush)rectBrush_BG, rectToPaintBG);
                                    rectBrush_BG.Dispose();
                                }




                                g.DrawString(item.stext, stringFont, (System.Drawing.Brush)rectBrush_Text, ipostx, iposty);
                                stringFont.Dispose();


                                rectBrush_Text.Dispose();

                                // Only the first caption whose window contains the current second
                                // is drawn.
                                break;
                            }
                        }

                        // Counting this painted frame lets the next Step run.
                        iFrame++;

                        return;
                    }

                    // Outside a transition, the finished state shows the front image and any other
                    // state shows the back image.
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
            /// <summary>
            /// Takes the new bitmaps without disposing the old ones. It recomputes the frame and
            /// zoom rectangles from the new size, rebuilds the frame for the unchanged
            /// _currentStep, and notifies listeners after releasing the lock.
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
                    _zoomRectangle = Rectangle.Inflate(_clientRectangle, _clientRectangle.Width / 5, _clientRectangle.Height / 5);
                    CreateTransitionImage();
                }
                RaiseChanged();
            }
        }


        private partial class ZoomOutTransition : Transition
        {
            /// <summary>
            /// Frame rectangle taken from the back image, or from the front one when there is no
            /// back image.
            /// </summary>
            private Rectangle _clientRectangle;
            /// <summary>
            /// Tick timer created by Start.
            /// </summary>
            private Timer _timer;
            /// <summary>
            /// Frame enlarged by a fifth of its width and height per side, set in Start.
            /// </summary>
            private Rectangle _zoomRectangle;
            /// <summary>
            /// Composed frame built by CreateTransitionImage.
            /// </summary>
            private Bitmap _transition;


            /// <summary>
            /// When set, Draw adds the evaluation watermark in recording mode.
            /// </summary>
            private bool _b_Trial;

            private int _transitionTime;
            private int _stepTime;

            /// <summary>
            /// iFrame and iFrameNext pair steps with painted frames and start at 0 and 1.
            /// </summary>
            private int iFrame;
            private int iFrameNext;

            /// <summary>
            /// Caption clock in milliseconds, starting at the caller's position.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Frame size used for caption placement in recording mode.
            /// </summary>
            private int irectw;
            private int irecth;

            private int i_play_width2;
            private int i_play_height2;



            /// <summary>
            /// Private copies of the caption entries, filled by the constructor.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Removes every entry from the front until none remain.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }

            }

            /// <summary>
            /// Appends a new TextTitleUnit3 built from the given values, so no caller object is
            /// shared.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, String sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 item = new TextTitleUnit3();

                item.i_start_in_seconds = i_start;
                item.i_duration_in_seconds = i_duration;

                item.stext = stext;
                item.bPaintBG = bPaintBG;


                item.colorText = colorText;
                item.iposoftext = ipostext;
                item.fontName = sfontName;
                item.ifontSize = ifontSize;

                item.i_x_start_in_image = ixstart;
                item.i_x_end_in_image = ixend;

                item.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(item);


            }


            /// <summary>
            /// Throws when both images are null. Otherwise the frame size comes from bg, or from fg
            /// when bg is null.
            /// </summary>
            public ZoomOutTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms,
                LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {

                if (bg == null && fg == null)
                {
                    throw (new ArgumentNullException("Either the foreground or background image must be non-null for fade transition"));
                }


                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);

                }
                else
                {
                    // Reading bg's size is retried once a second until it no longer throws.
                    bool b_Done = false;
                    while (b_Done == false)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                            b_Done = true;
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
                // Clears the private list, then copies each given caption. List_Text_Titles must
                // not be null.
                EmptyListTextTitles();

                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 item = List_Text_Titles.ElementAt(i);

                    AddLast(item.i_start_in_seconds, item.i_duration_in_seconds, item.stext, item.bPaintBG, item.colorText, item.iposoftext, item.fontName, item.ifontSize, item.i_x_start_in_image, item.i_x_end_in_image, item.colorTextBG);

                }


            }
            /// <summary>
            /// Under _sync it steps only while active and unpaused, then advances the caption clock
            /// by fSpeedFactor in recording mode or by _stepTime otherwise. Exceptions are
            /// swallowed.
            /// </summary>
            private void Timer(Object state)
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
                                istartcurrentms += Settings.Default.fSpeedFactor;

                            }
                            else
                            {
                                istartcurrentms += _stepTime;
                            }

                        }
                    }

                }
                catch { }

            }
            /// <summary>
            /// Arms the timer at 1 ms in recording mode or at _stepTime otherwise.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode == true)
                    {
                        _timer = new Timer(Timer, this, 1, 1);
                    }
                    else
                    {
                        _timer = new Timer(Timer, this, _stepTime, _stepTime);
                    }
                    // Sets the zoom rectangle and builds the first frame inside the lock, before
                    // base.Start runs. For 800×600 the rectangle is (-160, -120, 1120, 840).
                    _zoomRectangle = Rectangle.Inflate(_clientRectangle, _clientRectangle.Width / 5, _clientRectangle.Height / 5);
                    CreateTransitionImage();
                }
                base.Start();
            }
        }
    }
}
