/*
 * Implements image transitions for the control: the dissolve transition's resize handling, a
 * zoom-in that shrinks an ellipse of the back image away from the centre, and a zoom-out that
 * grows an ellipse of the front image from the centre. In both zoom classes a
 * System.Threading.Timer calls Timer, which takes _sync and calls Step. Step advances _currentStep
 * only after Draw has counted another frame in iFrame, and then rebuilds the _transition bitmap.
 * Draw paints that bitmap, or _front when it is null, and adds whole-second timed captions and
 * rising, rocking animation images driven by the istartcurrentms clock. Start must run before
 * stepping, because it creates the timer and _zoomRectangle; Finish stops the timer and frees the
 * bitmap.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace TransitionsSample {
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor {

        private partial class DissolveTransition : Transition
        {
            /// <summary>
            /// Rebuilds the dissolve image for new front and back bitmaps while keeping the
            /// dissolve progress. The count of front pixels already copied is recomputed from
            /// _currentStep, so a resize mid-transition restarts neither the order nor the amount
            /// revealed.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                // Holding _sync keeps the timer thread from stepping or drawing while the bitmaps,
                // the offset list and the size are half replaced.
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;

                    // The back bitmap sets the working size, and the front bitmap is used only
                    // when there is no back. The same rectangle is used below to lock both
                    // bitmaps, so a front smaller than this rectangle makes LockBits fail.
                    if (_back == null)
                    { _clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height); }
                    else
                    { _clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height); }

                    _transition.Dispose();
                    // The transition image restarts as a copy of the back image, or of the front
                    // image when there is no back image. The loop below
                    // then copies the already-dissolved pixels over from the front image.
                    _transition = (Bitmap)(_back ?? _front).Clone();

                    // _randomPixels is kept as a shuffled list of byte offsets, one for every
                    // pixel of a picture of _imageSize pixels. The list is grown or cut so that
                    // this holds for the new pixel count.
                    int pixelCount = _clientRectangle.Width * _clientRectangle.Height;
                    if (pixelCount > _imageSize)
                    {
                        // add points to the list of random dissolve points
                        _randomPixels.Capacity = pixelCount;
                        // Each pixel takes 4 bytes in Format32bppArgb and the row stride is width
                        // * 4, so offset i * 4 addresses pixel i in row-major order. For example,
                        // pixel 1001 of a 1000-wide image is at byte 4004, which is row 1, column
                        // 1.
                        for (int i = _imageSize; i < pixelCount; i++)
                            _randomPixels.Add(i * 4);

                        // randomize the new points
                        for (int i = _imageSize; i < pixelCount; i++)
                        {
                            // Each added offset is swapped with a random slot among the earlier
                            // entries, which mixes new pixels into the existing order. Random.Next
                            // returns 0 to _imageSize - 1, and it returns 0 when _imageSize is 0.
                            int point = Random.Next(_imageSize);
                            if (i != point)
                            {
                                // Swaps two entries without a temporary. With 8 and 12: 8^12 = 4,
                                // then 12^4 = 8, then 4^8 = 12. The i != point test is needed
                                // because XOR-swapping a slot with itself would zero it.
                                _randomPixels[i] = _randomPixels[i] ^ _randomPixels[point];
                                _randomPixels[point] = _randomPixels[point] ^ _randomPixels[i];
                                _randomPixels[i] = _randomPixels[i] ^ _randomPixels[point];
                            }
                        }
                    }
                    else if (pixelCount < _imageSize)
                    {
                        // 'pixelCount-1' because pixels are numbered from 0
                        int maxPoint = (pixelCount - 1) * 4;
                        // Keeps only the offsets that address a pixel below pixelCount, so the
                        // list again holds exactly pixelCount offsets in shuffled order. For 100
                        // pixels, maxPoint is 396 and offsets 400 and up are removed.
                        _randomPixels.RemoveAll(i => i > maxPoint);
                        _randomPixels.TrimExcess();
                    }
                    // The new size becomes the reference point for the next resize's grow or
                    // shrink decision.
                    _imageSize = pixelCount;

                    // Number of pixels that should already show the front image at this step,
                    // capped at the whole picture. For example, 10000 pixels at step 300 of 1000
                    // gives 3000. The long cast keeps the product from overflowing int on large
                    // images.
                    int pixelsDissolve = Math.Min(_imageSize, (int)((long)_imageSize * _currentStep / _transitionTime));

                    // Both bitmaps are locked as 32-bit ARGB so that the 4-byte offsets from
                    // _randomPixels address the same pixel in each.
                    BitmapData frontBmp = _front.LockBits(_clientRectangle, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    BitmapData transitionBmp = _transition.LockBits(_clientRectangle, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                    for (int i = 0; i < pixelsDissolve; i++)
                    {
                        // Copies one front pixel, read as a 32-bit value, to the same offset in
                        // the transition image, using the first pixelsDissolve entries of the
                        // shuffled order.
                        Marshal.WriteInt32(transitionBmp.Scan0, _randomPixels[i], Marshal.ReadInt32(frontBmp.Scan0, _randomPixels[i]));
                    }

                    _transition.UnlockBits(transitionBmp);
                    _front.UnlockBits(frontBmp);

                    // Saved so that later steps continue dissolving from this count.
                    _pixelsDissolved = pixelsDissolve;
                }

                // Raised after the lock is released, so handlers that draw and take _sync again do
                // not run while the state is being replaced.
                RaiseChanged();
            }

        }

        /// <summary>
        /// Zoom-in transition: the back image shows inside an ellipse that shrinks toward the
        /// centre while the front image fills everything outside it. The transition ends on the
        /// front image alone.
        /// </summary>
        private class ZoomInTransition : Transition
        {

            /// <summary>
            /// Size of the picture being drawn, taken from the back bitmap when present and
            /// otherwise from the front.
            /// </summary>
            private Rectangle _clientRectangle;

            private System.Threading.Timer _timer;

            /// <summary>
            /// The client rectangle enlarged by a fifth of its width and height on each side. It is
            /// the ellipse bounds at step 0 and also the region used to select everything outside
            /// the ellipse.
            /// </summary>
            private Rectangle _zoomRectangle;
            /// <summary>
            /// The frame for the current step. It is null once the ellipse has shrunk to nothing,
            /// and Draw then falls back to _front.
            /// </summary>
            private Bitmap _transition;

            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }

            /// <summary>
            /// Stores a new animation unit built from the given values. The image list is stored by
            /// reference, so it is the same list object the caller passed.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
            {
                AnimationUnit3 anim = new AnimationUnit3();
                anim.i_start_in_seconds = i_start;
                anim.i_duration_in_seconds = i_duration;
                anim.i_x_start_in_image = ixstart;
                anim.i_x_end_in_image = ixend;
                anim.i_type = i_type;
                anim.i_quantity = i_quantity;
                anim.i_size = i_size;
                anim.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                anim.List_Animation_Images = List_Animation_Images;

                List_Animation_Titles.AddLast(anim);
            }

            /// <summary>
            /// Removes captions one at a time from the front until the list is empty.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();

                }
            }

            /// <summary>
            /// Builds a new caption unit from the given values and appends it. Draw shows captions
            /// in list order.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 text = new TextTitleUnit3();
                text.i_start_in_seconds = i_start;
                text.i_duration_in_seconds = i_duration;
                text.stext = stext;
                text.bPaintBG = bPaintBG;
                text.colorText = colorText;
                text.iposoftext = ipostext;
                text.fontName = sfontName;
                text.ifontSize = ifontSize;
                text.i_x_start_in_image = ixstart;
                text.i_x_end_in_image = ixend;
                text.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(text);

            }

            /// <summary>
            /// This transition's own caption list. The constructor fills it with new units copied
            /// from the caller's list, so later edits to the caller's list do not reach it.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            private bool _b_Trial;

            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();
            /// <summary>
            /// Throws when both images are null. It copies the timing values, the recording and
            /// playing sizes, the start clock and all captions and animations into this instance;
            /// the zoom rectangle is computed later by Start.
            /// </summary>
            public ZoomInTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // With both bitmaps null there is no size to draw at, so construction is refused.
                if (bg == null && fg == null)
                { throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null); }

                if (bg == null)
                { _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height); }
                else
                {
                    // Reading the background size is retried once a second while the bitmap is in
                    // use elsewhere; any other error propagates out of the constructor.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);

                        }
                        catch (InvalidOperationException)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }


                        break;
                    }
                }

                // The trial flag turns on the red banner that Draw paints while recording.
                _b_Trial = m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;

                // iFrame counts drawn frames and iFrameNext is the frame count that Step waits
                // for. Starting at 0 and 1 makes the first Step wait until Draw has painted once.
                iFrame = 0;
                iFrameNext = 1;
                // Texts
                istartcurrentms = icurrentms;

                // Output size used to place captions and animations in recording mode. When not
                // recording, Draw measures the graphics clip instead.
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // The list is new at this point, so clearing it only matters if construction order
                // changes.
                EmptyListTextTitles();

                // Each caption is copied field by field through AddLast, preserving the caller's
                // order.
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 titleorig = List_Text_Titles.ElementAt(i);
                    AddLast(titleorig.i_start_in_seconds, titleorig.i_duration_in_seconds, titleorig.stext, titleorig.bPaintBG, titleorig.colorText, titleorig.iposoftext, titleorig.fontName, titleorig.ifontSize, titleorig.i_x_start_in_image, titleorig.i_x_end_in_image, titleorig.colorTextBG);
                }

                // Create animations
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {

                    AnimationUnit3 orig = List_Animation_Titles_Orig.ElementAt(i);

                    AddLastAnimation(orig.i_start_in_seconds, orig.i_duration_in_seconds, orig.i_x_start_in_image, orig.i_x_end_in_image, orig.i_type, orig.i_quantity, orig.i_size, orig.b_Loaded_For_Animation_to_Play, orig.List_Animation_Images);
                }
            }
            /// <summary>
            /// Timer callback, run on a thread-pool thread. It advances the transition and the
            /// caption clock only while the transition runs and is neither finished nor paused. Any
            /// exception is swallowed so that the timer thread keeps going.
            /// </summary>
            private void Timer(object state)
            {
                try
                {

                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            // Step takes _sync again; Monitor locks are re-entrant on the same
                            // thread, so this nested lock does not deadlock.
                            Step();


                            // The clock advances on every tick, even when Step returned without
                            // advancing because no new frame had been drawn. In recording mode it
                            // advances by the speed setting instead of by _stepTime.
                            if (_recordingmode)
                            {
                                istartcurrentms = istartcurrentms + TransitionsSample.Properties.Settings.Default.fSpeedFactor;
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
            /// Creates the tick timer and the initial frame under _sync, then lets the base class
            /// start the transition.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    // Make slower when recording
                    if (_recordingmode)
                    { _timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1, 1); }
                    else
                    { _timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime); }

                    // For a 1000 x 500 client this gives (-200, -100, 1400, 700), a rectangle that
                    // reaches past every edge.
                    _zoomRectangle = Rectangle.Inflate(_clientRectangle, _clientRectangle.Width / 5, _clientRectangle.Height / 5);
                    CreateTransitionImage();
                }
                base.Start();
            }

            private int _transitionTime;
            private int _stepTime;


            /// <summary>
            /// Builds the frame for _currentStep. The ellipse bounds start at _zoomRectangle and
            /// are pulled in by up to half its size, so they shrink to zero exactly when
            /// _currentStep reaches _transitionTime. The previous frame is disposed first.
            /// </summary>
            private void CreateTransitionImage()
            {
                if (_transition != null)
                {
                    _transition.Dispose();
                }

                // Integer math is done left to right. With a 1400 x 700 zoom rectangle at step 500
                // of 1000, the change is 700*500/1000 = 350 and 350*500/1000 = 175, so the ellipse
                // bounds become (150, 75, 700, 350).
                int changeInWidth = _zoomRectangle.Width / 2 * _currentStep / _transitionTime;
                int changeInHeight = _zoomRectangle.Height / 2 * _currentStep / _transitionTime;
                Rectangle currentZooming = _zoomRectangle;
                currentZooming.Inflate(-changeInWidth, -changeInHeight);

                // At the final step the bounds have width or height 0, so no frame is built and
                // _transition becomes null.
                if (currentZooming.Width > 0 && currentZooming.Height > 0)
                {
                    _transition = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                    // Create a path that covers outside the zooming area, but is as small as the fit image
                    GraphicsPath path = new GraphicsPath();
                    path.AddEllipse(currentZooming);

                    using (var g = Graphics.FromImage(_transition))
                    {
                        // Clip into the path and draw the back image.
                        g.SetClip(path);
                        // The back image is painted only inside the ellipse.
                        g.DrawImage(_back, 0, 0);
                        // Exclude the zooming rectangle and set back to the front image.
                        g.SetClip(_zoomRectangle, CombineMode.Xor);
                        // XOR of the ellipse with _zoomRectangle, which covers the whole picture,
                        // selects everything outside the ellipse, so the front image fills the
                        // rest.
                        g.DrawImage(_front, 0, 0);
                        g.ResetClip();
                        g.Dispose();
                    }
                }
                else
                { _transition = null; }
            }

            /// <summary>
            /// iFrame is raised by Draw and compared with iFrameNext in Step, so steps never get
            /// ahead of painted frames.
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// Playback clock in milliseconds. Draw divides it by 1000 to choose the caption and
            /// animation to show.
            /// </summary>
            private int istartcurrentms;

            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;

            /// <summary>
            /// Advances one step only when Draw has painted since the last step; otherwise it
            /// returns without calling the base Step. After a step it may pause once, then defers
            /// to the base class outside the lock.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame >= iFrameNext)
                    {
                        // Once iFrameNext equals _transitionTime / _stepTime, the step jumps to
                        // _transitionTime so that the last frame is exact. For example, 1000 / 40
                        // = 25. The check follows the increment, so the first possible jump is at
                        // iFrameNext 2.
                        iFrameNext++;
                        // Make shure the iStep increments to value of fSteps exactly
                        if (iFrameNext == (_transitionTime / _stepTime))
                        { _currentStep = _transitionTime; }
                        else
                        { _currentStep = _currentStep + (_stepTime); }
                        // The frame is rebuilt under the same lock that Draw uses, so Draw never
                        // sees a disposed bitmap.
                        CreateTransitionImage();

                    }
                    else
                    {
                        return;
                    }

                }

                // A pending pause-after-first-step request is applied once, after a real step, and
                // then cleared.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                base.Step();
            }

            /// <summary>
            /// Stops ticks and frees the frame under _sync, then lets the base class finish.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        // Setting both times to -1, which is Timeout.Infinite, stops further
                        // callbacks before the timer is disposed.
                        _timer.Change(-1, -1);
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
            /// Paints the current frame, then at most one trial banner, one caption and one
            /// animation group, and counts the frame. Outside a transition it paints the front
            /// image when finished and the back image otherwise.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // When not recording, pending window messages are pumped while _sync is
                        // held.
                        if (!_recordingmode)
                        { Application.DoEvents(); }

                        Rectangle r;
                        r = new Rectangle();
                        r = _clientRectangle;
                        try
                        {
                            // When the frame is null at the last step, the front image is drawn
                            // instead. Drawing errors are ignored so that a failed paint does not
                            // stop the frame count below.
                            g.DrawImage(_transition ?? _front, r, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel);
                        }
                        catch
                        {
                            Thread.Sleep(0);
                        }

                        // The banner is painted only in recording mode for a trial, using a fixed
                        // red 20-point Arial caption at the top-left corner.
                        if (_b_Trial && _recordingmode)
                        {
                            #region Paint trial image
                            // Paint trial image
                            Font textfont;
                            textfont = new System.Drawing.Font("Arial", 20, FontStyle.Regular);



                            SolidBrush textbrush = new SolidBrush(Color.Red);

                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", textfont, textbrush, (float)0, (float)0);

                            textbrush.Dispose();
                            textfont.Dispose();
                            #endregion
                        }

                        int irect_width;
                        int irect_height;
                        // Placement uses the recorded output size when recording and the visible
                        // clip size of the target graphics otherwise.
                        if (_recordingmode)
                        {
                            irect_width = irectw;
                            irect_height = irecth;
                        }
                        else
                        {
                            irect_width = (int)g.VisibleClipBounds.Width;
                            irect_height = (int)g.VisibleClipBounds.Height;
                        }


                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            // Captions are checked in list order against the current whole second
                            // of the clock.
                            TextTitleUnit3 tx = List_Text_Titles_This.ElementAt(i);



                            // Whole seconds, start inclusive and end exclusive. A caption starting
                            // at 3 with duration 2 shows while the clock is in seconds 3 and 4
                            // (3000 to 4999 ms).
                            int i_start_in_seconds_tmp = istartcurrentms / 1000;
                            if (i_start_in_seconds_tmp >= tx.i_start_in_seconds && i_start_in_seconds_tmp < (tx.i_start_in_seconds + tx.i_duration_in_seconds))
                            {
                                // Yes text

                                // Paint it
                                SolidBrush brush = new SolidBrush(tx.colorText);

                                // A new font and brush are created for every painted frame and
                                // disposed below.
                                Font newFont = new Font(tx.fontName, tx.ifontSize);

                                // After font size has been determined then determine length of text
                                SizeF txsize = g.MeasureString(tx.stext, newFont);

                                int ix = 0, iy = 0;

                                // Select posistion of text
                                ix = iy = 0;
                                int i_textbrd = 10;
                                // Positions form a 3 x 3 grid: 0 to 2 along the top, 3 to 5 in the
                                // middle and 6 to 8 along the bottom, from left to right, with a
                                // 10-pixel margin. For example, with a width of 800 and text 200
                                // wide, case 1 gives x = 300. Any other value leaves the text at
                                // (0, 0).
                                switch (tx.iposoftext)
                                {
                                    case 0:
                                        ix = i_textbrd;
                                        iy = i_textbrd;
                                        break;
                                    case 1:
                                        ix = (int)((irect_width - txsize.Width) / 2f);
                                        iy = i_textbrd;
                                        break;
                                    case 2:

                                        ix = (int)(irect_width - txsize.Width) - i_textbrd;
                                        iy = i_textbrd;
                                        break;
                                    case 3:
                                        ix = i_textbrd;
                                        iy = (int)((irect_height - txsize.Height) / 2f);
                                        break;
                                    case 4:
                                        ix = (int)((irect_width - txsize.Width) / 2f);
                                        iy = (int)((irect_height - txsize.Height) / 2f);
                                        break;
                                    case 5:
                                        ix = (int)(irect_width - txsize.Width) - i_textbrd;
                                        iy = (int)((irect_height - txsize.Height) / 2f);
                                        break;
                                    case 6:
                                        ix = i_textbrd;
                                        iy = (int)(irect_height - txsize.Height) - i_textbrd;
                                        break;
                                    case 7:
                                        ix = (int)((irect_width - txsize.Width) / 2f);
                                        iy = (int)(irect_height - txsize.Height) - i_textbrd;
                                        break;
                                    case 8:
                                        ix = (int)(irect_width - txsize.Width);
                                        iy = (int)(irect_height - txsize.Height) - i_textbrd;
                                        break;

                                }

                                // The background box matches the measured text size exactly and is
                                // filled before the text so that the text sits on top.
                                if (tx.bPaintBG)
                                {
                                    var textrectsize = new Rectangle(ix, iy, (int)txsize.Width, (int)txsize.Height);
                                    var textbrushbg = new SolidBrush(tx.colorTextBG);
                                    g.FillRectangle(textbrushbg, textrectsize);
                                    textbrushbg.Dispose();
                                }

                                // Draw it finally
                                g.DrawString(tx.stext, newFont, brush, (float)(ix), (float)(iy));

                                // Dispose objects
                                newFont.Dispose();


                                // Dispose objects
                                brush.Dispose();



                                // Only the first caption whose time window holds the current
                                // second is drawn in a frame.
                                break;
                            }

                        }

                        // Paint all animations
                        // First load images on repeated basis
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            // Each animation type from 0 to 3 maps to a PNG file in the
                            // executable's folder, and that file is opened and closed on every
                            // frame.
                            AnimationUnit3 anim = List_Animation_Titles.ElementAt(i);

                            // Grab file name
                            string sStartupPath = Path.GetDirectoryName(Application.ExecutablePath);
                            string STmpFileName = "";
                            switch (anim.i_type)
                            {
                                case 0:
                                    {
                                        STmpFileName = string.Format("{0}/animation-heart.png", sStartupPath);
                                    }
                                    break;
                                case 1:
                                    {
                                        STmpFileName = string.Format("{0}/animation-gift.png", sStartupPath);
                                    }
                                    break;
                                case 2:
                                    {
                                        STmpFileName = string.Format("{0}/animation-girlanda.png", sStartupPath);
                                    }
                                    break;
                                case 3:
                                    {
                                        STmpFileName = string.Format("{0}/animation-balloon.png", sStartupPath);
                                    }
                                    break;


                            }

                            Image imgsmall = Image.FromFile(STmpFileName);
                            imgsmall.Dispose();
                        }

                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {

                            AnimationUnit3 anim = List_Animation_Titles.ElementAt(i);
                            // The loop stops at the first animation that is not marked loaded, so
                            // any animations after it are skipped too.
                            if (!anim.b_Loaded_For_Animation_to_Play)
                            {
                                // Break from animation because images have not been found earlier and thus the animation has not to be shown
                                break;
                            }

                            // Only the first animation whose time window holds the current second
                            // is drawn, because the loop breaks after it.
                            int i_start_in_seconds_tmp = istartcurrentms / 1000;
                            // Same whole-second timing as captions.
                            if (i_start_in_seconds_tmp >= anim.i_start_in_seconds && i_start_in_seconds_tmp < (anim.i_start_in_seconds + anim.i_duration_in_seconds))
                            {

                                // Paint all images
                                for (int j = 0; j < anim.List_Animation_Images.Count; j++)
                                {
                                    // Every image of the active animation is drawn with a rocking
                                    // angle and a vertical offset that grows each frame.
                                    AnimationPNGUnit anpng = anim.List_Animation_Images.ElementAt(j);

                                    // Spin image 
                                    if (anpng.b_angle_diminishing == false)
                                    {

                                        // The angle moves by one per frame and turns at the
                                        // bounds, so it stays between -20 and 20. For example, 20
                                        // goes to 21, is stepped back to 20 and the direction
                                        // flips, so the next frame has 19.
                                        anpng.iangle++;
                                        if (anpng.iangle > 20)
                                        {
                                            anpng.iangle--;
                                            anpng.b_angle_diminishing = true;
                                        }
                                    }
                                    else
                                    {
                                        anpng.iangle--;
                                        if (anpng.iangle < -20)
                                        {
                                            anpng.iangle++;
                                            anpng.b_angle_diminishing = false;
                                        }

                                    }

                                    // Rotate image by angle
                                    Image imgtmp = ucTransitions.RotateImage2(anpng.imageAnimation, anpng.iangle);
                                    // The image is drawn fy pixels above the bottom of the
                                    // placement area, so as fy grows by f_y_step each frame the
                                    // image moves upward.
                                    g.DrawImage(imgtmp, anpng.ix, irect_height - anpng.fy);
                                    imgtmp.Dispose();

                                    // Calulate new position for next iteration
                                    anpng.fy = anpng.fy + anpng.f_y_step;

                                    anpng.iy++;





                                }


                                // Only the first animation inside its time window is painted in a
                                // frame.
                                break;
                            }
                        }
                        // Counting the frame lets the next timer tick advance a step.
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
            /// Adopts new bitmaps and rebuilds the client rectangle, zoom rectangle and frame for
            /// the current step under _sync. Listeners are notified outside the lock.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;

                    if (_back == null)
                    { _clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height); }
                    else
                    { _clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height); }

                    _zoomRectangle = Rectangle.Inflate(_clientRectangle, _clientRectangle.Width / 5, _clientRectangle.Height / 5);
                    CreateTransitionImage();
                }
                RaiseChanged();
            }
        }


        private partial class ZoomOutTransition : Transition
        {

            /// <summary>
            /// As in the zoom-in class, the picture size taken from the back bitmap or, without
            /// one, from the front.
            /// </summary>
            private Rectangle _clientRectangle;

            private System.Threading.Timer _timer;

            /// <summary>
            /// The client rectangle enlarged by a fifth of its size on each side; it is both the
            /// ellipse's final bounds and the region used to select the outside.
            /// </summary>
            private Rectangle _zoomRectangle;
            /// <summary>
            /// The frame for the current step, rebuilt on every step.
            /// </summary>
            private Bitmap _transition;


            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }

            /// <summary>
            /// Stores a new animation unit; the image list is the caller's list object, not a copy.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
            {
                AnimationUnit3 anim = new AnimationUnit3();
                anim.i_start_in_seconds = i_start;
                anim.i_duration_in_seconds = i_duration;
                anim.i_x_start_in_image = ixstart;
                anim.i_x_end_in_image = ixend;
                anim.i_type = i_type;
                anim.i_quantity = i_quantity;
                anim.i_size = i_size;
                anim.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                anim.List_Animation_Images = List_Animation_Images;

                List_Animation_Titles.AddLast(anim);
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
            /// Appends a new caption unit holding the given values; Draw uses list order.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 text = new TextTitleUnit3();
                text.i_start_in_seconds = i_start;
                text.i_duration_in_seconds = i_duration;
                text.stext = stext;
                text.bPaintBG = bPaintBG;
                text.colorText = colorText;
                text.iposoftext = ipostext;
                text.fontName = sfontName;
                text.ifontSize = ifontSize;
                text.i_x_start_in_image = ixstart;
                text.i_x_end_in_image = ixend;
                text.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(text);

            }
            /// <summary>
            /// Own caption and animation lists, filled by the constructor from the caller's lists.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();


            private bool _b_Trial;
            /// <summary>
            /// Same setup as the zoom-in constructor: it refuses two null images, takes the size
            /// from the back image with a retry while that bitmap is busy, and copies timing,
            /// sizes, the clock, captions and animations.
            /// </summary>
            public ZoomOutTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                { throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null); }

                if (bg == null)
                { _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height); }
                else
                {
                    // Reading the background size is retried once a second while the bitmap is in
                    // use elsewhere; any other error propagates out of the constructor.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);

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
                _transitionTime = transitionTime;
                _stepTime = stepTime;

                iFrame = 0;
                iFrameNext = 1;
                // Texts
                istartcurrentms = icurrentms;

                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 titleorig = List_Text_Titles.ElementAt(i);
                    AddLast(titleorig.i_start_in_seconds, titleorig.i_duration_in_seconds, titleorig.stext, titleorig.bPaintBG, titleorig.colorText, titleorig.iposoftext, titleorig.fontName, titleorig.ifontSize, titleorig.i_x_start_in_image, titleorig.i_x_end_in_image, titleorig.colorTextBG);
                }

                // Create animations
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 orig = List_Animation_Titles_Orig.ElementAt(i);

                    AddLastAnimation(orig.i_start_in_seconds, orig.i_duration_in_seconds, orig.i_x_start_in_image, orig.i_x_end_in_image, orig.i_type, orig.i_quantity, orig.i_size, orig.b_Loaded_For_Animation_to_Play, orig.List_Animation_Images);
                }
            }

            /// <summary>
            /// Timer callback: under _sync it steps and advances the caption clock while the
            /// transition runs and is neither finished nor paused. The clock advances on every
            /// tick, and exceptions are swallowed.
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

                            if (_recordingmode)
                            {
                                istartcurrentms = istartcurrentms + TransitionsSample.Properties.Settings.Default.fSpeedFactor;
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
            /// Creates the tick timer, with a 1 ms period when recording, then the zoom rectangle
            /// and the first frame before the base start.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    // Make slower when recording
                    if (_recordingmode)
                    { _timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1, 1); }
                    else
                    { _timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime); }



                    _zoomRectangle = Rectangle.Inflate(_clientRectangle, _clientRectangle.Width / 5, _clientRectangle.Height / 5);
                    CreateTransitionImage();
                }
                base.Start();
            }

            private int _transitionTime;
            private int _stepTime;

            /// <summary>
            /// Zoom-out frame: the front image shows inside an ellipse that grows from a point at
            /// the centre, and the back image shows outside it.
            /// </summary>
            private void CreateTransitionImage()
            {
                if (_transition != null)
                {
                    _transition.Dispose();
                }

                // Half the zoom size scaled by progress, and never negative. With a 1400 x 700
                // zoom rectangle at step 500 of 1000 this gives 350 and 175.
                int changeInWidth = Math.Max(_zoomRectangle.Width / 2 * _currentStep / _transitionTime, 0);
                int changeInHeight = Math.Max(_zoomRectangle.Height / 2 * _currentStep / _transitionTime, 0);

                // A zero-size rectangle at the centre is inflated on every side. With a 1000 x 500
                // client at the final step it becomes (-200, -100, 1400, 700), the same as
                // _zoomRectangle.
                Rectangle currentZooming = new Rectangle(_clientRectangle.Width / 2, _clientRectangle.Height / 2, 0, 0);
                currentZooming.Inflate(new Size(changeInWidth, changeInHeight));

                // Unlike the zoom-in, a frame is always created, even at step 0 when the ellipse
                // has no area and the front image is not shown.
                _transition = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                // Create a path that covers outside the zooming area, but is as small as the fit image
                GraphicsPath path = new GraphicsPath();
                path.AddEllipse(currentZooming);

                using (var g = Graphics.FromImage(_transition))
                {
                    // Clip into the path and draw the front image.
                    g.SetClip(path);
                    // The front image is painted only inside the growing ellipse.
                    g.DrawImage(_front, 0, 0);
                    // Exclude the zooming rectangle and draw the back image.
                    g.SetClip(_zoomRectangle, CombineMode.Xor);
                    // XOR with the full zoom rectangle selects everything outside the ellipse,
                    // which receives the back image.
                    g.DrawImage(_back, 0, 0);
                    g.ResetClip();
                    g.Dispose();
                }
            }

            /// <summary>
            /// Frame counters and the millisecond clock, used the same way as in the zoom-in class.
            /// </summary>
            int iFrame;
            int iFrameNext;
            int istartcurrentms;



            int irectw;
            int irecth;
            int i_play_width2;
            int i_play_height2;

            /// <summary>
            /// Advances only after Draw has counted a frame, jumping to _transitionTime when
            /// iFrameNext reaches _transitionTime / _stepTime. It then rebuilds the frame, applies
            /// a pending one-time pause and calls the base Step outside the lock.
            /// </summary>
            public override void Step()
            {

                lock (_sync)
                {
                    // Without a newly drawn frame the step is skipped and the base Step is not
                    // called.
                    if (iFrame >= iFrameNext)
                    {
                        iFrameNext++;
                        // Make shure the iStep increments to value of fSteps exactly
                        if (iFrameNext == (_transitionTime / _stepTime))
                        { _currentStep = _transitionTime; }
                        else
                        { _currentStep = _currentStep + (_stepTime); }
                        CreateTransitionImage();
                    }
                    else
                    {
                        return;
                    }



                }

                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                base.Step();
            }

            /// <summary>
            /// Stops the timer through Timeout.Infinite, disposes it and the frame under _sync,
            /// then lets the base class finish.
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
                    if (_transition != null)
                    {
                        _transition.Dispose();
                        _transition = null;
                    }
                }
                base.Finish();
            }
        }
    }
}
