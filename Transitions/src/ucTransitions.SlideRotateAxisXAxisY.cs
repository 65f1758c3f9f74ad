/*
 * Animates a change between two slides for ucTransitions. The background image fades out through
 * an alpha colour matrix while a cube carrying the front image turns about the X or Y axis toward
 * face-on, and timed captions are drawn over the result. The constructor sizes the scene from the
 * images, builds the Cube and copies the captions. Start arms a System.Threading.Timer, and each
 * tick calls Step to advance progress, angle and fade, then moves the caption clock forward. Draw
 * renders a frame and bumps iFrame, and Step waits for that count, so progress moves at most one
 * step per drawn frame. Finish stops the timer. Every state change runs under the shared _sync
 * lock.
 */
namespace Transitions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;


    /// <summary>
    /// A user control that provides support for working with Transitions.
    /// </summary>
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
        private partial class SlideRotateClockunwiseAxisXTransition : Transition
        {
            /// <summary>
            /// Builds one frame of the X-axis turn, in this order: the first due caption, the
            /// fading background, the rotated cube, the trial watermark, and the caption again on
            /// top. While not transitioning it paints _front once finished, or _back otherwise,
            /// unscaled at the origin.
            /// </summary>
            public override void Draw(Graphics g)
            {
                // Timer and Step change _angle, _cmBg and the caption clock under the same lock,
                // so a frame never mixes values from two steps.
                lock (this._sync)
                {
                    if (this._transitioning)
                    {
                        // Pumps pending window messages before painting. This only happens during
                        // live playback and never while recording.
                        if (!this._recordingmode)
                            Application.DoEvents();

                        // Source and destination rectangles are equal, so the cube image is copied
                        // 1:1 at the origin with no scaling.
                        Rectangle brFrom = this._clientRectangle;
                        Rectangle brTo = brFrom;
                        // The first caption pass draws at most one caption, the first in list
                        // order whose seconds window holds the clock.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 vic = List_Text_Titles_This.ElementAt(i) as TextTitleUnit3;
                            // Same whole-second timing as the other turns, the start second
                            // included.
                            int icur = istartcurrentms / 1000; // coge los segundos
                            if (icur >= vic.i_start_in_seconds && icur < vic.i_start_in_seconds + vic.i_duration_in_seconds)
                            {
                                SolidBrush textBrush = new SolidBrush(vic.colorText); //clr
                                Font fonnt = new Font(vic.fontName, vic.ifontSize);
                                SizeF size = g.MeasureString(vic.stext, fonnt);
                                int ix, iy;
                                ix = iy = 0;
                                // Ten-pixel margin kept from the edges by the positions that use
                                // it.
                                int iborde = 10;
                                int irecwview, irechview;
                                // Positions are computed against the recording size while
                                // recording, and against the visible area of the target Graphics
                                // otherwise.
                                if (this._recordingmode)
                                {
                                    irecwview = irectw;
                                    irechview = irecth;
                                }
                                else
                                {
                                    irecwview = (int)g.VisibleClipBounds.Width;
                                    irechview = (int)g.VisibleClipBounds.Height;
                                }

                                // Picks a 3x3 grid position: 0 to 2 along the top, 3 to 5 across
                                // the middle and 6 to 8 along the bottom, each row left, centre,
                                // right. With an 800x600 view and text measuring 200x30, case 1
                                // gives x = 300, case 2 gives x = 590, case 3 gives y = 285 and
                                // case 6 gives y = 560. Any other value leaves the text at (0, 0).
                                switch (vic.iposoftext)
                                {
                                    case 0: //TL              
                                        ix = iy = iborde;
                                        break;
                                    case 1: //TM   
                                        ix = (int)((((int)irecwview - size.Width) / 2));
                                        iy = iborde;
                                        break;
                                    case 2: //TR  
                                        ix = (int)((int)irecwview - size.Width) - iborde;
                                        iy = iborde;
                                        break;
                                    case 3: //ML   
                                        ix = iborde;
                                        iy = (int)((((int)irechview - size.Height) / 2));
                                        break;
                                    case 4: //MM   
                                        ix = (int)((((int)irecwview - size.Width) / 2));
                                        iy = (int)((((int)irechview - size.Height) / 2));
                                        break;
                                    case 5: //MR   
                                        ix = (int)((int)irecwview - size.Width) - iborde;
                                        iy = (int)((((int)irechview - size.Height) / 2));
                                        break;
                                    case 6: //INF IZdA   
                                        ix = iborde;
                                        iy = (int)((int)irechview - size.Height) - iborde;
                                        break;
                                    case 7: //INF CTR   
                                        ix = (int)((((int)irecwview - size.Width) / 2));
                                        iy = (int)((int)irechview - size.Height) - iborde;
                                        break;
                                    // Unlike cases 2 and 5, no margin is subtracted here, so the
                                    // text ends flush with the right edge.
                                    case 8: //INF DER    
                                        ix = (int)((int)irecwview - size.Width);
                                        iy = (int)((int)irechview - size.Height) - iborde;
                                        break;
                                }
                                // The box is the measured text size placed at the text origin, and
                                // it is filled before the text so it sits behind it.
                                if (vic.bPaintBG)
                                {
                                    Rectangle rrectangula = new Rectangle(ix, iy, (int)size.Width, (int)size.Height);
                                    SolidBrush sbrush = new SolidBrush(vic.colorTextBG);
                                    g.FillRectangle(sbrush, rrectangula);
                                    sbrush.Dispose();
                                }
                                g.DrawString(vic.stext, fonnt, textBrush, ix, iy);
                                fonnt.Dispose();
                                textBrush.Dispose();
                                break;
                            }
                        }

                        // Background is transparent:
                        ImageAttributes imageAttributes = new ImageAttributes();
                        // Matrix33 of _cmBg scales the alpha channel, and Step sets it to 1 -
                        // fade. At fade 0.25 the background is drawn at 75 % opacity. If drawing
                        // fails, this frame simply has no background.
                        if (_back != null)
                        {
                            imageAttributes.SetColorMatrix(this._cmBg);
                            try
                            { g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, imageAttributes); }
                            catch // en xp puede devolver fallo en la primera
                            { Thread.Sleep(0); }
                        }
                        imageAttributes.Dispose();

                        // Foreground with cube in transition:
                        cube.RotateX = _angle; cube.RotateY = iangleY; cube.RotateZ = iangleZ;
                        // For this X-axis turn, _angle drives RotateX, while RotateY and RotateZ
                        // take iangleY and iangleZ.
                        if (_front != null)
                        {
                            // Centre of the scene, handed to the cube as its projection centre.
                            Point center = new Point(_clientRectangle.Width / 2, _clientRectangle.Height / 2);

                            float cx, cy, nx, ny;

                            // The original front image is stretched to the visible clip size, not
                            // the client rectangle, inside a bitmap of client size. When the two
                            // sizes differ, part of tmp is cropped or left empty.
                            Bitmap tmp = new Bitmap(_clientRectangle.Width, _clientRectangle.Height);
                            Graphics imagen = Graphics.FromImage(tmp);

                            cx = 0;
                            nx = (int)g.VisibleClipBounds.Width;
                            cy = 0;
                            ny = (int)g.VisibleClipBounds.Height;
                            imagen.DrawImage(_frontorig, cx, cy, nx, ny);
                            // The cube returns a new bitmap that is kept in _imagecube until the
                            // end of Draw, where it is disposed.
                            _imagecube = cube.drawCubeClockunwise(center, tmp);

                            tmp.Dispose();
                            imagen.Dispose();
                            try
                            {
                                g.DrawImage(_imagecube, brTo, brFrom, GraphicsUnit.Pixel);
                            }
                            catch // en xp puede devolver fallo en la primera
                            { Thread.Sleep(0); }
                        }

                        // The red evaluation watermark at the top-left is only written into
                        // recorded frames of a trial build, not into live playback.
                        if (_b_Trial)
                        {
                            if (this._recordingmode)
                            {
                                Font f = new Font("Arial", 20.0F);
                                SolidBrush myBrush = new SolidBrush(System.Drawing.Color.Red);
                                g.DrawString("Photo Slideshow Creator Pro Evaluation Version", f, myBrush, 0, 0);
                                myBrush.Dispose();
                                f.Dispose();
                            }
                        }

                        // Same caption choice as the first pass, drawn after the cube and
                        // watermark so the caption ends on top of them.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 vic = List_Text_Titles_This.ElementAt(i) as TextTitleUnit3;
                            int icur = istartcurrentms / 1000; // coge los segundos
                            if (icur >= vic.i_start_in_seconds && icur < vic.i_start_in_seconds + vic.i_duration_in_seconds)
                            {
                                SolidBrush textBrush = new SolidBrush(vic.colorText); //clr
                                Font fonnt = new Font(vic.fontName, vic.ifontSize);
                                SizeF size = g.MeasureString(vic.stext, fonnt);
                                int ix, iy;
                                ix = iy = 0;
                                int iborde = 10;
                                int irecwview, irechview;
                                if (this._recordingmode)
                                {
                                    irecwview = irectw;
                                    irechview = irecth;
                                }
                                else
                                {
                                    irecwview = (int)g.VisibleClipBounds.Width;
                                    irechview = (int)g.VisibleClipBounds.Height;
                                }

                                switch (vic.iposoftext)
                                {
                                    case 0: //TL              
                                        ix = iy = iborde;
                                        break;
                                    case 1: //TM   
                                        ix = (int)((((int)irecwview - size.Width) / 2));
                                        iy = iborde;
                                        break;
                                    case 2: //TR  
                                        ix = (int)((int)irecwview - size.Width) - iborde;
                                        iy = iborde;
                                        break;
                                    case 3: //ML   
                                        ix = iborde;
                                        iy = (int)((((int)irechview - size.Height) / 2));
                                        break;
                                    case 4: //MM   
                                        ix = (int)((((int)irecwview - size.Width) / 2));
                                        iy = (int)((((int)irechview - size.Height) / 2));
                                        break;
                                    case 5: //MR   
                                        ix = (int)((int)irecwview - size.Width) - iborde;
                                        iy = (int)((((int)irechview - size.Height) / 2));
                                        break;
                                    case 6: //INF IZdA   
                                        ix = iborde;
                                        iy = (int)((int)irechview - size.Height) - iborde;
                                        break;
                                    case 7: //INF CTR   
                                        ix = (int)((((int)irecwview - size.Width) / 2));
                                        iy = (int)((int)irechview - size.Height) - iborde;
                                        break;
                                    case 8: //INF DER    
                                        ix = (int)((int)irecwview - size.Width);
                                        iy = (int)((int)irechview - size.Height) - iborde;
                                        break;
                                }
                                if (vic.bPaintBG)
                                {
                                    Rectangle rrectangula = new Rectangle(ix, iy, (int)size.Width, (int)size.Height);
                                    SolidBrush sbrush = new SolidBrush(vic.colorTextBG);
                                    g.FillRectangle(sbrush, rrectangula);
                                    sbrush.Dispose();
                                }
                                g.DrawString(vic.stext, fonnt, textBrush, ix, iy);
                                fonnt.Dispose();
                                textBrush.Dispose();
                                break;
                            }
                        }
                        // Raising iFrame lets the next timer tick pass Step's frame gate, so the
                        // animation never advances faster than frames are drawn.
                        _imagecube.Dispose();
                        iFrame++;
                    }
                    else if (this._finished)
                        g.DrawImage(this._front, 0, 0);
                    else
                        g.DrawImage(this._back, 0, 0);
                }
            }

            /// <summary>
            /// Swaps in new front and back bitmaps, for example after the view changes size, and
            /// resizes the scene rectangle. The cube keeps the dimensions it was built with.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (this._sync)
                {
                    _front = newFront;
                    _back = newBack;

                    // The size comes from the background when there is one, otherwise from the
                    // front. If both are null, reading _front.Width throws.
                    if (this._back == null)
                    _clientRectangle = new Rectangle(0, 0, this._front.Width, this._front.Height);
                    else
                        _clientRectangle = new Rectangle(0, 0, this._back.Width, this._back.Height);
                }

                // The change notification is raised after the lock is released, so handlers that
                // draw can take _sync themselves.
                this.RaiseChanged();
            }
  
        }

        /// <summary>
        /// Right-to-left cube turn about the Y axis. The cube starts edge-on at 90° and turns
        /// toward 0° as the background fades out.
        /// </summary>
        private class SlideRotateClockwiseAxisYTransition : Transition //derecha a izquierda -
        {
            /// <summary>
            /// The three fixed angles start at 0 in the constructor. Here only _angle varies, and
            /// it feeds RotateY.
            /// </summary>
            private int iangleX;
            private int iangleY;
            private int iangleZ;
            /// <summary>
            /// Slide offset in pixels, 0 up to the scene height, recomputed by Step.
            /// </summary>
            private int _distance;
            private Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
            private Cube cube;
            /// <summary>
            /// Current cube angle in degrees. Start sets it to 90 and Step lowers it in proportion
            /// to progress.
            /// </summary>
            private float _angle;
            /// <summary>
            /// Colour matrix applied to the background. Only Matrix33, the alpha scale, is changed.
            /// </summary>
            private ColorMatrix _cmBg;
            /// <summary>
            /// Progress fraction clamped to 0..1, which drives the background fade.
            /// </summary>
            private float _fade;
            private bool _b_Trial;
            private int _transitionTime; 
            private int _stepTime;
            /// <summary>
            /// iFrame counts frames drawn and iFrameNext is the count Step waits for. Starting at 0
            /// and 1, timer ticks before the first drawn frame change nothing.
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// Caption clock in milliseconds, seeded from the caller and advanced on every active
            /// timer tick.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Recording frame size, used to place captions in recording mode.
            /// </summary>
            private int irectw;
            private int irecth;
            /// <summary>
            /// Placeholder so the first Dispose at the end of Draw has an object to release.
            /// </summary>
            private Bitmap _imagecube = new Bitmap(1, 1);
            private int i_play_width2;
            private int i_play_height2;

            /// <summary>
            /// Private copy of the caption list. The caller's list and its items are not referenced
            /// after construction.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            /// <summary>
            /// Clears every caption by removing from the front until the list is empty.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while(List_Text_Titles_This.Count> 0)
                    List_Text_Titles_This.RemoveFirst();
            }

            /// <summary>
            /// Copies the caption values into a new TextTitleUnit3 and appends it, so list order is
            /// insertion order and decides which overlapping caption wins.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, System.Drawing.Color colorText,
                    int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, System.Drawing.Color colorTextBG)
            {
                TextTitleUnit3 vi = new TextTitleUnit3();

                vi.i_start_in_seconds = i_start;
                vi.i_duration_in_seconds = i_duration;
                vi.stext = stext;
                vi.bPaintBG = bPaintBG;
                vi.colorText = colorText;
                vi.iposoftext = ipostext;
                vi.fontName = sfontName;
                vi.ifontSize = ifontSize;

                vi.i_x_start_in_image = ixstart;
                vi.i_x_end_in_image = ixend;
                vi.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(vi);
            }

            /// <summary>
            /// Requires at least one of fg or bg. fg, bg, fgorig and the step timing go to the base
            /// Transition. The cube is sized from the background when there is one, otherwise from
            /// the foreground.
            /// </summary>
            public SlideRotateClockwiseAxisYTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, 
                    int slideTime, int stepTime, int currentStep, bool m_b_trial, 
                    int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, 
                    int i_play_width, int i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // Fails at once when there is no image to size the scene from.
                if (bg == null && fg == null)
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);
                // With no background, a blank 32-bit ARGB bitmap of the foreground's size becomes
                // _back, so later drawing code always has a background bitmap.
                if (bg == null)
                {
                    this._clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    this._back = new Bitmap(this._clientRectangle.Width, this._clientRectangle.Height, PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Reads the background size until it succeeds, sleeping one second after each
                    // failure. There is no limit on the number of tries.
                    while (true)
                    {
                        try
                        {
                            this._clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                            continue;
                        }

                        break;
                    }
                }
                // The depth is the mean of width and height, so an 800x600 scene gives a cube 700
                // deep.
                this.cube = new Cube(_clientRectangle.Width, _clientRectangle.Height, (_clientRectangle.Width + _clientRectangle.Height) / 2);

                iangleX = 0; iangleY = 0; iangleZ = 0;
                this._cmBg = new ColorMatrix();
                this._b_Trial = m_b_trial;
                this._transitionTime = transitionTime;
                this._stepTime = stepTime;
                this.iFrame = 0;
                this.iFrameNext = 1;
                this.istartcurrentms = icurrentms;
                this.irectw = recw;
                this.irecth = rech;
                this.i_play_width2 = i_play_width;
                this.i_play_height2 = i_play_height;
                // Captions are rebuilt value by value through AddLast. ElementAt walks the linked
                // list from its start on each call.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 vi = List_Text_Titles.ElementAt(i) as TextTitleUnit3;
                    AddLast(vi.i_start_in_seconds, vi.i_duration_in_seconds, vi.stext, vi.bPaintBG, vi.colorText, vi.iposoftext,
                            vi.fontName, vi.ifontSize, vi.i_x_start_in_image, vi.i_x_end_in_image, vi.colorTextBG);
                }

            }


            /// <summary>
            /// Thread-pool timer callback. Any exception thrown inside is swallowed, so a failing
            /// step ends that tick silently instead of ending the process.
            /// </summary>
            private void Timer(object state)
            {
                // Lock through the entire duration of the Timer in case the next Timer event occurs before we're actually completed.
                try
                {
                    lock (this._sync)
                    {
                        // Nothing moves while not started, after finishing, or while paused, which
                        // includes the pause set by Step after its first step.
                        if (this._transitioning && !this._finished && !this._paused)
                        {
                            // The caption clock advances by fSpeedFactor when recording and by
                            // _stepTime otherwise. It does so even when Step returned early at its
                            // frame gate.
                            this.Step();

                            // incremento el tiempo                        
                            if (this._recordingmode) istartcurrentms = istartcurrentms + Transitions.Properties.Settings.Default.fSpeedFactor;
                            else
                                istartcurrentms = istartcurrentms + _stepTime;
                        }
                    }
                }
                catch
                {
                }
            }

            // start transition
            public override void Start()
            {
                lock (this._sync)
                {
                    // Recording ticks every millisecond, so frame pacing is left to the Step gate.
                    // Live playback ticks every _stepTime milliseconds after an equal initial
                    // delay.
                    if (this._recordingmode)
                        this._timer = new System.Threading.Timer(new TimerCallback(this.Timer), this, 1, 1);
                    else
                        this._timer = new System.Threading.Timer(new TimerCallback(this.Timer), this, this._stepTime, this._stepTime);                   

                    _distance = 0;
                    // The cube starts at 90°, edge-on to the viewer.
                    _angle = 90F;
                    // The background starts fully opaque.
                    _cmBg.Matrix33 = 1f;
                }

                // called to raise/trigger on start event
                base.Start();
            }

            /// <summary>
            /// Advances progress by one step and derives _distance, _angle and fade from
            /// _currentStep / _transitionTime. With transitionTime 1000, stepTime 50 and
            /// _currentStep at 0, the first step gives 50, an angle of 85.5, a fade of 0.05 and a
            /// background alpha of 0.95. In a 600-pixel-high scene _distance becomes 30.
            /// </summary>
            public override void Step()
            {                
                //step tiempos

                lock (this._sync)
                {
                    // Waits until a frame has been drawn since the last step, so slow rendering
                    // slows the animation and frames are not skipped.
                    if (iFrame < iFrameNext)
                        return;
                    iFrameNext = iFrameNext + 1;

                    // When iFrameNext reaches _transitionTime / _stepTime, progress jumps to the
                    // full time before the add. With 1000/50 that is the step where iFrameNext
                    // becomes 20, which gives 1050: fade and _distance are clamped at their
                    // maximums and the angle is -4.5. _stepTime must be nonzero for this integer
                    // division.
                    if (iFrameNext == (this._transitionTime / this._stepTime))
                        this._currentStep = this._transitionTime;

                    this._currentStep = this._currentStep + this._stepTime;
                    _distance = Math.Min(_clientRectangle.Height * this._currentStep / this._transitionTime, _clientRectangle.Height);
                    this._angle = 90f - 90f * ((float)this._currentStep / (float)this._transitionTime);
                    this._fade = Math.Min(1f, (float)this._currentStep / (float)this._transitionTime);
                    _cmBg.Matrix33 = 1f - _fade;
                }
                // A one-time pause request is honoured after the first real step, so the first
                // moved frame shows and then the timer stops stepping.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }
                // to raise the changed event
                base.Step();
            }

            /// <summary>
            /// Stops and releases the timer under the lock, then lets the base class complete the
            /// finish.
            /// </summary>
            public override void Finish()
            {
                lock (this._sync)
                {
                    // stop
                    if (this._timer != null)
                    {
                        // The timer is disarmed before it is disposed, and the field is nulled so
                        // a second Finish skips this block.
                        this._timer.Change(Timeout.Infinite, Timeout.Infinite);
                        this._timer.Dispose();
                        this._timer = null;
                    }
                }

                // this.raise the finished event
                base.Finish();
            }

            /// <summary>
            /// Same frame layout as the X-axis turn, except that _angle drives RotateY while X and
            /// Z stay at 0.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (this._sync)
                {
                    if (this._transitioning)
                    {
                        if (!this._recordingmode)
                            Application.DoEvents();

                        Rectangle brFrom = this._clientRectangle;
                        Rectangle brTo = brFrom;
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 vic = List_Text_Titles_This.ElementAt(i) as TextTitleUnit3;
                            // Captions are timed in whole seconds, the start second included. A
                            // caption with start 2 and duration 3 shows while the clock reads 2,
                            // 3 or 4 s (2000 to 4999 ms). Only the first caption that matches is
                            // drawn, because of the break.
                            int icur = istartcurrentms / 1000; // coge los segundos
                            if (icur >= vic.i_start_in_seconds && icur < vic.i_start_in_seconds + vic.i_duration_in_seconds)
                            {
                                SolidBrush textBrush = new SolidBrush(vic.colorText); //clr
                                Font fonnt = new Font(vic.fontName, vic.ifontSize);
                                SizeF size = g.MeasureString(vic.stext, fonnt);
                                int ix, iy;
                                ix = iy = 0;
                                int iborde = 10;
                                int irecwview, irechview;
                                if (this._recordingmode)
                                {
                                    irecwview = irectw;
                                    irechview = irecth;
                                }
                                else
                                {
                                    irecwview = (int)g.VisibleClipBounds.Width;
                                    irechview = (int)g.VisibleClipBounds.Height;
                                }

                                switch (vic.iposoftext)
                                {
                                    case 0: //TL              
                                        ix = iy = iborde;
                                        break;
                                    case 1: //TM   
                                        ix = (int)((((int)irecwview - size.Width) / 2));
                                        iy = iborde;
                                        break;
                                    case 2: //TR  
                                        ix = (int)((int)irecwview - size.Width) - iborde;
                                        iy = iborde;
                                        break;
                                    case 3: //ML   
                                        ix = iborde;
                                        iy = (int)((((int)irechview - size.Height) / 2));
                                        break;
                                    case 4: //MM   
                                        ix = (int)((((int)irecwview - size.Width) / 2));
                                        iy = (int)((((int)irechview - size.Height) / 2));
                                        break;
                                    case 5: //MR   
                                        ix = (int)((int)irecwview - size.Width) - iborde;
                                        iy = (int)((((int)irechview - size.Height) / 2));
                                        break;
                                    case 6: //INF IZdA   
                                        ix = iborde;
                                        iy = (int)((int)irechview - size.Height) - iborde;
                                        break;
                                    case 7: //INF CTR   
                                        ix = (int)((((int)irecwview - size.Width) / 2));
                                        iy = (int)((int)irechview - size.Height) - iborde;
                                        break;
                                    case 8: //INF DER    
                                        ix = (int)((int)irecwview - size.Width);
                                        iy = (int)((int)irechview - size.Height) - iborde;
                                        break;
                                }
                                if (vic.bPaintBG)
                                {
                                    Rectangle rrectangula = new Rectangle(ix, iy, (int)size.Width, (int)size.Height);
                                    SolidBrush sbrush = new SolidBrush(vic.colorTextBG);
                                    g.FillRectangle(sbrush, rrectangula);
                                    sbrush.Dispose();
                                }
                                g.DrawString(vic.stext, fonnt, textBrush, ix, iy);
                                fonnt.Dispose();
                                textBrush.Dispose();
                                break;
                            }
                        }

                        // Background is transparent:
                        ImageAttributes imageAttributes = new ImageAttributes();
                        if (_back != null)
                        {
                            imageAttributes.SetColorMatrix(this._cmBg);
                            try
                            { g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, imageAttributes); }
                            catch // en xp puede devolver fallo en la primera
                            { Thread.Sleep(0); }
                        }
                        
                        imageAttributes.Dispose();
                       
                        cube.RotateX = iangleX; cube.RotateY = _angle; cube.RotateZ = iangleZ;
                        // Only the Y rotation changes between frames here.
                        if (_front != null)
                        {
                            Point center = new Point(_clientRectangle.Width / 2, _clientRectangle.Height / 2);

                            float cx, cy, nx, ny;

                            Bitmap tmp = new Bitmap(_clientRectangle.Width, _clientRectangle.Height);
                            Graphics imagen = Graphics.FromImage(tmp);

                            cx = 0;   
                            nx = (int)g.VisibleClipBounds.Width;
                            cy = 0;
                            ny = (int)g.VisibleClipBounds.Height;
                            imagen.DrawImage(_frontorig, cx, cy, nx, ny);   
                            _imagecube = cube.drawCubeClockunwise(center, tmp);
                        
                            tmp.Dispose();
                            imagen.Dispose();
                            try
                            {
                                g.DrawImage(_imagecube, brTo, brFrom, GraphicsUnit.Pixel);
                            }
                            catch // en xp puede devolver fallo en la primera
                            { Thread.Sleep(0); }
                        }

                        if (_b_Trial)
                        {
                            if (this._recordingmode)
                            {
                                Font f = new Font("Arial", 20.0F);
                                SolidBrush myBrush = new SolidBrush(System.Drawing.Color.Red);
                                g.DrawString("Photo Slideshow Creator Pro Evaluation Version", f, myBrush, 0, 0);
                                myBrush.Dispose();
                                f.Dispose();
                            }
                        }

                        // Second caption pass, drawn last so it stays above the cube and
                        // watermark.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 vic = List_Text_Titles_This.ElementAt(i) as TextTitleUnit3;
                            int icur = istartcurrentms / 1000; // coge los segundos
                            if (icur >= vic.i_start_in_seconds && icur < vic.i_start_in_seconds + vic.i_duration_in_seconds)
                            {
                                SolidBrush textBrush = new SolidBrush(vic.colorText); //clr
                                Font fonnt = new Font(vic.fontName, vic.ifontSize);
                                SizeF size = g.MeasureString(vic.stext, fonnt);
                                int ix, iy;
                                ix = iy = 0;
                                int iborde = 10;
                                int irecwview, irechview;
                                if (this._recordingmode)
                                {
                                    irecwview = irectw;
                                    irechview = irecth;
                                }
                                else
                                {
                                    irecwview = (int)g.VisibleClipBounds.Width;
                                    irechview = (int)g.VisibleClipBounds.Height;
                                }

                                switch (vic.iposoftext)
                                {
                                    case 0: //TL              
                                        ix = iy = iborde;
                                        break;
                                    case 1: //TM   
                                        ix = (int)((((int)irecwview - size.Width) / 2));
                                        iy = iborde;
                                        break;
                                    case 2: //TR  
                                        ix = (int)((int)irecwview - size.Width) - iborde;
                                        iy = iborde;
                                        break;
                                    case 3: //ML   
                                        ix = iborde;
                                        iy = (int)((((int)irechview - size.Height) / 2));
                                        break;
                                    case 4: //MM   
                                        ix = (int)((((int)irecwview - size.Width) / 2));
                                        iy = (int)((((int)irechview - size.Height) / 2));
                                        break;
                                    case 5: //MR   
                                        ix = (int)((int)irecwview - size.Width) - iborde;
                                        iy = (int)((((int)irechview - size.Height) / 2));
                                        break;
                                    case 6: //INF IZdA   
                                        ix = iborde;
                                        iy = (int)((int)irechview - size.Height) - iborde;
                                        break;
                                    case 7: //INF CTR   
                                        ix = (int)((((int)irecwview - size.Width) / 2));
                                        iy = (int)((int)irechview - size.Height) - iborde;
                                        break;
                                    case 8: //INF DER    
                                        ix = (int)((int)irecwview - size.Width);
                                        iy = (int)((int)irechview - size.Height) - iborde;
                                        break;
                                }
                                if (vic.bPaintBG)
                                {
                                    Rectangle rrectangula = new Rectangle(ix, iy, (int)size.Width, (int)size.Height);
                                    SolidBrush sbrush = new SolidBrush(vic.colorTextBG);
                                    g.FillRectangle(sbrush, rrectangula);
                                    sbrush.Dispose();
                                }
                                g.DrawString(vic.stext, fonnt, textBrush, ix, iy);
                                fonnt.Dispose();
                                textBrush.Dispose();
                                break;
                            }
                        }
                        // Releases the cube bitmap from this frame and opens the Step gate for the
                        // next tick.
                        _imagecube.Dispose();
                        iFrame++;
                    }
                    else if (this._finished)
                        g.DrawImage(this._front, 0, 0);
                    else
                        g.DrawImage(this._back, 0, 0);
                }
            }

            /// <summary>
            /// Replaces the bitmaps and resizes the scene rectangle, preferring the background's
            /// size. The cube is not rebuilt and keeps its constructed dimensions.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (this._sync)
                {
                    _front = newFront;
                    _back = newBack;

                    if (this._back == null)
                    _clientRectangle = new Rectangle(0, 0, this._front.Width, this._front.Height);
                    else
                        _clientRectangle = new Rectangle(0, 0, this._back.Width, this._back.Height);
                }

                this.RaiseChanged();
            }

        }


        private partial class SlideRotateClockunwiseAxisYTransition : Transition
        { // Horitzontal

            /// <summary>
            /// Same per-transition state as the clockwise Y turn. The angle here runs upward from
            /// -90.
            /// </summary>
            private int iangleX;
            private int iangleY;
            private int iangleZ;
            private int _distance;
            private Rectangle _clientRectangle;
            /// <summary>
            /// Armed by Start and disposed and nulled by Finish.
            /// </summary>
            private System.Threading.Timer _timer;

            private Cube cube;
            private float _angle;
            private ColorMatrix _cmBg;
            private float _fade;
            private bool _b_Trial;
            private int _transitionTime;
            private int _stepTime;
            /// <summary>
            /// Frame gate pair used by Step: it advances only when iFrame has reached iFrameNext.
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// Caption clock in milliseconds.
            /// </summary>
            private int istartcurrentms;
            private int irectw;
            private int irecth;

            /// <summary>
            /// Placeholder bitmap holding the cube image slot before any cube is drawn.
            /// </summary>
            private System.Drawing.Bitmap _imagecube = new System.Drawing.Bitmap(1, 1);
            private int i_play_width2;
            private int i_play_height2;
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            /// <summary>
            /// Removes captions from the front until none remain.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                    List_Text_Titles_This.RemoveFirst();
            }

            /// <summary>
            /// Appends a copy of one caption. Earlier entries take precedence when windows overlap,
            /// because drawing uses the first caption that matches.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, System.Drawing.Color colorText,
                    int ipostext, string sfontName, int ifontSize, int ixstart, int ixend,System.Drawing.Color colorTextBG)
            {
                TextTitleUnit3 vi = new TextTitleUnit3();

                vi.i_start_in_seconds = i_start;
                vi.i_duration_in_seconds = i_duration;
                vi.stext = stext;
                vi.bPaintBG = bPaintBG;
                vi.colorText = colorText;
                vi.iposoftext = ipostext;
                vi.fontName = sfontName;
                vi.ifontSize = ifontSize;

                vi.i_x_start_in_image = ixstart;
                vi.i_x_end_in_image = ixend;
                vi.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(vi);
            }

            /// <summary>
            /// Initializes a new instance of the SlideRotateClockunwiseAxisYTransition class.
            /// </summary> 
            public SlideRotateClockunwiseAxisYTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime,
                    int slideTime, int stepTime, int currentStep, bool m_b_trial,
                    int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, 
                    int i_play_width, int i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // Same validation and sizing as the clockwise Y constructor: at least one image is
                // required, and a missing background is replaced by a blank ARGB bitmap.
                if (bg == null && fg == null)
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);
                if (bg == null)
                {
                    this._clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    this._back = new Bitmap(this._clientRectangle.Width, this._clientRectangle.Height, PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Retries reading the background size once a second until it succeeds.
                    while (true)
                    {
                        try
                        {
                            this._clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                            continue;
                        }

                        break;
                    }
                }
                // Cube depth is the average of the scene's width and height.
                this.cube = new Cube(_clientRectangle.Width, _clientRectangle.Height, (_clientRectangle.Width + _clientRectangle.Height) / 2);

                iangleX = 0; iangleY = 0; iangleZ = 0;
                this._cmBg = new ColorMatrix();
                this._b_Trial = m_b_trial;
                this._transitionTime = transitionTime;
                this._stepTime = stepTime;
                this.iFrame = 0;
                this.iFrameNext = 1;
                this.istartcurrentms = icurrentms;
                this.irectw = recw;
                this.irecth = rech;
                this.i_play_width2 = i_play_width;
                this.i_play_height2 = i_play_height;                
                // The fresh list is cleared, then filled with copies of the caller's captions in
                // order.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 vi = List_Text_Titles.ElementAt(i) as TextTitleUnit3;
                    AddLast(vi.i_start_in_seconds, vi.i_duration_in_seconds, vi.stext, vi.bPaintBG, vi.colorText, vi.iposoftext,
                            vi.fontName, vi.ifontSize,vi.i_x_start_in_image,vi.i_x_end_in_image,vi.colorTextBG);
                }

            }


            /// <summary>
            /// Timer callback, serialised by _sync. It steps, then advances the caption clock.
            /// Exceptions are discarded.
            /// </summary>
            private void Timer(object state)
            {
                // Lock through the entire duration of the Timer in case the next Timer event occurs before we're actually completed.
                try
                {
                    lock (this._sync)
                    {
                        if (this._transitioning && !this._finished && !this._paused)
                        {
                            this.Step();

                            // incremento el tiempo                        
                            if (this._recordingmode) istartcurrentms = istartcurrentms + Transitions.Properties.Settings.Default.fSpeedFactor;
                            else
                                istartcurrentms = istartcurrentms + _stepTime;
                        }
                    }
                }
                catch
                {
                }
            }

            // start transition
            public override void Start()
            {
                lock (this._sync)
                {
                    // A 1 ms period while recording, otherwise _stepTime for both the initial
                    // delay and the period.
                    if (this._recordingmode)
                        this._timer = new System.Threading.Timer(new TimerCallback(this.Timer), this, 1, 1);
                    else
                        this._timer = new System.Threading.Timer(new TimerCallback(this.Timer), this, this._stepTime, this._stepTime);                    

                    _distance = 0;
                    // Starts at -90°, edge-on from the opposite side to the clockwise turn.
                    _angle = -90F;
                    _cmBg.Matrix33 = 1f;
                }

                // called to raise/trigger on start event
                base.Start();
            }

            /// <summary>
            /// Gated like the clockwise Y Step, but the angle rises: with 50 of 1000 ms done the
            /// angle is -85.5, and after the snap to 1050 it is 4.5. Fade and background alpha
            /// follow the same formulas.
            /// </summary>
            public override void Step()
            {                
                //step tiempos

                lock (this._sync)
                {
                    if (iFrame < iFrameNext)
                        return;
                    iFrameNext = iFrameNext + 1;

                    // Snaps progress to the full transition time when iFrameNext equals the step
                    // count, just before adding one more step.
                    if (iFrameNext == (this._transitionTime / this._stepTime))
                        this._currentStep = this._transitionTime;

                    this._currentStep = this._currentStep + this._stepTime;
                    _distance = Math.Min(_clientRectangle.Height * this._currentStep / this._transitionTime, _clientRectangle.Height);
                    this._angle = -90f + 90f * ((float)this._currentStep / (float)this._transitionTime);
                    this._fade = Math.Min(1f, (float)this._currentStep / (float)this._transitionTime);
                    _cmBg.Matrix33 = 1f - _fade;
                }

                // A pending pause takes effect right after the first step and clears the request.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }
                // to raise the changed event
                base.Step();
            }

            /// <summary>
            /// Disarms, disposes and forgets the timer under the lock, then runs the base finish.
            /// </summary>
            public override void Finish()
            {
                lock (this._sync)
                {
                    // stop
                    if (this._timer != null)
                    {
                        this._timer.Change(Timeout.Infinite, Timeout.Infinite);
                        this._timer.Dispose();
                        this._timer = null;
                    }
                }

                // this.raise the finished event
                base.Finish();
            }
        }
    }
}
