/*
 * Animates transitions between two slide bitmaps: a zoom that shows _front inside a growing
 * ellipse and _back around it, and diagonal slides that move _front in from a corner while _back
 * moves away and fades. A timer calls Step, which advances only after Draw has counted the last
 * frame, so iFrame and iFrameNext keep the two in lockstep. Step and Draw share that state under
 * the _sync lock. Draw also overlays a trial watermark and the caption active at the elapsed time.
 * Resize swaps bitmaps and rebuilds the geometry, and Finish stops the timer.
 */
using System.Linq;

namespace Transitions
{
    public partial class ucTransitions : System.Windows.Forms.UserControl, System.ComponentModel.ICustomTypeDescriptor
    {
        private partial class ZoomOutTransition : Transition
        {
            /// <summary>
            /// Rebuilds the cached frame from _currentStep: _front is painted inside a centred
            /// ellipse and _back around it within _zoomRectangle, and Draw then copies this bitmap
            /// to the screen. The previous bitmap is disposed first because each call replaces it.
            /// </summary>
            private void CreateTransitionImage()
            {
                if (_transition != null)
                    _transition.Dispose();

                // The ellipse half-axes grow linearly from 0 toward half the zoom rectangle.
                // Example: zoom width 1400, _currentStep 500 and _transitionTime 1000 give 1400 /
                // 2 * 500 / 1000 = 350. Max keeps a negative step from producing a negative
                // inflate.
                int deltaX = System.Math.Max(
                    _zoomRectangle.Width / 2 * _currentStep / _transitionTime,
                    0);
                int deltaY = System.Math.Max(
                    _zoomRectangle.Height / 2 * _currentStep / _transitionTime,
                    0);

                // Starts as a zero-size rectangle at the client centre, which Inflate grows by
                // deltaX and deltaY on every side. A client of 1000 x 500 with deltas 350 x 175
                // gives the ellipse box (150, 75, 700, 350).
                System.Drawing.Rectangle ellipseRect = new System.Drawing.Rectangle(
                    _clientRectangle.Width / 2, _clientRectangle.Height / 2, 0, 0);

                ellipseRect.Inflate(new System.Drawing.Size(deltaX, deltaY));

                // A fresh ARGB bitmap the size of the client area receives both images.
                _transition = new System.Drawing.Bitmap(
                    _clientRectangle.Width, _clientRectangle.Height,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                System.Drawing.Drawing2D.GraphicsPath gp =
                    new System.Drawing.Drawing2D.GraphicsPath();
                gp.AddEllipse(ellipseRect);

                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(_transition))
                {
                    // First pass: clipping to the ellipse lets only its interior receive _front.
                    g.SetClip(gp);
                    g.DrawImage(_front, 0, 0);
                    // Xor of the current ellipse clip with _zoomRectangle selects the zoom
                    // rectangle minus the ellipse. Within the bitmap, _back therefore fills the
                    // surroundings without overwriting _front.
                    g.SetClip(_zoomRectangle, System.Drawing.Drawing2D.CombineMode.Xor);
                    g.DrawImage(_back, 0, 0);
                    g.ResetClip();
                    g.Dispose();
                }
            }

            #region implementaion of abstract functions

            /// <summary>
            /// Advances one frame, but only once Draw has rendered the previous one. Draw raises
            /// iFrame, and while iFrame still trails iFrameNext this call returns without any
            /// change.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame < iFrameNext)
                        return;
                    iFrameNext++;

                    // When the frame counter reaches _transitionTime / _stepTime, the step jumps
                    // to _transitionTime before the usual increment. With 1000 ms and 50 ms steps
                    // that happens on frame 20 and leaves _currentStep at 1050.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }
                    _currentStep += _stepTime;
                    // Each accepted step re-renders the cached frame while _sync is still held, so
                    // a Draw under the same lock does not see it half built.
                    CreateTransitionImage();
                }
                // One-shot request: after the first step that gets past the early return, _paused
                // is set and the flag is cleared so this happens only once. An early return skips
                // this check.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                base.Step();
            }

            /// <summary>
            /// Stops the timer with Change(Infinite) before disposing it, so it schedules no
            /// further ticks, then drops the cached frame. Once _transition is null, Draw falls
            /// back to _front. Both steps run under _sync, so they cannot interleave with Step or
            /// Draw.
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

                    if (_transition != null)
                    {
                        _transition.Dispose();
                        _transition = null;
                    }
                }

                base.Finish();
            }

            /// <summary>
            /// While transitioning, copies the cached frame (or _front if none exists yet), adds
            /// the overlays and counts the frame in iFrame, which releases the next Step. Outside
            /// the transition, shows _front once finished and _back before that.
            /// </summary>
            public override void Draw(System.Drawing.Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // Outside recording mode, pending window messages are processed before
                        // painting. Recording skips this.
                        if (!_recordingmode)
                            System.Windows.Forms.Application.DoEvents();

                        System.Drawing.Rectangle zoomed = new System.Drawing.Rectangle();
                        zoomed = _clientRectangle;
                        try
                        {
                            // Source and destination are both the client size, so the copy is 1:1.
                            // A failed draw is swallowed and the overlays still run.
                            g.DrawImage(_transition ?? _front, zoomed, 0, 0,
                                _clientRectangle.Width,
                                _clientRectangle.Height,
                                System.Drawing.GraphicsUnit.Pixel);
                        }
                        catch
                        {
                            System.Threading.Thread.Sleep(0);
                        }
                        // With the trial flag set, a red 20-point Arial line is stamped at the
                        // origin, only while recording.
                        if (_b_Trial && _recordingmode)
                        {
                            System.Drawing.Font drawFont = new System.Drawing.Font("Arial", 20);
                            System.Drawing.SolidBrush drawBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", drawFont, drawBrush, 0, 0);
                            drawBrush.Dispose();
                            drawFont.Dispose();
                        }

                        // Walks the captions in list order and draws only the first whose window
                        // contains the current second. The break after drawing ends the search, so
                        // overlapping captions never stack.
                        for (int k = 0; k < List_Text_Titles_This.Count; k++)
                        {
                            var produ = List_Text_Titles_This.ElementAt(k);
                            // Seconds come from integer division; the start counts and the end
                            // does not. For example, start 5 with duration 3 shows the caption
                            // in seconds 5, 6 and 7, that is 5000 to 7999 ms.
                            int icurrentseconds = istartcurrentms / 1000;
                            if (icurrentseconds >= produ.i_start_in_seconds &&
                                icurrentseconds < (produ.i_start_in_seconds + produ.i_duration_in_seconds))
                            {
                                System.Drawing.SolidBrush drawBrush = new System.Drawing.SolidBrush(produ.colorText);
                                System.Drawing.Font drawFont = new System.Drawing.Font(produ.fontName, produ.ifontSize);
                                // The measured text size drives both the placement below and the
                                // optional backdrop.
                                System.Drawing.SizeF sf = g.MeasureString(produ.stext, drawFont);
                                int x, y;
                                x = y = 0;
                                int ipad = 10;
                                int ixx, iyy;
                                // The layout box is the recording size while recording, and
                                // otherwise the visible clip of the target Graphics.
                                if (_recordingmode)
                                {
                                    ixx = irectw;
                                    iyy = irecth;
                                }
                                else
                                {
                                    ixx = (int)g.VisibleClipBounds.Width;
                                    iyy = (int)g.VisibleClipBounds.Height;
                                }
                                // Positions 0 to 8 form a 3 x 3 grid read row by row (top, middle,
                                // bottom; left, centre, right), with ipad as the edge margin
                                // except on the right of position 8. Any other value leaves the
                                // caption at (0, 0), and text wider than the box gets a negative
                                // x. Example with box width 800 and text width 200: position 1
                                // gives x = 300, y = 10, and position 2 gives x = 590.
                                switch (produ.iposoftext)
                                {
                                    case 0:
                                        x = y = ipad;
                                        break;
                                    case 1:
                                        x = (int)((ixx - sf.Width) / 2);
                                        y = ipad;
                                        break;
                                    case 2:
                                        x = (int)(ixx - sf.Width) - ipad;
                                        y = ipad;
                                        break;
                                    case 3:
                                        x = ipad;
                                        y = (int)((iyy - sf.Height) / 2);
                                        break;
                                    case 4:
                                        x = (int)((ixx - sf.Width) / 2);
                                        y = (int)((iyy - sf.Height) / 2);
                                        break;
                                    case 5:
                                        x = (int)(ixx - sf.Width) - ipad;
                                        y = (int)((iyy - sf.Height) / 2);
                                        break;
                                    case 6:
                                        x = ipad;
                                        y = (int)(iyy - sf.Height) - ipad;
                                        break;
                                    case 7:
                                        x = (int)((ixx - sf.Width) / 2);
                                        y = (int)(iyy - sf.Height) - ipad;
                                        break;
                                    case 8:
                                        x = (int)(ixx - sf.Width);
                                        y = (int)(iyy - sf.Height) - ipad;
                                        break;
                                }


                                // The backdrop uses the same origin and measured size as the text.
                                // It is painted first so the text lands on top of it.
                                if (produ.bPaintBG)
                                {
                                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(
                                        x, y, (int)sf.Width, (int)sf.Height);
                                    System.Drawing.SolidBrush drawBrushBG = new System.Drawing.SolidBrush(produ.colorTextBG);
                                    g.FillRectangle(drawBrushBG, rect);
                                    drawBrushBG.Dispose();
                                }

                                g.DrawString(produ.stext, drawFont, drawBrush, x, y);
                                // The font and brush are created per caption per frame and
                                // released right after use.
                                drawFont.Dispose();
                                drawBrush.Dispose();
                                break;
                            }
                        }
                        // iFrame now catches up with iFrameNext, so a waiting Step can run.
                        iFrame++;
                    } else
                    {
                        // Before the transition starts, _back is shown; after it ends, _front is
                        // shown. Both are drawn unscaled at the origin.
                        if (_finished)
                            g.DrawImage(_front, 0, 0);
                        else
                            g.DrawImage(_back, 0, 0);
                    }
                }
            }

            #endregion

            #region resizing and clipping support

            /// <summary>
            /// Takes the new bitmaps and sizes the client area from _back, or from _front when
            /// there is no _back. _zoomRectangle becomes the client area grown by a fifth of its
            /// width and height on each side, so a client of 1000 x 500 gives (-200, -100, 1400,
            /// 700). The cached frame is rebuilt under _sync, and RaiseChanged is called after the
            /// lock is released.
            /// </summary>
            public override void Resize(
                System.Drawing.Bitmap newFront, System.Drawing.Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;
                    if (_back == null)
                        _clientRectangle = new System.Drawing.Rectangle(0, 0, _front.Width, _front.Height);
                    else
                        _clientRectangle = new System.Drawing.Rectangle(0, 0, _back.Width, _back.Height);

                    _zoomRectangle = System.Drawing.Rectangle.Inflate(
                        _clientRectangle, _clientRectangle.Width / 5, _clientRectangle.Height / 5);

                    CreateTransitionImage();
                }

                RaiseChanged();
            }
        }
            #endregion
        /// <summary>
        /// Slides _front in from the top-left corner toward the bottom-right while _back is pushed
        /// the same way, cropped and faded out. Step turns _currentStep into pixel offsets and an
        /// alpha factor, and Draw places both images from those offsets. Captions are copied into a
        /// private list at construction.
        /// </summary>
        private class SlideTopLeftToBottomRightTransition : Transition
        {
            /// <summary>
            /// Pixel distance both images have moved right (X) and down (Y). Both are 0 at Start
            /// and are capped at the client width and height.
            /// </summary>
            private int _distanceX;
            private int _distanceY;
            /// <summary>
            /// Slide size in pixels, taken from the background bitmap when one is present.
            /// </summary>
            private System.Drawing.Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
            private bool _b_Trial;
            /// <summary>
            /// Colour matrix applied to _back. Only Matrix33, the alpha scale, is changed, so the
            /// fade affects opacity and not colour.
            /// </summary>
            private System.Drawing.Imaging.ColorMatrix _cmBg;
            /// <summary>
            /// Progress fraction from 0 to 1 that drives the fade.
            /// </summary>
            private float _fade;
            private int _transitionTime;
            private int _stepTime;
            /// <summary>
            /// Frame handshake: Draw raises iFrame, and Step raises iFrameNext but proceeds only
            /// when iFrame has caught up.
            /// </summary>
            private int iFrame, iFrameNext;
            /// <summary>
            /// Elapsed milliseconds used to choose captions. The timer callback advances it.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Layout size used to place captions while recording.
            /// </summary>
            private int irectw, irecth;
            private int i_play_width2, i_play_height2;
            /// <summary>
            /// Clears the private caption list one node at a time from the head.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                    List_Text_Titles_This.RemoveFirst();
            }

            /// <summary>
            /// Builds a new TextTitleUnit3 from the arguments and appends it. Append order matters
            /// because Draw shows the first matching caption.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG,
                                System.Drawing.Color colorText, int ipostext, string sfontName, int ifontSize,
                                int ixstart, int ixend, System.Drawing.Color colorTextBG)
            {
                TextTitleUnit3 produ1 = new TextTitleUnit3();
                produ1.i_start_in_seconds = i_start;
                produ1.i_duration_in_seconds = i_duration;
                produ1.stext = stext;
                produ1.bPaintBG = bPaintBG;
                produ1.colorText = colorText;
                produ1.iposoftext = ipostext;
                produ1.fontName = sfontName;
                produ1.ifontSize = ifontSize;
                produ1.i_x_start_in_image = ixstart;
                produ1.i_x_end_in_image = ixend;
                produ1.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(produ1);
            }

            /// <summary>
            /// Private copy of the captions. Draw scans it in order and stops at the first match.
            /// </summary>
            private System.Collections.Generic.LinkedList<TextTitleUnit3> List_Text_Titles_This = new System.Collections.Generic.LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Copies the timing, layout sizes and captions into this instance. The frame counters
            /// start at 0 and 1, so the first Step waits until a Draw has happened.
            /// </summary>
            public SlideTopLeftToBottomRightTransition(
                System.Drawing.Bitmap fg, System.Drawing.Bitmap bg, System.Drawing.Bitmap fgorig,
                int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms,
                System.Collections.Generic.LinkedList<TextTitleUnit3> List_Text_Titles,
                int recw, int rech,
                int i_play_width, int i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime,
                       currentStep, m_b_trial)
            {
                // Fails fast when neither image exists, since the slide size needs at least one of
                // them.
                if (bg == null && fg == null)
                    throw new System.ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (System.Exception)null);
                if (bg == null)
                    _clientRectangle = new System.Drawing.Rectangle(0, 0, fg.Width, fg.Height);
                else
                {
                    // Reading the background size is retried once a second until it succeeds; the
                    // loop exits only through the break.
                    for (;;)
                    {
                        try
                        {
                            _clientRectangle = new System.Drawing.Rectangle(0, 0, bg.Width, bg.Height);
                            break;
                        }
                        catch
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                }

                _b_Trial = m_b_trial;
                // A new ColorMatrix is the identity, so _back starts fully opaque.
                _cmBg = new System.Drawing.Imaging.ColorMatrix();
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;
                // Emptying first makes the list hold exactly the caller's captions, in the
                // caller's order.
                EmptyListTextTitles();
                // Each caption is copied field by field through AddLast, so later additions or
                // removals in the caller's list do not reach this transition.
                for (int k = 0; k < List_Text_Titles.Count; k++)
                {
                    var ti = List_Text_Titles.ElementAt(k);
                    AddLast(
                        ti.i_start_in_seconds,
                        ti.i_duration_in_seconds,
                        ti.stext,
                        ti.bPaintBG,
                        ti.colorText,
                        ti.iposoftext,
                        ti.fontName,
                        ti.ifontSize,
                        ti.i_x_start_in_image,
                        ti.i_x_end_in_image,
                        ti.colorTextBG);
                }
            }

            /// <summary>
            /// Timer callback on a thread-pool thread. It steps only while the transition is
            /// running, unfinished and unpaused, then moves the caption clock. Recording adds the
            /// configured fSpeedFactor per tick, and playback adds _stepTime, the timer period. The
            /// clock moves even when Step returned early while waiting for a Draw, and any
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
                            this.Step();
                            if (_recordingmode)
                            {
                                istartcurrentms += Transitions.Properties.Settings.Default.fSpeedFactor;
                            } else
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

            #region implementaion of abstract functions

            /// <summary>
            /// Creates the driving timer: a 1 ms period while recording, and otherwise _stepTime
            /// for both the first delay and the period. Offsets reset to 0 and _back returns to
            /// full opacity before base.Start runs.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                        _timer = new System.Threading.Timer(
                            new System.Threading.TimerCallback(Timer), this, 1, 1);
                    else
                        _timer = new System.Threading.Timer(
                            new System.Threading.TimerCallback(Timer), this, _stepTime, _stepTime);
                    _distanceX = _distanceY = 0;
                    _cmBg.Matrix33 = 1; // bg fade factor
                }
                base.Start();
            }

            /// <summary>
            /// Turns _currentStep into offsets and opacity. Example with an 800 x 600 client,
            /// _transitionTime 1000 and _currentStep 250: _distanceX = 200, _distanceY = 150 and
            /// _fade = 0.25, so _back is drawn at 75% opacity.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // Returns until Draw has counted the previous frame. The pause request below
                    // is then skipped as well.
                    if (iFrame < iFrameNext)
                        return;
                    iFrameNext++;

                    // On frame _transitionTime / _stepTime, the step is set to _transitionTime and
                    // then incremented, which gives 1050 with 1000 and 50. The Min calls below
                    // then clamp every derived value.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }
                    _currentStep += _stepTime;
                    _distanceX = System.Math.Min(_clientRectangle.Width * _currentStep / _transitionTime,
                                                 _clientRectangle.Width);
                    _distanceY = System.Math.Min(_clientRectangle.Height * _currentStep / _transitionTime,
                                                 _clientRectangle.Height);
                    // Float division keeps the fraction exact. Min caps it at 1, so Matrix33 never
                    // goes below 0.
                    _fade = System.Math.Min(1, _currentStep / (float)_transitionTime);
                    _cmBg.Matrix33 = 1 - _fade;
                }
                // A pending pause request takes effect after this step and is cleared. Timer skips
                // steps while _paused is set.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                base.Step();
            }

            /// <summary>
            /// Halts the timer with Change(Infinite), then disposes it and clears the reference,
            /// all under _sync. base.Finish runs afterwards.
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
            /// While transitioning, draws the faded and shifted _back, then _front on top coming
            /// from the top-left, then the overlays, and finally counts the frame.
            /// </summary>
            public override void Draw(System.Drawing.Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                            System.Windows.Forms.Application.DoEvents();

                        System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle();
                        System.Drawing.Rectangle destRect = new System.Drawing.Rectangle();

                        // _back's source keeps its top-left corner and loses _distanceX and
                        // _distanceY from its right and bottom edges. The destination is that same
                        // size placed at the offsets, so the image moves right and down 1:1
                        // without scaling. Example: 800 x 600 with offsets 200 x 150 copies (0, 0,
                        // 600, 450) to (200, 150).
                        srcRect = _clientRectangle;
                        srcRect.Height = _clientRectangle.Height - _distanceY;
                        srcRect.Width = _clientRectangle.Width - _distanceX;

                        destRect = srcRect;
                        destRect.X = _distanceX;
                        destRect.Y = _distanceY;

                        if (_back != null)
                        {
                            // ImageAttributes carries the current alpha from _cmBg into this one
                            // draw and is disposed afterwards.
                            System.Drawing.Imaging.ImageAttributes attr = new System.Drawing.Imaging.ImageAttributes();
                            attr.SetColorMatrix(_cmBg);
                            try
                            {
                                g.DrawImage(_back, destRect, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height,
                                            System.Drawing.GraphicsUnit.Pixel, attr);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                            attr.Dispose();
                        }

                        srcRect = _clientRectangle;
                        srcRect.X = 0;
                        srcRect.Y = 0;
                        srcRect.Width = _clientRectangle.Width;
                        srcRect.Height = _clientRectangle.Height;

                        // _front is drawn full size, one client width left of and one height above
                        // the origin, then shifted by the offsets. With 800 x 600 and offsets 200
                        // x 150 it sits at (-600, -450), and at full offsets it covers the client
                        // exactly.
                        destRect.X = -1 * _clientRectangle.Width + _distanceX;
                        destRect.Y = -1 * _clientRectangle.Height + _distanceY;
                        destRect.Width = _clientRectangle.Width;
                        destRect.Height = _clientRectangle.Height;

                        if (_front != null)
                        {
                            try
                            {
                                g.DrawImage(_front, destRect, srcRect, System.Drawing.GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                        }
                        // The watermark appears only in recorded output and only when the trial
                        // flag is set.
                        if (_b_Trial && _recordingmode)
                        {
                            System.Drawing.Font drawFont = new System.Drawing.Font("Arial", 20);
                            System.Drawing.SolidBrush drawBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", drawFont, drawBrush, 0, 0);
                            drawBrush.Dispose();
                            drawFont.Dispose();
                        }

                        // Same caption pass as in the zoom transition: the first caption whose
                        // window holds the current second is drawn, then the loop stops.
                        for (int k = 0; k < List_Text_Titles_This.Count; k++)
                        {
                            var produ = List_Text_Titles_This.ElementAt(k);
                            int icurrentseconds = istartcurrentms / 1000;
                            if (icurrentseconds >= produ.i_start_in_seconds &&
                                icurrentseconds < (produ.i_start_in_seconds + produ.i_duration_in_seconds))
                            {
                                System.Drawing.SolidBrush drawBrush = new System.Drawing.SolidBrush(produ.colorText);
                                System.Drawing.Font drawFont = new System.Drawing.Font(produ.fontName, produ.ifontSize);
                                System.Drawing.SizeF sf = g.MeasureString(produ.stext, drawFont);
                                int x, y;
                                x = y = 0;
                                int ipad = 10;
                                int ixx, iyy;
                                // While recording, captions are laid out in the recording size; on
                                // screen, the clip bounds are used instead.
                                if (_recordingmode)
                                {
                                    ixx = irectw;
                                    iyy = irecth;
                                }
                                else
                                {
                                    ixx = (int)g.VisibleClipBounds.Width;
                                    iyy = (int)g.VisibleClipBounds.Height;
                                }
                                // Same grid placement as the zoom transition. Example with box
                                // height 600 and text height 40: position 4 gives y = 280, and
                                // position 7 gives y = 550.
                                switch (produ.iposoftext)
                                {
                                    case 0:
                                        x = y = ipad;
                                        break;
                                    case 1:
                                        x = (int)((ixx - sf.Width) / 2);
                                        y = ipad;
                                        break;
                                    case 2:
                                        x = (int)(ixx - sf.Width) - ipad;
                                        y = ipad;
                                        break;
                                    case 3:
                                        x = ipad;
                                        y = (int)((iyy - sf.Height) / 2);
                                        break;
                                    case 4:
                                        x = (int)((ixx - sf.Width) / 2);
                                        y = (int)((iyy - sf.Height) / 2);
                                        break;
                                    case 5:
                                        x = (int)(ixx - sf.Width) - ipad;
                                        y = (int)((iyy - sf.Height) / 2);
                                        break;
                                    case 6:
                                        x = ipad;
                                        y = (int)(iyy - sf.Height) - ipad;
                                        break;
                                    case 7:
                                        x = (int)((ixx - sf.Width) / 2);
                                        y = (int)(iyy - sf.Height) - ipad;
                                        break;
                                    case 8:
                                        x = (int)(ixx - sf.Width);
                                        y = (int)(iyy - sf.Height) - ipad;
                                        break;
                                }


                                // The backdrop is drawn first and the text second, over the same
                                // measured box.
                                if (produ.bPaintBG)
                                {
                                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(
                                        x, y, (int)sf.Width, (int)sf.Height);
                                    System.Drawing.SolidBrush drawBrushBG = new System.Drawing.SolidBrush(produ.colorTextBG);
                                    g.FillRectangle(drawBrushBG, rect);
                                    drawBrushBG.Dispose();
                                }

                                g.DrawString(produ.stext, drawFont, drawBrush, x, y);
                                drawFont.Dispose();
                                drawBrush.Dispose();
                                break;
                            }
                        }
                        // Counting this frame releases the next Step.
                        iFrame++;
                    } else
                    {
                        // Outside the transition, the whole image is drawn unscaled at the origin.
                        if (_finished)
                            g.DrawImage(_front, 0, 0);
                        else
                            g.DrawImage(_back, 0, 0);
                    }
                }
            }

            #endregion

            #region resizing and clipping support

            /// <summary>
            /// Swaps the bitmaps and resizes the client area under _sync. Offsets are not
            /// recomputed here; the next Step derives them from the new size.
            /// </summary>
            public override void Resize(
                System.Drawing.Bitmap newFront, System.Drawing.Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;
                    if (_back == null)
                        _clientRectangle = new System.Drawing.Rectangle(0, 0, _front.Width, _front.Height);
                    else
                        _clientRectangle = new System.Drawing.Rectangle(0, 0, _back.Width, _back.Height);
                }

                // Raised after the lock is released.
                RaiseChanged();
            }
        }

        #endregion
        
        /// <summary>
        /// Slides _front in from the top-right corner, moving left and down, while _back moves the
        /// same way at full size and fades out. Step derives offsets and alpha from _currentStep,
        /// and Draw places both images from them.
        /// </summary>
        private class SlideTopRightToBottomLeftTransition : Transition
        {
            /// <summary>
            /// Pixel offsets: _distanceX is the leftward move and _distanceY the downward move.
            /// </summary>
            private int _distanceX;
            private int _distanceY;
            private System.Drawing.Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
            private bool _b_Trial;
            private System.Drawing.Imaging.ColorMatrix _cmBg;
            private float _fade;
            private int _transitionTime;
            private int _stepTime;
            /// <summary>
            /// Draw raises iFrame and Step raises iFrameNext. Step proceeds only when the two
            /// match.
            /// </summary>
            private int iFrame, iFrameNext;
            private int istartcurrentms;
            private int irectw, irecth;
            private int i_play_width2, i_play_height2;
            /// <summary>
            /// Removes captions from the head until the list is empty.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                    List_Text_Titles_This.RemoveFirst();
            }

            /// <summary>
            /// Stores the arguments in a new TextTitleUnit3 at the end of the list. Its position
            /// there sets its priority when Draw looks for a matching caption.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG,
                                System.Drawing.Color colorText, int ipostext, string sfontName, int ifontSize,
                                int ixstart, int ixend, System.Drawing.Color colorTextBG)
            {
                TextTitleUnit3 produ1 = new TextTitleUnit3();
                produ1.i_start_in_seconds = i_start;
                produ1.i_duration_in_seconds = i_duration;
                produ1.stext = stext;
                produ1.bPaintBG = bPaintBG;
                produ1.colorText = colorText;
                produ1.iposoftext = ipostext;
                produ1.fontName = sfontName;
                produ1.ifontSize = ifontSize;
                produ1.i_x_start_in_image = ixstart;
                produ1.i_x_end_in_image = ixend;
                produ1.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(produ1);
            }

            private System.Collections.Generic.LinkedList<TextTitleUnit3> List_Text_Titles_This = new System.Collections.Generic.LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Checks that an image exists, then sizes the slide from bg, or from fg when bg is
            /// null. It also stores the timing and layout values and copies the captions. The
            /// counters start at 0 and 1, so Step waits for the first Draw.
            /// </summary>
            public SlideTopRightToBottomLeftTransition(
                System.Drawing.Bitmap fg, System.Drawing.Bitmap bg, System.Drawing.Bitmap fgorig,
                int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms,
                System.Collections.Generic.LinkedList<TextTitleUnit3> List_Text_Titles,
                int recw, int rech,
                int i_play_width, int i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime,
                       currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                    throw new System.ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (System.Exception)null);
                if (bg == null)
                    _clientRectangle = new System.Drawing.Rectangle(0, 0, fg.Width, fg.Height);
                else
                {
                    // Retries the size read once per second until it succeeds.
                    for (;;)
                    {
                        try
                        {
                            _clientRectangle = new System.Drawing.Rectangle(0, 0, bg.Width, bg.Height);
                            break;
                        }
                        catch
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                }

                _b_Trial = m_b_trial;
                // Identity matrix: full opacity until Step lowers Matrix33.
                _cmBg = new System.Drawing.Imaging.ColorMatrix();
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;
                // Empties the list, then copies each caller caption in order.
                EmptyListTextTitles();
                for (int k = 0; k < List_Text_Titles.Count; k++)
                {
                    var ti = List_Text_Titles.ElementAt(k);
                    AddLast(
                        ti.i_start_in_seconds,
                        ti.i_duration_in_seconds,
                        ti.stext,
                        ti.bPaintBG,
                        ti.colorText,
                        ti.iposoftext,
                        ti.fontName,
                        ti.ifontSize,
                        ti.i_x_start_in_image,
                        ti.i_x_end_in_image,
                        ti.colorTextBG);
                }
            }

            /// <summary>
            /// Ticks step the animation only while it is transitioning, unfinished and unpaused.
            /// The caption clock then advances by fSpeedFactor when recording and by _stepTime
            /// otherwise, whether or not Step actually advanced. Any exception is discarded.
            /// </summary>
            private void Timer(object state)
            {
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            this.Step();
                            if (_recordingmode)
                            {
                                istartcurrentms += Transitions.Properties.Settings.Default.fSpeedFactor;
                            } else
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

            #region implementaion of abstract functions

            /// <summary>
            /// Recording ticks every millisecond and playback every _stepTime. Offsets and opacity
            /// reset before the base start.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                        _timer = new System.Threading.Timer(
                            new System.Threading.TimerCallback(Timer), this, 1, 1);
                    else
                        _timer = new System.Threading.Timer(
                            new System.Threading.TimerCallback(Timer), this, _stepTime, _stepTime);
                    _distanceX = _distanceY = 0;
                    _cmBg.Matrix33 = 1; // bg fade factor
                }
                base.Start();
            }

            /// <summary>
            /// Offsets grow linearly with _currentStep up to the full width and height. Example for
            /// 1024 x 768, _transitionTime 2000 and _currentStep 500: offsets 256 and 192, with
            /// _fade 0.25 and _back at 75% opacity.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame < iFrameNext)
                        return;
                    iFrameNext++;

                    // The step is forced to _transitionTime on the frame numbered _transitionTime
                    // / _stepTime, then incremented. With 2000 and 100, that is frame 20 and a
                    // value of 2100, which the Min calls clamp.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }
                    _currentStep += _stepTime;
                    _distanceX = System.Math.Min(_clientRectangle.Width * _currentStep / _transitionTime,
                                                 _clientRectangle.Width);
                    _distanceY = System.Math.Min(_clientRectangle.Height * _currentStep / _transitionTime,
                                                 _clientRectangle.Height);
                    _fade = System.Math.Min(1, _currentStep / (float)_transitionTime);
                    _cmBg.Matrix33 = 1 - _fade;
                }
                // The pause request is honoured once, and only after a step that got past the
                // early return.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                base.Step();
            }

            /// <summary>
            /// The timer is halted and released under the lock, and base.Finish runs after it.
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
            /// Shifts _back left and down and fades it, then draws _front from the top-right into
            /// place, adds the overlays and counts the frame.
            /// </summary>
            public override void Draw(System.Drawing.Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                            System.Windows.Forms.Application.DoEvents();

                        System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle();
                        System.Drawing.Rectangle destRect = new System.Drawing.Rectangle();

                        // _back is copied whole and unscaled. Its destination moves left by
                        // _distanceX and down by _distanceY, so parts of it leave the client on
                        // the left and at the bottom.
                        srcRect = _clientRectangle;
                        srcRect.X = 0;
                        srcRect.Y = 0;
                        srcRect.Width = _clientRectangle.Width;
                        srcRect.Height = _clientRectangle.Height;

                        destRect = srcRect;
                        destRect.X = -1 * _distanceX;
                        destRect.Y = _distanceY;

                        if (_back != null)
                        {
                            // Per-draw attributes carry the current alpha from _cmBg.
                            System.Drawing.Imaging.ImageAttributes attr = new System.Drawing.Imaging.ImageAttributes();
                            attr.SetColorMatrix(_cmBg);
                            try
                            {
                                g.DrawImage(_back, destRect, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height,
                                            System.Drawing.GraphicsUnit.Pixel, attr);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                            attr.Dispose();
                        }

                        srcRect = _clientRectangle;
                        srcRect.X = 0;
                        srcRect.Y = 0;
                        srcRect.Width = _clientRectangle.Width;
                        srcRect.Height = _clientRectangle.Height;

                        // _front starts one client width to the right and one height above, and
                        // moves by the same offsets. With 1024 x 768 and offsets 256 x 192 it sits
                        // at (768, -576), and full offsets bring it to (0, 0).
                        destRect.X = _clientRectangle.Width - _distanceX;
                        destRect.Y = _distanceY - _clientRectangle.Height;
                        destRect.Width = _clientRectangle.Width;
                        destRect.Height = _clientRectangle.Height;

                        if (_front != null)
                        {
                            try
                            {
                                g.DrawImage(_front, destRect, srcRect, System.Drawing.GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                        }
                        // In trial recording, the red watermark is drawn over both images.
                        if (_b_Trial && _recordingmode)
                        {
                            System.Drawing.Font drawFont = new System.Drawing.Font("Arial", 20);
                            System.Drawing.SolidBrush drawBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", drawFont, drawBrush, 0, 0);
                            drawBrush.Dispose();
                            drawFont.Dispose();
                        }

                        // The first caption whose window holds the current second is drawn, then
                        // the loop stops.
                        for (int k = 0; k < List_Text_Titles_This.Count; k++)
                        {
                            var produ = List_Text_Titles_This.ElementAt(k);
                            // Whole seconds, the start included: start 5 with duration 3 shows
                            // in seconds 5, 6 and 7.
                            int icurrentseconds = istartcurrentms / 1000;
                            if (icurrentseconds >= produ.i_start_in_seconds &&
                                icurrentseconds < (produ.i_start_in_seconds + produ.i_duration_in_seconds))
                            {
                                System.Drawing.SolidBrush drawBrush = new System.Drawing.SolidBrush(produ.colorText);
                                System.Drawing.Font drawFont = new System.Drawing.Font(produ.fontName, produ.ifontSize);
                                System.Drawing.SizeF sf = g.MeasureString(produ.stext, drawFont);
                                int x, y;
                                x = y = 0;
                                int ipad = 10;
                                int ixx, iyy;
                                // The box used for placement is the recording size or the visible
                                // clip bounds.
                                if (_recordingmode)
                                {
                                    ixx = irectw;
                                    iyy = irecth;
                                }
                                else
                                {
                                    ixx = (int)g.VisibleClipBounds.Width;
                                    iyy = (int)g.VisibleClipBounds.Height;
                                }
                                // Same 3 x 3 placement as above. Position 5 with box width 1024
                                // and text width 300 gives x = 714.
                                switch (produ.iposoftext)
                                {
                                    case 0:
                                        x = y = ipad;
                                        break;
                                    case 1:
                                        x = (int)((ixx - sf.Width) / 2);
                                        y = ipad;
                                        break;
                                    case 2:
                                        x = (int)(ixx - sf.Width) - ipad;
                                        y = ipad;
                                        break;
                                    case 3:
                                        x = ipad;
                                        y = (int)((iyy - sf.Height) / 2);
                                        break;
                                    case 4:
                                        x = (int)((ixx - sf.Width) / 2);
                                        y = (int)((iyy - sf.Height) / 2);
                                        break;
                                    case 5:
                                        x = (int)(ixx - sf.Width) - ipad;
                                        y = (int)((iyy - sf.Height) / 2);
                                        break;
                                    case 6:
                                        x = ipad;
                                        y = (int)(iyy - sf.Height) - ipad;
                                        break;
                                    case 7:
                                        x = (int)((ixx - sf.Width) / 2);
                                        y = (int)(iyy - sf.Height) - ipad;
                                        break;
                                    case 8:
                                        x = (int)(ixx - sf.Width);
                                        y = (int)(iyy - sf.Height) - ipad;
                                        break;
                                }


                                // Optional backdrop under the text, sized by MeasureString.
                                if (produ.bPaintBG)
                                {
                                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(
                                        x, y, (int)sf.Width, (int)sf.Height);
                                    System.Drawing.SolidBrush drawBrushBG = new System.Drawing.SolidBrush(produ.colorTextBG);
                                    g.FillRectangle(drawBrushBG, rect);
                                    drawBrushBG.Dispose();
                                }

                                g.DrawString(produ.stext, drawFont, drawBrush, x, y);
                                drawFont.Dispose();
                                drawBrush.Dispose();
                                break;
                            }
                        }
                        // Marks the frame as drawn so the next Step can proceed.
                        iFrame++;
                    } else
                    {
                        // When idle, _front is shown after finishing and _back before.
                        if (_finished)
                            g.DrawImage(_front, 0, 0);
                        else
                            g.DrawImage(_back, 0, 0);
                    }
                }
            }

            #endregion

            #region resizing and clipping support

            /// <summary>
            /// Sets the new bitmaps and client size under _sync. Offsets follow on the next Step,
            /// and RaiseChanged runs outside the lock.
            /// </summary>
            public override void Resize(
                System.Drawing.Bitmap newFront, System.Drawing.Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;
                    if (_back == null)
                        _clientRectangle = new System.Drawing.Rectangle(0, 0, _front.Width, _front.Height);
                    else
                        _clientRectangle = new System.Drawing.Rectangle(0, 0, _back.Width, _back.Height);
                }

                RaiseChanged();
            }
        }

        #endregion

        
        private partial class SlideBottomRightToTopLeftTransition : Transition
        {
            /// <summary>
            /// These fields mirror those of the two slides above: pixel offsets, slide size, timer,
            /// trial flag, fade matrix and factor, timing, frame counters, caption clock and
            /// recording size.
            /// </summary>
            private int _distanceX;
            private int _distanceY;
            private System.Drawing.Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
            private bool _b_Trial;
            private System.Drawing.Imaging.ColorMatrix _cmBg;
            private float _fade;
            private int _transitionTime;
            private int _stepTime;
            private int iFrame, iFrameNext;
            private int istartcurrentms;
            private int irectw, irecth;
            private int i_play_width2, i_play_height2;
            /// <summary>
            /// Empties List_Text_Titles_This from the head until no node remains.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                    List_Text_Titles_This.RemoveFirst();
            }

            /// <summary>
            /// Builds a TextTitleUnit3 from the arguments and appends it to List_Text_Titles_This.
            /// Nothing is validated, so duplicate entries are kept as separate captions.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG,
                                System.Drawing.Color colorText, int ipostext, string sfontName, int ifontSize,
                                int ixstart, int ixend, System.Drawing.Color colorTextBG)
            {
                TextTitleUnit3 produ1 = new TextTitleUnit3();
                produ1.i_start_in_seconds = i_start;
                produ1.i_duration_in_seconds = i_duration;
                produ1.stext = stext;
                produ1.bPaintBG = bPaintBG;
                produ1.colorText = colorText;
                produ1.iposoftext = ipostext;
                produ1.fontName = sfontName;
                produ1.ifontSize = ifontSize;
                produ1.i_x_start_in_image = ixstart;
                produ1.i_x_end_in_image = ixend;
                produ1.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(produ1);
            }
        }
    }
}
