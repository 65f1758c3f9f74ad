/*
 * Runs three animated transitions for the ucTransitions control: a rotate-and-zoom of the front
 * image over a fading back image, and two cube-face turns about the X axis whose Start and Step
 * sweep different angle ranges (90 down toward 0, or 270 up toward 360). Each transition guards
 * its state with _sync. In the X-axis transitions a System.Threading.Timer calls Timer on a pool
 * thread, which calls Step to advance _currentStep, the angle and the back image's alpha, while
 * Draw paints the current state and bumps iFrame. Step only advances once Draw has painted the
 * frame it waits for, so the animation moves at most one step per painted frame. Captions are
 * drawn when the running millisecond clock falls inside their second range, and a banner is added
 * in recording mode when the trial flag is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Threading.Timer;


namespace Transitions
{
    /// <summary>
    /// Provides an animated transition of two images
    /// </summary>
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor 
    {
        /// <summary>
        /// Slides and rotates and zooms one image over another
        /// </summary>
        private partial class SlideRotateSpirallingTransition : Transition
        {
            /// <summary>
            /// Paints one frame under _sync: the back image through its alpha matrix, then the
            /// front image rotated by _angle and scaled into a centered box, then the banner and at
            /// most one caption, and finally counts the frame. When no transition is running it
            /// paints the front image at the origin if finished, otherwise the back image.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // Outside recording mode, pending window messages are pumped here while
                        // _sync is still held.
                        if (!_recordingmode)
                            Application.DoEvents();


                        // Any exception in the frame is swallowed by the empty catch at the end,
                        // which also skips iFrame++, so a frame that fails is not counted.
                        try
                        {
                            Rectangle destRect;
                            Rectangle sourceRect;
                            // Both rectangles start as the whole client area; destRect is narrowed
                            // to the zoom box below while sourceRect keeps the full size.
                            sourceRect = _clientRectangle;
                            destRect = sourceRect;

                            ImageAttributes imageAttributes = new ImageAttributes();

                            if (_back != null)
                            {
                                // Matrix33 of _cmBg scales alpha, so the back image is drawn as
                                // transparent as the current fade requires.
                                imageAttributes.SetColorMatrix(_cmBg);

                                try
                                {
                                    g.DrawImage(_back,
                                        _clientRectangle,
                                        0, 0, _clientRectangle.Width, _clientRectangle.Height,
                                        GraphicsUnit.Pixel, imageAttributes);
                                }
                                catch
                                {
                                    // A drawing failure is ignored; Thread.Sleep(0) only yields
                                    // the rest of the time slice and the frame goes on without the
                                    // back image.
                                    Thread.Sleep(0);
                                }
                            }

                            imageAttributes.Dispose();


                            // The box is _distanceX by _distanceY pixels centered in the client
                            // area: for 800 by 600 and distances 400 and 300 it becomes (200, 150,
                            // 400, 300). Both halves round toward zero, so odd sizes can sit one
                            // pixel off center.
                            destRect.X = _clientRectangle.Width / 2 - _distanceX / 2;
                            destRect.Y = _clientRectangle.Height / 2 - _distanceY / 2;
                            destRect.Width = _distanceX;
                            destRect.Height = _distanceY;

                            if (_front != null)
                            {
                                // A new rotated bitmap is made from _front on every frame, kept in
                                // _transition only while it is drawn, and disposed right after.
                                _transition = RotateImage(_front, _angle);

                                try
                                {
                                    // The client-sized source region of the rotated bitmap is
                                    // scaled into the smaller box, which is what produces the
                                    // zoom.
                                    g.DrawImage(_transition,
                                        destRect,
                                        sourceRect,
                                        GraphicsUnit.Pixel);
                                }
                                catch
                                {
                                    Thread.Sleep(0);
                                }

                                _transition.Dispose();
                            }

                            //*****Start Trial Stuff
                            if (_b_Trial == true && _recordingmode == true)
                            {
                                Font font = new Font("Arial", 20);
                                SolidBrush brush = new SolidBrush(Color.Red);
                                g.DrawString("Photo Slideshow Creator Pro Evaluation Version",
                                             font, brush, 0, 0);
                                brush.Dispose();
                                font.Dispose();
                            }
                            //*****End Trial Stuff


                            ////*****Start Showing Titles
                            for (int ii = 0; ii < List_Text_Titles_This.Count; ii++)
                            {
                                TextTitleUnit3 ttu = List_Text_Titles_This.ElementAt(ii);

                                int istartcurrenttitlesecond = istartcurrentms / 1000;
                                if (istartcurrenttitlesecond >= ttu.i_start_in_seconds &&
                                    istartcurrenttitlesecond < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                                {
                                    SolidBrush b2 = new SolidBrush(ttu.colorText);
                                    Font font2 = new Font(ttu.fontName, ttu.ifontSize);
                                    SizeF size_str = g.MeasureString(ttu.stext, font2);

                                    int x1, y1;
                                    x1 = y1 = 0;
                                    int iborder = 10;
                                    int imagewidthint, imageheightint;
                                    // In recording mode captions are laid out in the recorded
                                    // frame size irectw by irecth; on screen the visible clip of
                                    // the Graphics is used, so captions follow whatever surface is
                                    // being painted.
                                    if (_recordingmode)
                                    {
                                        imagewidthint = irectw;
                                        imageheightint = irecth;
                                    }
                                    else
                                    {
                                        imagewidthint = (int)g.VisibleClipBounds.Width;
                                        imageheightint = (int)g.VisibleClipBounds.Height;
                                    }


                                    // iposoftext picks a spot on a 3 by 3 grid, row by row from
                                    // top-left (0) to bottom-right (8), kept iborder = 10 pixels
                                    // from the edges it touches. Case 8 subtracts no border
                                    // horizontally, so that text ends flush with the right edge.
                                    // Any other value leaves the caption at (0, 0).
                                    switch (ttu.iposoftext)
                                    {
                                        case 0:
                                            x1 = y1 = iborder;
                                            break;
                                        case 1:
                                            // With an 800 pixel wide area and text measuring 200
                                            // pixels, x1 is (800 - 200) / 2 = 300; text wider than
                                            // the area gives a negative x1 and is clipped on the
                                            // left.
                                            x1 = (int)(imagewidthint - size_str.Width) / 2;
                                            y1 = iborder;
                                            break;

                                        case 2:
                                            // Same example: 800 - 200 - 10 = 590, leaving 10
                                            // pixels to the right edge.
                                            x1 = (int)(imagewidthint - size_str.Width) - iborder;
                                            y1 = iborder;
                                            break;
                                        case 3:
                                            x1 = iborder;
                                            y1 = (int)(imageheightint - size_str.Height) / 2;
                                            break;
                                        case 4:
                                            x1 = (int)(imagewidthint - size_str.Width) / 2;
                                            y1 = (int)(imageheightint - size_str.Height) / 2;
                                            break;
                                        case 5:
                                            x1 = (int)(imagewidthint - size_str.Width) - iborder;
                                            y1 = (int)(imageheightint - size_str.Height) / 2;
                                            break;
                                        case 6:
                                            x1 = iborder;
                                            y1 = (int)(imageheightint - size_str.Height) - iborder;

                                            break;
                                        case 7:
                                            x1 = (int)(imagewidthint - size_str.Width) / 2;
                                            y1 = (int)(imageheightint - size_str.Height) - iborder;
                                            break;
                                        case 8:
                                            x1 = (int)(imagewidthint - size_str.Width);
                                            y1 = (int)(imageheightint - size_str.Height) - iborder;
                                            break;
                                    }

                                    // The background box is exactly the measured string size at
                                    // the caption's origin, with no padding.
                                    if (ttu.bPaintBG)
                                    {
                                        Rectangle rect1a = new Rectangle(x1, y1, (int)size_str.Width, (int)size_str.Height);
                                        SolidBrush b2a = new SolidBrush(ttu.colorTextBG);
                                        g.FillRectangle(b2a, rect1a);
                                        b2a.Dispose();
                                    }

                                    // The text is drawn after its background box so it lands on
                                    // top of it.
                                    g.DrawString(ttu.stext, font2, b2, x1, y1);

                                    font2.Dispose();
                                    b2.Dispose();

                                    break;
                                }
                            }//Next ii
                            ////*****End Showing Titles

                            iFrame++;
                        }
                        catch
                        {
                        }
                    }
                    else if (_finished)
                        g.DrawImage(_front, 0, 0);
                    else
                        g.DrawImage(_back, 0, 0);
                }
            }


            /// <summary>
            /// Swaps in new images under _sync and sizes the client rectangle from the back image,
            /// or from the front one when there is no back image; with both null, reading
            /// _front.Width throws. RaiseChanged runs after the lock is released.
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

        /// <summary>
        /// Turns one image like a cube face about the X axis over another
        /// </summary>
        private class SlideRotateClockwiseAxisXTransition : Transition
        {
            /// <summary>
            /// iangleY and iangleZ stay at zero after construction and feed the cube's Y and Z
            /// rotations, so only the X angle moves.
            /// </summary>
            private int iangleX, iangleY, iangleZ;
            /// <summary>
            /// Progress scaled to the client height and capped at it.
            /// </summary>
            private int _distance;
            private Rectangle _clientRectangle;
            private Timer _timer;
            private Cube cube;
            /// <summary>
            /// The cube's X rotation in degrees: Start sets it to 90 and each Step brings it toward
            /// 0.
            /// </summary>
            private float _angle;
            /// <summary>
            /// Matrix33 is the alpha factor for the back image: 1 after Start and 1 - _fade after
            /// each step.
            /// </summary>
            private ColorMatrix _cmBg;
            private float _fade;
            bool _b_Trial;
            int _transitionTime;            
            int _stepTime;
            /// <summary>
            /// iFrame counts frames Draw has painted; iFrameNext is the count Step waits for before
            /// it advances, which keeps the animation to at most one step per painted frame.
            /// </summary>
            int iFrame, iFrameNext;
            /// <summary>
            /// The slideshow clock in milliseconds that decides which caption is visible; it starts
            /// from the constructor argument and only Timer advances it.
            /// </summary>
            int istartcurrentms;
            /// <summary>
            /// Layout area for captions in recording mode.
            /// </summary>
            int irectw, irecth;
            int i_play_width2, i_play_height2;


            /// <summary>
            /// Removes all elements
            /// </summary>
            public void EmptyListTextTitles()
            {
                // Removes from the front until Count is 0; on an empty list it does nothing.
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }
            /// <summary>
            /// Adds element at the end of the list
            /// </summary>            
            public void AddLast(Int32 i_start, Int32 i_duration, String stext, bool bPaintBG, Color colorText, Int32 ipostext, String sfontName, Int32 ifontSize, Int32 ixstart, Int32 ixend, Color colorTextBG)
            {
                // Builds a new entry field by field, so the list holds its own TextTitleUnit3
                // objects rather than the caller's.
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
            /// <summary>
            /// Placeholder 1 by 1 bitmap; Draw replaces it with each rendered cube image and
            /// disposes that image at the end of the frame.
            /// </summary>
            Bitmap _imagecube = new Bitmap(1, 1);
            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Requires at least one of fg and bg, otherwise it throws ArgumentNullException. The
            /// client rectangle follows bg, or fg when bg is null, in which case a blank 32-bit
            /// ARGB back image of that size is made. It then builds the cube from that size, stores
            /// timing, recording sizes and the clock, and copies the caller's caption list entry by
            /// entry.
            /// </summary>
            public SlideRotateClockwiseAxisXTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, Int32 icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, Int32 recw, Int32 rech, Int32 i_play_width, Int32 i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                    throw new ArgumentNullException(null, "Either the foreground or background image must be non-null for fade transition");
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Reading bg's size is retried once a second until it succeeds, so the
                    // constructor blocks for as long as that read throws.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }
                // The cube's third size is the mean of width and height: an 800 by 600 area gives
                // 700.
                cube = new Cube(_clientRectangle.Width, _clientRectangle.Height, (_clientRectangle.Width + _clientRectangle.Height) / 2);
                iangleX = 0;
                iangleY = 0;
                iangleZ = 0;
                _cmBg = new ColorMatrix();

                _b_Trial = m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                iFrame = 0;
                // With iFrame at 0 and iFrameNext at 1, the first Step does nothing until Draw has
                // painted once.
                iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                ////*****Start List_Text_Titles
                EmptyListTextTitles();
                // Entries keep the caller's order, which is the order Draw checks them in, so
                // earlier entries win when their windows overlap.
                for (int ii = 0; ii < List_Text_Titles.Count; ii++)
                {
                    TextTitleUnit3 ttu = List_Text_Titles.ElementAt(ii);
                    AddLast(ttu.i_start_in_seconds, ttu.i_duration_in_seconds, ttu.stext, ttu.bPaintBG, ttu.colorText, ttu.iposoftext, ttu.fontName, ttu.ifontSize, ttu.i_x_start_in_image, ttu.i_x_end_in_image, ttu.colorTextBG);
                }
                ////*****End   List_Text_Titles
            }


            /// <summary>
            /// Runs on a thread-pool thread for each tick of _timer. Under _sync it calls Step only
            /// while the transition runs, is unfinished and not paused, then moves the caption
            /// clock by fSpeedFactor in recording mode or by _stepTime on screen. The clock moves
            /// on every such tick even when Step returns early waiting for a frame. Any exception,
            /// including one from Step, is swallowed here.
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
                                istartcurrentms = istartcurrentms + Properties.Settings.Default.fSpeedFactor;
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
            /// Creates the timer before base.Start: it ticks every 1 ms in recording mode, or every
            /// _stepTime ms with the same first delay on screen. It resets the angle to 90 and
            /// makes the back image fully opaque.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                        _timer = new Timer(new TimerCallback(Timer), this, 1, 1);
                    else
                        _timer = new Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    _distance = 0;
                    _angle = 90.0f;
                    _cmBg.Matrix33 = (float)1.0;
                }

                base.Start();
            }

            /// <summary>
            /// Advances the animation by one _stepTime only when Draw has caught up: if iFrame is
            /// below iFrameNext it returns at once. Progress p = _currentStep / _transitionTime
            /// gives the angle 90 - 90p, the fade min(1, p) and the back alpha 1 - fade. With 1000
            /// ms, 50 ms steps and _currentStep at 0, one step gives p = 0.05, an angle of 85.5 and
            /// an alpha of 0.95.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame >= iFrameNext)
                    {
                        iFrameNext++;
                    }
                    else
                    {
                        return;
                    }

                    // When iFrameNext reaches the step count (integer division, 1000 / 50 = 20),
                    // _currentStep jumps to _transitionTime before the normal increment. That step
                    // yields p above 1: 1050 / 1000 gives an angle of -4.5, while the fade and
                    // _distance are capped at 1 and the full height. A _stepTime of 0 throws here,
                    // and Timer swallows it.
                    if (iFrameNext == (_transitionTime / _stepTime))
                        _currentStep = _transitionTime;

                    _currentStep += _stepTime;
                    // The height is multiplied before dividing so the integer result keeps whole
                    // pixels: height 600 at 50 of 1000 ms gives 30.
                    _distance = Math.Min((_clientRectangle.Height * _currentStep) / _transitionTime, _clientRectangle.Height);
                    _angle = 90f - 90f * ((float)_currentStep / (float)_transitionTime);
                    _fade = Math.Min(1.0f, (float)_currentStep / (float)_transitionTime);
                    _cmBg.Matrix33 = 1.0f - _fade;

                }

                // The pause request is handled only on a step that actually advanced. It is used
                // once and sets _paused, which stops Timer from calling Step until _paused is
                // cleared.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }

                // base.Step is called after the lock is released.
                base.Step();
            }

            /// <summary>
            /// Stops the timer with Change(-1, -1) before disposing it and clears the field under
            /// _sync, so a repeated Finish skips this block; base.Finish runs after the lock.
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
            /// Paints one frame under _sync in this order: captions, the back image faded by _cmBg,
            /// the cube image built from _frontorig, the banner, then the captions again so they
            /// sit on top of the cube. It then disposes the cube image and counts the frame for
            /// Step. Outside a transition it paints the front image when finished, or else the back
            /// image if there is one.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                            Application.DoEvents();

                        Rectangle destRect;
                        Rectangle sourceRect;
                        sourceRect = _clientRectangle;
                        destRect = sourceRect;

                        ////*****Start Showing Titles
                        for (int ii = 0; ii < List_Text_Titles_This.Count; ii++)
                        {
                            TextTitleUnit3 ttu = List_Text_Titles_This.ElementAt(ii);

                            // Whole seconds are compared, the start inclusive and the end
                            // exclusive. A caption with start 5 and duration 3 shows while the
                            // second is 5, 6 or 7, that is istartcurrentms from 5000 to 7999. The
                            // break below means only the first matching caption is drawn in each pass.
                            int istartcurrenttitlesecond = istartcurrentms / 1000;
                            if (istartcurrenttitlesecond >= ttu.i_start_in_seconds &&
                                istartcurrenttitlesecond < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                            {
                                SolidBrush b2 = new SolidBrush(ttu.colorText);
                                Font font2 = new Font(ttu.fontName, ttu.ifontSize);
                                SizeF size_str = g.MeasureString(ttu.stext, font2);

                                int x1, y1;
                                x1 = y1 = 0;
                                int iborder = 10;
                                int imagewidthint, imageheightint;
                                if (_recordingmode)
                                {
                                    imagewidthint = irectw;
                                    imageheightint = irecth;
                                }
                                else
                                {
                                    imagewidthint = (int)g.VisibleClipBounds.Width;
                                    imageheightint = (int)g.VisibleClipBounds.Height;
                                }


                                // For a 600 pixel high area and 40 pixel high text, the three rows
                                // land at y = 10, (600 - 40) / 2 = 280 and 600 - 40 - 10 = 550.
                                switch (ttu.iposoftext)
                                {
                                    case 0:
                                        x1 = y1 = iborder;
                                        break;
                                    case 1:                                        
                                        x1 = (int)(imagewidthint - size_str.Width) / 2;
                                        y1 = iborder;
                                        break;

                                    case 2:
                                        x1 = (int)(imagewidthint - size_str.Width) - iborder;
                                        y1 = iborder;
                                        break;
                                    case 3:
                                        x1 = iborder;
                                        y1 = (int)(imageheightint - size_str.Height) / 2;
                                        break;
                                    case 4:
                                        x1 = (int)(imagewidthint - size_str.Width) / 2;
                                        y1 = (int)(imageheightint - size_str.Height) / 2;
                                        break;
                                    case 5:
                                        x1 = (int)(imagewidthint - size_str.Width) - iborder;
                                        y1 = (int)(imageheightint - size_str.Height) / 2;
                                        break;
                                    case 6:
                                        x1 = iborder;
                                        y1 = (int)(imageheightint - size_str.Height) - iborder;
                                        
                                        break;
                                    case 7:
                                        x1 = (int)(imagewidthint - size_str.Width) / 2;
                                        y1 = (int)(imageheightint - size_str.Height) - iborder;
                                        break;
                                    case 8:
                                        x1 = (int)(imagewidthint - size_str.Width);
                                        y1 = (int)(imageheightint - size_str.Height) - iborder;
                                        break;
                                }

                                if (ttu.bPaintBG)
                                {
                                    Rectangle rect1a = new Rectangle(x1, y1, (int)size_str.Width, (int)size_str.Height);
                                    SolidBrush b2a = new SolidBrush(ttu.colorTextBG);
                                    g.FillRectangle(b2a, rect1a);
                                    b2a.Dispose();
                                }

                                g.DrawString(ttu.stext, font2, b2, x1, y1);

                                font2.Dispose();
                                b2.Dispose();

                                break;
                            }
                        }//Next ii
                        ////*****End Showing Titles

                        ImageAttributes imageAttributes = new ImageAttributes();

                        // The back image covers the whole client rectangle with alpha 1 - _fade,
                        // so it lies over the captions painted above and grows more transparent as
                        // the steps add up.
                        if (_back != null)
                        {
                            imageAttributes.SetColorMatrix(_cmBg);

                            try
                            {
                                g.DrawImage(_back,
                                    _clientRectangle,
                                    0, 0, _clientRectangle.Width, _clientRectangle.Height,
                                    GraphicsUnit.Pixel, imageAttributes);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                        }

                        imageAttributes.Dispose();
                        // Only the X rotation follows the animation; Y and Z come from fields that
                        // stay at zero.
                        cube.RotateX = _angle;
                        cube.RotateY = iangleY;
                        cube.RotateZ = iangleZ;                        
                        if (_front != null)
                        {
                            // Each frame, _frontorig is redrawn into a fresh client-sized bitmap,
                            // stretched to the visible clip bounds, and the cube turns that bitmap
                            // around center_cube. The temporary bitmap and its Graphics are
                            // disposed right after.
                            Point center_cube = new Point(_clientRectangle.Width / 2, _clientRectangle.Height / 2);                            
                            float flx, fly, flwidth, flheight;                            
                            flx = fly = flwidth = flheight = 0;

                            Bitmap obmp = new Bitmap(_clientRectangle.Width, _clientRectangle.Height);
                            System.Drawing.Graphics ograph = System.Drawing.Graphics.FromImage(obmp);
                            flx = 0;
                            fly = 0;
                            // Width and height are cut to whole pixels before being stored as
                            // floats.
                            flwidth = (int)g.VisibleClipBounds.Width;
                            flheight = (int)g.VisibleClipBounds.Height; 

                            ograph.DrawImage(_frontorig, flx, fly,  flwidth,  flheight);
                            // The rendered image replaces _imagecube and is disposed at the end of
                            // this frame.
                            _imagecube = cube.drawCubeClockwise(center_cube, obmp);
                            obmp.Dispose();
                            ograph.Dispose();
                            try
                            {
                                // Source and destination are the same client rectangle, so the
                                // cube image is copied at 1:1 scale.
                                g.DrawImage(_imagecube,
                                    destRect, sourceRect, GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                        }


                        //*****Start Trial Stuff
                        if (_b_Trial == true && _recordingmode == true)
                        {
                            Font font = new Font("Arial", 20);
                            SolidBrush brush = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version",
                                         font, brush, 0, 0);
                            brush.Dispose();
                            font.Dispose();
                        }
                        //*****End Trial Stuff

                        ////*****Start Showing Titles
                        for (int ii = 0; ii < List_Text_Titles_This.Count; ii++)
                        {
                            TextTitleUnit3 ttu = List_Text_Titles_This.ElementAt(ii);

                            // istartcurrentms changes only in Timer, so both passes in one frame
                            // pick the same caption.
                            int istartcurrenttitlesecond = istartcurrentms / 1000;
                            if (istartcurrenttitlesecond >= ttu.i_start_in_seconds &&
                                istartcurrenttitlesecond < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                            {
                                SolidBrush b2 = new SolidBrush(ttu.colorText);
                                Font font2 = new Font(ttu.fontName, ttu.ifontSize);
                                SizeF size_str = g.MeasureString(ttu.stext, font2);

                                int x1, y1;
                                x1 = y1 = 0;
                                int iborder = 10;
                                int imagewidthint, imageheightint;
                                if (_recordingmode)
                                {
                                    imagewidthint = irectw;
                                    imageheightint = irecth;
                                }
                                else
                                {
                                    imagewidthint = (int)g.VisibleClipBounds.Width;
                                    imageheightint = (int)g.VisibleClipBounds.Height;
                                }


                                switch (ttu.iposoftext)
                                {
                                    case 0:
                                        x1 = y1 = iborder;
                                        break;
                                    case 1:
                                        x1 = (int)(imagewidthint - size_str.Width) / 2;
                                        y1 = iborder;
                                        break;

                                    case 2:
                                        x1 = (int)(imagewidthint - size_str.Width) - iborder;
                                        y1 = iborder;
                                        break;
                                    case 3:
                                        x1 = iborder;
                                        y1 = (int)(imageheightint - size_str.Height) / 2;
                                        break;
                                    case 4:
                                        x1 = (int)(imagewidthint - size_str.Width) / 2;
                                        y1 = (int)(imageheightint - size_str.Height) / 2;
                                        break;
                                    case 5:
                                        x1 = (int)(imagewidthint - size_str.Width) - iborder;
                                        y1 = (int)(imageheightint - size_str.Height) / 2;
                                        break;
                                    case 6:
                                        x1 = iborder;
                                        y1 = (int)(imageheightint - size_str.Height) - iborder;

                                        break;
                                    case 7:
                                        x1 = (int)(imagewidthint - size_str.Width) / 2;
                                        y1 = (int)(imageheightint - size_str.Height) - iborder;
                                        break;
                                    case 8:
                                        x1 = (int)(imagewidthint - size_str.Width);
                                        y1 = (int)(imageheightint - size_str.Height) - iborder;
                                        break;
                                }

                                if (ttu.bPaintBG)
                                {
                                    Rectangle rect1a = new Rectangle(x1, y1, (int)size_str.Width, (int)size_str.Height);
                                    SolidBrush b2a = new SolidBrush(ttu.colorTextBG);
                                    g.FillRectangle(b2a, rect1a);
                                    b2a.Dispose();
                                }

                                g.DrawString(ttu.stext, font2, b2, x1, y1);

                                font2.Dispose();
                                b2.Dispose();

                                break;
                            }
                        }//Next ii
                        ////*****End Showing Titles

                        _imagecube.Dispose();
                        // Counting the frame lets a waiting Step advance on the next tick; if
                        // anything above throws, this line is not reached and the frame is not
                        // counted.
                        iFrame++;
                    }
                    else if (_finished)
                        g.DrawImage(_front, 0, 0);
                    else if (_back != null)
                        g.DrawImage(_back, 0, 0);
                }
            }

            /// <summary>
            /// The client rectangle follows the back image, or the front one when there is no back
            /// image; RaiseChanged is called after the lock is released.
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

        /// <summary>
        /// Turns one image like a cube face about the X axis over another
        /// </summary>
        private partial class SlideRotateClockunwiseAxisXTransition : Transition
        {
            /// <summary>
            /// Fields match the clockwise X-axis transition; Start and Step set a different angle
            /// range.
            /// </summary>
            private int iangleX, iangleY, iangleZ;
            private int _distance;
            private Rectangle _clientRectangle;
            private Timer _timer;
            private Cube cube;
            /// <summary>
            /// Starts at 270 in Start and rises toward 360 as the steps add up.
            /// </summary>
            private float _angle;
            private ColorMatrix _cmBg;
            private float _fade;
            bool _b_Trial;
            int _transitionTime;
            int _stepTime;
            /// <summary>
            /// Step advances only once iFrame has reached iFrameNext; iFrame starts at 0 and
            /// iFrameNext at 1.
            /// </summary>
            int iFrame, iFrameNext;


            /// <summary>
            /// Caption clock in milliseconds, advanced only by Timer.
            /// </summary>
            int istartcurrentms;
            int irectw, irecth;
            int i_play_width2, i_play_height2;


            /// <summary>
            /// Removes all elements
            /// </summary>
            public void EmptyListTextTitles()
            {
            // Clears the list by removing the first node until Count is 0.
            while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }
            /// <summary>
            /// Adds element at the end of the list
            /// </summary>            
            public void AddLast(Int32 i_start, Int32 i_duration, String stext, bool bPaintBG, Color colorText, Int32 ipostext, String sfontName, Int32 ifontSize, Int32 ixstart, Int32 ixend, Color colorTextBG)
            {
                // Each call appends one new entry, so repeating the same values adds a duplicate
                // rather than replacing one.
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
            /// <summary>
            /// Holds the cube image between frames and starts as a 1 by 1 bitmap.
            /// </summary>
            Bitmap _imagecube = new Bitmap(1, 1);
            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Same set-up as the clockwise X-axis transition: at least one image is required, the
            /// size comes from bg or else from fg with a blank back image, the cube's third size is
            /// the mean of width and height, and the caption list is copied entry by entry.
            /// </summary>
            public SlideRotateClockunwiseAxisXTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, Int32 icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, Int32 recw, Int32 rech, Int32 i_play_width, Int32 i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
				if (bg == null && fg == null)
					throw new ArgumentNullException(null, "Either the foreground or background image must be non-null for fade transition");
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Retries reading bg's size once a second for as long as the read throws.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }
                // For a 1920 by 1080 area the cube's third size is (1920 + 1080) / 2 = 1500.
                cube = new Cube(_clientRectangle.Width, _clientRectangle.Height, (_clientRectangle.Width + _clientRectangle.Height) / 2);
                iangleX = 0;
                iangleY = 0;
                iangleZ = 0;
                _cmBg = new ColorMatrix();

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

                ////*****Start List_Text_Titles
                EmptyListTextTitles();
                for (int ii = 0; ii < List_Text_Titles.Count; ii++)
                {
                    TextTitleUnit3 ttu = List_Text_Titles.ElementAt(ii);
                    AddLast(ttu.i_start_in_seconds, ttu.i_duration_in_seconds, ttu.stext, ttu.bPaintBG, ttu.colorText, ttu.iposoftext, ttu.fontName, ttu.ifontSize, ttu.i_x_start_in_image, ttu.i_x_end_in_image, ttu.colorTextBG);
                }
                ////*****End   List_Text_Titles
            }


            /// <summary>
            /// Thread-pool callback that steps only while the transition runs, is unfinished and
            /// not paused. It then moves the caption clock by fSpeedFactor when recording, or by
            /// _stepTime otherwise. Every exception, including one from Step, is dropped.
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
                                istartcurrentms = istartcurrentms + Properties.Settings.Default.fSpeedFactor;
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
            /// Ticks every millisecond when recording, so steps are limited by the frame gate
            /// rather than by the clock, or every _stepTime ms on screen. The angle starts at 270
            /// and the back image fully opaque.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                        _timer = new Timer(new TimerCallback(Timer), this, 1, 1);
                    else
                        _timer = new Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    _distance = 0;
                    _angle = 270.0f;
                    _cmBg.Matrix33 = (float)1.0;
                }

                base.Start();
            }

            /// <summary>
            /// Same gating and progress as the clockwise transition, but the angle rises as 270 +
            /// 90p: with _currentStep at 50 of 1000 it is 274.5, and on the jump step (1050 of
            /// 1000) it reaches 364.5.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame >= iFrameNext)
                    {
                        iFrameNext++;
                    }
                    else
                    {
                        return;
                    }

                    if (iFrameNext == (_transitionTime / _stepTime))
                        _currentStep = _transitionTime;

                    _currentStep += _stepTime;
                    _distance = Math.Min((_clientRectangle.Height * _currentStep) / _transitionTime, _clientRectangle.Height);
                    _angle = 270f + 90f * ((float)_currentStep / (float)_transitionTime);
                    // The fade is capped at 1, so the back alpha stays at 0 or above even on the
                    // jump step.
                    _fade = Math.Min(1.0f, (float)_currentStep / (float)_transitionTime);
                    _cmBg.Matrix33 = 1.0f - _fade;
                }

                // Used once, on the first step that advances; Timer then skips Step until _paused
                // is cleared.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }

                base.Step();
            }

            /// <summary>
            /// Stops and disposes the timer under _sync and clears the field, then calls
            /// base.Finish outside the lock.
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
        }
    }
}
